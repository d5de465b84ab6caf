/*
 * Shows the user's favorite spas. A tap opens a spa's details, and in edit mode a tap renames a
 * favorite while the row's delete accessory removes it. The constructor builds the header through
 * Gecko_Templates, a table fed by the nested MainTable data source, and a bottom bar whose Edit
 * item flips MainTable.Editing. That flag switches the rows between Interface.Connected_Favorites
 * and Interface.Favorites. The table is redrawn on the UI thread by a 30-second timer, by
 * Interface device-list events and on each visibility change. Child screens get this view as
 * BackView before it hides itself. Dispose stops the timer and detaches the Linker and Interface
 * handlers.
 */
using System;
using System.Drawing;
using Dictionary;
using InTouch;
using Zaltatia.HardwareKit;
using Zaltatia.UIKit;
using Zaltatia.UIKit.MessageBoxes;

namespace InTouch_Generic_2.x.x
{
    public class PTView_SpaSelector : PTView
    {

        private Resizer Resizer;
        /// <summary>
        /// Handlers are kept in fields so Dispose can remove the very same delegate instances. A
        /// newly written anonymous delegate would not match, so it would not unsubscribe anything.
        /// </summary>
        private PTViewEventLinker.OnBackFromBackground OnBack;
        private PTViewEventLinker.OnGone OnGone;
        private PTViewEventLinker.OnBackKey OnBackKey;
        private Interface.DeviceListUpdated UpdateList;
        private Interface.ServerConnectionStatusUpdated ServerConnectionEvent;
        /// <summary>
        /// AutoReset makes it fire every 30 000 ms. System.Timers.Timer raises Elapsed on a
        /// thread-pool thread, so the handler below posts the refresh to the UI thread.
        /// </summary>
        public System.Timers.Timer tresfresh = new System.Timers.Timer(30000);
        public PTTableView Tbl;
        private MainTable ds;
        
        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                // Each show or hide redraws the table and restarts MainTable's 20-second search
                // countdown. When no connected favorite exists, coming back to this screen
                // therefore shows "Searching spas..." again before "No Spa found...".
                base.Visible = value;
                Tbl.Refresh(m_parent);
                ds.startcount = DateTime.UtcNow;
            }
        }
        public PTView_SpaSelector(PTContext Parent, RectangleF Frame)
            : base(Parent, Frame)
        {
            OnBack = delegate
            {
                StartView();
            };
            m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

            // When the linker reports this view gone, it disposes itself, which also unsubscribes
            // these handlers.
            OnGone = delegate
            {
                Dispose();
            };
            m_parent.Linker.OnGoneEvent += OnGone;
            OnBackKey = delegate
            {
            };
            // Built from a 320x480 reference and the real frame size. The coordinates passed to
            // the templates below use that 320-wide reference.
            Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);
            tresfresh.AutoReset = true;
            tresfresh.Start();
            tresfresh.Elapsed += new System.Timers.ElapsedEventHandler(
                delegate(Object d, System.Timers.ElapsedEventArgs e)
                {
                PTInvokeOnUIThread(new Action(() =>
                                                  {
                    Tbl.Refresh(Parent);
                    }));
                });
            
            // A wave offset of 80 puts the background top at (80-375)/2 = -147 reference units.
            AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));
            PTLabel title = Gecko_Templates.SetTitle(Parent, this, Resizer, "My Spas".Translate());
            AddObj(title);
            AddObj(Gecko_Templates.SetSubTitle(Parent, this, Resizer, "Please select your spa".Translate()));
            // Measured size of the title text. It places the activity indicator right after the
            // last character rather than after the label's fixed 240-unit box.
            SizeF newf = title.GetAutosize();


            // The indicator starts 5*WRatio right of the title text and is centred vertically on
            // the title. Its top is the title's middle minus half of its 11*WRatio height.
            PTActivityIndicator ai = new PTActivityIndicator(
                Parent,
                new RectangleF(title.Frame.X + newf.Width + (float) (Resizer.WRatio * 5), title.Frame.Y + title.Frame.Height/2 - (float) (Resizer.WRatio*11)/2, (float) (Resizer.WRatio*36), (float) (Resizer.WRatio*11)),
                PTActivityIndicator.IndicatorColor.Blue);
            AddObj(ai);
            ai.AddToView(Parent);

            Tbl = Gecko_Templates.MainTableView(Parent, this, Resizer, this.Frame);
            // The data source gets the same WorkingZone rectangle the table uses, so its row
            // height is computed from the table's real height.
            ds = new MainTable(Parent, Resizer, Gecko_Templates.WorkingZone(Resizer, this.Frame));
           
            
            Tbl.SetDataSource(ds);
            AddObj(Tbl);

            AddObj(Gecko_Templates.SetLogoInTouch(Parent, this, Resizer, this.Frame));
            // Only in the "World" build: a label and an LED in the top-right corner reflect
            // Interface.ConnectedToServer.
            if (Const.CompileType == "World")
            {
                float below = 0.0f;
                
                if ((PTHardwareInfos.OSType() == "IOS"))
                {
                    // Only the first character of the OS version string is parsed. "8.1" gives 8
                    // (>= 7) and "10.3" gives 1, so both push the indicators 13 units down. "6.1"
                    // gives 6 and leaves them at the top.
                    if (Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) >= 7 || Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) == 1)
                    {
                        below = 13;
                    }
                }
                // Horizontal positions here are scaled by HRatio as well. The label is 60 units
                // wide at the right edge. The LED starts 76 units from that edge and is 16 wide,
                // so it ends exactly where the label begins.
                RectangleF rect = new RectangleF((float) (Frame.Width - Resizer.HRatio*60), (float) (Resizer.HRatio*5 + below), (float) (Resizer.HRatio*60), (float) (Resizer.HRatio*14));
                PTLabel log = new PTLabel(Parent, rect, false);
                log.FontSize = (float)(Resizer.HRatio * 10);
                log.SetTextColor(new ARGB(255, 0, 0, 0));
                log.Text = "Connected".Translate();
                log.AddToView(Parent);
                AddObj(log);
                RectangleF rect2 = new RectangleF((float) (Frame.Width - Resizer.HRatio*76), (float) (Resizer.HRatio*4 + below), (float) (Resizer.HRatio*16), (float) (Resizer.HRatio*16));
                PTImage img_led = new PTImage(Parent, rect2, false, false, false);
                img_led.AddToView(Parent);
                AddObj(img_led);
                // The LED image is swapped on the UI thread, like every other Interface handler in
                // this view.
                ServerConnectionEvent = delegate
                                                           {
                                                               PTInvokeOnUIThread(new Action(() =>
                                                                               {
                                                                                   if (Interface.ConnectedToServer)
                                                                                   {
                                                                                       img_led.SetImage("icons/icn_smalllighton.png");
                                                                                   }
                                                                                   else
                                                                                   {
                                                                                       img_led.SetImage("icons/icn_smalllightoff.png");

                                                                                   }
                                                                               }));
                                                           };
                // Invoked once before subscribing, so the LED shows the current state at once
                // instead of staying blank until the next status change.
                ServerConnectionEvent.Invoke();
                Interface.ServerConnectionStatusUpdatedEvent += ServerConnectionEvent;
            }

            Tbl.OnSelectEvent += delegate(int Section, int Row)
                                      {
                                          // In edit mode the rows index Interface.Favorites, so
                                          // the rename uses Favorites[Row]. Outside edit mode the
                                          // rows index Connected_Favorites.
                                          if (ds.Editing == true)
                                          {
                                              PTInputText alert = new PTInputText(Parent, Frame, "Change favorite's name".Translate(), "Please enter the name you want to give this spa.".Translate(), "Cancel".Translate(), new[] { "Save".Translate() });
                                              alert.OnClickEvent += delegate(int ButtonIndex)
                                                                        {
                                                                            // Index 1 is Save. Any other index leaves the
                                                                            // favorite unchanged.
                                                                            if (ButtonIndex == 1)
                                                                            {
                                                                                // An empty name is replaced by the first free "SPA
                                                                                // #n". With favorites already named "SPA #1" and
                                                                                // "SPA #2", count climbs to 3 and the name becomes
                                                                                // "SPA #3".
                                                                                if (alert.enteredText == "")
                                                                                {
                                                                                    int count = 1;
                                                                                    while (Interface.Favorites.Exists(obj => obj.Value == "SPA #" + count))
                                                                                    {
                                                                                        count++;
                                                                                    }
                                                                                    alert.enteredText = "SPA #" + count;
                                                                                }
                                                                                if (alert.enteredText != "")
                                                                                {
                                                                                    Interface.RenameFavorites(Interface.Favorites[Row].Key, alert.enteredText);
                                                                                    PTInvokeOnUIThread(new Action(() =>
                                                                                                                      {
                                                                                                                          Tbl.Refresh(Parent);
                                                                                                                      }));
                                                                                }
                                                                            }
                                                                        };
                                          }
                                          else
                                          {
                                              // Row -1 is ignored. Any other row indexes the
                                              // connected list, which is the list the non-edit
                                              // cells display.
                                              if (Row != -1)
                                              {
                                                  ShowSpaDetails(Interface.Connected_Favorites[Row].Key);
                                              }
                                          }
                                      };
            // The Delete accessory is set only in edit mode, on rows backed by
            // Interface.Favorites, so Row indexes that list. The favorite is removed only after OK
            // (button index 1).
            Tbl.OnAccessorySelectEvent += delegate(int Section, int Row)
                                              {
                                                  PTAlertView alert = new PTAlertView(Parent, Frame, "Remove from favorites".Translate(), "Are you sure you want to remove ".Translate() + Interface.Favorites[Row].Value + " from your favorites? You will no longer be able to access it unless you are on the same network.".Translate(), "Cancel".Translate(), new[] { "OK".Translate() });
                                                  alert.OnClickEvent += delegate(int ButtonIndex)
                                                                            {
                                                                                if (ButtonIndex == 1)
                                                                                {
                                                                                    Interface.DeleteFavorties(Interface.Favorites[Row].Key);
                                                                                    PTInvokeOnUIThread(new Action(() =>
                                                                                                                      {
                                                                                                                          Tbl.Refresh(Parent);
                                                                                                                      }));
                                                                                }
                                                                            };
                                              };
            // Full-width bottom bar with the standard tab-bar height, the same height WorkingZone
            // subtracts, so the table ends above it.
            PTNavBar tb = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
            PTNavBar.Item[] tbItems = new PTNavBar.Item[2];
            tbItems[0] = new PTNavBar.Item("Add a new spa".Translate(), "icons/icn_addspa.png", 0);
            tbItems[1] = new PTNavBar.Item("Edit".Translate(), "icons/icn_edit.png", 1);
            tb.SetItems(tbItems);
            AddObj(tb);
            tb.AddToView(Parent);

            // Tags 0 and 1 match the items above. Edit toggles between the connected list and the
            // full favorites list. Add first leaves edit mode, so the list is in its normal state
            // when this view comes back.
            tb.OnClickEvent += delegate(int itemtag)
                                   {
                                       PTInvokeOnUIThread(new Action(
                                                              () =>
                                                                  {
                                                                      if (itemtag == 1)
                                                                      {
                                                                          ds.Editing = !ds.Editing;
                                                                          Tbl.Refresh(Parent);
                                                                      }
                                                                      if (itemtag == 0)
                                                                      {
                                                                          ds.Editing = false;
                                                                          ShowAddSpa();
                                                                      }
                                                                  }));
                                   };

            // With no favorites at all, a first-use alert sends the user to the add-spa screen
            // when it is closed.
            if (Interface.Favorites.Count == 0)
            {
                PTAlertView alert = new PTAlertView(Parent, Frame, "First use?".Translate(),
                                                    "You currently don't have any spas configured. You need to add a spa.".Translate(), "Ok".Translate(), null);
                alert.OnClickEvent += delegate(int ButtonIndex) { ShowAddSpa(); };
            }

            // First-load actions for this instance: either the publicity screen or, with a single
            // favorite, a direct jump to that spa.
            if (!loadedonce)
            {
                loadedonce = true;
                // Publicity appears only when VersionType is empty, the build is not "World" and
                // at least 30 days have passed since LastPubWorld. The timestamp is saved before
                // showing, so the next check waits another 30 days.
                if (Const.VersionType == "" && Const.CompileType != "World" && DateTime.UtcNow.Subtract(FileSettings.GetSingleton().LastPubWorld).TotalDays >= 30)
                {
                    FileSettings.GetSingleton().LastPubWorld = DateTime.UtcNow;
                    FileSettings.GetSingleton().Update();
                    PTView_Publicity pp = new PTView_Publicity(Parent, "", "pubhome", this.Frame);
                    pp.BackView = this;
                    // Once the fade-in finishes, this view hides itself. BackView lets the
                    // publicity view return to it.
                    pp.AnimFadeIn(100, 0.2, delegate
                                                {
                                                    PTInvokeOnUIThread(new Action(() => { Visible = false; }));
                                                });
                }
                else
                {
                    // A single favorite skips the list and opens that spa's details straight away,
                    // with this view kept as BackView.
                    if (Interface.Favorites.Count == 1)
                    {
                        ShowSpaDetails(Interface.Favorites[0].Key);
                    }
                }
            }
            // Device-list updates redraw the table on the UI thread. This is subscribed after the
            // table and data source exist.
            UpdateList = delegate
                             {
                                 PTInvokeOnUIThread(new Action(() => { Tbl.Refresh(Parent); }));
                             };
            Interface.DeviceListUpdatedEvent += UpdateList;
        }
        
        public override void Dispose()
        {
            // The timer is stopped and released first, so it no longer posts refreshes for this
            // view.
            if (tresfresh != null)
            {
                tresfresh.Stop();
                tresfresh.Dispose();
            }
            base.Dispose();
            // Removes the stored delegate instances. Without this, the Linker and the Interface
            // type's events would keep calling into this view after it is gone.
            m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
            m_parent.Linker.OnGoneEvent -= OnGone;
            m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
            Interface.DeviceListUpdatedEvent -= UpdateList;
            Interface.ServerConnectionStatusUpdatedEvent -= ServerConnectionEvent;
            OnBack = null;
            OnGone = null;
        }
        public void ShowSpaDetails(string MacID)
        {
            // Builds the details screen on the UI thread with this view as BackView, then hides
            // this view once the fade-in completes.
            PTInvokeOnUIThread(new Action(() =>
                                              {
                PTView_SpaDetails details = new PTView_SpaDetails(m_parent, MacID, Frame);
                details.BackView = this;
                details.AnimFadeIn(100, 0.2,
                                   delegate { PTInvokeOnUIThread(new Action(() => { Visible = false; })); });
                                              }));
        }
        public void ShowAddSpa()
        {
            // Same flow as ShowSpaDetails, but for the add-spa screen.
            PTInvokeOnUIThread(new Action(() =>
                                              {
                PTView_AddSpas details = new PTView_AddSpas(m_parent, Frame);
                details.BackView = this;
                details.AnimFadeIn(100, 0.2,
                                   delegate { PTInvokeOnUIThread(new Action(() => { Visible = false; })); });
                                              }));
        }
        public void StartView()
        {
        }

        private bool loadedonce = false;

        /// <summary>
        /// Single-section data source whose rows show favorites. It is padded to at least meancell
        /// rows so the table area is filled.
        /// </summary>
        class MainTable : PTTableView.PTTblViewDataSource
        {
            /// <summary>
            /// These defaults are overwritten by the constructor: cellHeight becomes the final row
            /// height, meancell the number of rows that fit, and width the table width.
            /// </summary>
            float cellHeight = 40;
            int meancell = 6;
            float width = 320;
            private PTContext m_parent;
            /// <summary>
            /// Start of the search countdown: GetCell switches from "Searching spas..." to "No Spa
            /// found..." 20 seconds later. It is reset by the view's Visible setter and by every
            /// GetCell call while Interface.ForceSearching is true.
            /// </summary>
            public DateTime startcount = DateTime.UtcNow;
            public bool Editing = false;
            private Resizer t_resizer;

            public MainTable(PTContext Parent, Resizer Resizer, RectangleF Frame)
            {
                m_parent = Parent;
                // Rows never start shorter than 0.3 times the screen DPI value.
                float minCellHeight = (float)(0.3 * Resizer.ScreenDPI);
                // The row height starts at a twelfth of the table height and is raised to the DPI
                // minimum if needed. Then the code counts how many whole rows fit.
                cellHeight = (float)(Frame.Height /12);
                
                if (cellHeight < minCellHeight)
                {
                    cellHeight = minCellHeight;
                }
                meancell = (int) (Frame.Height/cellHeight);
                width = Frame.Width;
                t_resizer = Resizer;
                // The height is spread over meancell rows with 10% left over. With height 300 and
                // DPI 160: 25 is raised to 48, meancell = (int)(300/48) = 6, and the final
                // cellHeight = 300/6*0.9 = 45.
                cellHeight = (float)(Frame.Height  /meancell*0.9);
            }

            public override float RowHeight(int Section, int Row)
            {
                return cellHeight;
            }

            /// <summary>
            /// Returns meancell rows, or more when the current list is longer. That list is
            /// Connected_Favorites normally and Favorites in edit mode. For example, meancell 6 and
            /// 2 connected spas give 6 rows, 4 of them blank.
            /// </summary>
            public override int RowInSection(int Section)
            {
                if (Editing == false)
                {
                    if (meancell <= Interface.Connected_Favorites.Count)
                    {
                        return Interface.Connected_Favorites.Count;
                    }
                    return meancell;
                }
                else
                {
                    if (meancell <= Interface.Favorites.Count)
                    {
                        return Interface.Favorites.Count;
                    }
                    return meancell;
                }
            }

            public override int SectionCount()
            {
                return 1;
            }

            /// <summary>
            /// Only rows that map to a real list entry respond to taps. Blank padding rows do not,
            /// and neither does the status message in row 0 of an empty list.
            /// </summary>
            public override bool Clickable(int Section, int Row)
            {
                if (Editing == false)
                {
                    return Interface.Connected_Favorites.Count > Row;
                }
                return Interface.Favorites.Count > Row;
            }

            public override void GetCell(int Section, int Row, CellDefinition CellParent)
            {
                // Horizontal inset of 10*WRatio on each side of the label.
                double padding = (t_resizer.WRatio * 10);
                // Every row, blank padding rows included, gets a translucent white background with
                // alpha 80.
                CellParent.SetBackGround(new ARGB(80, 255, 255, 255));
                // While a forced search runs, the countdown keeps restarting, so "No Spa found..."
                // cannot appear.
                if (Interface.ForceSearching == true)
                {
                    startcount = DateTime.UtcNow;
                }
                if (Editing == false)
                {
                    var connected = Interface.Connected_Favorites;
                    if (connected.Count > Row)
                    {

                        CellParent.Accessory = PTTableView.PTTblViewDataSource.AccessoryType.None;
                        // Label geometry shared by every name and message row: the top is at 1.7/6
                        // of the row, the height is half the row and the font is a third of it.
                        // For a 45-unit row that is y 12.75, height 22.5 and font 15.
                        float height = (float)(cellHeight / 6.0 * 1.7);
                        PTLabel tmp = new PTLabel(m_parent, new RectangleF((float)padding, height, (float)(width - (2 * padding)), (float)(cellHeight / 6.0 * 3)), false);
                        tmp.Text = (connected[Row].Value);
                        tmp.Bold = true;
                        tmp.SetTextColor(new ARGB(255, 0, 0, 0));
                        tmp.FontSize = (float)(cellHeight / 6.0 * 2);
                        tmp.AddToView(CellParent.Cell);
                    }
                    else if (Interface.Connected_Favorites.Count == 0 && Row == 0)
                    {
                        // After 20 seconds with no connected favorite, row 0 says "No Spa
                        // found..." and returns. Before that, it falls through to the "Searching
                        // spas..." text below.
                        if (DateTime.UtcNow.Subtract(startcount).TotalSeconds > 20)
                        {
                            CellParent.Accessory = PTTableView.PTTblViewDataSource.AccessoryType.None;
                            float height = (float)(cellHeight / 6.0 * 1.7);
                            PTLabel tmplb = new PTLabel(m_parent, new RectangleF((float)padding, height, (float)(width - (2 * padding)), (float)(cellHeight / 6.0 * 3)), false);
                            tmplb.Text = "No Spa found...".Translate();
                            tmplb.Bold = true;
                            tmplb.SetTextColor(new ARGB(255, 0, 0, 0));
                            tmplb.FontSize = (float)(cellHeight / 6.0 * 2);
                            tmplb.AddToView(CellParent.Cell);
                            return;
                        }
                    }
                    // Reached for row 0 of an empty connected list only when the 20-second branch
                    // above did not return.
                    if (Interface.Connected_Favorites.Count == 0 && Row == 0)
                    {
                        CellParent.Accessory = PTTableView.PTTblViewDataSource.AccessoryType.None;
                        float height = (float)(cellHeight / 6.0 * 1.7);
                        PTLabel tmplb = new PTLabel(m_parent, new RectangleF((float)padding, height, (float)(width - (2 * padding)), (float)(cellHeight / 6.0 * 3)), false);
                        tmplb.Text = "Searching spas...".Translate();
                        tmplb.Bold = true;
                        tmplb.SetTextColor(new ARGB(255, 0, 0, 0));
                        tmplb.FontSize = (float)(cellHeight / 6.0 * 2);
                        tmplb.AddToView(CellParent.Cell);
                    }
                }
                else
                {
                    if (Interface.Favorites.Count > Row)
                    {
                        // Edit mode shows every favorite, connected or not, with a Delete
                        // accessory that opens the view's removal prompt.
                        CellParent.Accessory = PTTableView.PTTblViewDataSource.AccessoryType.Delete;
                        float height = (float)(cellHeight / 6.0 * 1.7);
                        PTLabel tmp = new PTLabel(m_parent, new RectangleF((float)padding, height, (float)(width - (padding * 2)), (float)(cellHeight / 6.0 * 3)), false);
                        tmp.Text = (Interface.Favorites[Row].Value);
                        tmp.Bold = true;
                        tmp.SetTextColor(new ARGB(255, 0, 0, 0));
                        tmp.FontSize = (float)(cellHeight / 6.0 * 2);
                        tmp.AddToView(CellParent.Cell);
                    }
                    else if (Interface.Favorites.Count == 0 && Row == 0)
                    {
                        // An empty favorites list shows a message in row 0 without a Delete
                        // accessory.
                        CellParent.Accessory = PTTableView.PTTblViewDataSource.AccessoryType.None;
                        float height = (float)(cellHeight / 6.0 * 1.7);
                        PTLabel tmplb = new PTLabel(m_parent, new RectangleF((float)padding, height, (float)(width - (padding * 2)), (float)(cellHeight / 6.0 * 3)), false);
                        tmplb.Text = "No spa in your favorites".Translate();
                        tmplb.Bold = true;
                        tmplb.SetTextColor(new ARGB(255, 0, 0, 0));
                        tmplb.FontSize = (float)(cellHeight / 6.0 * 2);
                        tmplb.AddToView(CellParent.Cell);
                    }
                }
            }
        }
    }
}
