// Issue 12: the spa's Wi-Fi (Settings, then Wi-Fi Connection): the networks its module sees, their signal quality, joining one.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
	public class WiFiTests
	{
		// From the spa's screen to "Wi-Fi in range", listing the spa stand-in's networks.
		static void OpenWiFi(Session session)
		{
			session.Phone.WaitFor("37.0ºC", 30);
			session.Phone.Send("wait 1");
			session.Phone.Tap("Settings");
			session.Phone.WaitFor("Wi-Fi Connection", 10);
			session.Phone.Tap("Wi-Fi Connection");
			session.Phone.WaitFor("Wi-Fi in range", 10);
			session.Phone.WaitFor("Neighbour", 10);
			session.Phone.Send("wait 1");
		}

		static Session StartAtWiFi()
		{
			Session session = new Session();
			session.OpenSpa();
			OpenWiFi(session);
			return session;
		}

		// x, y, width, height of a screen line ("N Type "text" x,y wxh").
		static int[] Bounds(string line)
		{
			Match m = Regex.Match(line, @" (-?\d+),(-?\d+) (\d+)x(\d+)$");
			return Enumerable.Range(1, 4).Select(i => int.Parse(m.Groups[i].Value)).ToArray();
		}

		// The images on a network's row, right of its name, left to right: its signal icon, then its accessory.
		static List<int[]> RowImages(List<string> screen, string ssid)
		{
			int[] name = Bounds(screen.First(l => l.Contains(" TextView \"" + ssid + "\" ")));
			return screen.Where(l => l.Contains(" ImageView ")).Select(Bounds)
				.Where(b => b[0] >= name[0] + name[2] && b[1] >= name[1] && b[1] < name[1] + name[3]).OrderBy(b => b[0]).ToList();
		}

		static void WaitForNetwork(Session session, string network)
		{
			for (int i = 0; i < 40 && session.Spa.Network != network; i++)
				Thread.Sleep(250);
			Assert.Equal(network, session.Spa.Network);
		}

		[Fact]
		public void TheListShowsTheNetworksTheSpaSeesWithTheirSignalAndScansAgain()
		{
			using (Session session = StartAtWiFi())
			{
				List<string> screen = session.Phone.Screen();
				foreach (string ssid in new[] { "HomeNetwork", "CoffeeShop", "Neighbour" })
					Assert.Equal(2, RowImages(screen, ssid).Count);
				session.Settings.Networks = new List<string> { "HomeNetwork:wpa2:150", "Garage:wpa:140" };
				session.Phone.WaitFor("Garage", 25);
			}
		}

		[Fact]
		public void TheAccessoryShowsTheSignalQualityWithAdviceAndFollowsIt()
		{
			using (Session session = StartAtWiFi())
			{
				List<string> screen = session.Phone.Screen();
				int[] accessory = RowImages(screen, "HomeNetwork").Last();
				int[] name = Bounds(screen.First(l => l.Contains("\"HomeNetwork\"")));
				session.Phone.Tap("HomeNetwork " + (accessory[0] + accessory[2] / 2 - name[0]) + " " + (accessory[1] + accessory[3] / 2 - name[1]));
				session.Phone.WaitFor("Signal quality", 10);
				session.Phone.WaitFor("Excellent signal(-52 db)", 10);
				session.Phone.WaitFor("You have an excellent signal reception.", 1);
				session.Settings.Networks = new List<string> { "HomeNetwork:wpa2:60" };
				session.Phone.WaitFor("Very weak signal(-", 20);
				session.Phone.WaitFor("the signal reception is too weak", 1);
			}
		}

		// Types into the key box once it shows (its field takes the focus half a second later), then taps Ok.
		static void Answer(Session session, string prompt, string text)
		{
			session.Phone.WaitFor(prompt, 10);
			session.Phone.Send("wait 1");
			session.Phone.Send("type " + text);
			session.Phone.Tap("Ok");
		}

		[Fact]
		public void AnOpenNetworkIsConfirmedASecuredOneTakesItsKeyTwiceThenTheSpaJoinsIt()
		{
			using (Session session = StartAtWiFi())
			{
				session.Phone.Tap("CoffeeShop");
				session.Phone.WaitFor("Are you sure you want to use CoffeeShop?", 10);
				session.Phone.Tap("Yes");
				WaitForNetwork(session, "CoffeeShop wep * wpa2 * wpa *");
				session.Phone.WaitFor("Change Wi-Fi Settings", 10);
				session.Phone.WaitFor("My Spas", 1);
				session.Phone.Tap("Ok");
				session.Phone.WaitFor("Backyard", 30);
				session.Phone.Tap("Backyard");
				OpenWiFi(session);
				session.Phone.Tap("HomeNetwork");
				Answer(session, "Please enter Wi-Fi password", "secret1");
				Answer(session, "Please confirm Wi-Fi password", "secret2");
				session.Phone.WaitFor("Confirmation error", 10);
				Assert.Equal("CoffeeShop wep * wpa2 * wpa *", session.Spa.Network);
				session.Phone.Send("wait 1");
				session.Phone.Tap("Ok");
				session.Phone.Send("wait 1");
				session.Phone.Tap("HomeNetwork");
				Answer(session, "Please enter Wi-Fi password", "secret1");
				Answer(session, "Please confirm Wi-Fi password", "secret1");
				WaitForNetwork(session, "HomeNetwork wep * wpa2 secret1 wpa *");
				session.Phone.WaitFor("Change Wi-Fi Settings", 10);
			}
		}
	}
}
