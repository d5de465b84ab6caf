/*
 * Serves as the base class for the UI wrappers. It stores the owning activity, a frame rectangle,
 * a background color, an alpha percentage, and visibility and interaction flags as plain
 * overridable properties. Subclasses override these properties to push the values into their
 * Android views. The default animation methods do not animate: they start a one-shot timer for the
 * duration and then run the callback on the UI thread. Transition builds real Android animations
 * for subclasses that do animate.
 */
using System;
using System.Timers;
using System.Drawing;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Views.Animations;
using Android.Graphics;

namespace Zaltatia.UIKit
{
    public class PTObj
    {
        #region "Props"
        public virtual RectangleF Frame
        {
            get
            {
                return m_frame;
            }
            set
            {
                m_frame = value;
            }
        }
        #endregion
        protected PTContext m_context;
        protected RectangleF m_frame;
        protected ARGB m_backgroundcolor;
        public virtual void AddToView(PTContext Parent)
        {

        }
        public virtual void AddToView(RelativeLayout Parent)
        {

        }
        /// <summary>
        /// Exceptions are swallowed, so a missing context or a failed post does nothing.
        /// </summary>
        public virtual void PTInvokeOnUIThread(Action delegater)
        {
            try
            {
                m_context.RunOnUiThread(delegater);
            }
            catch (Exception) { }
        }
        #region "VIEWTransformation"

        /// <summary>
        /// Alpha is kept as a percentage where 100 means fully opaque.
        /// </summary>
        protected double m_AlphaPerc = 100d;
        public virtual double AlphaPerc
        {
            get
            {
                return m_AlphaPerc;
            }
            set
            {
                m_AlphaPerc = value;
            }
        }

        protected class Transition
        {
            /// <summary>
            /// Converts a percentage to a fraction and seconds to milliseconds. For example,
            /// toAlpha 80 and 0.5 s give an animation from 0 to 0.8 over 500 ms.
            /// </summary>
            public static Animation FadeIN(double toAlpha, double Duration_Sec, Action Callback)
            {
                AlphaAnimation animation = new AlphaAnimation(0.0f, (float)(toAlpha / 100.0f));
                animation.Duration = (long)(Duration_Sec * 1000);
                animation.RepeatCount = 0;
                return animation;
            }
            public static Animation FadeOUT(double toAlpha, double Duration_Sec, Action Callback)
            {
                // The fade always starts from full opacity, whatever the current alpha is.
                AlphaAnimation animation = new AlphaAnimation(1.0f, (float)(toAlpha / 100.0f));
                animation.Duration = (long)(Duration_Sec * 1000);
                animation.RepeatCount = 0;
                return animation;
            }
            /// <summary>
            /// Only scaling is applied, by target size over source size. For example, a width going
            /// from 100 to 150 gives 1.5. There is no translation.
            /// </summary>
            public static AnimationSet ScaleMove(RectangleF fromFrame, RectangleF toFrame, double Duration_Sec, Action Callback)
            {
                AnimationSet AnimSet = new AnimationSet(true);
                Animation animation = new ScaleAnimation(1.0f, toFrame.Width / fromFrame.Width, 1.0f, toFrame.Height / fromFrame.Height);
                animation.Duration = (long)(Duration_Sec * 1000);
                animation.RepeatCount = 0;
                AnimSet.AddAnimation(animation);
                return AnimSet;
            }
        }
        #endregion
        public virtual ARGB BackgroundColor
        {
            get
            {
                return m_backgroundcolor;
            }
            set
            {
                m_backgroundcolor = value;
            }
        }
        public PTObj(PTContext Parent, RectangleF Frame)
        {
            m_context = Parent;
            m_frame = Frame;
        }
        public virtual void Refresh(PTContext Parent)
        {

        }
        public virtual void Dispose()
        {
        }
        #region "Visible"
        protected bool m_Visible = true;
        public virtual bool Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                m_Visible = value;
            }
        }
        #endregion
        #region "Clickable"
        protected bool m_UserInteractionEnabled = true;
        public virtual bool UserInteractionEnabled
        {
            get
            {
                return m_UserInteractionEnabled;
            }
            set
            {
                m_UserInteractionEnabled = value;
            }
        }
        #endregion
        //also used as tag for on click event
        public string Description = "";
        #region "Animation"
        /// <summary>
        /// Returns at once without a callback. Otherwise the timer fires once after
        /// Duration_Sec×1000 ms on a worker thread, so the callback is marshalled to the UI thread.
        /// A zero or negative duration makes the Timer constructor throw.
        /// </summary>
        public virtual void AnimFadeIn(double toAlpha, double Duration_Sec, Action Callback = null)
        {
            if (Callback == null)
                return;
            System.Timers.Timer t = new System.Timers.Timer(Duration_Sec * 1000);
            t.AutoReset = false;
            t.Elapsed += delegate(object sender, ElapsedEventArgs e)
            {
                PTInvokeOnUIThread(new Action(() =>
                    Callback()
                    ));
            };
            t.Start();
        }
        /// <summary>
        /// Works like AnimFadeIn: the callback runs once after the duration, and nothing is faded.
        /// </summary>
        public virtual void AnimFadeOut(double toAlpha, double Duration_Sec, Action Callback)
        {
            if (Callback == null)
                return;
            System.Timers.Timer t = new System.Timers.Timer(Duration_Sec * 1000);
            t.AutoReset = false;
            t.Elapsed += delegate(object sender, ElapsedEventArgs e)
            {
                PTInvokeOnUIThread(new Action(() =>
                    Callback()
                    ));
            };
            t.Start();
        }
        /// <summary>
        /// Works like AnimFadeIn: the callback runs once after the duration, and nothing is moved
        /// or scaled.
        /// </summary>
        public virtual void AnimMoveScale(RectangleF toFrame, double Duration_Sec, Action Callback)
        {
            if (Callback == null)
                return;
            System.Timers.Timer t = new System.Timers.Timer(Duration_Sec * 1000);
            t.AutoReset = false;
            t.Elapsed += delegate(object sender, ElapsedEventArgs e)
            {
                PTInvokeOnUIThread(new Action(() =>
                    Callback()
                    ));
            };
            t.Start();
        }
        #endregion
        
    }
}
