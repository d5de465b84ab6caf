// Stand-in for the Xamarin.Android API (Mono.Android): Context, intents, the content resolver, assets and colour lists.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;
using Android.Views.InputMethods;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string LocationService = "location";
		public const string WifiService = "wifi";

		static readonly AssetManager assets = new AssetManager();
		static readonly ContentResolver resolver = new ContentResolver();
		static readonly Resources resources = new Resources();

		// Set by the host: told of each activity the app starts (the browser, a phone call).
		public static Action<Intent> ActivityStarted;

		public AssetManager Assets
		{
			get { return assets; }
		}

		public ContentResolver ContentResolver
		{
			get { return resolver; }
		}

		public Resources Resources
		{
			get { return resources; }
		}

		public Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case ConnectivityService:
					return new ConnectivityManager();
				case WifiService:
					return new WifiManager();
				case LocationService:
					return new LocationManager();
				case InputMethodService:
					return new InputMethodManager();
			}
			return null;
		}

		public virtual void StartActivity(Intent intent)
		{
			if (ActivityStarted == null)
				throw new InvalidOperationException("No Activity found to handle " + intent);
			ActivityStarted(intent);
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionCall = "android.intent.action.CALL";
		public const string ActionView = "android.intent.action.VIEW";

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public string Action { get; private set; }
		public Android.Net.Uri Data { get; private set; }

		public override string ToString()
		{
			return Action + " " + Data;
		}
	}

	public class ContentValues : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void Put(string key, string value)
		{
			values[key] = value;
		}

		public void Put(string key, long value)
		{
			values[key] = value;
		}

		public void Put(string key, int value)
		{
			values[key] = value;
		}

		public void Put(string key, bool value)
		{
			values[key] = value;
		}

		public string GetAsString(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value != null ? value.ToString() : null;
		}
	}

	// The phone's content providers: only the calendar, which keeps each event inserted.
	public class ContentResolver : Java.Lang.Object
	{
		// Set by the host: told of each row inserted.
		public static Action<Android.Net.Uri, ContentValues> Inserted;

		internal ContentResolver()
		{
		}

		public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
		{
			List<ContentValues> events = Android.Provider.CalendarContract.Events.Rows;
			if (url.ToString() != Android.Provider.CalendarContract.Events.ContentUri.ToString())
				throw new ArgumentException("Unknown URL " + url);
			int id;
			lock (events)
			{
				events.Add(values);
				id = events.Count;
			}
			if (Inserted != null)
				Inserted(url, values);
			return Android.Net.Uri.Parse(url + "/" + id);
		}
	}
}

namespace Android.Content.Res
{
	// Reads the app's assets from the folder "Assets" beside its assemblies.
	public class AssetManager : Java.Lang.Object
	{
		static string Full(string path)
		{
			return System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", path);
		}

		public Stream Open(string fileName)
		{
			return File.OpenRead(Full(fileName));
		}

		public string[] List(string path)
		{
			string dir = Full(path);
			if (!Directory.Exists(dir))
				return new string[0];
			List<string> names = new List<string>();
			foreach (string entry in Directory.GetFileSystemEntries(dir))
				names.Add(System.IO.Path.GetFileName(entry));
			names.Sort(StringComparer.Ordinal);
			return names.ToArray();
		}
	}

	public class ColorStateList : Java.Lang.Object
	{
		internal ColorStateList(Android.Graphics.Color color)
		{
			DefaultColor = color;
		}

		public int DefaultColor { get; private set; }

		public ColorStateList WithAlpha(int alpha)
		{
			Android.Graphics.Color c = new Android.Graphics.Color(DefaultColor);
			return new ColorStateList(new Android.Graphics.Color(c.R, c.G, c.B, alpha));
		}
	}
}
