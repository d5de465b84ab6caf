/*
 * Shows a registration web page with a two-item bottom nav bar over the view behind it. A
 * background thread loads the page, and every URL change scans the returned HTML for a hidden
 * success field. On success the common ID is marked registered and an alert is shown. Closing, the
 * back key, a failed load or a failure result go through one of two exits. DismissView also
 * dismisses the view behind it. DismissView2 shows that view again and can record the
 * registration.
 */
using System;
using Android.Content;
using Android.Graphics;
using System.Collections.Generic;
using System.Drawing; // Used for RectangleF
using System.Threading; // Used for thread operations
using Zaltatia.UIKit;
using Zaltatia.UIKit.MessageBoxes;
namespace InTouch_Generic_2.x.x
{
    public class PTView_Registration : Zaltatia.UIKit.PTView
    {
        /// <summary>
        /// Built from a 320x480 layout and the actual frame size, then used for the background and
        /// the nav bar bounds.
        /// </summary>
        Zaltatia.UIKit.Resizer Resizer;
        /// <summary>
        /// The handlers are held in fields so that the instances subscribed to the parent's linker
        /// stay reachable from this view.
        /// </summary>
        Zaltatia.UIKit.PTViewEventLinker.OnBackFromBackground OnBack;
        Zaltatia.UIKit.PTViewEventLinker.OnGone OnGone;
        Zaltatia.UIKit.PTViewEventLinker.OnBackKey OnBackKey;
        public PTView_Registration(Zaltatia.UIKit.PTContext Parent, string CommonID, string URL, RectangleF Frame)
            : base(Parent, Frame)
        {
            commonid = "";
            commonid = CommonID;

            OnBack = () => { };
            m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

            // When the linker raises its gone event, this view disposes itself.
            OnGone = () => { this.Dispose(); };
            m_parent.Linker.OnGoneEvent += OnGone;

            OnBackKey = () =>
            {
                // A hidden instance ignores the back key, so only a visible registration view
                // dismisses.
                if (this.Visible == false) return;
                DismissView();
            };
            m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;
            Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);

            this.AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));

            Zaltatia.UIKit.PTNavBar pubNB = new PTNavBar(Parent,
                Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Zaltatia.UIKit.Resizer.ScreenDPI)));

			Zaltatia.UIKit.PTNavBar.Item[] p = new Zaltatia.UIKit.PTNavBar.Item[2];
            // The web view starts at y=20 and its height is the frame height minus the nav bar
            // height. For example, a 480-high frame with a 50-high bar gives 430, spanning 20 to
            // 450.
            Zaltatia.UIKit.PTWebView pubWV = new PTWebView(Parent, new RectangleF(0, 20, this.Frame.Width, this.Frame.Height - pubNB.Frame.Height), false, 0);
            pubWV.AddToView(Parent);
            this.AddObj(pubWV);
            pubWV.UserInteractionEnabled = true;
            // This placeholder stays until the page arrives.
            pubWV.SetHTML(Dictionary.Extension.Translate("<p align=\"center\">Please Wait</p>"), "");
            p[0] = new Zaltatia.UIKit.PTNavBar.Item(Dictionary.Extension.Translate("Close"), "icons/icn_close.png", 0);
            p[1] = new Zaltatia.UIKit.PTNavBar.Item(Dictionary.Extension.Translate("Showroom demo"), "icons/icn_edit.png", 1);
            pubNB.SetItems(p);
            // Tag 0 closes the view and tag 1 opens a code prompt. The work runs on the UI thread
            // because the click may arrive elsewhere.
            pubNB.OnClickEvent += new Zaltatia.UIKit.PTNavBar.OnClick((int itemtag) =>
            {
                this.PTInvokeOnUIThread(new Action(() =>
                {
                    if (itemtag == 0)
                    {
                        DismissView();
                    }

                    if (itemtag == 1)
                    {
                        PTInputText appText = new PTInputText(m_parent, this.Frame, Dictionary.Extension.Translate("Showroom demo code"), Dictionary.Extension.Translate("Please enter your code"), Dictionary.Extension.Translate("Cancel"), new string[] { Dictionary.Extension.Translate("Ok") }, false);
                        // Any button runs this check. Only text equal to the fixed code closes the
                        // view, without registering. Anything else just disposes the prompt.
                        appText.OnClickEvent += new PTInputText.OnClick((int ButtonIndex) =>
                        {
                            if (appText.enteredText == "3663")
                            {
                                DismissView2(false);
                            }
                            else
                            {
                                appText.Dispose();
                            }
                        });
                    }
                }));
            });
            pubNB.AddToView(Parent);
            this.AddObj(pubNB);

            // The address is the debug or production one, chosen by Const.InternalRelease. A width
            // of at most 320 adds the phone template. For example, width 320 gives
            // "?template=phone&width=320" and width 768 gives "?width=768". If GetURL returns
            // false, the view closes without registering.
            Thread t = new Thread(() =>
            {
                string addr = Const.InternalRelease ? Const.doneresgistrationdebug : Const.doneresgistrationprod;

                if (this.Frame.Width <= 320)
                {
                    if (pubWV.GetURL(addr + "?template=phone&width=" + this.Frame.Width.ToString()) == false)
                    {
                        DismissView2(false);
                    }
                }
                else
                {
                    if (pubWV.GetURL(addr + "?width=" + this.Frame.Width.ToString()) == false)
                    {
                        DismissView2(false);
                    }
                }
            });
            t.Start();

            // Every URL change re-reads the page. The true and false markers are tested
            // independently, each triggering its own exit and alert on the UI thread.
            pubWV.OnURLChangeEvent += new PTWebView.OnURLChange((string URL2) =>
            {
               
                string sampleString = pubWV.GetHTML();
                if(sampleString != null)
                                if(sampleString.IndexOf("<input type=\"hidden\" name=\"success\" value=\"true\">") > 0)
                                {
                                	this.PTInvokeOnUIThread(new Action(() =>
                                    {
                                    	DismissView2(true);
                                        new Zaltatia.UIKit.MessageBoxes.PTAlertView(m_parent, this.Frame, Dictionary.Extension.Translate("Registration done"), "Thank you, your spa is now registered.", "OK", null);
                                    }));
                                }
                
                if (sampleString != null)
                    if (sampleString.IndexOf("<input type=\"hidden\" name=\"success\" value=\"false\">") > 0)
                    {
                    	this.PTInvokeOnUIThread(new Action(() =>
                        {
                        	DismissView();
                            new Zaltatia.UIKit.MessageBoxes.PTAlertView(m_parent, this.Frame, Dictionary.Extension.Translate("Registration error"), "Sorry there was and error, please tyr again.", "OK", null);
                        }));
                    }
            });
        }
        /// <summary>
        /// Holds the ID given to the constructor. DismissView2 passes it on when registering.
        /// </summary>
        string commonid;

        /// <summary>
        /// Hides the back view and fades this view out over 0.2, disposing it when the fade ends.
        /// It then casts the back view to PTView_SpaDetails and dismisses it too, so both screens
        /// close.
        /// </summary>
        public void DismissView()
        {
        	this.PTInvokeOnUIThread(new Action(() =>
            {
                base.BackView.Visible = false;
                this.AnimFadeOut(0, 0.2, () =>
                {
                    this.Dispose();
                });
                ((PTView_SpaDetails)base.BackView).DismissView();
        	}));
        }

        /// <summary>
        /// Reveals the back view, fades this view out and disposes it, and sets the back view
        /// visible again after the fade. Only register == true records commonid as registered.
        /// </summary>
        public void DismissView2(bool register)
        {
        	this.PTInvokeOnUIThread(new Action(() =>
            {
                base.BackView.Visible = true;
                this.AnimFadeOut(0, 0.2, () =>
                    {
                        this.Dispose();
                        base.BackView.Visible = true;
                    });

                if (register == true)
                {
                    InTouch.Interface.SetAsRegistered(commonid);
                }
        	}));
        }
    }
}
