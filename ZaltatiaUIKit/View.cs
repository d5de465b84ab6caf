/*
 * Groups PTObjs so they can be placed, shown, faded, resized and disposed as one unit. AddObj
 * appends children to m_child, and the overridden members forward each operation to the non-null
 * children. Frame changes move and scale the children in proportion to the container. Alpha
 * changes keep each child's alpha in the same proportion to the container's. PTViewEventLinker is
 * a separate relay for lifecycle, back-key and activity-result notifications.
 */
using System;
using System.Collections.Generic;

using Android.Widget;
using Android.Views;
using System.Drawing;


namespace Zaltatia.UIKit
{
    /// <summary>
    /// Container class for holding all of the object in a given view. 
    /// The only proper way of adding PTObjs onto the screen.
    /// </summary>
    public class PTView : PTObj
    {
        public PTView BackView = null;
        /// <summary>
        /// Children in the order they were added; that order decides which child carries the fade
        /// callbacks.
        /// </summary>
        protected List<PTObj> m_child = new List<PTObj>();
        protected PTContext m_parent { get { return m_context; } }

        /// <summary>
        /// Constructor of the View
        /// </summary>
        /// <param name="Parent">Parent to which the View will be added. Usually should be the currect UIViewController.</param>
        /// <param name="Frame">Frame of the overall View.</param>
        public PTView(PTContext Parent, RectangleF Frame)
            : base(Parent, Frame)
        {
            m_context = Parent;
        }


        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // An exception from one child is swallowed, so the remaining children are still
                // updated.
                base.Visible = value;
                m_child.ForEach(delegate(PTObj d)
                {
                    try
                    {
                        if (d!=null) d.Visible = value;
                    }
                    catch (Exception)
                    { }
                });
            }
        }

        public override RectangleF Frame
        {
            get
            {
                return base.Frame;
            }
            set
            {
                // The ratios use the old Frame, which is why base.Frame is replaced only at the
                // end.
                float ratioWidth = value.Width / Frame.Width;
                float ratioHeight = value.Height / Frame.Height;
                m_child.ForEach(delegate(PTObj d)
                {
                    if (d!=null)
                    {
                        // Each child keeps its scaled offset from the container's corner: going
                        // from (0,0,100,200) to (50,0,200,200) gives ratios 2 and 1, and moves a
                        // child at (10,20,30,40) to (70,20,60,40).
                        float relposX = -(Frame.X - d.Frame.X) * ratioWidth;
                        float relposY = -(Frame.Y - d.Frame.Y) * ratioHeight;
                        d.Frame = new RectangleF((relposX) + value.X, (relposY) + value.Y,
                            d.Frame.Width * ratioWidth, d.Frame.Height * ratioHeight);
                    }
                });
                base.Frame = value;
            }
        }

        /// <summary>
        /// Only this overload forwards to the children; the container adds no view of its own.
        /// </summary>
        public override void AddToView(Android.Widget.RelativeLayout Parent)
        {
            m_child.ForEach(delegate(PTObj d)
                {
                    if(d!=null)d.AddToView(Parent);
                });
        }


        public override double AlphaPerc
        {
            get
            {
                return base.AlphaPerc;
            }
            set
            {
                // Zero is stored as 0.0001 because the next change divides each child's alpha by
                // the current container alpha.
                if (value == 0)
                    value = 0.0001;
                m_child.ForEach(delegate(PTObj d)
                {
                    if (d != null)
                    {
                        // Keeps the child's share of the container's alpha: container 50, child 25
                        // and a new value of 100 give 25 / 50 * 100 = 50.
                        d.AlphaPerc = ((d.AlphaPerc / AlphaPerc) * 100) * value / 100;
                    }
                });
                base.AlphaPerc = value;
            }
        }

        public override void AnimFadeIn(double toAlpha, double Duration_Sec, Action Callback = null)
        {
            // Callback goes only to the first non-null child, so it is handed on once; if there
            // are no non-null children it is never called.
            bool attached = false;
            m_child.ForEach(delegate(PTObj d)
            {
                if (d != null)
                {
                    if (attached)
                        d.AnimFadeIn(toAlpha, Duration_Sec, null);
                    else
                    {
                        attached = true;
                        d.AnimFadeIn(toAlpha, Duration_Sec, Callback);
                    }
                }
            });
        }

        /// <summary>
        /// Passes Callback on the same way as AnimFadeIn.
        /// </summary>
        public override void AnimFadeOut(double toAlpha, double Duration_Sec, Action Callback)
        {
            bool attached = false;
            m_child.ForEach(delegate(PTObj d)
            {
                if (d != null)
                {
                    if (attached)
                        d.AnimFadeOut(toAlpha, Duration_Sec, null);
                    else
                    {
                        attached = true;
                        d.AnimFadeOut(toAlpha, Duration_Sec, Callback);
                    }
                }
            });
        }


        public void AddObj(PTObj toAdd)
        {
            // Scales the child's alpha by the container's percent before adding it: a child at 100
            // in a container at 50 becomes 50.
            toAdd.AlphaPerc = ((toAdd.AlphaPerc) * AlphaPerc) / 100;
            m_child.Add(toAdd);
        }

        public override void Dispose()
        {
            try
            {
                base.Dispose();
                m_child.ForEach(delegate(PTObj d)
                {
                    try
                    {
                        // Each child's Dispose is sent through PTInvokeOnUIThread after the
                        // container's own disposal; exceptions at either level are swallowed.
                        PTInvokeOnUIThread(delegate()
                        {
                            if (d != null) d.Dispose();
                        });
                    }
                    catch
                    {
                    }
                });
            }
            catch (Exception)
            { }
        }

        public override void Refresh(PTContext Parent)
        {
            base.Refresh(Parent);
            m_child.ForEach(delegate(PTObj d)
            {
                d.Refresh(Parent);
            });
        }

    }


    /// <summary>
    /// Relay for screen notifications: callers invoke the Event methods, which raise the matching
    /// event when it has handlers.
    /// </summary>
    public class PTViewEventLinker
    {
        /**********    Events   **********/
        public delegate void OnGone();
        public event OnGone OnGoneEvent;
        public void EventGoingToBackground()
        {
            if (OnGoneEvent != null)
                OnGoneEvent();
        }

        public delegate void OnBackFromBackground();
        public event OnBackFromBackground OnBackFromBackgroundEvent;
        public void EventBackFromBackground()
        {
            if (OnBackFromBackgroundEvent != null)
                OnBackFromBackgroundEvent();
        }

        public delegate void OnBackKey();
        public event OnBackKey OnBackKeyPressedEvent;
        /// <summary>
        /// Returns true when a handler received the back key, and false when none is subscribed.
        /// </summary>
        public bool EventBackKeyPressed()
        {
            if (OnBackKeyPressedEvent != null)
            {
                OnBackKeyPressedEvent();
                return true;
            }
            return false;
        }

        public delegate void OnResult(int RequestCode, Android.App.Result resultCode, Android.Content.Intent data);
        public event OnResult OnResultEvent;
        /// <summary>
        /// Follows the same rule for activity results: true means a handler received the result.
        /// </summary>
        public bool EventOnResult(int RequestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            if (OnResultEvent != null)
            {
                OnResultEvent(RequestCode, resultCode, data);
                return true;
            }
            return false;
        }

    }
}
