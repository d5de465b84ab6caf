// Issue 15: the firmware update of the in.touch module, new (TCP bootloader) and old (HTTP upload), from the app's screens.
using System;
using System.IO;
using System.Threading;
using InTouchSpa;
using Xunit;

namespace Tests
{
	public class FirmwareTests
	{
		// Accepts the update offered on screen and checks that the module received the app's firmware file, byte for byte.
		static void Update(Session session)
		{
			session.Phone.WaitFor("Old in.touch found", 30);
			session.Phone.Tap("Yes");
			session.Phone.WaitFor("in.touch update succeeded", 60);
			for (int i = 0; i < 50 && session.Spa.FirmwareReceived == null; i++)
				Thread.Sleep(100);
			Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, InTouch_Generic_2.x.x.Const.CurrentFirmwareFile)), session.Spa.FirmwareReceived);
		}

		[Fact]
		public void NewModuleBelowTheCurrentFirmwarePullsItByTcp()
		{
			using (Session session = new Session(new SpaSettings { Firmware = "485.13.00" }))
			{
				session.OpenSpa();
				Update(session);
			}
		}

		[Fact]
		public void OldModuleFoundFromALinkLocalAddressTakesItOverHttp()
		{
			using (Session session = new Session(new SpaSettings { Old = true }))
			{
				session.Phone.WaitFor("You need to add a spa", 30);
				session.Phone.Tap("Ok");
				session.Phone.WaitFor("You're connected to", 10);
				session.Phone.Tap("Ok");
				Update(session);
			}
		}
	}
}
