/*
 * Shows a full-screen list of the spa's current errors and opens a details view for the tapped
 * one. The constructor hooks three context events (return from background, gone, back key) and
 * builds the background, title, error table and a bottom bar with one Close item; Dispose unhooks
 * those events. The nested MainTable takes the error list once at construction and gives one row
 * per entry. Opening details hides this view and passes it as BackView; DismissView shows BackView
 * again, fades this view out and disposes it.
 */
using System;
using InTouchControler;
using Zaltatia.UIKit;
using Zaltatia.HardwareKit;
using System.Drawing;
using Zaltatia;
using Dictionary;
using System.Collections.Generic;

namespace InTouch_Generic_2.x.x
{
	public class PTView_ErrorList: Zaltatia.UIKit.PTView
	{
        /// <summary>
        /// Scales the 320x480 reference layout to this view's frame; it is passed to every template
        /// and to the table.
        /// </summary>
        private Resizer Resizer;

        private Zaltatia.UIKit.PTViewEventLinker.OnBackFromBackground OnBack;
        private Zaltatia.UIKit.PTViewEventLinker.OnGone OnGone;
        private Zaltatia.UIKit.PTViewEventLinker.OnBackKey OnBackKey;

        public PTView_ErrorList(PTContext Parent, string CommonID, System.Drawing.RectangleF Frame):base(Parent, Frame)
        {
            OnBack = delegate {


            };
            m_parent.Linker.OnBackFromBackgroundEvent += OnBack;


            // When the context reports the view gone, Dispose also removes these handlers from the
            // linker.
            OnGone = delegate {
                this.Dispose();
            };
            m_parent.Linker.OnGoneEvent += OnGone;


            OnBackKey = delegate
            {
                // While a details view is open this list is hidden, so returning here stops a back
                // press from also dismissing the list.
                if (!this.Visible)
                {
                    return;
                }

                DismissView();

            };
            m_parent.Linker.OnBackKeyPressedEvent += OnBackKey;


            Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);


            base.AddObj(Gecko_Templates.SetBackground(Parent, this, Resizer, 80));


            var back_title = Gecko_Templates.SetTitle(Parent, this, Resizer, "Spa troubleshooting".Translate());
            base.AddObj(back_title);

            PTTableView Tbl = Gecko_Templates.MainTableView(Parent, this, Resizer, this.Frame);
            var ds = new MainTable(Parent, Resizer, CommonID, Gecko_Templates.WorkingZone(Resizer, this.Frame));
            Tbl.SetDataSource(ds);
            base.AddObj(Tbl);


            Tbl.OnSelectEvent += delegate(int Section, int Row)
            {
                PTInvokeOnUIThread(delegate {


                    // Row indexes a fresh ErrorList(CommonID) result, not MainTable's copy, so
                    // this relies on the list keeping the same order and length since the table
                    // was built.
                    var details = new PTView_ErrorDetails(m_parent, CommonID, InTouch.Interface.ErrorList(CommonID)[Row], Frame);
                    details.BackView = this;
                    // This view is hidden only in the fade-in's completion callback, after the
                    // details view has been shown.
                    details.AnimFadeIn(100, 0.2, delegate {


                        PTInvokeOnUIThread(delegate {
                            this.Visible = false;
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
            navbar.OnClickEvent += delegate (int itemtag)
            {

                PTInvokeOnUIThread(delegate
                {

                    // Tag 0 is the only item set on the bar: Close.
                    if (itemtag == 0)
                    {

                        DismissView();

                    }
                });

            };

        }


        /// <summary>
        /// Unhooks from the shared linker events so they no longer call into this disposed view.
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
        /// BackView must already be set by the view that opened this one; it is shown before the
        /// fade-out so it is visible as this view fades.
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
            /// Filled once in the constructor; later errors appear only when a new table is built.
            /// </summary>
            List<InTouchControler.SpaPack_Controler.CError> list;

            float cellHeight = 40;
            int meancell = 6;
            float width = 320;
            public MainTable(PTContext Parent, Resizer Resizer, string CommonID, RectangleF Frame)
            {
                m_parent = Parent;

                list = InTouch.Interface.ErrorList(CommonID);


                // Example: Frame.Height 400 at 160 DPI gives a minimum of 48 and 400/8 = 50, so
                // 50; meancell = 8; final height 400/8*0.9 = 45. At 320 DPI the 96 minimum wins,
                // meancell = floor(4.17) = 4, final 90.
                var cellHmin = (float)(0.3 * Resizer.ScreenDPI);
                this.cellHeight = (float)Frame.Height / 8;
                if (this.cellHeight < cellHmin)
                { // The cell are more ebig on small screen
                    this.cellHeight = cellHmin;
                }
                this.meancell = (int)(Frame.Height / cellHeight);
                this.width = (float)(Frame.Width);

                t_resizer = Resizer;

                // Recomputes the height so that meancell whole rows fill the frame, then shrinks
                // it to 90%.
                cellHeight = (float)((double)Frame.Height / (double)meancell * 0.9);
            }

            public override float RowHeight(int Section, int Row)
            {
                return cellHeight;
            }

            public override int RowInSection(int Section)
            {
                return list.Count;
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
                var ratio = t_resizer.WRatio;
                CellParent.SetBackGround(new ARGB(80, 255, 255, 255));


                var image = new PTImage(m_parent, new System.Drawing.RectangleF(cellHeight * 0.15f, cellHeight * 0.15f, cellHeight * 0.7f, cellHeight * 0.7f));

                image.SetImage("icons/icn_warning.png");
                image.AddToView(CellParent.Cell);


                int unitwidth = 320;
                // Only the major version is parsed: "6.1" gives 6, so iOS before 7 uses the
                // narrower 300-point unit width.
                if (PTHardwareInfos.OSType() == "IOS" && Convert.ToInt16(PTHardwareInfos.OSVersion().Split('.')[0]) < 7)
                {
                    unitwidth = 300;
                }


                // The label starts after the icon square (x = cellHeight) and spans the scaled
                // unit width minus that offset.
                PTLabel title = new PTLabel(m_parent, new RectangleF((float)cellHeight, 0, (float)((ratio * unitwidth) - cellHeight), (float)cellHeight));
                title.FontSize = (float)title.Frame.Height * 0.35f;
                title.SetTextColor(new ARGB(255, 0, 0, 0));
                title.AddToView(CellParent.Cell);
                title.Multiline = 2;
                title.Text = list[Row].ErrorTag.Translate();


            }
        }
    }
}
