/*
 * Tests the app's remote single-measurement paths against a simulated probe. In one path a
 * SingleStart XML POSTed to /o starts the measurement and later GETs of /o return the result; in
 * the other an order file is opened through an Android view intent and the result is written next
 * to it. Each test gets its own probe, built on a temp copy of the sample values file and stopped
 * in Dispose, and a Telefon that drives the app by tapping and waiting for screen texts. Post
 * sends the start and returns the immediate answer; Ergebnis polls /o until it stops reporting
 * STATE_PENDING.
 */
extern alias sondenStub;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Android.Content;
using sondenStub::Probe;
using Xunit;

namespace A550.Tests
{
    public sealed class FernTest : IDisposable
    {
        /// <summary>
        /// Path.GetTempFileName creates an empty file. The constructor overwrites it with the
        /// edited sample values and Dispose deletes it, so each test works on its own copy that it
        /// may rewrite or delete.
        /// </summary>
        readonly string werte = Path.GetTempFileName();
        readonly Sonde sonde;

        public FernTest()
        {
            // die Sonde braucht 2 s fuer die Einzelmessung
            File.WriteAllText(werte, File.ReadAllText(Sonde.SampleValuesFile).Replace("delay = 0", "delay = 2"));
            sonde = new Sonde(0, werte) { Log = null };
            sonde.Start();
        }

        public void Dispose()
        {
            sonde.Dispose();
            File.Delete(werte);
        }

        /// <summary>
        /// Format string for the start request: {0} takes the fuel id, and the TransmissionId T-1
        /// is what the result checks later look for in the answers.
        /// </summary>
        const string Start = "<SingleStart TransmissionId=\"T-1\"><Version>1.00</Version><FuelId>{0}</FuelId>" +
            "<RequiredMeasurements>REQ_MEAS_BIMSCHV</RequiredMeasurements></SingleStart>";

        /// <summary>
        /// Blocks on .Result and returns the response body whatever the status code, so the tests
        /// see the service's immediate answer, which they expect to be STATE_PENDING while the
        /// measurement still runs.
        /// </summary>
        static string Post(Telefon t, string fuel)
        {
            using (var http = new HttpClient())
                return http.PostAsync("http://127.0.0.1:" + t.Port + "/o", new StringContent(string.Format(Start, fuel), Encoding.UTF8, "text/xml"))
                    .Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Polls /o at most 100 times, 100 ms apart (about 10 s in all). It returns the last body
        /// even if it is still pending, so a measurement that never finishes fails in the caller's
        /// Assert.Contains rather than here.
        /// </summary>
        static string Ergebnis(Telefon t)
        {
            string o = t.Get("/o");
            for (int i = 0; i < 100 && o.Contains("STATE_PENDING"); i++)
            {
                System.Threading.Thread.Sleep(100);
                o = t.Get("/o");
            }
            return o;
        }

        [Fact]
        public void J15_J16_J17_J18_Einzelmessung_im_Hintergrund_per_Web_Service()
        {
            using (var t = new Telefon(Telefon.GespeicherteSonde, sondenPort: sonde.Port))
            {
                // Before any connection /i reports STATE_PENDING; after the measurement it returns
                // the instrument block with the serial number.
                Assert.Contains("STATE_PENDING", t.Get("/i"));
                t.Tippen("VERBINDEN");
                t.Warten("SONDE VERBUNDEN");

                // The POST is answered at once with STATE_PENDING, and the measurement then runs
                // in the background while the app shows it.
                Assert.Contains("STATE_PENDING", Post(t, "FUEL_NAT_GAS"));
                t.Warten("Einzelmessung läuft");
                // The fuel id decides the request code the probe receives: FUEL_NAT_GAS gives 9G2
                // here, FUEL_WOOD 9G13 and FUEL_LPG 9G10 below, and an unknown fuel 9G0 in the
                // FUEL_NONE test.
                Assert.True(sonde.WaitForRequest("9G2", TimeSpan.FromSeconds(5)));
                // With the probe's delay the result is not ready yet, so /o still reports pending
                // right after the request.
                Assert.Contains("STATE_PENDING", t.Get("/o"));

                string o = Ergebnis(t);
                Assert.Contains("TransmissionId=\"T-1\"", o);
                Assert.Contains("<SerialNumber>550-01234</SerialNumber>", o);
                Assert.Contains("<Time>10:31:30</Time>", o);
                Assert.Contains("<CO_Norm Unit=\"UNIT_MG_M3\">15</CO_Norm>", o);
                Assert.Contains("<CO_Dil_Ring Unit=\"UNIT_PPM\">3</CO_Dil_Ring>", o);
                Assert.Contains("Uncertainty=\"1\" EvaluationValue=\"4.3\">5.3</Q_Flue>", o);
                // After the measurement the app returns to the connected screen.
                t.Warten("SONDE VERBUNDEN");
                Assert.Contains("<Instrument xmlns=\"urn:ZIV-schema\"", t.Get("/i"));
                Assert.Contains("<SerialNumber>550-01234</SerialNumber>", t.Get("/i"));

                // ein zweiter Start meldet seinen eigenen Brennstoff
                Post(t, "FUEL_WOOD");
                // A second start on the same connection must use its own fuel: wood gives a
                // solid-fuel result block rather than repeating natural gas.
                Assert.True(sonde.WaitForRequest("9G13", TimeSpan.FromSeconds(5)));
                o = Ergebnis(t);
                Assert.Contains("<Fuel FuelId=\"FUEL_WOOD\"", o);
                Assert.Contains("<SolidMeasurement>", o);

                Post(t, "FUEL_LPG");
                Assert.True(sonde.WaitForRequest("9G10", TimeSpan.FromSeconds(5)));
                Assert.Contains("<Fuel FuelId=\"FUEL_LPG\"", Ergebnis(t));
            }
        }

        [Fact]
        public void J15_nach_Ende_des_Apps_im_selben_Prozess_startet_Web_Service_die_Messung_im_neuen_Bildschirm()
        {
            // The first app is ended and a second Telefon is opened on the same folder without a
            // new process. The POST must then drive the new screen, not the ended one.
            using (var t = new Telefon(Telefon.GespeicherteSonde, sondenPort: sonde.Port))
            {
                t.Beenden();
                using (var t2 = new Telefon(ordner: t.Ordner, sondenPort: sonde.Port, neuerProzess: false))
                {
                    t2.Tippen("VERBINDEN");
                    t2.Warten("SONDE VERBUNDEN");
                    Post(t2, "FUEL_NAT_GAS");
                    t2.Warten("Einzelmessung läuft");
                    Assert.Contains("TransmissionId=\"T-1\"", Ergebnis(t2));
                }
            }
        }

        [Fact]
        public void J15_nicht_verbunden_verbindet_zuerst_unbekannter_Brennstoff_ist_FUEL_NONE()
        {
            using (var t = new Telefon(Telefon.GespeicherteSonde, sondenPort: sonde.Port))
            {
                // The app is not connected here, so the POST alone must make it connect and
                // measure. That is why the wait for the request is longer (10 s), and the unknown
                // fuel id goes out as 9G0.
                Post(t, "FUEL_UNBEKANNT");
                Assert.True(sonde.WaitForRequest("9G0", TimeSpan.FromSeconds(10)));
                Assert.Contains("TransmissionId=\"T-1\"", Ergebnis(t));

                // spaeter von Hand VERBINDEN: nur Geraeteinformationen, keine weitere Einzelmessung
                t.Warten("SONDE VERBUNDEN");
                t.Tippen("<back>");
                // Requests are cleared so the check below sees only what the manual connect sends:
                // the serial number appears, but no 9G single-measurement request is sent.
                sonde.ClearRequests();
                t.Tippen("VERBINDEN");
                t.Warten("550-01234");
                Assert.DoesNotContain(sonde.Requests, r => r.StartsWith("9G"));
            }
        }

        /// <summary>
        /// Config element appended to the stored-probe config to put externally started
        /// measurements into foreground mode; in SetupTest the setup choice Im Vordergrund saves
        /// the same YES value.
        /// </summary>
        const string Vordergrund = "<Betriebsmod_bei_externem_Aufruf>YES</Betriebsmod_bei_externem_Aufruf>";

        [Fact]
        public void J15_Vordergrund_App_vorne_POST_zeigt_Messung_und_STOP_bietet_SENDEN()
        {
            // In foreground mode the POST opens the measurement screen, and the result reaches /o
            // only after the user taps STOP and then SENDEN.
            using (var t = new Telefon(Telefon.GespeicherteSonde + Vordergrund, sondenPort: sonde.Port))
            {
                t.Tippen("VERBINDEN");
                t.Warten("550-01234");
                Post(t, "FUEL_NAT_GAS");
                t.Warten("STOP");
                t.Tippen("STOP");
                t.Tippen("SENDEN");
                Assert.Contains("TransmissionId=\"T-1\"", t.Get("/o"));
            }
        }

        [Fact]
        public void J15_Vordergrund_SENDEN_ohne_Messwert_Web_Service_meldet_Fehler_und_antwortet_weiter()
        {
            File.Delete(werte);     // die Sonde antwortet nicht
            // With no measured value, SENDEN leaves /o answering 500 Internal Server Error instead
            // of a result. The 10 s client timeout turns a hanging service into a failure, and /i
            // must still answer afterwards.
            using (var t = new Telefon(Telefon.GespeicherteSonde + Vordergrund, sondenPort: sonde.Port))
            {
                t.Tippen("VERBINDEN");
                t.Warten("SONDE VERBUNDEN");
                Post(t, "FUEL_NAT_GAS");
                t.Warten("STOP");
                t.Tippen("STOP");
                t.Tippen("SENDEN");
                using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    Assert.Equal(System.Net.HttpStatusCode.InternalServerError, http.GetAsync("http://127.0.0.1:" + t.Port + "/o").Result.StatusCode);
                Assert.Contains("<Instrument", t.Get("/i"));
            }
        }

        string Auftrag(Telefon t)
        {
            string ordner = Path.Combine(t.Ordner, "sdcard", "auftrag");
            Directory.CreateDirectory(ordner);
            string datei = Path.Combine(ordner, "messung.WOEAPP");
            File.WriteAllText(datei, string.Format(Start, "FUEL_NAT_GAS"));
            var i = new Intent(Intent.ActionView);
            i.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(datei)), "*/*");
            Assert.True(PhoneHost.IntentAnApp(i));
            return Path.Combine(ordner, "A550.zivapp");
        }

        [Fact]
        public void J20_WOEAPP_Datei_Einzelmessung_und_Ergebnis_daneben()
        {
            using (var t = new Telefon(Telefon.GespeicherteSonde, sondenPort: sonde.Port))
            {
                string ziv = Auftrag(t);
                // Waits up to about 10 s for the result file to appear.
                for (int i = 0; i < 100 && !File.Exists(ziv); i++)
                    System.Threading.Thread.Sleep(100);
                t.Ruhig();
                Assert.Contains("<Time>10:31:30</Time>", File.ReadAllText(ziv));
                // The app answers by sending a view intent of type zivapp that points at the
                // result file.
                Intent zurueck = PhoneHost.Intents.Last();
                Assert.Equal(Intent.ActionView, zurueck.Action);
                Assert.Equal("zivapp", zurueck.Type);
                Assert.EndsWith("/auftrag/A550.zivapp", zurueck.Data.Path);
            }
        }

        [Fact]
        public void J19_Vordergrund_Faecher_SENDEN_gibt_Mehrpunktergebnis_zurueck()
        {
            // die Sonde meldet auch CO bezogen auf CO2max: das ist kein verduenntes CO
            File.WriteAllText(werte, File.ReadAllText(werte).Replace("69 M 004 12        # COv CO ref. O2, ppm", "69 M 004 12\n72 M 004 30"));
            // The replace drops the trailing note of the channel 69 line and adds a channel 72
            // line with 30. The result must still report CO_Dil 12 from channel 69, not 30.
            using (var t = new Telefon(Telefon.GespeicherteSonde + Vordergrund, sondenPort: sonde.Port))
            {
                string ziv = Auftrag(t);
                t.Warten("O 2 : 3.2 %");
                // COPY followed by the 2 entry stores the values into slot 2, which the result
                // reports as BurnerStage 2, both in the file and on /o.
                t.Tippen("COPY");
                t.Tippen(" 2");
                t.Warten("STOP");
                t.Tippen("STOP");
                t.Tippen("SENDEN");
                // SENDEN sends the app to the background and returns the result through an intent
                // pointing at the zivapp file.
                Assert.True(PhoneHost.ImHintergrund);
                Assert.EndsWith("/auftrag/A550.zivapp", PhoneHost.Intents.Last().Data.Path);
                string datei = File.ReadAllText(ziv);
                Assert.Contains("TransmissionId=\"T-1\"", datei);
                Assert.Contains("<BurnerStage>2</BurnerStage>", datei);
                Assert.Contains("<O2 Unit=\"UNIT_VOL_PERCENT\">3.2</O2>", datei);
                Assert.Contains("<CO_Dil Unit=\"UNIT_PPM\">12</CO_Dil>", datei);
                string o = t.Get("/o");
                Assert.Contains("<BurnerStage>2</BurnerStage>", o);

                // ein zweiter Auftrag, verbunden und im Hintergrund: wieder STOP und SENDEN
                File.Delete(ziv);
                // The earlier result file was deleted, so the read below passes only if this
                // second order writes a new one; the returned path is the same and is not needed.
                Auftrag(t);
                t.Warten("STOP");
                t.Tippen("STOP");
                t.Tippen("SENDEN");
                Assert.Contains("TransmissionId=\"T-1\"", File.ReadAllText(ziv));
            }
        }
    }
}
