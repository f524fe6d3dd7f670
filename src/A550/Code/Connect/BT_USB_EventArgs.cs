using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Runtime;
using Android.Graphics;
using Android.Widget;

namespace BT
{
    public delegate void BT_USB_EventHandler(object sender, BT_USB_EventArgs e);

    public delegate void BT_USB_OnlineMessung_EventHandler(object sender, BT_USB_OnlineMessung_EventArgs e);


}
