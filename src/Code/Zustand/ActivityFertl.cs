/*
 * Handles a .WOEAPP file opened from another app. OnCreate reads the file's text, derives an
 * output path from its location and posts the text to a local HTTP server through WWW_TT. If the
 * post fails, S_Activity is started and a timer retries, and if it succeeds the activity finishes
 * at once. WWW_TT resets timerCount and re-enables timer when a response arrives, so the HTTP
 * callback and the tick loop drive each other.
 */
using System;
using System.IO;
using System.Xml;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Net;
using Android.Widget;
using Android.Views;
using Android.Webkit;
using Java.Lang;
using Java.Text;
using Java.Lang.Reflect;
using Android.Runtime;
using Android.Graphics;

using System.Threading;

namespace A550.Code.Zustand
{
    /// <summary>
    /// Registers for ACTION_VIEW on file and content URIs whose path ends in .WOEAPP, with any host
    /// and MIME type.
    /// </summary>
    [Activity(Label = "GALBENO", Icon = "@drawable/a550_512px_messapp", WindowSoftInputMode = Android.Views.SoftInput.StateHidden)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView }, Categories = new[] { Android.Content.Intent.CategoryDefault }, DataScheme = "file", DataMimeType = "*/*", DataPathPattern = ".*\\.WOEAPP", DataHost = "*")]
    [IntentFilter(new[] { Android.Content.Intent.ActionView }, Categories = new[] { Android.Content.Intent.CategoryDefault }, DataScheme = "content", DataMimeType = "*/*", DataPathPattern = ".*\\.WOEAPP", DataHost = "*")]

    public class ActivityFertl : Activity
    {
        WWW_TT www_tt = new WWW_TT();
        public Timer timer;
        private Action timerAction;
        // Tick counter for timerTickAction; it is internal so WWW_TT can reset it to 0 after each
        // response.
        internal int timerCount = 0;
        string XML_Text = string.Empty;

        // Set 10 seconds after construction; a retry post is only sent if tick 10 arrives before
        // this time.
        DateTime abfragezeit = DateTime.Now + new TimeSpan(0, 0, 10);
        int temp_count = 0;

        protected override void OnCreate(Bundle bundle)
        {
          base.OnCreate(bundle);
            try
            {
                if (Intent != null && Intent.Data != null)
                {
                    string path = string.Empty;

                    if (Intent.Scheme.Equals("content"))
                        path = getPfadvonContentIntent(Intent);
                    else
                    if (Intent.Scheme.Equals("file"))
                        path = Intent.Data.Path;

                    System.IO.StreamReader sr = File.OpenText(path);
                    XML_Text = sr.ReadToEnd(); sr.Close();

                    IntentAnalyse(path);
                }

                timer = new Timer();

                timer.Interval = 100;
                timer.Tick += new System.EventHandler(timer_Tick);

                timerAction = new Action(timerTickAction);

                // Must be set before posting, because the asynchronous response callback writes
                // this activity's timer and timerCount.
                www_tt.activityFertl = this;

                // true only means the body was written and the response was requested without an
                // exception; the reply itself arrives later in WWW_TT.
                if (!www_tt.send_post_abfrage(XML_Text))
                {
                    S_Activity.set_in_Hintergrund = true;

                    startS_Activity();

                    timerCount = 0;
                    timer.Enabled = true;

                }
                else
                    Close();

            }
            catch (System.Exception ex)
            {
              // The message is shown five times, which queues long toasts back to back so the
              // error stays visible longer.
              for (int k = 0; k < 5; k++)
                Toast.MakeText(ApplicationContext, ex.Message, ToastLength.Long).Show();
            }
        }


        // Ticks may arrive off the UI thread, so each one is passed to RunOnUiThread.
        private void timer_Tick(object sender, EventArgs e)
        {
            RunOnUiThread(timerAction);
        }

        // Trace from 0: the count rises by one each tick. At 10, if abfragezeit is still ahead, it
        // is moved to now and the text is posted again. Success closes; failure lets the count
        // reach 15, which closes and sets 100, then 101. If the deadline has already passed, the
        // count goes back to 5 and then 6, so tick 10 recurs every five ticks. Above 100 nothing
        // happens.
        private void timerTickAction()
        {

            if (timerCount > 100)
                return;

            if (timerCount == 10)
            {

                if (DateTime.Now < abfragezeit)
                {
                    abfragezeit = DateTime.Now;
                    if (www_tt.send_post_abfrage(XML_Text))
                        Close();
                }
                else
                {
                    timerCount = 5;
                    temp_count++;
                }
            }
            else if (timerCount >= 15)
            {
                Close();
                timerCount = 100;
            }

            timerCount++;
        }


        protected override void OnResume()
        {
            base.OnResume();
        }


        private void button_Click(object sender, EventArgs e)
        {
            startFertl();

            timer.Enabled = true;


        }


        // Removing a new delegate for the same method and target drops the earlier subscription,
        // and the timer is stopped before Finish.
        private void Close()
        {
            timer.Tick -= new System.EventHandler(timer_Tick);

            timer.Enabled = false;

            Finish();
        }


        // Places the URI's last folder and last segment under the external storage root; for
        // example, encoded path /x/Docs/a.WOEAPP gives root/Docs/a.WOEAPP. Both paths go through
        // GetFullPath, and a result outside the root plus trailing separator, such as one that
        // climbs out with .., yields an empty string. The separator stops a sibling folder whose
        // name starts like the root from passing the test.
        private string getPfadvonContentIntent(Intent intent)
        {
            string filepath = Android.OS.Environment.ExternalStorageDirectory.ToString();
            string epath = intent.Data.EncodedPath;
            string fname = intent.Data.LastPathSegment;
            string strParentPath = System.IO.Path.GetDirectoryName(epath);
            string ordner = System.IO.Path.GetFileName(strParentPath);
            string pfad = System.IO.Path.Combine(filepath, ordner, fname);

            string basisVoll = System.IO.Path.GetFullPath(filepath).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string pfadVoll = System.IO.Path.GetFullPath(pfad);
            if (!pfadVoll.StartsWith(basisVoll, StringComparison.Ordinal))
                return string.Empty;

            return pfad;
        }


        // Keeps every '/'-separated segment but the last and appends /A550.zivapp. For example,
        // /storage/Docs/a.WOEAPP splits into "", storage, Docs and a.WOEAPP, and gives
        // /storage/Docs/A550.zivapp. A null or empty path changes nothing.
        public void IntentAnalyse(string pfad)
        {
            if(!string.IsNullOrEmpty(pfad))
            {
                char[] trennzeichen = new char[] { '/' };
                string[] str = pfad.Split(trennzeichen);

                if (str.Length > 1)
                    Konfiguration.writeDirectoryFertl = str[0];

                for (int k = 1; k < str.Length - 1; k++)
                {
                    Konfiguration.writeDirectoryFertl = Konfiguration.writeDirectoryFertl + "/" + str[k];
                }
                Konfiguration.writeDirectoryFertl += "/" + "A550" + ".zivapp";
            }
        }


        // Looks for a top-level SingleStart element and takes its TransmissionId attribute
        // (default mkKey) and the text of its last FuelId child. When a FuelId is found, it stores
        // both in Konfiguration.singleStart and resets the probe's ZIV data flags. It then sends
        // the single-measurement start over Bt1 when connected, or flags a repeat and connects.
        // Any exception, including malformed XML, is swallowed.
        private void HTTP_POST_Method_TextAnalyse(string body)
        {
            try
            {
                string TransmissionId = "mkKey";

                BT.GA_550 ga = S_Activity.konfig_A600.sonde;
                S_Activity s_activity = Konfiguration.s_activity;

                ZIV.FuelIdType fuelId = ZIV.FuelIdType.FUEL_NONE;

                if (!string.IsNullOrEmpty(body))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(body);

                    string name = "";
                    string value = "";
                    int anzAttr;

                    for (int n = 0; n < doc.ChildNodes.Count; n++)
                    {
                        name = doc.ChildNodes[n].Name;
                        if (name.Equals("SingleStart"))
                        {
                            anzAttr = doc.ChildNodes[n].Attributes.Count;
                            for (int k = 0; k < anzAttr; k++)
                            {
                                name = doc.ChildNodes[n].Attributes.Item(k).LocalName;

                                if (name.Equals("TransmissionId"))
                                {
                                    TransmissionId = doc.ChildNodes[n].Attributes[k].Value;
                                }
                            }


                            XmlNodeList FuelIdliste = doc.ChildNodes[n].ChildNodes;
                            for (int k = 0; k < FuelIdliste.Count; k++)
                            {
                                name = FuelIdliste[k].LocalName;
                                if (name.Equals("FuelId"))
                                {
                                    value = FuelIdliste[k].InnerText;
                                }
                            }

                            if (!string.IsNullOrEmpty(value))
                            {

                                fuelId = ZIV.FuelIdType_fromString(value);

                                Konfiguration.singleStart.fuelId = fuelId;
                                Konfiguration.singleStart.TransmissionId = TransmissionId;

                                // An existing ZIV_Daten is reused with its customer list cleared,
                                // so old entries do not mix in.
                                if (ga.ziv_Daten == null)
                                    ga.ziv_Daten = new ZIV_Daten();
                                else
                                    ga.ziv_Daten.customer_liste.Clear();

                                ga.ziv_Daten.b_datentransfer_gestartet = false;
                                ga.ziv_Daten.b_datentransfer_beendtet = false;
                                ga.ziv_Daten.b_einzelmessung_beendtet = false;
                                s_activity.timer.Interval = 1000;

                                if (ga.Bt1.Verbunden)
                                {
                                    Konfiguration.bT_Datentransfer = BT_Datentransfer.Einzellmessung;

                                    ga.send_einzelmessungstart((int)Konfiguration.singleStart.fuelId);
                                }
                                else
                                {
                                    Konfiguration.singleStart_wiederholen = true;
                                    s_activity.connect(true);
                                }

                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                string mes = ex.Message;
                string mes2 = ex.ToString() ;
            }

            

        }

        // Deletes and re-creates an empty file at writeDirectoryFertl and, if the file exists,
        // asks Android to view it with the custom type zivapp. IO and launch errors are swallowed.
        public void startFertl()
        {
            Java.IO.File _file = new Java.IO.File(Konfiguration.writeDirectoryFertl);

            try
            {
                _file.Delete();
                _file.CreateNewFile();

            }
            catch (Java.IO.IOException e)
            {
                string mes = e.Message;
            }

            if (_file.Exists())
            {
                Intent openFile = new Intent();
                openFile.SetAction(Intent.ActionView);
                //zivapp ist Kennung, die App muss damit umgehen können
                openFile.SetDataAndType(Android.Net.Uri.FromFile(_file), "zivapp");

                try
                {
                    StartActivity(openFile);
                }
                catch (System.Exception ex)
                {
                    string mes = ex.Message;
                }

            }
        }




        // Launches S_Activity in a new task, and a failed start is swallowed.
        public void startS_Activity()
        {
            Intent i = new Intent(this, typeof(S_Activity));
            i.SetAction(Intent.ActionView);
            i.SetFlags(ActivityFlags.NewTask);
            try
            {
                StartActivity(i);
            }
            catch (System.Exception ex)
            {
                string mes = ex.Message;
            }

        }



    }
}
