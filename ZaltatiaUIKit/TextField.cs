/*
 * Wraps a single-line Android EditText as a PTObj that can be placed on the activity content or
 * inside a RelativeLayout, keeping one set of layout parameters for each case. Calling AddToView
 * with a PTContext switches to the FrameLayout parameters, and from then on Frame reads and writes
 * those. Before that call, or when added to a RelativeLayout, Frame uses the RelativeLayout
 * parameters. Line breaks are stripped as the text changes, and the keyboard's Done action raises
 * EditingDoneEvent. Text, font, colour, password and focus properties forward to the EditText.
 */
using System;

using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using System.Drawing;
using Android.Runtime;
using Android.Text;
using Android.OS;

namespace Zaltatia.UIKit
{
    /// <summary>
    /// Defines a text field with a relative positioning
    /// </summary>
    public class PTTextInputView : PTObj
    {
        
        /// <summary>
        /// Delegate to hold eventhandler for ENTER pressed
        /// </summary>
        public delegate void EndEditing();
        /// <summary>
        /// EventHandler for ENTER event
        /// </summary>
        public EndEditing EditingDoneEvent;

        /// <summary>
        /// Created in the constructor; no member here reassigns it.
        /// </summary>
        protected EditText m_mainobj = null;
        /// <summary>
        /// Used with AddContentView on a PTContext; holds the frame as top gravity plus left and
        /// top margins.
        /// </summary>
        protected FrameLayout.LayoutParams lp;
        /// <summary>
        /// Used with a RelativeLayout parent; same size and margins as lp.
        /// </summary>
        protected RelativeLayout.LayoutParams lp2;
        protected PTContext m_parent = null;

        /** members **/

        private bool usecontext = false;

        /// <summary>
        /// Hides with Invisible rather than Gone, so a hidden field still takes its space in the
        /// layout.
        /// </summary>
        public override bool Visible{ get {return base.Visible ;} set { base.Visible = value; 
            if(m_mainobj!=null)
        m_mainobj.Visibility = (value ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Invisible);} }
        public void BecomeFirstResponder()
        {
            // !Important to enable focus across controllers
            m_mainobj.Focusable =true;
            m_mainobj.FocusableInTouchMode=true;
            m_mainobj.RequestFocus();
            // !important to show the keyboard
            var inputMethodManager = (InputMethodManager)m_parent.GetSystemService(Context.InputMethodService);
            // Forced shows the keyboard even when focus came from code rather than a touch;
            // because this is a toggle, calling it while the keyboard is already up can close it.
            inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
        }

        public override void AnimFadeOut(double toAlpha, double Duration_Sec, System.Action Callback)
        {
            // The EditText leaves the layout at once, before the inherited fade starts, instead of
            // following the fade.
            m_mainobj.Visibility = Android.Views.ViewStates.Gone;
            base.AnimFadeOut(toAlpha, Duration_Sec, Callback);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PTTextInputView(PTContext Parent, RectangleF Frame)
            : base(Parent, Frame)
        {
            m_parent = Parent;
            lp = new FrameLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp2 = new RelativeLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp.Gravity = GravityFlags.Top;
            lp.SetMargins((int)Frame.X, (int)Frame.Y, 0, 0);
            lp2.SetMargins((int)Frame.X, (int)Frame.Y, 0, 0);
            m_mainobj = new EditText(Parent);
            m_mainobj.SetTypeface(null, TypefaceStyle.Normal);
            m_mainobj.SetTextColor(Android.Graphics.Color.Black);
            m_mainobj.Gravity = Android.Views.GravityFlags.Left | GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;
            m_mainobj.DrawingCacheBackgroundColor = Android.Graphics.Color.Black;
            m_mainobj.SetHighlightColor(Android.Graphics.Color.Black);
            m_mainobj.SetHintTextColor(Android.Graphics.Color.Black);
            m_mainobj.SetLines(1);
            m_mainobj.SetMaxLines(1);
            m_mainobj.SetMinLines(1);
            m_mainobj.SetSingleLine();
            m_mainobj.SetCursorVisible(true);
            // Removes any carriage return or newline that reaches the text, so pasted "ab\ncd"
            // becomes "abcd". Assigning Text raises TextChanged again, but the second pass finds
            // no breaks and stops.
            m_mainobj.TextChanged += delegate(object sender, TextChangedEventArgs e)
            {
                // vomit enters!
                if ((m_mainobj.Text.IndexOf("\r") > -1) || (m_mainobj.Text.IndexOf("\n") > -1))
                {
                    m_mainobj.Text = m_mainobj.Text.Replace("\r", "").Replace("\n", "");
                }
            };
            m_mainobj.EditorAction += delegate(object sender, EditText.EditorActionEventArgs e)
            {
                // Only the Done IME action raises EditingDoneEvent; other actions such as Next or
                // Go are ignored.
                if ((e.ActionId == Android.Views.InputMethods.ImeAction.Done) && (EditingDoneEvent != null))
                {
                    EditingDoneEvent();
                }
            };
            // set the background color
            if (BackgroundColor != null)
                m_mainobj.SetBackgroundColor(new Android.Graphics.Color(BackgroundColor.R, BackgroundColor.G, BackgroundColor.B, BackgroundColor.A));
            else
                m_mainobj.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }


        /// <summary>
        /// Add the textfield to the given parent.
        /// </summary>
        /// <param name="Parent">Parent to which the textfield will be added. Usually should be the View</param>
        public override void AddToView(PTContext Parent)
        {
            // Marks the FrameLayout parameters as the ones Frame uses from now on.
            usecontext = true;
            Parent.AddContentView(m_mainobj, lp);
        }

        /// <summary>
        /// Add the textfield to the given parent.
        /// </summary>
        /// <param name="Parent">Parent to which the textfield will be added. Usually should be the View</param>
        public override void AddToView(Android.Widget.RelativeLayout Parent)
        {
            // usecontext is left unchanged here, so Frame keeps using lp2.
            Parent.AddView(m_mainobj, lp2);
        }


        /// <summary>
        /// Get/Set the text within the textfield.
        /// </summary>
        public String Text
        {
            get
            {
                return m_mainobj.Text;
            }
            set
            {
                m_mainobj.Text = value;
            }
        }

        /// <summary>
        /// Get/Set the font's size.
        /// </summary>
        public float FontSize
        {
            get
            {
                return m_mainobj.TextSize;
            }
            set
            {
                // Size is in raw pixels, so it ignores the user's font scaling; the getter's
                // TextSize is also in pixels.
                m_mainobj.SetTextSize(ComplexUnitType.Px, value);
                // Grows the frame when it is shorter than 1.5 times the font size: value 40 on a
                // 50 px tall frame sets the height to 60. It never shrinks the frame.
                if (Frame.Height < value*1.5)
                    Frame = new RectangleF(Frame.X, Frame.Y, Frame.Width, (float)(value * 1.5));
            }
        }

        /// <summary>
        /// Get/Set the boldness of the font.
        /// </summary>
        public bool Bold
        {
            get
            {
                // A null Typeface means the default face, which is reported as not bold.
                if (m_mainobj.Typeface == null) return false;
                return m_mainobj.Typeface.IsBold;
            }
            set
            {
                if (value)
                {
                    // A null face with a style makes Android use the default family in that style,
                    // replacing any custom typeface.
                    m_mainobj.SetTypeface(null, TypefaceStyle.Bold);
                }
                else
                {
                    m_mainobj.SetTypeface(null, TypefaceStyle.Normal);
                }
            }
        }

        /// <summary>
        /// Get/Set the Frame of the textfield.
        /// </summary>
        public override RectangleF Frame
        {
            // Rebuilt from the active layout parameters, so values come back as whole pixels; an X
            // of 10.7 set earlier reads back as 10.
            get
            {
                // return the frame
                return usecontext ? new RectangleF(lp.LeftMargin, lp.TopMargin, lp.Width, lp.Height) : new RectangleF(lp2.LeftMargin, lp2.TopMargin, lp2.Width, lp2.Height);
            }
            set
            {
                if (usecontext)
                {
                base.Frame = value;
                lp.SetMargins((int)value.X, (int)value.Y, 0, 0);
                lp.Height=(int)value.Height;
                lp.Width=(int)value.Width;
                // Reassigning LayoutParameters makes the view lay itself out again with the new
                // values.
                m_mainobj.LayoutParameters = lp;
                }
                else
                {
                    base.Frame = value;
                lp2.SetMargins((int)value.X, (int)value.Y, 0, 0);
                lp2.Height=(int)value.Height;
                lp2.Width=(int)value.Width;
                m_mainobj.LayoutParameters = lp2;
                }
            }
        }

        /// <summary>
        /// Get/Set the background color of the textfield.
        /// </summary>
        public override ARGB BackgroundColor
        {
            get
            {
                return base.BackgroundColor;
            }
            set
            {
                base.BackgroundColor = value;
                // Null maps to a transparent background, the same choice the constructor makes.
                if (BackgroundColor != null)
                    m_mainobj.SetBackgroundColor(new Android.Graphics.Color(BackgroundColor.R, BackgroundColor.G, BackgroundColor.B, BackgroundColor.A));
                else
                    m_mainobj.SetBackgroundColor(Android.Graphics.Color.Transparent);

            }
        }

        /// <summary>
        /// Get the password flag of the label.
        /// </summary>
        public bool IsPassword
        {
            get
            {
                // True only on an exact match, so any extra input-type flag makes this report
                // false.
                return (m_mainobj.InputType == (Android.Text.InputTypes.TextVariationPassword | InputTypes.ClassText));
            }
            set
            {
                // Setting false resets to plain text input, dropping any other variation or flag
                // the input type held.
                if (value)
                    m_mainobj.InputType = Android.Text.InputTypes.TextVariationPassword | InputTypes.ClassText;
                else
                    m_mainobj.InputType = Android.Text.InputTypes.ClassText;
            }
        }

        public bool Focused
        {
            get
            {
                return m_mainobj.HasFocus;
            }
            set
            {
                if (value)
                {
                    m_mainobj.RequestFocus();
                    // Uses ShowSoftInput with the Implicit flag, not the Forced toggle that
                    // BecomeFirstResponder uses.
                    InputMethodManager imm = (InputMethodManager)m_parent.GetSystemService(Context.InputMethodService);
                    imm.ShowSoftInput(m_mainobj, ShowFlags.Implicit);
                }
                else
                {
                    m_mainobj.ClearFocus();
                }
            }
        }

        /// <summary>
        /// Null until the EditText is attached to a window.
        /// </summary>
        public IBinder WindowToken
        {
            get
            {
                return m_mainobj.WindowToken;
            }
        }

        /// <summary>
        /// Disposes the textfield and it's different members
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Removal is posted to the parent's message queue, so it runs on the UI thread
                // after the current work. A field that was never attached has no parent and is
                // left as it is. Any exception is swallowed.
                ViewGroup vg = (ViewGroup)m_mainobj.Parent;
                if (vg != null)
                    vg.Post(delegate()
                        {
                            vg.RemoveView(m_mainobj);
                            m_mainobj.Dispose();
                        });
            }
            catch
            {
            }
        }
    }
}
