/*
 * Keeps a static in-memory log of OnlineWerte snapshots and exports it. setWert stamps each
 * snapshot with the current time truncated to whole seconds and appends it. It skips a second
 * snapshot within the same second and resets the log, diagram start and copyStack when the fuel
 * number changes. setPause inserts an emptied copy as a gap. The export methods name their files
 * after the latest snapshot's time and write to Konfiguration.sdCardPath: CSV rows from werte, XML
 * from copyStack through ZIV_Daten, and a JPEG from a bitmap. save_as_CSV_and_send runs the
 * exports the settings enable and hands the files to an Android chooser.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace A550
{
    public static class Log_mrw
    {
        /// <summary>
        /// The last accepted snapshot, kept apart from werte so it survives clearWerte. setWert
        /// compares against it, and every export filename and header takes its time and instrument
        /// data from it.
        /// </summary>
        private static OnlineWerte letztesWert;

        /// <summary>
        /// Eleven slots; save_as_text_XML overwrites slot 0 with the latest snapshot, and setWert
        /// nulls every slot when the fuel number changes.
        /// </summary>
        public static OnlineWerte[] copyStack;
        /// <summary>
        /// Returns the indices of the non-null slots in ascending order. With slots 0, 3 and 7
        /// filled it gives {0, 3, 7}; an empty stack gives an empty array. The first pass collects
        /// indices into a full-length buffer because the count is only known afterwards.
        /// </summary>
        public static int[] copyStack_measurements
        {
            get
            {
                int i, j;
                int[] ia;
                int[] ia_stack = new int[copyStack.Length];
                for (i = j = 0; i < copyStack.Length; i++)
                    if (copyStack[i] != null)
                    {
                        ia_stack[j] = i; j++;
                    }
                ia = new int[j];
                for (i = 0; i < j; i++)
                    ia[i] = ia_stack[i];
                return ia;
            }
        }

        public static List<OnlineWerte> werte;
        /// <summary>
        /// Reset to 0 together with the log whenever the fuel number changes.
        /// </summary>
        public static int diagramm_anfang;

        private static string listSeparator;
        private static string decimalSeparator;
        private static TextManager textMan;

        static Log_mrw()
        {
            letztesWert = new OnlineWerte();

            werte = new List<OnlineWerte>();
            copyStack = new OnlineWerte[11];
            diagramm_anfang = 0;

            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
            listSeparator = ci.TextInfo.ListSeparator;
            // The decimal mark comes from the currency format and is used only when CSV rows are
            // written.
            decimalSeparator = ci.NumberFormat.CurrencyDecimalSeparator;
            textMan = TextManager.getTextManager();
        }
        /// <summary>
        /// die aktuellen Messwerte zur Liste hinzufügen
        /// </summary>
        /// <param name="W"></param>
        /// <returns>true = erfolgreich; false = Zeitstempel hat sich nicht geändert, Wert wurde NICHT hinzugefügt.</returns>
        public static bool setWert(OnlineWerte W)
        {
            DateTime now = DateTime.Now;
            // Truncation drops the fraction, so 14:05:09.730 becomes 14:05:09, and two calls in
            // the same second get equal stamps. W's time is overwritten even when the value is
            // then rejected.
            W.measTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);

            // das gleiche Messobjekt kann zum Loggen nur dann genutzt werden,
            // wenn sich der Zeitstempel ändert
            if (W.measTime == letztesWert.measTime)
                return false;

            // Brennstoff hat sich geändert, Diagramm muss neu gestartet werden
            if (letztesWert != null && !(letztesWert.Brstf_Nr == W.Brstf_Nr))
            {
                werte.Clear();
                diagramm_anfang = 0;
                for (int i = 0; i < copyStack.Length; i++)
                    copyStack[i] = null;
            }

            // Only accepted values become the reference for the next duplicate check.
            letztesWert = W;
            werte.Add(W);
            return true;
        }
        /// <summary>
        /// die Logger löschen
        /// </summary>
        public static void clearWerte()
        {
            // Empties only the list; letztesWert, copyStack and diagramm_anfang keep their state.
            if (werte != null)
                werte.Clear();
        }
        /// <summary>
        /// eine Lücke im Logger erzeugen
        /// </summary>
        public static void setPause()
        {
            int i;
            // The gap entry is a copy of the last value, stamped 500 ticks (50 microseconds) later
            // so it sorts right after it. Its entries are then cleared one by one. It is not
            // stored as letztesWert, so the next setWert still compares against the real last
            // measurement.
            OnlineWerte pause = new OnlineWerte(letztesWert);
            pause.measTime = new DateTime(pause.measTime.Ticks + 500);
            for (i = 0; i < pause.mrw.Length; i++)
                pause.mrw[i].clear();
            werte.Add(pause);
        }
        /// <summary>
        /// gibt den zuletzt eingegangenen Messwert wieder
        /// </summary>
        public static OnlineWerte wert
        {
            get { return letztesWert; }
        }

        /// <returns>der Pfad mit dem Namen der Textdatei</returns>
        public static string save_as_CSV()
        {
            // The name comes from the latest snapshot, with ':', '.' and '/' replaced by '_', so a
            // time of 14:05:09 becomes 14_05_09. A second export within the same second finds the
            // file already there, writes nothing and still returns the path.
            string filename = "Log_" + Log_mrw.wert.measTime.ToShortDateString() + "__" + Log_mrw.wert.measTime.ToLongTimeString();
            filename = filename.Replace(":", "_").Replace(".", "_").Replace("/", "_") + ".csv";
            string path = System.IO.Path.Combine(Konfiguration.sdCardPath, filename);

            if (!System.IO.File.Exists(path))
            {
                using (System.IO.StreamWriter document = new System.IO.StreamWriter(path, false, Encoding.UTF8))
                {
                    document.WriteLine(textMan.GetString("str_SAVE_SEND_Typ") + Log_mrw.wert.instrument);
                    document.WriteLine(textMan.GetString("str_SAVE_SEND_Seriennummer") + Log_mrw.wert.instrument_SerialNumber);
                    document.WriteLine(textMan.GetString("str_SAVE_SEND_Version") + Log_mrw.wert.instrument_Version);
                    document.WriteLine(textMan.GetString("str_SAVE_SEND_LetzteKontrolle") + Log_mrw.wert.instrument_LastCheckDate.ToShortDateString());
                    // The start date comes from the first logged entry, or from the latest value
                    // when the log is empty.
                    document.WriteLine(textMan.GetString("str_SAVE_SEND_Darum") + (Log_mrw.werte.Count > 0 ? Log_mrw.werte[0] : Log_mrw.wert).measTime.ToShortDateString());
                    document.WriteLine(textMan.GetString("str_SAVE_SEND_Brennstoff:") + A550.myConvert.get_Brennstoffname(Log_mrw.wert.Brstf_Nr));
                    // One header line, then one row per logged entry in insertion order.
                    document.WriteLine(createKopfzeile());
                    for (int i = 0; i < Log_mrw.werte.Count; i++)
                        document.WriteLine(createWertzeile(i));
                }
            }
            return path;
        }
        /// <param name="data"></param>
        /// <returns>der Pfad mit dem Namen der gespeicherten XML-Datei</returns>
        public static string save_as_text_XML(ZIV_Daten data)
        {
            string filename = "Data_" + Log_mrw.wert.measTime.ToShortDateString() + "__" + Log_mrw.wert.measTime.ToLongTimeString();
            filename = filename.Replace(":", "_").Replace(".", "_").Replace("/", "_") + ".xml";
            string path = System.IO.Path.Combine(Konfiguration.sdCardPath, filename);

            // Slot 0 always carries the latest snapshot when the stack is handed to the XML
            // export; the other slots go as they are.
            copyStack[0] = Log_mrw.wert;
            string result = data.getSingleResult_multipoint(copyStack).InnerXml;
            if (!System.IO.File.Exists(path))
            {
                using (System.IO.StreamWriter document = new System.IO.StreamWriter(path, false, Encoding.UTF8))
                {
                    document.Write(result);
                }
            }
            return path;
        }
        // ---------------------------- sende das Logger-File an beliebige Emailadresse
        public static void save_as_CSV_and_send(Android.Content.Context context, Android.Graphics.Bitmap bitmap, ZIV_Daten data, bool isDiagramm)
        {
            Konfiguration prefs = S_Activity.konfig_A600;
            Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionSendMultiple);
            bool bEs_gibt_Anhang = false;
            System.Text.StringBuilder sb_Betreff = new System.Text.StringBuilder(textMan.GetString("str_SAVE_SEND_MailBetref"));

            // A recipient is added only when an address is configured.
            if (!string.IsNullOrEmpty(Konfiguration.s_MailAdresse_Messungen))
                intent.PutExtra(Android.Content.Intent.ExtraEmail, new string[] { Konfiguration.s_MailAdresse_Messungen });

            // The folder is created before any export writes into it.
            if (!System.IO.Directory.Exists(Konfiguration.sdCardPath))
                create_SdCardPath();

            System.Collections.Generic.List<Android.OS.IParcelable> uris = new List<Android.OS.IParcelable>();
            // Each enabled export writes its file, adds a file Uri and appends a subject part,
            // with ", " only after an earlier part. With CSV and XML enabled, the subject is the
            // base text, the log-data part, ", ", the ZIV part and a closing ".".
            if (prefs.b_CSV)
            {
                string path = Log_mrw.save_as_CSV();
                Java.IO.File file = new Java.IO.File(path);
                Android.Net.Uri uri = Android.Net.Uri.FromFile(file);
                uris.Add(uri);
                sb_Betreff.Append(textMan.GetString("str_SAVE_SEND_MailBetref_Logdata"));
                bEs_gibt_Anhang = true;
            }
            if (prefs.b_Bild)
            {
                string path = Log_mrw.save_asPNG(bitmap, isDiagramm);
                Java.IO.File file = new Java.IO.File(path);
                Android.Net.Uri uri = Android.Net.Uri.FromFile(file);
                uris.Add(uri);
                if (bEs_gibt_Anhang) sb_Betreff.Append(", ");
                sb_Betreff.Append(textMan.GetString("str_SAVE_SEND_MailBetref_Screenshot"));
                bEs_gibt_Anhang = true;
            }
            if (prefs.b_XML)
            {
                string path = Log_mrw.save_as_text_XML(data);
                Java.IO.File file = new Java.IO.File(path);
                Android.Net.Uri uri = Android.Net.Uri.FromFile(file);
                uris.Add(uri);
                if (bEs_gibt_Anhang) sb_Betreff.Append(", ");
                sb_Betreff.Append(textMan.GetString("str_SAVE_SEND_MailBetref_ZIVdata"));
                bEs_gibt_Anhang = true;
            }
            if (prefs.b_PDF)
            {
                string path = A550.PdfWriter.createPdfDocument();
                // The PDF is attached only when its writer returned a non-empty path.
                if (!string.IsNullOrEmpty(path))
                {
                    Java.IO.File file = new Java.IO.File(path);
                    Android.Net.Uri uri = Android.Net.Uri.FromFile(file);
                    uris.Add(uri);
                    if (bEs_gibt_Anhang) sb_Betreff.Append(", ");
                    sb_Betreff.Append(textMan.GetString("str_SAVE_SEND_MailBetref_PDFdata"));
                }
            }

            // The files are written in every case; this setting decides whether the chooser opens
            // or only a toast confirms the save.
            if (Konfiguration.b_MailAnhang)
            {
                intent.PutExtra(Android.Content.Intent.ExtraSubject, sb_Betreff.ToString() + ".");
                intent.PutParcelableArrayListExtra(Android.Content.Intent.ExtraStream, uris);
                intent.PutExtra(Android.Content.Intent.ExtraText, textMan.GetString("str_Mail_Extratext"));
                intent.SetType("message/rfc822");
                context.StartActivity(Android.Content.Intent.CreateChooser(intent, "E-Mail"));
            }
            else
                Android.Widget.Toast.MakeText(Android.App.Application.Context, textMan.GetString("str_Toast_DatenWurdenGespeichert"), Android.Widget.ToastLength.Long).Show();
        }
        /// <summary>
        /// erzeuge den Ordner für sdCardPath samt fehlender übergeordneter Ordner
        /// </summary>
        private static void create_SdCardPath()
        {
            // Walks up from sdCardPath, at most 19 levels, until a parent is empty or exists, then
            // creates the folders from there downward. For /a/b/c with /a existing, ss becomes
            // [/a/b/c, /a/b, /a], i is 2, and /a, /a/b and /a/b/c are created in that order.
            int i, j;
            string[] ss = new string[20];
            try
            {
                ss[0] = Konfiguration.sdCardPath;
                for (i = 1; i < ss.Length; i++)
                {
                    ss[i] = System.IO.Path.GetDirectoryName(ss[i - 1]);
                    if (string.IsNullOrEmpty(ss[i]) || System.IO.Directory.Exists(ss[i]))
                        break;
                }
                // Nothing is created when the walk ends on an empty parent, that is, when no
                // existing ancestor was found.
                if (!string.IsNullOrEmpty(ss[i]) && System.IO.Directory.Exists(ss[i]))
                    for (j = i; j >= 0; j--)
                        System.IO.Directory.CreateDirectory(ss[j]);
            }
            catch (Exception ex)
            {
                // Any exception is dropped, so the folder may still be missing and the later file
                // writes will then fail.
                string dummy = ex.Message;
            }
        }
        // ---------------------------- sende das Screenshot an beliebige Emailadresse
        /// <param name="bitmap"></param>
        /// <returns>der Pfad mit dem Namen der Dateigespeichert wurde</returns>
        public static string save_asPNG(Android.Graphics.Bitmap bitmap, bool isDiagramm)
        {
            // The suffix tells a diagram capture apart from a values capture taken in the same
            // second.
            string filename = "screen_" + Log_mrw.wert.measTime.ToShortDateString() + "__" + Log_mrw.wert.measTime.ToLongTimeString() + (isDiagramm ? "_diag" : "_val");
            filename = filename.Replace(":", "_").Replace(".", "_").Replace("/", "_") + ".Jpeg";
            string path = System.IO.Path.Combine(Konfiguration.sdCardPath, filename);
            try
            {
                using (System.IO.Stream stream = System.IO.File.Create(path))
                {
                    // Written as JPEG at quality 100, matching the .Jpeg extension.
                    bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, stream);
                }
            }
            catch (Exception ex)
            {
                // Errors are dropped and the path is returned whether or not the file was written.
                string dummy = ex.Message;
            }
            return path;
        }
        private static string createInstrumentInfo()
        {
            // Lines are joined with CRLF. The start date reads werte[0] directly, so this needs a
            // non-empty log or it throws ArgumentOutOfRangeException.
            return
                textMan.GetString("str_SAVE_SEND_Typ") + Log_mrw.wert.instrument + "\r\n" +
                textMan.GetString("str_SAVE_SEND_Seriennummer") + Log_mrw.wert.instrument_SerialNumber + "\r\n" +
                textMan.GetString("str_SAVE_SEND_Version") + Log_mrw.wert.instrument_Version + "\r\n" +
                textMan.GetString("str_SAVE_SEND_LetzteKontrolle") + Log_mrw.wert.instrument_LastCheckDate.ToShortDateString() + "\r\n" +
                textMan.GetString("str_SAVE_SEND_Darum") + Log_mrw.werte[0].measTime.ToShortDateString() + "\r\n" +
                textMan.GetString("str_SAVE_SEND_Brennstoff:") + A550.myConvert.get_Brennstoffname(Log_mrw.wert.Brstf_Nr);
        }
        private static string createKopfzeile()
        {
            // The columns come from the latest snapshot's entries, each followed by the separator
            // including the last. Rows are written per logged entry, so they line up only while
            // every entry has the same order of values.
            StringBuilder sb = new StringBuilder("Zeit:" + listSeparator);
            for (int i = 0; i < Log_mrw.wert.mrw.Length; i++)
                sb.Append(A550.myConvert.get_Parametername(Log_mrw.wert.mrw[i].e_mrw) + A550.myConvert.get_Parametereinheit(Log_mrw.wert.mrw[i].einheit) + listSeparator);
            return sb.ToString();
        }
        private static string createWertzeile(int index)
        {
            OnlineWerte werte = Log_mrw.werte[index];
            StringBuilder sb = new StringBuilder(werte.measTime.ToLongTimeString() + listSeparator);
            for (int i = 0; i < werte.mrw.Length; i++)
                if (werte.mrw[i].status == 'M' || werte.mrw[i].status == 'G')
                    sb.Append(werte.mrw[i].s_wert + listSeparator);
                else
                    sb.Append("----" + listSeparator);

            // Every '.' in the row is replaced, including any in the time text, so "12.5" becomes
            // "12,5" where the decimal mark is a comma.
            if (decimalSeparator.Equals("."))
                return sb.ToString();
            else
                return sb.ToString().Replace(".", decimalSeparator);
        }

    }
}
