/*
 * Tests the start screen, the settings and the service screens through Telefon. These tests need
 * no probe. They cover the start screen and the web service, a save location that must survive a
 * restart through konfig.xml, back navigation that ends the app, and the service mail and web
 * page, including the case where no mail app exists.
 */
using System.IO;
using System.Linq;
using Android.Content;
using Xunit;

namespace A550.Tests
{
    public class StartTest
    {
        [Fact]
        public void J1_Startbildschirm_und_Web_Service()
        {
            using (var t = new Telefon())
            {
                string b = t.Bildschirm;
                Assert.Contains("A 550 App DE", b);
                Assert.Contains("VERBINDEN", b);
                Assert.Contains("SERVICE & SUPPORT", b);
                Assert.Contains("KURZANLEITUNG", b);
                Assert.Contains(" 1.12", b);
                // The app's web service on the port from konfig.xml answers the path "/i" with a
                // pending state.
                Assert.Contains("STATE_PENDING", t.Get("/i"));
            }
        }

        [Fact]
        public void J2_Einstellung_bleibt_nach_Neustart()
        {
            using (var t = new Telefon())
            {
                t.Tippen("SERVICE & SUPPORT");
                t.Tippen("<setup>");
                t.Tippen("Speicherort");
                // Writes the new location into input field number 1 of the dialog that Speicherort
                // opens.
                t.Eingeben(1, "pruefung/neu");
                t.Tippen("OK");
                // The app writes konfig.xml only when it ends, so the asserts on Konfig must come
                // after Beenden.
                t.Beenden();
                Assert.Contains("<SavePath>pruefung/neu</SavePath>", t.Konfig);
                Assert.Contains("<Formatabfrage>YES</Formatabfrage>", t.Konfig);

                // Reuses the first data folder, so the saved konfig.xml is read again. t2 did not
                // create the folder, so it does not delete it; the outer t removes it.
                using (var t2 = new Telefon(ordner: t.Ordner))
                {
                    t2.Tippen("SERVICE & SUPPORT");
                    t2.Tippen("<setup>");
                    Assert.Contains("pruefung/neu   > Speicherort", t2.Bildschirm);
                }
            }
        }

        [Fact]
        public void J21_Kurzanleitung_und_zurueck_bis_zum_Ende()
        {
            using (var t = new Telefon())
            {
                t.Tippen("KURZANLEITUNG");
                Assert.Contains("Kurzanleitung", t.Bildschirm);
                Assert.Contains("Sonde verbinden", t.Bildschirm);
                t.Zurueck();
                Assert.Contains("KURZANLEITUNG", t.Bildschirm);
                // The second back press on the start screen must end the app.
                t.Zurueck();
                Assert.True(PhoneHost.Beendet);
            }
        }

        [Fact]
        public void J22_Service_Mail_und_Webseite()
        {
            using (var t = new Telefon())
            {
                t.Tippen("SERVICE & SUPPORT");
                t.Tippen("E-MAIL");
                Intent mail = PhoneHost.Intents.Last();
                Assert.Equal(Intent.ActionSend, mail.Action);
                Assert.Equal("message/rfc822", mail.Type);
                // The first E-MAIL tap must produce a plain send intent to the service address.
                Assert.Equal(new[] { "info@vendor.example" }, (string[])mail.Extras[Intent.ExtraEmail]);

                // ohne Mail-App meldet die Auswahl das, und das App laeuft weiter
                PhoneHost.MailApp = false;
                t.Tippen("E-MAIL");
                Assert.Contains("Auswahl: Keine App kann diese Aktion ausführen", PhoneHost.Meldungen);

                t.Tippen("WEBSEITE");
                Assert.Contains("=== Activity_WEB", t.Bildschirm);
                Assert.Contains("http://www.devicemaker.example", t.Bildschirm);
                // Going back returns through the contact screen to the start screen.
                t.Zurueck();
                Assert.Contains("KONTAKT", t.Bildschirm);
                t.Zurueck();
                Assert.Contains("KURZANLEITUNG", t.Bildschirm);
            }
        }
    }
}
