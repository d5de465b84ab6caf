// Stands in for the in.touch relay server, Const.ServerHost on UDP 10020, that gives phones remote access to their
// favourite spas (notes/protocol.md §7). Spas announce themselves to it with <BONJR>SPA…</BONJR>; it answers each
// <ISTHR>id</ISTHR> of a phone with <ISTHR>id</ISTHR> while that spa is heard from (<ISTHR>ERRCI|id</ISTHR>
// otherwise) and relays PACKT both ways between the phone and the spa. Run: dotnet Relay.dll [address, 127.0.0.4]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Relay
{
	public class RelayServer
	{
		class Spa
		{
			public IPEndPoint At;
			public DateTime Seen;
		}

		readonly IPEndPoint local;
		readonly Dictionary<string, Spa> spas = new Dictionary<string, Spa>();
		// phones that asked for a spa (ISTHR or PACKT), by spa id and phone endpoint: they get the spa's replies
		readonly Dictionary<(string, IPEndPoint), DateTime> phones = new Dictionary<(string, IPEndPoint), DateTime>();
		Socket socket;

		public RelayServer(string address = "127.0.0.4")
		{
			local = new IPEndPoint(IPAddress.Parse(address), 10020);
		}

		public void Start()
		{
			socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			socket.Bind(local);
			Console.WriteLine("relay: listening on " + local);
			new Thread(Receive) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			socket.Close();
		}

		void Receive()
		{
			byte[] buffer = new byte[65536];
			while (true)
			{
				EndPoint from = new IPEndPoint(IPAddress.Any, 0);
				int n;
				try
				{
					n = socket.ReceiveFrom(buffer, ref from);
				}
				catch (SocketException)
				{
					continue;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				Treat(Encoding.Latin1.GetString(buffer, 0, n), (IPEndPoint)from);
			}
		}

		void Treat(string msg, IPEndPoint from)
		{
			DateTime now = DateTime.UtcNow;
			string id = Node(msg, "BONJR");
			if (id != null)
			{
				if (id.StartsWith("SPA"))
				{
					if (!spas.ContainsKey(id) || !spas[id].At.Equals(from))
						Console.WriteLine("relay: spa " + id + " at " + from);
					spas[id] = new Spa { At = from, Seen = now };
				}
				return;
			}
			id = Node(msg, "ISTHR");
			if (id != null)
			{
				if (id != "NONE")
					phones[(id, from)] = now;
				string answer = id == "NONE" || Reachable(id) ? id : "ERRCI|" + id;
				Console.WriteLine("relay: ISTHR " + id + " from " + from + " -> " + answer);
				Send("<ISTHR>" + answer + "</ISTHR>", from);
				return;
			}
			id = Node(msg, "SRCCN");
			if (id == null)
				return;
			if (spas.ContainsKey(id) && spas[id].At.Equals(from))
			{
				spas[id].Seen = now;
				foreach (var phone in phones.Where(p => p.Key.Item1 == id && now.Subtract(p.Value).TotalSeconds < 60).ToList())
					Send(msg, phone.Key.Item2);
				return;
			}
			string to = Node(msg, "DESCN");
			if (to == null || to == "*")
				return;
			if (Reachable(to))
			{
				phones[(to, from)] = now;
				string data = Node(msg, "DATAS") ?? "";
				Console.WriteLine("relay: " + from + " -> " + to + ": " + data.Substring(0, Math.Min(5, data.Length)));
				Send(msg, spas[to].At);
			}
			else
				Send("<ISTHR>ERRCI|" + to + "</ISTHR>", from);
		}

		bool Reachable(string id)
		{
			return spas.ContainsKey(id) && DateTime.UtcNow.Subtract(spas[id].Seen).TotalSeconds < 30;
		}

		void Send(string msg, IPEndPoint to)
		{
			try
			{
				socket.SendTo(Encoding.Latin1.GetBytes(msg), to);
			}
			catch (SocketException)
			{
			}
		}

		static string Node(string msg, string tag)
		{
			int i = msg.IndexOf("<" + tag + ">");
			int j = msg.IndexOf("</" + tag + ">");
			return i < 0 || j < i ? null : msg.Substring(i + tag.Length + 2, j - i - tag.Length - 2);
		}

		public static void Main(string[] args)
		{
			new RelayServer(args.Length > 0 ? args[0] : "127.0.0.4").Start();
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
