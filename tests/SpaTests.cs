// Issue 5: the app's own Connector and InTouch, joined as PTView_Splash joins them, find the spa stand-in (stubs/InTouchSpa),
// read its pack and write its set point. Starts the app's networking: run only inside a private network namespace.
using System;
using System.Threading;
using DradaLix;
using InTouch;
using InTouchSpa;
using Xunit;

namespace Tests
{
	public class SpaTests
	{
		internal static bool WaitFor(Func<bool> condition, int seconds)
		{
			for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < end; Thread.Sleep(100))
			{
				try
				{
					if (condition())
						return true;
				}
				catch (Exception)
				{
				}
			}
			return false;
		}

		// PTView_Splash's DeviceAdded handler: an SPA… device becomes a SoldaVan.InTouch
		internal static Devices.DeviceAdded Join()
		{
			Devices.DeviceAdded join = d =>
			{
				if (d.CommonID.Length > 3 && d.CommonID.Substring(0, 3) == "SPA")
					Devices.PermutateDevice(d, new SoldaVan.InTouch(d.Fclient, d.CommonID, 71, 0));
			};
			Devices.DeviceAddedEvent += join;
			return join;
		}

		[Fact]
		public void AppReadsThePackAndWritesTheSetPoint()
		{
			const string id = "SPA0005TEST";
			Devices.DeviceAdded join = Join();
			Connector.GetConnectorSingleton().CommonID = "ANDtests";
			SpaStandIn spa = new SpaStandIn(new SpaSettings { Id = id, Bind = "127.0.0.5:10020" });
			spa.Start();
			try
			{
				Assert.True(WaitFor(() => Interface.DeviceIsReady(id), 30));
				Assert.Equal(spa.Get("DISPLAYEDTEMPG") / 18.0, Interface.GetCurrentTemp(id));
				Interface.SetSetPoint(id, 39);
				Assert.True(WaitFor(() => spa.Get("SETPOINTG") == 39 * 18, 10));
				Assert.True(WaitFor(() => Interface.GetSetPoint(id) == 39, 10));
			}
			finally
			{
				spa.Stop();
				Devices.DeviceAddedEvent -= join;
				Devices.GetDevice(id)?.Dispose();
				Connector.GetConnectorSingleton().Dispose();
			}
		}
	}
}
