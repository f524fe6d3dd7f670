/*
 * Builds and runs a live measurement screen: a header bar, a 2×2 grid of four value tiles, a time
 * chart and a row of three action buttons, all sized from the display dimensions. The constructor
 * builds the views through activate, which also subscribes to the probe's online-measurement
 * event; deactivate unsubscribes and stores the tile-to-value mapping back in the configuration,
 * and Dispose calls deactivate before freeing the views. Each incoming measurement, unless paused,
 * is stored through Log_mrw, shown in the tiles and appended to the chart. indexArray is shared
 * state that maps each of the four tiles (and the chart series of the same colour) to a position
 * in the measured value array. Clicked buttons and tiles are disabled at once and re-enabled by
 * the next timerTickAction.
 */
using System;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.OS;
using BT;

namespace A550
{
    /// <summary>
    /// Every int size field below is in pixels and is filled by set_size_padding, which must run
    /// before any view is built.
    /// </summary>
    class zDiagramm : Interface_Z, IDisposable
    {
        S_Activity s_activity_pr;
        /// <summary>
        /// Reassigning the same activity (equal Handle) is a no-op; otherwise the context is
        /// switched and the probe subscription is renewed, so this setter subscribes again even
        /// after deactivate has cleared the handler.
        /// </summary>
        internal S_Activity s_activity {get{return s_activity_pr;} set {
                                                                            if (value.Handle.Equals(s_activity_pr.Handle))
                                                                                return;
                                                                            
                                                                            s_activity_pr = value;
                                                                            context = value;
                                                                            // Removing the old delegate before adding a new one
                                                                            // keeps exactly one subscription; when the field is
                                                                            // null the removal does nothing.
                                                                            sonde.ziv_Daten.OnlineMessung_Event -= onlineMessung_EventHandler;
                                                                            onlineMessung_EventHandler = new BT_USB_OnlineMessung_EventHandler(BT1_BT_OnlineMessung_Event);
                                                                            sonde.ziv_Daten.OnlineMessung_Event += onlineMessung_EventHandler;
                                        }
        }
        Context context;
        /// <summary>
        /// Null means not subscribed; activate and deactivate use this as their guard against
        /// double subscription or double removal.
        /// </summary>
        BT_USB_OnlineMessung_EventHandler onlineMessung_EventHandler;
        /// <summary>
        /// Fuel number last shown in the header; setWA_werte compares it with the newest logged
        /// value to detect a fuel change.
        /// </summary>
        private int Brstf_Nr = 0;
        Konfiguration konfig_A600;
        /// <summary>
        /// Set when a button or tile is disabled on click; timerTickAction checks these to
        /// re-enable everything on the next tick.
        /// </summary>
        private bool butt_disabled = false;
        private bool WA_disabled = false;
        string s_instrument_info = string.Empty;
        TextManager textMan = TextManager.getTextManager();
        GA_550 sonde;
        internal LinearLayout layout;
        LinearLayout layout_oben;
        LinearLayout layout_WertAnzeige;
        LinearLayout layout_Diagramm;
        LinearLayout layout_unten;
        LinearLayout[] layout_WA;
        WertAnzeige[] WA;

        Diagramm_TeeChart diag;
        myButton[] butt_unten;
        myButton butt_stop_weiter, butt_messen, butt_save_copy;

        int LL_width;
        int LL_height;
        int spalte;
        int WA_width, WA_height, WA_padding_top;
        int WA_ColorWidth, WA_spalte_mitteWidth;

        /// <summary>
        /// Four entries, one per tile and chart series; each holds an index into the measured value
        /// array (mrw), and an index past the array's end shows as an empty tile and a NaN series.
        /// </summary>
        int[] indexArray = new int[4];

        /// <summary>
        /// Tile waiting for a new value choice, or -1 when no selection is pending.
        /// </summary>
        int index_selected = -1;

        float buttTextHeight;
        int buttUntenHeight;
        int buttUntenWidth;
        Kopfzeile kopfzeile = new Kopfzeile();
        /// <summary>
        /// Extra scale factor applied to the bottom-button text height in set_size_padding.
        /// </summary>
        float knt = 1.4f;

        public zDiagramm(S_Activity startActivity)
        {
            // The backing field is set directly because the property setter compares Handle with
            // the current field, which is still null here.
            s_activity_pr = startActivity;
            konfig_A600 = S_Activity.konfig_A600;
            sonde = s_activity.sonde;
            context = startActivity;
            // Any exception from building the layout is caught here and not passed to the caller.
            try
            {
                initialize();
                activate();
            }
            catch (Exception e)
            {
                String fehler = e.Message;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribes and saves indexArray before the views go away, so no probe event
            // reaches disposed tiles or the chart.
            deactivate();
            if (disposing)
            {
                kopfzeile.Dispose();
                layout_oben.Dispose();
                for (int i = 0; i < WA.Length; i++)
                    WA[i].Dispose();
                for (int i=0; i<layout_WA.Length; i++)
                    layout_WA[i].Dispose();
                layout_WertAnzeige.Dispose();
                diag.Dispose();
                layout_Diagramm.Dispose();
                for (int i=0; i<butt_unten.Length; i++)
                    butt_unten[i].Dispose();
                layout_unten.Dispose();
                layout.Dispose();
            }
        }



        public void initialize()
        {
        }

        public void activate()
        {
            // A new view tree is built on every activation, so the tiles, chart and buttons are
            // fresh objects each time.
            s_activity.SetContentView(this.createLayout());
            s_instrument_info = string.Empty;
            // Resetting to 0 makes the first setWA_werte call see a fuel change (unless the logged
            // fuel is also 0) and rewrite the header text.
            Brstf_Nr = 0;
            if (onlineMessung_EventHandler == null)
            {
                onlineMessung_EventHandler = new BT_USB_OnlineMessung_EventHandler(BT1_BT_OnlineMessung_Event);
                sonde.ziv_Daten.OnlineMessung_Event += onlineMessung_EventHandler;
            }
            // Working copy; tile reassignments change only this array until deactivate copies it
            // back to the configuration.
            indexArray = (int[])konfig_A600.indexArray_diagramm.Clone();
            setWA_werte();
            setDiagramm_Werte();
        }
        public LinearLayout createLayout()
        {
            Rect rect = new Rect();
            // All sizes used below come from this call, so it must run before any view is created.
            set_size_padding();
            S_Activity.display.GetRectSize(rect);
            bool landscapeOrient = rect.Width() > rect.Height() ? true : false;

            layout = new LinearLayout(context);
            layout.Orientation = Orientation.Vertical;
            layout.SetBackgroundColor(Color.Rgb(217, 217, 217));

            layout_WertAnzeige = new LinearLayout(context);
            layout_WertAnzeige.Orientation = Orientation.Vertical;
            layout_WertAnzeige.SetBackgroundColor(Color.Rgb(217, 217, 217));

            layout_oben = kopfzeile.createKopfzeile(context);
            // Both header buttons share butt_Click, which tells them apart by their buttAction.
            kopfzeile.butt_zurueck.Click += new EventHandler(butt_Click);
            kopfzeile.butt_setup.Click += new EventHandler(butt_Click);
            layout.AddView(layout_oben);

            setWA_Array(landscapeOrient);
            try
            {
                layout_WertAnzeige.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent, 0);
                layout.AddView(layout_WertAnzeige);
            }
            catch (Exception e)
            {
                string ts = e.Message;
                string aber = e.ToString();
                string aber2 = "";

                aber2 = aber;
            }
           // Its height is whatever remains after header, tile rows and bottom buttons, so it
           // relies on the sizes set above.
           setLayout_Diagramm();
            layout.AddView(layout_Diagramm);

            layout_unten = create_layout_unten();
            layout.AddView(layout_unten);
            return layout;
        }
        private LinearLayout create_layout_unten()
        {
            LinearLayout linLayout_unten = new LinearLayout(context);
            linLayout_unten.Orientation = Orientation.Horizontal;
            linLayout_unten.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent, 1);

            LinearLayout[] linLayout_unten_v = new LinearLayout[2];
            butt_unten = new myButton[3];
            // Shows WEITER while paused and STOP while running; butt_Click swaps the action later
            // without rebuilding the button.
            butt_unten[0] = butt_stop_weiter = new myButton(context,
                                                     (S_Activity.pause ? eButtAction.WEITER : eButtAction.STOP));

            butt_unten[1] = butt_messen = new myButton(context, eButtAction.MESSWERTE);
            // While paused the third button becomes SEND during a running single measurement and
            // SAVE otherwise; while running it is COPY.
            if (S_Activity.pause)
            {
                if (Konfiguration.einzelMessungsStatus == EinzelMessungsStatus.Run)
                    butt_unten[2] = butt_save_copy = new myButton(context, eButtAction.SEND);
                else
                    butt_unten[2] = butt_save_copy = new myButton(context, eButtAction.SAVE);
            }
            else
                butt_unten[2] = butt_save_copy = new myButton(context, eButtAction.COPY);

            for (int i = 0; i < butt_unten.Length; i++)
            {
                butt_unten[i].SetTextSize(Android.Util.ComplexUnitType.Px, buttTextHeight);
                butt_unten[i].Click += new EventHandler(butt_Click);
                // The first two buttons get a fixed width plus a spacer of width spalte, and the
                // last takes the remainder; e.g. LL_width 1080, spalte 3, buttUntenWidth 358 gives
                // 1080 − 2·(358+3) = 358 for the last.
                if (i < butt_unten.Length - 1)
                {
                    butt_unten[i].LayoutParameters = new LinearLayout.LayoutParams(buttUntenWidth, buttUntenHeight);
                    linLayout_unten.AddView(butt_unten[i]);
                    linLayout_unten_v[i] = new LinearLayout(context);
                    linLayout_unten_v[i].LayoutParameters = new ViewGroup.LayoutParams(spalte, buttUntenHeight);
                    linLayout_unten_v[i].SetBackgroundColor(Color.Rgb(217, 217, 217));
                    linLayout_unten.AddView(linLayout_unten_v[i]);
                }
                else
                {
                    butt_unten[i].LayoutParameters = new LinearLayout.LayoutParams(LL_width - 2 * (buttUntenWidth + spalte), buttUntenHeight);
                    linLayout_unten.AddView(butt_unten[i]);
                }
            }
            butt_save_copy.Enabled = true;

            return linLayout_unten;
        }
        public void deactivate()
        {
            // Clearing the field lets a later activate subscribe again.
            if (onlineMessung_EventHandler != null)
            {
                sonde.ziv_Daten.OnlineMessung_Event -= onlineMessung_EventHandler;
                onlineMessung_EventHandler = null;
            }
            // A freshly created delegate removes the earlier one because delegates compare equal
            // by target and method.
            kopfzeile.butt_setup.Click -= new EventHandler(butt_Click);
            kopfzeile.butt_zurueck.Click -= new EventHandler(butt_Click);
            for (int i = 0; i < butt_unten.Length; i++)
                butt_unten[i].Click -= new EventHandler(butt_Click);
            for (int i = 0; i < WA.Length; i++)
                WA[i].Click -= new EventHandler(WA_Click);
            // Stores a copy so the next screen instance starts with the same tile selection.
            konfig_A600.indexArray_diagramm = (int[])indexArray.Clone();
                
        }
        
        public void setZustandVorheriges()
        {
            s_activity.setZustand(Zustand.INSTRUMENT_INFO);
        }
        public void timerTickAction(Object sender, EventArgs e)
        {
            // In online-measurement transfer mode every tick asks the probe for current values;
            // the replies arrive through BT1_BT_OnlineMessung_Event.
            if (Konfiguration.bT_Datentransfer == BT_Datentransfer.OnlineMessung)
                sonde.send_wertabfrage_actual_einheit();
            // A clicked button or tile stays disabled at most until the next tick.
            if (butt_disabled)
                buttEnable();
            if (WA_disabled)
                WA_Enable();
        }
        private void buttEnable()
        {
            butt_disabled = false;
            if (!kopfzeile.butt_setup.Enabled) kopfzeile.butt_setup.Enabled = true;
            if (!kopfzeile.butt_zurueck.Enabled) kopfzeile.butt_zurueck.Enabled = true;
            if (!butt_stop_weiter.Enabled) butt_stop_weiter.Enabled = true;
            if (!butt_messen.Enabled) butt_messen.Enabled = true;
            if (!butt_save_copy.Enabled) butt_save_copy.Enabled = true;
        }
        private void WA_Enable()
        {
            WA_disabled = false;
            for (int i = 0; i < WA.Length; i++)
                if (!WA[i].Enabled) WA[i].Enabled = true;

        }
        private void setWA_Array(bool landscapeOrient)
        {
            int i, j, k;
            WA = new WertAnzeige[4];
            LinearLayout vert_layout = new LinearLayout(context);
            vert_layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, spalte);

            LinearLayout[] LL_WA_color = new LinearLayout[4];
            LinearLayout[] LL_WA_muster = new LinearLayout[4];
            LinearLayout[] LL_WA_mitte = new LinearLayout[2];
            // Two passes of two make four colour bars and four narrow spacers (k runs 0..3) plus
            // one middle spacer per row.
            for (i = k = 0; i < 2; i++)
            {
                LL_WA_mitte[i] = new LinearLayout(context);
                LL_WA_mitte[i].LayoutParameters =
                    new ViewGroup.LayoutParams(WA_spalte_mitteWidth, WA_height);
                for (j = 0; j < 2; j++, k++)
                {
                    LL_WA_color[k] = new LinearLayout(context);
                    LL_WA_color[k].LayoutParameters =
                        new ViewGroup.LayoutParams(WA_ColorWidth, WA_height);
                    LL_WA_muster[k] = new LinearLayout(context);
                    LL_WA_muster[k].LayoutParameters =
                        new ViewGroup.LayoutParams(spalte, WA_height);
                }
            } 
            // Gravity is set twice; only Center takes effect. Each tile is clickable and opens the
            // value selection through WA_Click.
            for (i = 0; i < WA.Length; i++)
            {
                WA[i] = new WertAnzeige(context);
                WA[i].Gravity = GravityFlags.NoGravity;
                WA[i].Gravity = GravityFlags.Center;
                WA[i].SetTextSize(Android.Util.ComplexUnitType.Px, 80);
                WA[i].setSize(WA_width, WA_height);
                WA[i].background = Color.Rgb(64, 149, 204);
                WA[i].SetMinHeight(30);
                WA[i].SetMaxWidth(90);
                WA[i].LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, WA_height, 1);
                WA[i].Clickable = true;
                WA[i].Click += new EventHandler(WA_Click);
                WA[i].ForeColor = Color.White;
            }
            // Same RGB values as the chart series in setLayout_Diagramm, so each tile's bar marks
            // its curve.
            LL_WA_color[0].SetBackgroundColor(Color.Rgb(7,66,110));
            LL_WA_color[1].SetBackgroundColor(Color.Rgb(141,198,63));
            LL_WA_color[2].SetBackgroundColor(Color.Rgb(255,204,0));
            LL_WA_color[3].SetBackgroundColor(Color.Rgb(237,27,47));
           layout_WertAnzeige = new LinearLayout(context);
           layout_WertAnzeige.Orientation = Orientation.Vertical;
           layout_WertAnzeige.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                                         ViewGroup.LayoutParams.WrapContent, 0);
           // Left and right padding equal a header button width plus one spacer, lining the grid
           // up with the header.
           layout_WertAnzeige.SetPadding(kopfzeile.header_ButtWidth + spalte, WA_padding_top,
                                         kopfzeile.header_ButtWidth + spalte, 0);
           layout_WA = new LinearLayout[2];
           // Row 0 holds tiles 0 and 1, row 1 holds tiles 2 and 3: colour bar, spacer, tile,
           // middle spacer, tile, spacer, colour bar, with j advancing twice per row.
           for (i = j = 0; i < layout_WA.Length; i++)
            {
                layout_WA[i] = new LinearLayout(context);
                layout_WA[i].Orientation = Orientation.Horizontal;
                layout_WA[i].AddView(LL_WA_color[j]);
                layout_WA[i].AddView(LL_WA_muster[j]);
                layout_WA[i].AddView(WA[j++]);
                layout_WA[i].AddView(LL_WA_mitte[i]);
                layout_WA[i].AddView(WA[j]);
                layout_WA[i].AddView(LL_WA_muster[j]);
                layout_WA[i].AddView(LL_WA_color[j++]);
                layout_WA[i].LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                layout_WertAnzeige.AddView(layout_WA[i]);
                // The spalte-high separator goes only between the two rows.
                if (i == 0)
                    layout_WertAnzeige.AddView(vert_layout);
           }
        }
        public void setLayout_Diagramm()
        {
            layout_Diagramm = new LinearLayout(context);
            // For a 1080×1920 portrait screen: 1920 − headerHeight − 86 − 3 − 171 − 2·137 = 1386 −
            // headerHeight pixels, with weight 1 taking any extra space.
            layout_Diagramm.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                        LL_height - kopfzeile.headerHeight - WA_padding_top - spalte - buttUntenHeight - WA_height *2, 1);

            diag = new Diagramm_TeeChart(context);
            diag.wertAnzahl = konfig_A600.diagramm_wertanzahl;
            diag.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent,
                                        ViewGroup.LayoutParams.FillParent);
            // Alpha 128 makes the curves half transparent; series i takes colour i, matching tile
            // i.
            System.Drawing.Color[] farben = new System.Drawing.Color[4] {System.Drawing.Color.FromArgb(128,7,66,110),
                                                                     System.Drawing.Color.FromArgb(128,141,198,63),
                                                                     System.Drawing.Color.FromArgb(128,255,204,0),
                                                                     System.Drawing.Color.FromArgb(128,237,27,47)};
            diag.setColor(farben);
            layout_Diagramm.AddView(diag);
        }
        public void butt_Click(Object sender, EventArgs e)
        {
            myButton butt = sender as myButton;
            if (butt != null)
            {
                // The clicked button stays disabled until timerTickAction re-enables it, so double
                // taps start nothing twice.
                butt.Enabled = false;
                butt_disabled = true;
                switch (butt.buttAction)
                {
                    case eButtAction.MESSWERTE:
                        butt_messen.Enabled = false;
                        s_activity.setZustand(Zustand.MESSUNG);
                        break;
                    case eButtAction.COPY:
                        butt_save_copy.Enabled = false;
                        s_activity.StartActivityForResult(typeof(Activity_select_copy),
                                                                 (int) eAction_Activity.create_copy);
                        break;
                    case eButtAction.SAVE:
                        // Renders the whole screen into the drawing cache, which is passed as the
                        // image when saving without the format query.
                        layout.DrawingCacheEnabled = true;
                        layout.BuildDrawingCache(true);
                        Rect realSize = new Rect();
                        layout.GetDrawingRect(realSize);

                        // With the format query on, the save happens after Activity_SaveFormat
                        // returns, and b_saveSendMesswerte records that it is still pending.
                        if (konfig_A600.b_Formatabfrage)
                        {
                            konfig_A600.b_saveSendMesswerte = true;
                            s_activity.StartActivityForResult(typeof(Activity_SaveFormat), (int)eAction_Activity.saveFormat);
                        }
                        else
                        {
                            konfig_A600.b_saveSendMesswerte = false;
                            Log_mrw.save_as_CSV_and_send(context, layout.DrawingCache, sonde.ziv_Daten, true);
                        }
                        break;
                    case eButtAction.SEND:
                        // Finishing a single measurement pauses the screen, writes the finish file
                        // only when its directory is configured, then hides the app.
                        Konfiguration.einzelMessungsStatus = EinzelMessungsStatus.Fertig;
                        S_Activity.pause = true;
                        if (!String.IsNullOrEmpty(Konfiguration.writeDirectoryFertl)) s_activity.writeFertl();
                        s_activity.bringToHide();
                        break;
                   case eButtAction.STOP:
                        // Pausing stops BT1_BT_OnlineMessung_Event from logging; the third button
                        // switches to SEND or SAVE by the same rule as create_layout_unten.
                        S_Activity.pause = true;
                        if (Konfiguration.einzelMessungsStatus == EinzelMessungsStatus.Run)
                            butt_save_copy.buttAction = eButtAction.SEND;
                        else
                            butt_save_copy.buttAction = eButtAction.SAVE;
                        butt_stop_weiter.buttAction = eButtAction.WEITER;
                        // Keeps the last shown value as the first entry of the copy stack.
                        Log_mrw.copyStack[0] = Log_mrw.wert;
                        break;
                    case eButtAction.WEITER:
                        // Resuming discards the chart and the logged values, so the new run starts
                        // from an empty history.
                        S_Activity.pause = false;
                        diag.clear();
                        Log_mrw.clearWerte();
                        Log_mrw.diagramm_anfang = 0;
                        butt_save_copy.buttAction = eButtAction.COPY;
                        butt_stop_weiter.buttAction = eButtAction.STOP;
                        break;
                    case eButtAction.SETUP:
                        context.StartActivity(typeof(Activity_setup));
                        break;
                    case eButtAction.BACK:
                        // The back button stays disabled because the state change replaces this
                        // screen.
                        kopfzeile.butt_zurueck.Enabled = false;
                        s_activity.setZustand(Zustand.INSTRUMENT_INFO);
                        break;
                }
            }
        }
        private Bitmap getBitmap()
        {
            LinearLayout[] getLayout = new LinearLayout[4] { layout_oben, layout_WertAnzeige, layout_Diagramm, layout_unten };

            Bitmap[] bit = new Bitmap[5];
            Paint paint = new Paint();
            Bitmap returnBit = Bitmap.CreateBitmap(layout.Width, layout.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(returnBit);
            // Stacks the drawing caches of the four sections top to bottom; a section without a
            // cache is skipped and does not advance h.
            for (int i = 0, h = 0; i < getLayout.Length; i++)
            {
                getLayout[i].BuildDrawingCache();
                bit[i] = getLayout[i].DrawingCache;
                 if (bit[i] == null) continue;
                canvas.DrawBitmap(bit[i], 0, h, paint);

                h += bit[i].Height;
            }
            // Sum of the heights of the caches that exist, equal to the final h of the loop above.
            int hoehe = 0;
            for (int i = 0; i < 4; i++)
                if (bit[i] != null) hoehe += bit[i].Height;
            bit[4] = Bitmap.CreateBitmap(layout.Width, getLayout[3].Height, Bitmap.Config.Argb8888);
            
            canvas.DrawBitmap(bit[4], 0, hoehe, paint);
            canvas.Dispose();

            return returnBit;

        }
        public void WA_Click(Object sender, EventArgs e)
        {
            int i;
            WertAnzeige wert = sender as WertAnzeige;
            if (wert == null) return;
            // Finds which tile was tapped; setParameterIndex later applies the chosen value to
            // that slot.
            for (i = 0; i < WA.Length; i++ )
                if (wert == WA[i])
                    index_selected = i;
            wert.Enabled = false;
            WA_disabled = true;
            // The chosen value comes back through the activity result, keyed by select_mrw.
            s_activity.StartActivityForResult(typeof(Activity_select_diag),
                                                     (int)eAction_Activity.select_mrw);
                      
        }
        private void Bt1_BT_Event(object sender, BT_USB_EventArgs e)
        {
        }
        /// <summary>
        /// BT_USB_OnlineMessung_Event wird ausgelöst, wenn die Sonde per BT verbunden und auf OnlineMessung eingestellt ist
        /// </summary>
        internal void BT1_BT_OnlineMessung_Event(object sender, BT_USB_OnlineMessung_EventArgs e)
        {
            // While paused incoming values are dropped entirely, not just hidden, so they never
            // reach Log_mrw.
            if (S_Activity.pause )
                return;
            // Tiles and chart change only when Log_mrw accepts the values.
            if (Log_mrw.setWert(e.werte))
            {
                setWA_werte();
                double[] diag_wert = new double[4];
                int index;
                OnlineWerte wertTmp = Log_mrw.wert;
                for (int i = 0; i < diag_wert.Length; i++)
                {
                    // A slot whose index lies past the current value array gets NaN, which leaves
                    // a gap in that series.
                    index = indexArray[i];
                    if (index < wertTmp.mrw.Length)
                        diag_wert[i] = wertTmp.mrw[index].wert;
                    else diag_wert[i] = Double.NaN;
                }
                // Adds one point per series, stamped with the measurement time of the logged
                // value.
                diag.setWert(diag_wert, wertTmp.measTime);
            }
        }
        private void setWA_werte()
        {
            int i, index;
            OnlineWerte wert = Log_mrw.wert;
            // A fuel change rewrites the header and reloads the whole chart, since the value array
            // can differ per fuel.
            if (Brstf_Nr != wert.Brstf_Nr)
            { 
                Brstf_Nr = wert.Brstf_Nr;
               
                kopfzeile.Text = textMan.GetString("str_header_Abgasmessung") + " - " + myConvert.get_Brennstoffname(Brstf_Nr);
                setDiagramm_Werte();
            } 
 
            for (i = 0; i < WA.Length; i++)
            {
                index = indexArray[i];
                // Tiles with no value array or an out-of-range index get the boolean overload
                // instead of a value.
                if (wert.mrw != null && index < wert.mrw.Length)
                    WA[i].set_mrw(wert.mrw[index]);
                else WA[i].set_mrw(true);
           }
        }
        public void setParameterIndex(int index)
        {
            // Both bounds checks skip the update when no selection is pending (index_selected −1),
            // but the tiles and chart are refreshed anyway.
            if ((index_selected >= 0) && (index_selected < indexArray.Length))
                indexArray[index_selected] = index;
            if ((index_selected >= 0) && (index_selected < WA.Length))
                WA[index_selected].Enabled = true;
            index_selected = -1;
            setWA_werte();
            setDiagramm_Werte();
        }
        private void setDiagramm_Werte()
        {
            int i, j, index, wert_diag, wert_log;
            // Takes the smaller of chart capacity and logged count, e.g. capacity 100 with 250
            // logged gives 100 points.
            if (diag.wertAnzahl < Log_mrw.werte.Count)
                            wert_diag = diag.wertAnzahl;
            else
                           wert_diag = Log_mrw.werte.Count;

            double[,] diag_werte;
            DateTime[] diag_times = new DateTime[wert_diag];
            diag_werte = new double[4, wert_diag];

            for (i = 0; i < 4; i++)
           {
               index = indexArray[i];
               // The range check uses only the first logged entry, so all entries are expected to
               // share its value array length.
               if (wert_diag > 0 && index < Log_mrw.werte[0].mrw.Length)
                    {
                         // Walks backwards from the newest entry: with 100 points and 250 logged,
                         // j 99 takes werte[249] and j 0 takes werte[150].
                         for (j = wert_diag - 1, wert_log = Log_mrw.werte.Count - 1;
                                         j >= 0; j--, wert_log--)
                              diag_werte[i,j] = Log_mrw.werte[wert_log].mrw[index].wert;
                     } 
               else
               {
                    // Series with an unusable index are filled with NaN; with an empty log both
                    // loops do nothing and the chart gets empty arrays.
                    for (j = wert_diag - 1, wert_log = Log_mrw.werte.Count - 1;
                                    j >= 0; j--, wert_log--)
                         diag_werte[i,j] = Double.NaN;
               }
           }
            // Times come from the same entries as the values, so point j of every series shares
            // diag_times[j].
            for (j = wert_diag - 1, wert_log = Log_mrw.werte.Count - 1;
                                         j >= 0; j--, wert_log--)
                              diag_times[j] = Log_mrw.werte[wert_log].measTime;
            diag.setWerte(diag_werte, diag_times);
        }
        private void set_size_padding()
        {
            int surWidth = S_Activity.displayWidth;
            int surHeight = S_Activity.displayHeight;
            // First set to the shorter side, so button height and text size scale with it in both
            // orientations.
            if (surWidth > surHeight)
                LL_width = surHeight;
            else LL_width = surWidth;
            LL_height = surHeight;
            kopfzeile.setSize(surWidth, surHeight);

            // For 1080 wide: height (int)171.72 = 171, text 1080·0.0233·1.4 ≈ 35.2 px.
            buttUntenHeight = (int)(LL_width * 0.159);
            buttUntenWidth = (int)(LL_width * 0.333);
            buttTextHeight = LL_width * 0.0233f * knt;

            // Seven slots of half height each: 1920 / 14 = 137, and the colour bar is 137·22/56 =
            // 53 wide.
            WA_height = surHeight/(7*2);
            WA_padding_top = (int)(surHeight*0.045);
            WA_ColorWidth = WA_height * 22/56;

            if (surWidth < surHeight)
            {
                // The spacer is at least 2 px; 1080·0.003 gives 3.
                spalte = (int) (surWidth * 0.003);
                if (spalte < 2) spalte = 2;
                WA_width = surWidth / 2 - kopfzeile.header_ButtWidth - WA_ColorWidth - 4*spalte;
            }
            else
            {
                spalte = (int)(surHeight * 0.004);
                if (spalte < 2) spalte = 2;
                // In landscape the width left after header buttons, colour bars and spacers is
                // split in three, one third per tile and about one third for the middle gap.
                WA_width = (surWidth - 2 * (kopfzeile.header_ButtWidth + WA_ColorWidth + 2 * spalte)) / 3;
            }
            // Remainder of the row after padding, bars, spacers and both tiles; in portrait the
            // tile formula above makes this exactly 4·spalte.
            WA_spalte_mitteWidth = surWidth - 2 * (kopfzeile.header_ButtWidth + WA_ColorWidth + WA_width + 2*spalte);

            LL_width = surWidth;
            // Overrides the earlier 0.333 value so the three bottom buttons plus two spacers fill
            // the full width.
            buttUntenWidth = (LL_width - 2 * spalte) / 3;

        }

    }
}
