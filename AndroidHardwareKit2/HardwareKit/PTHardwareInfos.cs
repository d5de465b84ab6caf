using System;
using Android.App;
using Android.Content;
using Android.Views;

namespace Zaltatia.HardwareKit
{
	public static class PTHardwareInfos
	{
		public static string OSType()
		{
			return "Android";
		}

		public static string OSVersion()
		{
			return Android.OS.Build.VERSION.Release;
		}

		public static string GetUniqueID()
		{
			return Android.Provider.Settings.Secure.GetString(Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
		}

		public static int TimeZoneIndex()
		{
			return TimeZoneAnd.translate(TimeZoneInfo.Local);
		}

		public static void ScreenSleepAllowed(Activity a, bool allowed)
		{
			if (allowed)
				a.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
			else
				a.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
		}

		public static bool RequestPhoneCall(string phone, Activity a)
		{
			try
			{
				a.StartActivity(new Intent(Intent.ActionCall, Android.Net.Uri.Parse("tel:" + phone)));
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
