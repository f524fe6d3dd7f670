/*
 * Defines event delegates and argument types for the Bluetooth/USB link. Raw transfer events carry
 * their direction and bytes, while online measurement events carry an A550.OnlineWerte value.
 */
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

    public class BT_USB_EventArgs : System.EventArgs
    {
        public BT_Events bt_Event;
        public byte[] b_array;

        public BT_USB_EventArgs(BT_Events bt_Event, byte[] b_array)
        {
            this.bt_Event = bt_Event;
            this.b_array = b_array;
        }
    }

    public class BT_USB_OnlineMessung_EventArgs : System.EventArgs
    {
        public A550.OnlineWerte werte;

        /// <summary>
        /// The sender parameter is not stored, so only werte reaches the handler.
        /// </summary>
        public BT_USB_OnlineMessung_EventArgs(object sender, A550.OnlineWerte werte)
        {
            this.werte = werte;
        }
    }


}
