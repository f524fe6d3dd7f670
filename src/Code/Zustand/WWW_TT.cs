/*
 * Talks to an HTTP server on localhost at the configured port, always at path /o.
 * send_post_abfrage writes the body synchronously and waits for the reply asynchronously.
 * OnAsyncCallback then restarts the owning ActivityFertl's tick loop, so activityFertl must be set
 * first.
 */
using System;
using System.IO;
using System.Xml;
using System.Net;
using System.IO.Pipes;


namespace A550.Code.Zustand
{
    public class WWW_TT
    {
        internal ActivityFertl activityFertl;

        public string http_addresse_port { get { return "http://localhost:" + Konfiguration.web_PortNr; } }

        public event TextEmpfangEventHandler TextEmpfangEvent;

        private void On_TextEmpfangEvent(string text)
        {
            if (TextEmpfangEvent != null)
                TextEmpfangEvent(this, new Text_EventArgs(text));
        }


        public event XmlDocumentEmpfangEventHandler XmlDocumentEmpfangEvent;

        private void On_XmlDocumentEmpfangEvent(XmlDocument xmlDoc)
        {
            if (XmlDocumentEmpfangEvent != null)
                XmlDocumentEmpfangEvent(this, new XmlDocument_EventArgs(xmlDoc));
        }


        /// <summary>
        /// Starts an asynchronous GET and returns only a description built from the method and URL,
        /// not the response. If creation throws, it returns an empty string.
        /// </summary>
        public string send_get_abfrage()
        {
            string postData = string.Empty;

            try
            {
                //Erstellen des Webrequest 
                HttpWebRequest webReq = (HttpWebRequest)HttpWebRequest.Create(http_addresse_port + "/o");
                webReq.Method = "get";

                webReq.BeginGetResponse(new AsyncCallback(OnAsyncCallback), webReq);

                postData = "Method " + webReq.Method + " ; Host " + webReq.Address.OriginalString;

          }
            catch (Exception ex)
            {
                string mes = ex.Message;
            }

            return postData;
        }
    


        /// <summary>
        /// Returns false if any step before the response is requested throws, for example a null
        /// body in GetByteCount or an unreachable server when the stream is opened. true does not
        /// mean the server answered.
        /// </summary>
        public bool send_post_abfrage(string body)
        {
            string postData = string.Empty;
            bool ok = true;

            try
            {
                //Erstellen des Webrequest 
                HttpWebRequest webReq = (HttpWebRequest)HttpWebRequest.Create(http_addresse_port + "/o");
                webReq.Method = "post";

                //registrieren der Sendenden Daten in den Stream
                
                webReq.ContentLength = System.Text.Encoding.UTF8.GetByteCount(body);
                // ContentLength above is the UTF-8 byte count, which matches StreamWriter's
                // default UTF-8 encoding without a byte order mark. Calling EndGetRequestStream
                // right after makes this a blocking open.
                IAsyncResult asyncRQS = webReq.BeginGetRequestStream(null, null);
                

                //dann Daten schreiben la XML ...
                

                StreamWriter reqStreamWriter = new StreamWriter(webReq.EndGetRequestStream(asyncRQS));
                
                reqStreamWriter.Write(body);

                //dann stream wieder cloasen!
                reqStreamWriter.Close();

                // The writer is closed first so the full body is sent before the response is
                // requested.
                webReq.BeginGetResponse(new AsyncCallback(OnAsyncCallback), webReq);

                postData = string.Empty;
                if(!string.IsNullOrEmpty(body))
                    postData = body;

                postData = "Method " + webReq.Method + " ; Host " + webReq.Address.OriginalString + postData;


            }
            catch (Exception ex)
            {
                string mes = ex.Message;
                ok = false;
            }

            return ok;


        }


        /// <summary>
        /// Reads and discards the whole reply, then sets timerCount to 0 and enables the timer so
        /// ActivityFertl's tick loop restarts. An error status makes EndGetResponse throw; that
        /// exception is swallowed and the timer is left as it was.
        /// </summary>
        private void OnAsyncCallback(IAsyncResult asyncResult)
        {
            try
            {
                HttpWebRequest webReq = (HttpWebRequest)asyncResult.AsyncState;
                WebResponse webResponse = webReq.EndGetResponse(asyncResult);
                StreamReader responseStream = new StreamReader(webResponse.GetResponseStream());

                string HTML = responseStream.ReadToEnd();


                activityFertl.timerCount = 0;
                activityFertl.timer.Enabled = true;

              }
            catch (Exception ex)
            {
                string mes = ex.Message;
            }

        }



        public delegate void TextEmpfangEventHandler(object sender, Text_EventArgs e);
        public delegate void XmlDocumentEmpfangEventHandler(object sender, XmlDocument_EventArgs e);
    }


}
