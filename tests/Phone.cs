// Test helper: the phone stand-in (stubs/AndroidHost) running the app (InTouchGeneric2xx.dll, beside the tests) as a
// child process with HOME and XDG_CONFIG_HOME folders of its own. It starts the app's networking: use it only inside
// the private network namespace the tests run in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
	public sealed class Phone : IDisposable
	{
		readonly IDictionary<string, string> environment;
		readonly string home;
		Process process;
		BlockingCollection<string> lines;

		// The phone's HOME: its Documents folder holds the app's settings.xml.
		public string Home { get { return home; } }

		// Every line the phone printed so far: the app's own output, the intents it started, the calendar events it added.
		public readonly List<string> Output = new List<string>();

		// environment: phone settings (ANDROID_NETWORK, ANDROID_WIFI_SSID, ANDROID_LANGUAGE... see stubs/Android).
		public Phone(IDictionary<string, string> environment = null)
		{
			home = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "config"));
			Directory.CreateDirectory(Path.Combine(home, "Documents"));
			this.environment = environment;
			Start();
		}

		void Start()
		{
			string dir = AppContext.BaseDirectory;
			BlockingCollection<string> lines = this.lines = new BlockingCollection<string>();
			ProcessStartInfo start = new ProcessStartInfo("dotnet")
			{
				WorkingDirectory = dir,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false
			};
			start.ArgumentList.Add(Path.Combine(dir, "AndroidHost.dll"));
			start.ArgumentList.Add(Path.Combine(dir, "InTouchGeneric2xx.dll"));
			start.Environment["HOME"] = home;
			start.Environment["XDG_CONFIG_HOME"] = Path.Combine(home, "config");
			if (environment != null)
			{
				foreach (KeyValuePair<string, string> setting in environment)
					start.Environment[setting.Key] = setting.Value;
			}
			process = Process.Start(start);
			new Thread(() =>
			{
				string line;
				while ((line = process.StandardOutput.ReadLine()) != null)
				{
					lock (Output)
						Output.Add(line);
					lines.Add(line);
				}
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();
		}

		// Sends a command and returns what the phone printed until the command's end (its ">" line).
		public List<string> Send(string command, double timeoutSeconds = 60)
		{
			process.StandardInput.WriteLine(command);
			List<string> answer = new List<string>();
			DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
			string line;
			while (lines.TryTake(out line, Remaining(end)))
			{
				if (line == ">")
					return answer;
				answer.Add(line);
			}
			throw new TimeoutException("phone: no end to \"" + command + "\":\n" + string.Join("\n", answer));
		}

		static TimeSpan Remaining(DateTime end)
		{
			TimeSpan left = end - DateTime.UtcNow;
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}

		// The views on screen, one a line: number, type, "text", x,y, widthxheight.
		public List<string> Screen()
		{
			return Send("screen").FindAll(l => Regex.IsMatch(l, @"^\d+ \w+ "));
		}

		public List<string> Tap(string textOrNumber)
		{
			return Send("tap " + textOrNumber);
		}

		// Waits until a view's line contains the text, and returns that line.
		public string WaitFor(string text, double seconds)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			List<string> screen;
			do
			{
				screen = Screen();
				string found = screen.Find(l => l.Contains(text));
				if (found != null)
					return found;
				Thread.Sleep(250);
			}
			while (DateTime.UtcNow < end);
			throw new TimeoutException("phone: no \"" + text + "\" on screen after " + seconds + " s:\n" + string.Join("\n", screen));
		}

		// Quits the app and starts it again on the same folders: the program's next start.
		public void Restart()
		{
			Quit();
			Start();
		}

		public void Dispose()
		{
			Quit();
			Directory.Delete(home, true);
		}

		void Quit()
		{
			try
			{
				process.StandardInput.WriteLine("quit");
				process.StandardInput.Close();
			}
			catch (IOException)
			{
			}
			if (!process.WaitForExit(10000))
				process.Kill(true);
			process.Dispose();
		}
	}
}
