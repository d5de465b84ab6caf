/*
 * Lays out a tab bar made of a background image and, for each item, an icon, a caption label and a
 * selector image, placed in equal-width columns across the frame. SetItems builds and rebuilds
 * these views from Item records. Each item's Tag is stored as the Description string, and every
 * click handler parses it back to raise OnClickEvent. AddToView adds the background and item views
 * to the activity. Once the bar has been added, SetItems adds newly built views by itself. Item
 * views are also passed to m_mainobj, which receives Visible and AlphaPerc changes.
 */
using System;
using System.Drawing;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Graphics;

namespace Zaltatia.UIKit
{
    public class PTNavBar : PTObj
    {
        #region "CONSTRUCTORS"
        protected PTView m_mainobj;
        protected FrameLayout.LayoutParams lp;
        protected PTContext m_parent;
        protected PTImage m_BackGround;

        public PTNavBar(PTContext Parent, RectangleF Frame)
            : base(Parent, Frame)
        {
            m_mainobj = new PTView(Parent, Frame);
            m_parent = Parent;
            lp = new Android.Widget.FrameLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp.Gravity = GravityFlags.Top;
            lp.SetMargins((int)Frame.X, (int)Frame.Y, 0, 0);
            m_BackGround = new PTImage(Parent, Frame, false, false, false);

            // With the base constructor as shown the color is null here, so the default runs. In
            // ARGB(255, 20, 20, 20), an alpha of 255 percent clamps to 255, which gives opaque
            // dark grey.
            if (BackgroundColor != null)
                m_BackGround.BackgroundColor = new ARGB(BackgroundColor.R, BackgroundColor.G, BackgroundColor.B, BackgroundColor.A);
            else
                m_BackGround.BackgroundColor = new ARGB(255, 20, 20, 20);
        }
        /// <summary>
        /// Returns half of dpi. For example, 320 gives 160 pixels.
        /// </summary>
        public static float HeightOfStandardTabBar(float dpi)
        {
            return 0.5f*dpi;
        }
        #endregion
        public delegate void OnClick(int itemtag);
        public event OnClick OnClickEvent;
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                m_mainobj.Visible = value;
                m_BackGround.Visible = value;
            }
        }
        /// <summary>
        /// Only m_mainobj gets the new alpha, and the background image keeps its own.
        /// </summary>
        public override double AlphaPerc
        {
            get
            {
                return base.AlphaPerc;
            }
            set
            {
                base.AlphaPerc = value;
                m_mainobj.AlphaPerc = value;
            }
        }
        #region "VIEWTransform"

        #endregion
        #region "Methods"
        public override void AddToView(PTContext Parent)
        {
            // Setting added makes later SetItems calls add their new views straight away. The
            // background is added first so that the items are placed after it.
            added = true;
            m_BackGround.AddToView(Parent);
            if (ItemsIMG != null)
            {
                for (int a = 0; a <= ItemsIMG.GetUpperBound(0); a++)
                {
                    if (ItemsIMG[a] != null)
                        ItemsIMG[a].AddToView(Parent);
                    m_mainobj.AddObj(ItemsIMG[a]);
                    if (ItemsLBL[a] != null)
                        ItemsLBL[a].AddToView(Parent);
                    m_mainobj.AddObj(ItemsLBL[a]);
                }
            }
        }



        /// <summary>
        /// Only the icon handlers check this flag, and Dispose clears it.
        /// </summary>
        public bool allowedclick=true;
        bool added = false;
        /// <summary>
        /// Views from an earlier call are disposed before new arrays are built. With no items the
        /// arrays are empty and nothing is laid out.
        /// </summary>
        public void SetItems(params Item[] items)
        {
            bool redraw = false;
            if (ItemsIMG != null)
            {
                redraw = true;
                for (int a = 0; a <= ItemsIMG.GetUpperBound(0); a++)
                {

                    if (ItemsIMG[a] != null)
                        ItemsIMG[a].Dispose();

                    if (ItemsLBL[a] != null)
                        ItemsLBL[a].Dispose();

                    if (ItemsLBL[a] != null)
                        ItemsSelector[a].Dispose();
                }
            }

            ItemsIMG = new PTImage[items.GetUpperBound(0) + 1];
            ItemsLBL = new PTLabel[items.GetUpperBound(0) + 1];
            ItemsSelector = new PTImage[items.GetUpperBound(0) + 1];

            // For example, take a frame of 600×100 at (0, 800) with 3 items. The offset is 5, each
            // column is 590/3 ≈ 196.67 wide, the icon size is 90×0.6 = 54 and the label height is
            // 90×0.25 = 22.5.
            float offset = (float)(m_frame.Height * 5f / 100f); //actually padding lmao
            float w_particitem = (float)((m_frame.Width - offset * 2f) / (items.GetUpperBound(0) + 1));
            float imageH = (float)((m_frame.Height - offset * 2f) * 60f / 100f);
            float labelH = (float)((m_frame.Height - offset * 2f) * 25f / 100f);
            // The icon and label block is centered vertically in the bar. With the example values,
            // y_img = 50 − 38.25 + 800 = 811.75 and y_lab = 811.75 + 54 + 5 = 870.75.
            float y_img = (float)(Frame.Height / 2f - (imageH + labelH) / 2f + Frame.Y);
            float y_lab = (float)(y_img + imageH + offset);


            for (int a = 0; a <= items.GetUpperBound(0); a++)
            {
                // This centers a square icon of side imageH in its column. For item 1 in the
                // example, x = 5 + 196.67 + (98.33 − 27) = 273.
                float x_img = (float)(offset + w_particitem * a + (w_particitem / 2f - imageH / 2f) + m_frame.X);
                ItemsIMG[a] = new PTImage(m_parent, new RectangleF(x_img, y_img, imageH, imageH), true, false, false);
                ItemsIMG[a].SetImageNavBarFilter(items[a].FileName);
                ItemsIMG[a].Description = items[a].Tag.ToString();
                ItemsIMG[a].OnClickEvent+=delegate(PTImage source) {

                    if (allowedclick==false)
                        return;
                    
                    // The tag goes through the Description string and is parsed back with
                    // Convert.ToInt32.
                    if (OnClickEvent != null) OnClickEvent(Convert.ToInt32(source.Description));
                };
                float x_lab = (float)(offset + w_particitem * a);
                // This label is only used to measure the title at the final font size and is never
                // added to a view. A font size of labelH/1.5 makes FontSize's 1.5× rule keep the
                // height at labelH.
                PTLabel g = new PTLabel(m_parent, new RectangleF(x_lab, y_lab, w_particitem, labelH), false);
                g.Text = items[a].Title;
                g.FontSize = (float)(labelH / 1.5);
                SizeF sz = g.GetAutosize(true);
                // A title that wraps gets a label twice as tall that starts offset above the
                // icon's bottom edge.
                if (sz.Height > labelH)
                    ItemsLBL[a] = new PTLabel(m_parent, new RectangleF(x_lab, y_img + imageH - offset, w_particitem, labelH * 2), true);
                else
                    ItemsLBL[a] = new PTLabel(m_parent, new RectangleF(x_lab, y_lab, w_particitem, labelH), true);

                ItemsLBL[a].Text = items[a].Title;
                
                ItemsLBL[a].SetTextAlignement(PTLabel.TextAlignement.center);
                ItemsLBL[a].FontSize = (float)(labelH / 1.5);

                ItemsLBL[a].SetTextColor(new ARGB(255, 255, 255, 255));
                ItemsLBL[a].Description = items[a].Tag.ToString();
                ItemsLBL[a].OnClickEvent+=delegate(PTLabel source) {

                    if (OnClickEvent != null) OnClickEvent(Convert.ToInt32(source.Description));
                };
                // The selector covers the whole column, from the top of the icon down through the
                // label height.
                ItemsSelector[a] = new PTImage(m_parent, new RectangleF(x_lab, y_img, w_particitem, imageH+labelH), true, false, false);
                ItemsSelector[a].Description = items[a].Tag.ToString();
                ItemsSelector[a].OnClickEvent+=delegate(PTImage source) {
                    if (OnClickEvent != null) OnClickEvent(Convert.ToInt32(source.Description));
                };
            }
            
            
            // ItemsIMG was just assigned, so only added decides whether the new views are added
            // here.
            if (ItemsIMG != null & added)
            {
                for (int a = 0; a <= ItemsIMG.GetUpperBound(0); a++)
                {
                    if (ItemsIMG[a] != null)
                        ItemsIMG[a].AddToView(m_parent);
                    m_mainobj.AddObj(ItemsIMG[a]);
                    if (ItemsLBL[a] != null)
                        ItemsLBL[a].AddToView(m_parent);
                    m_mainobj.AddObj(ItemsLBL[a]);
                }
            }
        }

        public class Item
        {
            public string FileName = "";
            public string Title = "";
            public int Tag = -1;
            public Item(string LabelTitle, string IconFileName, int tag)
            {
                Title = LabelTitle;
                FileName = IconFileName;
                Tag = tag;
            }
        }
        #endregion
        #region "Props"
        protected PTImage[] ItemsIMG;
        protected PTLabel[] ItemsLBL;
        protected PTImage[] ItemsSelector;
        /// <summary>
        /// Setting the frame moves only the bar and its background. Item positions come from
        /// m_frame when SetItems runs, so items move only when SetItems is called again.
        /// </summary>
        public override RectangleF Frame
        {
            get
            {
                return new RectangleF(lp.LeftMargin, lp.TopMargin, lp.Width, lp.Height);
            }
            set
            {
                base.Frame = value;
                lp.SetMargins((int)value.X, (int)value.Y, 0, 0);
                lp.Height = (int)value.Height;
                lp.Width = (int)value.Width;
                m_BackGround.Frame = value;
            }
        }
        public override ARGB BackgroundColor
        {
            get
            {
                return base.BackgroundColor;
            }
            set
            {
                base.BackgroundColor = value;
                // A null color restores the default dark background.
                if (BackgroundColor != null)
                    m_BackGround.BackgroundColor = new ARGB(value.R, value.G, value.B, value.A);
                else
                    m_BackGround.BackgroundColor = new ARGB(255, 20, 20, 20);
            }
        }
        #endregion
        #region "DESTRUCTOR"
        public override void Dispose()
        {
            // Clicks on icons are disabled before the views are torn down.
            allowedclick = false;
            m_BackGround.Dispose();
            if (ItemsIMG != null)
            {
                for (int a = 0; a <= ItemsIMG.GetUpperBound(0); a++)
                {
                    if (ItemsIMG[a] != null)
                        ItemsIMG[a].Dispose();
                }
            }
            if (ItemsLBL != null)
            {
                for (int a = 0; a <= ItemsLBL.GetUpperBound(0); a++)
                {
                    if (ItemsLBL[a] != null)
                        ItemsLBL[a].Dispose();
                }
            }
            base.Dispose();
        }
        #endregion
    }
}
