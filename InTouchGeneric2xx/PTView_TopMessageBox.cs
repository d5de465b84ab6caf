using System;
using Zaltatia;
using Zaltatia.UIKit;
using InTouch;
using Zaltatia.HardwareKit;

namespace InTouch_Generic_2.x.x
{
    public class PTView_TopMessageBox:PTView
    {
        /// <summary>
        /// Drives message polling. The interval is changed to 100 after a tap, to 1 by Refresh, and
        /// back to 6000 at the start of each tick's UI work.
        /// </summary>
        System.Timers.Timer G_timer;
        /// <summary>
        /// Message currently on screen, read by the tap handler; stays null until the first message
        /// with new text is shown.
        /// </summary>
        Interface.Message CurrentMessage;

        public PTView_TopMessageBox(PTContext Parent,PTView_SpaDetails viewParent,string CommonID, Resizer Resizer, System.Drawing.RectangleF Frame)
            : base(Parent, Frame)
        {
            {
                ViewParent = viewParent;
                PTImage MessageBack = new PTImage(Parent, Frame, true, false, false);
                // The first character of OSVersion is parsed as a digit. A version such as "10.3"
                // yields 1, which is why 1 is accepted alongside 7 and above.
                if (PTHardwareInfos.OSType() == "IOS")
                {
                    if (Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) >= 7 || Convert.ToInt32(PTHardwareInfos.OSVersion().Substring(0, 1)) == 1)
                    {
                        // On these iOS versions the background is widened to twice the frame width
                        // starting at 0−Frame.X, with corner radius 0. Other platforms keep the
                        // frame and use a 10×WRatio radius.
                        MessageBack.Frame = new System.Drawing.RectangleF(0 - Frame.X, Frame.Y, Frame.Width * 2, Frame.Height);
                        MessageBack.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(255, 127, 127, 127), (float)(1 * Resizer.WRatio), 0);
                    }
                    else
                    {
                        MessageBack.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(255, 127, 127, 127), (float)(1 * Resizer.WRatio), (float)(10 * Resizer.WRatio));
                    }
                }
                else
                {
                    MessageBack.DrawRectangle(new ARGB(80, 255, 255, 255), new ARGB(255, 127, 127, 127), (float)(1 * Resizer.WRatio), (float)(10 * Resizer.WRatio));
                }
                MessageBack.AddToView(Parent);
                AddObj(MessageBack);
                // Acts only when the current message has an action. Setting the interval while the
                // timer runs restarts its count, so the next message loads about 100 ms later
                // instead of up to 6 seconds later.
                MessageBack.OnClickEvent += new PTImage.OnClick(delegate(PTImage d)
                {

                    if (CurrentMessage!=null && CurrentMessage.toDo!=null)
                    {
                        PTInvokeOnUIThread(delegate()
                        { CurrentMessage.toDo.Invoke(); });
                        G_timer.Interval = 100;
                    }
                });

                // Groups the icons and labels so they can fade in together when a new message
                // appears.
                PTView messageview = new PTView(Parent, Frame);
                AddObj(messageview);

                // Icons scale with the frame height. For H=100 the left icon is 70×70 at (X+15,
                // Y+15) and, for W=600, the right icon is 50×50 at (X+535, Y+25).
                PTImage LeftIcon = new PTImage(Parent, new System.Drawing.RectangleF((float)(Frame.Height * 15f / 100f + Frame.X), (float)(Frame.Height * 15f / 100f + Frame.Y), (float)(Frame.Height * 70f / 100f), (float)(Frame.Height * 70f / 100f)), false, false, false);
                LeftIcon.AddToView(Parent);
                messageview.AddObj(LeftIcon);

                PTImage RightIcon = new PTImage(Parent, new System.Drawing.RectangleF((float)(Frame.Width - Frame.Height * 15f / 100f - Frame.Height * 50f / 100f + Frame.X), (float)(Frame.Height * 25f / 100f + Frame.Y), (float)(Frame.Height * 50f / 100f), (float)(Frame.Height * 50f / 100f)), false, false, false);
                RightIcon.AddToView(Parent);
                messageview.AddObj(RightIcon);

                // Text fills the gap between the icons with a 10%-of-height margin on each side.
                // With the same numbers it starts at X+95 and is 535−15−70−20 = 430 wide.
                float TextLeftPos = (float)(LeftIcon.Frame.X + LeftIcon.Frame.Width + Frame.Height * 10f / 100f);
                float TextWidth = (float)(RightIcon.Frame.X - LeftIcon.Frame.X - LeftIcon.Frame.Width - Frame.Height * 20f / 100f);

                PTLabel lbl_Title = new PTLabel(Parent, new System.Drawing.RectangleF(TextLeftPos, (float)(Frame.Height * 15f / 100f + Frame.Y), TextWidth, (float)(Frame.Height * 40f / 100f)), false);
                lbl_Title.Bold = true;
                lbl_Title.SetTextAlignement(PTLabel.TextAlignement.ALIGN_LEFT);
                lbl_Title.SetTextColor(new ARGB(255, 0, 0, 0));
                // 24% of the height times 0.9, e.g. 21.6 for H=100; the subtitle uses 0.9 of that,
                // 19.44.
                lbl_Title.FontSize = (float)((Frame.Height * 24f / 100f) * 0.9f);
                lbl_Title.Text = "";
                lbl_Title.AddToView(Parent);
                lbl_Title.Multiline = 1;
                messageview.AddObj(lbl_Title);

                PTLabel lbl_SubTitle = new PTLabel(Parent, new System.Drawing.RectangleF(TextLeftPos, (float)(Frame.Height * 55f / 100f + Frame.Y), TextWidth, (float)(Frame.Height * 30f / 100f)), false);
                lbl_SubTitle.Bold = false;
                lbl_SubTitle.SetTextAlignement(PTLabel.TextAlignement.ALIGN_LEFT);
                lbl_SubTitle.SetTextColor(new ARGB(255, 80, 80, 80));
                lbl_SubTitle.Text = "";
                lbl_SubTitle.FontSize = lbl_Title.FontSize * 0.9f;
                lbl_SubTitle.AddToView(Parent);
                lbl_SubTitle.Multiline = 1;
                messageview.AddObj(lbl_SubTitle);

                // A separate interface instance owned by this banner, used both for GetNextMessage
                // and for page requests.
                Interface tinterface = new Interface(CommonID, true);

                // Each known page is built with ViewParent's frame and set to return to
                // ViewParent. ViewParent is hidden only after the new page's fade-in completes.
                tinterface.c_MessageSetter.RequestPageEvent += new MessageSetter.RequestPage(delegate(string pageview, string param)
                {
                    switch (pageview)
                    {
                        case "ERROR":
                            {

                                PTView_ErrorList page = new PTView_ErrorList(m_parent, CommonID, ViewParent.Frame);
                                page.BackView = ViewParent;
                                page.AnimFadeIn(100, 0.2, delegate()
                                {
                                    PTInvokeOnUIThread(delegate()
                                    {
                                        ViewParent.Visible = false;
                                    });
                                });
                            }; break;

                        case "MAINTENANCES":
                            {

                                PTView_MaintenanceList page = new PTView_MaintenanceList(m_parent, CommonID, ViewParent.Frame);
                                page.BackView = ViewParent;
                                page.AnimFadeIn(100, 0.2, delegate()
                                {
                                    PTInvokeOnUIThread(delegate()
                                    {
                                        ViewParent.Visible = false;
                                    });
                                });
                            }; break;
                        case "SCHEDULESLIST":
                            {

                                PTView_SchedulesMenu page = new PTView_SchedulesMenu(m_parent, CommonID, ViewParent.Frame);
                                page.BackView = ViewParent;
                                page.AnimFadeIn(100, 0.2, delegate()
                                {
                                    PTInvokeOnUIThread(delegate()
                                    {
                                        ViewParent.Visible = false;
                                    });
                                });
                            }; break;

                        case "PUB":
                            {

                                PTView_Publicity page = new PTView_Publicity(m_parent, CommonID, param, ViewParent.Frame);
                                page.BackView = ViewParent;
                                page.AnimFadeIn(100, 0.2, delegate()
                                {
                                    PTInvokeOnUIThread(delegate()
                                    {
                                        ViewParent.Visible = false;
                                    });
                                });
                            }; break;
                        // Unknown page names are ignored.
                        default:; break;
                    }
                });

            G_timer = new System.Timers.Timer(100);
            G_timer.AutoReset = true;
            G_timer.Elapsed += new System.Timers.ElapsedEventHandler(delegate(Object s, System.Timers.ElapsedEventArgs e)
            {
                this.PTInvokeOnUIThread(delegate()
                {
                    // Resets the cadence on every tick, so the 100 ms or 1 ms intervals set by a
                    // tap or Refresh affect only one tick.
                    G_timer.Interval = 6000;
                    // Passes refresh as true on the first tick and after Refresh, then false; only
                    // the first call after each reset gets true.
                    Interface.Message message = tinterface.GetNextMessage(refresh);
                    refresh = false;
                    // Same title and subtitle mean nothing is redrawn, and CurrentMessage keeps
                    // the earlier message and action.
                    if (lbl_Title.Text == message.Title && lbl_SubTitle.Text == message.SubTitle)
                        return;

                    PTInvokeOnUIThread(delegate()
                    {
                        CurrentMessage = message;


                        if (lbl_Title != null)
                        { lbl_Title.Text = message.Title; }

                        if (lbl_SubTitle != null)
                        { lbl_SubTitle.Text = message.SubTitle; }

                        if (LeftIcon != null)
                        {
                            LeftIcon.SetImage(message.LeftImageURI);
                        }

                        if (RightIcon != null)
                        {

                            RightIcon.SetImage(message.RighImageURI);
                        }

                        if (messageview != null)
                        {
                            messageview.AnimFadeIn(100, 0.2, null);
                        }

                        // Without an action, taps are disabled on both the view and the
                        // background; with one, both accept taps again.
                        if (message.toDo == null)
                        {
                            UserInteractionEnabled = false;
                            MessageBack.UserInteractionEnabled = false;
                        }

                        else
                        {
                            UserInteractionEnabled = true;
                            MessageBack.UserInteractionEnabled = true;
                        }
                    });
                });
            });
            }
            G_timer.Start();
        }

        private bool refresh = true;
        PTView_SpaDetails ViewParent;
        /// <summary>
        /// Marks the next fetch as a refresh and sets the interval to 1 ms, which restarts the
        /// running timer's count so the reload happens almost at once.
        /// </summary>
        public override void Refresh(PTContext Parent)
        {
            base.Refresh(Parent);
            refresh = true;
            G_timer.Interval = 1;
        }

        /// <summary>
        /// Disposes the view first, then stops and releases the polling timer; a tick already
        /// posted to the UI thread may still run.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (G_timer != null)
            {
                G_timer.Stop();
                G_timer.Dispose();
            }
        }
    }
}
