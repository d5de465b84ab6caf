// Stand-in for the phone: runs an Android app's main activity on the Xamarin.Android stand-in (stubs/Android) and
// drives its screen from commands on standard input, one a line; after each it prints a line ">".
//   screen                   each attached visible view: number, type, "text", x,y on screen, widthxheight; the text
//                            of an image view is its picture's asset path, of a web view its page without markup
//   tap N|TEXT [X Y]         touch down and up at X,Y of the view (its centre by default), as a finger would
//   hold N|TEXT SECONDS [X Y]  the same, up only after SECONDS
//   scroll N|TEXT DY         press the view's centre, move the finger DY pixels down (up if negative) in small steps,
//                            then lift: a list drags its rows along (up, to later rows, when DY is negative)
//   type TEXT                added to the text of the focused EditText, else of the first visible one
//   back                     the Back key
//   wait SECONDS             let the app run
//   network wifi|mobile|none the phone's active network from now on (ANDROID_NETWORK of stubs/Android)
//   quit                     pause, stop and destroy the activity, then exit (as at the end of input)
// It prints each activity the app starts ("intent: ACTION URI") and each calendar event it adds
// ("calendar: TITLE START END"), and "crash: ..." when the app dies. The app's folder is its base directory (assets,
// data files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Views;
using Android.Webkit;
using Android.Widget;

class CommandError : Exception
{
	public CommandError(string message) : base(message)
	{
	}
}

static class Program
{
	static Activity activity;

	static int Main(string[] args)
	{
		if (args.Length != 1)
		{
			Console.Error.WriteLine("usage: AndroidHost <app assembly .dll>");
			return 2;
		}
		string path = Path.GetFullPath(args[0]);
		AssemblyDependencyResolver resolver = new AssemblyDependencyResolver(path);
		AssemblyLoadContext.Default.Resolving += (context, name) =>
		{
			string found = resolver.ResolveAssemblyToPath(name);
			return found == null ? null : context.LoadFromAssemblyPath(found);
		};
		AppDomain.CurrentDomain.UnhandledException += (sender, e) => Console.WriteLine("crash: " + e.ExceptionObject);
		AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", Path.GetDirectoryName(path) + Path.DirectorySeparatorChar);
		Context.ActivityStarted = intent => Console.WriteLine("intent: " + intent.Action + " " + intent.Data);
		ContentResolver.Inserted = (uri, row) => Console.WriteLine("calendar: " + row.GetAsString(CalendarContract.Events.InterfaceConsts.Title) + " "
			+ Time(row.GetAsString(CalendarContract.Events.InterfaceConsts.Dtstart)) + " " + Time(row.GetAsString(CalendarContract.Events.InterfaceConsts.Dtend)));
		try
		{
			UiThread.Prepare();
			activity = (Activity)Activator.CreateInstance(MainActivity(AssemblyLoadContext.Default.LoadFromAssemblyPath(path)));
			Call("OnCreate", (object)null);
			Call("OnStart");
			Call("OnResume");
			new Thread(ReadCommands) { IsBackground = true }.Start();
			UiThread.Loop();
		}
		catch (Exception e)
		{
			Console.WriteLine("crash: " + e);
			Environment.Exit(1);
		}
		Environment.Exit(0);
		return 0;
	}

	static Type MainActivity(Assembly app)
	{
		foreach (Type t in app.GetTypes())
		{
			ActivityAttribute a = t.GetCustomAttribute<ActivityAttribute>();
			if (a != null && a.MainLauncher)
				return t;
		}
		throw new InvalidOperationException("no [Activity(MainLauncher = true)] in " + app.GetName().Name);
	}

	static void Call(string name, params object[] args)
	{
		try
		{
			typeof(Activity).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activity, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}

	static string Time(string millis)
	{
		return DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(millis)).UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
	}

	// Runs on the UI thread and waits for it; a command's own errors come back here, the app's crash the app.
	static void OnUi(Action action)
	{
		Exception error = null;
		using (ManualResetEventSlim done = new ManualResetEventSlim())
		{
			UiThread.Post(() =>
			{
				try
				{
					action();
				}
				catch (CommandError e)
				{
					error = e;
				}
				finally
				{
					done.Set();
				}
			});
			done.Wait();
		}
		if (error != null)
			throw error;
	}

	static void ReadCommands()
	{
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim() == "")
				continue;
			try
			{
				Execute(line.Trim());
			}
			catch (CommandError e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			if (activity.IsFinishing)
				break;
			Console.WriteLine(">");
		}
		OnUi(() =>
		{
			Call("OnPause");
			Call("OnStop");
			Call("OnDestroy");
		});
		Console.WriteLine(">");
		UiThread.Quit();
	}

	static void Execute(string line)
	{
		string verb = line.Split(' ')[0];
		string rest = line.Substring(verb.Length).Trim();
		Match m;
		switch (verb)
		{
			case "screen":
				List<string> lines = new List<string>();
				OnUi(() =>
				{
					List<View> views = Views();
					for (int i = 0; i < views.Count; i++)
					{
						View v = views[i];
						int[] at = new int[2];
						v.GetLocationOnScreen(at);
						string text = Text(v);
						lines.Add(i + " " + v.GetType().Name + (text == null ? "" : " \"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"")
							+ " " + at[0] + "," + at[1] + " " + v.Width + "x" + v.Height);
					}
				});
				foreach (string l in lines)
					Console.WriteLine(l);
				break;
			case "tap":
				m = Regex.Match(rest, @"^(.+?)(?:\s+(-?[\d.]+)\s+(-?[\d.]+))?$");
				Press(m.Groups[1].Value, m.Groups[2], m.Groups[3], 0);
				break;
			case "hold":
				m = Regex.Match(rest, @"^(.+?)\s+([\d.]+)(?:\s+(-?[\d.]+)\s+(-?[\d.]+))?$");
				if (!m.Success)
					throw new CommandError("hold N|TEXT SECONDS [X Y]");
				Press(m.Groups[1].Value, m.Groups[3], m.Groups[4], Number(m.Groups[2].Value));
				break;
			case "scroll":
				m = Regex.Match(rest, @"^(.+?)\s+(-?\d+)$");
				if (!m.Success)
					throw new CommandError("scroll N|TEXT DY");
				Drag(m.Groups[1].Value, int.Parse(m.Groups[2].Value));
				break;
			case "type":
				OnUi(() =>
				{
					List<View> views = Views();
					EditText field = views.Contains(activity.CurrentFocus) ? activity.CurrentFocus as EditText : null;
					foreach (View v in views)
						field = field ?? v as EditText;
					if (field == null)
						throw new CommandError("no text field");
					field.RequestFocus();
					field.Text += rest;
				});
				break;
			case "back":
				OnUi(() => activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back)));
				OnUi(() => activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Back)));
				break;
			case "network":
				Environment.SetEnvironmentVariable("ANDROID_NETWORK", rest);
				break;
			case "wait":
				Thread.Sleep(TimeSpan.FromSeconds(Number(rest)));
				break;
			default:
				throw new CommandError("unknown command " + verb);
		}
	}

	static double Number(string s)
	{
		double value;
		if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			throw new CommandError("not a number: " + s);
		return value;
	}

	// The attached views that show, in drawing order.
	static List<View> Views()
	{
		List<View> views = new List<View>();
		Walk(activity.Window.DecorView, views);
		return views;
	}

	static void Walk(View v, List<View> views)
	{
		if (v.Visibility != ViewStates.Visible)
			return;
		views.Add(v);
		ViewGroup g = v as ViewGroup;
		for (int i = 0; g != null && i < g.ChildCount; i++)
			Walk(g.GetChildAt(i), views);
	}

	static string Text(View v)
	{
		TextView t = v as TextView;
		if (t != null)
			return t.Text;
		ImageView image = v as ImageView;
		BitmapDrawable picture = image == null ? null : image.Drawable as BitmapDrawable;
		if (picture != null && picture.Bitmap != null)
			return picture.Bitmap.Asset;
		WebView w = v as WebView;
		return w == null ? null : System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(w.Page ?? "", "<br[^>]*>", "\n"), "<[^>]*>", ""));
	}

	static View Find(string target)
	{
		List<View> views = Views();
		int n;
		if (int.TryParse(target, out n))
		{
			if (n < 0 || n >= views.Count)
				throw new CommandError("no view " + n);
			return views[n];
		}
		foreach (View v in views)
		{
			if (Text(v) == target)
				return v;
		}
		throw new CommandError("no view shows \"" + target + "\"");
	}

	// Presses the view at a point (its centre by default) through the screen, so the topmost view there takes the touch;
	// a list row out of its list's sight is scrolled to first.
	static void Press(string target, Group x, Group y, double seconds)
	{
		float px = 0, py = 0;
		long down = Environment.TickCount64;
		OnUi(() =>
		{
			View v = Find(target);
			for (View row = v; row.Parent is ViewGroup; row = (View)row.Parent)
			{
				ListView list = row.Parent as ListView;
				if (list != null && (row.Top < 0 || row.Top + row.Height > list.Height))
					list.SetSelection(list.IndexOfChild(row));
			}
			int[] at = new int[2];
			v.GetLocationOnScreen(at);
			px = at[0] + (x.Success ? (float)Number(x.Value) : v.Width / 2f);
			py = at[1] + (y.Success ? (float)Number(y.Value) : v.Height / 2f);
			activity.Window.DecorView.DispatchTouchEvent(MotionEvent.Obtain(down, down, MotionEventActions.Down, px, py, 0));
		});
		Thread.Sleep(TimeSpan.FromSeconds(seconds));
		OnUi(() => activity.Window.DecorView.DispatchTouchEvent(MotionEvent.Obtain(down, Environment.TickCount64, MotionEventActions.Up, px, py, 0)));
	}

	// A finger pressed at the view's centre, moved in steps of 10 pixels as touch moves arrive, then lifted there.
	static void Drag(string target, int dy)
	{
		float px = 0, py = 0;
		long down = Environment.TickCount64;
		OnUi(() =>
		{
			View v = Find(target);
			int[] at = new int[2];
			v.GetLocationOnScreen(at);
			px = at[0] + v.Width / 2f;
			py = at[1] + v.Height / 2f;
			activity.Window.DecorView.DispatchTouchEvent(MotionEvent.Obtain(down, down, MotionEventActions.Down, px, py, 0));
		});
		for (int moved = 0; moved != dy; )
		{
			moved += Math.Sign(dy) * Math.Min(10, Math.Abs(dy - moved));
			float y = py + moved;
			OnUi(() => activity.Window.DecorView.DispatchTouchEvent(MotionEvent.Obtain(down, Environment.TickCount64, MotionEventActions.Move, px, y, 0)));
		}
		OnUi(() => activity.Window.DecorView.DispatchTouchEvent(MotionEvent.Obtain(down, Environment.TickCount64, MotionEventActions.Up, px, py + dy, 0)));
	}
}
