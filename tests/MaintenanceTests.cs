// Issue 11: maintenance reminders from the spa screen: the list of what is due, done, the delay picker, the calendar.
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace Tests
{
	public class MaintenanceTests
	{
		static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");

		// A FIRMV record: kind (1 rinse, 2 clean, 3 change, 4 check), the day it was last done, the delay in days (LSB first).
		static string Record(int kind, int daysAgo, int delay)
		{
			DateTime d = DateTime.Today.AddDays(-daysAgo);
			return "" + (char)kind + (char)(d.Year - 2000) + (char)d.Month + (char)d.Day + (char)(delay & 255) + (char)(delay >> 8);
		}

		// The spa reports rinse due in 20 days, clean overdue by 10, change water in 40, check-up in 745; the list, then
		// the task if one is given.
		static Session OpenMaintenance(string task)
		{
			Session session = new Session();
			session.Spa.Maintenance = session.Spa.Maintenance.Substring(0, 8) + Record(1, 10, 30) + Record(2, 70, 60) + Record(3, 100, 140)
				+ Record(4, 5, 750) + new string('\0', 36);
			session.OpenSpa();
			session.Phone.WaitFor("37.0ºC", 30);
			session.Phone.Send("wait 2");
			session.Phone.Tap("Maintenance");
			session.Phone.WaitFor("Overdue by 10 day(s)", 10);
			if (task != null)
			{
				session.Phone.Tap(task);
				session.Phone.WaitFor("Next action", 10);
			}
			return session;
		}

		static void WaitForSpa(Session session, string text)
		{
			Func<bool> seen = () =>
			{
				lock (session.Spa.Lines)
					return session.Spa.Lines.Exists(l => l.Contains(text));
			};
			for (int i = 0; i < 100 && !seen(); i++)
				Thread.Sleep(100);
			Assert.True(seen(), "spa: " + text);
		}

		[Fact]
		public void ListShowsTheDaysLeftTheSpaReported()
		{
			using (Session session = OpenMaintenance(null))
			{
				string screen = string.Join("\n", session.Phone.Screen());
				foreach (string due in new[] { "Required in 20 day(s)", "Required in 40 day(s)", "Required in 745 day(s)" })
					Assert.Contains(due, screen);
			}
		}

		[Fact]
		public void DoneOnCleanFilterRestartsCleaningAndRinsing()
		{
			using (Session session = OpenMaintenance("Clean filter"))
			{
				session.Phone.Tap("Done");
				WaitForSpa(session, "rinse " + Today + " every 30 days, clean " + Today + " every 60 days");
				session.Phone.Tap("Back");
				session.Phone.WaitFor("Required in 60 day(s)", 10);
				Assert.Contains(session.Phone.Screen(), l => l.Contains("Required in 30 day(s)"));
			}
		}

		[Fact]
		public void EditPicksANewRinseDelay()
		{
			using (Session session = OpenMaintenance("Rinse filter"))
			{
				session.Phone.Tap("Edit");
				session.Phone.WaitFor("Choose number of days between filter rinse", 10);
				List<string> screen = session.Phone.Screen();
				string picker = screen.FindLast(l => l.Contains(" ListView ")).Split(' ')[0];
				string size = screen.Find(l => l.Contains("TextView \"31\""));
				int row = int.Parse(size.Substring(size.LastIndexOf('x') + 1));
				// The picker shows 30 days; a drag up by five and a half rows leaves 35 in its place.
				session.Phone.Send("scroll " + picker + " " + -(row * 11 / 2));
				session.Phone.Tap("Save");
				WaitForSpa(session, "rinse " + DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd") + " every 35 days");
				session.Phone.Send("wait 1");
				session.Phone.Tap("Back");
				session.Phone.WaitFor("Required in 25 day(s)", 10);
			}
		}

		[Fact]
		public void ReminderAddsTheCheckUpToTheCalendar()
		{
			using (Session session = OpenMaintenance("Check-up"))
			{
				session.Phone.Tap("Reminder");
				session.Phone.Send("wait 1");
				DateTime day = DateTime.Today.AddDays(745);
				lock (session.Phone.Output)
					Assert.Contains("calendar: Check-up " + day.ToString("yyyy-MM-dd") + "T00:00:00Z " + day.AddDays(1).ToString("yyyy-MM-dd") + "T00:00:00Z", session.Phone.Output);
			}
		}
	}
}
