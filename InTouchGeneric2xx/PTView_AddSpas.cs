/*
 * Shows a table of spa identifiers read from Interface.Connected_Unknown, and opens a details view
 * when one is tapped. The constructor does all the setup. It builds a background, a title with an
 * activity indicator, the table fed by the nested MainTable, a hidden help panel of five labels,
 * and a Close bar. It also subscribes handlers to the parent linker and to the device-list update
 * event. On Wi-Fi, dismissing the first alert may start polling a link-local address for a device
 * that needs a firmware upload, and a one-shot timer reveals the help panel later. Dispose stops
 * the timers and detaches those handlers, so it has to run on every way out of the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Zaltatia.UIKit;
using Zaltatia.HardwareKit;
using Zaltatia.CulturalKit;
using Zaltatia.UIKit.MessageBoxes;

using SoldaVan;
using InTouch;
using System.Timers;
using System.Net;
using System.Threading;
using Dictionary;
using DicoExtension = Dictionary.Extension;

namespace InTouch_Generic_2.x.x
{

    public class PTView_AddSpas : PTView
    {
        /// <summary>
        /// Maps positions designed for a 320x480 screen onto the real frame size; every offset
        /// below is scaled through WRatio or HRatio.
        /// </summary>
        Resizer Resizer;
        /// <summary>
        /// Handlers are kept in fields so Dispose can remove exactly the delegates that were added
        /// to the shared linker and interface events.
        /// </summary>
        PTViewEventLinker.OnBackFromBackground OnBack;
        PTViewEventLinker.OnGone OnGone;
        PTViewEventLinker.OnBackKey OnBackKey;
        Interface.DeviceListUpdated UpdateList;
        OldInTouch bootloader;
        OldInTouch.OldIntouchFound IntouchFound;
        /// <summary>
        /// One-shot timer that reveals the help panel once it elapses.
        /// </summary>
        System.Timers.Timer t;
        /// <summary>
        /// Repeating timer that drives the firmware probe; it exists only when a link-local address
        /// was found.
        /// </summary>
        System.Timers.Timer tr;
        PTImage help;
        PTLabel text1;
        PTLabel text2;
        PTLabel text3;
        PTLabel text4;
        PTLabel text5;

        String file = "";

        public PTView_AddSpas(PTContext Parent, RectangleF Frame) : base(Parent, Frame)
        {
            // StartView is empty, so returning from background changes nothing in this view.
            OnBack = delegate() { StartView(); };
            m_parent.Linker.OnBackFromBackgroundEvent += OnBack;
            OnGone = delegate() { Dispose(); };
            m_parent.Linker.OnGoneEvent += OnGone;
            // The handler removes itself before fading out, so a second back press during the 0.2
            // s fade does not start another fade and Dispose.
            OnBackKey = delegate()
            {
                // Hidden instances ignore the key, which keeps a covered view from closing.
                if (Visible == false)
                    return;
                m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
                this.PTInvokeOnUIThread(delegate()
                {
                    BackView.Visible = true;
                    AnimFadeOut(0, 0.2, delegate()
                    {
                        Dispose();

                        BackView.Visible = true;
                    });
                });
            };
            m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

            Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);

            AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));

            PTLabel title = Gecko_Templates.SetTitle(Parent, this, Resizer, DicoExtension.Translate("Visible spas"));
            AddObj(title);
            AddObj(Gecko_Templates.SetSubTitle(Parent, this, Resizer, DicoExtension.Translate("Current network : ") + PTNetworkInfos.CurrentSSID(Parent)));
            SizeF TitleSize = title.GetAutosize(true);
            // Places the indicator 5 scaled units to the right of the measured title text,
            // vertically centred on the title, with a size of 36x11 scaled units.
            PTActivityIndicator Main_Indicator = new PTActivityIndicator(Parent, new RectangleF(title.Frame.X + TitleSize.Width + (float)(Resizer.WRatio * 5), title.Frame.Y + title.Frame.Height / 2 - (float)(Resizer.WRatio * 11) / 2, (float)(Resizer.WRatio * 36), (float)(Resizer.WRatio * 11)), PTActivityIndicator.IndicatorColor.White);
            AddObj(Main_Indicator);
            Main_Indicator.AddToView(Parent);

            PTTableView Tbl = Gecko_Templates.MainHalfTableView(Parent, this, Resizer, this.Frame);
            // The data source gets the table's own frame so it can size rows to fill that height.
            MainTable Table = new MainTable(Parent, this.Resizer, Tbl.Frame);
            Tbl.SetDataSource(Table);
            AddObj(Tbl);

            PTNavBar bar = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));

            // The help area sits 10 scaled units below the table and is 10 units shorter than the
            // table. For example, with a table at y=100, height 200 and HRatio 1, the help area
            // covers y=310 to 500.
            RectangleF helpFrame = new RectangleF(Tbl.Frame.X, (float)(Tbl.Frame.Y + Tbl.Frame.Height + Resizer.HRatio * 10), Tbl.Frame.Width, (float)(Tbl.Frame.Height - Resizer.HRatio * 10));
            PTImage helpBackground = new PTImage(Parent, helpFrame, false, false, false);
            AddObj(helpBackground);
            helpBackground.AddToView(Parent);

            // Uses only the first character of the version string. "6.1" gives 6 and goes to the
            // else branch; "8.0" gives 8 and "12.4" gives 1, and both take the full-width
            // square-cornered style.
            if (PTHardwareInfos.OSType() == "IOS" && (System.Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) >= 7 || System.Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) == 1))
            {
                helpBackground.Frame = new RectangleF(0, (float)(Tbl.Frame.Y + Tbl.Frame.Height + Resizer.HRatio * 10), this.Frame.Width, (float)(Tbl.Frame.Height - Resizer.HRatio * 10));
                helpBackground.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(80, 127, 127, 127), 0, 0);
            }
            else
                helpBackground.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(80, 127, 127, 127), 2, (float)(Resizer.WRatio * 10));

            help = new PTImage(Parent, helpFrame, false, false, false);
            AddObj(help);
            help.AddToView(Parent);

            if(PTHardwareInfos.OSType() != "Android")
                help.SetImage("hv_ios_back.png");
            else
                help.SetImage("hv_android_back2.png");

            // text1 fills the top third of the help area as a heading.
            text1 = new PTLabel(Parent, new RectangleF(help.Frame.X,help.Frame.Y,help.Frame.Width, help.Frame.Height / 3), false);
            text1.AddToView(Parent);

            // text2 to text5 form four columns in the middle band, each one fifth of the width,
            // starting at width/16 with gaps of width/45. With a 300-wide area they start at
            // 18.75, are 60 wide, and are spaced about 6.67 apart.
            text2 = new PTLabel(Parent, new RectangleF(help.Frame.X + help.Frame.Width / 16, help.Frame.Y + help.Frame.Height / 3, (float)(help.Frame.Width / 5), (float)(help.Frame.Height / 2.5)), false);
            text2.AddToView(Parent);

            text3 = new PTLabel(Parent, new RectangleF(text2.Frame.X + text2.Frame.Width + (float)(help.Frame.Width / 45), help.Frame.Y + help.Frame.Height / 3, (float)(help.Frame.Width / 5), (float)(help.Frame.Height / 2.5)), false);
            text3.AddToView(Parent);

            text4 = new PTLabel(Parent, new RectangleF(text3.Frame.X + text3.Frame.Width + (float)(help.Frame.Width / 45), help.Frame.Y + help.Frame.Height / 3, (float)(help.Frame.Width / 5), (float)(help.Frame.Height / 2.5)), false);
            text4.AddToView(Parent);

            text5 = new PTLabel(Parent, new RectangleF(text4.Frame.X + text4.Frame.Width + (float)(help.Frame.Width / 45), help.Frame.Y + help.Frame.Height / 3, (float)(help.Frame.Width / 5), (float)(help.Frame.Height / 2.5)), false);
            text5.AddToView(Parent);

            text1.SetTextAlignement(PTLabel.TextAlignement.Center);
            text2.SetTextAlignement(PTLabel.TextAlignement.Center);
            text3.SetTextAlignement(PTLabel.TextAlignement.Center);
            text4.SetTextAlignement(PTLabel.TextAlignement.Center);
            text5.SetTextAlignement(PTLabel.TextAlignement.Center);
            // Font sizes scale with the help area's height: 8.2% for the heading and 5% for the
            // step labels.
            text1.FontSize = (float)(help.Frame.Height * 0.082);
            text2.FontSize = (float)(help.Frame.Height * 0.05);
            text3.FontSize = (float)(help.Frame.Height * 0.05);
            text4.FontSize = (float)(help.Frame.Height * 0.05);
            text5.FontSize = (float)(help.Frame.Height * 0.05);
            AddObj(text1);
            AddObj(text2);
            AddObj(text3);
            AddObj(text4);
            AddObj(text5);
            text1.Multiline = 10;
            text2.Multiline = 10;
            text3.Multiline = 10;
            text4.Multiline = 10;
            text5.Multiline = 10;

            // The whole help panel starts hidden; ShowHelp reveals it when timer t elapses.
            help.Visible = false;
            text1.Visible = false;
            text2.Visible = false;
            text3.Visible = false;
            text4.Visible= false;
            text5.Visible = false;

            // The wording depends on whether the device is already on the special SSID compared
            // here, and then on the OS.
            if (PTNetworkInfos.CurrentSSID(Parent) != "in.touch")
            {
                text1.Text = DicoExtension.Translate("Don't see your spa? Your spa may not have been configured properly. Please follow the steps below:");
                if(PTHardwareInfos.OSType() == "Android")
                {
                    text2.Text = DicoExtension.Translate("Download the installation software from : www.soltalin.com");
                    // On Android only two steps are shown. text2 and text4 are doubled in width
                    // and raised by a tenth of the help height, so each covers the empty slot to
                    // its right.
                    text2.Frame = new RectangleF(text2.Frame.X,text2.Frame.Y - help.Frame.Height / 10,text2.Frame.Width * 2, text2.Frame.Height);
                    text3.Text = DicoExtension.Translate("");
                    text4.Text = DicoExtension.Translate("Open the program and follow the instructions");
                    text4.Frame = new RectangleF(text4.Frame.X, text4.Frame.Y - help.Frame.Height / 10, text4.Frame.Width * 2, text4.Frame.Height);
                    text5.Text = DicoExtension.Translate("");
                }
                else
                {
                    text2.Text = DicoExtension.Translate("Go into iPhone/iPod settings");
                    text3.Text = DicoExtension.Translate("Select 'WiFi'");
                    text4.Text = DicoExtension.Translate("Select 'in.touch' network");
                    text5.Text = DicoExtension.Translate("Come back to this app");
                }
            }
            else
            {
                text1.Text = DicoExtension.Translate("Don't see your spa? Your spa may already be connected to you WiFi network. Please follow the steps below:");
                if (PTHardwareInfos.OSType() == "Android")
                {
                    text2.Text = DicoExtension.Translate("Go into Android settings");
                    text3.Text = DicoExtension.Translate("Select 'WiFi'");
                    text4.Text = DicoExtension.Translate("Select your network");
                    text5.Text = DicoExtension.Translate("Come back to this app");
                }
                else
                {
                    text2.Text = DicoExtension.Translate("Go into iPhone/iPod settings");
                    text3.Text = DicoExtension.Translate("Select 'WiFi'");
                    text4.Text = DicoExtension.Translate("Select your network");
                    text5.Text = DicoExtension.Translate("Come back to this app");
                }
            }

            if (PTHardwareInfos.OSType() == "Android")
            {
                file += "android_";
            }
            else
            {
                if (System.Convert.ToInt16(PTHardwareInfos.OSVersion().Split('.')[0]) < 7)
                    file += "ios6_";
                else
                    file += "ios7_";
            }
            if (PTNetworkInfos.CurrentSSID(Parent) == "in.touch")
                file += "gotowifi_";
            else
                file += "gotoadhoc_";
            if (PTLanguage.LanguageID == 1)
                file += "fr.png";
            else
                file += "en.png";

            // Device-list updates may arrive off the UI thread, so the refresh is marshalled onto
            // it.
            UpdateList = delegate()
            {
                this.PTInvokeOnUIThread(delegate()
                {
                    Tbl.Refresh(Parent);
                });
            };
            // The event is reached through the type rather than an instance, so this subscription
            // must be removed in Dispose.
            InTouch.Interface.DeviceListUpdatedEvent += UpdateList;

            // The table has one section and MainTable puts the list entries at rows 0 to Count-1,
            // so Row is used directly as the list index.
            Tbl.OnSelectEvent += delegate(int Section, int Row)
            {
                ShowSpaDetail(InTouch.Interface.Connected_Unknown[Row]);
            };

            PTNavBar.Item[] Items = new PTNavBar.Item[1];
            Items[0] = new PTNavBar.Item(DicoExtension.Translate("Close"), "icons/icn_close.png", 0);

            bar.SetItems(Items);

            AddObj(bar);

            bar.AddToView(Parent);

            // Tag 0 is the only item created above (Close); it fades the view out over 0.2 s and
            // then disposes it.
            bar.OnClickEvent += delegate(int itemtag)
            {
                PTInvokeOnUIThread(delegate()
                {
                    if (itemtag == 0)
                    {
                        BackView.Visible = true;
                        AnimFadeOut(0, 0.2, delegate()
                        {
                            Dispose();
                        });
                    }
                });
            };

            // On Wi-Fi, the probe setup runs only after the informational alert is dismissed. The
            // help timer, however, starts right away.
            if (PTNetworkInfos.isWIFIConnected(Parent))
            {
                new PTAlertView(Parent, Frame, DicoExtension.Translate("in.touch"), DicoExtension.Translate("You're connected to ") + PTNetworkInfos.CurrentSSID(Parent) + DicoExtension.Translate(". To be detected your spa needs to be on the same network."), DicoExtension.Translate("Ok"), null).OnClickEvent += delegate(int d)
                {
                    // Collects the IPv4 addresses of the "en0" interface and keeps the last one
                    // containing the link-local prefix. If none match, ip_intouch stays unset and
                    // no probing starts.
                    System.Net.IPAddress[] ips = PTNetworkInfos.GetIPs(Parent, "en0", PTNetworkInfos.IPAddressType.IPv4);
                    string ip_intouch = "";
                    for (int i = 0; i <= ips.GetUpperBound(0); i++)
                    {
                        if (ips[i].ToString().IndexOf("169.254") > -1)
                            ip_intouch = ips[i].ToString();
                    }
                    if (ip_intouch != "")
                    {
                        // Shared by the closures below: the Yes path creates the progress view,
                        // and the progress and done handlers update and hide it.
                        PTProgressView inprogressmessage = null;
                        // Fires first after 1 s; the Elapsed handler then raises the interval to
                        // 10 s, so later probes come every 10 s.
                        tr = new System.Timers.Timer(1000);
                        bootloader = new OldInTouch(new IPEndPoint(IPAddress.Parse(ip_intouch), 0));
                        // When a device is reported, the flag is set and polling stops before
                        // asking the user, so no further probes are sent while the dialog is open.
                        IntouchFound = delegate(string ip)
                        {
                            bootloader.UpdateInProgress = true;
                            tr.Stop();
                            this.PTInvokeOnUIThread(delegate()
                            {
                                new PTAlertView(Parent, Frame, DicoExtension.Translate("Old in.touch found"), DicoExtension.Translate("Your in.touch is currently running an old firmware. You need to update it to use it with the current application. Do you want to update it now?"), DicoExtension.Translate("No"), new string[] { DicoExtension.Translate("Yes") }).OnClickEvent += delegate(int ButtonIndex)
                                {
                                    // Button index 1 is the "Yes" entry passed in the array; any
                                    // other answer clears UpdateInProgress again.
                                    if (ButtonIndex == 1)
                                    {
                                        // Runs the upload on its own thread so the UI thread stays
                                        // free; the progress view is created on the UI thread
                                        // first.
                                        Thread updateThread = new Thread(delegate()
                                        {
                                            this.PTInvokeOnUIThread(delegate()
                                            {
                                                inprogressmessage = new PTProgressView(Parent, Frame, DicoExtension.Translate("Update in progress\r\n").Replace("\\\\r\\\\n", "\r\n") + "0%");
                                            });
                                            // The device address reported by the event is the
                                            // upload target, not necessarily the local link-local
                                            // address used to build the probe.
                                            bootloader.Upload(ip, Const.CurrentFirmwareFile);
                                        });
                                        updateThread.Start();
                                        return;
                                    }
                                    bootloader.UpdateInProgress = false;
                                };
                            });
                        };
                        // Reports the result in an alert and removes the progress view on the UI
                        // thread.
                        bootloader.UpdateDoneEvent += delegate(bool success)
                        {
                            this.PTInvokeOnUIThread(delegate()
                            {
                                if (success)
                                    new PTAlertView(Parent, Frame, DicoExtension.Translate("in.touch update succeeded"), DicoExtension.Translate("Your in.touch has been updated succesfully. Please allow a minute for the in.touch to reconnect."), DicoExtension.Translate("Ok"), null);
                                else
                                    new PTAlertView(Parent, Frame, DicoExtension.Translate("in.touch update failed"), DicoExtension.Translate("Your in.touch has failed to update."), DicoExtension.Translate("Ok"), null);
                                inprogressmessage.Hide();
                            });
                        };
                        // Progress comes from the upload thread and is marshalled to the UI
                        // thread. It is shown as the translated heading, a line break and the
                        // percentage, for example "…\r\n45%".
                        bootloader.UpdateProgressEvent += delegate(int percentage)
                        {
                            Console.WriteLine("Percentage : " + percentage.ToString());
                            this.PTInvokeOnUIThread(delegate()
                            {
                                inprogressmessage.updatetitle(DicoExtension.Translate("Update in progress").Replace("\\\\r\\\\n", "\r\n") + "\r\n" + percentage.ToString() + "%");
                            });
                        };
                        bootloader.OldIntouchFoundEvent += IntouchFound;
                        tr.Elapsed += delegate(object sender, ElapsedEventArgs e)
                        {
                            tr.Interval = 10000;
                            bootloader.send_tag();
                        };
                        tr.Start();
                    }
                };
                // AutoReset is false, so ShowHelp runs once, 20 s after the view opens.
                t = new System.Timers.Timer(20000);
                t.AutoReset = false;
                t.Elapsed += ShowHelp;
                t.Start();
            }
            else
            {
                // Without Wi-Fi the view cannot be used: dismissing this alert fades the view out
                // and disposes it.
                new PTAlertView(Parent, Frame, DicoExtension.Translate("in.touch"), DicoExtension.Translate("You're not connected to a Wi-Fi network. Spa can only be added on local network."), DicoExtension.Translate("Ok"), null).OnClickEvent += delegate(int d)
                {
                    this.PTInvokeOnUIThread(delegate()
                    {
                        BackView.Visible = true;
                        AnimFadeOut(0, 0.2, delegate()
                        {
                            Dispose();
                        });
                    });
                };
            }
        }
        /// <summary>
        /// Called on a timer thread, so all visibility changes are marshalled to the UI thread.
        /// </summary>
        public void ShowHelp(object sender, ElapsedEventArgs e)
        {
            this.PTInvokeOnUIThread(delegate()
            {
                help.Visible = true;
                text1.Visible = true;
                text2.Visible = true;
                text3.Visible = true;
                text4.Visible = true;
                text5.Visible = true;
            });
        }
        /// <summary>
        /// Opens the details view for the selected identifier and gives it this view's BackView, so
        /// going back from details skips this list. This view is then hidden and disposed.
        /// </summary>
        public void ShowSpaDetail(string MacID)
        {
            this.PTInvokeOnUIThread(delegate()
            {
                new PTView_SpaDetails(m_parent, MacID, this.Frame)
                {
                    BackView = this.BackView
                }.AnimFadeIn(100, 0.2, delegate()
                {
                    this.PTInvokeOnUIThread(delegate()
                    {
                    });
                });
                this.Visible = false;
                this.Dispose();
            });
        }
        /// <summary>
        /// Stops and releases the timers. It then detaches each delegate the constructor added to
        /// the linker, the interface event and the probe, so none of them can call back into a
        /// disposed view. Null checks cover the paths where tr and bootloader were never created.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (t != null) 
            {
                t.Stop();
                t.Dispose();
            }
            if (tr != null)
            {
                tr.Dispose();
            }
            m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
            m_parent.Linker.OnGoneEvent -= OnGone;
            m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
            InTouch.Interface.DeviceListUpdatedEvent -= UpdateList;
            if (bootloader != null)
            {
                bootloader.OldIntouchFoundEvent -= IntouchFound;
                bootloader = null;
            }

            OnBack = null;
            OnGone = null;
        }
        public void StartView()
        {
        }

        /// <summary>
        /// Pads the table with blank rows up to the number that fit the frame. Real entries go
        /// first, and a searching placeholder fills row 0 when the list is empty.
        /// </summary>
        private class MainTable : PTTableView.PTTblViewDataSource
        {
            float cellHeight = 40;
            int meancell = 6;
            float width = 320;
            PTContext m_parent;
            public Boolean Editing;
            Resizer t_resizer;
            /// <summary>
            /// Row height starts at a twelfth of the width with a floor of 0.3 × DPI, which sets
            /// how many rows fit. The height is then recomputed to 90% of an even share. Example:
            /// width 300, height 240, DPI 160 gives 25, raised to 48, so 5 rows of 43.2.
            /// </summary>
            public MainTable(PTContext Parent, Resizer Resizer, RectangleF Frame)
            {
                m_parent = Parent;
                float mini = (float)(0.3 * Resizer.ScreenDPI);
                cellHeight = (float)(Frame.Width / 12);
                if (cellHeight < mini)
                    cellHeight = mini;
                meancell = (int)(Frame.Height / cellHeight);
                width = Frame.Width;
                t_resizer = Resizer;
                cellHeight = (float)(((double)Frame.Height / (double)meancell) * 0.9);
            }
            public override float RowHeight(int Section, int Row)
            {
                return cellHeight;
            }
            /// <summary>
            /// Returns the larger of the list size and the padded count. With 5 fitting rows and 2
            /// spas it returns 5; with 8 spas it returns 8.
            /// </summary>
            public override int RowInSection(int Section)
            {
                if(meancell <= Interface.Connected_Unknown.Count)
                    return Interface.Connected_Unknown.Count;
                return meancell;
            }
            public override int SectionCount()
            {
                return 1;
            }
            /// <summary>
            /// Only rows holding a real entry are clickable; padding rows and the placeholder are
            /// not.
            /// </summary>
            public override Boolean Clickable(int Section, int Row)
            {
                return Interface.Connected_Unknown.Count > Row;
            }
            /// <summary>
            /// Every row gets the translucent background. A real entry row gets a bold black label
            /// placed at 1.7/6 of the row height, 3/6 tall, with a font of 2/6 of the row height.
            /// </summary>
            public override void GetCell(int Section, int Row, CellDefinition CellParent)
            {
                float padding = (float)(t_resizer.WRatio * 10);
                CellParent.SetBackGround(new ARGB(80, 255, 255, 255));
                if (Interface.Connected_Unknown.Count > Row)
                {
                    CellParent.Accessory = Zaltatia.UIKit.PTTableView.PTTblViewDataSource.AccessoryType.None;
                    float top = (float)((cellHeight / 6) * 1.7);
                    PTLabel Name = new PTLabel(m_parent, new RectangleF(padding, top, (float)(width - 2 * padding), (float)((cellHeight / 6) * 3)), false) { Text = Interface.Connected_Unknown[Row], Bold = true };
                    Name.SetTextColor(new ARGB(255, 0, 0, 0));
                    Name.FontSize = (float)((cellHeight / 6) * 2);
                    Name.AddToView(CellParent.Cell);
                    return;
                }
                // When the list is empty, row 0 shows the searching placeholder in the same style
                // and the other rows stay blank.
                if (Interface.Connected_Unknown.Count == 0 && Row == 0)
                {
                    CellParent.Accessory = Zaltatia.UIKit.PTTableView.PTTblViewDataSource.AccessoryType.None;
                    float top = (float)((cellHeight / 6) * 1.7);
                    PTLabel Name = new PTLabel(m_parent, new RectangleF(padding, top, (float)(width - 2 * padding), (float)((cellHeight / 6) * 3)), false) { Text = DicoExtension.Translate("Searching spas..."), Bold = true };
                    Name.SetTextColor(new ARGB(255, 0, 0, 0));
                    Name.FontSize = (float)((cellHeight / 6) * 2);
                    Name.AddToView(CellParent.Cell);
                }
            }
        }
    }
}
