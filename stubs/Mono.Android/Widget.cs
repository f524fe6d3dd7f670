// Stand-in for the Android platform (Mono.Android): Android.Widget and Android.Webkit. Views keep their state in memory.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }

    public class TextView : View
    {
        string text = string.Empty;
        readonly Paint paint = new Paint();

        public TextView(Context context) : base(context) { }
        /// <summary>
        /// Attributes are ignored here, unlike Android, which applies XML attributes in this
        /// constructor.
        /// </summary>
        public TextView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public TextView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                if (TextChanged != null) TextChanged(this, new Android.Text.TextChangedEventArgs(text));
            }
        }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public Paint Paint { get { return paint; } }
        public float TextSize { get { return paint.TextSize; } set { paint.TextSize = value; } }
        public Typeface Typeface { get { return paint.Typeface; } set { paint.Typeface = value; } }
        public GravityFlags Gravity { get; set; }

        /// <summary>
        /// The unit is ignored and the size kept as given, unlike Android, which converts sp or dip
        /// to pixels.
        /// </summary>
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) { paint.TextSize = size; }
        public void SetTextColor(Color color) { paint.Color = color; }
        /// <summary>
        /// The style is dropped, unlike Android, which picks or fakes bold and italic for it.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style) { paint.Typeface = tf; }
        /// <summary>
        /// These size setters do nothing here; in Android they change how the view is measured.
        /// </summary>
        public void SetLines(int lines) { }
        public void SetWidth(int pixels) { }
        public void SetHeight(int pixels) { }
        public void SetMinHeight(int minHeight) { }
        public void SetMaxWidth(int maxpixels) { }

        protected override void OnDraw(Canvas canvas)
        {
            canvas.DrawText(Text, 0, TextSize, paint);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public Android.Text.InputTypes InputType { get; set; } = Android.Text.InputTypes.ClassText;
        public int SelectionStart { get; private set; }
        /// <summary>
        /// Any index is stored unchecked, unlike Android, which throws when it lies outside the
        /// text.
        /// </summary>
        public void SetSelection(int index) { SelectionStart = index; }

        internal override void Tippen() { RequestFocus(); base.Tippen(); }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public abstract class CompoundButton : Button
    {
        bool check;

        protected CompoundButton(Context context) : base(context) { }

        public bool Checked
        {
            get { return check; }
            set
            {
                if (check == value) return;
                check = value;
                if (CheckedChange != null) CheckedChange(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        internal override void Tippen()
        {
            Checked = this is RadioButton || !Checked;
            base.Tippen();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; private set; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public LinearLayout(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }

        public Orientation Orientation { get; set; }
        public void SetGravity(GravityFlags gravity) { }
        public void SetHorizontalGravity(GravityFlags gravity) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }

            public float Weight { get; set; }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public interface IListAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        string Zeile(int position);
    }

    public class ArrayAdapter<T> : Java.Lang.Object, IListAdapter
    {
        readonly List<T> eintraege = new List<T>();

        public ArrayAdapter(Context context, int textViewResourceId) { }

        public int Count { get { return eintraege.Count; } }
        public void Add(T item) { eintraege.Add(item); }
        string IListAdapter.Zeile(int position) { return Convert.ToString(eintraege[position]); }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal void EintragTippen(int position, string text)
        {
            var v = new TextView(Context) { Text = text };
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(v));
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(View view)
            {
                View = view;
            }

            public View View { get; private set; }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context) { }

        public bool StackFromBottom { get; set; }
        public IListAdapter Adapter { get; set; }
    }

    public class Toast : Java.Lang.Object
    {
        string text;

        /// <summary>
        /// The duration is ignored here, and Show prints the text through PhoneHost rather than
        /// showing a toast.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast { text = text }; }
        public void Show() { PhoneHost.Melden("Toast: " + text); }
    }
}

namespace Android.Webkit
{
    public class WebView : Android.Widget.FrameLayout
    {
        public WebView(Context context) : base(context) { }

        public string Url { get; private set; }
        public string Daten { get; private set; }

        /// <summary>
        /// The URL is only recorded, not loaded as Android's WebView would.
        /// </summary>
        public void LoadUrl(string url) { Url = url; Daten = null; }
        public void LoadData(string data, string mimeType, string encoding) { Daten = data; Url = null; }
    }
}
