/*
 * Builds a full-screen About page for one device identified by CommonID. The page has a
 * background, a translated title, a one-section table of version rows and a bottom nav bar with a
 * single Close item. The nested MainTable reads every value from InTouch.Interface once, in its
 * constructor, and GetCell only lays out widgets from that cached list. The view hooks three
 * linker events when it is created and Dispose unhooks them. Both the back key and the Close item
 * end in DismissView, which fades the page out and then disposes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
//======================================

using Zaltatia;
using Zaltatia.UIKit;
using static Zaltatia.UIKit.PTTableView;

using Dictionary;
using InTouch;
using InTouchControler;

namespace InTouch_Generic_2.x.x
{
	/// <summary>
	/// Shown over a BackView, which DismissView reads without a null check, so BackView must be set
	/// before the page can be closed.
	/// </summary>
	public class PTView_About : PTView
	{
		//===============
		// VIEWS
		//===============
		private Resizer Resizer;

		/// <summary>
		/// Device identifier passed on to MainTable; every row in the table is derived from it.
		/// </summary>
		public string m_CommonID = "";

		//===============
		// EVENT HANDLERS
		//===============
		PTViewEventLinker.OnBackFromBackground OnBack;
		PTViewEventLinker.OnGone OnGone;
		PTViewEventLinker.OnBackKey OnBackKey;
		// be sure to clear these events in the destructor...
		//==================

		public PTView_About(PTContext Parent, string CommonID, RectangleF Frame) : base(Parent, Frame) {
			m_CommonID = CommonID;

			// Returning from background does nothing here; the rows are read once at construction
			// and are not refreshed.
			OnBack = delegate {

			};
			m_parent.Linker.OnBackFromBackgroundEvent += OnBack;

			// When the context reports the view gone, Dispose detaches the handlers so the linker
			// stops holding this page.
			OnGone = delegate {
				this.Dispose();
			};
			m_parent.Linker.OnGoneEvent += OnGone;

			// The back key only closes this page while it is visible.
			OnBackKey = delegate {
				if (!this.Visible) return;
				DismissView();
			};
			m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

			// Layout is scaled from a 320x480 reference frame to the real frame; the WRatio used
			// for the cell label widths comes from this Resizer.
			Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);

			// Define the main background 
			AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));
			PTLabel MainTitle = Gecko_Templates.SetTitleUp(Parent, this, Resizer, Dictionary.Extension.Translate("About"));
			AddObj(MainTitle);

			PTTableView MainTable = Gecko_Templates.MainTableView2(Parent, this, Resizer, this.Frame, false);
			// The data source gets the working zone under the title, not the full frame, so its
			// row heights are computed from the visible table area.
			PTView_About.MainTable Provider = new MainTable(Parent, Resizer, Gecko_Templates.WorkingZone2(Resizer, this.Frame), CommonID);
			MainTable.SetDataSource(Provider);
			AddObj(MainTable);


			//====== NAVIGATION BAT ===== //
			PTNavBar nBar = new PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));
			nBar.SetItems(new PTNavBar.Item[]{
				new PTNavBar.Item(Dictionary.Extension.Translate("Close"), "icons/icn_close.png", 0)}); // Back Icon

			AddObj(nBar);
			nBar.AddToView(Parent);
			// Tag 0 is the only item set above, the Close button.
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
			// Handlers are removed using the same delegate instances kept in the fields; a fresh
			// anonymous delegate would not match and would stay attached.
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
				// The page underneath is shown before the fade, so it is visible while this one
				// fades out over it.
				BackView.Visible = true;
				// Dispose runs only in the fade's completion callback, so the handlers stay
				// attached while the animation plays.
				this.AnimFadeOut(0, 0.2, delegate {
					this.Dispose();
					BackView.Visible = true;
				});
			});
		}

		public void StartView() {

		}

		/// <summary>
		/// Read-only data source with one section, whose rows come from the items list that the
		/// constructor builds.
		/// </summary>
		class MainTable : PTTableView.PTTblViewDataSource
		{
			PTContext m_parent;
			public bool saving;
			float cellHeight = 40;
			int meancell = 6;
			float width = 320;
			Resizer t_resizer;
			string m_CommonID = "";

			List<item> items = new List<item>();

			public MainTable(PTContext Parent, Resizer Resizer, RectangleF Frame, string CommonID) {
				m_parent = Parent;
				m_CommonID = CommonID;
				// Height is an eighth of the frame, floored at 0.3 x DPI. For example, 400 px at
				// 160 DPI gives 50 (above 48), meancell 8 and a final 400/8*0.9 = 45. At 320 DPI
				// the floor is 96, so meancell is (int)4.17 = 4 and the final height is 90.
				float MinHeight = (float)(0.3 * Resizer.ScreenDPI);
				cellHeight = (float)(Frame.Height / 8);
				if (cellHeight < MinHeight) cellHeight = MinHeight;
				meancell = (int)(Frame.Height / cellHeight);

				width = Frame.Width;
				t_resizer = Resizer;
				// The final height spreads the frame over meancell rows and keeps 90% of each.
				cellHeight = (float)(Frame.Height / meancell * 0.9);

				// The first row shows CommonID with "SPA" removed; for example, "SPA12AB" gives
				// "12AB".
				items.Add(new item(Dictionary.Extension.Translate("MAC Address"), m_CommonID.Replace("SPA", ""), "icons/icn_wifisettings.png"));
				// Pack row: translated type and region as the title, and "Soft: core rev rev.rel
				// Pack Config:n" as the subtitle.
				items.Add(new item(Dictionary.Extension.Translate(InTouch.Interface.GetPackType(m_CommonID)) + " " + Dictionary.Extension.Translate(InTouch.Interface.GetPackRegion(m_CommonID)), "Soft: " + InTouch.Interface.GetPackCoreID(m_CommonID) + " rev " + InTouch.Interface.GetPackRev(m_CommonID) + "." + InTouch.Interface.GetPackRel(m_CommonID) + " Pack Config:" + InTouch.Interface.GetConfigNumber(m_CommonID), "icons/icn_checkup.png"));
				int ID;
				// ID is reused for each optional module, and a value of 0 or less leaves that
				// module out. The MAC, pack and in.touch rows are always present, so the table has
				// 3 to 6 rows.
				ID = InTouch.Interface.GetInThermID(m_CommonID);
				if (ID > 0) items.Add(new item(Dictionary.Extension.Translate("in.therm"), "Soft: " + ID + " rev " + InTouch.Interface.GetInThermRev(m_CommonID) + "." + InTouch.Interface.GetInThermRel(m_CommonID), "icons/icn_checkup.png"));
				ID = InTouch.Interface.GetK600ID(m_CommonID);
				if (ID > 0) {
					// The K600 slot is titled in.k800 when the keypad type, compared in upper
					// case, is K800, and in.k600 otherwise.
					if (InTouch.Interface.KeyPadType(m_CommonID).ToUpper() == "K800")
						items.Add(new item(Dictionary.Extension.Translate("in.k800"), "Soft: " + ID + " rev " + InTouch.Interface.GetK600Rev(m_CommonID) + "." + InTouch.Interface.GetK600Rel(m_CommonID), "icons/icn_checkup.png"));
					else
						items.Add(new item(Dictionary.Extension.Translate("in.k600"), "Soft: " + ID + " rev " + InTouch.Interface.GetK600Rev(m_CommonID) + "." + InTouch.Interface.GetK600Rel(m_CommonID), "icons/icn_checkup.png"));
				}
				ID = InTouch.Interface.GetK800ID(m_CommonID);
				if (ID > 0) items.Add(new item(Dictionary.Extension.Translate("in.k800"), "Soft: " + ID + " rev " + InTouch.Interface.GetK800Rev(m_CommonID) + "." + InTouch.Interface.GetK800Rel(m_CommonID), "icons/icn_checkup.png"));
				// The in.touch row is always added, and it is always last.
				items.Add(new item(Dictionary.Extension.Translate("in.touch"), "Soft: " + InTouch.Interface.GetInTouchSoftID(m_CommonID) + " rev " + InTouch.Interface.GetInTouchSoftRev(m_CommonID) + "." + InTouch.Interface.GetInTouchSoftRel(m_CommonID), "icons/icn_checkup.png"));

			}

			public override float RowHeight(int Section, int Row) {
				return cellHeight;
			}

			public override int RowInSection(int Section) {
				// Row count follows items, so the optional rows above change the table length.
				return items.Count;
			}

			public override int SectionCount() {
				return 1;
			}

			public override bool Clickable(int Section, int Row) {
				return true;
			}

			public override void GetCell(int Section, int Row, PTTblViewDataSource.CellDefinition CellParent) {
				CellParent.SetBackGround(new ARGB(80, 255, 255, 255));
				// The icon is a square inset by 15% of cellHeight; both labels start at x =
				// cellHeight, just right of it, and span the scaled 320 width minus that.
				PTImage ImgCkecked = new PTImage(m_parent, new RectangleF(cellHeight * 0.15f, cellHeight * 0.15f, cellHeight * 0.7f, cellHeight * 0.7f), false, false, false);
				ImgCkecked.AddToView(CellParent.Cell);

				PTLabel valueLbl = new PTLabel(m_parent, new RectangleF(cellHeight, cellHeight * 0.15f, (float)(t_resizer.WRatio * 320 - cellHeight), cellHeight * 0.4f), false);
				valueLbl.SetTextColor(new ARGB(255, 0, 0, 0));
				// Font size is 80% of the label's own height, so the text scales with the cell.
				valueLbl.FontSize = valueLbl.Frame.Height * 0.8f;
				valueLbl.AddToView(CellParent.Cell);

				PTLabel valueLbl2 = new PTLabel(m_parent, new RectangleF(cellHeight, cellHeight * 0.55f, (float)(t_resizer.WRatio * 320 - cellHeight), cellHeight * 0.3f), false);
				valueLbl2.Text = "Description of her";
				valueLbl2.FontSize = valueLbl2.Frame.Height * 0.8f;
				valueLbl2.SetTextColor(new ARGB(255, 127, 127, 127));
				valueLbl2.AddToView(CellParent.Cell);

				// Widgets are filled from the cached item at Row; Section is not used because
				// there is only one section.
				ImgCkecked.SetImage(items[Row].Icon);
				valueLbl.Text = items[Row].Title;
				valueLbl2.Text = items[Row].SubTitle;
			}

			//=============================
			// Table's cells Stucture Class
			//=============================
			public class item
			{
				public string Title = "";
				public string SubTitle = "";
				public string Icon = "";

				/// <summary>
				/// Holds one row's title, subtitle and icon path, all set once here.
				/// </summary>
				public item(string title, string subtitle, string icon) {
					Title = title;
					SubTitle = subtitle;
					Icon = icon;
				}
			}
		}
	}
}
