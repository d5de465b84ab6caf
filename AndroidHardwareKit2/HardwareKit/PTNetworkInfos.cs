using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;

namespace Zaltatia.HardwareKit
{
	public static class PTNetworkInfos
	{
		public enum IPAddressType
		{
			IPv4,
			IPv6
		}

		public static bool HostReachable(string host)
		{
			try
			{
				return Dns.GetHostAddresses(host).Length > 0;
			}
			catch (Exception)
			{
				return false;
			}
		}

		static bool ActiveNetworkIs(Context context, ConnectivityType type)
		{
			NetworkInfo info = ((ConnectivityManager)context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo;
			return info != null && info.IsConnected && info.Type == type;
		}

		public static bool isWIFIConnected(Context context)
		{
			return ActiveNetworkIs(context, ConnectivityType.Wifi);
		}

		public static bool isMobileDataConnected(Context context)
		{
			return ActiveNetworkIs(context, ConnectivityType.Mobile);
		}

		public static string CurrentSSID(Context context)
		{
			if (!isWIFIConnected(context))
				return "";
			return ((WifiManager)context.GetSystemService(Context.WifiService)).ConnectionInfo.SSID.Trim('"');
		}

		public static IPAddress[] GetIPs(Context context)
		{
			return GetIPs(context, "wlan0", IPAddressType.IPv4);
		}

		// The phone's own addresses, those of interface ifName first, then those of its other networks, and loopback last.
		public static IPAddress[] GetIPs(Context context, string ifName, IPAddressType type)
		{
			AddressFamily family = type == IPAddressType.IPv4 ? AddressFamily.InterNetwork : AddressFamily.InterNetworkV6;
			List<IPAddress> ips = new List<IPAddress>();
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces().OrderBy(n => n.Name == ifName))
			{
				foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
				{
					if (address.Address.AddressFamily == family)
						ips.Insert(IPAddress.IsLoopback(address.Address) ? ips.Count : 0, address.Address);
				}
			}
			return ips.ToArray();
		}
	}
}
