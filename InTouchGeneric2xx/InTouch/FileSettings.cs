/*
 * Keeps app-wide settings in App_Settings.xml and supplies the file helpers used for other data
 * files in the application data folder. The single instance is created on the first GetSingleton
 * call and loads its fields from the file; Update writes them back. Writes run on a worker thread
 * with retries, but the caller waits for them.
 */
using System;
using System.IO;
using System.Threading;

using Translators;

namespace InTouch
{
	public class FileSettings
	{
		static FileSettings m_singleton;

		public static FileSettings GetSingleton() {
			if (m_singleton == null) {
				m_singleton = new FileSettings();

			}
				return m_singleton;		
		}
		/// <summary>
		/// Set when the file held an APP_SETTINGS node, or whenever ToXml runs.
		/// </summary>
		public bool valid = false;
		public DateTime LastAppOpening = DateTime.MinValue;
		/// <summary>
		/// A new GUID for each construction; FromXML replaces it with the stored ID when the file
		/// is valid.
		/// </summary>
		public string DeviceID = Guid.NewGuid().ToString();
		public bool in24Hr = true;
		public DateTime LastPubWorld = DateTime.MinValue;
		public bool needSpaPackUpdate = false;
		FileSettings() {
			string data = FileToString ("App_Settings.xml");
			FromXML (data);
		}

		public static string FileToString(string RelativePath) {
			// Only ':' is replaced here, e.g. "a:b" is read from "a_b".
			String path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), RelativePath.Replace(":","_"));

			if (System.IO.File.Exists (path)) {
				return System.IO.File.ReadAllText(path);
			}
			return "";
		}
		public static bool StringToFile(string RelativePath, string Value) {
			string folder = Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData);
			String path = Path.Combine (folder, RelativePath.Replace(":","_"));

			bool written = false;
			Thread trd=new Thread(
				new System.Threading.ThreadStart(()=>{
					bool retry = true;
					int tries = 0;
					while(retry) {
						try {
							System.IO.File.WriteAllText (path, Value);
							retry = false;
							written = true;
						}
						catch{
							// Up to 20 attempts with a 50 ms pause after each failure, so about
							// one second at most before giving up and returning false.
							retry = ++tries < 20;
							Thread.Sleep(50);
						}
					}


				}
				)
			);
			trd.Start();
			// Join blocks until the writer finishes, so written is settled before it is returned.
			trd.Join();

			return written;
		}

		void FromXML(string xml) {
			string copy = xml;
			string nodKey = Xml_Parser.grab_node("APP_SETTINGS", ref copy);
			if (nodKey.Length > 0) {
				this.valid = true;
				long ticks = 0;
				long ticksWorld = 0;
				// An absent or unreadable tick count leaves 0, which gives DateTime.MinValue.
				long.TryParse (Xml_Parser.grab_node ("LASTAPPOPENING", ref nodKey), out ticks);
				this.LastAppOpening = new DateTime (ticks);
				long.TryParse (Xml_Parser.grab_node ("LASTPUB", ref nodKey), out ticksWorld);
				this.LastPubWorld = new DateTime (ticksWorld);
				this.DeviceID = Xml_Parser.grab_node("DEVICEID", ref nodKey);
				// Any value other than FALSE, including a missing tag, reads as true; ToXml writes
				// TRUE or FALSE to match.
				this.in24Hr = (Xml_Parser.grab_node ("24HR", ref nodKey) == "FALSE" ? false : true);
				this.needSpaPackUpdate = (Xml_Parser.grab_node ("SPDWN", ref nodKey) == "FALSE" ? false : true);
				// An empty ID is replaced and saved at once so later runs read the same one.
				if (this.DeviceID == "") {
					//Fallback - force un ID
					this.DeviceID = Guid.NewGuid().ToString();
					this.Update ();
				}
			} else {
				Console.WriteLine("Iphone_Controler.Settings.FileSettings : Invalid APP_SETTINGS file");
			}
		}

		string ToXml() {
			this.valid = true;
			return "<APP_SETTINGS>" + 
				"<LASTAPPOPENING>" + LastAppOpening.Ticks.ToString() + "</LASTAPPOPENING>" + 
				"<DEVICEID>" + this.DeviceID + "</DEVICEID>" +
				"<24HR>" + this.in24Hr.ToString().ToUpper() + "</24HR>" +
				"<SPDWN>" + this.needSpaPackUpdate.ToString().ToUpper() + "</SPDWN>" + 
				"<LASTPUB>" + this.LastPubWorld.Ticks.ToString() + "</LASTPUB>" + 
				"</APP_SETTINGS>";
		}

	

		public void Update() {
			StringToFile ("App_Settings.xml", this.ToXml ());
		}
	}
}
