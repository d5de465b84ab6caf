// Stand-in for an in.touch Wi-Fi module on a spa pack: speaks the app's UDP protocol on port 10020 (notes/protocol.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace InTouchSpa
{
	public class SpaSettings
	{
		public string Id = "SPA001122AABBCC";
		public string Announce = "127.0.0.1:10020";	// where it sends <BONJR>id</BONJR>: the phone, or the relay
		public string Bind = "127.0.0.2:10020";
		public string PackType = "inXM";
		public int ConfRev = 9;
		public int LogRev = 21;
		public string Firmware = "485.14.00";	// reported in FIRMV; below Const.CurrentFirmware the app offers an update
		public bool InMix;
		public bool Old;	// an old in.touch: no announcing; answers the probe to 224.0.0.251:53 and takes its firmware over HTTP on port 80
		public string Xml = Path.Combine(AppContext.BaseDirectory, "SpaPackStruct.xml");
		public List<string> Networks = new List<string> { "HomeNetwork:wpa2:150", "CoffeeShop:open:120", "Neighbour:wep:175" };	// SSID:open|wep|wpa|wpa2:strength
		public List<string> Values = new List<string>();	// KEY=VALUE, initial array values over the defaults below
		public List<string> Done = new List<string>();	// KIND=DAYS[:DELAY]: the maintenance memory's record of a reminder done DAYS days ago
		public string Prefix = "";	// before each line it prints, when several spas share one start

		public SpaSettings Copy()
		{
			return (SpaSettings)MemberwiseClone();
		}
	}

	public class SpaStandIn
	{
		static readonly string[] Defaults = { "DISPLAYEDTEMPG=666", "SETPOINTG=684", "MINSETPOINTG=180", "MAXSETPOINTG=720", "TEMPUNITS=C", "PACKREGION=UL",
			"PACKCONFID=3", "PACKCONFREV=14", "PACKCONFREL=2", "CONFIGNUMBER=1", "LIGHTINTENSITY=4", "PUMPTIMEOUT=20", "QUIETTIMEOUT=30",
			"OUT1=P1H", "OUT2=P1L", "OUT3=P2H", "OUT4=P2L", "OUT5=BL", "OUT6=LI", "OUT7=WATERFALL", "NUMBEROFZONES=3", "SYNCHRO2=1", "SYNCHRO3=2", "SYNCHRO4=3" };
		const int InMixRev = 2;
		static readonly Encoding Latin1 = Encoding.Latin1;

		readonly SpaSettings settings;
		readonly PackArray pack = new PackArray();
		readonly string firmware;	// FirmwareID (big-endian), major, minor as FIRMV carries them
		Socket socket;
		Timer announcer;
		Socket probe;
		HttpListener http;
		MemoryStream upload;
		volatile bool stopped;

		// What the phone sent, kept so that the next answer reflects it.
		public string Maintenance;	// FIRMV payload
		public string Schedules;	// SCHSV payload, null until the phone sends one
		public int ScheduleIndex;
		public int ScheduleVersion = 1;
		public string Experience = "";
		public string Network = "";
		public string Clock = "";
		public byte[] FirmwareReceived;

		public readonly List<string> Lines = new List<string>();
		public event Action<string> Printed;

		public SpaStandIn(SpaSettings settings)
		{
			this.settings = settings;
			pack.AddPlatform(settings.Xml, settings.PackType, settings.ConfRev, settings.LogRev);
			PackKey packZones = pack.Keys.GetValueOrDefault("NUMBEROFZONES");	// the main pack's, before the InMix key of that name
			if (settings.InMix)
			{
				pack.AddPlatform(settings.Xml, "InMix", InMixRev, InMixRev);
				pack.Bytes[628] = 14;
				pack.Bytes[634] = InMixRev;
				pack.Bytes[635] = InMixRev;
			}
			foreach (string kv in Defaults.Concat(settings.Values))
			{
				string[] p = kv.Split('=');
				if (pack.Keys.ContainsKey(p[0].ToUpper()))
					pack.Set(p[0], p[1]);
			}
			if (settings.InMix && packZones != null)
				pack.Bytes[packZones.Pos] = (byte)pack.Get("NUMBEROFZONES");
			string[] fw = settings.Firmware.Split('.');
			int id = int.Parse(fw[0]);
			firmware = "" + (char)(id >> 8) + (char)(id & 255) + (char)int.Parse(fw[1]) + (char)int.Parse(fw[2]);
			Maintenance = "\xBE\x77\x00\x47" + firmware + Memory(settings.Done);
		}

		public void Start()
		{
			socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			socket.Bind(IPEndPoint.Parse(settings.Bind));
			new Thread(Receive) { IsBackground = true }.Start();
			if (settings.Old)
				StartOld();
			else
				announcer = new Timer(_ => Send("<BONJR>" + settings.Id + "</BONJR>", IPEndPoint.Parse(settings.Announce)), null, 0, 3000);
			Print("in.touch " + settings.Id + " on " + settings.Bind + (settings.Old ? ", an old one" : ", announcing to " + settings.Announce));
		}

		public void Stop()
		{
			stopped = true;
			announcer?.Dispose();
			socket.Close();
			probe?.Close();
			http?.Close();
		}

		public int Get(string key)
		{
			lock (this)
				return pack.Get(key);
		}

		public string GetText(string key)
		{
			lock (this)
				return pack.Text(key);
		}

		// Changes a value on the spa's side (as its keypad would); the phone sees it at its next STATA.
		public void Set(string key, string value)
		{
			lock (this)
				Apply(() => pack.Set(key, value));
		}

		void Print(string line)
		{
			lock (Lines)
				Lines.Add(line);
			Console.WriteLine(settings.Prefix + line);
			Printed?.Invoke(line);
		}

		DateTime lastSend;

		// One datagram at a time, a few milliseconds apart, as the module answers over its serial link to the pack:
		// sent back to back, the phone's receive threads may take them at once and out of order.
		void Send(string text, IPEndPoint to)
		{
			lock (socket)
			{
				int wait = 20 - (int)(DateTime.UtcNow - lastSend).TotalMilliseconds;
				if (wait > 0)
					Thread.Sleep(wait);
				lastSend = DateTime.UtcNow;
				try
				{
					socket.SendTo(Latin1.GetBytes(text), to);
				}
				catch (Exception e)
				{
					if (!stopped)
						Print("send to " + to + " failed: " + e.Message);
				}
			}
		}

		void Receive()
		{
			byte[] buffer = new byte[65536];
			while (!stopped)
			{
				EndPoint from = new IPEndPoint(IPAddress.Any, 0);
				int n;
				try
				{
					n = socket.ReceiveFrom(buffer, ref from);
				}
				catch (Exception)
				{
					continue;
				}
				string message = Latin1.GetString(buffer, 0, n);
				try
				{
					lock (this)
						Treat(message, (IPEndPoint)from);
				}
				catch (Exception e)
				{
					Print("bad message from " + from + ": " + e.Message);
				}
			}
		}

		static string Between(string s, string tag)
		{
			int a = s.IndexOf("<" + tag + ">"), b = s.LastIndexOf("</" + tag + ">");
			return a < 0 || b < a ? null : s.Substring(a + tag.Length + 2, b - a - tag.Length - 2);
		}

		void Treat(string message, IPEndPoint from)
		{
			string data = Between(message, "DATAS");
			if (Between(message, "PACKT") != null && data != null && data.Length >= 5)
				Command(data.Substring(0, 5), data.Substring(5), Between(message, "SRCCN") ?? "", from);
			else if (Between(message, "BONJR") == "0")
				Send("<BONJR>" + settings.Id + "</BONJR>", from);
			else if (Between(message, "FIRMA") != null)
			{
				string ip = Between(message, "FIRMA");
				Print("FIRMA " + ip);
				new Thread(() => PullFirmware(ip)) { IsBackground = true }.Start();
			}
		}

		void Reply(string payload, string phone, IPEndPoint to)
		{
			Send("<PACKT><SRCCN>" + settings.Id + "</SRCCN><DESCN>" + phone + "</DESCN><DATAS>" + payload + "</DATAS></PACKT>", to);
		}

		// Runs a change of the array and prints each named value that it changed.
		void Apply(Action change)
		{
			Dictionary<string, string> before = pack.Snapshot();
			change();
			foreach (KeyValuePair<string, string> now in pack.Snapshot().Where(kv => before[kv.Key] != kv.Value))
				Print(now.Key + " " + before[now.Key] + " -> " + now.Value);
		}

		void Command(string cmd, string p, string phone, IPEndPoint from)
		{
			Print(cmd);
			switch (cmd)
			{
			case "SFILE":
				Reply("FILES," + settings.PackType + "_C" + settings.ConfRev.ToString("00") + ".xml," + settings.PackType + "_L" + settings.LogRev.ToString("00") + ".xml", phone, from);
				break;
			case "STATA":
				Reply("STATA:" + Latin1.GetString(pack.Bytes), phone, from);
				break;
			case "SPACK":
				// id, address (LE), count (LE), data (LE for a count of 2, the Pack array is big-endian), newcon
				int pos = p[1] | p[2] << 8, count = p[3] | p[4] << 8;
				if (pos + count <= pack.Bytes.Length && p.Length >= 5 + count)
					Apply(() =>
					{
						for (int i = 0; i < count; i++)
							pack.Bytes[pos + i] = (byte)p[count == 2 ? 6 - i : 5 + i];
					});
				Reply("PACKS" + p[0], phone, from);
				// the new status a moment later, as the pack reports it: sent at once, the phone may take it before the PACKS and send the write again
				Thread.Sleep(100);
				Reply("STATA:" + Latin1.GetString(pack.Bytes), phone, from);
				break;
			case "AFIRM":
				Reply("FIRMV" + Maintenance, phone, from);
				break;
			case "SFIRM":
				// 0xBE form: spaces at 4..7 where FIRMV carries the firmware; old form: firmware appended
				Maintenance = p.Length >= 68 && p[0] == '\xBE' ? p.Substring(0, 4) + firmware + p.Substring(8, 60) : p.Substring(0, Math.Min(p.Length, 21)) + firmware;
				Print("maintenance " + MaintenanceText());
				Reply("FIRMS", phone, from);
				break;
			case "GETIN":
				Reply("INVAL" + (char)ScheduleIndex + (char)ScheduleVersion, phone, from);
				break;
			case "SCHLO":
				Reply("SCHLO" + Schedules, phone, from);
				break;
			case "SCHSV":
				Schedules = p;
				ScheduleVersion = ScheduleVersion % 250 + 1;
				Print("schedules saved, version " + ScheduleVersion);
				Reply("SCHSA", phone, from);
				break;
			case "SSCHE":
				// trailer: access address (LE), mask, 0, newcon (5), profile index
				if (p.Length >= 10 && (p[p.Length - 10] | p[p.Length - 9] << 8) < pack.Bytes.Length)
				{
					int at = p[p.Length - 10] | p[p.Length - 9] << 8;
					Apply(() => pack.Bytes[at] |= (byte)p[p.Length - 8]);
					ScheduleIndex = p[p.Length - 1];
					Print("profile " + ScheduleIndex);
				}
				Reply("SCHES", phone, from);
				break;
			case "GETEX":
				Reply("EXVAL" + Experience, phone, from);
				break;
			case "SETEX":
				Experience = p;
				Print("experience " + p.Split('|')[0]);
				Reply("EXVAL" + Experience, phone, from);
				break;
			case "STIME":
				if (p.Length >= 9)
					Clock = string.Format("20{0:00}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", (int)p[2], (int)p[3], (int)p[4], (int)p[6], (int)p[7], (int)p[8]);
				Print("clock " + Clock);
				Reply("TIMES", phone, from);
				break;
			case "SCANS":
				foreach (string net in settings.Networks)
				{
					string[] n = net.Split(':');
					string ssid = string.Join(":", n.Take(n.Length - 2)).Replace(',', '\x01'), security = n[n.Length - 2];
					Reply("SSIDS," + ssid + "," + (security == "wep" ? "1" : "") + "," + (security == "wpa2" ? "1" : "") + "," + (security == "wpa" ? "1" : "") + "," + n[n.Length - 1], phone, from);
				}
				break;
			case "SETTS":
				string[] s = p.Split(',');
				Network = s.Length > 4 ? s[1].Replace('\x01', ',') + " wep " + s[2] + " wpa2 " + s[3] + " wpa " + s[4] : p;
				Print("network " + Network);
				Reply("SETTA:", phone, from);
				break;
			}
		}

		static readonly string[] Records = { "", "rinse", "clean", "change", "check", "ozone", "vision" };
		static readonly int[] Delays = { 0, 30, 60, 120, 750, 750, 750 };	// the app's defaults (MaintenanceSaving in InTouch_Command.cs)

		// The 10 records of the memory: for each KIND=DAYS[:DELAY], kind, year-2000, month, day, delay (LE); the others blank.
		static string Memory(List<string> done)
		{
			char[] m = new char[60];
			foreach (string d in done)
			{
				string[] p = d.Split('=', ':');
				int kind = Array.IndexOf(Records, p[0]), delay = p.Length > 2 ? int.Parse(p[2]) : Delays[kind];
				DateTime day = DateTime.Today.AddDays(-int.Parse(p[1]));
				("" + (char)kind + (char)(day.Year - 2000) + (char)day.Month + (char)day.Day + (char)(delay & 255) + (char)(delay >> 8)).CopyTo(0, m, 6 * kind - 6, 6);
			}
			return new string(m);
		}

		string MaintenanceText()
		{
			string m = Maintenance;
			if (m[0] != '\xBE')
				return "(old form) " + string.Join(" ", Latin1.GetBytes(m).Select(b => b.ToString("X2")));
			string text = "registered " + (m[1] == 'w' ? "yes" : "no") + ", time zone " + (m[2] << 8 | m[3]);
			for (int i = 8; i < m.Length; i += 6)
				if (m[i] > 0 && m[i] < Records.Length)
					text += string.Format(", {0} 20{1:00}-{2:00}-{3:00} every {4} days", Records[m[i]], (int)m[i + 1], (int)m[i + 2], (int)m[i + 3], m[i + 4] | m[i + 5] << 8);
			return text;
		}

		// After FIRMA: connects by TCP to the phone's bootloader and pulls every 512-byte page until FIRME.
		void PullFirmware(string ip)
		{
			try
			{
				using (TcpClient tcp = new TcpClient(ip, 10020))
				{
					NetworkStream stream = tcp.GetStream();
					stream.ReadTimeout = 10000;
					Write(stream, "<UNIID>" + settings.Id + "</UNIID>");
					string got = "";
					while (!got.Contains("<ACKCM>UNIID</ACKCM>"))
						got += Read(stream, 1);
					MemoryStream pages = new MemoryStream();
					for (int page = 0; ; page++)
					{
						Write(stream, "<FIRML>" + (char)(page & 255) + (char)(page >> 8) + "</FIRML>");
						string head = Read(stream, 7);
						if (head == "<FIRME>")
							break;
						// echo of the 2 request bytes, 512 page bytes + 1, </FIRML>
						pages.Write(Latin1.GetBytes(Read(stream, 2 + 513 + 8).Substring(2, 512)));
					}
					FirmwareReceived = pages.ToArray();
					Print("firmware received: " + FirmwareReceived.Length + " bytes");
				}
			}
			catch (Exception e)
			{
				Print("firmware update failed: " + e.Message);
			}
		}

		// Old in.touch: any datagram to 224.0.0.251:53 gets an answer from this module's address, where its web server runs.
		void StartOld()
		{
			probe = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			probe.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			probe.Bind(new IPEndPoint(IPAddress.Any, 53));
			probe.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse("224.0.0.251"), IPAddress.Loopback));
			http = new HttpListener();
			http.Prefixes.Add("http://" + IPEndPoint.Parse(settings.Bind).Address + ":80/");
			http.Start();
			new Thread(() =>
			{
				byte[] b = new byte[512];
				while (!stopped)
				{
					EndPoint from = new IPEndPoint(IPAddress.Any, 0);
					try
					{
						probe.ReceiveFrom(b, ref from);
					}
					catch (Exception)
					{
						continue;
					}
					Print("probe from " + from);
					Send("in.touch", (IPEndPoint)from);
				}
			}) { IsBackground = true }.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		// The old module's web server: its home page, then format, PutFile.xml blocks (Offset, Filesize headers), reset.
		void Serve()
		{
			while (!stopped)
			{
				HttpListenerContext c;
				try
				{
					c = http.GetContext();
				}
				catch (Exception)
				{
					continue;
				}
				string path = c.Request.Url.PathAndQuery, answer = "<Result>Add_Task_Command_is_success</Result>";
				Print(c.Request.HttpMethod + " " + path);
				try
				{
					lock (this)
					{
						if (path == "/WriteValue.xml?format")
							upload = new MemoryStream();
						else if (path == "/PutFile.xml")
						{
							upload.SetLength(long.Parse(c.Request.Headers["Filesize"]));
							upload.Position = long.Parse(c.Request.Headers["Offset"]);
							c.Request.InputStream.CopyTo(upload);
						}
						else if (path == "/WriteValue.xml?reset")
						{
							FirmwareReceived = upload.ToArray();
							Print("firmware received: " + FirmwareReceived.Length + " bytes");
						}
						else
							answer = "<html><body><img src=\"gecko.gif\"> in.touch</body></html>";
					}
				}
				catch (Exception e)
				{
					answer = "<Result>failure: " + e.Message + "</Result>";
				}
				c.Response.OutputStream.Write(Latin1.GetBytes(answer));
				c.Response.Close();
			}
		}

		static void Write(NetworkStream stream, string text)
		{
			stream.Write(Latin1.GetBytes(text));
		}

		static string Read(NetworkStream stream, int count)
		{
			byte[] b = new byte[count];
			stream.ReadExactly(b);
			return Latin1.GetString(b);
		}
	}
}
