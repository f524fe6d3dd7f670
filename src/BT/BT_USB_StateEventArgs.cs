/*
 * Declares a state-change event whose argument class carries no data.
 */
namespace BT
{
  public delegate void BT_USB_State_EventHandler(object sender, BT_USB_StateEventArgs e);

  public class BT_USB_StateEventArgs : System.EventArgs
  {
  }
}
