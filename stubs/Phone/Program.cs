// The start: a short console program that does the phone's part and no more. It boots the app's
// MainLauncher activity through the Mono.Android stand-in, prints the screen as text and takes typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

static class Program
{
    const string Hilfe =
        "Befehle: screen | tap N | hold N | type N TEXT | back | app | open DATEI | wait SEKUNDEN | quit\n" +
        "Optionen: --daten ORDNER  --display BREITExHOEHE  --geraet NAME,ADRESSE,PORT[,neu] (mehrfach)  --ohne-mail-app";

    static int Main(string[] args)
    {
        var de = new CultureInfo("de-DE");
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = de;
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = de;

        for (int i = 0; i < args.Length; i++)
        {
            string wert = i + 1 < args.Length ? args[i + 1] : "";
            switch (args[i])
            {
                case "--daten":
                    PhoneHost.DatenOrdner = Path.GetFullPath(wert); i++;
                    break;
                case "--display":
                    string[] wh = wert.Split('x');
                    PhoneHost.DisplayBreite = int.Parse(wh[0]);
                    PhoneHost.DisplayHoehe = int.Parse(wh[1]);
                    i++;
                    break;
                case "--geraet":
                    string[] g = wert.Split(',');
                    PhoneHost.Geraete.Add(new PhoneHost.Geraet { Name = g[0], Adresse = g[1], Port = int.Parse(g[2]), Gekoppelt = g.Length < 4 || g[3] != "neu" });
                    i++;
                    break;
                case "--ohne-mail-app":
                    PhoneHost.MailApp = false;
                    break;
                default:
                    Console.WriteLine(Hilfe);
                    return 2;
            }
        }

        PhoneHost.Meldung += text => Console.WriteLine(">> " + text);
        Console.WriteLine("Telefon: Daten in " + PhoneHost.DatenOrdner + ", Display " + PhoneHost.DisplayBreite + "x" + PhoneHost.DisplayHoehe);
        PhoneHost.Starten(typeof(A550.S_Activity).Assembly);
        Zeigen();

        string zeile;
        while (!PhoneHost.Beendet && (zeile = Console.ReadLine()) != null)
        {
            string[] teile = zeile.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (teile.Length == 0)
                continue;
            try
            {
                switch (teile[0])
                {
                    case "screen": break;
                    case "tap": PhoneHost.Tippen(int.Parse(teile[1])); break;
                    case "hold": PhoneHost.Halten(int.Parse(teile[1])); break;
                    case "type": PhoneHost.Eingeben(int.Parse(teile[1]), teile.Length > 2 ? teile[2] : ""); break;
                    case "back": PhoneHost.Zurueck(); break;
                    case "app": PhoneHost.AppOeffnen(); break;
                    case "open":
                        var intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                        intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(zeile.Trim().Substring(5).Trim()))), "*/*");
                        if (!PhoneHost.IntentAnApp(intent))
                            Console.WriteLine("Keine Activity des Apps nimmt diese Datei an.");
                        break;
                    case "wait": Thread.Sleep((int)(double.Parse(teile[1], CultureInfo.InvariantCulture) * 1000)); break;
                    case "quit": return 0;
                    default: Console.WriteLine(Hilfe); continue;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine(e.Message);
                continue;
            }
            Zeigen();
        }
        PhoneHost.WarteBisRuhig();
        return 0;
    }

    static void Zeigen()
    {
        PhoneHost.WarteBisRuhig();
        Console.Write(PhoneHost.BildschirmText());
    }
}
