// Stand-in for the Xamarin.Android API (Mono.Android): the phone's services, answered as a connected phone would
// from environment variables of the host process (each named below with its default in brackets).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Android.Content;

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		string text;

		public static Uri Parse(string uriString)
		{
			return new Uri { text = uriString };
		}

		public override string ToString()
		{
			return text;
		}
	}

	public enum ConnectivityType
	{
		Mobile = 0,
		Wifi = 1
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get; internal set; }
		public ConnectivityType Type { get; internal set; }
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		// ANDROID_NETWORK: the phone's active network, wifi, mobile or none [wifi].
		internal static string Network
		{
			get { return Environment.GetEnvironmentVariable("ANDROID_NETWORK") ?? "wifi"; }
		}

		public NetworkInfo ActiveNetworkInfo
		{
			get
			{
				if (Network == "none")
					return null;
				return new NetworkInfo { IsConnected = true, Type = Network == "mobile" ? ConnectivityType.Mobile : ConnectivityType.Wifi };
			}
		}
	}
}

namespace Android.Net.Wifi
{
	public class WifiInfo : Java.Lang.Object
	{
		public string SSID { get; internal set; }
		public int IpAddress { get; internal set; }
	}

	public class WifiManager : Java.Lang.Object
	{
		// ANDROID_WIFI_SSID: the Wi-Fi network the phone is on [HomeNetwork]. Its address is this machine's first IPv4
		// address that is not loopback (else 127.0.0.1), in Android's byte order.
		public WifiInfo ConnectionInfo
		{
			get
			{
				if (ConnectivityManager.Network != "wifi")
					return new WifiInfo { SSID = "<unknown ssid>", IpAddress = 0 };
				IPAddress ip = IPAddress.Loopback;
				foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
				{
					foreach (UnicastIPAddressInformation a in nic.GetIPProperties().UnicastAddresses)
					{
						if (a.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a.Address) && ip.Equals(IPAddress.Loopback))
							ip = a.Address;
					}
				}
				string ssid = Environment.GetEnvironmentVariable("ANDROID_WIFI_SSID") ?? "HomeNetwork";
				return new WifiInfo { SSID = "\"" + ssid + "\"", IpAddress = BitConverter.ToInt32(ip.GetAddressBytes(), 0) };
			}
		}
	}
}

namespace Android.Locations
{
	public class Location : Java.Lang.Object
	{
		public double Latitude { get; internal set; }
		public double Longitude { get; internal set; }
	}

	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";

		// ANDROID_LOCATION: the phone's last known position, "latitude,longitude", or empty for none [45.5,-73.6].
		public Location GetLastKnownLocation(string provider)
		{
			string[] position = (Environment.GetEnvironmentVariable("ANDROID_LOCATION") ?? "45.5,-73.6").Split(',');
			if (position.Length != 2)
				return null;
			return new Location
			{
				Latitude = double.Parse(position[0], CultureInfo.InvariantCulture),
				Longitude = double.Parse(position[1], CultureInfo.InvariantCulture)
			};
		}
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public static class Secure
		{
			public const string AndroidId = "android_id";

			// ANDROID_ID: the phone's Android id [0123456789abcdef].
			public static string GetString(ContentResolver resolver, string name)
			{
				if (name != AndroidId)
					return null;
				return Environment.GetEnvironmentVariable("ANDROID_ID") ?? "0123456789abcdef";
			}
		}
	}

	public static class CalendarContract
	{
		public static class Events
		{
			public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://com.android.calendar/events");

			// The phone's calendar: every event inserted, in order.
			public static readonly List<ContentValues> Rows = new List<ContentValues>();

			public static class InterfaceConsts
			{
				public const string AllDay = "allDay";
				public const string CalendarId = "calendar_id";
				public const string Description = "description";
				public const string Dtend = "dtend";
				public const string Dtstart = "dtstart";
				public const string EventTimezone = "eventTimezone";
				public const string Title = "title";
			}
		}
	}
}
