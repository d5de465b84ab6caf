/*
 * Shows one spa's control screen: a title, a bottom tab bar, and, once the spa is ready and
 * compatible, rows of pump, light, blower and waterfall buttons above temperature arrows. The
 * constructor subscribes to disconnect events and runs the disconnect handler once at once. If the
 * device is ready it goes straight to StartSequence; otherwise it waits, polling readiness, until
 * a timeout. StartSequence checks compatibility, may offer a firmware update, then calls Populate
 * and may ask for a favorite name. Populate builds the controls and subscribes to data, theme and
 * schedule events, which Dispose later removes; bubblesblowers keeps blower bubble animation off
 * while dialogs or hidden states cover the view.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.Drawing;

using Zaltatia;
using Zaltatia.UIKit;
using Zaltatia.UIKit.MessageBoxes;
using Zaltatia.HardwareKit;

using Android;
using Android.Content;
using Android.App;

using InTouch;
using Dictionary;
using DradaLix;
using SoldaVan;

namespace InTouch_Generic_2.x.x
{
    public class PTView_SpaDetails : PTView
    {
        /// <summary>
        /// Maps coordinates laid out for a 320x480 reference screen onto this view's real frame
        /// size.
        /// </summary>
        private Resizer Resizer;
        private PTViewEventLinker.OnBackFromBackground OnBack;
        private PTViewEventLinker.OnGone OnGone;
        private PTViewEventLinker.OnBackKey OnBackKey;
        /// <summary>
        /// Wait dialog shown while the spa is not ready; it being non-null also stops a second wait
        /// sequence from starting.
        /// </summary>
        private PTWaitView waitcon;

        private InTouch.Interface.Device_NewTheme OnThemeChanged;
        private InTouch.Interface.Device_NewData OnNewDatas;
        private InTouch.Interface.Device_SchedulesWillUpdate OnSchedulesUpdate;
        private InTouch.Interface.Device_SchedulesDidUpdate OnSchedulesUpdateDone;
        private InTouch.Interface.Device_Disconnected OnDisconnect;

        private PTWaitView msg_scheduleUpdate;
        /// <summary>
        /// Standby (OFF mode) alert; at most one is shown, and it is cleared when the spa leaves
        /// standby or the user cancels.
        /// </summary>
        private PTAlertView MSG_OFFMODE;

        private PTView_TopMessageBox topmessagebox;
        private PTLabel t_title;
        private string m_CommonID;
        /// <summary>
        /// Single-shot 25-second timeout that gives up waiting for the spa.
        /// </summary>
        private System.Timers.Timer t_timer;
        /// <summary>
        /// Repeating 901 ms poll that checks whether the spa has become ready.
        /// </summary>
        private System.Timers.Timer tretry;

        /// <summary>
        /// Blowers created by Populate, kept so bubblesblowers can switch their bubble animation on
        /// or off together.
        /// </summary>
        private List<PTView_Blower> visiblesblowers = new List<PTView_Blower>();

        private PTImage subBackGround;
        private InTouch.Interface CurrentInterface;
        /// <summary>
        /// Set once the favorite-name prompt has been shown, so StartSequence never prompts twice.
        /// </summary>
        private bool namerequested;
        /// <summary>
        /// Set once the firmware-update branch has been entered, so re-running StartSequence does
        /// not offer the update again.
        /// </summary>
        private bool bootloaderrequested;
        /// <summary>
        /// Lower-cased theme id currently shown in subBackGround, compared to skip reloading an
        /// unchanged image.
        /// </summary>
        private string currenttheme = "";
        /// <summary>
        /// Guards Populate so the controls and event handlers are built at most once per view.
        /// </summary>
        public bool AlreadyPopulated;

        public PTView_SpaDetails(PTContext Parent, string CommonID, RectangleF Frame) : base(Parent, Frame)
        {
            m_CommonID = CommonID;

            OnBack = delegate() { StartView(); };
            m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

            // Hides the view without animation, shows the previous view and disposes; it does
            // nothing if this view is already hidden.
            OnGone = delegate()
            {
                if (Visible == false)
                    return;
                // Unsubscribing first means a later back key no longer reaches this closing view.
                m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
                PTInvokeOnUIThread(delegate
                {
                    Visible = false;
                    BackView.Visible = true;
                    Dispose();
                });
            };
            m_parent.Linker.OnGoneEvent += OnGone;

            // Back key closes this view with a 0.2 s fade-out and disposes it when the fade ends;
            // an already hidden view ignores the key.
            OnBackKey = delegate()
            {
                if (Visible == false)
                    return;
                m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
                PTInvokeOnUIThread(delegate
                {
                    BackView.Visible = true;
                    AnimFadeOut(0, 0.2, delegate() { Dispose();});
                });
            };
            m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

            Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);

            PTImage background = Gecko_Templates.SetBackground(Parent, this, Resizer, -100);
            AddObj(background);

            subBackGround = new PTImage(Parent, Frame, false, false, false);
            subBackGround.AddToView(Parent);
            AddObj(subBackGround);

            // The title is CommonID with "SPA" removed, for example "SPA1234" becomes "1234",
            // unless the spa has a non-empty favorite name, which is used instead.
            KeyValuePair<string, string> fav = InTouch.Interface.FindFavorites(CommonID);
            string title = CommonID.Replace("SPA", "");
            if (fav.Value != null && fav.Value != "")
                title = fav.Value;
            t_title = Gecko_Templates.SetTitleUp2(Parent, this, Resizer, title);
            AddObj(t_title);

            AddObj(Gecko_Templates.SetLogoInTouch2(Parent, this, Resizer, Frame));

            PTNavBar navbar = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
            navbar.SetItems(new PTNavBar.Item[]{
                                new PTNavBar.Item(Dictionary.Extension.Translate("Favorites"),"icons/icn_start.png",0),
                                new PTNavBar.Item(Dictionary.Extension.Translate("Experiences"),"icons/icn_experience.png",1),
                                new PTNavBar.Item(Dictionary.Extension.Translate("Maintenance"),"icons/icn_spamaintenance.png",2),
                                new PTNavBar.Item(Dictionary.Extension.Translate("Settings"),"icons/icn_gear.png",3)
                            }
            );
            AddObj(navbar);
            navbar.AddToView(Parent);

            // Tag 0 goes back to the favorites list; tags 1 to 3 open experiences, maintenance or
            // settings with this view as their BackView and hide this view once the child has
            // faded in, so returning can show it again.
            navbar.OnClickEvent += delegate(int itemtag)
            {
                PTInvokeOnUIThread(delegate
                {
                    if (itemtag == 1)
                    {
                        PTView_Experiences experiences = new PTView_Experiences(m_parent, CommonID, Frame);
                        experiences.BackView = this;
                        experiences.AnimFadeIn(100, 0.2, delegate {
                            PTInvokeOnUIThread(delegate
                            {
                                Visible = false;
                            });
                        });}

                    if (itemtag == 0)
                        DismissView();

                    if (itemtag == 2)
                    {
                        PTView_MaintenanceList maintenancelist = new PTView_MaintenanceList(m_parent, CommonID, Frame);
                        maintenancelist.BackView = this;
                        maintenancelist.AnimFadeIn(100, 0.2, delegate {
                            PTInvokeOnUIThread(delegate
                            {
                                Visible = false;
                            });
                        });}

                    if (itemtag == 3)
                    {
                        PTView_Settings settings = new PTView_Settings(m_parent, CommonID, Frame);
                        settings.BackView = this;
                        settings.AnimFadeIn(100, 0.2, delegate {
                            PTInvokeOnUIThread(delegate
                            {
                                Visible = false;
                            });
                        });}
                });
            };

            // Runs on every disconnect event but acts only for this spa. If the spa is already
            // ready it restarts StartSequence; otherwise it starts a wait sequence on the UI
            // thread.
            OnDisconnect = delegate(string mCommonID)
            {
                if (mCommonID != CommonID)
                    return;
                if (InTouch.Interface.DeviceIsReady(CommonID))
                    StartSequence(CommonID);
                else
                {
                    PTInvokeOnUIThread(delegate
                    {
                        // A wait sequence is already running, so a second disconnect does not
                        // stack more timers and dialogs.
                        if (waitcon != null)
                            return;
                        tretry = new System.Timers.Timer(901);
                        tretry.AutoReset = true;
                        // When a poll finds the spa ready, the wait dialog is hidden, bubbles are
                        // turned back on, both timers stop and StartSequence runs again.
                        tretry.Elapsed += delegate(object d, ElapsedEventArgs e)
                        {
                            if (InTouch.Interface.DeviceIsReady(CommonID))
                                PTInvokeOnUIThread(delegate
                                {
                                    if (waitcon != null)
                                    {
                                        waitcon.Hide();
                                        waitcon = null;
                                        bubblesblowers(true);
                                    }
                                    if (t_timer != null)
                                        t_timer.Stop();
                                    if (tretry != null)
                                        tretry.Stop();
                                    StartSequence(CommonID);
                                });
                        };
                        tretry.Start();
                        bubblesblowers(false);
                        waitcon = new PTWaitView(Parent, Frame, Dictionary.Extension.Translate("Waiting for spa to connect..."));
                        t_timer = new System.Timers.Timer(25000);
                        t_timer.AutoReset = false;
                        // After 25 s without the spa becoming ready: hide the wait dialog, stop
                        // polling, show a lost-connection alert and leave this view.
                        t_timer.Elapsed += delegate(object d, ElapsedEventArgs e)
                        {
                            PTInvokeOnUIThread(delegate
                            {
                                if (waitcon != null)
                                    waitcon.Hide();
                                bubblesblowers(true);
                                waitcon = null;
                                tretry.Stop();
                                bubblesblowers(false);
                                PTAlertView alert = new PTAlertView(Parent, Frame, Dictionary.Extension.Translate("Lost connection"), Dictionary.Extension.Translate("The current spa has been disconnected"), Dictionary.Extension.Translate("Ok"), null);
                                DismissView();
                            });
                        };
                        t_timer.Start();
                    });
                }
            };
            InTouch.Interface.Device_DisconnectedEvent += OnDisconnect;
            // Invoking the handler once here makes the first check decide between populating now
            // and waiting for the spa.
            OnDisconnect.Invoke(CommonID);
        }

        /// <summary>
        /// Decides what the screen shows for a ready spa. Any incompatibility ends with an alert
        /// whose button leaves the view. An outdated in.touch firmware on a local, favorited spa
        /// leads to an update offer. Otherwise the controls are populated and an unnamed spa is
        /// asked for a name.
        /// </summary>
        public void StartSequence(string CommonID)
        {
            // Any status other than Compatible returns early; only the pack and library statuses
            // have an alert, and other statuses just return.
            if(InTouch.Interface.DeviceIsCompatible(CommonID) != InTouch.Interface.IncompatibilitiesType.Compatible)
            {
                if (InTouch.Interface.DeviceIsCompatible(CommonID) == InTouch.Interface.IncompatibilitiesType.PackIncompatible)
                {
                    bubblesblowers(false);
                    PTAlertView alert = new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("Spa pack incompatible"), Dictionary.Extension.Translate("Sorry, but your spa pack is incompatible with the in.touch. Please contact your dealer."), Dictionary.Extension.Translate("Ok"), null);
                    alert.OnClickEvent += delegate(int ButtonIndex)
                    {
                        DismissView();
		            };
                }
                else if (InTouch.Interface.DeviceIsCompatible(CommonID) == InTouch.Interface.IncompatibilitiesType.InTouchLibraryNotFound)
                {
                    bubblesblowers(false);
                    PTAlertView alert = new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("in.touch system incompatible"), Dictionary.Extension.Translate("The current library is not compatible with your spa. Please make sure your iDevice is connected to the Internet and restart the in.touch application."), Dictionary.Extension.Translate("Ok"), null);
                    alert.OnClickEvent += delegate(int ButtonIndex)
                    {
                        DismissView();
		            };
                }
                return;
            }

            KeyValuePair<string, string> fav = InTouch.Interface.FindFavorites(CommonID);

            // The update is offered only once, only when the firmware is outdated, only for a spa
            // not reached through the server, and only when it already has a favorite name.
            if (bootloaderrequested == false && InTouch.Interface.IntouchFirmwareUpdateNeeded(CommonID) == true && InTouch.Interface.DeviceIsFromServer(CommonID) == false && fav.Value != "" && fav.Value != null)
            {
                bootloaderrequested = true;
                // Controls are built first so they are in place if the user declines the update.
                Populate();
                bubblesblowers(false);

                PTProgressView inprogressmessage = null;
                PTInvokeOnUIThread(delegate
                {
                    // Button 0 is "No" and leaves the view; any other button starts the update.
                    PTAlertView alert = new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("Old in.touch found"), Dictionary.Extension.Translate("Your in.touch is currently running an old firmware. You need to update it to use it with the current application. Do you want to update it now?"), Dictionary.Extension.Translate("No"), new string[]{Dictionary.Extension.Translate("Yes")});
                    alert.OnClickEvent += delegate(int ButtonIndex)
                    {
                        if (ButtonIndex == 0)
                        {
                            DismissView();
                        }
                        else
                        {
                            // Screen sleep is blocked for the whole update and allowed again only
                            // when the user acknowledges the result alert.
                            PTHardwareInfos.ScreenSleepAllowed((Activity)m_parent, false);
                            BootLoader tempboot = new BootLoader(Const.CurrentFirmwareFile, 10020);
                            // If the app is going away mid-update, the bootloader is disposed with
                            // true; the finished handler instead disposes it with false.
                            m_parent.Linker.OnGoneEvent += delegate
                            {
                                if (tempboot != null)
                                {
                                    tempboot.Dispose(true);
                                    tempboot = null;
                                }
                            };

                            // On completion, success or failure, the user gets an alert, the
                            // device list is cleared, this view closes, device searching is forced
                            // and the previous view refreshes so it lists devices found anew.
                            tempboot.FinishedEvent += delegate(bool Success)
                            {
                                if(tempboot != null)
                                    tempboot.Dispose(false);
                                tempboot=null;

                                PTInvokeOnUIThread(delegate
                                {
                                    if(Success == true)
                                    {
                                        bubblesblowers(false);
                                        PTAlertView success = new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("in.touch update succeeded"), Dictionary.Extension.Translate("Your in.touch has been updated succesfully. Please allow a minute for the in.touch to reconnect."), Dictionary.Extension.Translate("Ok"), null);
                                        success.OnClickEvent += delegate(int ButtonIndex2)
                                        {
                                            PTHardwareInfos.ScreenSleepAllowed((Activity)m_parent, true);
                                        };
                                        Devices.ClearList();
                                        DismissView();
                                        InTouch.Interface.ForceSearching = true;
                                        BackView.Refresh(m_parent);
                                    }
                                    else
                                    {
                                        bubblesblowers(false);
                                        string androidnote = "";
                                        if (PTHardwareInfos.OSType() == "IOS")
                                            androidnote = "2";
                                        PTAlertView success = new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("in.touch update failed"), Dictionary.Extension.Translate("Your in.touch has failed to update" + androidnote + "."), Dictionary.Extension.Translate("Ok"), null);
                                        success.OnClickEvent += delegate(int ButtonIndex2)
                                        {
                                            PTHardwareInfos.ScreenSleepAllowed((Activity)m_parent, true);
                                        };
                                        Devices.ClearList();
                                        DismissView();
                                        InTouch.Interface.ForceSearching = true;
                                        BackView.Refresh(m_parent);
                                    }
                                    inprogressmessage.Hide();
                                });};

                            // Progress updates after the bootloader has been released are ignored;
                            // otherwise the progress dialog title shows the translated message
                            // followed by the percentage.
                            tempboot.UpdateProgressEvent += delegate(int percentage)
                            {
                                if (tempboot == null)
                                    return;
                                System.Console.WriteLine("Percentage : " + percentage.ToString());
                                PTInvokeOnUIThread(delegate{inprogressmessage.updatetitle(Dictionary.Extension.Translate("Update in progress. (Can take up to 5 minutes)").Replace(@"\\r\\n", "\r\n") + "\r\n" + percentage.ToString()+"%");});
                            };

                            // Starting the update runs on a worker thread; only the dialogs it
                            // creates are built on the UI thread.
                            Thread t = new Thread(new ThreadStart(delegate
                            {
                                if (InTouch.Interface.IntouchStartFirmwareUpdate(CommonID, m_parent) == true)
                                {
                                    PTInvokeOnUIThread(delegate
                                    {
                                        bubblesblowers(false);
                                        // The progress dialog is created only here, after the
                                        // device accepted the update request, and starts at 0%.
                                        inprogressmessage = new PTProgressView(m_parent, Frame, Dictionary.Extension.Translate("Update in progress. (Can take up to 5 minutes)").Replace(@"\\r\\n", "\r\n") + "\r\n" + "0%");
                                    });
                                }
                                else
                                {
                                    PTInvokeOnUIThread(delegate
                                    {
                                        bubblesblowers(false);
                                        PTAlertView success = new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("Error"), Dictionary.Extension.Translate("Unable to start firware update. Please reset your device and retry."), "Ok", null);
                                        DismissView();
                                    });
                                }
                            }));
                            t.Start();
                        }
                    };
                });
            }
            else
            {
                // Populate returns at once if it has already run, so calling it on every
                // StartSequence is harmless.
                Populate();
                fav = InTouch.Interface.FindFavorites(CommonID);
                // A spa with no favorite name gets the naming prompt once per view.
                if (fav.Value == "" || fav.Value == null)
                    if (namerequested == false)
                        RequestNewName();
            }
        }
        /// <summary>
        /// Asks for a favorite name. With "Ok" and a name the spa is saved and StartSequence
        /// re-runs, now able to reach the firmware branch because the spa has a name. With "Cancel"
        /// StartSequence re-runs with bootloaderrequested set.
        /// </summary>
        public void RequestNewName()
        {
            namerequested = true;
            bubblesblowers(false);
            PTInputText inputname = new PTInputText(m_parent, Frame, Dictionary.Extension.Translate("Add to favorites"), Dictionary.Extension.Translate("Spa is not in your favorites. To add it, enter a name for it."), Dictionary.Extension.Translate("Cancel"), new string[]{Dictionary.Extension.Translate("Ok")}, false);
            inputname.OnClickEvent += delegate(int ButtonIndex)
            {
                bubblesblowers(true);
                if (ButtonIndex == 1)
                {
                    // An empty name becomes "SPA #n" with the smallest n not used by any favorite:
                    // with "SPA #1" and "SPA #2" taken, the result is "SPA #3".
                    if (inputname.enteredText == "")
                    {
                        int i = 1;
                        while (InTouch.Interface.Favorites.Exists(delegate(KeyValuePair<string, string> obj) { return obj.Value == "SPA #" + i.ToString(); }))
                            i++;
                        inputname.enteredText = "SPA #" + i.ToString();
                    }
                    InTouch.Interface.AddFavorites(m_CommonID, inputname.enteredText);

                    PTInvokeOnUIThread(delegate
                    {
                        t_title.Text = inputname.enteredText;
                        StartSequence(m_CommonID);
                    });
                }
                else
                {
                    PTInvokeOnUIThread(delegate 
                    {
                        bootloaderrequested = true;
                        StartSequence(m_CommonID);
                    });
                }
            };            
        }
        /// <summary>
        /// Builds the controls once: a top message box, then the area between it and the tab bar
        /// split into a pump row, a row for lights, blowers and waterfalls, and a temperature row.
        /// Each control gets CurrentInterface, and this view subscribes to its data, theme and
        /// schedule events.
        /// </summary>
        public void Populate()
        {
            // The flag is set before the light and pump count check, so a spa with no lights and
            // no pumps returns here and stays unpopulated on later calls too.
            if (AlreadyPopulated == true)
                return;
            AlreadyPopulated = true;

            if (InTouch.Interface.NumberOfLights(m_CommonID) + InTouch.Interface.NumberOfPumps(m_CommonID) <= 0)
                return;

            AlreadyPopulated = true;
            CurrentInterface = new InTouch.Interface(m_CommonID, false);

            // On new data for this spa, shows the standby alert if the spa is in OFF mode and none
            // is up. When it is not in OFF mode, any alert still showing is disposed. Pressing
            // Cancel asks the spa to leave OFF mode.
            OnNewDatas = delegate(string mCommonID)
            {
                if (m_CommonID == mCommonID)
                {
                    if (InTouch.Interface.ISinOFFMode(m_CommonID) == true)
                        PTInvokeOnUIThread(delegate
                        {
                            if (MSG_OFFMODE == null)
                            {
                                MSG_OFFMODE = new PTAlertView(m_parent, Frame, Dictionary.Extension.Translate("Standby Mode"), Dictionary.Extension.Translate("All pumps off! Press Cancel to exit standby mode."), Dictionary.Extension.Translate("Cancel"), null);
                                MSG_OFFMODE.OnClickEvent += delegate(int d)
                                {
                                    InTouch.Interface.EnableOFFMode(m_CommonID, false);
                                    MSG_OFFMODE = null;
                                };

                            }
                        });
                    else
                        PTInvokeOnUIThread(delegate
                        {
                            if (MSG_OFFMODE != null)
                            {
                                MSG_OFFMODE.Dispose();
                                MSG_OFFMODE = null;
                            }
                        });
                }
            };
            CurrentInterface.Device_NewDataEvent += OnNewDatas;

            topmessagebox = new PTView_TopMessageBox(m_parent, this, m_CommonID, Resizer, new RectangleF((float)(Resizer.WRatio * 10f), (float)(Resizer.HRatio * 65f), (float)(Frame.Width - Resizer.WRatio * 20), (float)(Resizer.WRatio * 50)));
            AddObj(topmessagebox);

            RectangleF navbarshape = Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI));
            // The action area starts 10 reference units below the top message box and ends above
            // the tab bar. The height subtracts 20 units in total for the top and bottom gaps.
            RectangleF actionarea = new RectangleF(
                0,
                (float)(topmessagebox.Frame.Y + topmessagebox.Frame.Height + Resizer.HRatio * 10),
                (float)(Frame.Width),
                (float)(Frame.Height - (topmessagebox.Frame.Y + topmessagebox.Frame.Height + Resizer.HRatio * 20) - navbarshape.Height)
            );

            // Pump and accessory rows each take a third of the action area; the rest holds the
            // temperature arrows.
            float pumpareaheight = actionarea.Height * 0.33f;
            float otherareaheight = actionarea.Height * 0.33f;

            float btnwidth = (float)(Resizer.WRatio * 64);
            // The button keeps a 64:90 aspect. With WRatio 1 it is 64x90; if the pump row is only
            // 80 high, height clamps to 80 and width becomes 80*64/90, about 56.9.
            float btnheight = (float)(1.40625 * btnwidth);
            if (btnheight > pumpareaheight)
            {
                btnheight = pumpareaheight;
                btnwidth = (btnheight * 64) / 90;
            }


            int TotalNumberOfPumps = InTouch.Interface.NumberOfPumps(m_CommonID);
            int missingoffset = 0;
            // Buttons are spaced with equal gaps. With a frame width of 320, three pumps and width
            // 64, the gap is (320-192)/4 = 32, so X is 32, 128 and 224. Each button is
            // bottom-aligned in its row.
            for (int i = 0; i < TotalNumberOfPumps; i++)
            {
                float divSize = btnwidth * TotalNumberOfPumps;
                float minX = (float)((Frame.Width - divSize) / (TotalNumberOfPumps + 1) * (i + 1) + btnwidth * i);
                // When pump 2 is missing, numbering skips it from the second button on: three
                // buttons become pumps 1, 3 and 4.
                if (i == 1 && InTouch.Interface.MissingPump2(m_CommonID) == true)
                {
                    missingoffset++;
                }
                PTView_Pump pump = new PTView_Pump(m_parent, m_CommonID, i + 1 + missingoffset, CurrentInterface, new RectangleF(minX, (float)(actionarea.Y + (pumpareaheight - btnheight)), btnwidth, btnheight));
                AddObj(pump);
            }
            int blowers = InTouch.Interface.NumberOfBlowers(m_CommonID);
            int lights = InTouch.Interface.NumberOfLights(m_CommonID);
            int waterfalls = InTouch.Interface.NumberOfWaterFall(m_CommonID);
            // The second row is ordered lights first, then blowers, then waterfalls, each numbered
            // from 1. With one of each, index 0 is light 1, index 1 is blower 1 and index 2 is
            // waterfall 1.
            for (int i = 0; i < blowers + lights + waterfalls; i++)
            {
                float divSize = btnwidth * (blowers + lights + waterfalls);
                float minX = (float)((Frame.Width - divSize) / (blowers + lights + waterfalls + 1) * (i + 1) + btnwidth * i);
                if (i < lights)
                {
                    // A debug switch shows the lights as InMix controls instead of plain lights.
                    if (DebugConst.SwitchLightForInMix)
                    {
                        PTView_InMix inmix = new PTView_InMix(m_parent, m_CommonID, i + 1, CurrentInterface, new RectangleF(minX, (float)(actionarea.Y + pumpareaheight + (otherareaheight - btnheight)), btnwidth, btnheight), this);
                        AddObj(inmix);
                    }
                    else
                    {
                        PTView_Light light = new PTView_Light(m_parent, m_CommonID, i + 1, CurrentInterface, new RectangleF(minX, (float)(actionarea.Y + pumpareaheight + (otherareaheight - btnheight)), btnwidth, btnheight), this);
                        AddObj(light);
                    }
                }
                else if (i < lights + blowers)
                {
                    PTView_Blower blower = new PTView_Blower(m_parent, m_CommonID, i - lights + 1, CurrentInterface, new RectangleF(minX, (float)(actionarea.Y + pumpareaheight + (otherareaheight - btnheight)), btnwidth, btnheight));
                    AddObj(blower);
                    visiblesblowers.Add(blower);
                }
                else
                {
                    PTView_WaterFalls waterfall = new PTView_WaterFalls(m_parent, m_CommonID, i - lights - blowers + 1, CurrentInterface, new RectangleF(minX, (float)(actionarea.Y + pumpareaheight + (otherareaheight - btnheight)), btnwidth, btnheight));
                    AddObj(waterfall);
                }
            }

            // The arrows are 256x64 reference units at X 32, vertically centred in the third row.
            PTView_TempArrows temparrows = new PTView_TempArrows(m_parent, m_CommonID, CurrentInterface, new RectangleF((float)(Resizer.WRatio * 32), (float)(actionarea.Y + 2 * pumpareaheight + (otherareaheight - Resizer.WRatio * 64) / 2), (float)(Resizer.WRatio * 256), (float)(Resizer.WRatio * 64)));
            AddObj(temparrows);

            // Changes the mood background only when this spa's theme id changes. A non-empty id
            // loads "themes/img_mood_<id>.jpg" and an empty id clears the image.
            OnThemeChanged = delegate(string mCommonID)
            {
                if (mCommonID == m_CommonID)
                {
                    string theme = InTouch.Interface.GetThemeID(m_CommonID).ToLower();
                    if (theme != "" && currenttheme != theme)
                    {
                        currenttheme = theme;
                        PTInvokeOnUIThread(delegate
                        {
                            subBackGround.SetImage("themes/img_mood_" + theme + ".jpg");
                        });
                    }
                    else if (theme == "")
                    {
                        currenttheme = "";
                        PTInvokeOnUIThread(delegate
                        {
                            subBackGround.SetImage((string)null);
                        });
                    }
                }
            };


            // While schedules upload, bubbles are stopped and one wait dialog is shown. A
            // 20-second single-shot timer hides it in case the done event never arrives.
            OnSchedulesUpdate = delegate(string CommonID)
            {
                PTInvokeOnUIThread(delegate
                {
                    bubblesblowers(false);
                    if (msg_scheduleUpdate == null)
                        msg_scheduleUpdate = new PTWaitView(m_parent, Frame, Dictionary.Extension.Translate("Please wait while schedules are uploaded to your spa"));
                    System.Timers.Timer schedulestimeout = new System.Timers.Timer(20000);
                    schedulestimeout.AutoReset = false;
                    schedulestimeout.Elapsed += delegate
                    {
                        bubblesblowers(true);
                        PTInvokeOnUIThread(delegate
                        {
                            if (msg_scheduleUpdate != null)
                            {
                                bubblesblowers(true);
                                msg_scheduleUpdate.Hide();
                                msg_scheduleUpdate = null;
                            }
                        });
                    };
                    schedulestimeout.Start();
                });
            };
            // The done event hides the schedule wait dialog early; the timeout handler then finds
            // it null and does nothing.
            OnSchedulesUpdateDone = delegate(string CommonID)
            {
                PTInvokeOnUIThread(delegate
                {
                    if (msg_scheduleUpdate != null)
                    {
                        msg_scheduleUpdate.Hide();
                        msg_scheduleUpdate = null;
                    }
                });
            };

            // The current theme is applied once now, because the theme event only reports later
            // changes.
            if (InTouch.Interface.GetThemeID(m_CommonID) != "")
            {
                currenttheme = InTouch.Interface.GetThemeID(m_CommonID).ToLower();
                subBackGround.SetImage("themes/img_mood_" + InTouch.Interface.GetThemeID(m_CommonID).ToLower() + ".jpg");
            }
            CurrentInterface.Device_ThemeEvent += OnThemeChanged;
            CurrentInterface.Device_SchedulesDidUpdateEvent += OnSchedulesUpdateDone;
            CurrentInterface.Device_SchedulesWillUpdateEvent += OnSchedulesUpdate;

            AlreadyPopulated = true;
            // One call with the current state shows the standby alert at once if the spa is
            // already in OFF mode.
            OnNewDatas(m_CommonID);

            if (Const.AllowRegistration == true)
            {
                // Registration is shown if forced, or for the "d_one" version when the spa is
                // unregistered and the registration host is reachable.
                if (Const.ForceRegistration == true || 
                    (Const.VersionType == "d_one" && InTouch.Interface.IsRegistered(m_CommonID) == false && PTNetworkInfos.HostReachable("registration.example")))
                {
                    PTView_Registration registration = new PTView_Registration(m_parent, m_CommonID, "", Frame);
                    registration.BackView = this;
                    registration.AddToView(m_parent);
                    AddObj(registration);
                }
            }
        }

        /// <summary>
        /// Turns bubble animation on or off for every blower created by Populate; before Populate
        /// the list is empty and this does nothing.
        /// </summary>
        public void bubblesblowers(bool allowedbubbles)
        {
            visiblesblowers.ForEach(delegate(PTView_Blower sd)
            {
                sd.AllowBubbleCreation = allowedbubbles;
            });
        }
        /// <summary>
        /// Blower bubbles follow visibility, so a hidden view, such as one covered by a child view,
        /// does not animate them.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                bubblesblowers(value);
            }
        }
        /// <summary>
        /// Leaves the view: hides any wait dialog, shows BackView and fades this view out over 0.2
        /// s before disposing it.
        /// </summary>
        public void DismissView()
        {
            PTInvokeOnUIThread(delegate
            {
                if (waitcon != null)
                    waitcon.Hide();
                BackView.Visible = true;
                AnimFadeOut(0, 0.2, delegate
                {
                    Dispose();
                    BackView.Visible = true;
                });
            });
        }
        /// <summary>
        /// Removes every handler this view added to the linker, the device interface and
        /// CurrentInterface, and stops both wait timers. Calls on CurrentInterface are skipped when
        /// Populate never created it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (MSG_OFFMODE != null)
                MSG_OFFMODE.Dispose();

            if (CurrentInterface != null)
                CurrentInterface.Device_NewDataEvent -= OnNewDatas;
            if (t_timer != null)
            {
                t_timer.Stop();
                t_timer.Dispose();
            }
            if (tretry != null)
            {
                tretry.Stop();
                tretry.Dispose();
            }
            m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
            m_parent.Linker.OnGoneEvent -= OnGone;
            m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
            InTouch.Interface.Device_DisconnectedEvent -= OnDisconnect;
            if (CurrentInterface != null)
                CurrentInterface.Device_ThemeEvent -= OnThemeChanged;
            if (CurrentInterface != null)
                CurrentInterface.Device_SchedulesDidUpdateEvent -= OnSchedulesUpdateDone;
            if (CurrentInterface != null)
                CurrentInterface.Device_SchedulesWillUpdateEvent -= OnSchedulesUpdate;

            OnBack = null;
            OnGone = null;
        }

        /// <summary>
        /// Refreshes the top message box before the base refresh.
        /// </summary>
        public override void Refresh(PTContext Parent)
        {
            topmessagebox.Refresh(Parent);
            base.Refresh(Parent);
        }
        public void StartView()
        {
        }
    }
}
