/*
 * Runs a line-based exchange with a measuring device over a BT_1 link. Each send_ method wraps a
 * field number and a value into a ZIV93 frame and writes it to the link. read_abfrage is
 * subscribed to the link's BT_Event when Bt1 is assigned. It joins incoming bytes into
 * CR-terminated lines, decodes each line with ZIV93.ZivByteArray2Str, answers ACK or NAK outside
 * online-measurement mode, and hands decoded entries to ziv_Daten. Bt1 must be set before any
 * send, and ziv_Daten must be set before data with a positive channel arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace BT
{
    public class GA_550
    {
        #region Eigenschaften
        /// <summary>
        /// Assigning a link moves the read_abfrage subscription: the handler is removed from the
        /// previous link first, so a replaced link no longer feeds this instance, and then it is
        /// added to the new one.
        /// </summary>
        public BT_1 Bt1
        {
            get { return Bt_private; }
            set
            {
                if (Bt_private != null)
                    Bt_private.BT_Event -= new BT_USB_EventHandler(read_abfrage);

                Bt_private = value;
                Bt_private.BT_Event += new BT_USB_EventHandler(read_abfrage);
            }
        }
        
        /// <summary>
        /// These are the ASCII control bytes ACK (0x06) and NAK (0x15). One of them is sent per
        /// received line, and read_abfrage skips any incoming packet that is exactly one of them.
        /// </summary>
        readonly byte[] ACK = new Byte[] { 0x06 };
        readonly byte[] NAK = new Byte[] { 0x15 };

        /// <summary>
        /// This log is shared by all instances. Each received line is appended as its raw text
        /// followed by " ||+" when it decoded and " ||-" when it did not.
        /// </summary>
        public static StringBuilder SB = new StringBuilder();

        BT_1 Bt_private = null;

        /// <summary>
        /// This holds the bytes received after the last CR of earlier packets. They are placed in
        /// front of the next packet, so a line split across events is rebuilt.
        /// </summary>
        byte[] byte_array = new byte[0];

        /// <summary>
        /// This receives every decoded entry whose channel is above zero.
        /// </summary>
        public A550.ZIV_Daten ziv_Daten = null;

        #endregion

        #region Konstruktoren
        public GA_550()
        {
        }
        #endregion

        /// <summary>
        /// For example, field 6 with value "2" goes out as the text "  6G2", then four CRC hex
        /// digits, then CR.
        /// </summary>
        void send_ZIV_Satz(int FeldNr, String s_werte)
        {
            byte[] m_ab = ZIV93.createZivValue(FeldNr, s_werte);
            Bt_private.send_daten(m_ab);
        }

        public void send_ACK()
        {
            Bt_private.send_daten(ACK);
        }

        public void send_NAK()
        {
            Bt_private.send_daten(NAK);
        }

        public void send_wertabfrage_default_einheit()
        {
            send_ZIV_Satz(2, string.Empty);
        }

        public void send_wertabfrage_actual_einheit()
        {
            send_ZIV_Satz(1, string.Empty);
        }

        public void send_kundendaten_abfrage()
        {
            send_ZIV_Satz(6, "2");
        }

        public void send_einzelmessungstart(int brennstoff_Nr)
        {
            send_ZIV_Satz(9, brennstoff_Nr.ToString());
        }

        public void send_einzelmessung_abfrage()
        {
            send_ZIV_Satz(6, "6");
        }

        public void send_geraeteInfo_abfrage()
        {
            send_ZIV_Satz(6, "5");
        }


        #region Verarbeitet die Empfangenen BT-daten
        /// <summary>
        /// Alles zwischen <Return> (13) wird als komplette Zeile aufgefasst.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="seA"></param>
        void read_abfrage(object sender, BT_USB_EventArgs seA)
        {
            ZivRxData[] zdAr = null;
            if (seA.bt_Event == BT_Events.READ)
            {
                
                #region Behandlung Fragment und Bytearray (CR, Subzeilen)
                // A packet of exactly one ACK or NAK byte is skipped: it neither joins the stored
                // fragment nor gets an answer.
                if (seA.b_array != null && seA.b_array.Length == 1 && (seA.b_array[0] == ACK[0] || seA.b_array[0] == NAK[0]))
                {
                }
                else
                {
                    //Alte und neue Eingabe von Bytes zusammenfuehren
                    int k, l, m=0;
                    // The stored fragment comes first. k keeps counting past it, so the second
                    // loop writes the new bytes right after it.
                    byte[] neu = new byte[byte_array.Length + seA.b_array.Length];

                    for (k = 0; k < byte_array.Length; k++)
                        neu[k] = byte_array[k];
                    for (l = 0; l < seA.b_array.Length; k++, l++)
                        neu[k] = seA.b_array[l];

                    //Letztes CR finden
                    k = neu.Length - 1;
                    // This searches backwards for the last CR. If there is none, k ends at -1, the
                    // whole buffer becomes the new fragment and remString is empty, so no line is
                    // processed.
                    while ((k >= 0) && (neu[k] != 0x0d))
                    {
                        k--;
                    }
                    // Everything after the last CR is kept for the next event. Example: an empty
                    // fragment plus the packet A B CR C gives k = 2, byte_array = {C} and
                    // remString = {A, B, CR}.
                    byte_array = new byte[neu.Length - k - 1];
                    
                    l = 0; m = k + 1;
                    for (; l < byte_array.Length; l++, m++)
                        byte_array[l] = neu[m];

                    byte[] remString = new byte[k + 1];
                    for (k = 0; k != remString.Length; k++)
                        remString[k] = neu[k];

                    //Abfrage nach Subzeilenanzahl
                    #region Subzeilenabfrage
                    //Benutze die nun im byte-Array vermerkten Subzeilen: ermittel Anzahl der Cariage Return (13)
                    List<int> subzeilen_laenge = new List<int>();
                    int subzeilen_anzahl = 0, sublen=0;
                    sublen = 0;

                    k = 0;
                    // This records each line's length, counting its CR. Setting sublen to -1 lets
                    // the loop increment bring it to 0, so A B CR D CR gives lengths 3 and 2.
                    for(; k < remString.Length; k++, sublen++)
                    {
                        if (remString[k] == 0x0d)
                        {
                            subzeilen_anzahl++;
                            subzeilen_laenge.Add(sublen+1);
                            sublen = -1;    // das sublen++ der Schleife: die naechste Zeile beginnt bei 0
                        }
                    };
                    byte[][] einzelString = new byte[subzeilen_anzahl][];
                    #endregion

                    int a = 0;

                    //Teilung des Remstrings im Stringarray in die Einzelstrings
                    k = 0; int zeilenIndex = 0;
                    a = 0;
                    // a is the position inside the current line. At a CR the line is copied
                    // backwards to its start, which leaves a at -1, and the increment resets it to
                    // 0 for the next line.
                    for (; k < remString.Length; k++, a++)
                    {
                        if (remString[k] == 0x0d)
                        {
                            einzelString[zeilenIndex] = new byte[subzeilen_laenge[zeilenIndex]];
                            l = 0;
                            for (; a>=0; a--, l++)
                            {
                                einzelString[zeilenIndex][a] = remString[k - l];
                            }
                            zeilenIndex++;
                        }
                    }

                    #region Ende Empfangene BT-daten (verarbeitet die)
                    //zivZeilen-Gewinnung
                    zdAr = new ZivRxData[einzelString.GetLength(0)];
                    string[] stz = new string[zdAr.Length];
                    // Each complete line, CR included, is decoded on its own and logged before the
                    // reply is chosen.
                    for (k = 0; k < zdAr.Length; k++)
                    {
                        //Test, ob zivZeile:
                        zdAr[k] = ZIV93.ZivByteArray2Str(einzelString[k], 0);
                        char[] echar = new char[einzelString[k].Length];
                        l = 0;
                        for (; l < echar.Length; l++)
                            echar[l] = (char)einzelString[k][l];
                        SB.Append(new String(echar)+" ||"+ (zdAr[k].Success == true ? "+" : "-"));
                        // The device gets one reply per line, in line order, except in
                        // online-measurement mode, where nothing is answered.
                        if (zdAr[k].Success == true)
                        {
                            if (A550.Konfiguration.bT_Datentransfer != A550.BT_Datentransfer.OnlineMessung)
                                send_ACK();
                        }
                        else 
                        {
                            if (A550.Konfiguration.bT_Datentransfer != A550.BT_Datentransfer.OnlineMessung)
                                send_NAK();
                        }
                        stz[k] = zdAr[k].ToString();
                    }
                    //ZivInhaltsGewinnung
                    if (zdAr.Length != 0 && zdAr[0] != null)
                    {
                        // ZivByteArray2Str always returns an object, and only a decoded line
                        // carries a channel above zero, so lines that failed framing or the CRC
                        // are not passed on.
                        for (k = 0; k < zdAr.Length; k++)
                        {
                            if (zdAr[k] != null && zdAr[k].channel > 0) 
                            { //Adaption der eigenen Struktur
                                ziv_Daten.readAbfrage(zdAr[k]);
                            }
                        }
                    }
                    #endregion


                }
                #endregion
            }
        }
        #endregion

        /// <summary>
        /// This goes to the assigned link, so Bt1 must be set.
        /// </summary>
        public void disconnect()
        {
            Bt1.disconnect();
        }
        public void finalize()
        {
        }
    }
}
