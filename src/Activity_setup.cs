/*
 * Builds a settings screen as a scrolling column of seven buttons under section headings, each
 * showing a setting's name and its current value. createLayout first sizes everything from the
 * display through set_size_padding, then builds the header, buttons, headings and spacers, and
 * set_ButtTexte fills in the values from Konfiguration and konfig. Tapping a button starts an
 * editing activity for a result. OnActivityResult calls set_ButtTexte again so the shown values
 * follow any change. OnDestroy detaches the click handlers and disposes the buttons.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Webkit;
using System.IO;

using System.Timers;


namespace A550
{
    //=========================================================================================
    [Activity(Label = "SETUP", Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
    public class Activity_setup : Activity
    {
        //=========================================================================================
        TextManager textMan = TextManager.getTextManager();
        /// <summary>
        /// Taken from S_Activity.konfig_A600 in OnCreate before createLayout runs, because
        /// getSaveFormat and getKopfzeile_0 read it while the button texts are set.
        /// </summary>
        private Konfiguration konfig;
        private Kopfzeile kopfzeile = new Kopfzeile();
        private LinearLayout layout;
        private LinearLayout layout_oben;
        private LinearLayout layout_body;
        private LinearLayout layout_body_oben;
        /// <summary>
        /// The index of a button in this array is what butt_Click switches on, so the order here
        /// has to match both the texts in set_ButtTexte and the cases in butt_Click.
        /// </summary>
        private myButtonSetup[] butt = new myButtonSetup[7];
        /// <summary>
        /// Spacer rows, each spalte pixels tall, placed between groups of buttons in the body.
        /// </summary>
        private LinearLayout[] LL_spalte;
        private TextView[] TB = new TextView[4];

        private ScrollView scrollView;


        /// <summary>
        /// Line thickness in pixels computed in set_size_padding and never below 2. It sets the
        /// spacer height, the top padding of each button and the bottom padding of
        /// layout_body_oben.
        /// </summary>
        private int spalte;
        private int butt_Height, butt_Width;
        private int padding_vertical;
        private int padding_seite;
        private float buttTextHeight;

        //=========================================================================================
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // konfig has to be assigned before createLayout, since set_ButtTexte inside it reads
            // konfig.
            konfig = S_Activity.konfig_A600;
            SetContentView(createLayout());
        }
        //=========================================================================================
        protected override void OnDestroy()
        {
            deactivate();
            base.OnDestroy();
        }
        //=========================================================================================
        private void deactivate()
        {
            // A freshly created delegate removes the handler added earlier because delegates
            // compare equal by target and method. This detaches the handler that createLayout
            // attached.
            kopfzeile.butt_setup.Click -= new EventHandler(butt_Click);
            kopfzeile.butt_zurueck.Click -= new EventHandler(butt_Click);

            // Each button loses its handler and is disposed. This relies on createLayout having
            // filled all seven slots.
            for (int b=0; b<butt.Length; b++)
            {
                butt[b].Click -= new EventHandler(butt_Click);
                butt[b].Dispose();
            }
        }
        //=========================================================================================
        public LinearLayout createLayout()
        {
            int b;
            // A square display counts as landscape here, which agrees with the width < height test
            // in set_size_padding.
            bool portrait = S_Activity.displayHeight > S_Activity.displayWidth;

            // Has to run first: every size and padding used below is computed there, and
            // kopfzeile.setSize is called there before createKopfzeile.
            set_size_padding();

            layout = new LinearLayout(this);
            layout.Orientation = Orientation.Vertical;
            layout.SetBackgroundColor(Color.Rgb(242, 242, 242));

            layout_oben = kopfzeile.createKopfzeile(this);
            // On this screen the settings button in the header is disabled, and only the back
            // button gets a handler.
            kopfzeile.butt_setup.Enabled = false;
            kopfzeile.butt_zurueck.Click += new EventHandler(butt_Click);

            kopfzeile.Text = textMan.GetString("str_header_Einstellungen");
            layout.AddView(layout_oben);



            scrollView = new ScrollView(this);
            scrollView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            
            layout_body = new LinearLayout(this);
            layout_body.Orientation = Orientation.Vertical;
            layout_body.SetPadding(kopfzeile.header_ButtWidth, padding_vertical, kopfzeile.header_ButtWidth, padding_vertical);
            layout_body_oben = new LinearLayout(this);
            layout_body_oben.Orientation = Orientation.Horizontal;
            layout_body_oben.SetPadding(0, 0, 0, spalte);


            for (b = 0; b < butt.Length; b++)
            {
                butt[b] = new myButtonSetup(this);
                // b_2_Zeilig is true only in portrait.
                butt[b].b_2_Zeilig = portrait;
                butt[b].LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, butt_Height);
                butt[b].Gravity = GravityFlags.CenterVertical;
                butt[b].SetPadding(padding_seite, spalte, padding_seite, 0);
                butt[b].SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
                butt[b].SetTextSize(ComplexUnitType.Px, buttTextHeight);

                butt[b].Click += new EventHandler(butt_Click);
            }
            // Texts are set once here and again each time a child activity returns.
            set_ButtTexte();



            LL_spalte = new LinearLayout[4];

            for (b = 0; b < LL_spalte.Length; b++)
            {
                LL_spalte[b] = new LinearLayout(this);
                LL_spalte[b].LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, spalte);
            }

            for (b=0; b<TB.Length; b++)
            {
                TB[b] = new TextView(this);
                TB[b].SetTextSize(ComplexUnitType.Px, buttTextHeight);
                TB[b].SetTextColor(Color.Black);
                TB[b].SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
                TB[b].SetPadding(0, padding_vertical, 0, 0);
            }
            TB[0].Text = "MOBILE VERWALTUNGSPROGRAMME";
            TB[1].Text = "MESSUNGEN";
            TB[2].Text = "SPEICHERN";
            TB[3].Text = "PDF EXPORT";

            // Body order: heading, button 0, spacer, button 1, heading, button 2, heading, button
            // 3, spacer, button 4, spacer, button 5, heading, button 6.
            layout_body.AddView(TB[0]);
            layout_body.AddView(butt[0]);
            layout_body.AddView(LL_spalte[0]);
            
            layout_body.AddView(butt[1]);
            layout_body.AddView(TB[1]);
            
            layout_body.AddView(butt[2]);
            layout_body.AddView(TB[2]);
            layout_body.AddView(butt[3]);
            layout_body.AddView(LL_spalte[1]);
            layout_body.AddView(butt[4]);
            layout_body.AddView(LL_spalte[2]);
            layout_body.AddView(butt[5]);
            layout_body.AddView(TB[3]);
            layout_body.AddView(butt[6]);

            // The body sits inside the ScrollView, which fills the space under the header, so the
            // column scrolls when it is taller than the screen.
            scrollView.AddView(layout_body);


            layout.AddView(scrollView);

            return layout;
        }
        //=========================================================================================
        void set_ButtTexte()
        {
            butt[0].Text = "WEB-Port";
            butt[1].Text = "Betriebsmodus bei externem Aufruf";
            butt[2].Text = "Dauer der Grafik";
            butt[3].Text = "Datei-Format";
            butt[4].Text = "Speicherort";
            butt[5].Text = "E-Mail-Versand";
            butt[6].Text = "Kopfzeilen";

            // These values get the trailing "   >" marker here. Format, mail and header texts get
            // it from their helper methods, which return a bare ">" when there is no value.
            butt[0].Text_2 = Konfiguration.web_PortNr + "   >";
            // The label depends on whether external calls are set to run in the foreground or the
            // background.
            if (Konfiguration.externAufruf_in_Vordergrund) butt[1].Text_2 = textMan.GetString("str_EinzelMessungsArtStatus_Vordergrund") + "   >";
            else butt[1].Text_2 = textMan.GetString("str_EinzelMessungsArtStatus_Hintergrund") + "   >";

            butt[2].Text_2 = get_stringDiagrammDauer() + "   >";
            butt[3].Text_2 = getSaveFormat();
            // Path.Combine returns s_Speicherort unchanged if it is a rooted path. Otherwise the
            // location is shown after the "../" prefix.
            butt[4].Text_2 = Path.Combine("../", Konfiguration.s_Speicherort) + "   >";
            butt[5].Text_2 = getMailAddresse();
            butt[6].Text_2 = getKopfzeile_0();
        }
        //=========================================================================================
        private string get_stringDiagrammDauer()
        {
            int zeile;
            // Only the four listed sample counts map to a row of the str_diagDauerArray resource.
            // Any other count shows "----".
            switch (S_Activity.konfig_A600.diagramm_wertanzahl)
            {
                case 61: zeile = 0; break;
                case 301: zeile = 1; break;
                case 601: zeile = 2; break;
                case 901: zeile = 3; break;
                default: zeile = -1; break;
            }
            if (zeile < 0) return "----";

            // The resource is split on CRLF only, so it needs CRLF line breaks and at least four
            // lines for rows 0 to 3 to be found.
            string[] saveZeilen = textMan.GetString("str_diagDauerArray").Split(new string[] { "\r\n" }, StringSplitOptions.None);

            return saveZeilen[zeile];
        }
        //=========================================================================================
        string getSaveFormat()
        {
            StringBuilder sb = new StringBuilder();

            // Each enabled format adds its name and a separator. For example, CSV and PDF enabled
            // give "CSV, PDF, ".
            if (konfig.b_CSV) sb.Append("CSV, ");
            if (konfig.b_XML) sb.Append("XML, ");
            if (konfig.b_PDF) sb.Append("PDF, ");
            if (konfig.b_Bild) sb.Append("Bild, ");


            string s = sb.ToString();

            // Any single entry with its separator is at least five characters, so this test holds
            // whenever a format is enabled. The last two characters are removed, so "CSV, PDF, "
            // becomes "CSV, PDF   >". With nothing enabled the result is just ">".
            if (s.Length > 3) return s.Remove(s.Length - 2) + "   >";
            else return ">";
        }
        //=========================================================================================
        string getMailAddresse()
        {
            string s = Konfiguration.s_MailAdresse_Messungen;

            // A null or empty address shows only the ">" marker.
            if (string.IsNullOrEmpty(s)) return ">";
            else return s + "   >";
        }
        //=========================================================================================
        string getKopfzeile_0()
        {
            string s = null;
            // Only the first header line is shown. A null or empty array leaves s null, so the
            // result is ">".
            if (konfig.str_PDF_Kopfzeilen != null && konfig.str_PDF_Kopfzeilen.Length != 0) s = konfig.str_PDF_Kopfzeilen[0];
            
            if (string.IsNullOrEmpty(s)) return ">";
            else return s + "   >";
        }
        
        
        //=====================================================================================
        public void butt_Click(object sender, EventArgs e)
        {
            // Header buttons are handled by their buttAction. Any other sender is looked up by
            // reference in butt.
            myButton button = sender as myButton;
            if (button != null)
            {
                switch (button.buttAction)
                {
                    case eButtAction.SETUP: break;
                    case eButtAction.BACK:
                        // The back button is disabled, then this activity finishes and returns to
                        // the one that started it.
                        kopfzeile.butt_zurueck.Enabled = false;
                        this.Finish();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                

                myButtonSetup button_set = sender as myButtonSetup;

                if (button_set != null)
                {
                    Intent intent = null;

                    int index;

                    // If the sender is not in butt, index ends at butt.Length (7), no case below
                    // matches, and nothing starts.
                    for (index=0; index<butt.Length; index++)
                    {
                        if (button_set == butt[index]) break;
                    }

                    switch (index)
                    {     
                        case 0:
                            // Cases 0, 4, 5 and 6 all launch ActivityEingabe and differ only in
                            // the static Zustand value set just before the start.
                            ActivityEingabe.zustand = Zustand.EINGABE_WEB_PORT;
                            
                            intent = new Intent(this, typeof(ActivityEingabe));
                            // Request codes 1, 2 and 3 are not told apart. OnActivityResult
                            // refreshes every text whatever the code or result.
                            StartActivityForResult(intent, 1);
                            break;
                        case 1:
                            // This overload takes the activity type directly instead of an Intent.
                            StartActivityForResult(typeof(Activity_setExtCall), 2);
                            break;
                        case 2:
                            StartActivityForResult(typeof(Activity_select_diag_dauer), 3);
                            break;
                        case 3:
                            intent = new Intent(this, typeof(Activity_SaveFormat));
                            StartActivityForResult(intent, 1);
                            break;
                        case 4:
                            ActivityEingabe.zustand = Zustand.EINGABE_SREICHER_ORT;
                            intent = new Intent(this, typeof(ActivityEingabe));
                            StartActivityForResult(intent, 1);
                            break;
                        case 5:
                            ActivityEingabe.zustand = Zustand.EINGABE_EMAIL_ADDR;
                            intent = new Intent(this, typeof(ActivityEingabe));
                            StartActivityForResult(intent, 1);
                            break;
                        case 6:
                            ActivityEingabe.zustand = Zustand.EINGABE_PDF_KOPFZEILEN;
                            intent = new Intent(this, typeof(ActivityEingabe));
                            StartActivityForResult(intent, 1);
                            break;
                        
                    }
                }
            }
        }

        //=========================================================================================
        void set_size_padding()
        {
            int width = S_Activity.displayWidth;
            int height = S_Activity.displayHeight;

            kopfzeile.setSize(width, height);


            
            //===============================================
            padding_vertical = height * 36 / 830;
            // Sizes scale linearly with the display using integer arithmetic. For 1080 x 1920
            // portrait: padding_vertical = 1920*36/830 = 83, padding_seite = 1080*16/573 = 30,
            // spalte = (int)3.24 = 3, butt_Height = 1920*55/830 = 127.
            padding_seite = width * 16 / 573;

            if (width < height)
            {
                spalte = (int)(width * 0.003);
                // The clamp matters for widths below 667, where width*0.003 would truncate to 0 or
                // 1.
                if (spalte < 2) spalte = 2;
                butt_Height = height * 55 / 830;

                // height / 40 is integer division, so the float text size is always a whole
                // number. A height of 1920 gives 48.
                buttTextHeight = height / 40;
            }
            else
            {
                // In landscape the button height scales with the width. For 1920 x 1080 this gives
                // butt_Height 127, spalte (int)4.32 = 4 and buttTextHeight 1920/35 = 54, truncated
                // from 54.86.
                butt_Height = width * 55 / 830;

                spalte = (int)(height * 0.004);
                if (spalte < 2) spalte = 2;

                buttTextHeight = width / 35;
            }
            
            butt_Width = (width - spalte) / 2 - kopfzeile.header_ButtWidth;
        }
        /// <summary>
        /// Runs when any child activity started from butt_Click returns. The texts are rebuilt from
        /// the current configuration whatever the result.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            set_ButtTexte();
        }
    }
}
