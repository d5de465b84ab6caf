/*
 * Shows a table of six spa experiences, each with a thumbnail, title and subtitle, and applies the
 * chosen one to the spa identified by CommonID. The constructor builds the background, the titles,
 * the table and a bottom nav bar, and hooks linker events for the back key and teardown. The nav
 * bar's Save button flips the shared MainTable.saving flag. That flag shrinks the list to five
 * rows, adds an instruction header and swaps Close for Cancel, and a selection made in that mode
 * is saved as well as applied. Every selection ends with DismissView, which shows BackView, fades
 * this view out and disposes it.
 */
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

namespace InTouch_Generic_2.x.x
{
	public class PTView_Experiences : PTView
	{
		Resizer Resizer;
		/// <summary>
		/// The handlers are kept in fields so Dispose can remove the very same delegate instances
		/// from the linker events, because a newly written lambda would not unsubscribe anything.
		/// </summary>
		PTViewEventLinker.OnBackFromBackground OnBack;
		PTViewEventLinker.OnGone OnGone;
		PTViewEventLinker.OnBackKey OnBackKey;

		public PTView_Experiences (PTContext Parent, string CommonID, RectangleF Frame) : base (Parent, Frame)
		{
			OnBack = (() =>
			{
	
			});

			m_parent.Linker.OnBackFromBackgroundEvent += OnBack;



			OnGone = (() =>
			{
				Dispose ();
			});

			m_parent.Linker.OnGoneEvent += OnGone;

			OnBackKey = (() =>
				{
					// The back key is ignored while this view is not visible, so a hidden instance
					// does not dismiss itself.
					if (!Visible)
						return;
					DismissView();
				});

			m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;

			// Layout is scaled from a 320x480 reference onto the actual frame size.
			Resizer = new Resizer (320, 480, (int)Frame.Width, (int)Frame.Height);


			AddObj (Gecko_Templates.SetBackground (Parent, this, Resizer, 80));
			PTLabel Title = Gecko_Templates.SetTitle(Parent, this, Resizer, "Experiences".Translate());
			AddObj (Title);

			PTLabel SubTitle = Gecko_Templates.SetSubTitle(Parent, this, Resizer, "please select your mood".Translate());
			AddObj (SubTitle);


			PTTableView Tbl = Gecko_Templates.MainTableView(Parent, this, Resizer, this.Frame);

			MainTable ds = new MainTable (Parent, Resizer, Gecko_Templates.WorkingZone(Resizer, this.Frame));

			Tbl.SetDataSource (ds, -1, -1);
			AddObj (Tbl);
			Tbl.OnSelectEvent+= (Section, Row) =>
			{
				// Row indices here must match the order in which GetCell draws the rows; any other
				// row leaves Experience as an empty string.
				string Experience = "";

				switch (Row) {
				case 0:
					Experience = "beachparty";
					break;
				case 1:
					Experience = "gentlemovement";
					break;
				case 2:
					Experience = "her";
					break;
				case 3:
					Experience = "him";
					break;
				case 4:
					Experience = "kids";
					break;
				case 5:
					Experience = "relaxation";
					break;
				default:
					break;
				}
				// In save mode the table shows only rows 0-4, so Relaxation cannot be picked for
				// saving. The save runs first, and then the experience is applied in either mode.
				if (ds.saving) {
					InTouch.Interface.SaveExperience (CommonID, Experience);

					new PTAlertView (
						Parent, Frame, 
						"Experience saved".Translate(), 
						"", "Ok".Translate (), null);

				} 

				InTouch.Interface.SetExperience (CommonID, Experience);

				DismissView ();
			};







			PTNavBar tb_menu = new PTNavBar (
				Parent, 
				Resizer.ScreenForceBottomFullWidth(PTNavBar.HeightOfStandardTabBar(Resizer.ScreenDPI)));

			// Tag 0 is Close and tag 1 enters save mode; the click handler below switches on these
			// tags.
			PTNavBar.Item[] items = {
				new PTNavBar.Item ("Close".Translate(), "icons/icn_close.png", 0),
				new PTNavBar.Item ("Save Experience".Translate(), "icons/icn_save.png", 1),
			};
			tb_menu.SetItems (items);
			AddObj (tb_menu);
			tb_menu.AddToView (Parent);

			// Replacement items shown while saving. They keep tag 0, so the same handler treats
			// Cancel as leaving save mode.
			PTNavBar.Item[] items2 = {
				new PTNavBar.Item ("Cancel".Translate(), "icons/icn_close.png", 0),
			};

			tb_menu.OnClickEvent += delegate (int itemtag) {
				PTInvokeOnUIThread (() => {
					if (itemtag == 1) {
						// Refresh makes the table ask the data source again for its row count and
						// header, so the list changes to match the new saving value.
						ds.saving = !ds.saving;
						if(ds.saving)
							tb_menu.SetItems (items2);


						Tbl.Refresh (Parent);
					}

					if (itemtag == 0) {

						// Outside save mode, tag 0 is Close. Inside save mode it is Cancel, which
						// restores the normal items and the full list without dismissing the view.
						if (!ds.saving) {
							DismissView ();
							return;
						}
						ds.saving = false;
						tb_menu.SetItems (items);
						Tbl.Refresh (Parent);
					}
				});

			};

			
		}

		public override void Dispose ()
		{
			// Base disposal runs first, then the linker subscriptions are removed so later events
			// no longer reach this disposed view.
			base.Dispose ();
			
			m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
			m_parent.Linker.OnGoneEvent -= OnGone;
			m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;


			OnBack = null;
			OnGone = null;
		}





		/// <summary>
		/// Requires BackView to have been set by whoever opened this view. BackView is made visible
		/// before the fade starts, and this view is disposed only when the fade-out completes.
		/// </summary>
		public void DismissView ()
		{
			
			PTInvokeOnUIThread (() => {
				BackView.Visible = true;
					
				AnimFadeOut (0, 0.2, () => {
						
					Dispose ();
					BackView.Visible = true;

				}
				);
			});
		}

		public void StartView ()
		{
			
		}

		/// <summary>
		/// Data source that shares the saving flag with the view. It has one section with six rows
		/// normally, or five rows plus a header while saving.
		/// </summary>
		private class MainTable : PTTblViewDataSource
		{
			PTContext m_parent;
			public bool saving;
			float cellHeight = 40;
			int meancell = 6;
			float width = 320;
			Resizer t_resizer;
			public MainTable (PTContext Parent, Resizer Resizer, RectangleF Frame)
			{
				m_parent = Parent;
				// Row height starts at an eighth of the working zone and is never below 0.3*DPI;
				// it is then refitted to a whole number of rows at 90%. For example, with height
				// 400 and DPI 160: 50 (above 48), 8 rows, 45 per row. With DPI 480: 144, 2 rows,
				// 180 per row.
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
				// Returning 5 hides the last row (Relaxation) while saving.
				if (saving)
					return 5;

				return 6;
			}

			public override int SectionCount ()
			{
				return 1;
			}

			public override void GetHeader (int Section, CellDefinition CellParent)
			{
				// The header exists only in save mode, and HeaderHeight must agree with it by
				// falling back to the base height otherwise.
				if (!saving)
					return;
				// The label spans the 320-wide reference minus 20 units on each side, scaled by
				// the resizer.
				PTLabel tmpTxt = new PTLabel (m_parent, new RectangleF (
					                (float)(t_resizer.WRatio * 20),
					                0,
					                (float)(t_resizer.WRatio * (320 - 40)),
					                (float)(t_resizer.HRatio * 40)), false);


				tmpTxt.SetTextAlignement (PTLabel.TextAlignement.CENTER);


				tmpTxt.Text = "Please choose where to save current spa settings Experience".Translate();
				tmpTxt.Multiline = 2;
				tmpTxt.Bold = true;
				tmpTxt.FontSize = (float)(t_resizer.HRatio*12);
				tmpTxt.AddToView (CellParent.Cell);
			}

			public override float HeaderHeight (int Section)
			{
				if (!saving)
					return base.HeaderHeight (Section);
				return (float)(t_resizer.HRatio * 40);
			}

			public override bool Clickable (int Section, int Row)
			{
				return true;
			}

			public override void GetCell (int Section, int Row, CellDefinition CellParent)
			{
				float wframe = (float)(t_resizer.WRatio * width);


				CellParent.SetBackGround (new ARGB (80, 255, 255, 255));


				// Each cell is first built with placeholder content, and the switch below then
				// overwrites the image and texts per row; rows past 5 keep the placeholders. The
				// image is a square at 70% of row height with a 15% inset, and the labels start at
				// x = cellHeight, to its right.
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
				// Fonts are 80% of their label height. The title fills 15%-55% of the row and the
				// subtitle 55%-85%.
				txt.FontSize = txt.Frame.Height * 0.8f;
				txt.SetTextColor (new ARGB (255, 0, 0, 0));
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

				switch (Row) {
				case 0:
					image.SetImage ("themes/thmb_beachparty.png");
					txt.Text = "Beach Party".Translate();
					subtxt.Text = "Strong massage for everybody".Translate ();
					break;
				case 1:
					image.SetImage ("themes/thmb_gentlemovement.png");
					txt.Text = "Gentle Movement".Translate();
					subtxt.Text = "The sound and feel of moving water".Translate ();
					break;
				case 2:
					image.SetImage ("themes/thmb_her.png");
					txt.Text = "Her".Translate();
					subtxt.Text = "Relaxation to suit her mood".Translate ();
					break;
				case 3:
					image.SetImage ("themes/thmb_him.png");
					txt.Text = "Him".Translate();
					subtxt.Text = "His ideal therapy settings".Translate ();
					break;
				case 4:
					image.SetImage ("themes/thmb_kids.png");
					txt.Text = "Kids".Translate();
					subtxt.Text = "Bubbles and laughter".Translate ();
					break;
				case 5:
					image.SetImage ("themes/thmb_relaxation.png");
					txt.Text = "Relaxation".Translate();
					subtxt.Text = "Soak in soothing warm water".Translate ();
					break;
				default:
					break;
				}
			}
		}
	}
}
