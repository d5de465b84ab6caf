using Android.Content;
using Android.Locations;

namespace Zaltatia.HardwareKit
{
	public static class PTLocation
	{
		public class Position
		{
			public double latitude;
			public double longitude;
		}

		public static Position GetPosition(Context parent, int timeoutMs)
		{
			LocationManager manager = (LocationManager)parent.GetSystemService(Context.LocationService);
			Location location = manager.GetLastKnownLocation(LocationManager.GpsProvider) ?? manager.GetLastKnownLocation(LocationManager.NetworkProvider);
			if (location == null)
				return null;
			return new Position { latitude = location.Latitude, longitude = location.Longitude };
		}
	}
}
