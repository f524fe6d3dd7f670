// Stand-in for the Android platform (Mono.Android): Android.Views. Views keep their state in memory; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum WindowFeatures { IndeterminateProgress = 5 }
    [Flags]
    public enum SoftInput { StateHidden = 2 }
    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 0x10, Center = 0x11,
        Top = 0x30, Bottom = 0x50, Start = 0x800003, End = 0x800005
    }

    public enum MotionEventActions
    {
        Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6,
        HoverMove = 7, Scroll = 8, HoverEnter = 9, HoverExit = 10, Mask = 0xFF
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        internal MotionEvent(MotionEventActions action) { Action = action; }
        public MotionEventActions Action { get; private set; }
    }

    sealed class FensterToken : Java.Lang.Object, Android.OS.IBinder { }

    public class View : Java.Lang.Object
    {
        internal readonly List<View> kinder = new List<View>();
        internal View eltern;
        internal List<string> gezeichnet = new List<string>();
        int breite, hoehe;
        float x, y;
        Android.OS.IBinder fenster = new FensterToken();

        public View(Context context) { Context = context; }
        public View(Context context, Android.Util.IAttributeSet attrs) : this(context) { }
        public View(Context context, Android.Util.IAttributeSet attrs, int defStyle) : this(context) { }

        public Context Context { get; private set; }
        public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Instanz; } }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int Width { get { return breite; } }
        public int Height { get { return hoehe; } }
        public bool Enabled { get; set; } = true;
        public bool Pressed { get; set; }
        public bool Clickable { get; set; }
        public ViewStates Visibility { get; set; }
        public bool IsFocused { get; private set; }
        public Android.OS.IBinder WindowToken { get { return fenster; } }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int ScrollY { get; private set; }
        int ScrollX;
        public bool DrawingCacheEnabled { get; set; }
        /// <summary>
        /// Each read gives a new blank bitmap of at least 1 by 1, whether or not the cache was
        /// enabled or built, while Android hands back the view's rendered pixels.
        /// </summary>
        public Bitmap DrawingCache { get { return Bitmap.CreateBitmap(Math.Max(1, breite), Math.Max(1, hoehe), Bitmap.Config.Argb8888); } }

        public event EventHandler Click;
        public event EventHandler LongClick;

        internal bool HatKlick { get { return Click != null || LongClick != null; } }

        public void SetBackgroundColor(Color color) { }
        public void SetBackgroundResource(int resid) { }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void Invalidate() { }
        public void BuildDrawingCache() { }
        public void BuildDrawingCache(bool autoScale) { }
        public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
        public float GetX() { return x; }
        public void SetX(float x) { this.x = x; }
        public float GetY() { return y; }
        public void SetY(float y) { this.y = y; }
        public void GetDrawingRect(Rect outRect) { outRect.Set(ScrollX, ScrollY, ScrollX + breite, ScrollY + hoehe); }

        /// <summary>
        /// Always takes focus and returns true, even for a hidden or non-focusable view, where
        /// Android refuses and returns false.
        /// </summary>
        public bool RequestFocus()
        {
            View w = this;
            while (w.eltern != null) w = w.eltern;
            w.FokusWeg();
            IsFocused = true;
            return true;
        }

        void FokusWeg()
        {
            IsFocused = false;
            foreach (View k in kinder) k.FokusWeg();
        }

        public bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public bool PerformLongClick()
        {
            if (LongClick == null) return false;
            LongClick(this, EventArgs.Empty);
            return true;
        }

        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // An enabled view claims every touch and clicks on any Up, even with no Down before it
            // or with Clickable unset, while Android returns false for a view that is neither
            // clickable nor long-clickable.
            if (!Enabled) return Clickable || HatKlick;
            if (e.Action == MotionEventActions.Down) Pressed = true;
            else if (e.Action == MotionEventActions.Up)
            {
                Pressed = false;
                Tippen();
            }
            return true;
        }

        internal virtual void Tippen() { PerformClick(); }

        internal void GroesseSetzen(int w, int h)
        {
            if (w == breite && h == hoehe) return;
            int ow = breite, oh = hoehe;
            breite = w; hoehe = h;
            OnSizeChanged(w, h, ow, oh);
        }

        internal void Zeichnen()
        {
            var c = new Canvas();
            OnDraw(c);
            gezeichnet = c.Texte;
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public ViewGroup(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }

        public void AddView(View child)
        {
            // Android reports this case with Java's IllegalStateException rather than
            // InvalidOperationException.
            if (child.eltern != null) throw new InvalidOperationException("The specified child already has a parent.");
            child.eltern = this;
            kinder.Add(child);
        }

        public void AddView(View child, LayoutParams lp)
        {
            child.LayoutParameters = lp;
            AddView(child);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// Rotation follows only the shape of the display, so 1280x800 gives Rotation90, while
        /// Android counts from the device's natural orientation, where a landscape-first tablet at
        /// rest reports Rotation0.
        /// </summary>
        public SurfaceOrientation Rotation { get { return PhoneHost.DisplayBreite > PhoneHost.DisplayHoehe ? SurfaceOrientation.Rotation90 : SurfaceOrientation.Rotation0; } }
        public void GetRectSize(Rect outSize) { outSize.Set(0, 0, PhoneHost.DisplayBreite, PhoneHost.DisplayHoehe); }
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics) { outMetrics.WidthPixels = PhoneHost.DisplayBreite; outMetrics.HeightPixels = PhoneHost.DisplayHoehe; }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get { return new Display(); } }
    }
}

namespace Android.Views.InputMethods
{
    public enum ShowFlags { Implicit = 1, Forced = 2 }
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        public bool ShowSoftInput(Android.Views.View view, ShowFlags flags) { return true; }
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) { return true; }
    }
}
