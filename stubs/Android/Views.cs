// Stand-in for the Xamarin.Android API (Mono.Android): views, their tree and layout, touch, keys and the window.
// Layout is what the app gives: each child at its margins in its parent, sized by its layout parameters.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views.Animations;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	[Flags]
	public enum GravityFlags
	{
		CenterHorizontal = 1,
		Left = 3,
		Right = 5,
		CenterVertical = 16,
		Center = 17,
		Top = 48
	}

	public interface IViewParent
	{
	}

	public class View : Java.Lang.Object
	{
		internal static View focused;
		EventHandler click;

		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; private set; }
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public IViewParent Parent { get; internal set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public bool Clickable { get; set; }
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public string ContentDescription { get; set; }
		public Color DrawingCacheBackgroundColor { get; set; }
		public Drawable Background { get; set; }
		public Animation Animation { get; set; }
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }

		public IBinder WindowToken
		{
			get { return null; }
		}

		public bool HasFocus
		{
			get { return focused == this; }
		}

		public event EventHandler Click
		{
			add
			{
				click += value;
				Clickable = true;
			}
			remove
			{
				click -= value;
			}
		}

		public event EventHandler<TouchEventArgs> Touch;

		public int Left
		{
			get
			{
				ViewGroup g = Parent as ViewGroup;
				return g == null ? 0 : g.ChildLeft(this);
			}
		}

		public int Top
		{
			get
			{
				ViewGroup g = Parent as ViewGroup;
				return g == null ? 0 : g.ChildTop(this);
			}
		}

		public int Width
		{
			get { return Size(true); }
		}

		public int Height
		{
			get { return Size(false); }
		}

		int Size(bool width)
		{
			ViewGroup.LayoutParams lp = LayoutParameters;
			int size = lp == null ? ViewGroup.LayoutParams.WrapContent : width ? lp.Width : lp.Height;
			if (size >= 0)
				return size;
			ViewGroup g = Parent as ViewGroup;
			if (size == ViewGroup.LayoutParams.MatchParent && g != null)
			{
				ViewGroup.MarginLayoutParams m = lp as ViewGroup.MarginLayoutParams;
				int margins = m == null ? 0 : width ? m.LeftMargin + m.RightMargin : m.TopMargin + m.BottomMargin;
				return (width ? g.Width : g.Height) - margins;
			}
			return width ? ContentWidth() : ContentHeight();
		}

		internal virtual int ContentWidth()
		{
			return 0;
		}

		internal virtual int ContentHeight()
		{
			return 0;
		}

		public void GetLocationOnScreen(int[] location)
		{
			location[0] = Left;
			location[1] = Top;
			for (ViewGroup g = Parent as ViewGroup; g != null; g = g.Parent as ViewGroup)
			{
				location[0] += g.Left;
				location[1] += g.Top;
			}
		}

		public void Measure(int widthMeasureSpec, int heightMeasureSpec)
		{
			MeasuredWidth = ContentWidth();
			MeasuredHeight = ContentHeight();
		}

		// A touch goes to the Touch handlers first; unless they leave it unhandled, the view's own handling is skipped.
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (Touch != null)
			{
				TouchEventArgs args = new TouchEventArgs(true, e);
				Touch(this, args);
				if (args.Handled)
					return true;
			}
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!Clickable)
				return false;
			if (e.Action == MotionEventActions.Up)
				PerformClick();
			return true;
		}

		public bool PerformClick()
		{
			if (click == null)
				return false;
			click(this, EventArgs.Empty);
			return true;
		}

		public bool Post(Action action)
		{
			UiThread.Post(action);
			return true;
		}

		public void PostInvalidate()
		{
		}

		public void SetBackgroundColor(Color color)
		{
			PaintDrawable background = new PaintDrawable();
			background.Paint.Color = color;
			Background = background;
		}

		public void SetBackgroundDrawable(Drawable background)
		{
			Background = background;
		}

		public void StartAnimation(Animation animation)
		{
			Animation = animation;
			UiThread.Post(animation.End, animation.Duration);
		}

		public void ClearAnimation()
		{
			Animation = null;
		}

		public bool RequestFocus()
		{
			if (!Focusable)
				return false;
			focused = this;
			return true;
		}

		public void ClearFocus()
		{
			if (focused == this)
				focused = null;
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }
			public MotionEvent Event { get; private set; }
		}
	}

	public class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View>();
		View touchTarget;

		public ViewGroup(Context context) : base(context)
		{
		}

		public int ChildCount
		{
			get { return children.Count; }
		}

		public View GetChildAt(int index)
		{
			return children[index];
		}

		public int IndexOfChild(View child)
		{
			return children.IndexOf(child);
		}

		public void AddView(View child)
		{
			AddView(child, child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));
		}

		public void AddView(View child, LayoutParams layoutParams)
		{
			if (child.Parent != null)
				throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.LayoutParameters = layoutParams;
			child.Parent = this;
			children.Add(child);
		}

		public void RemoveView(View child)
		{
			if (children.Remove(child))
				child.Parent = null;
		}

		public void RemoveAllViews()
		{
			foreach (View child in children)
				child.Parent = null;
			children.Clear();
		}

		internal virtual int ChildLeft(View child)
		{
			MarginLayoutParams m = child.LayoutParameters as MarginLayoutParams;
			return m == null ? 0 : m.LeftMargin;
		}

		internal virtual int ChildTop(View child)
		{
			MarginLayoutParams m = child.LayoutParameters as MarginLayoutParams;
			return m == null ? 0 : m.TopMargin;
		}

		internal override int ContentWidth()
		{
			int width = 0;
			foreach (View child in children)
			{
				if (child.Visibility != ViewStates.Gone && child.LayoutParameters.Width != LayoutParams.MatchParent)
					width = Math.Max(width, ChildLeft(child) + child.Width);
			}
			return width;
		}

		internal override int ContentHeight()
		{
			int height = 0;
			foreach (View child in children)
			{
				if (child.Visibility != ViewStates.Gone && child.LayoutParameters.Height != LayoutParams.MatchParent)
					height = Math.Max(height, ChildTop(child) + child.Height);
			}
			return height;
		}

		// A press goes to the topmost visible child under it that takes it, the rest of the gesture to that child;
		// when no child takes it, the group handles it as a view.
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down)
			{
				touchTarget = null;
				for (int i = children.Count - 1; i >= 0; i--)
				{
					View child = children[i];
					float x = e.GetX() - child.Left;
					float y = e.GetY() - child.Top;
					if (child.Visibility != ViewStates.Visible || x < 0 || y < 0 || x >= child.Width || y >= child.Height)
						continue;
					if (child.DispatchTouchEvent(e.Offset(-child.Left, -child.Top)))
					{
						touchTarget = child;
						return true;
					}
				}
			}
			else if (touchTarget != null)
			{
				View child = touchTarget;
				if (e.Action == MotionEventActions.Up)
					touchTarget = null;
				return child.DispatchTouchEvent(e.Offset(-child.Left, -child.Top));
			}
			return base.DispatchTouchEvent(e);
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }

			public void SetMargins(int left, int top, int right, int bottom)
			{
				LeftMargin = left;
				TopMargin = top;
				RightMargin = right;
				BottomMargin = bottom;
			}
		}
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2
	}

	public class MotionEvent : Java.Lang.Object
	{
		float x, y;

		public MotionEventActions Action { get; private set; }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public float RawX { get; private set; }
		public float RawY { get; private set; }

		// An event at a point of the screen (the host makes them).
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y, RawX = x, RawY = y };
		}

		public float GetX()
		{
			return x;
		}

		public float GetY()
		{
			return y;
		}

		internal MotionEvent Offset(float dx, float dy)
		{
			MotionEvent e = (MotionEvent)MemberwiseClone();
			e.x += dx;
			e.y += dy;
			return e;
		}
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1
	}

	public enum Keycode
	{
		Back = 4
	}

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code)
		{
			Action = action;
			KeyCode = code;
		}

		public KeyEventActions Action { get; private set; }
		public Keycode KeyCode { get; private set; }
	}

	public class GestureDetector : Java.Lang.Object
	{
		readonly IOnGestureListener listener;
		MotionEvent down;

		public GestureDetector(Context context, IOnGestureListener listener)
		{
			this.listener = listener;
		}

		// A press is a tap if it ends where it began, else a fling at the speed it moved.
		public bool OnTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down)
			{
				down = e;
				return listener.OnDown(e);
			}
			if (down == null)
				return false;
			MotionEvent start = down;
			down = null;
			float dx = e.GetX() - start.GetX();
			float dy = e.GetY() - start.GetY();
			if (dx * dx + dy * dy < 64)
				return listener.OnSingleTapUp(e);
			float seconds = Math.Max(1, e.EventTime - start.EventTime) / 1000f;
			return listener.OnFling(start, e, dx / seconds, dy / seconds);
		}

		public interface IOnGestureListener
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
		}
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 128
	}

	public class WindowManagerLayoutParams : Java.Lang.Object
	{
		public WindowManagerFlags Flags { get; set; }
	}

	// The activity's window: its flags, and the root view the activity's content goes into, the size of the screen.
	public class Window : Java.Lang.Object
	{
		public Window(Context context)
		{
			Android.Util.DisplayMetrics screen = context.Resources.DisplayMetrics;
			DecorView = new Android.Widget.FrameLayout(context);
			DecorView.LayoutParameters = new ViewGroup.LayoutParams(screen.WidthPixels, screen.HeightPixels);
		}

		public View DecorView { get; private set; }
		public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();

		public void AddFlags(WindowManagerFlags flags)
		{
			Attributes.Flags |= flags;
		}

		public void ClearFlags(WindowManagerFlags flags)
		{
			Attributes.Flags &= ~flags;
		}
	}
}

namespace Android.Views.Animations
{
	public abstract class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
		public int RepeatCount { get; set; }

		public event EventHandler<AnimationEndEventArgs> AnimationEnd;

		internal void End()
		{
			if (AnimationEnd != null)
				AnimationEnd(this, new AnimationEndEventArgs(this));
		}

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs(Animation animation)
			{
				Animation = animation;
			}

			public Animation Animation { get; private set; }
		}
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation(float fromAlpha, float toAlpha)
		{
		}
	}

	public class ScaleAnimation : Animation
	{
		public ScaleAnimation(float fromX, float toX, float fromY, float toY)
		{
		}
	}

	// Lasts as long as its longest animation unless given a duration.
	public class AnimationSet : Animation
	{
		public AnimationSet(bool shareInterpolator)
		{
		}

		public void AddAnimation(Animation a)
		{
			Duration = Math.Max(Duration, a.Duration);
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags
	{
		None = 0,
		ImplicitOnly = 1
	}

	public enum ShowFlags
	{
		Implicit = 1,
		Forced = 2
	}

	public enum ImeAction
	{
		Done = 6
	}

	// The soft keyboard: the host types into the focused field, so showing or hiding it changes nothing.
	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
		{
			return windowToken != null;
		}

		public bool ShowSoftInput(View view, ShowFlags flags)
		{
			return view.HasFocus;
		}

		public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
		{
		}
	}
}
