/*
 * Shows the connected probe's type, serial number and last-check date, with buttons to start a
 * measurement or send the app to the background. The constructor stores the activity,
 * configuration and probe, then activate builds the screen (createLayout → set_size_padding →
 * createLayoutBody → createInfoTabelle and createButtonsUnten). It then subscribes to the probe's
 * online-measurement event, switches the shared transfer mode to OnlineMessung and enables the
 * activity timer, whose ticks request values from the probe. Each incoming event fills any info
 * field still empty. The activ flag ties activate, deactivate and the event handler together, and
 * Dispose runs deactivate before disposing the views.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BT;
using Android.Graphics;
using LayoutParams = Android.Views.ViewGroup.LayoutParams;


namespace A550
    {
    public class zInstrument : Interface_Z, IDisposable
    {
        internal S_Activity s_activity;
        Context context;
        BT_USB_OnlineMessung_EventHandler onlineMessung_EventHandler;
        Konfiguration konfig_A600;
        GA_550 sonde;
        /// <summary>
        /// Row labels for createInfoTabelle, indexed by row; the order must match the event
        /// handler, which writes type to row 0, serial number to row 1 and last-check date to row
        /// 2.
        /// </summary>
        readonly string[] texte_links = {"Typ:", "Seriennummer", "Letzte Überprüfung:"};
        LinearLayout layout, layout_oben;
        Kopfzeile kopfzeile = new Kopfzeile();
        /// <summary>
        /// Sized [3,2] in createInfoTabelle: column 0 holds the label, column 1 the value filled
        /// from probe events.
        /// </summary>
        TextView[,] TV_instrument_infos;
        myButton[] butt_unten;
        myButton butt_messen;
        myButton butt_minimieren;
        TextView TV_instrument_info;
        String s_Typ;
        String s_SNr;
        String s_lastCheck;
        int LL_width;
        int LL_height;

        /// <summary>
        /// Gap in pixels, at least 2, reused as row spacer height, as the label–value gap and as
        /// the gap between the two bottom buttons.
        /// </summary>
        int spalte;
        int padding_Top;
        int padding_Bottom;
        int padding_Seite;
        int zeilenHeight;
        int TV_brete_links;  // Textview breite links
        int TV_paddingLeft;
        int buttonPaddingTop;
        int buttonHeight;
        int buttonWidth;
        int schwarzUnten;
        float font_H_Zeile_gross;
        float Font_H_Button;
        float butt_Text_Height;
        /// <summary>
        /// Set true at the end of activate and false first thing in deactivate; the event handler
        /// ignores events while it is false.
        /// </summary>
        bool activ = false;

        public zInstrument(S_Activity startActivity)
            {
            // These fields must be set before activate, because createLayout reads konfig_A600 and
            // activate subscribes to sonde.
            s_activity = startActivity;
            context = startActivity;
            konfig_A600 = S_Activity.konfig_A600;
            sonde = s_activity.sonde;
            try
                {
                initialize();
                activate();
                }
            catch (Exception e)
                {
                string s = e.Message;
                }
            }

		protected virtual void Dispose(bool disposing)
			{
			// deactivate runs even when disposing is false, so the probe event and click handlers
			// are unhooked before any view is disposed.
			deactivate();

            if (disposing)
				{
                kopfzeile.Dispose();

                // These arrays and views are the ones built by the most recent createLayout call.
                for (int k = 0; k < butt_unten.Length; k++)
                    butt_unten[k].Dispose();
                TV_instrument_info.Dispose();
                for (int zeile = 0; zeile < TV_instrument_infos.GetLength(0); zeile++)
                    {
                    for (int spalte = 0; spalte < TV_instrument_infos.GetLength(1); spalte++)
                        TV_instrument_infos[zeile, spalte].Dispose();
                    }

                layout.Dispose();
                }
            }


        #region Interface_Z

        public void Dispose()
            {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            }

        public void initialize()
            {
            }

        public void activate()
            {
            // A new view tree is built on every activate, and the view fields are replaced with
            // the new views.
            s_activity.SetContentView(createLayout());
            // The null check keeps a second activate without an intervening deactivate from
            // subscribing the handler twice.
            if (onlineMessung_EventHandler == null)
                {
                onlineMessung_EventHandler = new BT_USB_OnlineMessung_EventHandler(BT1_BT_OnlineMessung_Event);
                sonde.ziv_Daten.OnlineMessung_Event += onlineMessung_EventHandler;
                }
            // Clearing the cached strings makes the next probe events refill all three value
            // fields.
            s_Typ = s_SNr = s_lastCheck = string.Empty;
            // This static mode is what timerTickAction checks, so ticks now send value requests.
            Konfiguration.bT_Datentransfer = BT_Datentransfer.OnlineMessung;
            // The tick handler is installed before the timer is enabled, so the first tick already
            // reaches timerTickAction.
            S_Activity.timerDelegate = new EventHandler(timerTickAction);
            s_activity.timer.Enabled = true;
            activ = true;
            // Clears every copyStack entry from index 1 up; index 0 is kept.
            for (int k = 1; k < Log_mrw.copyStack.Length; k++)
                Log_mrw.copyStack[k] = null;
            }

        public void deactivate()
            {
            // Cleared before unsubscribing, so an event already in flight is ignored and removes
            // its own subscription.
            activ = false;
            try
                {
                if (onlineMessung_EventHandler != null)
                    {
                    sonde.ziv_Daten.OnlineMessung_Event -= onlineMessung_EventHandler;
                    onlineMessung_EventHandler = null;
                    }
                // The null check covers deactivate running before createButtonsUnten has created
                // the buttons.
                for (int k = 0; butt_unten != null && k < butt_unten.Length; k++)
                    butt_unten[k].Click -= butt_Click;
                kopfzeile.butt_zurueck.Click -= butt_Click;
                kopfzeile.butt_setup.Click -= butt_Click;
                }
            catch (Exception e)
                {
                string s = e.Message;
                string z = e.ToString();
                }
            }

        public LinearLayout createLayout()
            {
            context = s_activity;
            // Must run first: it sizes the header through kopfzeile.setSize and computes every
            // dimension used by the header, body and strip below.
            set_size_padding();

            layout = new LinearLayout(context);
            layout.Orientation = Orientation.Vertical;
            layout.SetBackgroundColor(Color.White);

            layout_oben = kopfzeile.createKopfzeile(context);
            // Attached on each build; deactivate detaches both, so activate–deactivate pairs do
            // not stack handlers.
            kopfzeile.butt_zurueck.Click += butt_Click;
            kopfzeile.butt_setup.Click += butt_Click;
            kopfzeile.Text = konfig_A600.textMan.GetString("str_header_ist_verbunden");
            layout.AddView(layout_oben);
            layout.AddView(createLayoutBody());
            LinearLayout tmp = new LinearLayout(context);
            // Bottom strip of height schwarzUnten; set_size_padding sets that to 0, so the strip
            // takes no space.
            tmp.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, schwarzUnten, 0);
            tmp.SetBackgroundColor(Color.Gray);
            layout.AddView(tmp);
            return layout;
            }

        LinearLayout createLayoutBody()
            {
            LinearLayout layout = new LinearLayout(context);
            layout.Orientation = Orientation.Vertical;
            layout.SetPadding(padding_Seite, padding_Top, padding_Seite, padding_Bottom);

            layout.AddView(createInfoTabelle());
            layout.AddView(createButtonsUnten());

            return layout;
            }

        /// <summary>
        /// Builds a vertical block: a grey title row, then three pairs of a spalte-high spacer and
        /// a horizontal row holding label, spalte-wide gap and value.
        /// </summary>
        private LinearLayout createInfoTabelle()
            {
            int zeile, spalte;

            // Font-color
            Color Font_Color_Black_ = Color.Rgb(77, 77, 77);

            TV_instrument_info = new TextView(context);
            TV_instrument_info.Text = "GERÄTE INFORMATIONEN";
            TV_instrument_info.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
            TV_instrument_info.SetTextSize(ComplexUnitType.Px, font_H_Zeile_gross);
            TV_instrument_info.SetBackgroundColor(Color.Rgb(217, 217, 217));
            TV_instrument_info.SetTextColor(Font_Color_Black_);
            TV_instrument_info.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            TV_instrument_info.SetPadding(TV_paddingLeft, 0, 0, 0);
            TV_instrument_info.SetBackgroundColor(Color.Rgb(217, 217, 217));
            TV_instrument_info.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, zeilenHeight, 0);

            LinearLayout layout1 = new LinearLayout(context);
            layout1.Orientation = Orientation.Vertical;
            LinearLayout layoutXX = new LinearLayout(context);
            layoutXX.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, zeilenHeight, 0);
            layoutXX.AddView(TV_instrument_info);
            layout1.AddView(layoutXX);

            LinearLayout[] layouts = new LinearLayout[3];
            LinearLayout[] layouts_spalte = new LinearLayout[3];
            LinearLayout[] layouts_mitte = new LinearLayout[3];
            TV_instrument_infos = new TextView[3,2];

            for (zeile = 0; zeile < layouts.Length; zeile++)
                {
                layouts_spalte[zeile] = new LinearLayout(context);
                layouts_spalte[zeile].LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, this.spalte, 0);
                layout1.AddView(layouts_spalte[zeile]);

                layouts[zeile] = new LinearLayout(context);
                layouts[zeile].Orientation = Orientation.Horizontal;
                layouts[zeile].LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, zeilenHeight, 0);
                layouts[zeile].SetGravity(GravityFlags.Center);

                for (spalte = 0; spalte < 2; spalte++)
                    {
                    TV_instrument_infos[zeile, spalte] = new TextView(context);
                    TV_instrument_infos[zeile, spalte].SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
                    TV_instrument_infos[zeile, spalte].SetTextSize(ComplexUnitType.Px, font_H_Zeile_gross);
                    TV_instrument_infos[zeile, spalte].Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                    TV_instrument_infos[zeile, spalte].SetPadding(TV_paddingLeft, 0, 0, 0);
                    TV_instrument_infos[zeile, spalte].SetBackgroundColor(Color.Rgb(217, 217, 217));
                    TV_instrument_infos[zeile, spalte].SetTextColor(Font_Color_Black_);
                    }

                // The label gets the fixed width TV_brete_links; the value uses MatchParent and
                // fills what remains of the row.
                TV_instrument_infos[zeile, 0].LayoutParameters = new LinearLayout.LayoutParams(TV_brete_links, zeilenHeight, 0);
                TV_instrument_infos[zeile, 1].LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, zeilenHeight, 0);
                TV_instrument_infos[zeile, 0].Text = texte_links[zeile];

                layouts_mitte[zeile] = new LinearLayout(context);
                layouts_mitte[zeile].LayoutParameters = new LinearLayout.LayoutParams(this.spalte, LayoutParams.MatchParent, 0);

                layouts[zeile].AddView(TV_instrument_infos[zeile, 0]);
                layouts[zeile].AddView(layouts_mitte[zeile]);
                layouts[zeile].AddView(TV_instrument_infos[zeile, 1]);
                layout1.AddView(layouts[zeile]);
                }
            return layout1;
            }

        private LinearLayout createButtonsUnten()
            {
            LinearLayout layout_ButtonBox_unten = new LinearLayout(context);
            layout_ButtonBox_unten.Orientation = Orientation.Horizontal;
            layout_ButtonBox_unten.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            layout_ButtonBox_unten.SetPadding(0, buttonPaddingTop, 0, 0);

            // Index 0 is the measure button and index 1 the minimise button; they are laid out in
            // that order with a spalte-wide spacer between them.
            butt_unten = new myButton[2];
            butt_unten[0] = butt_messen = new myButton(context, eButtAction.MESSEN);
            butt_unten[1] = butt_minimieren = new myButton(context, eButtAction.SET_IN_HINTERGRUND);
          
            for (int k = 0; k < butt_unten.Length; k++)
                {
                butt_unten[k].SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
                butt_unten[k].SetTextSize(ComplexUnitType.Px, butt_Text_Height);
                // Both buttons have weight 1, so they share the row width left over after the
                // spacer.
                butt_unten[k].LayoutParameters = new LinearLayout.LayoutParams(buttonWidth, buttonHeight, 1f);
                butt_unten[k].Click += butt_Click;
                }
            layout_ButtonBox_unten.AddView(butt_unten[0]);
            LinearLayout l = new LinearLayout(context);
            l.LayoutParameters = new LinearLayout.LayoutParams(spalte, LayoutParams.MatchParent, 0);
            layout_ButtonBox_unten.AddView(l);

            layout_ButtonBox_unten.AddView(butt_unten[1]);
            return layout_ButtonBox_unten;
            }

        public void timerTickAction(object sender, EventArgs e)
            {
            // In OnlineMessung each tick sends a value request to the probe; in Einzellmessung it
            // switches to the single-measurement state. Any other mode makes the tick do nothing.
            if (Konfiguration.bT_Datentransfer == BT_Datentransfer.OnlineMessung)
                sonde.send_wertabfrage_actual_einheit();
            else if (Konfiguration.bT_Datentransfer == BT_Datentransfer.Einzellmessung)
                s_activity.setZustand(Zustand.EINZELMESSUNG);
            }

        void BT1_BT_OnlineMessung_Event(object sender, BT_USB_OnlineMessung_EventArgs e)
            {
            #region display_values

            if (!activ)
                {
                // Removing the method group works because delegates compare equal by target and
                // method, so this drops the subscription made in activate.
                sonde.ziv_Daten.OnlineMessung_Event -= BT1_BT_OnlineMessung_Event;
                return;
                }

            // Each field is written only while its cached string is empty. An event with an empty
            // type leaves it empty for the next event to fill, and the first non-empty value stays
            // until activate clears the cache.
            if (string.IsNullOrEmpty(s_Typ))
                {
                s_Typ = e.werte.instrument;
                TV_instrument_infos[0, 1].Text = s_Typ;
                }
            if (string.IsNullOrEmpty(s_SNr))
                {
                s_SNr = e.werte.instrument_SerialNumber;
                TV_instrument_infos[1, 1].Text = s_SNr;
                }
            if (string.IsNullOrEmpty(s_lastCheck))
                {
                // The formatted date is not empty, so this field is filled on the first event and
                // not changed afterwards.
                s_lastCheck = e.werte.instrument_LastCheckDate.ToShortDateString();
                TV_instrument_infos[2, 1].Text = s_lastCheck;
                }
            #endregion
            }
        public void butt_Click(object sender, EventArgs e)
            {
            myButton butt = sender as myButton;
            if (butt != null)
                {
                // Disabled at once to block repeated taps; only the SETUP branch re-enables a
                // button here. Senders that are not a myButton are ignored.
                butt.Enabled = false;
                switch (butt.buttAction)
                    {
                    case eButtAction.BACK:
                        setZustandVorheriges();
                        break;
                    case eButtAction.SETUP:
                        kopfzeile.butt_setup.Enabled = false;
                        // StartActivity returns without waiting for the setup screen, so the setup
                        // button is enabled again right away.
                        context.StartActivity(typeof(Activity_setup));
                        kopfzeile.butt_setup.Enabled = true;
                        break;
                    case eButtAction.MESSEN:
                        s_activity.setZustand(Zustand.MESSUNG);
                        break;
                    case eButtAction.SET_IN_HINTERGRUND:
                        s_activity.bringToHide();
                        break;
                    }
                }
            }
        public void setZustandVorheriges()
            {
            // The probe is disconnected before the state goes back to START, and only when a probe
            // is present.
            if (sonde != null)
                sonde.disconnect();
            s_activity.setZustand(Zustand.START);
            }
    #endregion

        /// <summary>
        /// Derives all sizes in pixels from the display. Portrait example 1080×1920: spalte =
        /// (int)3.24 = 3, padding top and bottom = (int)60.48 = 60, zeilenHeight = (int)180.48 =
        /// 180, buttonHeight = (int)239.76 = 239, font_H_Zeile_gross = round(38.556) = 39.
        /// </summary>
        void set_size_padding()
            {
            int display_Width = S_Activity.displayWidth;
            int display_Height = S_Activity.displayHeight;

            kopfzeile.setSize(display_Width, display_Height);

            // LL_width temporarily holds the shorter display side so the font sizes scale the same
            // in both orientations.
            if (display_Width > display_Height)
                LL_width = display_Height;
            else
                LL_width = display_Width;
            LL_height = display_Height;

            // int divided by double gives a double, so this keeps fractions, e.g. 1080 / 28.05 ≈
            // 38.5.
            butt_Text_Height = (float)(display_Width / 28.05);
            font_H_Zeile_gross = (int)Math.Round(LL_width * 0.0357, 0);
            int spalte_BB; // Spalt der Buttons LR
            int spalte_BL; // Spalt der Buttons Links
            int spalten_R; // Spaltenbreite Restblock
            int d;
            if (display_Width < display_Height)
                {
                spalte = (int)(display_Width * 0.003);
                if (spalte < 2)
                    spalte = 2; // Spalt Textblock und Rest
                padding_Bottom = padding_Top = (int)(display_Width * 0.056);
                zeilenHeight = (int)(display_Height * 0.094);

                buttonPaddingTop = padding_Top; 
                buttonHeight = (int)(display_Width * 0.222);
                Font_H_Button = (int)Math.Round(LL_width * 0.054, 0);
                }
            else
                {
                // Landscape uses the height for the gap and the padding, and no bottom padding.
                spalte = (int)(display_Height * 0.004);
                if (spalte < 2)
                    spalte = 2; // Spalt Textblock und Rest
                padding_Top = (int)(display_Height * 0.067);
                padding_Bottom = 0;
                zeilenHeight = (int)(display_Height * 0.094);

                buttonPaddingTop = (int)(display_Height * 0.056);
                buttonHeight = (int)(display_Height * 0.222);
                Font_H_Button = (int)Math.Round(LL_width * 0.060, 0);
                }
            // The body is inset by the header button width on each side; spalte_BL removes that
            // inset plus one gap, twice.
            padding_Seite = kopfzeile.header_ButtWidth; 
            spalte_BB = spalte;
            spalte_BL = 2 * (kopfzeile.header_ButtWidth + spalte);
            // Example with header_ButtWidth 100 and spalte 3: spalte_BL = 206, d = 874,
            // TV_brete_links = 437, TV_paddingLeft = 72, buttonWidth = (874 − 3) / 2 = 435.
            d = display_Width - (spalte_BL);

            TV_brete_links = (int)(d * 0.5);
            TV_paddingLeft = ( TV_brete_links/6);

            spalten_R = display_Width - (spalte_BL);
            buttonWidth = (spalten_R - spalte_BB) / (2);
            schwarzUnten = 0;
            // Reset to the full display width only after the font sizes above have used the
            // shorter side.
            LL_width = display_Width;
            }
        }
    }
