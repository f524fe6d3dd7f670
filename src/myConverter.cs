/*
 * Converts single values between .NET types and XML element text for the serialisers, and maps
 * eEinheiten to ZIV unit types. The writing helpers fill an element the caller created and return
 * null when the value counts as undefined (NaN, empty string, anything but Yes or No,
 * DateTime.MinValue), and callers append only non-null results. The reading helpers catch parse
 * errors: empty or unparsable text yields a sentinel (NaN, Int16.MinValue, UInt16.MaxValue,
 * byte.MaxValue, UnDef, DateTime.MinValue). Floats and doubles are written in invariant culture
 * and read with a comma accepted as the decimal mark.
 */
using System;
using System.Xml;

using static A550.ZIV;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

namespace A550
{
    public static class myConverter
    {
        const string str_xml_Yes = "Yes";
        const string str_xml_No = "No";
        /// <summary>
        /// Matches the root element name that Brennstoff.getMessDatenXml creates.
        /// </summary>
        internal const string str_xml_BrennstoffInfo = "BrennstoffInfo";
        const string str_xml_Year = "Year";
        const string str_xml_Month = "Month";
        const string str_xml_Day = "Day";

        internal static XmlElement float_to_Element(XmlElement elem, float wert)
        {
            if (Single.IsNaN(wert)) return null; // wert nicht definiert
            // Invariant culture gives "1.5" whatever the device culture is.
            elem.InnerText = wert.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return elem;
        }

        internal static float string_to_float(string text)
        {
            float val = Single.NaN; // wenn Text = "" oder null
            if (!String.IsNullOrEmpty(text))
            {
                try
                {
                    // The comma swap turns "1,5" into 1.5. Text with both marks, such as
                    // "1,234.5", becomes "1.234.5", fails to parse and leaves NaN. The value is
                    // parsed as double and then narrowed to float.
                    val = (float)Convert.ToDouble(text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception) { }
            }
            return val;
        }

        internal static XmlElement double_to_Element(XmlElement elem, double wert)
        {
            if (Double.IsNaN(wert)) return null; // wert nicht definiert
            elem.InnerText = wert.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return elem;
        }

        internal static double string_to_double(string text)
        {
            double val = Double.NaN; // wenn Text = "" oder null
            if (!String.IsNullOrEmpty(text))
            {
                try
                {
                    // Same parsing as string_to_float, without the narrowing.
                    val = Convert.ToDouble(text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception) { }
            }
            return val;
        }

        internal static Int16 string_to_Int16(string text)
        {
            Int16 val = Int16.MinValue; // wenn Text = "" oder null
            if (!String.IsNullOrEmpty(text))
            {
                try
                {
                    // Parsed without a format provider, so the current culture applies;
                    // out-of-range text such as "40000" leaves Int16.MinValue.
                    val = Convert.ToInt16(text);
                }
                catch (Exception) { }
            }
            return val;
        }

        internal static UInt16 string_to_UInt16(string text)
        {
            UInt16 val = UInt16.MaxValue; // wenn Text = "" oder null
            if (!String.IsNullOrEmpty(text))
            {
                try
                {
                    // Negative or out-of-range text such as "-1" leaves UInt16.MaxValue.
                    val = Convert.ToUInt16(text);
                }
                catch (Exception) { }
            }
            return val;
        }

        internal static byte string_to_byte(string text)
        {
            byte val = byte.MaxValue; // wenn Text = "" oder null
            if (!String.IsNullOrEmpty(text))
            {
                try
                {
                    // Text such as "256" overflows and leaves 255, so a failed parse cannot be
                    // told apart from a stored 255.
                    val = Convert.ToByte(text);
                }
                catch (Exception) { }
            }
            return val;
        }

        internal static XmlElement string_to_Element(XmlElement elem, string wert)
        {
            // Null or empty text yields null, so the caller omits the element.
            if (String.IsNullOrEmpty(wert)) return null;
            elem.InnerText = wert;
            return elem;
        }

        internal static XmlElement YesNoUndef_to_Element(XmlElement elem, YesNoUndef wert)
        {
            switch (wert)
            {
                case YesNoUndef.Yes: elem.InnerText = str_xml_Yes; break;
                case YesNoUndef.No: elem.InnerText = str_xml_No; break;
                // UnDef and any other value yield null, so only Yes and No are ever written.
                default: return null;
            }
            return elem;
        }

        internal static YesNoUndef string_to_YesNoUndef(string text)
        {
            // Matching is case-sensitive; "yes", for example, gives UnDef.
            YesNoUndef ynUndDef = YesNoUndef.UnDef;
            if (!String.IsNullOrEmpty(text))
            {
                switch (text)
                {
                    case str_xml_Yes: ynUndDef = YesNoUndef.Yes; break;
                    case str_xml_No: ynUndDef = YesNoUndef.No; break;
                }
            }
            return ynUndDef;
        }

        internal static XmlNode DateTime_to_Element(XmlDocument doc, String nodeName, DateTime wert)
        {
            // MinValue yields null. Only Year, Month and Day children are written, so the time of
            // day is dropped.
            if (wert == DateTime.MinValue) return null; // Datum/Zeit nicht gesetzt
            XmlNode datetimeNode = doc.CreateElement(nodeName);
            XmlElement tmpElem = doc.CreateElement(str_xml_Year);
            tmpElem = string_to_Element(tmpElem, wert.Year.ToString());
            if (tmpElem != null)
                datetimeNode.AppendChild(tmpElem);
            tmpElem = doc.CreateElement(str_xml_Month);
            tmpElem = string_to_Element(tmpElem, wert.Month.ToString());
            if (tmpElem != null)
                datetimeNode.AppendChild(tmpElem);
            tmpElem = doc.CreateElement(str_xml_Day);
            tmpElem = string_to_Element(tmpElem, wert.Day.ToString());
            if (tmpElem != null)
                datetimeNode.AppendChild(tmpElem);
            return datetimeNode;
        }

        internal static DateTime string_to_DateTime(XmlNode node)
        {
            // Missing parts stay 0 and bad ones become Int16.MinValue; either makes the DateTime
            // constructor throw, and the catch returns MinValue. A node with only Year and Month
            // therefore reads as MinValue, matching the node that DateTime_to_Element omits for
            // MinValue.
            DateTime datetime = DateTime.MinValue;
            try
            {
                Int16 i;
                Int16 year = 0;
                Int16 month = 0;
                Int16 day = 0;
                XmlNodeList childNodes = node.ChildNodes;

                for (i = 0; i < childNodes.Count; i++)
                {
                    switch (childNodes[i].Name)
                    {
                        case str_xml_Year: year = string_to_Int16(childNodes[i].InnerText); break;
                        case str_xml_Month: month = string_to_Int16(childNodes[i].InnerText); break;
                        case str_xml_Day: day = string_to_Int16(childNodes[i].InnerText); break;
                    }
                }
                datetime = new DateTime(year, month, day);
            }
            catch (Exception) { }
            return datetime;
        }

        internal static UnitType getZIV_Unit(eEinheiten einheit)
        {
            // Only the cases with a return map to a ZIV unit. The cases ending in break, and any
            // value not listed, fall through to UNIT_NONE; UNIT_BAR, for example, gives UNIT_NONE.
            switch (einheit)
            {
                case eEinheiten.UNIT_BAR: break;
                case eEinheiten.UNIT_CFM: break;
                case eEinheiten.UNIT_CM2: return UnitType.UNIT_CM2;
                case eEinheiten.UNIT_DEG_C: return UnitType.UNIT_DEG_C;
                case eEinheiten.UNIT_DEG_F: break;
                case eEinheiten.UNIT_FT_MIN: break;
                case eEinheiten.UNIT_FT_S: break;
                case eEinheiten.UNIT_G_GJ: break;
                case eEinheiten.UNIT_G_KWH: break;
                case eEinheiten.UNIT_HPA: return UnitType.UNIT_HPA;
                case eEinheiten.UNIT_IN_HG: break;
                case eEinheiten.UNIT_IN_WC: break;
                case eEinheiten.UNIT_KG_KG: break;
                case eEinheiten.UNIT_KG_M3: break;
                case eEinheiten.UNIT_KPA: break;
                case eEinheiten.UNIT_KW: return UnitType.UNIT_KW;
                case eEinheiten.UNIT_L_H: break;
                case eEinheiten.UNIT_L_MIN: break;
                case eEinheiten.UNIT_L_S: break;
                case eEinheiten.UNIT_L_S_M2: break;
                case eEinheiten.UNIT_LBS_MMBTU: break;
                case eEinheiten.UNIT_LITER: break;
                case eEinheiten.UNIT_M_H2O: break;
                case eEinheiten.UNIT_M2: return UnitType.UNIT_M2;
                case eEinheiten.UNIT_M3: break;
                case eEinheiten.UNIT_M3_H: break;
                case eEinheiten.UNIT_M3_S: break;
                case eEinheiten.UNIT_MBAR: return UnitType.UNIT_MBAR;
                case eEinheiten.UNIT_METER: return UnitType.UNIT_METER;
                case eEinheiten.UNIT_MG: return UnitType.UNIT_MG;
                case eEinheiten.UNIT_MG_KWH: return UnitType.UNIT_MG_KWH;
                case eEinheiten.UNIT_MG_M3: return UnitType.UNIT_MG_M3;
                case eEinheiten.UNIT_MG_MJ: break;
                case eEinheiten.UNIT_MM_H2O: break;
                case eEinheiten.UNIT_MPS: return UnitType.UNIT_MPS;
                case eEinheiten.UNIT_NONE: return UnitType.UNIT_NONE;
                case eEinheiten.UNIT_PA: return UnitType.UNIT_PA;
                case eEinheiten.UNIT_PERCENT: return UnitType.UNIT_PERCENT;
                case eEinheiten.UNIT_PPM: return UnitType.UNIT_PPM;
                case eEinheiten.UNIT_PSI: break;
                case eEinheiten.UNIT_S_LITER: return UnitType.UNIT_S_LITER;
                case eEinheiten.UNIT_SECONDS: break;
                case eEinheiten.UNIT_VOL_PERCENT: return UnitType.UNIT_VOL_PERCENT;
                case eEinheiten.UNIT_W_M2_K: break;
            }
            return UnitType.UNIT_NONE;
        }
    }
}
