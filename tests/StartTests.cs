// Issue 6: the start, from the launcher activity on the phone stand-in, with the spa stand-in on the network.
using System.Collections.Generic;
using InTouchSpa;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsMySpasThenLeadsAFirstUserToTheVisibleSpas()
		{
			using (Session session = new Session())
			{
				session.Phone.WaitFor("\"My Spas\"", 30);
				session.Phone.WaitFor("You need to add a spa", 10);
				session.Phone.Tap("Ok");
				session.Phone.WaitFor("Visible spas", 10);
			}
		}

		// issue 30: a start with no network waits for one, and goes on (once) when it comes back
		[Fact]
		public void StartWithNoNetworkGoesOnWhenTheNetworkComesBack()
		{
			using (Session session = new Session(phone: new Dictionary<string, string> { { "ANDROID_NETWORK", "none" } }))
			{
				session.Phone.WaitFor("Wait for connection", 10);
				session.Phone.Send("network wifi");
				session.Phone.WaitFor("\"My Spas\"", 10);
				session.Phone.Send("wait 2");
				Assert.Single(session.Phone.Screen(), l => l.Contains("\"My Spas\""));
			}
		}

		[Fact]
		public void PickingAVisibleSpaOpensItsControls()
		{
			SpaSettings heating = new SpaSettings();
			heating.Values.Add("HEATING=1");
			using (Session session = new Session(heating))
			{
				session.OpenSpa();
				session.Phone.WaitFor("37.0ºC", 30);
				string screen = string.Join("\n", session.Phone.Screen());
				foreach (string control in new[] { "Pump 1", "Pump 2", "Blower", "Light", "Waterfall", "Heating to 38ºC" })
					Assert.Contains(control, screen);
				Assert.DoesNotContain("incompatible", screen);
				Assert.DoesNotContain("connection", screen);
			}
		}
	}
}
