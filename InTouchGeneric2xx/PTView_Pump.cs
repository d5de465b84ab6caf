/*
 * Shows a pump control: a clickable square background, a spinning frame animation on top of it, a
 * title with the pump number and a translated state label. The constructor subscribes to the
 * interface's device data event and calls the handler once itself. When the state for this
 * CommonID changes, the handler updates the label and starts or stops the spin on the UI thread.
 * The image paths, title text and spin values depend on whether Const.VersionType equals
 * "lanvebex".
 */
using System.Collections.Generic;
using Dictionary;
using Zaltatia.UIKit;
using InTouch;

namespace InTouch_Generic_2.x.x
{
    public class PTView_Pump : PTView
    {
        Resizer Resizer;
        Interface.Device_NewData OnNewDatas;
        Interface CurrentInterface; 
        /// <summary>
        /// Last state seen by the handler, compared against in the data callback to set
        /// allowswitch.
        /// </summary>
        string lastpumpstate = "";

        bool allowswitch = true;

        /// <summary>
        /// Frame.Width sizes the square images and Frame.Height minus 0.9×Width is split between
        /// the two labels, so Frame should be taller than 0.9×Width.
        /// </summary>
        public PTView_Pump(PTContext Parent,string CommonID, int PumpNumber, Interface cInterface,System.Drawing.RectangleF Frame)
        : base(Parent,Frame)
        {           
            CurrentInterface = cInterface;

            // Echelle d'apres la largeur pour etre dans un carré
            PTImage PumpBack = new PTImage(Parent, new System.Drawing.RectangleF(Frame.X, Frame.Y, Frame.Width, Frame.Width), true, false, false); // Scale in Width
            if (Const.VersionType != "lanvebex")
            {                
                PumpBack.SetImage("btn/pump/pumpback.png");
            }
            PumpBack.AddToView(Parent);
            AddObj(PumpBack);

            PTImage rotary = new PTImage(Parent, new System.Drawing.RectangleF(Frame.X, Frame.Y, Frame.Width, Frame.Width), false, false, false); // Scale in Width
            // Under "lanvebex" each pump has its own five-frame set, and pump numbers above 3
            // reuse set 3. Other builds use one four-frame set for all pumps.
            if (Const.VersionType == "lanvebex")
            {
                string imagepump = PumpNumber.ToString();
                if (PumpNumber > 3)
                {
                    imagepump = "3";
                }
                string[] images = new string[5];
                for(int i=0;i<5;i++)
                {
                    // For example, PumpNumber 5 gives "_lanvebex/btn/pump/pump3/pump3_spin1.png"
                    // through "pump3_spin5.png".
                    images[i]="_lanvebex/btn/pump/pump"+imagepump.ToString()+ "/pump"+imagepump.ToString()+"_spin"+(i+1).ToString()+".png";
                }                
                rotary.SetImages(images,0.5);
            }
            else
            {
             rotary.SetImages(new string[]{"btn/pump/spin1.png","btn/pump/spin2.png","btn/pump/spin3.png","btn/pump/spin4.png"},0.5);
            }
            rotary.AddToView(Parent);
            AddObj(rotary);

            // Titre
            float iHeight = (float)((Frame.Height - (Frame.Width * 0.9f)) * 0.5f);
            float subheight = (float)((Frame.Height - (Frame.Width * 0.9f)) * 0.5f);
            PTLabel Titre = new PTLabel(Parent, new System.Drawing.RectangleF((float)(Frame.X - Frame.Width / 2f), Frame.Y + (float)(Frame.Width * 0.9f), (float)(Frame.Width * 2f), iHeight), false);
            Titre.FontSize = (float)(iHeight * 0.7f);
            Titre.SetTextColor(new ARGB(255, 255, 255, 255));
            Titre.Text =Dictionary.Extension.Translate("Pump") + " " + PumpNumber.ToString();
            
            // Replaces the plain title, so "lanvebex" shows e.g. "Jet Pump 2" with "Jet"
            // untranslated.
            if (Const.VersionType == "lanvebex")
            {
                Titre.Text = "Jet "+Dictionary.Extension.Translate("Pump") + " " + PumpNumber.ToString();
            }
            Titre.Bold = true;
            Titre.SetTextAlignement(PTLabel.TextAlignement.ALIGN_CENTER);
            Titre.AddToView(Parent);
            AddObj(Titre);

            PTLabel SubTitle = new PTLabel(Parent, new System.Drawing.RectangleF((float)(Frame.X - Frame.Width / 2f), Frame.Y + (float)(Frame.Width * 0.85f) + iHeight, (float)(Frame.Width * 2f), subheight), false);
            SubTitle.FontSize = (float)(subheight * 0.7f);
            SubTitle.SetTextColor(new ARGB(255, 255, 255, 255));
            SubTitle.Text = Dictionary.Extension.Translate(Interface.GetPumpState(CommonID, PumpNumber));
            SubTitle.SetTextAlignement(PTLabel.TextAlignement.ALIGN_CENTER);
            SubTitle.AddToView(Parent);
            AddObj(SubTitle);     

            // Event on click
            PumpBack.OnClickEvent += new PTImage.OnClick(delegate(PTImage d){Interface.TogglePump(CommonID,PumpNumber);});

            // event on new datas
            string currentstate = "";
            OnNewDatas = new Interface.Device_NewData(delegate(string mCommonID)
            {
                if (CommonID == mCommonID)
                {
                    string newstate = Interface.GetPumpState(CommonID, PumpNumber);
                    if (newstate != currentstate)
                    {
                        currentstate = newstate;
                        
                        // Reached only when the state changed, so allowswitch is set true on every
                        // state change and lastpumpstate follows currentstate.
                        if (currentstate != lastpumpstate)
                        {
                            allowswitch = true;
                            lastpumpstate = currentstate;
                        }

                        PTInvokeOnUIThread(delegate()
                        {
                            SubTitle.Text = Dictionary.Extension.Translate(newstate);

                            // "off" stops the spin and other unknown states only change the label.
                            // Running states pass different values per build: "lanvebex" uses 0.8
                            // for "on" and "low", 0.6 for "med" and 0.5 for "hi"; other builds use
                            // 0.2, 0.15 and 0.1.
                            if(Const.VersionType == "lanvebex")
                            {                            
                             switch ( newstate )
                             {
                                 case "on": rotary.StartAnimation(true, 0.8); break;
                                 case "off": rotary.StopAnimation(); break;
                                 case "hi": rotary.StartAnimation(true, 0.5); break;
                                 case "low": rotary.StartAnimation(true, 0.8); break;
                                 case "med": rotary.StartAnimation(true, 0.6); break;
                                default: break;
                             }
                         }
                         else
                         {
                             switch ( newstate )
                             {
                                 case "on": rotary.StartAnimation(true, 0.2); break;
                                 case "off": rotary.StopAnimation(); break;
                                 case "hi": rotary.StartAnimation(true, 0.1); break;
                                 case "low": rotary.StartAnimation(true, 0.2); break;
                                 case "med": rotary.StartAnimation(true, 0.15); break;
                                default: break;
                             }
                         }
                            
                        });
                    }
                }
            });

            CurrentInterface.Device_NewDataEvent += OnNewDatas;

            // Calls the handler once for this device so the initial label and spin match the
            // current state.
            OnNewDatas.Invoke(CommonID);
        }

        /// <summary>
        /// Unsubscribes so the interface no longer calls into this disposed view.
        /// </summary>
        public override void Dispose()
        {            
            CurrentInterface.Device_NewDataEvent -= OnNewDatas;
            base.Dispose();
        }

    }
}
