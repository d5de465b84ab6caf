/*
 * Sets up a base message box. It adds a translucent overlay that covers the whole frame to the
 * parent and hooks handlers into the context's linker that dispose the box when the view is gone
 * or the back key is pressed. It also derives margins and a title rectangle by scaling from a
 * 320x480 reference layout. Dispose unhooks those handlers.
 */
using System.Drawing;
using Android.Graphics;
using Android.Views;

namespace Zaltatia.UIKit.MessageBoxes
{
    public class PTBaseMessage : PTView
    {
        protected PTContext Parent;
        protected RectangleF Frame;

        public enum MessageReturns
        {
            Undefined = -1000,
            Cancel = 0,
            Accept = 1,
            Secondary =2
        }

        protected RectangleF TitleRect;

        protected Resizer Resizer;
        protected PTImage Overlay;

        protected float LeftMargin;
        protected float TopMargin;
        protected float WorkingWidth;

        private PTViewEventLinker.OnBackFromBackground OnBack;
        private PTViewEventLinker.OnGone OnGone;
        private PTViewEventLinker.OnBackKey OnBackKey;

        public override void Dispose()
        {
            base.Dispose();

            // Detaching here keeps the linker from calling back into a box that is already
            // disposed.
            m_context.Linker.OnBackFromBackgroundEvent -= OnBack;
            m_context.Linker.OnGoneEvent -= OnGone;
            m_context.Linker.OnBackKeyPressedEvent -= OnBackKey;

            OnBack = null;
            OnGone = null;
        }

        public PTBaseMessage(PTContext parent, RectangleF frame)
            : base(parent, frame)
        {
            Parent = parent;
            Frame = frame;

            OnBack = () =>
            {
            };
            m_context.Linker.OnBackFromBackgroundEvent += OnBack;

            OnGone = () =>
            {
                // Disposing runs Dispose, which also removes this handler from the linker.
                Dispose();
            };
            m_context.Linker.OnGoneEvent += OnGone;

            OnBackKey = () =>
            {
                Dispose();
            };
            m_context.Linker.OnBackKeyPressedEvent += OnBackKey;

            // The ratios scale measurements made on the 320x480 reference layout to the actual
            // frame size.
            Resizer = new Resizer(320, 480, (int)Frame.Width, (int)Frame.Height);
            Overlay = new PTImage(Parent, new RectangleF(0, 0, Frame.Width, Frame.Height), true, false, false);
            Overlay.BackgroundColor = new ARGB(90, 0, 0, 0);
            AddObj(Overlay);
            Overlay.AddToView(parent);

            LeftMargin = (float)(Resizer.WRatio * 50);
            TopMargin = (float)(Resizer.HRatio * 100);
            // Margins come off both sides: with a WRatio of 2 and a 640-wide frame, LeftMargin is
            // 100 and WorkingWidth is 440.
            WorkingWidth = Frame.Width - (LeftMargin * 2);
            TitleRect = new RectangleF(LeftMargin,
                                TopMargin,
                                WorkingWidth,
                                (float)(Resizer.HRatio * 25));
            parent.EndEditing(true);
        }
    }
}
