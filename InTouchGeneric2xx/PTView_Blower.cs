/*
 * Shows a blower control: an icon, a title and a state label, with a bubble animation that runs
 * while the blower is in a running state. The constructor subscribes a handler to the interface's
 * device data event and calls it once itself. When the blower state for this CommonID changes, the
 * handler updates the label and starts or stops the bubble timer on the UI thread. Each timer tick
 * may add one bubble image that drifts for 2 seconds and is then removed by its own one-shot
 * timer. The tick code, the removal code and startanim share bubblecount, process and vbubbles.
 */
using System;
using System.Collections.Generic;
using Dictionary;
using Zaltatia.UIKit;
using InTouch;

namespace InTouch_Generic_2.x.x
{
    public class PTView_Blower : PTView
    {
        Resizer Resizer;
        Interface.Device_NewData OnNewDatas;
        Interface CurrentInterface;
        private DateTime start = DateTime.UtcNow;

        private string Commonid = "";
        /// <summary>
        /// Bubble generator: once startanim starts it, it ticks every 200 ms until stopanim or
        /// Dispose stops it.
        /// </summary>
        private System.Timers.Timer tbubblegen = new System.Timers.Timer(200.0);
        /// <summary>
        /// Checked on every tick; setting it false stops new bubbles without stopping the timer or
        /// removing bubbles already shown.
        /// </summary>
        public bool AllowBubbleCreation = true;
        /// <summary>
        /// Bubbles are tracked only in vbubbles, not registered with AddObj, so they are stopped
        /// and hidden here before the base fade runs.
        /// </summary>
        public override void AnimFadeOut(double toAlpha, double Duration_Sec, Action Callback)
        {
            this.PTInvokeOnUIThread(delegate ()
            {
                vbubbles.ForEach(delegate (PTImage obj)
                {
                    if (obj != null)
                    {
                        obj.StopAnimation();
                        obj.Visible = false;
                    }
                });

            });
            base.AnimFadeOut(toAlpha, Duration_Sec, Callback);
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                // Only hiding acts on bubbles; showing again restarts nothing here, but timer
                // ticks resume adding bubbles because each tick checks Visible.
                if (!value)
                {
                    vbubbles.ForEach(delegate (PTImage obj)
                    {
                        if (obj != null)
                        {
                            obj.StopAnimation();
                            obj.Visible = false;
                        }
                    });


                }

            }
        }
        /// <summary>
        /// Live bubble images, added by a generator tick and removed about 2 seconds later; both
        /// steps run inside UI-thread callbacks.
        /// </summary>
        List<PTImage> vbubbles = new List<PTImage>();

        public PTView_Blower(PTContext Parent,string CommonID, int BlowerNumber, Interface cInterface,System.Drawing.RectangleF Frame)
        : base(Parent,Frame)
        {
            Commonid = CommonID;
            CurrentInterface = cInterface;

            // Echelle d'apres la largeur pour etre dans un carré
            PTImage Blowerback = new PTImage(Parent, new System.Drawing.RectangleF(Frame.X + Frame.Width * 0.07f, Frame.Y + Frame.Width * 0.07f, Frame.Width * 0.86f, Frame.Width * 0.86f), true, false, false); // Scale in Width
            Blowerback.SetImage("btn/blower/icn_blower.png");
            Blowerback.AddToView(Parent);
            AddObj(Blowerback);

            // Titre
            float iHeight = (float)((Frame.Height - (Frame.Width * 0.9f)) * 0.5f);
            float subheight = (float)((Frame.Height - (Frame.Width * 0.9f)) * 0.5f);
            PTLabel Titre = new PTLabel(Parent, new System.Drawing.RectangleF((float)(Frame.X - Frame.Width / 2f), Frame.Y + (float)(Frame.Width * 0.9f), (float)(Frame.Width * 2f), iHeight), false);
            Titre.FontSize = (float)(iHeight * 0.7f);
            Titre.SetTextColor(new ARGB(255, 255, 255, 255));
            Titre.Text = Dictionary.Extension.Translate("Blower");
            Titre.Bold = true;
            Titre.SetTextAlignement(PTLabel.TextAlignement.ALIGN_CENTER);
            Titre.AddToView(Parent);
            AddObj(Titre);

            PTLabel SubTitle = new PTLabel(Parent, new System.Drawing.RectangleF((float)(Frame.X - Frame.Width / 2f), Frame.Y + (float)(Frame.Width * 0.85f) + iHeight, (float)(Frame.Width * 2f), subheight), false);
            SubTitle.FontSize = (float)(subheight * 0.7f);
            SubTitle.SetTextColor(new ARGB(255, 255, 255, 255));
            SubTitle.Text = Dictionary.Extension.Translate(Interface.GetBlowerState(CommonID, BlowerNumber));
            SubTitle.SetTextAlignement(PTLabel.TextAlignement.ALIGN_CENTER);
            SubTitle.AddToView(Parent);
            AddObj(SubTitle);

            // Event on click
            Blowerback.OnClickEvent += new PTImage.OnClick(delegate(PTImage d){Interface.ToggleBlower(CommonID,BlowerNumber);});        
	
			// Wires the generator before the first OnNewDatas call below, so a running initial
			// state can start a timer whose handler is already attached.
			initializebubble(Parent,Frame);
			
            // event on new datas
            string currentstate = "";
            OnNewDatas = new Interface.Device_NewData(delegate(string mCommonID)
            {
                if (CommonID == mCommonID)
                {
                    string newstate = Interface.GetBlowerState(CommonID, BlowerNumber);
                    if (newstate != currentstate)
                    {
                        currentstate = newstate;
                        PTInvokeOnUIThread(delegate()
                        {
                            SubTitle.Text = Dictionary.Extension.Translate(newstate);
                            // "on", "hi", "low" and "med" start bubbles and "off" stops them; any
                            // other state only changes the label.
                            switch (newstate)
                            {
                                case "on": startanim(); break;
                                case "off": stopanim(); break;
                                case "hi": startanim(); break;
                                case "low": startanim(); break;
                                case "med": startanim(); break;
                                default: break;
                            }
                        });
                    }
                }
            });

            CurrentInterface.Device_NewDataEvent += OnNewDatas;

            // Runs the handler once for this device so the label and animation match the current
            // state without waiting for an event.
            OnNewDatas.Invoke(CommonID);
        }
        
        /// <summary>
        /// Stops the generator before unsubscribing. One-shot removal timers already scheduled
        /// still fire and dispose their bubbles.
        /// </summary>
        public override void Dispose()
        {
			tbubblegen.Stop();
			tbubblegen.Dispose();
            
            CurrentInterface.Device_NewDataEvent -= OnNewDatas;
            base.Dispose();
        }
		
		/// <summary>
		/// bubblecount counts bubbles created since the last startanim, minus those removed.
		/// process blocks a new tick until the previous tick's UI callback has built its bubble.
		/// </summary>
		int bubblecount=0;
		bool process=false;
		public void initializebubble(PTContext Parent,System.Drawing.RectangleF Framer)
		{
			// Seeded with the current millisecond, 0 to 999.
			Random trand = new Random(DateTime.UtcNow.Millisecond);
            tbubblegen.AutoReset = true;
            tbubblegen.Elapsed += new System.Timers.ElapsedEventHandler(delegate(Object d, System.Timers.ElapsedEventArgs e)
            {
                if (!Visible)
                    return;

                // The check runs before the increment, so a tick at 30 still passes, and up to 31
                // bubbles can be counted before ticks stop adding.
                if (bubblecount > 30)
                    return;

                if (process)
                    return;

                if (!AllowBubbleCreation)
                    return;


                process = true;
                bubblecount++;

                this.PTInvokeOnUIThread(delegate()
                {
                    // Random jitter of ±10% of the 0.86×Width square. For Width 100 each offset
                    // lies between −8.6 and +8.6.
                    float offsetx = (float)(((Framer.Width * 0.86f) * 0.2f) * (0.5 - trand.NextDouble()));
                    float offsety = (float)(((Framer.Width * 0.86f) * 0.2f) * (0.5 - trand.NextDouble()));

                    // Starts near X+43, Y+43 (half of 0.86×Width from the frame origin) plus the
                    // jitter, with a side of 0.15×Width.
                    PTImage temp = new PTImage(Parent, new System.Drawing.RectangleF(Framer.X + (Framer.Width * 0.86f) / 2 + offsetx, Framer.Y + (Framer.Width * 0.86f) / 2 + offsety, Framer.Width * 0.15f, Framer.Width * 0.15f), false, false, false);
                    temp.SetImage("btn/blower/bubble.png");
                    temp.AddToView(Parent);
                    vbubbles.Add(temp);

                    // Moves to a random point within the 0.86×Width square from the frame origin
                    // over 2 seconds, keeping the same size.
                    temp.AnimMoveScale(new System.Drawing.RectangleF((float)(Framer.X + Framer.Width * 0.86f * trand.NextDouble()), (float)(Framer.Y + Framer.Width * 0.86f * trand.NextDouble()), Framer.Width * 0.15f, Framer.Width * 0.15f), 2.0f, delegate()
                    {                        
                    });

                    // Cleared once the bubble exists, so the next 200 ms tick may add another.
                    process = false;
                    // One-shot 2-second timer, matching the move duration. It removes, hides and
                    // disposes this bubble and decrements the count on the UI thread.
                    System.Timers.Timer t1 = new System.Timers.Timer(2000);
                    t1.AutoReset = false;
                    t1.Elapsed += new System.Timers.ElapsedEventHandler(delegate(Object d1, System.Timers.ElapsedEventArgs e1)
                    {
                        this.PTInvokeOnUIThread(delegate()
                        {
                            if (temp == null)
                                return;

                            vbubbles.Remove(temp);

                            temp.Visible = false;
                            temp.Dispose();
                            bubblecount--;
                        });
                    });
                                        t1.Start();
                });
            });
		}
		
		/// <summary>
		/// Resets the count to 0 before starting, so a new run begins with room for the full number
		/// of bubbles.
		/// </summary>
		public void startanim(){this.PTInvokeOnUIThread(delegate(){bubblecount=0;tbubblegen.Start();});}
        public void stopanim() { this.PTInvokeOnUIThread(delegate() { tbubblegen.Stop(); }); }
    }
}
