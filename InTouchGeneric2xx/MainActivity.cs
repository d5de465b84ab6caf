using System.Drawing;
using Android.App;
using Android.Content;
using Android.OS;
using Zaltatia.UIKit;

namespace InTouch_Generic_2.x.x
{
    [Activity(Label = "in.touch", MainLauncher = true)]
    public class MainActivity : PTContext
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Frame = new RectangleF(0, 0, Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels);
            Resizer.ScreenDPI = Resources.DisplayMetrics.Xdpi;
            new PTView_Splash(this, Frame);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (!IgnoreOnResume)
                Linker.EventBackFromBackground();
        }

        protected override void OnPause()
        {
            if (!IgnoreOnPause)
                Linker.EventGoingToBackground();
            base.OnPause();
        }

        public override void OnBackPressed()
        {
            if (!Linker.EventBackKeyPressed())
                base.OnBackPressed();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            Linker.EventOnResult(requestCode, resultCode, data);
        }
    }
}
