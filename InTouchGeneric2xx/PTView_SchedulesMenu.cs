/*
 * Lists five fixed water-care schedules for one device, marks the active one, and lets the user
 * pick one or open its detail page. Selecting a row asks InTouch.Interface to apply that schedule
 * index with the flag false. If that call returns false, an alert warns that the schedule has no
 * filtration, and Yes repeats the call with true before closing. The detail accessory opens
 * PTView_Schedule for the same row index over this page and hides this page after the fade-in.
 * Events are hooked and unhooked as on the other pages, and DismissView fades out and disposes.
 */
using System.Drawing;
//======================================

using Zaltatia;
using Zaltatia.UIKit;
using static Zaltatia.UIKit.PTTableView;
using Zaltatia.UIKit.MessageBoxes;

using Dictionary;
using InTouch;
using System.Collections.Generic;
using InTouchControler;
using Zaltatia.HardwareKit;

namespace InTouch_Generic_2.x.x
{
	public class PTView_SchedulesMenu : PTView
	{
		//===============
		// VIEWS
		//===============
		private Resizer Resizer;

		//===============
		// EVENT HANDLERS
		//===============
		PTViewEventLinker.OnBackFromBackground OnBack;
		PTViewEventLinker.OnGone OnGone;
		PTViewEventLinker.OnBackKey OnBackKey;
		// be sure to clear these events in the destructor...
		//==================

		public PTView_SchedulesMenu(PTContext Parent, string CommonID, RectangleF Frame) : base(Parent, Frame) {
			// Coming back from background calls StartView, whose body is empty.
			OnBack = delegate {
				// This View does not pause.
				StartView();
			};
			m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

			OnGone = delegate {
				this.Dispose();
			};
			m_parent.Linker.OnGoneEvent += OnGone;

			// The back key only closes the page while it is visible, so it does nothing while the
			// detail page has hidden it.
			OnBackKey = delegate {
				if (!this.Visible) return;
				DismissView();
			};
			m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

			Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);

			// Define the main background 
			AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));
			PTLabel MainTitle = Gecko_Templates.SetTitleUp(Parent, this, Resizer, Dictionary.Extension.Translate("Water Care"));
			AddObj(MainTitle);

			PTTableView MainTable = Gecko_Templates.MainTableView2(Parent, this, Resizer, this.Frame, true);
			PTView_SchedulesMenu.MainTable Provider = new MainTable(Parent, Resizer, Gecko_Templates.WorkingZone2(Resizer, this.Frame), CommonID);
			MainTable.SetDataSource(Provider);
			AddObj(MainTable);

			// Row is the schedule index, 0 Away to 4 Weekender, matching the cell order in
			// GetCell.
			MainTable.OnSelectEvent += delegate(int Section, int Row) {
				// When the first call, made with false, returns false, the alert opens instead of
				// closing the page. When it returns true, the page closes at once.
				if (!InTouch.Interface.UpdateCurrentSchedules(CommonID, Row, false)) {
					PTAlertView a = new PTAlertView(Parent, Frame, Dictionary.Extension.Translate("No Filtration"), Dictionary.Extension.Translate("You're about to set a schedule without Filtration time involved. No Filtration will be done if you select this. Are you sure?"), Dictionary.Extension.Translate("No"), new string[] { Dictionary.Extension.Translate("Yes") });
					a.OnClickEvent += delegate(int ButtonIndex) {
						// Index 1 is the Yes button; any other index leaves the page open without
						// the second call.
						if (ButtonIndex == 1) {
							InTouch.Interface.UpdateCurrentSchedules(CommonID, Row, true);
							DismissView();
						}
					};
				}
				else
					DismissView();
			};

			MainTable.OnAccessorySelectEvent += delegate(int Section, int Row) {
				PTInvokeOnUIThread(delegate {
					// The detail page gets the same frame and row, and BackView is set to this so
					// its own dismissal can make this page visible again.
					PTView_Schedule Viewer = new PTView_Schedule(m_parent, CommonID, Row, Frame);
					Viewer.BackView = this;
					Viewer.AnimFadeIn(100, 0.2, delegate {
						PTInvokeOnUIThread(delegate {
							// So the View Does not need to be resumed at the final assertion
							this.Visible = false;
						});
					});
				});
			};


			//====== NAVIGATION BAT ===== //
			PTNavBar nBar = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
			nBar.SetItems(new PTNavBar.Item[]{
				new PTNavBar.Item(Dictionary.Extension.Translate("Close"), "icons/icn_close.png", 0)}); // Back Icon

			AddObj(nBar);
			nBar.AddToView(Parent);
			// Tag 0 is the single Close item.
			nBar.OnClickEvent += delegate(int itemtag) {
				PTInvokeOnUIThread(delegate {
					if (itemtag == 0)
						DismissView();
				});
			};
		}

		/// <summary>
		/// used to detach Events handling for the current View
		/// It has to be called
		/// </summary>
		public override void Dispose() {
			base.Dispose();
			m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
			m_parent.Linker.OnGoneEvent -= OnGone;
			m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;
			OnBack = null;
			OnGone = null;
		}

		//===============
		// VIEW MANAGERS
		//===============
		public void DismissView() {
			PTInvokeOnUIThread(delegate {
				// The page below is shown before the fade and again after disposal.
				BackView.Visible = true;
				this.AnimFadeOut(0, 0.2, delegate {
					this.Dispose();
					BackView.Visible = true;
				});
			});
		}

		public void StartView() {

		}

		class MainTable : PTTableView.PTTblViewDataSource
		{
			PTContext m_parent;
			public bool saving;
			/// <summary>
			/// These starting values are replaced in the constructor.
			/// </summary>
			float cellHeight = 50;
			int meancell = 6;
			float width = 320;
			Resizer t_resizer;
			string m_commonid = "";

			public MainTable(PTContext Parent, Resizer Resizer, RectangleF Frame, string CommonID) {
				m_parent = Parent;
				m_commonid = CommonID;
				// Same sizing as the About table. At 400 px high and 160 DPI, the floor is 48,
				// 400/8 = 50 stays, meancell is 8 and the final cellHeight is 45.
				float MinHeight = (float)(0.3 * Resizer.ScreenDPI);
				cellHeight = (float)(Frame.Height / 8);
				if (cellHeight < MinHeight) cellHeight = MinHeight;
				meancell = (int)(Frame.Height / cellHeight);

				width = Frame.Width;
				t_resizer = Resizer;
				cellHeight = (float)(Frame.Height / meancell * 0.9);
			}

			public override float RowHeight(int Section, int Row) {
				// Rows are 18% taller than cellHeight, so the subtitle, which ends at 1.05 x
				// cellHeight, fits inside the row; for 45 this gives 53.1.
				return cellHeight + cellHeight * 0.18f;
			}

			public override int RowInSection(int Section) {
				return 5; // Away/Beginner/Energy Savers/Energy Savers+/WeekEnder
			}

			public override int SectionCount() {
				return 1;
			}

			public override bool Clickable(int Section, int Row) {
				return true;
			}

			public override void GetCell(int Section, int Row, PTTblViewDataSource.CellDefinition CellParent) {
				CellParent.Accessory = PTTblViewDataSource.AccessoryType.Detail;

				CellParent.SetBackGround(new ARGB(80, 255, 255, 255));
				PTImage ImgCkecked = new PTImage(m_parent, new RectangleF(cellHeight * 0.15f, cellHeight * 0.15f, cellHeight * 0.7f, cellHeight * 0.7f), false, false, false);
				ImgCkecked.AddToView(CellParent.Cell);

				PTLabel valueLbl = new PTLabel(m_parent, new RectangleF(cellHeight, cellHeight * 0.15f, (float)(t_resizer.WRatio * 320 - cellHeight), cellHeight * 0.4f), false);
				valueLbl.FontSize = valueLbl.Frame.Height * 0.8f;
				valueLbl.SetTextColor(new ARGB(255, 0, 0, 0));
				valueLbl.AddToView(CellParent.Cell);

				// The subtitle stops cellHeight short of the accessory's X, so it does not reach
				// the detail button. On iOS with a version starting with "6", it is rebuilt half a
				// cellHeight narrower.
				PTLabel valueLbl2 = new PTLabel(m_parent, new RectangleF(cellHeight, cellHeight * 0.55f, GetAccessoryPosition(Section, Row, CellParent).X - cellHeight, cellHeight * 0.5f), false);
				if (PTHardwareInfos.OSType() == "IOS" && PTHardwareInfos.OSVersion().Substring(0, 1) == "6") valueLbl2 = new PTLabel(m_parent, new RectangleF(cellHeight, cellHeight * 0.55f, (float)(GetAccessoryPosition(Section, Row, CellParent).X - cellHeight * 1.5), cellHeight * 0.5f), false);
				// The font is 40% of the label height, leaving room for the two lines allowed by
				// Multiline.
				valueLbl2.FontSize = valueLbl2.Frame.Height * 0.4f;
				valueLbl2.Multiline = 2;
				valueLbl2.SetTextColor(new ARGB(255, 127, 127, 127));
				valueLbl2.AddToView(CellParent.Cell);

				string checkstate = ".png";
				// Only the active schedule gets the _checked icon; if row 2 is active, its icon is
				// icons/icn_energy_checked.png.
				if (InTouch.Interface.GetCurrentScheduleIndex(m_commonid) == Row) checkstate = "_checked.png";

				// The case order must match the five rows counted in RowInSection, because Row is
				// also the index sent to UpdateCurrentSchedules and to PTView_Schedule.
				switch (Row) {
					case 0:
						ImgCkecked.SetImage("icons/icn_away" + checkstate);
						valueLbl.Text = Dictionary.Extension.Translate("Away from Home");
						valueLbl2.Text = Dictionary.Extension.Translate("Reduce temperature while away from home");
						break;
					case 1:
						ImgCkecked.SetImage("icons/icn_beginner" + checkstate);
						valueLbl.Text = Dictionary.Extension.Translate("Beginner");
						valueLbl2.Text = Dictionary.Extension.Translate("Basic filtration with no temperature change");
						break;
					case 2:
						ImgCkecked.SetImage("icons/icn_energy" + checkstate);
						valueLbl.Text = Dictionary.Extension.Translate("Energy Savings");
						valueLbl2.Text = Dictionary.Extension.Translate("Conserve during week, back to normal on weekend");
						break;
					case 3:
						ImgCkecked.SetImage("icons/icn_super" + checkstate);
						valueLbl.Text = Dictionary.Extension.Translate("Super Energy Savings");
						valueLbl2.Text = Dictionary.Extension.Translate("Conserve all week during peak hours");
						break;
					case 4:
						ImgCkecked.SetImage("icons/icn_weekender" + checkstate);
						valueLbl.Text = Dictionary.Extension.Translate("Weekender");
						valueLbl2.Text = Dictionary.Extension.Translate("Reduce temperature during week, back to normal on weekend");
						break;
				}
				// Autosize runs after the text is set, so it measures the translated subtitle.
				valueLbl2.GetAutosize(true);
			}
		}
	}
}
