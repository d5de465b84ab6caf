// Issue 17: remote access. The spa stand-in announces itself only to the relay stand-in (stubs/Relay), which the app
// reaches as Const.ServerHost; the app's own Connector and InTouch, joined as PTView_Splash joins them, drive the
// favourite spa through it. Starts the app's networking and looks up Const.ServerHost: run only inside a private
// network namespace whose hosts file maps it to a loopback address (stubs/hosts).
using System;
using System.Net;
using DradaLix;
using InTouch;
using InTouchSpa;
using Relay;
using Xunit;

namespace Tests
{
	public class RelayTests
	{
		[Fact]
		public void FavouriteIsDrivenThroughTheRelay()
		{
			const string id = "SPA0017RELAY";
			string server = Dns.GetHostAddresses(InTouch_Generic_2.x.x.Const.ServerHost)[0].ToString();
			RelayServer relay = new RelayServer(server);
			relay.Start();
			// an older firmware than Const.CurrentFirmware: a local spa would be offered the update
			SpaStandIn spa = new SpaStandIn(new SpaSettings { Id = id, Bind = "127.0.0.6:10020", Announce = server + ":10020", Firmware = "485.12.0" });
			spa.Start();
			Devices.DeviceAdded join = SpaTests.Join();
			Connector connector = Connector.GetConnectorSingleton();
			connector.CommonID = "ANDtests";
			connector.ServerList = new[] { server };	// PTView_Splash: the addresses of Const.ServerHost
			connector.DeviceList = new[] { id };	// Interface.SetInterface: the favourites
			try
			{
				Assert.True(SpaTests.WaitFor(() => Interface.DeviceIsReady(id), 40));
				Assert.True(Interface.ConnectedToServer);
				Assert.True(Interface.DeviceIsFromServer(id));
				Assert.Equal(spa.Get("DISPLAYEDTEMPG") / 18.0, Interface.GetCurrentTemp(id));

				Assert.Equal("off", Interface.GetPumpState(id, 1));
				Interface.TogglePump(id, 1);
				Assert.True(SpaTests.WaitFor(() => spa.GetText("UDP1") != "OFF", 10));
				Assert.True(SpaTests.WaitFor(() => Interface.GetPumpState(id, 1) != "off", 10));

				// the limits on a server route: no clock push, no firmware offer
				SoldaVan.InTouch device = (SoldaVan.InTouch)Devices.GetDevice(id);
				Assert.True(SpaTests.WaitFor(() => device.MemDrive.FirmwareID == 485, 10));
				bool offered = false;
				device.FirmwareUpdateNeededEvent += () => offered = true;
				device.BootLoaderAsked = false;
				device.BootLoaderNeeded(InTouch_Generic_2.x.x.Const.CurrentFirmware);
				Assert.False(offered);
				lock (spa.Lines)
					Assert.DoesNotContain("STIME", spa.Lines);
			}
			finally
			{
				spa.Stop();
				relay.Stop();
				Devices.DeviceAddedEvent -= join;
				Devices.GetDevice(id)?.Dispose();
				Connector.GetConnectorSingleton().Dispose();
			}
		}
	}
}
