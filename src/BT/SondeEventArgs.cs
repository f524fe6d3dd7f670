/*
 * Defines the event raised for probe and discovery status changes, which carries one SondeEvents
 * value.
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
    public delegate void SondeEventHandler(object sender, SondeEventArgs e);

    public class SondeEventArgs : System.EventArgs
    {
        public SondeEvents sondeEvent;

        public SondeEventArgs(SondeEvents sondeEvent)
        {
            this.sondeEvent = sondeEvent;
        }
    }
    
    
    public enum SondeEvents 
    {
        None,  
        DiscoveredStarted,
        DiscoveryCompleted,
        DiscoveryError,
        SondeConnecting,
        SondeConnected,
        SondeDisconnected,
        SondeKonfigGelesen,
        SondeNeuDaten,
        SondeAbgeschaltet,
        OpenError,
        Error,
        /// <summary>
        /// Aliases None, so both names equal 0. ToString of that value may give either name, and a
        /// switch cannot list both as case labels.
        /// </summary>
        not_Connect = None
    }

 


}
