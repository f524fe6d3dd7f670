// Stand-in for the Android platform (Mono.Android): Android.OS, Android.Net, Android.Content.Res, Android.Util,
// Android.Text and the namespaces the app only imports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object { }
    public interface IBinder : Android.Runtime.IJavaObject { }
    public interface IParcelable : Android.Runtime.IJavaObject { }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory { get { return new Java.IO.File(PhoneHost.Ordner("sdcard")); } }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(Path.Combine(PhoneHost.Ordner("sdcard"), type));
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly System.Uri uri;

        Uri(string s) { uri = new System.Uri(s); }

        public static Uri FromFile(Java.IO.File file) { return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri); }

        public string Scheme { get { return uri.Scheme; } }
        public string Path { get { return System.Uri.UnescapeDataString(uri.AbsolutePath); } }
        public string EncodedPath { get { return uri.AbsolutePath; } }
        public string LastPathSegment { get { return System.IO.Path.GetFileName(Path); } }
        public override string ToString() { return uri.AbsoluteUri; }
    }
}

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instanz = new AssetManager();
    }

    public sealed class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instanz = new Resources();
        Dictionary<string, string> texte;

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            // Platzhalter: ein leeres Bild mit dem Namen der Ressource, gezeichnet wird nichts
            var bild = Android.Graphics.Bitmap.CreateBitmap(64, 64, Android.Graphics.Bitmap.Config.Argb8888);
            bild.Name = Name("Drawable", id);
            return new Android.Graphics.Drawables.BitmapDrawable(bild);
        }

        public string GetText(int id)
        {
            string name = Name("String", id);
            if (texte == null)
                texte = LeseStrings(PhoneHost.AppAssembly);
            string text;
            if (!texte.TryGetValue(name, out text))
                throw new NotFoundException("String resource " + name);
            return text;
        }

        // Der Name einer Ressourcen-ID aus der Klasse Resource des Apps
        static string Name(string art, int id)
        {
            Assembly app = PhoneHost.AppAssembly;
            Type r = app == null ? null : Array.Find(app.GetTypes(), t => t.Name == art && t.DeclaringType != null && t.DeclaringType.Name == "Resource");
            if (r != null)
                foreach (FieldInfo f in r.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (f.IsLiteral && (int)f.GetRawConstantValue() == id)
                        return f.Name;
            throw new NotFoundException(art + " resource ID #0x" + id.ToString("x"));
        }

        static Dictionary<string, string> LeseStrings(Assembly app)
        {
            var d = new Dictionary<string, string>();
            // The first embedded file whose name ends in strings.xml is the only source, with no
            // per-locale or per-configuration choice as on Android.
            string res = Array.Find(app.GetManifestResourceNames(), n => n.EndsWith("strings.xml"));
            if (res == null)
                return d;
            var doc = new XmlDocument();
            using (Stream s = app.GetManifestResourceStream(res))
                doc.Load(s);
            foreach (XmlElement e in doc.SelectNodes("/resources/string"))
                d[e.GetAttribute("name")] = e.InnerText;
            return d;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject { }
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int HeightPixels { get; set; }
        public int WidthPixels { get; set; }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 1, ClassNumber = 2, TextVariationEmailAddress = 0x20 }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text) { Text = text; }
        public string Text { get; private set; }
    }
}

namespace Android.Text.Method { sealed class Namensraum { } }
namespace Android.Provider { sealed class Namensraum { } }
namespace Android.Database { sealed class Namensraum { } }
namespace Android.Preferences { sealed class Namensraum { } }
namespace Android.Telephony { sealed class Namensraum { } }
namespace Android.Print { sealed class Namensraum { } }
