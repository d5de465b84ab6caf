/*
 * Wraps an Android ImageView, optionally inside a gesture-recognizing container, as a positioned
 * element that shows bitmaps from app assets, byte arrays or a downloaded URL, plays frame
 * animations and runs fade and move-scale animations. The constructor builds two layout-parameter
 * sets from the frame, one for frame-layout parents and one for relative-layout parents, and wires
 * the touch handlers. AddToView then attaches either the container or the bare image view. Asset
 * paths pass through FilenameMod, which can redirect them into an override folder, and then
 * through a static bitmap cache that all instances share. Frame animations use CustomAnimation, a
 * timer-driven AnimationDrawable, and StartAnimation rebuilds it from the file names stored by the
 * last SetImages call, so SetImages must run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using Android.Content;
using Android.Content.Res;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using System.Net;

namespace Zaltatia.UIKit {
    public class PTImage : PTObj {
        /// <summary>
        /// Fling reports use Unknow and touch-down reports use Begin.
        /// </summary>
        public enum State {
            Begin,
            Ended,
            Canceled,
            Unknow = 1000
        }
        #region Events
        public delegate void OnClick(PTImage source);
        public event OnClick OnClickEvent;
        public delegate void OnDown(PTImage source);
        public event OnDown OnDownEvent;
        public delegate void OnUp(PTImage source);
        public event OnUp OnUpEvent;
        public delegate void TouchLocationView(State StateValue, PointF location, PTImage view);
        public event TouchLocationView TouchLocationViewEvent;
        public delegate void LocationInView(State StateValue, PointF Translation, PointF Velocity, PTImage view);
        public event LocationInView LocationInViewEvent;
        #endregion
        protected ImageView m_mainobj = null;
        protected FrameLayout.LayoutParams lp;
        protected RelativeLayout.LayoutParams lp2;
        /// <summary>
        /// Non-null only when constructed with Gesture true; it then wraps m_mainobj and is the
        /// view added to parents, positioned, and removed on Dispose.
        /// </summary>
        private PTGestureRecognizer GestureContainer = null;
        /// <summary>
        /// Set together with GestureContainer; AddToView(RelativeLayout) tests this flag while
        /// AddToView(PTContext) tests the container itself.
        /// </summary>
        protected bool hasFlingEvent = false;
        private CustomAnimation anim = null;
        private string[] FileNames;
        private double t_duration;
        /// <summary>
        /// Needs the current drawable to be a BitmapDrawable. It fills a same-size bitmap with a
        /// gray of 127 times percentage per channel, then multiplies the source onto it, so each
        /// channel becomes roughly source times gray over 255. For example, 0.5 gives gray 63,
        /// which keeps about a quarter of the brightness, and 1 gives 127, which keeps about half.
        /// </summary>
        public void Darken(double percentage) {
            Canvas tmpc = new Canvas();
            Bitmap b1 = ((BitmapDrawable)m_mainobj.Drawable).Bitmap;
            Bitmap b = Bitmap.CreateBitmap(b1.Width, b1.Height, Bitmap.Config.Argb8888);
            tmpc.SetBitmap(b);
            Paint tmppaint = new Paint();
            tmppaint.FilterBitmap = false;
            tmppaint.SetStyle(Paint.Style.Fill);
            // Packs the same gray level into the red, green and blue bytes. For percentage 0.5,
            // (int)63.5 = 63 gives 63*65536 + 63*256 + 63 = 0x3F3F3F.
            int addeddar = (int)((127d * percentage)) * 256 * 256;
            addeddar += (int)((127d * percentage)) * 256;
            addeddar += (int)((127d * percentage));
            LightingColorFilter lcf = new LightingColorFilter(0xFFFFFF, addeddar);
            tmppaint.SetColorFilter(lcf);
            // The paint's default black, passed through the lighting filter, becomes exactly the
            // added gray, so the whole canvas is that gray before the multiply step.
            tmpc.DrawPaint(tmppaint);
            tmppaint.SetXfermode(new PorterDuffXfermode(Android.Graphics.PorterDuff.Mode.Multiply));
            tmpc.DrawBitmap(b1, 0, 0, tmppaint);

            tmppaint.SetXfermode(null);
            m_mainobj.SetImageBitmap(b);
        }
        public override bool Visible {
            get {
                return base.Visible;
            }
            set {
                try {
                    base.Visible = value;
                    if (m_mainobj == null) return;
                    // The view is only touched when its state differs. Hiding uses Gone, so the
                    // view also gives up its layout space.
                    if (value != (m_mainobj.Visibility == Android.Views.ViewStates.Visible))
                        if (value)
                            m_mainobj.Visibility = Android.Views.ViewStates.Visible;
                        else
                            m_mainobj.Visibility = Android.Views.ViewStates.Gone;
                }
                catch (Exception) {
                }
            }
        }
        public override void AnimFadeIn(double toAlpha, double Duration_Sec, Action Callback = null) {
            Animation a = Transition.FadeIN(toAlpha, Duration_Sec, Callback);
            Animation previousAnimation = m_mainobj.Animation;
            // Clears whatever animation is running so that the fade starts from a clean state.
            m_mainobj.ClearAnimation();
            m_mainobj.StartAnimation(a);
            m_mainobj.Animation = a;
            a.AnimationEnd += (a0, b0) => { if (Callback != null) { Callback(); }; };
        }
        /// <summary>
        /// If starting the animation throws, the callback still runs at once, so callers that wait
        /// on completion go on.
        /// </summary>
        public override void AnimFadeOut(double toAlpha, double Duration_Sec, Action Callback) {
            Animation a = Transition.FadeOUT(toAlpha, Duration_Sec, Callback);
            try {
                m_mainobj.StartAnimation(a);
                a.AnimationEnd += (a0, b0) => { if (Callback != null) { Callback(); }; };
            }
            catch {
                if (Callback != null) { Callback(); }
            }
        }
        public override void AnimMoveScale(RectangleF toFrame, double Duration_Sec, Action Callback) {
            // Animates from the current Frame to toFrame. The duration is then set again
            // explicitly in milliseconds.
            AnimationSet animSet = Transition.ScaleMove(this.Frame, toFrame, Duration_Sec, Callback);
            animSet.Duration = (long)(Duration_Sec * 1000);
            m_mainobj.StartAnimation(animSet);
            animSet.AnimationEnd += new EventHandler<Animation.AnimationEndEventArgs>((a, b) => { if (Callback != null) { Callback(); } });
        }

        public override double AlphaPerc {
            get {
                return base.AlphaPerc;
            }
            set {
                base.AlphaPerc = value;
                // Maps 0 to 100 onto 0 to 255 for both the image and its background drawable. For
                // example, 50 gives (int)127.5 = 127.
                m_mainobj.SetAlpha((int)((value / 100) * 255)); m_mainobj.Background.SetAlpha((int)((value / 100) * 255));
            }
        }
        /// <summary>
        /// Time of the last accepted touch-down. It drives the 200 ms debounce in both touch
        /// handlers.
        /// </summary>
        public DateTime lastEvent = DateTime.MinValue;
        /// <summary>
        /// Holds the last resolved asset path and is only written by AssetToBitmap.
        /// </summary>
        private string FileNam = "";
        public PTImage(PTContext Parent, RectangleF Frame, bool Clickable = false, bool DoubleClick = false, bool Gesture = false)
            : base(Parent, Frame) {
            m_context = Parent;
            // Both layout sets take the frame size and place the view through top and left margins
            // only. lp serves frame-layout parents and lp2 serves relative-layout parents.
            lp = new FrameLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp2 = new RelativeLayout.LayoutParams((int)Frame.Width, (int)Frame.Height);
            lp.Gravity = GravityFlags.Top;
            lp.SetMargins((int)Frame.X, (int)Frame.Y, 0, 0);
            lp2.SetMargins((int)Frame.X, (int)Frame.Y, 0, 0);
            m_mainobj = new ImageView(Parent);
            m_mainobj.LayoutParameters = lp;
            m_mainobj.SetScaleType(Android.Widget.ImageView.ScaleType.FitXy);
            if (Gesture == true) {
                GestureContainer = new PTGestureRecognizer(Parent);
                hasFlingEvent = true;
                GestureContainer.LayoutParameters = lp2;
                // With a gesture container, the image fills it and the container carries the
                // frame-sized layout.
                m_mainobj.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);
                GestureContainer.AddView(m_mainobj);
                GestureContainer.OnPresciceFlingEvent += ((PointF location, PointF Velocity) => {
                    // Passes the fling location through as the Translation argument, tagged as
                    // State.Unknow.
                    if (LocationInViewEvent != null) LocationInViewEvent(State.Unknow, location, Velocity, this);
                }); ;
                GestureContainer.Touch += (object sender, View.TouchEventArgs e) => {
                    if (e.Event.Action == Android.Views.MotionEventActions.Down) {
                        // Every touch-down is reported, whether Clickable is set or not, with
                        // coordinates relative to the container.
                        if (TouchLocationViewEvent != null) TouchLocationViewEvent(State.Begin, new PointF(e.Event.GetX(), e.Event.GetY()), this);
                    }
                };
                if (Clickable == true) {
                    GestureContainer.Touch += (object sender, View.TouchEventArgs e) => {
                        if (e.Event.Action == Android.Views.MotionEventActions.Down) {
                            // A down within 200 ms of the last accepted one is dropped unless
                            // DoubleClick is true. Downs at 0 and 150 ms give one event, while
                            // downs at 0 and 250 ms give two.
                            if (DateTime.UtcNow.Subtract(lastEvent).TotalMilliseconds < 200 && DoubleClick == false) return;
                            lastEvent = DateTime.UtcNow;
                            if (OnDownEvent != null) OnDownEvent(this);
                            // Click is raised on touch-down, before the finger lifts, right after
                            // OnDownEvent.
                            if (OnClickEvent != null) OnClickEvent(this);
                        }
                        if (e.Event.Action == Android.Views.MotionEventActions.Up) {
                            if (OnUpEvent != null) OnUpEvent(this);
                        }

                    };
                    GestureContainer.Click += (a, b) => {
                        if (OnClickEvent != null) OnClickEvent(this);
                    };
                    GestureContainer.Clickable = true;
                }
                // Reset so that the block below does not attach a second set of handlers to the
                // inner image view.
                Clickable = false;
            }

            if (Clickable == true) {
                m_mainobj.Touch += (object sender, View.TouchEventArgs e) => {
                    if (e.Event.Action == Android.Views.MotionEventActions.Down) {
                        if (DateTime.UtcNow.Subtract(lastEvent).TotalMilliseconds < 200 && DoubleClick == false) return;
                        lastEvent = DateTime.UtcNow;
                        if (OnDownEvent != null) OnDownEvent(this);
                        if (OnClickEvent != null) OnClickEvent(this);
                    }
                    if (e.Event.Action == Android.Views.MotionEventActions.Up) {
                        if (OnUpEvent != null) OnUpEvent(this);
                    }

                };
                m_mainobj.Click += (a, b) => {
                    if (OnClickEvent != null) OnClickEvent(this);
                };
                m_mainobj.Clickable = true;
            } else {
                m_mainobj.Clickable = false;
            }
            // Uses the base BackgroundColor when one exists and transparent otherwise. This also
            // gives the view a background drawable for AlphaPerc to work on.
            if (BackgroundColor != null) { m_mainobj.SetBackgroundColor(new global::Android.Graphics.Color(BackgroundColor.R, BackgroundColor.G, BackgroundColor.B, BackgroundColor.A)); } else { m_mainobj.SetBackgroundColor(global::Android.Graphics.Color.Transparent); }
        }
        public override void AddToView(PTContext Parent) {
            if (GestureContainer != null) {
                // Adds to the activity content with lp, so the frame margins set the position.
                Parent.AddContentView(GestureContainer, lp);
                return;
            }
            Parent.AddContentView(m_mainobj, lp);
        }
        /// <summary>
        /// Relative-layout parents get lp2, the set that the Frame setter also keeps in sync.
        /// </summary>
        public override void AddToView(RelativeLayout Parent) {
            if (hasFlingEvent) {
                Parent.AddView(GestureContainer, lp2);
                return;
            }
            Parent.AddView(m_mainobj, lp2);
        }
        public static string OverideFolder = "";
        /// <summary>
        /// First drops the "_d_one/" and "_trevi/" segments, then prefers the same path under
        /// OverideFolder if that asset exists there. For example, with OverideFolder "_x/" and
        /// "img/a.png", actualfolder is "x/img". If its listing has "a.png" the result is
        /// "x/img/a.png", otherwise "img/a.png". A file with no directory checks the override
        /// folder's root.
        /// </summary>
        public string FilenameMod(string FileName) {
            FileName = FileName.Replace("_d_one/", "");
            FileName = FileName.Replace("_trevi/", "");
            // Only underscores are stripped here, so a trailing slash in OverideFolder stays as
            // the separator. actualfolder also strips slashes so that it can append its own.
            string s1 = OverideFolder.Replace("_", "") + FileName;
            string folder = Path.GetDirectoryName(FileName);
            string actualfolder = OverideFolder.Replace("_", "").Replace("/", "") + (folder != "" ? "/" + folder : "");
            // Each folder listing is read once per process and kept in the static assetslist, so
            // assets added later are not seen.
            if (!assetslist.ContainsKey(actualfolder)) assetslist.Add(actualfolder, m_context.Application.Assets.List(actualfolder).ToList());
            if (assetslist[actualfolder].Contains(Path.GetFileName(FileName))) {
                return s1;
            }
            return FileName;
        }
        /// <summary>
        /// Shared by all instances, keyed by resolved path, with no eviction. Every PTImage showing
        /// the same path shares one Bitmap object.
        /// </summary>
        public static Dictionary<string, Bitmap> cache = new Dictionary<string, Bitmap>();
        public static Dictionary<string, List<string>> assetslist = new Dictionary<string, List<string>>();
        /// <summary>
        /// Returns null for a null or empty name without touching the cache. Resolved paths hit the
        /// cache before any asset is opened.
        /// </summary>
        public Bitmap AssetToBitmap(string FileName) {
            if (FileName == null || FileName == "") return null;
            FileName = FilenameMod(FileName);
            FileNam = FileName;
            Bitmap bitmap = null;
            if (cache.ContainsKey(FileName)) {
                return cache[FileName];
            }
            AssetManager am = Android.App.Application.Context.Assets;
            System.IO.Stream image = null;
            try {
                image = am.Open(FileName);
                bitmap = BitmapFactory.DecodeStream(image, new Rect(0, 0, (int)Frame.Width, (int)Frame.Height), new BitmapFactory.Options { InScaled = true });
            }
            catch (Exception) {
                // The retry decodes with InSampleSize 2, which halves width and height and uses a
                // quarter of the pixel memory.
                try {
                    image = am.Open(FileName);
                    bitmap = BitmapFactory.DecodeStream(image, new Rect(0, 0, (int)Frame.Width, (int)Frame.Height), new BitmapFactory.Options { InScaled = true, InSampleSize = 2 });
                }
                catch {
                }
            }
            if (image != null) image.Dispose();
            // A failed decode is stored as null, so later calls for that path return null without
            // trying again.
            cache.Add(FileName, bitmap);
            return bitmap;
        }
        public void SetImage(string FileName) {
            // Clears the old bitmap before the new one is loaded.
            m_mainobj.SetImageBitmap(null);
            m_mainobj.SetImageBitmap(AssetToBitmap(FileName));
        }
        public void SetImageURL(string URL) {
            WebClient wc = new WebClient();
            wc.DownloadDataCompleted += (sender, e) => {
                // A failed download leaves the current image as it was.
                if (e.Error == null) SetImage(e.Result); //在回调方法中对UI控件进行赋值操作
            };
            wc.DownloadDataAsync(new Uri(URL));
        }
        /// <summary>
        /// Decodes the whole array directly. These bitmaps bypass the shared cache.
        /// </summary>
        public void SetImage(byte[] datas) {
            m_mainobj.SetImageDrawable(null);
            m_mainobj.PostInvalidate();
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InScaled = true;

            Bitmap bitmap = BitmapFactory.DecodeStream(new MemoryStream(datas), null, options);
            m_mainobj.SetImageBitmap(bitmap);
        }
        public class MyColorFilter : LightingColorFilter {
            /// <summary>
            /// Passes the multiply and add colors straight to LightingColorFilter.
            /// </summary>
            public MyColorFilter(int mul, int add) : base(mul, add) { }
        }
        public void DrawRectangle(ARGB FillColor, ARGB BorderColor, float BorderSize, float Radius) {
            // Renders at the current frame size, with border size and radius cut to whole pixels.
            m_mainobj.SetImageBitmap(borderedSquircle(Android.Graphics.Color.Argb(FillColor.A, FillColor.R, FillColor.G, FillColor.B), Android.Graphics.Color.Argb(BorderColor.A, BorderColor.R, BorderColor.G, BorderColor.B),
                (int)Frame.Width, (int)Frame.Height, (int)BorderSize, (int)Radius));
        }
        /// <summary>
        /// Draws a stroked rounded outline across the full bounds, then paints the fill on top of
        /// it, inset and with a smaller corner radius.
        /// </summary>
        private Bitmap borderedSquircle(global::Android.Graphics.Color fillColor, global::Android.Graphics.Color borderColor, int width, int height, int borderSize, int radii) {

            PaintDrawable outline = new PaintDrawable();
            outline.Paint.Color = borderColor;
            outline.SetCornerRadii(new float[] { radii, radii, radii, radii, radii, radii, radii, radii });
            outline.Paint.SetStyle(Paint.Style.Stroke);
            outline.Paint.StrokeWidth = borderSize;

            PaintDrawable background = new PaintDrawable();
            background.Paint.Color = fillColor;
            // The fill radius is reduced by borderSize times √2. For example, radius 20 with
            // border 4 gives 20 − 5.66 ≈ 14.34.
            var bg = (float)(radii - Math.Sqrt(Math.Pow(borderSize, 2) * 2));
            background.SetCornerRadii(new float[] { bg, bg, bg, bg, bg, bg, bg, bg });

            Bitmap result = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);

            Canvas canvas = new Canvas(result);

            outline.SetBounds(0, 0, canvas.Width, canvas.Height);
            outline.Draw(canvas);

            // Inset by 5/8 of the border in integer math. A border of 4 gives 20/8 = 2 pixels on
            // each side.
            background.SetBounds(
                borderSize * 5 / 8,
                borderSize * 5 / 8,
                canvas.Width - borderSize * 5 / 8,
                canvas.Height - borderSize * 5 / 8);
            background.Draw(canvas);

            return result;
        }
        public void SetImageNavBarFilter(string FileName) {
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InScaled = true;

            // Opens the resolved asset directly, bypassing the bitmap cache, before the
            // gray-gradient filter is applied.
            Bitmap bitmap = BitmapFactory.DecodeStream(m_context.Application.Assets.Open(FilenameMod(FileName)), null, options);
            bitmap = PTImageFilters.toGrayGradient(bitmap);
            m_mainobj.SetImageBitmap(bitmap);
        }
        /// <summary>
        /// FileName must not be empty, since setDuration divides by the frame count. The names and
        /// duration are stored so that StartAnimation can rebuild after a one-shot run has
        /// finished.
        /// </summary>
        public void SetImages(string[] FileName, double TotalDuration_inSec) {
            this.FileNames = FileName;
            t_duration = TotalDuration_inSec;
            anim = new CustomAnimation(m_context);
            for (int i = 0; i <= FileName.GetUpperBound(0); i++) {
                BitmapDrawable framenew = new BitmapDrawable(AssetToBitmap(FileName[i]));
                // Each frame gets an equal share. For example, 4 files over 2 s gives 2000 / 4 =
                // 500 ms per frame.
                anim.AddFrame(framenew, (int)(TotalDuration_inSec * 1000 / (FileName.GetUpperBound(0) + 1)));
            }
            anim.setDuration((int)(TotalDuration_inSec * 1000));
            // Frames play as the background drawable, behind any image set with SetImage.
            m_mainobj.SetBackgroundDrawable(anim);
            // When a one-shot run ends, the last frame is kept as a static background and anim is
            // dropped, so the next start builds a new one.
            anim.OnDoneEvent += (CustomAnimation source) => {
                BitmapDrawable framenew = new BitmapDrawable(AssetToBitmap(FileName[FileName.GetUpperBound(0)]));
                m_mainobj.SetBackgroundDrawable(framenew);
                anim = null;
                System.GC.Collect();
            };
        }
        public void StartAnimation(bool loop, double TotalDuration_inSec) {

            // Runs on the UI thread, because the drawable and the view are changed here.
            m_context.RunOnUiThread(() => {
                if (anim == null) SetImages(FileNames, t_duration);
                if (loop) {
                    anim.OneShot = false;
                } else {
                    anim.OneShot = true;
                }
                // The new total duration only resets the timer interval. The per-frame durations
                // stored in the drawable stay as built.
                anim.setDuration((int)(TotalDuration_inSec * 1000));
                anim.Start();
            });
        }
        /// <summary>
        /// Stops the timer, and the current frame stays visible.
        /// </summary>
        public void StopAnimation() {
            m_context.RunOnUiThread(() => {
                m_mainobj.ClearAnimation();
                if (anim != null) anim.Stop();
                if (anim != null) anim.unscheduleSelf();
            });
        }
        public override RectangleF Frame {
            get {
                // Read back from lp, so values come as whole pixels, not from the base frame.
                return new RectangleF(lp.LeftMargin, lp.TopMargin, lp.Width, lp.Height);
            }
            set {
                base.Frame = value;
                lp.SetMargins((int)value.X, (int)value.Y, 0, 0);
                lp.Height = (int)value.Height;
                lp.Width = (int)value.Width;
                lp2.SetMargins((int)value.X, (int)value.Y, 0, 0);
                lp2.Height = (int)value.Height;
                lp2.Width = (int)value.Width;
                // Only the outermost view is repositioned. It gets lp2 under a RelativeLayout and
                // lp otherwise, including when it has no parent yet.
                View outer = GestureContainer != null ? (View)GestureContainer : m_mainobj;
                outer.LayoutParameters = outer.Parent is RelativeLayout ? lp2 : lp;
            }
        }
        public override ARGB BackgroundColor {
            get {
                return base.BackgroundColor;
            }
            set {
                base.BackgroundColor = value;
                // Replaces any animation background that SetImages installed.
                if (BackgroundColor != null) { m_mainobj.SetBackgroundColor(new global::Android.Graphics.Color(BackgroundColor.R, BackgroundColor.G, BackgroundColor.B, BackgroundColor.A)); } else { m_mainobj.SetBackgroundColor(global::Android.Graphics.Color.Transparent); }
            }
        }
        public override void Dispose() {
            try {
                if (m_mainobj != null) {
                    m_mainobj.SetImageDrawable(null);
                    var vg = (GestureContainer != null ? GestureContainer.Parent : m_mainobj.Parent) as ViewGroup;
                    if (vg != null) {
                        // Removal is posted to the parent's queue, so it runs on that view's UI
                        // thread after Dispose returns.
                        vg.Post(() => {
                            vg.RemoveView(m_mainobj);
                            if (GestureContainer != null) {
                                vg.RemoveView(GestureContainer);
                                GestureContainer.Dispose();
                            }
                        });
                    }
                }
                System.GC.SuppressFinalize(this);
            }
            catch (System.Exception) {
                System.GC.SuppressFinalize(this);
            }
        }
    }
    /// <summary>
    /// An AnimationDrawable whose frame stepping is driven by a System.Timers.Timer. Each tick is
    /// sent to the UI thread through RunOnUiThread.
    /// </summary>
    public class CustomAnimation : AnimationDrawable {
        /// <summary>
        /// Only stored and returned by getDuration. Timing comes from the timer interval.
        /// </summary>
        private volatile int duration;
        private int currentFrame;
        private System.Timers.Timer atimer;
        public delegate void OnDone(CustomAnimation source);
        public event OnDone OnDoneEvent;
        public CustomAnimation(PTContext parent) {
            this.currentFrame = 0;
            atimer = new System.Timers.Timer();
            // Each tick moves one frame forward. With three frames, one-shot shows 1, 2, and then
            // the tick that reaches 3 stops the timer and raises OnDoneEvent without drawing.
            // Looping wraps 3 back to 0.
            atimer.Elapsed += (a, b) => {
                parent.RunOnUiThread(() => {
                    var nof = NumberOfFrames;
                    this.currentFrame++;
                    if (OneShot && currentFrame >= nof) {
                        atimer.Stop();
                        if (OnDoneEvent != null) OnDoneEvent(this);
                        return;
                    }
                    if (currentFrame >= nof) {
                        currentFrame = 0;
                    }
                    this.SelectDrawable(currentFrame);
                });

            };
        }
        public override void Start() {
            // AutoReset makes the timer tick repeatedly. Its interval comes from setDuration, or
            // the timer's 100 ms default if setDuration was never called.
            atimer.AutoReset = true;
            atimer.Start();
        }
        public override void Stop() {
            atimer.Stop();
        }
        /// <summary>
        /// Moves one frame forward with wraparound and ignores OneShot.
        /// </summary>
        public override void Run() {
            var nof = NumberOfFrames;
            this.currentFrame++;
            if (currentFrame >= nof) {
                currentFrame = 0;
            }
            this.SelectDrawable(currentFrame);
        }
        public void setDuration(int duration) {
            this.duration = duration;
            // Removes any frame step that Android has scheduled for the drawable, so that only the
            // timer moves frames.
            this.UnscheduleSelf(this);
            this.SelectDrawable(currentFrame);
            // Integer division, for example 1000 / 3 = 333 ms. The duration must be at least the
            // frame count, or the interval becomes zero, which the timer rejects.
            atimer.Interval = duration / NumberOfFrames;
        }
        /// <summary>
        /// Only halts the timer. It differs from Android's UnscheduleSelf, which setDuration calls.
        /// </summary>
        public void unscheduleSelf() {
            if (atimer != null) {
                atimer.Stop();
            }
        }
        public int getDuration() {
            return this.duration;
        }
    }
}
