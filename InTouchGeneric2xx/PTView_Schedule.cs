/*
 * Shows one stored schedule of the device identified by CommonID as a two-section table, with
 * section 0 for Economy entries and section 1 for Filtration entries, and lets the user add, edit,
 * delete or reset entries. Tapping a row or an add button opens a PickerViewScreen overlay, and
 * its Save turns the three picked indices into a SchedulesUnits value. That value goes to
 * InTouch.Interface.ModifySchedules, after which c_schedules is fetched again and the table is
 * refreshed. The MainTable data source reads c_schedules through its parent view, so each change
 * must replace that field before Tbl.Refresh runs. The constructor calls InTouchPauseAI with true,
 * and Dispose calls it again with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Drawing;
using SoldaVan;
using InTouch;
using Zaltatia.UIKit;
using Zaltatia.UIKit.MessageBoxes;
using Dictionary;

namespace InTouch_Generic_2.x.x
{
    /// <summary>
    /// A full-screen view that owns the table, the bottom bar and any picker it opens. It stays
    /// subscribed to the parent context's linker events until Dispose removes the handlers.
    /// </summary>
    public class PTView_Schedule : PTView
    {
        /// <summary>
        /// Scales a 320x480 design layout to the real frame size, and is shared with the table
        /// source and the picker.
        /// </summary>
        Resizer Resizer;
        /// <summary>
        /// Handler delegates are kept in fields so that Dispose can unsubscribe the same instances
        /// it subscribed.
        /// </summary>
        PTViewEventLinker.OnBackFromBackground OnBack;
        PTViewEventLinker.OnGone OnGone;
        PTViewEventLinker.OnBackKey OnBackKey;

        /// <summary>
        /// The schedule at scheduleindex for this device. It is fetched again after every modify or
        /// remove so MainTable shows current data.
        /// </summary>
        public SoldaVan.Schedules c_schedules;
        public int scheduleindex = -1;
        public int editingsection = -1;
        public int editingrow = -1;

        /// <summary>
        /// Kept so that Dispose can pass the same id to InTouchPauseAI when the view goes away.
        /// </summary>
        public string m_commonid = "";

        public PTView_Schedule(PTContext Parent, string CommonID, int ScheduleIndex, RectangleF Frame) : base (Parent, Frame)
        {
            m_commonid = CommonID;

            // Paired with the InTouchPauseAI(false, ...) call in Dispose, so every constructed
            // view must eventually be disposed.
            InTouch.Interface.InTouchPauseAI(true, CommonID);

            scheduleindex = ScheduleIndex;
            // Takes this screen's entry out of the list of all schedules for the device, and that
            // entry is what the table first renders.
            c_schedules = InTouch.Interface.GetAllSchedules(CommonID)[scheduleindex];

            OnBack = delegate
            {
                StartView();
            }; m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

            // When the parent context reports it is gone, the view disposes itself, which also
            // resumes the paused state and unsubscribes.
            OnGone = delegate
            {
                Dispose();
            }; m_parent.Linker.OnGoneEvent += OnGone;

            // Only a visible view reacts to the hardware back key; a hidden one returns at once.
            OnBackKey = delegate
            {
                if (Visible == false)
                {
                    return;
                }
                DismissView();
            }; m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

            // The 320x480 reference size means every Resizer ratio is measured against that
            // layout.
            Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);

            AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));
            var Title = Gecko_Templates.SetTitleUp(Parent, this, Resizer, Dictionary.Extension.Translate(c_schedules.Title));
            AddObj(Title);

            // The table is sized from the view frame, while the data source gets the narrower
            // working zone, which it uses to work out row height.
            var Tbl = Gecko_Templates.MainTableView2(Parent, this, Resizer, this.Frame, true);
            MainTable ds = new MainTable(Parent, this, Resizer, Gecko_Templates.WorkingZone2(Resizer, this.Frame), CommonID);
            Tbl.ForceScroll = true;

            Tbl.SetDataSource(ds);
            AddObj(Tbl);

            // Shared by row taps (edit an existing row) and the add buttons (Row equal to the
            // current count, one past the end). Section 0 edits Economy with an end time; section
            // 1 edits Filtration with a duration, so the picker gets duration and filtration flags
            // set only for section 1.
            Action<int, int> editentry = delegate (int Section, int Row)
            {
                PickerViewScreen picker = new PickerViewScreen(Parent, Frame, Resizer, (Section == 0 ? false : true), CommonID, (Section == 0 ? false : true), Row, scheduleindex);
                picker.AddToView(Parent);

                // selected holds the picker's three column indices: day set, start time slot, and
                // end time slot or duration slot.
                picker.OnClickEvent += new PickerViewScreen.OnClick(delegate (int[] selected)
                {
                    SoldaVan.Schedules.SchedulesUnits rs = new SoldaVan.Schedules.SchedulesUnits();

                    // The cases follow the order of lists[0] in the picker, and reordering either
                    // one breaks the mapping. Weekend is stored as Saturday to Sunday, which wraps
                    // past the week's end. An index outside 0 to 9 matches no case and leaves the
                    // days as constructed.
                    switch (selected[0])
                    {
                        case 0: //EveryDay
                            rs.StartDay = DayOfWeek.Sunday;
                            rs.EndDay = DayOfWeek.Saturday;
                            break;

                        case 1: //Mon-Fri
                            rs.StartDay = DayOfWeek.Monday;
                            rs.EndDay = DayOfWeek.Friday;
                            break;

                        case 2: //Weekend
                            rs.StartDay = DayOfWeek.Saturday;
                            rs.EndDay = DayOfWeek.Sunday;
                            break;

                        case 3: //Sunday
                            rs.StartDay = DayOfWeek.Sunday;
                            rs.EndDay = rs.StartDay;
                            break;

                        case 4: //Monday
                            rs.StartDay = DayOfWeek.Monday;
                            rs.EndDay = rs.StartDay;
                            break;

                        case 5: //Tuesday
                            rs.StartDay = DayOfWeek.Tuesday;
                            rs.EndDay = rs.StartDay;
                            break;

                        case 6: //Wednesday
                            rs.StartDay = DayOfWeek.Wednesday;
                            rs.EndDay = rs.StartDay;
                            break;

                        case 7: //Thursday
                            rs.StartDay = DayOfWeek.Thursday;
                            rs.EndDay = rs.StartDay;
                            break;

                        case 8: //Friday
                            rs.StartDay = DayOfWeek.Friday;
                            rs.EndDay = rs.StartDay;
                            break;

                        case 9: //Saturday
                            rs.StartDay = DayOfWeek.Saturday;
                            rs.EndDay = rs.StartDay;
                            break;
                    }

                    // In the d_one variant the time columns use 10-minute slots, six per hour;
                    // otherwise they use 30-minute slots, two per hour.
                    if (Const.VersionType == "d_one")
                    {
                        // Slot to time: selected[1] / 6 gives the hour and the remainder times 10
                        // gives the minutes. For example slot 27 gives 4 hours and 3*10 = 30
                        // minutes, so 04:30.
                        rs.StartHour = new TimeSpan(selected[1] / 6, (selected[1] - selected[1] / 6 * 6) * 10, 0);
                        if (Section == 0)
                        {
                            rs.EndHour = new TimeSpan(selected[2] / 6, (selected[2] - (selected[2] / 6) * 6) * 10, 0);
                        }
                        else
                        {
                            // The duration list starts at 0:10 (the 0:00 entry is skipped), so
                            // slot k means (k+1)*10 minutes. Slot 5 adds 60 minutes, and the last
                            // slot, 143 ("24h"), adds 1440 minutes, so EndHour lands a full day
                            // later.
                            rs.EndHour = rs.StartHour.Add(new TimeSpan(0, (selected[2] + 1) * 10, 0));
                        }
                    }
                    else
                    {
                        // Slot to time with 30-minute steps: slot 9 gives 9 / 2 = 4 hours and
                        // remainder 1 * 30 = 30 minutes, so 04:30.
                        rs.StartHour = new TimeSpan(selected[1] / 2, (selected[1] - (selected[1] / 2) * 2) * 30, 0);
                        if (Section == 0)
                        {
                            rs.EndHour = new TimeSpan(selected[2] / 2, (selected[2] - (selected[2] / 2) * 2) * 30, 0);
                        }
                        else
                        {
                            // The duration list starts at 0.5h, so slot k adds (k+1)*30 minutes.
                            // Slot 0 is 30 minutes, slot 1 is 60, and slot 47 ("24h") is 1440.
                            rs.EndHour = rs.StartHour.Add(new TimeSpan(0, (selected[2] + 1) * 30, 0));
                        }
                    }

                    // The bool picks the Filtration list (true) or the Economy list (false). Row
                    // may be one past the end when an entry is being added.
                    InTouch.Interface.ModifySchedules(CommonID, Section == 0 ? false : true, ScheduleIndex, Row, rs);
                    // After the change, the schedule is fetched again before Refresh so the data
                    // source reads new data, and only then does the picker fade out and get
                    // disposed.
                    PTInvokeOnUIThread(delegate { c_schedules = InTouch.Interface.GetAllSchedules(CommonID)[scheduleindex]; Tbl.Refresh(Parent); picker.AnimFadeOut(0, 0.2, delegate { picker.Dispose(); }); });
                });

                // The picker is faded in only after the save handler is attached.
                picker.AnimFadeIn(100, 0.2);
            };
            // A tap on any row, including the "No schedule" placeholder row 0, opens the editor
            // for that section and row.
            Tbl.OnSelectEvent += editentry.Invoke;
            // The edit accessory triggers deletion. Placeholder rows carry no accessory, so only
            // real entries reach this handler.
            Tbl.OnAccessorySelectEvent += delegate (int Section, int Row)
            {
                PTAlertView confirm;
                // A stronger warning is shown when the one remaining Filtration entry is about to
                // be removed.
                if (c_schedules.Filtration.Count == 1 && Section != 0)
                {
                    confirm = new PTAlertView(Parent, Frame, Dictionary.Extension.Translate("Delete schedule"), Dictionary.Extension.Translate("You're about to remove your last Filtration entry. Are you sure you want to delete it?"),
                                            Dictionary.Extension.Translate("No"), new string[] { Dictionary.Extension.Translate("Yes") });                    
                }
                else
                {
                    confirm = new PTAlertView(Parent, Frame, Dictionary.Extension.Translate("Delete schedule"), Dictionary.Extension.Translate("Are you sure you want to delete the present schedule entry?"),
                                            Dictionary.Extension.Translate("No"), new string[] { Dictionary.Extension.Translate("Yes") });
                }

                confirm.OnClickEvent += delegate (int ButtonIndex)
                {
                    // Button index 0 is the "No" cancel button and 1 is the single extra "Yes"
                    // button.
                    if (ButtonIndex == 1)
                    {
                        // After removal the schedule is fetched again and the table refreshed so
                        // the deleted row disappears and later row indices shift down.
                        InTouch.Interface.RemoveSchedules(CommonID, Section == 0 ? false : true, ScheduleIndex, Row);
                        PTInvokeOnUIThread(delegate { c_schedules = InTouch.Interface.GetAllSchedules(CommonID)[scheduleindex]; Tbl.Refresh(Parent); });
                    }
                };
            };

            // Bottom bar tags: 0 adds Economy, 1 closes and applies, 2 resets to factory settings,
            // 3 adds Filtration.
            PTNavBar fastBar = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
            fastBar.SetItems(new PTNavBar.Item[] { new PTNavBar.Item(Dictionary.Extension.Translate("Add Economy"), "icons/icn_addecon.png", 0),
                                                    new PTNavBar.Item(Dictionary.Extension.Translate("Close"), "icons/icn_close.png", 1),
                                                    new PTNavBar.Item(Dictionary.Extension.Translate("Factory settings"), "icons/icn_back.png", 2),
                                                    new PTNavBar.Item(Dictionary.Extension.Translate("Add Filtration"), "icons/icn_addfilt.png", 3)});
            AddObj(fastBar);

            fastBar.AddToView(Parent);

            fastBar.OnClickEvent += delegate (int itemtag)
            {
                PTInvokeOnUIThread(delegate
                {
                    if (itemtag == 1)
                    {
                        // The close action reads the device object directly. If the device can no
                        // longer be found, the view is disposed without applying anything.
                        SoldaVan.InTouch ic = (SoldaVan.InTouch)DradaLix.Devices.GetDevice(CommonID);

                        if (ic == null)
                        {
                            Dispose();
                            return;
                        }

                        // The Filtration check uses the device's in-memory copy of the schedule
                        // rather than c_schedules.
                        if (ic.Scheduling.SchedulesInMemory[scheduleindex].Filtration.Count == 0)
                        {
                            PTAlertView confirm = new PTAlertView(Parent, Frame, Dictionary.Extension.Translate("No Filtration"), Dictionary.Extension.Translate("You're about to set a schedule without Filtration time involved. No Filtration will be done if you select this. Are you sure?"),
                                                    Dictionary.Extension.Translate("No"), new string[] { Dictionary.Extension.Translate("Yes") });
                            confirm.OnClickEvent += delegate (int ButtonIndex)
                            {
                                if (ButtonIndex == 1)
                                {
                                    // Applying runs UpdateSchedules, then UpdateCurrentSchedules
                                    // for this schedule index, then dismisses the schedules menu
                                    // behind this view and this view itself.
                                    InTouch.Interface.UpdateSchedules(CommonID);
                                    InTouch.Interface.UpdateCurrentSchedules(CommonID, scheduleindex, true);
                                    ((PTView_SchedulesMenu)BackView).DismissView();
                                    DismissView();
                                }
                            };
                        }
                        else
                        {
                            InTouch.Interface.UpdateSchedules(CommonID);
                            InTouch.Interface.UpdateCurrentSchedules(CommonID, scheduleindex, true);
                            ((PTView_SchedulesMenu)BackView).DismissView();
                            DismissView();
                        }
                    }

                    if (itemtag == 0)
                    {
                        // The limit counts Economy and Filtration entries together against the
                        // device maximum. Row Economy.Count is one past the last entry, so the
                        // picker opens on a blank unit.
                        if ((c_schedules.Economy.Count + c_schedules.Filtration.Count) < InTouch.Interface.maxschedules(CommonID))
                        {
                            editentry(0, c_schedules.Economy.Count);
                        }
                        else
                        {
                            new PTAlertView(Parent, Frame, Dictionary.Extension.Translate("Cannot add more schedule entries"), Dictionary.Extension.Translate("Sorry, you have reached the maximum number of entries."),
                                                    Dictionary.Extension.Translate("Ok"), null);
                        }
                    }

                    if (itemtag == 2)
                    {
                        // The variant flag passed is 1 for d_one and 0 otherwise.
                        InTouch.Interface.DefaultSchedules(CommonID, scheduleindex, (Const.VersionType == "d_one" ? 1 : 0));
                        Tbl.Refresh(Parent);
                    }

                    if (itemtag == 3)
                    {
                        // Same combined limit as the Economy add, but a new Filtration row is
                        // opened at index Filtration.Count.
                        if ((c_schedules.Economy.Count + c_schedules.Filtration.Count) < InTouch.Interface.maxschedules(CommonID))
                        {
                            editentry(1, c_schedules.Filtration.Count);
                        }
                        else
                        {
                            new PTAlertView(Parent, Frame, Dictionary.Extension.Translate("Cannot add more schedule entries"), Dictionary.Extension.Translate("Sorry, you have reached the maximum number of entries."),
                                                    Dictionary.Extension.Translate("Ok"), null);
                        }
                    }
                });
            };
        }

        private void HandleOnBackKeyPressedEvent()
        {

        }

        /// <summary>
        /// base.Dispose runs first, then the paused state is released and the three linker handlers
        /// are detached so a disposed view no longer receives back, gone or back-key events.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            InTouch.Interface.InTouchPauseAI(false, m_commonid);

            m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
            m_parent.Linker.OnGoneEvent -= OnGone;
            m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;

            OnBack = null;
            OnGone = null;
        }

        /// <summary>
        /// The view behind is made visible before the fade so it shows through. Dispose runs only
        /// after the 0.2 second fade completes.
        /// </summary>
        public void DismissView()
        {
            PTInvokeOnUIThread(delegate
            {
                BackView.Visible = true;
                AnimFadeOut(0f, 0.2, delegate
                {
                    Dispose();
                    BackView.Visible = true;
                });
            });
        }

        public void StartView()
        {

        }

        /// <summary>
        /// Table data source for the schedule view. Each call reads m_ParentView.c_schedules, so
        /// rows always mirror the parent's latest fetch. Sections: 0 is Economy, 1 is Filtration.
        /// </summary>
        private class MainTable : PTTableView.PTTblViewDataSource
        {
            PTContext m_parent;

            float cellHeight = 50;
            public bool saving = false;
            /// <summary>
            /// Number of whole rows that fit in the frame. It is worked out in the constructor and
            /// used to spread the height evenly.
            /// </summary>
            int meancell = 6;
            float width = 320;

            string m_commonid = "";

            Resizer t_resizer;

            PTView_Schedule m_ParentView;
            public MainTable(PTContext Parent, PTView_Schedule ParentView, Resizer Resizer, RectangleF Frame, string CommonID)
            {
                m_parent = Parent;
                m_commonid = CommonID;

                m_ParentView = ParentView;

                // Minimum row height is 0.3 of the screen DPI value.
                float minhight = (float)(0.3 * Resizer.ScreenDPI);

                // Row height: start at one eighth of the frame, raise it to the minimum, count
                // whole rows that fit, then use 90% of the frame divided by that count. Height 400
                // at DPI 160 gives 50, then 8 rows, then 45. At DPI 320 the minimum is 96, giving
                // 4 rows, then 90.
                cellHeight = (float)(Frame.Height / 8.0f);
                if (cellHeight < minhight)
                {
                    cellHeight = minhight;
                }

                meancell = (int)(Frame.Height / cellHeight);
                width = Frame.Width;

                t_resizer = Resizer;

                cellHeight = (float)((Frame.Height / (double)meancell) * 0.9);
            }

            public override float RowHeight(int Section, int Row)
            {
                return cellHeight;
            }

            public override float HeaderHeight(int Section)
            {
                // Section headers are half a row tall.
                return cellHeight / 2;
            }

            public override void GetHeader(int Section, CellDefinition CellParent)
            {
                // Small top offset used by the right-hand header labels.
                float titledim = cellHeight * 0.1f;

                // Header columns share the scaled width minus 1.15 row heights: one third for the
                // title, and two thirds split into tenths (timedim), with 4 tenths for Start and 5
                // for End or Duration.
                PTLabel title = new PTLabel(m_parent, new RectangleF(cellHeight * 0.3f, 0, (float)((t_resizer.WRatio * 320.0 - cellHeight * 1.15) / 3.0), cellHeight * 0.5f), false);
                title.FontSize = title.Frame.Height * 0.6f;
                title.SetTextColor(new ARGB(255, 0, 0, 0));
                title.AddToView(CellParent.Cell);
                title.Bold = true;
                title.SetTextAlignement(PTLabel.TextAlignement.LEFT);

                if (Section == 0)
                {
                    title.Text = Dictionary.Extension.Translate("Economy");
                }
                else
                {
                    title.Text = Dictionary.Extension.Translate("Filtration");
                }

                // A second copy of the title, white and shifted one pixel up and left, drawn over
                // the black one.
                PTLabel title2 = new PTLabel(m_parent, new RectangleF(title.Frame.X - 1, -1, (float)((t_resizer.WRatio * 320.0 - cellHeight * 1.15) / 3.0), cellHeight * 0.5f), false);
                title2.FontSize = title.Frame.Height * 0.6f;
                title2.SetTextColor(new ARGB(255, 255, 255, 255));
                title2.AddToView(CellParent.Cell);
                title2.Bold = true;
                title2.SetTextAlignement(PTLabel.TextAlignement.LEFT);

                // Same tenth-of-two-thirds unit that GetCell uses, so header captions line up with
                // the row columns.
                float timedim = (float)(((t_resizer.WRatio * 320.0 - cellHeight * 1.15) / 3.0 * 2.0) / 10);
                PTLabel when = new PTLabel(m_parent, new RectangleF(title.Frame.X + title.Frame.Width, titledim, timedim * 4, cellHeight * 0.4f), false);
                when.FontSize = when.Frame.Height * 0.6f;
                when.SetTextColor(new ARGB(255, 0, 0, 0));
                // On iOS the black Start caption is never added to the cell; only the grey copy
                // below is shown.
                if (Zaltatia.HardwareKit.PTHardwareInfos.OSType() != "IOS")
                {
                    when.AddToView(CellParent.Cell);
                }
                when.SetTextAlignement(PTLabel.TextAlignement.RIGHT);

                PTLabel when2 = new PTLabel(m_parent, new RectangleF(title.Frame.X + title.Frame.Width - 1, titledim - 1, timedim * 4, cellHeight * 0.4f), false);
                when2.FontSize = when.Frame.Height * 0.6f;
                when2.SetTextColor(new ARGB(255, 72, 72, 72));
                when2.AddToView(CellParent.Cell);
                when2.SetTextAlignement(PTLabel.TextAlignement.RIGHT);

                // toFrame is the one-tenth gap where a row shows "to" or "for", and the End or
                // Duration caption starts right after it.
                RectangleF toFrame = new RectangleF(when.Frame.X + when.Frame.Width, cellHeight * 0.35f, timedim, cellHeight * 0.3f);
                PTLabel to = new PTLabel(m_parent, new RectangleF(toFrame.X + toFrame.Width, titledim, timedim * 5, cellHeight * 0.4f), false);
                to.FontSize = to.Frame.Height * 0.6f;
                to.SetTextColor(new ARGB(255, 0, 0, 0));
                if (Zaltatia.HardwareKit.PTHardwareInfos.OSType() != "IOS")
                {
                    to.AddToView(CellParent.Cell);
                }

                to.SetTextAlignement(PTLabel.TextAlignement.RIGHT);

                PTLabel to2 = new PTLabel(m_parent, new RectangleF(toFrame.X + toFrame.Width - 1, titledim - 1, timedim * 5, cellHeight * 0.4f), false);
                to2.FontSize = to.Frame.Height * 0.6f;
                to2.SetTextColor(new ARGB(255, 72, 72, 72));
                to2.AddToView(CellParent.Cell);
                to2.SetTextAlignement(PTLabel.TextAlignement.RIGHT);

                if (Section == 0)
                {
                    title2.Text = Dictionary.Extension.Translate("Economy");
                    when.Text = Dictionary.Extension.Translate("Start");
                    when2.Text = Dictionary.Extension.Translate("Start");

                    // On iOS the caption is padded to 7 characters, and on major OS version 7 or
                    // later the captions are shifted left by fractions of the row height. Other
                    // platforms pad to 15 characters.
                    if (Zaltatia.HardwareKit.PTHardwareInfos.OSType() == "IOS")
                    {
                        to.Text = ((Dictionary.Extension.Translate("End"))).PadRight(7, ' ');
                        to2.Text = ((Dictionary.Extension.Translate("End"))).PadRight(7, ' ');

                        // The major version is the text before the first dot of OSVersion,
                        // converted to a number.
                        if (Convert.ToInt16(Zaltatia.HardwareKit.PTHardwareInfos.OSVersion().Split('.')[0]) >= 7)
                        {
                            to.Frame = new RectangleF(toFrame.X + toFrame.Width - cellHeight * 0.4f, titledim, timedim * 5, cellHeight * 0.4f);
                            to2.Frame = new RectangleF(toFrame.X + toFrame.Width - cellHeight * 0.4f, titledim, timedim * 5, cellHeight * 0.4f);
                            when.Frame = new RectangleF(title.Frame.X + title.Frame.Width - cellHeight * 0.17f, titledim, timedim * 4, cellHeight * 0.4f);
                            when2.Frame = new RectangleF(title.Frame.X + title.Frame.Width - cellHeight * 0.17f, titledim, timedim * 4, cellHeight * 0.4f);
                        }
                    }
                    else
                    {
                        to.Text = ((Dictionary.Extension.Translate("End"))).PadRight(15, ' ');
                        to2.Text = ((Dictionary.Extension.Translate("End"))).PadRight(15, ' ');
                    }

                    bool h = Interface.InTouchCurrentlyIn24Hr(m_commonid);
                }
                else
                {
                    title2.Text = Dictionary.Extension.Translate("Filtration");
                    when.Text = Dictionary.Extension.Translate("Start");
                    when2.Text = Dictionary.Extension.Translate("Start");

                    // Same iOS padding and version-dependent shifts as the Economy header, but
                    // captioned Duration.
                    if (Zaltatia.HardwareKit.PTHardwareInfos.OSType() == "IOS")
                    {
                        to.Text = (Dictionary.Extension.Translate("Duration")).PadRight(7, ' ');
                        to2.Text = (Dictionary.Extension.Translate("Duration")).PadRight(7, ' ');

                        if (Convert.ToInt16(Zaltatia.HardwareKit.PTHardwareInfos.OSVersion().Split('.')[0]) >= 7)
                        {
                            to.Frame = new RectangleF(toFrame.X + toFrame.Width - cellHeight * 0.4f, titledim, timedim * 5, cellHeight * 0.4f);
                            to2.Frame = new RectangleF(toFrame.X + toFrame.Width - cellHeight * 0.4f, titledim, timedim * 5, cellHeight * 0.4f);
                            when.Frame = new RectangleF(title.Frame.X + title.Frame.Width - cellHeight * 0.17f, titledim, timedim * 4, cellHeight * 0.4f);
                            when2.Frame = new RectangleF(title.Frame.X + title.Frame.Width - cellHeight * 0.17f, titledim, timedim * 4, cellHeight * 0.4f);
                        }
                    }
                    else
                    {
                        to.Text = (Dictionary.Extension.Translate("Duration")).PadRight(15, ' ');
                        to2.Text = (Dictionary.Extension.Translate("Duration")).PadRight(15, ' ');
                    }

                    bool h = Interface.InTouchCurrentlyIn24Hr(m_commonid);
                }
            }

            /// <summary>
            /// An empty section still reports one row so GetCell can draw the "No schedule (Add
            /// one)" placeholder.
            /// </summary>
            public override int RowInSection(int Section)
            {
                if (Section == 0)
                {
                    if (m_ParentView.c_schedules.Economy.Count > 0)
                    {
                        return m_ParentView.c_schedules.Economy.Count;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    if (m_ParentView.c_schedules.Filtration.Count > 0)
                    {
                        return m_ParentView.c_schedules.Filtration.Count;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }

            /// <summary>
            /// Fixed: Economy and Filtration.
            /// </summary>
            public override int SectionCount()
            {
                return 2;
            }

            public override bool Clickable(int Section, int Row)
            {
                return true;
            }

            /// <summary>
            /// Builds one row from four labels laid left to right (day range, start time,
            /// "to"/"for", and end time or duration), then fills them from the schedule unit at
            /// Row.
            /// </summary>
            public override void GetCell(int Section, int Row, CellDefinition CellParent)
            {
                // timedim is one tenth of two thirds of the width left after 1.15 row heights, so
                // with width 320 and row 40 it is (320 - 46) / 3 * 2 / 10, about 18.3.
                float timedim = (float)(((t_resizer.WRatio * 320.0 - cellHeight * 1.15) / 3.0 * 2.0) / 10);

                CellParent.Accessory = AccessoryType.EDIT;
                CellParent.SetBackGround(new ARGB(80, 255, 255, 255));

                PTLabel range = new PTLabel(m_parent, new RectangleF(cellHeight * 0.15f, cellHeight * 0.3f, (float)((t_resizer.WRatio * 320.0 - cellHeight * 1.15) / 3.0), cellHeight * 0.4f), false);
                range.FontSize = range.Frame.Height * 0.6f;
                range.SetTextColor(new ARGB(255, 0, 0, 0));
                range.AddToView(CellParent.Cell);
                range.SetTextAlignement(PTLabel.TextAlignement.LEFT);

                PTLabel when = new PTLabel(m_parent, new RectangleF(range.Frame.X + range.Frame.Width, cellHeight * 0.3f, timedim * 4, cellHeight * 0.4f), false);
                when.FontSize = when.Frame.Height * 0.6f;
                when.SetTextColor(new ARGB(255, 0, 0, 0));
                when.AddToView(CellParent.Cell);

                PTLabel range2 = new PTLabel(m_parent, new RectangleF(when.Frame.X + when.Frame.Width, cellHeight * 0.3f, (float)(timedim), cellHeight * 0.4f), false);
                range2.FontSize = range2.Frame.Height * 0.6f;
                range2.SetTextColor(new ARGB(255, 0, 0, 0));
                range2.AddToView(CellParent.Cell);
                range2.SetTextAlignement(PTLabel.TextAlignement.RIGHT);

                // The info label starts halfway across the connector label, so the two overlap by
                // half a tenth.
                PTLabel infos = new PTLabel(m_parent, new RectangleF(range2.Frame.X + range2.Frame.Width / 2, cellHeight * 0.3f, timedim * 5, cellHeight * 0.4f), false);
                infos.FontSize = infos.Frame.Height * 0.6f;
                infos.SetTextColor(new ARGB(255, 0, 0, 0));
                infos.AddToView(CellParent.Cell);

                when.SetTextAlignement(PTLabel.TextAlignement.RIGHT);
                range2.SetTextAlignement(PTLabel.TextAlignement.RIGHT);
                infos.SetTextAlignement(PTLabel.TextAlignement.RIGHT);

                CellParent.Accessory = AccessoryType.EDIT;

                SoldaVan.Schedules.SchedulesUnits thisunit;

                if (Section == 0)
                {
                    // Placeholder row: the range label is widened to the full text width and the
                    // edit accessory is removed so deletion cannot target a row that does not
                    // exist.
                    if (m_ParentView.c_schedules.Economy.Count == 0)
                    {
                        range.Frame = new RectangleF(cellHeight * 0.15f, cellHeight * 0.3f, (float)(t_resizer.WRatio * 320.0 - cellHeight * 1.15), cellHeight * 0.4f);
                        range.Text = Dictionary.Extension.Translate("No schedule (Add one)");
                        CellParent.Accessory = AccessoryType.NONE;
                        return;
                    }

                    range2.Text = Dictionary.Extension.Translate("to");
                    thisunit = m_ParentView.c_schedules.Economy[Row];
                }
                else
                {
                    if (m_ParentView.c_schedules.Filtration.Count == 0)
                    {
                        range.Frame = new RectangleF(cellHeight * 0.15f, cellHeight * 0.3f, (float)(t_resizer.WRatio * 320.0 - cellHeight * 1.15), cellHeight * 0.4f);
                        range.Text = Dictionary.Extension.Translate("No schedule (Add one)");
                        CellParent.Accessory = AccessoryType.NONE;
                        return;
                    }

                    // For Filtration the connector label is wider and shorter, reads "for", and is
                    // centred-left.
                    range2.Frame = new RectangleF(when.Frame.X + when.Frame.Width, cellHeight * 0.35f, (float)(timedim * 1.5), cellHeight * 0.3f);

                    range2.SetTextAlignement(PTLabel.TextAlignement.LEFTCTR);
                    range2.Text = Dictionary.Extension.Translate("for");

                    thisunit = m_ParentView.c_schedules.Filtration[Row];
                }

                // Same start and end day means a single day, shown by its translated enum name.
                if (thisunit.StartDay == thisunit.EndDay)
                {
                    //Once
                    range.Text = Dictionary.Extension.Translate(thisunit.StartDay.ToString());
                }
                else
                {
                    // Sunday to Saturday is shown as "Every day" and Saturday to Sunday as
                    // "Weekend". Any other span uses the first three characters of each translated
                    // day, e.g. Monday to Friday gives "Mon-Fri".
                    if (thisunit.StartDay == DayOfWeek.Sunday && thisunit.EndDay == DayOfWeek.Saturday)
                    {
                        range.Text = Dictionary.Extension.Translate("Every day");
                    }
                    else if (thisunit.StartDay == DayOfWeek.Saturday && thisunit.EndDay == DayOfWeek.Sunday)
                    {
                        range.Text = Dictionary.Extension.Translate("Weekend");
                    }
                    else
                    {
                        range.Text = Dictionary.Extension.Translate(thisunit.StartDay.ToString()).Substring(0, 3) + "-" + Dictionary.Extension.Translate(thisunit.EndDay.ToString()).Substring(0, 3);
                    }
                }

                when.Text = Translators.UnitConverter.ShowTime(thisunit.StartHour.Hours, thisunit.StartHour.Minutes, Interface.InTouchCurrentlyIn24Hr(m_commonid));

                if (Section == 0)
                {
                    // An end stored at minute 58 is shown as the next whole hour. For example
                    // 23:58 becomes 24:00, which is one day, so a day is subtracted to give 00:00.
                    // This modifies thisunit, the unit held in c_schedules.
                    if (thisunit.EndHour.Minutes == 58)
                    {
                        thisunit.EndHour = new TimeSpan(0, thisunit.EndHour.Hours + 1, 0, 0);
                        if (thisunit.EndHour.Days == 1)
                        {
                            thisunit.EndHour = thisunit.EndHour.Subtract(new TimeSpan(1, 0, 0, 0));
                        }
                    }

                    // An end at minute 28 is shown as half past, e.g. 10:28 becomes 10:30.
                    if (thisunit.EndHour.Minutes == 28)
                    {
                        thisunit.EndHour = thisunit.EndHour.Add(new TimeSpan(0, 2, 0));
                    }

                    infos.Text = Translators.UnitConverter.ShowTime(thisunit.EndHour.Hours, thisunit.EndHour.Minutes, Interface.InTouchCurrentlyIn24Hr(m_commonid));

                    // When the end equals the start the entry spans a full day, so "(+1)" is
                    // appended.
                    if (thisunit.EndHour == thisunit.StartHour)
                    {
                        infos.Text = infos.Text + "(+1)";
                    }
                }
                else
                {
                    SoldaVan.Schedules.SchedulesUnits rs = thisunit;
                    // Duration from end minus start with borrows. For 22:30 to 01:00: hr = -21 and
                    // min = -30, then hr = -22 and min = 30, then hr = 2, so 2.5h. A -2 minute gap
                    // counts as 0, e.g. 10:30 to 11:28 gives 1h.
                    int hr = Convert.ToInt32(rs.EndHour.Hours - rs.StartHour.Hours);
                    int min = Convert.ToInt32(rs.EndHour.Minutes - rs.StartHour.Minutes);
                    if (min == -2)
                    {
                        min = 0;
                    }
                    if (min < 0)
                    {
                        hr--;
                        min = 60 + min;
                    }
                    if (hr < 0)
                    {
                        hr = 24 + hr;
                    }
                    // A 58-minute remainder rounds up, e.g. 10:00 to 10:58 gives 1h.
                    if (min == 58)
                    {
                        min = 0;
                        hr++;
                    }
                    // Equal start and end times (hr 0, min 0) mean a full 24h duration.
                    if ((hr * 60 + min) <= 0)
                    {
                        hr = 24 + hr;
                    }

                    // d_one shows hours plus two-digit minutes, e.g. 1h30. Otherwise any non-zero
                    // minute is shown as ".5h", e.g. 1.5h.
                    if (Const.VersionType == "d_one")
                    {
                        infos.Text =
                            hr.ToString()
                            + "h"
                            + min.ToString("00");
                    }
                    else
                    {
                        if (min == 0)
                        {
                            infos.Text =
                            hr.ToString()
                            + "h";
                        }
                        else
                        {
                            infos.Text =
                            hr.ToString()
                            + ".5h";
                        }
                    }

                    // For a purge-only device the duration is replaced by "N/A".
                    if (Interface.DeviceIsPurgeOnly(m_commonid))
                    {
                        infos.Text = Dictionary.Extension.Translate("N/A");
                    }
                }
            }
        }

        /// <summary>
        /// Overlay with a dimmed background, a three-column chooser and Cancel/Save buttons. It
        /// preselects the columns from the existing entry at index, and on Save it passes the
        /// chosen indices to OnClickEvent without closing itself; the owner disposes it.
        /// </summary>
        public class PickerViewScreen : PTView
        {
            PTViewEventLinker.OnBackFromBackground OnBack;
            PTViewEventLinker.OnGone OnGone;
            PTViewEventLinker.OnBackKey OnBackKey;

            /// <summary>
            /// Detaches linker handlers before base disposal so the overlay stops reacting to
            /// back-key and gone events.
            /// </summary>
            public override void Dispose()
            {
                m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
                m_parent.Linker.OnGoneEvent -= OnGone;
                m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;

                base.Dispose();
            }

            public delegate void OnClick(int[] selected);
            public event OnClick OnClickEvent;

            public PickerViewScreen(PTContext Parent, RectangleF Frame, Resizer Resizer, bool duration, string commonid, bool filtration, int index, int scheduleindex) : base(Parent, Frame)
            {
                SoldaVan.Schedules.SchedulesUnits schedule = null;

                OnGone = delegate
                {
                    Dispose();
                }; m_parent.Linker.OnGoneEvent += OnGone;

                OnBackKey = delegate
                {
                    if (Visible == false)
                    {
                        return;
                    }
                    Dispose();
                }; m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

                // An index past the end of the chosen list (adding a new entry) leaves schedule
                // null, and a blank unit is used below.
                if (filtration)
                {
                    if (Interface.GetAllSchedules(commonid)[scheduleindex].Filtration.Count > index)
                    {
                        schedule = Interface.GetAllSchedules(commonid)[scheduleindex].Filtration[index];
                    }
                }
                else
                {
                    if (Interface.GetAllSchedules(commonid)[scheduleindex].Economy.Count > index)
                    {
                        schedule = Interface.GetAllSchedules(commonid)[scheduleindex].Economy[index];
                    }
                }

                PTImage tbg = new PTImage(Parent, Frame, true, false, false);
                tbg.BackgroundColor = new ARGB(80, 0, 0, 0);
                tbg.AddToView(Parent);
                 AddObj(tbg);

                int[] position = new int[3];
                // Column widths split 80% of the frame width as 40%, 30% and 30%.
                float[] widths = { Frame.Width * 0.8f / (10) * 4, Frame.Width * 0.8f / (10) * 3, Frame.Width * 0.8f / (10) * 3 };
                List<string>[] lists = { new List<string>(), new List<string>(), new List<string>() };

                // Order must match the switch on selected[0] in the owner's save handler: 0 every
                // day, 1 Mon-Fri, 2 weekend, then Sunday through Saturday as 3 to 9.
                lists[0].Add(Dictionary.Extension.Translate("Every day"));
                lists[0].Add(Dictionary.Extension.Translate("Mon-Fri"));
                lists[0].Add(Dictionary.Extension.Translate("Weekend"));
                lists[0].Add(Dictionary.Extension.Translate("Sunday"));
                lists[0].Add(Dictionary.Extension.Translate("Monday"));
                lists[0].Add(Dictionary.Extension.Translate("Tuesday"));
                lists[0].Add(Dictionary.Extension.Translate("Wednesday"));
                lists[0].Add(Dictionary.Extension.Translate("Thursday"));
                lists[0].Add(Dictionary.Extension.Translate("Friday"));
                lists[0].Add(Dictionary.Extension.Translate("Saturday"));

                if (schedule == null)
                {
                    schedule = new SoldaVan.Schedules.SchedulesUnits(); ;
                }

                // The combined spans are tested before single days because their StartDay would
                // otherwise match a single-day case first.
                if (schedule.StartDay == DayOfWeek.Sunday && schedule.EndDay == DayOfWeek.Saturday)
                {
                    position[0] = 0;
                }
                else if (schedule.StartDay == DayOfWeek.Saturday && schedule.EndDay == DayOfWeek.Sunday)
                {
                    position[0] = 2;
                }
                else if (schedule.StartDay == DayOfWeek.Monday && schedule.EndDay == DayOfWeek.Friday)
                {
                    position[0] = 1;
                }
                else if (schedule.StartDay == DayOfWeek.Sunday)
                {
                    position[0] = 3;
                }
                else if (schedule.StartDay == DayOfWeek.Monday)
                {
                    position[0] = 4;
                }
                else if (schedule.StartDay == DayOfWeek.Tuesday)
                {
                    position[0] = 5;
                }
                else if (schedule.StartDay == DayOfWeek.Wednesday)
                {
                    position[0] = 6;
                }
                else if (schedule.StartDay == DayOfWeek.Thursday)
                {
                    position[0] = 7;
                }
                else if (schedule.StartDay == DayOfWeek.Friday)
                {
                    position[0] = 8;
                }
                else if (schedule.StartDay == DayOfWeek.Saturday)
                {
                    position[0] = 9;
                }

                string startstr = Translators.UnitConverter.ShowTime(schedule.StartHour.Hours, schedule.StartHour.Minutes, Interface.InTouchCurrentlyIn24Hr(commonid));
                string endstr   = Translators.UnitConverter.ShowTime(schedule.EndHour.Hours, schedule.EndHour.Minutes, Interface.InTouchCurrentlyIn24Hr(commonid));

                // Current duration by the same borrow rule as the table. Equal start and end gives
                // 24h; for 22:30 to 01:00, min borrows to 30 and hr becomes -22, which the next
                // check turns into 2, so "2.5h".
                int hr = Convert.ToInt32(schedule.EndHour.Hours - schedule.StartHour.Hours);
                int min = Convert.ToInt32(schedule.EndHour.Minutes - schedule.StartHour.Minutes);
                if (min < 0)
                {
                    hr--;
                    min = 60 + min;
                }
                if (hr == 0 && min == 0)
                {
                    hr = 24;
                }
                if ((hr * 60 + min) <= 0)
                {
                    hr = 24 + hr;
                }

                // Any minute value other than 30 leaves the plain "Nh" form.
                string durstr = hr + "h";
                if (min == 30)
                    durstr = hr + ".5h";

                if (Const.VersionType == "d_one")
			 	{
                    durstr = hr
                       + "h"
                       + min.ToString("00");
                }

                // Start-time slots: six per hour at 10-minute steps for d_one (144 entries),
                // otherwise two per hour (48 entries). The owner's slot arithmetic depends on this
                // order.
                for (int i = 0; i < 24; i++)
                {
                    if (Const.VersionType == "d_one")
                    {
                        for (int j = 0; j < 60; j += 10)
                        {
                            DateTime d = new DateTime(1, 1, 1, i, j, 0);
                            lists[1].Add(Translators.UnitConverter.ShowTime(d.TimeOfDay.Hours, d.TimeOfDay.Minutes, Interface.InTouchCurrentlyIn24Hr(commonid)));
                        }
                    }
                    else
                    {
                        DateTime d = new DateTime(1, 1, 1, i, 0, 0);
                        lists[1].Add(Translators.UnitConverter.ShowTime(d.TimeOfDay.Hours, d.TimeOfDay.Minutes, Interface.InTouchCurrentlyIn24Hr(commonid)));

                        d = new DateTime(1, 1, 1, i, 30, 0);
                        lists[1].Add(Translators.UnitConverter.ShowTime(d.TimeOfDay.Hours, d.TimeOfDay.Minutes, Interface.InTouchCurrentlyIn24Hr(commonid)));
                    }
                }

                // Preselects by matching the formatted start text; IndexOf returns -1 if no slot
                // has the same text.
                position[1] = lists[1].IndexOf(startstr);

                if (duration)
                {
                    // A purge-only device gets a single "N/A" duration entry.
                    if (Interface.DeviceIsPurgeOnly(commonid))
                    {
                        lists[2].Add(Dictionary.Extension.Translate("N/A"));
                    }
                    else
                    {
                        for (int i = 0; i < 24; i++)
                        {
                            if (Const.VersionType == "d_one")
                            {
                                for (int j = 0; j < 60; j += 10)
                                {
                                    // Skips 0:00 so the first duration slot is 0:10, matching
                                    // (slot+1)*10 minutes in the owner.
                                    if (j != 0 || i!= 0)
                                    {
                                        DateTime d = new DateTime(1, 1, 1, i, j, 0);
                                        lists[2].Add(Translators.UnitConverter.ShowTime(d.TimeOfDay.Hours, d.TimeOfDay.Minutes, true));
                                    }
                                }
                            }
                            else
                            {
                                DateTime d = new DateTime(1, 1, 1, i, 0, 0);
                                // Skips "0h" so the list runs 0.5h, 1h, 1.5h and so on, matching
                                // (slot+1)*30 minutes in the owner.
                                if (i > 0)
                                    lists[2].Add(d.TimeOfDay.Hours.ToString() + "h");
                                if (i != 24)
                                {
                                    d = new DateTime(1, 1, 1, i, 30, 0);
                                    lists[2].Add(d.TimeOfDay.Hours.ToString() + ".5h");
                                }
                            }
                        }

                        // A final 24h entry closes the list: index 143 for d_one and 47 otherwise.
                        lists[2].Add("24h");
                    }
                    // Preselects the duration by matching durstr text, giving -1 if nothing
                    // matches.
                    position[2] = lists[2].IndexOf(durstr);
                }
                else
                {
                    // End-time slots use the same grid as start times, so the owner decodes them
                    // with the same /6 or /2 arithmetic.
                    for (int i = 0; i < 24; i++)
                    {
                        if (Const.VersionType == "d_one")
                        {
                            for (int j = 0; j < 60; j += 10)
                            {
                                DateTime d = new DateTime(1, 1, 1, i, j, 0);
                                lists[2].Add(Translators.UnitConverter.ShowTime(d.TimeOfDay.Hours, d.TimeOfDay.Minutes, Interface.InTouchCurrentlyIn24Hr(commonid)));
                            }
                        }
                        else
                        {
                            DateTime d = new DateTime(1, 1, 1, i, 0, 0);
                            lists[2].Add(Translators.UnitConverter.ShowTime(d.TimeOfDay.Hours, d.TimeOfDay.Minutes, Interface.InTouchCurrentlyIn24Hr(commonid)));

                            d = new DateTime(1, 1, 1, i, 30, 0);
                            lists[2].Add(Translators.UnitConverter.ShowTime(d.TimeOfDay.Hours, d.TimeOfDay.Minutes, Interface.InTouchCurrentlyIn24Hr(commonid)));
                        }

                    }
                    position[2] = lists[2].IndexOf(endstr);
                }

                // The chooser sits at the bottom above the nav bar, full scaled width and 162
                // scaled units tall.
                PTListViewChooser chooser = new PTListViewChooser(Parent, new RectangleF(0, (float)(Frame.Height - PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI) - Resizer.WRatio * 162), (float)(Resizer.WRatio * 320), (float)(Resizer.WRatio * 162)), 3, widths, lists, position);
                chooser.AddToView(Parent);
                 AddObj(chooser);

                float X = (float)(Resizer.WRatio * 20);
                PTLabel text = new PTLabel(Parent, new RectangleF(X, (float)(chooser.Frame.Y - Resizer.HRatio * 50), (float)(Resizer.WRatio * 280), (float)(Resizer.HRatio * 50)), false);
                text.FontSize = (float)(Resizer.HRatio * 14);
                text.SetTextColor(new ARGB(255, 255, 255, 255));
                text.SetTextAlignement(PTLabel.TextAlignement.RIGHT);
                text.AddToView(Parent);
                 AddObj(text);

                if (duration == false)
                {
                    text.Text = Dictionary.Extension.Translate("Please select days, start time, and end time.");
                }
                else
                {
                    text.Text =  Dictionary.Extension.Translate("Please select days, start time and duration.");
                }

                // The caption is first placed with a guessed height, then measured and moved to
                // sit 10 scaled units above the chooser with its real height.
                SizeF sizeText = text.GetAutosize(true);
                text.Frame = new RectangleF(X, (float)(chooser.Frame.Y - sizeText.Height - Resizer.HRatio * 10), (float)(Frame.Width - Resizer.WRatio * 40), sizeText.Height);
                text.SetTextAlignement(PTLabel.TextAlignement.RIGHT);

                PTNavBar fastBar = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
                fastBar.SetItems( new PTNavBar.Item[] { new PTNavBar.Item(Dictionary.Extension.Translate("Cancel"), "icons/icn_close.png", 0),
                                                    new PTNavBar.Item(Dictionary.Extension.Translate("Save"), "icons/icn_save.png", 1)});
                 AddObj(fastBar);

                fastBar.AddToView(Parent);

                // Cancel fades out and disposes. Save only raises OnClickEvent with the chooser's
                // selected indices, and nothing happens if no handler is attached.
                fastBar.OnClickEvent += delegate (int itemtag)
                {
                    if (itemtag == 0) //Cancel
                    {
                        AnimFadeOut(0, 0.2, delegate { Dispose(); });
                    }

                    if (itemtag == 1) //Save
                    {
                        if (OnClickEvent != null)
                        {
                            OnClickEvent(chooser.SelectedList());
                        }
                    }
                };
            }
        }
    }
}
