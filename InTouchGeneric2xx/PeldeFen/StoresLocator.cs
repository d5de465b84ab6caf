using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Reflection;
using PeldeFen;

using System.Timers;

namespace PeldeFen
{
    public enum StoreType
    {
        Distributor=0,Technician=1,Store_Technician=2,Manufacturer=3,HeadQuarter=4,NotDefined=-1
    }
    public class Store
    {
        public string ID=System.Guid.NewGuid().ToString();
        public string Name = "";
        public string SubTitle = "";
        public string Adress = "";
        public string Phone = "";
       
        public StoreType Typer = StoreType.Distributor;
        public double Latitude = 0;
        public double Longitude = 0;
    }
    public class StoresLocator
    {      
        public static Store[] GetStore(double Current_Latitude, double Current_Longitude,double LatitudeBias, double LongitudeBias, string FirmwareID,bool AllowWebservice,int LangID)
        {
            List<Store> xd = new List<Store>();
            
            if (AllowWebservice == true)
            {
                try
                {
                    InTouch_Generic_2.x.x_A.www.soltalin.com.Language xW = InTouch_Generic_2.x.x_A.www.soltalin.com.Language.English;
                    InTouch_Generic_2.x.x_A.www.soltalin.com.InTouch ax = new InTouch_Generic_2.x.x_A.www.soltalin.com.InTouch();                     
                    if (LangID == 1) xW = InTouch_Generic_2.x.x_A.www.soltalin.com.Language.French;
                    InTouch_Generic_2.x.x_A.www.soltalin.com.Store[] xS = ax.GetStores(Current_Latitude, Current_Longitude, LatitudeBias, LongitudeBias, FirmwareID,xW);
                    ax.Dispose();                     
                    for (int i = 0; i <= xS.GetUpperBound(0); i++)
                    {
                        Store xs = new Store();                        
                        xs.Adress = xS[i].Adresse1 + "\r\n" + xS[i].Adresse2 + "\r\n" + xS[i].Ville + "," + xS[i].Province + "\r\n" + xS[i].CodePostal;
                        xs.ID = xS[i].IdCompagnie.ToString();
                        xs.Latitude = xS[i].Latitude;
                        xs.Longitude = xS[i].Longitude;
                        xs.Name = xS[i].NomCompagnie;
                        xs.Phone = xS[i].Telephone;
                        xs.SubTitle = xS[i].TypeCompagnie;
                        if (xs.SubTitle.ToLower() == "dealer".ToLower() || xs.SubTitle.ToLower() == "détaillant".ToLower())
                            xs.Typer = StoreType.Store_Technician;
                        else if (xs.SubTitle.ToLower() == "distributor".ToLower() || xs.SubTitle.ToLower() == "distributeur".ToLower())
                            xs.Typer = StoreType.Distributor;
                        else if (xs.SubTitle.ToLower() == "technician".ToLower() || xs.SubTitle.ToLower() == "technicien".ToLower())
                            xs.Typer = StoreType.Technician;
                        else if (xs.SubTitle.ToLower() == "manufacturer".ToLower() || xs.SubTitle.ToLower() == "manufacturier".ToLower())
                            xs.Typer = StoreType.Manufacturer;
                        else if (xs.SubTitle.ToLower() == "bureau gecko".ToLower())
                            xs.Typer = StoreType.HeadQuarter;
                        xs.SubTitle = "";
                        if (xs.Typer != StoreType.Manufacturer) xd.Add(xs);
                    }


                }
                catch
                {
                }
            }
            else
            {
                // two path priority !!
                string xf = "";
                string fdp = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location.ToString());
                if (!File.Exists(fdp + "/X_StoreDB.txt"))
                {
                    fdp = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    if (File.Exists(fdp + "/X_StoreDB.txt"))
                    {
                        xf = File.ReadAllText(fdp + "/X_StoreDB.txt");
                    }
                }
                else
                {
                    xf = File.ReadAllText(fdp + "/X_StoreDB.txt");
                }                
                xf = xf.Replace("},{", "|");
                xf = xf.Replace("{", "");
                xf = xf.Replace("}", "");
                string[] xstores = xf.Split(new char[]{'|'});
                for (int i = 0; i <= xstores.GetUpperBound(0); i++)
                {
                    Store xs = new Store();
                    string[] xitem = xstores[i].Split(',');
                    for (int j = 0; j <= xitem.GetUpperBound(0); j++)
                    {
                        string[] xlocalabble = xitem[j].Split(':');
                        if (xlocalabble[0] == "Telephone")
                            xs.Phone = xlocalabble[1];
                        if (xlocalabble[0] == "Adresse1") xs.Adress = xs.Adress + xlocalabble[1] + "\r\n";
                        if (xlocalabble[0] == "Adresse2") xs.Adress = xs.Adress + xlocalabble[1] + "\r\n";
                        if (xlocalabble[0] == "Ville") xs.Adress = xs.Adress + xlocalabble[1] + ",";
                        if (xlocalabble[0] == "Province") xs.Adress = xs.Adress + xlocalabble[1] + ",";
                        if (xlocalabble[0] == "Pays") xs.Adress = xs.Adress + xlocalabble[1] + "\r\n";
                        if (xlocalabble[0] == "CodePostal") xs.Adress = xs.Adress + xlocalabble[1] + "\r\n";
                        if (xlocalabble[0] == "NomCompagnie")
                            xs.Name = xlocalabble[1];
                        if (xlocalabble[0] == "Latitude")
                            double.TryParse(xlocalabble[1], out xs.Latitude);
                        if (xlocalabble[0] == "Longitude")
                            double.TryParse(xlocalabble[1], out xs.Longitude);
                        if (xlocalabble[0] == "Latitude" && xs.Latitude == 0)
                            double.TryParse(xlocalabble[1].Replace(".", ","), out xs.Latitude);
                        if (xlocalabble[0] == "Longitude" && xs.Longitude == 0)
                            double.TryParse(xlocalabble[1].Replace(".", ","), out xs.Longitude);
                        if (xlocalabble[0] == "TypeCompagnie")
                        {
                            if (xlocalabble[1] == "Dealer") xs.Typer = StoreType.Store_Technician;
                            else if (xlocalabble[1] == "Distributor") xs.Typer = StoreType.Distributor;
                            else if (xlocalabble[1] == "Technician") xs.Typer = StoreType.Technician;
                            else if (xlocalabble[1] == "Manufacturer") xs.Typer = StoreType.Manufacturer;
                            else if (xlocalabble[1] == "Bureau Gecko") xs.Typer = StoreType.HeadQuarter;
                           
                        }
                    }

                    if (Current_Latitude - LatitudeBias <= xs.Latitude && Current_Latitude + LatitudeBias >= xs.Latitude &&
                        Current_Longitude - LongitudeBias <= xs.Longitude && Current_Longitude + LongitudeBias >= xs.Longitude)
                    {
                        xd.Add(xs);
                    }
                }

            }
            return xd.ToArray();
        }
    }
}
