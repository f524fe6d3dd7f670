/*
 * Opens an existing file in another app. startFertl builds a view intent for the file path with
 * the type string shown and starts it from the stored S_Activity. A missing file does nothing. An
 * exception from StartActivity, such as when no app handles the intent, is caught and ignored.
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
using System.IO;

using System.Timers;

using Java.IO;

namespace A550
{
    //=========================================================================================

    public class Fertl
    {
        private S_Activity s_activity;

        //=========================================================================================
        //=========================================================================================
        public Fertl(S_Activity s_activity)
        {
            this.s_activity = s_activity;
        }
        //=========================================================================================
        public void startFertl(string pfad)
        {
            Java.IO.File file = new Java.IO.File(pfad);

            // The existence check comes first, so no intent is sent for a path that does not
            // exist.
            if (file.Exists())
            {
                Intent intent = new Intent();
                intent.SetAction(Intent.ActionView);


                intent.SetDataAndType(Android.Net.Uri.FromFile(file), "zivapp");
                
                try
                {
                    s_activity.StartActivity(intent);
                }
                catch (Exception ex)
                { }
            }

        }
    }
}
