/*
 * Shows a popup overlay for up to three colour zones of one device, identified by CommonID, and
 * keeps each zone's colour, effect and sync target in step with the device through the InTouch
 * Interface calls. The constructor builds the backdrop, a dial and a sync button, creates or
 * reuses the zone objects kept per CommonID in static dictionaries, and loads their state from the
 * device. Dial touches change the primary zone's colour or effect, zone buttons open, close or
 * select zones, and the sync button makes the other zones follow one zone. Device_NewDataEvent
 * refreshes zones unless the user changed them in the last 15 seconds, and the view fades out and
 * disposes itself after 20 idle seconds or a backdrop click.
 */
using System;
using InTouch;
using static InTouch.Interface;
using Zaltatia.UIKit;
using Zaltatia.HardwareKit;
using System.Drawing;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using Zaltatia;
namespace InTouch_Generic_2.x.x
{
	public class PTView_InMixSubView:PTView
	{
		/// <summary>
		/// Time of the last sync button press; for 15 seconds after it, incoming device data does
		/// not redraw the sync button image.
		/// </summary>
		public DateTime LastAskSync = DateTime.MinValue;

		private Resizer Resizer;
		private Device_NewData OnNewDatas;
		private Interface CurrentInterface;
		public string CommonID;
		public PTLabel Title;
		public PTImage background;
		private PTImage SyncButton;
		private PTImage ChromaCircleBrightness;
		public bool allowswitch;
		/// <summary>
		/// Index of the primary zone per CommonID, kept across instances so a reopened view selects
		/// the same zone when nothing is synced.
		/// </summary>
		public static Dictionary<string,int> LastPrimaryZone=new Dictionary<string, int>();
		/// <summary>
		/// Zone arrays per CommonID, shared across instances; the constructor replaces their
		/// entries but carries over each old zone's last known colour.
		/// </summary>
		public static Dictionary<string, zone[]> ZonesBySpa=new Dictionary<string, zone[]>();
		public void refreshview(){
		}
		/// <summary>
		/// One zone's local state and on-screen widgets; id is 0-based while every Interface call
		/// here passes id + 1.
		/// </summary>
		public class zone{
			public Byte id;
			/// <summary>
			/// Last non-black colour shown while the zone was on in RGB mode; Open restores it, and
			/// when it is black Open falls back to the Slow effect.
			/// </summary>
			public ARGB m_lastknowargb=new ARGB(100,0,0,0);
			private ARGB m_argb=new ARGB (100, 0, 0, 0);
			public DateTime LastManualChange;
			public PTImage ZoneImage;
			public PTImage ZoneButtons;
			public PTImage ZoneEffect;
			private bool m_primary;
			/// <summary>
			/// 255 means not synced; the syncTo getter then returns the zone's own id.
			/// </summary>
			public byte m_syncTo = 255;
			public PTView_InMixSubView parent;
			public ARGB Color{
				get{
					return m_argb;
				}
				// Applies only while Effect is RGB and only when R, G or B differ, so callers must
				// set Effect to RGB first; alpha is always forced to 100.
				set{
					value.A = 100;
					if (Effect == InMixEffectType.RGB)
					{
						if (m_argb.R != value.R || m_argb.G != value.G || m_argb.B != value.B)
						{
							m_argb = new ARGB (value.A, value.R, value.G, value.B);
							if (parent != null)
							{
								ZoneImage.DrawRectangle (m_argb, m_argb, 1, (float)(25 * parent.Resizer.GRatio));
							}
							if (isOn)
							{
								if (m_argb.R != 0 || m_argb.G != 0 || m_argb.B != 0)
								{
									m_lastknowargb.R = m_argb.R;
									m_lastknowargb.B = m_argb.B;
									m_lastknowargb.G = m_argb.G;
								}
							}
							// While any zone follows another, reassigning every zone's syncTo to
							// itself reruns that setter, which copies the target zone's effect and
							// colour, so followers pick up this change.
							if (parent.CurrentlySync ()) {
								for (int sync=0; sync < parent.numberofzones; sync++) {
									if (parent.Zones [sync] != null) {
										parent.Zones [sync].syncTo = parent.Zones [sync].syncTo;
									}
								}
							}
						}
					}
				}
			}
			/// <summary>
			/// Only the Static effect counts as off; RGB and every animated effect count as on.
			/// </summary>
			public bool isOn{
				get{
					if (Effect == InMixEffectType.Static)
					{
						return false;
					}
					return true;
				}
			}
			public bool primary{
				get{
					return m_primary;
				}
				// Making a zone primary records it in LastPrimaryZone and clears primary on every
				// other zone, so this setter keeps at most one primary; the primary button is then
				// grown by 20 percent around its centre.
				set{
					if (m_primary!=value) {
						if (value == true) {
							LastPrimaryZone [parent.CommonID] = id;
							if (parent != null) {
								foreach (var a in parent.Zones) {
									if (a != null && a.id != id) {
										a.primary = false;
									}
								}
							}
						}
						m_primary = value;
						if (m_primary) {
							ZoneButtons.SetImage ("inmix/img_inmix_zone" + (id + 1) + ".png");
							RectangleF origin = OriginRectangle [id];
							// Example: a 50 by 50 origin at (10, 10) becomes 60 by 60 at (5, 5),
							// keeping the same centre.
							float percent = 0.2f;
                            RectangleF adjustedFrame = new RectangleF(origin.X - origin.Width * percent / 2, origin.Y - origin.Height * percent / 2, origin.Width * (percent + 1), origin.Height * (percent + 1));
                            // On Android the animation is skipped and only the frame assignment
                            // below resizes the button.
                            if (PTHardwareInfos.OSType() != "Android")
                            {
                                ZoneButtons.AnimMoveScale(adjustedFrame, 0.5, null);
                            }
                            ZoneButtons.Frame =adjustedFrame;
						} else {
							ZoneButtons.Darken (0.5);
                            if (PTHardwareInfos.OSType() != "Android")
                            {
                                ZoneButtons.AnimMoveScale(OriginRectangle[id], 0.5, null);
                            }
						}
					}
				}
			}
			/// <summary>
			/// Setting a target other than the zone's own id immediately copies that zone's Effect
			/// and then Color; Effect goes first because the Color setter ignores values unless the
			/// effect is RGB. Any exception from the lookup, such as an out-of-range target, is
			/// swallowed.
			/// </summary>
			public byte syncTo{
				get{
					if (m_syncTo != 255) {
						return m_syncTo;
					} else{
						return id;
					}
				}
				set{
					m_syncTo = value;
					if (syncTo != id) {
						try {
							Effect = parent.Zones [syncTo].Effect;
							Color = parent.Zones [syncTo].Color;
						} catch (Exception oe) {
						};
					}
				}
			}
			InMixEffectType m_Effect;
			public InMixEffectType Effect{
				get{
					return m_Effect;
				}
				set{
					// Repeating the current effect does nothing, so redraws and resync only happen
					// on a real change.
					if (m_Effect!=value) {
						m_Effect = value;
						if (value == InMixEffectType.Slow) {
							ZoneImage.SetImage ("inmix/inmix_circlefast.png");
						} else if (value == InMixEffectType.VerySlow) {
							ZoneImage.SetImage ("inmix/inmix_circleslow.png");
						} else if (value == InMixEffectType.Benoit1) {
							ZoneImage.SetImage ("inmix/inmix_circlefast.png");
						} else if (value == InMixEffectType.RGB) {
							// Switching to RGB repaints with the last known colour rather than
							// m_argb.
							ZoneImage.DrawRectangle (new ARGB (m_lastknowargb.A, m_lastknowargb.R, m_lastknowargb.G, m_lastknowargb.B), new ARGB (m_lastknowargb.A, m_lastknowargb.R, m_lastknowargb.G, m_lastknowargb.B), 1, (float)(25 * parent.Resizer.GRatio));
						} else if (value == InMixEffectType.Static) {
							ZoneImage.DrawRectangle (new ARGB (100, 0, 0, 0), new ARGB (100, 0, 0, 0), 1, (float)(25 * parent.Resizer.GRatio));
						}
						if (parent.CurrentlySync ()) {

							for (int sync=0; sync < parent.numberofzones; sync++) {
								if (parent.Zones [sync] != null) {
									parent.Zones [sync].syncTo = parent.Zones [sync].syncTo;
								}
							}
						}
					}
				}
			}
			/// <summary>
			/// Device data is ignored for 15 seconds after a manual change so the user's fresh
			/// choice is not overwritten by an older device reading; the update itself runs on the
			/// UI thread.
			/// </summary>
			public void SyncDatasFromPack(){
				if (System.DateTime.UtcNow.Subtract (LastManualChange).TotalSeconds > 15) {
					parent.PTInvokeOnUIThread (new System.Action (() => {
						Effect = Interface.InMix_GetEffectMode (parent.CommonID, id + 1);
						Color = parent.fromInMixToScreen (Interface.InMix_GetColor (parent.CommonID, id + 1));
						// Converts the device's 1-based sync target to a 0-based index; a device
						// value of 0 wraps to 255 in the default unchecked context, which the
						// getter reads as not synced.
						syncTo = (byte)(Interface.InMix_GetSyncTo (parent.CommonID, id + 1) - 1);
						// If every zone is now off and this zone was changed by the user since the
						// view was built, the zone is reopened.
						if (parent.AllOff () &&LastManualChange!=DateTime.MinValue) {
							Open ();
						}
					}));
				};
			}
			/// <summary>
			/// Sends NO_COLOR first, then restores either the last known colour in RGB mode or the
			/// Slow effect when no colour is known; Effect is set before Color so the Color setter
			/// accepts the value.
			/// </summary>
			public void Open(){
				Interface.InMix_SetZoneState (parent.CommonID, id + 1, "NO_COLOR");
				if (m_lastknowargb.R == 0 && m_lastknowargb.G == 0 && m_lastknowargb.B == 0) {
					Effect = InMixEffectType.Slow;
					Interface.InMix_SetEffectMode (parent.CommonID, id + 1, Effect);
				} else {
					Effect = InMixEffectType.RGB;
					Interface.InMix_SetEffectMode (parent.CommonID, id + 1, Effect);
					Color = new ARGB (m_lastknowargb.A, m_lastknowargb.R, m_lastknowargb.G, m_lastknowargb.B);
					ZoneImage.DrawRectangle (m_lastknowargb, m_lastknowargb, 1, (float)(25 * parent.Resizer.GRatio));
				}
			}
			/// <summary>
			/// Unsyncs every zone, blocks the calling thread for 500 ms, then turns this zone off
			/// by sending NO_COLOR and the Static effect.
			/// </summary>
			public void Close(){
				if (parent != null) {
					for (int loop = 0; loop < parent.numberofzones; loop++) {
						parent.Zones [loop].syncTo = (byte)loop;
					}
				}
				System.Threading.Thread.Sleep (500);
				Interface.InMix_SetZoneState (parent.CommonID, id + 1, "NO_COLOR");
				Color = new ARGB (100, 0, 0, 0);
				ZoneImage.DrawRectangle (new ARGB (100, 0, 0, 0), new ARGB (100, 0, 0, 0), 1, (float)(25 * parent.Resizer.GRatio));
				Effect = InMixEffectType.Static;
				Interface.InMix_SetEffectMode (parent.CommonID, id + 1, Effect);
				// Counts zones that are on and not following another zone; if none is left, the
				// next zone is opened, wrapping from the last to zone 0, e.g. closing zone 1 of 2
				// opens zone 0.
				if (parent != null) {
					int count = 0;
					for (int a = 0; a < parent.numberofzones; a++) {
						if (parent.Zones [a].isOn && parent.Zones [a].syncTo == (byte)a)
							count++;
					}
					if (count == 0) {
						if (id + 1 == parent.numberofzones) {
							parent.Zones [0].Open ();
						} else {
							parent.Zones [id + 1].Open ();
						}
					}

					// When allowswitch was set by a zone click that broke a sync, the primary
					// moves to the first zone that is on, scanning forward from this id with
					// wraparound; e.g. with three zones and id 2, a = 1 checks index 0.
					for (int a = 0; a < parent.numberofzones; a++) {
						if (parent.allowswitch == true) {
							if (id + a >= parent.numberofzones) {
								if (parent.Zones [id + a - parent.numberofzones].isOn == true) {
									parent.Zones [id + a - parent.numberofzones].primary=true;
									parent.allowswitch = false;
								}
							} else {
								if (parent.Zones [id + a].isOn == true) {
									parent.Zones [id + a].primary=true;
									parent.allowswitch = false;
								}
							};
						}
					}
				}
			}
		}
		/// <summary>
		/// Unenlarged button frames per zone index, shared by all instances; buttons that lose
		/// primary animate back to these.
		/// </summary>
		public static RectangleF[] OriginRectangle=new RectangleF[3];
		public int numberofzones=2;
		/// <summary>
		/// Three slots, so the loops assume the device reports at most three zones.
		/// </summary>
		public zone[] Zones = new zone[3];
		/// <summary>
		/// Zone objects must exist before the primary zone is chosen and before CurrentlySync sets
		/// the sync button image, since both read Zones.
		/// </summary>
		public PTView_InMixSubView(PTContext Parent,String commonID,int LightNumber,Interface cInterface,PTView_SpaDetails spaDetails, RectangleF Frame=new RectangleF()):base(Parent,Frame)
		{
			// bubblesblowers(false) here is matched by bubblesblowers(true) on both close paths,
			// the timeout and the backdrop click.
			spaDetails.bubblesblowers (false);
			CommonID = commonID;
			numberofzones = Interface.InMix_NumberOfZone (commonID);
			LastAskSync = DateTime.MinValue;
			if (LastPrimaryZone.ContainsKey (commonID) == false)
				LastPrimaryZone.Add (commonID, 0);
			if (ZonesBySpa.ContainsKey (commonID) == false)
				ZonesBySpa.Add (commonID, new zone[3]);
			Zones = ZonesBySpa [commonID];
			// Layout is designed for 320 by 480 and scaled by Resizer.GRatio throughout.
			Resizer = new Resizer (320, 480, (int)Frame.Width, (int)Frame.Height);
			PTImage back = new PTImage (Parent, Frame, true, false, false);
			back.BackgroundColor = new ARGB (90,255, 255,255);
			back.AddToView (Parent);
			AddObj (back);
			// Single-shot 20 second idle timer; zone clicks and dial touches restart it with Stop
			// then Start, and on expiry the view fades out and disposes on the UI thread.
			System.Timers.Timer ttimer = new System.Timers.Timer (20000);
			ttimer.AutoReset = false;
			ttimer.Elapsed+= (object sender, System.Timers.ElapsedEventArgs e) => {
				PTInvokeOnUIThread (new Action (() => {
					spaDetails.bubblesblowers (true);
					AnimFadeOut (0, 0.2, () => {
						ttimer.Stop ();
						Dispose ();
					});
				}));
			};
			ttimer.Start();
			back.OnClickEvent += (PTImage source) => {
				spaDetails.bubblesblowers (true);
				AnimFadeOut (0, 0.2, () => {
					ttimer.Stop ();
					Dispose ();
				});
			};
			CurrentInterface = cInterface;
			// A 300 by 340 design-unit panel centred in the frame; the dial sits 25 in and 60
			// down, the sync button 330 down.
			RectangleF mainframe = new RectangleF ((float)((Frame.Width / 2) - ((300 * Resizer.GRatio) / 2)), (float)((Frame.Height / 2) - ((340 * Resizer.GRatio) / 2)), (float)(300 * Resizer.GRatio), (float)(340 * Resizer.GRatio));
			PTImage Cadran = new PTImage (Parent, new RectangleF ((float)(mainframe.X + 25 * Resizer.GRatio), (float)(mainframe.Y + 60 * Resizer.GRatio), (float)(250 * Resizer.GRatio), (float)(250 * Resizer.GRatio)), false, false, true);
			SyncButton = new PTImage (Parent, new RectangleF ((float)(mainframe.X+121*Resizer.GRatio),(float)(mainframe.Y+330*Resizer.GRatio),(float)(56*Resizer.GRatio),(float)(56*Resizer.GRatio)), true, false, false);
			Cadran.SetImage ("inmix/img_cadran.png");
			SyncButton.SetImage ("inmix/img_sync.png");
			Cadran.AddToView (Parent);
			AddObj (Cadran);

			SyncButton.AddToView (Parent);
			AddObj (SyncButton);
			Cadran.UserInteractionEnabled = true;
			for (int a = 0; a < numberofzones; a++) {
				RectangleF origin = new RectangleF (0,0,0,0), buttonFrame = new RectangleF (0,0,0,0);
				int thissemanticToInMix = InTouch.Interface.InMix_GetSyncTo (CommonID, a+1);
				// Buttons are spread across 320 design units with integer division; with two zones
				// x is 42 and 202, with three it is 15, 121 and 227, before resizefrom maps them
				// into the panel.
				origin = resizefrom (new RectangleF ((float)((320/numberofzones / 2) - 28+320/numberofzones*a-10), 0, 56, 56), this.Frame);
				ARGB defaulter=new ARGB (100, 0, 0, 0);
				// Keeps the previous zone's last known colour for this CommonID so Open can
				// restore it after the view is reopened.
				if (Zones [a] != null && Zones [a].m_lastknowargb != null) {
					defaulter = Zones [a].m_lastknowargb;
				}
				Zones [a] = new zone ();
				Zones [a].m_lastknowargb = defaulter;
				Zones [a].LastManualChange = DateTime.MinValue;
				Zones [a].id = (byte)a;
				Zones [a].parent = this;
				Zones [a].ZoneButtons = new PTImage (Parent, origin, true, false, false);
				Zones [a].ZoneImage = new PTImage (Parent, new RectangleF ((float)(origin.X + 3 * Resizer.GRatio), (float)(origin.Y + 3 * Resizer.GRatio), (float)(origin.Width - 6 * Resizer.GRatio), (float)(origin.Height - 6 * Resizer.GRatio)), false, false, false);
				// The same 3-unit inset as ZoneImage; non-primary buttons shrink to this frame.
				OriginRectangle [a] = new RectangleF ((float)(origin.X + 3 * Resizer.GRatio), (float)(origin.Y + 3 * Resizer.GRatio), (float)(origin.Width - 6 * Resizer.GRatio), (float)(origin.Height - 6 * Resizer.GRatio));
				Zones[a].ZoneButtons.SetImage ("inmix/img_inmix_zone" + (a + 1) + ".png");
				Zones[a].ZoneButtons.Darken(0.5);
                if (PTHardwareInfos.OSType() != "Android")
                {
                    Zones[a].ZoneButtons.AnimMoveScale(OriginRectangle[a], 0.5, null);
                }
				Zones [a].ZoneImage.AddToView (Parent);
				AddObj (Zones [a].ZoneImage);
					Zones [a].ZoneButtons.AddToView (Parent);
				AddObj (Zones [a].ZoneButtons);
					// The zone index is stored as text and parsed back in the click handler to
					// find the zone.
					Zones [a].ZoneButtons.Description = a.ToString ();
					// A click first breaks any active sync, setting allowswitch so Close can move
					// the primary, then toggles the zone if it is already primary, or opens it if
					// off and makes it primary.
					Zones [a].ZoneButtons.OnClickEvent +=( PTImage source)=>  {
						ttimer.Stop();
						ttimer.Start();
						if (CurrentlySync () == true) {
							allowswitch = true;
							for (int loop = 0; loop < numberofzones; loop++) {
								Zones [loop].syncTo = (byte)loop;
								Interface.InMix_SetSyncTo (CommonID, loop + 1, loop + 1, false);
							}
						};
						if (CurrentlySync () == true) {
							SyncButton.SetImage ("inmix/img_sync.png");
						} else {
							SyncButton.SetImage ("inmix/img_syncgrey.png");
						}
						if (Zones [Convert.ToInt32 (source.Description)].primary == true) {
							if (Zones [Convert.ToInt32 (source.Description)].isOn == true) {
								Zones [Convert.ToInt32 (source.Description)].Close ();
							} else {
								Zones [Convert.ToInt32 (source.Description)].Open ();
							}
						} else {
							if (Zones [Convert.ToInt32 (source.Description)].isOn == false) {
								Zones [Convert.ToInt32 (source.Description)].Open ();
								Zones [Convert.ToInt32 (source.Description)].primary = true;
							} else {
								Zones [Convert.ToInt32 (source.Description)].primary = true;
							}
						}
						Zones [Convert.ToInt32 (source.Description)].LastManualChange = DateTime.UtcNow;
					};
					Zones [a].ZoneImage.DrawRectangle (new ARGB (100, 0, 0, 0), new ARGB (100, 0, 0, 0), 1, (float)(25 * Resizer.GRatio));
					// Effect is loaded before Color because the Color setter only applies values
					// in RGB mode.
					Zones [a].Effect = Interface.InMix_GetEffectMode (CommonID, a + 1);
					Zones [a].Color = fromInMixToScreen (Interface.InMix_GetColor (CommonID, a + 1));
					Zones [a].Effect = Interface.InMix_GetEffectMode (CommonID, a + 1);
					// Writes the field directly, so no effect or colour is copied here; a later
					// target zone is not created yet in this loop.
					Zones [a].m_syncTo = (byte)(Interface.InMix_GetSyncTo (CommonID, a + 1) - 1);

			};
			// GetCurrentSyncZone returns 5 when no zone follows another; otherwise the sync target
			// becomes primary, else the stored primary for this CommonID, 0 by default.
			if (CurrentlySync () == true && GetCurrentSyncZone() != 5) {
				Zones [GetCurrentSyncZone ()].primary = true;
			} else {
				Zones [LastPrimaryZone[commonID]].primary = true;
			}
			// Runs for every device data event but acts only on this CommonID.
			OnNewDatas = (string mCommonID) => {
				if (CommonID == mCommonID) {
					for (int a = 0; a < numberofzones; a++) {
						Zones [a].SyncDatasFromPack ();
					};
					if (DateTime.UtcNow.Subtract (LastAskSync).TotalSeconds > 15) {
						PTInvokeOnUIThread (new System.Action (() => {
							if (CurrentlySync () == true) {
								SyncButton.SetImage ("inmix/img_sync.png");
							} else {
								SyncButton.SetImage ("inmix/img_syncgrey.png");
							}
						}));
					}
				}
			};
			CurrentInterface.Device_NewDataEvent += OnNewDatas;
			// When nothing is synced, the primary zone is the sync source if it is on; otherwise
			// the first zone that is on, scanning forward from it with wraparound, becomes primary
			// and source, and every other zone follows it on the device and locally. If no zone is
			// on, nothing is synced. When already synced, every zone is set back to itself.
			SyncButton.OnClickEvent += (PTImage d) => {
				LastAskSync = DateTime.UtcNow;
				if (CurrentlySync()==false){
					zone activatedone=null;
					for (int loop=0; loop < numberofzones; loop++) {
						if (Zones [loop].primary == true && Zones [loop].isOn == true) {
							activatedone = Zones [loop];
						} else if (Zones [loop].primary == true) {
							for (int loop2 = 0; loop2 < numberofzones; loop2++) {
								int z2 = loop + loop2;
								if (z2 >= numberofzones)
									z2 -= numberofzones;
								if (Zones [z2].isOn == true) {
									Zones [z2].primary = true;
									activatedone = Zones [z2];
									// Setting loop2 past the bound ends the inner search at the
									// first zone found.
									loop2 = numberofzones + 1;
								}
							}
						};
					}
					for (int loop=0; loop < numberofzones; loop++) {
						// Marks every zone as manually changed so device readings are ignored for
						// 15 seconds after the press.
						Zones [loop].LastManualChange = DateTime.UtcNow;
						if (activatedone != null) {
							if (Zones [loop].id != activatedone.id) {
								Interface.InMix_SetSyncTo (CommonID, loop + 1, activatedone.id + 1, false);
								Zones [loop].syncTo = activatedone.id;
							}
						}
					};
				} else { 
					for (int loop=0; loop < numberofzones; loop++) {
						Interface.InMix_SetSyncTo (CommonID, loop+1, (loop + 1), false);
						Zones [loop].syncTo = (byte)loop;
					};

				}
				if (CurrentlySync () == true) {
					SyncButton.SetImage ("inmix/img_sync.png");
				} else {
					SyncButton.SetImage ("inmix/img_syncgrey.png");
				}
			};
			if (CurrentlySync () == true) {
				SyncButton.SetImage ("inmix/img_sync.png");
			} else {
				SyncButton.SetImage ("inmix/img_syncgrey.png");
			}
			// Converts the touch into a distance and angle from the dial centre, at 125 design
			// units, and applies the chosen colour or effect only to the primary zone.
			Cadran.TouchLocationViewEvent += (PTImage.State StateValue, PointF location, PTImage view) => {
				ttimer.Stop ();
				ttimer.Start();

				double x = location.X - 125 * Resizer.GRatio;
				double y = location.Y - 125 * Resizer.GRatio;
				// dist is in design units, independent of scaling.
				double dist = Math.Sqrt (Math.Pow (x, 2) + Math.Pow (y, 2)) / Resizer.GRatio;
				double angle = Math.Atan2 (y, x) * 180 / Math.PI;
				// The four branches turn atan2 into degrees counterclockwise from the top of the
				// dial: top 0, left 90, bottom 180, right 270, with the upper right quarter
				// running from -90 up to 0.
				if (x < 0 && y < 0)
					angle = -90 - angle;
				if (x >= 0 && y < 0)
					angle = -90 - angle;
				if (x >= 0 && y >= 0)
					angle = 270 - angle;
				if (x < 0 && y >= 0)
					angle = 270 - angle;
				for (int loop = 0; loop < numberofzones; loop++) {
					if (Zones [loop].primary == true) {
						Zones [loop].LastManualChange = DateTime.UtcNow;
						// Only touches in the ring between 69 and 110 design units count; 069 is
						// decimal, as C# has no octal literals.
						if (dist > 069 && dist < 110) {
							// Each sector spans 20 degrees; e.g. a touch straight above the centre
							// at distance 90 gives x 0, y -90, angle 0, and so falls in the -10 to
							// 10 band.
							if (angle < -10 && angle > -30) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 255, 255, 255), true);
								// Effect is switched to RGB before Color so the setter accepts the
								// display colour.
								Zones [loop].Effect = InMixEffectType.RGB;
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 255, 255, 255));
							} else if (angle < 10 && angle >= -10) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 128, 128, 255), true);
								Zones [loop].Effect = InMixEffectType.RGB;
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 128, 128, 255));
							} else if (angle < 30 && angle >= 10) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 0, 0, 255), true);
								Zones [loop].Effect = InMixEffectType.RGB;
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 0, 0, 255));
							} else if (angle < 50 && angle >= 30) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 128, 0, 192), true);
								Zones [loop].Effect = InMixEffectType.RGB;
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 128, 0, 192));
							} else if (angle < 70 && angle >= 50) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 255, 0, 104), true);
								Zones [loop].Effect = InMixEffectType.RGB;
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 255, 0, 104));
							} else  if (angle < 90 && angle >= 70) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 255, 0, 0), true);
								Zones [loop].Effect = InMixEffectType.RGB;
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 255, 0, 0));
							} else if (angle < 110 && angle >= 90) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 255, 48, 0), true);
								Zones [loop].Effect = InMixEffectType.RGB;
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 255, 48, 0));
							} else if (angle < 130 && angle >= 110) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 255, 96, 0), true);
								Zones [loop].Effect = InMixEffectType.RGB;
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 255, 96, 0));
							} else if (angle < 150 && angle >= 130) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 128, 160, 0), true);
								Zones [loop].Effect = InMixEffectType.RGB;								
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 128, 160, 0));
							} else if (angle < 170 && angle >= 150) {
								Interface.InMix_SetColor (CommonID, loop + 1, new ARGB (255, 0, 255, 0), true);
								Zones [loop].Effect = InMixEffectType.RGB;	
								Zones [loop].Color = fromInMixToScreen(new ARGB (255, 0, 255, 0));
							} else if (angle < 190 && angle >= 170) {
								// The bottom two sectors select animated effects instead of
								// colours; angles above 210 and from -90 to -30 do nothing.
								Zones [loop].Effect = InMixEffectType.Slow;
								Interface.InMix_SetEffectMode (commonID, loop + 1, InMixEffectType.Slow);
							} else if (angle < 210 && angle >= 190) {
								Zones [loop].Effect = InMixEffectType.VerySlow;
								Interface.InMix_SetEffectMode (commonID, loop + 1, InMixEffectType.VerySlow);
							}
						}
					}
				}
			};
		}
		/// <summary>
		/// Maps a rectangle in design units into the centred 300 by 340 panel, scaling position and
		/// size by GRatio.
		/// </summary>
		private RectangleF resizefrom(RectangleF source,RectangleF frame){
			RectangleF mainframe = new RectangleF ((float)((frame.Width / 2) - ((300 * Resizer.GRatio) / 2)), (float)((frame.Height / 2) - ((340 * Resizer.GRatio) / 2)), (float)(300 * Resizer.GRatio), (float)(340 * Resizer.GRatio));
			return new RectangleF ((float)(mainframe.X + (source.X * Resizer.GRatio)), (float)(mainframe.Y + (source.Y * Resizer.GRatio)), (float)(source.Width * Resizer.GRatio), (float)(source.Height * Resizer.GRatio));
		}
		/// <summary>
		/// True when any zone follows another zone; any exception, such as an empty zone slot,
		/// yields false.
		/// </summary>
		public bool CurrentlySync(){
			try{
				for (int a=0; a < numberofzones; a++) {
					if (Zones [a].syncTo != Zones [a].id) {
						return true;
					}
				}
			}catch(Exception oe){
				return false;
			};
			return false;
		}
		/// <summary>
		/// Returns the target of the first zone that follows another, or 5 when none does or the
		/// lookup throws.
		/// </summary>
		public byte GetCurrentSyncZone(){
			try{
				for (int a=0; a < numberofzones; a++) {
					if (Zones [a].syncTo != Zones [a].id) {
						return Zones[a].syncTo;
					}
				}
				return 5;
			}catch(Exception oe){
				return 5;
			};
		}
		/// <summary>
		/// True only when every zone is Static; an exception yields false.
		/// </summary>
		public bool AllOff(){
			try{
				for (int a=0; a < numberofzones; a++) {
					if (Zones [a].isOn == true) {
						return false;
					}
				}
			}catch(Exception oe){
				return false;
			};
			return true;
		}
		/// <summary>
		/// Packs the device colour as B, G, R bytes into one number and swaps listed values for
		/// display colours; e.g. R 128, G 128, B 255 gives 255 × 65536 + 128 × 256 + 128 =
		/// 0xFF8080. Unlisted colours and alpha pass through unchanged.
		/// </summary>
		public ARGB fromInMixToScreen(ARGB input){
			long results=(input.B * 65536 + input.G * 256 + input.R);
			switch (results) {
			case 0X00000:input.B = 0;input.G = 0;input.R = 0;break;
			case 0X000FF:input.B= 58;input.G= 50;input.R= 239;break;
			case 0X030FF:input.B= 44;input.G= 157;input.R= 249;break;
			case 0X060FF:input.B= 54;input.G= 237;input.R= 253;break;
			case 0X0A080:input.B= 59;input.G= 206;input.R= 167;break;
			case 0X0FF00:input.B= 81;input.G= 166;input.R= 0;break;
			case 0X6800FF:input.B= 163;input.G= 93;input.R= 215;break;
			case 0XC00080:input.B= 168;input.G= 94;input.R= 126;break;
			case 0XFF0000:input.B= 170;input.G= 92;input.R= 65;break;
			case 0XFF8080:input.B= 230;input.G= 207;input.R= 116;break;
			case 0XFFFFFF:input.B= 255;input.G= 255;input.R= 255;break;
			}
			return input;
		}
		/// <summary>
		/// zoneID is passed unchanged to the Interface, which elsewhere receives 1-based zone
		/// numbers; Static maps to -1, RGB to 0, VerySlow to 2, Slow to 3 and anything else to 0.
		/// </summary>
		public int fromInMixToEffect(string commonid,int zoneID){
			switch(InTouch.Interface.InMix_GetEffectMode(commonid,zoneID)){
			case InMixEffectType.Static:return(-1);break;
			case InMixEffectType.RGB:return(0);break;
			case InMixEffectType.Slow:return(3);break;
			case InMixEffectType.VerySlow:return(2);break;
			default:return(0);break;
			}
		}
		/// <summary>
		/// Detaches the data handler first so device events no longer reach this disposed view.
		/// </summary>
		public override void Dispose(){
			CurrentInterface.Device_NewDataEvent -= OnNewDatas;
			base.Dispose ();
		}
	}
}
