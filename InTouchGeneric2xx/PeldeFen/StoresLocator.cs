/*
 * Returns the stores near a coordinate from one of two sources. With AllowWebservice set, the
 * service receives the center and biases, and each result is mapped to a Store. Its type is taken
 * from English or French type names, and manufacturers are dropped. Otherwise a local
 * X_StoreDB.txt is read from the assembly folder, or else from the Personal folder. It is parsed
 * as brace-delimited records of key:value pairs and filtered to the rectangle center ± bias. Any
 * exception on the web path yields whatever stores had been collected before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Reflection;
using PeldeFen;

using System.Timers;

namespace PeldeFen
{
    /// <summary>
    /// Explicit numeric values. The default for a Store is Distributor.
    /// </summary>
    public enum StoreType
    {
        Distributor=0,Technician=1,Store_Technician=2,Manufacturer=3,HeadQuarter=4,NotDefined=-1
    }
    public class Store
    {
        /// <summary>
        /// A random GUID by default. The web path replaces it with the company id, while the file
        /// path keeps the GUID.
        /// </summary>
        public string ID=System.Guid.NewGuid().ToString();
        public string Name = "";
        public string SubTitle = "";
        public string Adress = "";
        public string Phone = "";
       
        /// <summary>
        /// A type name that matches no branch leaves this default, Distributor.
        /// </summary>
        public StoreType Typer = StoreType.Distributor;
        public double Latitude = 0;
        public double Longitude = 0;
    }
    public class StoresLocator
    {      
        public static Store[] GetStore(double Current_Latitude, double Current_Longitude,double LatitudeBias, double LongitudeBias, string FirmwareID,bool AllowWebservice,int LangID)
        {
            List<Store> stores = new List<Store>();
            
            if (AllowWebservice == true)
            {
                try
                {
                    InTouch_Generic_2.x.x_A.www.soltalin.com.Language language = InTouch_Generic_2.x.x_A.www.soltalin.com.Language.English;
                    InTouch_Generic_2.x.x_A.www.soltalin.com.InTouch service = new InTouch_Generic_2.x.x_A.www.soltalin.com.InTouch();                     
                    // LangID 1 selects French, and every other value selects English.
                    if (LangID == 1) language = InTouch_Generic_2.x.x_A.www.soltalin.com.Language.French;
                    InTouch_Generic_2.x.x_A.www.soltalin.com.Store[] found = service.GetStores(Current_Latitude, Current_Longitude, LatitudeBias, LongitudeBias, FirmwareID,language);
                    // The service is disposed right after the call. If GetStores throws, this is
                    // skipped and the catch returns an empty array.
                    service.Dispose();                     
                    for (int i = 0; i <= found.GetUpperBound(0); i++)
                    {
                        Store store = new Store();                        
                        // Produces "Adresse1\r\nAdresse2\r\nVille,Province\r\nCodePostal".
                        store.Adress = found[i].Adresse1 + "\r\n" + found[i].Adresse2 + "\r\n" + found[i].Ville + "," + found[i].Province + "\r\n" + found[i].CodePostal;
                        store.ID = found[i].IdCompagnie.ToString();
                        store.Latitude = found[i].Latitude;
                        store.Longitude = found[i].Longitude;
                        store.Name = found[i].NomCompagnie;
                        store.Phone = found[i].Telephone;
                        store.SubTitle = found[i].TypeCompagnie;
                        // Matching is case-insensitive because both sides are lowered. English and
                        // French names map to the same type.
                        if (store.SubTitle.ToLower() == "dealer".ToLower() || store.SubTitle.ToLower() == "détaillant".ToLower())
                            store.Typer = StoreType.Store_Technician;
                        else if (store.SubTitle.ToLower() == "distributor".ToLower() || store.SubTitle.ToLower() == "distributeur".ToLower())
                            store.Typer = StoreType.Distributor;
                        else if (store.SubTitle.ToLower() == "technician".ToLower() || store.SubTitle.ToLower() == "technicien".ToLower())
                            store.Typer = StoreType.Technician;
                        else if (store.SubTitle.ToLower() == "manufacturer".ToLower() || store.SubTitle.ToLower() == "manufacturier".ToLower())
                            store.Typer = StoreType.Manufacturer;
                        else if (store.SubTitle.ToLower() == "bureau gecko".ToLower())
                            store.Typer = StoreType.HeadQuarter;
                        // The type text has served its purpose, so callers receive an empty
                        // SubTitle.
                        store.SubTitle = "";
                        // Manufacturers are excluded here only. The file path keeps them when they
                        // fall inside the rectangle.
                        if (store.Typer != StoreType.Manufacturer) stores.Add(store);
                    }


                }
                catch
                {
                }
            }
            else
            {
                // two path priority !!
                string text = "";
                // The assembly's folder takes priority over the Personal folder. If the file is in
                // neither, text stays empty.
                string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location.ToString());
                if (!File.Exists(folder + "/X_StoreDB.txt"))
                {
                    folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    if (File.Exists(folder + "/X_StoreDB.txt"))
                    {
                        text = File.ReadAllText(folder + "/X_StoreDB.txt");
                    }
                }
                else
                {
                    text = File.ReadAllText(folder + "/X_StoreDB.txt");
                }                
                // Turns "{a:1,b:2},{a:3}" into the records "a:1,b:2" and "a:3". Each record is
                // then split on ',' into fields and each field on ':', so values cannot carry
                // commas or colons.
                text = text.Replace("},{", "|");
                text = text.Replace("{", "");
                text = text.Replace("}", "");
                string[] records = text.Split(new char[]{'|'});
                // Empty text yields one blank record, giving a store at 0,0 that is added only if
                // the rectangle includes 0,0.
                for (int i = 0; i <= records.GetUpperBound(0); i++)
                {
                    Store store = new Store();
                    string[] fields = records[i].Split(',');
                    for (int j = 0; j <= fields.GetUpperBound(0); j++)
                    {
                        string[] pair = fields[j].Split(':');
                        if (pair[0] == "Telephone")
                            store.Phone = pair[1];
                        // Address parts are appended in the order they appear in the record, each
                        // followed by its own separator.
                        if (pair[0] == "Adresse1") store.Adress = store.Adress + pair[1] + "\r\n";
                        if (pair[0] == "Adresse2") store.Adress = store.Adress + pair[1] + "\r\n";
                        if (pair[0] == "Ville") store.Adress = store.Adress + pair[1] + ",";
                        if (pair[0] == "Province") store.Adress = store.Adress + pair[1] + ",";
                        if (pair[0] == "Pays") store.Adress = store.Adress + pair[1] + "\r\n";
                        if (pair[0] == "CodePostal") store.Adress = store.Adress + pair[1] + "\r\n";
                        if (pair[0] == "NomCompagnie")
                            store.Name = pair[1];
                        if (pair[0] == "Latitude")
                            double.TryParse(pair[1], out store.Latitude);
                        if (pair[0] == "Longitude")
                            double.TryParse(pair[1], out store.Longitude);
                        // A zero after the culture-aware parse triggers a retry with '.' replaced
                        // by ','. For example, "45.5" that fails under a comma-decimal culture
                        // becomes "45,5" and parses as 45.5.
                        if (pair[0] == "Latitude" && store.Latitude == 0)
                            double.TryParse(pair[1].Replace(".", ","), out store.Latitude);
                        if (pair[0] == "Longitude" && store.Longitude == 0)
                            double.TryParse(pair[1].Replace(".", ","), out store.Longitude);
                        if (pair[0] == "TypeCompagnie")
                        {
                            // Unlike the web path, only exact English names are recognised here,
                            // and they are case-sensitive.
                            if (pair[1] == "Dealer") store.Typer = StoreType.Store_Technician;
                            else if (pair[1] == "Distributor") store.Typer = StoreType.Distributor;
                            else if (pair[1] == "Technician") store.Typer = StoreType.Technician;
                            else if (pair[1] == "Manufacturer") store.Typer = StoreType.Manufacturer;
                            else if (pair[1] == "Bureau Gecko") store.Typer = StoreType.HeadQuarter;
                           
                        }
                    }

                    // An inclusive rectangle test. For example, with center latitude 45.5 and
                    // LatitudeBias 0.2, latitudes from 45.3 to 45.7 pass.
                    if (Current_Latitude - LatitudeBias <= store.Latitude && Current_Latitude + LatitudeBias >= store.Latitude &&
                        Current_Longitude - LongitudeBias <= store.Longitude && Current_Longitude + LongitudeBias >= store.Longitude)
                    {
                        stores.Add(store);
                    }
                }

            }
            return stores.ToArray();
        }
    }
}
