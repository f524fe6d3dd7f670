/*
 * Shows a dialog with ten slot buttons, one for each of entries 1 to 10 of Log_mrw.copyStack, laid
 * out as five rows of two. A tap returns the tapped button's zero-based position as the Intent
 * extra "Speicherplatz" with Result.Ok and closes the dialog; position i stands for copyStack[i +
 * 1]. A long tap on a slot whose entry is not null clears that entry and marks the button as empty
 * without closing. Each button's state is read from copyStack only while the layout is built.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text.Method;
using Android.Text;
using System.Text;
using System.Xml.Serialization;
using Xfinium.Pdf;
using System;
using Android.Provider;
using Android.Database;
using Android.Graphics;

namespace A550
{
    /// <summary>
    /// No ConfigurationChanges are declared here, so a rotation recreates the activity and rebuilds
    /// the buttons from the current copyStack.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Dialog")]
    public class Activity_select_copy : Activity
    {
        TextManager textMan = TextManager.getTextManager();

        private LinearLayout layout;
        private LinearLayout layout_WertAnzeige;
        private LinearLayout[] layout_butt_select;
        private LinearLayout[] layout_spalte;
        myButton_Fach[] butt_select;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Title = textMan.GetString("str_title_Ablage_waehlen");
            SetContentView(createLayout());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// setWA_Array replaces layout_WertAnzeige with its own filled container. The LayoutParams
        /// and AddView below therefore apply to that new container, not to the one created just
        /// before the call.
        /// </summary>
        public LinearLayout createLayout()
        {
            Rect bounds = new Rect();
            S_Activity.display.GetRectSize(bounds);
            bool b_quer = bounds.Width() > bounds.Height();

            layout = new LinearLayout(this);
            layout.Orientation = Orientation.Vertical;
            layout.SetBackgroundColor(Color.Rgb(242, 242, 242));

            layout_WertAnzeige = new LinearLayout(this);
            layout_WertAnzeige.Orientation = Orientation.Vertical;

            setWA_Array();

            try
            {
                layout_WertAnzeige.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent, 0);

                layout.AddView(layout_WertAnzeige);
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
            int i, j, width, height, spalte, spalte_OHNE;
            Rect bounds = new Rect();
            S_Activity.display.GetRectSize(bounds);
            width = bounds.Width();
            height = bounds.Height();
            // spalte is a row height taken from the screen height: a fourteenth in landscape, a
            // twentieth in portrait. Each button is 3.5 rows wide, and spalte_OHNE (at least 1 px)
            // is the padding. Example: height 1920 in portrait gives spalte 96, width 336,
            // spalte_OHNE 4 and a text size of 96*10/16 = 60 px.
            if (width > height)
                spalte = bounds.Height() / 14;
            else
                spalte = bounds.Height() / 20;
            width = spalte * 7 / 2;
            spalte_OHNE = spalte / 20;
            if (spalte_OHNE == 0)
                spalte_OHNE = 1;

            Color[] color = new Color[3]{	Color.Rgb(114, 114, 114),
                                            Color.Rgb(135, 135, 135),
                                            Color.Rgb(217, 217, 217)	};

            // There are ten buttons for copyStack[1] to copyStack[10]. Entry 0 is never shown, and
            // copyStack must have at least 11 entries or the lookup below goes out of range.
            butt_select = new myButton_Fach[10];
            for (i = 0; i < butt_select.Length; i++)
            {
                butt_select[i] = new myButton_Fach(this, eButtAction.KEINE);
                butt_select[i].index = i + 1;
                // FACH marks a filled slot and KEINE an empty one. WA_Click returns a position
                // whatever this value is, so empty slots can be picked as well.
                butt_select[i].buttAction = (Log_mrw.copyStack[i + 1] == null ? eButtAction.KEINE : eButtAction.FACH);
                butt_select[i].Typeface = Fonts.OpenSans_Bold;
                butt_select[i].SetTextSize(Android.Util.ComplexUnitType.Px, (spalte * 10 / 16));
                butt_select[i].Gravity = GravityFlags.Left | GravityFlags.CenterVertical;

                butt_select[i].SetWidth(width);
                butt_select[i].SetHeight(spalte);
                // Each button is given this three-entry colour array.
                butt_select[i].background_color = color;
                butt_select[i].textColor = Color.Rgb(0, 114, 187);
                butt_select[i].LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent, 1);
                butt_select[i].Clickable = true;
                butt_select[i].Click += WA_Click;
                butt_select[i].LongClick += WA_LongClick;
            }

            layout_WertAnzeige = new LinearLayout(this);
            layout_WertAnzeige.Orientation = Orientation.Vertical;
            layout_WertAnzeige.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent, 0);

            // Each of the five rows takes two buttons through j++, so row i holds buttons 2i and
            // 2i + 1. The row count times two has to match butt_select.Length, or j runs past the
            // array or some buttons are left out.
            layout_butt_select = new LinearLayout[5];
            layout_spalte = new LinearLayout[5];
            i = j = 0;
            for (; i < layout_butt_select.Length; i++)
            {
                layout_butt_select[i] = new LinearLayout(this);
                layout_butt_select[i].Orientation = Orientation.Horizontal;
                layout_butt_select[i].SetPadding(spalte_OHNE, 0, spalte_OHNE, spalte_OHNE);
                layout_butt_select[i].AddView(butt_select[j++]);
                layout_spalte[i] = new LinearLayout(this);
                // The gap between the two buttons of a row is 2 * spalte_OHNE wide and one row
                // high; with spalte_OHNE 4 that is 8 px.
                layout_spalte[i].LayoutParameters = new ViewGroup.LayoutParams(2 * spalte_OHNE, spalte);
                layout_butt_select[i].AddView(layout_spalte[i]);
                layout_butt_select[i].AddView(butt_select[j++]);

                layout_butt_select[i].LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                layout_WertAnzeige.AddView(layout_butt_select[i]);
            }
        }

        public void WA_Click(object sender, EventArgs e)
        {
            // The sender is matched to butt_select by reference. The Intent carries that array
            // index i, from 0 to 9, and the copyStack entry it refers to is i + 1.
            myButton_Fach b = sender as myButton_Fach;
            if (b != null)
            {
                for (int i = 0; i < butt_select.Length; i++)
                    if (butt_select[i] == b)
                    {
                        Android.Content.Intent data = new Android.Content.Intent();
                        data.PutExtra("Speicherplatz", i);
                        SetResult(Result.Ok, data);
                        Finish();
                    }
            }
        }

        /// <summary>
        /// A long tap clears a filled slot in place. copyStack loses that entry, the pressed colour
        /// becomes Bisque and buttAction becomes KEINE, while the dialog stays open. Slots that are
        /// already null are left as they are.
        /// </summary>
        public void WA_LongClick(object sender, EventArgs e)
        {
            myButton_Fach b = sender as myButton_Fach;
            if (b != null)
            {
                for (int i = 0; i < butt_select.Length; i++)
                    if ((butt_select[i] == b) && (Log_mrw.copyStack[i + 1] != null))
                    {
                        Log_mrw.copyStack[i + 1] = null;
                        butt_select[i].background_color_pressed = Color.Bisque;
                        butt_select[i].buttAction = eButtAction.KEINE;
                    }
            }
        }
        /// <summary>
        /// Both handlers are detached from every button before the activity finishes.
        /// </summary>
        public override void Finish()
        {
            for (int i = 0; i < butt_select.Length; i++)
            {
                butt_select[i].Click -= WA_Click;
                butt_select[i].LongClick -= WA_LongClick;
            }
            base.Finish();
        }
    }
}
