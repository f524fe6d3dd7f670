/*
 * Holds one Brennstoff record and converts it to and from a BrennstoffInfo XML element. The record
 * is a phase, a name, two numeric identifiers and the float coefficients A2, B, CO2max and O2ref.
 * getMessDatenXml writes each field as a child element through the myConverter helpers, which
 * return null for a NaN float or an empty name, so those children are simply left out.
 * getMessDaten walks the children and assigns each field by element name. The phase travels as
 * text through the two static helpers here, and all numbers are written in invariant culture.
 */
using System;
using System.Xml;
namespace A550
{
    [Serializable()]
    public class Brennstoff
    {
        #region Konstanten
        // xml_Kennungen
        private const string str_xml_Phasenzustand = "Phase";
        private const string str_xml_Feststoff = "Feststoff";
        private const string str_xml_Flussigkeit = "Flussigkeit";
        private const string str_xml_Gas = "Gas";
        private const string str_xml_Brennstoffname = "Brennstoffname";
        private const string str_xml_Brennstoff_ZIV93_Nr = "Brennstoff_ZIV93_Nr";
        private const string str_xml_A2 = "A2";
        private const string str_xml_B = "B";
        private const string str_xml_CO2max = "CO2max";
        private const string str_xml_O2ref = "O2ref";
        private const string str_xml_brennstoff_Nr = "Brennstoff_Nr";
        private const string str_xml_Hu = "";
        private const string str_xml_ = "";
        #endregion
        #region Membervariablen
        public Phasenzustand phasenzustand;
        public string brennstoffname;
        /// <summary>
        /// Stored as a byte but written through float_to_Element and read back through
        /// string_to_byte, so a value of 12 is written as "12" and parsed back to 12.
        /// </summary>
        public byte brennstoff_ZIV93_Nr;
        public float A2;
        public float B;
        public float CO2max;
        public float O2ref;
        /// <summary>
        /// Serialised as the enum's numeric value cast to float and restored by casting the parsed
        /// byte back to Brstf.
        /// </summary>
        public Brstf brennstoff_Nr;
        #endregion

        // --------------- Methoden zur Konvertierung von str. Variablen ------------
        internal static XmlElement Phasenzustand_to_Element(XmlElement elem, Phasenzustand wert)
        {
            // Any value other than fest or fluessig writes "Gas", including gasformig and
            // undefined enum values.
            switch (wert)
            {
                case Phasenzustand.fest:
                    elem.InnerText = str_xml_Feststoff; break;
                case Phasenzustand.fluessig:
                    elem.InnerText = str_xml_Flussigkeit; break;
                default:
                    elem.InnerText = str_xml_Gas; break;
            }
            return elem;
        }
        internal static Phasenzustand string_to_Phasenzustand(string text)
        {
            // Starting from gasformig means null, empty, "Gas" or any unrecognised text all give
            // the gas phase, so this mapping round-trips with Phasenzustand_to_Element.
            Phasenzustand phase = Phasenzustand.gasformig;
            if (!string.IsNullOrEmpty(text))
                switch (text)
                {
                    case str_xml_Feststoff:
                        phase = Phasenzustand.fest; break;
                    case str_xml_Flussigkeit:
                        phase = Phasenzustand.fluessig; break;
                }
            return phase;
        }
        // wenn das Ding in irgendeine XML - Datei gespeichert werden soll
        public System.Xml.XmlNode getMessDatenXml(System.Xml.XmlDocument doc)
        {
            // The root name matches myConverter.str_xml_BrennstoffInfo. Each child is appended
            // only when its converter returned it; a NaN A2, for example, produces no A2 element.
            // The phase child is always present because its helper never returns null.
            XmlNode mdn = doc.CreateElement("BrennstoffInfo");
            XmlElement xe = doc.CreateElement(str_xml_Phasenzustand);
            xe = Phasenzustand_to_Element(xe, phasenzustand);
            if (xe != null)
                mdn.AppendChild(xe);

            xe = doc.CreateElement(str_xml_Brennstoffname);
            xe = myConverter.string_to_Element(xe, this.brennstoffname);
            if (xe != null)
                mdn.AppendChild(xe);
            xe = doc.CreateElement(str_xml_Brennstoff_ZIV93_Nr);
            xe = myConverter.float_to_Element(xe, this.brennstoff_ZIV93_Nr);
            if (xe != null)
                mdn.AppendChild(xe);
            xe = doc.CreateElement(str_xml_A2);
            xe = myConverter.float_to_Element(xe, this.A2);
            if (xe != null)
                mdn.AppendChild(xe);
            xe = doc.CreateElement(str_xml_B);
            xe = myConverter.float_to_Element(xe, this.B);
            if (xe != null)
                mdn.AppendChild(xe);
            xe = doc.CreateElement(str_xml_CO2max);
            xe = myConverter.float_to_Element(xe, this.CO2max);
            if (xe != null)
                mdn.AppendChild(xe);
            xe = doc.CreateElement(str_xml_O2ref);
            xe = myConverter.float_to_Element(xe, this.O2ref);
            if (xe != null)
                mdn.AppendChild(xe);
            xe = doc.CreateElement(str_xml_brennstoff_Nr);
            xe = myConverter.float_to_Element(xe, (float)this.brennstoff_Nr);
            if (xe != null)
                mdn.AppendChild(xe);
            return mdn;
        }
        public static Brennstoff getMessDaten(System.Xml.XmlNode node)
        {
            Brennstoff mdtn = null;
            // Only the children are inspected; the name of the node passed in is not checked.
            System.Xml.XmlNodeList ndn = node.ChildNodes;

            if (ndn != null)
            {
                mdtn = new Brennstoff();
                // Unknown element names are ignored and a repeated name overwrites the earlier
                // value. A missing element leaves the field at its default (0 or null). A present
                // but empty one gives NaN for the floats and 255 for the two byte-based fields.
                for (int i = 0; i != ndn.Count; i++)
                    switch (ndn[i].Name)
                    {
                        case str_xml_Phasenzustand:
                            mdtn.phasenzustand = Brennstoff.string_to_Phasenzustand(ndn[i].InnerText);
                            break;
                        case str_xml_Brennstoffname:
                            mdtn.brennstoffname = ndn[i].InnerText; break;
                        case str_xml_Brennstoff_ZIV93_Nr:
                            mdtn.brennstoff_ZIV93_Nr = myConverter.string_to_byte(ndn[i].InnerText); break;
                        case str_xml_A2:
                            mdtn.A2 = myConverter.string_to_float(ndn[i].InnerText); break;
                        case str_xml_B:
                            mdtn.B = myConverter.string_to_float(ndn[i].InnerText); break;
                        case str_xml_CO2max:
                            mdtn.CO2max = myConverter.string_to_float(ndn[i].InnerText); break;
                        case str_xml_O2ref:
                            mdtn.O2ref = myConverter.string_to_float(ndn[i].InnerText); break;
                        case str_xml_brennstoff_Nr:
                            mdtn.brennstoff_Nr = (Brstf)myConverter.string_to_byte(ndn[i].InnerText); break;
                    }
            }
            return mdtn;
        }

        public Brennstoff()
        {
        }
        /// <summary>
        /// Copies all eight fields; passing null throws a NullReferenceException.
        /// </summary>
        public Brennstoff(Brennstoff B)
        {
            this.brennstoffname = B.brennstoffname;
            this.phasenzustand = B.phasenzustand;
            this.brennstoff_ZIV93_Nr = B.brennstoff_ZIV93_Nr;
            this.brennstoff_Nr = B.brennstoff_Nr;
            this.O2ref = B.O2ref;
            this.A2 = B.A2;
            this.B = B.B;
            this.CO2max = B.CO2max;
        }
        /// <summary>
        /// Copies every field except brennstoff_Nr, which keeps the target's current value.
        /// </summary>
        public void set_inhalt(Brennstoff B)
        {
            this.brennstoffname = B.brennstoffname;
            this.phasenzustand = B.phasenzustand;
            this.brennstoff_ZIV93_Nr = B.brennstoff_ZIV93_Nr;
            this.O2ref = B.O2ref;
            this.A2 = B.A2;
            this.B = B.B;
            this.CO2max = B.CO2max;
        }
        /// <summary>
        /// Compares every field except brennstoff_Nr and stops at the first mismatch. Floats use
        /// ==, so a NaN in any coefficient makes two otherwise identical records unequal. This is
        /// an overload, not an override of object.Equals, so code calling object.Equals does not
        /// reach it.
        /// </summary>
        public bool Equals(Brennstoff B)
        {
            bool ganz_gleich = String.Equals(brennstoffname, B.brennstoffname);
            if (ganz_gleich) ganz_gleich = phasenzustand == B.phasenzustand;
            if (ganz_gleich) ganz_gleich = brennstoff_ZIV93_Nr == B.brennstoff_ZIV93_Nr;
            if (ganz_gleich) ganz_gleich = O2ref == B.O2ref;
            if (ganz_gleich) ganz_gleich = A2 == B.A2;
            if (ganz_gleich) ganz_gleich = this.B == B.B;
            if (ganz_gleich) ganz_gleich = CO2max == B.CO2max;
            return ganz_gleich;
        }
        public override string ToString()
        {
            // Returns the name as is, which is null for a record built with the default
            // constructor and never filled.
            return brennstoffname;
        }

        /// <summary>
        /// Sets every field except brennstoff_Nr.
        /// </summary>
        private void setParameter(String str_name, float fA2, float fB, float fCO2max, float fO2ref, Phasenzustand phase, byte ZivNr)
        {
            this.brennstoffname = str_name;
            this.A2 = fA2;
            this.B = fB;
            this.CO2max = fCO2max;
            this.O2ref = fO2ref;
            this.phasenzustand = phase;
            this.brennstoff_ZIV93_Nr = ZivNr;
        }
    }
}
