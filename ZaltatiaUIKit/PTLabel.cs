/*
 * Wraps an Android TextView as a PTObj label placed by a frame rectangle. The position and size
 * are kept in two layout-param objects: FrameLayout params for when the label is added straight to
 * the activity, and RelativeLayout params for when it goes into a RelativeLayout. The Frame setter
 * picks which one to apply from a flag that AddToView(PTContext) sets. Text, size, weight, color,
 * alpha and line-count properties forward to the TextView, and GetAutosize measures the text and
 * resizes the frame to match. Dispose posts the view's removal to its parent's UI queue.
 */
using System;
using System.Drawing;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Views.Animations;
using Android.Graphics;
using Android.Text;

namespace Zaltatia.UIKit
{
    public class PTLabel : PTObj
    {
        #region "CONSTRUCTORS"
        protected TextView m_textview;
        protected FrameLayout.LayoutParams lp;
        protected RelativeLayout.LayoutParams lp2;
        protected PTContext m_parent;
        /// <summary>
        /// Holds the last value given to Multiline after 0 has been turned into int.MaxValue, and
        /// starts at 1.
        /// </summary>
        public int maxlinecount=1;
        /// <summary>
        /// Set only by AddToView(PTContext). The Frame setter uses it to decide whether to apply
        /// the FrameLayout params or the RelativeLayout params.
        /// </summary>
        bool usecontext;
        /// <summary>
        /// Both layout params are built from the same frame, using the margins as the position, so
        /// either AddToView overload can be used later.
        /// </summary>
        public PTLabel(PTContext Parent, RectangleF Frame, bool Clickable = false):base(Parent,Frame)
        {
            m_parent = Parent;
            lp = new Android.Widget.FrameLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp2 = new RelativeLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp.Gravity = GravityFlags.Top;
            lp.SetMargins((int)Frame.X, (int)Frame.Y, 0, 0);
            lp2.SetMargins((int)Frame.X, (int)Frame.Y, 0, 0);
            m_textview = new Android.Widget.TextView(Parent);
            m_textview.SetTypeface(null,Android.Graphics.TypefaceStyle.Normal);
            m_textview.SetTextColor(Android.Graphics.Color.Black);
            m_textview.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
            // The click handler is attached only for clickable labels, and it raises OnClickEvent
            // with this label as the sender.
            if (Clickable)
            {
                m_textview.Click+=delegate(object a, EventArgs b) {
                    if (OnClickEvent != null) OnClickEvent(this);
                };
                m_textview.Clickable = true;
            }
            else
                m_textview.Clickable = false;

            // With the base constructor as shown, the color is still null here, so the background
            // starts transparent. A ColorDrawable always exists afterwards.
            if (BackgroundColor != null)
                m_textview.SetBackgroundColor(new Android.Graphics.Color(BackgroundColor.R,BackgroundColor.G,BackgroundColor.B,BackgroundColor.A));
            else
                m_textview.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }


        public delegate void OnClick(PTLabel from);
        public event OnClick OnClickEvent;
        /// <summary>
        /// False makes the TextView Invisible, so it keeps its layout space instead of being Gone.
        /// The current text is also written to the console.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (value == false)
                {
                    Console.WriteLine("-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+ Current TextView: " + m_textview.Text);
                }
                if (m_textview != null)
                    m_textview.Visibility = (value == false) ? ViewStates.Invisible : ViewStates.Visible;
            }
        }

        /// <summary>
        /// The default mode wraps the text with a StaticLayout at the current frame width. The
        /// other mode measures the TextView unconstrained and estimates a line count from how much
        /// the text overflows the frame width. Both modes write the result back into Frame.
        /// </summary>
        public SizeF GetAutosize(bool useold = false)
        {

            if (useold == false)
            {
                var canvas = new Canvas();
                var paint = new TextPaint();

                paint.TextSize = m_textview.TextSize;

                // The paint uses the TextView's pixel text size, the spacing multiplier is 1 with
                // no extra spacing, and Height is the height of the wrapped text.
                StaticLayout measured = new StaticLayout(m_textview.Text, paint, (int)m_frame.Width, Layout.Alignment.AlignNormal, 1, 0, false);
                canvas.Save();
                canvas.Translate(0, 0);
                measured.Draw(canvas);
                canvas.Restore();

                // The frame gets one extra line height on top of the measured text, while the
                // returned size leaves that line out.
                Frame = new RectangleF(Frame.X, Frame.Y, (float)measured.Width, (float)(measured.Height+m_textview.LineHeight));
                return new SizeF((float)measured.Width, (float)measured.Height);
            }
            else
            {
                // Measure(0, 0) passes UNSPECIFIED specs, so MeasuredWidth is the full single-line
                // text width and MeasuredHeight is the height of one line.
                m_textview.SetMaxLines(100);
                m_textview.Measure(0, 0);
                m_textview.Gravity = GravityFlags.Top;

                SizeF measured = new SizeF(m_textview.MeasuredWidth, m_textview.MeasuredHeight);
                // The line count is the overflow ratio plus 2, truncated. For a frame width of 100
                // and a measured width of 250, 2.5 + 2 = 4.5 gives 4 lines, so the height is 4
                // times the line height. A width of 80 gives 2.8, which truncates to 2.
                int linecount = (int)(measured.Width / Frame.Width + 2);
                // A count of 2 happens only when the text is narrower than the frame, and then the
                // natural measured size is used.
                if (linecount != 2)
                {

                    SizeF repos = new SizeF(Frame.Width, linecount * m_textview.MeasuredHeight);
                    Frame = new RectangleF(Frame.X, Frame.Y, Frame.Width, linecount * m_textview.MeasuredHeight);

                    return repos;
                }
                SizeF autoreturn = new SizeF(m_textview.MeasuredWidth, m_textview.MeasuredHeight);

                Frame = new RectangleF(Frame.X, Frame.Y, autoreturn.Width, autoreturn.Height);
                return autoreturn;
            }
        }
        #endregion
        #region "VIEWTransform"
        /// <summary>
        /// The percentage is mapped to 0..255 (for example 40 becomes 102) and applied to the text,
        /// hint and link colors and to the background drawable.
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
                m_textview.SetTextColor(m_textview.TextColors.WithAlpha((int)(value/100d*255d)));
                m_textview.SetHintTextColor(m_textview.HintTextColors.WithAlpha((int)(value / 100d * 255d)));
                m_textview.SetLinkTextColor(m_textview.LinkTextColors.WithAlpha((int)(value / 100d * 255d)));
                m_textview.Background.SetAlpha((int)(value / 100d * 255d));
            }
        }

        /// <summary>
        /// Transition.FadeIN runs from fully transparent up to toAlpha/100. Callback runs when the
        /// animation ends.
        /// </summary>
        public override void AnimFadeIn(double toAlpha, double Duration_Sec, Action Callback = null)
        {
            var animation = Transition.FadeIN(toAlpha, Duration_Sec, Callback);
            m_textview.StartAnimation(animation);
            animation.AnimationEnd += (a, b) =>
            {
                if (Callback != null) Callback();
            };
        }

        /// <summary>
        /// When the animation ends the TextView is set Invisible and then Callback runs. Exceptions
        /// are swallowed both when the animation starts and in the end handler.
        /// </summary>
        public override void AnimFadeOut(double toAlpha, double Duration_Sec, Action Callback)
        {
            try
            {
                var animation = Transition.FadeOUT(toAlpha, Duration_Sec, Callback);
                m_textview.StartAnimation(animation);
                animation.AnimationEnd += (a, b) =>
                {
                    try
                    {
                        if (m_textview == null) return;
                        m_textview.Visibility = ViewStates.Invisible;
                        if (Callback != null) Callback();
                    }
                    catch { }
                };
            }
            catch { }
        }
        #endregion
        #region "Methods"
        /// <summary>
        /// Setting usecontext here makes later Frame changes apply the FrameLayout params.
        /// AddContentView puts the TextView over the activity's existing content.
        /// </summary>
        public override void AddToView(PTContext Parent)
        {
            usecontext = true;
            Parent.AddContentView(m_textview, lp);
        }
        /// <summary>
        /// usecontext stays false, so later Frame changes apply the RelativeLayout params.
        /// </summary>
        public override void AddToView(RelativeLayout Parent)
        {
            Parent.AddView(m_textview, lp2);
        }

        /// <summary>
        /// Text that goes past the line limit is always ellipsized at the end.
        /// </summary>
        public int Multiline
        {
            get
            {
                return maxlinecount;
            }
            set
            {
                m_textview.Ellipsize = TextUtils.TruncateAt.End;
                // A value of 0 means no line limit. A value of 1 also switches the TextView to
                // single-line mode.
                if (value == 0) value = int.MaxValue;
                if (value == 1)
                    m_textview.SetSingleLine(true);
                else
                    m_textview.SetSingleLine(false);
                    
                   maxlinecount = value;

                m_textview.SetMaxLines(value);
            }
        }
        /// <summary>
        /// ARGB.A already holds 0..255 because of its setter, and Android's Color takes the order
        /// r, g, b, a. Exceptions are swallowed.
        /// </summary>
        public void SetTextColor(ARGB Color)
        {
            try
            {
                m_textview.SetTextColor(new Android.Graphics.Color(Color.R, Color.G, Color.B, Color.A));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Several aliases share the three underlying values, so JUSTIFIED and LEFTCTR behave
        /// exactly like left.
        /// </summary>
        public enum TextAlignement
        {
            left = 0,
            right = 1,
            center = 2,
            Center = center, CENTER = center, ALIGN_CENTER = center,
            ALIGN_LEFT = left, LEFT = left, LEFTCTR = left, JUSTIFIED = left,
            RIGHT = right
        }

        public void SetTextAlignement(TextAlignement value)
        {
            // Center centers on both axes, while the other choices only center vertically.
            if (value == TextAlignement.center)
                m_textview.Gravity = GravityFlags.Center;
            else if (value == TextAlignement.right)
                m_textview.Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
            else
                m_textview.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
        }
        #endregion
        #region "Props"
        public string Text
        {
            get
            {
              return  m_textview.Text;
            }
            set
            {
                if (m_textview != null) m_textview.Text = value;
            }
        }

        /// <summary>
        /// The size is set in pixels, which matches what the getter returns through TextSize.
        /// </summary>
        public float FontSize
        {
            get
            {
                return m_textview.TextSize;
            }
            set
            {
                m_textview.SetTextSize(Android.Util.ComplexUnitType.Px, value);
                // The frame height only ever grows, to 1.5 times the font size. For example, a
                // size of 20 raises a height of 24 to 30, but leaves a height of 40 unchanged.
                if (Frame.Height < value * 1.5)
                    Frame = new RectangleF(Frame.X, Frame.Y, Frame.Width, (float)(value * 1.5));
            }
        }

        public bool Bold
        {
            get
            {
                if (m_textview.Typeface == null)
                    return false;

                return m_textview.Typeface.IsBold;
            }
            set
            {
                // A null typeface with a style makes Android use the default family in that style,
                // so any custom font family is replaced.
                if (value == true)
                    m_textview.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
                else
                    m_textview.SetTypeface(null, Android.Graphics.TypefaceStyle.Normal);
            }
        }

        public override RectangleF Frame
        {
            // The getter always reads the FrameLayout params. This stays current because both
            // setter branches update them.
            get
            {
                return new RectangleF(lp.LeftMargin, lp.TopMargin, lp.Width, lp.Height);
            }
            set
            {
                // Both branches keep the base frame and the FrameLayout params in step. Assigning
                // LayoutParameters is what makes the view relayout.
                if (usecontext)
                {
                    base.Frame = value;
                    lp.SetMargins((int)value.X, (int)value.Y, 0, 0);

                  
                    lp.Height = (int)value.Height;
                    lp.Width = (int)value.Width;
                    
                    m_textview.LayoutParameters = lp;
                }
                else
                {
                    // The FrameLayout params are updated here as well so the getter reports the
                    // new frame.
                    base.Frame = value;
                    lp.SetMargins((int)value.X, (int)value.Y, 0, 0);
                    lp.Height = (int)value.Height;
                    lp.Width = (int)value.Width;
                    lp2.SetMargins((int)value.X, (int)value.Y, 0, 0);


                    lp2.Height = (int)value.Height;
                    lp2.Width = (int)value.Width;

                    m_textview.LayoutParameters = lp2;
                }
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
                    // A null color makes the background transparent.
                    if (BackgroundColor != null)
                        m_textview.SetBackgroundColor(new Android.Graphics.Color(BackgroundColor.R, BackgroundColor.G, BackgroundColor.B, BackgroundColor.A));
                    else
                        m_textview.SetBackgroundColor(Android.Graphics.Color.Transparent);
                    }
        }
        #endregion
        #region "DESTRUCTOR"
        public override void Dispose()
        {
            try
            {
                // If the TextView has no parent, nothing is removed or disposed.
                ViewGroup vg = (ViewGroup)m_textview.Parent;
                if (vg != null)
                    vg.Post(() =>
                    {
                        vg.RemoveView(m_textview);
                        m_textview.Dispose();
                    });
            }
            catch (Exception) { }
        }
        #endregion

    }
}
