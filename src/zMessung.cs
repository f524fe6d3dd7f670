/*
 * Shows live probe measurements as a scrollable grid of 24 value cells, two per row, between a
 * header bar and a three-button footer. The constructor runs activate, which shows a newly built
 * layout as the activity's content and subscribes to the probe's online-measurement event. Each
 * event, unless the screen is paused, stores the values in Log_mrw and copies them into the cells.
 * The footer switches between a running set (stop, graphic, copy) and a paused set (continue,
 * graphic, save or send); the shared state S_Activity.pause and Konfiguration.einzelMessungsStatus
 * decide which set is shown. Each click disables its button until the next timerTickAction
 * re-enables it, and deactivate, also run by Dispose, removes the event subscription and the click
 * handlers.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using BT;


namespace A550
{
    /// <summary>
    /// Screen object bound to one S_Activity; Dispose unsubscribes first and then releases the
    /// views built by createLayout.
    /// </summary>
    class zMessung : Interface_Z, IDisposable
    {
        S_Activity s_activity_pr;
        /// <summary>
        /// Setting a different activity, compared by native Handle, rebinds the context and moves
        /// the event subscription to a new delegate; setting the same activity does nothing, and no
        /// layout is built here.
        /// </summary>
        internal S_Activity s_activity
        {
            get {return s_activity_pr;}
            set
            {
                if (value.Handle.Equals(s_activity_pr.Handle))
                    return;
                s_activity_pr = value;
                context = value;
                sonde.ziv_Daten.OnlineMessung_Event -= onlineMessung_EventHandler;
                onlineMessung_EventHandler = new BT_USB_OnlineMessung_EventHandler(BT1_BT_OnlineMessung_Event);
                sonde.ziv_Daten.OnlineMessung_Event += onlineMessung_EventHandler;
            }
        }

        Context context;
        /// <summary>
        /// Null whenever the screen is not subscribed; activate and deactivate test it so the
        /// handler is not added twice or removed when absent.
        /// </summary>
        BT_USB_OnlineMessung_EventHandler onlineMessung_EventHandler;
        Konfiguration konfig_A600;
        GA_550 sonde;

        internal LinearLayout layout;
                
        LinearLayout layout_oben, layout_WertAnzeige, layout_unten;
        ScrollView scrollView;
        LinearLayout layout_AnzeigeBereich, L_randLinks;

        LinearLayout[] layout_WA;            
        WertAnzeige[] WA;

        myButton butt_stop_weiter, butt_graphic, butt_save_copy;

		/// <summary>
		/// Fuel number last shown in the header; it starts at -1 and activate sets it to 0, so
		/// setWA_werte rewrites the header title for the first value whose fuel number differs.
		/// </summary>
		int Brstf_Nr = -1;

        /// <summary>
        /// Pixel sizes set by set_size_padding: spalte is the gap between cells and between rows,
        /// and randLinks is the width of the left margin.
        /// </summary>
        int LL_width, LL_height, randLinks, spalte;

        float font_H_kopf, buttTextHeight;
        string s_instrument_info = string.Empty;

        Kopfzeile kopfzeile = new Kopfzeile();
        TextManager textMan = TextManager.getTextManager();        
		Fusszeile fusszeile = new Fusszeile();
		
		/// <summary>
		/// Scale factor applied to both font heights in set_size_padding.
		/// </summary>
		float knt = 1.4f;

        // Displayeinstellungen
        bool b_newDesign = false;
        /// <summary>
        /// Set by butt_Click when it disables a button; timerTickAction then calls buttEnable.
        /// </summary>
        bool butt_disabled = false;
        public zMessung(S_Activity startActivity)
        {
			s_activity_pr = startActivity;

            konfig_A600 = S_Activity.konfig_A600;
            sonde = s_activity.sonde;
			context = startActivity;
			// Exceptions from building the screen are caught and not rethrown, so the object is
			// always constructed, possibly without a layout or a subscription.
			try
			{
            	initialize();
                activate();
			}
			catch(Exception ex)
			{
				string test = ex.Message;
			}
		}

    public void Dispose()
    {
        Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
        // deactivate runs before any view is disposed, removing the probe subscription whose
        // handler writes into the cells.
        deactivate();

        if (disposing)
        {
            kopfzeile.Dispose();
            layout_oben.Dispose();
			
            // WA and layout_WA come from the last setWA_Array call: 24 cells and 12 row
            // containers.
            for (int i = 0; i < WA.Length; i++)
                WA[i].Dispose();
            for (int i = 0; i < layout_WA.Length; i++)
                layout_WA[i].Dispose();
            layout_WertAnzeige.Dispose();
            scrollView.Dispose();
            L_randLinks.Dispose();
            layout_AnzeigeBereich.Dispose();

			
            fusszeile.Dispose();
            layout_unten.Dispose();
			
            layout.Dispose();

        }
    }

    public void initialize()
    {
    }

    public void activate()
    {
		// The layout is built before subscribing because the event handler writes into the WA
		// cells that createLayout creates.
		s_activity.SetContentView(createLayout());
		
		// Resetting to 0 makes setWA_werte rewrite the header title as soon as a value arrives
		// whose fuel number is not 0.
		Brstf_Nr = 0;

     if (onlineMessung_EventHandler == null) // ist null bei explizitem Seitenaufruf
     {
    	 onlineMessung_EventHandler = new BT_USB_OnlineMessung_EventHandler(BT1_BT_OnlineMessung_Event);
         sonde.ziv_Daten.OnlineMessung_Event += onlineMessung_EventHandler;
     }

     // A started single measurement moves to Run once its screen is active; from then on, pausing
     // offers SEND instead of SAVE.
     if (Konfiguration.einzelMessungsStatus == EinzelMessungsStatus.Start)
                Konfiguration.einzelMessungsStatus = EinzelMessungsStatus.Run;
	}

    public LinearLayout createLayout()
    {
        // Footer slots 0, 1 and 2 become butt_stop_weiter, butt_graphic and butt_save_copy. Paused
        // with a running single measurement gives WEITER, GRAFI, SEND; paused otherwise gives
        // WEITER, GRAFI, SAVE; not paused gives STOP, GRAFI, COPY. butt_Click later swaps the
        // actions of slots 0 and 2 in the same way.
        if ( S_Activity.pause)
            if (Konfiguration.einzelMessungsStatus == EinzelMessungsStatus.Run)
                fusszeile.buttActionArray = new eButtAction[] { eButtAction.WEITER, eButtAction.GRAFI, eButtAction.SEND };
            else
                fusszeile.buttActionArray = new eButtAction[] { eButtAction.WEITER, eButtAction.GRAFI, eButtAction.SAVE };
        else
               fusszeile.buttActionArray = new eButtAction[] { eButtAction.STOP, eButtAction.GRAFI, eButtAction.COPY };

        // Must run first: it sizes the header and footer and sets LL_height, spalte and randLinks,
        // which the middle area and the cells use.
        set_size_padding();
        int i;

       Rect rectDisplay = new Rect();
        S_Activity.display.GetRectSize(rectDisplay);
        bool landscapeOrient = (rectDisplay.Width() > rectDisplay.Height());
        
        layout = new LinearLayout(context);
        layout.Orientation = Orientation.Vertical;

        // LayoutOben
        layout_oben= kopfzeile.createKopfzeile(context);
        kopfzeile.butt_setup.Click += new EventHandler(butt_Click);
        kopfzeile.butt_zurueck.Click += new EventHandler(butt_Click);
        layout.AddView(layout_oben);

        // LayoutMitte
        layout_AnzeigeBereich = new LinearLayout(context);
        layout_AnzeigeBereich.Orientation = Orientation.Horizontal;
        // The middle area gets the display height minus header and footer, e.g. 1920 - 200 - 180 =
        // 1540 px; weight 0 keeps it at that fixed height.
        layout_AnzeigeBereich.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, LL_height - kopfzeile.headerHeight - fusszeile.buttUntenHeight, 0f);
        layout_AnzeigeBereich.SetBackgroundColor(Color.Rgb(242, 242, 242));

        L_randLinks = new LinearLayout(context);
        L_randLinks.LayoutParameters = new LinearLayout.LayoutParams(randLinks, ViewGroup.LayoutParams.MatchParent);

        layout_WertAnzeige = new LinearLayout(context);
        layout_WertAnzeige.Orientation = Orientation.Vertical;

        scrollView = new ScrollView(context);
        scrollView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        // setWA_Array replaces layout_WertAnzeige with a new container holding the grid, so the
        // instance added to the scroll view below is that one.
        setWA_Array( landscapeOrient);
       
        try
        {
            layout_WertAnzeige.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent,1);
        
            layout_AnzeigeBereich.AddView(L_randLinks);
            scrollView.AddView(layout_WertAnzeige);
            layout_AnzeigeBereich.AddView(scrollView);

            layout.AddView(layout_AnzeigeBereich);
        }
        catch (Exception  e)
        {
            string tx = e.Message;
            string t1 = e.ToString();
            string t2 = t1;
        }


        // LayoutUnten
        layout_unten = fusszeile.create_layout_unten(context);
        butt_stop_weiter  = fusszeile.butt_unten[0];
        butt_graphic = fusszeile.butt_unten[1];
        butt_save_copy = fusszeile.butt_unten[2];
        // Both header buttons and every footer button share butt_Click, which branches on the
        // button's buttAction.
        for (i = 0; i < fusszeile.butt_unten.Length; i++)
            fusszeile.butt_unten[i].Click += new EventHandler(butt_Click);
              layout.AddView(layout_unten);

        return layout;
    }

    /// <summary>
    /// Clearing the handler after unsubscribing lets a later activate subscribe again. Removing a
    /// new EventHandler for butt_Click works because delegates for the same method and target
    /// compare equal.
    /// </summary>
    public void deactivate()
    {
        if (onlineMessung_EventHandler != null)
        {
            sonde.ziv_Daten.OnlineMessung_Event -= onlineMessung_EventHandler;
            onlineMessung_EventHandler = null;
        }

        kopfzeile.butt_setup.Click -= new EventHandler(butt_Click);
        kopfzeile.butt_zurueck.Click -= new EventHandler(butt_Click);
        for (int i = 0; i < fusszeile.butt_unten.Length; i++)
            if (fusszeile.butt_unten[i] != null)
                fusszeile.butt_unten[i].Click -= new EventHandler(butt_Click);
    }

    /// <summary>
    /// In online mode each tick asks the probe for its current values; in single-measurement mode
    /// each tick switches back to the instrument-info state. In both cases a button disabled by a
    /// click is re-enabled.
    /// </summary>
    public void timerTickAction(Object sender, EventArgs e)
    {
        if (Konfiguration.bT_Datentransfer == BT_Datentransfer.OnlineMessung)
            sonde.send_wertabfrage_actual_einheit();
        else
            if (Konfiguration.bT_Datentransfer == BT_Datentransfer.Einzellmessung)
                setZustandVorheriges();

        if (butt_disabled)
            buttEnable();
    }
    /// <summary>
    /// Re-enables header and footer buttons; the footer buttons are touched only after createLayout
    /// has assigned them.
    /// </summary>
    void buttEnable()
	{
		butt_disabled = false;
		
		if (!kopfzeile.butt_setup.Enabled) kopfzeile.butt_setup.Enabled = true;
		if (!kopfzeile.butt_zurueck.Enabled) kopfzeile.butt_zurueck.Enabled = true;
		if (butt_stop_weiter != null)
		{
			if (!butt_stop_weiter.Enabled) butt_stop_weiter.Enabled = true;
			if (!butt_graphic.Enabled) butt_graphic.Enabled = true;
			if (!butt_save_copy.Enabled) butt_save_copy.Enabled = true;
		}
	}

    void setWA_Array(bool landscapeOrient)
    {
        int i, j, breite, hoehe;

        Rect rectDisplay = new Rect();
        S_Activity.display.GetRectSize(rectDisplay);
        // Landscape fits about 6 rows in the middle area and portrait about 12; the rest scrolls.
        // Example, portrait 1080x1920, header 200, footer 180, spalte 3, new design: hoehe = 1540
        // / 12 - 3 = 125 and breite = 540 - 3 = 537.
        if (landscapeOrient)
        {
            hoehe = (rectDisplay.Height() - fusszeile.buttUntenHeight - kopfzeile.headerHeight) / 6 - spalte;
		if(b_newDesign)
                breite = (rectDisplay.Width() - spalte) / 2;
		else
		    breite = (rectDisplay.Width() - spalte) / 2 - kopfzeile.header_ButtWidth;
        }
        else // Portrait
        {
            if (b_newDesign)
            {
                hoehe = (rectDisplay.Height() - fusszeile.buttUntenHeight - kopfzeile.headerHeight) / 12 - spalte;
                breite = rectDisplay.Width()/2 - spalte;
            }
            else
            {
                hoehe = (rectDisplay.Height() - fusszeile.buttUntenHeight - kopfzeile.headerHeight) / 12 - spalte;
                breite = (rectDisplay.Width() - spalte) / 2 - kopfzeile.header_ButtWidth;
            }
        }

        // 24 cells, filled in order by setWA_werte from wert.mrw.
        WA = new WertAnzeige[24];
        for (i = 0; i < WA.Length; i++)
        {
            WA[i] = new WertAnzeige(context);
 		    WA[i].Gravity = GravityFlags.Center;
			WA[i].SetTextSize(ComplexUnitType.Px, 80f);
			WA[i].setSize(breite, hoehe);
            WA[i].background = Color.Rgb (217, 217, 217);
			WA[i].ForeColor = Color.Rgb(0, 114, 187);
            WA[i].SetMinHeight(30);
            WA[i].SetMaxWidth(90);
            WA[i].LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, hoehe, 1f);
        }

       	layout_WertAnzeige = new LinearLayout(context);
           layout_WertAnzeige.Orientation = Orientation.Vertical;
           layout_WertAnzeige.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 1);
        
        layout_WA = new LinearLayout[12];
        // Row i holds WA[2i] and WA[2i+1] with a spalte-wide spacer between them. A horizontal
        // spacer follows each row; it is as wide as the row (2 * breite + spalte) and spalte high.
        for (i = j = 0; i < layout_WA.Length; i++)
        {
            LinearLayout LL_spalte = new LinearLayout(context);
            LL_spalte.LayoutParameters = new ViewGroup.LayoutParams(spalte, ViewGroup.LayoutParams.MatchParent);
            LL_spalte.SetBackgroundColor(Color.Rgb(242, 242, 242));
            
            layout_WA[i] = new LinearLayout(context);
            layout_WA[i].Orientation = Orientation.Horizontal;
            layout_WA[i].AddView(WA[j++]);
            layout_WA[i].AddView(LL_spalte);
            layout_WA[i].AddView(WA[j++]);
            layout_WA[i].LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 0);
            layout_WertAnzeige.AddView(layout_WA[i]);
            LinearLayout LL_zeile = new LinearLayout(context);
            LL_zeile.LayoutParameters = new ViewGroup.LayoutParams(2 * breite + spalte, spalte);
            LL_zeile.SetBackgroundColor(Color.Rgb(242, 242, 242));
            layout_WertAnzeige.AddView(LL_zeile);
        }
        // A rebuilt layout shows the last stored values at once instead of empty cells.
        if (Log_mrw.wert != null && Log_mrw.wert.mrw != null)
            setWA_werte();
    }


    public void butt_Click(Object sender, EventArgs e)
    {
        // Senders that are not a myButton are ignored.
        myButton butt = sender as myButton;
        if (butt != null)
        {
			// The clicked button stays disabled until the next timerTickAction calls buttEnable,
			// so repeated taps between ticks have no effect.
			butt.Enabled = false;
			butt_disabled = true;
			
         switch(butt.buttAction)
         {
         case eButtAction.STOP:
                // Pausing freezes the display, because BT1_BT_OnlineMessung_Event returns early
                // while paused; the current value set is kept in copyStack[0].
                S_Activity.pause = true;
                layout.BuildDrawingCache();

				butt_stop_weiter.buttAction = eButtAction.WEITER;

                if (Konfiguration.einzelMessungsStatus == EinzelMessungsStatus.Run)
					butt_save_copy.buttAction = eButtAction.SEND;
				else
					butt_save_copy.buttAction = eButtAction.SAVE;

                Log_mrw.copyStack[0] = Log_mrw.wert;

                break;


                case eButtAction.WEITER:
                // Resuming clears the logged values, restarts the diagram at 0 and restores the
                // running footer actions STOP and COPY.
                S_Activity.pause = false;
                Log_mrw.clearWerte();
                Log_mrw.diagramm_anfang = 0;
                
                butt_stop_weiter.buttAction = eButtAction.STOP;
				butt_save_copy.buttAction =  eButtAction.COPY;
                break;

                
                case eButtAction.GRAFI:
                	butt_graphic.Enabled = false;
                 	s_activity.setZustand(Zustand.GRAPHIC);
                break;

                
                case eButtAction.COPY:
                    s_activity.StartActivityForResult(typeof(Activity_select_copy), (int)eAction_Activity.create_copy);
                    break;

                
                case eButtAction.SAVE:
					// The layout's drawing cache supplies the screen bitmap that is passed to
					// save_as_CSV_and_send.
					layout.DrawingCacheEnabled = true;
					layout.BuildDrawingCache(true);
					Rect rect = new Rect();
					layout.GetDrawingRect(rect);

                    // With the format query enabled, saving goes through Activity_SaveFormat and
                    // b_saveSendMesswerte is true; otherwise it is false and the CSV is written
                    // and sent directly.
                    if (konfig_A600.b_Formatabfrage)
                    {
                        konfig_A600.b_saveSendMesswerte = true;
                        s_activity.StartActivityForResult(typeof(Activity_SaveFormat), (int)eAction_Activity.saveFormat);
                    }
                    else
                  {
                        konfig_A600.b_saveSendMesswerte = false;
                        Log_mrw.save_as_CSV_and_send(context, layout.DrawingCache, sonde.ziv_Daten, false);
                  }
                    break;
					
                
                case eButtAction.SEND:
                    // Sending ends the single measurement: the status becomes Fertig, the display
                    // pauses, a Fertl file is written only when a directory is configured, and
                    // then the activity is hidden.
                    Konfiguration.einzelMessungsStatus = EinzelMessungsStatus.Fertig;
                    S_Activity.pause = true;
                    if(! string.IsNullOrEmpty(Konfiguration.writeDirectoryFertl)) 
						s_activity.writeFertl();
                    s_activity.bringToHide();
                    break;

					
                case eButtAction.SETUP:
                    kopfzeile.butt_setup.Enabled = false;
                	// StartActivity returns without waiting for the setup screen, so the setup
                	// button is enabled again right away.
                	context.StartActivity(typeof(Activity_setup));
                    kopfzeile.butt_setup.Enabled = true;
                	break;
                
                
                case eButtAction.BACK:
                    setZustandVorheriges();
                	break;
         }
        }
    }
	
	/// <summary>
	/// Disables the back button before switching state; buttEnable re-enables it on the next tick.
	/// </summary>
	public void setZustandVorheriges()
	{
		kopfzeile.butt_zurueck.Enabled = false;
		s_activity.setZustand(Zustand.INSTRUMENT_INFO);
	}
	

    internal void BT1_BT_OnlineMessung_Event(object sender, BT_USB_OnlineMessung_EventArgs e)
    {
        // While paused, incoming values are dropped, so the frozen values stay on screen and in
        // Log_mrw.
        if (S_Activity.pause)
			return;
		// Cells are refreshed only when Log_mrw.setWert returns true.
		if(Log_mrw.setWert(e.werte))
            setWA_werte();
        }
        void setWA_werte()
        {
        	int i;
			
			OnlineWerte wert = Log_mrw.wert;
		
			
			// The header title, including the fuel name, is rebuilt only when the fuel number
			// changes.
			if(Brstf_Nr != wert.Brstf_Nr)
            {
                Brstf_Nr = wert.Brstf_Nr;
			kopfzeile.Text =textMan.GetString("str_header_Abgasmessung") + " - " + myConvert.get_Brennstoffname(Brstf_Nr);
            }
			// Built from the first value and then kept for as long as it is non-empty.
			if (string.IsNullOrEmpty(s_instrument_info))
			{
				s_instrument_info = wert.instrument + " Seriennummer  " + wert.instrument_SerialNumber
					+ "\r\nSoftwareversion   " + wert.instrument_Version
					+ "\r\nLetzte Überprüfung  " + wert.instrument_LastCheckDate.ToShortDateString();
			}

			// Cells past the end of wert.mrw get set_mrw(false); entries beyond the 24th are not
			// shown.
			for (i = 0; i < WA.Length; i++)
            {
				if (i < wert.mrw.Length)
					WA[i].set_mrw(wert.mrw[i]);
				else
					WA[i].set_mrw(false);
            }
        }
	

    void set_size_padding()
    {
	int width = S_Activity.displayWidth;
	int height = S_Activity.displayHeight;
		
	kopfzeile.setSize(width, height);
	fusszeile.setSize(width, height);

	// LL_width is first the shorter display side, used to scale the fonts, and is set to the full
	// width at the end.
	if (width > height)
            LL_width = height;
        else
            LL_width = width;

        LL_height = height;


        font_H_kopf = (int)(LL_width * 0.022 * knt);

        // Both orientations set b_newDesign to true, so randLinks below is 0. The gap spalte is
        // 0.3% of the width in portrait or 0.4% of the height in landscape, at least 2 px, e.g.
        // (int)(1080 * 0.003) = 3.
        if (width < height)
        {
		b_newDesign = true;
            spalte = (int)(width * 0.003);
            if (spalte < 2) spalte = 2;
        }
        else
        {
		b_newDesign = true;
            spalte = (int)(height * 0.004);
            if (spalte < 2) spalte = 2;
        }
            

        // Overrides the value computed above. Example with a shorter side of 1080: font_H_kopf =
        // 1080 * 57 / 2666 * 1.4 ≈ 32.3 and buttTextHeight ≈ 35.2.
        font_H_kopf = LL_width * 57f / 2666f * knt;
        buttTextHeight = LL_width * 62f / 2666f * knt;

        randLinks = b_newDesign ? 0 : kopfzeile.header_ButtWidth;
		
        LL_width = width;
    }
    /// <summary>
    /// Flips b_newDesign and rebuilds the whole screen through createLayout, which creates new
    /// views and attaches butt_Click to the new buttons.
    /// </summary>
    void nextDesign()
    {
	    if (b_newDesign == false)
		    b_newDesign = true;
	    else
		    b_newDesign = false;
	
        
	    s_activity.SetContentView(createLayout());
    }
}
}
