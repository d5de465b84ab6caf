// Issue 8: the spa screen on the spa stand-in: temperature and set point, pumps, blower and waterfall, light, the
// message bar and errors, each from the program's start through the app's own screens.
using System;
using System.Threading;
using InTouchSpa;
using Xunit;

namespace Tests
{
	public class SpaScreenTests
	{
		// A first start beside a spa whose array starts with these values.
		static Session Start(params string[] values)
		{
			SpaSettings settings = new SpaSettings();
			settings.Values.AddRange(values);
			return new Session(settings);
		}

		// From the start to the spa screen, once the alert that named the spa is gone.
		static void Open(Session session)
		{
			session.OpenSpa();
			session.Phone.WaitFor("ºC\"", 30);
			for (int i = 0; i < 40 && session.Phone.Screen().Exists(l => l.Contains("\"Add to My Spas\"")); i++)
				Thread.Sleep(250);
		}

		// Presses the spa screen at (dx, dy) from the top left of the view showing the text (the control above its label).
		static void Press(Session session, string text, int dx, int dy, double seconds = 0)
		{
			string number = session.Phone.WaitFor(text, 20).Split(' ')[0];
			session.Phone.Send("hold " + number + " " + seconds + " " + dx + " " + dy);
		}

		// Waits for the line the spa stand-in prints when a value changes.
		static void SpaPrints(Session session, string line)
		{
			for (DateTime end = DateTime.UtcNow.AddSeconds(20); ; Thread.Sleep(100))
			{
				lock (session.Spa.Lines)
				{
					if (session.Spa.Lines.Contains(line))
						return;
				}
				Assert.True(DateTime.UtcNow < end, "the spa did not print \"" + line + "\"");
			}
		}

		[Fact]
		public void PlusHeldRaisesTheSetPointToTheMaximumAndAnInvalidTemperatureShowsDashes()
		{
			using (Session session = Start())
			{
				Open(session);
				session.Phone.WaitFor("\"Heating suspended\"", 10);
				Press(session, "\"37.0ºC\"", 336, 54, 2.5);
				session.Phone.WaitFor("\"40.0ºC\"", 2);
				session.Phone.WaitFor("\"Set temperature\"", 2);
				SpaPrints(session, "SETPOINTG 684 -> 720");
				session.Phone.WaitFor("\"37.0ºC\"", 10);
				lock (session.Spa.Lines)
					Assert.Single(session.Spa.Lines, "SPACK");	// the PACKS answered it: no resend
				session.Spa.Set("TEMPNOTVALID", "1");
				session.Phone.WaitFor("\"----\"", 20);
				session.Phone.WaitFor("\"Temp. Unavailable\"", 2);
			}
		}

		[Fact]
		public void TappingPumpOneClearsStandbyThenCyclesLowHighOff()
		{
			using (Session session = Start("QUIETSTATE=SOAK", "UDQUIETTIME=10"))
			{
				Open(session);
				foreach (string[] step in new[] { new[] { "OFF -> LO", "Low" }, new[] { "LO -> HI", "High" }, new[] { "HI -> OFF", "Off" } })
				{
					Press(session, "\"Pump 1\"", 144, -60);
					SpaPrints(session, "UDP1 " + step[0]);
					session.Phone.WaitFor("\"" + step[1] + "\" 72,526", 10);
				}
				SpaPrints(session, "QUIETSTATE SOAK -> NOT_SET");
			}
		}

		[Fact]
		public void ALabelKeepsTheHeightItsTextSizeGaveItBeforeItWasShown()
		{
			using (Session session = Start())
			{
				Open(session);
				session.Phone.WaitFor("\"Pump 1\" 72,497 288x38", 10);	// its text size, 0.7 times its height, grew it to 1.5 times that size
			}
		}

		[Fact]
		public void TappingBlowerAndWaterfallTurnsThemOnAndOff()
		{
			using (Session session = Start())
			{
				Open(session);
				Press(session, "\"Blower\"", 144, -60);
				SpaPrints(session, "UDBL OFF -> ON");
				session.Phone.WaitFor("\"On\" 216,784", 10);
				Press(session, "\"Waterfall\"", 144, -60);
				SpaPrints(session, "UDWATERFALL OFF -> ON");
				session.Phone.WaitFor("\"On\" 432,784", 10);
				Press(session, "\"Blower\"", 144, -60);
				SpaPrints(session, "UDBL ON -> OFF");
				session.Phone.WaitFor("\"Off\" 216,784", 10);
			}
		}

		[Fact]
		public void TappingTheLightCyclesThroughItsIntensities()
		{
			using (Session session = Start())
			{
				Open(session);
				foreach (string[] step in new[] { new[] { "OFF -> HI", "High" }, new[] { "HI -> MED", "Medium" }, new[] { "MED -> LO", "Low" }, new[] { "LO -> OFF", "Off" } })
				{
					Press(session, "\"Light\"", 144, -60);
					SpaPrints(session, "UDLI " + step[0]);
					session.Phone.WaitFor("\"" + step[1] + "\" 0,784", 10);
				}
			}
		}

		[Fact]
		public void ASpaWithoutLightsShowsItsPumps()
		{
			using (Session session = Start("OUT6=NA"))
			{
				Open(session);
				Press(session, "\"Pump 1\"", 144, -60);
				SpaPrints(session, "UDP1 OFF -> LO");
			}
		}

		[Fact]
		public void MessageBarShowsSmartWinterMaintenanceAndWaterCareAndOpensWhatTheyName()
		{
			using (Session session = Start("SWMACTIVE=1", "SWMRISK=HI"))
			{
				// the filter was cleaned on 2020-01-01, to be cleaned again every 60 days: overdue
				session.Spa.Maintenance = session.Spa.Maintenance.Substring(0, 8) + "\x02\x14\x01\x01\x3C\x00" + session.Spa.Maintenance.Substring(14);
				Open(session);
				session.Phone.WaitFor("\"Purge Period is 30 minutes\"", 30);
				session.Phone.WaitFor("\"Your maintenance is due!\"", 30);
				session.Phone.Tap("Don't forget to clean your filter");
				session.Phone.WaitFor("\"Maintenance\" 33,", 10);
				session.Phone.Tap("Close");
				session.Phone.WaitFor("\"No water care selected\"", 30);
				session.Phone.Tap("No water care selected");
				session.Phone.WaitFor("\"Water Care\"", 10);
			}
		}

		[Fact]
		public void AnErrorBitShowsInTheBarAndOpensTheErrorListAndItsDetails()
		{
			using (Session session = Start())
			{
				Open(session);
				session.Spa.Set("RHNOFLOXTRIES", "1");
				session.Phone.WaitFor("\"An error condition is present\"", 30);
				session.Phone.Tap("An error condition is present");
				session.Phone.WaitFor("\"Spa troubleshooting\"", 10);
				DateTime tapped = DateTime.UtcNow;
				session.Phone.Tap("No Flow condition");
				session.Phone.WaitFor("\"Error\"", 10);
				session.Phone.WaitFor("WebView \"No Flow condition", 2);
				// the loaded page leaves the phone free: Close answers at once
				session.Phone.Send("wait 1");
				session.Phone.Tap("Close");
				session.Phone.WaitFor("\"Spa troubleshooting\"", 2);
				Assert.True(DateTime.UtcNow - tapped < TimeSpan.FromSeconds(10), "the details page held the phone");
			}
		}
	}
}
