/*
 * Draws a measured value on a TextView subclass. The value line holds a name with lower and upper
 * index, a colon, a right-aligned value string and a unit, which is drawn as plain text, as a
 * stacked fraction, or as a fraction with an exponent. Callers fill it either through the single
 * properties or through set_mrw, which takes kind, unit and value text from a MessRechenWert and
 * invalidates only when one of them changed; set_mrw(bool) resets it and may hide it. Layout is
 * done once per size change: OnSizeChanged calls setSize, then fontAnpassen, which measures fixed
 * reference strings in messureStrRef, rescales all five Paints so that layout fits the view, and
 * shifts every x position by the Gravity offset. OnDraw only reads these cached positions and
 * Paints, so text set through the setters is not re-measured.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Java.Util;
using System.Text;

namespace A550
{
    /// <summary>
    /// Holds five separately sized Paints, a cached set of x/y pixel positions and the current
    /// name, index, value and unit. The drawing depends on all of them together, so positions must
    /// be computed before the first OnDraw that shows text.
    /// </summary>
    public class WertAnzeige : TextView, IDisposable
    {
        // ***************************************************
        // *************     Paints     **********************
        // ***************************************************
        private class Paints
        {
            /// <summary>
            /// One Paint per drawn element. setPaints creates all five and Dispose releases them
            /// together, so a new element needs an entry in both places.
            /// </summary>
            public Paint name;
            public Paint index;
            public Paint dp;
            public Paint wert;
            public Paint einheit;
        }
        /// <summary>
        /// Created with the view; its Paint fields stay null until setPaints runs in the
        /// constructor.
        /// </summary>
        private Paints paint = new Paints();
        /// <summary>
        /// This is separate from the View's own visibility. When false, OnDraw fills with a colour
        /// of alpha 0 and draws no text. set_mrw(MessRechenWert) sets it back to true, and clear
        /// may set it to false.
        /// </summary>
        private bool Visible = true;

        // ***************************************************
        // *************     Fields     **********************
        // ***************************************************
        public float dx = 0.0f;
        /// <summary>
        /// Together with dx, this is a pending move in pixels. The next OnDraw adds both to the
        /// view's X/Y and resets them to zero, so each assigned offset is applied once.
        /// </summary>
        public float dy = 0.0f;
        /// <summary>
        /// Fill colour used by OnDraw when the view is neither pressed nor disabled; those two
        /// states fill gray instead.
        /// </summary>
        public Android.Graphics.Color background = Android.Graphics.Color.Beige;

        /// <summary>
        /// Unit text size as a fraction of the name size, applied in setPaints and fontAnpassen.
        /// drawEinheit sets its own size (0.5, 0.7, 0.9 or 0.33 of the name size) before each draw,
        /// so this value only lasts until the next unit is drawn.
        /// </summary>
        private float knt_einheit = 0.8f;
        private string strName = string.Empty;
        private string strIndex = string.Empty;
        private string strIndexOben = string.Empty;
        private const string strNameMax = "NO";
        /// <summary>
        /// strNameRef, strIndexRef, strWertMax and strEinheitMax are the reference texts measured
        /// for layout instead of the current text. Font size and positions therefore depend only on
        /// the view size. Values are right-aligned at x_wert, so a longer value extends further to
        /// the left.
        /// </summary>
        private const string strNameRef = "NO";
        private const string strIndexRef = "2W";
        private const string strWertMax = "-999.99";
        private const string strEinheitMax = "ppm";
        /// <summary>
        /// Index and value sizes relative to the name size. Example: a name at 40 px gives an index
        /// at 20 px and a value and colon at 48 px.
        /// </summary>
        private const float knt_index = 0.5f;
        private const float knt_wert = 1.2f;


        // ***************************************************
        // *************     Texten     **********************
        // ***************************************************
        private int x_anf;
        /// <summary>
        /// Pixel x positions computed by messureStrRef and then shifted by the same Gravity offset
        /// in fontAnpassen. x_wert is the right edge of the right-aligned value, and x_einheit is
        /// the centre of the unit column.
        /// </summary>
        private int x_index;
        private int x_dp;
        private int x_wert;
        private int x_einheit;                      // x-Position Mitte, rechtsbündig

        private int y_mitte;                        // exakte Höhe/2
        private int y_name;                        // gewollte Y-Basisline für Name/Wert
        private int y_index;                       // gewollte Y-Basisline für Index
        private int y_index_o;                     // gewollte Y-Basisline für Index oben
        /// <summary>
        /// Shared baseline of the colon and the value, centred on y_mitte by the measured height of
        /// strWertMax.
        /// </summary>
        private int y_wert_dp;

        /// <summary>
        /// When true, the colon and value are neither drawn nor measured (x_wert then equals x_dp).
        /// clear also keeps the value text and the visibility of such an instance.
        /// </summary>
        internal bool isButt = false;
        /// <summary>
        /// Last text given to strEinheit, kept only so that repeating the same text does nothing.
        /// It starts as null.
        /// </summary>
        private string str_einheit;
        /// <summary>
        /// Selects the unit drawing in drawEinheit. It is written by strEinheit, wertEinheit,
        /// set_mrw and clear.
        /// </summary>
        internal eEinheiten einheit;
        /// <summary>
        /// Drawn exactly as stored; nothing in this class formats it. It starts as "---".
        /// </summary>
        private string strWert = "---";

        /// <summary>
        /// Current value kind. set_e_mrw compares against it so that name and index are reloaded
        /// only when the kind changes.
        /// </summary>
        internal e_MRWert e_WA = e_MRWert.Keine;

        // ***************************************************
        // ******* Properties für Customer Controls **********
        // ***************************************************
        public string strEinheit
        {
            // Write-only. It maps a unit text onto eEinheiten, and only the nine spellings below
            // are recognised; every other text becomes UNIT_NONE, which drawEinheit skips.
            // Example: "mg/ m3" with a space gives UNIT_MG_M3, while "mg/m3" gives UNIT_NONE. The
            // check is against str_einheit rather than einheit, so repeating a text after set_mrw
            // changed einheit does not restore that unit.
            set
            {
                if (str_einheit != value)
                {
                    str_einheit = value;
                    switch (value)
                    {
                        case "°C":
                            einheit = eEinheiten.UNIT_DEG_C;
                            break;

                        case "mg/ m3":
                            einheit = eEinheiten.UNIT_MG_M3;
                            break;
                        case "mg/ kWh":
                            einheit = eEinheiten.UNIT_MG_KWH;
                            break;
                        case "ppm":
                            einheit = eEinheiten.UNIT_PPM;
                            break;
                        case "Pa":
                            einheit = eEinheiten.UNIT_PA;
                            break;
                        case "%":
                            einheit = eEinheiten.UNIT_PERCENT;
                            break;
                        case "kg/kg":
                            einheit = eEinheiten.UNIT_KG_KG;
                            break;
                        case "kg/m3":
                            einheit = eEinheiten.UNIT_KG_M3;
                            break;
                        case "kW":
                            einheit = eEinheiten.UNIT_KW;
                            break;

                        default:
                            einheit = eEinheiten.UNIT_NONE;
                            break;
                    }
                    Invalidate();
                }
            }
       }

        /// <summary>
        /// Sets the name shown before the index and always invalidates. A later change of kind
        /// through set_mrw or clear overwrites it.
        /// </summary>
        public string wertName
        {
            get
            {
                return strName;
            }
            set
            {
                strName = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Lower index drawn right after the name; like wertName, it is overwritten when set_e_mrw
        /// loads a new kind.
        /// </summary>
        public string wertIndex
        {
            set
            {
                strIndex = value;
                Invalidate();
            }
            get
            {
                return strIndex;
            }
        }

        /// <summary>
        /// Upper index drawn at the same x as the lower index on the y_index_o baseline. It
        /// invalidates only on a real change.
        /// </summary>
        public string wertIndexOben
        {
            set
            {
                if (strIndexOben != value)
                {
                    strIndexOben = value;
                    Invalidate();
                }
            }
            get
            {
                return strIndexOben;
            }
        }

        /// <summary>
        /// Compares with the current text and invalidates only when it differs. The string is drawn
        /// verbatim at x_wert, right-aligned.
        /// </summary>
        public string wertValue
        {
            get
            {
                return strWert;
            }
            set
            {
                if (!strWert.Equals(value))
                {
                    strWert = value;
                    Invalidate();
                }
            }
        }

        public eEinheiten wertEinheit
        {
            set
            {
                // Only a changed unit triggers a redraw; setting the current unit again does
                // nothing.
                if (einheit != value)
                {
                    if(einheit==eEinheiten.UNIT_MG_M3)
                    {
                        int h = 0;
                        h++;
                    }

                    einheit = value;
                    Invalidate();
                }
            }
            get
            {
                return einheit;
            }
        }

        /// <summary>
        /// The text comes from myConvert.getWertEinheit for the current unit and is independent of
        /// how drawEinheit lays the unit out.
        /// </summary>
        public string strWertEinheit   // z.B. für data-logger, getter only
        {
            get
            {
                return myConvert.getWertEinheit(einheit);
            }
        }

        public Color ForeColor
        {
            get
            {
                // All five Paints share one colour through the setter, so the name paint stands
                // for the whole view.
                return paint.name.Color;
            }
            set
            {
                if (value != paint.name.Color)
                {
                    // Sets all five Paints to one colour. There is no Invalidate here, so the
                    // colour appears on the next redraw.
                    paint.name.Color = paint.index.Color = paint.dp.Color = paint.wert.Color = paint.einheit.Color = value;
                }
            }
        }

        // ***************************************************
        // ***************    construktor   ******************
        // ***************************************************
        public WertAnzeige(Context context) : base(context)
        {
            // Paints must exist before any property or OnDraw touches them. Both constructors
            // create them at the base size, which fontAnpassen later rescales to the view.
            setPaints();
        }

        /// <summary>
        /// Constructor used when the view is inflated from a layout with attributes; it sets up the
        /// same Paints as the plain one.
        /// </summary>
        public WertAnzeige(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            setPaints();
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose releases the five Paints. Afterwards the paint fields still
            // point to released objects, so no drawing or property access should follow.
            if (disposing)
            {
                paint.dp.Dispose();
                paint.einheit.Dispose();
                paint.index.Dispose();
                paint.name.Dispose();
                paint.wert.Dispose();
            }
            base.Dispose(disposing);
        }

        // ***************************************************
        // ***************    set_next_mrw   *****************
        // ***************************************************
        internal void set_mrw(MessRechenWert mrw)
        {
            // Collects whether anything visible changed, so an update of several fields causes at
            // most one Invalidate.
            bool b = false;

            // Reloads name and indexes only when the kind differs from e_WA, and returns whether
            // it did.
            b = set_e_mrw(mrw.e_mrw);

            // The unit is copied as an enum and bypasses strEinheit, so str_einheit is not updated
            // here.
            if (einheit != mrw.einheit)
            {
                einheit = mrw.einheit;
                b = true;
            }
            // A null value text keeps the previous value instead of clearing it.
            if (mrw.s_wert != null)
            {
                if (!mrw.s_wert.Equals(strWert))
                {
                    strWert = mrw.s_wert;
                    b = true;
                }
            }

            // Receiving a value always makes the view visible again, undoing a clear(false).
            if (!Visible)
            {
                Visible = true;
                b = true;
            }

            if (b) Invalidate();
        }

        // ***************************************************
        // ***************    set_next_mrw clear   ***********
        // ***************************************************
        internal void set_mrw(bool b_visible)
        {
            // Same entry point name as the value overload. Here the flag only decides whether a
            // non-button view stays visible after clearing.
            clear(b_visible);
        }

        /// <summary>
        /// Resets to the empty state: kind Keine, which empties name and both indexes, and unit
        /// UNIT_NONE. Non-button views also lose their value and get Visible = b_visible. Because
        /// OnDraw skips all text when strName is empty, a cleared but visible view shows only its
        /// fill colour.
        /// </summary>
        private void clear(bool b_visible)
        {
            bool b = false;

            b = set_e_mrw(e_MRWert.Keine);

            if (einheit != eEinheiten.UNIT_NONE)
            {
                einheit = eEinheiten.UNIT_NONE;
                b = true;
            }

            // string.Empty.Equals also returns false for a null strWert, so a null value is
            // replaced as well.
            if (!string.Empty.Equals(strWert))
            {
                if (!isButt)        // Wert löschen, da kein MrW
                {
                    strWert = string.Empty;
                    b = true;
                }
            }

            if (Visible)
            {
                if (!isButt)        // bleibt visible, wenn nur Wert löschen
                {
                    Visible = b_visible;
                }
            }

            if (b) Invalidate();
        }

        // ******************************************************
        // **   Parameternamenvergabe in Abhängigkeit von e_Tmp
        // ******************************************************
        private bool set_e_mrw(e_MRWert e_mrw)
        {
            // An unchanged kind returns false and leaves any name set through wertName or
            // wertIndex untouched. Otherwise it returns true, even when no text is found.
            if (e_WA == e_mrw) return false;

            e_WA = e_mrw;

            string str = string.Empty;
            // Texts are looked up by key in the shared TextManager, so the name follows that
            // manager's current language.
            TextManager tm = TextManager.getTextManager();

            // A kind without a case here, other than Keine, leaves str empty. The previous name
            // and indexes then stay in place.
            switch (e_WA)
            {
                case e_MRWert.Keine:
                    strIndexOben = strIndex = strName = string.Empty;
                    break;

                case e_MRWert.CO2:
                    str = tm.GetString("str_WA_CO2");
                    break;
                case e_MRWert.COn:
                    str = tm.GetString("str_WA_COn");
                    break;
                case e_MRWert.COv:
                    str = tm.GetString("str_WA_COv");
                    break;
                case e_MRWert.COV:
                    str = tm.GetString("str_WA_COVh");
                    break;
                case e_MRWert.Effc:
                    str = tm.GetString("str_WA_Effc");
                    break;
                case e_MRWert.Eta:
                    str = tm.GetString("str_WA_ETA");
                    break;
                case e_MRWert.GI:
                    str = tm.GetString("str_WA_GI");
                    break;
                case e_MRWert.H2:
                    str = tm.GetString("str_WA_H2");
                    break;
                case e_MRWert.Loss:
                    str = tm.GetString("str_WA_Loss");
                    break;
                case e_MRWert.luftzahl:
                    str = tm.GetString("str_WA_Lambda");
                    break;
                case e_MRWert.NO2n:
                    str = tm.GetString("str_WA_NO2n");
                    break;
                case e_MRWert.NO2v:
                    str = tm.GetString("str_WA_NO2v");
                    break;
                case e_MRWert.NOn:
                    str = tm.GetString("str_WA_NOn");
                    break;
                case e_MRWert.NOv:
                    str = tm.GetString("str_WA_NOv");
                    break;
                case e_MRWert.NOxn:
                    str = tm.GetString("str_WA_NOxn");
                    break;
                case e_MRWert.NOxv:
                    str = tm.GetString("str_WA_NOxv");
                    break;
                case e_MRWert.O2:
                    str = tm.GetString("str_WA_O2");
                    break;
                case e_MRWert.PD:
                    str = tm.GetString("str_WA_PD");
                    break;
                case e_MRWert.Qa:
                    str = tm.GetString("str_WA_QA");
                    break;
                case e_MRWert.SO2n:
                    str = tm.GetString("str_WA_SO2n");
                    break;
                case e_MRWert.SO2v:
                    str = tm.GetString("str_WA_SO2v");
                    break;
                case e_MRWert.TA:
                    str = tm.GetString("str_WA_TA");
                    break;
                case e_MRWert.Taup:
                    str = tm.GetString("str_WA_Taup");
                    break;
                case e_MRWert.TL:
                    str = tm.GetString("str_WA_TL");
                    break;
                case e_MRWert.Kondensatmenge:
                    str = tm.GetString("str_WA_Kondensatmenge");
                    break;

            }

            // Die Angabe zum MessWert-Namen ist wie folgt aufgebaut
            // ex: NO2|v|* (v-Wert)
            if (!string.IsNullOrEmpty(str))
            {
                char[] trennzeichen = { '|' };
                // Splits on '|' into name, lower index and upper index. Example: "A|b" gives name
                // "A", index "b" and an empty upper index; a text without '|' gives just the name,
                // and fields after the third are ignored.
                string[] ergebnis = str.Split(trennzeichen);
                strName = ergebnis[0];
                strIndex = ergebnis.Length > 1 ? ergebnis[1] : string.Empty;
                strIndexOben = ergebnis.Length > 2 ? ergebnis[2] : string.Empty;
            }
            return true;
        }

        // ***************************************************
        // **************    Add Paints            ***********
        // ***************************************************
        private void setPaints()
        {
            // The array holds the same objects that are stored in the fields, so the loop below
            // configures each field's Paint.
            Paint [] ap = { paint.name = new Paint(), 
                            paint.index = new Paint(),
                            paint.dp = new Paint(),
                            paint.wert = new Paint(),
                            paint.einheit = new Paint()
                          };

            for (int i = 0; i < ap.Length; ++i)
            {
                ap[i].Color = Android.Graphics.Color.Green;
                ap[i].TextAlign = Paint.Align.Left;
                ap[i].SetTypeface(Fonts.OpenSans_Bold);
            }
            // The value is right-aligned so that x_wert marks its right edge and values of any
            // length end at the same place.
            paint.wert.TextAlign = Paint.Align.Right;
            // Base size is twice konfig_A600.TextHeight, and the others follow from the factors.
            // Example: TextHeight 20 gives name 40, index 20, value and colon 48, unit 32, until
            // fontAnpassen rescales them.
            paint.name.TextSize = S_Activity.konfig_A600.TextHeight * 2;
            paint.index.TextSize = paint.name.TextSize * knt_index;
            paint.wert.TextSize
                = paint.dp.TextSize            // ":"
                = paint.name.TextSize * knt_wert;
            paint.einheit.TextSize = paint.name.TextSize * knt_einheit;
        }

        // ***************************************************
        // **************    OnDraw                ***********
        // ***************************************************
        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            // Applies a pending dx/dy move once and clears it, so the view moves by that offset on
            // the next draw.
            if (dx != 0f || dy != 0f)
            {
                if (dx != 0f) SetX(GetX() + dx);
                if (dy != 0f) SetY(GetY() + dy);
                dx = dy = 0f;
            }
            if (Visible)
            {
                // Pressed and disabled states both fill gray; otherwise the fill is the background
                // field.
                if (Pressed) canvas.DrawColor(Android.Graphics.Color.Gray);
                else if (!Enabled) canvas.DrawColor(Android.Graphics.Color.Gray);
                else canvas.DrawColor(background);

                // An empty name suppresses all text, including value and unit; this is how a
                // cleared view stays blank.
                if (!string.IsNullOrEmpty(strName))
                {
                    Rect rct = new Rect();
                    paint.name.GetTextBounds(strName, 0, strName.Length, rct);

                    // The index follows the measured name plus a gap of 20% of the name size.
                    // Example: a name size of 40 and a name width of 50 put the index at x_anf +
                    // 58.
                    int x = x_anf;
                    canvas.DrawText(strName, x, y_name, paint.name);
                    x += rct.Width()+(int)((paint.name.TextSize * 0.2));
                    canvas.DrawText(strIndex, x, y_index, paint.index);
                    canvas.DrawText(strIndexOben, x, y_index_o, paint.index);

                    // Buttons show only name, indexes and unit.
                    if (isButt == false) canvas.DrawText(":", x_dp, y_wert_dp, paint.dp);

                    if (isButt == false) canvas.DrawText(strWert, x_wert, y_wert_dp, paint.wert);

                    // drawEinheit places the unit from x_einheit, y_name and y_mitte.
                    drawEinheit(x_wert, y_mitte, canvas);
                }
            }
            else
            {
                // Alpha 0, so an invisible view leaves whatever lies behind it.
                canvas.DrawColor(Android.Graphics.Color.Argb(0, 128, 128, 128));
            }
            canvas.Dispose();
        }

        internal void drawParameterName(Android.Graphics.Canvas canvas)
        {
        }

        // ****************************************************************
        // ***************    OnTouchEvent    *****************************
        // ****************************************************************
        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Cancel: break;
                case MotionEventActions.Down: break;
                case MotionEventActions.HoverEnter: break;
                case MotionEventActions.HoverExit: break;
                case MotionEventActions.HoverMove: break;
                case MotionEventActions.Mask: break;
                case MotionEventActions.Move: break;
                case MotionEventActions.Outside: break;
                case MotionEventActions.PointerDown: break;
                case MotionEventActions.PointerUp: break;
                case MotionEventActions.Scroll: break;
                case MotionEventActions.Up: break;
            }
            
            // All touch handling, including any pressed state that OnDraw reads, is left to the
            // base TextView.
            return base.OnTouchEvent(e);
        }

        internal void drawEinheit(int Xanf, int Ymitte, Canvas canvas)
        {
            // No unit means no drawing at all, so nothing is drawn right of the value.
            if (einheit == eEinheiten.UNIT_NONE) return;

            // einheit_1 is the main text or numerator. For bruche and bruxhe_mit_index_unten,
            // einheit_2 is the denominator and einheit_3 the denominator's exponent. For
            // bruxhe_mit_index_oben, einheit_2 is the numerator's exponent and einheit_3 the
            // denominator.
            text_art textArt = text_art.einzeilig;
            string einheit_1 = string.Empty;
            string einheit_2 = string.Empty;
            string einheit_3 = string.Empty;

            float f1 = 0.0f;
            float f2 = 0.0f;

            // The first switch only chooses the texts and the layout; the second switch does all
            // drawing.
            switch (einheit)
            {
                // **************************** eine Zeile ************************************************
                case eEinheiten.UNIT_BAR:
                    einheit_1 = "bar";
                    break;

                case eEinheiten.UNIT_CFM:
                    einheit_1 = "CFM";
                    break;

                case eEinheiten.UNIT_CM2:                               // cm2
                    einheit_1 = "cm";
                    einheit_2 = "2";
                    textArt = text_art.einzeilig_index_oben;
                    break;

                case eEinheiten.UNIT_DEG_C:
                    einheit_1 = "°C";
                    break;

                case eEinheiten.UNIT_DEG_F:
                    einheit_1 = "°F";
                    break;

                case eEinheiten.UNIT_FT_MIN:                             // FT/min
                    einheit_1 = "ft";
                    einheit_2 = "min";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_FT_S:
                    einheit_1 = "ft";
                    einheit_2 = "s";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_G_GJ:
                    einheit_1 = "g";
                    einheit_2 = "GJ";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_G_KWH:
                    einheit_1 = "g";
                    einheit_2 = "kWh";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_HPA:
                    einheit_1 = "hPa";
                    break;

                case eEinheiten.UNIT_IN_HG:
                    einheit_1 = "\"Hg";
                    break;

                case eEinheiten.UNIT_IN_WC:
                    einheit_1 = "\"WC";
                    break;

                case eEinheiten.UNIT_KG_KG:     // kg/kg
                    einheit_1 = "kg";
                    einheit_2 = "kg";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_KG_M3:     // kg/m3
                    einheit_1 = "kg";
                    einheit_2 = "m";
                    einheit_3 = "3";
                    textArt = text_art.bruxhe_mit_index_unten;
                    break;

                case eEinheiten.UNIT_KPA:
                    einheit_1 = "kPa";
                    break;

                case eEinheiten.UNIT_KW:
                    einheit_1 = "kW";
                    break;

                case eEinheiten.UNIT_L_H:
                    einheit_1 = "l";
                    einheit_2 = "h";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_L_MIN:
                    einheit_1 = "l";
                    einheit_2 = "min";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_L_S:
                    einheit_1 = "l";
                    einheit_2 = "s";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_L_S_M2:
                    einheit_1 = "l";
                    einheit_2 = "s*m";
                    einheit_3 = "2";
                    textArt = text_art.bruxhe_mit_index_unten;
                    break;

                case eEinheiten.UNIT_LBS_MMBTU:
                    einheit_1 = "lbs";
                    einheit_2 = "mmBTU";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_LITER:
                    einheit_1 = "l";
                    break;

                case eEinheiten.UNIT_M_H2O:
                    einheit_1 = "m";
                    einheit_2 = "H2O";
                    textArt = text_art.einzeilig_index_unten;
                    break;

                case eEinheiten.UNIT_M2:
                    einheit_1 = "m";
                    einheit_2 = "2";
                    textArt = text_art.einzeilig_index_oben;
                    break;

                case eEinheiten.UNIT_M3:
                    einheit_1 = "m";
                    einheit_2 = "3";
                    textArt = text_art.einzeilig_index_oben;
                    break;

                case eEinheiten.UNIT_M3_H:  // m3/h
                    einheit_1 = "m";
                    einheit_2 = "3";
                    einheit_3 = "h";
                    textArt = text_art.bruxhe_mit_index_oben;
                    break;

                case eEinheiten.UNIT_M3_S:  // m3/s
                    einheit_1 = "m";
                    einheit_2 = "3";
                    einheit_3 = "s";
                    textArt = text_art.bruxhe_mit_index_oben;
                    break;

                case eEinheiten.UNIT_MBAR:
                    einheit_1 = "mbar";
                    break;

                case eEinheiten.UNIT_METER:
                    einheit_1 = "m";
                    break;

                case eEinheiten.UNIT_MG:    // mg
                    einheit_1 = "mg";
                    break;

                case eEinheiten.UNIT_MG_KWH:
                    einheit_1 = "mg";
                    einheit_2 = "kWh";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_MG_M3: // mg/m3
                    einheit_1 = "mg";
                    einheit_2 = "m";
                    einheit_3 = "3";
                    textArt = text_art.bruxhe_mit_index_unten;
                    break;

                case eEinheiten.UNIT_MG_MJ:
                    einheit_1 = "mg";
                    einheit_2 = "MJ";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_MM_H2O:
                    einheit_1 = "mm";
                    einheit_2 = "H2O";
                    textArt = text_art.einzeilig_index_unten;
                    break;

                case eEinheiten.UNIT_MPS:
                    einheit_1 = "m";
                    einheit_2 = "s";
                    textArt = text_art.bruche;
                    break;

                case eEinheiten.UNIT_PA:
                    einheit_1 = "Pa";
                    break;

                case eEinheiten.UNIT_PERCENT:
                    einheit_1 = "%";
                    break;

                case eEinheiten.UNIT_PPM:
                    einheit_1 = "ppm";
                    break;

                case eEinheiten.UNIT_PSI:
                    einheit_1 = "psi";
                    break;

                case eEinheiten.UNIT_S_LITER:
                    einheit_1 = "sl";
                    break;

                case eEinheiten.UNIT_SECONDS:
                    einheit_1 = "s";
                    break;

                case eEinheiten.UNIT_VOL_PERCENT:
                    einheit_1 = "%";
                    break;

                case eEinheiten.UNIT_W_M2_K:
                    einheit_1 = "W";
                    einheit_2 = "m2*°K";
                    textArt = text_art.bruche;
                    break;

                // Units not listed here end with empty texts and the one-line layout, so an empty
                // string is drawn.
                default:
                    einheit_1 =
                    einheit_2 =
                    einheit_3 = string.Empty;
                    break;
            }

            switch (textArt)
            {
                // A single line centred on x_einheit at the name baseline, with "ppm" smaller than
                // other units. Example: a name size of 40 gives ppm at 28 px; a measured width of
                // 45 starts the text at x_einheit − 22.5.
                case text_art.einzeilig:
                    if (einheit == eEinheiten.UNIT_PPM)
                        paint.einheit.TextSize = paint.name.TextSize * 0.7f;
                    else
                        paint.einheit.TextSize = paint.name.TextSize * 0.9f;

                    f1 = paint.einheit.MeasureText(einheit_1);
                    canvas.DrawText(einheit_1, x_einheit - f1 / 2, y_name, paint.einheit);
                    break;

                case text_art.zweinzeilig:
                    paint.einheit.TextSize = paint.name.TextSize * 0.5f;
                    f1 = paint.einheit.MeasureText(einheit_1);
                    canvas.DrawText(einheit_1, x_einheit - f1 / 2, y_mitte, paint.einheit);
                    f2 = paint.einheit.MeasureText(einheit_2);
                    canvas.DrawText(einheit_1, x_einheit - f1 / 2, y_name + (paint.einheit.TextSize * 0.1f), paint.einheit);
                    break;

                // Stacked fraction at half the name size. The numerator baseline is 2 px above
                // y_mitte, and the denominator sits at y_name plus 10% of its size (2 px at a name
                // size of 40). The rule at y_mitte spans the wider of the two.
                case text_art.bruche:
                    paint.einheit.TextSize = paint.name.TextSize * 0.5f;
                    f1 = paint.einheit.MeasureText(einheit_1);
                    canvas.DrawText(einheit_1, x_einheit - f1 / 2, y_mitte - 2, paint.einheit);
                    f2 = paint.einheit.MeasureText(einheit_2);
                    canvas.DrawText(einheit_2, x_einheit - f2 / 2, y_name + (paint.einheit.TextSize * 0.1f), paint.einheit);
                    if (f1 < f2) f1 = f2;
                    canvas.DrawLine(x_einheit - f1 / 2, y_mitte, x_einheit + f1 / 2, y_mitte, paint.einheit);
                    break;

                // Like bruche, but einheit_3 is the denominator. einheit_2 is drawn at 0.33 of the
                // name size (13.2 px at 40) at the numerator's right end, raised by 60% of its own
                // size.
                case text_art.bruxhe_mit_index_oben:
                    paint.einheit.TextSize = paint.name.TextSize * 0.5f;
                    f1 = paint.einheit.MeasureText(einheit_1);
                    canvas.DrawText(einheit_1, x_einheit - f1 / 2, y_mitte - 2, paint.einheit);
                    // The numerator width is saved before f1 may grow to the denominator width, so
                    // the exponent stays attached to the numerator.
                    float f_zaehler = f1;   // der Exponent steht rechts oben am Zaehler
                    f2 = paint.einheit.MeasureText(einheit_3);
                    canvas.DrawText(einheit_3, x_einheit - f2 / 2, y_name + (paint.einheit.TextSize * 0.1f), paint.einheit);
                    if (f1 < f2) f1 = f2;
                    canvas.DrawLine(x_einheit - f1 / 2, y_mitte, x_einheit + f1 / 2, y_mitte, paint.einheit);
                    paint.einheit.TextSize = paint.name.TextSize * 0.33f;
                    canvas.DrawText(einheit_2, x_einheit + f_zaehler / 2, y_mitte - 2 - (paint.einheit.TextSize * 0.6f), paint.einheit);
                    break;

                // Like bruche, with einheit_3 drawn at 0.33 of the name size after the
                // denominator's right end (x_einheit + f2/2), 20% of its size below y_name.
                case text_art.bruxhe_mit_index_unten:
                    paint.einheit.TextSize = paint.name.TextSize * 0.5f;
                    f1 = paint.einheit.MeasureText(einheit_1);
                    canvas.DrawText(einheit_1, x_einheit - f1 / 2, y_mitte - 2, paint.einheit);
                    f2 = paint.einheit.MeasureText(einheit_2);
                    canvas.DrawText(einheit_2, x_einheit - f2 / 2, y_name + (paint.einheit.TextSize * 0.1f), paint.einheit);
                    if (f1 < f2) f1 = f2;
                    canvas.DrawLine(x_einheit - f1 / 2, y_mitte, x_einheit + f1 / 2, y_mitte, paint.einheit);
                    paint.einheit.TextSize = paint.name.TextSize * 0.33f;
                    canvas.DrawText(einheit_3, x_einheit + f2 / 2, y_name + (paint.einheit.TextSize * 0.2f), paint.einheit);
                    break;
            }
        }

        /// <summary>
        /// Layouts of drawEinheit: einzeilig is one centred line, bruche a fraction with a rule,
        /// and the two bruxhe variants add an exponent to the numerator (oben) or to the
        /// denominator (unten).
        /// </summary>
        private enum text_art
        {
            einzeilig,
            einzeilig_index_oben,
            einzeilig_index_unten,
            zweinzeilig,
            bruche,
            bruxhe_mit_index_oben,
            bruxhe_mit_index_unten
        }
        
        /// <summary>
        /// Draws the four fraction units inline, left to right from Xanf: numerator, slash,
        /// denominator, exponent. Any other unit is drawn as the single text from strWertEinheit.
        /// </summary>
        internal void drawEinheit_old(int Xanf, int Ymitte, Canvas canvas)
        {
            if ((einheit == eEinheiten.UNIT_MG_M3)
                || (einheit == eEinheiten.UNIT_KG_M3)
                || (einheit == eEinheiten.UNIT_KG_KG)
                || (einheit == eEinheiten.UNIT_MG_KWH))
            {
                string strEh1, strEh2, strEh3;
                switch (einheit)
                {
                    case eEinheiten.UNIT_KG_M3:
                        strEh1 = "kg";
                        strEh2 = "m";
                        strEh3 = "3";
                        break;

                    case eEinheiten.UNIT_MG_M3:
                        strEh1 = "mg";
                        strEh2 = "m";
                        strEh3 = "3";
                        break;

                    case eEinheiten.UNIT_MG_KWH:
                        strEh1 = "mg";
                        strEh2 = "kWh";
                        strEh3 = string.Empty;
                        break;

                    case eEinheiten.UNIT_KG_KG:
                        strEh1 = "kg";
                        strEh2 = "kg";
                        strEh3 = string.Empty;
                        break;

                    default:
                        strEh1 =
                        strEh2 =
                        strEh3 = string.Empty;
                        break;
                }

                Rect r1 = new Rect();
                Rect r2 = new Rect();
                Rect r3 = new Rect();
                Rect r4 = new Rect();

                // The slash is measured with the value paint and the exponent with the index
                // paint, matching the Paints used to draw them below.
                paint.einheit.GetTextBounds(strEh1, 0, strEh1.Length, r1);
                paint.wert.GetTextBounds("/", 0, 1, r2);
                paint.einheit.GetTextBounds(strEh2, 0, strEh2.Length, r3);
                paint.index.GetTextBounds(strEh3, 0, strEh3.Length, r4);

                int e1b = r1.Width();
                int e1h = r1.Height();
                int e2b = r3.Width();
                int e2h = r3.Height();
                int e3b = r4.Width();
                int e3h = r4.Height();
                int slb = r2.Width();
                int slh = r2.Height();


                // Example: numerator width 30 and slash width 10 put the slash and the denominator
                // at Xanf + 40; a denominator width of 15 puts the exponent at Xanf + 55.
                int x = Xanf;
                canvas.DrawText(strEh1, x, y_mitte, paint.einheit);
                x += e1b + slb;
                canvas.DrawText("/", x, y_mitte + (slh / 2), paint.wert);
                canvas.DrawText(strEh2, x, y_mitte + e2h, paint.einheit);
                x += e2b;
                canvas.DrawText(strEh3, x, y_mitte, paint.index);
            }
            else
            {
                Rect rct = new Rect();
                string strEh1 = strWertEinheit;
                paint.einheit.GetTextBounds(strEh1, 0, strEh1.Length, rct);
                // The baseline is moved down by half the text height, so the text centres
                // vertically on Ymitte.
                canvas.DrawText(strEh1, Xanf, Ymitte + (rct.Height() / 2), paint.einheit);
            }
        }

        // ***************************************************
        // ************    width / height changed    *********
        // ***************************************************
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            // Every size change redoes the whole layout, including the font size.
            base.OnSizeChanged(w, h, oldw, oldh);
            setSize(w, h);
        }

        // ***************************************************
        // **************    Set Size          ***************
        // ***************************************************
        public void setSize(int width, int height)
        {
            // Can also be called directly; it fixes the TextView's width and height and then
            // recomputes fonts and positions for that size.
            SetWidth(width);
            SetHeight(height);
            fontAnpassen(width, height);
        }

        // ***************************************************
        // ***************    MessureStrRef   *****************
        // ******** Referenz, Man Font schrumpfen lässt *******
        // ******** horizont. und vertik. Proportionen  *******
        // ******** beibehaltend                       *******
        // ***************************************************
        private Rect messureStrRef(int width, int height)
        {
            Rect destRectR;
            Rect rctName = new Rect();
            Rect rctIndex = new Rect();
            Rect rctDP = new Rect();
            Rect rctWert = new Rect();
            Rect rctEinheit = new Rect();

            // Measures the reference texts with the current Paints. The unit reference is measured
            // with the name paint, not the unit paint.
            paint.name.GetTextBounds(strNameRef, 0, strNameRef.Length, rctName);
            paint.index.GetTextBounds(strIndexRef, 0, strIndexRef.Length, rctIndex);
            paint.dp.GetTextBounds(":", 0, 1, rctDP);
            // For buttons rctWert stays empty, so x_wert equals x_dp and y_wert_dp equals y_mitte.
            if (isButt == false) paint.wert.GetTextBounds(strWertMax, 0, strWertMax.Length, rctWert);
            paint.name.GetTextBounds(strEinheitMax, 0, strEinheitMax.Length, rctEinheit);

            // Example at a name size of 40: x_anf 8; name width 60 and index width 25 give x_dp
            // 93; value width 140 gives x_wert 233; unit width 70 gives x_einheit 268.
            x_anf = (int)(0.2f * paint.name.TextSize);
            x_dp = x_anf
                + rctName.Width()
                + rctIndex.Width();

            x_wert = x_dp
                + rctWert.Width();

            x_einheit = x_wert + (rctEinheit.Width() / 2);

            // Example at height 100: y_mitte 50; a name height of 30 gives y_name 65; an index
            // height of 14 gives y_index 71 and y_index_o 48 (2.8 truncates to 2).
            y_mitte = height / 2;
            y_name = y_mitte + (rctName.Height() / 2);
            y_index = y_mitte + (int)(rctIndex.Height() * 1.5);

            y_index_o = y_mitte - (int)(rctIndex.Height() * 0.2);

            y_wert_dp = y_mitte + (rctWert.Height() / 2);

            int nb = rctName.Width();
            int nh = rctName.Height();
            int ib = rctIndex.Width();
            int ih = rctIndex.Height();
            int db = rctDP.Width();
            int dh = rctDP.Height();
            int wb = rctWert.Width();
            int wh = rctWert.Height();
            int eb = rctEinheit.Width();
            int eh = rctEinheit.Height();

            // Left 0, top three index heights, bottom 0: Width() is the total content width and
            // Height() is negative (−42 for an index height of 14). fontAnpassen uses the absolute
            // value as the needed height.
            destRectR = new Rect(0, 3 * rctIndex.Height(), x_wert + rctEinheit.Width(), 0);
            return destRectR;
        }

        // ***************************************************
        // ***************    MessureElemente   **************
        // ***************************************************
        private void messElemente() { }


        // ***************************************************
        // ********   fontAnpassen   *************************
        // ***************************************************
        private void fontAnpassen(int width, int height)
        {
            // Horizontal offset from Gravity, added to every x position at the end.
            int xvs = 0;

            // First measurement at the current sizes, which gives the content extent to compare
            // with the view.
            Rect rct = messureStrRef(width, height);

            float xl;
            float f1, f2, f3;

            f1 = rct.Width();
            f2 = rct.Height();

            // Width and height ratios of content to view, with the larger one as the scale.
            // Example: content 330 wide in 300 gives 1.1, and 42 high in 100 gives 0.42, so f1 is
            // 1.1.
            xl = f1 / width;
            f3 = f2 / height;

            if (xl < 0) xl = -xl;
            if (f3 < 0) f3 = -f3;

            f1 = f3 > xl ? f3 : xl;

            // Rescales only when the content would overflow or fill less than 85% of the view.
            // Example: f1 1.1 shrinks the name by 1.1; f1 0.5 doubles it.
            if (f1 > 1.0 || f1 < 0.85)
            {
                // Only the name size is divided; the other sizes are derived again from the
                // factors, so their proportions stay fixed.
                paint.name.TextSize = paint.name.TextSize / f1;
                paint.index.TextSize = paint.name.TextSize * knt_index;
                paint.wert.TextSize
                    = paint.dp.TextSize
                    = paint.name.TextSize * knt_wert;
                paint.einheit.TextSize = paint.name.TextSize * knt_einheit;

                x_anf = (int)(x_anf / f1);
                x_index = (int)(x_index / f1);
                x_dp = (int)(x_dp / f1);
                x_wert = (int)(x_wert / f1);
                x_einheit = (int)(x_einheit / f1);

                Rect rctName = new Rect();
                Rect rctIndex = new Rect();
                Rect rctDP = new Rect();
                Rect rctWert = new Rect();
                Rect rctEinheit = new Rect();

                paint.name.GetTextBounds(strNameRef, 0, strNameRef.Length, rctName);
                paint.index.GetTextBounds(strIndexRef, 0, strIndexRef.Length, rctIndex);
                paint.dp.GetTextBounds(":", 0, 1, rctDP);
                if (isButt == false) paint.wert.GetTextBounds(strWertMax, 0, strWertMax.Length, rctWert);
                paint.name.GetTextBounds(strEinheitMax, 0, strEinheitMax.Length, rctEinheit);

                // Baselines are recomputed from the new Paints while y_mitte stays at half the
                // height.
                y_name = y_mitte + (rctName.Height() / 2);
                y_index = y_mitte + (int)(rctIndex.Height() * 1.5);
                y_index_o = y_mitte - (int)(rctIndex.Height() * 0.2);
                y_wert_dp = y_mitte + (rctWert.Height() / 2);
            }
            // die Referenz-Strings schrumpfen lassen --> Tiefe & Breite zusammenpassen
            rct = messureStrRef(width, height);
            f1 = rct.Width();
            f2 = rct.Height();

            // Only these three exact Gravity values are handled; any other combination keeps xvs
            // 0, which is left alignment. Example: width 300 and content 260 centred give xvs 20.
            switch (Gravity)
            {
                case GravityFlags.Center:
                    xvs = (int)(width - f1) / 2;
                    break;
                case GravityFlags.Left | GravityFlags.CenterVertical:
                    xvs = 0;
                    break;
                case GravityFlags.Right | GravityFlags.CenterVertical:
                    xvs = (int)(width - f1);
                    break;
                default:
                    break;
            }

            // Content wider than the view starts at the left edge rather than at a negative
            // offset.
            if (xvs < 0) xvs = 0;
            x_anf += xvs;
            x_index += xvs;
            x_dp += xvs;
            x_wert += xvs;
            x_einheit += xvs;
        }

        // ***************************************************
        // ***********   Wert formatieren     ****************
        // ***************************************************
        private string doubleToString(double wert, int nachkoma)
        {
            // NaN becomes "----"; any other value is formatted.
            if (double.IsNaN(wert)) return "----";

            // 0 to 5 decimals use fixed-point format with the current culture's separator. Every
            // other count, including negative ones, falls back to no decimals. Example: 3.14159
            // with 2 gives "3.14".
            switch (nachkoma)
            {
                case 0:
                    return wert.ToString("F0");
                case 1:
                    return wert.ToString("F1");
                case 2:
                    return wert.ToString("F2");
                case 3:
                    return wert.ToString("F3");
                case 4:
                    return wert.ToString("F4");
                case 5:
                    return wert.ToString("F5");
                default:
                    return wert.ToString("F0");
            }
        }
    }
}
