// Issue 13: experiences (job 15) from the spa screen on the spa stand-in: apply one, save the spa's state into one, stop it.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using InTouchSpa;
using Xunit;

namespace Tests
{
	public class ExperienceTests
	{
		// Waits until the spa's array holds every KEY=VALUE.
		internal static void Expect(SpaStandIn spa, params string[] values)
		{
			Func<string, string> now = v => v.Split('=')[0] + "=" + spa.GetText(v.Split('=')[0]);
			for (DateTime end = DateTime.UtcNow.AddSeconds(30); values.Any(v => now(v) != v); Thread.Sleep(200))
				Assert.True(DateTime.UtcNow < end, "spa: " + string.Join(", ", values.Select(now)));
		}

		// From a first start to the spa's controls.
		static Session Open(SpaSettings spa = null)
		{
			Session s = new Session(spa);
			s.OpenSpa();
			s.Phone.WaitFor("37.0ºC", 30);
			return s;
		}

		static void Tap(Session s, string text)
		{
			s.Phone.WaitFor("\"" + text + "\"", 30);
			s.Phone.Send("wait 1");
			s.Phone.Tap(text);
		}

		static void Apply(Session s, string experience)
		{
			Tap(s, "Experiences");
			Tap(s, experience);
		}

		static readonly string[] BeachParty = { "UDP1=HI", "UDP2=HI", "UDBL=ON", "UDLI=HI", "UDWATERFALL=ON" };

		[Fact]
		public void TappingAnExperienceSendsItsStates()
		{
			using (Session s = Open())
			{
				Apply(s, "Beach Party");
				Expect(s.Spa, BeachParty);
				Assert.StartsWith("beachparty|", s.Spa.Experience);
				s.Phone.WaitFor("\"Experience : Beach Party\"", 30);
				// issue 20: Gentle Movement turns the waterfall off as its constant says
				Apply(s, "Gentle Movement");
				Expect(s.Spa, "UDP2=OFF", "UDWATERFALL=OFF");
			}
		}

		[Fact]
		public void SavedExperienceSendsTheStatesItWasSavedWith()
		{
			using (Session s = Open(new SpaSettings { Values = { "UDP1=LO", "UDLI=LO" } }))
			{
				Tap(s, "Experiences");
				Tap(s, "Save Experience");
				s.Phone.WaitFor("Please choose where to save", 10);
				Tap(s, "Kids");
				Tap(s, "Ok");
				Apply(s, "Beach Party");
				Expect(s.Spa, BeachParty);
				Apply(s, "Kids");
				Expect(s.Spa, "UDP1=LO", "UDP2=OFF", "UDBL=OFF", "UDLI=LO", "UDWATERFALL=OFF");
				Assert.StartsWith("kids|", s.Spa.Experience);
			}
		}

		// issue 30: a spa's experience file that cannot be written (a folder holds its name) does not hang the app
		[Fact]
		public void ExperienceAppliesWhenItsFileCannotBeWritten()
		{
			using (Session s = Open())
			{
				Directory.CreateDirectory(Path.Combine(s.Phone.Home, "config", s.Settings.Id + ".xml"));
				Apply(s, "Beach Party");
				Expect(s.Spa, BeachParty);
			}
		}

		[Fact]
		public void TappingTheExperienceMessageStopsIt()
		{
			using (Session s = Open())
			{
				Apply(s, "Beach Party");
				Expect(s.Spa, BeachParty);
				s.Phone.WaitFor("\"Experience : Beach Party\"", 30);
				s.Phone.Tap("Tap here to stop this experience");
				Expect(s.Spa, "UDP1=OFF", "UDP2=OFF", "UDBL=OFF", "UDLI=OFF", "UDWATERFALL=OFF");
				Assert.StartsWith("|", s.Spa.Experience);
			}
		}
	}
}
