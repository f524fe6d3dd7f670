/*
 * Builds the blue header bar: a back button, a narrow spacer, a centered title, another spacer and
 * a setup button in one horizontal LinearLayout. setSize must run before createKopfzeile, since it
 * computes the height, button width, spacer width and font size the layout reads. The Text
 * property reads and writes the title once the bar exists, and Dispose releases the created views,
 * so it needs createKopfzeile to have run first.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using System;
using Android.Util;

namespace A550
{
    public class Kopfzeile : IDisposable
    {
        /// <summary>
        /// Returns null before createKopfzeile has run and drops writes then; afterwards a new
        /// value is assigned only when it differs from the current title.
        /// </summary>
        public string Text
        {
            get
            {
                if (TB_header != null)
                    return TB_header.Text;
                return null;
            }
            set
            {
                if (TB_header != null && TB_header.Text.Equals(value) != true)
                    TB_header.Text = value;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                butt_zurueck.Dispose();
                butt_setup.Dispose();
                TB_header.Dispose();
                LL1.Dispose();
                LL2.Dispose();
                LL.Dispose();   
            }
        }

        LinearLayout LL1, LL2, LL;

        public myButton butt_zurueck;
        public myButton butt_setup;
        TextView TB_header;
        float font_H_kopf;
        int LL_width;

        public int headerHeight;
        public int header_ButtWidth;
        public int spalte;
      

        public LinearLayout createKopfzeile(Context context)
        {
            Color rgb = Color.Rgb(0, 114, 187);
            LL = new LinearLayout(context);
            TB_header = new TextView(context);
            butt_zurueck = new myButton(context, eButtAction.BACK);
            LL1 = new LinearLayout(context);

            LL2 = new LinearLayout(context);
            butt_setup = new myButton(context, eButtAction.SETUP);
            TB_header.Text = string.Empty;
            TB_header.SetTypeface(Fonts.OpenSans_Bold, TypefaceStyle.Normal);
            TB_header.Gravity = GravityFlags.Center;
            TB_header.SetTextSize(ComplexUnitType.Px, font_H_kopf);
            TB_header.SetTextColor(Color.White);
            TB_header.SetBackgroundColor(rgb);
            // This array gives the visual order from left to right, and the loop below sizes each
            // view by its index in it.
            View[] view = {butt_zurueck, LL1, TB_header, LL2, butt_setup };

            LL.Orientation = Android.Widget.Orientation.Horizontal;
            LL.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, headerHeight);
            LL.SetGravity(GravityFlags.Center);

            // Buttons at 0 and 4 get the button width, spacers at 1 and 3 a lighter blue, and the
            // title takes the remaining width: at 1080 px wide with 99 px buttons and 3 px spacers
            // it is 1080 - 2 * 102 = 876 px.
            for (int k = 0; k < view.Length; k++)
            {
                if (k == 0 || k == 4)
                {
                    view[k].LayoutParameters = new LinearLayout.LayoutParams(header_ButtWidth, headerHeight);
                }
                else if (k == 1 || k == 3)
                {
                    view[k].LayoutParameters = new LinearLayout.LayoutParams(spalte, headerHeight);
                    view[k].SetBackgroundColor(Color.Rgb(64, 149, 204));
                }
                else if (k == 2)
                    view[k].LayoutParameters = new LinearLayout.LayoutParams(LL_width - 2 * (header_ButtWidth + spalte), headerHeight);
                LL.AddView(view[k]);
            }
            return LL;

        }
        /// <summary>
        /// Proportions come from the shorter side, with different factors for portrait and
        /// landscape; e.g. 1080 x 1920 gives header height 102, button width 99, spacer 3 and font
        /// 52 px. Spacers are never narrower than 2 px. The total width is then reset to the full
        /// displayWidth so the title fills the rest of the row.
        /// </summary>
        public void setSize(int displayWidth, int displayHeight)
        {
            int width = displayWidth; int height = displayHeight;
            if (width > height) LL_width = height;
            else LL_width = width;

            if (width < height)
            {
                headerHeight = (int)(width * 0.095);
                header_ButtWidth = (int)(width * 0.092);
                spalte = (int)(width *0.003);
                if (spalte < 2) spalte = 2;
                font_H_kopf = (int)Math.Round(LL_width * 0.048);
            }
            else
            {
                headerHeight = (int)(height * 0.098);
                header_ButtWidth = (int)(height * 0.095);
                spalte = (int)(height * 0.004);
                if (spalte < 2) spalte = 2;
                font_H_kopf = (int)Math.Round(LL_width * 0.054);
            }
            LL_width = displayWidth;
        }

    }
}
