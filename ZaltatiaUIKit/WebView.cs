using System;
using System.Linq;
using System.Threading;

using Android.Widget;
using Android.Content;
using Android.Webkit;
using Android.Views;
using System.Drawing;
using System.Net;
using Android.Graphics;
using Android.Views.Animations;

namespace Zaltatia.UIKit
{
    /// <summary>
    /// Visual object class to hold and manage a webview
    /// </summary>
    public class PTWebView : PTObj
    {
        protected WebView m_mainobj = null;
        protected bool transparent = false;
        protected FrameLayout.LayoutParams lp;
        protected RelativeLayout.LayoutParams lp2;
        protected PTContext m_parent = null;
        PTWebCLient m_client = null;

        public delegate void OnURLChange(string URL);
        public event OnURLChange OnURLChangeEvent;


        public override void AnimFadeIn(double toAlpha, double Duration_Sec, Action Callback = null)
        {
            // Get animation to work on
            Animation Anim = PTObj.Transition.FadeIN(toAlpha, Duration_Sec, Callback);

            m_mainobj.StartAnimation(Anim);
            Anim.AnimationEnd += delegate(object d, Animation.AnimationEndEventArgs e)
            {
                if (Callback != null)
                    Callback();
            };
        }

        public override void AnimFadeOut(double toAlpha, double Duration_Sec, Action Callback)
        {

            // Get animation to work on
            Animation Anim = PTObj.Transition.FadeOUT(toAlpha, Duration_Sec, Callback);
            try
            {
                // Start Animating
                m_mainobj.StartAnimation(Anim);
                // Attach callback to look for the end of the animation
                Anim.AnimationEnd += delegate(object d, Animation.AnimationEndEventArgs e)
                {
                    try
                    {
                        if (m_mainobj != null)
                            m_mainobj.Visibility = Android.Views.ViewStates.Invisible;
                        if (Callback != null)
                            Callback();
                    }
                    catch (Exception reportError)
                    {
                    }
                };
            }
            catch (Exception e)
            {
                if (Callback != null)
                    Callback();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Parent">Parent to which the webview will be added. Should usually be the View.</param>
        /// <param name="Frame">Frame of the webview within the View.</param>
        /// <param name="Transparent"><c>true</c> if the background of the webview should be transparent, <c>false</c> otherwise.</param>
        /// <param name="scale">Scale of the page to be loaded. If value is 0, the scale will be made to match the real phone resolution.</param>
        public PTWebView(PTContext Parent, RectangleF Frame, bool Transparent, int scale = 0)
            : base(Parent, Frame)
        {
            m_mainobj = new WebView(Parent);
            PTJavascriptListener JSInterface = new PTJavascriptListener();
            m_client = new PTWebCLient(JSInterface);
            m_mainobj.Settings.JavaScriptEnabled = false;
            m_mainobj.AddJavascriptInterface(JSInterface, "HTMLOUT");
            if (scale != 0)
                m_mainobj.SetInitialScale(scale);
            m_client.OnURLChangeEvent += delegate(string url)
            {
                if (OnURLChangeEvent != null)
                    OnURLChangeEvent(url);
            };
            m_mainobj.SetWebViewClient(m_client);

            m_mainobj.DrawingCacheBackgroundColor = Android.Graphics.Color.Transparent;
            lp = new FrameLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp2 = new RelativeLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp.Gravity = GravityFlags.Top;
            lp.SetMargins((int)Frame.X, (int)Frame.Y, 0, 0);
            lp2.SetMargins((int)Frame.X, (int)Frame.Y, 0, 0);
            if (Transparent)
            {
                transparent = true;
                m_mainobj.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
        }

        /// <summary>
        /// Get a web resoucrce's HTML
        /// </summary>
        /// <returns></returns>
        public String GetHTML()
        {
            return m_client.HTML;
        }

        /// <summary>
        /// Load a page to the webview
        /// </summary>
        /// <param name="URL">URL to be loaded</param>
        /// <returns></returns>
        public bool GetURL(string URL)
        {
            try
            {
                if (IsSiteUrl(URL))
                {
                    PTInvokeOnUIThread(delegate()
                           {
                               if (m_mainobj != null)
                                   m_mainobj.LoadUrl(URL);
                           });
                }
                else
                {
                    WebClient wc = new WebClient();
                    string html = wc.DownloadString(URL);
                    PTInvokeOnUIThread(delegate()
                        {
                            if (m_mainobj != null)
                                m_mainobj.LoadDataWithBaseURL(URL, html, "text/html", null, URL);
                        });
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static bool IsSiteUrl(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                return false;
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                return false;
            string host = uri.Host;
            return host.Equals("autosite.example", StringComparison.OrdinalIgnoreCase) ||
                   host.EndsWith(".autosite.example", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Opens an web page to the webview from a given string
        /// </summary>
        /// <param name="HTML">String that hold's the webpage's HTML</param>
        /// <returns></returns>
        public bool SetHTML(string HTML, string URL)
        {
            try
            {
                PTInvokeOnUIThread(delegate()
                       {
                           if (m_mainobj != null)
                               m_mainobj.LoadDataWithBaseURL(URL, HTML, "text/html", null, URL);
                       });
                return true;
            }
            catch
            {
                return false;
            }
        }




        public override double AlphaPerc
        {
            get
            {
                return base.AlphaPerc;
            }
            set
            {
                base.AlphaPerc = value;
            }
        }

        /// <summary>
        /// Frame of the webview within the View.
        /// </summary>
        public override RectangleF Frame
        {
            get
            {
                // return the frame
                return new RectangleF(lp.LeftMargin, lp.TopMargin, lp.Width, lp.Height);
            }
            set
            {
                // set the frame
                base.Frame = value;

                lp.SetMargins((int)value.X, (int)value.Y, 0, 0);
                lp.Height = (int)value.Height;
                lp.Width = (int)value.Width;
                m_mainobj.LayoutParameters = lp;
            }
        }

        /// <summary>
        /// Add the webview to the given parent.
        /// </summary>
        /// <param name="Parent">Parent to which the webview will be added. Usually should be the View</param>
        public override void AddToView(PTContext Parent)
        {
            Parent.AddContentView(m_mainobj, lp);
        }

        /// <summary>
        /// Add the webview to the given parent.
        /// </summary>
        /// <param name="Parent">Parent to which the webview will be added. Usually should be the View</param>
        public override void AddToView(Android.Widget.RelativeLayout Parent)
        {
            Parent.AddView(m_mainobj, lp2);
        }

        /// <summary>
        /// Disposes the webview and it's different members
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (m_mainobj != null)
                {
                    ViewGroup vg = (ViewGroup)m_mainobj.Parent;
                    if (vg != null)
                        vg.Post(delegate()
                        {
                            vg.RemoveView(m_mainobj);
                            m_mainobj.Dispose();
                        });
                }
            }
            catch (Exception e)
            {

            }
        }
    }

    /// <summary>
    /// Webview clietn modified to save the HTML of each web page.
    /// </summary>
    public class PTWebCLient : WebViewClient
    {

        public delegate void OnURLChange(string URL);
        public event OnURLChange OnURLChangeEvent;
        public String HTML { get { return html; } }
        private string html;
        private PTJavascriptListener jsInterface;

        public PTWebCLient(PTJavascriptListener jInterface)
        {
            jsInterface = jInterface;
        }


        public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
        }

        // when the client has finished with javascript, call
        // method with args. 
        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            jsInterface.jsLoaded = false;
            if (url.IndexOf("blank") > -1)
            {
                jsInterface.jsLoaded = true;
                if (OnURLChangeEvent != null)
                    OnURLChangeEvent(url);
            }
            view.LoadUrl(
                    "javascript:window.HTMLOUT.processHTML('<html>'+document.getElementsByTagName('html')[0].innerHTML+'</html>');");
            new Thread(() =>
            {
                html = jsInterface.getHTML();
                if (OnURLChangeEvent != null)
                    OnURLChangeEvent(url);
            }).Start();
        }
    }

    public class PTJavascriptListener : Java.Lang.Object
    {

        public delegate void OnHTMLLoaded(string HTML);
        public event OnHTMLLoaded OnHTMLLoadedEvent;
        public bool jsLoaded = false;
        private string html;

        /// <summary>
        /// Maximum time to wait : 15 seconds
        /// </summary>
        /// <returns></returns>
        public string getHTML()
        {
            DateTime start = DateTime.Now;
            while (!jsLoaded && (DateTime.Now.Subtract(start).TotalSeconds < 15))
            {
                System.Threading.Thread.Sleep(20);
            }
            return html;
        }
    }

}
