// Stand-in for the Xamarin.Android API (Mono.Android): activities, the application, fragments and the OS basics.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
	}

	public class Application : Context
	{
		static readonly Application app = new Application();

		public static Context Context
		{
			get { return app; }
		}
	}

	public class Activity : Context
	{
		public Activity()
		{
			Window = new Window(this);
		}

		public Application Application
		{
			get { return (Application)Android.App.Application.Context; }
		}

		public Window Window { get; private set; }
		public FragmentManager FragmentManager { get; } = new FragmentManager();
		public bool IsFinishing { get; private set; }

		public View CurrentFocus
		{
			get { return View.focused; }
		}

		public void AddContentView(View view, ViewGroup.LayoutParams layoutParams)
		{
			((ViewGroup)Window.DecorView).AddView(view, layoutParams);
		}

		public void RunOnUiThread(Action action)
		{
			if (UiThread.IsCurrent)
				action();
			else
				UiThread.Post(action);
		}

		// The Back key, on its release, goes back as Android does.
		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			if (e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up)
				OnBackPressed();
			return true;
		}

		public virtual void OnBackPressed()
		{
			Finish();
		}

		public void Finish()
		{
			IsFinishing = true;
		}

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnStop()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}
	}

	public class Fragment : Java.Lang.Object
	{
	}

	public class FragmentManager : Java.Lang.Object
	{
		public List<Fragment> Fragments { get; } = new List<Fragment>();

		public FragmentTransaction BeginTransaction()
		{
			return new FragmentTransaction(this);
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<Fragment> added = new List<Fragment>();

		internal FragmentTransaction(FragmentManager manager)
		{
			this.manager = manager;
		}

		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
		{
			added.Add(fragment);
			return this;
		}

		public int Commit()
		{
			manager.Fragments.AddRange(added);
			return manager.Fragments.Count;
		}
	}
}

namespace Android.Support.V4.App
{
	public class FragmentActivity : Android.App.Activity
	{
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
	}

	public interface IBinder
	{
	}

	public static class Build
	{
		public static class VERSION
		{
			// ANDROID_VERSION: the Android release the phone runs [6.0].
			public static string Release
			{
				get { return System.Environment.GetEnvironmentVariable("ANDROID_VERSION") ?? "6.0"; }
			}
		}
	}
}

namespace Android.Util
{
	public enum ComplexUnitType
	{
		Px = 0
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; internal set; }
		public int HeightPixels { get; internal set; }
		public float Xdpi { get; internal set; }
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		// ANDROID_SCREEN: the screen in pixels, WIDTHxHEIGHT [720x1280]; ANDROID_DPI: its density [320].
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = Metrics();

		static Android.Util.DisplayMetrics Metrics()
		{
			string[] size = (System.Environment.GetEnvironmentVariable("ANDROID_SCREEN") ?? "720x1280").Split('x');
			string dpi = System.Environment.GetEnvironmentVariable("ANDROID_DPI") ?? "320";
			return new Android.Util.DisplayMetrics
			{
				WidthPixels = int.Parse(size[0]),
				HeightPixels = int.Parse(size[1]),
				Xdpi = float.Parse(dpi, System.Globalization.CultureInfo.InvariantCulture)
			};
		}
	}
}
