/*
 * Tests connecting to a simulated probe and the live measurement screens. Each test gets its own
 * probe reading a temp copy of the sample values file. Wert rewrites that copy during the test so
 * the probe reports new values, and Verbunden returns a Telefon already connected to the stored
 * probe, which the caller must dispose. Checks go against screen text, the Log_mrw.copyStack
 * slots, PhoneHost state and the config saved on Beenden.
 */
extern alias sondenStub;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using sondenStub::Probe;
using Xunit;

namespace A550.Tests
{
    public sealed class SondeTest : IDisposable
    {
        readonly string werte = Path.GetTempFileName();
        readonly Sonde sonde;

        public SondeTest()
        {
            File.Copy(Sonde.SampleValuesFile, werte, true);
            sonde = new Sonde(0, werte) { Log = null };
            sonde.Start();
        }

        public void Dispose()
        {
            sonde.Dispose();
            File.Delete(werte);
        }

        Telefon Verbunden()
        {
            var t = new Telefon(Telefon.GespeicherteSonde, sondenPort: sonde.Port);
            t.Tippen("VERBINDEN");
            t.Warten("SONDE VERBUNDEN");
            return t;
        }

        /// <summary>
        /// Plain text replace on the whole values file; if alt is not found, the file is written
        /// back unchanged.
        /// </summary>
        void Wert(string alt, string neu)
        {
            File.WriteAllText(werte, File.ReadAllText(werte).Replace(alt, neu));
        }

        /// <summary>
        /// Reads N from "Diagramm: N Punkte"; without a match the group is empty and int.Parse
        /// throws FormatException.
        /// </summary>
        static int Punkte(string bildschirm)
        {
            return int.Parse(System.Text.RegularExpressions.Regex.Match(bildschirm, "Diagramm: (\\d+) Punkte").Groups[1].Value);
        }

        [Fact]
        public void J3_J5_gespeicherte_Sonde_Geraeteinformationen()
        {
            using (var t = Verbunden())
            {
                // Connecting sends 6G5 to the probe, and the screen then shows the serial number,
                // the model and a date from the probe.
                Assert.True(sonde.WaitForRequest("6G5", TimeSpan.FromSeconds(5)));
                string b = t.Warten("550-01234");
                Assert.Contains("A 550", b);
                Assert.Contains("15.01.2024", b);
            }
        }

        [Fact]
        public void J4_Sonde_aus_Liste_waehlen_und_nach_Neustart_direkt_verbinden()
        {
            using (var t = new Telefon(sondenPort: sonde.Port))
            {
                // An unpaired device is added before connecting. It must not appear among the
                // paired devices, only under Weitere Geräte.
                PhoneHost.Geraete.Add(new PhoneHost.Geraet { Name = "Andere Sonde", Adresse = "00:11:22:33:44:66", Port = 1, Gekoppelt = false });
                t.Tippen("VERBINDEN");
                Assert.DoesNotContain("Andere Sonde", t.Warten("Bereits gekoppelte Ger"));
                t.Tippen("Weitere Ger");
                Assert.Contains("Andere Sonde / 00:11:22:33:44:66", t.Bildschirm);
                // Picking the probe saves its address in the config, so the second Telefon on the
                // same folder connects without the list.
                t.Tippen("A550 Sonde\n" + Telefon.Adresse);
                t.Warten("SONDE VERBUNDEN");
                t.Beenden();
                Assert.Contains("<Bt_Sonde_Addresse>" + Telefon.Adresse + "</Bt_Sonde_Addresse>", t.Konfig);

                using (var t2 = new Telefon(ordner: t.Ordner, sondenPort: sonde.Port))
                {
                    t2.Tippen("VERBINDEN");
                    t2.Warten("SONDE VERBUNDEN");
                }
            }
        }

        [Fact]
        public void J4_gespeicherte_Sonde_antwortet_nicht_Liste_erscheint()
        {
            // Nothing listens on this port, so the stored probe does not answer and the app falls
            // back to the selection list.
            using (var t = new Telefon(Telefon.GespeicherteSonde, sondenPort: Telefon.FreierPort()))
            {
                t.Tippen("VERBINDEN");
                t.Warten("A550 Sonde / " + Telefon.Adresse);
                Assert.Contains("Sonde auswählen", t.Bildschirm);
            }
        }

        [Fact]
        public void J6_J7_Trennen_Sondenverlust_Hintergrund()
        {
            using (var t = Verbunden())
            {
                // Back disconnects. After reconnecting, HINTERGRUND moves the app to the
                // background with a message; once it is reopened, stopping the probe brings back
                // the start screen with KURZANLEITUNG.
                t.Tippen("<back>");
                t.Warten("VERBINDEN");
                t.Tippen("VERBINDEN");
                t.Warten("SONDE VERBUNDEN");
                t.Tippen("HINTERGRUND");
                Assert.True(PhoneHost.ImHintergrund);
                Assert.Contains("App in den Hintergrund verschoben", PhoneHost.Meldungen);
                PhoneHost.AppOeffnen();
                t.Warten("SONDE VERBUNDEN");
                sonde.Stop();
                t.Warten("KURZANLEITUNG");
            }
        }

        [Fact]
        public void J8_J9_Messwerte_folgen_der_Sonde_STOP_friert_ein()
        {
            using (var t = Verbunden())
            {
                t.Tippen("MESSEN");
                // The sample values give O2 3.2 and TA 145.3, with NO shown as --- for lack of a
                // value. Wert then changes the channel 50 line from 3.2 to 4.7, and the screen
                // follows.
                string b = t.Warten("O 2 : 3.2 %");
                Assert.Contains("ABGASMESSUNG - Erdgas", b);
                Assert.Contains("T A : 145.3 °C", b);
                Assert.Contains("NO v : --- ppm", b);
                Wert("50 M 003 3.2", "50 M 003 4.7");
                t.Warten("O 2 : 4.7 %");

                // STOP stores the frozen values in copyStack slot 0 and keeps the screen at 4.7,
                // even after the file says 5.1 and 1.5 s pass. WEITER resumes and shows 5.1.
                t.Tippen("STOP");
                Assert.Equal("4.7", Log_mrw.copyStack[0].mrw.First(m => m.e_mrw == e_MRWert.O2).s_wert);
                Wert("50 M 003 4.7", "50 M 003 5.1");
                Thread.Sleep(1500);
                Assert.Contains("O 2 : 4.7 %", t.Bildschirm);
                t.Tippen("WEITER");
                t.Warten("O 2 : 5.1 %");
            }
        }

        [Fact]
        public void J12_COPY_legt_Fach_an_langer_Druck_leert_es()
        {
            using (var t = Verbunden())
            {
                t.Tippen("MESSEN");
                t.Warten("O 2 : 3.2 %");
                // COPY followed by the 3 entry stores the current values in slot 3, listed as FACH
                // 3 under COPY. A long press on it empties the slot to null, and the label goes
                // back to plain 3.
                t.Tippen("COPY");
                t.Tippen(" 3");
                t.Warten("STOP");
                Assert.Equal("3.2", Log_mrw.copyStack[3].mrw.First(m => m.e_mrw == e_MRWert.O2).s_wert);
                t.Tippen("COPY");
                Assert.Contains("[3] FACH 3", t.Bildschirm);
                t.Halten("FACH 3");
                Assert.Null(Log_mrw.copyStack[3]);
                Assert.Contains("[3]  3", t.Bildschirm);
            }
        }

        [Fact]
        public void J10_J11_Grafik_Kurven_und_Messwert_waehlen()
        {
            File.Delete(werte);     // die Sonde antwortet erst, wenn die Datei wieder da ist
            using (var t = Verbunden())
            {
                // Grafik und Messwert waehlen, bevor ein Messwert da ist
                t.Tippen("MESSEN");
                // Graph and curve are chosen while no value exists yet, so the graph starts at 0
                // points and the chosen KEIN MESSWERT curve shows - as its latest value.
                t.Tippen("GRAFIK");
                t.Warten("Diagramm: 0 Punkte");
                PhoneHost.Tippen(3);
                t.Tippen("KEIN MESSWERT");
                File.Copy(Sonde.SampleValuesFile, werte);
                t.Warten("zuletzt -; 145,3; 3,2; 9,9");
                PhoneHost.Tippen(3);
                // Once values arrive, choosing T L for the same curve puts 21,3 first. The graph
                // text uses decimal commas, while the value list uses points.
                t.Tippen("T L ");
                int punkte = Punkte(t.Warten("zuletzt 21,3; 145,3; 3,2; 9,9"));
                // 2.5 s later the graph must hold more points than when the zuletzt line first
                // matched.
                Thread.Sleep(2500);
                Assert.True(Punkte(t.Bildschirm) > punkte);
                // Replacing the CO 2 line with Eta removes CO 2 from the list, and the saved
                // IndexArray reads 0;1;2;9 after Beenden.
                t.Tippen("CO 2 :");
                t.Tippen("Eta");
                t.Warten("Eta : 94.6 %");
                Assert.DoesNotContain("CO 2 :", t.Bildschirm);
                t.Beenden();
                Assert.Contains("<IndexArray>0;1;2;9</IndexArray>", t.Konfig);
            }
        }
    }
}
