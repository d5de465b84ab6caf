// Issue 14: in.mix colour lighting (job 11) from the spa screen of a spa stand-in fitted with an in.mix: the light button
// opens the colour dial (PTView_InMixSubView), whose zone buttons, sync button and colour wheel write the in.mix zones.
using System;
using System.Linq;
using InTouchSpa;
using Xunit;

namespace Tests
{
	public class InMixTests
	{
		// The number of the first view on screen whose line contains one of the texts, -1 if none.
		static int View(Phone phone, params string[] texts)
		{
			string line = phone.Screen().Find(l => texts.Any(l.Contains));
			return line == null ? -1 : int.Parse(line.Split(' ')[0]);
		}

		// The light button: the image above its label, "InMix", or "Light" when the spa screen was built before the app
		// had read the in.mix from the status array (InTouch.cs creates it after the NewDatasEvent of the same STATA).
		static int Light(Phone phone)
		{
			return View(phone, "\"InMix\"", "\"Light\"") - 1;
		}

		// From a first start to the spa's controls, then a tap on the light button (off) opens the dial; returns the
		// number of the dial's colour wheel (its background is the view before it; then come the sync button, each zone's
		// colour and button).
		static int OpenDial(Session s)
		{
			s.OpenSpa();
			s.Phone.WaitFor("37.0ºC", 30);
			s.Phone.Send("wait 1");
			s.Phone.Tap(Light(s.Phone).ToString());
			s.Phone.WaitFor("PTGestureRecognizer", 10);
			return View(s.Phone, "PTGestureRecognizer");
		}

		// A tap on a view of the dial, after the 200 ms in which a PTImage ignores a second touch.
		static void Tap(Session s, int view, string at = "")
		{
			s.Phone.Send("wait 0.5");
			s.Phone.Tap(view + at);
		}

		// A touch on the colour wheel (250 units wide) 90 units from its centre, at an angle from the top, anticlockwise.
		static void TapWheel(Session s, int wheel, double degrees)
		{
			string[] size = s.Phone.Screen().Find(l => l.StartsWith(wheel + " ")).Split(' ')[3].Split('x');
			double half = int.Parse(size[0]) / 2.0, r = half * 90 / 125, a = degrees * Math.PI / 180;
			Tap(s, wheel, FormattableString.Invariant($" {half - r * Math.Sin(a):0} {half - r * Math.Cos(a):0}"));
		}

		static Session InMixSpa()
		{
			return new Session(new SpaSettings { InMix = true });
		}

		[Fact]
		public void TappingTheLightWhileOffOpensTheDialAndTheZones()
		{
			using (Session s = InMixSpa())
			{
				int zone3 = OpenDial(s) + 8;	// the stand-in's spa has three zones
				ExperienceTests.Expect(s.Spa, "UDLI=HI", "MODE1=SLOW_FADE", "MODE2=SLOW_FADE", "MODE3=SLOW_FADE");
				Tap(s, zone3);	// zone 3 becomes the primary zone
				Tap(s, zone3);
				ExperienceTests.Expect(s.Spa, "MODE3=STATIC");
			}
		}

		[Fact]
		public void ZoneButtonsCloseAndOpenAZoneAndTheSyncButtonLinksThem()
		{
			using (Session s = InMixSpa())
			{
				int wheel = OpenDial(s), zone2 = wheel + 6;
				ExperienceTests.Expect(s.Spa, "MODE1=SLOW_FADE", "MODE2=SLOW_FADE");
				Tap(s, zone2);	// zone 2 becomes the primary zone
				Tap(s, zone2);
				ExperienceTests.Expect(s.Spa, "MODE2=STATIC");
				Tap(s, zone2);
				ExperienceTests.Expect(s.Spa, "MODE2=SLOW_FADE");
				Tap(s, wheel + 2);
				ExperienceTests.Expect(s.Spa, "SYNCHRO1=1", "SYNCHRO2=1");	// zone 1 follows zone 2
				Tap(s, wheel + 2);
				ExperienceTests.Expect(s.Spa, "SYNCHRO1=0", "SYNCHRO2=1");
			}
		}

		[Fact]
		public void TheColourWheelSetsTheZonesColourOrFade()
		{
			using (Session s = new Session(new SpaSettings { InMix = true, Values = { "COLOR1=COLOR" } }))
			{
				int wheel = OpenDial(s);
				TapWheel(s, wheel, 0);
				ExperienceTests.Expect(s.Spa, "MODE1=RGB", "RGBLEVEL1=#8080FF", "COLOR1=NO_COLOR");
				TapWheel(s, wheel, 60);
				ExperienceTests.Expect(s.Spa, "MODE1=RGB", "RGBLEVEL1=#FF0068");
				TapWheel(s, wheel, 180);
				ExperienceTests.Expect(s.Spa, "MODE1=SLOW_FADE");
				TapWheel(s, wheel, 200);
				ExperienceTests.Expect(s.Spa, "MODE1=VERY_SLOW_FADE", "MODE2=SLOW_FADE");
			}
		}

		[Fact]
		public void AZoneTheSpaTurnsOffShowsOff()
		{
			using (Session s = InMixSpa())
			{
				string zone2 = s.Phone.WaitFor((OpenDial(s) + 5) + " ImageView \"inmix/inmix_circlefast.png\" ", 2);
				s.Spa.Set("MODE2", "STATIC");
				s.Phone.WaitFor(zone2.Replace("\"inmix/inmix_circlefast.png\" ", ""), 20);
			}
		}

		[Fact]
		public void HoldingASecondLightTogglesItWithoutTheDial()
		{
			using (Session s = new Session(new SpaSettings { InMix = true, Values = { "OUT7=L120" } }))
			{
				s.OpenSpa();
				s.Phone.WaitFor("37.0ºC", 30);
				s.Phone.Send("wait 1");
				s.Phone.Send("hold " + (View(s.Phone, "\"Light 2\"") - 1) + " 2");
				ExperienceTests.Expect(s.Spa, "UDL120=ON");
				s.Phone.Send("wait 1");
				Assert.Equal(-1, View(s.Phone, "PTGestureRecognizer"));
			}
		}

		[Fact]
		public void TheDialClosesOnItsBackgroundOrAfter20Seconds()
		{
			using (Session s = InMixSpa())
			{
				int wheel = OpenDial(s);
				Tap(s, wheel - 1, " 20 20");
				s.Phone.Send("wait 1");
				Assert.Equal(-1, View(s.Phone, "PTGestureRecognizer"));
				ExperienceTests.Expect(s.Spa, "UDLI=HI");
				s.Phone.Send("hold " + Light(s.Phone) + " 2");	// the light is on: holding opens the dial
				s.Phone.WaitFor("PTGestureRecognizer", 10);
				s.Phone.Send("wait 21");
				Assert.Equal(-1, View(s.Phone, "PTGestureRecognizer"));
				Assert.Equal("HI", s.Spa.GetText("UDLI"));
			}
		}
	}
}
