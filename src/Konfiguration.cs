/*
 * Holds measurement value records, a snapshot of one reading's online values, German report
 * templates with <name> placeholders, and the app configuration, which is stored as konfig.xml
 * under the writable application path. Reading the configuration first resets defaults and then
 * overrides them from the file's elements; writing the configuration rebuilds the file from the
 * current fields in the order of a fixed list of element names. Many settings are static, so every
 * Konfiguration instance and other code share them, and reading the file changes them for all.
 * TextManager is a lazily created singleton that looks up localized strings and streams, with
 * German resources as a fallback. Timer is an Android Service that raises Tick periodically
 * through a System.Threading.Timer, switched on and off by Enabled.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Util;

using BT;

namespace A550
{
    //*****************************

    public class MessRechenWert
    {
        /// <summary>
        /// Identifies which measured or calculated quantity this entry holds; clear() sets it to
        /// Keine.
        /// </summary>
        public e_MRWert e_mrw;
        public eEinheiten einheit;
        public double wert;
        public string s_wert = string.Empty;
        public char status;

        /// <summary>
        /// Resets the entry to the "no value" state: NaN as the number, "----" as display text and
        /// 'N' as status. The constructors do not call this, so the state is only set when clear()
        /// is called explicitly.
        /// </summary>
        public void clear()
        {
            e_mrw = e_MRWert.Keine;
            einheit = eEinheiten.UNIT_NONE;
            wert = double.NaN;
            s_wert = "----";
            status = 'N';
        }

        /// <summary>
        /// Takes unit, numeric value, display text and status from a MessWert and tags them with
        /// the given quantity kind; mw must not be null.
        /// </summary>
        public MessRechenWert(e_MRWert e_mrw, MessWert mw)
        {
            this.e_mrw = e_mrw;
            einheit = mw.einheit;
            wert = mw.wert;
            s_wert = mw.s_wert;
            status = mw.status;
        }

        /// <summary>
        /// Field-by-field copy; the strings are shared, which is harmless because strings are
        /// immutable.
        /// </summary>
        public MessRechenWert(MessRechenWert mrw)
        {
            e_mrw = mrw.e_mrw;
            einheit = mrw.einheit;
            wert = mrw.wert;
            s_wert = mrw.s_wert;
            status = mrw.status;
        }

        /// <summary>
        /// Joins quantity kind, unit and numeric value with single spaces, for example
        /// "&lt;kind&gt; &lt;unit&gt; 12.5", where the number is formatted in the current culture.
        /// </summary>
        public override string ToString()
        {
            return (e_mrw.ToString() + " " + einheit.ToString() + " " + wert.ToString());
        }
    }

    //***************************************

    public class OnlineWerte
    {
        public DateTime measTime;
        public string instrument;
        public string instrument_SerialNumber;
        public DateTime instrument_LastCheckDate;
        public string instrument_Version;
        public int Brstf_Nr;
        public string s_Brstf;

        /// <summary>
        /// One entry per measured or calculated value. It may be null, and the copy constructor
        /// keeps it null in that case.
        /// </summary>
        public MessRechenWert[] mrw;

        public OnlineWerte()
        {
        }

        /// <summary>
        /// Deep copy: the DateTimes are rebuilt from their Ticks, and each array element is cloned
        /// with the MessRechenWert copy constructor, so the copy shares no value objects with the
        /// source. Every element of ow.mrw must be non-null.
        /// </summary>
        public OnlineWerte(OnlineWerte ow)
        {
            measTime = new DateTime(ow.measTime.Ticks);
            instrument = ow.instrument;
            instrument_SerialNumber = ow.instrument_SerialNumber;
            instrument_LastCheckDate = new DateTime(ow.instrument_LastCheckDate.Ticks);
            instrument_Version = ow.instrument_Version;
            Brstf_Nr = ow.Brstf_Nr;
            s_Brstf = ow.s_Brstf;
            if (ow.mrw != null)
            {
                mrw = new MessRechenWert[ow.mrw.Length];
                for (int idx = 0; idx < mrw.Length; idx++)
                    mrw[idx] = new MessRechenWert(ow.mrw[idx]);
            }
        }
    }

    //*****************************************

    public static class Texte_BS
    {
        /// <summary>
        /// Each template uses CRLF line breaks, and tokens in angle brackets such as &lt;type&gt;
        /// mark where values are inserted. Renaming a token breaks any code that replaces it by its
        /// exact text.
        /// </summary>
        public static readonly string InstrumentTypeText =
"\r\n    Mesgerät <type>.\r\nSeriennummer: <S_Nr>.\r\nKal.-Datum: <KalD>.";

        public static readonly string FuelTypeText =
"\r\n    Brennstoff <name>. \r\nAggregate = <Aggregate>.\r\nA2 = <A2>.\r\nB = <B>. \r\nCO2Max = <CO2Max>.\r\nO2Ref = <O2Ref>\r\nLhv = <Lhv>.\r\nUhv = <Uhv>.\r\nV_AirDry = <V_AirDry>.\r\nV_FlueDry = <V_FlueDry>.\r\nV_FlueWet = <V_FlueWet>.\r\nM_H2o = <M_H2o>.";

        public static readonly string OilGasMeasTypeBimSchText =
"\r\n    Abgasverlust-messung\r\nMessdatum : <date>.\r\nMesszeit  : <time>.\r\nO2        : <O2>\r\nCO2       : <CO2>\r\nLufttemp. : <TL>\r\nAbg.-temp.: <TA>\r\nQA        : <QA>\r\nWirk-Gr.  : <ETA>\r\nTaupunkt  : <Taup>\r\nLambda    : <lambda>\r\nZug       : <PD>\r\nCOv       : <COv>\r\nCOn       : <COn>\r\nNOv       : <NOv>\r\nNOn       : <NOn>\r\nNO2v       : <NO2v>\r\nNO2n       : <NO2n>\r\nNOxv       : <NOxv>\r\nNOxn       : <NOxn>\r\nSO2v       : <SO2v>\r\nSO2n       : <SO2n>";

        public static readonly string OilGasMeasTypeAgwText =
"\r\n    Abgaswege-messung\r\nO2_Exh     : <O2_Exh>\r\nCO_Dil_Exh : <CO_Dil_Exh>\r\nCO_Norm_Exh: <CO_Norm_Exh>";

        public static readonly string OilGasMeasTypeRingspaltText =
"\r\n    Ringspalt-messung\r\nO2_Diff_Ring: <O2_Diff_Ring>\r\nP_Ring      : <P_Ring>\r\nT_Ring      : <T_Ring>";

        public static readonly string OilGasMeasTypeQaMittelwertText =
"\r\n    QA-Mittelwert-messung\r\nO2_Avg     : <O2_Avg>\r\nT_Air_Avg  : <T_Air_Avg>\r\nT_Flue_Avg : <T_Flue_Avg>\r\nQ_Flue_Avg : <Q_Flue_Avg>";

        public static readonly string OilGasMeasTypeRusszahlText =
"\r\n    Russzahll, Ölderivate\r\nRZ1 : <Soot_1>\r\nRZ2 : <Soot_2>\r\nRZ3 : <Soot_3>\r\nRZmitt : <SootAvg>\r\nOilDeriv : <OilDeriv>";

        public static readonly string SolidMeasTypeText = 
"\r\n    CO-Feststoff-messung\r\nMessdatum : <date>.\r\nMesszeit  : <time>.\r\nO2        : <O2>\r\nLufttemp. : <TL>\r\nAbg.-temp.: <TA>\r\nZug       : <PD>\r\nMessdauer : <dauer>\r\nCOv       : <COv>\r\nCOn       : <COn>\r\n";

        public static readonly string HeatingCheckTypeText =
"\r\n    Heizungscheck\r\nMessdatum : <date>.\r\nMesszeit  : <time>.\r\nAbgasverluste       : <AbgV>\r\nVentilationsverluste: <VenV>\r\nOberflächensverluste : <OflV>\r\n    Abgasverluste\r\nSauerstoff                : <O2>\r\nAbgastemperatur           : <TA>\r\nVerbrennungslufttemperatur: <TL>\r\n    Ventilationsverluste\r\nAbgastemperatur           : <TAv>\r\nVerbrennungslufttemperatur: <TLv>\r\nAußentemperatur           : <Taus>\r\nStrömungsgeschwindigkeit  : <V_gas>\r\nQuerschnittsfläche        : <Svent>\r\n    Oberflächensverluste\r\nOberfläche          : <Ssurf>\r\nRaumtemperatur      : <Traum>\r\nTemperaturdifferenz : <Tdiff>\r\nWärmestrom          : <Psurf>\r\n";
    }

    //*********************************
    //Klasse Konfiguration
    public class Konfiguration
    {
        /// <summary>
        /// The path must be set before readKonfiguration, because that method loads from
        /// pfadKonfig. The TextManager singleton is created on first use if it does not exist yet.
        /// </summary>
        public Konfiguration(string applicationPath_write)
        {
            pfadKonfig = System.IO.Path.Combine(applicationPath_write, "konfig.xml");
            readKonfiguration();
            textMan = TextManager.getTextManager();
        }

        #region [mutable]

        /// <summary>
        /// Static fields in this region are shared by all instances. readKonfiguration overwrites
        /// several of them: web port, mail settings, storage folder and the external-call mode.
        /// </summary>
        public static string writeDirectoryFertl = string.Empty;

        /// <summary>
        /// eMail-Adresse Messungen
        /// </summary>
        public static string s_MailAdresse_Messungen = string.Empty;
        /// <summary>
        /// Immer die MessDateien anhängen
        /// </summary>
        public static bool b_MailAnhang = false;
        /// <summary>
        /// Folder relative to external storage that sdCardPath builds on. The SavePath element
        /// overrides it, and setDefaultWerte does not reset it.
        /// </summary>
        public static string s_Speicherort = "elnero/a550";

        public static string applicationPath_write;

        public LandKennung landKennung;

        /// <summary>
        /// ZIV-Daten für Longin am ZIV-Webservice
        /// </summary>
        public static ZIV_Daten.SingleStart singleStart = new ZIV_Daten.SingleStart();
        public static bool singleStart_wiederholen = false;

        public TextManager textMan;

        public float TextHeight;

        /// <summary>
        /// Static port number, which setDefaultWerte sets to 55000 before the file is read.
        /// </summary>
        public static int web_PortNr;

        /// <summary>
        /// BT-Transfer ist aktiv wenn nicht BT_Datentransfer.Fertig
        /// </summary>
        public static BT_Datentransfer bT_Datentransfer = BT_Datentransfer.Keine;

        public BT.GA_550 sonde = null;

        public string loggFile;
        /// <summary>
        /// Full path of konfig.xml, set once in the constructor and used by both reading and
        /// writing.
        /// </summary>
        private string pfadKonfig;

        public String btSondenName;
        public String btSondenAddresse;

        public static bool externAufruf_in_Vordergrund = true;

        public static EinzelMessungsStatus einzelMessungsStatus = EinzelMessungsStatus.Keine;
        public static S_Activity s_activity = null;


        /// <summary>
        /// Six PDF header rows, indexed 0 to 5 to match RowPdf_0 to RowPdf_5. setDefaultWerte
        /// allocates the array, so it must run before any RowPdf element is applied.
        /// </summary>
        public String[] str_PDF_Kopfzeilen;

        private const string str_BT_Sonde_N = "Bt_Sonde_Name";
        private const string str_BT_Sonde_A = "Bt_Sonde_Addresse";
        private const string str_WEB_PortNr = "WEB_PortNr";
        /// <summary>
        /// Diagram channel indices, stored in the file as a semicolon-separated list. The default
        /// is {0,1,2,3}.
        /// </summary>
        public int[] indexArray_diagramm;
        private const string str_IndexArray = "IndexArray";
        public int diagramm_wertanzahl;
        private const string str_diagramm_wertanzahl = "DiagrammWertAnzahl";
        private const string str_Betriebsmod_bei_externem_Aufruf = "Betriebsmod_bei_externem_Aufruf";
        /// <summary>
        /// Booleans are stored as YES or NO. Reading compares against "YES" exactly, so "yes", "Y"
        /// or an empty element all read as false.
        /// </summary>
        private const string str_YES = "YES";
        private const string str_NO = "NO";


        public bool b_CSV;
        private const string str_CSV = "CSV";
        public bool b_XML;
        private const string str_XML = "XML";
        public bool b_PDF;
        private const string str_PDF = "PDF";
        public bool b_Bild;
        private const string str_Bild = "Bild";
        public bool b_Formatabfrage;
        private const string str_Formatabfrage = "Formatabfrage";
        private const string str_MeasureMail = "MeasureMail";
        private const string str_MailAnhang = "MailAnhang";
        private const string str_SavePath = "SavePath";
        private const string str_RowPdf_0 = "RowPdf_0";
        private const string str_RowPdf_1 = "RowPdf_1";
        private const string str_RowPdf_2 = "RowPdf_2";
        private const string str_RowPdf_3 = "RowPdf_3";
        private const string str_RowPdf_4 = "RowPdf_4";
        private const string str_RowPdf_5 = "RowPdf_5";

        public bool b_saveSendMesswerte;

        public WebService webService;

        public Fertl fertl;

        public Timer timer;

        public static int dirAnaliseCount = 0;

        public Action timerAction;

        public Action sondeEventHandler_action;

        /// <summary>
        /// Rebuilt on every access, so it follows the current s_Speicherort. With the default, it
        /// resolves to the external storage path plus "elnero/a550".
        /// </summary>
        public static string sdCardPath
        {
            get
            {
                return System.IO.Path.Combine(global::Android.OS.Environment.ExternalStorageDirectory.Path, s_Speicherort);
            }
        }

        /// <summary>
        /// Order of the elements in a written file. Reading matches elements by name, so their
        /// order in the file does not matter, but each name added here also needs a case in both
        /// read and write.
        /// </summary>
        private string[] SpaltenNamen = { str_BT_Sonde_N, str_BT_Sonde_A, str_WEB_PortNr, str_IndexArray, str_diagramm_wertanzahl, 
                                            str_Betriebsmod_bei_externem_Aufruf, str_Formatabfrage, str_CSV, str_XML, str_PDF, 
                                            str_Bild, str_MeasureMail, str_MailAnhang, str_SavePath, str_RowPdf_0, str_RowPdf_1, str_RowPdf_2,
                                            str_RowPdf_3, str_RowPdf_4, str_RowPdf_5 };

        #endregion

        /// <summary>
        /// Defaults are applied first, so any element missing from the file keeps its default. The
        /// method reads the child elements of each top-level node, which in a written file are the
        /// children of tab_konfig. The title element and unknown names fall through to default and
        /// are ignored. On any exception, the values parsed up to that point stay set and the rest
        /// keep their defaults.
        /// </summary>
        public void readKonfiguration()
        {
            setDefaultWerte();

            string filename = pfadKonfig;
            XmlDocument doc = new XmlDocument();
            // Without a resolver, XmlDocument does not fetch external DTDs or entities referenced
            // by the file.
            doc.XmlResolver = null;
            if (System.IO.File.Exists(filename))
            {
                try
                {
                    doc.Load(filename);
                    // Top-level nodes can include an XML declaration as well as the root element.
                    // The declaration has no children, so only the root's children produce
                    // settings.
                    XmlNodeList xnlist = doc.ChildNodes;
                    if (xnlist != null)
                    {
                        XmlNode[] xn = new XmlNode[xnlist.Count];
                        for (int i = 0; i < xnlist.Count; i++)
                        {
                            xn[i] = xnlist.Item(i);
                            XmlNodeList childList = xn[i].ChildNodes;
                            if (childList != null)
                            {
                                XmlNode[] xnc = new XmlNode[childList.Count];
                                for (int j = 0; j < childList.Count; j++)
                                    xnc[j] = childList.Item(j);

                                for (int j = 0; j < childList.Count; j++)
                                {
                                    string str = xnc[j].InnerText;
                                    switch (xnc[j].Name)
                                    {
                                        case str_BT_Sonde_N:
                                            btSondenName = str;
                                            break;

                                        case str_BT_Sonde_A:
                                            btSondenAddresse = str;
                                            break;

                                        case str_WEB_PortNr:
                                            // Non-numeric text throws FormatException here, and
                                            // the outer catch then skips every element after this
                                            // one.
                                            web_PortNr = Convert.ToInt32(str);
                                            break;

                                        case str_IndexArray:
                                            // An empty element leaves the default {0,1,2,3} in
                                            // place.
                                            if (!string.IsNullOrEmpty(str))
                                            {
                                                char[] separator = { ';' };
                                                var subStr = str.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                                                // A list with fewer than four entries falls back to
                                                // {0,1,2,3}. For example, "2;5;7" has three entries
                                                // and is replaced by the default, while "0;1;2;3;4"
                                                // yields five indices. Empty pieces such as in
                                                // "1;;2" are dropped before counting.
                                                if (subStr.Length >= 4)
                                                {
                                                    indexArray_diagramm = new int[subStr.Length];
                                                    for (int i1 = 0; i1 < subStr.Length; i1++)
                                                    {
                                                        // Each entry must fit a 16-bit signed integer;
                                                        // larger values throw OverflowException and stop
                                                        // parsing.
                                                        indexArray_diagramm[i1] = Convert.ToInt16(subStr[i1]);
                                                    }
                                                }
                                                else
                                                {
                                                    indexArray_diagramm = new int[4] { 0, 1, 2, 3 };
                                                }
                                            }
                                            break;

                                        case str_diagramm_wertanzahl:
                                            // The value must be between 0 and 65535; a negative
                                            // number or non-numeric text throws and ends parsing.
                                            diagramm_wertanzahl = Convert.ToUInt16(str);
                                            break;

                                        case str_Betriebsmod_bei_externem_Aufruf:
                                            externAufruf_in_Vordergrund = str_YES.Equals(str);
                                            break;

                                        case str_Formatabfrage:
                                            b_Formatabfrage = str_YES.Equals(str);
                                            break;

                                        case str_CSV:
                                            b_CSV = str_YES.Equals(str);
                                            break;

                                        case str_XML:
                                            b_XML = str_YES.Equals(str);
                                            break;

                                        case str_PDF:
                                            b_PDF = str_YES.Equals(str);
                                            break;

                                        case str_Bild:
                                            b_Bild = str_YES.Equals(str);
                                            break;

                                        case str_MeasureMail:
                                            s_MailAdresse_Messungen = str;
                                            break;

                                        case str_MailAnhang:
                                            b_MailAnhang = str_YES.Equals(str);
                                            break;

                                        case str_SavePath:
                                            // Changing this static folder also changes sdCardPath
                                            // for all callers.
                                            s_Speicherort = str;
                                            break;

                                        case str_RowPdf_0:
                                            str_PDF_Kopfzeilen[0] = str;
                                            break;

                                        case str_RowPdf_1:
                                            str_PDF_Kopfzeilen[1] = str;
                                            break;

                                        case str_RowPdf_2:
                                            str_PDF_Kopfzeilen[2] = str;
                                            break;

                                        case str_RowPdf_3:
                                            str_PDF_Kopfzeilen[3] = str;
                                            break;

                                        case str_RowPdf_4:
                                            str_PDF_Kopfzeilen[4] = str;
                                            break;

                                        case str_RowPdf_5:
                                            str_PDF_Kopfzeilen[5] = str;
                                            break;

                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception details are kept only in locals, so a damaged file leaves the
                    // settings partly read without any report.
                    string msg = ex.Message;
                    string eX = ex.ToString();
                }
                finally
                {
                    if (System.IO.File.Exists(pfadKonfig))
                    {
                        System.IO.TextReader tr = System.IO.File.OpenText(pfadKonfig);
                        string inhartDatei = tr.ReadToEnd();
                        tr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the settings to defaults, then loads and walks the file's nodes without assigning
        /// any element to a field, so its only lasting effect on settings is setDefaultWerte.
        /// </summary>
        public void readKonfiguration_test()
        {
            setDefaultWerte();

            string filename = pfadKonfig;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (System.IO.File.Exists(filename))
            {
                try
                {
                    System.IO.TextReader tr = System.IO.File.OpenText(filename);
                    string inhartDatei = tr.ReadToEnd();
                    tr.Close();

                    doc.Load(filename);
                    XmlNodeList nodeListKonfig = doc.ChildNodes;
                    if (nodeListKonfig != null)
                    {
                        XmlNode[] nodeListConfig = new XmlNode[nodeListKonfig.Count];
                        for (int i = 0; i < nodeListKonfig.Count; i++)
                        {
                            nodeListConfig[i] = nodeListKonfig.Item(i);
                            XmlNodeList childList = nodeListConfig[i].ChildNodes;
                            if (childList != null)
                            {
                                XmlNode[] nodeChild = new XmlNode[childList.Count];
                                for (int j = 0; j < childList.Count; j++)
                                    nodeChild[j] = childList.Item(j);
                            }
                        }
                    }


                    string tabName = doc.LocalName;
                    XmlElement xe = doc.DocumentElement;
                    xe = doc.GetElementById("title");
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                    string eX = ex.ToString();
                }
                finally
                {
                    if (System.IO.File.Exists(pfadKonfig))
                    {
                        System.IO.TextReader tr = System.IO.File.OpenText(pfadKonfig);
                        string inhartDatei = tr.ReadToEnd();
                        tr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for non-empty text starting with uppercase "Y". For example, "Yes"
        /// gives true, while "yes", null or "" give false.
        /// </summary>
        private bool readToBool(string str)
        {
            bool ret = false;
            if (!string.IsNullOrEmpty(str))
            {
                if (str.StartsWith("Y"))
                    ret = true;
            }
            return ret;
        }

        private float readToFloat(string str)
        {
            float ret = float.NaN;
            try
            {
                ret = (float)Convert.ToDouble(str);
            }
            catch { } //tu nichts

            return ret;
        }

        /// <summary>
        /// Leaves btSondenAddresse, the mail address, b_MailAnhang and s_Speicherort unchanged, so
        /// those keep whatever value they had before.
        /// </summary>
        private void setDefaultWerte()
        {
            btSondenName = string.Empty;
            web_PortNr = 55000;
            indexArray_diagramm = new int[4] { 0, 1, 2, 3 };
            diagramm_wertanzahl = 301;
            b_Formatabfrage = true;
            
            // Chained assignment sets all five flags to false in one statement.
            b_saveSendMesswerte = b_CSV = b_XML = b_PDF = b_Bild = false;
            externAufruf_in_Vordergrund = false;
            // Allocates a new array, so any reference to the previous header array no longer sees
            // later changes.
            str_PDF_Kopfzeilen = new string[6];
            str_PDF_Kopfzeilen[0] = "Firmenname";
            str_PDF_Kopfzeilen[1] = string.Empty;
            str_PDF_Kopfzeilen[2] = string.Empty;
            str_PDF_Kopfzeilen[3] = string.Empty;
            str_PDF_Kopfzeilen[4] = string.Empty;
            str_PDF_Kopfzeilen[5] = string.Empty;
        }

        /// <summary>
        /// Builds a new document with root tab_konfig and a title child, appends one element per
        /// name in SpaltenNamen, and overwrites konfig.xml. Any failure is swallowed, which can
        /// leave the file unchanged or unwritten without notice.
        /// </summary>
        public void writeKonfiguration()
        {
            try
            {
                string filename = pfadKonfig;

                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<tab_konfig><title>Konfiguration</title></tab_konfig>");

                XmlNode root = doc.DocumentElement;
                XmlElement elem = null;
                string str = string.Empty;

                for (int i = 0; i < SpaltenNamen.Length; i++)
                {
                    bool b_elem_anWriten = true;
                    switch (SpaltenNamen[i])
                    {
                        case str_BT_Sonde_N:
                            str = btSondenName;
                            break;

                        case str_BT_Sonde_A:
                            str = btSondenAddresse;
                            break;

                        case str_WEB_PortNr:
                            str = web_PortNr.ToString();
                            break;

                        case str_IndexArray:
                            // The list is written semicolon-separated, for example {0,1,2,3}
                            // becomes "0;1;2;3". Reading parses this back into the same array as
                            // long as it has at least four entries.
                            if (indexArray_diagramm != null && indexArray_diagramm.Length > 0)
                            {
                                StringBuilder strb = new StringBuilder();
                                strb.Append(indexArray_diagramm[0].ToString());
                                for (int j = 1; j < indexArray_diagramm.Length; j++)
                                {
                                    strb.Append(";" + indexArray_diagramm[j].ToString());
                                }
                                str = strb.ToString();
                            }
                            break;

                        case str_diagramm_wertanzahl:
                            str = diagramm_wertanzahl.ToString();
                            break;

                        case str_Betriebsmod_bei_externem_Aufruf:
                            str = (externAufruf_in_Vordergrund ? str_YES : str_NO);
                            break;

                        case str_Formatabfrage:
                            str = (b_Formatabfrage ? str_YES : str_NO);
                            break;

                        case str_CSV:
                            str = (b_CSV ? str_YES : str_NO);
                            break;

                        case str_XML:
                            str = (b_XML ? str_YES : str_NO);
                            break;

                        case str_PDF:
                            str = (b_PDF ? str_YES : str_NO);
                            break;

                        case str_Bild:
                            str = (b_Bild ? str_YES : str_NO);
                            break;

                        case str_MeasureMail:
                            str = s_MailAdresse_Messungen;
                            break;

                        case str_MailAnhang:
                            str = (b_MailAnhang ? str_YES : str_NO);
                            break;

                        case str_SavePath:
                            str = s_Speicherort;
                            break;

                        case str_RowPdf_0:
                            str = str_PDF_Kopfzeilen[0];
                            break;

                        case str_RowPdf_1:
                            str = str_PDF_Kopfzeilen[1];
                            break;

                        case str_RowPdf_2:
                            str = str_PDF_Kopfzeilen[2];
                            break;

                        case str_RowPdf_3:
                            str = str_PDF_Kopfzeilen[3];
                            break;

                        case str_RowPdf_4:
                            str = str_PDF_Kopfzeilen[4];
                            break;

                        case str_RowPdf_5:
                            str = str_PDF_Kopfzeilen[5];
                            break;

                        default:
                            b_elem_anWriten = false;
                            break;
                    }
                    // Only names handled above produce an element; the default case clears the
                    // flag so unknown names are skipped.
                    if (b_elem_anWriten)
                    {
                        elem = doc.CreateElement(SpaltenNamen[i]);
                        elem.InnerText = str;
                        root.AppendChild(elem);
                    }
                }

                // Replaces the whole file, so elements that exist only in an older file are lost.
                doc.Save(filename);
            }
            catch (Exception e)
            {
                string msg = e.Message;
                string eX = e.ToString();
                int z = 0;
                z++;
            }
        }

        /// <summary>
        /// Restores the defaults and persists them immediately. Fields that setDefaultWerte leaves
        /// alone are written with their current values.
        /// </summary>
        public void setWerkseinstellungen()
        {
            setDefaultWerte();
            writeKonfiguration();
        }
    }
    //*********************

    //************************************
    public class TextManager
    {
        /// <summary>
        /// Setting the language stores it, creates the singleton with its German fallback if
        /// needed, and then rebuilds the main resource manager for the new language. This lets a
        /// language switch take effect for all callers of getTextManager.
        /// </summary>
        public static LandKennung landKennung
        {
            get
            {
                return landKennung_private;
            }
            set
            {
                landKennung_private = value;

                if (textManager == null)
                {
                    textManager = new TextManager();
                    textManager.setResMan_DE();
                }

                textManager.setResMan();
            }
        }

        /// <summary>
        /// Manager for the selected language, with resMan_DE serving as the German fallback for
        /// lookups that throw.
        /// </summary>
        private System.Resources.ResourceManager resMan;
        private System.Resources.ResourceManager resMan_DE = null;

        private TextManager()
        {
        }

        /// <summary>
        /// Lazily creates the single instance with both managers on first call and returns the same
        /// instance afterwards.
        /// </summary>
        public static TextManager getTextManager()
        {
            if (textManager == null)
            {
                textManager = new TextManager();
                textManager.setResMan();
                textManager.setResMan_DE();
            }

            return textManager;
        }

        private void setResMan()
        {
            string resName = string.Empty;
            string str_DE = "A550.Properties.Resource_DE";

            // EN, IT and NL map to their own resource sets; DE and any other value use the German
            // set.
            switch (landKennung_private)
            {
                case LandKennung.EN:
                    resName = "A550.Properties.Resource_en";
                    break;
                case LandKennung.IT:
                    resName = "A550.Properties.Resource_it";
                    break;
                case LandKennung.NL:
                    resName = "A550.Properties.Resource_nl";
                    break;
                default:
                    resName = str_DE;
                    break;
            }

            // Constructing a ResourceManager does not load anything yet; missing resources only
            // show up as exceptions on the first lookup.
            resMan = new System.Resources.ResourceManager(resName, this.GetType().Assembly);
        }

        private void setResMan_DE()
        {
            resMan_DE = new System.Resources.ResourceManager("A550.Properties.Resource_DE", this.GetType().Assembly);
        }

        /// <summary>
        /// A missing key makes ResourceManager.GetString return null without throwing, so the
        /// German fallback runs only when the lookup throws, for example when the language's
        /// resource set cannot be found. If both lookups throw, the result is an empty string.
        /// </summary>
        public string GetString(string Text)
        {
            string ret = string.Empty;
            try
            {
                ret = resMan.GetString(Text);
            }
            catch
            {
                try
                {
                    ret = resMan_DE.GetString(Text);
                }
                catch { }
            }
            return ret;
        }

        /// <summary>
        /// Fetches a resource as a stream from the selected language. If anything in the try block
        /// throws, it uses the German stream instead, and it returns null when that also fails.
        /// </summary>
        public System.IO.UnmanagedMemoryStream GetStream(string Text)
        {
            System.IO.UnmanagedMemoryStream ret = null;
            object obj = null;
            try
            {
                ret = resMan.GetStream(Text);
                obj = resMan_DE.GetObject(Text);
            }
            catch
            {
                try
                {
                    ret = resMan_DE.GetStream(Text);
                }
                catch (Exception e)
                {
                    string msg = e.Message;
                }
            }
            return ret;
        }

        /// <summary>
        /// German is the starting language until the landKennung setter changes it.
        /// </summary>
        private static LandKennung landKennung_private = LandKennung.DE;
        private static TextManager textManager = null;
    }
	
	
	
	
    //klasse Timer
    [Service]
    public class Timer : Service
    {
        /// <summary>
        /// Period between ticks in milliseconds, also used with a due time of 0, so the first tick
        /// fires immediately.
        /// </summary>
        private int interval_pr = 100;
        public int Interval
        {
            get { return interval_pr; }
            set
            {
                // Changing the interval while running restarts the timer: disabling stops it, and
                // enabling creates a new one with the new period, which ticks again at once. When
                // stopped, only the value is stored.
                if (enabled_pr && interval_pr != value)
                {
                    Enabled = false;
                    interval_pr = value;
                    Enabled = true;
                }
                else
                {
                    interval_pr = value;
                }
            }
        }

        private bool enabled_pr = false;
        public bool Enabled
        {
            get { return enabled_pr; }
            set
            {
                // Only a real change starts or stops the timer, so setting the current value again
                // does nothing.
                if (enabled_pr != value)
                {
                    if (value)
                        startTimer();
                    else
                        OnDestroy();
                }

                enabled_pr = value;
            }
        }

        System.Threading.Timer _timer;
        /// <summary>
        /// Handlers run on a thread-pool thread from System.Threading.Timer, not on the Android UI
        /// thread, so UI work inside them must be marshalled back.
        /// </summary>
        public EventHandler Tick;

        public Timer()
        {
        }

        void OnTickEvent()
        {
            if (Tick != null)
                Tick(this, EventArgs.Empty);
        }

        /// <summary>
        /// When Android starts the service, it keeps the base result and begins ticking with the
        /// current interval.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            var res = base.OnStartCommand(intent, flags, startId);
            startTimer();
            return res;
        }

        /// <summary>
        /// Returns early when the service object has no Java peer handle; otherwise it runs the
        /// base cleanup and disposes the running timer. Enabled also calls this to stop ticking.
        /// </summary>
        public override void OnDestroy()
        {
            if (this.Handle.Equals(IntPtr.Zero))
                return;

            base.OnDestroy();
            _timer.Dispose();
        }

        void startTimer()
        {
            // The callback state is unused (null), and each tick simply forwards to OnTickEvent.
            _timer = new System.Threading.Timer((o) =>
            {
                OnTickEvent();
            }, null, 0, interval_pr);
        }

        /// <summary>
        /// Returning null means clients cannot bind to this service; it can only be started.
        /// </summary>
        public override Android.OS.IBinder OnBind(Android.Content.Intent intent)
        {
            return null;
        }
    }

}
