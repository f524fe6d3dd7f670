/*
 * Tests the saving of measurement data against a local stub probe. Each test boots the app through
 * Telefon, connects it to the stub probe, starts a measurement and stops it, then saves. It then
 * reads the files back from the phone's data folder and checks the content of the CSV, XML, PDF
 * and image files. The last test also checks the mail intent that carries the saved files as
 * attachments.
 */
extern alias sondenStub;
using System;
using System.IO;
using System.Linq;
using Android.Content;
using PdfSharp.Pdf.IO;
using sondenStub::Probe;
using Xunit;

namespace A550.Tests
{
    public sealed class SpeichernTest : IDisposable
    {
        /// <summary>
        /// Created on port 0 with the sample values file, and its Log is set to null. xUnit builds
        /// a new instance for each test, so every test gets its own probe, which is started in the
        /// constructor and disposed afterwards.
        /// </summary>
        readonly Sonde sonde = new Sonde(0, Sonde.SampleValuesFile) { Log = null };

        public SpeichernTest()
        {
            // Started before any Telefon exists, because sonde.Port is passed to the phone's
            // device list as soon as a test creates its Telefon.
            sonde.Start();
        }

        public void Dispose()
        {
            sonde.Dispose();
        }

        static string Datei(string ordner, string muster)
        {
            // Single throws when the pattern matches no file or more than one, so each call
            // asserts that exactly one file of that kind was written.
            return Directory.GetFiles(ordner, muster).Single();
        }

        [Fact]
        public void J13_Speichern_nach_Formatabfrage_CSV_XML_PDF_Bild()
        {
            using (var t = new Telefon(Telefon.GespeicherteSonde, sondenPort: sonde.Port))
            {
                t.Tippen("VERBINDEN");
                t.Warten("SONDE VERBUNDEN");
                t.Tippen("MESSEN");
                t.Warten("O 2 : 3.2 %");
                // Lets further readings arrive before STOP. With the six header lines before the
                // column header at index 6, the length check below needs at least one data row
                // after that header.
                System.Threading.Thread.Sleep(1200);
                t.Tippen("STOP");
                t.Tippen("SAVE");
                // Taps each of the four format entries in the format query before confirming with
                // OK.
                foreach (string format in new[] { "(CSV)", "(XML)", "PDF", "(Bild)" })
                    t.Tippen(format);
                t.Tippen("OK");
                Assert.Contains("Toast: Die Messdaten wurden gespeichert.", PhoneHost.Meldungen);

                // The files go under sdcard plus the default save location that NeuerProzess puts
                // into Konfiguration.s_Speicherort.
                string ordner = Path.Combine(t.Ordner, "sdcard", "elnero", "a550");
                string[] csv = File.ReadAllLines(Datei(ordner, "Log_*.csv"));
                Assert.Contains("Seriennummer: 550-01234", csv);
                Assert.Contains("Brennstoff: Erdgas", csv);
                Assert.StartsWith("Zeit:;TL[°C];TA[°C];O2[%]", csv[6]);
                Assert.True(csv.Length >= 8);
                // The last data row must hold the sample values with decimal commas, which matches
                // the de-DE culture that Telefon sets.
                Assert.EndsWith(";21,3;145,3;3,2;9,9;12;14;-12;5,4;1,18;94,6;53,1;----;", csv.Last());

                string xml = File.ReadAllText(Datei(ordner, "Data_*.xml"));
                Assert.Contains("<SerialNumber>550-01234</SerialNumber>", xml);
                Assert.Contains("<O2 Unit=\"UNIT_VOL_PERCENT\">3.2</O2>", xml);
                Assert.Contains("<P_Draft Unit=\"UNIT_PA\">-12</P_Draft>", xml);

                var pdf = PdfReader.Open(Datei(ordner, "Doc_*.pdf"), PdfDocumentOpenMode.Import);
                // Trim strips the parentheses that enclose PDF literal strings in the field
                // value's text form.
                Assert.Equal("Erdgas", pdf.AcroForm.Fields["fuel"].Value.ToString().Trim('(', ')'));
                Assert.Equal("550-01234", pdf.AcroForm.Fields["serialnumber"].Value.ToString().Trim('(', ')'));
                Assert.Equal("Firmenname", pdf.AcroForm.Fields["companyname"].Value.ToString().Trim('(', ')'));
                // Checks only that the image starts with 0xFF, as every JPEG stream does.
                Assert.Equal(0xFF, File.ReadAllBytes(Datei(ordner, "screen_*_val.Jpeg"))[0]);
            }
        }

        [Fact]
        public void J13_nach_WEITER_ohne_neuen_Messwert_CSV_speichern()
        {
            // The format query is switched off and only CSV is enabled, so SAVE writes the CSV
            // file without a dialog.
            using (var t = new Telefon(Telefon.GespeicherteSonde + "<Formatabfrage>NO</Formatabfrage><CSV>YES</CSV>", sondenPort: sonde.Port))
            {
                t.Tippen("VERBINDEN");
                t.Warten("SONDE VERBUNDEN");
                t.Tippen("MESSEN");
                t.Warten("O 2 : 3.2 %");
                // die Sonde antwortet nicht mehr: nach WEITER ist das Protokoll leer
                var halt = new System.Threading.ManualResetEventSlim();
                // Blocks the probe's handler on the request "1G" until halt is set, so the app
                // receives no new readings after this point.
                sonde.RequestReceived += r => { if (r == "1G") halt.Wait(); };
                foreach (string taste in new[] { "STOP", "WEITER", "STOP", "SAVE" })
                {
                    // Polls for up to 50 × 100 ms = 5 s until the button shows on screen and is
                    // enabled, because the buttons change while the probe hangs.
                    for (int i = 0; i < 50 && !PhoneHost.Bildschirm().Any(e => e.Text.Contains(taste) && e.View.Enabled); i++)
                        System.Threading.Thread.Sleep(100);
                    t.Tippen(taste);
                }
                // Releases the blocked probe handler so the probe can be disposed after the test.
                halt.Set();
                Assert.Contains("Toast: Die Messdaten wurden gespeichert.", PhoneHost.Meldungen);
                string[] csv = File.ReadAllLines(Datei(Path.Combine(t.Ordner, "sdcard", "elnero", "a550"), "Log_*.csv"));
                // The last line is the column header, so no data row was written after WEITER.
                Assert.StartsWith("Zeit:;TL[°C];TA[°C];O2[%]", csv.Last());
            }
        }

        [Fact]
        public void J13_Grafik_STOP_Speichern_ohne_Abfrage_per_Mail_in_leeren_Speicherort()
        {
            // The empty SavePath makes the files land directly in sdcard. Mail with attachments is
            // switched on, so SAVE also sends a mail intent.
            using (var t = new Telefon(Telefon.GespeicherteSonde + "<Formatabfrage>NO</Formatabfrage><PDF>YES</PDF><Bild>YES</Bild>" +
                "<MeasureMail>pruefer@firma.example</MeasureMail><MailAnhang>YES</MailAnhang><SavePath></SavePath>", sondenPort: sonde.Port))
            {
                t.Tippen("VERBINDEN");
                t.Warten("SONDE VERBUNDEN");
                t.Tippen("MESSEN");
                t.Warten("O 2 : 3.2 %");
                t.Tippen("GRAFIK");
                t.Warten("Diagramm");
                t.Tippen("STOP");
                t.Tippen("SAVE");

                string ordner = Path.Combine(t.Ordner, "sdcard");
                var pdf = PdfReader.Open(Datei(ordner, "Doc_*.pdf"), PdfDocumentOpenMode.Import);
                Assert.Equal("Erdgas", pdf.AcroForm.Fields["fuel"].Value.ToString().Trim('(', ')'));
                // In the diagram view the screenshot is saved with the "_diag" suffix instead of
                // "_val".
                Datei(ordner, "screen_*_diag.Jpeg");

                Intent mail = PhoneHost.Intents.Last();
                Assert.Equal(Intent.ActionSendMultiple, mail.Action);
                Assert.Equal(new[] { "pruefer@firma.example" }, (string[])mail.Extras[Intent.ExtraEmail]);
                var anhang = ((System.Collections.IEnumerable)mail.Extras[Intent.ExtraStream]).Cast<object>().Select(u => u.ToString()).ToArray();
                // Two attachments are expected: the PDF and the diagram image.
                Assert.Equal(2, anhang.Length);
                Assert.Contains(anhang, u => u.EndsWith(".pdf"));

                PhoneHost.MailApp = false;
                // Gives the app a short pause before the second SAVE, which now finds no mail app
                // and must report that through the chooser message.
                System.Threading.Thread.Sleep(200);
                t.Tippen("SAVE");
                Assert.Contains("Auswahl: Keine App kann diese Aktion ausführen", PhoneHost.Meldungen);
            }
        }
    }
}
