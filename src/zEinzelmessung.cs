/*
 * Builds and runs the single-measurement screen. The constructor resets the probe's customer data
 * to one fresh entry. It then lays out a header, a status line, a two-row info table showing the
 * configured fuel, and abort and minimize buttons, all sized from the display dimensions.
 * set_size_padding must run before any view is created, because every size comes from the fields
 * it fills. The views are kept in fields so deactivate can detach their click handlers and Dispose
 * can release them. timerTickAction asks the probe for the measurement until the transfer starts,
 * and once the transfer reports finished it has the activity read the data and moves to the
 * instrument-info state.
 */
#region USING_DIRECTIVES

using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Print;
using Android.Content.PM;


#endregion


namespace A550
{
    /// <summary>
    /// Fester Zustand    
    /// </summary>
    public class zEinzelmessung : Interface_Z, IDisposable
    {
        /// <summary>
        /// Wires this state to the activity and its probe, prepares an empty customer record, then
        /// builds and shows the screen and starts the activity timer.
        /// </summary>
        public zEinzelmessung(S_Activity startActivity)
        {
            s_activity = startActivity;
            s_activity.eventEinzellmessung_beendet += new System.EventHandler(s_activity_eventEinzellmessung_beendet);

            context = s_activity;

            konfig_A600 = S_Activity.konfig_A600;
            sonde = s_activity.sonde;

            // On an existing record the list is cleared first, so the entry added next sits at
            // index 0 and becomes customer_act.
            if (sonde.ziv_Daten == null)                
                sonde.ziv_Daten = new ZIV_Daten();
            else
                sonde.ziv_Daten.customer_liste.Clear();

            sonde.ziv_Daten.customer_liste.Add(new ZIV_Daten.CustomerType());
            sonde.ziv_Daten.customer_act = sonde.ziv_Daten.customer_liste[0];
            
            // Any exception from building or showing the screen is caught here and not rethrown,
            // so the constructor still returns.
            try
            {
                initialize();
                activate();
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            } 
        }


         public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Handlers are detached through deactivate before the views are disposed, so no click is
        /// routed into a disposed button. TV_Messungs_infos is walked over both dimensions, rows
        /// then columns.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            deactivate();
            if (disposing)
            {
                kopfzeile.Dispose(); 

                for (int i = 0; i < butt_unten.Length; ++i)
                    butt_unten[i].Dispose();
               
                TV_Einzelmessung_status.Dispose();

                for (int i = 0; i < TV_Messungs_infos.GetLength(0); ++i)
                {
                    for (int j = 0; j < TV_Messungs_infos.GetLength(1); ++j)
                        TV_Messungs_infos[i, j].Dispose();
                } 
                layout.Dispose();
            }
        }
       

        /// <summary>
        /// Intentionally empty; the constructor still calls it before activate.
        /// </summary>
        public void initialize()
        {
        }


        /// <summary>
        /// The view tree is built on every call, so set_size_padding re-reads the current display
        /// size. The timer delegate set here is the activity's own timerTickAction, not the method
        /// of this class.
        /// </summary>
        public void activate()
        {

            s_activity.SetContentView(this.createLayout());

            S_Activity.timerDelegate = new EventHandler(s_activity.timerTickAction);
            s_activity.timer.Enabled = true;
        }


        public void deactivate()
        {

            // Removing a newly created delegate works because C# delegates compare equal when
            // target and method match. The button loop is guarded because butt_unten stays null
            // until createButtonsUnten has run.
            s_activity.eventEinzellmessung_beendet -= new System.EventHandler(s_activity_eventEinzellmessung_beendet);

            if(butt_unten != null)
                for (int i = 0; i < butt_unten.Length; ++i)
                    butt_unten[i].Click -= new System.EventHandler(butt_Click);
            kopfzeile.butt_zurueck.Click -= new System.EventHandler(butt_Click);
            kopfzeile.butt_setup.Click -= new System.EventHandler(butt_Click);

        }


        #region private Members

        private S_Activity s_activity;

        //zusätzliche Zustände
        private Kopfzeile kopfzeile = new Kopfzeile();
        private Context context;

        private Konfiguration konfig_A600;
        private BT.GA_550 sonde;

     
        private LinearLayout layout;
        private LinearLayout layout_oben;
        /// <summary>
        /// Indexed [row, column]: column 0 is the label, column 1 the value, with two rows.
        /// </summary>
        private TextView[,] TV_Messungs_infos;
        /// <summary>
        /// Only the first two entries are read, one per table row, so row 1 gets an empty label.
        /// </summary>
        private readonly string[] texte_links = {"Brennstoff:", "", "", "" };

        /// <summary>
        /// Holds the same two objects as butt_mess_abbruch and butt_minimieren, so they can be
        /// looped over for styling, disposal and handler removal.
        /// </summary>
        private myButton[] butt_unten;
        private myButton butt_mess_abbruch;
        private myButton butt_minimieren;

        private TextView TV_Einzelmessung_status;

        #region Display_variable
        /// <summary>
        /// Pixel sizes filled by set_size_padding; they are only valid after it has run.
        /// </summary>
        int LL_width;
        int LL_height;
        int spalte;        
        int padding_Top;
        int padding_Bottom;
        int padding_Seite;
        int zeilenHeight;        
        int TV_brete_links;
        int TV_paddingLeft;

        int buttonPaddingTop;         
        int buttonHeight;

        int buttonWidth;
        int schwarzUnten;

        float font_H_Zeile_gross;        
        float Font_H_Button;
        float butt_Text_Height; 
        #endregion

        TextManager textMan = TextManager.getTextManager();

        #endregion

        /// <summary>
        /// Order matters: sizes first, then the header (which needs kopfzeile sized), the body, and
        /// a bottom strip.
        /// </summary>
        public LinearLayout createLayout()
        {
            set_size_padding();                   

            layout = new LinearLayout(context);
            layout.Orientation = Orientation.Vertical;
            layout.SetBackgroundColor(Color.White);

            // --> Header: Menu Kopfzeile
            layout_oben = kopfzeile.createKopfzeile(context);
            kopfzeile.butt_zurueck.Click += new EventHandler(butt_Click);
            kopfzeile.butt_setup.Click += new EventHandler(butt_Click);
            // <--

            //Kopfzeile
            kopfzeile.Text = textMan.GetString("str_header_Eizelmessung");
            layout.AddView(layout_oben);

            layout.AddView(createLayoutBody());

            // Bottom strip whose height is schwarzUnten; set_size_padding sets that to 0, so the
            // strip takes no space.
            LinearLayout layout_schwarzUnten = new LinearLayout(context);
            layout_schwarzUnten.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, schwarzUnten);
            layout_schwarzUnten.SetBackgroundColor(Color.Gray);
            layout.AddView(layout_schwarzUnten);

            return layout;
        }

        private LinearLayout createLayoutBody()
        {                        
            LinearLayout layout_Body = new LinearLayout(context);
            layout_Body.Orientation = Orientation.Vertical;
            layout_Body.SetPadding(padding_Seite, padding_Top, padding_Seite, padding_Bottom);

            layout_Body.AddView(createInfoTabelle());          
            layout_Body.AddView(createButtonsUnten());

            return layout_Body;
        }

        private LinearLayout createInfoTabelle()
        {
            Color col = Color.Rgb(77, 77, 77);

            TV_Einzelmessung_status = new TextView(context);
            TV_Einzelmessung_status.Gravity = GravityFlags.Center;
            TV_Einzelmessung_status.Text = "Einzelmessung läuft";
            TV_Einzelmessung_status.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
            TV_Einzelmessung_status.SetTextSize(ComplexUnitType.Px, font_H_Zeile_gross);
            TV_Einzelmessung_status.SetBackgroundColor(Color.Rgb(217, 217, 217));
            TV_Einzelmessung_status.SetTextColor(col);
            // This assignment replaces the centered gravity set above, so the status text ends up
            // left-aligned and vertically centered.
            TV_Einzelmessung_status.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            TV_Einzelmessung_status.SetPadding(TV_paddingLeft, 0, 0, 0);
            TV_Einzelmessung_status.SetBackgroundColor(Color.Rgb(217, 217, 217));
            TV_Einzelmessung_status.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, zeilenHeight);

            LinearLayout tbLay0 = new LinearLayout(context);
            tbLay0.Orientation = Orientation.Vertical;

            LinearLayout tbLay0_0 = new LinearLayout(context);
            tbLay0_0.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, zeilenHeight);
            tbLay0_0.AddView(TV_Einzelmessung_status);
            tbLay0.AddView(tbLay0_0);

            LinearLayout[] tbLay = new LinearLayout[2];
            LinearLayout[] tbLay_Luft = new LinearLayout[2];
            LinearLayout[] tbLay2 = new LinearLayout[2];
            TV_Messungs_infos = new TextView[2, 2];

            // Each pass adds a spacer row spalte pixels high and then a label/value row
            // zeilenHeight high. Two passes give: status, gap, row 0, gap, row 1.
            for (int i = 0; i < tbLay.Length; ++i)
            {
                tbLay_Luft[i] = new LinearLayout(context);
                tbLay_Luft[i].LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, spalte);
                tbLay0.AddView(tbLay_Luft[i]);            

                tbLay[i] = new LinearLayout(context);
                tbLay[i].Orientation = Orientation.Horizontal;
                tbLay[i].LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, zeilenHeight);
                tbLay[i].SetGravity(GravityFlags.Center);

                for (int j = 0; j < 2; ++j)
                {
                    TV_Messungs_infos[i, j] = new TextView(context);
                    TV_Messungs_infos[i, j].SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
                    TV_Messungs_infos[i, j].SetTextSize(ComplexUnitType.Px, font_H_Zeile_gross);
                    TV_Messungs_infos[i, j].Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                    TV_Messungs_infos[i, j].SetPadding(TV_paddingLeft, 0, 0, 0);
                    TV_Messungs_infos[i, j].SetBackgroundColor(Color.Rgb(217, 217, 217));
                    TV_Messungs_infos[i, j].SetTextColor(col);
                }

                // The label has a fixed width of TV_brete_links. The value takes the rest of the
                // row after the spalte-wide spacer inserted between them.
                TV_Messungs_infos[i, 0].LayoutParameters = new LinearLayout.LayoutParams(TV_brete_links, zeilenHeight);
                TV_Messungs_infos[i, 1].LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, zeilenHeight);

                TV_Messungs_infos[i, 0].Text = texte_links[i];               

                //Spacer
                tbLay2[i] = new LinearLayout(context);
                tbLay2[i].LayoutParameters = new LinearLayout.LayoutParams(spalte, LinearLayout.LayoutParams.MatchParent);
               
                tbLay[i].AddView(TV_Messungs_infos[i, 0]);
                tbLay[i].AddView(tbLay2[i]);                
                tbLay[i].AddView(TV_Messungs_infos[i, 1]);

                tbLay0.AddView(tbLay[i]);
            }

            // Only row 0 gets a value: the fuel name looked up from the fuel id of
            // Konfiguration.singleStart. Row 1 stays empty in both columns.
            TV_Messungs_infos[0, 1].Text = myConvert.get_Brennstoffname((int)Konfiguration.singleStart.fuelId);
            return tbLay0;
        }

        private LinearLayout createButtonsUnten()
        {
            LinearLayout lay_butt_unten = new LinearLayout(context);
            lay_butt_unten.Orientation = Orientation.Horizontal;
            lay_butt_unten.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            lay_butt_unten.SetPadding(0, buttonPaddingTop, 0, 0);

            butt_unten = new myButton[2];    

            // Index 0 is abort and index 1 is minimize; butt_Click switches on buttAction, not on
            // the index.
            butt_unten[0] = butt_mess_abbruch = new myButton(context, eButtAction.MESS_ABBRUCH);
            butt_unten[1] = butt_minimieren = new myButton(context, eButtAction.SET_IN_HINTERGRUND);

            for (int i = 0; i < butt_unten.Length; ++i)
            {
                butt_unten[i].SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
                butt_unten[i].SetTextSize(ComplexUnitType.Px, butt_Text_Height);
                // Both buttons get weight 1, so any width the layout leaves over is shared equally
                // between them.
                butt_unten[i].LayoutParameters = new LinearLayout.LayoutParams(buttonWidth, buttonHeight, 1);

                butt_unten[i].Click += new EventHandler(butt_Click);
            }
            
            lay_butt_unten.AddView(butt_unten[0]);

            //Spacer
            LinearLayout l_s = new LinearLayout(context);
            l_s.LayoutParameters = new LinearLayout.LayoutParams(spalte, LinearLayout.LayoutParams.MatchParent);
            lay_butt_unten.AddView(l_s);

            lay_butt_unten.AddView(butt_unten[1]);

            return lay_butt_unten;         
        }
        
        /// <summary>
        /// On each call, while the probe has not marked the transfer as started, the
        /// single-measurement request is sent again. After the start, nothing happens until the
        /// finished flag is set.
        /// </summary>
        public void timerTickAction(object sender, EventArgs e)
        {
            if (!sonde.ziv_Daten.b_datentransfer_gestartet)
            {            
                sonde.send_einzelmessung_abfrage();
            }
            else
            {
                if (sonde.ziv_Daten.b_datentransfer_beendtet)
                {
                    // The flag is cleared before reading so a later call cannot read the same data
                    // a second time.
                    sonde.ziv_Daten.b_datentransfer_beendtet = false;
                    s_activity.read_data();
                    Konfiguration.bT_Datentransfer = BT_Datentransfer.Keine;                  
                    s_activity.setZustand(Zustand.INSTRUMENT_INFO);
                }
            }           
        }

        /// <summary>
        /// Raised by the activity; leaves this screen for the instrument-info state, just as a
        /// completed transfer does.
        /// </summary>
        void s_activity_eventEinzellmessung_beendet(object sender, EventArgs e)
        {
            s_activity.setZustand(Zustand.INSTRUMENT_INFO);
        }

        #region Buttons_abfragen

        public void butt_Click(object sender, EventArgs e)
        {
            myButton sender_butt = sender as myButton;
            if (sender_butt != null)
            {
                // The pressed button is disabled before its action runs. Only the setup case
                // re-enables a button here.
                sender_butt.Enabled = false;

                switch (sender_butt.buttAction)
                {
                    case eButtAction.BACK:
                        setZustandVorheriges();
                        break;

                    case eButtAction.SETUP:
                        kopfzeile.butt_setup.Enabled = false;
                        // StartActivity on Android returns immediately, so the setup button is
                        // re-enabled as soon as the setup screen has been requested.
                        context.StartActivity(typeof(Activity_setup));
                        kopfzeile.butt_setup.Enabled = true;
                        break;

                    case eButtAction.MESS_ABBRUCH:

                        // Aborting switches the transfer mode to online measurement and clears the
                        // single-measurement status before leaving for instrument info.
                        Konfiguration.bT_Datentransfer = BT_Datentransfer.OnlineMessung;
                        Konfiguration.einzelMessungsStatus = EinzelMessungsStatus.Keine;
                        s_activity.setZustand(Zustand.INSTRUMENT_INFO);

                        break;

                    case eButtAction.SET_IN_HINTERGRUND:
                        s_activity.bringToHide();

                        break;

                }
            }
        }

        #endregion


        /// <summary>
        /// Going back ends the probe connection (if there is a probe) before returning to the start
        /// state.
        /// </summary>
        public void setZustandVorheriges()
        {
            if (sonde != null)
                sonde.disconnect();

            s_activity.setZustand(Zustand.START);
        }

        private void set_size_padding()
        {            
            int w = S_Activity.displayWidth;
            int h = S_Activity.displayHeight;

            kopfzeile.setSize(w, h);

            // LL_width temporarily holds the shorter display side so the row font scales with it;
            // it is set to the full width at the end.
            if (w > h)
                LL_width = h;
            else
                LL_width = w;

            LL_height = h;

            // Uses the full width w, so in landscape the button text scales with the longer side.
            // For example, w=1080 gives 1080/28.05 ≈ 38.5 px.
            butt_Text_Height = (float)(w / 28.05);           

            // Math.Round with zero digits rounds a midpoint to the even number. For example, a
            // shorter side of 1080 gives round(38.556) = 39.
            font_H_Zeile_gross = (int)(Math.Round(LL_width * 0.0357, 0));

            // In portrait the spacing comes from the width. For example, w=1080, h=1920 gives
            // spalte 3, top and bottom padding 60, zeilenHeight 180 and buttonHeight 239.
            if (w < h)
            {
                spalte = (int)(w * 0.003);
                // spalte never drops below 2 px, so gaps stay visible on small displays.
                if (spalte < 2)
                    spalte = 2;

                padding_Bottom = padding_Top = (int)(w * 0.056);

                zeilenHeight = (int)(h * 0.094);

                buttonPaddingTop = padding_Top;
                buttonHeight = (int)(w * 0.222);

                Font_H_Button = (int)(Math.Round(LL_width * 0.054, 0));
            }
            else
            {
                // In landscape the spacing comes from the height, and there is no bottom padding.
                spalte = (int)(h * 0.004);
                if (spalte < 2)
                    spalte = 2;

                padding_Top = (int)(h * 0.067);
                padding_Bottom = 0;

                zeilenHeight = (int)(h * 0.094);

                buttonPaddingTop = (int)(h * 0.056);
                buttonHeight = (int)(h * 0.222);

                Font_H_Button = (int)(Math.Round(LL_width * 0.06, 0));
            }

            padding_Seite = kopfzeile.header_ButtWidth;          

            // The width between the side paddings, minus a spalte gap on each side. For example,
            // w=1080 with a header button width of 150 gives 1080 − 2·153 = 774, so TV_brete_links
            // is 387, TV_paddingLeft is 64 and buttonWidth is (774−3)/2 = 385.
            int partWidth = w - (2 * (kopfzeile.header_ButtWidth + spalte));
            TV_brete_links = (int)(partWidth * 0.5);

            TV_paddingLeft = TV_brete_links / 6;
            
            buttonWidth = (partWidth - spalte) / 2;

            schwarzUnten = 0;
            LL_width = w;

        }

       
    }
}
