// Stand-in for the Xamarin.Android API (Mono.Android): colours, bitmaps and drawables. Drawing does nothing;
// a bitmap keeps its size, read from the image's PNG or JPEG header when decoded, and the asset it came from.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color(int argb)
		{
			this.argb = argb;
		}

		public Color(int r, int g, int b) : this(r, g, b, 255)
		{
		}

		public Color(int r, int g, int b, int a)
		{
			argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255);
		}

		public byte A
		{
			get { return (byte)(argb >> 24); }
		}

		public byte R
		{
			get { return (byte)(argb >> 16); }
		}

		public byte G
		{
			get { return (byte)(argb >> 8); }
		}

		public byte B
		{
			get { return (byte)argb; }
		}

		public static Color Black
		{
			get { return new Color(0, 0, 0); }
		}

		public static Color Blue
		{
			get { return new Color(0, 0, 255); }
		}

		public static Color LightGray
		{
			get { return new Color(211, 211, 211); }
		}

		public static Color Transparent
		{
			get { return new Color(0, 0, 0, 0); }
		}

		public static Color White
		{
			get { return new Color(255, 255, 255); }
		}

		public static Color Argb(int alpha, int red, int green, int blue)
		{
			return new Color(red, green, blue, alpha);
		}

		public static implicit operator int(Color color)
		{
			return color.argb;
		}
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1
	}

	public class Typeface : Java.Lang.Object
	{
		internal Typeface(TypefaceStyle style)
		{
			IsBold = style == TypefaceStyle.Bold;
		}

		public bool IsBold { get; private set; }
	}

	public class Rect : Java.Lang.Object
	{
		public Rect(int left, int top, int right, int bottom)
		{
		}
	}

	public class Bitmap : Java.Lang.Object
	{
		internal Bitmap(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
		// The asset it was decoded from (the host shows it), else null.
		public string Asset { get; internal set; }

		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			return new Bitmap(width, height);
		}

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			return new Bitmap(dstWidth, dstHeight);
		}

		public sealed class Config
		{
			public static readonly Config Argb8888 = new Config();
		}
	}

	public static class BitmapFactory
	{
		// The size from the PNG header (IHDR) or the JPEG frame header (SOFn); null when the stream is neither.
		public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
		{
			BinaryReader r = new BinaryReader(stream);
			byte[] head = r.ReadBytes(24);
			int sample = opts == null ? 1 : Math.Max(1, opts.InSampleSize);
			FileStream file = stream as FileStream;
			string asset = file == null ? null : Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Assets"), file.Name);
			if (head.Length == 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
				return new Bitmap(BigEndian(head, 16, 4) / sample, BigEndian(head, 20, 4) / sample) { Asset = asset };
			if (head.Length < 4 || head[0] != 0xFF || head[1] != 0xD8)
				return null;
			stream.Position = 2;
			while (true)
			{
				byte[] marker = r.ReadBytes(4);
				if (marker.Length < 4 || marker[0] != 0xFF)
					return null;
				int length = BigEndian(marker, 2, 2);
				if (marker[1] >= 0xC0 && marker[1] <= 0xCF && marker[1] != 0xC4 && marker[1] != 0xC8 && marker[1] != 0xCC)
				{
					byte[] frame = r.ReadBytes(5);
					return new Bitmap(BigEndian(frame, 3, 2) / sample, BigEndian(frame, 1, 2) / sample) { Asset = asset };
				}
				stream.Position += length - 2;
			}
		}

		static int BigEndian(byte[] b, int offset, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
				value = value << 8 | b[offset + i];
			return value;
		}

		public class Options : Java.Lang.Object
		{
			public bool InScaled { get; set; }
			public int InSampleSize { get; set; }
		}
	}

	public class Canvas : Java.Lang.Object
	{
		Bitmap bitmap;

		public Canvas()
		{
		}

		public Canvas(Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}

		public int Width
		{
			get { return bitmap == null ? 0 : bitmap.Width; }
		}

		public int Height
		{
			get { return bitmap == null ? 0 : bitmap.Height; }
		}

		public void SetBitmap(Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}

		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
		{
		}

		public void DrawPaint(Paint paint)
		{
		}

		public int Save()
		{
			return 1;
		}

		public void Restore()
		{
		}

		public void Translate(float dx, float dy)
		{
		}
	}

	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; }
		public bool FilterBitmap { get; set; }
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; }

		public ColorFilter SetColorFilter(ColorFilter filter)
		{
			return filter;
		}

		public Shader SetShader(Shader shader)
		{
			return shader;
		}

		public void SetStyle(Style style)
		{
		}

		public Xfermode SetXfermode(Xfermode xfermode)
		{
			return xfermode;
		}

		public sealed class Style
		{
			public static readonly Style Fill = new Style();
			public static readonly Style Stroke = new Style();
		}
	}

	public class ColorFilter : Java.Lang.Object
	{
	}

	public class LightingColorFilter : ColorFilter
	{
		public LightingColorFilter(int mul, int add)
		{
		}
	}

	public class Shader : Java.Lang.Object
	{
		public sealed class TileMode
		{
			public static readonly TileMode Clamp = new TileMode();
		}
	}

	public class LinearGradient : Shader
	{
		public LinearGradient(float x0, float y0, float x1, float y1, Color color0, Color color1, TileMode tile)
		{
		}
	}

	public class Xfermode : Java.Lang.Object
	{
	}

	public class PorterDuff : Java.Lang.Object
	{
		public sealed class Mode
		{
			public static readonly Mode DstIn = new Mode();
			public static readonly Mode Multiply = new Mode();
		}
	}

	public class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode(PorterDuff.Mode mode)
		{
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public virtual void Draw(Canvas canvas)
		{
		}

		public void SetAlpha(int alpha)
		{
		}

		public void SetBounds(int left, int top, int right, int bottom)
		{
		}

		public void UnscheduleSelf(Java.Lang.IRunnable what)
		{
		}
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap)
		{
			Bitmap = bitmap;
		}

		public Bitmap Bitmap { get; private set; }
	}

	public class DrawableContainer : Drawable
	{
		internal int current = -1;

		public bool SelectDrawable(int idx)
		{
			current = idx;
			return true;
		}
	}

	// Its frames, shown one after the other: Run shows the next one.
	public class AnimationDrawable : DrawableContainer, Java.Lang.IRunnable
	{
		readonly List<Drawable> frames = new List<Drawable>();

		public bool OneShot { get; set; }

		public int NumberOfFrames
		{
			get { return frames.Count; }
		}

		public void AddFrame(Drawable frame, int duration)
		{
			frames.Add(frame);
		}

		public virtual void Start()
		{
			SelectDrawable(0);
		}

		public virtual void Stop()
		{
		}

		public virtual void Run()
		{
			SelectDrawable((current + 1) % Math.Max(1, frames.Count));
		}
	}

	public enum ClipDrawableOrientation
	{
		Horizontal = 1
	}

	public class ClipDrawable : Drawable
	{
		public ClipDrawable(Drawable drawable, Android.Views.GravityFlags gravity, ClipDrawableOrientation orientation)
		{
		}
	}

	public class GradientDrawable : Drawable
	{
		public GradientDrawable(Orientation orientation, int[] colors)
		{
		}

		public void SetCornerRadius(float radius)
		{
		}

		public sealed class Orientation
		{
			public static readonly Orientation BottomTop = new Orientation();
			public static readonly Orientation LeftRight = new Orientation();
		}
	}

	public class InsetDrawable : Drawable
	{
		public InsetDrawable(Drawable drawable, int insetLeft, int insetTop, int insetRight, int insetBottom)
		{
		}
	}

	public class LayerDrawable : Drawable
	{
		public LayerDrawable(Drawable[] layers)
		{
		}
	}

	public class ShapeDrawable : Drawable
	{
		public Paint Paint { get; } = new Paint();
	}

	public class PaintDrawable : ShapeDrawable
	{
		public void SetCornerRadii(float[] radii)
		{
		}
	}
}
