// Issue 10: water care from Settings: choose a profile, edit its economy and filtration entries, restore its defaults.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
	public class WaterCareTests
	{
		// What the spa keeps after a SCHSV (notes/protocol.md §2.7): profiles 0..4 with so many economy and filtration
		// entries, every day 8h00 to 9h00.
		static string Stored(int[] economy, int[] filtration)
		{
			string data = "$";
			for (int i = 0; i < 5; i++)
			{
				string profile = "" + (char)i + (char)economy[i] + (char)filtration[i];
				for (int n = 0; n < economy[i] + filtration[i]; n++)
					profile += "\0\u0006\u0008\0\u0009\0";
				data += profile.PadRight(195);
			}
			return data.PadRight(1024);
		}

		// One profile of what the spa keeps: economy count, filtration count, then 6 bytes an entry.
		static string Profile(Session session, int index)
		{
			return session.Spa.Schedules.Substring(1 + index * 195, 195).TrimEnd();
		}

		static void WaitFor(Func<bool> condition, int seconds)
		{
			for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); !condition(); Thread.Sleep(100))
				Assert.True(DateTime.UtcNow < end, "the spa did not get it");
		}

		// Number, x, y, height of a screen line.
		static int[] View(string line)
		{
			Match m = Regex.Match(line, @"^(\d+) .* (-?\d+),(-?\d+) \d+x(\d+)$");
			return new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value) };
		}

		// From the start to the Water Care menu, through Settings or the message bar's water care message.
		static Session OpenWaterCare(string spaSchedules = null, bool fromMessageBar = false)
		{
			Session session = new Session();
			session.Spa.Schedules = spaSchedules;
			session.OpenSpa();
			session.Phone.WaitFor("No water care selected", 30);
			session.Phone.Send("wait 1");
			if (!fromMessageBar)
			{
				session.Phone.Tap("Settings");
				session.Phone.WaitFor("Set your Water Care profile", 10);
				session.Phone.Send("wait 1");
			}
			session.Phone.Tap(fromMessageBar ? "No water care selected" : "Water Care");
			session.Phone.WaitFor("Super Energy Savings", 10);
			return session;
		}

		// The profile's accessory, at the right of its row.
		static void OpenProfile(Session session, string profile)
		{
			int[] title = View(session.Phone.WaitFor("\"" + profile + "\"", 10));
			session.Phone.Send("tap " + profile + " " + (614 - title[1]) + " 30");
			session.Phone.WaitFor("Add Filtration", 10);
		}

		// Drags a column of the entry picker (0 days, 1 start, 2 end or duration) until the value is in its selection
		// row, the second from the top.
		static void Pick(Phone phone, int column, string value)
		{
			List<string> screen = phone.Screen();
			List<string> columns = screen.FindAll(l => l.Contains(" ListView "));
			int[] list = View(columns[columns.Count - 3 + column]);
			int[] row = View(screen.Find(l => l.Contains(" \"" + value + "\" " + list[1] + ",")));
			phone.Send("scroll " + list[0] + " " + (list[2] + row[3] - row[2]));
		}

		static void Entry(Phone phone, string days, string start, string end)
		{
			phone.WaitFor("Please select days", 10);
			Pick(phone, 0, days);
			Pick(phone, 1, start);
			Pick(phone, 2, end);
			phone.Tap("Save");
			phone.Send("wait 1");
		}

		[Fact]
		public void ChoosingAProfileSendsItAndAProfileWithoutFiltrationIsConfirmedFirst()
		{
			using (Session session = OpenWaterCare(Stored(new[] { 1, 0, 1, 1, 1 }, new[] { 0, 2, 2, 2, 2 }), true))
			{
				session.Phone.Tap("Beginner");
				WaitFor(() => session.Spa.ScheduleIndex == 1 && session.Spa.GetText("FILTERACCESS") == "REMOTE", 10);
				session.Phone.WaitFor("Water Care : Beginner", 20);
				session.Phone.Tap("Settings");
				session.Phone.WaitFor("Set your Water Care profile", 10);
				session.Phone.Tap("Water Care");
				session.Phone.Tap("Away from Home");
				session.Phone.WaitFor("No Filtration will be done", 10);
				session.Phone.Tap("Yes");
				WaitFor(() => session.Spa.ScheduleIndex == 0, 10);
				session.Phone.Send("wait 1");
				session.Phone.Tap("Close");
				session.Phone.WaitFor("Water Care : Away from Home", 20);
			}
		}

		[Fact]
		public void EditedEntriesAreSentOnCloseAndComeBackFromTheSpa()
		{
			using (Session session = OpenWaterCare())
			{
				Phone phone = session.Phone;
				OpenProfile(session, "Beginner");
				phone.Tap("Add Economy");
				Entry(phone, "Weekend", "1h00", "3h00");
				phone.Tap("Mon-Fri");
				Entry(phone, "Sunday", "9h00", "2h");
				phone.Send("tap 22h00 369 20");
				phone.Tap("Yes");
				phone.Send("wait 1");
				phone.Tap("Close");
				// Weekend 1h00-3h00; filtration Sunday 9h00-11h00, Mon-Fri 20h00-0h00, Weekend 8h00-13h00
				WaitFor(() => Profile(session, 1) == "\u0001\u0001\u0003\u0006\0\u0001\0\u0003\0" + "\0\0\u0009\0\u000B\0"
					+ "\u0001\u0005\u0014\0\0\0" + "\u0006\0\u0008\0\u000D\0", 20);
				WaitFor(() => session.Spa.ScheduleIndex == 1, 10);
				phone.Send("wait 1");
				phone.Tap("Water Care");
				OpenProfile(session, "Beginner");
				string screen = string.Join("\n", phone.Screen());
				foreach (string shown in new[] { "\"Weekend\" 51,242", "\"1h00\"", "\"3h00\"", "\"Sunday\"", "\"9h00\"", "\"2h\"" })
					Assert.Contains(shown, screen);
				Assert.DoesNotContain("22h00", screen);
			}
		}

		[Fact]
		public void DaysDraggedPastTheLastComeBackToItAndAnEntryFromHalfPastShowsItsDurationWhenEditedAgain()
		{
			using (Session session = OpenWaterCare())
			{
				Phone phone = session.Phone;
				OpenProfile(session, "Beginner");
				phone.Tap("Add Economy");
				// the blank row after Saturday in the selection row: the column settles on Saturday
				Entry(phone, " ", "1h00", "3h00");
				phone.WaitFor("\"Saturday\" 51,242", 10);
				phone.Tap("Add Filtration");
				Entry(phone, "Sunday", "8h30", "1.5h");
				phone.Tap("Sunday");
				phone.WaitFor("Please select days", 10);
				List<string> screen = phone.Screen();
				List<string> columns = screen.FindAll(l => l.Contains(" ListView "));
				int[] list = View(columns[columns.Count - 1]);
				int[] row = View(screen.Find(l => l.Contains(" \"1.5h\" " + list[1] + ",")));
				Assert.Equal(list[2], row[2] - row[3]);	// in the selection row
			}
		}

		[Fact]
		public void AFullProfileTakesNoMoreEntriesAndFactorySettingsRestoreIt()
		{
			using (Session session = OpenWaterCare(Stored(new[] { 1, 1, 1, 1, 16 }, new[] { 1, 1, 1, 1, 16 })))
			{
				OpenProfile(session, "Weekender");
				session.Phone.Tap("Add Filtration");
				session.Phone.WaitFor("Sorry, you have reached the maximum number of entries.", 10);
				session.Phone.Tap("Ok");
				session.Phone.Send("wait 1");
				session.Phone.Tap("Factory settings");
				session.Phone.WaitFor("\"20h00\"", 10);
				session.Phone.Tap("Close");
				// Mon-Fri 0h00-0h00; filtration Mon-Fri 8h00-13h00 and 20h00-1h00, Weekend 8h00-14h00 and 20h00-2h00
				WaitFor(() => Profile(session, 4) == "\u0004\u0001\u0004\u0001\u0005\0\0\0\0" + "\u0001\u0005\u0008\0\u000D\0"
					+ "\u0001\u0005\u0014\0\u0001\0" + "\u0006\0\u0008\0\u000E\0" + "\u0006\0\u0014\0\u0002\0", 20);
			}
		}
	}
}
