/*
 * Shows the short guide as a web page inside S_Activity rather than as a separate activity. The
 * constructor calls activate, which replaces the host's content view with a header and a WebView
 * loaded from an embedded HTML resource. The static scrollY carries the scroll position from one
 * instance to the next: deactivate saves it and createLayout restores it. Dispose calls deactivate
 * first, then disposes the header, the web view and the layout. Header buttons open Activity_setup
 * or finish the host activity.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Content.Res;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Webkit;
using System.Reflection;
using System.IO;

using System.Timers;

namespace A550
{
    //=========================================================================================
    public class zAnleitung : Interface_Z, IDisposable
    {
        //=========================================================================================
        private S_Activity s_activity;
        private Context context;

        private LinearLayout layout;
        private LinearLayout layout_kopfzeile;

        private Kopfzeile kopfzeile;

        /// <summary>
        /// Static so the position survives after this object is disposed and a new zAnleitung is
        /// created.
        /// </summary>
        private static int scrollY = 0;

        private WebView web_View;

        private int W;
        private int H;

        //=========================================================================================
        public zAnleitung(S_Activity s_activity)
        {
            kopfzeile = new Kopfzeile();

            this.s_activity = s_activity;
            context = s_activity;
            // The screen is built and shown during construction, so initialize has nothing left to
            // do.
            activate();
        }
        //=========================================================================================
        public void initialize()
        { }
        //=========================================================================================
        public void activate()
        {
            s_activity.SetContentView(createLayout());

        }
        //=========================================================================================
        public void setZustandVorheriges()
        {
            s_activity.setZustand(Zustand.START);
        }
        //=========================================================================================
        public void deactivate()
        {
            kopfzeile.butt_setup.Click -= new EventHandler(butt_Click);
            kopfzeile.butt_zurueck.Click -= new EventHandler(butt_Click);

            // This has to run while web_View still exists. Dispose(true) calls deactivate before
            // disposing the view.
            scrollY = web_View.ScrollY;

        }
        //=========================================================================================
        public void timerTickAction(object sender, EventArgs e)
        { }
        //=========================================================================================
        public void Dispose()
        {
            Dispose(true);
        }
        //=========================================================================================
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed and the scroll position saved before any view is disposed.
                deactivate();
                kopfzeile.Dispose();
                web_View.Dispose();
                layout.Dispose();
            }
        }
        //=========================================================================================
        private LinearLayout createLayout()
        {
            // Create our View
            layout = new LinearLayout(context);
            layout.Orientation = Orientation.Vertical;
            
            W = S_Activity.displayWidth;
            H = S_Activity.displayHeight;

            kopfzeile.setSize(W, H);
            

            layout_kopfzeile = kopfzeile.createKopfzeile(context);
            kopfzeile.Text = TextManager.getTextManager().GetString("str_butt_Kurzanleitung");

            kopfzeile.butt_setup.Click += new EventHandler(butt_Click);
            kopfzeile.butt_zurueck.Click += new EventHandler(butt_Click);

            layout.AddView(layout_kopfzeile);

            web_View = new WebView(context);

            string s = getWebInhalt();
            web_View.LoadData(s, "text/html", "UTF-8");
            web_View.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            
            // The saved position is scaled by H / W in integer arithmetic. For example, scrollY
            // 400 on a 1080 x 1920 display gives 400*1920/1080 = 711.
            web_View.ScrollTo(0, scrollY * H / W);

            layout.AddView(web_View);

            //==============================================================
            return layout;
        }
        //=========================================================================================
        private string getWebInhalt()
        {
            Assembly assembly = typeof(S_Activity).Assembly;
            // The name has to match the embedded resource. If it is missing, stream is null and
            // the StreamReader constructor throws.
            Stream stream = assembly.GetManifestResourceStream("A550.kurzanleitung.html");

            string s;
            using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8))
            {
                s = reader.ReadToEnd();
            }

            // German umlauts become HTML entities before LoadData. All other characters pass
            // through unchanged.
            return s.Replace("ä", "&auml;").Replace("Ä", "&Auml;").Replace("ö", "&ouml;").Replace("Ö", "&Ouml;").Replace("ü", "&uuml;").Replace("Ü", "&Uuml;");
        }
        //=========================================================================================
        public void butt_Click(object sender, EventArgs e)
        {
            myButton button = sender as myButton;

            if (button != null)
            {
                switch (button.buttAction)
                {
                    case eButtAction.SETUP: context.StartActivity(typeof(Activity_setup)); break;
                    case eButtAction.BACK: 
                        // The back button is disabled, then the host S_Activity finishes.
                        kopfzeile.butt_zurueck.Enabled = false;
                        s_activity.Finish(); 
                        break;
                    default: break;
                }
            }
        }
    }
}
