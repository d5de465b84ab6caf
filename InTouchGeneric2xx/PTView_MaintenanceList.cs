/*
 * Shows the spa maintenance tasks as a table whose rows give, for each task, the days left or how
 * long it is overdue, and opens a PTView_Maintenance view for the tapped row. Setup follows the
 * error list: context events for back key and disposal, a background and title, the table, and a
 * Close bar; Dispose unhooks the events. Refresh reaches the table through the Refresher delegate,
 * which captures the table built in the constructor. The nested MainTable shows four tasks, or six
 * when Const.VersionType is "d_one", and reads each delay from InTouch.Interface each time it
 * builds a cell.
 */
using System;
using InTouchControler;
using Zaltatia.UIKit;
using System.Drawing;
using Zaltatia;
using Dictionary;
using Android.Widget;

namespace InTouch_Generic_2.x.x
{
	public class PTView_MaintenanceList: Zaltatia.UIKit.PTView
	{
        private Resizer Resizer;
        private Zaltatia.UIKit.PTViewEventLinker.OnBackFromBackground OnBack;
        private Zaltatia.UIKit.PTViewEventLinker.OnGone OnGone;
        private Zaltatia.UIKit.PTViewEventLinker.OnBackKey OnBackKey;
        /// <summary>
        /// Reloads the table on the UI thread; the constructor sets it because the table exists
        /// only there.
        /// </summary>
        private System.Action Refresher;
        public PTView_MaintenanceList(PTContext Parent, string CommonID, System.Drawing.RectangleF Frame):base(Parent, Frame)
        {
            OnBack = delegate {


            };
            m_parent.Linker.OnBackFromBackgroundEvent += OnBack;


            OnGone = delegate {
                this.Dispose();
            };
            m_parent.Linker.OnGoneEvent += OnGone;


            OnBackKey = delegate
            { 
				// Skipped while hidden beneath an open maintenance view, so a back press closes
				// only the top view.
				if (!this.Visible)
				{
					return;
				}

                DismissView();

            };
            m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;


            Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);


            base.AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));


            var back_title = Gecko_Templates.SetTitleUp(Parent, this, Resizer, "Maintenance".Translate());
            base.AddObj(back_title);

            PTTableView Tbl = Gecko_Templates.MainTableView2(Parent, this, Resizer, this.Frame, true);
            var ds = new MainTable(Parent, Resizer, Gecko_Templates.WorkingZone2(Resizer, this.Frame), CommonID);
            Tbl.SetDataSource(ds);
            base.AddObj(Tbl);

            this.Refresher = delegate {
                PTInvokeOnUIThread(delegate
                {
                    Tbl.Refresh(Parent);

                });
            };

			// Tapping the disclosure accessory and tapping the row both open the same
			// PTView_Maintenance for that row index, which is also the task index in GetCell's
			// switch.
			Tbl.OnAccessorySelectEvent += delegate(int Section, int Row)
			{
				PTInvokeOnUIThread(delegate {

					PTInvokeOnUIThread(delegate {


						var details = new PTView_Maintenance(m_parent, CommonID, Row, Frame);
						details.BackView= this;
						// This list hides itself only after the detail's fade-in finishes, and the
						// detail keeps it as BackView so it can show it again.
						details.AnimFadeIn(100, 0.2, delegate {


							PTInvokeOnUIThread(delegate {
								this.Visible = false;
							});
						});
					});
				});
			};

			Tbl.OnSelectEvent += delegate(int Section, int Row)
            {
                PTInvokeOnUIThread(delegate {

                    PTInvokeOnUIThread(delegate {


                        var details = new PTView_Maintenance(m_parent, CommonID, Row, Frame);
                        details.BackView= this;
                        details.AnimFadeIn(100, 0.2, delegate {


                            PTInvokeOnUIThread(delegate {
                                this.Visible = false;
                            });
                        });
                    });
                });
            };
            // End Init Table

            //Add NavBar
            var navbar = new Zaltatia.UIKit.PTNavBar(Parent, Resizer.ScreenForceBottomFullWidth(Zaltatia.UIKit.PTNavBar.HeightOfStandardTabBar(Zaltatia.UIKit.Resizer.ScreenDPI)));
            navbar.SetItems(new PTNavBar.Item[1] { new PTNavBar.Item("Close".Translate(), "icons/icn_close.png", 0) });
            base.AddObj(navbar);
            navbar.AddToView(Parent);
            navbar.OnClickEvent += delegate(int itemtag)
            {

                PTInvokeOnUIThread(delegate
                {
                    
                    if (itemtag == 0)
                    {
                        
                        DismissView();
                        
                    }
                });
                
            };
            
        }


		/// <summary>
		/// Goes through Refresher because the table is held only in that delegate's closure, not in
		/// a field.
		/// </summary>
		public override void Refresh (PTContext Parent)
		{
            
            this.Refresher.Invoke();

		}
		/// <summary>
		/// Removes the three linker handlers added in the constructor; the OnGone handler also
		/// calls here.
		/// </summary>
		public override void Dispose()
        {

            base.Dispose();
            m_parent.Linker.OnBackFromBackgroundEvent -= OnBack;
            m_parent.Linker.OnGoneEvent -= OnGone;
            m_parent.Linker.OnBackKeyPressedEvent -= OnBackKey;


            OnBack = null;
            OnGone = null;
        }


        /// <summary>
        /// BackView must already be set by the view that opened this one; it is made visible before
        /// the fade so it shows as this view fades.
        /// </summary>
        public void DismissView()
        {

            PTInvokeOnUIThread(delegate {

                BackView.Visible = true;
                base.AnimFadeOut(0, 0.2, delegate
                {
                    this.Dispose();
                    BackView.Visible = true;
                });
            });
        }


        public void StartView()
        {

        }

        class MainTable : PTTableView.PTTblViewDataSource
        {
            PTContext m_parent;
            public bool saving = false;
            Resizer t_resizer;

            /// <summary>
            /// Defaults only; the constructor overwrites cellHeight, meancell and width.
            /// </summary>
            float cellHeight = 50;
            int meancell = 6;
            float width = 320;
            string m_commonid = "";
			public MainTable(PTContext Parent, Resizer Resizer, RectangleF Frame, string CommonID)
            {
                m_commonid = CommonID;
				m_parent = Parent;

				// Aims for twelve rows per frame but never below 0.3 × ScreenDPI. Example:
				// Frame.Height 600 at 160 DPI gives 50 (above the 48 minimum), meancell 12, final
				// cellHeight 600/12*0.9 = 45.
				var cellHmin = (float)(0.3 * Resizer.ScreenDPI);
				this.cellHeight = (float)Frame.Height / 12;
				if (this.cellHeight < cellHmin)
				{ // The cell are more ebig on small screen
					this.cellHeight = cellHmin;
				}
				this.meancell = (int)(Frame.Height / cellHeight);
				this.width = (float)(Frame.Width);

				t_resizer = Resizer;

				// Recomputed so that meancell whole rows fill the frame, then cut to 90%;
				// RowHeight adds 18% back on top.
				cellHeight = (float)((double)Frame.Height / (double)meancell * 0.9);
            }

            public override float RowHeight(int Section, int Row)
            {
                // Example: cellHeight 45 gives a row of 45 + 8.1 = 53.1, leaving room below the
                // two stacked labels.
                return cellHeight + cellHeight * 0.18f;
            }

            public override int RowInSection(int Section)
            {
				// Must agree with GetCell's switch: rows 4 and 5 (ozonator and Vision cartridge)
				// exist only for the "d_one" version.
				if (Const.VersionType == "d_one")
				{
					return 6;
				}
                return 4;
            }

            public override int SectionCount()
            {
                return 1;
            }


			public override bool Clickable(int Section, int Row)
			{
				return true;
			}


            public override void GetCell(int Section, int Row, CellDefinition CellParent)
            {
				// Shows a disclosure indicator; the view handles OnAccessorySelectEvent the same
				// way as a row tap.
				CellParent.Accessory = AccessoryType.DisclosureIndicator;
				var ratio = t_resizer.WRatio;
                CellParent.SetBackGround(new ARGB(80, 255, 255, 255));

                // Square icon inset by 15% on each side of a cellHeight box; the switch picks its
                // image for each row.
                var image = new PTImage(m_parent, new System.Drawing.RectangleF(cellHeight * 0.15f, cellHeight * 0.15f, cellHeight * 0.7f, cellHeight * 0.7f));



                image.AddToView(CellParent.Cell);


                // The title covers 15% to 55% of cellHeight and the description 55% to 85%, both
                // starting right of the icon; each font is 80% of its label's height.
                PTLabel title = new PTLabel(m_parent, new RectangleF((float)cellHeight, (float)cellHeight * 0.15f, (float)((ratio * 320) - cellHeight), (float)cellHeight * 0.4f));
                title.FontSize = (float)title.Frame.Height * 0.8f;
                title.SetTextColor(new ARGB(255, 0, 0, 0));
                title.AddToView(CellParent.Cell);


                PTLabel desc = new PTLabel(m_parent, new RectangleF((float)cellHeight, (float)cellHeight * 0.55f, (float)((ratio * 320) - cellHeight), (float)cellHeight * 0.3f));
				desc.FontSize = (float)desc.Frame.Height * 0.8f;
				desc.SetTextColor(new ARGB(255, 127, 127, 127));
                desc.AddToView(CellParent.Cell);

				// A negative delay means overdue, and Sign(d)*d gives its absolute value: 5 shows
				// "Required in 5 days" in grey, -3 shows "Overdue by 3 days" in dark red, and 0
				// counts as required, giving "Required in 0 days".
				switch (Row)
					{
					case 0:
						title.Text = "Rinse filter".Translate();
						desc.Text = (InTouch.Interface.RinseDelay(m_commonid) >= 0) ? "Required in ".Translate() : "Overdue by ".Translate();
						desc.Text = desc.Text + (System.Math.Sign(InTouch.Interface.RinseDelay(m_commonid))*InTouch.Interface.RinseDelay(m_commonid)) + " days".Translate();
						desc.SetTextColor((InTouch.Interface.RinseDelay(m_commonid) >= 0) ? new ARGB(255, 127, 127, 127) : new ARGB(255, 127, 0, 0));
						image.SetImage("icons/icn_rinsefilter.png");
						break;
					case 1:
						title.Text = "Clean filter".Translate();
						desc.Text = (InTouch.Interface.CleanDelay(m_commonid) >= 0) ? "Required in ".Translate() : "Overdue by ".Translate();
						desc.Text = desc.Text + (System.Math.Sign(InTouch.Interface.CleanDelay(m_commonid)) * InTouch.Interface.CleanDelay(m_commonid)) + " days".Translate();
						desc.SetTextColor((InTouch.Interface.CleanDelay(m_commonid) >= 0) ? new ARGB(255, 127, 127, 127) : new ARGB(255, 127, 0, 0));
						image.SetImage("icons/icn_cleanfilter.png");
						break;
					
					case 2:
						title.Text = "Change Water".Translate();
						desc.Text = (InTouch.Interface.ChangeDelay(m_commonid) >= 0) ? "Required in ".Translate() : "Overdue by ".Translate();
						desc.Text = desc.Text + (System.Math.Sign(InTouch.Interface.ChangeDelay(m_commonid)) * InTouch.Interface.ChangeDelay(m_commonid)) + " days".Translate();
						desc.SetTextColor((InTouch.Interface.ChangeDelay(m_commonid) >= 0) ? new ARGB(255, 127, 127, 127) : new ARGB(255, 127, 0, 0));
						image.SetImage("icons/icn_change_water.png");
						break;
					
					case 3:
						title.Text = "Check-up".Translate();
						desc.Text = (InTouch.Interface.CheckDelay(m_commonid) >= 0) ? "Required in ".Translate() : "Overdue by ".Translate();
						desc.Text = desc.Text + (System.Math.Sign(InTouch.Interface.CheckDelay(m_commonid)) * InTouch.Interface.CheckDelay(m_commonid)) + " days".Translate();
						desc.SetTextColor((InTouch.Interface.CheckDelay(m_commonid) >= 0) ? new ARGB(255, 127, 127, 127) : new ARGB(255, 127, 0, 0));
						image.SetImage("icons/icn_checkup.png");
						break;

					// Reached only when RowInSection returns 6.
					case 4:
						title.Text = "Change ozonator".Translate();
						desc.Text = (InTouch.Interface.OzoneDelay(m_commonid) >= 0) ? "Required in ".Translate() : "Overdue by ".Translate();
						desc.Text = desc.Text + (System.Math.Sign(InTouch.Interface.OzoneDelay(m_commonid)) * InTouch.Interface.OzoneDelay(m_commonid)) + " days".Translate();
						desc.SetTextColor((InTouch.Interface.OzoneDelay(m_commonid) >= 0) ? new ARGB(255, 127, 127, 127) : new ARGB(255, 127, 0, 0));
						image.SetImage("icons/icn_o3.png");
						break;
					
					case 5:
						title.Text = "Change Vision cartridge".Translate();
						desc.Text = (InTouch.Interface.VisionDelay(m_commonid) >= 0) ? "Required in ".Translate() : "Overdue by ".Translate();
						desc.Text = desc.Text + (System.Math.Sign(InTouch.Interface.VisionDelay(m_commonid)) * InTouch.Interface.VisionDelay(m_commonid)) + " days".Translate();
						desc.SetTextColor((InTouch.Interface.VisionDelay(m_commonid) >= 0) ? new ARGB(255, 127, 127, 127) : new ARGB(255, 127, 0, 0));
						image.SetImage("icons/icn_vision.png");
						break; 
					
				}


				// Called after the switch so that autosize sees the final text.
				desc.GetAutosize(true);
				
            }
        }
    }
}
