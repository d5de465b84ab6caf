// Issue 9: the Settings screen (spa screen, gear icon): about this spa, temperature unit, 12/24 h, standby.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using InTouchSpa;
using Xunit;

namespace Tests
{
	public class SettingsTests
	{
		static Session OpenSettings(SpaSettings spa = null, IDictionary<string, string> phone = null)
		{
			Session session = new Session(spa, phone);
			session.OpenSpa();
			session.Phone.WaitFor("37.0ºC", 30);
			session.Phone.Send("wait 2");
			session.Phone.Tap("Settings");
			session.Phone.WaitFor("About this spa", 10);
			return session;
		}

		static void WaitUntil(Func<bool> done, string what)
		{
			for (int i = 0; i < 100 && !done(); i++)
				Thread.Sleep(100);
			Assert.True(done(), what);
		}

		[Fact]
		public void AboutListsThePackAndTheInTouchVersions()
		{
			SpaSettings spa = new SpaSettings { Firmware = "485.15.03" };
			spa.Values.AddRange(new[] { "PACKREGION=CE", "PACKCONFREV=16", "CONFIGNUMBER=4" });
			using (Session session = OpenSettings(spa))
			{
				session.Phone.Tap("About this spa");
				session.Phone.WaitFor("in.xm CE", 10);
				string screen = string.Join("\n", session.Phone.Screen());
				Assert.Contains("\"Soft: 3 rev 16.2 Pack Config:4\"", screen);
				Assert.Contains("\"Soft: 485 rev 15.3\"", screen);
			}
		}

		[Fact]
		public void OnlyTheSettingsNavBarShowsOverTheScreensUnderIt()
		{
			using (Session session = OpenSettings())
			{
				session.Phone.Send("wait 1");	// the screen under it hides once Settings has faded in
				List<string> screen = session.Phone.Screen();
				string bar = screen[screen.FindIndex(l => l.Contains("\"Close\"")) - 2];	// the bar's background, before its item
				Assert.Single(screen, l => l.Substring(l.IndexOf(' ')) == bar.Substring(bar.IndexOf(' ')));
			}
		}

		[Fact]
		public void TemperatureUnitRowSwitchesTheSpaToFahrenheit()
		{
			using (Session session = OpenSettings())
			{
				session.Phone.Tap("Temperature Unit");
				WaitUntil(() => session.Spa.GetText("TEMPUNITS") == "F", "TEMPUNITS F");
				session.Phone.WaitFor("Currently in ºF", 10);
				session.Phone.Tap("Close");
				session.Phone.WaitFor("98ºF", 10);
			}
		}

		[Fact]
		public void TimeStandardRowShowsScheduleTimesInAmPm()
		{
			string config = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(config);
			try
			{
				using (Session session = OpenSettings(null, new Dictionary<string, string> { { "XDG_CONFIG_HOME", config } }))
				{
					session.Phone.Tap("Time Standard");
					session.Phone.WaitFor("Currently in am/pm", 10);
					string file = Path.Combine(config, "App_Settings.xml");
					WaitUntil(() => File.Exists(file) && File.ReadAllText(file).Contains("<24HR>FALSE</24HR>"), "App_Settings.xml 24HR FALSE");
					session.Phone.Tap("Water Care");
					session.Phone.WaitFor("Beginner", 10);
					session.Phone.Tap("Beginner 475 45");	// its details accessory, at the row's right
					session.Phone.WaitFor("\"8h00 pm\"", 10);
				}
			}
			finally
			{
				Directory.Delete(config, true);
			}
		}

		[Fact]
		public void StandbyRowStopsThePumpsUntilTheAlertIsCancelled()
		{
			using (Session session = OpenSettings())
			{
				session.Phone.Tap("Standby Mode");
				WaitUntil(() => session.Spa.GetText("QUIETSTATE") == "OFF", "QUIETSTATE OFF");
				session.Phone.WaitFor("Currently ON", 10);
				session.Phone.WaitFor("All pumps off! Press Cancel to exit standby mode.", 10);
				session.Phone.Tap("Cancel");
				WaitUntil(() => session.Spa.GetText("QUIETSTATE") == "NOT_SET", "QUIETSTATE NOT_SET");
				session.Phone.Send("wait 2");
				Assert.DoesNotContain(session.Phone.Screen(), l => l.Contains("All pumps off"));
			}
		}
	}
}
