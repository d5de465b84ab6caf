/*
 * Converts between a spa pack's raw status string and named, typed fields, and provides time,
 * distance and temperature helpers. SpaPackStruct reads an XML layout, picks the platform whose
 * Name matches the pack type, and fills a dictionary of ArrayInfos from the LogStructure and
 * ConfigStructure whose LibRev match the requested revisions. SpaPack owns that dictionary and the
 * latest status string, and AddNewStatusArray must supply a status before fields read usefully,
 * because GetIntFromArray returns -1 on strings under 256 characters. Writes either raise
 * DatasToSendEvent through SetArrayValue or are encoded by SetArrayValueToString, which edits the
 * shared ConstructionArray for bit fields so several bit changes to one byte build on each other
 * until the next status replaces it.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Util;
using Android.Runtime;					
using System.Reflection;
using InTouchControler;
using Translators;

namespace Translators
{


	/// <summary>
	/// Static helpers for formatting and parsing times, the straight-line distance between two
	/// coordinates, and temperature conversions that pass through the DegG scale.
	/// </summary>
	public class UnitConverter
	{


		/// <summary>
		/// Formats a time as hours, the letter h and two-digit minutes. Examples: (9, 5, true)
		/// gives "9h05", (13, 5, false) gives "1h05 pm", and (0, 30, false) gives "12h30 am".
		/// </summary>
		public static string ShowTime (int hours, int minutes, bool h24)
		{
			if (h24)
				return hours + "h" + minutes.ToString ().PadLeft (2, '0');
			else {
				string middle = "am";
				// Hours 12 to 23 become pm and drop by 12, so 12 becomes 0 here and is then shown
				// as 12 below.
				if (hours >= 12) {
					middle = "pm";
					hours -= 12;
				}
				if (hours == 0)
					hours = 12;
				return hours + "h" + minutes.ToString ().PadLeft (2, '0') + " " + middle;
			}
		}

		/// <summary>
		/// Inverse of ShowTime: splits on 'h' for hours and minutes and, in 12-hour mode, on the
		/// space for the am/pm suffix. Input without an 'h', or without a space in 12-hour mode,
		/// throws IndexOutOfRangeException, and non-numeric parts throw FormatException.
		/// </summary>
		public static TimeSpan ParseTime (string value, bool h24)
        {

			if (h24) {
				int hours = 0;
				int min = 0;
				min = Convert.ToInt32 (value.Split ('h')[1]);
				hours = Convert.ToInt32 (value.Split ('h')[0]);

				return new TimeSpan (0, hours, min, 0, 0);
			} else {

				// Only a lowercase "pm" adds 12 hours, so any other suffix is read as morning.
				string middle = value.Split (' ')[1];	//Am / Pm
				string data = value.Split (' ')[0];	//Hours Min
				int min = 0;
				int hours = 0;


				min = Convert.ToInt32 (data.Split ('h')[1]);
				hours = Convert.ToInt32 (data.Split ('h')[0]);

				// 12 is folded to 0 before the pm shift, so "12h30 am" gives 0:30 and "12h30 pm"
				// gives 12:30, while "1h05 pm" gives 13:05.
				if (hours == 12)
					hours = 0;
				if (middle == "pm")
					hours += 12;

				return new TimeSpan (0, hours, min, 0, 0);
			}
		}


		/// <summary>
		/// Returns meters using the spherical law of cosines on coordinates in degrees, each
		/// converted to radians by dividing by 180 and multiplying by pi.
		/// </summary>
		public static double DistanceBetweenPosition_M (double lat1, double lon1, double lat2, double lon2)
		{
			// Identical points return 0 directly, because the rounded theta for equal inputs may
			// land just above 1, and Math.Acos then returns NaN.
			if ((lat1 == lat2) && (lon1 == lon2)) {
				return 0;
			} else {
				double theta = Math.Sin (lat1 / 180 * Math.PI) * Math.Sin (lat2 / 180 * Math.PI) + Math.Cos (lat1 / 180 * Math.PI) * Math.Cos (lat2 / 180 * Math.PI) * Math.Cos (lon1 / 180 * Math.PI - lon2 / 180 * Math.PI);
				// Acos gives the central angle in radians, which is turned into degrees, scaled by
				// 111.12 per degree and multiplied by 1000.
				return (((111.12 * Math.Acos (theta)) * 180 / Math.PI)) * 1000;
			}
		}

		/// <summary>
		/// Converts a temperature by first moving it to the DegG scale and then out to the target.
		/// A From or To other than "C" or "F" leaves the value as is, so it is taken as already
		/// being in DegG. Example: (100, "F", "C") gives 680 DegG and then 38; (100, "F", "F")
		/// gives 680 and back to 100.
		/// </summary>
		public static double Converter (double val, string From, string To)
		{
			if (From == "C")
				val = Cel2DegG (val);
			else if (From == "F")
				val = Far2DegG (val);

			if (To == "C")
				val = DegG2Cel (val);
			else if (To == "F")
				val = DegG2Far (val);

			return val;
		}

		public static double DegG2Cel (double val)
		{
			// Adding 4.5 before dividing by 18 and truncating to a half degree rounds to the
			// nearest half rather than always down. Example: 360 gives 364.5 / 18 = 20.25, then
			// 40.5, truncated to 40, so 20.
			return RoundFromLower ((val + 4.5) / 18, true);

		}

		public static double Cel2DegG (double val)
		{
			// Example: 20 gives 360, which DegG2Cel maps back to 20.
			return (val) * 18;
		}

		public static double Far2Cel (double val)
		{
			return RoundFromLower (Convert.ToDouble ((val - 32) * 5 / 9) * 2 / 2, false);
		}

		public static double Cel2Far (double val)
		{
			// Result is truncated to a whole number, so 21 gives 69.8 and then 69.
			return RoundFromLower (Convert.ToDouble (val * 9 / 5 + 32), false);
		}

		public static double DegG2Far (double val)
		{
			// Inverse of Far2DegG: 680 gives 68 + 32 = 100, truncated to a whole number.
			return RoundFromLower (Convert.ToDouble (val / 10 + 32), false);
		}

		public static double Far2DegG (double val)
		{
			return Convert.ToDouble ((val - 32) * 10);
		}

		/// <summary>
		/// Truncates to a whole number, or to a multiple of 0.5 when half is true, by doubling,
		/// truncating and halving. Example: 20.7 gives 41.4, then 41, then 20.5. Math.Truncate
		/// moves toward zero, so -1.3 gives -1 rather than -1.5.
		/// </summary>
		public static double RoundFromLower (double val, bool half)
		{
			if (half)
				val = val * 2;
			val = Math.Truncate (val);
			if (half) {
				val = val / 2;
			}
			return val;
		}
	}
}
namespace InTouchControler
{
	public static class Extension
	{
		/// <summary>
		/// Uppercases a name and shortens the tokens OFF, HIGH, LOW and MED wherever they appear,
		/// so "High" becomes "HI" and "Off" becomes "OF". GetEnumValueFromArray passes every enum
		/// item name through it, so callers compare against the shortened uppercase form.
		/// </summary>
		public static string GeckoUDNameStd (this string translate)
		{
			translate = translate.ToUpper ();
			translate = translate.Replace ("OFF", "OF");
			translate = translate.Replace ("HIGH", "HI");
			translate = translate.Replace ("LOW", "LO");
			translate = translate.Replace ("MED", "ME");
			return translate;
		}
	}




	/// <summary>
	/// Holds the field layout for one pack type and its log and config revisions, loaded from XML
	/// in the constructor.
	/// </summary>
	public class SpaPackStruct
	{
		/// <summary>
		/// Set when a LogStructure with a matching LibRev was found in the chosen platform.
		/// </summary>
		public bool logfound;
		/// <summary>
		/// Set when a ConfigStructure with a matching LibRev was found after that LogStructure.
		/// </summary>
		public bool conffound;
		/// <summary>
		/// Raw text of the XML file that was loaded.
		/// </summary>
		public string temp = "";
		/// <summary>
		/// Field layouts keyed by the uppercased element name, holding entries from both the log
		/// and the config structure. Only elements that carry a Type attribute are added.
		/// </summary>
		public Dictionary<string, ArrayInfos> AttributesList = new System.Collections.Generic.Dictionary<string, ArrayInfos> ();

		public static bool AlreadyDownloadLatestXML;

		/// <summary>
		/// Finds the layout file, selects the platform, then reads the log structure and the config
		/// structure in that order. outpacknumber receives the platform's Type attribute as a byte,
		/// and stays unchanged if no platform matches. Any exception, including no file being
		/// found, is caught and resets logfound and conffound, leaving AttributesList with whatever
		/// was added before the failure.
		/// </summary>
		public SpaPackStruct (string packtype, int confrev, int librev, ref byte outpacknumber)
		{

			try {
				string directory = System.IO.Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location.ToString ());

				System.Xml.XmlReader a = null;

				//First try, we take the online version of the xml
				{
					// Looks for SpaPackStructOnline.xml beside the assembly, then in the Personal
					// folder. The loop runs at most 12 times, sleeping 100 ms after each pass,
					// including the pass that succeeds.
					bool exitloop = false;
					int ab = 0;
					while (!exitloop) {
						try {
							if (ab++ > 10)
								exitloop = true;
							if (System.IO.File.Exists (directory + "/SpaPackStructOnline.xml")) {
								temp = System.IO.File.ReadAllText (directory + "/SpaPackStructOnline.xml");
								a = System.Xml.XmlReader.Create (new System.IO.StringReader (temp));
								exitloop = true;
							} else if (System.IO.File.Exists (Environment.GetFolderPath (Environment.SpecialFolder.Personal).ToString () + "/SpaPackStructOnline.xml")) {
								temp = System.IO.File.ReadAllText (Environment.GetFolderPath (Environment.SpecialFolder.Personal).ToString () + "/SpaPackStructOnline.xml");
								a = System.Xml.XmlReader.Create (new System.IO.StringReader (temp));
								exitloop = true;
							}
							System.Threading.Thread.Sleep (100);
						} catch (Exception e1) {
							System.Threading.Thread.Sleep (100);
						}
					}
				}



				if (a == null) {
					bool tryagain = true;
					int ab = 0;
					while (tryagain) {
						try {
							// The same bounded retry for SpaPackStruct.xml, checked beside the
							// assembly, then in the Personal folder, then in the working
							// directory.
							if (ab++ > 10)
								tryagain = false;
							if (System.IO.File.Exists (directory + "/SpaPackStruct.xml")) {
								temp = System.IO.File.ReadAllText (directory + "/SpaPackStruct.xml");
								a = System.Xml.XmlReader.Create (new System.IO.StringReader (temp));
								tryagain = false;

							} else {
								// directory is overwritten here, so later passes keep checking the
								// Personal folder instead of the assembly folder.
								directory = Environment.GetFolderPath (Environment.SpecialFolder.Personal);
								if (System.IO.File.Exists (directory + "/SpaPackStruct.xml")) {
									temp = System.IO.File.ReadAllText (directory + "/SpaPackStruct.xml");
									a = System.Xml.XmlReader.Create (new System.IO.StringReader (temp));
									tryagain = false;


								}

								if (System.IO.File.Exists ("SpaPackStruct.xml")) {
									temp = System.IO.File.ReadAllText ("SpaPackStruct.xml");
									a = System.Xml.XmlReader.Create (new System.IO.StringReader (temp));
									tryagain = false;
								}
							}

							System.Threading.Thread.Sleep (100);
						} catch (Exception e1) {
							System.Threading.Thread.Sleep (100);
						}
					}
				}

				System.Xml.XmlReader ReadSubTree = null;
				// If no file was found, a is still null and this call throws, which the outer
				// catch turns into logfound and conffound being false.
				while (a.Read()) {
					a.ReadToFollowing ("Plateform");
					// The subtree must be taken while the reader sits on the element; after
					// MoveToAttribute below it would sit on an attribute. The log and config
					// searches both run inside the subtree of the platform where this loop stops.
					ReadSubTree = a.ReadSubtree ();
					if (a.Name == "Plateform") {
						a.MoveToAttribute ("Name");
						System.Console.WriteLine (a.Value.ToUpper ());
						// The platform Name is matched against packtype without regard to case.
						if (a.Value.ToUpper () == packtype.ToUpper ()) {
							System.Console.WriteLine (a.Value.ToUpper ());
							a.MoveToAttribute ("Type");
							outpacknumber = Convert.ToByte (a.Value);
							break;
						}
					}
				}

				// Looks for a LogStructure whose LibRev matches librev. When none matches, this
				// loop reads the subtree to its end, so the config search that follows finds
				// nothing.
				while (ReadSubTree.Read()) {
					ReadSubTree.ReadToFollowing ("LogStructure");
					System.Xml.XmlReader data = ReadSubTree.ReadSubtree ();
					if (ReadSubTree.Name == "LogStructure") {
						ReadSubTree.MoveToAttribute ("LibRev");
						System.Console.WriteLine (ReadSubTree.Value);
						// Both sides are left-padded with '0' to two characters, so an attribute
						// of "5" or "05" matches librev 5.
						if (ReadSubTree.Value.ToUpper ().PadLeft (2, '0') == librev.ToString ().PadLeft (2, '0')) {
							logfound = true;
							while (data.Read()) {
								{
									// Every element of the matched structure that has attributes
									// becomes one ArrayInfos, read attribute by attribute.
									string elementName = data.Name;
									if (data.HasAttributes) {
										ArrayInfos arry = new ArrayInfos (elementName.ToUpper ());
										for (int i = 0; i < data.AttributeCount; i++) {
											bool found = false;
											data.MoveToNextAttribute ();
											if (data.Name == "Type") {
												arry.type = data.Value;
												found = true;
											}
											if (data.Name == "Pos") {
												arry.pos = Convert.ToInt32 (data.Value);
												found = true;
											}
											if (data.Name == "BitPos") {
												arry.bitpos = Convert.ToInt32 (data.Value);
												found = true;
											}
											// Both Items and Item fill the same pipe-separated
											// list of enum names.
											if (data.Name == "Items") {
												arry.items = data.Value;
												found = true;
											}
											if (data.Name == "Item") {
												arry.items = data.Value;
												found = true;
											}
											// Only the exact value "ALL" allows writes; any other
											// RW value leaves the field read-only.
											if (data.Name == "RW") {
												arry.writeallowed = data.Value == "ALL";
												found = true;
											}
											if (data.Name == "MaxItems") {
												arry.maxitems = Convert.ToInt32 (data.Value);
												found = true;
											}
											if (data.Name == "Max") {
												arry.max = Convert.ToInt32 (data.Value);
												found = true;
											}
											if (data.Name == "Maxh") {
												arry.maxh = Convert.ToInt32 (data.Value);
												found = true;
											}
											if (data.Name == "Maxmin") {
												arry.maxmin = Convert.ToInt32 (data.Value);
												found = true;
											}
											if (data.Name == "Min") {
												arry.min = Convert.ToInt32 (data.Value);
												found = true;
											}
	                                        if (data.Name == "Size") {
												arry.size = Convert.ToInt32 (data.Value);
												found = true;
											}
	                                        // Unknown attributes are logged only once Type has
	                                        // been read, so unknown attributes that come before
	                                        // Type are silently skipped.
	                                        if (!found && arry.type != "") {
												System.Console.WriteLine("UNKNOWN ATTRIBUTE : "+data.Name);
											}
										}
										// Dictionary.Add throws on a repeated name, which the
										// outer catch turns into a failed load.
										if (arry.type != "")
											AttributesList.Add (elementName.ToUpper (), arry);
									}
								}
							}
							// Closing the subtree moves the parent reader to the end of this
							// LogStructure, so the config search starts from there.
							data.Close ();
							break;
						}
					}
				}

				// Only ConfigStructure elements after the matched LogStructure can be found, and
				// its LibRev is compared with confrev the same way as above.
				while (ReadSubTree.Read()) {
					ReadSubTree.ReadToFollowing ("ConfigStructure");
					System.Xml.XmlReader configread = ReadSubTree.ReadSubtree ();
					if (ReadSubTree.Name == "ConfigStructure") {
						ReadSubTree.MoveToAttribute ("LibRev");
						if (ReadSubTree.Value.ToUpper ().PadLeft (2, '0') == confrev.ToString ().PadLeft (2, '0')) {
							conffound = true;
							while (configread.Read()) {
								{
									string elementName = configread.Name;
									if (configread.HasAttributes) {
										ArrayInfos arry = new ArrayInfos (elementName.ToUpper ());
										for (int i = 0; i < configread.AttributeCount; i++) {
											bool found = false;
											configread.MoveToNextAttribute ();
											if (configread.Name == "Type") {
												arry.type = configread.Value;
												found = true;
											}
											if (configread.Name == "Pos") {
												arry.pos = Convert.ToInt32 (configread.Value);
												found = true;
											}
	                                        if (configread.Name == "BitPos") {
												arry.bitpos = Convert.ToInt32 (configread.Value);
												found = true;
											}
	                                        if (configread.Name == "Items") {
												arry.items = configread.Value;
												found = true;
											}
											if (configread.Name == "Item") {
												arry.items = configread.Value;
												found = true;
											}
											if (configread.Name == "RW") {
												arry.writeallowed = configread.Value == "ALL";
												found = true;
											}
											if (configread.Name == "MaxItems") {
												arry.maxitems = Convert.ToInt32 (configread.Value);
												found = true;
											}
											if (configread.Name == "Max") {
												arry.max = Convert.ToInt32 (configread.Value);
												found = true;
											}
											if (configread.Name == "Maxh") {
												arry.maxh = Convert.ToInt32 (configread.Value);
												found = true;
											}
											if (configread.Name == "Maxmin") {
												arry.maxmin = Convert.ToInt32 (configread.Value);
												found = true;
											}
											if (configread.Name == "Min") {
												arry.min = Convert.ToInt32 (configread.Value);
												found = true;
											}
	                                        if (configread.Name == "Size") {
												arry.size = Convert.ToInt32 (configread.Value);
												found = true;
											}
											if (!found && arry.type != "" ) {
	                                            System.Console.WriteLine("UNKNOWN ATTRIBUTE : "+configread.Name);
											}
										}
										// A config field with the same uppercased name as a log
										// field makes Add throw and fails the whole load.
										if (arry.type != "")
											AttributesList.Add (elementName.ToUpper (), arry);
									}
								}
							}
							configread.Close ();
							break;
						}
					}
				}

				ReadSubTree.Close ();
				a.Close ();
			} catch (Exception ae) {
				logfound = conffound = false;
				System.Console.WriteLine ("InTouchControler.SpaPackControler.SpaPackStruct. Error : " + ae.Message.ToString ());
			}

		}
	}






	/// <summary>
	/// Describes one field of the status string: its type, character offset, bit offset, size, enum
	/// names, limits and write permission. A value of -1 means the attribute was not given.
	/// </summary>
	public class ArrayInfos
	{
		/// <summary>
		/// True only when the XML gave RW="ALL"; SetArrayValueToString refuses fields where this is
		/// false.
		/// </summary>
		public bool writeallowed;
		public string type = "";
		/// <summary>
		/// Character offset of the field inside the status string.
		/// </summary>
		public int pos = -1;
		/// <summary>
		/// Bit offset within the field, used by bit-packed Enum and Bool fields.
		/// </summary>
		public int bitpos = -1;
		/// <summary>
		/// Pipe-separated enum names, whose index is the stored value.
		/// </summary>
		public string items = "";
		/// <summary>
		/// Number of enum values, which sets the bit width as log2(maxitems) rounded to the nearest
		/// integer: 2 gives 1 bit, 4 gives 2 bits, 8 gives 3 bits.
		/// </summary>
		public int maxitems = 2;
		public int max = -1;
		public int maxmin = -1;
		public int maxh = -1;
        public int min=-1;
        /// <summary>
        /// Field width in characters, which defaults to one.
        /// </summary>
        public int size=1;
		public string Name="";
        
		public bool GetBoolFromArray (string array)
		{
			// An unset bitpos is changed to 0 permanently, so after this call the bitpos > -1
			// checks in SetArrayValueToString treat the field as bit-packed.
			if (bitpos == -1)
				bitpos = 0;
			// Reads the character at pos as an integer and passes bitpos and size to
			// GetBitsValues; the field is true only when that returns 1.
			return (BytesToString.GetBitsValues (Convert.ToInt32 (BytesToString.ASC (array, pos)), bitpos, size) == 1);
		}

		/// <summary>
		/// Reads the field as an integer, choosing the decoding by type. It returns -1 for an unset
		/// pos, for a status string under 256 characters (such as the empty string before the first
		/// status), and for any type other than Byte, Word, Enum or Bool.
		/// </summary>
		public int GetIntFromArray (string array)
		{

			if (pos == -1)
				return -1;

			if (array.Length < 256)
				return -1;
						
			
			if (type == "Byte")
				return Convert.ToInt32 (BytesToString.ASC (array, pos));

			// Word always reads two characters, whatever size says.
			if (type == "Word")
				return BytesToString.String2Integer (array.Substring (pos, 2), true);	//Word is unique

			// Without bitpos the whole size-character field is the value. With bitpos only
			// log2(maxitems) bits starting at bitpos are taken, so maxitems 4 and bitpos 2 give 2
			// bits starting at bit 2.
			if (type == "Enum") {
				if (bitpos == -1){
					return BytesToString.String2Integer (array.Substring (pos, size), true);
				}
				return BytesToString.GetBitsValues (BytesToString.String2Integer (array.Substring (pos, size), true), bitpos, Convert.ToInt32 (Math.Log (maxitems) / Math.Log (2.0)));
			}
			// A Bool reads a single bit at bitpos from the size-character field.
			if (type == "Bool")
				return BytesToString.GetBitsValues (BytesToString.String2Integer (array.Substring (pos, size), true), bitpos, 1);

			return -1;
		}


		/// <summary>
		/// Maps an Enum field's index to its item name in normalized form. Example: items
		/// "OFF|LOW|HIGH" and stored value 2 give "HI". It returns "" for non-Enum types, for -1
		/// and for an index past the last item.
		/// </summary>
		public string GetEnumValueFromArray (string array)
		{
			if (type == "Enum") {
				// GetIntFromArray is called again for each check and for the lookup, so the status
				// string is decoded up to three times.
				if (GetIntFromArray (array) > items.Split ('|').GetUpperBound (0))
					return "";
                
				if (GetIntFromArray (array) != -1)
					return items.Split ('|') [GetIntFromArray (array)].GeckoUDNameStd ();
				return "";
			} else
				return "";
		}

        public ArrayInfos(string name)
        {
            Name=name;
        }
        
	}














	/// <summary>
	/// Live model of one pack: the loaded layout, the latest status string, a working copy used to
	/// build writes, the heater, the device list, and events for outgoing writes and incoming
	/// updates.
	/// </summary>
	public class SpaPack
	{
		/// <summary>
		/// Signature of the write request raised by SetArrayValue; it carries the pack, the field
		/// layout, the value and the from_experience flag unchanged.
		/// </summary>
		public delegate void DatasToSend (SpaPack source, ArrayInfos infos, int value, bool from_experience);
		public event DatasToSend DatasToSendEvent;
		public delegate void ReceivedUpdateFromPack ();
		/// <summary>
		/// Raised at the end of every AddNewStatusArray, after errors and devices have been
		/// refreshed.
		/// </summary>
		public event ReceivedUpdateFromPack ReceivedUpdateFromPackEvent;
		/// <summary>
		/// Created on the first AddNewStatusArray and refreshed on every later one.
		/// </summary>
		public SpaPack_Controler.Errors Error;
		/// <summary>
		/// Field layouts for this pack; it is replaced if the first status yields no devices.
		/// </summary>
		public SpaPackStruct XML;
		/// <summary>
		/// Count of status arrays received; discovery runs only when it was 0, and it is set back
		/// to 0 when discovery finds nothing.
		/// </summary>
		public int Populated;
		public string PackType = "";
		public int ConfRev = -1;
		public int LogRev = -1;
		/// <summary>
		/// Latest full status string that all getters decode.
		/// </summary>
		public string CurrentStatusArray = "";
		/// <summary>
		/// Filled by SpaPackStruct through ref with the matching platform's Type, and sent in every
		/// encoded write.
		/// </summary>
		public byte PackTypeNumber;
		public SpaPack_Controler.Heater Heater;
		public List<SpaPack_Controler.Device> DeviceList = new List<SpaPack_Controler.Device> ();


		/// <summary>
		/// Working copy that bit-field writes edit in place; until the first AddNewStatusArray
		/// those writes read their base bytes from this 2000-character filler.
		/// </summary>
		public string ConstructionArray = "a".PadRight (2000);


		public SpaPack (string packtype, int confrev, int logrev)
		{
			PackType = packtype;
			ConfRev = confrev;
			LogRev = logrev;
			// The layout must be loaded before the Heater is built, and PackTypeNumber is filled
			// here through ref.
			XML = new SpaPackStruct (packtype, confrev, logrev, ref PackTypeNumber);	
			Heater = new SpaPack_Controler.Heater (this);
		}

		//Properties

        public int QuietStateTimeOut
        {
            get
            {
                // A missing QUIETTIMEOUT field gives 30, but a present field read before a status
                // of at least 256 characters gives -1.
                if (XML.AttributesList.ContainsKey("QUIETTIMEOUT"))
                    return XML.AttributesList["QUIETTIMEOUT"].GetIntFromArray(CurrentStatusArray);
                else
                    return 30; //Default value if not found
            }
        }

        public int PumpTimeOut
        {
            get
            {
                if (XML.AttributesList.ContainsKey("PUMPTIMEOUT"))
                    return XML.AttributesList["PUMPTIMEOUT"].GetIntFromArray(CurrentStatusArray);
                else
                    return 30; //Default value if not found
            }
        }

		//AttributeList["PACKCONFID"]
		public string FirmwareID {
			// Uses the dictionary indexer, so a layout without PACKCONFID throws
			// KeyNotFoundException.
			get {
				return XML.AttributesList["PACKCONFID"].GetIntFromArray (CurrentStatusArray).ToString ();
			}
		}


		//Meths
		public void Dispose ()
		{
		}




		//function used associated to descendant class SpaPack_Controler.Device  to send datas from Spa control method
		public bool SetArrayValue (ArrayInfos Mem, int value, bool from_experience)
		{
			// Hands the write to whichever handler is attached; true is returned even when no
			// handler is attached.
			if (DatasToSendEvent != null)
				DatasToSendEvent (this, Mem, value, from_experience);
			return true;
		}


		//Usefull to detect remote controler
		public string ConfID ()
		{
			// Same value as FirmwareID, and also throws if PACKCONFID is absent.
			return XML.AttributesList["PACKCONFID"].GetIntFromArray (CurrentStatusArray).ToString ();
		}

		//Usefull to detect remote controler
		public bool IsRemote ()
		{
			// Throws KeyNotFoundException when FILTERACCESS is not in the layout; otherwise true
			// only for the normalized item name REMOTE.
			return XML.AttributesList["FILTERACCESS"].GetEnumValueFromArray (CurrentStatusArray) == "REMOTE" ? true : false;
		}

		//Usefull to detect purge only controler
		public bool IsPurgeOnly ()
		{
		    // Checks for the key first, so a layout without FILTINTERFACE gives false instead of
		    // throwing.
		    if ((XML.AttributesList.ContainsKey("FILTINTERFACE"))
		        && (XML.AttributesList["FILTINTERFACE"].GetEnumValueFromArray (CurrentStatusArray).ToUpper () == "PURGEONLY")
		        )
		        return true;

            return false;
		}

		public bool SetArrayValue (ArrayInfos Mem, bool value)
		{
			return true;
		}


		//function used associated to descendant class GeckoTranslate.SpaPack_Controler.Device to send datas from Spa control method
		public bool SetArrayValue (ArrayInfos Mem, string value, bool from_experience = false)
		{
			// Translates an item name to its index by exact, case-sensitive match, so items
			// "OFF|ON" and value "ON" send 1. An unknown name sends nothing and returns false.
			string[] items = Mem.items.Split ('|');
			for (int i = 0; i <= items.GetUpperBound(0); i++) {
				if (items[i] == value)
					return SetArrayValue (Mem, i, from_experience);
			}
			return false;
		}






		//Communication with Spa key
		public string SetArrayValueToString (ArrayInfos Mem, int value)
		{
			// Encodes a write as the pos in two characters, the data length in two characters, the
			// data, and then LogRev in two characters, the pack type number, ConfRev and LogRev as
			// single characters. It returns "" for read-only fields, out-of-range values and
			// unhandled types.
			string regA = "";
			string dataCount = "";
			string Data = "";
			string newcon = "";
			if (Mem.writeallowed == false)
				return "";

			// RGB packs the value into three bytes, from most significant to least significant.
			if (Mem.type == "RGB") {
				if (value > 256 * 256 * 256 - 1)
					return "";

				regA = BytesToString.Integer2String (Mem.pos, 2, true);
                dataCount = BytesToString.Integer2String(3, 2, true);

				byte[] vals = new byte[3];
				// Example: 0x123456 (1193046) gives vals[0] = 18 and vals[1] = (1193046 - 1179648)
				// / 256 = 52.
				vals[0] = (byte)(value / 256 / 256);
				vals[1] = (byte)((value - vals[0] * 256 * 256) / 256);
				vals[2] = (byte)(value - vals[0] * 256 * 256 * vals[1] * 256);
				Data=BytesToString.CHR(vals[0]);
			    Data+=BytesToString.CHR(vals[1]);
                Data+=BytesToString.CHR(vals[2]);
                
				// Convert.ToByte throws OverflowException when LogRev or ConfRev is negative or
				// above 255, including the -1 defaults.
				newcon = BytesToString.Integer2String (Convert.ToByte (LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte (ConfRev)) + BytesToString.CHR(Convert.ToByte (LogRev));	
			}


            // Word accepts 0 to 65535 and always writes two characters at pos.
            if (Mem.type == "Word")
            {
                if (value > 256 * 256 - 1)
                    return "";

                regA = BytesToString.Integer2String(Mem.pos, 2, true);
                dataCount = BytesToString.Integer2String(2, 2, true);

				Data=BytesToString.Integer2String(value, 2, true);
                
				newcon = BytesToString.Integer2String (Convert.ToByte (LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte (ConfRev)) + BytesToString.CHR(Convert.ToByte (LogRev));	
            }
            else if (Mem.type == "Byte")
            {
                // Negative values pass this check and make Convert.ToByte throw OverflowException.
                if (value > 255)
                    return "";

                regA = BytesToString.Integer2String(Mem.pos, 2, true);
                dataCount = BytesToString.Integer2String(1, 2, true);

				// The byte is padded with a space to two characters, while dataCount states one.
				Data=BytesToString.CHR(Convert.ToByte (value)) + " ";
                
				newcon = BytesToString.Integer2String (Convert.ToByte (LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte (ConfRev)) + BytesToString.CHR(Convert.ToByte (LogRev));	
            }
            else if (Mem.type == "Enum")
            {

                // The value must index an existing item name.
                if (value > Mem.items.Split('|').GetUpperBound(0))
                    return "";
                // A bit-packed enum is merged into the field's current bits in ConstructionArray,
                // so other bits in the same byte keep their last known or last written state.
                if (Mem.bitpos > -1)
                {
                    int neededbits = Convert.ToInt32(Math.Log(Mem.maxitems) / Math.Log(2));
                    regA = BytesToString.Integer2String(Mem.pos, 2, true);
                    dataCount = BytesToString.Integer2String(Mem.size, 2, true);
                    if (Mem.size==1)
                    {
                        // Reads the field's current value from ConstructionArray and turns it into
                        // size*8 binary characters, with the new value in neededbits characters.
                        char[] array1 = BytesToString.Int2Binary(BytesToString.String2Integer(ConstructionArray.Substring(Mem.pos, Mem.size), true), Mem.size * 8);
						char[] array2 = BytesToString.Int2Binary(value, neededbits);
						int nb = neededbits;
                        // Copies the value's bits from its last character backward into the field.
                        // Example: size 1, bitpos 2, neededbits 2 runs i over 5 and 4, copying
                        // array2[1] to array1[5] and array2[0] to array1[4].
                        for (int i = Mem.size * 8 - Mem.bitpos - 1; i >= Mem.size * 8 - Mem.bitpos - neededbits; i--)
                        {
                            nb--;
                            array1[i] = array2[nb];
                        }
                        Data = BytesToString.CHR(Convert.ToByte(BytesToString.Binary2Int(array1))) + " ";
                        // The edited byte is written back into ConstructionArray so that a later
                        // bit write to the same byte keeps this change.
                        ConstructionArray = ConstructionArray.Substring(0, Mem.pos) + Data.Substring(0,1) + ConstructionArray.Substring(Mem.pos+1);
                    }
                    else
                    {
                        char[] array1 = BytesToString.Int2Binary(BytesToString.String2Integer(ConstructionArray.Substring(Mem.pos, Mem.size), true), Mem.size * 8);
						char[] array2 = BytesToString.Int2Binary(value, neededbits);
						int nb = neededbits;
                        for (int i = Mem.size * 8 - Mem.bitpos - 1; i >= Mem.size * 8 - Mem.bitpos - neededbits; i--)
                        {
                            nb--;
                            array1[i] = array2[nb];
                        }
                        // For multi-character fields the merged value is encoded in size
                        // characters.
                        Data = BytesToString.Integer2String(BytesToString.Binary2Int(array1), Mem.size, true);
                        // The two encoded characters are stored in reverse order, and exactly two
                        // characters are replaced whatever size is.
                        ConstructionArray = ConstructionArray.Substring(0, Mem.pos) + Data.Substring(1,1) + Data.Substring(0,1) + ConstructionArray.Substring(Mem.pos+2);
                   }
                    
                    newcon = BytesToString.Integer2String(Convert.ToByte(LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte(ConfRev)) + BytesToString.CHR(Convert.ToByte(LogRev));
                    
                }
                else if (Mem.size==1)
                {
                    // A plain one-character enum is written as a raw byte padded with a space,
                    // like the Byte type.
                    regA = BytesToString.Integer2String(Mem.pos, 2, true);
                    dataCount = BytesToString.Integer2String(1, 2, true);

                    Data = BytesToString.CHR(Convert.ToByte(value)) + " ";

                    newcon = BytesToString.Integer2String(Convert.ToByte(LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte(ConfRev)) + BytesToString.CHR(Convert.ToByte(LogRev));
                }
                else
                {
                    // Any other unpacked enum is written as a two-character word.
                    regA = BytesToString.Integer2String(Mem.pos, 2, true);
                    dataCount = BytesToString.Integer2String(2, 2, true);
                    
                    Data = BytesToString.Integer2String(value, 2, true);

                    newcon = BytesToString.Integer2String(Convert.ToByte(LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte(ConfRev)) + BytesToString.CHR(Convert.ToByte(LogRev));
                }
            }
            else if (Mem.type == "Bool")
            {
                // Only 0 and 1 are accepted as upper bounds go; negatives reach Convert.ToByte or
                // Int2Binary unchecked.
                if (value > 1)
                    return "";

                // A bit-packed Bool uses the same read, merge and write-back steps as the
                // bit-packed Enum, with a width of one bit.
                if (Mem.bitpos > -1)
                {
                    int neededbits = 1;
                    regA = BytesToString.Integer2String(Mem.pos, 2, true);
                    dataCount = BytesToString.Integer2String(Mem.size, 2, true);
                    if (Mem.size == 1)
                    {
                        char[] array1 = BytesToString.Int2Binary(BytesToString.String2Integer(ConstructionArray.Substring(Mem.pos, Mem.size), true), Mem.size * 8);
                        char[] array2 = BytesToString.Int2Binary(value, neededbits);
						int nb = neededbits;
                        for (int i = Mem.size * 8 - Mem.bitpos - 1; i >= Mem.size * 8 - Mem.bitpos - neededbits; i--)
                        {
                            nb--;
                            array1[i] = array2[nb];
                        }
                        Data = BytesToString.CHR(Convert.ToByte(BytesToString.Binary2Int(array1))) + " ";
                        ConstructionArray = ConstructionArray.Substring(0, Mem.pos) + Data.Substring(0, 1) + ConstructionArray.Substring(Mem.pos + 1);
                    }
                    else
                    {
                        char[] array1 = BytesToString.Int2Binary(BytesToString.String2Integer(ConstructionArray.Substring(Mem.pos, Mem.size), true), Mem.size * 8);
                        char[] array2 = BytesToString.Int2Binary(value, neededbits);
						int nb = neededbits;
                        for (int i = Mem.size * 8 - Mem.bitpos - 1; i >= Mem.size * 8 - Mem.bitpos - neededbits; i--)
                        {
                            nb--;
                            array1[i] = array2[nb];
                        }
                        Data = BytesToString.Integer2String(BytesToString.Binary2Int(array1), Mem.size, true);
                        // Here the two encoded characters are stored in the order produced,
                        // replacing two characters of ConstructionArray.
                        ConstructionArray = ConstructionArray.Substring(0, Mem.pos) + Data.Substring(0, 2) + ConstructionArray.Substring(Mem.pos + 2);
                    }

                    newcon = BytesToString.Integer2String(Convert.ToByte(LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte(ConfRev)) + BytesToString.CHR(Convert.ToByte(LogRev));

                }
                else if (Mem.size==1)
                {
                    regA = BytesToString.Integer2String(Mem.pos, 2, true);
                    dataCount = BytesToString.Integer2String(1, 2, true);

                    Data = BytesToString.CHR(Convert.ToByte(value)) + " ";

                    newcon = BytesToString.Integer2String(Convert.ToByte(LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte(ConfRev)) + BytesToString.CHR(Convert.ToByte(LogRev));
                }
                else
                {
                    regA = BytesToString.Integer2String(Mem.pos, 2, true);
                    dataCount = BytesToString.Integer2String(2, 2, true);
                    
                    Data = BytesToString.Integer2String(value, 2, true);

                    newcon = BytesToString.Integer2String(Convert.ToByte(LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte(ConfRev)) + BytesToString.CHR(Convert.ToByte(LogRev));

                }
            }
            else if (Mem.type == "Time")
            {
                // Time accepts 0 to 32767 and is written as a two-character word.
                if (value > 256 * 128 - 1)
                    return "";
                regA = BytesToString.Integer2String(Mem.pos, 2, true);
                dataCount = BytesToString.Integer2String(2, 2, true);
                Data = BytesToString.Integer2String(value, 2, true);
                newcon = BytesToString.Integer2String(Convert.ToByte(LogRev), 2, true) + BytesToString.CHR(PackTypeNumber) + BytesToString.CHR(Convert.ToByte(ConfRev)) + BytesToString.CHR(Convert.ToByte(LogRev));	
            }


            // regA stays empty only when no branch matched the type, which yields "".
            if (regA != "")
                return regA + dataCount + Data + newcon; //Returned 
            else
                return "";
		}

		public string SetArrayValueToString (ArrayInfos Mem, bool value)
		{
			return "";
		}

		//function used associated to GeckoTranslate.SpaPack_Controler.Device to send datas from Spa control method
		public string SetArrayValueToString (ArrayInfos Mem, string value)
		{
			// Same name-to-index lookup as SetArrayValue, returning "" for an unknown name.
			string[] items = Mem.items.Split ('|');
			for (int i = 0; i <= items.GetUpperBound(0); i++) {
				if (items[i] == value)
					return SetArrayValueToString (Mem, i);
			}
			return "";
		}

		//All Data Array updated
		public void AddNewStatusArray (string value)
		{
			// Both copies are replaced, so any bit edits left in ConstructionArray are discarded
			// by each new status.
			CurrentStatusArray = value;
			ConstructionArray = value;
			// The Errors object is created once and refreshed on every status.
			if (Error == null) {
				Error = new SpaPack_Controler.Errors (this);
				Error.Refresh (this);
			}
			Error.Refresh (this);

			// Devices are discovered only on the first status, or on the next one after a
			// discovery that found none.
			if (Populated++ == 0) {
				//Load Devices and Pumps
				for (int i = 1; i < 6; i++) {
					// P1 to P5 are tried in turn; a device whose Name comes back empty, or a name
					// already listed, is skipped.
					SpaPack_Controler.Device d1 = new SpaPack_Controler.Device ("P" + i.ToString (), this);
					if (DeviceList.Exists (obj => obj != null && obj.Name == d1.Name) == false && d1.Name != "")
						DeviceList.Add (d1);
				}
				SpaPack_Controler.Device d2 = new SpaPack_Controler.Device ("BL", this);
				SpaPack_Controler.Device d3 = new SpaPack_Controler.Device ("L120", this);
				SpaPack_Controler.Device d4 = new SpaPack_Controler.Device ("LI", this);
				SpaPack_Controler.Device d5 = new SpaPack_Controler.Device ("WATERFALL", this);
				// The remaining devices are added in the order BL, WATERFALL, LI, L120.
				if (DeviceList.Exists (obj => obj != null && obj.Name == d2.Name) == false && d2.Name != "")
					DeviceList.Add (d2);
				if (DeviceList.Exists (obj => obj != null && obj.Name == d5.Name) == false && d5.Name != "")
					DeviceList.Add (d5);
				if (DeviceList.Exists (obj => obj != null && obj.Name == d4.Name) == false && d4.Name != "")
					DeviceList.Add (d4);
				if (DeviceList.Exists (obj => obj != null && obj.Name == d3.Name) == false && d3.Name != "")
					DeviceList.Add (d3);
					
				// With no devices found, the counter is reset and the layout reloaded, so the next
				// status tries discovery again with the fresh XML.
				if(DeviceList.Count == 0){
					Populated = 0;
					//Reload XML
					XML = new SpaPackStruct (PackType, ConfRev, LogRev, ref PackTypeNumber);
				}
					
				
			}
			// Listeners are told only after errors and devices have been refreshed.
			if (ReceivedUpdateFromPackEvent != null)
				ReceivedUpdateFromPackEvent ();
		}

		public SpaPack_Controler.Device GetDevice(string Name){

            // Exact, case-sensitive name match; it returns null when no device has that name.
            return DeviceList.Find (r => r != null && r.Name == Name);
		}

	}


}
