// Stand-in for the Xamarin.Android API (Mono.Android): the widgets, text and web views this app builds.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context)
		{
		}

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}

			public GravityFlags Gravity { get; set; }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context)
		{
		}

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}
		}
	}

	// Text is measured as the default font lays it out: half the text size a character, 1.17 times it a line.
	public class TextView : View
	{
		string text = "";
		int maxLines = int.MaxValue;

		public TextView(Context context) : base(context)
		{
			TextSize = 14 * context.Resources.DisplayMetrics.Xdpi / 160;
			TextColors = HintTextColors = LinkTextColors = new ColorStateList(Color.Black);
		}

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		public string Text
		{
			get { return text; }
			set
			{
				text = value ?? "";
				if (TextChanged != null)
					TextChanged(this, new TextChangedEventArgs(text));
			}
		}

		public float TextSize { get; private set; }
		public GravityFlags Gravity { get; set; }
		public TextUtils.TruncateAt Ellipsize { get; set; }
		public InputTypes InputType { get; set; }
		public Typeface Typeface { get; private set; }
		public ColorStateList TextColors { get; private set; }
		public ColorStateList HintTextColors { get; private set; }
		public ColorStateList LinkTextColors { get; private set; }

		public int LineHeight
		{
			get { return (int)Math.Round(TextSize * 1.17f); }
		}

		public void SetTextSize(ComplexUnitType unit, float size)
		{
			TextSize = size;
		}

		public void SetTypeface(Typeface tf, TypefaceStyle style)
		{
			Typeface = style == TypefaceStyle.Normal ? tf : new Typeface(style);
		}

		public void SetTextColor(Color color)
		{
			TextColors = new ColorStateList(color);
		}

		public void SetTextColor(ColorStateList colors)
		{
			TextColors = colors;
		}

		public void SetHintTextColor(Color color)
		{
			HintTextColors = new ColorStateList(color);
		}

		public void SetHintTextColor(ColorStateList colors)
		{
			HintTextColors = colors;
		}

		public void SetLinkTextColor(ColorStateList colors)
		{
			LinkTextColors = colors;
		}

		public void SetHighlightColor(Color color)
		{
		}

		public void SetCursorVisible(bool visible)
		{
		}

		public void SetLines(int lines)
		{
			maxLines = lines;
		}

		public void SetMaxLines(int maxlines)
		{
			maxLines = maxlines;
		}

		public void SetMinLines(int minlines)
		{
		}

		public void SetSingleLine()
		{
			maxLines = 1;
		}

		public void SetSingleLine(bool singleLine)
		{
			maxLines = singleLine ? 1 : int.MaxValue;
		}

		internal override int ContentWidth()
		{
			int longest = 0;
			foreach (string line in text.Split('\n'))
				longest = Math.Max(longest, line.Length);
			return (int)(longest * TextSize / 2);
		}

		internal override int ContentHeight()
		{
			return Math.Min(maxLines, text.Split('\n').Length) * LineHeight;
		}

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(ImeAction actionId)
			{
				ActionId = actionId;
			}

			public ImeAction ActionId { get; private set; }
			public bool Handled { get; set; }
		}
	}

	// Takes the focus when touched, as the field the keyboard types into.
	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
			Clickable = Focusable = FocusableInTouchMode = true;
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Up)
				RequestFocus();
			return base.OnTouchEvent(e);
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context)
		{
		}

		public Drawable Drawable { get; private set; }

		public void SetImageBitmap(Bitmap bm)
		{
			Drawable = new BitmapDrawable(bm);
		}

		public void SetImageDrawable(Drawable drawable)
		{
			Drawable = drawable;
		}

		public void SetScaleType(ScaleType scaleType)
		{
		}

		public void SetAlpha(int alpha)
		{
		}

		internal override int ContentWidth()
		{
			BitmapDrawable d = Drawable as BitmapDrawable;
			return d == null || d.Bitmap == null ? 0 : d.Bitmap.Width;
		}

		internal override int ContentHeight()
		{
			BitmapDrawable d = Drawable as BitmapDrawable;
			return d == null || d.Bitmap == null ? 0 : d.Bitmap.Height;
		}

		public sealed class ScaleType
		{
			public static readonly ScaleType FitXy = new ScaleType();
		}
	}

	public class ProgressBar : View
	{
		int progress;

		public ProgressBar(Context context) : base(context)
		{
			Max = 100;
		}

		public int Max { get; set; }
		public Drawable ProgressDrawable { get; set; }

		public int Progress
		{
			get { return progress; }
			set
			{
				value = Math.Max(0, Math.Min(Max, value));
				if (value == progress)
					return;
				progress = value;
				OnProgressChanged();
			}
		}

		internal virtual void OnProgressChanged()
		{
		}
	}

	public class SeekBar : ProgressBar
	{
		public SeekBar(Context context) : base(context)
		{
		}

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

		internal override void OnProgressChanged()
		{
			if (ProgressChanged != null)
				ProgressChanged(this, new ProgressChangedEventArgs(Progress));
		}

		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs(int progress)
			{
				Progress = progress;
			}

			public int Progress { get; private set; }
		}
	}

	public interface IListAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		internal event Action Changed;

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public void NotifyDataSetChanged()
		{
			if (Changed != null)
				Changed();
		}

		public void NotifyDataSetInvalidated()
		{
			NotifyDataSetChanged();
		}
	}

	public enum ScrollState
	{
		Idle = 0,
		TouchScroll = 1
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context)
		{
		}

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public abstract int Count { get; }
		public abstract int FirstVisiblePosition { get; }
		public abstract int LastVisiblePosition { get; }

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(int position)
			{
				Position = position;
			}

			public int Position { get; private set; }
		}
	}

	public abstract class AbsListView : AdapterView
	{
		protected AbsListView(Context context) : base(context)
		{
		}

		public event EventHandler<ScrollEventArgs> Scroll;
		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

		public abstract IListAdapter Adapter { get; set; }
		public Color CacheColorHint { get; set; }

		protected void OnScroll(int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			if (Scroll != null)
				Scroll(this, new ScrollEventArgs(firstVisibleItem, visibleItemCount, totalItemCount));
		}

		protected void OnScrollStateChanged(ScrollState scrollState)
		{
			if (ScrollStateChanged != null)
				ScrollStateChanged(this, new ScrollStateChangedEventArgs(scrollState));
		}

		public class ScrollEventArgs : EventArgs
		{
			public ScrollEventArgs(int firstVisibleItem, int visibleItemCount, int totalItemCount)
			{
				FirstVisibleItem = firstVisibleItem;
				VisibleItemCount = visibleItemCount;
				TotalItemCount = totalItemCount;
			}

			public int FirstVisibleItem { get; private set; }
			public int VisibleItemCount { get; private set; }
			public int TotalItemCount { get; private set; }
		}

		public class ScrollStateChangedEventArgs : EventArgs
		{
			public ScrollStateChangedEventArgs(ScrollState scrollState)
			{
				ScrollState = scrollState;
			}

			public ScrollState ScrollState { get; private set; }
		}
	}

	// Asks its adapter for every row when given it or told its data changed (at the next turn of the UI thread, as a
	// layout pass would), stacks the rows from the first visible one, and tells its scroll listeners. A press that moves
	// drags the rows with the finger, pixel by pixel, instead of reaching the row it began on.
	public class ListView : AbsListView
	{
		IListAdapter adapter;
		int first;
		int offset;	// pixels of the first visible row above the top
		bool pending;
		bool dragging;
		float lastY;

		public ListView(Context context) : base(context)
		{
		}

		public Drawable Divider { get; set; }

		public override IListAdapter Adapter
		{
			get { return adapter; }
			set
			{
				BaseAdapter old = adapter as BaseAdapter;
				if (old != null)
					old.Changed -= RequestLayout;
				adapter = value;
				BaseAdapter now = value as BaseAdapter;
				if (now != null)
					now.Changed += RequestLayout;
				first = 0;
				RequestLayout();
			}
		}

		public override int Count
		{
			get { return adapter == null ? 0 : adapter.Count; }
		}

		public override int FirstVisiblePosition
		{
			get { return first; }
		}

		public override int LastVisiblePosition
		{
			get
			{
				int last = first - 1;
				while (last + 1 < ChildCount && GetChildAt(last + 1).Top < Height)
					last++;
				return last;
			}
		}

		public void SetSelection(int position)
		{
			first = Math.Max(0, Math.Min(position, Count - 1));
			offset = 0;
			OnScroll(first, LastVisiblePosition - first + 1, Count);
		}

		// Moves the rows up by dy pixels (down if negative), no further than the ends of the list.
		void ScrollBy(int dy)
		{
			int y = offset, total = 0;
			for (int i = 0; i < ChildCount; i++)
			{
				total += GetChildAt(i).Height;
				if (i < first)
					y += GetChildAt(i).Height;
			}
			y = Math.Max(0, Math.Min(y + dy, total - Height));
			for (first = 0; first < ChildCount - 1 && y >= GetChildAt(first).Height; first++)
				y -= GetChildAt(first).Height;
			offset = y;
			OnScroll(first, LastVisiblePosition - first + 1, Count);
		}

		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Move)
			{
				if (!dragging)
					OnScrollStateChanged(ScrollState.TouchScroll);
				dragging = true;
				ScrollBy((int)Math.Round(lastY - e.GetY()));
				lastY = e.GetY();
				return true;
			}
			if (e.Action == MotionEventActions.Up && dragging)
			{
				dragging = false;
				OnScrollStateChanged(ScrollState.Idle);
				return true;
			}
			lastY = e.GetY();
			return base.DispatchTouchEvent(e);
		}

		void RequestLayout()
		{
			if (pending)
				return;
			pending = true;
			UiThread.Post(Populate);
		}

		void Populate()
		{
			pending = false;
			List<View> rows = new List<View>();
			for (int i = 0; i < Count; i++)
				rows.Add(adapter.GetView(i, i < ChildCount ? GetChildAt(i) : null, this));
			RemoveAllViews();
			foreach (View row in rows)
				AddView(row, row.LayoutParameters ?? new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
			first = Math.Max(0, Math.Min(first, Count - 1));
			OnScroll(first, LastVisiblePosition - first + 1, Count);
		}

		internal override int ChildLeft(View child)
		{
			return 0;
		}

		internal override int ChildTop(View child)
		{
			int row = IndexOfChild(child);
			int top = 0;
			for (int i = first; i < row; i++)
				top += GetChildAt(i).Height;
			for (int i = row; i < first; i++)
				top -= GetChildAt(i).Height;
			return top - offset;
		}
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		ClassText = 1,
		TextVariationPassword = 128
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }
	}

	public class TextPaint : Paint
	{
	}

	public static class TextUtils
	{
		public sealed class TruncateAt
		{
			public static readonly TruncateAt End = new TruncateAt();
		}
	}

	public abstract class Layout : Java.Lang.Object
	{
		public int Width { get; protected set; }
		public int Height { get; protected set; }

		public void Draw(Canvas canvas)
		{
		}

		public sealed class Alignment
		{
			public static readonly Alignment AlignNormal = new Alignment();
		}
	}

	// Wraps the text at the width given, measured as TextView measures it.
	public class StaticLayout : Layout
	{
		public StaticLayout(string source, TextPaint paint, int width, Layout.Alignment align, float spacingmult, float spacingadd, bool includepad)
		{
			int perLine = Math.Max(1, (int)(width / (paint.TextSize / 2)));
			int lines = 0;
			foreach (string paragraph in source.Split('\n'))
				lines += Math.Max(1, (paragraph.Length + perLine - 1) / perLine);
			Width = width;
			Height = (int)Math.Round(lines * paint.TextSize * 1.17f * spacingmult + spacingadd);
		}
	}
}

namespace Android.Webkit
{
	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
		{
		}

		public virtual void OnPageFinished(WebView view, string url)
		{
		}
	}

	// Loads nothing from the network: it keeps the page it was given and tells its client the page started and finished.
	public class WebView : ViewGroup
	{
		WebViewClient client;

		public WebView(Context context) : base(context)
		{
		}

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }
		// The page it was given: its data, or its URL.
		public string Page { get; private set; }

		public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName)
		{
		}

		public void SetInitialScale(int scaleInPercent)
		{
		}

		public void SetWebViewClient(WebViewClient client)
		{
			this.client = client;
		}

		public void LoadUrl(string url)
		{
			if (!url.StartsWith("javascript:"))
				Load(url, url);
		}

		public void LoadData(string data, string mimeType, string encoding)
		{
			Load("data:" + mimeType + "," + data, data);
		}

		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Load(historyUrl ?? "about:blank", data);
		}

		void Load(string url, string page)
		{
			Url = url;
			Page = page;
			UiThread.Post(() =>
			{
				if (client == null)
					return;
				client.OnPageStarted(this, url, null);
				client.OnPageFinished(this, url);
			});
		}
	}
}
