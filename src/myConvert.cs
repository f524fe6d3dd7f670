/*
 * Maps numeric codes and enum values of the measuring program to text shown to the user: fuel
 * names, unit strings and short parameter labels. All methods are stateless and, for values they
 * do not list, return an empty string or the generic fuel name instead of throwing. Two unit
 * lookups exist: getWertEinheit returns the bare symbol for a small set of units, while
 * get_Parametereinheit covers more units and wraps the symbol in square brackets for use as a
 * label.
 */
using A550;

namespace A550
{
    public static class myConvert
    {
        /// <summary>
        /// Resolves a fuel number to its name by looking up a string key in the TextManager. The
        /// numbers are not contiguous: 10 and every value outside 1 to 15 fall to the default case
        /// and yield the text stored under str_Brstf_Anderer.
        /// </summary>
        public static string get_Brennstoffname(int Brstf_ZIV_Nr)
        {
            TextManager textMan = TextManager.getTextManager();
            string name = string.Empty;
            switch (Brstf_ZIV_Nr)
            {
                case 1: name = textMan.GetString("str_Brstf_Heizoel_EL"); break;
                case 2: name = textMan.GetString("str_Brstf_Erdgas"); break;
                case 3: name = textMan.GetString("str_Brstf_Stadtgas"); break;
                case 4: name = textMan.GetString("str_Brstf_Kokereigas"); break;
                case 5: name = textMan.GetString("str_Brstf_Propan"); break;
                case 6: name = textMan.GetString("str_Brstf_Butan"); break;
                case 7: name = textMan.GetString("str_Brstf_Heizoel_S"); break;
                case 8: name = textMan.GetString("str_Brstf_Braunkohle"); break;
                case 9: name = textMan.GetString("str_Brstf_Steinkohle"); break;
                case 11: name = textMan.GetString("str_Brstf_Pellets"); break;
                case 12: name = textMan.GetString("str_Brstf_Rapsoel"); break;
                case 14: name = textMan.GetString("str_Brstf_Magerkohle"); break;
                case 13: name = textMan.GetString("str_Brstf_Holz"); break;
                case 15: name = textMan.GetString("str_Brstf_Briketts"); break;
                default: name = textMan.GetString("str_Brstf_Anderer"); break;
            }
            return name;
        }

        /// <summary>
        /// Returns the unit symbol without brackets, e.g. UNIT_HPA gives hPa; units not listed
        /// here, such as UNIT_BAR, give an empty string.
        /// </summary>
        public static string getWertEinheit(eEinheiten einheit)
        {
            string wert = "";

            switch (einheit)
            {
                case eEinheiten.UNIT_DEG_C: wert = "°C"; break;
                case eEinheiten.UNIT_DEG_F: wert = "°F"; break;
                case eEinheiten.UNIT_HPA: wert = "hPa"; break;
                case eEinheiten.UNIT_MG_M3: wert = "mg/m3"; break;
                case eEinheiten.UNIT_MG_KWH: wert = "mg/kWh"; break;
                case eEinheiten.UNIT_PA: wert = "Pa"; break;
                case eEinheiten.UNIT_PPM: wert = "ppm"; break;
                // Plain and volume percent share the same symbol, so callers cannot tell them
                // apart from the text alone.
                case eEinheiten.UNIT_PERCENT:
                case eEinheiten.UNIT_VOL_PERCENT: wert = "%"; break;
                case eEinheiten.UNIT_KG_KG: wert = "kg/kg"; break;
                case eEinheiten.UNIT_KG_M3: wert = "kg/m3"; break;
                case eEinheiten.UNIT_KW: wert = "kW"; break;
            }
            return wert;
        }

        /// <summary>
        /// gibt den Parameternamen des MRW zurück
        /// </summary>
        /// <param name="e_mrw"></param>
        /// <returns></returns>
        public static string get_Parametername(e_MRWert e_mrw)
        {
            // Most labels equal the enum name, but a few differ: luftzahl becomes Lambda,
            // Kondensatmenge becomes Cond, and Eta and Qa become ETA and QA. Values not listed
            // return an empty string.
            switch (e_mrw)
            {	// Messwerte
                case e_MRWert.CO2: return "CO2";
                case e_MRWert.COn: return "COn";
                case e_MRWert.COv: return "COv";
                case e_MRWert.COV: return "COV";
                case e_MRWert.Effc: return "Effc";
                case e_MRWert.Eta: return "ETA";
                case e_MRWert.GI: return "GI";
                case e_MRWert.H2: return "H2";
                case e_MRWert.Loss: return "Loss";
                case e_MRWert.luftzahl: return "Lambda";
                case e_MRWert.NO2n: return "NO2n";
                case e_MRWert.NO2v: return "NO2v";
                case e_MRWert.NOn: return "NOn";
                case e_MRWert.NOv: return "NOv";
                case e_MRWert.NOxn: return "NOxn";
                case e_MRWert.NOxv: return "NOxv";
                case e_MRWert.O2: return "O2";
                case e_MRWert.PD: return "PD";
                case e_MRWert.Qa: return "QA";
                case e_MRWert.SO2n: return "SO2n";
                case e_MRWert.SO2v: return "SO2v";
                case e_MRWert.TA: return "TA";
                case e_MRWert.Taup: return "Taup";
                case e_MRWert.TL: return "TL";
                case e_MRWert.Kondensatmenge: return "Cond";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// gibt die Parametereinheit des MRW zurück
        /// </summary>
        /// <param name="Unit"></param>
        /// <returns></returns>
        public static string get_Parametereinheit(eEinheiten Unit)
        {
            string wert;
            // Covers metric and imperial units; the inch units begin with a double quote used as
            // the inch sign, so UNIT_IN_HG gives "Hg.
            switch (Unit)
            {
                case eEinheiten.UNIT_BAR: wert = "bar"; break;
                case eEinheiten.UNIT_CFM: wert = "CFM"; break;
                case eEinheiten.UNIT_CM2: wert = "cm2"; break;
                case eEinheiten.UNIT_DEG_C: wert = "°C"; break;
                case eEinheiten.UNIT_DEG_F: wert = "°F"; break;
                case eEinheiten.UNIT_FT_MIN: wert = "ft/min"; break;
                case eEinheiten.UNIT_FT_S: wert = "ft/s"; break;
                case eEinheiten.UNIT_G_GJ: wert = "g/GJ"; break;
                case eEinheiten.UNIT_G_KWH: wert = "g/kWh"; break;
                case eEinheiten.UNIT_HPA: wert = "hPa"; break;
                case eEinheiten.UNIT_IN_HG: wert = "\"Hg"; break;
                case eEinheiten.UNIT_IN_WC: wert = "\"WC"; break;
                case eEinheiten.UNIT_KG_KG: wert = "kg/kg"; break;
                case eEinheiten.UNIT_KG_M3: wert = "kg/m3"; break;
                case eEinheiten.UNIT_KPA: wert = "kPa"; break;
                case eEinheiten.UNIT_KW: wert = "kW"; break;
                case eEinheiten.UNIT_L_H: wert = "l/h"; break;
                case eEinheiten.UNIT_L_MIN: wert = "l/min"; break;
                case eEinheiten.UNIT_L_S: wert = "l/s"; break;
                case eEinheiten.UNIT_L_S_M2: wert = "l/s*m2"; break;
                case eEinheiten.UNIT_LBS_MMBTU: wert = "lbs/mmBTU"; break;
                case eEinheiten.UNIT_LITER: wert = "l"; break;
                case eEinheiten.UNIT_M_H2O: wert = "m_H2O"; break;
                case eEinheiten.UNIT_M2: wert = "m2"; break;
                case eEinheiten.UNIT_M3: wert = "m3"; break;
                case eEinheiten.UNIT_M3_H: wert = "m3/h"; break;
                case eEinheiten.UNIT_M3_S: wert = "m3/s"; break;
                case eEinheiten.UNIT_MBAR: wert = "mbar"; break;
                case eEinheiten.UNIT_METER: wert = "m"; break;
                case eEinheiten.UNIT_MG: wert = "mg"; break;
                case eEinheiten.UNIT_MG_KWH: wert = "mg/kWh"; break;
                case eEinheiten.UNIT_MG_M3: wert = "mg/m3"; break;
                case eEinheiten.UNIT_MG_MJ: wert = "mg/MJ"; break;
                case eEinheiten.UNIT_MM_H2O: wert = "mm_H2O"; break;
                case eEinheiten.UNIT_MPS: wert = "m/s"; break;
                case eEinheiten.UNIT_PA: wert = "Pa"; break;
                case eEinheiten.UNIT_PERCENT: wert = "%"; break;
                case eEinheiten.UNIT_PPM: wert = "ppm"; break;
                case eEinheiten.UNIT_PSI: wert = "psi"; break;
                case eEinheiten.UNIT_S_LITER: wert = "sl"; break;
                case eEinheiten.UNIT_SECONDS: wert = "s"; break;
                case eEinheiten.UNIT_VOL_PERCENT: wert = "%"; break;
                case eEinheiten.UNIT_W_M2_K: wert = "W/(m2*°K)"; break;
                default: wert = string.Empty; break;
            }
            // Known units are wrapped in brackets, e.g. UNIT_PPM gives [ppm]; an unknown unit
            // stays an empty string rather than becoming [], so a label without a unit shows
            // nothing.
            if (!string.IsNullOrEmpty(wert))
                return "[" + wert + "]";
            else
                return wert;
        }
    }
}
