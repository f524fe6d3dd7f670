/*
 * Runs an HTTP listener that answers a remote client with ISO-8859-1 XML: GET requests return
 * instrument data or the result of a single measurement, and a POST carrying a SingleStart
 * document configures and starts such a measurement on the probe. The listener is created on a
 * background thread, and each request callback re-arms the next asynchronous accept, so at most
 * one accept is pending at a time. The POST path stores the TransmissionId and resets the result
 * flags of the probe data, and later GETs read them to choose between a pending reply and a
 * finished result. Requests and the probe connection also share the static settings in
 * Konfiguration and the copy stack in Log_mrw. stopWebservice stops the listener, so the pending
 * accept fails and the callback chain ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Text;

using System.Threading;

using BT;

using static System.Net.Mime.MediaTypeNames;

namespace A550
{
    /// <summary>
    /// Stellt einen REST Server zur Verfügung um auf Anfragen des Online-Clients zu antworten.
    /// Es werden die Empfangs und die Verarbeitungsroutinen hier beschrieben.
    /// </summary>
    public class WebService: IDisposable
    {
        /// <summary>
        /// Activity that owns the probe connection and UI; requests use it to reconnect, bring the
        /// app to the front and run the measurement start on the UI thread.
        /// </summary>
        private S_Activity s_activity;
        /// <summary>
        /// Static, so every instance shares one listener; null means no service is running, and
        /// startWebservice checks this before starting another.
        /// </summary>
        private static HttpListener listener;
        private Thread RestThread;

        // ählt, wenn noch die erste Messung läuft und eine weitere Anforderung kommt
        private string btResponse = string.Empty;
        /// <summary>
        /// Set by each SingleStart POST and written into every finished single result; while it is
        /// empty a GET for results only gets the pending reply plus a reconnect attempt.
        /// </summary>
        private string TransmissionId = "mkKey";
        /// <summary>
        /// Reply sent while a single result is not ready yet; its declared encoding matches the
        /// ISO-8859-1 bytes written by HandleRequest.
        /// </summary>
        private const string sPendingSingleResult = "<?xml version='1.0' encoding='iso-8859-1' ?><SingleResult><Version>1.00</Version><TransmissionState>STATE_PENDING</TransmissionState></SingleResult>";
        private const string sPendingInstrument = "<?xml version='1.0' encoding='iso-8859-1' ?><Instrument><Version>1.00</Version><TransmissionState>STATE_PENDING</TransmissionState></Instrument>";
        
        //A600
        private GA_550 sonde = null;
        /// <summary>
        /// Holds the last result XML before its TransmissionId placeholder is replaced.
        /// </summary>
        private string sResponse = string.Empty;
       
        /// <summary>
        /// Konstruktor der angeigen Klasse 
        /// </summary>
        /// <param name="s_activity"></param>
        public WebService(S_Activity s_activity)
        {
            // The probe reference is taken once from the static configuration, so every request
            // works on the same probe object.
            this.s_activity = s_activity;
           
            //A600
            sonde = S_Activity.konfig_A600.sonde;
        }

        public void Dispose()
        {
            // Explicit disposal stops the listener; Dispose(false) does nothing.
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                stopWebservice();
            }
        }

        /// <summary>
        /// Startet den Webservice. 
        /// </summary>
        public bool startWebservice()
        {
            try
            {
                // Returns false without starting anything on platforms where HttpListener cannot
                // run.
                if (!HttpListener.IsSupported)
                    return false;

                // The listener itself is created on the new thread, so the call returns before it
                // is bound, and a failure to bind is not reported to the caller.
                if (listener == null)
                {
                    //-------------------------------
                    RestThread = new Thread(new ThreadStart(StartRest));
                    RestThread.Name = "Rest Service";
                    // Background thread, so it does not keep the process alive on exit.
                    RestThread.IsBackground = true;
                    RestThread.Start();
                    //------------------------------------
                }

                return true;
            }
            catch (Exception e)
            {
                string em = e.Message;
                string es = e.ToString();
                throw;
            }
        }

        private void StartRest()
        {
            try
            {
                //Erzeugt einen RestService für die Sonde
                listener = new HttpListener();
                // The "*" host wildcard accepts requests for any host name on the configured port.
                listener.Prefixes.Add("http://*:" + Konfiguration.web_PortNr + "/");
                //-------------------------------
            
                listener.Start();
                
                // Starts the first asynchronous accept; later accepts are started by HandleRequest
                // after each request.
                listener.BeginGetContext(new AsyncCallback(HandleRequest), listener);
            }
            catch (Exception e)
            {
                // z.B. Port belegt: kein Webservice, das App laeuft weiter
                string em = e.Message;
                // Binding failed (for example the port is in use): the listener is closed and set
                // to null, so the app keeps running without the service and a later
                // startWebservice may try again.
                listener.Close();
                listener = null;
            }
        }

        /// <summary>
        /// Startet den Webservice. 
        /// </summary>
        public bool startWebservice_old()
        {
            // Same start as startWebservice, but the listener is bound on the calling thread with
            // the "+" prefix, so binding errors reach the caller through the rethrow.
            try
            {
                if (!HttpListener.IsSupported)
                    return false;

                if (listener == null)
                {
                    //Erzeugt einen RestService für die Sonde
                    listener = new HttpListener();
                    listener.Prefixes.Add("http://+:" + Konfiguration.web_PortNr + "/");
                    //-------------------------------
                    listener.Start();
                    listener.BeginGetContext(new AsyncCallback(HandleRequest), listener);
                }

                return true;
            }
            catch (Exception e)
            {
                string em = e.Message;
                string es = e.ToString();
                throw;
            }
        }
       
        /// <summary>
        /// Returns true when no listener exists or it was stopped; any exception from Stop or Close
        /// is rethrown.
        /// </summary>
        public bool stopWebservice()
        {
            bool retVal = false;
            try
            {
                if (listener != null)
                {
                    //Stopt den RestService
                    listener.Stop();
                    listener.Close();
                    // Clearing the static field lets startWebservice start a new service later.
                    listener = null;
                }
               
                retVal = true;
            }
            catch (Exception e)
            {
                string em = e.Message;
                string es = e.ToString();
                throw;
            }



            return retVal;
        } //bool stopWebservice

      
        #region REST_Request
        /// <summary>
        /// Behandelt eine Anforderung des Onlineclienten am Webservice
        /// </summary>
        /// <param name="result"></param>
        private void HandleRequest(IAsyncResult result)
        {
            string rpsResp = string.Empty;
            // The listener was passed as state in BeginGetContext, so this callback works on the
            // instance that accepted the request.
            HttpListener hl = (HttpListener)result.AsyncState;
            HttpListenerContext context;
            try
            {
                // EndGetContext throws once the listener has been stopped or closed; the callback
                // then returns without re-arming, which ends the accept chain.
                context = hl.EndGetContext(result);
            }
            catch (Exception)
            {
                return;     // der Webservice wurde angehalten
            }
            try
            {
            // Only GET and POST produce a body; any other method gets an empty reply.
            if (context.Request.HttpMethod == "GET")
            {
                rpsResp = HTTP_GET_Method(context);
                // Each GET doubles as a reconnect trigger: if the probe link is down and the state
                // says disconnected, a new connection attempt is started.
                if (!sonde.Bt1.Verbunden && S_Activity.BT_State == SondeEvents.SondeDisconnected)
                    s_activity.connect(true);
            }
            else if (context.Request.HttpMethod == "POST")
            {
                rpsResp = HTTP_POST_Method(context);
            }

          
            // ISO-8859-1 matches the encoding declared in the XML replies, so characters such as
            // umlauts arrive as declared.
            byte[] data = Encoding.GetEncoding("iso-8859-1").GetBytes(rpsResp);
            // Headers are only set for a non-empty body; an empty reply is still written and
            // closed with the default status.
            if (data.Length != 0)
            {
                context.Response.ContentLength64 = data.Length;
                context.Response.StatusCode = 200;
                context.Response.ContentType = "text/xml";
                context.Response.KeepAlive = false;
                // Allows browser clients from any origin to read the reply.
                context.Response.AppendHeader("Access-Control-Allow-Origin", "*");
                context.Response.Headers.Set(HttpResponseHeader.ContentLanguage, "de");
            }

            System.IO.Stream output = context.Response.OutputStream;
            output.Write(data, 0, data.Length);
            output.Close();
            }
            catch (Exception e)
            {
                string em = e.Message;
                // Errors become status 500; setting it may throw if headers were already sent,
                // which is ignored.
                try { context.Response.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                // The next accept is armed before this response is closed, but only while the
                // listener is still listening, so a stopped service takes no further requests.
                if (hl.IsListening)
                    hl.BeginGetContext(new AsyncCallback(HandleRequest), hl);
                context.Response.Close();
            }
        } //private void HandleRequest(IAsyncResult result)

        #region GET
        private string HTTP_GET_Method(HttpListenerContext context)
        {
            string httpResp = string.Empty;
            // The raw URL is matched by substring in this order and the first match wins; a URL
            // matching none of them gets an empty reply.
            if ((context.Request.RawUrl.ToLower().Contains("i")))
            {
                httpResp = HTTP_GET_Method_InstrumentInfo(httpResp);
            }
            else if ((context.Request.RawUrl.ToLower().Contains("o")))
            {
                httpResp = HTTP_GET_Method_SingleResult(httpResp);
            }
            else if ((context.Request.RawUrl.ToLower().Contains("u")))
            {
                httpResp = HTTP_GET_Method_SingleResult(httpResp);
            }

            return httpResp;
        } //HTTP_GET_Method

        private string HTTP_GET_Method_InstrumentInfo(string httpResp)
        {
            

            // Instrument data is only sent once the probe data holds a serial number; until then
            // the client gets the pending Instrument reply.
            if ((sonde != null) && (sonde.ziv_Daten != null) && (!string.IsNullOrEmpty(sonde.ziv_Daten.instrument.SerialNumber)))
                httpResp = sonde.ziv_Daten.getInstrumentInfo(ZIV.TransmissionStateType.STATE_OK).InnerXml;
            else
                httpResp = sPendingInstrument;

            return httpResp;
        } //HTTP_GET_Method_InstrumentInfo

        private string HTTP_GET_Method_SingleResult(string httpResp)
        {
            // No transmission id: the reply stays pending and, if the probe is not connected, a
            // connection is started so a later poll can succeed.
            if (string.IsNullOrEmpty(TransmissionId))
            {
                httpResp = sPendingSingleResult;
                
                if (!sonde.Bt1.Verbunden)
                    s_activity.connect(true);
            }
            else
            {
                // In foreground mode the result comes from the copy stack once the single
                // measurement status is Fertig; otherwise it comes from the probe data once its
                // single measurement flag is set.
                if (Konfiguration.externAufruf_in_Vordergrund)
                {
                    if (!(Konfiguration.einzelMessungsStatus == EinzelMessungsStatus.Fertig))
                        httpResp = sPendingSingleResult;

                    else
                    {
                        sResponse = HTTP_GET_Method_SingleResult_multipoint(httpResp);

                        // The result XML carries the placeholder TransmissionId='0'; with a stored
                        // id of 42 it becomes TransmissionId='42', so the client can match the
                        // result to its request.
                        httpResp = sResponse.Replace("TransmissionId='0'", "TransmissionId='" + TransmissionId + "'");
                    }
                }
                else
                {
                    //die Sondendaten sind fertig
                    if (!sonde.ziv_Daten.b_einzelmessung_beendtet)
                        httpResp = sPendingSingleResult;
                    else
                    {
                        // Background mode: the result is built from the probe data itself.
                        sResponse = sonde.ziv_Daten.getSingleResult().InnerXml;

                        httpResp = sResponse.Replace("TransmissionId='0'", "TransmissionId='" + TransmissionId + "'");
                    }
                }
                //Hier werden die Einzelmessungsergebnisse an den REST-Client zurückgegeben
            }

            return httpResp;
        } //HTTP_GET_Method

        /// <summary>
        /// Builds the foreground result from the measured values in Log_mrw.copyStack; an empty
        /// stack gives the pending reply.
        /// </summary>
        private string HTTP_GET_Method_SingleResult_multipoint(string httpResp)
        {
            int i;
            OnlineWerte[] copyStack = Log_mrw.copyStack;
            for (i = 0; i < Log_mrw.copyStack.Length; i++)
                copyStack[i] = Log_mrw.copyStack[i];

            if ((copyStack == null) || (copyStack.Length == 0))
                httpResp = sPendingSingleResult;
            else
            {
                // The whole stack of values is passed to the multipoint builder and its XML sent
                // with the stored id.
                sResponse = sonde.ziv_Daten.getSingleResult_multipoint(copyStack).InnerXml;

                httpResp = sResponse.Replace("TransmissionId='0'", "TransmissionId='" + TransmissionId + "'");
            }

            return httpResp;
        }
        #endregion

        #region POST
        /// <summary>
        /// Behandelt das HTTPPost Paket (um eine Messung zu starten)
        /// context.Request.RawUrl == "/"
        /// </summary>
        /// <param name="context"></param>
        private string HTTP_POST_Method(HttpListenerContext context)
        {
            string httpResp = string.Empty;
            try
            {
                          
                // The body is read whole before parsing; StreamReader decodes it as UTF-8 unless a
                // byte order mark says otherwise.
                System.IO.StreamReader sr = new System.IO.StreamReader(context.Request.InputStream);
                string text = sr.ReadToEnd();
                ZIV.FuelIdType fuelId = ZIV.FuelIdType.FUEL_NONE;
                // A URL containing "o" gets the pending single result as its immediate reply;
                // otherwise the POST answers with an empty body.
                if ((context.Request.RawUrl.ToLower().Contains("o")))
                    httpResp = sPendingSingleResult;

                if ((context.Request.RawUrl.ToLower().Contains("o")))
                    httpResp = sPendingSingleResult;

                if (!string.IsNullOrEmpty(text))
                {
                    string node_Name, attr_Name;
                    string fuelIdTxt = null;

                    XmlDocument req = new XmlDocument();
                    // Malformed XML throws here; the rethrow below makes HandleRequest answer with
                    // status 500.
                    req.LoadXml(text);


                    // Walks the top-level nodes of the document; only a node named SingleStart is
                    // acted on.
                    for (int i = 0; i < req.ChildNodes.Count; i++)
                    {
                        node_Name = req.ChildNodes[i].Name;

                        #region msgName
                        if (node_Name.Equals("SingleStart"))
                        {
                            int attrCnt = req.ChildNodes[i].Attributes.Count;

                            for (int j = 0; j < attrCnt; j++)
                            {
                                attr_Name = req.ChildNodes[i].Attributes.Item(j).LocalName;
                                // The TransmissionId attribute replaces the stored id, which later
                                // GET results carry.
                                if (attr_Name.Equals("TransmissionId"))
                                    TransmissionId = req.ChildNodes[i].Attributes[j].Value;
                            }

                            XmlNodeList values = req.ChildNodes[i].ChildNodes;
                            for (int j = 0; j < values.Count; j++)
                            {
                                node_Name = values[j].LocalName;
                                // Version and unknown child elements are ignored; FuelId is kept
                                // as text and RequiredMeasurements is parsed into the shared start
                                // settings.
                                switch (node_Name)
                                {
                                    case "Version":
                                        break;
                                    case "FuelId":
                                        fuelIdTxt = values[j].InnerText;
                                        break;
                                    case "RequiredMeasurements":
                                        Konfiguration.singleStart.requiredMeasurementsTyp = read_RequiredMeasurementsType(values[j].InnerText);
                                        break;
                                }
                            }

                            // A missing or empty FuelId is treated as "0" before conversion.
                            if (string.IsNullOrEmpty(fuelIdTxt))
                                fuelIdTxt = "0";

                            if (!string.IsNullOrEmpty(fuelIdTxt))
                            {
                                if (Konfiguration.externAufruf_in_Vordergrund)
                                    s_activity.bringToFront();

                                // Fuel id and transmission id are stored in the static start
                                // settings that startMessung and the probe side read.
                                fuelId = ZIV.FuelIdType_fromString(fuelIdTxt);
                                Konfiguration.singleStart.fuelId = fuelId;
                                Konfiguration.singleStart.TransmissionId = TransmissionId;
                                // Probe data is created on first use; otherwise its customer list
                                // is cleared so the new measurement starts from empty data.
                                if (sonde.ziv_Daten == null)
                                {
                                    sonde.ziv_Daten = new ZIV_Daten();
                                }
                                else
                                {
                                    sonde.ziv_Daten.customer_liste.Clear();
                                }
                                // Resetting these flags makes background-mode GETs answer pending
                                // until the new measurement sets its end flag again.
                                sonde.ziv_Daten.b_datentransfer_gestartet = false;
                                sonde.ziv_Daten.b_datentransfer_beendtet = false;
                                sonde.ziv_Daten.b_einzelmessung_beendtet = false;


                                // Sets the activity's timer to an interval of 1000.
                                s_activity.timer.Interval = 1000;

                                // Status Start makes foreground-mode GETs answer pending until the
                                // status reaches Fertig.
                                Konfiguration.einzelMessungsStatus = EinzelMessungsStatus.Start;
                                S_Activity.pause = false;

                                // With a live link, old values are removed from the copy stack so
                                // a later multipoint result only holds values from this run, and
                                // the start runs on the UI thread.
                                if (sonde.Bt1.Verbunden)
                                {
                                    //CopyStack immer löschen
                                   
                                        for (int ir = 0; ir < Log_mrw.copyStack.Length; ir++)
                                            Log_mrw.copyStack[ir] = null;

                                    s_activity.RunOnUiThread(startMessung);
                                }
                                else
                                {
                                    // Without a link the start is marked for repetition, and a
                                    // connection is opened when the state is not_Connect,
                                    // SondeDisconnected or OpenError.
                                    Konfiguration.singleStart_wiederholen = true;
                                    if (!((S_Activity.BT_State != SondeEvents.not_Connect) && (S_Activity.BT_State != SondeEvents.SondeDisconnected)) || S_Activity.BT_State == SondeEvents.OpenError)
                                        s_activity.connect(true);

                                }
                                // Leaves the node loop after the first SingleStart that was
                                // handled.
                                break;
                            } //if (!string.IsNullOrEmpty(fuelIdTxt))
                        }
                        #endregion 
                    }
                }

            }
            catch (Exception e)
            {
                string em = e.Message;
                string es = e.ToString();
                throw;
            }

            return httpResp;
        } //HTTP_POST_Method

        /*
         * same code above s_single.startMessung();
         */
        private void startMessung()
        {
            // Background mode switches to the single-measurement state and sends the start command
            // with the fuel id as an integer; foreground mode only brings the app forward and
            // switches to online measurement, without sending a start command here.
            if (!Konfiguration.externAufruf_in_Vordergrund)
            {
                s_activity.setZustand(Zustand.EINZELMESSUNG, true); //A600=> Wegen Drucker in den Vordergrund holen
                Konfiguration.bT_Datentransfer = BT_Datentransfer.Einzellmessung;
                sonde.send_einzelmessungstart((int)Konfiguration.singleStart.fuelId);
            }
            else
            {
                s_activity.bringToFront();
                s_activity.setZustand(Zustand.MESSUNG, s_activity.isForne);
                Konfiguration.bT_Datentransfer = BT_Datentransfer.OnlineMessung;
            }
        }

        /// <summary>
        /// Maps each byte to the char with the same code, which is Latin-1 decoding: 0xE4 becomes
        /// 'ä'.
        /// </summary>
        private string byteArr_ToString(byte[] byteArr)
        {
            char[] charArr = new char[byteArr.Length];
            for (int i = 0; i < byteArr.Length; i++)
                charArr[i] = (char)byteArr[i];
            return new string(charArr);
        }

        /// <summary>
        /// Splits the text on spaces, skipping empty pieces, and maps each token to its enum value
        /// by name: "REQ_MEAS_DUST  REQ_MEAS_RING" gives two entries, and empty text gives an empty
        /// array.
        /// </summary>
        private ZIV.RequiredMeasurementsType[] read_RequiredMeasurementsType(string text)
        {
            char[] sep = new char[] { ' ' };
            string[] stringArray = text.Split(sep, StringSplitOptions.RemoveEmptyEntries);

            ZIV.RequiredMeasurementsType[] vs = new  ZIV.RequiredMeasurementsType[stringArray.Length];
            for (int i = 0; i < stringArray.Length; i++)
                switch (stringArray[i])
                {
                    case "REQ_MEAS_BIMSCHV": vs[i] =  ZIV.RequiredMeasurementsType.REQ_MEAS_BIMSCHV; break;
                    case "REQ_MEAS_EXHAUST": vs[i] =  ZIV.RequiredMeasurementsType.REQ_MEAS_EXHAUST; break;
                    case "REQ_MEAS_DUST": vs[i] =  ZIV.RequiredMeasurementsType.REQ_MEAS_DUST; break;
                    case "REQ_MEAS_RING": vs[i] =  ZIV.RequiredMeasurementsType.REQ_MEAS_RING; break;
                    case "REQ_MEAS_FOURPA": vs[i] =  ZIV.RequiredMeasurementsType.REQ_MEAS_FOURPA; break;
                    case "REQ_MEAS_MULTIPOINT": vs[i] =  ZIV.RequiredMeasurementsType.REQ_MEAS_MULTIPOINT; break;
                }

            return vs;
        } //private ZIV.RequiredMeasurementsType[] read_RequiredMeasurementsType(string text)

        #endregion
        #endregion
    }

}
