using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Xunit;

namespace A550.Tests
{
    // Bootet das App wie das Telefon (stubs/Phone): eigener Datenordner, konfig.xml mit freiem Web-Port
    public sealed class Telefon : IDisposable
    {
        /// <summary>
        /// The per-instance data folder. When Telefon creates it, the folder is temporary and
        /// removed by Dispose; when it is passed in, it belongs to the caller.
        /// </summary>
        public readonly string Ordner;
        /// <summary>
        /// Chosen before the config is written, so the app's web service listens on a port that Get
        /// can reach.
        /// </summary>
        public readonly int Port = FreierPort();
        public const string Adresse = "00:11:22:33:44:55";
        public const string GespeicherteSonde = "<Bt_Sonde_Name>A550 Sonde</Bt_Sonde_Name><Bt_Sonde_Addresse>" + Adresse + "</Bt_Sonde_Addresse>";
        readonly bool neuerOrdner;

        // ordner: Datenordner eines frueheren Starts (dessen konfig.xml bleibt, nur der Port wird frei gewaehlt)
        // neuerProzess = false: das App startet wieder im Prozess des frueheren Starts (dessen statischer Zustand bleibt)
        public Telefon(string konfig = "", string ordner = null, int sondenPort = 0, bool neuerProzess = true)
        {
            // The device list is rebuilt for each phone, and the probe is listed only when a port
            // is given.
            PhoneHost.Geraete.Clear();
            if (sondenPort > 0)
                PhoneHost.Geraete.Add(new PhoneHost.Geraet { Name = "A550 Sonde", Adresse = Adresse, Port = sondenPort });
            // Sets both the current and the default thread culture, so number formats on app
            // threads match the German values the tests expect.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            neuerOrdner = ordner == null;
            PhoneHost.DatenOrdner = Ordner = ordner ?? Path.Combine(Path.GetTempPath(), "a550test_" + Guid.NewGuid().ToString("N"));
            string datei = Path.Combine(PhoneHost.Ordner("files"), "konfig.xml");
            if (neuerOrdner)
                File.WriteAllText(datei, "<tab_konfig><WEB_PortNr>" + Port + "</WEB_PortNr>" + konfig + "</tab_konfig>");
            else
                File.WriteAllText(datei, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(datei), "<WEB_PortNr>\\d+<", "<WEB_PortNr>" + Port + "<"));
            // Shared lists that the app fills are cleared under the same locks that Dispose uses
            // to read them.
            lock (PhoneHost.Meldungen) PhoneHost.Meldungen.Clear();
            lock (PhoneHost.Intents) PhoneHost.Intents.Clear();
            lock (PhoneHost.Fehler) PhoneHost.Fehler.Clear();
            PhoneHost.MailApp = true;
            if (neuerProzess)
                NeuerProzess();
            else
                Port = Konfiguration.web_PortNr;    // der Prozess liest konfig.xml nicht noch einmal
            // NeuerProzess must run before this start, so the app begins from reset static fields.
            PhoneHost.Starten(typeof(S_Activity).Assembly);
            Ruhig();
        }

        // ein neuer Prozess: die statischen Bildschirme und Messwerte des Apps fangen neu an
        static void NeuerProzess()
        {
            S_Activity.konfig_A600 = null;
            S_Activity.pause = Konfiguration.b_MailAnhang = false;
            Array.Clear(Log_mrw.copyStack, 0, Log_mrw.copyStack.Length);
            Konfiguration.singleStart_wiederholen = false;
            Konfiguration.s_Speicherort = "elnero/a550";
            Konfiguration.s_MailAdresse_Messungen = string.Empty;
            Konfiguration.einzelMessungsStatus = EinzelMessungsStatus.Keine;
            Konfiguration.bT_Datentransfer = BT_Datentransfer.Keine;
            // Private static fields are reset by reflection, because the app keeps screen and
            // probe state in them.
            typeof(S_Activity).GetField("BT_State", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, BT.SondeEvents.None);
            foreach (string feld in new[] { "z_messung", "z_diagramm" })
                typeof(S_Activity).GetField(feld, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            typeof(Log_mrw).GetField("letztesWert", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, new OnlineWerte());
            Log_mrw.werte.Clear();
        }

        // ein freier Port, ab 'ab' (0: vom System gewaehlt)
        public static int FreierPort(int ab = 0)
        {
            // With ab = 0 the first bind asks the system for any port, and LocalEndpoint gives the
            // one it chose. A failed bind moves on to the next port number.
            for (int p = ab; ; p++)
            {
                try
                {
                    var l = new TcpListener(IPAddress.Loopback, p);
                    l.Start();
                    p = ((IPEndPoint)l.LocalEndpoint).Port;
                    l.Stop();
                    return p;
                }
                catch (SocketException) { }
            }
        }

        public string Bildschirm { get { Ruhig(); return PhoneHost.BildschirmText(); } }

        public void Ruhig()
        {
            PhoneHost.WarteBisRuhig();
        }

        PhoneHost.Element Element(string text)
        {
            Ruhig();
            // Takes the first element with a number above 0 whose text contains the given text, so
            // a partial text match is enough.
            var e = PhoneHost.Bildschirm().FirstOrDefault(x => x.Nr > 0 && x.Text.Contains(text));
            Assert.True(e != null, "nicht auf dem Bildschirm: " + text + "\n" + PhoneHost.BildschirmText());
            return e;
        }

        public void Tippen(string text)
        {
            PhoneHost.Tippen(Element(text).Nr);
            Ruhig();
        }

        public void Halten(string text)
        {
            PhoneHost.Halten(Element(text).Nr);
            Ruhig();
        }

        public void Eingeben(int nr, string text)
        {
            PhoneHost.Eingeben(nr, text);
            Ruhig();
        }

        public void Zurueck()
        {
            PhoneHost.Zurueck();
            Ruhig();
        }

        public string Get(string pfad)
        {
            using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                return http.GetStringAsync("http://127.0.0.1:" + Port + pfad).Result;
        }

        // wartet, bis der Bildschirm den Text zeigt
        public string Warten(string text, int sekunden = 10)
        {
            // Polls ten times a second, so the default of 10 seconds allows 100 checks before the
            // final assert.
            for (int i = 0; i < sekunden * 10 && !Bildschirm.Contains(text); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Contains(text, Bildschirm);
            return Bildschirm;
        }

        public string Konfig { get { return File.ReadAllText(Path.Combine(Ordner, "files", "konfig.xml")); } }

        // Zurueck bis das App beendet ist (OnDestroy schreibt konfig.xml)
        public void Beenden()
        {
            // Presses back up to 12 times and reopens the app first if it went to the background,
            // since back presses would not reach it there.
            for (int i = 0; i < 12 && !PhoneHost.Beendet; i++)
            {
                if (PhoneHost.ImHintergrund) PhoneHost.AppOeffnen();
                Zurueck();
            }
            Assert.True(PhoneHost.Beendet);
        }

        public void Dispose()
        {
            if (!PhoneHost.Beendet)
                Beenden();
            lock (PhoneHost.Fehler)
                Assert.True(PhoneHost.Fehler.Count == 0, string.Join("\n", PhoneHost.Fehler));
            if (neuerOrdner)
                try { Directory.Delete(Ordner, true); } catch (IOException) { }
        }
    }
}
