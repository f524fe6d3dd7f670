// Stand-in for the Android platform (Mono.Android): the host's part that Android itself does for an app:
// one UI thread, the activity stack and its lifecycle, broadcasts, intents handed to other apps, the storage
// folders under the phone's data folder, the paired Bluetooth devices, and the screen as text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

public static class PhoneHost
{
    public class Geraet
    {
        public string Name;
        public string Adresse;
        public int Port;
        public bool Gekoppelt = true;
    }

    public class Element
    {
        public int Nr;
        public View View;
        public string Text;
        public int Eintrag = -1;
    }

    public static string DatenOrdner = Path.Combine(Directory.GetCurrentDirectory(), "telefon");
    public static int DisplayBreite = 1080;
    public static int DisplayHoehe = 1920;
    public static readonly List<Geraet> Geraete = new List<Geraet>();
    public static bool MailApp = true;          // false: keine App auf dem Telefon nimmt E-Mails an
    public static Assembly AppAssembly;
    public static Application App;

    public static event Action<string> Meldung;
    public static readonly List<string> Meldungen = new List<string>();
    public static readonly List<Intent> Intents = new List<Intent>();
    public static readonly List<Exception> Fehler = new List<Exception>();

    static readonly List<Activity> stapel = new List<Activity>();
    static readonly List<KeyValuePair<BroadcastReceiver, string>> empfaenger = new List<KeyValuePair<BroadcastReceiver, string>>();
    static BlockingCollection<Action> schlange;
    static Thread uiThread;
    static int offen;

    public static bool ImHintergrund { get; private set; }
    public static bool Beendet { get; private set; }
    public static Activity Oben { get { return stapel.Count == 0 ? null : stapel[stapel.Count - 1]; } }

    public static string Ordner(string name)
    {
        string p = Path.Combine(DatenOrdner, name);
        Directory.CreateDirectory(p);
        return p;
    }

    public static void Melden(string text)
    {
        lock (Meldungen) Meldungen.Add(text);
        if (Meldung != null) Meldung(text);
    }

    // Startet das App mit seiner Activity MainLauncher = true
    public static void Starten(Assembly app)
    {
        Type main = Array.Find(app.GetTypes(), t =>
        {
            var a = t.GetCustomAttribute<ActivityAttribute>();
            return a != null && a.MainLauncher;
        });
        AppAssembly = app;
        if (uiThread == null)
        {
            schlange = new BlockingCollection<Action>();
            uiThread = new Thread(UiSchleife) { IsBackground = true, Name = "UI" };
            uiThread.Start();
        }
        Ausfuehren(() =>
        {
            stapel.Clear();
            empfaenger.Clear();
            ImHintergrund = Beendet = false;
            App = new Application();
        });
        Starten(new Intent(App, main), null, -1);
    }

    // Ein anderes App uebergibt dem App einen Intent (z.B. ACTION_VIEW einer Datei)
    public static bool IntentAnApp(Intent intent)
    {
        foreach (Type t in AppAssembly.GetTypes())
            foreach (IntentFilterAttribute f in t.GetCustomAttributes<IntentFilterAttribute>())
                if (Array.IndexOf(f.Actions, intent.Action) >= 0 && intent.Data != null && f.DataScheme == intent.Data.Scheme
                    && System.Text.RegularExpressions.Regex.IsMatch(intent.Data.Path, "^" + f.DataPathPattern + "$"))
                {
                    intent.Komponente = t;
                    intent.AddFlags(ActivityFlags.NewTask);
                    Starten(intent, null, -1);
                    return true;
                }
        return false;
    }

    static void UiSchleife()
    {
        foreach (Action a in schlange.GetConsumingEnumerable())
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                // An exception in the app is recorded and the UI loop keeps running, unlike
                // Android, where an uncaught exception on the main thread ends the app.
                lock (Fehler) Fehler.Add(e);
                Melden("Fehler im App: " + e);
            }
            finally
            {
                Interlocked.Decrement(ref offen);
            }
        }
    }

    public static void AufUiThread(Action a)
    {
        if (Thread.CurrentThread == uiThread)
            a();
        else
            AufUiThreadSpaeter(a);
    }

    public static void AufUiThreadSpaeter(Action a)
    {
        Interlocked.Increment(ref offen);
        schlange.Add(a);
    }

    public static T Ausfuehren<T>(Func<T> f)
    {
        T wert = default(T);
        Ausfuehren(() => { wert = f(); });
        return wert;
    }

    public static void Ausfuehren(Action a)
    {
        if (Thread.CurrentThread == uiThread)
        {
            a();
            return;
        }
        Exception fehler = null;
        using (var fertig = new ManualResetEventSlim())
        {
            AufUiThreadSpaeter(() =>
            {
                try { a(); }
                catch (Exception e) { fehler = e; }
                finally { fertig.Set(); }
            });
            fertig.Wait();
        }
        if (fehler != null)
        {
            lock (Fehler) Fehler.Add(fehler);
            Melden("Fehler im App: " + fehler);
        }
    }

    // Wartet, bis der UI-Thread nichts mehr zu tun hat
    public static bool WarteBisRuhig(int ms = 10000)
    {
        var ende = DateTime.Now.AddMilliseconds(ms);
        int ruhig = 0;
        while (DateTime.Now < ende)
        {
            ruhig = Volatile.Read(ref offen) == 0 ? ruhig + 1 : 0;
            if (ruhig >= 3)
                return true;
            Thread.Sleep(10);
        }
        return false;
    }

    internal static void Starten(Intent intent, Activity aufrufer, int requestCode)
    {
        if (intent.Action == Intent.ActionChooser)
        {
            // die Auswahl des Systems: gibt den Intent an die gewaehlte App oder meldet, dass keine ihn annimmt
            intent = (Intent)intent.Extras[Intent.ExtraIntent];
            if (!AppFuer(intent))
            {
                Melden("Auswahl: Keine App kann diese Aktion ausführen");
                return;
            }
        }
        if (intent.Komponente == null && !AppFuer(intent))
            throw new ActivityNotFoundException("No Activity found to handle Intent { " + Beschreiben(intent) + " }");
        AufUiThreadSpaeter(() =>
        {
            if (intent.Komponente == null)
            {
                lock (Intents) Intents.Add(intent);
                Melden("Intent an andere App: " + Beschreiben(intent));
                return;
            }
            if ((intent.Flags & ActivityFlags.NewTask) != 0 && stapel.Exists(a => a.GetType() == intent.Komponente))
            {
                AppOeffnen();
                return;
            }
            var neu = (Activity)Activator.CreateInstance(intent.Komponente);
            neu.Intent = intent;
            neu.aufrufer = aufrufer;
            neu.requestCodeFuerAufrufer = requestCode;
            // The activity below is only paused here and is never stopped while covered, unlike
            // Android, which also stops it once the new activity is shown.
            if (Oben != null)
                Oben.Pausieren();
            if (ImHintergrund)
            {
                ImHintergrund = false;
                Melden("App im Vordergrund");
            }
            stapel.Add(neu);
            neu.Erzeugen();
            // OnStart runs even when OnCreate already called Finish, and the later Beenden still
            // calls OnStop; Android goes straight from onCreate to onDestroy in that case.
            neu.Starten();
            if (!neu.finishing)
                neu.Fortsetzen();
        });
    }

    static bool AppFuer(Intent intent)
    {
        return MailApp || (intent.Action != Intent.ActionSend && intent.Action != Intent.ActionSendMultiple);
    }

    internal static void Beenden(Activity a)
    {
        a.finishing = true;
        AufUiThreadSpaeter(() =>
        {
            if (!stapel.Contains(a))
                return;
            bool warOben = a == Oben;
            a.Pausieren();
            stapel.Remove(a);
            if (a.requestCodeFuerAufrufer >= 0 && a.aufrufer != null && stapel.Contains(a.aufrufer))
                a.aufrufer.Ergebnis(a.requestCodeFuerAufrufer, a.ergebnis, a.ergebnisDaten);
            if (warOben && Oben != null && !ImHintergrund)
            {
                Oben.Neustarten();
                Oben.Starten();
                Oben.Fortsetzen();
            }
            a.Stoppen();
            a.Zerstoeren();
            if (stapel.Count == 0)
            {
                Beendet = true;
                Melden("App beendet");
            }
        });
    }

    internal static void InDenHintergrund()
    {
        AufUiThread(() =>
        {
            if (ImHintergrund || Oben == null)
                return;
            ImHintergrund = true;
            Oben.Pausieren();
            Oben.Stoppen();
            Melden("App in den Hintergrund verschoben");
        });
    }

    // Der Benutzer holt das App wieder nach vorne (Symbol des Apps)
    public static void AppOeffnen()
    {
        AufUiThread(() =>
        {
            if (!ImHintergrund || Oben == null)
                return;
            ImHintergrund = false;
            Melden("App im Vordergrund");
            Oben.Neustarten();
            Oben.Starten();
            Oben.Fortsetzen();
        });
    }

    public static void Zurueck()
    {
        Ausfuehren(() =>
        {
            if (!ImHintergrund && Oben != null)
                Oben.Finish();
        });
    }

    /// <summary>
    /// Unregistering a receiver that was never registered does nothing here, whereas Android throws
    /// for it.
    /// </summary>
    internal static void Empfaenger(BroadcastReceiver r, string action, bool dazu)
    {
        if (dazu)
            empfaenger.Add(new KeyValuePair<BroadcastReceiver, string>(r, action));
        else
            empfaenger.RemoveAll(e => e.Key == r);
    }

    /// <summary>
    /// Delivers at once on the calling thread, and only to receivers whose single registered action
    /// equals the intent's action; Android queues broadcasts and delivers them on the main thread.
    /// </summary>
    internal static void Senden(Intent intent)
    {
        foreach (var e in empfaenger.ToArray())
            if (e.Value == intent.Action)
                e.Key.OnReceive(App, intent);
    }

    static string Beschreiben(Intent i)
    {
        var sb = new StringBuilder();
        sb.Append("action=").Append(i.Action);
        if (i.Type != null) sb.Append(", type=").Append(i.Type);
        if (i.Data != null) sb.Append(", data=").Append(i.Data);
        foreach (var e in i.Extras)
        {
            sb.Append(", ").Append(e.Key).Append('=');
            if (e.Value is System.Collections.IEnumerable && !(e.Value is string))
            {
                var teile = new List<string>();
                foreach (object o in (System.Collections.IEnumerable)e.Value) teile.Add(Convert.ToString(o));
                sb.Append('[').Append(string.Join(", ", teile)).Append(']');
            }
            else
                sb.Append(e.Value);
        }
        return sb.ToString();
    }

    // ---------------- Bildschirm als Text ----------------

    public static List<Element> Bildschirm()
    {
        return Ausfuehren(() =>
        {
            var liste = new List<Element>();
            Activity a = Oben;
            if (a == null || ImHintergrund || a.inhalt == null)
                return liste;
            Anordnen(a.inhalt, DisplayBreite, DisplayHoehe);
            Sammeln(a.inhalt, liste);
            return liste;
        });
    }

    public static string BildschirmText()
    {
        var sb = new StringBuilder();
        if (Beendet) return "(App beendet)\n";
        if (ImHintergrund) return "(App im Hintergrund)\n";
        Activity a = Ausfuehren(() => Oben);
        if (a == null) return "(kein Bildschirm)\n";
        sb.Append("=== ").Append(a.GetType().Name);
        if (!string.IsNullOrEmpty(a.Title)) sb.Append(": ").Append(a.Title);
        sb.Append(" ===\n");
        foreach (Element e in Bildschirm())
        {
            string text = e.View is Android.Webkit.WebView ? e.Text.Replace("\n", "\n    ") : e.Text.Replace("\r\n", " / ").Replace("\n", " / ");
            var cb = e.View as CompoundButton;
            if (cb != null)
                text = (cb.Checked ? "(x) " : "( ) ") + text;
            if (e.Nr > 0)
                sb.Append('[').Append(e.Nr).Append("] ").Append(text).Append(e.View.Enabled ? "" : "  (gesperrt)");
            else
                sb.Append("    ").Append(text);
            sb.Append('\n');
        }
        return sb.ToString();
    }

    static void Anordnen(View v, int w, int h)
    {
        var lp = v.LayoutParameters;
        // A negative width, which covers both MatchParent and WrapContent, takes the parent's full
        // width, and a wrap-content text view gets twice its text size plus one as height
        // (TextSize 20 gives 41 in a taller parent); Android instead measures wrap-content views
        // by their content.
        int vw = lp == null || lp.Width < 0 ? w : lp.Width;
        int vh = lp == null || lp.Height == ViewGroup.LayoutParams.MatchParent ? h : lp.Height;
        if (vh < 0)
            vh = v is TextView ? Math.Min(h, (int)(((TextView)v).TextSize * 2) + 1) : h;
        v.GroesseSetzen(vw, vh);
        foreach (View k in v.kinder)
            Anordnen(k, vw, vh);
    }

    static void Sammeln(View v, List<Element> liste)
    {
        if (v.Visibility != ViewStates.Visible)
            return;
        v.Zeichnen();
        string text = string.Join(" ", v.gezeichnet);
        var web = v as Android.Webkit.WebView;
        if (web != null)
            text = web.Url ?? WebText(web.Daten ?? "");
        bool tippbar = v is EditText || v is CompoundButton || (v.HatKlick && !(v is AdapterView));
        if (tippbar || text.Length > 0)
            liste.Add(new Element { Nr = tippbar ? Nummer(liste) : 0, View = v, Text = text });
        var lv = v as ListView;
        if (lv != null && lv.Adapter != null)
            for (int i = 0; i < lv.Adapter.Count; i++)
                liste.Add(new Element { Nr = Nummer(liste), View = v, Text = lv.Adapter.Zeile(i), Eintrag = i });
        foreach (View k in v.kinder)
            Sammeln(k, liste);
    }

    // Der Text einer HTML-Seite, ein Absatz je Zeile
    static string WebText(string html)
    {
        string t = System.Text.RegularExpressions.Regex.Replace(html, "<(style|script|head)[^>]*>.*?</\\1>", "", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        t = System.Text.RegularExpressions.Regex.Replace(t, "\\s+", " ");
        t = System.Text.RegularExpressions.Regex.Replace(t, "<(br|/?p|/?h\\d|li|/?ul|/?ol|/?div|tr)\\b[^>]*>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        t = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(t, "<[^>]*>", ""));
        return System.Text.RegularExpressions.Regex.Replace(t, " *\n[\\s]*", "\n").Trim();
    }

    static int Nummer(List<Element> liste)
    {
        int n = 0;
        foreach (Element e in liste) n = Math.Max(n, e.Nr);
        return n + 1;
    }

    static Element Suchen(int nr)
    {
        Element e = Bildschirm().Find(x => x.Nr == nr);
        if (e == null) throw new ArgumentException("Kein Element " + nr + " auf dem Bildschirm");
        return e;
    }

    public static void Tippen(int nr)
    {
        Element e = Suchen(nr);
        Ausfuehren(() =>
        {
            if (e.Eintrag >= 0)
                ((AdapterView)e.View).EintragTippen(e.Eintrag, e.Text);
            else if (e.View.OnTouchEvent(new MotionEvent(MotionEventActions.Down)))
                e.View.OnTouchEvent(new MotionEvent(MotionEventActions.Up));
        });
    }

    public static void Halten(int nr)
    {
        Element e = Suchen(nr);
        Ausfuehren(() => { if (e.View.Enabled) e.View.PerformLongClick(); });
    }

    public static void Eingeben(int nr, string text)
    {
        Element e = Suchen(nr);
        var et = e.View as EditText;
        if (et == null) throw new ArgumentException("Element " + nr + " ist kein Eingabefeld");
        if (((int)et.InputType & 0x0F) == 0)
            throw new ArgumentException("Feld " + nr + " zeigt keine Tastatur (InputType ohne Klasse)");
        Ausfuehren(() =>
        {
            // getippt: der Cursor steht hinter dem Getippten, schon wenn das App die Aenderung sieht
            et.RequestFocus();
            et.SetSelection(text.Length);
            et.Text = text;
        });
    }
}
