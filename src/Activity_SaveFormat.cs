/*
 * Shows a dialog of four format checkboxes (b_CSV, b_XML, b_PDF, b_Bild) plus an ask-each-time
 * box, and writes the choice back to the shared Konfiguration only when OK is pressed. The working
 * selection lives in static flags. OnCreate seeds them from konfig once per dialog session, every
 * checkbox click copies all five boxes into them, and the OK handler copies them into konfig.
 * Cancel only finishes and leaves konfig untouched. Finish clears the session flag, so the next
 * opening starts again from konfig.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text.Method;
using Android.Text;
using Android.Graphics;
using System;
using Android.Provider;
using Android.Database;

using Xfinium.Pdf;

namespace A550
{
    /// <summary>
    /// Orientation and keyboard-hidden changes are declared as handled here, so Android keeps this
    /// instance instead of recreating it. createLayout is therefore not run again on rotation, and
    /// its sizes stay those of the first layout.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Dialog", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class Activity_SaveFormat : Activity
    {
        TextManager textMan;
        /// <summary>
        /// konfig and textHeight are read from S_Activity.konfig_A600 when the instance is
        /// constructed, so that configuration must already exist before this activity starts.
        /// </summary>
        Konfiguration konfig = S_Activity.konfig_A600;
        float textHeight = S_Activity.konfig_A600.TextHeight;

        /// <summary>
        /// This flag is static, so it outlives a single instance. While it is true, OnCreate does
        /// not reload the flags from konfig, which keeps changes that are not yet confirmed; only
        /// Finish sets it back to false.
        /// </summary>
        private static bool b_activ = false;
        /// <summary>
        /// These flags are the working copy of the selection and are static like b_activ. They
        /// reach konfig only through the OK button.
        /// </summary>
        static bool b_CSV, b_XML, b_PDF, b_Bild, b_Formatabfrage;

        private LinearLayout layout;
        private LinearLayout layout_body;
        private LinearLayout layout_butt;
        ScrollView scrollView;
        myButton[] butt = new myButton[2];
        myButton butt_abbruch, butt_ok;
        /// <summary>
        /// CB holds the four format boxes so that they can be styled and unhooked in loops.
        /// CB_Abfrage is not part of this array and is handled on its own everywhere.
        /// </summary>
        CheckBox[] CB = new CheckBox[4];
        CheckBox CB_CSV, CB_XML, CB_PDF, CB_PNG, CB_Abfrage;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (!b_activ)
            {
                b_activ = true;
                b_CSV = konfig.b_CSV;
                b_XML = konfig.b_XML;
                b_PDF = konfig.b_PDF;
                b_Bild = konfig.b_Bild;
                b_Formatabfrage = konfig.b_Formatabfrage;
            }

            textMan = konfig.textMan;
            Title = textMan.GetString("str_title_DateiFormatWaehlen");

            SetContentView(createLayout());
        }
        public override void Finish()
        {
            b_activ = false;
            // CB_Abfrage is not in CB, so its handler is detached separately after the loop.
            for (int i = 0; i < CB.Length; i++)
                CB[i].Click -= CB_Click;
            CB_Abfrage.Click -= CB_Click;
            base.Finish();
        }
        private LinearLayout createLayout()
        {
            int i, width, height, spalte, width_all, width_Butt, height_Butt, textSize_Butt;
            Rect bounds = new Rect();
            S_Activity.display.GetRectSize(bounds);
            width = bounds.Width();
            height = bounds.Height();
            // spalte starts as a row height: a fourteenth of the screen height in landscape, a
            // twentieth in portrait. width_all is the shorter screen side in both cases, so the
            // button sizes depend only on that side.
            if (width > height)
            {
                spalte = bounds.Height() / 14;
                width_all = height;
            }
            else
            {
                spalte = bounds.Height() / 20;
                width_all = width;
            }
            // The final spalte is a twentieth of that row height, at least 1 px, and serves as
            // padding and gap. Example: portrait 1080x1920 gives 1920/20 = 96, then 96/20 = 4;
            // landscape 1920x1080 gives 1080/14 = 77, then 3.
            spalte = spalte / 20;
            if (spalte == 0)
                spalte = 1;

            // For width_all 1080 this gives height_Butt = (int)102.6 = 102, width_Butt =
            // (int)359.64 = 359 and textSize_Butt = Round(51.84) = 52 px.
            height_Butt = (int)(width_all * 0.095);
            width_Butt = (int)(width_all * 0.333);
            textSize_Butt = (int)Math.Round(width_all * 0.048, 0);

            layout = new LinearLayout(this);
            layout.Orientation = Orientation.Vertical;
            layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            layout.SetBackgroundColor(Color.White);

            scrollView = new ScrollView(this);
            scrollView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            layout_body = new LinearLayout(this);
            layout_body.Orientation = Orientation.Vertical;
            layout_body.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            CB[0] = CB_CSV = new CheckBox(this);
            CB[1] = CB_XML = new CheckBox(this);
            CB[2] = CB_PDF = new CheckBox(this);
            CB[3] = CB_PNG = new CheckBox(this);

            CB_CSV.Text = textMan.GetString("str_CB_LogCSV");
            CB_XML.Text = textMan.GetString("str_CB_ZIV_XML");
            CB_PDF.Text = textMan.GetString("str_CB_PDF_DATEI");
            CB_PNG.Text = textMan.GetString("str_CB_ScreenshotBild");

            // The boxes start from the working flags rather than from konfig, so a selection that
            // has not been confirmed is shown again.
            CB_CSV.Checked = b_CSV;
            CB_XML.Checked = b_XML;
            CB_PDF.Checked = b_PDF;
            CB_PNG.Checked = b_Bild;

            for (i = 0; i < CB.Length; i++)
            {
                CB[i].Typeface = Fonts.OpenSans_Bold;
                CB[i].SetTextSize(Android.Util.ComplexUnitType.Px, textHeight);
                CB[i].LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1);
                CB[i].SetBackgroundColor(Color.Rgb(217, 217, 217));
                CB[i].SetTextColor(Color.Black);
                // Every box shares CB_Click, which rereads all boxes, so the handler never needs
                // to know which one was tapped.
                CB[i].Click += CB_Click;
                layout_body.AddView(CB[i]);
            }

            CB_Abfrage = new CheckBox(this);
            CB_Abfrage.Typeface = Fonts.OpenSans_Bold;
            CB_Abfrage.Text = "Jedes Mal nachfragen";
            CB_Abfrage.SetTextColor(Color.Black);
            CB_Abfrage.SetTextSize(Android.Util.ComplexUnitType.Px, textHeight);
            CB_Abfrage.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 1);
            CB_Abfrage.SetPadding(CB_Abfrage.PaddingLeft, (int)(0.5 * textHeight), 0, (int)(0.5 * textHeight));
            CB_Abfrage.Checked = b_Formatabfrage;
            CB_Abfrage.Click += CB_Click;
            layout_body.AddView(CB_Abfrage);

            layout_butt = new LinearLayout(this);
            layout_butt.Orientation = Orientation.Horizontal;
            layout_butt.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, height_Butt, 1);
            layout_butt.SetPadding(spalte, spalte, spalte, spalte);

            butt[0] = butt_abbruch = new myButton(this, eButtAction.ABBRUCH);
            butt[1] = butt_ok = new myButton(this, eButtAction.OK);
            // Two buttons need a single gap view. The i < 1 test inserts it only after the first
            // button, so the row reads cancel, gap, OK.
            LinearLayout[] layoutLueckeButt = new LinearLayout[1];
            for (i = 0; i < butt.Length; i++)
            {
                butt[i].Click += butt_Click;
                butt[i].SetTextSize(Android.Util.ComplexUnitType.Px, textSize_Butt);
                butt[i].LayoutParameters = new LinearLayout.LayoutParams(width_Butt, height_Butt, 1);
                layout_butt.AddView(butt[i]);
                if (i < 1)
                {
                    layoutLueckeButt[i] = new LinearLayout(this);
                    layoutLueckeButt[i].LayoutParameters = new ViewGroup.LayoutParams(spalte, spalte);
                    layout_butt.AddView(layoutLueckeButt[i]);
                }
            }
            layout_body.AddView(layout_butt);

            // The ScrollView wraps the body including the button row, so the buttons scroll
            // together with the checkboxes.
            scrollView.AddView(layout_body);

            layout.AddView(scrollView);

            return layout;
        }

        private void butt_Click(object sender, EventArgs e)
        {
            // Senders that are not myButton are ignored.
            myButton b = sender as myButton;
            if (b != null)
            {
                switch (b.buttAction)
                {
                    // OK is the only path that writes the working flags into konfig and calls
                    // SetResult(Result.Ok).
                    case eButtAction.OK:
                        konfig.b_CSV = b_CSV;
                        konfig.b_XML = b_XML;
                        konfig.b_PDF = b_PDF;
                        konfig.b_Bild = b_Bild;
                        konfig.b_Formatabfrage = b_Formatabfrage;
                        SetResult(Result.Ok);
                        Finish();
                        break;
                    // Cancel calls no SetResult, so the caller receives Android's default
                    // cancelled result, and konfig keeps its old values.
                    case eButtAction.ABBRUCH:
                        Finish();
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// This handler reads every box on each click instead of only the sender. As a result, the
        /// static flags always mirror the whole dialog, whichever box changed.
        /// </summary>
        void CB_Click(object sender, EventArgs e)
        {
            b_CSV = CB_CSV.Checked;
            b_XML = CB_XML.Checked;
            b_PDF = CB_PDF.Checked;
            b_Bild = CB_PNG.Checked;
            b_Formatabfrage = CB_Abfrage.Checked;
        }
    }
}
