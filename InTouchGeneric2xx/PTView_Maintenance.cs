/*
 * Shows and edits the maintenance schedule for one of six spa tasks, chosen by index, for the unit
 * identified by CommonID. Refresh reads each task's remaining days and configured interval from
 * Interface into the string and number fields. Its first call, from the constructor, builds the
 * whole layout and wires the bottom bar. Later calls only rewrite the text and colour of four
 * labels. The bar's Edit item opens the nested PickerViewScreen, whose saved value is written back
 * through Interface before Refresh runs again. Done marks the task performed, and Reminder adds a
 * calendar event at the computed due date. The constructor subscribes three handlers to the
 * parent's linker, and Dispose removes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Dictionary;
using Zaltatia.APIKit;
using Zaltatia.HardwareKit;
using Zaltatia.UIKit;
using Zaltatia.UIKit.MessageBoxes;
using ZaltatiaUIKit.CalendarPicker;
using InTouch;

namespace InTouch_Generic_2.x.x
{
    public class PTView_Maintenance : PTView
    {
        /// <summary>
        /// Created only in the loading branch of Refresh from a 320x480 reference size and the real
        /// frame size. Its WRatio and HRatio scale every coordinate, gap and font size below, and
        /// the same instance is handed to the picker.
        /// </summary>
        private Resizer Resizer;

        /// <summary>
        /// The handlers are kept in fields so Dispose can remove the exact delegate instances it
        /// added to the parent's linker.
        /// </summary>
        PTViewEventLinker.OnBackFromBackground OnBack;
        private PTViewEventLinker.OnGone OnGone;
        private PTViewEventLinker.OnBackKey OnBackKey;

        private PTLabel lbl_subtitle;
        private PTLabel desc;
        private PTLabel date;
        private PTLabel requiredmsg;
        private PTLabel days;
        /// <summary>
        /// Signed remaining days for the selected task: negative when the task is overdue. The days
        /// label shows only its magnitude.
        /// </summary>
        private int daystext;
        /// <summary>
        /// True when the remaining days are negative; it selects the dark red colour for
        /// requiredmsg.
        /// </summary>
        private bool red;
        public PTView_Maintenance(PTContext Parent, string CommonID, int index, RectangleF Frame)
            : base(Parent, Frame)
        {
            // These defaults stand when index is outside 0 to 5, because Refresh then matches no
            // branch. The labels show empty text and a day count of 0, the picker starts from 30
            // days, and a reminder would use DateTime.MinValue.
            desctext = "";
            datetext = "";
            requieredtext = "";
            subtitle = "";
            popuptitle = "";
            popupmessage = "";

            rememberdate = DateTime.MinValue;

            currentdelay = 30;



            // This handler does nothing, but it is registered and removed like the other two.
            OnBack = delegate { };
            m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

            // When the parent reports the view gone, the view disposes itself, which also drops
            // its linker subscriptions.
            OnGone = delegate { Dispose(); };
            m_parent.Linker.OnGoneEvent += OnGone;

            // The hardware back key acts only while this view is visible, so a hidden instance
            // does not dismiss itself.
            OnBackKey = delegate { if (!Visible) return; DismissView(); };
            m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;


            //Create your view
            Refresh(Parent, CommonID, index, Frame, true);


        }
        private string desctext;
        private string datetext;
        private string requieredtext;
        private string subtitle;
        private string popuptitle;
        private string popupmessage;
        /// <summary>
        /// Due date used as the reminder date; each Refresh recomputes it from the current
        /// remaining days.
        /// </summary>
        private DateTime rememberdate;
        /// <summary>
        /// Configured interval in days, as opposed to the remaining days; it seeds the picker's
        /// starting position.
        /// </summary>
        private int currentdelay;

        /// <summary>
        /// Each branch reads two values for CommonID: the remaining days (for example RinseDelay)
        /// and the configured interval (for example RinseAbsoluteDelay). From these it sets the
        /// texts, the due date, the overdue flag and the picker seed. The bar handlers close over
        /// the Parent, CommonID, index and Frame of the first call, and pass them to every later
        /// Refresh.
        /// </summary>
        private void Refresh(PTContext Parent, string CommonID, int index, RectangleF Frame, bool fromload)
        {
            if (index == 0)
            {
                desctext = "Remove your filter and rinse it with fresh water. Warning: Please refer to the spa owner's manual for this procedure.".Translate();
                // The due date is today plus the remaining days. With -4 it lands four days in the
                // past, and the message becomes "Overdue by".
                datetext = DateTime.Now.AddDays(Interface.RinseDelay(CommonID)).ToLongDateString();
                rememberdate = DateTime.Now.AddDays(Interface.RinseDelay(CommonID));
                requieredtext = Interface.RinseDelay(CommonID) < 0 ? "Overdue by".Translate() : "Required in".Translate();
                daystext = Interface.RinseDelay(CommonID);

                subtitle = "Rinse filter".Translate();

                popuptitle = "Rinse delay".Translate();
                popupmessage = "Choose number of days between filter rinse".Translate();

                red = Interface.RinseDelay(CommonID) < 0;

                // The interval is stored separately from the remaining days, because the picker
                // edits the interval, not the countdown.
                currentdelay = Interface.RinseAbsoluteDelay(CommonID);
            }
            else if (index == 1)
            {
                desctext = "Remove your filter and let it soak in a filter cleaning solution. Warning: Please refer to the spa owner's manual for this procedure.".Translate();
                datetext = DateTime.Now.AddDays(Interface.CleanDelay(CommonID)).ToLongDateString();
                rememberdate = DateTime.Now.AddDays(Interface.CleanDelay(CommonID));

                requieredtext = Interface.CleanDelay(CommonID) < 0 ? "Overdue by".Translate() : "Required in".Translate();
                daystext = Interface.CleanDelay(CommonID);

                subtitle = "Clean filter".Translate();

                popuptitle = "Cleaning delay".Translate();
                popupmessage = "Choose number of days between filter cleaning".Translate();

                red = Interface.CleanDelay(CommonID) < 0;
                currentdelay = Interface.CleanAbsoluteDelay(CommonID);
            }
            else if (index == 2)
            {
                desctext = "Drain your spa and fill it with fresh water. Warning: Please refer to the spa owner's manual for this procedure.".Translate();
                datetext = DateTime.Now.AddDays(Interface.ChangeDelay(CommonID)).ToLongDateString();
                requieredtext = Interface.ChangeDelay(CommonID) < 0 ? "Overdue by".Translate() : "Required in".Translate();
                rememberdate = DateTime.Now.AddDays(Interface.ChangeDelay(CommonID));

                daystext = Interface.ChangeDelay(CommonID);

                subtitle = "Change water".Translate();

                popuptitle = "Change water".Translate();
                popupmessage = "Choose number of days between water change".Translate();

                red = Interface.ChangeDelay(CommonID) < 0;
                currentdelay = Interface.ChangeAbsoluteDelay(CommonID);
            }
            else if (index == 3)
            {
                desctext = "After several months of spa usage it is recommended that you contact your dealer to do a check-up on your spa".Translate();
                datetext = DateTime.Now.AddDays(Interface.CheckDelay(CommonID)).ToLongDateString();
                requieredtext = Interface.CheckDelay(CommonID) < 0 ? "Overdue by".Translate() : "Required in".Translate();
                rememberdate = DateTime.Now.AddDays(Interface.CheckDelay(CommonID));
                daystext = Interface.CheckDelay(CommonID);

                subtitle = "Check-up".Translate();

                popuptitle = "Check-up delay".Translate();
                popupmessage = "Choose number of days between spa check-up".Translate();

                red = Interface.CheckDelay(CommonID) < 0;
                currentdelay = Interface.CheckAbsoluteDelay(CommonID);
            }
            else if (index == 4)
            {
                desctext = ("Change ozonator".Translate());
                datetext = DateTime.Now.AddDays(Interface.OzoneDelay(CommonID)).ToLongDateString();
                requieredtext = Interface.OzoneDelay(CommonID) < 0 ? "Overdue by".Translate() : "Required in".Translate();
                rememberdate = DateTime.Now.AddDays(Interface.OzoneDelay(CommonID));
                daystext = Interface.OzoneDelay(CommonID);

                subtitle = "Change ozonator".Translate();

                popuptitle = "Change ozonator delay".Translate();
                popupmessage = "Choose number of days between ozonator's change".Translate();

                red = Interface.OzoneDelay(CommonID) < 0;
                currentdelay = Interface.OzoneAbsoluteDelay(CommonID);
            }
            else if (index == 5)
            {
                desctext = ("Change Vision cartridge".Translate());
                datetext = DateTime.Now.AddDays(Interface.VisionDelay(CommonID)).ToLongDateString();
                requieredtext = Interface.VisionDelay(CommonID) < 0 ? "Overdue by".Translate() : "Required in".Translate();
                rememberdate = DateTime.Now.AddDays(Interface.VisionDelay(CommonID));
                daystext = Interface.VisionDelay(CommonID);

                subtitle = "Change Vision cartridge".Translate();

                popuptitle = "Change Vision cartridge delay".Translate();
                popupmessage = "Choose number of days between cartridge's change".Translate();

                red = Interface.VisionDelay(CommonID) < 0;
                currentdelay = Interface.VisionAbsoluteDelay(CommonID);
            }

            // The update path leaves lbl_subtitle and the popup texts alone; they depend only on
            // index, which never changes for this view.
            if (fromload == false)
            {
                desc.Text = desctext;
                date.Text = datetext;
                requiredmsg.Text = requieredtext;
                // Multiplying by its own sign yields the magnitude: -3 gives 3, 12 gives 12, and 0
                // gives 0. Whether the task is overdue is conveyed by the requiredmsg text and
                // colour instead.
                days.Text = (Math.Sign(daystext) * daystext) + "";

                if (red == true)
                {
                    // Dark red marks an overdue task; black marks a task still pending.
                    requiredmsg.SetTextColor(new ARGB(255, 127, 0, 0));

                }
                else
                {
                    requiredmsg.SetTextColor(new ARGB(255, 0, 0, 0));

                }
            }
            else
            {
                #region "LOADING"
                // Ratios are computed against a 320x480 design. On a 640x960 frame, for example, a
                // 10-unit gap becomes 20 pixels.
                Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);
            AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));

            PTLabel lbl_title = Gecko_Templates.SetTitle(Parent, this, Resizer, "Maintenance".Translate());
            AddObj(lbl_title);

                lbl_subtitle = Gecko_Templates.SetSubTitle(Parent, this, Resizer, subtitle);
                AddObj(lbl_subtitle);

                PTImage box;
            PTImage box2;
            // This reads only the first character of the OS version string. "7" to "9" pass the >=
            // 7 test, and "1" admits two-digit versions such as "12". Those systems get full-width
            // boxes with 0 as the last DrawRectangle argument. Others get boxes inset 10 scaled
            // units per side, with 10 scaled units as that argument.
            if (PTHardwareInfos.OSType() == "IOS" && ((Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) >= 7) || 
                                                        Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) == 1)) {
                box = new PTImage(Parent, new RectangleF(Convert.ToSingle(0), Gecko_Templates.WorkingZone(Resizer, this.Frame).Y,
                            this.Frame.Width, this.Frame.Height * 3 / 10), false, false, false);

            // box2 has the same size as box and sits directly below it, after a 10-unit scaled
            // gap.
            box2 = new PTImage(Parent, new RectangleF(box.Frame.X, (float)(box.Frame.Height + box.Frame.Y + Resizer.WRatio * 10),
                            box.Frame.Width, box.Frame.Height), false, false, false);
		            box.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(255, 127, 127, 127), (float)Resizer.WRatio, 0);
		            box2.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(255, 127, 127, 127), (float)Resizer.WRatio, 0);
            } else {
                box = new PTImage(Parent, new RectangleF(Convert.ToSingle(Resizer.WRatio * 10), Gecko_Templates.WorkingZone(Resizer, this.Frame).Y,
                            Convert.ToSingle(this.Frame.Width - Resizer.WRatio * 10 * 2), this.Frame.Height * 3 / 10), false, false, false);

                box2 = new PTImage(Parent, new RectangleF(box.Frame.X, (float)(box.Frame.Height + box.Frame.Y + Resizer.WRatio * 10),
                            box.Frame.Width, box.Frame.Height), false, false, false);
		            box.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(255, 127, 127, 127), (float)Resizer.WRatio, (float)(Resizer.WRatio * 10));
		            box2.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(255, 127, 127, 127), (float)Resizer.WRatio, (float)(Resizer.WRatio * 10));
            }
            box.AddToView(Parent);
            box2.AddToView(Parent);
            #endregion

            // The description fills box with a 10-unit margin on every side, which is why 20 units
            // come off the width and the height.
            desc = new PTLabel(Parent, new RectangleF(box.Frame.X + (float)(Resizer.WRatio * 10), box.Frame.Y + (float)(Resizer.WRatio * 10),
            box.Frame.Width - (float)(Resizer.WRatio * 20), box.Frame.Height - (float)(Resizer.WRatio * 20)), false);
            desc.Text = desctext;
            desc.FontSize = (float)(Resizer.HRatio * 14);
            desc.SetTextColor(new ARGB(255, 0, 0, 0));
            desc.Multiline = 0;
            desc.AddToView(Parent);

            // The "Next action" caption starts halfway down box2 and takes the left half of box2's
            // inner width.
            PTLabel lbl_date = new PTLabel(Parent, new RectangleF(box2.Frame.X + (float)(Resizer.WRatio * 10), box2.Frame.Y + box2.Frame.Height / 2,
                (float)(((box2.Frame.Width - Resizer.WRatio * 20)) / 2), (float)(Resizer.HRatio * 17)), false);
            lbl_date.Text = "Next action : ".Translate();
            lbl_date.SetTextColor(new ARGB(255, 0, 0, 0));
            lbl_date.FontSize = (float)(Resizer.HRatio * 14);
            lbl_date.AddToView(Parent);

            // The date sits right under its caption, at three quarters of the caption's height and
            // font size.
            date = new PTLabel(Parent, new RectangleF(lbl_date.Frame.X, (float)(lbl_date.Frame.Y + lbl_date.Frame.Height),
                lbl_date.Frame.Width, (float)(Resizer.HRatio * 17 * 3 / 4)), false);
            date.Text = datetext;
            date.FontSize = (float)(lbl_date.FontSize * 3 / 4);
            date.Bold = true;
            date.AddToView(Parent);

            // The status column starts one caption width to the right of the description's x, and
            // 9/40 of the way down box2. The day count and the "days" label stack beneath it.
            requiredmsg = new PTLabel(Parent, new RectangleF(desc.Frame.X + (float)(lbl_date.Frame.Width), (float)(box2.Frame.Y + box2.Frame.Height * 9 / 40),
               (float)lbl_date.Frame.Width, (float)lbl_date.Frame.Height), false);
            requiredmsg.Text = requieredtext;
            requiredmsg.FontSize = (float)(Resizer.HRatio * 14);
            requiredmsg.SetTextAlignement(PTLabel.TextAlignement.CENTER);

            if (red == true)
            {
                requiredmsg.SetTextColor(new ARGB(255, 127, 0, 0));

            }
            else
            {
                requiredmsg.SetTextColor(new ARGB(255, 0, 0, 0));

            }
            requiredmsg.AddToView(Parent);

            // The row is 1.5 times the 28-unit font so the bold number is not clipped.
            days = new PTLabel(Parent, new RectangleF(requiredmsg.Frame.X, (float)(requiredmsg.Frame.Y + requiredmsg.Frame.Height),
               (float)requiredmsg.Frame.Width, (float)(Resizer.HRatio * 28 * 1.5)), false);
            days.Text = (Math.Sign(daystext) * daystext) + "";
            days.SetTextAlignement(PTLabel.TextAlignement.CENTER);
            days.FontSize = (float)(Resizer.HRatio * 28);
            days.Bold = true;
            days.AddToView(Parent);

            PTLabel lbl_days = new PTLabel(Parent, new RectangleF(requiredmsg.Frame.X, (float)(days.Frame.Y + days.Frame.Height),
               (float)requiredmsg.Frame.Width, (float)requiredmsg.Frame.Height), false);
            lbl_days.Text = " days".Translate();
            lbl_days.FontSize = (float)(Resizer.HRatio * 14);
            lbl_days.SetTextAlignement(PTLabel.TextAlignement.CENTER);
            lbl_days.AddToView(Parent);

            PTNavBar bottombar = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
            PTNavBar.Item[] itemsBottombar = new PTNavBar.Item[4] { new PTNavBar.Item("Back".Translate(), "icons/icn_back.png", 0),
                                                                    new PTNavBar.Item("Edit".Translate(), "icons/icn_edit.png", 1),
                                                                    new PTNavBar.Item("Done".Translate(), "icons/icn_done.png", 2),
                                                                    new PTNavBar.Item("Reminder".Translate(), "icons/icn_reminder.png", 3)};
            bottombar.SetItems(itemsBottombar);
            bottombar.AddToView(Parent);

            // Item tags 0 to 3 follow the order of itemsBottombar. The handler moves to the UI
            // thread before touching any views.
            bottombar.OnClickEvent += new PTNavBar.OnClick(
            delegate(int itemtag)
            {
                this.PTInvokeOnUIThread(delegate
                {
                    if (itemtag == 0)
                    {
                        // The previous screen is refreshed before this one fades, so it shows
                        // current values when revealed.
                        BackView.Refresh(Parent);
                        DismissView();
                    }

                    if (itemtag == 1)
                    {
                        // The picker works with zero-based indexes into the list "1" to "1499". An
                        // interval of 30 opens at index 29, which shows "30". Saving index 29
                        // writes 29 + 1 = 30 back.
                        PickerViewScreen picker = new PickerViewScreen(Parent, Frame, Resizer, popupmessage, currentdelay - 1);
                        picker.OnClickEvent += new PickerViewScreen.OnClick(
                        delegate(int[] selected)
                        {
                            if (index == 0)
                            {
                                Interface.RinseDelay(CommonID, Convert.ToInt32(selected[0]+1));
                            }
                            else if (index == 1)
                            {
                                Interface.CleanDelay(CommonID, Convert.ToInt32(selected[0] + 1));
                            }
                            else if (index == 2)
                            {
                                Interface.ChangeDelay(CommonID, Convert.ToInt32(selected[0] + 1));
                            }
                            else if (index == 3)
                            {
                                Interface.CheckDelay(CommonID, Convert.ToInt32(selected[0] + 1));
                            }
                            else if (index == 4)
                            {
                                Interface.OzoneDelay(CommonID, Convert.ToInt32(selected[0] + 1));
                            }
                            else if (index == 5)
                            {
                                Interface.VisionDelay(CommonID, Convert.ToInt32(selected[0] + 1));
                            }

                            // The picker is disposed only after its own fade-out. Refresh then
                            // re-reads Interface, so the labels, currentdelay and rememberdate
                            // reflect the new interval.
                            this.PTInvokeOnUIThread(delegate
                            {
                                picker.AnimFadeOut(0, 0.2, delegate { picker.Dispose(); });
                                this.Refresh(Parent, CommonID, index, Frame, false);
                            });
                        });

                    }
                    if (itemtag == 2)
                    {
                        // Each Done call tells Interface the task was just performed. The
                        // following Refresh picks up the new remaining days.
                        if (index == 0)
                        {
                            Interface.RinseDone(CommonID);
                        }
                        else if (index == 1)
                        {
                            // Cleaning the filter also counts as a rinse, so both countdowns are
                            // reset.
                            Interface.CleanDone(CommonID);
                            Interface.RinseDone(CommonID);
                        }
                        else if (index == 2)
                        {
                            Interface.ChangeDone(CommonID);
                        }
                        else if (index == 3)
                        {
                            Interface.CheckDone(CommonID);

                        }
                        else if (index == 4)
                        {
                            Interface.OzoneDone(CommonID);
                        }
                        else if (index == 5)
                        {
                            Interface.VisionDone(CommonID);
                        }

                        this.PTInvokeOnUIThread(delegate
                        {
                            this.Refresh(Parent, CommonID, index, Frame, false);
                        });
                    }
                    if (itemtag == 3)
                    {
                        // The event uses the trimmed subtitle as its title and the description as
                        // its text. It starts and ends on the due date's midnight.
                        if (PTCalendar.AddCalendarEvent(Parent, (subtitle).Trim(), desctext, rememberdate.Date, rememberdate.Date, true))
                        {
                            // A confirmation alert appears only on iOS. The failure alert below
                            // appears on every platform.
                            if (PTHardwareInfos.OSType() == "IOS")
                            {
                                new PTAlertView(Parent, Frame, "Reminder added".Translate(), "A reminder has been added to your calendar".Translate(), "Ok".Translate(), null);
                            }
                        }
                        else
                        {
                            new PTAlertView(Parent, Frame, "Not supported".Translate(), "Calendar event are not supported on your device".Translate(), "Ok".Translate(), null);
                        }

                    }
                });

            });
	            // The controls are also registered with AddObj, as the background, title and
	            // subtitle were when they were created. The update path reaches the controls
	            // through the fields instead.
	            base.AddObj(box);
	            base.AddObj(box2);
	            base.AddObj(desc);
	            base.AddObj(lbl_date);
	            base.AddObj(date);
	            base.AddObj(requiredmsg);
	            base.AddObj(days);
	            base.AddObj(lbl_days);
	            base.AddObj(bottombar);
	            }
        }

        /// <summary>
        /// Removes the three handlers after the base disposal, so the linker no longer calls into
        /// this view. This runs from OnGone and after DismissView's fade.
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
        /// <summary>
        /// BackView is made visible before the fade starts, so it already shows beneath this view
        /// as it fades. The view disposes itself once the fade completes.
        /// </summary>
        public void DismissView()
        {
            this.PTInvokeOnUIThread(delegate
            {
                BackView.Visible = true;
                AnimFadeOut(0, 0.2, delegate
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
        /// A modal overlay that lets the user pick a whole number of days from 1 to 1499. Cancel
        /// closes it. Save only raises OnClickEvent with chooser.SelectedList(), so the subscriber
        /// must fade it out and dispose it, as the Edit handler does.
        /// </summary>
        public class PickerViewScreen : PTView
        {
            PTViewEventLinker.OnBackFromBackground OnBack;
            private PTViewEventLinker.OnGone OnGone;
            private PTViewEventLinker.OnBackKey OnBackKey;

            public delegate void OnClick(int[] selected);
            public event OnClick OnClickEvent;

            /// <summary>
            /// The linker handlers are removed before the base disposal runs.
            /// </summary>
            public override void Dispose()
            {
                m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
                m_parent.Linker.OnGoneEvent -= OnGone;
                m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
                base.Dispose();
            }

            /// <summary>
            /// basevalue is a zero-based index into the day list, not a day count.
            /// </summary>
            public PickerViewScreen(PTContext Parent, RectangleF Frame, Resizer Resizer, string message, int basevalue)
                : base(Parent, Frame)
            {
                OnGone = delegate { Dispose(); };
                m_parent.Linker.OnGoneEvent += OnGone;

                // The back key closes the picker immediately, without the fade used by Cancel.
                OnBackKey = delegate { if (!Visible) return; Dispose(); };
                m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

                // A translucent black layer covers the whole frame behind the chooser.
                PTImage backimg = new PTImage(Parent, Frame, true, false, false);
                backimg.BackgroundColor = new ARGB(80, 0, 0, 0);
                backimg.AddToView(Parent);
                this.AddObj(backimg);

                int[] selectedCols = new int[] { basevalue };
                float[] colsWidth = new float[] { Frame.Width * 0.8f };
                List<string>[] colsLists = new List<string>[] { new List<string>() };
                // The list holds 1499 entries from "1" to "1499", so the entry at index k reads k
                // + 1.
                for (int i = 1; i < 1500; i++)
                {
                    colsLists[0].Add(i + "");
                }


                // The chooser is 320 scaled units wide and 162 high, and sits directly above the
                // standard bottom bar height.
                PTListViewChooser chooser =
                    new PTListViewChooser(Parent, new RectangleF(0, (float)(Frame.Height - PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI) - Resizer.WRatio * 162), Convert.ToSingle(Resizer.WRatio * 320), Convert.ToSingle(Resizer.WRatio * 162))
                                        , 1, colsWidth, colsLists, selectedCols);
                chooser.AddToView(Parent);
                this.AddObj(chooser);

                float blank = (float)(Resizer.WRatio * 20);

                // This frame is provisional. It is replaced once the text is set and measured.
                PTLabel lbl_message = new PTLabel(Parent, new RectangleF(blank, (float)(chooser.Frame.Y - Resizer.HRatio * 50), (float)(Resizer.WRatio * 280), (float)(Resizer.HRatio * 50)), false);
                lbl_message.FontSize = (float)(Resizer.HRatio * 14);
                lbl_message.SetTextColor(new ARGB(255, 255, 255, 255));
                lbl_message.SetTextAlignement(PTLabel.TextAlignement.JUSTIFIED);
                lbl_message.AddToView(Parent);
                this.AddObj(lbl_message);

                lbl_message.Text = message;

                // The text height is measured, and the label is moved so its bottom ends 10 scaled
                // units above the chooser. Its width is the frame minus 20 scaled units on each
                // side.
                SizeF messageSize = lbl_message.GetAutosize(true);

                lbl_message.Frame = new System.Drawing.RectangleF(blank, (float)(chooser.Frame.Y - messageSize.Height - Resizer.HRatio * 10), (float)(Frame.Width - Resizer.WRatio * 40),
                    messageSize.Height);
                lbl_message.SetTextAlignement(PTLabel.TextAlignement.JUSTIFIED);


                PTNavBar bottombar = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
                PTNavBar.Item[] itemsBottombar = new PTNavBar.Item[2] { new PTNavBar.Item("Cancel".Translate(), "icons/icn_close.png", 0),
                                                                        new PTNavBar.Item("Save".Translate(), "icons/icn_save.png", 1),
                                                                         };
                bottombar.SetItems(itemsBottombar);
                this.AddObj(bottombar);
                bottombar.AddToView(Parent);
                // Tag 0 is Cancel and fades out before disposing. Tag 1 is Save and leaves the
                // picker open for the subscriber to close.
                bottombar.OnClickEvent += (itemtag) =>
                {
                    if (itemtag == 0)
                    {
                        AnimFadeOut(0, 0.2, delegate { Dispose(); });
                    }
                    if (itemtag == 1)
                    {
                        // The event is null when nothing has subscribed, so it is raised only
                        // after this check.
                        if (OnClickEvent != null)
                            OnClickEvent(chooser.SelectedList());
                    }
                };
            }


        }
    }
}
