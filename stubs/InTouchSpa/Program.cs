// Stand-in for an in.touch Wi-Fi module on a spa pack: the console program around SpaStandIn.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace InTouchSpa
{
	public static class Program
	{
		const string Usage = "InTouchSpa [--id SPA…]... [--phone IP:PORT | --relay IP:PORT] [--bind IP:PORT] [--pack TYPE] [--conf N] [--log N]\n"
			+ "           [--firmware 485.14.00] [--inmix] [--old] [--xml SpaPackStruct.xml] [--wifi SSID:open|wep|wpa|wpa2:STRENGTH]... [--set KEY=VALUE]...\n"
			+ "           [--done rinse|clean|change|check|ozone|vision=DAYS[:DELAY]]...";

		public static int Main(string[] args)
		{
			SpaSettings s = new SpaSettings();
			bool wifi = false;
			List<string> ids = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				string a = args[i];
				if (a == "--inmix")
				{
					s.InMix = true;
					continue;
				}
				if (a == "--old")
				{
					s.Old = true;
					continue;
				}
				if (i + 1 >= args.Length)
				{
					Console.Error.WriteLine(Usage);
					return 2;
				}
				string v = args[++i];
				switch (a)
				{
				case "--id": ids.Add(v); break;
				case "--phone": case "--relay": s.Announce = v; break;
				case "--bind": s.Bind = v; break;
				case "--pack": s.PackType = v; break;
				case "--conf": s.ConfRev = int.Parse(v); break;
				case "--log": s.LogRev = int.Parse(v); break;
				case "--firmware": s.Firmware = v; break;
				case "--xml": s.Xml = v; break;
				case "--wifi":
					if (!wifi)
						s.Networks.Clear();
					wifi = true;
					s.Networks.Add(v);
					break;
				case "--set": s.Values.Add(v); break;
				case "--done": s.Done.Add(v); break;
				default:
					Console.Error.WriteLine(Usage);
					return 2;
				}
			}
			if (ids.Count == 0)
				ids.Add(s.Id);
			// one spa per id, the first on --bind, the next ones a loopback address further each (127.0.1.2, 127.0.2.2, …)
			IPEndPoint bind = IPEndPoint.Parse(s.Bind);
			for (int n = 0; n < ids.Count; n++)
			{
				SpaSettings one = s.Copy();
				byte[] address = bind.Address.GetAddressBytes();
				address[2] += (byte)n;
				one.Bind = new IPEndPoint(new IPAddress(address), bind.Port).ToString();
				one.Id = ids[n];
				one.Prefix = ids.Count > 1 ? ids[n] + " " : "";
				new SpaStandIn(one).Start();
			}
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
