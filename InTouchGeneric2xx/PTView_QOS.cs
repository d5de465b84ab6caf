/*
 * Shows a live signal-quality screen for one Wi-Fi network, found by SSID in the network list for
 * a given CommonID. The constructor builds and scales every control, then binds a shared Refresh
 * action that maps the network's strength to a rating, icon and advice text. Refresh runs once at
 * start, on each network-found event from an InTouch.Interface, and on every tick of a 6-second
 * repeating timer that first reloads the list. DismissView fades the view out and then disposes
 * it; Dispose stops the timer and unhooks the linker handlers that the constructor added.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Zaltatia;
using Zaltatia.UIKit;
using System.Threading;
using Android.Graphics;
using System.Xml.Linq;
using System.Drawing;
using Android.Views;
using Android.Graphics.Drawables;
using String = System.String;
using Math = System.Math;

using Android.Net;
using System.Net.NetworkInformation;
using System.Timers;
using Dictionary;
namespace InTouch_Generic_2.x.x
{
    public class PTView_QOS : PTView
	{
		private Resizer Resizer;
		private PTViewEventLinker.OnBackFromBackground OnBack;
		private PTViewEventLinker.OnGone OnGone;
		private PTViewEventLinker.OnBackKey OnBackKey;
		/// <summary>
		/// Handler kept in a field so that DismissView can remove the same delegate from
		/// c_interface.
		/// </summary>
		private InTouch.Interface.Device_WiFiNetworkFound actionnewnet;
		private InTouch.Interface c_interface;
		/// <summary>
		/// Repeating timer that reloads the network list; Dispose stops it and releases it.
		/// </summary>
		private System.Timers.Timer t;

		public PTView_QOS (PTContext Parent,string SSID,string CommonID, RectangleF Frame) : base (Parent, Frame)
		{

			// Each linker handler is stored in a field so that Dispose can unsubscribe the same
			// delegate instance.
			OnBack = delegate{
			};
			m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

			OnGone = delegate{
				Dispose ();
			};
			m_parent.Linker.OnGoneEvent += OnGone;
			// The back key is ignored while this view is hidden, so a hidden instance does not
			// dismiss itself.
			OnBackKey = delegate{
				if (!Visible)
					return;
				DismissView ();
			};
			m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

			// Built from the 320 by 480 pair and the frame size; its WRatio and HRatio scale every
			// offset and font size below.
			Resizer = new Resizer (320, 480, (int)Frame.Width, (int)Frame.Height);


			AddObj (Gecko_Templates.SetBackground(Parent, this, Resizer,80));
			var nav = new PTNavBar (Parent, Resizer.ScreenForceBottomFullWidth (PTNavBar.HeightOfStandardTabBar (Resizer.ScreenDPI)));
			nav.SetItems (new PTNavBar.Item ("Close".Translate (), "icons/icn_close.png", 0));
			var title = Gecko_Templates.SetTitle(Parent,this,Resizer,"Signal quality".Translate());
			var sub_title = Gecko_Templates.SetSubTitle (Parent,this,Resizer,"Current network : ".Translate ());
			// Autosizing the subtitle fixes its width, which the SSID label uses to sit right
			// after it and take the remaining width less a 20-unit margin.
			sub_title.Frame = new RectangleF (sub_title.Frame.X, sub_title.Frame.Y, sub_title.Frame.Width, sub_title.Frame.Height);
			sub_title.GetAutosize (true);
			var SSIDlbl = new PTLabel (Parent, new RectangleF (sub_title.Frame.X + sub_title.Frame.Width, sub_title.Frame.Y, (float)(this.Frame.Width - Resizer.WRatio * 20 - sub_title.Frame.Width), sub_title.Frame.Height),false);
			SSIDlbl.Bold = true;
			SSIDlbl.Text = SSID;
			SSIDlbl.FontSize = sub_title.FontSize;
			// Square icon one third of the view width, centred horizontally under the subtitle.
			var wifiStr = new PTImage (Parent, new RectangleF ((float)(this.Frame.Width / 3),sub_title.Frame.Y+sub_title.Frame.Height, (float)(this.Frame.Width / 3), (float)(this.Frame.Width / 3)),false,false,false);
			wifiStr.SetImage ("icons/icn_wifi0.png");
			var Top = nav.Frame.Y;
			var Bottom = sub_title.Frame.Y + sub_title.Frame.Height;
			var Total = sub_title.Frame.Height;
			var avail = Top - Bottom;
			// The box starts 50 scaled units below the icon and ends 10 units above the nav bar,
			// since its height subtracts 60 units from the gap.
			var box = new PTImage (Parent,new RectangleF ((float)(Resizer.WRatio * 10),(float)(wifiStr.Frame.Y+wifiStr.Frame.Height+Resizer.HRatio*50),(float)(Frame.Width - Resizer.WRatio * 20),(float)(nav.Frame.Y-(wifiStr.Frame.Y+wifiStr.Frame.Height+Resizer.HRatio*60))),false,false,false);
			box.BackgroundColor = new ARGB (80, 255, 255, 255);
			var rect_signal =new RectangleF (0,(float)(wifiStr.Frame.Y + wifiStr.Frame.Height+Resizer.WRatio*5),Frame.Width,(float)(18*Resizer.WRatio));
			var rect_refresh = new RectangleF (0,(float)( rect_signal.Y + rect_signal.Height+Resizer.WRatio*5),Frame.Width,(float)(16*Resizer.WRatio));
			// The description area is the box inset by 10 scaled units on each side.
			var rect_desc = new RectangleF ((float)(box.Frame.X + Resizer.WRatio * 10), (float)(box.Frame.Y + Resizer.WRatio * 10), (float)(box.Frame.Width - Resizer.WRatio * 20), (float)(box.Frame.Height - Resizer.WRatio * 20));

			var lbl_signal = new PTLabel (Parent, rect_signal, false);
			lbl_signal.FontSize = (float)(14 * Resizer.WRatio);
			lbl_signal.SetTextAlignement (PTLabel.TextAlignement.Center);
			var lbl_refresh = new PTLabel (Parent, rect_refresh, false);
			lbl_refresh.FontSize = (float)(12 * Resizer.WRatio);
			lbl_refresh.SetTextAlignement (PTLabel.TextAlignement.Center);
			var lbl_desc = new PTLabel (Parent, rect_desc,false);
			lbl_desc.FontSize = (float)(Resizer.WRatio * 12) ;
			lbl_desc.Multiline = 0;
			lbl_desc.SetTextAlignement (PTLabel.TextAlignement.Center);
				 // Shared by the initial call, the network-found event and the timer, so every
				 // path renders the same way.
				 Action Refresh = delegate {
				PTInvokeOnUIThread (delegate {
					// Looks up the first entry with this exact SSID; no match is treated as lost
					// signal.
					var network = InTouch.Interface.NetworkList (CommonID).Find ((obj) => {
						return obj.SSID == SSID;
					});
					if (network == null) {
						lbl_signal.Text = "No signal".Translate ();
						lbl_desc.Text = "The in.touch can't function properly because the signal was lost. To increase the strength of the signal, we suggest that you add a WiFi repeater or move the wireless router closer to your spa.".Translate ();
						lbl_refresh.Text = "Refreshing every 6 seconds".Translate ();
						wifiStr.SetImage ("icons/icn_wifi0.png");
					} else if ((202 - network.strength) < 60) {
						lbl_signal.Text = "Excellent".Translate ();
						lbl_desc.Text = "The signal level is excellent.".Translate ();
						lbl_refresh.Text = "Refreshing every 6 seconds".Translate ();
						wifiStr.SetImage ("icons/icn_wifi4.png");
					} else if ((202 - network.strength) < 68) {
						lbl_signal.Text = "Very good".Translate ();
						lbl_desc.Text = "Signal strenght is really good, no adjustment are requiered.".Translate ();
						lbl_refresh.Text = "Refreshing every 6 seconds".Translate ();
						wifiStr.SetImage ("icons/icn_wifi3.png");
					} else if ((202 - network.strength) < 75) {
						lbl_signal.Text = "Good".Translate ();
						lbl_desc.Text = "The signal strenght is good enough. It is possible that by time to time you'll experience little drops of communication or delay mainly in rainning or snowing days. System should work properly in any other cases. We suggest to add a Wi-Fi repeater or to bring your home router closer to your spa.".Translate ();
						lbl_refresh.Text = "Refreshing every 6 seconds".Translate ();
						wifiStr.SetImage ("icons/icn_wifi2.png");
					} else if ((202 - network.strength) < 82) {
						lbl_signal.Text = "Weak".Translate ();
						lbl_desc.Text = "The signal strength is low but still duable. It is possible that you expericence lost of communication or delays. We suggest to add a Wi-Fi repeater or to bring your home router closer to your spa.".Translate ();
						lbl_refresh.Text = "Refreshing every 6 seconds".Translate ();
						wifiStr.SetImage ("icons/icn_wifi1.png");
					} else {
						lbl_signal.Text = "Too weak".Translate ();
						lbl_desc.Text = "The signal strength is too weak for in.touch to work properly. We suggest to add a Wi-Fi repeater or to bring your home router closer to your spa.".Translate ();
						lbl_refresh.Text = "Refreshing every 6 seconds".Translate ();
						wifiStr.SetImage ("icons/icn_wifi0.png");
					}
					// Appends the same derived value as text, so strength 140 gives "Very good(-62
					// db)".
					if (network != null)
						lbl_signal.Text = lbl_signal.Text + "(-" + (202 - network.strength) + " db)";
				});
			};
			// Only item tag 0, the Close item, dismisses the view.
			nav.OnClickEvent += delegate(int itemtag) {
				PTInvokeOnUIThread(delegate{
					if (itemtag == 0) {
						DismissView ();
					
					}
				});
			};
			nav.AddToView (Parent);
			SSIDlbl.AddToView (Parent);
			wifiStr.AddToView (Parent);
			lbl_signal.AddToView (Parent);
			lbl_refresh.AddToView (Parent);
			box.AddToView (Parent);
			lbl_desc.AddToView (Parent);

			AddObj (lbl_desc);
			AddObj (box);
			AddObj (lbl_refresh);
			AddObj (lbl_signal);
			AddObj (wifiStr);
			AddObj (title);
			AddObj (sub_title);
			AddObj (SSIDlbl);

			AddObj (nav);
			c_interface = new InTouch.Interface (CommonID, false);
			// The CommonID passed by the event is not used; any found network triggers a full
			// Refresh.
			actionnewnet = delegate(String CommonID2) {
				Refresh();
			};
			c_interface.Device_WiFiNetworkFoundEvent += actionnewnet;
			t = new System.Timers.Timer (6000);
			t.AutoReset = true;
			// Elapsed fires off the UI thread, so the list reload runs here and the label updates
			// are sent to the UI thread.
			t.Elapsed += delegate(object sender, ElapsedEventArgs e) {
				InTouch.Interface.RefreshNetworkList(CommonID);
				PTInvokeOnUIThread(delegate{
					Refresh();
				});
			};
			t.Start ();
			// Fills the labels at once rather than waiting six seconds for the first tick.
			Refresh ();



		}
		/// <summary>
		/// Unhooks the network-found handler first so no Refresh runs during the fade, then fades
		/// out over 0.2 and disposes when the animation finishes.
		/// </summary>
		public void DismissView ()
		{
			PTInvokeOnUIThread (delegate {
				c_interface.Device_WiFiNetworkFoundEvent-=actionnewnet;
				// The view behind is made visible before the fade so it shows through as this view
				// fades.
				BackView.Visible = true;
				AnimFadeOut (0, 0.2, delegate {
					Dispose ();
					BackView.Visible = true;
				});
			});
		}
		/// <summary>
		/// Checks t for null before stopping and disposing the timer, then removes the three linker
		/// handlers added in the constructor.
		/// </summary>
		public override void Dispose ()
		{
			base.Dispose ();
			if (t != null)
				t.Stop ();
			if (t != null)
				t.Dispose ();
			m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
			m_parent.Linker.OnGoneEvent -= OnGone;
			m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;



			OnBack = null;
			OnGone = null;
		}
	}
}
