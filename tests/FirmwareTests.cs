// Issue 15: the firmware update of the in.touch module, new (TCP bootloader) and old (HTTP upload), from the app's screens.
using System;
using System.IO;
using System.Threading;
using InTouchSpa;
using SoldaVan;
using Xunit;

namespace Tests
{
	public class FirmwareTests
	{
		static readonly string FirmwareFile = Path.Combine(AppContext.BaseDirectory, InTouch_Generic_2.x.x.Const.CurrentFirmwareFile);

		// Accepts the update offered on screen and checks that the module received the app's firmware file, byte for byte
		// (over TCP in whole pages of 512, the last one filled with zeros: pages).
		static void Update(Session session, int pages = 0)
		{
			session.Phone.WaitFor("Old in.touch found", 30);
			session.Phone.Tap("Yes");
			session.Phone.WaitFor("in.touch update succeeded", 60);
			for (int i = 0; i < 50 && session.Spa.FirmwareReceived == null; i++)
				Thread.Sleep(100);
			byte[] firmware = File.ReadAllBytes(FirmwareFile);
			Array.Resize(ref firmware, Math.Max(firmware.Length, pages * 512));
			Assert.Equal(firmware, session.Spa.FirmwareReceived);
		}

		// Runs with the app's firmware file in place of its placeholder: content, or none.
		static void WithFirmware(byte[] content, Action run)
		{
			File.Move(FirmwareFile, FirmwareFile + ".kept");
			try
			{
				if (content != null)
					File.WriteAllBytes(FirmwareFile, content);
				run();
			}
			finally
			{
				File.Move(FirmwareFile + ".kept", FirmwareFile, true);
			}
		}

		// Old module's start: no spa announced, the add-spa alerts, then the old in.touch is found.
		static Session OldModule()
		{
			Session session = new Session(new SpaSettings { Old = true });
			session.Phone.WaitFor("You need to add a spa", 30);
			session.Phone.Tap("Ok");
			session.Phone.WaitFor("You're connected to", 10);
			session.Phone.Tap("Ok");
			return session;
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
			using (Session session = OldModule())
				Update(session);
		}

		// 8 pages and 100 bytes: the last part page (TCP) or part block of 256 (HTTP) is sent too
		[Fact]
		public void AFirmwareFileEndingInAPartPageReachesBothModulesWhole()
		{
			byte[] firmware = new byte[8 * 512 + 100];
			firmware[firmware.Length - 1] = 0x55;
			WithFirmware(firmware, () =>
			{
				using (Session session = new Session(new SpaSettings { Firmware = "485.13.00" }))
				{
					session.OpenSpa();
					Update(session, 9);
				}
				using (Session session = OldModule())
					Update(session);
			});
		}

		[Fact]
		public void OldModuleUpdateWithoutTheFirmwareFileFailsOnScreen()
		{
			WithFirmware(null, () =>
			{
				using (Session session = OldModule())
				{
					session.Phone.WaitFor("Old in.touch found", 30);
					session.Phone.Tap("Yes");
					session.Phone.WaitFor("in.touch update failed", 30);
				}
			});
		}

		// as the spa screen does when the app goes to the background, with the firmware file or without it
		[Fact]
		public void BootLoaderStopsFromTheBackKeyWithOrWithoutItsFile()
		{
			new BootLoader("none.bin", 10030).Dispose(true);
			new BootLoader(InTouch_Generic_2.x.x.Const.CurrentFirmwareFile, 10030).Dispose(true);
		}
	}
}
