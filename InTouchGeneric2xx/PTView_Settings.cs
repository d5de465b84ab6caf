/*
 * Settings menu for the spa identified by CommonID. It is a table whose rows either open child
 * views (About, Wi-Fi, schedules, maintenance, service locator) or toggle temperature unit, time
 * format and standby mode in place. Child views are created with BackView set to this view and
 * faded in; once their fade finishes, this view hides itself, and the child's dismissal is
 * expected to show it again. Toggles change state through Interface first and then refresh the
 * table, and GetCell reads the current state back to build the subtitles. The bottom nav bar
 * offers only Close, which fades out and disposes this view and refreshes BackView.
 */
using System;
using System.Drawing;
using Android.App;
using Android.Graphics;
using Android.Util;
using Dictionary;
using InTouch;
using Zaltatia;
using Zaltatia.UIKit;
using static Zaltatia.UIKit.PTTableView;
using Zaltatia.UIKit.MessageBoxes;
using Android.Widget;
using Android.Net;
using Android.Net.Wifi;
using Exception = System.Exception;


namespace InTouch_Generic_2.x.x
{
	public class PTView_Settings : PTView
	{
		Resizer Resizer;
		PTViewEventLinker.OnBackFromBackground OnBack;
		PTViewEventLinker.OnGone OnGone;
		PTViewEventLinker.OnBackKey OnBackKey;

		/// <summary>
		/// Holds the spa id, although the lambdas below capture the constructor parameter directly.
		/// </summary>
		public string m_CommonID = "";

		public PTView_Settings (PTContext Parent, string CommonID, RectangleF Frame) : base (Parent, Frame)
		{
			m_CommonID = CommonID;

			// Returning from the background calls StartView, which is empty in this class.
			OnBack = (() =>
			{
				StartView ();
			});

			m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

			OnGone = (() =>
			{
				Dispose ();
			});

			m_parent.Linker.OnGoneEvent += OnGone;


			OnBackKey = (() =>
				{
					// The back key is ignored while this view is hidden, which is the case
					// whenever a child view opened from here has finished fading in.
					if (!Visible)
						return;
					DismissView();
				});

			m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

			Resizer = new Resizer (320, 480, (int)Frame.Width, (int)Frame.Height);

			AddObj (Gecko_Templates.SetBackground (Parent, this, Resizer, 80));

			PTLabel Title = Gecko_Templates.SetTitleUp (Parent, this, Resizer, "Settings".Translate());
			AddObj (Title);



			PTTableView Tbl = Gecko_Templates.MainTableView2(Parent, this, Resizer, this.Frame, true);

			// The data source sizes its rows from the WorkingZone2 frame, not from the table's own
			// frame.
			MainTable ds = new MainTable (Parent, Resizer, Gecko_Templates.WorkingZone2(Resizer, this.Frame), CommonID);

			Tbl.SetDataSource (ds, -1, -1);
			AddObj (Tbl);
			Tbl.OnSelectEvent+= (Section, Row) =>
			{
				// Section and row indices here must mirror GetCell: section 0 is About, section 1
				// holds the settings rows, and any other section is the service locator.
				if (Section == 0 && Row == 0) {
					PTInvokeOnUIThread (() =>
					{
						(new PTView_About (m_parent, CommonID, Frame){ BackView = this}).AnimFadeIn (100, 0.2, () =>
						{
							// This view is hidden only after the child's fade-in completes, so
							// something stays on screen the whole time.
							PTInvokeOnUIThread (() =>
							{
								Visible = false;
							});
						});
					});
				}
				else if (Section == 1) {
					switch (Row) {
					case 0:
						PTInvokeOnUIThread (() => {
							// The Wi-Fi view is refused, and an alert shown instead, when
							// Const.AllowScanOn3g is false and Interface.DeviceIsFromServer is
							// true for this spa.
							if(!Const.AllowScanOn3g && Interface.DeviceIsFromServer(CommonID))
								new PTAlertView (
									Parent, Frame, 
										"Change not allowed".Translate(), 
										"Sorry but you must be on the same network as the spa to be able to change Wi-Fi settings".Translate(), "Ok".Translate (), null);
							else{
							(new PTView_WiFi (m_parent,CommonID, Frame){ BackView = this}).AnimFadeIn (100, 0.2, () =>
								{
									PTInvokeOnUIThread (() =>
									{
									    Visible = false;
									});
								});
							}
						});
						break;
					case 1:
						PTInvokeOnUIThread (() =>
						{
								int index = Interface.GetCurrentScheduleIndex (CommonID);

							(new PTView_SchedulesMenu (m_parent, CommonID, Frame){ BackView = this}).AnimFadeIn (100, 0.2, () =>
							{
								PTInvokeOnUIThread (() =>
								{
									Visible = false;
								});
							});
						});
						break;
					case 2:
						PTInvokeOnUIThread (() => {
							(new PTView_MaintenanceList (m_parent,CommonID, Frame){ BackView = this}).AnimFadeIn (100, 0.2, () => {

								PTInvokeOnUIThread (() => {
									Visible = false;
								});
							});
						});
						break;
					case 3:
						// The state changes first; the refresh then redraws the row, whose
						// subtitle reads the new value.
						Interface.ToggleTempUnit (CommonID);

						PTInvokeOnUIThread (() => {
							Tbl.Refresh (Parent);
						});
						break;
					case 4:
						Interface.ToggleTimeUnit (CommonID);

						PTInvokeOnUIThread (() => {
							Tbl.Refresh (Parent);
						});
						break;
					case 5:
						// Standby is toggled by reading the current OFF mode and writing its
						// opposite.
						Interface.EnableOFFMode(CommonID, !Interface.ISinOFFMode(CommonID));

						PTInvokeOnUIThread (() => {
							Tbl.Refresh (Parent);
						});
						break;
					default:
						break;
					}
				} else {
					(new PTView_Maps (m_parent, Frame, CommonID, this) {BackView = this}).AnimFadeIn (100, 0.2, () =>
					{
						PTInvokeOnUIThread (() =>
						{
							Visible = false;
						});
					});
				}
			};







			PTNavBar tb_menu = new PTNavBar (
				Parent, 
				Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));

			PTNavBar.Item[] items = {
				new PTNavBar.Item ("Close".Translate(), "icons/icn_close.png", 0),
			};
			tb_menu.SetItems (items);
			AddObj (tb_menu);
			tb_menu.AddToView (Parent);
			// Only the Close item (tag 0) exists and is handled.
			tb_menu.OnClickEvent += delegate (int itemtag) {
				PTInvokeOnUIThread (() => {

					if (itemtag == 0) {
						DismissView ();
						return;
					}
				});

			};

		
		}



		public override void Dispose ()
		{
			
			// Base disposal runs first, then the linker handlers are removed by the same delegate
			// instances they were added with.
			base.Dispose ();
			
			m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
			m_parent.Linker.OnGoneEvent -= OnGone;
			m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;


			OnBack = null;
			OnGone = null;
		}








		/// <summary>
		/// Besides showing BackView and disposing this view after the fade, this also refreshes
		/// BackView, so the previous screen redraws anything changed here.
		/// </summary>
		public void DismissView ()
		{
			
			PTInvokeOnUIThread (() => {
				BackView.Visible = true;
					
				AnimFadeOut (0, 0.2, () => {
						
					Dispose ();
					BackView.Visible = true;
					BackView.Refresh (m_parent);

				}
				);
			});
		}

		public void StartView ()
		{
			
		}

		/// <summary>
		/// Row counts and cell contents per section must stay in step with the selection handler in
		/// the view.
		/// </summary>
		private class MainTable : PTTblViewDataSource
		{
			PTContext m_parent;
			public bool saving;
			float cellHeight = 40;
			int meancell = 6;
			float width = 320;
			Resizer t_resizer;
			string m_CommonID = "";
			public MainTable (PTContext Parent, Resizer Resizer, RectangleF Frame, string CommonID)
			{
				m_parent = Parent;
				m_CommonID = CommonID;
				// Same row-height rule as elsewhere: an eighth of the zone, at least 0.3*DPI, then
				// fitted to whole rows at 90%. For example, height 320 and DPI 160 gives 40, 8
				// rows, 36 per row.
				float mincellheight = (float)(0.3 * Resizer.ScreenDPI);
				cellHeight = (float)(Frame.Height / 8f);
				if (cellHeight < mincellheight)
					cellHeight = mincellheight;
				meancell = (int)(Frame.Height / cellHeight);
				width = Frame.Width;
				t_resizer = Resizer;
				cellHeight = (float)(Frame.Height / meancell * 0.9);
			}

			public override float RowHeight (int Section, int Row)
			{

				return cellHeight;

			}

			public override int RowInSection (int Section)
			{
				switch (Section) {
				case 0:
					return 1;
				case 1:
			            // Section 1 has six rows only when the standby menu is enabled; otherwise
			            // row 5 (Standby Mode) is not shown.
			            if (Const.EnabledMenuStandbyMode)
			                return 6;
			            return 5;
				case 2:
					return 1;
				default:
					return 0;
				}
			}

			public override int SectionCount ()
			{
				// When OSType reports "Android", only sections 0 and 1 exist, so the service
				// locator row is not shown there.
				if (Zaltatia.HardwareKit.PTHardwareInfos.OSType () == "Android")
					return 2;
				return 3;
			}

			public override bool Clickable (int Section, int Row)
			{
				return true;
			}

			public override void GetCell (int Section, int Row, CellDefinition CellParent)
			{
				float wframe = (float)(t_resizer.WRatio * width);

				CellParent.SetBackGround (new ARGB (80, 255, 255, 255));


				// Placeholder content is created first and then overwritten by section and row
				// below. A section 1 row outside 0-5 keeps the placeholders.
				PTImage image = new PTImage (
					              m_parent, new RectangleF (
					              cellHeight * 0.15f,
					              cellHeight * 0.15f,
					              cellHeight * 0.7f, cellHeight * 0.7f), false, false, false);
				image.SetImage ("themes/thmb_her.png");
				image.AddToView (CellParent.Cell);

				PTLabel txt = 
					new PTLabel (
						m_parent, new RectangleF (
						cellHeight, 
						cellHeight * 0.15f, 
						(float)(t_resizer.WRatio * 320 - cellHeight), 
						cellHeight * 0.4f), false);
				txt.Text = "Her";
				txt.SetTextColor (new ARGB (255, 0, 0, 0));
				txt.FontSize = txt.Frame.Height * 0.8f;
				txt.AddToView (CellParent.Cell);

				PTLabel subtxt = new PTLabel (m_parent, new RectangleF (
					                 cellHeight, 
					                 cellHeight * 0.55f, 
					                 (float)(t_resizer.WRatio * 320 - cellHeight), 
					                 cellHeight * 0.3f), false);
				subtxt.Text = "Description of her";
				subtxt.FontSize = subtxt.Frame.Height * 0.8f;
				subtxt.SetTextColor (new ARGB (255, 127, 127, 127));
				subtxt.AddToView (CellParent.Cell);


				if (Section == 0 && Row == 0)
				{
					image.SetImage ("icons/icn_about_this_spa.png");
					txt.Text = "About this spa".Translate();
					subtxt.Text = "Hardware and firmware versions".Translate ();
				}

				else if (Section == 1) {
					switch (Row) {
					case 0:
						image.SetImage ("icons/icn_wifisettings.png");
						txt.Text = "Wi-Fi Connection".Translate ();
						subtxt.Text = "Set your router to access internet".Translate ();
						break;
					case 1:
						image.SetImage ("icons/icn_watercare.png");
						txt.Text = "Water Care".Translate ();

						subtxt.Text = "Set your Water Care profile".Translate ();
						break;
					case 2:
						image.SetImage ("icons/icn_spamaintenance.png");
						txt.Text = "Maintenance".Translate ();
						subtxt.Text = "Check for upcoming Maintenance".Translate ();
						break;
					case 3:
						image.SetImage ("icons/icn_switchunit.png");
						txt.Text = "Temperature Unit".Translate ();
						// The whole composed phrase is passed to Translate, so the dictionary
						// needs one entry for each possible upper-cased unit string.
						subtxt.Text = ("Currently in º" + InTouch.Interface.GetTempUnit (m_CommonID).ToUpper()).Translate ();
						break;
					case 4:
						image.SetImage ("icons/icn_clock.png");
						txt.Text = "Time Standard".Translate ();
						// Produces either "Currently in 24hr" or "Currently in am/pm" before
						// translation, depending on the current time format.
						subtxt.Text = ("Currently in " + (InTouch.Interface.InTouchCurrentlyIn24Hr (m_CommonID) ? "24hr" : "am/pm")).Translate ();
						break;
					case 5:
						image.SetImage ("icons/icn_standby_mode.png");
						txt.Text = "Standby Mode".Translate ();
						// Shows ON when Interface.ISinOFFMode is true for this spa.
						subtxt.Text = ("Currently " + (InTouch.Interface.ISinOFFMode (m_CommonID) ? "ON" : "OFF")).Translate ();
						break;
					}
				} else {
					// Reached for section 2 and any section beyond it.
					image.SetImage ("icons/icn_locator.png");
					txt.Text = "Service locator".Translate ();
						subtxt.Text = "Find a Gecko office, a manufacturer, a store/technician, a distributor or a technician near you".Translate ();
				}


			}
		}
	}


}
