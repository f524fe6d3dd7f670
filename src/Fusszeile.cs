/*
 * Builds the footer row of the screen: a horizontal LinearLayout of buttons, one per entry in
 * buttActionArray, separated by thin gray spacer views. The action array must be assigned and
 * setSize called before create_layout_unten, because the setter allocates the button and spacer
 * arrays and setSize supplies every dimension used there. Assigning a new array disposes the views
 * created for the previous one.
 */
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Util;
using System;

namespace A550
{
    class Fusszeile : IDisposable
    {
        public eButtAction[] buttActionArray
        {
            get{return buttActionArray_pr;}
            // A null value is ignored. Otherwise the old views are disposed, the array is copied
            // so later changes by the caller do not reach the footer, and room is made for one
            // spacer fewer than there are buttons, so at least one action is needed.
            set
            {
                if(value != null)
                {
                    Dispose();
                    buttActionArray_pr = (eButtAction[])value.Clone();
                    int length = buttActionArray_pr.Length;
                    butt_unten = new myButton[length];
                    LL_spalte = new LinearLayout[length - 1];
                }
            }
        }
        public eButtAction[] buttActionArray_pr;

        public myButton[] butt_unten;
        LinearLayout[] LL_spalte;

        int spalte, LL_width;

        public int buttUntenWidth, buttUntenHeight;
        float buttTextHeight;

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Null arrays and null entries are skipped, so this can run before any layout was created.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                for (int k = 0; butt_unten != null && k < butt_unten.Length; k++)
                    if (butt_unten[k] != null)
                        butt_unten[k].Dispose();

                for (int k = 0; LL_spalte != null && k < LL_spalte.Length; k++)
                    if (LL_spalte[k] != null)
                        LL_spalte[k].Dispose();   
            }
        }
        public LinearLayout create_layout_unten(Context context)
        {
            int length = buttActionArray.Length;
            LinearLayout LL = new LinearLayout(context);
            LL_spalte = new LinearLayout[length - 1];

            LL.Orientation = Orientation.Horizontal;
            LL.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 1); 
            // Every button but the last is followed by a spacer. The last button's width assumes
            // two button-plus-spacer pairs before it: at 1080 px width, spalte 3 and
            // buttUntenWidth 358, it gets 1080 - 2 * 361 = 358 px.
            for (int k = 0; k < butt_unten.Length; k++)
            {
                butt_unten[k] = new myButton(context, buttActionArray_pr[k]);
                butt_unten[k].SetTextSize(ComplexUnitType.Px, buttTextHeight);
                if (k < butt_unten.Length - 1)
                {
                    butt_unten[k].LayoutParameters = new LinearLayout.LayoutParams(buttUntenWidth, buttUntenHeight);
                    LL.AddView(butt_unten[k]);
                    LL_spalte[k] = new LinearLayout(context);
                    LL_spalte[k].LayoutParameters = new ViewGroup.LayoutParams(spalte, buttUntenHeight);
                    LL_spalte[k].SetBackgroundColor(Android.Graphics.Color.Rgb(217, 217, 217));
                    LL.AddView(LL_spalte[k]);
                }
                else
                {
                    butt_unten[k].LayoutParameters = new LinearLayout.LayoutParams(LL_width - 2 * (buttUntenWidth + spalte), buttUntenHeight);
                    LL.AddView(butt_unten[k]);
                }
            }

            return LL;
        }

        /// <summary>
        /// The proportions use the display size from S_Activity, while the passed displayWidth sets
        /// the total row width. Button height and text size derive from the shorter side, e.g. 1080
        /// gives 171 px height and about 35.2 px text. The spacer is 0.3% of the width in portrait
        /// or 0.4% of the height in landscape, never under 2 px.
        /// </summary>
        public void setSize(int displayWidth, int displayHeight)
        {
            int width = displayWidth; int height = displayHeight;

            width = S_Activity.displayWidth;
            height = S_Activity.displayHeight;

            if (width > height) LL_width = height;
            else LL_width = width;

            buttUntenHeight = (int)(LL_width * 0.159);
            buttUntenWidth = (int)(LL_width * 0.333);

            buttTextHeight = LL_width * 0.0326f;

            if (width < height)
            {
                spalte = (int)(width * 0.003);
                if (spalte < 2) spalte = 2;
            }
            else
            {
                spalte = (int)(height * 0.004);
                if (spalte < 2) spalte = 2;
            }

            LL_width = displayWidth;
            // The final button width splits the row into three equal buttons after two spacers:
            // (1080 - 6) / 3 = 358.
            buttUntenWidth = (LL_width - 2 * spalte) / 3;
        }
    }
}
