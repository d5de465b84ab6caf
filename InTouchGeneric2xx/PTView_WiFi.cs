/*
 * Lists the Wi-Fi networks known for the device identified by CommonID in a table. The list is
 * refreshed every 15 seconds by a timer and redrawn whenever tint raises its network-found event.
 * Selecting a row pauses the timer and starts a dialog flow: open networks ask for confirmation,
 * and others ask for the password twice. A successful flow ends in SetNetwork, which closes this
 * view and part of the back chain before sending the chosen network. Each cancel or error path
 * restarts the timer. The accessory button opens a QOS view for that SSID, and Dispose unhooks the
 * event, the timer and the Linker handlers.
 */
using System;
using Zaltatia.UIKit;
using Zaltatia.UIKit.MessageBoxes;
using System.Collections.Generic;
using SoldaVan;
using InTouch;
using System.Drawing;
using System.Threading;
using Dictionary;
using System.Timers;
using Zaltatia.HardwareKit;
using Android.App;

namespace InTouch_Generic_2.x.x {
	public class PTView_WiFi : PTView {
		Resizer Resizer;
		PTViewEventLinker.OnBackFromBackground OnBack;
		PTViewEventLinker.OnGone OnGone;
		PTViewEventLinker.OnBackKey OnBackKey;
		Interface.Device_WiFiNetworkFound OnNewNetwork;
		Interface tint;
		
		private System.Timers.Timer t;
		
		public PTView_WiFi (PTContext Parent, string CommonID, System.Drawing.RectangleF Frame) : base (Parent, Frame) {
			OnBack = delegate { };
			m_parent.Linker.OnBackFromBackgroundEvent += OnBack;
			
			OnGone = delegate { this.Dispose(); };
			m_parent.Linker.OnGoneEvent += OnGone;
			
			OnBackKey = delegate { if (!this.Visible) return; DismissView(); };
			m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;
			
			// Calcul the ratio screen
			Resizer = new Resizer (320, 480, (int)Frame.Width, (int)Frame.Height);
			AddObj (Gecko_Templates.SetBackground (Parent, this, Resizer, 80));
			
			// Header Title Subtitle
			var i_titleLabel = Gecko_Templates.SetTitle (Parent, this, Resizer, "Wi-Fi in range".Translate());
			var i_subtitleLabel = Gecko_Templates.SetSubTitle (Parent, this, Resizer, "Current network : ".Translate());
			i_subtitleLabel.GetAutosize (true);
			
			// The label sits just right of the autosized subtitle. Its width is the frame width
			// minus a scaled 20 margin minus the subtitle width.
			var connectedlabel = new PTLabel (Parent, new System.Drawing.RectangleF(i_subtitleLabel.Frame.X + i_subtitleLabel.Frame.Width, i_subtitleLabel.Frame.Y, (float) (this.Frame.Width - Resizer.WRatio * 20 - i_subtitleLabel.Frame.Width), i_subtitleLabel.Frame.Height), false);
			connectedlabel.Bold = true;
			// The cast requires Parent to be an Android Activity; any other type throws
			// InvalidCastException.
			connectedlabel.Text = PTNetworkInfos.CurrentSSID ((Activity) Parent);
			connectedlabel.FontSize = i_subtitleLabel.FontSize;
			
			// The stored list is cleared so the table starts empty until the first refresh fills
			// it.
			Interface.ClearNetworkList (CommonID);
			
			// The table
			var tbContent = new PTTableView (Parent, Gecko_Templates.WorkingZone (Resizer, this.Frame), true, false);
			tbContent.BackgroundColor = null;
			tbContent.ForceScroll = true;
			var dataadapter = new WifiAdapter (Resizer, CommonID, Frame);
			tbContent.AddToView (Parent);
			AddObj (tbContent);
			
			// The timer is stopped while dialogs are open. The row index goes straight into the
			// list fetched at this moment.
			tbContent.OnSelectEvent += delegate (int Section, int Row) {
				t.Stop();
				List<NetworkVisible> Data = Interface.NetworkList (CommonID);
				var tempnet = Data[Row];
				// When all three flags are "False" no password is asked, and a Yes sets every flag
				// to "*" before applying.
				if (tempnet.WAP2KEY == "False" && tempnet.WAPKEY == "False" && tempnet.WEPKEY == "False") {
					PTInvokeOnUIThread (delegate {
						PTAlertView Alert = new PTAlertView (Parent, Frame, "Wi-Fi Connection".Translate(), "Are you sure you want to use ".Translate() + tempnet.SSID + "?",  "No".Translate(), new string[] { "Yes".Translate() });
						Alert.OnClickEvent += delegate (int i_order) {
							if (i_order == 1) {
								tempnet.WAP2KEY = "*";
								tempnet.WEPKEY = "*";
								tempnet.WAPKEY = "*";
								SetNetwork (CommonID, tempnet);
							} else {
								t.Start();
							}
						};
					});
				} else {
					PTInvokeOnUIThread (delegate {
						PTInputText Input = new PTInputText (Parent, Frame, "Wi-Fi encryption".Translate(), "Please enter Wi-Fi password".Translate(), "Cancel".Translate(), new string[] { "Ok".Translate() });
						Input.OnClickEvent += delegate (int ButtonIndex) {
							PTInvokeOnUIThread (delegate {
								if (ButtonIndex == 1) {
									// An empty entry shows an error and resumes refreshing without
									// asking for confirmation.
									if (Input.enteredText == "" || Input.enteredText == string.Empty) {
										PTAlertView Alert2 = new PTAlertView (Parent, Frame, "Invalid password".Translate(), "Sorry, a Wi-Fi password cannot be empty. Please try again.".Translate(), "Ok".Translate());	
										this.t.Start();
									} else {
										var Input2 = new PTInputText (Parent, Frame, "Confirmation".Translate(), "Please confirm Wi-Fi password".Translate(), "Cancel".Translate(), new string[] { "Ok".Translate() });
										Input2.OnClickEvent += delegate (int ButtonIndex2) {
											PTInvokeOnUIThread (delegate {
												if (ButtonIndex2 == 1) {
													if (Input.enteredText != Input2.enteredText) {
														PTAlertView Alert2 = new PTAlertView (Parent, Frame, "Confirmation error".Translate(), "Sorry, your Wi-Fi password confirmation is not matching. Please retry...".Translate(), "Ok".Translate());	
														this.t.Start();
													} else {
														// Flags become "*" when "False" and the entered
														// password when "True". For example, WAP2KEY "True"
														// with the others "False" gives WAP2KEY = password,
														// WEPKEY = "*" and WAPKEY = "*".
														if (tempnet.WAP2KEY == "False") 
															tempnet.WAP2KEY = "*";
														if (tempnet.WEPKEY == "False") 
															tempnet.WEPKEY = "*";
														if (tempnet.WAPKEY == "False") 
															tempnet.WAPKEY = "*";
														
														if (tempnet.WAP2KEY == "True") 
															tempnet.WAP2KEY = Input.enteredText;
														if (tempnet.WEPKEY == "True") 
															tempnet.WEPKEY = Input.enteredText;
														if (tempnet.WAPKEY == "True") 
															tempnet.WAPKEY = Input.enteredText;
														SetNetwork (CommonID, tempnet);
													}
												} else {
													this.t.Start();
												}
											});
										};
									}
								} else {
									this.t.Start();
								}
							});
						};
					});
				}
			};

			// The list is fetched again and indexed by Row to pick the SSID passed to the QOS
			// view.
			tbContent.OnAccessorySelectEvent += delegate (int Section, int Row) {
				List<NetworkVisible> Data = Interface.NetworkList (CommonID);
				PTInvokeOnUIThread (delegate {
					var i_qos = new PTView_QOS (m_parent, Data[Row].SSID, CommonID, Frame) { BackView = this };
					i_qos.AnimFadeIn (100d, 0.2, delegate {
						PTInvokeOnUIThread (delegate {
							this.Visible = false;
						});
					});	
				});
			};

			// Navigation Bar
			PTNavBar NavBar = new PTNavBar (Parent, Resizer.ScreenForceBottomFullWidth (PTNavBar.HeightOfStandardTabBar (Resizer.ScreenDPI)));
			
			NavBar.SetItems (new PTNavBar.Item[] { new PTNavBar.Item ("Close".Translate(), "icons/icn_close.png", 0) });
			// The interval is 15000 ms, and AutoReset makes it repeat. Elapsed runs on a
			// thread-pool thread, so the refresh call is made off the UI thread.
			t = new System.Timers.Timer (15000);
			t.AutoReset = true;
			t.Elapsed += delegate {
				Interface.RefreshNetworkList (CommonID);
			};			
			t.Start();
			tint = new Interface (CommonID, false);
			NavBar.OnClickEvent += delegate (int itemtag) {
				PTInvokeOnUIThread (delegate {
					if (itemtag == 0) {
						t.Stop();
						t.Dispose();
						DismissView();
					}
				});
			};
			// The first refresh is made at once rather than after the first 15-second tick.
			Interface.RefreshNetworkList (CommonID);
			NavBar.AddToView (Parent);			
			connectedlabel.AddToView (Parent);
			
			AddObj (i_titleLabel);
			AddObj (i_subtitleLabel);
			AddObj (connectedlabel);
			AddObj (NavBar);	
			
			var i_newSize = i_titleLabel.GetAutosize(true);
			// The loader goes 5 scaled units right of the title's autosized width and is
			// vertically centred on the title: y = title.Y + title.Height/2 - (11*WRatio)/2. Its
			// size is 36 by 11 scaled units.
			PTActivityIndicator Loader = new PTActivityIndicator (Parent, new RectangleF (i_titleLabel.Frame.X + i_newSize.Width + (float) (Resizer.WRatio * 5), i_titleLabel.Frame.Y + i_titleLabel.Frame.Height / 2 - (float) (Resizer.WRatio * 11) / 2, (float) (Resizer.WRatio * 36), (float) (Resizer.WRatio * 11)), PTActivityIndicator.IndicatorColor.iPhoneLightGray);
			AddObj (Loader);
			Loader.AddToView(Parent);
			
			tbContent.SetDataSource (dataadapter);

			// The handler ignores its argument and refreshes the adapter for the captured
			// CommonID, then redraws the table on the UI thread.
			OnNewNetwork = delegate(string commonID) {
				PTInvokeOnUIThread(delegate {
					dataadapter.refreshlist(CommonID);
					tbContent.Refresh(Parent);
				});
			};
			tint.Device_WiFiNetworkFoundEvent += OnNewNetwork;				
		}
		
		/// <summary>
		/// The translated message has "iPod/iPhone" or "iPhone/iPod" replaced with the platform
		/// name. With a back chain of this view, then A, then B, then C: this view is disposed, C
		/// is made visible if present, B and A are disposed, and then the network is sent.
		/// </summary>
		private void SetNetwork (string CommonID, NetworkVisible tempnet) {
			// fermeture des menus
			string platform = "iPod/iPhone";
			if (PTHardwareInfos.OSType().ToUpper () == "ANDROID")
				platform = "Android";
									
        	PTAlertView Alert2 = new PTAlertView (m_parent, Frame, "Change Wi-Fi Settings".Translate(), "Your spa has now been changed to another Wi-Fi network. Please don't forget to change your iPod/iPhone to be on the same network.".Translate().Replace("iPod/iPhone", platform).Replace("iPhone/iPod", platform),  "Ok".Translate());
			this.Dispose();
			if (this.BackView != null && this.BackView.BackView != null && this.BackView.BackView.BackView != null){
				this.BackView.BackView.BackView.Visible = true;
			}			
			if (this.BackView != null && this.BackView.BackView != null)
				this.BackView.BackView.Dispose ();
			if (this.BackView != null)
				this.BackView.Dispose ();
			
			Interface.SetWiFi (CommonID, tempnet);
		}
		
		/// <summary>
		/// This works as in the publicity view: BackView is shown first, and this view is disposed
		/// after the 0.2 fade.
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
		
		public override void Dispose() {
			// The network-found handler is removed first, so later events no longer reach this
			// view's adapter and table.
			tint.Device_WiFiNetworkFoundEvent -= OnNewNetwork;
			
			base.Dispose();
			
			t.Stop();
			t.Dispose();
			
			// These match the three subscriptions made in the constructor.
			m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
			m_parent.Linker.OnGoneEvent -= OnGone;
			m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
			
			OnBack = null;
			OnGone = null;
		}
	}
}
