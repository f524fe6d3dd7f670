// Stand-in for the Android platform (Mono.Android): Android.App and Android.Content, with the host's part
// (activity stack and lifecycle, intents to other apps, storage folders) done by PhoneHost.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataMimeType { get; set; }
        public string DataPathPattern { get; set; }
        public string DataHost { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }
    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }
    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context { get { return PhoneHost.App; } }
    }

    public abstract class Service : Android.Content.Context
    {
        /// <summary>
        /// Returns NotSticky by default in this stub, unlike Android, whose Service returns Sticky
        /// when not overridden.
        /// </summary>
        public virtual StartCommandResult OnStartCommand(Android.Content.Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.NotSticky;
        }

        public virtual void OnDestroy()
        {
        }

        public abstract Android.OS.IBinder OnBind(Android.Content.Intent intent);
    }

    public class Activity : Android.Content.Context
    {
        internal Android.Views.View inhalt;
        internal int requestCodeFuerAufrufer = -1;
        internal Activity aufrufer;
        internal Result ergebnis = Result.Canceled;
        internal Android.Content.Intent ergebnisDaten;
        internal bool laeuft;
        internal bool finishing;

        public Android.Content.Intent Intent { get; set; }
        public string Title { get; set; }
        public Android.Graphics.Color TitleColor { get; set; }
        public bool IsFinishing { get { return finishing; } }
        public Application Application { get { return PhoneHost.App; } }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) { }

        internal void Erzeugen() { OnCreate(null); }
        internal void Starten() { OnStart(); }
        internal void Neustarten() { OnRestart(); }
        internal void Fortsetzen() { laeuft = true; OnResume(); }
        internal void Pausieren() { if (laeuft) { laeuft = false; OnPause(); } }
        internal void Stoppen() { OnStop(); }
        internal void Zerstoeren() { OnDestroy(); }
        internal void Ergebnis(int requestCode, Result resultCode, Android.Content.Intent data) { OnActivityResult(requestCode, resultCode, data); }

        public virtual void Finish()
        {
            PhoneHost.Beenden(this);
        }

        public void SetContentView(Android.Views.View view)
        {
            inhalt = view;
        }

        public void StartActivityForResult(Type type, int requestCode)
        {
            PhoneHost.Starten(new Android.Content.Intent(this, type), this, requestCode);
        }

        public void StartActivityForResult(Android.Content.Intent intent, int requestCode)
        {
            PhoneHost.Starten(intent, this, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            ergebnis = resultCode;
            ergebnisDaten = null;
        }

        public void SetResult(Result resultCode, Android.Content.Intent data)
        {
            ergebnis = resultCode;
            ergebnisDaten = data;
        }

        public void RunOnUiThread(Action action)
        {
            PhoneHost.AufUiThread(action);
        }

        /// <summary>
        /// Ignores nonRoot and always returns true in this stub; on Android, with nonRoot false the
        /// call only moves the task when this activity is its root and returns false otherwise.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            PhoneHost.InDenHintergrund();
            return true;
        }

        /// <summary>
        /// Always returns true and changes nothing in this stub, while Android applies the
        /// requested window feature and returns whether it is supported.
        /// </summary>
        public bool RequestWindowFeature(Android.Views.WindowFeatures featureId)
        {
            return true;
        }

        /// <summary>
        /// Empty in this stub, so no progress indicator is shown, unlike Android.
        /// </summary>
        public void SetProgressBarIndeterminateVisibility(bool visible)
        {
        }

        public void SetTitle(int titleId)
        {
            Title = Resources.GetText(titleId);
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string WindowService = "window";

        public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Instanz; } }
        public Android.Content.Res.AssetManager Assets { get { return Android.Content.Res.AssetManager.Instanz; } }
        public Context ApplicationContext { get { return PhoneHost.App; } }
        public Java.IO.File FilesDir { get { return new Java.IO.File(PhoneHost.Ordner("files")); } }
        public Android.Content.PM.ApplicationInfo ApplicationInfo
        {
            get { return new Android.Content.PM.ApplicationInfo { DataDir = PhoneHost.Ordner("data") }; }
        }

        public void StartActivity(Type type)
        {
            PhoneHost.Starten(new Intent(this, type), this as Android.App.Activity, -1);
        }

        public void StartActivity(Intent intent)
        {
            PhoneHost.Starten(intent, this as Android.App.Activity, -1);
        }

        /// <summary>
        /// Knows only these two names and builds a new object per call in this stub; Android
        /// returns services for many more names.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name)
        {
            if (name == WindowService)
                return new Android.Views.WindowManager();
            if (name == InputMethodService)
                return new Android.Views.InputMethods.InputMethodManager();
            return null;
        }

        /// <summary>
        /// Always returns null in this stub and registers only the filter's single action; Android
        /// returns a matching sticky broadcast if one exists.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            PhoneHost.Empfaenger(receiver, filter.Action, true);
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            PhoneHost.Empfaenger(receiver, null, false);
        }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000, SingleTop = 0x20000000 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        public readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context context, Type type) { Komponente = type; }
        public Intent(Context context, Java.Lang.Class type) { Komponente = type.Typ; }

        public Type Komponente { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Scheme { get { return Data == null ? null : Data.Scheme; } }

        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { Extras[name] = value; return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<Android.OS.IParcelable> value) { Extras[name] = value; return this; }
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            return chooser;
        }

        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public int GetIntExtra(string name, int defaultValue)
        {
            object o;
            return Extras.TryGetValue(name, out o) && o is int ? (int)o : defaultValue;
        }

        public Java.Lang.Object GetParcelableExtra(string name)
        {
            object o;
            return Extras.TryGetValue(name, out o) ? o as Java.Lang.Object : null;
        }

        public string[] GetStringArrayExtra(string name)
        {
            object o;
            return Extras.TryGetValue(name, out o) ? o as string[] : null;
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        public string Action { get; private set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, KeyboardHidden = 0x20, NavigationHidden = 0x40, ScreenSize = 0x400 }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string DataDir { get; set; }
    }
}
