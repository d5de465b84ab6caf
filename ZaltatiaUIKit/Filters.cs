using Android.Widget;
using Android.Content;
using Android.Webkit;
using Android.Views;
using System.Drawing;
using Android.Graphics;

namespace Zaltatia.UIKit
{
    /// <summary>
    /// Class to hold image manipulating methods. Currently contains only ONE method.
    /// </summary>
    public class PTImageFilters
    {
        public PTImageFilters()
        {
        }

        /// <summary>
        /// Makes a grayscale Bitmap, to be installed in the appropiate object.
        /// </summary>
        /// <param name="inBmp">Bitmap to be made grayscale.</param>
        /// <returns></returns>
        public static Bitmap toGrayGradient(Bitmap inBmp)
        {
            Canvas c = new Canvas();
            // Argb8888 keeps the alpha the masking step needs.
            Bitmap returnMap = Bitmap.CreateBitmap(inBmp.Width, inBmp.Height, Bitmap.Config.Argb8888);
            c.SetBitmap(returnMap);
            Paint p = new Paint();
            p.FilterBitmap = false;
            p.SetStyle(Paint.Style.Fill);
            // Diagonal from lighter gray at top-left to mid gray at bottom-right.
            p.SetShader(new LinearGradient(0.0f, 0.0f, inBmp.Width, inBmp.Height, new Android.Graphics.Color(180, 180, 180), new Android.Graphics.Color(127, 127, 127), Shader.TileMode.Clamp));
            c.DrawPaint(p);
            // DstIn keeps the gradient only where the input is opaque, scaled by its alpha, so the
            // result is the input's shape in gray and its colors are discarded.
            p.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.DstIn));
            c.DrawBitmap(inBmp, 0, 0, p);
            p.SetXfermode(null);
            return returnMap;
        }
    }
}
