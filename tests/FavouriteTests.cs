// Issue 7: favourites, from the program's start on the spa stand-in: add a spa with a name, rename it, delete it.
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
	public class FavouriteTests
	{
		static string Saved(Session session)
		{
			return File.ReadAllText(Path.Combine(session.Phone.Home, "Documents", "settings.xml"));
		}

		// Adds the visible spa under that name, then goes back from its controls to "My Spas".
		static void MySpas(Session session, string name)
		{
			session.OpenSpa(name);
			session.Phone.WaitFor("37.0ºC", 30);
			session.Phone.Send("wait 1");
			session.Phone.Tap("My Spas");
			session.Phone.WaitFor("Please select your spa", 10);
			session.Phone.Send("wait 1");	// the spa's screen fades out
		}

		[Fact]
		public void AddingAVisibleSpaWithNoNameSavesItAsSpa1AndTheNextStartOpensIt()
		{
			using (Session session = new Session())
			{
				MySpas(session, "");
				Assert.Equal("<KNOWN><COMMONNAME>SPA001122AABBCC</COMMONNAME><INTERNALNAME>SPA #1</INTERNALNAME></KNOWN>", Saved(session));
				session.Phone.WaitFor("\"SPA #1\"", 10);
				session.Phone.Restart();
				session.Phone.WaitFor("37.0ºC", 40);
				Assert.Contains(session.Phone.Screen(), l => l.Contains("\"SPA #1\""));
			}
		}

		[Fact]
		public void RenamingAFavouriteSavesAndShowsTheNewName()
		{
			using (Session session = new Session())
			{
				MySpas(session, "Backyard");
				session.Phone.Tap("Edit");
				session.Phone.Tap("Backyard");
				session.Phone.WaitFor("Please enter the name you want to give this spa.", 10);
				session.Phone.Send("type Garden");
				session.Phone.Tap("Save");
				session.Phone.WaitFor("\"Garden\"", 10);
				Assert.Equal("<KNOWN><COMMONNAME>SPA001122AABBCC</COMMONNAME><INTERNALNAME>Garden</INTERNALNAME></KNOWN>", Saved(session));
			}
		}

		[Fact]
		public void DeletingAFavouriteRemovesItFromSettingsAndTheList()
		{
			using (Session session = new Session())
			{
				MySpas(session, "Backyard");
				session.Phone.Tap("Edit");
				List<string> screen = session.Phone.Screen();
				string accessory = screen[screen.FindIndex(l => l.Contains("\"Backyard\"")) + 1];
				Assert.Contains(" ImageView ", accessory);
				session.Phone.Tap(accessory.Split(' ')[0]);
				session.Phone.WaitFor("Are you sure you want to remove Backyard", 10);
				session.Phone.Tap("OK");
				session.Phone.WaitFor("No spa in My Spas", 10);
				Assert.Equal("", Saved(session));
			}
		}
	}
}
