/*
 * Hosts a map fragment inside a FrameLayout positioned by Frame, and wraps placemark and camera
 * operations. AddToView creates innerMapFragment, so it must run before ShowUserLocation, SetView,
 * SetPlaceMark or initEvents. initEvents turns camera changes into OnMoveEvent with a Region, and
 * marker clicks into OnAccessoryClickEvent. Placemarks are kept in t_placemark, keyed by GUID.
 * Each one holds both its MarkerOptions and the live marker returned by the map.
 */
using System;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Webkit;
using Android.Graphics;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;

namespace Zaltatia.UIKit
{
    public class PTMap : PTObj
    {
        public delegate void OnMove(Region value);
        /// <summary>
        /// LatitudeBias and LongitudeBias are half-extents: the absolute distance from the center
        /// to the visible region's north-east corner.
        /// </summary>
        public class Region
        {
            public double CenterLatitude=0;
            public double CenterLongitude=0;
            public double LatitudeBias=0;
            public double LongitudeBias=0;
        }
        public event OnMove OnMoveEvent;

        public delegate void OnAccessoryClick(DescriptiveMarker value);
        /// <summary>
        /// Title and Subtitle read from the MarkerOptions. The Coordinate setter changes only the
        /// options, not m_hidmarker, whereas MovePlaceMark updates both.
        /// </summary>
        public class DescriptiveMarker
        {
            public delegate void OnAccessoryClick(DescriptiveMarker value);
            public string Title { get { return Marker.Title; } }
            public string Subtitle { get { return Marker.Snippet; } }
            public LatLng Coordinate { get { return Marker.Position; } set { Marker.SetPosition(value); } }
            public string GUID = System.Guid.NewGuid().ToString();
            public event OnAccessoryClick OnAccessoryClickEvent;
            public string HiddenDescription = "";
            public MarkerOptions Marker;
            public Android.Gms.Maps.Model.Marker m_hidmarker;
        }
        public event OnAccessoryClick OnAccessoryClickEvent;       

        protected PTContext m_parent;
        protected Android.Widget.FrameLayout.LayoutParams lp;
        protected Android.Widget.FrameLayout m_mainobj;

        private Android.Gms.Maps.MapFragment innerMapFragment;

        /// <summary>
        /// The container gets its size and position from Frame through lp. Its fixed Id lets
        /// AddToView place the fragment into it.
        /// </summary>
        public PTMap(PTContext Parent,RectangleF Frame, string ApiKey)
            : base(Parent,Frame)
        {
            m_parent = Parent;
            m_mainobj = new Android.Widget.FrameLayout(Parent);
            lp = new Android.Widget.FrameLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp.Gravity = Android.Views.GravityFlags.Top;
            lp.SetMargins((int)Frame.X, (int)Frame.Y, 0,0);
            m_mainobj.Id = 9919203;  // Unique ID for this particular MAP object.
            
        }
        public void ShowUserLocation(bool state)
        {
            innerMapFragment.Map.MyLocationEnabled = state;
        }
        /// <summary>
        /// The container is added to the activity before the transaction that targets its id is
        /// committed. The map starts as a normal map with the zoom controls and compass hidden.
        /// </summary>
        public override void AddToView(PTContext Parent)
        {
            var options = new GoogleMapOptions()
                .InvokeMapType(GoogleMap.MapTypeNormal)
                .InvokeZoomControlsEnabled(false)
                .InvokeCompassEnabled(false);
            FragmentTransaction transaction = ((Activity)Parent).FragmentManager.BeginTransaction();
            innerMapFragment = MapFragment.NewInstance(options);
            ((Activity)Parent).AddContentView(m_mainobj, lp);
            transaction.Add(9919203, innerMapFragment, "map");
            transaction.Commit();
        }
    

        public void SetView(double latitude, double longitude, double radius_in_km,double BearingDegree,double Angle, bool animated)
        {
            // The radius is converted from km to meters before zoom conversion. CameraPosition
            // takes tilt before bearing, so Angle becomes the tilt and BearingDegree the bearing.
            CameraUpdate cu = CameraUpdateFactory.NewCameraPosition(new CameraPosition(new Android.Gms.Maps.Model.LatLng(latitude, longitude), (float)PrecisionToGoogleZoom(radius_in_km* 1000),(float)Angle, (float)BearingDegree));
            
            if (animated)
            {
                innerMapFragment.Map.AnimateCamera(cu);
            }
            else
            {
                innerMapFragment.Map.MoveCamera(cu);
            }
        }       

        public DescriptiveMarker SetPlaceMark(string Title,string SubTitle,string iconfilename, double latitude, double longitude, bool animated)
        {
            DescriptiveMarker dm = new DescriptiveMarker();
            dm.Marker = new MarkerOptions();
            // Empty strings leave the title or snippet unset.
            if(Title!="")
            {
                dm.Marker.SetTitle(Title);                
            }
            if(SubTitle!="")
            {
                dm.Marker.SetSnippet(SubTitle);
            }
            dm.Marker.SetPosition(new Android.Gms.Maps.Model.LatLng(latitude, longitude));

            Resizer r = new Resizer(320, 548, (int)Frame.Width,(int)Frame.Height);

            if(iconfilename!="")
            {
                BitmapFactory.Options o = new BitmapFactory.Options();
                o.InScaled = true; 
                Bitmap bmx = BitmapFactory.DecodeStream(m_parent.Application.Assets.Open(iconfilename), null, o);
                double dbmdpdivider = 0;
                // Scales the icon so its shorter side becomes 48 before the GRatio factor. For
                // example, a 96x144 bitmap gives a divider of 2 and becomes 48x72 times r.GRatio.
                if (bmx.Width < bmx.Height) dbmdpdivider = bmx.Width / 48.0; else dbmdpdivider = bmx.Height / 48.0;
                BitmapDescriptor bd=BitmapDescriptorFactory.FromBitmap(    Bitmap.CreateScaledBitmap(bmx, (int)((float)bmx.Width / dbmdpdivider *r.GRatio) , (int)((float)bmx.Height / dbmdpdivider* r.GRatio) , false));
                dm.Marker.InvokeIcon(bd);
            }      

            // Keeping the live marker lets RemovePlaceMark and MovePlaceMark act on what is drawn.
            // Adding dm to t_placemark makes it findable by GUID and by click.
            dm.m_hidmarker= innerMapFragment.Map.AddMarker(dm.Marker);
            t_placemark.Add(dm);
            return dm;
        }     

        public void RemovePlaceMark(string GUID)
        {
            try
            {
                // Removes every entry with this GUID, first from the map and then by disposing its
                // options. Errors are swallowed.
                t_placemark.RemoveAll((ds) =>
                {
                    if (ds.GUID == GUID)
                    {
                        ds.m_hidmarker.Remove();
                        ds.Marker.Dispose();
                        
                        return true;
                    }
                    else
                        return false;
                });
            }
            catch (Exception)
            {

            }
        }
        public void MovePlaceMark(string GUID, double NewLat, double NewLong)
        {
            t_placemark.ForEach((ds) =>
            {
                if (ds.GUID == GUID)
                {
                    ds.Marker.SetPosition(new LatLng(NewLat,NewLong));
                    // The options are updated too, so that Coordinate reports the new position.
                    if (ds.m_hidmarker != null) ds.m_hidmarker.Position = new LatLng(NewLat, NewLong);
                }
            });
        }

        // DATAS AND METHODS REQUIRED FOR MANAGING PLACEMARKS
        List<DescriptiveMarker> t_placemark = new List<DescriptiveMarker>();
        static int PrecisionToGoogleZoom(double radius_in_meter)
        {
            // Computes round(log2(6.5536e6 / radius)) + 1, clamped to 1..20. For 1000 m:
            // log2(6553.6) ≈ 12.68, which rounds to 13, so the zoom is 14.
            int zoom = Convert.ToInt32(Math.Log(1.6384e+6 / radius_in_meter * 4) / Math.Log(2)) + 1;
            if (zoom < 1) zoom = 1;
            if (zoom > 20) zoom = 20;
            return zoom;
        }          
        
        public void initEvents()
        {
            // Trigger when user move map position ...


            innerMapFragment.Map.CameraChange += (object d, GoogleMap.CameraChangeEventArgs e) =>
            {
                PTMap.Region rg = new Region();
                rg.CenterLatitude = innerMapFragment.Map.CameraPosition.Target.Latitude;
                rg.CenterLongitude = innerMapFragment.Map.CameraPosition.Target.Longitude;

                // The absolute difference from the center gives half the visible span on each
                // axis.
                rg.LatitudeBias = innerMapFragment.Map.Projection.VisibleRegion.LatLngBounds.Northeast.Latitude - rg.CenterLatitude;
                if (rg.LatitudeBias < 0) rg.LatitudeBias = -rg.LatitudeBias;
                rg.LongitudeBias = innerMapFragment.Map.Projection.VisibleRegion.LatLngBounds.Northeast.Longitude - rg.CenterLongitude;
                if (rg.LongitudeBias < 0) rg.LongitudeBias = -rg.LongitudeBias;

                if (OnMoveEvent != null) OnMoveEvent(rg);
            };
         

            // Trigger when a placemark is clicked ...
            innerMapFragment.Map.MarkerClick +=  (object sender, GoogleMap.MarkerClickEventArgs e) =>
            {
                // Finds the first placemark whose title plus snippet equals the clicked marker's.
                // ds is null when none matches, and it is still passed to handlers.
                DescriptiveMarker ds = t_placemark.Find((x) => { return ((x.Marker.Title + x.Marker.Snippet).Equals(e.Marker.Title + e.Marker.Snippet)); });
                if (OnAccessoryClickEvent != null) OnAccessoryClickEvent(ds);
            };
            
        }

       

        public override System.Drawing.RectangleF Frame
        {
            get 
            {
                // Read back from the layout params, so it reflects the last value set.
                return new RectangleF(lp.LeftMargin, lp.TopMargin, lp.Width, lp.Height);
            }

            set
            {
                base.Frame = value;
                lp.SetMargins((int)value.X, (int)value.Y, 0, 0);
                lp.Height = (int)value.Height;
                lp.Width = (int)value.Width;

                // Reassigning LayoutParameters makes the container lay out again with the new size
                // and margins.
                m_mainobj.LayoutParameters = lp;
            }
        }


        public override void Dispose()
        {
            // Detaches the container only if it is attached, then lets the base class finish
            // disposal.
            ViewGroup parentView=(ViewGroup) m_mainobj.Parent;
            if(parentView!=null)
            {
                parentView.RemoveView(m_mainobj);
            }             

            base.Dispose();
        }
        
        
    }
}
