using System;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System.Drawing;

namespace Zaltatia.UIKit
{
	#if __ANDROID__
	public class PTSlider:PTObj
	{
		
			protected SeekBar m_mainobj;		
			private PTContext Parent;
			public delegate void OnValueChanged (int value);
			public event OnValueChanged OnValueChangedEvent;


			public override bool Visible {
		get {
			return base.Visible;
		}
		set {
	
			m_mainobj.Visibility = value ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Invisible;

		}
	}


		public PTSlider (PTContext parent, RectangleF frame, int maxVal = 100)
			: base (parent, frame)
		{
			Parent = parent;
		
			this.constructor (frame,new Android.Graphics.Color[] {Android.Graphics.Color.Blue, Android.Graphics.Color.LightGray },
					new Android.Graphics.Color[] {Android.Graphics.Color.White, Android.Graphics.Color.LightGray },maxVal);


		}

	
	public PTSlider (PTContext parent, RectangleF frame, ARGB[] progressColor, ARGB[] backgroundColor, int maxVal = 100)
			: base(parent, frame)
		{

			Parent = parent;


				Android.Graphics.Color[] progressColorArgb = new Android.Graphics.Color[progressColor.Length];
				Android.Graphics.Color[] backgroundColorArgb = new Android.Graphics.Color[backgroundColor.Length];
				for (int i = 0; i < progressColor.Length; i++)
				{
					progressColorArgb[i] = new Android.Graphics.Color(progressColor[i].R, progressColor[i].G, progressColor[i].B, progressColor[i].A);
				}

				for (int i = 0; i < backgroundColor.Length; i++)
				{
					backgroundColorArgb[i] = new Android.Graphics.Color(backgroundColor[i].R, backgroundColor[i].G, backgroundColor[i].B, backgroundColor[i].A);
				}

			this.constructor (frame,progressColorArgb, backgroundColorArgb,maxVal);



		}


		private void constructor(RectangleF frame, Android.Graphics.Color[] progressColor, Android.Graphics.Color[] backgroundColor,int maxVal)
		{	

			m_mainobj = new SeekBar (Parent);
			m_mainobj.Max = maxVal;
			m_mainobj.ProgressChanged +=
				(object sender, SeekBar.ProgressChangedEventArgs e) => {
			if(OnValueChangedEvent!=null)OnValueChangedEvent(e.Progress);
			};


				int[] colorsAndroidProgress = new int[progressColor.Length];
				int[] colorsAndroidBackground = new int[backgroundColor.Length];

				
				for (int i = 0; i < progressColor.Length; i++)
				{
					colorsAndroidProgress[i] = (int)progressColor [i];
				}

				for (int i = 0; i < backgroundColor.Length; i++)
				{
					colorsAndroidBackground[i] = (int)backgroundColor [i];
				}


				GradientDrawable d = new GradientDrawable(GradientDrawable.Orientation.BottomTop, colorsAndroidProgress);
				GradientDrawable d2 = new GradientDrawable(GradientDrawable.Orientation.BottomTop, colorsAndroidBackground);
				ClipDrawable clips = new ClipDrawable(d, GravityFlags.Left, Android.Graphics.Drawables.ClipDrawableOrientation.Horizontal);
				InsetDrawable inset= new InsetDrawable(d2, 5, 5, 5, 5);
				LayerDrawable layerList = new LayerDrawable(new Android.Graphics.Drawables.Drawable[]{inset,clips});
				d.SetCornerRadius(5);
				d2.SetCornerRadius(5);
				m_mainobj.ProgressDrawable = layerList;



		}

		public virtual int MaxValue {
			get {
				return m_mainobj.Max;
			}
			set {
				m_mainobj.Max = value;
			}
		}

		public virtual int MinValue {

			get {
				return 0;
			}
		}

		public int CurrentValue {
			//get-Returns the current progress
			//set-Sets the seekbar to the progress(Used to initalize the seekbar eg.:moving it to 23% if initalized to 0)

			get {
				return m_mainobj.Progress;
			}
			set {
				m_mainobj.Progress=value;
			}

		}

		public override void Dispose()
		{
				base.Dispose ();

			if (m_mainobj != null)
			{
				var vg = (ViewGroup)m_mainobj.Parent;
				if (vg != null)
				{
					vg.Post(new System.Action(() =>
						{	
							vg.RemoveView(m_mainobj);
							m_mainobj.Dispose();
						}));
				}
			}

		}

		
	
	}//Ptslider

public class PTColorpicker:PTSlider {

		public delegate void OnColorChanged(ARGB color);
		public event OnColorChanged OnColorChangedEvent;
		
		
		
		
	public PTColorpicker (PTContext parent, RectangleF frame):base(parent,frame,361)
		{
			GradientDrawable d = new GradientDrawable (GradientDrawable.Orientation.LeftRight,
				                        BuildHueColorArray ());

			d.SetCornerRadius (5);
			this.m_mainobj.Max = 361;
			this.m_mainobj.ProgressDrawable = d;

			

			this.OnValueChangedEvent += (value) => {

				if(OnColorChangedEvent!=null){

				var colortemp= ColorFromHSV((361-value)/361.0f,1f,1f,255);

					OnColorChangedEvent(new ARGB(colortemp.A,colortemp.R,colortemp.G,colortemp.B));
				}
			};

		}



	private static int[] BuildHueColorArray()
	{
		int[] hue = new int[361];

		int count=0;
		for (int i = hue.Length - 1; i >= 0; i--, count++)
			hue[count] = (int)ColorFromHSV(i/360f, 1, 1, 255);

		return hue;
	}

	public static Android.Graphics.Color ColorFromHSV(float hue, float saturation, float value, int alpha = 255)
	{
		if (hue < 0 || hue > 1)
		{
			throw new ArgumentOutOfRangeException("hue");
		}
		else if (saturation < 0 || saturation > 1)
		{
			throw new ArgumentOutOfRangeException("saturation");
		}
		else if (value < 0 || value > 1)
		{
			throw new ArgumentOutOfRangeException("value");
		}

		if (saturation == 0)
		{
			int computedValue1 = (int)(value * 255);
			return Android.Graphics.Color.Argb(alpha, computedValue1, computedValue1, computedValue1);
		}

		float r, g, b;
		float h, lowComponent, fallingComponent, risingComponent;

		h = hue * 6;
		if (h == 6)  //Si hue vaut 360
			h = 0;      //...hue=0

		int sector = (int)Math.Floor((double)h);           //on prend la partie entiere de h
		lowComponent = value * (1 - saturation);
		fallingComponent = value * (1 - saturation * (h - sector));
		risingComponent = value * (1 - saturation * (1 - (h - sector)));


		switch (sector)
		{
		case 0:
			r = value;
			g = risingComponent;
			b = lowComponent;
			break;

		case 1:
			r = fallingComponent;
			g = value;
			b = lowComponent;
			break;

		case 2:
			r = lowComponent;
			g = value;
			b = risingComponent;
			break;

		case 3:
			r = lowComponent;
			g = fallingComponent;
			b = value;
			break;

		case 4:
			r = risingComponent;
			g = lowComponent;
			b = value;
			break;

		default:
			r = value;
			g = lowComponent;
			b = fallingComponent;
			break;
		}

		r *= 255;
		if (r > 255)
			r = 255;

		g *= 255;
		if (g > 255)
			g = 255;

		b *= 255;
		if (b > 255)
			b = 255;

		return Android.Graphics.Color.Argb(alpha, (int)r,(int)g,(int)b);

		}

		public override int MaxValue {
			get {
				return base.MaxValue;
			}
		}

		public override int MinValue {
			get {
				return base.MinValue;
			}
		}
	}//PTColorpicker

	public class PTGestureRecognizer:RelativeLayout,GestureDetector.IOnGestureListener{
		
		private GestureDetector detector;
		public delegate void PresciceFlingEvent(PointF location,PointF Velocity);
		public event PresciceFlingEvent OnPresciceFlingEvent;
		public PTGestureRecognizer(Context context):base(context){

			detector=new GestureDetector(context,this);

		}

		protected override void Dispose (bool disposing)
		{
			this.Visibility = ViewStates.Gone;

			System.Console.WriteLine ("Disposing");
			detector.Dispose ();
			base.Dispose (disposing);
		}

		public override bool OnTouchEvent (MotionEvent e)
		{
			System.Console.WriteLine ("Touch");
			detector.OnTouchEvent(e);
			return true;
		}

		public bool OnDown (MotionEvent e)
		{
			return false;
		}

		public bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if(OnPresciceFlingEvent!=null)OnPresciceFlingEvent(new PointF(e2.GetX(),e2.GetY()),new PointF(velocityX,velocityY));
			return true;
		}

		public void OnLongPress (MotionEvent e)
		{
		}

		public bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			if(OnPresciceFlingEvent!=null)OnPresciceFlingEvent(new PointF(e2.GetX(),e2.GetY()),new PointF(0,0));
			return true;
		}
		public void OnShowPress (MotionEvent e)
		{
		}

		public bool OnSingleTapUp (MotionEvent e)
		{
			return false;
		}
	}

		

	#endif
}
