/*
 * Maps rectangles designed for a template size (640×960 by default) onto the real screen size.
 * WRatio and HRatio scale each axis separately, and GRatio, the smaller of the two, scales
 * uniformly while keeping the aspect ratio. Each method scales either the size or the position of
 * a rectangle, and there are helpers for centering and for a full-width bottom strip.
 */
using System;
using System.Drawing;
using Android.Util;
using Android.Content;

namespace Zaltatia.UIKit
{
        public class Resizer {
            private int CodeWidth=640;
            private int CodeHeight=960;
            private int ScreenWidth=640;
            private int ScreenHeight=960;
            public Resizer(int TemplateWidth, int TemplateHeight, int FormWidth, int FormHeight) {
                CodeWidth = TemplateWidth;
                CodeHeight = TemplateHeight;
                ScreenWidth = FormWidth;
                ScreenHeight = FormHeight;
            }
            /// <summary>
            /// For example, a 640×960 template on a 1080×1920 screen gives W = 1.6875 and H = 2.0,
            /// so G = 1.6875.
            /// </summary>
            public double GRatio {
                get {
                    if (HRatio < WRatio) {
                        return HRatio;
                    } else {
                        return WRatio;
                    }
                }
            }
            public double HRatio {
                get {
                    return (Convert.ToDouble(ScreenHeight) / Convert.ToDouble(CodeHeight));
                }
            }
            public double WRatio {
                get {
                    return (Convert.ToDouble(ScreenWidth) / Convert.ToDouble(CodeWidth));
                }
            }
            /// <summary>
            /// Scales only the size, uniformly, and leaves the position unchanged.
            /// </summary>
            public RectangleF ScreenResizeXY(RectangleF Code) {
                return new RectangleF(Code.X, Code.Y, (float)(Code.Width * GRatio), (float)(Code.Height * GRatio));
            }
            /// <summary>
            /// Stretches each axis by its own ratio, which can distort the shape.
            /// </summary>
            public RectangleF ScreenSizeFill(RectangleF Code) {
                return new RectangleF(Code.X, Code.Y, (float)(Code.Width * WRatio), (float)(Code.Height * HRatio));
            }
            /// <summary>
            /// X follows the width ratio while Y uses the uniform ratio.
            /// </summary>
            public RectangleF ScreenRepositionX(RectangleF Code) {
                return new RectangleF((float)(Code.X * WRatio), (float)(Code.Y * GRatio), Code.Width, Code.Height);
            }
            /// <summary>
            /// X uses the uniform ratio while Y follows the height ratio.
            /// </summary>
            public RectangleF ScreenRepositionY(RectangleF Code) {
                return new RectangleF((float)(Code.X * GRatio), (float)(Code.Y * HRatio), Code.Width, Code.Height);
            }
            public RectangleF ScreenRepositionXY(RectangleF Code) {
                return new RectangleF((float)(Code.X * WRatio), (float)(Code.Y * HRatio), Code.Width, Code.Height);
            }

            public RectangleF ScreenForceBottomFullWidth(float height)
            {
                // The extra 1 places the strip one pixel lower. For example, a height of 100 on a
                // 1920-high screen starts at y = 1821.
                return new RectangleF(0, ScreenHeight - height+1,ScreenWidth,height);
            }

            public RectangleF ScreenCenterHorizontal(RectangleF Code) {
                // Code.Width is used as given, not scaled, and ScreenWidth/2 is integer division.
                // A 200-wide rectangle on a 1080 screen gets x = 440.
                return new RectangleF((float)((ScreenWidth / 2) - (Code.Width / 2f)), (float)(Code.Y * HRatio), Code.Width, Code.Height);
            }
            public RectangleF ScreenCenterVertical(RectangleF Code) {
                // Code.Height is used as given and ScreenHeight/2 is integer division, while X is
                // scaled by the width ratio.
                return new RectangleF((float)(Code.X * WRatio), (float)((ScreenHeight / 2) - (Code.Height / 2f)), Code.Width, Code.Height);
            }
            public RectangleF ScreenCenterScreen(RectangleF Code) {
                return new RectangleF((float)((ScreenWidth / 2) - (Code.Width / 2f)), (float)((ScreenHeight / 2) - (Code.Height / 2f)), Code.Width, Code.Height);
            }

            public float FontSizeResize(float original)
            {
                // Scales the font size by the uniform ratio so text grows with the layout.
                return (float)(GRatio*original);
            }

            public static float ScreenDPI = -1F;
        }
}
