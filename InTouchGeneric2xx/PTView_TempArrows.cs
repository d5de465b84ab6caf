/*
 * Shows a spa temperature between a minus and a plus arrow and lets the user edit the set point.
 * While an arrow is held, a repeating timer steps the set point. On release, a one-shot 3 s timer
 * sends it to the device, and any new press cancels that pending send. While either timer runs,
 * Refresh shows the edited set point; otherwise it shows the measured temperature with a status
 * line. Device updates arrive through the interface's new-data event and replace the set point
 * only when no edit is in progress, and Dispose sends a pending edit at once.
 */
using System;
using System.Drawing;
using System.Timers;
using Dictionary;
using Zaltatia.UIKit;
using InTouch;

namespace InTouch_Generic_2.x.x
{
    public class PTView_TempArrows : PTView
    {
         Resizer Resizer;
         private Interface.Device_NewData OnNewDatas;

         /// <summary>
         /// One-shot delay after release: the set point is sent 3 s after the last release unless
         /// another press stops the timer first. Its Enabled flag also tells Refresh and OnNewDatas
         /// that an edit is pending.
         /// </summary>
         private System.Timers.Timer send_timer = new System.Timers.Timer(3000);
        /// <summary>
        /// Repeating auto-step timer while an arrow is held. It starts at 500 ms, and
        /// GoingUp/GoingDown switch it to 200 ms from the fourth step of a press.
        /// </summary>
        private System.Timers.Timer progress_timer = new System.Timers.Timer(500);
        private bool up;
        private bool down;
        /// <summary>
        /// Locally edited set point; 60 holds only until the constructor's first OnNewDatas call
        /// loads the device value.
        /// </summary>
        double setpoint = 60;
        /// <summary>
        /// Count of steps taken in the current press, reset to 0 on release; it sets the repeat
        /// speed and feeds the pause gate in GoingUp.
        /// </summary>
        int holding = 0;
        /// <summary>
        /// Time of the press or of the last step GoingUp actually took; the 5 s pause is measured
        /// from it.
        /// </summary>
        private DateTime lastpress = DateTime.MinValue;
        private PTLabel lbl_temp;
        private PTLabel lbl_subtemp; 

        /// <summary>
        /// Empty until the first update, so the unit-change test in OnNewDatas loads the limits on
        /// the first call.
        /// </summary>
        string CurrentUnit = "";
        double CurrentTemp = 0;
        bool tempvalid = false;
        double MaxTemp = 0;
        double MinTemp = 0;
        /// <summary>
        /// Set point at which upward stepping halts until the arrow has been held for 5 s.
        /// </summary>
        double MustPauseAt = 0;
        public string m_CommonID;
        private Interface CurrentInterface;

        public PTView_TempArrows(PTContext Parent, string CommonID, Interface cInterface, RectangleF Frame) : base(Parent,Frame)
        {
            CurrentInterface=cInterface;
            m_CommonID = CommonID;
            send_timer.AutoReset = false;
            progress_timer.AutoReset = true;
            var left_arrow = new PTImage(Parent, new RectangleF(Frame.X + Frame.Width / 12, Frame.Y, Frame.Width / 6, Frame.Height), true, true, false);
            left_arrow.SetImage("btn/arrows/icn_arrowminus_up.png");
            AddObj(left_arrow);
            left_arrow.AddToView(Parent);

            var right_arrow = new PTImage(Parent, new RectangleF(Frame.X + Frame.Width - Frame.Width / 4, Frame.Y, Frame.Width / 6, Frame.Height), true, true, false);
            right_arrow.SetImage("btn/arrows/icn_arrowplus_up.png");
			AddObj(right_arrow);
            right_arrow.AddToView(Parent);

            // Each arrow is a sixth of the width, and the labels fill the gap between them:
            // labelsX is X + W/4 and labelsW is W/2. For W = 120 the left arrow spans X+10 to
            // X+30, the right one X+90 to X+110, and the labels start at X+30 and are 60 wide.
            var labelsX = left_arrow.Frame.X + left_arrow.Frame.Width;
            var labelsW = right_arrow.Frame.X - labelsX;

			lbl_temp = new PTLabel(Parent, new RectangleF(labelsX, Frame.Y, labelsW, Frame.Height *3f/ 4), false);

			
			
			lbl_temp.Text = "----";
            lbl_temp.SetTextColor(new ARGB(255, 255, 255, 255));
            lbl_temp.Bold = true;
            lbl_temp.FontSize = lbl_temp.Frame.Height * 3f / 4*0.9f;
            lbl_temp.AddToView(Parent);
			lbl_temp.SetTextAlignement(PTLabel.TextAlignement.Center);
			AddObj(lbl_temp);

			// The subtitle starts at 0.6 of the height, is a quarter high and overlaps the bottom
			// of lbl_temp. Both font sizes derive from lbl_temp's height (0.75 H); for H = 80 they
			// are 40.5 and 13.5.
			lbl_subtemp = new PTLabel(Parent, new RectangleF(labelsX, Frame.Y + Frame.Height * 3f/4 *.8f, labelsW, Frame.Height * 1f / 4),false);
            lbl_subtemp.Text = Extension.Translate("Temp. Unavailable");
            lbl_subtemp.SetTextColor(new ARGB(255, 255, 255, 255));
            lbl_subtemp.Bold = true;
            lbl_subtemp.FontSize = lbl_temp.Frame.Height * 1f / 4*0.9f;
            lbl_subtemp.AddToView(Parent);
			lbl_subtemp.SetTextAlignement(PTLabel.TextAlignement.Center);
			AddObj(lbl_subtemp);






            // A press on minus steps once at once, starts auto-repeat and cancels any pending
            // send, so the device is not updated mid-edit.
            left_arrow.OnDownEvent += delegate(PTImage source)
                                          {
                                              this.PTInvokeOnUIThread(() =>
                                                                          {
                                                                              down = true;
                                                                              lastpress = DateTime.UtcNow;
                                                                              progress_timer.Start();
                                                                              GoingDown();
                                                                              send_timer.Stop();
                                                                              left_arrow.SetImage("btn/arrows/icn_arrowminus_down.png");
                                                                          } );
                                          };

            // The release resets the step count so the next press starts slow, stops repeating and
            // starts the 3 s countdown to the send.
            left_arrow.OnUpEvent += delegate(PTImage source)
                                        {
                                            this.PTInvokeOnUIThread(() =>
                                                                        {
                                                                            lastpress = DateTime.UtcNow;
                                                                            down = false;
                                                                            holding = 0;
                                                                            progress_timer.Stop();
                                                                            send_timer.Start();
                                                                            left_arrow.SetImage("btn/arrows/icn_arrowminus_up.png");
                                                                        } );
                                        };

            // Mirror of the minus handlers for the plus arrow, using the up flag and GoingUp.
            right_arrow.OnDownEvent += delegate(PTImage source)
                                           {
                                               this.PTInvokeOnUIThread(() =>
                                                                           {
                                                                               up = true;
                                                                               lastpress = DateTime.UtcNow;
                                                                               progress_timer.Start();
                                                                               GoingUp();
                                                                               send_timer.Stop();
                                                                               right_arrow.SetImage("btn/arrows/icn_arrowplus_down.png");
                                                                           } );
                                           };

            right_arrow.OnUpEvent += delegate(PTImage source)
                                         {
                                             this.PTInvokeOnUIThread(() =>
                                                                         {
                                                                             up = false;
                                                                             lastpress = DateTime.UtcNow;
                                                                             holding = 0;
                                                                             progress_timer.Stop();
                                                                             send_timer.Start();
                                                                             right_arrow.SetImage("btn/arrows/icn_arrowplus_up.png");
                                                                         } );
                                         };

            // Fires on a timer thread; the step in the held direction is marshalled to the UI
            // thread.
            progress_timer.Elapsed += delegate(object d, ElapsedEventArgs e)
                                          {
                                              this.PTInvokeOnUIThread(() =>
                                                                          {
                                                                              if (up) GoingUp();
                                                                              if (down) GoingDown();
                                                                          } );
                                          };

            // Runs on a timer thread when the countdown ends. Because the timer is one-shot it is
            // already disabled, so the Refresh that follows shows the measured temperature again.
            send_timer.Elapsed += delegate(object d, ElapsedEventArgs e)
                                      {
                                          Interface.SetSetPoint(CommonID, setpoint);
                                          this.Refresh(m_parent);
                                      };


            OnNewDatas = delegate(string mCommonID) {
				if(CommonID==mCommonID){
					// A unit change, including the first call where CurrentUnit is empty, reloads
					// the set point, limits and pause point together.
					if(Interface.GetTempUnit(CommonID)!=CurrentUnit){
						setpoint = Interface.GetSetPoint(CommonID);
						CurrentUnit = Interface.GetTempUnit(CommonID);
						MaxTemp = Interface.MaxTemperature(CommonID);
						MinTemp = Interface.MinTemperature(CommonID);
						MustPauseAt = Interface.TempReqPressAndHoldFor5SecAt(CommonID);
					}
					CurrentTemp = Interface.GetCurrentTemp(CommonID);
					tempvalid = Interface.TempValid(CommonID);

					// The device set point replaces the local one only when neither timer runs, so
					// an edit being held or waiting to be sent is not overwritten by an update.
					if(progress_timer.Enabled==false && send_timer.Enabled==false){
						setpoint = Interface.GetSetPoint(CommonID);
					}

					Refresh(m_parent);
				}
			};

            // Subscribes, then calls the handler once so the labels show real values straight
            // away.
            CurrentInterface.Device_NewDataEvent += OnNewDatas;
			OnNewDatas(CommonID);
        }

        public void GoingUp()
        {
            holding++;
            double add = 1;
            // Steps are 1 degree, or 0.5 when the unit is C.
            if (CurrentUnit == "C") add = .5;

            // Pause gate: at MustPauseAt a step is taken only after 5 s since the last press or
            // step, and only from the second step of this press on. For example, in F with
            // MustPauseAt 104, going from 103 to 104 resets lastpress; later ticks return until 5
            // s of holding pass, then the value goes to 105. A fresh tap has holding 1, so it
            // never passes the gate.
            if (setpoint == MustPauseAt)
            {
                if (DateTime.UtcNow.Subtract(lastpress).TotalSeconds < 5 || holding < 2)
                {
                    Refresh(m_parent);
                    return;
                }   
            }
            lastpress = DateTime.UtcNow;

            setpoint += add;
            if (setpoint > MaxTemp) setpoint = MaxTemp;
            // Steps 1 to 3 of a press wait 500 ms and later steps 200 ms. Holding from a press
            // steps at 0, 500, 1000 and 1500 ms, then every 200 ms.
            if (holding < 4) progress_timer.Interval = 500;
            else progress_timer.Interval = 200;
            // Cancels any pending send; the release handler restarts it.
            send_timer.Stop();

            Refresh(m_parent);
        }

        /// <summary>
        /// Same stepping as GoingUp but with no pause gate, clamped at MinTemp instead of MaxTemp.
        /// </summary>
        public void GoingDown()
        {
            holding++;
            double rem = 1;
            if (CurrentUnit == "C") rem = .5;
            setpoint -= rem;
            if (setpoint < MinTemp) setpoint = MinTemp;
            if (holding < 4) progress_timer.Interval = 500;
            else progress_timer.Interval = 200;
            send_timer.Stop();

            Refresh(m_parent);
        }

        public override void Refresh(PTContext Parent)
        {
            // C values show one decimal so 0.5 steps are visible; other units show whole numbers.
            string format = "0";
            if (CurrentUnit == "C") format = "0.0";

            // A running timer means an edit is in progress or pending, so the edited set point is
            // shown with the "Set temperature" subtitle instead of the measured value.
            if (send_timer.Enabled || progress_timer.Enabled)
            {
                this.PTInvokeOnUIThread(() =>
                                            {
                                                lbl_temp.SetTextColor(new ARGB(255, 0, 0, 255));
                                                // Outside region "UL" the set point is shown as is.
                                                // In "UL" the values 40.5 and 41 in C, or 105 and
                                                // 106 in F, are replaced by fixed texts in a
                                                // separate colour.
                                                if (Interface.GetPackRegion(m_CommonID) != "UL")
                                                {
                                                    lbl_temp.Text = setpoint.ToString(format) + "º" + CurrentUnit;
                                                }
                                                else
                                                 {
                                                     if (CurrentUnit == "C")
                                                     {
                                                         if (setpoint == 41)
                                                         {
                                                            lbl_temp.SetTextColor(new ARGB(255, 180, 0, 0));
                                                             lbl_temp.Text = "Or1" + "º" + CurrentUnit;
                                                         }
                                                         else if (setpoint == 40.5)
                                                         {
                                                             lbl_temp.SetTextColor(new ARGB(255, 180, 0, 0));
                                                             lbl_temp.Text = "Or.5" + "º" + CurrentUnit;
                                                         }
                                                         else
                                                             lbl_temp.Text = setpoint.ToString(format) + "º" + CurrentUnit;
                                                     }
                                                     else
                                                     {
                                                         if (setpoint == 105)
                                                         {
                                                             lbl_temp.SetTextColor(new ARGB(255, 180, 0, 0));
                                                             lbl_temp.Text = "Or5" + "º" + CurrentUnit;
                                                         }
                                                         else if (setpoint == 106)
                                                         {
                                                             lbl_temp.SetTextColor(new ARGB(255, 180, 0, 0));
                                                             lbl_temp.Text = "Or6" + "º" + CurrentUnit;
                                                         }
                                                         else
                                                             lbl_temp.Text = setpoint.ToString(format) + "º" + CurrentUnit;
                                                     }
                                                 }
                                                lbl_subtemp.Text = Extension.Translate("Set temperature");
                                            } );

            }
             else
            {
                this.PTInvokeOnUIThread(() =>
                {
                    lbl_temp.SetTextColor(new ARGB(255, 255, 255, 255));
                    try
                    {
                        // Measured-temperature view; in region "UL" the reading takes a separate
                        // colour while the device set point is above 104 F or 40 C.
                        if (tempvalid)
                        {
                            if (((CurrentUnit == "F" && Interface.GetSetPoint(m_CommonID) > 104)
                              || (CurrentUnit == "C" && Interface.GetSetPoint(m_CommonID) > 40)) && Interface.GetPackRegion(m_CommonID) == "UL")
                            {
                                lbl_temp.SetTextColor(new ARGB(255, 180, 0, 0));
                            }
                            else
                                lbl_temp.SetTextColor(new ARGB(255, 255, 255, 255));
                            lbl_temp.Text = CurrentTemp.ToString(format) + "º" + CurrentUnit;
                            // Subtitle order: economy first, then heating toward the device set
                            // point. Otherwise current and set temperature are compared: equal
                            // gives "Temperature", below gives "Heating suspended", above gives
                            // "Cooling to" the set point.
                            if (Interface.EconomyIsActive(m_CommonID))
                                lbl_subtemp.Text = Extension.Translate("Economy is active");
                            else if (Interface.CurrentlyHeating(m_CommonID))
                                lbl_subtemp.Text = Extension.Translate("Heating to ") + Interface.GetSetPoint(m_CommonID) + "º" + Interface.GetTempUnit(m_CommonID);

                            else
                            {
                                double cur = Interface.GetCurrentTemp(m_CommonID);
                                double set = Interface.GetSetPoint(m_CommonID);
                                if (cur == set)
                                    lbl_subtemp.Text = Extension.Translate("Temperature");
                                else if (cur < set)
                                    lbl_subtemp.Text = Extension.Translate("Heating suspended");
                                else
                                    lbl_subtemp.Text = Extension.Translate("Cooling to ") + Interface.GetSetPoint(m_CommonID) + "º" + Interface.GetTempUnit(m_CommonID);
                            }
                        }
                        else
                        {
                            // Same placeholder texts the constructor sets before any data arrives.
                            lbl_temp.Text = "----";
                            lbl_subtemp.Text = Extension.Translate("Temp. Unavailable");
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
                );
            }
        }

        

        public override void Dispose()
        {
            CurrentInterface.Device_NewDataEvent -= OnNewDatas;

            if(progress_timer != null){
            progress_timer.Stop();
            progress_timer.Dispose();
            }
            // An edit still waiting for its countdown is sent now, so closing the view within 3 s
            // of a release keeps the change.
            if (send_timer.Enabled)
                Interface.SetSetPoint(m_CommonID, setpoint);
            send_timer.Dispose();

            base.Dispose();
        }
    }
}
