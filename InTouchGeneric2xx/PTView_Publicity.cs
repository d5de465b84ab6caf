/*
 * Shows a full-screen promotional image above a bottom navigation bar, with the content chosen by
 * the URL argument. Two fixed keys load a bundled, translated image and open a store page picked
 * by the OS. Any other value is treated as a web address: a background thread downloads it, pulls
 * the first link and image out of the HTML, and sets the click target and picture. Handlers
 * registered on the parent's Linker dispose the view when it is gone and dismiss it on the back
 * key while it is visible.
 */
using System;
using Zaltatia.UIKit;
using Zaltatia.UIKit.MessageBoxes;
using Dictionary;
using Zaltatia.HardwareKit;
using Zaltatia.APIKit;
using System.Net;

namespace InTouch_Generic_2.x.x {
	public class PTView_Publicity : PTView {
		Resizer Resizer;
		PTViewEventLinker.OnBackFromBackground OnBack;
		PTViewEventLinker.OnGone OnGone;
		PTViewEventLinker.OnBackKey OnBackKey;
		
		public PTView_Publicity(PTContext Parent, string CommonID, string URL, System.Drawing.RectangleF Frame) : base (Parent, Frame) {
		
			OnBack = delegate { };
			m_parent.Linker.OnBackFromBackgroundEvent += OnBack;
			
			OnGone = delegate { this.Dispose(); };
			m_parent.Linker.OnGoneEvent += OnGone;
			
			OnBackKey = delegate { if (!this.Visible) return; DismissView(); };
			m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;
			
			// Calcul the ratio screen
			Resizer = new Resizer (320, 480, (int)Frame.Width, (int)Frame.Height);
			AddObj (Gecko_Templates.SetBackground (Parent, this, Resizer, 80));
			
			// Header Background & Labels
 			PTImage Header = new PTImage (Parent, new System.Drawing.RectangleF (0f, 0f, Frame.Width, Frame.Height - PTNavBar.HeightOfStandardTabBar (Resizer.ScreenDPI)), true, false, false);
			Header.AddToView (Parent);
			AddObj (Header);

			if (URL == "pubintouch2") {
				Header.OnClickEvent += delegate {
					if (PTHardwareInfos.OSType() != "Android") 
						PTExternalWebBrowserCalling.CallURL (Parent, "itms-apps://itunes.apple.com/us/app/in.touch-2-edition/id1126466135?mt=8");
					else
						PTExternalWebBrowserCalling.CallURL (Parent, "https://play.google.com/store/apps/details?id=intouch.world.valvora.com");
				};
				Header.SetImage ("intouchappen.png".Translate());
			} else if (URL == "pubhome") {
				Header.OnClickEvent += delegate {
					if (PTHardwareInfos.OSType() != "Android") 
						PTExternalWebBrowserCalling.CallURL (Parent, "itms-apps://itunes.apple.com/us/app/in.touch-world-edition/id558016277?mt=8&uo=4");
					else
						PTExternalWebBrowserCalling.CallURL (Parent, "https://play.google.com/store/apps/details?id=intouch.world.valvora.com");
				};
				Header.SetImage ("pub_worlden.png".Translate());
			} else {
				
				// The download runs off the UI thread, and only the final SetImage is marshalled
				// back. Any exception ends the thread silently, so the header may be left with no
				// image.
				new System.Threading.Thread (() => {
					try {
						var myWebClient = new WebClient ();
						var WebContents = myWebClient.DownloadString(URL);
						int	i = WebContents.IndexOf ("<a");
						int j = WebContents.IndexOf ("</a>");
						
						// Substring(i, j+4-i) runs from "<a" through the end of the first "</a>",
						// where 4 is the length of that tag. For example, i=10 and j=50 take 44
						// characters.
						WebContents = "<DIV ALIGN=CENTER>"+WebContents.Substring (i, j+4-i)+"</DIV>";
						
						// The offset 8 skips the text a href=" (7 characters plus the quote), and
						// the link ends at the next double quote.
						var link = WebContents.Substring (WebContents.IndexOf ("a href=")+8, WebContents.IndexOf ("\"", WebContents.IndexOf ("a href=")+8) - (WebContents.IndexOf ("a href=")+8));
						// The offset 9 skips img src=" in the same way, so img is the raw
						// attribute value.
						var img = WebContents.Substring (WebContents.IndexOf ("img src=")+9, WebContents.IndexOf ("\"", WebContents.IndexOf ("img src=")+9) - (WebContents.IndexOf ("img src=")+9));
						
						Header.OnClickEvent += delegate { PTExternalWebBrowserCalling.CallURL (Parent, link); };
						byte[] datas;
						// A value that starts with "http" in any case and is longer than 5
						// characters is fetched as is. Any other value is treated as relative and
						// appended to URL after a slash.
						if (img.Length > 5 && img.Substring (0, 4).ToLower () == "http") {
							datas = PTCacheDatas.GetURLDatas (img);
						} else {
							datas = PTCacheDatas.GetURLDatas (URL + "/" + img);
						}
						PTInvokeOnUIThread (delegate { Header.SetImage (datas); });
					} catch (Exception) {
					}
				}).Start ();
			}
			
			// Navigation Bar
			PTNavBar NavBar = new PTNavBar (Parent, Resizer.ScreenForceBottomFullWidth (PTNavBar.HeightOfStandardTabBar (Resizer.ScreenDPI)));
			
			PTNavBar.Item[] i_items;
			// Non-Android systems get two items, Close (tag 0) and Service locator (tag 1).
			// Android gets only Close.
			if (PTHardwareInfos.OSType() != "Android") {
				i_items = new PTNavBar.Item[2];
				i_items[0] = new PTNavBar.Item("Close".Translate(), "icons/icn_close.png", 0);
				i_items[1] = new PTNavBar.Item("Service locator".Translate(), "icons/icn_locator.png", 1);
			} else {
				i_items = new PTNavBar.Item[1];
				i_items[0] = new PTNavBar.Item("Close".Translate(), "icons/icn_close.png", 0);
			}
			// For "pubhome", the list is replaced with Close alone, whatever the OS.
			if (URL == "pubhome") {
				i_items = new PTNavBar.Item[1];
				i_items[0] = new PTNavBar.Item("Close".Translate(), "icons/icn_close.png", 0);
			}
			
			NavBar.SetItems (i_items);
			NavBar.OnClickEvent += delegate (int itemtag) {
				PTInvokeOnUIThread (delegate {
					
					if (itemtag == 0)
						DismissView();
					
					if (itemtag == 1) {
						// Reachability is checked before the maps view is built. BackView = this
						// lets that view return here, and this view is hidden only after the
						// fade-in finishes.
						if (PTNetworkInfos.HostReachable ("www.google.com")) {
							var i_maps = new PTView_Maps (m_parent, Frame, CommonID, null) { BackView = this };
							i_maps.AnimFadeIn (100d, 0.2, delegate {
								PTInvokeOnUIThread (delegate {
									this.Visible = false;
								});
							});
						} else {
							PTAlertView Alert3 = new PTAlertView (m_parent, Frame, "Error".Translate(), "Unable to load maps, please make sure you're connected to the Internet.".Translate(), "Ok".Translate());	
						}
					}
				});
			};
			NavBar.AddToView (Parent);
			AddObj (NavBar);
		}
		
		/// <summary>
		/// BackView is made visible before the fade-out starts, so it is already showing
		/// underneath. This view is disposed only after the 0.2 fade completes.
		/// </summary>
		public void DismissView () {
			PTInvokeOnUIThread (delegate {
				BackView.Visible = true;
				AnimFadeOut (0d, 0.2, () => {
					Dispose ();
					BackView.Visible = true;
				});
			});
		}
	}
}
