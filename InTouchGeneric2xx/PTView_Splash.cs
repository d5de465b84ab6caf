/*
 * Splash view that draws a branded layout scaled by Resizer and fetches location and SpaPackStruct
 * XML in the background. It hooks device discovery so that "SPA" devices become SoldaVan.InTouch
 * objects and phone peers become broadcaster nodes. On return from background, OnBack configures
 * the Connector singleton and calls StartView. StartView waits for a usable network before
 * GetNextView fades in PTView_SpaSelector. OnGone switches discovery off, clears devices and
 * disposes the connector, and Dispose detaches both linker handlers.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
using System.Timers;
using Jaltenix;
using JaltenixSockets;
using DradaLix;
using Zaltatia.HardwareKit;
using Zaltatia.UIKit;
using Zaltatia.UIKit.MessageBoxes;
using SoldaVan;
using Dictionary;

namespace InTouch_Generic_2.x.x
{
    public class PTView_Splash : PTView
    {
        /// <summary>
        /// WebClient that copies Timeout (milliseconds, default 10000) onto every WebRequest it
        /// creates, so DownloadString gives up after that time.
        /// </summary>
        public class WebDownload : WebClient
        {
            public int Timeout { get; set; }

            public WebDownload() : this(10000) { }

            public WebDownload(int timeout)
            {
                this.Timeout = timeout;
            }

            protected override WebRequest GetWebRequest(Uri address)
            {
                var request = base.GetWebRequest(address);
                if (request != null)
                {
                    request.Timeout = Timeout;
                }
                return request;
            }
        }

        private Resizer Resizer;
        private PTViewEventLinker.OnBackFromBackground OnBack;
        private PTViewEventLinker.OnGone OnGone;

        private Devices.DeviceAdded AddingDevice;

        /// <summary>
        /// The first GetNextView call waits 5000 ms. GetNextView then lowers this to 2000, so later
        /// calls wait 2 s.
        /// </summary>
        public int GenericTimerDelay = 5000;

        public static UDPSocket intouch2finder = null;
        public static bool intouch2found = false;

        public PTView_Splash(PTContext Parent, RectangleF Frame)
            : base(Parent, Frame)
        {
            // Images load from a folder named after VersionType, for example "lanratra/"; an empty
            // VersionType means no prefix.
            PTImage.OverideFolder = Const.VersionType != "" ? Const.VersionType + "/" : "";

            // Layout numbers below are in a 320-wide reference space and get multiplied by the
            // Resizer ratios.
            this.Resizer = new Resizer(320, 460, (int)Frame.Width, (int)Frame.Height);

            if (Const.VersionType == "d_one")
            {
                PTImage IMGBackground = new PTImage(Parent, new RectangleF(0, 0, (float)(this.Resizer.WRatio * 320), (float)(this.Resizer.HRatio * 480)));
                IMGBackground.SetImage("img_back.png");
                IMGBackground.AddToView(Parent);

                // When the width ratio is smaller than the height ratio, the image is shifted left
                // by half the overflow; otherwise it stays at 0. With WRatio 1 and HRatio 1.2, 320
                // − 384 = −64, so va = −32.
                var va = ((float)(320 * Resizer.WRatio - this.Resizer.HRatio * 320) < 0) ? ((float)(320 * Resizer.WRatio - this.Resizer.HRatio * 320) / 2) : 0;

                PTImage IMGSPAControl = new PTImage(Parent, new RectangleF((float)(va), 0, (float)(this.Resizer.HRatio * 273), (float)(this.Resizer.HRatio * 410)));
                IMGSPAControl.SetImage("img_spacropped.png");
                IMGSPAControl.AddToView(Parent);

                PTImage IMGLogo = new PTImage(Parent, new RectangleF((float)(160 * this.Resizer.WRatio), (float)(this.Resizer.HRatio * 300), (float)(this.Resizer.GRatio * 320 / 2), (float)(this.Resizer.GRatio * 120 / 2.238845)));
                IMGLogo.SetImage("img_logo.png");
                IMGLogo.AddToView(Parent);
            }
            else
            {
                this.AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 100));

                // The bottom edge lands at Frame.Height − 30·HRatio + 1. That is 10·HRatio inside
                // the black bar, which starts at Frame.Height − 40·HRatio + 1.
                RectangleF IMGFrame = new RectangleF(0, (float)(Frame.Height - 30 * this.Resizer.HRatio + 1 - this.Resizer.GRatio * 322), (float)(this.Resizer.GRatio * 320), (float)(this.Resizer.GRatio * 322));
                PTImage IMGBackground = new PTImage(Parent, IMGFrame);
                IMGBackground.SetImage("img_backhandgecko.png");
                IMGBackground.AddToView(Parent);
                this.AddObj(IMGBackground);

                // Centered horizontally: x = half the frame width minus half the scaled width
                // (120·GRatio).
                RectangleF IMGFrameTemp = new RectangleF((float)(Frame.Width / 2f - this.Resizer.GRatio * (240 / 2)), (float)(this.Resizer.HRatio * 51), (float)(this.Resizer.GRatio * 240), (float)(this.Resizer.GRatio * 103));
                PTImage IMGLogo = new PTImage(Parent, IMGFrameTemp);
                // The file name comes from a translation key, so each language can map to its own
                // logo. If the key is missing, the file is "img_intouchlogo_.png".
                IMGLogo.SetImage("img_intouchlogo_".Translate() + ".png");
                IMGLogo.AddToView(Parent);
                this.AddObj(IMGLogo);

                RectangleF IMGFrameTemp2 = new RectangleF((float)(Frame.Width / 2f - this.Resizer.GRatio * (170 / 2)), (float)(Frame.Height - 50 * this.Resizer.HRatio + 1 - this.Resizer.GRatio * 101), (float)(this.Resizer.GRatio * 170), (float)(this.Resizer.GRatio * 101));
                PTImage IMGLogo2 = new PTImage(Parent, IMGFrameTemp2);
                IMGLogo2.SetImage("img_logogeckowhite.png");
                IMGLogo2.AddToView(Parent);
                this.AddObj(IMGLogo2);
            }

            // Bar 40·HRatio high along the bottom; the four labels sit in quarter-height rows
            // inside it.
            RectangleF BarFrame = new RectangleF(0, (float)(Frame.Height - 40 * this.Resizer.HRatio + 1), (float)Frame.Width, (float)(40 * this.Resizer.HRatio));
            PTImage ImageBar = new PTImage(Parent, BarFrame);
            ImageBar.BackgroundColor = new ARGB(255, 0, 0, 0);
            ImageBar.AddToView(Parent);
            this.AddObj(ImageBar);

            String ST1 = "US Pat. 7489986, 6782309".Translate();
            String ST2 = "Can. Pat. 2361096, 2412221 and other patent pending".Translate();
            String ST3 = "Rev. " + Const.Version;
            String ST4 = "";
            if (Const.VersionType == "d_one")
                ST4 = "© Gecko Alliance".Translate();
            else if (Const.VersionType == "lanratra")
                ST4 = "© Lanratra".Translate();
            else
                ST4 = "© Gecko Alliance".Translate();

            // Rows start at 1/4 and 2/4 of the bar height. The left column is 3/4 of the width,
            // and the right column is 1/4 wide, ending 5·WRatio from the right edge. The font is
            // the row height over 1.5; with HRatio 1 that is a 10-unit row and a font of about
            // 6.67.
            RectangleF LabelFrame1 = new RectangleF((float)(this.Resizer.WRatio * 5), (float)(BarFrame.Y + BarFrame.Height / 4), (float)(BarFrame.Width / 4 * 3), (float)(BarFrame.Height / 4));
            PTLabel Label1 = new PTLabel(Parent, LabelFrame1);
            Label1.Text = ST1;
            Label1.FontSize = (float)(BarFrame.Height / 4 / 1.5);
            Label1.SetTextColor(new ARGB(255, 255, 255, 255));
            AddObj(Label1);
            Label1.AddToView(Parent);

            RectangleF LabelFrame2 = new RectangleF((float)(this.Resizer.WRatio * 5), (float)(BarFrame.Y + BarFrame.Height / 4 * 2), (float)(BarFrame.Width / 4 * 3), (float)(BarFrame.Height / 4));
            PTLabel Label2 = new PTLabel(Parent, LabelFrame2);
            Label2.Text = ST2;
            Label2.FontSize = (float)(BarFrame.Height / 4 / 1.5);
            Label2.SetTextColor(new ARGB(255, 255, 255, 255));
            AddObj(Label2);
            Label2.AddToView(Parent);

            RectangleF LabelFrame3 = new RectangleF((float)(Frame.Width - this.Resizer.WRatio * 5 - BarFrame.Width / 4), (float)(BarFrame.Y + BarFrame.Height / 4), (float)(BarFrame.Width / 4), (float)(BarFrame.Height / 4));
            PTLabel Label3 = new PTLabel(Parent, LabelFrame3);
            Label3.Text = ST3;
            Label3.SetTextAlignement(PTLabel.TextAlignement.CENTER);
            Label3.FontSize = (float)(BarFrame.Height / 4 / 1.5);
            Label3.SetTextColor(new ARGB(255, 255, 255, 255));
            AddObj(Label3);
            Label3.AddToView(Parent);

            RectangleF LabelFrame4 = new RectangleF((float)(Frame.Width - this.Resizer.WRatio * 5 - BarFrame.Width / 4), (float)(BarFrame.Y + BarFrame.Height / 4 * 2), (float)(BarFrame.Width / 4), (float)(BarFrame.Height / 4));
            PTLabel Label4 = new PTLabel(Parent, LabelFrame4);
            Label4.Text = ST4;
            Label4.SetTextAlignement(PTLabel.TextAlignement.CENTER);
            Label4.FontSize = (float)(BarFrame.Height / 4 / 1.5);
            Label4.SetTextColor(new ARGB(255, 255, 255, 255));
            AddObj(Label4);
            Label4.AddToView(Parent);

            if (PTHardwareInfos.OSType() == "IOS")
            {
                // Only the first character of the OS version is read. "7.1" gives 7, and "10.3"
                // gives 1, which the == 1 test also accepts. Both get the light bar with dark
                // text.
                if (Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) >= 7 || Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) == 1)
                {
                    ImageBar.BackgroundColor = new ARGB(255, 192, 192, 192);
                    Label1.SetTextColor(new ARGB(255, 30, 30, 30));
                    Label2.SetTextColor(new ARGB(255, 30, 30, 30));
                    Label3.SetTextColor(new ARGB(255, 30, 30, 30));
                    Label4.SetTextColor(new ARGB(255, 30, 30, 30));
                }
            }

            try
            {
                PTLocation.GetPosition(Parent, 30000);
                // Worker thread that runs only when the server host is reachable and allows 30 s
                // for the download. A body longer than 400000 chars is written as
                // SpaPackStructOnline.xml in the Personal folder, but only if grab_node returns a
                // non-empty "Plateforms" node. Text is passed by ref, so the written file is Text
                // as grab_node leaves it, plus that node re-wrapped. Download errors are swallowed
                // and write nothing.
                new Thread(new ThreadStart(() =>
                {
                    if (PTNetworkInfos.HostReachable(Const.ServerHost))
                    {
                        WebClient wclient = new WebDownload(30000);
                        try
                        {
                            String Text = wclient.DownloadString("http://" + Const.ServerHost + "/gecko/prod/SpaPackStruct.xml");

                            if (Text.Length > 400000)
                            {
                                String Text2 = Translators.Xml_Parser.grab_node("Plateforms", ref Text);

                                if (Text2.Length > 0)
                                {
                                    Text = Text + "<Plateforms>" + Text2 + "</Plateforms>";
                                    System.IO.File.WriteAllText(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/" + "SpaPackStructOnline" + ".xml", Text);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                })).Start();
            }
            catch (Exception)
            {
            }

            // The OnGone closure captures this local, and OnBack reassigns it. OnGone therefore
            // acts on the instance OnBack fetched last.
            Connector connector = Connector.GetConnectorSingleton();

            // Ignores CommonIDs of 3 chars or fewer. "SPA…" devices are swapped for
            // SoldaVan.InTouch, with the last argument 1 for "d_one" and 0 otherwise. "AND…" and
            // "IOS…" peers get marked as broadcaster nodes.
            AddingDevice = new Devices.DeviceAdded((DeviceAdded) =>
                {
                    if (DeviceAdded.CommonID.Length > 3 && DeviceAdded.CommonID.Substring(0, 3) == "SPA")
                    {
                        Device D = new SoldaVan.InTouch(DeviceAdded.Fclient, DeviceAdded.CommonID, PTHardwareInfos.TimeZoneIndex(), (Const.VersionType == "d_one") ? 1 : 0);
                        Devices.PermutateDevice(DeviceAdded, D);
                    }
                    else if (DeviceAdded.CommonID.Length > 3)
                    {
                        if (DeviceAdded.CommonID.Substring(0, 3) == "AND" || DeviceAdded.CommonID.Substring(0, 3) == "IOS")
                        {
                            DeviceAdded.BroadcasterNode = true;
                        }
                    }
                });
            // OnGone unsubscribes and nulls this handler, and OnBack rebuilds it only when it is
            // null. This keeps one handler from this view attached.
            Devices.DeviceAddedEvent += AddingDevice;

            OnBack = delegate()
            {
                connector = Connector.GetConnectorSingleton();

                // Prefix is the first three OS-type letters in upper case, for example "Android" →
                // "AND". This matches the prefixes the device handler treats as phone peers.
                connector.CommonID = PTHardwareInfos.OSType().Substring(0, 3).ToUpper() + PTHardwareInfos.GetUniqueID();

                InTouch.Interface.SetInterface();

                // StartView runs before server and discovery flags are set, but its network wait
                // and view switch happen later through timers.
                this.StartView();

                // Only the "World" build connects to the server; any other CompileType keeps
                // discovery only.
                if (Const.CompileType == "World")
                {
                    connector.ServerConnectionEnabled = true;
                }
                else
                {
                    connector.ServerConnectionEnabled = false;
                }

                connector.Discoverabled = true;
                connector.ActiveDiscoveryEnabled = true;

                try
                {
                    // DNS lookup runs off the UI thread. On failure the previous ServerList stays,
                    // and on success it is replaced by the resolved addresses in returned order.
                    new Thread(new ThreadStart(() =>
                    {
                        try
                        {
                            IPAddress[] Addresses = Dns.GetHostAddresses(Const.ServerHost);

                            connector.ServerList = new String[Addresses.Length];
                            for (int i = 0; i < Addresses.Length; i++)
                                connector.ServerList[i] = Addresses[i].ToString();
                        }
                        catch (Exception)
                        {
                        }
                    })).Start();
                }
                catch
                {

                }
                if (this.AddingDevice == null)
                {
                    this.AddingDevice = new Devices.DeviceAdded((DeviceAdded) =>
                        {
                            if (DeviceAdded.CommonID.Substring(0, 3) == "SPA")
                            {
                                Device D = new SoldaVan.InTouch(DeviceAdded.Fclient, DeviceAdded.CommonID, PTHardwareInfos.TimeZoneIndex(), (Const.VersionType == "d_one") ? 1 : 0);
                                Devices.PermutateDevice(DeviceAdded, D);
                            }
                            else if (DeviceAdded.CommonID.Substring(0, 3) == "AND" || DeviceAdded.CommonID.Substring(0, 3) == "IOS")
                            {
                                DeviceAdded.BroadcasterNode = true;
                            }
                        });
                    Devices.DeviceAddedEvent += this.AddingDevice;
                }
            };
            this.m_parent.Linker.OnBackFromBackgroundEvent += this.OnBack;

            // Teardown order: first stop discovery and server traffic, then detach the device
            // handler, then clear the device list, and finally dispose the singleton. Visible is
            // set to true so the splash shows again on return.
            OnGone = delegate()
            {
                this.Visible = true;

                connector.Discoverabled = false;
                connector.ActiveDiscoveryEnabled = false;
                connector.ServerConnectionEnabled = false;

                Devices.DeviceAddedEvent -= this.AddingDevice;
                this.AddingDevice = null;

                Devices.ClearList();
                Connector.GetConnectorSingleton().Dispose();
            };
            this.m_parent.Linker.OnGoneEvent += this.OnGone;
        }

        /// <summary>
        /// Removes the linker handlers so the OnBack and OnGone closures, and the view they hold,
        /// no longer run on app lifecycle events.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            this.m_parent.Linker.OnBackFromBackgroundEvent -= this.OnBack;
            this.m_parent.Linker.OnGoneEvent -= this.OnGone;

            this.OnBack = null;
            this.OnGone = null;
        }

        /// <summary>
        /// Shows the splash, empties the device list and checks connectivity. The "Home" build
        /// needs Wi-Fi; others accept mobile data or Wi-Fi. If connected, it goes straight to
        /// GetNextView; otherwise it polls once per second.
        /// </summary>
        public void StartView()
        {
            this.Visible = true;

            bool reachable = false;
            String message = "";
            String Phone = "iPhone/iPod";

            Devices.GetList().Clear();

            if (PTHardwareInfos.OSType() == "Android")
            {
                Phone = "Android";
            }

            if (Const.CompileType == "Home")
            {
                reachable = PTNetworkInfos.isWIFIConnected(m_parent);
                message = ("We're sorry, but you are not connected to Wi-Fi. Please make sure your " + Phone +
                          " is connected Wi-Fi network and restart the software.").Translate();
            }
            else
            {
                reachable = PTNetworkInfos.isMobileDataConnected(m_parent) || PTNetworkInfos.isWIFIConnected(m_parent);
                message = ("We're sorry, but you are not connected to a network. Please make sure your " + Phone +
                          " is connected to either a Wi-Fi or 3G network and restart the software.").Translate();
            }

            if (reachable)
            {
                this.GetNextView();
            }
            else
            {
                // Elapsed fires on a pool thread, so every view change is marshalled through
                // PTInvokeOnUIThread. The locals below are shared across ticks through the
                // closure.
                System.Timers.Timer loopTimer = new System.Timers.Timer(1000);

                loopTimer.AutoReset = true;

                int count = 0;

                PTWaitView waitconnection = null;

                PTAlertView noconnection = null;

                loopTimer.Elapsed += delegate(Object o, ElapsedEventArgs e)
                {
                    count++;
                    // Same rule as above, re-evaluated on every tick.
                    reachable = (Const.CompileType == "Home") ? PTNetworkInfos.isWIFIConnected(m_parent) : PTNetworkInfos.isMobileDataConnected(m_parent) || PTNetworkInfos.isWIFIConnected(m_parent);
                    if (reachable)
                    {
                        // Connection found on any tick: close whichever wait or alert view exists,
                        // stop polling and move on.
                        this.PTInvokeOnUIThread(delegate()
                        {
                            if (waitconnection != null)
                                waitconnection.Hide();
                            if (noconnection != null)
                                noconnection.Dispose();

                            loopTimer.Stop();

                            this.GetNextView();
                        });
                    }
                    else if (count == 3)
                    {
                        this.PTInvokeOnUIThread(delegate()
                        {
                            waitconnection = new PTWaitView(this.m_parent, this.Frame, "Wait for connection...".Translate());
                        });
                    }
                    else if (count > 19)
                    {
                        this.PTInvokeOnUIThread(delegate()
                        {
                            waitconnection.Hide();

                            noconnection = new PTAlertView(this.m_parent, this.Frame, "", message, "Ok".Translate(), null);

                            loopTimer.Stop();
                        });
                    }
                };
                loopTimer.Start();
            }
        }

        public void GetNextView()
        {
            // One-shot timer using the current delay (5000 ms on the first call, 2000 ms after
            // that). On elapse it fades in a new PTView_SpaSelector with this splash as BackView,
            // and hides the splash only once the fade callback runs.
            System.Timers.Timer Loop = new System.Timers.Timer(this.GenericTimerDelay);
            GenericTimerDelay = 2000;
            Loop.AutoReset = false;
            Loop.Elapsed += delegate(Object o, ElapsedEventArgs e)
            {
                this.PTInvokeOnUIThread(delegate()
                {
                    new PTView_SpaSelector(this.m_parent, this.Frame) { BackView = this }.AnimFadeIn(100, 0.2, delegate()
                    {
                        this.PTInvokeOnUIThread(delegate()
                        {
                            this.Visible = false;
                        });
                    });
                });
            };
            Loop.Start();
        }
    }
}
