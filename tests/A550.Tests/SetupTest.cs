/*
 * Drives the setup screens. ImSetup opens them from SERVICE & SUPPORT, and each test changes
 * settings through dialogs and reads the summary lines shaped "value   > label" on the screen. It
 * then ends the app and checks the saved config text.
 */
using System.Linq;
using Xunit;

namespace A550.Tests
{
    public class SetupTest
    {
        /// <summary>
        /// Returns the Telefon undisposed; callers wrap it in using.
        /// </summary>
        static Telefon ImSetup()
        {
            var t = new Telefon();
            t.Tippen("SERVICE & SUPPORT");
            t.Tippen("<setup>");
            return t;
        }

        [Fact]
        public void J14a_Web_Port_80_abgelehnt_hoher_Port_angenommen()
        {
            using (var t = ImSetup())
            {
                t.Tippen("> WEB-Port");
                t.Eingeben(1, "80");
                // Port 80 leaves the dialog's OK button disabled, so the value cannot be
                // confirmed.
                Assert.False(PhoneHost.Bildschirm().Single(e => e.Text == "OK").View.Enabled);

                // ein belegter Port: kein Web-Service, das App laeuft weiter
                int belegt = Telefon.FreierPort(49152);
                // Another listener holds the port while the app tries to use it. The app must keep
                // running and still show the port as set.
                var andere = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, belegt);
                andere.Start();
                t.Eingeben(1, belegt.ToString());
                t.Tippen("OK");
                // The pause lets the app try the busy port before the listener releases it.
                System.Threading.Thread.Sleep(500);
                andere.Stop();
                Assert.Contains(belegt + "   > WEB-Port", t.Bildschirm);

                t.Tippen("> WEB-Port");
                int neu = Telefon.FreierPort(belegt + 1);
                t.Eingeben(1, neu.ToString());
                t.Tippen("OK");
                // A port that is not held is then accepted, and the web service answers /i on it.
                // After the app ends, the port is saved as WEB_PortNr.
                Assert.Contains(neu + "   > WEB-Port", t.Bildschirm);
                using (var http = new System.Net.Http.HttpClient())
                    Assert.Contains("<Instrument", http.GetStringAsync("http://127.0.0.1:" + neu + "/i").Result);
                t.Beenden();
                Assert.Contains("<WEB_PortNr>" + neu + "</WEB_PortNr>", t.Konfig);
            }
        }

        [Fact]
        public void J14_Dialoge_OK_uebernimmt_Abbruch_verwirft()
        {
            // Each dialog's OK applies its value. The second Kopfzeilen edit ends with ABBRECHEN,
            // so the summary and config keep the first text.
            using (var t = ImSetup())
            {
                t.Tippen("> Betriebsmodus");
                t.Tippen("Im Vordergrund");
                t.Tippen("OK");
                t.Tippen("> Dauer der Grafik");
                t.Tippen("10 Minuten");
                t.Tippen("OK");
                t.Tippen("> Datei-Format");
                t.Tippen("(CSV)");
                // After tapping (CSV) and then PDF both formats are on: the summary reads CSV, PDF
                // and both config flags are YES.
                t.Tippen("PDF");
                t.Tippen("OK");
                t.Tippen("> E-Mail-Versand");
                t.Tippen("per E-Mail");
                t.Eingeben(2, "pruefer@firma.example");
                t.Tippen("OK");
                t.Tippen("> Kopfzeilen");
                t.Eingeben(1, "Heizungsbau Muster");
                t.Tippen("OK");
                t.Tippen("> Kopfzeilen");
                t.Eingeben(1, "verworfen");
                t.Tippen("ABBRECHEN");
                string b = t.Bildschirm;
                Assert.Contains("Vordergrund   > Betriebsmodus", b);
                Assert.Contains("10 Minuten   > Dauer der Grafik", b);
                Assert.Contains("CSV, PDF   > Datei-Format", b);
                Assert.Contains("pruefer@firma.example   > E-Mail-Versand", b);
                Assert.Contains("Heizungsbau Muster   > Kopfzeilen", b);

                // The config is read after Beenden. In it, Im Vordergrund is saved as YES, 10
                // Minuten as DiagrammWertAnzahl 601, the per E-Mail choice sets MailAnhang, and
                // the first header line goes to RowPdf_0.
                t.Beenden();
                string k = t.Konfig;
                Assert.Contains("<Betriebsmod_bei_externem_Aufruf>YES<", k);
                Assert.Contains("<DiagrammWertAnzahl>601<", k);
                Assert.Contains("<CSV>YES</CSV>", k);
                Assert.Contains("<PDF>YES</PDF>", k);
                Assert.Contains("<MeasureMail>pruefer@firma.example<", k);
                Assert.Contains("<MailAnhang>YES<", k);
                Assert.Contains("<RowPdf_0>Heizungsbau Muster<", k);
            }
        }
    }
}
