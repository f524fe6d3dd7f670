// Stand-in for the Android platform (Mono.Android): the Java.* and Android.Runtime types that the A550 app calls.
using System;
using System.Threading;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class Extensions
    {
        public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject
        {
            // A plain C# cast throws InvalidCastException when the object's .NET type isn't T,
            // whereas Xamarin's JavaCast checks the Java type at runtime.
            return (T)(object)instance;
        }
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        static long naechsterHandle = 0x1000;
        IntPtr handle = new IntPtr(Interlocked.Increment(ref naechsterHandle));

        public IntPtr Handle { get { return handle; } }

        public Class Class { get { return new Class(GetType()); } }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public sealed class Class : Object
    {
        public Class(Type type)
        {
            Typ = type;
        }

        public Type Typ { get; private set; }
    }
}

namespace Java.Lang.Reflect { sealed class Namensraum { } }
namespace Java.Text { sealed class Namensraum { } }


namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string pfad;

        public File(string path)
        {
            pfad = path;
        }

        public string Path { get { return pfad; } }
        public string AbsolutePath { get { return System.IO.Path.GetFullPath(pfad); } }
        public File ParentFile
        {
            get
            {
                string p = System.IO.Path.GetDirectoryName(AbsolutePath);
                return p == null ? null : new File(p);
            }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(pfad) || System.IO.Directory.Exists(pfad);
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(pfad)) { System.IO.File.Delete(pfad); return true; }
            // A non-empty directory throws IOException here, where Java's File.delete returns
            // false.
            if (System.IO.Directory.Exists(pfad)) { System.IO.Directory.Delete(pfad); return true; }
            return false;
        }

        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            System.IO.File.Create(pfad).Dispose();
            return true;
        }

        public string[] List()
        {
            if (!System.IO.Directory.Exists(pfad))
                return null;
            return Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(pfad), e => System.IO.Path.GetFileName(e));
        }

        public override string ToString()
        {
            return pfad;
        }
    }
}
