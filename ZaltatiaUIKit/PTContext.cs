/*
 * An Android fragment activity that carries a frame rectangle, resume and pause flags, a shared
 * event linker, and a way to hide the soft keyboard.
 */
using System.Drawing;
using Android.OS;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Support.V4.App;

using View = Android.Views.View;

using Android.Provider;

namespace Zaltatia.UIKit
{
    public class PTContext : FragmentActivity
    {
        public RectangleF Frame;
        public bool IgnoreOnResume;
        public bool IgnoreOnPause;
        public void EndEditing(bool force)
        {
            var inputMethodManager = GetSystemService(InputMethodService) as InputMethodManager;
            // The window token comes from the focused view, so nothing is hidden when no view has
            // focus.
            if (inputMethodManager != null && CurrentFocus != null)
                inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
        }

        /// <summary>
        /// The argument is ignored and the bool version is called.
        /// </summary>
        public void EndEditing(string force)
        {
            EndEditing(true);
        }
        public PTViewEventLinker Linker=new PTViewEventLinker();
    }
}
