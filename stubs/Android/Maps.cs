// Stand-in for the Xamarin.Android API's Google Maps binding (Android.Gms.Maps): a map that shows nothing but keeps its
// camera and markers; moving the camera tells the CameraChange handlers.
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
	public class GoogleMapOptions : Java.Lang.Object
	{
		public GoogleMapOptions InvokeMapType(int mapType)
		{
			return this;
		}

		public GoogleMapOptions InvokeZoomControlsEnabled(bool enabled)
		{
			return this;
		}

		public GoogleMapOptions InvokeCompassEnabled(bool enabled)
		{
			return this;
		}
	}

	public class MapFragment : Android.App.Fragment
	{
		public GoogleMap Map { get; } = new GoogleMap();

		public static MapFragment NewInstance(GoogleMapOptions options)
		{
			return new MapFragment();
		}
	}

	public class CameraUpdate : Java.Lang.Object
	{
		internal CameraPosition Position;
	}

	public static class CameraUpdateFactory
	{
		public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition)
		{
			return new CameraUpdate { Position = cameraPosition };
		}
	}

	public class Projection : Java.Lang.Object
	{
		public VisibleRegion VisibleRegion { get; internal set; }
	}

	public class GoogleMap : Java.Lang.Object
	{
		public const int MapTypeNormal = 1;

		readonly List<Marker> markers = new List<Marker>();

		public event EventHandler<CameraChangeEventArgs> CameraChange;
		public event EventHandler<MarkerClickEventArgs> MarkerClick;

		public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2, 0, 0);
		public bool MyLocationEnabled { get; set; }

		// The region a zoom level shows: 360 degrees across at zoom 0, half as much each level up.
		public Projection Projection
		{
			get
			{
				double half = 180 / Math.Pow(2, CameraPosition.Zoom);
				LatLng target = CameraPosition.Target;
				return new Projection { VisibleRegion = new VisibleRegion { LatLngBounds = new LatLngBounds { Northeast = new LatLng(target.Latitude + half, target.Longitude + half) } } };
			}
		}

		public Marker AddMarker(MarkerOptions options)
		{
			Marker marker = new Marker(markers) { Position = options.Position, Title = options.Title, Snippet = options.Snippet };
			markers.Add(marker);
			return marker;
		}

		public void MoveCamera(CameraUpdate update)
		{
			CameraPosition = update.Position;
			if (CameraChange != null)
				CameraChange(this, new CameraChangeEventArgs(CameraPosition));
		}

		public void AnimateCamera(CameraUpdate update)
		{
			MoveCamera(update);
		}

		public class CameraChangeEventArgs : EventArgs
		{
			public CameraChangeEventArgs(CameraPosition position)
			{
				Position = position;
			}

			public CameraPosition Position { get; private set; }
		}

		public class MarkerClickEventArgs : EventArgs
		{
			public MarkerClickEventArgs(Marker marker)
			{
				Marker = marker;
			}

			public Marker Marker { get; private set; }
			public bool Handled { get; set; }
		}
	}
}

namespace Android.Gms.Maps.Model
{
	public class LatLng : Java.Lang.Object
	{
		public LatLng(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; private set; }
		public double Longitude { get; private set; }
	}

	public class LatLngBounds : Java.Lang.Object
	{
		public LatLng Northeast { get; internal set; }
	}

	public class VisibleRegion : Java.Lang.Object
	{
		public LatLngBounds LatLngBounds { get; internal set; }
	}

	public class CameraPosition : Java.Lang.Object
	{
		public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
		{
			Target = target;
			Zoom = zoom;
		}

		public LatLng Target { get; private set; }
		public float Zoom { get; private set; }
	}

	public class BitmapDescriptor : Java.Lang.Object
	{
	}

	public static class BitmapDescriptorFactory
	{
		public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image)
		{
			return new BitmapDescriptor();
		}
	}

	public class MarkerOptions : Java.Lang.Object
	{
		public LatLng Position { get; private set; }
		public string Title { get; private set; }
		public string Snippet { get; private set; }

		public MarkerOptions InvokeIcon(BitmapDescriptor icon)
		{
			return this;
		}

		public MarkerOptions SetPosition(LatLng position)
		{
			Position = position;
			return this;
		}

		public MarkerOptions SetTitle(string title)
		{
			Title = title;
			return this;
		}

		public MarkerOptions SetSnippet(string snippet)
		{
			Snippet = snippet;
			return this;
		}
	}

	public class Marker : Java.Lang.Object
	{
		readonly List<Marker> map;

		internal Marker(List<Marker> map)
		{
			this.map = map;
		}

		public LatLng Position { get; set; }
		public string Title { get; set; }
		public string Snippet { get; set; }

		public void Remove()
		{
			map.Remove(this);
		}
	}
}
