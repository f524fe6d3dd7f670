/*
 * Shows a dialog of value displays, one for each entry of Log_mrw.wert.mrw, two per row, plus a
 * button for choosing no value. The choice is returned as the Intent extra "NeueAdresse" with
 * Result.Ok. The activity works on mrw_lockal, a cloned array: OnCreate takes the first copy, and
 * a 100 ms timer clones the source again whenever Equals reports a difference, then hands the
 * refresh to the UI thread. setWA_werte rebuilds the whole layout when the number of needed rows
 * changes, then writes each value into its display. Twenty-four displays in twelve rows always
 * exist, and rows beyond the data get height 0.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text.Method;
using Android.Text;
using System;
using Android.Graphics;

namespace A550
{
    [Activity(Theme = "@android:style/Theme.Dialog")]
    public class Activity_select_diag : Activity
    {
        TextManager textMan = TextManager.getTextManager();

        Timer timer;

        /// <summary>
        /// This is the private copy of the values that setWA_werte reads. Each refresh replaces the
        /// array rather than modifying it.
        /// </summary>
        MessRechenWert[] mrw_lockal;

        private LinearLayout layout;
        private LinearLayout layout_WertAnzeige;
        private LinearLayout[] layout_WA;
        private LinearLayout[] layout_spalte;
        WertAnzeige[] WA;
        myButton butt_keineWerte;
        private ScrollView scrollView;
        /// <summary>
        /// This is the number of visible rows, fixed when the layout is built. setWA_werte compares
        /// it with the current data to decide whether to rebuild.
        /// </summary>
        private int WA_count_visible = 0;

        /// <summary>
        /// Cell height, cell width and padding are shared by setWA_Array and setButtKeineWerte.
        /// Only setWA_Array assigns them, so it must run first.
        /// </summary>
        private int width;
        private int height;
        private int spalte;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Title = textMan.GetString("str_title_Sygnal_waehlen");

            SetContentView(createLayout());
            // Values are filled only when a source array exists; otherwise mrw_lockal stays null
            // until a timer tick finds data.
            if (Log_mrw.wert != null)
                if (Log_mrw.wert.mrw != null)
                {
                    mrw_lockal = (MessRechenWert[])Log_mrw.wert.mrw.Clone();
                    setWA_werte();
                }


            timer = new Timer();
            timer.Interval = 100;
            timer.Tick += timer_Tick;
            timer.Enabled = true;
        }
        /// <summary>
        /// Detaches the click handlers from the current displays and from the no-value button. It
        /// is called before a rebuild replaces these views, and again on destroy.
        /// </summary>
        private void deactivate()
        {
            for (int i = 0; i < WA.Length; i++)
                WA[i].Click -= butt_WA_Click;
            butt_keineWerte.Click -= butt_WA_Click;
        }
        protected override void OnDestroy()
        {
            deactivate();
            // The timer is stopped and unhooked before it is disposed, so timer_Tick is no longer
            // called for this destroyed activity.
            timer.Enabled = false;
            timer.Tick -= timer_Tick;
            timer.Dispose();
            base.OnDestroy();
        }
        public LinearLayout createLayout()
        {
            Rect bounds = new Rect();
            S_Activity.display.GetRectSize(bounds);
            bool b_quer = bounds.Width() > bounds.Height();

            layout = new LinearLayout(this);
            layout.Orientation = Orientation.Vertical;
            layout.SetBackgroundColor(Color.Rgb(242, 242, 242));

            scrollView = new ScrollView(this);
            scrollView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            layout_WertAnzeige = new LinearLayout(this);
            layout_WertAnzeige.Orientation = Orientation.Vertical;

            // setWA_Array has to come first. It replaces layout_WertAnzeige and sets this.height,
            // which setButtKeineWerte uses as the parent and for the text size, so the no-value
            // button ends up below the twelve rows.
            setWA_Array();
            setButtKeineWerte();
            try
            {
                layout_WertAnzeige.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 0);

                scrollView.AddView(layout_WertAnzeige);

                layout.AddView(scrollView);
            }
            catch (Exception error)
            {
                // The error is only written to the debug output, and the root layout is still
                // returned.
                string message = error.Message;
                System.Diagnostics.Debug.WriteLine("123 error " + message.ToString());
                string ss = String.Empty;
                ss = error.ToString();
            }
            return layout;
        }

        private void setWA_Array()
        {
            // These locals hide the fields with the same names. The fields are reached through
            // this. and keep the cell sizes after the method returns.
            int i, j, width, height;
            Rect bounds = new Rect();
            S_Activity.display.GetRectSize(bounds);
            width = bounds.Width();
            height = bounds.Height();
            // Example: portrait 1080x1920 gives this.height 96, this.width 336 and spalte 4, so
            // each display is 336 - 16 = 320 by 92 px. Landscape 1920x1080 gives 77, 269 and 3, so
            // each display is 257 by 74 px.
            if (width > height)
                this.height = bounds.Height() / 14;
            else
                this.height = bounds.Height() / 20;
            this.width = this.height * 7 / 2;
            spalte = this.height / 20;
            if (spalte == 0)
                spalte = 1;

            // Values fill two per row, rounded up: 5 values need (5 + 1) / 2 = 3 rows, and missing
            // source data gives 0 rows.
            WA_count_visible = (Log_mrw.wert == null || Log_mrw.wert.mrw == null) ? 0 : (Log_mrw.wert.mrw.Length + 1) / 2;
            // The count of 24 displays in 12 rows does not depend on the data, so values past the
            // 24th are never shown.
            WA = new WertAnzeige[24];
            for (i = 0; i < WA.Length; i++)
            {
                WA[i] = new WertAnzeige(this);
                WA[i].SetTextSize(Android.Util.ComplexUnitType.Px, 80);
                WA[i].isButt = true;
                WA[i].Gravity = GravityFlags.Center;

                WA[i].setSize(this.width - 4 * spalte, this.height - spalte);
                WA[i].background = Color.Rgb(217, 217, 217);
                WA[i].ForeColor = Color.Rgb(0, 114, 187);
                WA[i].LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent, 1);
                WA[i].Clickable = true;
                WA[i].Click += butt_WA_Click;
            }

            layout_WertAnzeige = new LinearLayout(this);
            layout_WertAnzeige.Orientation = Orientation.Vertical;
            layout_WertAnzeige.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent, 0);

            layout_WA = new LinearLayout[12];
            layout_spalte = new LinearLayout[12];
            i = j = 0;
            for (; i < layout_WA.Length; i++)
            {
                layout_WA[i] = new LinearLayout(this);
                layout_WA[i].Orientation = Orientation.Horizontal;
                layout_WA[i].SetPadding(spalte, 0, spalte, spalte);
                layout_WA[i].AddView(WA[j++]);
                layout_spalte[i] = new LinearLayout(this);
                layout_spalte[i].LayoutParameters = new ViewGroup.LayoutParams(2 * spalte, this.height);
                layout_WA[i].AddView(layout_spalte[i]);
                layout_WA[i].AddView(WA[j++]);
                // Rows past the visible count keep their views but get height 0, so they take no
                // space.
                if (i < WA_count_visible)
                    layout_WA[i].LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                else
                    layout_WA[i].LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0);

                layout_WertAnzeige.AddView(layout_WA[i]);
            }
        }
        private void setButtKeineWerte()
        {
            butt_keineWerte = new myButton(this, eButtAction.KEINE);
            butt_keineWerte.SetTextSize(Android.Util.ComplexUnitType.Px, this.height * 0.7f);
            butt_keineWerte.Text = textMan.GetString("str_butt_KeinMesswert");
            butt_keineWerte.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            layout_WertAnzeige.AddView(butt_keineWerte);
            butt_keineWerte.Click += butt_WA_Click;
        }
        void timer_Tick(object sender, EventArgs e)
        {
            if (Log_mrw.wert != null)
                if (Log_mrw.wert.mrw != null)
                {
                    // When Equals reports a difference, the source array is cloned again.
                    // setWA_werte changes views, so it is posted to the UI thread instead of
                    // running in the tick.
                    if (!Log_mrw.wert.mrw.Equals(mrw_lockal))// wenn sich was geändert hat
                    {
                        mrw_lockal = (MessRechenWert[])Log_mrw.wert.mrw.Clone();
                        if (mrw_lockal != null)
                        {
                            RunOnUiThread(setWA_werte);
                        }
                    }
                }
        }
        private void setWA_werte()
        {
            int i;
            // When the needed row count differs from the built one, the old handlers are removed
            // and the layout is rebuilt. The rebuild creates a new WA array, so the loops below
            // fill the new displays.
            if (WA_count_visible != (mrw_lockal.Length + 1) / 2)
            {
                deactivate();
                SetContentView(createLayout());
            }

            // Example: 5 values fill WA[0] to WA[4], and WA[5] to WA[23] receive set_mrw(true).
            // WA[5] shares the third visible row with WA[4]; the rest sit in rows of height 0.
            for (i = 0; (i < mrw_lockal.Length) && (i < WA.Length); i++)
                WA[i].set_mrw(mrw_lockal[i]);

            for (; i < WA.Length; i++)
                WA[i].set_mrw(true);
        }

        /// <summary>
        /// The result is the tapped display's position in WA: row r, column c gives 2r + c, so the
        /// right display of the third row is 5. The no-value button gives 30. Any other sender
        /// leaves -1, and the dialog stays open.
        /// </summary>
        public void butt_WA_Click(object sender, EventArgs e)
        {
            int i;
            int resultat = -1;
            WertAnzeige wa = sender as WertAnzeige;
            if (wa != null)
            {
                for (i = 0; i < WA.Length; i++)
                    if (WA[i] == wa)
                        resultat = i;
            }
            else if (sender == butt_keineWerte)
            {
                resultat = 30;
            }
            if (resultat > -1)
            {
                Android.Content.Intent data = new Android.Content.Intent();
                data.PutExtra("NeueAdresse", resultat);
                SetResult(Result.Ok, data);
                Finish();
            }
        }
    }
}
