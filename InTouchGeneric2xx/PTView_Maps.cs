/*
 * Shows a full-screen map of nearby stores with colour-coded pins, a legend, a bottom close bar
 * and a fading status banner. The constructor builds every child control, hooks the parent's
 * linker events and defines StartView, which centres the map on the device position; a one-shot
 * 200 ms timer runs StartView once after construction. Each map move restarts the 2000 ms
 * maprefresh timer, so a store lookup happens only after panning pauses. The lookup runs on a
 * background thread, and its result is merged into the shown pins on the UI thread. Closure locals
 * captured in the constructor hold the last queried window and the displayed stores, and the move,
 * refresh and marker-click handlers share them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

using System.Threading;

using Zaltatia;
using Zaltatia.UIKit;
using Zaltatia.HardwareKit;
using Zaltatia.UIKit.MessageBoxes;
using Zaltatia.HardwareKit;
using Zaltatia.CulturalKit;

using Dictionary;

using InTouch;
using InTouch_Generic_2.x.x;

using PeldeFen;

namespace InTouch_Generic_2.x.x
{
    /// <summary>
    /// Map screen built entirely in its constructor, with lifecycle hooks removed in Dispose.
    /// </summary>
    public class PTView_Maps : PTView
    {
        /// <summary>
        /// Scales the 320x480 design layout to the real frame; WRatio and HRatio multiply every
        /// hard-coded size below.
        /// </summary>
        private Resizer Resizer;

        /// <summary>
        /// The handlers are kept in fields so that Dispose can unsubscribe the exact delegate
        /// instances that were added.
        /// </summary>
        private PTViewEventLinker.OnBackFromBackground OnBack;
        private PTViewEventLinker.OnGone OnGone;
        private PTViewEventLinker.OnBackKey OnBackKey;

        /// <summary>
        /// Assigned in the constructor; it requests the device location and positions the map, and
        /// is reused by Refresh, the back-from-background hook and the startup timer.
        /// </summary>
        public Action StartView;

        /// <summary>
        /// Marshals to the UI thread, shows the view underneath, then fades this view out over 0.2
        /// s and disposes it when the fade ends, which also unhooks the linker events.
        /// </summary>
        public void DismissView()
        {
            this.PTInvokeOnUIThread(() =>
            {
                this.BackView.Visible = true;
                this.AnimFadeOut(0, 0.2, () =>
                {
                    this.Dispose();
                    this.BackView.Visible = true;
                });
            }
            );
        }

        /// <summary>
        /// Re-runs the location lookup and recentres the map.
        /// </summary>
        public void Refresh()
        {
            this.StartView();
        }

        /// <summary>
        /// CommonID identifies the device, both for the connection check on close and for the pack
        /// core ID sent with the store query. ParentMenu is optional and is dismissed too when that
        /// device is not connected.
        /// </summary>
        public PTView_Maps(PTContext Parent, RectangleF Frame, string CommonID, PTView_Settings ParentMenu = null)
            : base(Parent, Frame)
        {
            // Returning from background recentres the map on the current position.
            this.OnBack = () =>
            {
                this.StartView();
            };
            this.m_parent.Linker.OnBackFromBackgroundEvent += this.OnBack;

            this.OnGone = () =>
            {
                this.Dispose();
            };
            this.m_parent.Linker.OnGoneEvent += this.OnGone;

            // The back key is ignored while this view is hidden, so only a visible map reacts to
            // it.
            this.OnBackKey = () =>
            {
                if (!this.Visible)
                    return;

                this.DismissView();
            };
            this.m_parent.Linker.OnBackKeyPressedEvent += this.OnBackKey;

            this.Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);

            this.AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 60));

            // Bottom bar spanning the full width, with its height taken from the standard tab bar
            // height for the screen DPI; its single Close item has tag 0.
            PTNavBar topBar = new PTNavBar(Parent, this.Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
            topBar.SetItems(new PTNavBar.Item[1]{
                new PTNavBar.Item(Dictionary.Extension.Translate("Close"), "icons/icn_close.png", 0)
                      });

            // The map fills the frame above the bottom bar.
            RectangleF frm = new RectangleF(Frame.X, Frame.Y, Frame.Width, Frame.Height - topBar.Frame.Height);

            if (PTHardwareInfos.OSType() == "IOS")
            {
                // Takes the first character of the OS version. "8.1" gives 8, which is 7 or more.
                // "10.3" gives "1", which fails the numeric test but matches "1". Either way the
                // map is made 11 units taller.
                if (Convert.ToInt16(PTHardwareInfos.OSVersion().Substring(0, 1)) >= 7 || PTHardwareInfos.OSVersion().Substring(0, 1) == "1")
                {
                    frm = new RectangleF(Frame.X, Frame.Y, Frame.Width, Frame.Height - topBar.Frame.Height + 11);
                }
            }

            PTMap map = new PTMap(Parent, frm, "YOUR_GOOGLE_MAPS_API_KEY");
            // Legend box of 100x75 scaled units, inset 10 units from the map's bottom-right
            // corner.
            PTImage legend = new PTImage(Parent, new RectangleF((float)(map.Frame.X + map.Frame.Width - this.Resizer.WRatio * 100 - (this.Resizer.WRatio * 10)), (float)(map.Frame.Y + map.Frame.Height - this.Resizer.HRatio * 75 - (this.Resizer.WRatio * 10)), (float)(this.Resizer.WRatio * 100), (float)(this.Resizer.HRatio * 75)));

            map.AddToView(Parent);
            this.AddObj(map);

            legend.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(40, 255, 255, 255), 0, (float)(this.Resizer.WRatio * 8));

            // Vertical padding that centres a 12-unit bullet inside one third of the legend
            // height. With HRatio 1: 75/3 = 25, 25 - 12 = 13, and 13/2 = 6.5. Each following row
            // then starts 12 + 2*6.5 = 25 units lower.
            float betweenBullets = (float)((legend.Frame.Height / 3 - (this.Resizer.HRatio * 12)) / 2);

            // Both bullet sides use HRatio so the icon stays square; the label starts 5 units to
            // its right and fills the remaining legend width.
            RectangleF bulletFrame = new RectangleF((float)(legend.Frame.X + this.Resizer.WRatio * 5), (float)(legend.Frame.Y + betweenBullets), (float)(this.Resizer.HRatio * 12), (float)(this.Resizer.HRatio * 12));
            RectangleF labelFrame = new RectangleF((float)(bulletFrame.X + bulletFrame.Width + this.Resizer.WRatio * 5), bulletFrame.Y, (float)(legend.Frame.Width - (bulletFrame.Width + this.Resizer.WRatio * 5)), bulletFrame.Height);


            // Each later bullet is placed one bullet height plus twice the padding below the
            // previous one.
            PTImage bulletTechnician = new PTImage(Parent, bulletFrame);
            PTImage bulletStoreTech = new PTImage(Parent, new RectangleF(bulletFrame.X, bulletTechnician.Frame.Y + bulletFrame.Height + betweenBullets * 2, bulletFrame.Width, bulletFrame.Height));
            PTImage bulletDistributor = new PTImage(Parent, new RectangleF(bulletFrame.X, bulletStoreTech.Frame.Y + bulletFrame.Height + betweenBullets * 2, bulletFrame.Width, bulletFrame.Height));
            PTImage bulletManufacturer = new PTImage(Parent, new RectangleF(bulletFrame.X, bulletDistributor.Frame.Y + bulletFrame.Height + betweenBullets * 2, bulletFrame.Width, bulletFrame.Height));

            // The legend icons are chosen to match the pin icons assigned per store type in the
            // refresh handler.
            bulletManufacturer.SetImage("icons/icn_ble_bleu.png");
            bulletTechnician.SetImage("icons/icn_ble_vert.png");
            bulletStoreTech.SetImage("icons/icn_ble_rouge.png");
            bulletDistributor.SetImage("icons/icn_ble_orange.png");

            PTLabel lblTechnician = new PTLabel(Parent, labelFrame);
            // All legend labels share this scaled 9-unit font size.
            lblTechnician.FontSize = (float)(this.Resizer.HRatio * 9);
            PTLabel lblStoreTech = new PTLabel(Parent, new RectangleF(labelFrame.X, bulletStoreTech.Frame.Y, labelFrame.Width, labelFrame.Height));
            lblStoreTech.FontSize = lblTechnician.FontSize;
            PTLabel lblDistributor = new PTLabel(Parent, new RectangleF(labelFrame.X, bulletDistributor.Frame.Y, labelFrame.Width, labelFrame.Height));
            lblDistributor.FontSize = lblTechnician.FontSize;
            PTLabel lblManufacturer = new PTLabel(Parent, new RectangleF(labelFrame.X, bulletManufacturer.Frame.Y, labelFrame.Width, labelFrame.Height));
            lblManufacturer.FontSize = lblTechnician.FontSize;

            lblManufacturer.Text = Dictionary.Extension.Translate("Manufacturer");
            lblTechnician.Text = Dictionary.Extension.Translate("Technician");
            lblStoreTech.Text = Dictionary.Extension.Translate("Store/Tech");
            lblDistributor.Text = Dictionary.Extension.Translate("Distributor");;

            // Tag 0 is the Close item. Closing also dismisses the parent menu when one was given
            // and the device is no longer connected.
            topBar.OnClickEvent += (int itemtag) =>
            {
                this.PTInvokeOnUIThread(() =>
                {
                    if (itemtag == 0)
                    {
                        DismissView();
                        if (Interface.DeviceIsConnected(CommonID) == false && ParentMenu != null)
                            ParentMenu.DismissView();
                    }
                }
                );
            };

            // Banner across the top of the map, inset 20 units on each side and 40 units tall. It
            // stays hidden until the refresh handler shows a zoom or loading message.
            PTImage backmessage = new PTImage(Parent, new RectangleF((float)(map.Frame.X + this.Resizer.WRatio * 20), (float)(map.Frame.Y + this.Resizer.WRatio * 10), (float)(map.Frame.Width - this.Resizer.WRatio * 40), (float)(this.Resizer.WRatio * 40)));
            PTLabel messagezoom = new PTLabel(Parent, backmessage.Frame);
            messagezoom.SetTextColor(new ARGB(100, 0, 0, 0));
            messagezoom.FontSize = (float)(this.Resizer.WRatio * 14);
            messagezoom.SetTextAlignement(PTLabel.TextAlignement.Center);
            messagezoom.Text = Dictionary.Extension.Translate("Please zoom closer to see nearby stores");
            backmessage.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(80, 127, 127, 127), (float)(this.Resizer.WRatio * 2), (float)(this.Resizer.WRatio * 5));
            backmessage.Visible = false;
            messagezoom.Visible = false;

            this.AddObj(topBar);
            this.AddObj(legend);
            this.AddObj(lblTechnician);
            this.AddObj(lblStoreTech);
            this.AddObj(lblDistributor);
            this.AddObj(bulletTechnician);
            this.AddObj(bulletStoreTech);
            this.AddObj(bulletDistributor);
            topBar.AddToView(Parent);
            legend.AddToView(Parent);
            lblTechnician.AddToView(Parent);
            lblStoreTech.AddToView(Parent);
            lblDistributor.AddToView(Parent);
            bulletTechnician.AddToView(Parent);
            bulletStoreTech.AddToView(Parent);
            bulletDistributor.AddToView(Parent);

            this.AddObj(backmessage);
            backmessage.AddToView(Parent);
            this.AddObj(messagezoom);
            messagezoom.AddToView(Parent);

            // Enables map events and the user-location dot, then asks PTLocation for a position
            // with a 30000 limit. A null result, or a position where either coordinate is exactly
            // 0, shows an alert and sets the view at 0,0 with 5000 as the third argument.
            // Otherwise the map is set to the position with 8 as the third argument.
            this.StartView = () =>
            {
                this.PTInvokeOnUIThread(() =>
                {
                    map.initEvents();
                    map.UserInteractionEnabled = true;
                    map.ShowUserLocation(true);

                    PTLocation.Position val = PTLocation.GetPosition(Parent, 30000);
                    if (val != null)
                    {
                        if (val.latitude != 0 && val.longitude != 0)
                        {
                            map.SetView(val.latitude, val.longitude, 8, 0, 0, true);
                        }
                        else
                        {
                            new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("Unable to locate"), Dictionary.Extension.Translate("Unable to find your location. Please ensure that location services are enabled on your device."), Dictionary.Extension.Translate("Ok") );
                            map.SetView(0, 0, 5000, 0, 0, true);
                        }
                    }
                    else
                    {
                        new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("Unable to locate"), Dictionary.Extension.Translate("Unable to find your location. Please ensure that location services are enabled on your device."), Dictionary.Extension.Translate("Ok") );
                        map.SetView(0, 0, 5000, 0, 0, true);
                    }

                }
                    );
            };

            // One-shot timer, because AutoReset is false. It fires on a pool thread, and StartView
            // marshals itself to the UI thread.
            System.Timers.Timer t = new System.Timers.Timer(200)
            {
                AutoReset = false
            };
            t.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) =>
            {
                this.StartView();
            };
            t.Start();
            // State captured by the handlers below: currentshow lists the stores that currently
            // have markers, last_instance tags the newest query, and the remaining locals record
            // the time, centre and biases of the last queried window.
            List<PeldeFen.Store> currentshow = new List<PeldeFen.Store>();
            string last_instance = "";
            DateTime lastinstance = DateTime.MinValue;
            double latlastinstance = 0;
            double lonlastinstance = 0;
            double latbiaslastinstance = 0;
            double lonbiaslastinstance = 0;
            // Latest region reported by the map; the refresh handler reads it after the debounce
            // delay.
            PTMap.Region value = null;
            // Debounce: every move stops and restarts maprefresh, so the refresh handler runs only
            // 2000 ms after the last move.
            map.OnMoveEvent += (PTMap.Region currentvalue) =>
            {
                value = currentvalue;
                maprefresh.Stop();
                maprefresh.Start();
            }
            ;
            this.maprefresh.Elapsed += (object d, System.Timers.ElapsedEventArgs e) =>
            {
                // maprefresh repeats by default, so it is stopped here to make one pause produce
                // exactly one refresh.
                maprefresh.Stop();

                this.PTInvokeOnUIThread(() =>
                {
                    // Distance in metres from the region centre to the corner offset by both
                    // biases. Above 60000 m the banner asks the user to zoom in and no query is
                    // made.
                    double diam = DistanceBetweenPosition_M(value.CenterLatitude, value.CenterLongitude, value.CenterLatitude + value.LatitudeBias, value.CenterLongitude + value.LongitudeBias);
                    System.Console.WriteLine(diam.ToString());
                    if (diam > 60000)
                    {
                        this.PTInvokeOnUIThread(() =>
                        {
                            try
                            {
                                messagezoom.Text = Dictionary.Extension.Translate("Please zoom closer to see nearby stores");
                                backmessage.Visible = true;
                                messagezoom.Visible = true;
                                // labelvisible prevents restarting the fade-in when the banner is
                                // already shown.
                                if (labelvisible == true)
                                    return;
                                labelvisible = true;
                                backmessage.AnimFadeIn(80, 0.2);
                                messagezoom.AnimFadeIn(100, 0.2);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        );
                        return;
                    }

                    // Throttle: within 2 s of the last query, if the centre has moved less than
                    // half the current distance, the query is skipped and only the banner is
                    // hidden.
                    if (DateTime.UtcNow.Subtract(lastinstance).TotalSeconds < 2 && DistanceBetweenPosition_M(value.CenterLatitude, value.CenterLongitude, latlastinstance, lonlastinstance) < diam / 2)
                    {
                        this.PTInvokeOnUIThread(() =>
                        {
                            try
                            {
                                if (labelvisible == true)
                                {
                                    labelvisible = false;
                                    backmessage.AnimFadeOut(0, 0.2, () =>
                                    {
                                        backmessage.Visible = false;
                                    });
                                    messagezoom.AnimFadeOut(0, 0.2, () =>
                                    {
                                        messagezoom.Visible = false;
                                    });
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        );
                        return;
                    }

                    // Current window is centre ± bias, and the previous window is rebuilt the same
                    // way. For example, a last centre of 45 with bias 0.2 spans 44.8–45.2, and a
                    // new centre of 45.05 with bias 0.1 spans 44.95–45.15, so it lies inside and
                    // no new query is needed. Before the first query the stored values are zero,
                    // so the old window is a single point.
                    double minlat = value.CenterLatitude - value.LatitudeBias;
                    double maxlat = value.CenterLatitude + value.LatitudeBias;
                    double minlon = value.CenterLongitude - value.LongitudeBias;
                    double maxlon = value.CenterLongitude + value.LongitudeBias;

                    double minlat2 = latlastinstance - latbiaslastinstance;
                    double maxlat2 = latlastinstance + latbiaslastinstance;
                    double minlon2 = lonlastinstance - lonbiaslastinstance;
                    double maxlon2 = lonlastinstance + lonbiaslastinstance;

                    if (minlat >= minlat2 && maxlat <= maxlat2 && minlon >= minlon2 && maxlon <= maxlon2)
                    {
                        this.PTInvokeOnUIThread(() =>
                        {
                            try
                            {
                                if (labelvisible == true)
                                {
                                    labelvisible = false;
                                    backmessage.AnimFadeOut(0, 0.2, () =>
                                    {
                                        backmessage.Visible = false;
                                    });
                                    messagezoom.AnimFadeOut(0, 0.2, () =>
                                    {
                                        messagezoom.Visible = false;
                                    });
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        );
                        return;
                    }

                    // Switches the banner to the loading message and fades it in if it is not
                    // already showing.
                    this.PTInvokeOnUIThread(() =>
                    {
                        try
                        {
                            messagezoom.Text = Dictionary.Extension.Translate("Loading in progress...");

                            if (labelvisible == false)
                            {
                                labelvisible = true;
                                backmessage.Visible = true;
                                messagezoom.Visible = true;
                                backmessage.AnimFadeIn(80, 0.2);
                                messagezoom.AnimFadeIn(100, 0.2);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    );
                    // The store query runs on its own thread so the UI thread is not blocked by
                    // the network call.
                    new Thread(new ThreadStart(() =>
                    {
                        try
                        {
                            // A fresh token goes into the shared last_instance. If another refresh
                            // replaces it before this query returns, this result is dropped, so
                            // only the newest response updates the pins.
                            string unique = Guid.NewGuid().ToString();
                            last_instance = unique;

                            // The window is recorded before the query starts, so refreshes during
                            // the request already compare against it.
                            lastinstance = DateTime.UtcNow;
                            latlastinstance = value.CenterLatitude;
                            lonlastinstance = value.CenterLongitude;
                            latbiaslastinstance = value.LatitudeBias;
                            lonbiaslastinstance = value.LongitudeBias;

                            // Queries stores inside centre ± biases, passing the device's pack
                            // core ID as a string, true and the current language ID.
                            PeldeFen.Store[] tobeshowntemp = PeldeFen.StoresLocator.GetStore(
                                                                         value.CenterLatitude, value.CenterLongitude, value.LatitudeBias,
                                                                         value.LongitudeBias, Interface.GetPackCoreID(CommonID).ToString(), true, PTLanguage.LanguageID);

                            if (last_instance != unique)
                                return;

                            this.PTInvokeOnUIThread(() =>
                            {
                                try
                                {
                                    // On a null or empty result, host reachability is tested at
                                    // most once per minute using lastcheck, and an alert is shown
                                    // if the host cannot be reached.
                                    if (tobeshowntemp == null || tobeshowntemp.Length == 0)
                                    {
                                        if ((DateTime.UtcNow.Subtract(lastcheck)).TotalMinutes > 1)
                                        {
                                            lastcheck = DateTime.UtcNow;
                                            if (!PTNetworkInfos.HostReachable("www.google.com"))
                                            {
                                                new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("Error"), Dictionary.Extension.Translate("Unable to load maps, please make sure you're connected to the Internet."), Dictionary.Extension.Translate("Ok"));
                                            }
                                        }
                                    }
                                    // The result has arrived, so the loading banner fades out.
                                    if (labelvisible == true)
                                    {
                                        labelvisible = false;
                                        backmessage.AnimFadeOut(0, 0.2, () =>
                                        {
                                            backmessage.Visible = false;
                                        });
                                        messagezoom.AnimFadeOut(0, 0.2, () =>
                                        {
                                            messagezoom.Visible = false;
                                        });
                                    }

                                    // Copies the array into a list so it can be searched with
                                    // Exists.
                                    List<PeldeFen.Store> tobeshown = new List<PeldeFen.Store>();
                                    for (int i = 0; i <= tobeshowntemp.GetUpperBound(0); i++)
                                        tobeshown.Add(tobeshowntemp[i]);

                                    // Removes markers for stores missing from the new result.
                                    // Stores are matched by latitude, longitude and name, because
                                    // freshly fetched stores carry no marker ID yet.
                                    currentshow.RemoveAll((obj) =>
                                    {
                                        if (!tobeshown.Exists((obj2) =>
                                        {
                                            return obj.Latitude == obj2.Latitude && obj.Longitude == obj2.Longitude && obj.Name == obj2.Name;
                                        }))
                                        {


                                            map.RemovePlaceMark(obj.ID);
                                            return true;
                                        }
                                        return false;
                                    }
                                    );
                                    // Adds a marker for each store not already shown, so stores
                                    // kept from the previous result are not duplicated.
                                    tobeshown.ForEach((obj) =>
                                    {
                                        if (!currentshow.Exists((obj2) =>
                                        {
                                            return obj.Latitude == obj2.Latitude && obj.Longitude == obj2.Longitude && obj.Name == obj2.Name;
                                        }))
                                        {
                                            currentshow.Add(obj);


                                            // Blue is the default pin; Manufacturer and
                                            // HeadQuarter also use blue, and any other type falls
                                            // through to it.
                                            string img = "icons/icn_pin_blue.png";
                                            switch (obj.Typer)
                                            {

                                                case StoreType.Manufacturer:
                                                    img = "icons/icn_pin_blue.png";
                                                    break;
                                                case StoreType.Distributor:
                                                    img = "icons/icn_pin_orange.png";
                                                    break;
                                                case StoreType.Technician:
                                                    img = "icons/icn_pin_green.png";
                                                    break;

                                                case StoreType.Store_Technician:
                                                    img = "icons/icn_pin_red.png";
                                                    break;

                                                case StoreType.HeadQuarter:
                                                    img = "icons/icn_pin_blue.png";
                                                    break;
                                            }

                                            PTMap.DescriptiveMarker marker = map.SetPlaceMark(obj.Name, obj.SubTitle, img, obj.Latitude, obj.Longitude, true);
                                            // The marker GUID is saved on the store so that
                                            // RemovePlaceMark can later remove it by ID.
                                            obj.ID = marker.GUID;
                                        }
                                    }
                                    );
                                }
                                catch (Exception)
                                {
                                }
                            }
                            );
                        }
                        catch (Exception)
                        {
                        }
                    })).Start();



                }
                    );
            };
            // A marker's accessory tap looks up the store by the marker's coordinate and title,
            // using the same matching as the merge above.
            map.OnAccessoryClickEvent += (PTMap.DescriptiveMarker cvalue) =>
            {
                if (cvalue == null)
                    return;

                PeldeFen.Store store = currentshow.Find((obj2) =>
                {
                    return cvalue.Coordinate.Latitude == obj2.Latitude && cvalue.Coordinate.Longitude == obj2.Longitude && cvalue.Title == obj2.Name;
                });

                this.PTInvokeOnUIThread(() =>
                {
                    // The alert shows the address with the literal text "null" stripped, followed
                    // by the phone number. Button index 1, Call, asks the Android activity to
                    // place the call, and if that fails the number is shown instead.
                    new PTAlertView(this.m_parent, this.Frame, store.Name, store.Adress.Replace("null", "") + "\r\n\r\n" + store.Phone, Dictionary.Extension.Translate("Close"), new string[1]{Dictionary.Extension.Translate("Call")}).OnClickEvent += (int ButtonIndex) =>
                    {
                        if (ButtonIndex == 1)
                            if (!PTHardwareInfos.RequestPhoneCall(store.Phone, (Android.App.Activity)this.m_parent))
                                new PTAlertView(this.m_parent, this.Frame, Dictionary.Extension.Translate("Device unable to place calls"), store.Phone, Dictionary.Extension.Translate("Ok") );
                    };
                }
                    );

                return;
            };
        }

        /// <summary>
        /// Unsubscribes the same delegate instances that the constructor added; a different
        /// instance would leave the handlers attached to the parent's linker.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
            m_parent.Linker.OnGoneEvent -= OnGone;
            m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
            OnBack = null;
            OnGone = null;
        }

        private PTView_MarkerInfo overlay;
        /// <summary>
        /// Tracks whether the banner is shown or fading in; the zoom, throttle, loading and result
        /// paths all read and update it.
        /// </summary>
        private bool labelvisible = false;

        /// <summary>
        /// Time of the last reachability check, limiting that check to once a minute.
        /// </summary>
        private DateTime lastcheck = DateTime.MinValue;
        /// <summary>
        /// Debounce timer restarted on each map move; its Elapsed handler is attached in the
        /// constructor.
        /// </summary>
        private System.Timers.Timer maprefresh = new System.Timers.Timer(2000);

        /// <summary>
        /// Great-circle distance in metres between two latitude/longitude points in degrees.
        /// Identical points return 0 early, which keeps Math.Acos away from rounding results just
        /// above 1, where it returns NaN.
        /// </summary>
        public static double DistanceBetweenPosition_M(double lat1, double lon1, double lat2, double lon2)
        {
            if ((lat1 == lat2) && (lon1 == lon2))
                return 0;
            else
            {
                // Spherical law of cosines: sin·sin + cos·cos·cos(Δlon) gives the cosine of the
                // central angle, with each degree value converted to radians.
                double deltavar = (Math.Sin((lat1 / 180) * Math.PI) * Math.Sin((lat2 / 180) * Math.PI)) + (Math.Cos((lat1 / 180) * Math.PI) * Math.Cos((lat2 / 180) * Math.PI) * Math.Cos((lon1 / 180) * Math.PI - (lon2 / 180) * Math.PI));
                // The central angle in degrees is multiplied by 111.12 km per degree, then by 1000
                // to give metres. For example, lat 0 → lat 1 at lon 0 gives 1° × 111.12 × 1000 =
                // 111120 m.
                return ((1.1112 * 100) * (Math.Acos(deltavar) * 180 / Math.PI)) * 1000;
            }
        }
    }
}
