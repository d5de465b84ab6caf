/*
 * Gives UI code one place to read and drive a spa device by its CommonID. Each static method looks
 * the device up with DradaLix.Devices.GetDevice, casts it to SoldaVan.InTouch, and reads or writes
 * its pack attributes, heater, memory drive, schedules, networks, InMix zones and InClear flags;
 * when the device is absent it returns a fixed fallback instead. Favorites are kept in
 * settings.xml and the 24-hour flag in FileSettings, outside any device. SetInterface forwards
 * connector and registry events to static events, while each Interface instance forwards one
 * device's events and steps through message-bar entries with GetNextMessage. Standby requests
 * share the static laststd flag, which lets StandbyModeEnabled report a requested state before the
 * device confirms it.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using DradaLix;
using InTouchControler;
using System.Threading;
using Zaltatia;
using Zaltatia.HardwareKit;
using Zaltatia.UIKit;
using Dictionary;

namespace InTouch
{
	/// <summary>
	/// Static members act on whichever device the CommonID names and share the static events, the
	/// favorites cache and laststd; an instance adds only per-device event forwarding and the
	/// message-bar position.
	/// </summary>
	public class Interface
	{
		/// <summary>
		/// Created only when the constructor asks for one and the device exists; GetNextMessage
		/// treats null as having no messages and falls back to the welcome entry.
		/// </summary>
		public MessageSetter c_MessageSetter ;
		private bool NewDataEventInProgress = false;
		/// <summary>
		/// Last Message handed out by GetNextMessage or ShowMessageAt; its Title and SubTitle are
		/// matched against the setter's list to find the next entry.
		/// </summary>
		private Message CurrentlyShown;

		/// <summary>
		/// Occurs when device list updated.
		/// </summary>
		public static event DeviceListUpdated DeviceListUpdatedEvent;

		/// <summary>
		/// Occurs when the server connection status changes.
		/// </summary>
		public static event ServerConnectionStatusUpdated ServerConnectionStatusUpdatedEvent;

		/// <summary>
		/// Occurs when a device is disconnected.
		/// </summary>
		public static event Device_Disconnected Device_DisconnectedEvent;

		/// <summary>
		/// Occurs when the device theme changes.
		/// </summary>
		public event Device_NewTheme Device_ThemeEvent;

		/// <summary>
		/// Occurs when the device sends new data.
		/// </summary>
		public event Device_NewData Device_NewDataEvent;

		/// <summary>
		/// Occurs when the device schedules are about to update.
		/// </summary>
		public event Device_SchedulesWillUpdate Device_SchedulesWillUpdateEvent;

		/// <summary>
		/// Occurs when the device schedules have been updated.
		/// </summary>
		public event Device_SchedulesDidUpdate Device_SchedulesDidUpdateEvent;

		/// <summary>
		/// Occurs when Device WiFis the network found.
		/// </summary>
		public event Device_WiFiNetworkFound Device_WiFiNetworkFoundEvent;

		/// <summary>
		/// Sets the Interface for a device. Use it when your program is displaying a device and
		/// you want to update you view regarding to events!
		/// </summary>
		/// <param name="CommonID">CommonName identification of the device to create interface with</param>
		public Interface(string CommonID, bool messagesetter = false)
		{
			// Try Getting Device in List
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);

			// Subscriptions are made only if the device is already in the registry when the
			// instance is built; otherwise none of the instance events ever fire and
			// c_MessageSetter stays null. Each forwarder checks for subscribers at fire time and
			// passes the constructor's CommonID, so handlers added to this instance later still
			// receive events.
			if (device != null) {
				device.NewDatasEvent += () => {
					if (Device_NewDataEvent != null)
						Device_NewDataEvent(CommonID);
				};

				device.NewThemeEvent += () => {
					if (Device_ThemeEvent != null)
						Device_ThemeEvent(CommonID);
				};

				device.ScheduleWillUpdateEvent += () => {
					if (Device_SchedulesWillUpdateEvent != null)
						Device_SchedulesWillUpdateEvent (CommonID);
				};

				device.ScheduleDidUpdateEvent += () => {
					if (Device_SchedulesDidUpdateEvent != null)
						Device_SchedulesDidUpdateEvent (CommonID);
				};

				device.WIFINetworkDetectedEvent += () => {
					if (Device_WiFiNetworkFoundEvent != null)
						Device_WiFiNetworkFoundEvent (CommonID);
				};

				// The MessageSetter is given the same device object whose events were just wired.
				if (messagesetter){
					c_MessageSetter = new MessageSetter(device);
				}
			}
		}

		/// <summary>
		/// Each call adds another handler to the connector and registry events, so calling it twice
		/// makes every static event fire twice per change.
		/// </summary>
		public static void SetInterface()
		{
			// Event Server Connection Change

			DradaLix.Connector.GetConnectorSingleton ().ServerConnectionStatusUpdatedEvent += () => {
				if (ServerConnectionStatusUpdatedEvent != null)
					ServerConnectionStatusUpdatedEvent();
			};

			DradaLix.Devices.DeviceAddedEvent += (DradaLix.Device adevice) => {
				if (DeviceListUpdatedEvent != null)
					DeviceListUpdatedEvent();
			};

			// A removal raises the list-changed event and then Device_DisconnectedEvent with the
			// removed CommonID; an addition raises only the list-changed event.
			DradaLix.Devices.DeviceRemovedEvent += (string CommonID) => {
				if (DeviceListUpdatedEvent != null)
					DeviceListUpdatedEvent();
				if (Device_DisconnectedEvent != null)
					Device_DisconnectedEvent(CommonID);
			};

			// Only the favorite keys (CommonIDs) are copied, in Favorites order, into the array
			// handed to the connector as DeviceList; the names are not sent. The counter i is
			// captured by the delegate and advanced once per entry. Favorites edited later are not
			// pushed by this method.
			string[] favlist = new string[Favorites.Count];
			int i = 0;
			Favorites.ForEach (delegate(KeyValuePair<string, string> obj) {
				favlist[i] = obj.Key;
				i++;
			});
			DradaLix.Connector.GetConnectorSingleton().DeviceList = favlist;
		}

		/// <summary>
		/// Reads the connector singleton on every access; nothing is cached here.
		/// </summary>
		public static bool ConnectedToServer
		{
			get{
				return DradaLix.Connector.GetConnectorSingleton().ConnectedToServer;
			}
		}

		/// <summary>
		/// Reports true when the device or its MemDrive is missing, so an unknown device counts as
		/// registered; otherwise Registered must hold the value SetAsRegistered writes.
		/// </summary>
		public static bool IsRegistered(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null || device.MemDrive == null)
				return true;
			return (device.MemDrive.Registered == 0x77);
		}

		/// <summary>
		/// Does nothing without a device or MemDrive; after writing the marker it calls
		/// SetMemDrive(false), the same call every maintenance setter below makes after editing
		/// MemDrive.
		/// </summary>
		public static void SetAsRegistered(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null || device.MemDrive == null)
				return;
			device.MemDrive.Registered = 0x77;
			device.SetMemDrive (false);
		}

		/// <summary>
		/// Returns 31 for a missing device, missing MemDrive or unknown firmware (-1), and on
		/// Android for firmware below the threshold triple tested next; every other case yields 32.
		/// On Android, FirmwareID 485 with MajorRev 9 and MinorRev 1 passes the first two tests,
		/// fails the third and returns 31, while MinorRev 2 falls through to 32. Off Android any
		/// FirmwareID other than -1 gives 32.
		/// </summary>
		public static int maxschedules(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null || device.MemDrive == null)
				return 31;

			if (device.MemDrive.FirmwareID == -1)
				return 31;


			//blocking lower firmware pack than the 4.09.02 from real android app
			if (PTHardwareInfos.OSType() == "Android" && device.MemDrive.FirmwareID < 485)
				return 31;
			if (PTHardwareInfos.OSType() == "Android" && device.MemDrive.FirmwareID == 485 && device.MemDrive.MajorRev < 9)
				return 31;
			if (PTHardwareInfos.OSType() == "Android" && device.MemDrive.FirmwareID == 485 && device.MemDrive.MajorRev == 9 && device.MemDrive.MinorRev < 2)
				return 31;

			return 32;
		}

		/// <summary>
		/// Presence in the registry is the only test; a listed device that is not yet Ready still
		/// counts as connected.
		/// </summary>
		public static bool DeviceIsConnected(string CommonID)
		{
			return (DradaLix.Devices.GetDevice (CommonID) != null);
		}

		/// <summary>
		/// Ready means at least one light or pump is known and the device reports Ready; a
		/// PackIncompatible or InTouchLibraryNotFound result also counts as ready, so an
		/// incompatible device does not stay in a waiting state. Any exception thrown while
		/// evaluating these checks yields false.
		/// </summary>
		public static bool DeviceIsReady(string CommonID)
		{
			try {
				SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
				if (device == null)
					return false;
				return (NumberOfLights(CommonID) + NumberOfPumps(CommonID) > 0 && device.Ready ) ||
					DeviceIsCompatible(CommonID) == IncompatibilitiesType.PackIncompatible ||
					DeviceIsCompatible(CommonID) == IncompatibilitiesType.InTouchLibraryNotFound;
			} catch {
				return false;
			}
		}

		/// <summary>
		/// For a missing device GetDevice returns null and reading Fclient throws, which the catch
		/// turns into false; a device that has no client is reported as coming from the server.
		/// </summary>
		public static bool DeviceIsFromServer(string CommonID)
		{
			try {
				DradaLix.Client client = DradaLix.Devices.GetDevice (CommonID).Fclient;
				if (client == null)
					return true;

				return client.isFromServer;
			}
			catch {
				return false;
			}
		}

		/// <summary>
		/// Unknow is spelled as in the code; DeviceIsCompatible returns it only when Compatible is
		/// 1 and the device files are not empty.
		/// </summary>
		public enum IncompatibilitiesType{Compatible, PackIncompatible, InTouchLibraryNotFound, Unknow};
		/// <summary>
		/// Checks in order: a missing device or Compatible 2 gives Compatible; then empty files
		/// give PackIncompatible whatever Compatible holds; then Compatible 1 gives Unknow; any
		/// other value gives InTouchLibraryNotFound. Compatible 0 with files present returns
		/// InTouchLibraryNotFound.
		/// </summary>
		public static IncompatibilitiesType DeviceIsCompatible(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return IncompatibilitiesType.Compatible;

			if (device.Compatible == 2)
				return IncompatibilitiesType.Compatible;

			if (device.FilesEmpty)
				return IncompatibilitiesType.PackIncompatible;
			else
			{
				if (device.Compatible == 1)
					return IncompatibilitiesType.Unknow;
			}
			return IncompatibilitiesType.InTouchLibraryNotFound;

		}

		/// <summary>
		/// Builds a new list of the favorites whose key equals the CommonID of a device now in the
		/// registry, in Favorites order; null registry entries never match. Each access reads
		/// Favorites, which may parse settings.xml.
		/// </summary>
		public static List<KeyValuePair<string,string>> Connected_Favorites
		{
			get
			{
				List<KeyValuePair<string,string>> temp = new List<KeyValuePair<string, string>> ();
				Favorites.ForEach (delegate(KeyValuePair<string, string> obj) {

					if (DradaLix.Devices.GetList().Exists(delegate(Device obj2) {
						if (obj2 != null)
							return (obj2.CommonID == obj.Key);
						else
							return false;
					}))
					{
						temp.Add(obj);
					}
				});
				return temp;
			}
		}
		/// <summary>
		/// Lists connected devices whose CommonID is longer than three characters, starts with SPA
		/// and for which Exists finds no match. The predicate counts as a match a favorite with the
		/// same key, and also any device with no client or coming from the server, so those are
		/// left out while Favorites has entries; with an empty Favorites list Exists is false for
		/// every device and all SPA devices are listed.
		/// </summary>
		public static List<string> Connected_Unknown
		{
			get
			{
				List<string> temp = new List<string> ();
				DradaLix.Devices.GetList().ForEach (delegate(Device obj) {
					if (!Interface.Favorites.Exists(delegate(KeyValuePair<string, string> obj2) {
						if (obj != null && obj.Fclient != null)
							return ((obj2.Key == obj.CommonID) || obj.Fclient.isFromServer);
						return true;
					}) && obj != null && obj.CommonID.Length > 3 && obj.CommonID.Substring(0, 3) == "SPA" )
						temp.Add(obj.CommonID);
				});
				return temp;
			}
		}

		// modify the name in favorites
		public static bool RenameFavorites(string CommonID, string NewName)
		{
			// Every entry with a matching key gets the new name in place; the list is then
			// assigned back through the Favorites setter, which rewrites settings.xml. An unknown
			// CommonID changes nothing but the file is still rewritten, and true is returned in
			// every case.
			List<KeyValuePair<string,string>> values = Favorites;
			
			for (int i=0; i < values.Count; i++)
			{
				if (values[i].Key == CommonID)
				{
					values[i] = new KeyValuePair<string,string> (CommonID,NewName);
				}
			}
			Favorites = values;
			return true;
		}

		// delete the name in favorites
		
		public static bool DeleteFavorties(string CommonID)
		{	
			// Removes every entry with that key, duplicates included, then rewrites the file; true
			// is returned even when nothing matched.
			List<KeyValuePair<string,string>> values = Favorites;
			values.RemoveAll(delegate(KeyValuePair<string, string> obj) {
				return (obj.Key == CommonID);		
			});		
			Favorites = values;

			return true; 
		}

		/// <summary>
		/// Appends without looking for an existing key, so adding the same CommonID twice stores
		/// two entries; rename and delete then act on both, and FindFavorites returns the first.
		/// </summary>
		public static bool AddFavorites(string CommonID, string Name)
		{
			List<KeyValuePair<string,string>> values = Favorites;
			values.Add(new KeyValuePair<string,string> (CommonID,Name));
			Favorites = values;
			return true;
		}

		private static bool m_forcesearching = false;
		public static bool ForceSearching {get{return m_forcesearching;} set{m_forcesearching = value;}}

		/// <summary>
		/// Matches a key (CommonID) or a value (name) equal to SearchPath and returns the first
		/// hit; with no hit List.Find returns the default pair, whose Key and Value are both null.
		/// </summary>
		public static KeyValuePair<string,string> FindFavorites(string SearchPath)
		{
			return Favorites.Find (delegate(KeyValuePair<string, string> t) {return (t.Key == SearchPath || t.Value == SearchPath);});
			
		}
		
		/// <summary>
		/// When false, the Favorites getter returns the cached m_list without touching the file;
		/// the setter sets it to true, so the next read parses settings.xml again.
		/// </summary>
		private static bool modified = true;
		/// <summary>
		/// Holds the list produced by the last parse; each parse replaces it.
		/// </summary>
		private static List<KeyValuePair<string,string>> m_list = new List<KeyValuePair<string, string>>();
		/// <summary>
		/// A parsing read returns a newly built list, so a caller that edits it must assign it back
		/// through the setter to persist, as the favorites methods above do.
		/// </summary>
		public static List<KeyValuePair<string,string>> Favorites {
			get {


				if (!modified)
					return m_list ;

				// The file sits in the Personal special folder; when it does not exist the result
				// is an empty list. Each KNOWN node yields one pair, COMMONNAME as key and
				// INTERNALNAME as value, and the loop ends once grab_node returns an empty string.
				List<KeyValuePair<string,string>> templst = new List<KeyValuePair<string,string>> ();
				string FilePath = Path.Combine (Environment.GetFolderPath(
					Environment.SpecialFolder.Personal), "settings.xml");
				// Recover
				if (File.Exists(FilePath))
				{
					string value = File.ReadAllText (FilePath);
					
					string tag = Translators.Xml_Parser.grab_node ("KNOWN", ref value);
					while (tag.Length > 0)
					{
						
						KeyValuePair<string,string> arr = new KeyValuePair<string, string>(
							Translators.Xml_Parser.grab_node ("COMMONNAME", ref tag),
							Translators.Xml_Parser.grab_node ("INTERNALNAME", ref tag));
						
						templst.Add (arr);
						
						tag = Translators.Xml_Parser.grab_node ("KNOWN", ref value);
					}
				}

				m_list = templst;
				return templst;
			} 
			set {

				string FilePath = Path.Combine (Environment.GetFolderPath(
					Environment.SpecialFolder.Personal), "settings.xml");

				// Save
				string output = "";
					
				// Writes the pairs as consecutive KNOWN elements with no enclosing root, each
				// holding a COMMONNAME element followed by an INTERNALNAME element, which is the
				// layout the getter reads back.
				value.ForEach(delegate(KeyValuePair<string,string> r)
				              {
					output += "<KNOWN>";
					output += "<COMMONNAME>" + r.Key + "</COMMONNAME>";
					output += "<INTERNALNAME>" + r.Value + "</INTERNALNAME>";
					output += "</KNOWN>";
				});
				
				// WriteAllText replaces the previous contents in full; an IO failure propagates
				// before modified is set.
				File.WriteAllText(FilePath, output);
				modified = true;
			}
		}

		// get the current experience
		public static string GetThemeID(string CommonID)
		{
			// An empty string stands for a missing device; otherwise CurrentExperience is returned
			// as the device holds it.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return "";

			return device.CurrentExperience;
		}

		// Set WIFI to connect in case of the SPA
		public static void SetWiFi(string CommonID,SoldaVan.NetworkVisible WiFi)
		{
			// Ignored when the device is absent; the chosen network is passed straight to
			// SetWIFINetwork.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return;

			device.SetWIFINetwork(WiFi);

		}
		
		// get the number of pump
		public static int NumberOfPumps(string CommonID)
		{
			// Counts pack devices whose Name contains the letter P anywhere in it, skipping null
			// entries; 0 when the device is absent. DeviceIsReady adds this count to
			// NumberOfLights.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return 0;
			
			return device.PackControler.DeviceList.FindAll(delegate(InTouchControler.SpaPack_Controler.Device obj) {
				if (obj != null)
					return (obj.Name.IndexOf("P") > -1);
				else return false;
			}).Count;
		}
		
		/// <summary>
		/// True when no pack device name contains P2; a missing device gives false, so it is never
		/// reported as lacking that device.
		/// </summary>
		public static bool MissingPump2(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return false;
			
			return device.PackControler.DeviceList.Find(delegate(InTouchControler.SpaPack_Controler.Device obj) {
				if (obj != null)
					return (obj.Name.IndexOf("P2") > -1);
				else return false;
			}) == null;
		}

		// get the state of the pump
		public static string GetPumpState(string CommonID, int pumpnumber)
		{
			// Looks up P followed by the number, then UDP followed by the number: pumpnumber 2
			// tries P2 and then UDP2. A missing device or no match at either name yields off.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return "off";

			InTouchControler.SpaPack_Controler.Device actualdevice = device.PackControler.GetDevice ("P" + pumpnumber.ToString());
			if (actualdevice == null)
				actualdevice = device.PackControler.GetDevice ("UDP" + pumpnumber.ToString());

			if (actualdevice == null)
				return "off";
			// Status is lowercased, and of, lo and me become off, low and med; any other code is
			// returned lowercased, so HI becomes hi.
			string temp = actualdevice.Status.ToLower ();
			switch (temp) {
			case "of" : 
				return "off";
			case "lo" :
				return "low";
			case "me" :
				return "med";
			default :
				return temp;
			}
		}

		/// <summary>
		/// Pending standby request shared by all devices: 0 for none, 1 after a request to enter
		/// (EnableStandby or EnableOFFMode true), 2 after a request to leave (DisableStandby or
		/// EnableOFFMode false). StandbyModeEnabled clears it once the device agrees.
		/// </summary>
		private static int laststd = 0;

		/// <summary>
		/// laststd is set before the lookup, so the request is recorded even for a missing device.
		/// QUIETSTATE is reset to NOT_SET only while UDQUIETTIME is above zero; otherwise the
		/// device is not written. The pump, blower and waterfall toggles call this before sending
		/// their command.
		/// </summary>
		public static void DisableStandby(string CommonID)
		{
			laststd = 2; 
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null) {
				if (device.PackControler.XML.AttributesList ["UDQUIETTIME"].GetIntFromArray (device.PackControler.CurrentStatusArray) > 0)
					device.PackControler.SetArrayValue (device.PackControler.XML.AttributesList ["QUIETSTATE"], "NOT_SET");
			}
		}
		
		/// <summary>
		/// Records an entry request, then writes SOAK to QUIETSTATE whenever the device exists,
		/// without looking at UDQUIETTIME.
		/// </summary>
		public static void EnableStandby(string CommonID)
		{
			laststd = 1; 
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				device.PackControler.SetArrayValue (device.PackControler.XML.AttributesList ["QUIETSTATE"], "SOAK");
		}
		
		/// <summary>
		/// true writes OFF and records an entry request; false writes NOT_SET and records an exit
		/// request. Here laststd changes only when the device exists, unlike in DisableStandby and
		/// EnableStandby.
		/// </summary>
		public static void EnableOFFMode(string CommonID, bool state)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null) {
				if (state){
					laststd = 1; 
					device.PackControler.SetArrayValue (device.PackControler.XML.AttributesList ["QUIETSTATE"], "OFF");
				}
				else{
					laststd = 2; 
					device.PackControler.SetArrayValue (device.PackControler.XML.AttributesList ["QUIETSTATE"], "NOT_SET");
				}
			}
		}

		/// <summary>
		/// Only evaluated while StandbyModeEnabled reports true; QUIETSTATE read as OF or NOT_SET
		/// then counts as off mode. Calling StandbyModeEnabled can clear laststd as a side effect.
		/// </summary>
		public static bool ISinOFFMode(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null) {

				if (StandbyModeEnabled(CommonID)){
					string retour =  device.PackControler.XML.AttributesList ["QUIETSTATE"].GetEnumValueFromArray(device.PackControler.CurrentStatusArray);
					if ( retour == "OF" || retour == "NOT_SET")
						return true;
					return false;
				}
				string temp = device.PackControler.XML.AttributesList ["QUIETSTATE"].GetEnumValueFromArray(device.PackControler.CurrentStatusArray);
				return false;

			}
			return false;
		}

		/// <summary>
		/// The device state (UDQUIETTIME above zero) is returned when it agrees with the pending
		/// request or there is none, and laststd is then reset to 0; when it disagrees, the
		/// requested state is returned and laststd is kept. After EnableStandby (laststd 1) the
		/// method returns true while the device still shows 0, and once the device shows a positive
		/// value it returns true and resets laststd.
		/// </summary>
		public static bool StandbyModeEnabled(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null) {
				if (device.PackControler.XML.AttributesList ["UDQUIETTIME"].GetIntFromArray (device.PackControler.CurrentStatusArray) > 0)
				{
					if (laststd == 0 || laststd == 1)
					{
						laststd = 0;
						return true;
					}
					return false;
				}
				else{
					// With laststd 2 a device at 0 confirms the exit; with laststd 1 and 0 on the
					// device, standby is still reported as on.
					if (laststd == 0 || laststd == 2)
					{
						laststd = 0;
						return false;
					}
					return true;
				}

			}
			return false;
		}

		/// <summary>
		/// Toggles the state pf the pump, pumpnumber start at one
		/// </summary>
		public static void TogglePump(string CommonID, int pumpnumber)
		{
			// DisableStandby runs first, so with quiet time active QUIETSTATE is set to NOT_SET
			// before InTouchCommander.TogglePump receives the one-based number.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null) {
				DisableStandby(CommonID);
				SoldaVan.InTouchCommander.TogglePump (device, pumpnumber);
			}
		}

		// get the number of lights
		public static int NumberOfLights(string CommonID)
		{
			// Counts names containing L but neither BL nor WATERFALL, which both contain L as
			// well: LI counts, while BL2 and WATERFALL2 do not. IndexOf <= -1 is the not-found
			// test.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return 0;
			
			return device.PackControler.DeviceList.FindAll(delegate(InTouchControler.SpaPack_Controler.Device obj) {
				if (obj != null)
					return (obj.Name.IndexOf("L") > -1 && obj.Name.IndexOf("BL") <= -1 && !(obj.Name.IndexOf("WATERFALL") > -1));
				else return false;
			}).Count;
		}
		
		public static string GetLightState(string CommonID, int lightnumber)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return "off";
			
			// Light 2 maps to L120 and every other number, 1 or 3 alike, maps to LI; when that
			// name has no device the UD-prefixed form (UDLI or UDL120) is tried.
			string actual = "LI";
			if (lightnumber == 2)
			{
				actual = "L120";
			}
			InTouchControler.SpaPack_Controler.Device light = device.PackControler.GetDevice (actual);
			if(light == null)
				light = device.PackControler.GetDevice ("UD" + actual);
			if (light == null)
				return "off";
			string temp = light.Status.ToLower ();
			switch (temp) {
			case "of" : 
				return "off";
			case "lo" :
				return "low";
			case "me" :
				return "med";
			default :
				return temp;
			}
		}

		/// <summary>
		/// Toggles the state pf the light, lightnumber start at one
		/// </summary>
		public static void ToggleLight(string CommonID, int lightnumber)
		{
			// Same number-to-name mapping as GetLightState; unlike the pump, blower and waterfall
			// toggles, no DisableStandby call precedes the command.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null) {
				string actual = "LI";
				if (lightnumber == 2)
				{
					actual = "L120";
				}
				SoldaVan.InTouchCommander.ToggleLight (device, actual);
			}
		}
		
		// get the number of Blowers
		public static int NumberOfBlowers(string CommonID)
		{
			// Counts every name containing BL, with no exclusions.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return 0;
			
			return device.PackControler.DeviceList.FindAll(delegate(InTouchControler.SpaPack_Controler.Device obj) {
				if (obj != null)
					return (obj.Name.IndexOf("BL") > -1);
				else return false;
			}).Count;
		}
		
		// get the number of WaterFall
		public static int NumberOfWaterFall(string CommonID)
		{
			// Counts every name containing WATERFALL.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return 0;
			
			return device.PackControler.DeviceList.FindAll(delegate(InTouchControler.SpaPack_Controler.Device obj) {
				if (obj != null)
					return (obj.Name.IndexOf("WATERFALL") > -1);
				else return false;
			}).Count;
		}
		
		// get the WaterFall state
		public static string GetWaterFallState(string CommonID, int blowernumber)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return "off";
			
			// Number 1 or below uses WATERFALL and higher numbers append the digit (3 gives
			// WATERFALL3), with the UD-prefixed name as fallback. The on case returns the same as
			// the default branch, and me is not translated here.
			string actual = "WATERFALL";
			if (blowernumber > 1)
			{
				actual = "WATERFALL" + blowernumber;
			}
			InTouchControler.SpaPack_Controler.Device WaterFall = device.PackControler.GetDevice (actual);
			if(WaterFall == null)
				WaterFall = device.PackControler.GetDevice ("UD" + actual);
			if (WaterFall == null)
				return "off";
			string temp = WaterFall.Status.ToLower ();
			switch (temp) {
			case "of" : 
				return "off";
			case "lo" :
				return "low";
			case "on" :
				return "on";
			default :
				return temp;
			}
		}

		/// <summary>
		/// Toggles the state pf the WaterFall, WaterFallnumber start at one
		/// </summary>
		public static void ToggleWaterFall(string CommonID, int WaterFallnumber)
		{
			// DisableStandby runs first, then InTouchCommander.ToggleWaterfall gets the one-based
			// number.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null) {
				DisableStandby(CommonID);
				SoldaVan.InTouchCommander.ToggleWaterfall (device, WaterFallnumber);
			}
		}
		
		// get the Blower state
		public static string GetBlowerState(string CommonID, int blowernumber)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return "off";
			
			// BL for blower 1 or below and BL followed by the number above that, with UDBL or
			// UDBL2 as fallback; status codes map as for pumps.
			string actual = "BL";
			if (blowernumber > 1)
			{
				actual = "BL" + blowernumber;
			}
			InTouchControler.SpaPack_Controler.Device Blower = device.PackControler.GetDevice (actual);
			if(Blower == null)
				Blower = device.PackControler.GetDevice ("UD" + actual);
			if (Blower == null)
				return "off";
			string temp = Blower.Status.ToLower ();
			switch (temp) {
			case "of" : 
				return "off";
			case "lo" :
				return "low";
			case "me" :
				return "med";
			default :
				return temp;
			}
		}

		/// <summary>
		/// Toggles the state pf the Blower, Blowernumber start at one
		/// </summary>
		public static void ToggleBlower(string CommonID, int blowernumber)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null) {
				// DisableStandby runs before the blower command, as for pumps.
				DisableStandby(CommonID);
				SoldaVan.InTouchCommander.ToggleBlower (device, blowernumber);
			}
		}

		// Temp setpoint
		/// <summary>
		/// Returns the set water temperature
		/// </summary>
		public static double GetSetPoint(string CommonID)
		{
			// -1 is returned for a missing device, below the MinTemperature fallback of 32.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;

			return device.PackControler.Heater.SetPoint;
		}
		
		public static bool CurrentlyHeating(string CommonID)
		{
			// Reads the HEATING flag from the last status array; a missing device reports false.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return false;

			return (device.PackControler.XML.AttributesList ["HEATING"]).GetBoolFromArray (device.PackControler.CurrentStatusArray);
		}

		public static bool EconomyIsActive(string CommonID)
		{
			// Reads the ECONACTIVE flag from the last status array; a missing device reports
			// false.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return false;

			return (device.PackControler.XML.AttributesList ["ECONACTIVE"]).GetBoolFromArray (device.PackControler.CurrentStatusArray);
		}

		/// <summary>
		/// Sets the set water temperature
		/// </summary>
		public static void SetSetPoint(string CommonID, double value)
		{
			
			// The value is assigned to Heater.SetPoint without clamping here; MinTemperature and
			// MaxTemperature give the limits the heater reports.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null) {
				device.PackControler.Heater.SetPoint = value;
			}
		}
		
		/// <summary>
		/// Returns the current water temperature
		/// </summary>
		public static double GetCurrentTemp(string CommonID)
		{
			// Returns DisplayedTemp, which TempValid compares with -1; -1 is also the
			// missing-device result.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			
			return device.PackControler.Heater.DisplayedTemp;
		}

		public static string GetTempUnit(string CommonID)
		{
			// C for a missing device; otherwise the heater's unit string, which ToggleTempUnit
			// flips.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return "C";
			
			return device.PackControler.Heater.TempUnits;
		}

		public static string GetPackRegion(string CommonID)
		{
			// Empty string for a missing device; TempReqPressAndHoldFor5SecAt compares the result
			// with UL.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return "";

			return device.PackControler.XML.AttributesList["PACKREGION"].GetEnumValueFromArray(device.PackControler.CurrentStatusArray);

		}

		public static string GetPackType(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return "";
			
			return device.PackControler.PackType;
		}

		/// <summary>
		/// The pack configuration readers (PACKCONFID, PACKCONFREV, PACKCONFREL and CONFIGNUMBER)
		/// index AttributesList without a ContainsKey test, unlike the InTherm, K600 and keypad
		/// readers below, so they need those attributes to be defined.
		/// </summary>
		public static int GetPackCoreID(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;

			return device.PackControler.XML.AttributesList["PACKCONFID"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}
		public static int GetPackRev(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			
			return device.PackControler.XML.AttributesList["PACKCONFREV"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}
		public static int GetPackRel(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			
			return device.PackControler.XML.AttributesList["PACKCONFREL"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}

		public static int GetConfigNumber(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			
			return device.PackControler.XML.AttributesList["CONFIGNUMBER"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}		
		
		/// <summary>
		/// -1 covers both a missing device and an attribute set without INTHERMID; the Rev and Rel
		/// readers follow the same pattern.
		/// </summary>
		public static int GetInThermID(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			if (!(device.PackControler.XML.AttributesList.ContainsKey("INTHERMID")))
				return -1;
			
			return device.PackControler.XML.AttributesList["INTHERMID"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}
		public static int GetInThermRev(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			if (!(device.PackControler.XML.AttributesList.ContainsKey("INTHERMREV")))
				return -1;
			
			return device.PackControler.XML.AttributesList["INTHERMREV"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}
		public static int GetInThermRel(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			if (!(device.PackControler.XML.AttributesList.ContainsKey("INTHERMREL")))
				return -1;
			
			return device.PackControler.XML.AttributesList["INTHERMREL"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}

		/// <summary>
		/// K600ID, K600REV and K600REL are each guarded by ContainsKey and give -1 when absent.
		/// </summary>
		public static int GetK600ID(string CommonID)
		{
			
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			if (!(device.PackControler.XML.AttributesList.ContainsKey("K600ID")))
				return -1;
			
			return device.PackControler.XML.AttributesList["K600ID"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}
		public static int GetK600Rev(string CommonID)
		{
			
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			if (!(device.PackControler.XML.AttributesList.ContainsKey("K600REV")))
				return -1;
			
			return device.PackControler.XML.AttributesList["K600REV"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}
		public static int GetK600Rel(string CommonID)
		{
			
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			if (!(device.PackControler.XML.AttributesList.ContainsKey("K600REL")))
				return -1;
			
			return device.PackControler.XML.AttributesList["K600REL"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}

		// Keypad
		public static string KeyPadType(string CommonID)
		{
			// Empty string for a missing device or no KEYPADTYPE attribute; otherwise the enum
			// name read from the status array.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return "";
			if (!(device.PackControler.XML.AttributesList.ContainsKey("KEYPADTYPE")))
				return "";

			return device.PackControler.XML.AttributesList["KEYPADTYPE"].GetEnumValueFromArray (device.PackControler.CurrentStatusArray);
		}

		/// <summary>
		/// The K800 readers read the KEYPADID, KEYPADREV and KEYPADREL attributes, each guarded
		/// like the K600 ones.
		/// </summary>
		public static int GetK800ID(string CommonID)
		{
			
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			if (!(device.PackControler.XML.AttributesList.ContainsKey("KEYPADID")))
				return -1;
			
			return device.PackControler.XML.AttributesList["KEYPADID"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}
		public static int GetK800Rev(string CommonID)
		{
			
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			if (!(device.PackControler.XML.AttributesList.ContainsKey("KEYPADREV")))
				return -1;
			
			return device.PackControler.XML.AttributesList["KEYPADREV"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}
		public static int GetK800Rel(string CommonID)
		{
			
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			if (!(device.PackControler.XML.AttributesList.ContainsKey("KEYPADREL")))
				return -1;
			
			return device.PackControler.XML.AttributesList["KEYPADREL"].GetIntFromArray(device.PackControler.CurrentStatusArray);
		}

		// Soft
		public static int GetInTouchSoftID(string CommonID)
		{
			
			// Firmware number, major and minor revision come from the MemDrive fields that
			// maxschedules and IntouchFirmwareUpdateNeeded compare.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;
			
			return device.MemDrive.FirmwareID ;
		}
		public static int GetInTouchSoftRev(string CommonID)
		{
			
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;

			return device.MemDrive.MajorRev;
		}
		public static int GetInTouchSoftRel(string CommonID)
		{
			
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return -1;

			return device.MemDrive.MinorRev;
		}
		
		/// <summary>
		/// Returns the max temp allowed
		/// </summary>
		public static double MaxTemperature(string CommonID)
		{
			// 104 and, in MinTemperature, 32 are fixed fallbacks for a missing device; otherwise
			// the heater's own limits are returned.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return 104;
			
			return device.PackControler.Heater.MaxSetPoint;
		}
		
		/// <summary>
		/// Returns the min temp allowed
		/// </summary>
		public static double MinTemperature(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return 32;
			
			return device.PackControler.Heater.MinSetPoint;
		}

		public static bool TempValid(string CommonID)
		{
			// A present device whose DisplayedTemp is -1 reports false, the same as a missing
			// device.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return false;

			return (device.PackControler.Heater.DisplayedTemp != -1);
		}

		/// <summary>
		/// Only pack region UL yields a value: 104 when the unit is F and 40 for any other unit.
		/// Every other region, and a missing device whose region comes back empty, gives -1.
		/// </summary>
		public static double TempReqPressAndHoldFor5SecAt(string CommonID)
		{
			if (GetPackRegion(CommonID) == "UL")
			{
				if (GetTempUnit(CommonID) == "F")
					return 104;
				else
					return 40;
			}
			return -1;
		}

		public static void ToggleTempUnit(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return;
			// Any unit other than C, including an unexpected string, becomes C; C becomes F.
			if (device.PackControler.Heater.TempUnits == "C")
				device.PackControler.Heater.TempUnits = "F";
			else
				device.PackControler.Heater.TempUnits = "C";
		}

		public static int GetCurrentScheduleIndex(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			// The null test comes first, so FILTERACCESS is read only for a present device;
			// INTERNAL filter access gives -1 as a missing device does, otherwise Scheduling.Index
			// is returned.
			if (device == null || device.PackControler.XML.AttributesList["FILTERACCESS"].GetEnumValueFromArray(device.PackControler.CurrentStatusArray) == "INTERNAL")
				return -1;

			return device.Scheduling.Index;
		}

		public static bool InTouchCurrentlyIn24Hr(string CommonID)
		{
			// CommonID is ignored: the 24-hour flag lives in FileSettings and applies to every
			// device.
			return FileSettings.GetSingleton ().in24Hr;
		}

		public static void InTouchPauseAI(bool state, string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return;
			// Assigns PauseAI directly and makes no other call.
			device.PauseAI = state;
		}

		public static void ToggleTimeUnit(string CommonID)
		{
			// Flips the shared flag, then calls Update on the FileSettings singleton; CommonID is
			// not used.
			FileSettings.GetSingleton ().in24Hr = !FileSettings.GetSingleton ().in24Hr;
			FileSettings.GetSingleton ().Update ();
		}

		// give the error list
		public static List<InTouchControler.SpaPack_Controler.CError> ErrorList(string CommonID)
		{
			// A missing device, PackControler or Error object gives a new empty list. Without
			// AllowInClear the ErrorsList object is returned as it is.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				if (device.PackControler != null)
					if (device.PackControler.Error != null)
					{
						List<InTouchControler.SpaPack_Controler.CError> ToReturn = device.PackControler.Error.ErrorsList;
						if (InTouch_Generic_2.x.x.Const.AllowInClear)
						{
							List<InTouchControler.SpaPack_Controler.CError> inclearlist = InClearErrors(CommonID);

							// The seven removed types are exactly those InClearErrors can produce,
							// so after AddRange the returned list carries only freshly built
							// entries of those types. RemoveAll acts on the list object that
							// ErrorsList returned.
							ToReturn.RemoveAll(delegate(InTouchControler.SpaPack_Controler.CError obj2) {
								return (obj2.ErrorType == "LoSupplyError" || obj2.ErrorType == "LoSaltError" ||
									obj2.ErrorType == "LoSaltWarning" || obj2.ErrorType == "HiSaltWarning" || 
									obj2.ErrorType == "HiSaltError" || obj2.ErrorType == "CFloError" || 
									obj2.ErrorType == "CompatibilityError");
							});

							ToReturn.AddRange(inclearlist);
						}
						return ToReturn;
					}

			return new List<InTouchControler.SpaPack_Controler.CError>();
		}

		/// <summary>
		/// special options
		/// </summary>
		
		// rinse
		public static int RinseDelay(string CommonID)
		{

			// Days left before the rinse is due: today's midnight minus (last rinse plus
			// rinsedelay days), truncated toward zero by TimeSpan.Days, then negated. A rinse 10
			// days ago at 15:00 with a 30-day delay gives -20 days 15 hours, Days -20, result 20;
			// a rinse 40 days ago gives -9, so a negative result means overdue. 30 for a missing
			// device.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return -Convert.ToInt32(DateTime.Now.Date.Subtract(device.MemDrive.MaintenanceInfos.rinse.Add(new TimeSpan(device.MemDrive.MaintenanceInfos.rinsedelay, 0, 0, 0))).Days);
			return 30;
		}
		/// <summary>
		/// Configured interval in days rather than time left; 30 for a missing device.
		/// </summary>
		public static int RinseAbsoluteDelay(string CommonID)
		{

			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return device.MemDrive.MaintenanceInfos.rinsedelay;
			return 30;
		}
		
		public static void RinseDone(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Stores the current time with its time of day as the last rinse, which moves the
				// due date RinseDelay computes; SetMemDrive(false) follows.
				device.MemDrive.MaintenanceInfos.rinse = DateTime.Now;
				device.SetMemDrive(false);
			}
		}
		
		/// <summary>
		/// Overload that sets the interval instead of reading the days left; no range check, so 0
		/// makes the task due at once.
		/// </summary>
		public static void RinseDelay(string CommonID, int days)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				device.MemDrive.MaintenanceInfos.rinsedelay = days;
				device.SetMemDrive(false);
			}
		}
		
		// Clean
		public static int CleanDelay(string CommonID)
		{

			// Same computation as RinseDelay, using clean and cleandelay; 60 for a missing device.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return -Convert.ToInt32(DateTime.Now.Date.Subtract(device.MemDrive.MaintenanceInfos.clean.Add(new TimeSpan(device.MemDrive.MaintenanceInfos.cleandelay, 0, 0, 0))).Days);
			return 60;
		}
		/// <summary>
		/// Configured clean interval; 60 for a missing device.
		/// </summary>
		public static int CleanAbsoluteDelay(string CommonID)
		{

			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return device.MemDrive.MaintenanceInfos.cleandelay;
			return 60;
		}

		public static void CleanDone(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Stamps now as the last clean and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.clean = DateTime.Now;
				device.SetMemDrive(false);
			}
		}
		
		public static void CleanDelay(string CommonID, int days)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Sets the clean interval in days and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.cleandelay = days;
				device.SetMemDrive(false);
			}
		}
		
		// Change
		public static int ChangeDelay(string CommonID)
		{

			// Same computation as RinseDelay, using change and changedelay; 120 for a missing
			// device.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return -Convert.ToInt32(DateTime.Now.Date.Subtract(device.MemDrive.MaintenanceInfos.change.Add(new TimeSpan(device.MemDrive.MaintenanceInfos.changedelay, 0, 0, 0))).Days);
			return 120;
		}
		public static int ChangeAbsoluteDelay(string CommonID)
		{

			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			// Configured change interval; 120 for a missing device.
			if (device != null)
				return device.MemDrive.MaintenanceInfos.changedelay;
			return 120;
		}
		
		public static void ChangeDone(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Stamps now as the last change and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.change = DateTime.Now;
				device.SetMemDrive(false);
			}
		}
		
		public static void ChangeDelay(string CommonID, int days)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Sets the change interval in days and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.changedelay = days;
				device.SetMemDrive(false);
			}
		}
		
		// Check
		public static int CheckDelay(string CommonID)
		{

			// Same computation as RinseDelay, using check and checkdelay; 750 for a missing
			// device.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return -Convert.ToInt32(DateTime.Now.Date.Subtract(device.MemDrive.MaintenanceInfos.check.Add(new TimeSpan(device.MemDrive.MaintenanceInfos.checkdelay, 0, 0, 0))).Days);
			return 750;
		}
		public static int CheckAbsoluteDelay(string CommonID)
		{

			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			// Configured check interval; 750 for a missing device.
			if (device != null)
				return device.MemDrive.MaintenanceInfos.checkdelay;
			return 750;
		}
		
		public static void CheckDone(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Stamps now as the last check and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.check = DateTime.Now;
				device.SetMemDrive(false);
			}
		}
		
		public static void CheckDelay(string CommonID, int days)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Sets the check interval in days and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.checkdelay = days;
				device.SetMemDrive(false);
			}
		}
		
		//Ozone
		public static int OzoneDelay(string CommonID)
		{
			// Same computation as RinseDelay, using ozone and ozonedelay; 540 for a missing
			// device.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return -Convert.ToInt32(DateTime.Now.Date.Subtract(device.MemDrive.MaintenanceInfos.ozone.Add(new TimeSpan(device.MemDrive.MaintenanceInfos.ozonedelay, 0, 0, 0))).Days);
			return 540;
		}
		public static int OzoneAbsoluteDelay(string CommonID)
		{
			// Configured ozone interval; 180 for a missing device.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return device.MemDrive.MaintenanceInfos.ozonedelay;
			return 180;
		}
		
		public static void OzoneDone(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Stamps now as the last ozone service and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.ozone = DateTime.Now;
				device.SetMemDrive(false);
			}
		}
		
		public static void OzoneDelay(string CommonID, int days)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Sets the ozone interval in days and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.ozonedelay = days;
				device.SetMemDrive(false);
			}
		}
		
		//Vision
		public static int VisionDelay(string CommonID)
		{
			// Same computation as RinseDelay, using vision and visiondelay; 180 for a missing
			// device.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return -Convert.ToInt32(DateTime.Now.Date.Subtract(device.MemDrive.MaintenanceInfos.vision.Add(new TimeSpan(device.MemDrive.MaintenanceInfos.visiondelay, 0, 0, 0))).Days);
			return 180;
		}
		public static int VisionAbsoluteDelay(string CommonID)
		{
			// Configured vision interval; 540 for a missing device.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return device.MemDrive.MaintenanceInfos.visiondelay;
			return 540;
		}
		
		public static void VisionDone(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Stamps now as the last vision service and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.vision = DateTime.Now;
				device.SetMemDrive(false);
			}
		}
		
		public static void VisionDelay(string CommonID, int days)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				// Sets the vision interval in days and calls SetMemDrive(false).
				device.MemDrive.MaintenanceInfos.visiondelay = days;
				device.SetMemDrive(false);
			}
		}
		
		/// <summary>
		/// Scheduling options
		/// </summary>
		public static List<SoldaVan.Schedules> GetAllSchedules(string CommonID)
		{
			// Returns the device's SchedulesInMemory, the list that ModifySchedules,
			// RemoveSchedules and DefaultSchedules edit; edits reach the device only through
			// UpdateSchedules.
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				return device.Scheduling.SchedulesInMemory;
			return new List<SoldaVan.Schedules>();
		}

		/// <summary>
		/// filtration selects the Filtration list, otherwise Economy. An index inside the list
		/// replaces that unit and any larger index appends at the end, so with two units index 5
		/// lands at position 2. ScheduleIndex is not range-checked, so an index outside
		/// SchedulesInMemory throws.
		/// </summary>
		public static void ModifySchedules(string CommonID, bool filtration, int ScheduleIndex, int index, SoldaVan.Schedules.SchedulesUnits Unit)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				if (filtration)
				{
					if(device.Scheduling.SchedulesInMemory[ScheduleIndex].Filtration.Count > index)
						device.Scheduling.SchedulesInMemory[ScheduleIndex].Filtration[index] = Unit;
					else
						device.Scheduling.SchedulesInMemory[ScheduleIndex].Filtration.Add(Unit);
				}
				else
				{
					if(device.Scheduling.SchedulesInMemory[ScheduleIndex].Economy.Count > index)
						device.Scheduling.SchedulesInMemory[ScheduleIndex].Economy[index] = Unit;
					else
						device.Scheduling.SchedulesInMemory[ScheduleIndex].Economy.Add(Unit);
				}
			}
		}
		
		/// <summary>
		/// An index at or beyond the list's Count is ignored; ScheduleIndex is not range-checked.
		/// </summary>
		public static void RemoveSchedules(string CommonID, bool filtration, int ScheduleIndex, int index)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
			{
				if (filtration)
				{
					if(device.Scheduling.SchedulesInMemory[ScheduleIndex].Filtration.Count > index)
						device.Scheduling.SchedulesInMemory[ScheduleIndex].Filtration.RemoveAt(index);
				}
				else
				{
					if(device.Scheduling.SchedulesInMemory[ScheduleIndex].Economy.Count > index)
						device.Scheduling.SchedulesInMemory[ScheduleIndex].Economy.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Sends every in-memory schedule edit to the device through SetSchedules.
		/// </summary>
		public static void UpdateSchedules(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device != null)
				device.SetSchedules ();
		}

		/// <summary>
		/// FILTINTERFACE decides whether the purge-only default set is requested; index picks both
		/// the default entry and the in-memory slot it overwrites, and typeindex goes to
		/// GetSchedulesDefault. Both lists of the slot are cleared before the default units are
		/// copied in, and the result stays in memory until UpdateSchedules.
		/// </summary>
		public static void DefaultSchedules(string CommonID, int index, int typeindex)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl != null)
			{
				bool purgeonly = tempctrl.PackControler.XML.AttributesList["FILTINTERFACE"].GetEnumValueFromArray(tempctrl.PackControler.CurrentStatusArray).ToUpper() == "PURGEONLY";

				int defaultIndex = 0;
				SoldaVan.Schedules temp = SoldaVan.Schedules.GetSchedulesDefault("", purgeonly, out defaultIndex, typeindex)[index];
				tempctrl.Scheduling.SchedulesInMemory[index].Economy.Clear();
				tempctrl.Scheduling.SchedulesInMemory[index].Filtration.Clear();
				temp.Filtration.ForEach(delegate(SoldaVan.Schedules.SchedulesUnits t) {
					tempctrl.Scheduling.SchedulesInMemory[index].Filtration.Add(t);
				});
				temp.Economy.ForEach(delegate(SoldaVan.Schedules.SchedulesUnits t) {
					tempctrl.Scheduling.SchedulesInMemory[index].Economy.Add(t);
				});
			}
		}
		
		/// <summary>
		/// A missing device returns true as if the schedule had been applied. Otherwise the
		/// schedule is made current when confirm is set or it holds at least one filtration unit;
		/// with no filtration and confirm false nothing is sent and false is returned, and a second
		/// call with confirm true sends it.
		/// </summary>
		public static bool UpdateCurrentSchedules(string CommonID, int index, bool confirm)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return true;
			
			if (confirm || device.Scheduling.SchedulesInMemory[index].Filtration.Count > 0)
			{
				if (device != null)
					device.SetCurrentSchedule(index);
				
				return true;
			}
			else return false;
		}

		/// <summary>
		/// Same FILTINTERFACE test DefaultSchedules uses, made case-insensitive by upper-casing.
		/// </summary>
		public static bool DeviceIsPurgeOnly(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return false;
			
			return device.PackControler.XML.AttributesList["FILTINTERFACE"].GetEnumValueFromArray(device.PackControler.CurrentStatusArray).ToUpper() == "PURGEONLY";
		}

		/// <summary>
		/// A new empty list for a missing device; otherwise Visible_Network, the list
		/// ClearNetworkList empties.
		/// </summary>
		public static List<SoldaVan.NetworkVisible> NetworkList(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return new List<SoldaVan.NetworkVisible>();

			return device.Visible_Network;
		}

		public static void RefreshNetworkList(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return;

			// Asks the device to scan for networks; this call does not wait for results.
			device. AskScanNetwork();
		}

		public static void ClearNetworkList(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return;
			
			device.Visible_Network.Clear ();
		}

		/// <summary>
		/// A missing MemDrive, unknown firmware (-1) and, on Android, firmware below the threshold
		/// triple all return false. Otherwise the device triple (FirmwareID, MajorRev, MinorRev) is
		/// compared field by field with the Const triple: the first field that differs decides, and
		/// equal triples mean no update. With the same FirmwareID and a higher Const MajorRev the
		/// result is true whatever MinorRev holds.
		/// </summary>
		public static bool IntouchFirmwareUpdateNeeded(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null || device.MemDrive == null)
				return false;
			if (device.MemDrive.FirmwareID == -1)
				return false;

			//blocking lower firmware pack than the 4.09.02 from real android app
			if (PTHardwareInfos.OSType() == "Android" && device.MemDrive.FirmwareID < 485)
				return false;
			if (PTHardwareInfos.OSType() == "Android" && device.MemDrive.FirmwareID == 485 && device.MemDrive.MajorRev < 9)
				return false;
			if (PTHardwareInfos.OSType() == "Android" && device.MemDrive.FirmwareID == 485 && device.MemDrive.MajorRev == 9 && device.MemDrive.MinorRev < 2)
				return false;

			if (InTouch_Generic_2.x.x.Const.Firmware_SoftNumber > device.MemDrive.FirmwareID)
				return true;

			if (InTouch_Generic_2.x.x.Const.Firmware_SoftNumber == device.MemDrive.FirmwareID &&
				InTouch_Generic_2.x.x.Const.Firmware_SoftMajorRev > device.MemDrive.MajorRev)
				return true;

			if (InTouch_Generic_2.x.x.Const.Firmware_SoftNumber == device.MemDrive.FirmwareID &&
				InTouch_Generic_2.x.x.Const.Firmware_SoftMajorRev == device.MemDrive.MajorRev &&
				InTouch_Generic_2.x.x.Const.Firmware_SoftMinorRev > device.MemDrive.MinorRev)
				return true;

			return false;
		}

		/// <summary>
		/// Parent is cast to Activity, which throws if it is not one. The IP lookup is retried once
		/// when it returns no address; the first address is then sent as text to Ask_Bootloader and
		/// true returned, while no address or no device gives false.
		/// </summary>
		public static bool IntouchStartFirmwareUpdate(string CommonID, PTContext Parent)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return false;
			System.Net.IPAddress[] myaddress = PTNetworkInfos.GetIPs((Activity)Parent);
			if (myaddress.Length == 0)
				myaddress = PTNetworkInfos.GetIPs((Activity)Parent);
			if (myaddress.Length > 0)
			{
				device.Ask_Bootloader(myaddress[0].ToString());
				return true;
			}
			return false;
		}

		// get the next message to display in the message bar
		public Message GetNextMessage(bool refresh)
		{
			// refresh asks the setter to rebuild its list before a message is chosen.
			if (refresh && c_MessageSetter != null)
				c_MessageSetter.ForceRefresh();

			// With no setter or an empty list, a refresh is still requested and a welcome message
			// is returned and recorded as CurrentlyShown. Its title is normally absent from the
			// setter's list, so the next call with messages falls through to entry 0.
			if (c_MessageSetter == null || c_MessageSetter.CurrentlyShown == null || c_MessageSetter.CurrentlyShown.Count == 0)
			{
				if (c_MessageSetter != null)
					c_MessageSetter.ForceRefresh();

				Message welcome = new Message();
				welcome.Title = "Welcome to in.touch".Translate();
				welcome.SubTitle = "";
				welcome.LeftImageURI = "icons/icn_logoaloneintouch.png";
				welcome.RighImageURI = "";
				welcome.toDo = null;
				CurrentlyShown = welcome;
				return welcome;
			}

			// Nothing shown yet, or an empty title, starts at entry 0; a null entry 0 gives a
			// blank Message.
			if (CurrentlyShown == null || CurrentlyShown.Title == "")
			{
				if (c_MessageSetter.CurrentlyShown[0] == null)
					return new Message();
				return ShowMessageAt(0);
			}

			// Finds the current entry by Title and SubTitle; the predicate also stops at the first
			// null entry, so a null ahead of the current message is taken as its position.
			int position = c_MessageSetter.CurrentlyShown.FindIndex(obj =>
				obj == null || (obj.Title == CurrentlyShown.Title && obj.SubTitle == CurrentlyShown.SubTitle));

			// Advances one step when the found entry is not the last, wrapping to 0 on a null
			// successor. With entries A, B, C and B shown, position 1 becomes 2 and C is returned;
			// with C shown, Count 3 is not above 3, so the last return shows A.
			if (position != -1 && c_MessageSetter.CurrentlyShown.Count > position + 1)
			{
				position++;
				if (c_MessageSetter.CurrentlyShown[position] == null)
					position = 0;
				try {
					return ShowMessageAt(position);
				} catch (Exception) {
					// An exception while building the next message yields null instead of a
					// message.
					return null;
				}
			}

			return ShowMessageAt(0);
		}

		private Message ShowMessageAt(int position)
		{
			// Copies title, subtitle and image from the setter's entry into a new Message.
			var source = c_MessageSetter.CurrentlyShown[position];
			Message shown = new Message();
			shown.Title = source.Title;
			shown.SubTitle = source.SubTitle;
			shown.LeftImageURI = source.Image;
			shown.toDo = source.Action != null ? new Action(source.Action.Invoke) : null;

			// Right icon: close for an experience message with an action, details for any other
			// message with an action, none otherwise.
			if (source.Kind == MessageKind.Experience && source.Action != null)
				shown.RighImageURI = "icons/icn_msgv_close.png";
			else if (source.Action != null)
				shown.RighImageURI = "icons/icn_msgv_details.png";
			else
				shown.RighImageURI = "";

			// Recording the message here is what lets the next GetNextMessage call find its
			// position.
			CurrentlyShown = shown;
			return shown;
		}

		// save the current state of the spa in the experience
		public static void SaveExperience(string CommonID, string name)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return;

			// Matches each stored experience whose Title, lowercased with spaces removed, equals
			// name exactly, so name must already be in that form: a Title Deep Soak matches
			// deepsoak but not Deep Soak.
			ExperienceList templst = new ExperienceList(CommonID);
			templst.ValueList.ForEach(delegate(ExperienceObj obj) {
				if (obj.Title.ToLower().Replace(" ", "") != name)
					return;

				string commands = "";
				// Device states are read from attributes named prefix plus device name, with UD_
				// when a UD_P1 attribute exists and UD otherwise; each pack device needs such an
				// attribute or the lookup throws.
				string prefix = "UD";
				if (device.PackControler.XML.AttributesList.ContainsKey("UD_P1"))
					prefix = "UD_";

				// Each device adds NAME:STATE and a comma, so two devices give text such as
				// P1:HI,LI:OF, before the final trim.
				for (int i = 0; i < device.PackControler.DeviceList.Count; i++)
				{
					string devicename = device.PackControler.DeviceList[i].Name;
					commands += devicename + ":" + device.PackControler.XML.AttributesList[prefix + devicename].GetEnumValueFromArray(device.PackControler.CurrentStatusArray) + ",";
				}

				if (InMix_NumberOf(CommonID) > 0)
				{
					// The InMix block always writes zones 1 to 4, each as
					// zone*state*R&G&B&sync*mode*sync followed by a bar; mode is the enum name
					// (RGB, Slow, Static, VerySlow, Benoit1), the spelling SetExperience's switch
					// matches. Zone 2 at 255, 0, 0, synced to itself in RGB mode with state
					// NO_COLOR writes 2*NO_COLOR*255&0&0&2*RGB*2|.
					commands += "INMIX:";
					for (int zone = 1; zone <= 4; zone++)
					{
						ARGB color = InMix_GetColor(CommonID, zone);
						commands += zone.ToString() + "*" + InMix_GetZoneState(CommonID, zone) + "*"
							+ color.R.ToString() + "&" + color.G.ToString() + "&" + color.B.ToString() + "&" + InMix_GetSyncTo(CommonID, zone)
							+ "*" + InMix_GetEffectMode(CommonID, zone)
							+ "*" + InMix_GetSyncTo(CommonID, zone).ToString() + "|";
					}
				}

				// Dropping the last character removes the trailing comma, or the trailing bar when
				// InMix zones were written, so P1:HI,LI:OF, is stored as P1:HI,LI:OF. The result
				// is saved through ReplaceValue under the experience's original Title.
				obj.commands = commands.Substring(0, commands.Length - 1);
				templst.ReplaceValue(obj.Title, obj.commands);
			});
		}

		// apply an experience to the spa
		public static void SetExperience(string CommonID, string name)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null)
				return;

			// The device gets the experience name first; each matching experience (same Title
			// normalisation as SaveExperience) is then applied on its own new thread, so this
			// method returns before any attribute is written and two calls can overlap.
			device.SetExperience(name);

			new ExperienceList(CommonID).ValueList.ForEach(delegate(ExperienceObj obj) {
				if (obj.Title.ToLower().Replace(" ", "") != name)
					return;

				Thread worker = new Thread(() => {
					ExperienceObj experience = obj;
					if (device == null)
						return;

					// A Relaxation title skips the stored commands: it writes SOAK to QUIETSTATE,
					// HI to whichever of UD_LI and UDLI exists, and RGB mode with colour 128, 128,
					// 255 to zones 1 to 4, then stops.
					if (experience.Title == "Relaxation")
					{
						device.PackControler.SetArrayValue(device.PackControler.XML.AttributesList["QUIETSTATE"], "SOAK");
						if (device.PackControler.XML.AttributesList.ContainsKey("UD_LI"))
							device.PackControler.SetArrayValue(device.PackControler.XML.AttributesList["UD_LI"], "HI");
						if (device.PackControler.XML.AttributesList.ContainsKey("UDLI"))
							device.PackControler.SetArrayValue(device.PackControler.XML.AttributesList["UDLI"], "HI");

						if (InMix_NumberOf(CommonID) > 0)
						{
							for (int zone = 1; zone <= 4; zone++)
							{
								InMix_SetEffectMode(CommonID, zone, InMixEffectType.RGB);
								InMix_SetColor(CommonID, zone, new ARGB(100, 128, 128, 255));
							}
						}
						return;
					}

					// Any quiet state is cleared before the stored commands are replayed.
					if (device.PackControler.XML.AttributesList["QUIETSTATE"].GetEnumValueFromArray(device.PackControler.CurrentStatusArray) != "NOT_SET")
						device.PackControler.SetArrayValue(device.PackControler.XML.AttributesList["QUIETSTATE"], "NOT_SET");

					// A marker attribute of size 2 and type Word is registered at the position of
					// UD_P1 (or UDP1) under a fresh EXP name; the GUID makes the name unique, so
					// the Add never meets an existing key on repeated calls. It is used once, for
					// the final write after all commands.
					ArrayInfos marker = new ArrayInfos("EXP" + Guid.NewGuid().ToString());
					device.PackControler.XML.AttributesList.Add(marker.Name, marker);
					if (device.PackControler.XML.AttributesList.ContainsKey("UD_P1"))
						marker.pos = device.PackControler.XML.AttributesList["UD_P1"].pos;
					else
						marker.pos = device.PackControler.XML.AttributesList["UDP1"].pos;
					marker.size = 2;
					marker.type = "Word";
					marker.writeallowed = true;

					string prefix = "UD";
					if (device.PackControler.XML.AttributesList.ContainsKey("UD_P1"))
						prefix = "UD_";

					// Commands split on commas and then on colons into name and value; the INMIX
					// entry keeps every zone in parts[1] because its zone fields use bars, stars
					// and ampersands rather than commas or colons.
					string[] commands = experience.commands.Split(',');
					for (int i = 0; i < commands.Length; i++)
					{
						string[] parts = commands[i].Split(':');

						if (parts[0] == "INMIX" && InMix_NumberOf(CommonID) > 0)
						{
							// Only the first InMix_NumberOfZone entries are applied (2 or 3 while
							// an InMix is present), though SaveExperience writes four.
							for (int r = 0; r < InMix_NumberOfZone(CommonID); r++)
							{
								// fields[2] holds R&G&B&sync and only its first three parts are
								// read. With fewer than five fields the sync defaults to r, the
								// zero-based loop index, which is then compared with the one-based
								// zone number.
								string[] fields = parts[1].Split('|')[r].Split('*');
								int zone = Convert.ToInt32(fields[0]);
								string state = fields[1];
								string[] rgb = fields[2].Split('&');
								byte red = Convert.ToByte(rgb[0]);
								byte green = Convert.ToByte(rgb[1]);
								byte blue = Convert.ToByte(rgb[2]);
								string mode = fields[3];
								int syncto = r;
								if (fields.Length > 4)
									syncto = Convert.ToInt32(fields[4]);

								// A zone saved as synced to another one only has its sync
								// restored; state, mode and colour are applied only to zones
								// synced to themselves. An unknown mode string leaves the mode as
								// it is, and the colour is written only in RGB mode.
								if (syncto != zone)
								{
									InMix_SetSyncTo(CommonID, zone, syncto);
								}
								else
								{
									InMix_SetZoneState(CommonID, zone, state);
									switch (mode)
									{
									case "RGB":
										InMix_SetEffectMode(CommonID, zone, InMixEffectType.RGB);
										break;
									case "Slow":
										InMix_SetEffectMode(CommonID, zone, InMixEffectType.Slow);
										break;
									case "Static":
										InMix_SetEffectMode(CommonID, zone, InMixEffectType.Static);
										break;
									case "VerySlow":
										InMix_SetEffectMode(CommonID, zone, InMixEffectType.VerySlow);
										break;
									case "Benoit1":
										InMix_SetEffectMode(CommonID, zone, InMixEffectType.Benoit1);
										break;
									}
									if (mode == "RGB")
										InMix_SetColor(CommonID, zone, new ARGB(0, red, green, blue));
								}
							}
						}
						else if (parts[0].Substring(0, 1) == "P")
						{
							// Any name starting with P is written as a string value without a
							// ContainsKey test; OF is widened to OFF, so a saved P1:OF is sent as
							// OFF.
							device.PackControler.SetArrayValueToString(device.PackControler.XML.AttributesList[prefix + parts[0]], parts[1].Replace("OF", "OFF"));
						}
						else if (device.PackControler.XML.AttributesList.ContainsKey(prefix + parts[0]))
						{
							// Other known names that share P1's position are written as strings
							// and the rest through SetArrayValue; names missing from the attribute
							// set are skipped.
							if (device.PackControler.XML.AttributesList[prefix + parts[0]].pos == device.PackControler.XML.AttributesList[prefix + "P1"].pos)
								device.PackControler.SetArrayValueToString(device.PackControler.XML.AttributesList[prefix + parts[0]], parts[1].Replace("OF", "OFF"));
							else
								device.PackControler.SetArrayValue(device.PackControler.XML.AttributesList[prefix + parts[0]], parts[1].Replace("OF", "OFF"));
						}
					}

					Console.WriteLine("Experience sent");
					// After all commands, the marker writes the word held in ConstructionArray at
					// the P1 position, passing true as the extra argument.
					device.PackControler.SetArrayValue(marker, device.PackControler.XML.AttributesList[marker.Name].GetIntFromArray(device.PackControler.ConstructionArray), true);
				});
				worker.Start();
			});
		}
				

		/// <summary>
		/// Handler signatures for the events above; the per-device ones receive the CommonID
		/// captured by the constructor or passed by the registry's removal event.
		/// </summary>
		public delegate void DeviceListUpdated();
		
		public delegate void ServerConnectionStatusUpdated();
		
		public delegate void Device_NewData(string CommonID);
		
		public delegate void Device_NewTheme(string CommonID);
		
		public delegate void Device_SchedulesWillUpdate(string CommonID);
		
		public delegate void Device_SchedulesDidUpdate(string CommonID);
		
		public delegate void Device_Disconnected(string CommonID);

		public delegate void Device_WiFiNetworkFound(string CommonID);

		/// <summary>
		/// MESSAGE PUBLISHER !
		/// </summary>

		public class Message
		{
			/// <summary>
			/// Callback run for the message; null when the message has no action.
			/// </summary>
			public Action toDo;
			public string LeftImageURI = "";
			/// <summary>
			/// Spelled RighImageURI; ShowMessageAt sets it to a close icon, a details icon or an
			/// empty string.
			/// </summary>
			public string RighImageURI = "";
			public string Title = "";
			public string SubTitle = "";
		}

		/// <summary>
		/// IN mix management
		/// </summary>
		/// 
		public enum InMixEffectType {Static, VerySlow, Slow, RGB, Benoit1};

		/// <summary>
		/// Returns 1 when the device has an InMix and 0 otherwise; callers use it as a presence
		/// test by comparing with zero.
		/// </summary>
		public static int InMix_NumberOf(string CommonID)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return 0;
			if (tempctrl.InMix != null)
				return 1;

			return 0;
		}
		
		/// <summary>
		/// 0 for a missing device and -1 for a device without InMix; an InMix with ConfRev below 2
		/// is fixed at 2 zones. Otherwise a zero InMix count takes the pack count, a zero pack
		/// count gives 0, and two non-zero counts take the larger, then the result is clamped to
		/// 2..3: InMix 4 with pack 2 gives 3, and both 0 gives 0 and then 2. Both counts, like
		/// every InMix attribute here, are read from the pack's CurrentStatusArray.
		/// </summary>
		public static int InMix_NumberOfZone(string CommonID)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return 0;
			if (tempctrl.InMix == null)
				return -1;

			int inmixzones = 0;
			if (tempctrl.InMix.XML.AttributesList.ContainsKey("NUMBEROFZONES"))
				inmixzones = tempctrl.InMix.XML.AttributesList["NUMBEROFZONES"].GetIntFromArray(tempctrl.PackControler.CurrentStatusArray);

			int packzones = 0;
			if (tempctrl.PackControler.XML.AttributesList.ContainsKey("NUMBEROFZONES"))
				packzones = tempctrl.PackControler.XML.AttributesList["NUMBEROFZONES"].GetIntFromArray(tempctrl.PackControler.CurrentStatusArray);

			if (tempctrl.InMix.ConfRev < 2)
				return 2;

			int zones;
			if (inmixzones == 0)
				zones = packzones;
			else if (packzones == 0)
				zones = 0;
			else
				zones = Math.Max(inmixzones, packzones);

			if (zones < 2)
				zones = 2;
			if (zones > 3)
				zones = 3;
			return zones;
		}


		
		/// <summary>
		/// The stored value is zero-based, so one is added and a stored 0 means zone 1. A stored -1
		/// becomes 0 and is treated as synced to itself, returning ZoneID, which is also the result
		/// with no device or InMix.
		/// </summary>
		public static int InMix_GetSyncTo(string CommonID, int ZoneID)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return ZoneID;
			if (tempctrl.InMix == null)
				return ZoneID;

			int tempint = tempctrl.InMix.XML.AttributesList["SYNCHRO" + ZoneID.ToString()].GetIntFromArray(tempctrl.PackControler.CurrentStatusArray) + 1;
			if (tempint == 0)
				tempint = ZoneID;
			return tempint;
		}
		
		/// <summary>
		/// Writes SyncToZone - 1, the inverse of InMix_GetSyncTo: syncing zone 3 to zone 1 stores
		/// 0. The flag goes to SetArrayValue as its third argument, as in the other InMix setters.
		/// </summary>
		public static void InMix_SetSyncTo(string CommonID, int ZoneID, int SyncToZone, bool forcefromexperience = true)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return;
			if (tempctrl.InMix == null)
				return;

			tempctrl.InMix.SetArrayValue(tempctrl.InMix.XML.AttributesList["SYNCHRO" + ZoneID.ToString()],SyncToZone - 1, forcefromexperience);
		}
		
		/// <summary>
		/// The zone is resolved through its sync first, so a zone synced to zone 1 reports zone 1's
		/// levels; alpha is fixed at 1. null means no device or InMix, which InMix_OpenZone tests
		/// for.
		/// </summary>
		public static ARGB InMix_GetColor(string CommonID, int ZoneID)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return null;
			if (tempctrl.InMix == null)
				return null;
			
			ZoneID = InMix_GetSyncTo(CommonID, ZoneID);
			
			int r = tempctrl.InMix.XML.AttributesList["REDLEVEL" + ZoneID.ToString()].GetIntFromArray(tempctrl.PackControler.CurrentStatusArray);
			int g = tempctrl.InMix.XML.AttributesList["GREENLEVEL" + ZoneID.ToString()].GetIntFromArray(tempctrl.PackControler.CurrentStatusArray);
			int b = tempctrl.InMix.XML.AttributesList["BLUELEVEL" + ZoneID.ToString()].GetIntFromArray(tempctrl.PackControler.CurrentStatusArray);
			
			return new ARGB(1, r, g, b);
		}

		/// <summary>
		/// After the sync is resolved, the master zone is put in RGB mode, its state set to
		/// NO_COLOR and its SPEED to 0 before the colour is written.
		/// </summary>
		public static void InMix_SetColor(string CommonID, int ZoneID, ARGB color, bool forcefromexperience = true)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return;
			if (tempctrl.InMix == null)
				return;
			
			ZoneID = InMix_GetSyncTo(CommonID, ZoneID);
			
			InMix_SetEffectMode(CommonID, ZoneID, InMixEffectType.RGB, forcefromexperience);
			InMix_SetZoneState(CommonID, ZoneID, "NO_COLOR", forcefromexperience);
			
			// Packs the channels as R*65536 + G*256 + B, so 128, 128, 255 gives 8388608 + 32768 +
			// 255 = 8421631; alpha is not used.
			int color_to_int = color.R * 256 * 256 + color.G * 256 + color.B;
			
			tempctrl.InMix.SetArrayValue(tempctrl.InMix.XML.AttributesList["SPEED" + ZoneID.ToString()], 0, forcefromexperience);
			
			// When the InMix set already has RGBLEVEL attributes the value is written directly;
			// otherwise four RGB attributes at positions seven apart are registered first. The
			// else branch runs only while RGBLEVEL1 is absent, so each attribute set gets these
			// Adds once.
			if (tempctrl.InMix.XML.AttributesList.ContainsKey("RGBLEVEL1"))
			{
				tempctrl.InMix.SetArrayValue(tempctrl.InMix.XML.AttributesList["RGBLEVEL" + ZoneID.ToString()], color_to_int, forcefromexperience);
			}
			else
			{
				// 604 1B - 2B - 3B - 611
				ArrayInfos RGBLEVEL1 = new ArrayInfos("RGBLEVEL1");
				RGBLEVEL1.type = "RGB";
				RGBLEVEL1.pos = 604;
				RGBLEVEL1.writeallowed = true;
				
				ArrayInfos RGBLEVEL2 = new ArrayInfos("RGBLEVEL2");
				RGBLEVEL2.type = "RGB";
				RGBLEVEL2.pos = 611;
				RGBLEVEL2.writeallowed = true;
				
				ArrayInfos RGBLEVEL3 = new ArrayInfos("RGBLEVEL3");
				RGBLEVEL3.type = "RGB";
				RGBLEVEL3.pos = 618;
				RGBLEVEL3.writeallowed = true;
				
				ArrayInfos RGBLEVEL4 = new ArrayInfos("RGBLEVEL4");
				RGBLEVEL4.type = "RGB";
				RGBLEVEL4.pos = 625;
				RGBLEVEL4.writeallowed = true;
				
				tempctrl.InMix.XML.AttributesList.Add("RGBLEVEL1", RGBLEVEL1);
				tempctrl.InMix.XML.AttributesList.Add("RGBLEVEL2", RGBLEVEL2);
				tempctrl.InMix.XML.AttributesList.Add("RGBLEVEL3", RGBLEVEL3);
				tempctrl.InMix.XML.AttributesList.Add("RGBLEVEL4", RGBLEVEL4);
				
				tempctrl.InMix.SetArrayValue(tempctrl.InMix.XML.AttributesList["RGBLEVEL" + ZoneID.ToString()], color_to_int, forcefromexperience);
			}
		}
		
		/// <summary>
		/// Maps both spellings of each fade (VERY_SLOW_FADE or VERY_SLO_FADE, SLOW_FADE or
		/// SLO_FADE) after following the zone's sync; any unlisted string, a missing device and a
		/// missing InMix all give Slow.
		/// </summary>
		public static InMixEffectType InMix_GetEffectMode(string CommonID, int ZoneID)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return InMixEffectType.Slow;
			if (tempctrl.InMix == null)
				return InMixEffectType.Slow;
			
			ZoneID = InMix_GetSyncTo(CommonID, ZoneID);
			
			switch (tempctrl.InMix.XML.AttributesList["MODE" + ZoneID.ToString()].GetEnumValueFromArray(tempctrl.PackControler.CurrentStatusArray))
			{
			case "STATIC":
				return InMixEffectType.Static;
			case "VERY_SLOW_FADE":
				return InMixEffectType.VerySlow;
			case "SLOW_FADE":
				return InMixEffectType.Slow;
				
			case "VERY_SLO_FADE":
				return InMixEffectType.VerySlow;
			case "SLO_FADE":
				return InMixEffectType.Slow;
				
			case "RGB":
				return InMixEffectType.RGB;
			}
			return InMixEffectType.Slow;
		}
		
		/// <summary>
		/// Slow and any value without its own case write SLOW_FADE; the others write STATIC,
		/// VERY_SLOW_FADE, RGB or BENOIT1 to the MODE of the zone the given zone is synced to.
		/// </summary>
		public static void InMix_SetEffectMode(string CommonID, int ZoneID, InMixEffectType value, bool fromExperience = true)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return;
			if (tempctrl.InMix == null)
				return;
			
			ZoneID = InMix_GetSyncTo(CommonID, ZoneID);
			
			string res = "SLOW_FADE";
			switch (value)
			{
			case InMixEffectType.Static:
				res = "STATIC";
				
				break;
			case InMixEffectType.VerySlow:
				res = "VERY_SLOW_FADE";
				break;
			case InMixEffectType.RGB:
				res = "RGB";
				break;
			case InMixEffectType.Benoit1:
				res = "BENOIT1";
				break;
			}
			
			tempctrl.InMix.SetArrayValue(tempctrl.InMix.XML.AttributesList["MODE" + ZoneID.ToString()], res, fromExperience);
		}
		
		/// <summary>
		/// Unlike the colour and mode setters, this writes the COLOR attribute of the given zone
		/// without following its sync.
		/// </summary>
		public static void InMix_SetZoneState(string CommonID, int ZoneID, string State, bool fromExperience = true)
		{
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return;
			if (tempctrl.InMix == null)
				return;
			tempctrl.InMix.SetArrayValue (tempctrl.InMix.XML.AttributesList ["COLOR" + ZoneID.ToString ()], State, fromExperience);
		}
		
		/// <summary>
		/// Reads COLOR of the given zone without following its sync; empty string with no device or
		/// InMix.
		/// </summary>
		public static string InMix_GetZoneState(string CommonID, int ZoneID){
			SoldaVan.InTouch tempctrl = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (tempctrl == null)
				return "";
			if (tempctrl.InMix == null)
				return "";
			return tempctrl.InMix.XML.AttributesList["COLOR" + ZoneID.ToString()].GetEnumValueFromArray(tempctrl.PackControler.CurrentStatusArray);
		}
		
		/// <summary>
		/// Sets the zone's state to NO_COLOR, then chooses RGB mode when the zone's sync-resolved
		/// colour is not black and Slow when it is; without InMix the state write does nothing and
		/// the null colour ends the method.
		/// </summary>
		public static void InMix_OpenZone(string CommonID, int ZoneID, bool fromExperience = true)
		{
			InMix_SetZoneState(CommonID, ZoneID, "NO_COLOR", fromExperience);
			
			ARGB tempcolor = InMix_GetColor(CommonID, ZoneID);
			if (tempcolor == null)
				return;
			
			if (tempcolor.R == 0 && tempcolor.G == 0 && tempcolor.B == 0)
				InMix_SetEffectMode(CommonID, ZoneID, InMixEffectType.Slow, fromExperience);
			else
				InMix_SetEffectMode(CommonID, ZoneID, InMixEffectType.RGB, fromExperience);
		}

		public static Dictionary<string,int> InMix_ZoneCurrentlySelected = new Dictionary<string, int>();
		
		public static void InMix_CloseZone(string CommonID, int ZoneID, bool fromExperience = true, bool force = false)
		{
			// synced turns true when any other zone among 1 to 3 follows ZoneID; zone 4 is not
			// examined.
			bool synced = false;
			int countactifzone = 0;

			// checking i am not sync to something
			
			for (int i=1; i < 4; i++)
			{
				if (InMix_GetSyncTo(CommonID, i) == ZoneID && i != ZoneID)
					synced = true;
			}
			
			int lastzonenotsync = 1;

			// will detroy the sync mode

			if (synced)
			{
				// Scanning from 3 down to 1, each other zone whose mode, read through its own
				// sync, is not Static counts as active, and lastzonenotsync ends as the lowest
				// such zone, or 1 when there is none. All three zones are then synced to that
				// zone.
				for (int i=3; i >= 1; i--)
				{
					if (InMix_GetEffectMode(CommonID, i) != InMixEffectType.Static && i != ZoneID)
					{
						countactifzone++;
						lastzonenotsync = i;
					}
				}
				
				for (int i=1; i < 4; i++)
				{
					InMix_SetSyncTo(CommonID, i, lastzonenotsync);
				}
				
			}
			
			// will open one zone if the two zones are close
			
			if (countactifzone == 0 && !force)
			{
				// countactifzone is raised only inside the synced branch, so when no zone followed
				// ZoneID and force is false, another zone is opened: zone 1 when closing zone 2,
				// zone 2 otherwise.
				InMix_OpenZone(CommonID, ZoneID == 2 ? 1 : 2);
			}


			// closing the zones
			
			InMix_SetZoneState(CommonID, ZoneID, "NO_COLOR", fromExperience);
			// The zone is closed by writing NO_COLOR as its state and then Static as its mode.
			InMix_SetEffectMode(CommonID, ZoneID, InMixEffectType.Static, fromExperience);
		}

		/// <summary>
		/// In Clear error management
		/// </summary>

		public static bool Have_InClear(string CommonID)
		{
			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);

			// True only when the device exists and has an InClear attribute set.
			if (device == null || device.InClear == null)
				return false;
			return true;
		}

		public static List<InTouchControler.SpaPack_Controler.CError> InClearErrors(string CommonID)
		{
			List<InTouchControler.SpaPack_Controler.CError> ToReturn = new List<InTouchControler.SpaPack_Controler.CError>();

			// With AllowInClear off, or no device or InClear, an empty list comes back. Each flag
			// read from the InClear attributes against the pack status array adds one translated
			// CError whose ErrorType is a value ErrorList filters on.
			if (!InTouch_Generic_2.x.x.Const.AllowInClear) return ToReturn;

			SoldaVan.InTouch device = (SoldaVan.InTouch)DradaLix.Devices.GetDevice (CommonID);
			if (device == null || device.InClear == null)
				return ToReturn;

			/*
			 * LoSupplyError Problem with power input.
			 * 
			 * LoSaltWarning in.clear : Bromicharge Level too low ** ADD BROMICHARGE **
			 * Bromicharge: "ERROR! Bromicharge Level too low"
			 * 
			 * 
			 * HiSaltWarning in.clear : Bromicharge Level too high Bromicharge level too high.
			 * Bromicharge: "ERROR! Bromicharge Level too high"
			 * 
			 * CFloError in.clear : No Flow condition
			 * 
			 * CompatibilityError Lost communication with in.clear
			 */

			if (device.InClear.XML.AttributesList["LOSUPPLYERROR"].GetBoolFromArray(device.PackControler.CurrentStatusArray))
			{
				InTouchControler.SpaPack_Controler.CError cerror = new InTouchControler.SpaPack_Controler.CError();
				cerror.ErrorTag = "in.clear : Low Supply Error".Translate();
				cerror.ErrorTitle = "in.clear : Low Supply Error".Translate();
				cerror.ErrorType = "LoSupplyError";
				cerror.ErrorDescription = "Problem with power input.".Translate();
				cerror.ErrorWhatToDo = "Connect power cord to 240VAC source.".Translate();

				ToReturn.Add(cerror);
			}

			// The low warning is added only while the low error flag is clear, so at most one low
			// entry appears; the high warning and high error that follow are paired the same way.
			if (device.InClear.XML.AttributesList["LOSALTWARNING"].GetBoolFromArray(device.PackControler.CurrentStatusArray) 
			    && !device.InClear.XML.AttributesList["LOSALTERROR"].GetBoolFromArray(device.PackControler.CurrentStatusArray))
			{
				InTouchControler.SpaPack_Controler.CError cerror = new InTouchControler.SpaPack_Controler.CError();
				cerror.ErrorTag = "in.clear : Bromicharge Level too low".Translate();
				cerror.ErrorTitle = "in.clear : Bromicharge Level too low".Translate();
				cerror.ErrorType = "LoSaltWarning";
				cerror.ErrorDescription = "Bromicharge level too low.".Translate();
				cerror.ErrorWhatToDo = "Add Bromicharge to spa water.".Translate();
				
				ToReturn.Add(cerror);
			}

			if (device.InClear.XML.AttributesList["LOSALTERROR"].GetBoolFromArray(device.PackControler.CurrentStatusArray))
			{
				InTouchControler.SpaPack_Controler.CError cerror = new InTouchControler.SpaPack_Controler.CError();
				cerror.ErrorTag = "ERROR! Bromicharge Level too low".Translate();
				cerror.ErrorTitle = "ERROR! Bromicharge Level too low".Translate();
				cerror.ErrorType = "LoSaltError";
				cerror.ErrorDescription = "Bromicharge level too low.".Translate();
				cerror.ErrorWhatToDo = "Add Bromicharge to spa water.".Translate();
				
				ToReturn.Add(cerror);
			}

			if (device.InClear.XML.AttributesList["HISALTWARNING"].GetBoolFromArray(device.PackControler.CurrentStatusArray) 
			    && !device.InClear.XML.AttributesList["HISALTERROR"].GetBoolFromArray(device.PackControler.CurrentStatusArray))
			{
				InTouchControler.SpaPack_Controler.CError cerror = new InTouchControler.SpaPack_Controler.CError();
				cerror.ErrorTag = "in.clear : Bromicharge Level too high".Translate();
				cerror.ErrorTitle = "in.clear : Bromicharge Level too high".Translate();
				cerror.ErrorType = "HiSaltWarning";
				cerror.ErrorDescription = "Bromicharge level too high.".Translate();
				cerror.ErrorWhatToDo = "Add fresh water to the spa.".Translate();
				
				ToReturn.Add(cerror);
			}

			if (device.InClear.XML.AttributesList["HISALTERROR"].GetBoolFromArray(device.PackControler.CurrentStatusArray))
			{
				InTouchControler.SpaPack_Controler.CError cerror = new InTouchControler.SpaPack_Controler.CError();
				cerror.ErrorTag = "ERROR! Bromicharge Level too high".Translate();
				cerror.ErrorTitle = "ERROR! Bromicharge Level too high".Translate();
				cerror.ErrorType = "HiSaltError";
				cerror.ErrorDescription = "Bromicharge level too high.".Translate();
				cerror.ErrorWhatToDo = "Add fresh water to the spa.".Translate();
				
				ToReturn.Add(cerror);
			}

			// The flow check adds a single entry; its advice text is translated as one string.
			if (device.InClear.XML.AttributesList["FLOERROR"].GetBoolFromArray(device.PackControler.CurrentStatusArray))
			{
				InTouchControler.SpaPack_Controler.CError cerror = new InTouchControler.SpaPack_Controler.CError();
				cerror.ErrorTag = "in.clear : No Flow condition".Translate();
				cerror.ErrorTitle = "in.clear : No Flow condition".Translate();
				cerror.ErrorType = "CFloError";
				cerror.ErrorDescription = "The in.clear does not detect a water flow. When this condition occurs, the flow check is performed every 3 minutes.".Translate();
				cerror.ErrorWhatToDo = "Reset the breaker. Make sure the pump associated to the heater (Pump #1 or Circulation Pump) is running; make sure it moves a sufficient amount of water flow (minimum of 18GPM); check and clean filters; make sure water valves are open; make sure there is no air lock condition (or that any foreign object obstructs the passage of water within the heater). If all the above seems OK, reset the breaker. If the error persists, contact your dealer.".Translate();
				
				ToReturn.Add(cerror);
			}

			// The communication flag adds its own CompatibilityError entry, independent of the
			// level and flow flags above.
			if (device.InClear.XML.AttributesList["COMPATIBILITYERROR"].GetBoolFromArray(device.PackControler.CurrentStatusArray))
			{
				InTouchControler.SpaPack_Controler.CError cerror = new InTouchControler.SpaPack_Controler.CError();
				cerror.ErrorTag = "in.clear : Lost communication with in.clear".Translate();
				cerror.ErrorTitle = "in.clear : Lost communication with in.clear".Translate();
				cerror.ErrorType = "CompatibilityError";
				cerror.ErrorDescription = "Lost communication with in.clear.".Translate();
				cerror.ErrorWhatToDo = "Verify cables.".Translate();
				
				ToReturn.Add(cerror);
			}

			return ToReturn;
		}
	}
}
