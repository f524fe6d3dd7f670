/*
 * Shows a single web page full screen: OnCreate creates a myWebView, makes it the whole content
 * view and loads a fixed address into it. myWebView is a WebView subclass whose constructor and
 * Dispose override only pass their arguments on to WebView.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Webkit;
using System.Timers;

namespace A550
{
    //=========================================================================================
    [Activity(Label = "Activity_WEB")]
    public class Activity_WEB : Activity
    {
        //=========================================================================================
        TextManager textMan = TextManager.getTextManager();

        myWebView web_view;

        //=========================================================================================
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            web_view = new myWebView(this);

            // The web view is the only view of this activity, so it takes the whole window and no
            // other controls are shown.
            SetContentView(web_view);
            
            web_view.LoadUrl("http://www.devicemaker.example");
        }
        //=========================================================================================
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
    //=========================================================================================
    public class myWebView : WebView
    {
        public myWebView(Android.Content.Context context) : base(context) { }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
    
}
