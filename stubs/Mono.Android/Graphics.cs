// Stand-in for the Android platform (Mono.Android): Android.Graphics. Nothing is drawn (a renderer is not rebuilt):
// a Canvas keeps the texts drawn on it, which is what the phone prints as the screen.
using System;
using System.Collections.Generic;

namespace Android.Graphics
{
    public struct Color
    {
        public byte A, R, G, B;

        public Color(int r, int g, int b) : this(255, r, g, b) { }
        public Color(int a, int r, int g, int b) { A = (byte)a; R = (byte)r; G = (byte)g; B = (byte)b; }

        public static Color Rgb(int r, int g, int b) { return new Color(r, g, b); }
        public static Color Argb(int a, int r, int g, int b) { return new Color(a, r, g, b); }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color Green { get { return new Color(0, 128, 0); } }
        public static Color Beige { get { return new Color(245, 245, 220); } }
        public static Color Bisque { get { return new Color(255, 228, 196); } }

        public static bool operator ==(Color a, Color b) { return a.A == b.A && a.R == b.R && a.G == b.G && a.B == b.B; }
        public static bool operator !=(Color a, Color b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Color && (Color)obj == this; }
        public override int GetHashCode() { return (A << 24) | (R << 16) | (G << 8) | B; }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;

        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }

        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Width() { return Right - Left; }
        public int Height() { return Bottom - Top; }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        /// <summary>
        /// Never reads the asset, while Android loads the font file from it.
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) { return new Typeface(); }
    }

    public class Paint : Java.Lang.Object
    {
        public enum Align { Left, Center, Right }

        public Paint() { TextSize = 12; Color = Color.Black; }
        public Paint(Paint paint)
        {
            Color = paint.Color; TextSize = paint.TextSize; TextAlign = paint.TextAlign; Typeface = paint.Typeface;
        }

        public Color Color { get; set; }
        public float TextSize { get; set; }
        public Align TextAlign { get; set; }
        public Typeface Typeface { get; set; }

        public Typeface SetTypeface(Typeface typeface) { Typeface = typeface; return typeface; }
        public void SetARGB(int a, int r, int g, int b) { Color = new Color(a, r, g, b); }

        // Ungefaehre Masse einer Schrift: Breite 0,55 und Hoehe 0,7 der Schriftgroesse je Zeichen
        public float MeasureText(string text) { return text == null ? 0 : text.Length * TextSize * 0.55f; }

        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            // Bounds come from the rough metrics above, not from the glyphs that Android measures:
            // at size 12, "ab" gives left 0, top -8, right 13, bottom 0.
            bounds.Set(0, (int)(-TextSize * 0.7f), (int)MeasureText(text.Substring(start, end - start)), 0);
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        public enum Config { Argb8888, Rgb565 }
        public enum CompressFormat { Jpeg, Png, Webp }

        public int Width { get; private set; }
        public int Height { get; private set; }
        internal string Name;

        public static Bitmap CreateBitmap(int width, int height, Config config) { return new Bitmap { Width = width, Height = height }; }
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) { return new Bitmap { Width = dstWidth, Height = dstHeight, Name = src.Name }; }

        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream)
        {
            // Writes a blank white image of this size rather than the bitmap's pixels, and Webp
            // comes out as JPEG, where Android encodes the pixels in the asked format.
            BildKodierer.Schreiben(Width, Height, format == CompressFormat.Png, quality, stream);
            return true;
        }
    }

    public class Canvas : Java.Lang.Object
    {
        internal readonly List<string> Texte = new List<string>();

        public Canvas() { }
        /// <summary>
        /// The bitmap is ignored, so nothing drawn here reaches it, unlike Android, where the
        /// canvas draws into that bitmap.
        /// </summary>
        public Canvas(Bitmap bitmap) { }

        public void DrawColor(Color color) { }
        public void DrawARGB(int a, int r, int g, int b) { }
        public void DrawText(string text, float x, float y, Paint paint) { if (!string.IsNullOrEmpty(text)) Texte.Add(text); }
        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { if (bitmap.Name != null) Texte.Add("<" + bitmap.Name + ">"); }
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Graphics.Bitmap bitmap) { Bitmap = bitmap; }
        public Android.Graphics.Bitmap Bitmap { get; private set; }
    }
}

namespace Android.Graphics
{
    // Schreibt ein leeres Bild der Groesse (gezeichnet wird nichts); die Kodierung macht SkiaSharp
    static class BildKodierer
    {
        internal static void Schreiben(int breite, int hoehe, bool png, int qualitaet, System.IO.Stream stream)
        {
            using (var bmp = new SkiaSharp.SKBitmap(breite, hoehe))
            {
                bmp.Erase(SkiaSharp.SKColors.White);
                using (var bild = SkiaSharp.SKImage.FromBitmap(bmp))
                using (var daten = bild.Encode(png ? SkiaSharp.SKEncodedImageFormat.Png : SkiaSharp.SKEncodedImageFormat.Jpeg, qualitaet))
                    daten.SaveTo(stream);
            }
        }
    }
}
