/*
 * Event argument classes for received text and parsed XML documents, plus handler delegates that
 * take only the argument and no sender.
 */
using System;
using System.Xml;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Net;
using Android.Widget;
using Android.Views;
using Android.Webkit;
using Java.Lang;
using Java.Text;
using Java.Lang.Reflect;
using Android.Runtime;
using Android.Graphics;


namespace A550.Code.Zustand
{
    public class Text_EventArgs : EventArgs
    {
        public string text;

        public Text_EventArgs(string text)
        {
            this.text = text;
        }
    }


    public class XmlDocument_EventArgs : EventArgs
    {
        public XmlDocument doc;

        public XmlDocument_EventArgs(XmlDocument doc)
        {
            this.doc = doc;
        }
    }


    /// <summary>
    /// WWW_TT declares its own nested delegates with a sender instead of these.
    /// </summary>
    public delegate void Text_EventHandler(Text_EventArgs e);
    public delegate void XmlDocument_EventHandler(XmlDocument_EventArgs e);
}
