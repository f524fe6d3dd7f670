using  System;
using System.Xml;
using  System.Collections.Generic;
using Android.Content;
using System.Text;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Preferences;

namespace A550
{
    public class ZIV_Daten
    {
        /// <summary>
        /// Callback that maps one template marker such as "&lt;O2&gt;" to its display text; getText
        /// calls it once per marker found and treats an empty answer as "not filled", printing
        /// "----" in its place.
        /// </summary>
        delegate string string_Ident(string ident);

        #region :::::::::::::::::::::::::::::::: public types ::::::::::::::::::::::::::::::::

        #region public types ZIV_XML
        /// <summary>
        /// Implemented by the types that can render themselves as one XML element;
        /// ZivXml_Add_to_Node relies on it to append optional children and skips them when the
        /// instance or the returned node is null.
        /// </summary>
        public interface ZIV_XML
        {
            /// <summary>
            /// Builds an element named nodesName inside doc without attaching it to any parent; the
            /// implementations here return null when building fails, so the caller decides whether
            /// to append.
            /// </summary>
            XmlNode getNodeXML(XmlDocument doc, string nodesName);
        }
        #endregion
        /// <summary>
        /// Name constants for the single-start message; the class holds no state and only string
        /// constants.
        /// </summary>
        public static class SingleStartType
        {
            public const string thisName = "SingleStartType";
            public const string Version = "Version";
            public const string FuelId = "FuelId";
            public const string RequiredMeasurements = "RequiredMeasurements";
            public const string TransmissionId = "TransmissionId";
        }
        /// <summary>
        /// Name constants for the single-result message; getSingleResult writes the same names as
        /// string literals.
        /// </summary>
        public static class SingleResultType
        {
            public const string thisName = "SingleResultType";
            public const string Version = "Version";
            public const string Instrument = "Instrument";
            public const string Fireplace = "Fireplace";
            public const string TransmissionState = "TransmissionState";
            public const string ErrorText = "ErrorText";
            public const string TransmissionId = "TransmissionId";
        }

        /// <summary>
        /// Name constants for the transmission info message; constants only.
        /// </summary>
        public static class TransmissionInfoType
        {
            public const string thisName = "TransmissionInfoType";
            public const string Version = "Version";
            public const string TransmissionId = "TransmissionId";
        }
        /// <summary>
        /// Name constants for the transmission result message; constants only.
        /// </summary>
        public static class TransmissionResultType
        {
            public const string thisName = "TransmissionResultType";
            public const string Version = "Version";
            public const string Instrument = "Instrument";
            public const string TransmissionState = "TransmissionState";
            public const string ErrorText = "ErrorText";
            public const string TransmissionId = "TransmissionId";
        }

        #region public types PcToInstrument
        /// <summary>
        /// Name constants for data sent from the PC side to the instrument; it holds no instance
        /// data despite being a non-static class.
        /// </summary>
        public class PcToInstrumentType
        {
            public const string Version = "Version";
            public const string Control = "Control";
            public const string Customer = "Customer";
            public const string Tester = "Tester";
            public const string TransmissionId = "TransmissionId";

        }
        #endregion

        #region public types InstrumentToPc
        /// <summary>
        /// Plain data holder for an instrument-to-PC reply; it has no XML rendering of its own.
        /// </summary>
        public class InstrumentToPcType
        {
            public string Version;
            public InstrumentType Instrument;
            public CustomerType Customer;
            /// <summary>
            /// Uses the same ZIV.TransmissionStateType that TransmissionState_Add_to_Node writes as
            /// STATE_ERROR, STATE_OK or STATE_PENDING.
            /// </summary>
            public ZIV.TransmissionStateType TransmissionState;
            public string ErrorText;
            public string TransmissionId;

        }
        #endregion

        #region public types InstrumentInfo
        /// <summary>
        /// Plain data holder for an instrument info reply, a subset of InstrumentToPcType without
        /// customer data.
        /// </summary>
        public class InstrumentInfoType
        {
            public string Version;
            public InstrumentType Instrument;
            public ZIV.TransmissionStateType TransmissionState;
            public string ErrorText;
        }
        #endregion

        #region public types InstrumentType
        /// <summary>
        /// Describes the measuring instrument: identity and capacity values preset by the
        /// constructor, plus counters and identity fields that readData overwrites from channels
        /// 11, 12, 13 and 15 to 19.
        /// </summary>
        public class InstrumentType : ZIV_XML
        {
            public string Manufacturer;
            /// <summary>
            /// The field initializer runs before the constructor body, which replaces this value,
            /// so the initial text is never seen.
            /// </summary>
            public string Type = "Type";
            public string SerialNumber;
            public string Certifications;
            public string Properties;
            public DateTime LastCheckDate;
            public string TestCenter;
            /// <summary>
            /// The Max* values are capacity limits; MaxNumFireplaces is overwritten by channel 17,
            /// the others keep their constructor defaults in the shown code.
            /// </summary>
            public uint MaxNumCustomers;
            public uint MaxNumFireplaces;
            public uint MaxNumTesters;
            public uint MaxNumMeasurements;
            public uint CustomerIdLength;
            public uint FireplaceIdLength;

            /// <summary>
            /// Counters reported by the instrument: channel 15 sets NumMeasurements, 16
            /// NumFireplaces and 18 NumCustomers.
            /// </summary>
            public uint NumCustomers;
            public uint NumFireplaces;
            public uint NumTesters;
            public uint NumMeasurements;
            public DateTime LastMeasurementDate;
            public uint SelectedTester;
            public bool TimeValid;

            /// <summary>
            /// Preloads defaults so that an instrument that never reported still serializes.
            /// SerialNumber starts empty and therefore stays out of the XML until channel 12 or an
            /// online snapshot fills it.
            /// </summary>
            public InstrumentType ()
            {
                Manufacturer = "Galbeno";
                Type = "A 550";
                SerialNumber = "";
                Certifications = "VDI 4206-1, EN 50379-2, VDI 4206-4";
                Properties = "PROP_CUST_NUMBER PROP_CUST_NAME PROP_INST_NUMBER PROP_ERASE PROP_SINGLE PROP_CUST_DB";
                LastCheckDate = new DateTime(2000, 1, 1);
                TestCenter = "NEU";
                MaxNumCustomers = 1000;
                MaxNumFireplaces = 1000;
                MaxNumTesters = 0;
                MaxNumMeasurements = 1000;
                CustomerIdLength = 16;
                FireplaceIdLength = 0;

                NumCustomers = 0;
                NumFireplaces = 0;
                NumTesters = 0;
                NumMeasurements = 0;
                LastMeasurementDate = new DateTime(2000, 1, 1);
                SelectedTester = 0;

                // TimeValid is never changed in the shown code, so the XML always carries "true"
                // unless another part of the program sets it.
                TimeValid = true;
            }

            /// <summary>
            /// Fills Texte_BS.InstrumentTypeText by plain string replacement of &lt;type&gt;,
            /// &lt;S_Nr&gt; and &lt;KalD&gt;. Unlike getText it leaves any other marker untouched
            /// and never drops a line; the date uses the current culture's short date format.
            /// </summary>
            public string getText()
            {
                string retString = Texte_BS.InstrumentTypeText;

                string text = retString.Replace("<type>", Type);
                text = text.Replace("<S_Nr>", SerialNumber.ToString());
                text = text.Replace("<KalD>", LastCheckDate.ToShortDateString());
                return text;
            }

            /// <summary>
            /// Interface entry point; it passes STATE_NONE, so no TransmissionState child is
            /// written.
            /// </summary>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                return getNodeXML(doc, nodesName, ZIV.TransmissionStateType.STATE_NONE);
            }
            /// <summary>
            /// Writes the instrument fields in a fixed order. Empty strings are skipped, the uint
            /// counters are always written because they are never NaN (a zero count gives "0"), the
            /// dates are skipped only when equal to DateTime.MinValue, and TimeValid always appears
            /// as "true" or "false".
            /// </summary>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName, ZIV.TransmissionStateType state)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    string_Add_to_Node(doc, out_node, "Manufacturer", Manufacturer);
                    string_Add_to_Node(doc, out_node, "Type", Type);
                    string_Add_to_Node(doc, out_node, "SerialNumber", SerialNumber);
                    string_Add_to_Node(doc, out_node, "Certifications", Certifications);
                    string_Add_to_Node(doc, out_node, "Properties", Properties);
                    Date_Add_to_Node(doc, out_node, "LastCheckDate", LastCheckDate);
                    string_Add_to_Node(doc, out_node, "TestCenter", TestCenter);
                    // uint values convert implicitly to double for the shared helper; whole
                    // numbers print without decimals, for example 1000 as "1000".
                    double_Add_to_Node(doc, out_node, "MaxNumCustomers", MaxNumCustomers);
                    double_Add_to_Node(doc, out_node, "MaxNumFireplaces", MaxNumFireplaces);
                    double_Add_to_Node(doc, out_node, "MaxNumTesters", MaxNumTesters);
                    double_Add_to_Node(doc, out_node, "MaxNumMeasurements", MaxNumMeasurements);
                    double_Add_to_Node(doc, out_node, "CustomerIdLength", CustomerIdLength);
                    double_Add_to_Node(doc, out_node, "FireplaceIdLength", FireplaceIdLength);

                    double_Add_to_Node(doc, out_node, "NumCustomers", NumCustomers);
                    double_Add_to_Node(doc, out_node, "NumFireplaces", NumFireplaces);
                    double_Add_to_Node(doc, out_node, "NumTesters", NumTesters);
                    double_Add_to_Node(doc, out_node, "NumMeasurements", NumMeasurements);
                    Date_Add_to_Node(doc, out_node, "LastMeasurementDate", LastMeasurementDate);
                    double_Add_to_Node(doc, out_node, "SelectedTester", SelectedTester);
                    bool_Add_to_Node(doc, out_node, "TimeValid", TimeValid);

                    // getInstrumentInfo passes its state through here; STATE_NONE keeps the
                    // TransmissionState element out entirely.
                    if (state != ZIV.TransmissionStateType.STATE_NONE)
                        TransmissionState_Add_to_Node(doc, out_node, state);

                }
                catch (Exception Ex)
                {
                    // Any failure discards the partly built element; callers see null and leave
                    // the Instrument child out instead of attaching half of it.
                    out_node = null;
                    string text = Ex.Message;
                    string extext = Ex.ToString();
                    int i = 0;  i++;    // zum Testen, damit man die Exception sehen kann
                }
                return out_node;
            }
        }
        #endregion

        #region public types MeasValueType
        /// <summary>
        /// One measured or derived value with its unit, averaging mode, error and optional
        /// uncertainty. NaN in EvaluationValue means "no value": the XML helpers skip it and
        /// ToString shows "---".
        /// </summary>
        public class MeasValueType
        {
            public ZIV.UnitType Unit;
            public ZIV.AvgType Average;
            public ZIV.ErrorType Error;
            /// <summary>
            /// Stays NaN unless a block reader sets it; readZivRxData_QaAvgOilGas sets 1 for
            /// Q_Flue_Avg, which switches on the extra Uncertainty and EvaluationValue attributes
            /// in MeasValueType_to_Element.
            /// </summary>
            public double Uncertainty;
            public double EvaluationValue;

            public MeasValueType()
            {
                clear();
            }
            /// <summary>
            /// Starts empty with only the averaging mode set; the value itself remains NaN until
            /// assigned.
            /// </summary>
            public MeasValueType(ZIV.AvgType avg)
            {
                clear();
                Average = avg;
            }
            /// <summary>
            /// Used for values converted from MessRechenWert and for points values; Average stays
            /// AVG_NONE and Uncertainty stays NaN, so neither attribute is written for them.
            /// </summary>
            public MeasValueType(double value, ZIV.UnitType unit)
            {
                clear();
                EvaluationValue = value;
                Unit = unit;
            }
            /// <summary>
            /// Resets to the empty state: no unit, no averaging, no error and NaN for both numbers.
            /// Every constructor starts here, so a new instance is skipped by the XML helpers until
            /// EvaluationValue is set.
            /// </summary>
            void clear()
            {
                Unit = ZIV.UnitType.UNIT_NONE;
                Average = ZIV.AvgType.AVG_NONE;
                Error = ZIV.ErrorType.ERR_NONE;
                Uncertainty = EvaluationValue = double.NaN;
            }

            /// <summary>
            /// Display label for Unit. UNIT_PERCENT and UNIT_VOL_PERCENT both give "%", and any
            /// unit not listed, including UNIT_NONE, gives an empty label.
            /// </summary>
            public string s_Einheit
            {
                get
                {
                    string s;
                    switch (Unit)
                    {
                        case ZIV.UnitType.UNIT_DEG_C: s = "°C"; break;
                        case ZIV.UnitType.UNIT_HPA: s = "hPa"; break;
                        case ZIV.UnitType.UNIT_MBAR: s = "mbar"; break;
                        case ZIV.UnitType.UNIT_MG_M3: s = "mg/m3"; break;
                        case ZIV.UnitType.UNIT_MG_KWH: s = "mg/kWh"; break;
                        case ZIV.UnitType.UNIT_PA: s = "Pa"; break;
                        case ZIV.UnitType.UNIT_PPM: s = "ppm"; break;
                        case ZIV.UnitType.UNIT_PERCENT: s = "%"; break;
                        case ZIV.UnitType.UNIT_POINTS: s = "points"; break;
                        case ZIV.UnitType.UNIT_VOL_PERCENT: s = "%"; break;
                        case ZIV.UnitType.UNIT_M2: s = "m2"; break;
                        case ZIV.UnitType.UNIT_CM2: s = "cm2"; break;
                        case ZIV.UnitType.UNIT_MPS: s = "m/s"; break;
                        case ZIV.UnitType.UNIT_KW: s = "kW"; break;
                        case ZIV.UnitType.UNIT_METER: s = "m"; break;
                        default: s = string.Empty; break;
                    }
                    return s;
                }
            }

            /// <summary>
            /// Formats value and label separated by one space, using the current culture's number
            /// format. Example: 21.3 with UNIT_VOL_PERCENT gives "21.3 %"; with UNIT_NONE the text
            /// ends in a trailing space; a NaN value with UNIT_PPM gives "--- ppm".
            /// </summary>
            public override string ToString()
            {
                string s;
                if (double.IsNaN(EvaluationValue))
                    s = "---";
                else
                    s = EvaluationValue.ToString();
                return s + " " + s_Einheit;
            }
        }
        #endregion

        #region public types AddressType
        /// <summary>
        /// Postal and contact data. clear sets every field to the empty string, so a fresh address
        /// renders as an element without children, which is still appended by its parent.
        /// </summary>
        public class AddressType : ZIV_XML
        {
            public string Name;
            public string Company;
            public string Street;
            public string Postcode;
            public string City;
            public string Country;
            public string Telephone;
            public string Fax;
            public string Email;

            public AddressType()
            {
                clear();
            }

            /// <summary>
            /// Resets all nine fields to string.Empty in one chained assignment; the constructor
            /// relies on it so no field is ever null after construction.
            /// </summary>
            public void clear()
            {
                Email = Fax = Telephone = Country = City = Postcode = Street = Company = Name = string.Empty;
            }

            /// <summary>
            /// Each field becomes a child only when non-empty, so the order is fixed while the
            /// content varies. readData fills Name, from channel 24 for the customer and from
            /// channel 26 for the fireplace.
            /// </summary>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    string_Add_to_Node(doc, out_node, "Name", Name);
                    string_Add_to_Node(doc, out_node, "Company", Company);
                    string_Add_to_Node(doc, out_node, "Street", Street);
                    string_Add_to_Node(doc, out_node, "Postcode", Postcode);
                    string_Add_to_Node(doc, out_node, "City", City);
                    string_Add_to_Node(doc, out_node, "Country", Country);
                    string_Add_to_Node(doc, out_node, "Telephone", Telephone);
                    string_Add_to_Node(doc, out_node, "Fax", Fax);
                    string_Add_to_Node(doc, out_node, "Email", Email);
                }
                catch (Exception Ex)
                {
                    out_node = null;
                    string text = Ex.Message;
                    string extext = Ex.ToString();
                    int i = 0; i++;    // zum Testen, damit man die Exception sehen kann

                }
                return out_node;
            }
        }
        #endregion   
        /// <summary>
        /// Boiler and burner details, filled by the parameter block readers (channels 110 to 114)
        /// and by the heating check (channel 110).
        /// </summary>
        public class BoilerType : ZIV_Daten.ZIV_XML
        {
            public string BoilerManufacturer;
            public string s_BoilerType;
            /// <summary>
            /// Year as reported by channel 112; only values from 1900 to 2200 reach the XML.
            /// </summary>
            public uint BoilerYear;
            /// <summary>
            /// Taken over as received from channel 110; only its number is serialized.
            /// </summary>
            public MeasValueType BoilerPower;
            public string BurnerManufacturer;
            public string BurnerType;
            public string InstallationType;
            public string BurnerDesign;
            public string FireplaceType;
            public string AirDuct;

            /// <summary>
            /// Starts from the cleared state, so BoilerPower is null and the year is 0 until a
            /// parameter block arrives.
            /// </summary>
            public BoilerType ()
            {
                clear();
            }

            /// <summary>
            /// Resets year to 0 and power to null, both of which keep those children out of the
            /// XML, and empties the text fields in one chained assignment.
            /// </summary>
            public void clear()
            {
                BoilerPower = null;
                BoilerYear = 0;
                AirDuct = FireplaceType = BurnerDesign = InstallationType = BurnerType = BurnerManufacturer = s_BoilerType = string.Empty;
            }

            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    string_Add_to_Node(doc, out_node, "BoilerManufacturer", BoilerManufacturer);
                    string_Add_to_Node(doc, out_node, "BoilerType", s_BoilerType);
                    // The year is written only in the range 1900 to 2200 inclusive; the cleared
                    // value 0 and any out-of-range value from channel 112 are left out.
                    if(BoilerYear >= 1900 && ! (BoilerYear > 2200))
                        double_Add_to_Node(doc, out_node, "BoilerYear", BoilerYear);
                    // Only the bare number is written, without the unit or averaging attributes
                    // that MeasValueType_Add would add.
                    if (BoilerPower != null)
                        double_Add_to_Node(doc, out_node, "BoilerPower", BoilerPower.EvaluationValue);

                    string_Add_to_Node(doc, out_node, "BurnerManufacturer", BurnerManufacturer);
                    string_Add_to_Node(doc, out_node, "BurnerType", BurnerType);
                    string_Add_to_Node(doc, out_node, "InstallationType", InstallationType);
                    string_Add_to_Node(doc, out_node, "BurnerDesign", BurnerDesign);
                    string_Add_to_Node(doc, out_node, "FireplaceType", FireplaceType);
                    string_Add_to_Node(doc, out_node, "AirDuct", AirDuct);
                }
                catch (Exception Ex)
                {
                    out_node = null;
                    string text = Ex.Message;
                    string extext = Ex.ToString();

                }
                return out_node;
            }
        }
 
        /// <summary>
        /// Kind of block last seen by readData. The uint_wert of each channel-20 record selects it:
        /// 1 to 9 map to OilGasMeasType through Heizungs_Check in declaration order, and any other
        /// value to Keine.
        /// </summary>
        public enum Messungsart
        {
            Keine,
            OilGasMeasType,
            AbgaswegeMessung,
            RingspaltMessung,
            QA_MittelwertMessung,
            CO_MittelwertMessung,
            Anlagenparameter,
            HolzfeuchteMessung,
            Vier_Pa_Test,
            Heizungs_Check,
        };

        #region public types FuelType
        /// <summary>
        /// Fuel description with its combustion constants. The numeric constants start as NaN so
        /// that those never received are skipped in the XML and, where doubleToString formats them,
        /// shown as "----".
        /// </summary>
        public class FuelType : ZIV_XML
        {
            public string Name;
            /// <summary>
            /// Derived from the fuel id by the int constructor, or set directly by the
            /// three-argument constructor; AggregateType_to_Element writes it by name.
            /// </summary>
            public ZIV.AggregateType Aggregate;
            public double A2;
            public double B;
            public double CO2Max;
            public double O2Ref;
            public double Lhv;
            public double Uhv;
            public double V_AirDry;
            public double V_FlueDry;
            public double V_FlueWet;
            public double M_H2o;
            /// <summary>
            /// Written as the FuelId attribute; FUEL_NONE means no fuel has been chosen yet.
            /// </summary>
            public ZIV.FuelIdType FuelIdType;


            /// <summary>
            /// Starts cleared: FUEL_NONE, no name and NaN constants.
            /// </summary>
            public FuelType()
            {
                clear();
            }
            public FuelType(Brstf br)
            {
            }

            /// <summary>
            /// Builds a fuel from explicit id, name and aggregate; the constants remain NaN.
            /// </summary>
            public FuelType(ZIV.FuelIdType fuelId, string name, ZIV.AggregateType aggregate)
            {
                clear();
                FuelIdType = fuelId;
                Name = name;
                Aggregate = aggregate;
            }
            /// <summary>
            /// Builds a fuel from a numeric fuel number by casting it to ZIV.FuelIdType, so the
            /// number must match that enum's values. The aggregate state is derived from the id,
            /// ids not listed keep Aggregate at the enum's default value, and the name comes from
            /// myConvert.get_Brennstoffname.
            /// </summary>
            public FuelType(int BrstfNr)
            {
                clear();
                FuelIdType = (ZIV.FuelIdType)BrstfNr;
                switch (FuelIdType)
                {
                    case ZIV.FuelIdType.FUEL_BRIQUETTES: Aggregate = ZIV.AggregateType.AGGR_SOLID_FOSSILE; break;
                    case ZIV.FuelIdType.FUEL_BROWN_COAL: Aggregate = ZIV.AggregateType.AGGR_SOLID_FOSSILE; break;
                    case ZIV.FuelIdType.FUEL_BUTANE: Aggregate = ZIV.AggregateType.AGGR_GAS; break;
                    case ZIV.FuelIdType.FUEL_CITY_GAS: Aggregate = ZIV.AggregateType.AGGR_GAS; break;
                    case ZIV.FuelIdType.FUEL_COKE_GAS: Aggregate = ZIV.AggregateType.AGGR_GAS; break;
                    case ZIV.FuelIdType.FUEL_HARD_COAL: Aggregate = ZIV.AggregateType.AGGR_SOLID_FOSSILE; break;
                    case ZIV.FuelIdType.FUEL_HEAVY_OIL: Aggregate = ZIV.AggregateType.AGGR_LIQUID; break;
                    case ZIV.FuelIdType.FUEL_LEAN_COAL: Aggregate = ZIV.AggregateType.AGGR_SOLID_FOSSILE; break;
                    case ZIV.FuelIdType.FUEL_LIGHT_OIL: Aggregate = ZIV.AggregateType.AGGR_LIQUID; break;
                    case ZIV.FuelIdType.FUEL_NAT_GAS: Aggregate = ZIV.AggregateType.AGGR_GAS; break;
                    // FUEL_NONE has no statement of its own and falls through to the pellets
                    // branch, so it gets AGGR_SOLID_BIO.
                    case ZIV.FuelIdType.FUEL_NONE:
                    case ZIV.FuelIdType.FUEL_PELLETS: Aggregate = ZIV.AggregateType.AGGR_SOLID_BIO; break;
                    case ZIV.FuelIdType.FUEL_PROPANE: Aggregate = ZIV.AggregateType.AGGR_GAS; break;
                    case ZIV.FuelIdType.FUEL_RAPE_OIL: Aggregate = ZIV.AggregateType.AGGR_LIQUID; break;
                    case ZIV.FuelIdType.FUEL_WOOD: Aggregate = ZIV.AggregateType.AGGR_SOLID_BIO; break;
                }

                // The name lookup uses the original number, not the cast enum value.
                Name = myConvert.get_Brennstoffname(BrstfNr);

            }
            /// <summary>
            /// Sets FUEL_NONE and all ten constants to NaN; Name and Aggregate are not touched.
            /// </summary>
            void clear()
            {
                FuelIdType = ZIV.FuelIdType.FUEL_NONE;  // ist noch nicht auf dem Instrument ausgewählt worden
                A2 = B = CO2Max = O2Ref = Lhv = Uhv = V_AirDry = V_FlueDry = V_FlueWet = M_H2o = double.NaN;
            }

            /// <summary>
            /// Renders Texte_BS.FuelTypeText through getText, resolving each marker with
            /// get_ersatztext.
            /// </summary>
            public string getText_BS()
            {                
                string_Ident ident = get_ersatztext;
                return getText(Texte_BS.FuelTypeText, ident);
            }

            /// <summary>
            /// Resolves one fuel marker. A2, B, CO2Max and O2Ref are formatted directly with fixed
            /// decimals, for example CO2Max 15.4 gives "15.4 %", so a NaN value prints the
            /// culture's NaN text. The heating values and volumes go through doubleToString, which
            /// turns NaN into "----". Unknown markers return empty, which getText replaces with
            /// "----".
            /// </summary>
            string get_ersatztext(string marker)
            {
                string ret = string.Empty;
                switch (marker)
                {
                    case "<name>": ret = Name;  break;
                    case "<Aggregate>": ret = Aggregate.ToString(); break;
                    case "<A2>": ret = A2.ToString("F2"); break;
                    case "<B>": ret = B.ToString("F3"); break;
                    case "<CO2Max>": ret = CO2Max.ToString("F1") + " %"; break;
                    case "<O2Ref>": ret = O2Ref.ToString("F1") + " %"; break;
                    case "<Lhv>": ret = doubleToString(Lhv); break;
                    case "<Uhv>": ret = doubleToString(Uhv); break;
                    case "<V_AirDry>": ret = doubleToString(V_AirDry); break;
                    case "<V_FlueDry>": ret = doubleToString(V_FlueDry); break;
                    case "<V_FlueWet>": ret = doubleToString(V_FlueWet); break;
                    case "<M_H2o>": ret = doubleToString(M_H2o); break;
                }
                return ret;
            }

 

            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);

                    // The fuel id goes into an attribute rather than a child, using the text from
                    // ZIV.FuelIdType_ToString.
                    XmlAttribute attribut = doc.CreateAttribute("FuelId");
                    attribut.Value = ZIV.FuelIdType_ToString(FuelIdType);
                    ((XmlElement)out_node).SetAttributeNode(attribut);

                    string_Add_to_Node(doc, out_node, "Name", Name);

                    // AggregateType_to_Element returns null for an aggregate its switch does not
                    // cover, in which case no Aggregate child is added.
                    XmlElement epl_child = doc.CreateElement("Aggregate");
                    epl_child = AggregateType_to_Element(epl_child, Aggregate);
                    if (epl_child != null)
                        out_node.AppendChild(epl_child);

                    // NaN constants are skipped by double_Add_to_Node, so only constants actually
                    // received appear, in this fixed order.
                    double_Add_to_Node(doc, out_node, "A2", A2);
                    double_Add_to_Node(doc, out_node, "B", B);
                    double_Add_to_Node(doc, out_node, "CO2Max", CO2Max);
                    double_Add_to_Node(doc, out_node, "O2Ref", O2Ref);
                    double_Add_to_Node(doc, out_node, "Lhv", Lhv);
                    double_Add_to_Node(doc, out_node, "Uhv", Uhv);
                    double_Add_to_Node(doc, out_node, "V_AirDry", V_AirDry);
                    double_Add_to_Node(doc, out_node, "V_FlueDry", V_FlueDry);
                    double_Add_to_Node(doc, out_node, "V_FlueWet", V_FlueWet);
                    double_Add_to_Node(doc, out_node, "M_H2o", M_H2o);
                }
                catch (Exception Ex)
                {
                    out_node = null;
                    string text = Ex.Message;
                    string extext = Ex.ToString();
                    int i = 0; i++;    // zum Testen, damit man die Exception sehen kann
                }
                return out_node;
            }
        }
        #endregion

        #region public types FireplaceType
        /// <summary>
        /// One heating installation with its address, fuel, boiler and the measurement objects that
        /// readData creates on demand; the measurement fields stay null until a matching block
        /// arrives.
        /// </summary>
        public class FireplaceType : ZIV_XML
        {
            public ZIV.FireplaceIdType FireplaceId;
            public ZIV.RequiredMeasurementsType RequiredMeasurements;
            /// <summary>
            /// Set by channel 27 and always written as an attribute, even when it is 0.
            /// </summary>
            public int FireplaceNumber;
            public AddressType Address;
            public string InstallPlace;
            public FuelType Fuel;
            /// <summary>
            /// A separate fuel id field; the XML uses Fuel.FuelIdType instead.
            /// </summary>
            public ZIV.FuelIdType FuelID;
            public TesterType Tester;

            /// <summary>
            /// Created with the instance, unlike the measurement objects; the heating-check path in
            /// readData passes it to its reader without a null test.
            /// </summary>
            public BoilerType Boiler = new BoilerType();
            public OilGasMeasType OilGasMeasurement;
            public SolidMeasType SolidMeasurement;
            public FourPaMeasType FourPaMeasurement;
            public HeatingCheckType HeatingCheck;
            public VisualInspectionType VisualInspection;
            
            /// <summary>
            /// Takes the starting fuel from the global Konfiguration.singleStart.fuelId through
            /// ZIV.getFuel, so the fuel configured at construction time is the default until
            /// readData or the online path replaces it.
            /// </summary>
            public FireplaceType()
            {
                Fuel = ZIV.getFuel(Konfiguration.singleStart.fuelId);
                Address = new AddressType();
            }
            /// <summary>
            /// Has an empty body; CustomerType.clear calls it, so clearing a customer leaves the
            /// fireplace contents as they are.
            /// </summary>
            public void clear()
            {
                
            }

            /// <summary>
            /// Writes the FireplaceNumber attribute, always present because an int never formats
            /// empty (0 gives "0"), then each child through ZivXml_Add_to_Node, which skips null
            /// members. Tester, InstallPlace and VisualInspection are not written by this method.
            /// </summary>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    add_Attribute_to_Element(doc, (XmlElement)out_node, "FireplaceNumber", FireplaceNumber.ToString());

                    ZivXml_Add_to_Node(doc, out_node, "Address", Address);
                    ZivXml_Add_to_Node(doc, out_node, "Fuel", Fuel);
                    ZivXml_Add_to_Node(doc, out_node, "Boiler", Boiler);
                    ZivXml_Add_to_Node(doc, out_node, "OilGasMeasurement", OilGasMeasurement);
                    ZivXml_Add_to_Node(doc, out_node, "SolidMeasurement", SolidMeasurement);
                    ZivXml_Add_to_Node(doc, out_node, "FourPaMeasurement", FourPaMeasurement);
                    ZivXml_Add_to_Node(doc, out_node, "HeatingCheck", HeatingCheck);
                }
                catch (Exception Ex)
                {
                    out_node = null;
                    string text = Ex.Message;
                    string extext = Ex.ToString();

                }
                return out_node;
            }


            /// <summary>
            /// Unterparameter onlineWerte aus dem AXI-Protokoll analysieren. Das sind die Messwerte in TL, TA, CO, NO usw...
            /// </summary>
            /// <param name="doc"></param>
            /// <param name="nodesName"></param>
            /// <param name="onlineWerte"></param>
            /// <returns></returns>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName, OnlineWerte[] onlineWerte)
            {
                // Builds the fireplace element for a multipoint online result: each non-null entry
                // of onlineWerte becomes one OilGasMeasType whose BurnerStage is its index.
                // onlineWerte must not be null, since it is read before the try block. Example:
                // entries [a, null, c] give two measurements with stages 0 and 2.
                XmlNode out_node = null;
                OilGasMeasType[] oilGasMeasurement = new OilGasMeasType[onlineWerte.Length];

                // die vom AXI übertragenen Messwerte in ein MessRechenWert eintragen             
                for(uint i = 0; i < onlineWerte.Length; i++)
                {
                    if(onlineWerte[i] != null)
                    {
                        oilGasMeasurement[i] = new OilGasMeasType(onlineWerte[i]);
                        // The index becomes the stage; the null check above leaves gaps in the
                        // array for missing stages.
                        oilGasMeasurement[i].BurnerStage = i;
                    }
                }

                try
                {
                    out_node = doc.CreateElement(nodesName);
                    // The attribute is written first so it appears on the element before any
                    // children.
                    add_Attribute_to_Element(doc, (XmlElement)out_node, "FireplaceNumber", FireplaceNumber.ToString());

                    // Inhalt des ganzen Paketes: Nur einmal vorhanden
                    ZivXml_Add_to_Node(doc, out_node, "Address", Address);

                    // The first non-null entry decides the fuel. The existing Fuel is replaced
                    // only when it is missing or its id differs from that entry's Brstf_Nr, so a
                    // fuel set from the configuration survives when the ids agree.
                    for (uint i = 0; i < onlineWerte.Length; i++)
                    {
                        if (onlineWerte[i] != null)
                        {
                            if(Fuel == null || Fuel.FuelIdType != (ZIV.FuelIdType)onlineWerte[i].Brstf_Nr)
                                Fuel = new FuelType(onlineWerte[i].Brstf_Nr);
                            break;
                        }
                    }
                    
                    // Written once for the whole package, before the per-stage measurements.
                    ZivXml_Add_to_Node(doc, out_node, "Fuel", Fuel);

                    // das Paket mit BurnerStage: Mehrfach vorhanden
                    for (uint i = 0; i < onlineWerte.Length; i++)
                    {
                        // Null slots are skipped; each stage becomes its own OilGasMeasurement
                        // child in index order. Stage 0 carries no BurnerStage child, because
                        // OilGasMeasType.getNodeXML writes it only when above zero.
                        if (oilGasMeasurement[i] == null)
                            continue;
                        // A measurement whose timestamp is not after year 1900 comes back as an
                        // empty element and is still appended.
                        XmlNode ON = oilGasMeasurement[i].getNodeXML(doc, "OilGasMeasurement");
                        if (ON != null)
                        {
                            out_node.AppendChild(ON);
                        }
                    }
                }
                catch (Exception Ex)
                {
                    out_node = null;
                    string text = Ex.Message;
                    string extext = Ex.ToString();
                }
                return out_node;
            }


        }
        #endregion

        #region public types OilGasMeasType
        /*
        * CO2 Dil [ppm] Bezug 10%
        * CO2 Norm [ppm] Bezug 0%
        * CO2 Norm mg/kWh
        * CO2 max [ppm] Bezug 0 %
        * EhfCO Dil 
        * EhfCO Norm
        * EhfCO Norm mg/kWh
        * Ehf COCO2 Dil
        * Ehf COCO2 Norm
        * Ehf COCO2 Norm mg/kWh

        */
        public class OilGasMeasType : ZIV_XML
        {
            /// <summary>
            /// Date and Time are kept apart; Date_Time joins them by adding their tick counts and
            /// is what getNodeXML tests before writing any content.
            /// </summary>
            public DateTime Date;
            public TimeSpan Time;
            /// <summary>
            /// Stage index assigned by FireplaceType.getNodeXML for online data; 0 is never
            /// written.
            /// </summary>
            public uint BurnerStage;
            /// <summary>
            /// Not written by getNodeXML and not filled by the readers shown here.
            /// </summary>
            public double O2Ref;
            public MeasValueType O2;
            public MeasValueType Lambda;

            public MeasValueType CO2;
            /// <summary>
            /// The emission arrays are indexed by unit through setEmissionsWert: slot 0 holds ppm,
            /// 1 mg/m3 and 2 mg/kWh. The _Dil arrays have only two slots, so a diluted value in
            /// mg/kWh is dropped.
            /// </summary>
            public MeasValueType[] CO_Dil = new MeasValueType[2];
            public MeasValueType[] CO_Norm = new MeasValueType[3];
            public MeasValueType[] NO_Dil = new MeasValueType[2];
            public MeasValueType[] NO_Norm = new MeasValueType[3];
            public MeasValueType[] NO2_Dil = new MeasValueType[2];
            public MeasValueType[] NO2_Norm = new MeasValueType[3];
            public MeasValueType[] NOx_Dil = new MeasValueType[2];
            public MeasValueType[] NOx_Norm = new MeasValueType[3];
            public MeasValueType[] SO2_Dil = new MeasValueType[2];
            public MeasValueType[] SO2_Norm = new MeasValueType[3];
            public MeasValueType T_Air;
            public MeasValueType T_Flue;
            public MeasValueType Q_Flue;
            public MeasValueType Efficiency;
            public MeasValueType T_Dew;
            /// <summary>
            /// Indexed by setDruckWert: slot 0 holds Pa, 1 hPa and 2 mbar.
            /// </summary>
            public MeasValueType[] P_Draft = new MeasValueType[3];

            /// <summary>
            /// Values of the exhaust-path block read by readZivRxData_Abgaswege; kept apart from
            /// the flue-gas values of the same channels.
            /// </summary>
            public MeasValueType O2_Exh;
            public MeasValueType[] CO_Dil_Exh = new MeasValueType[2];
            public MeasValueType[] CO_Norm_Exh = new MeasValueType[3];

            /// <summary>
            /// Ring-gap values from readZivRxData_Ring; O2_Diff_Ring is also set by channel 100 in
            /// the flue-gas block, and it selects the ring template in getText_BS.
            /// </summary>
            public MeasValueType O2_Diff_Ring;
            /// <summary>
            /// Three slots, so unlike CO_Dil a ring CO value in mg/kWh is kept in slot 2.
            /// </summary>
            public MeasValueType[] CO_Dil_Ring = new MeasValueType[3];
            public MeasValueType[] P_Ring = new MeasValueType[3];
            public MeasValueType T_Ring;

            /// <summary>
            /// Averages from readZivRxData_QaAvgOilGas, each tagged AVG_30; O2_Avg selects the
            /// average template in getText_BS.
            /// </summary>
            public MeasValueType O2_Avg;
            public MeasValueType T_Air_Avg;
            public MeasValueType T_Flue_Avg;
            public MeasValueType Q_Flue_Avg;

            /// <summary>
            /// Soot readings from channels 116 to 118 and their average from 119 in the parameter
            /// block.
            /// </summary>
            public MeasValueType Soot_1;
            public MeasValueType Soot_2;
            public MeasValueType Soot_3;
            public MeasValueType SootAvg;

            /// <summary>
            /// Set by channel 120 and always written as "true" or "false".
            /// </summary>
            public bool OilDeriv;
            public MeasValueType T_Boiler;
            public MeasValueType Ph_Cond;

            /// <summary>
            /// The getter adds the tick counts of Date and Time. The setter keeps only the calendar
            /// date in Date and whole hours, minutes and seconds in Time, so a timestamp at
            /// 14:05:09.750 is stored with Time 14:05:09 and the milliseconds are lost.
            /// </summary>
            public DateTime Date_Time
            {
                get { return new DateTime(Date.Ticks + Time.Ticks); }
                set { Date = new DateTime(value.Year, value.Month, value.Day); Time = new TimeSpan(value.Hour, value.Minute, value.Second); }
            }

            /// <summary>
            /// Leaves every field at its default; the default Date makes getNodeXML write an empty
            /// element until a block sets the date.
            /// </summary>
            public OilGasMeasType()
            {
            }

            /// <summary>
            /// Converts one online snapshot. A null argument leaves an empty measurement; otherwise
            /// the timestamp and the values in onlineWerte.mrw are taken over.
            /// </summary>
            public OilGasMeasType (OnlineWerte onlineWerte)
            {
                if (onlineWerte == null) return;
                Date_Time = onlineWerte.measTime;
                setMessRechenWerte(onlineWerte.mrw);
            }

            /// <summary>
            /// Maps each non-null MessRechenWert onto a field by its e_mrw kind, converting the
            /// unit with myConverter.getZIV_Unit. Emission and draft values go into the
            /// unit-indexed arrays, so a COn value in ppm lands in CO_Norm[0]. Kinds listed with a
            /// bare break, such as H2, GI, NOxn and NOxv, are ignored, and a later entry of the
            /// same kind overwrites an earlier one. mrw must not be null.
            /// </summary>
            public void setMessRechenWerte(MessRechenWert[] mrw)
            {
                ZIV.UnitType ziv_unit = ZIV.UnitType.UNIT_NONE;
                for (int i = 0; i < mrw.Length; i++)
                {
                    if (mrw[i] != null)
                    {
                        ziv_unit = myConverter.getZIV_Unit(mrw[i].einheit);

                        switch (mrw[i].e_mrw)
                        {
                            case e_MRWert.CO2: CO2 = new MeasValueType(mrw[i].wert, ziv_unit); break;
                            case e_MRWert.COn: 
                                MeasValueType item_norm = new MeasValueType(mrw[i].wert, ziv_unit);
                                if (item_norm != null) setEmissionsWert(ref CO_Norm, item_norm); break;
                            case e_MRWert.COv: 
                                MeasValueType item_dil = new MeasValueType(mrw[i].wert, ziv_unit);
                                if (item_dil != null) setEmissionsWert(ref CO_Dil, item_dil); break;
                            case e_MRWert.COV: break;
                            case e_MRWert.Effc: break;
                            case e_MRWert.Eta: Efficiency = new MeasValueType(mrw[i].wert, ziv_unit); break;
                            case e_MRWert.GI: break;
                            case e_MRWert.H2: break;
                            case e_MRWert.Keine: break;
                            case e_MRWert.Kondensatmenge: break;
                            case e_MRWert.Loss: break;
                            case e_MRWert.luftzahl: Lambda = new MeasValueType(mrw[i].wert, ziv_unit); break;
                            case e_MRWert.NO2n: 
                                MeasValueType item_no2_norm = new MeasValueType(mrw[i].wert, ziv_unit);
                                if (item_no2_norm != null) setEmissionsWert(ref NO2_Norm, item_no2_norm); break;
                            case e_MRWert.NO2v: 
                                MeasValueType item_no2_dil = new MeasValueType(mrw[i].wert, ziv_unit);
                                if (item_no2_dil != null) setEmissionsWert(ref NO2_Dil, item_no2_dil); break;
                            case e_MRWert.NOn: 
                                MeasValueType item_norm_no = new MeasValueType(mrw[i].wert, ziv_unit);
                                if (item_norm_no != null) setEmissionsWert(ref NO_Norm, item_norm_no); break;
                            case e_MRWert.NOv: 
                                MeasValueType item_dil_no = new MeasValueType(mrw[i].wert, ziv_unit);
                                if (item_dil_no != null) setEmissionsWert(ref NO_Dil, item_dil_no); break;
                            case e_MRWert.NOxn: break;
                            case e_MRWert.NOxv: break;
                            case e_MRWert.O2: O2 = new MeasValueType(mrw[i].wert, ziv_unit); break;
                            case e_MRWert.PD: 
                                MeasValueType item_pd = new MeasValueType(mrw[i].wert, ziv_unit);
                                // Draft values are filed by unit, so a reading in Pa replaces
                                // P_Draft[0] and one in hPa fills P_Draft[1].
                                if (item_pd != null) setDruckWert(ref P_Draft, item_pd); break;
                            case e_MRWert.Qa: Q_Flue = new MeasValueType(mrw[i].wert, ziv_unit); break;
                            case e_MRWert.SO2n: 
                                MeasValueType item_so2n = new MeasValueType(mrw[i].wert, ziv_unit);
                                if (item_so2n != null) setEmissionsWert(ref SO2_Norm, item_so2n); break;
                            case e_MRWert.SO2v: 
                                MeasValueType item_so2v = new MeasValueType(mrw[i].wert, ziv_unit);
                                if (item_so2v != null) setEmissionsWert(ref SO2_Dil, item_so2v); break;
                            case e_MRWert.TA: T_Flue = new MeasValueType(mrw[i].wert, ziv_unit); break;
                            case e_MRWert.Taup: T_Dew = new MeasValueType(mrw[i].wert, ziv_unit); break;
                            case e_MRWert.TL: T_Air = new MeasValueType(mrw[i].wert, ziv_unit); break;
                        }
                    }
                }
            }


            /// <summary>
            /// Has an empty body; the fields keep their values.
            /// </summary>
            public void clear()
            {
            }

            /// <summary>
            /// Reads a flue-gas block starting at index i, which the caller has already moved past
            /// the channel-20 header. It stops at the next channel 7, 20 or 21 and steps i back by
            /// one, so the caller's loop increment lands on that record and readData handles it.
            /// Example: for records [20, 22, 50, 7] entered at i = 1, the return leaves i = 2 and
            /// readData resumes at 3. If the list ends first, i equals Count.
            /// </summary>
            internal void readZivRxData_Bimsch(List<BT.ZivRxData> zivRxData, ref int i)
            {
                for (; i < zivRxData.Count; i++)
                {
                    BT.ZivRxData datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        // Terminating channels: in readData, 20 starts the next measurement block,
                        // 21 the next customer, and 7 is the record that ends the transfer.
                        case 7: case 20: case 21: i--; return;

                        case 22: Time = datum.time; break;       // 22 = BLOCKZEIT_VERSAND
                        case 23: Date = datum.date; break;       // 23 = BLOCKDATUM_VERSAND

                        // Temperatures are accepted only in °C; a record on the same channel in
                        // another unit is ignored.
                        case 40: if (datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C) T_Air = datum.measValueType; break;
                        case 41: if (datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C) T_Flue = datum.measValueType; break;
                        // O2 set here also makes getText_BS include the flue-gas template.
                        case 50: O2 = datum.measValueType; break;
                        case 52: CO2 = datum.measValueType; break;
                        // Each gas channel, diluted or normalized, goes through setEmissionsWert,
                        // which files the value in the slot for its unit.
                        case 57: MeasValueType NO_Dil_value = datum.measValueType; 
                            setEmissionsWert(ref NO_Dil, NO_Dil_value); break;
                        case 58: MeasValueType NO_Norm_value = datum.measValueType;
                            setEmissionsWert(ref NO_Norm, NO_Norm_value); break;
                        case 59: MeasValueType NOx_Dil_value = datum.measValueType; 
                            setEmissionsWert(ref NOx_Dil, NOx_Dil_value); break;
                        case 60: MeasValueType NOx_Norm_value = datum.measValueType; 
                            setEmissionsWert(ref NOx_Norm,NOx_Norm_value); break;
                        case 61: MeasValueType NO2_Dil_value = datum.measValueType; 
                            setEmissionsWert(ref NO2_Dil, NO2_Dil_value); break;
                        case 62: MeasValueType NO2_Norm_value = datum.measValueType; 
                            setEmissionsWert(ref NO2_Norm, NO2_Norm_value); break;
                        case 65: MeasValueType SO2_Dil_value = datum.measValueType; 
                            setEmissionsWert(ref SO2_Dil, SO2_Dil_value); break;
                        case 66: MeasValueType SO2_Norm_value = datum.measValueType; 
                            setEmissionsWert(ref SO2_Norm, SO2_Norm_value); break;
                        case 69: MeasValueType CO_Dil_value = datum.measValueType; 
                            setEmissionsWert(ref CO_Dil, CO_Dil_value); break;
                        case 70: MeasValueType CO_Norm_value = datum.measValueType; 
                            setEmissionsWert(ref CO_Norm, CO_Norm_value); break;
                        // Channels listed with a bare break are recognised but not stored by this
                        // reader.
                        case 71: break;
                        case 72: break;
                        case 73: break;

                        // Draft values are filed by unit through setDruckWert.
                        case 80: MeasValueType p_value = datum.measValueType; 
                            setDruckWert(ref P_Draft, p_value); break;
                        case 90: Q_Flue = datum.measValueType; break;
                        case 92: Lambda = datum.measValueType; break;
                        case 93: break;
                        case 94: Efficiency = datum.measValueType; break;
                        case 95: break;
                        case 96: if (datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C) T_Dew = datum.measValueType; break;

                        case 100: O2_Diff_Ring = datum.measValueType; break;

                        case 110: break;
                        case 111: break;
                        case 112: break;
                        case 113: break;
                        case 114: break;
                        case 115: break;
                        case 116: break;
                        case 117: break;
                        case 118: break;
                        case 119: break;
                        case 120: break;
                        case 121: break;
                        case 122: break;

                        case 130: break;
                        case 131: break;
                        default: break;
                    }
                }
            }

            /// <summary>
            /// Same cursor protocol as readZivRxData_Bimsch, but O2 and CO go into the _Exh fields,
            /// so an exhaust-path block does not overwrite the flue-gas values read from the same
            /// channel numbers.
            /// </summary>
            internal void readZivRxData_Abgaswege(List<BT.ZivRxData> zivRxData, ref int i)
            {
                for (; i < zivRxData.Count; i++)
                {
                    BT.ZivRxData datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        case 7: case 20: case 21: i--; return;

                        case 22: Time = datum.time; break;       // 22 = BLOCKZEIT_VERSAND
                        case 23: Date = datum.date; break;       // 23 = BLOCKDATUM_VERSAND
      
                        case 50: O2_Exh = datum.measValueType; break;
                        case 69: MeasValueType CO_Dil_value = datum.measValueType; 
                            setEmissionsWert(ref CO_Dil_Exh, CO_Dil_value); break;
                        case 70: MeasValueType CO_Norm_value = datum.measValueType; 
                            setEmissionsWert(ref CO_Norm_Exh, CO_Norm_value); break;
                        default: break;
                    }
                }
            }

            /// <summary>
            /// Same cursor protocol; here channel 41 is stored as the ring temperature and channel
            /// 80 as the ring pressure, so one channel number fills different fields depending on
            /// the block type.
            /// </summary>
            internal void readZivRxData_Ring(List<BT.ZivRxData> zivRxData, ref int i)
            {
                for (; i < zivRxData.Count; i++)
                {
                    BT.ZivRxData datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        case 7: case 20: case 21: i--; return;

                        case 22: Time = datum.time; break;       // 22 = BLOCKZEIT_VERSAND
                        case 23: Date = datum.date; break;       // 23 = BLOCKDATUM_VERSAND
      
                        case 41: if (datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C) T_Ring = datum.measValueType; break;
                        case 69: MeasValueType item_CO_Ring = datum.measValueType; 
                            setEmissionsWert(ref CO_Dil_Ring, item_CO_Ring); break;
                        case 80: MeasValueType item_pring = datum.measValueType;
                            setDruckWert(ref P_Ring, item_pring); break;
                        case 100: O2_Diff_Ring = datum.measValueType; break;
                        default: break;
                    }
                }
            }

            /// <summary>
            /// Reads the average block with the same cursor protocol and tags each accepted value
            /// AVG_30, which later appears as the Average attribute. Q_Flue_Avg also gets
            /// Uncertainty 1, which makes MeasValueType_to_Element add an Uncertainty attribute and
            /// an EvaluationValue reduced by 1.
            /// </summary>
            internal void readZivRxData_QaAvgOilGas(List<BT.ZivRxData> zivRxData, ref int i)
            {
                for (; i < zivRxData.Count; i++)
                {
                    BT.ZivRxData datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        case 7: case 20: case 21: i--; return;

                        case 22: Time = datum.time; break;       // 22 = BLOCKZEIT_VERSAND
                        case 23: Date = datum.date; break;       // 23 = BLOCKDATUM_VERSAND

                        case 40: if (datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C)
                            {
                                T_Air_Avg = datum.measValueType;
                                T_Air_Avg.Average = ZIV.AvgType.AVG_30;
                            } break;
                        case 41: if (datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C)
                            {
                                T_Flue_Avg = datum.measValueType;
                                T_Flue_Avg.Average = ZIV.AvgType.AVG_30;
                            } break;
                        case 50: O2_Avg = datum.measValueType; O2_Avg.Average = ZIV.AvgType.AVG_30; break;
                        case 90: Q_Flue_Avg = datum.measValueType; Q_Flue_Avg.Average = ZIV.AvgType.AVG_30; Q_Flue_Avg.Uncertainty = 1; break;
                        default: break;
                    }
                }
            }

            /// <summary>
            /// Reads a parameter block, writing boiler data into the boiler passed in and the
            /// remaining values into this measurement. There is no date channel here, so Date and
            /// Time keep whatever an earlier block set.
            /// </summary>
            internal void readZivRxData_ParaOilGas(List<BT.ZivRxData> zivRxData, ref int i,BoilerType boiler)
            {
                for (; i < zivRxData.Count; i++)
                {
                    BT.ZivRxData datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        case 7: case 20: case 21: i--; return;

                        case 110: boiler.BoilerPower = datum.measValueType; break;
                        case 111: T_Boiler = datum.measValueType; break;
                        case 112: boiler.BoilerYear = datum.uint_wert; break;
                        case 113: boiler.BoilerManufacturer = datum.text; break;
                        case 114: boiler.s_BoilerType = datum.text; break;
                        case 115: Ph_Cond = datum.measValueType; break;
                        case 116: Soot_1 = datum.measValueType; break;
                        case 117: Soot_2 = datum.measValueType; break;
                        case 118: Soot_3 = datum.measValueType; break;
                        case 119: SootAvg = datum.measValueType; break;
                        // OilDeriv becomes true when the text starts with "T" or "t" after
                        // upper-casing, and false for any other text.
                        case 120: OilDeriv = datum.text.ToUpper().StartsWith("T") ? true : false; break;
                    }
                }
            }
            /// <summary>
            /// Concatenates one template per measurement group present, choosing by a key field: O2
            /// for the flue-gas block, O2_Exh for the exhaust path, O2_Diff_Ring for the ring gap,
            /// O2_Avg for the averages and SootAvg for soot. A group never received contributes
            /// nothing, and with no group the result is empty.
            /// </summary>
            public string getText_BS()
            {
                string_Ident ident = get_ersatztext;
                StringBuilder sb = new StringBuilder();
                if(O2 != null)
                    sb.Append(getText(Texte_BS.OilGasMeasTypeBimSchText, ident));
                if (O2_Exh != null)
                    sb.Append(getText(Texte_BS.OilGasMeasTypeAgwText, ident));
                if (O2_Diff_Ring != null)
                    sb.Append(getText(Texte_BS.OilGasMeasTypeRingspaltText, ident));
                if (O2_Avg != null)
                    sb.Append(getText(Texte_BS.OilGasMeasTypeQaMittelwertText, ident));
                if (SootAvg != null)
                    sb.Append(getText(Texte_BS.OilGasMeasTypeRusszahlText, ident));

                return sb.ToString();
            }
            /// <summary>
            /// Resolves the markers of all five templates. Single values go through
            /// get_string_messwert and arrays through get_string_messwerte, which returns empty
            /// when every slot is null, so getText can drop such a line. Markers not listed return
            /// empty and print as "----".
            /// </summary>
            string get_ersatztext(string marker)
            {
                string ret = string.Empty;
                switch (marker)
                {
                    case "<date>":ret = Date.ToShortDateString() ; break;     
                    // <time> reads the combined Date_Time, while <date> uses Date alone; both use
                    // the current culture's short formats.
                    case "<time>": ret = Date_Time.ToShortTimeString(); break; 
                    case "<O2>": ret = O2.ToString(); break;
                    case "<CO2>":ret = get_string_messwert(CO2); break; 
                    case "<TL>": ret = get_string_messwert(T_Air); break;
                    case "<TA>": ret = get_string_messwert(T_Flue); break;
                    case "<QA>": ret = get_string_messwert(Q_Flue); break;
                    case "<ETA>": ret = get_string_messwert(Efficiency); break;
                    case "<Taup>": ret = get_string_messwert(T_Dew); break;

                    case "<lambda>":  ret = get_string_messwert(Lambda); break;

                    // Arrays render all their unit slots, for example "12 ppm \ ----" for CO with
                    // no mg/m3 value.
                    case "<PD>": ret = get_string_messwerte(P_Draft); break;
                    case "<COv>": ret = get_string_messwerte(CO_Dil); break;
                    case "<COn>": ret = get_string_messwerte(CO_Norm); break;
                    case "<NOv>": ret = get_string_messwerte(NO_Dil); break;
                    case "<NOn>": ret = get_string_messwerte(NO_Norm); break;
                    case "<NO2v>": ret = get_string_messwerte(NO2_Dil); break;
                    case "<NO2n>": ret = get_string_messwerte(NO2_Norm); break;
                    case "<NOxv>": ret = get_string_messwerte(NOx_Dil); break;
                    case "<NOxn>": ret = get_string_messwerte(NOx_Norm); break;
                    case "<SO2v>": ret = get_string_messwerte(SO2_Dil); break;
                    case "<SO2n>": ret = get_string_messwerte(SO2_Norm); break;

                    case "<O2_Exh>": ret = get_string_messwert(O2_Exh); break;
                    case "<CO_Dil_Exh>": ret = get_string_messwerte(CO_Dil_Exh); break;
                    case "<CO_Norm_Exh>": ret = get_string_messwerte(CO_Norm_Exh); break;

                    case "<O2_Diff_Ring>": ret = get_string_messwert(O2_Diff_Ring); break;
                    case "<CO_Dil_Ring>": ret = get_string_messwerte(CO_Dil_Ring); break;
                    case "<P_Ring>": ret = get_string_messwerte(P_Ring); break;
                    case "<T_Ring>": ret = get_string_messwert(T_Ring); break;

                    case "<O2_Avg>": ret = get_string_messwert(O2_Avg); break;
                    case "<T_Air_Avg>": ret = get_string_messwert(T_Air_Avg); break;
                    case "<T_Flue_Avg>": ret = get_string_messwert(T_Flue_Avg); break;
                    case "<Q_Flue_Avg>": ret = get_string_messwert(Q_Flue_Avg); break;

                    case "<Soot_1>": ret = get_string_messwert(Soot_1); break;
                    case "<Soot_2>": ret = get_string_messwert(Soot_2); break;
                    case "<Soot_3>": ret = get_string_messwert(Soot_3); break;
                    case "<SootAvg>": ret = get_string_messwert(SootAvg); break;

                    // Always a non-empty answer, so a line holding only this marker is never
                    // dropped.
                    case "<OilDeriv>": ret = OilDeriv ? "Yes" : "No"; break;

                }
                return ret;
            }

            /// <summary>
            /// Writes only the empty element unless Date_Time lies after year 1900, so a
            /// measurement never stamped by channel 23 or by an online timestamp stays empty.
            /// Within that, null and NaN values are skipped by the helpers.
            /// </summary>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    if (Date_Time.Year > 1900)
                    {
                        Date_Add_to_Node(doc, out_node, "Date", Date);
                        Time_Add_to_Node(doc, out_node, "Time", Time);
                        // Stage 0, the default and the first online stage, is not written.
                        if (BurnerStage > 0)
                            double_Add_to_Node(doc, out_node, "BurnerStage", BurnerStage);


                        MeasValueType_Add(doc, out_node, "O2", O2);
                        MeasValueType_Add(doc, out_node, "Lambda", Lambda);

                        MeasValueType_Add(doc, out_node, "CO2", CO2);
                        MeasValueType_Array_Add(doc, out_node, "CO_Dil", CO_Dil);
                        // CO_Norm is split: slots 0 and 1 are written as repeated CO_Norm elements
                        // and the mg/kWh slot as CO_Norm_Mgkwh, while the other arrays write all
                        // their slots under one name.
                        MeasValueType_Array_Add(doc, out_node, "CO_Norm", new MeasValueType[] { CO_Norm[0], CO_Norm[1] });
                        MeasValueType_Add(doc, out_node, "CO_Norm_Mgkwh", CO_Norm[2]);

                        MeasValueType_Array_Add(doc, out_node, "NO_Dil", NO_Dil);
                        MeasValueType_Array_Add(doc, out_node, "NO_Norm", NO_Norm);

                        MeasValueType_Array_Add(doc, out_node, "NO2_Dil", NO2_Dil);
                        MeasValueType_Array_Add(doc, out_node, "NO2_Norm", NO2_Norm);

                        MeasValueType_Array_Add(doc, out_node, "NOx_Dil", NOx_Dil);
                        MeasValueType_Array_Add(doc, out_node, "NOx_Norm", NOx_Norm);

                        MeasValueType_Array_Add(doc, out_node, "SO2_Dil", SO2_Dil);
                        MeasValueType_Array_Add(doc, out_node, "SO2_Norm", SO2_Norm);
                        
                        MeasValueType_Add(doc, out_node, "T_Air", T_Air);
                        MeasValueType_Add(doc, out_node, "T_Flue", T_Flue);
                        MeasValueType_Add(doc, out_node, "Q_Flue", Q_Flue);
                        MeasValueType_Add(doc, out_node, "Efficiency", Efficiency);
                        MeasValueType_Add(doc, out_node, "T_Dew", T_Dew);
                        // Up to three P_Draft elements, told apart by their Unit attribute.
                        MeasValueType_Array_Add(doc, out_node, "P_Draft", P_Draft);

                        MeasValueType_Add(doc, out_node, "O2_Exh", O2_Exh);
                        MeasValueType_Array_Add(doc, out_node, "CO_Dil_Exh", CO_Dil_Exh);
                        MeasValueType_Array_Add(doc, out_node, "CO_Norm_Exh", CO_Norm_Exh);

                        MeasValueType_Add(doc, out_node, "O2_Diff_Ring", O2_Diff_Ring);
                        MeasValueType_Array_Add(doc, out_node, "CO_Dil_Ring", CO_Dil_Ring);
                        MeasValueType_Array_Add(doc, out_node, "P_Ring", P_Ring);
                        MeasValueType_Add(doc, out_node, "T_Ring", T_Ring);

                        // The averages reuse the names O2, T_Air, T_Flue and Q_Flue; the Average
                        // attribute set by readZivRxData_QaAvgOilGas distinguishes them from the
                        // spot values written above.
                        MeasValueType_Add(doc, out_node, "O2", O2_Avg);
                        MeasValueType_Add(doc, out_node, "T_Air", T_Air_Avg);
                        MeasValueType_Add(doc, out_node, "T_Flue", T_Flue_Avg);
                        MeasValueType_Add(doc, out_node, "Q_Flue", Q_Flue_Avg);

                        MeasValueType_Add(doc, out_node, "Soot_1", Soot_1);
                        MeasValueType_Add(doc, out_node, "Soot_2", Soot_2);
                        MeasValueType_Add(doc, out_node, "Soot_3", Soot_3);
                        MeasValueType_Add(doc, out_node, "SootAvg", SootAvg);

                        // OilDeriv is always written, as "true" or "false", even when no parameter
                        // block arrived.
                        bool_Add_to_Node(doc, out_node, "OilDeriv", OilDeriv);
             
                        MeasValueType_Add(doc, out_node, "T_Boiler", T_Boiler);
                        MeasValueType_Add(doc, out_node, "Ph_Cond", Ph_Cond);
                    }
                }
                catch (Exception Ex)
                {
                    // Any failure returns null, so the caller leaves the whole measurement out.
                    out_node = null;

                    string text = Ex.Message;
                    string extext = Ex.ToString();
                    int i;
                    i = 0;
                    i++;
                }
                return out_node;
            }
        }
        #endregion

        #region public types SolidMeasType
        public class SolidMeasType : ZIV_XML
        {
            /// <summary>
            /// Measurement of a solid-fuel installation, filled by the flue-loss, CO-average and
            /// parameter block readers in readData.
            /// </summary>
            public DateTime Date;
            public TimeSpan Time;
            /// <summary>
            /// Length of the averaging run from channel 130; always written, including 0.
            /// </summary>
            public uint Duration;
            /// <summary>
            /// Starts as NaN and is not set by the shown readers, so it stays out of the XML.
            /// </summary>
            public double O2Ref = double.NaN;
            /// <summary>
            /// Starts as an empty value rather than null, so &lt;O2&gt; renders as "--- " before
            /// channel 50 arrives, and the XML helpers skip it because its value is NaN.
            /// </summary>
            public MeasValueType O2 = new MeasValueType();
            public MeasValueType[] CO_Dil = new MeasValueType[2];
            public MeasValueType[] CO_Norm = new MeasValueType[3];
            public MeasValueType DustMass;
            public MeasValueType SuctionVolume;
            public MeasValueType Dust_Dil;
            public MeasValueType Dust_Norm;
            public MeasValueType[] P_Draft = new MeasValueType[3];
            public MeasValueType T_Air;
            public MeasValueType T_Flue;
            public MeasValueType T_Boiler;
            public MeasValueType Moisture;
            public string Sleeve;
            /// <summary>
            /// Full load by default; channel 121 in the parameter block may switch it to part load.
            /// </summary>
            public ZIV.LoadType Load = ZIV.LoadType.LOAD_FULL;

            /// <summary>
            /// Adds the tick counts of Date and Time; read-only here, the readers set the two parts
            /// separately.
            /// </summary>
            public DateTime Date_Time
            {
                get { return new DateTime(Date.Ticks + Time.Ticks); }
            }

            /// <summary>
            /// Reads the solid-fuel flue-loss block with the same cursor protocol as
            /// readZivRxData_Bimsch; only the block time, temperatures in °C and draft values are
            /// kept.
            /// </summary>
            internal void readZivRxData_AbgasverlustSolidMeasurement(List<BT.ZivRxData> zivRxData, ref int i)
            {
                for (; i < zivRxData.Count; i++)
                {
                    BT.ZivRxData datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        case 7: case 20: case 21: i--; return;

                        case 22: Time = datum.time; break;       // 22 = BLOCKZEIT_VERSAND
                        case 23: Date = datum.date; break;       // 23 = BLOCKDATUM_VERSAND
                        case 40: if (datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C) T_Air = datum.measValueType; break;
                        case 41: if (datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C) T_Flue = datum.measValueType; break;
 
                        case 80: MeasValueType p_value = datum.measValueType;
                            setDruckWert(ref P_Draft, p_value); break;
                        default: break;
                    }
                }
            }

            /// <summary>
            /// Reads the CO average block: O2 and the CO values are tagged AVG_900 before they are
            /// stored, and channel 130 gives Duration.
            /// </summary>
            internal void readZivRxData_CoAvgSolidMeasurement(List<BT.ZivRxData> zivRxData, ref int i)
            {
                for (; i < zivRxData.Count; i++)
                {
                    BT.ZivRxData datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        case 7: case 20: case 21: i--; return;

                        case 22: Time = datum.time; break;       // 22 = BLOCKZEIT_VERSAND
                        case 23: Date = datum.date; break;       // 23 = BLOCKDATUM_VERSAND

                        case 50:
                            O2 = datum.measValueType;
                            O2.Average = ZIV.AvgType.AVG_900;
                            break;
                        case 69:
                            MeasValueType item_CO_Dil = datum.measValueType;
                            // The averaging mode is set before setEmissionsWert files the value,
                            // so the stored object already carries AVG_900.
                            item_CO_Dil.Average = ZIV.AvgType.AVG_900;
                            setEmissionsWert(ref CO_Dil, item_CO_Dil); break;
                        case 70:
                            MeasValueType item_CO_Norm = datum.measValueType;
                            item_CO_Norm.Average = ZIV.AvgType.AVG_900;
                            setEmissionsWert(ref CO_Norm, item_CO_Norm); break;
                        case 130: Duration = datum.uint_wert; break;
 
                        default: break;
                    }
                }
            }

            /// <summary>
            /// Reads the solid-fuel parameter block, writing boiler data into the boiler passed in;
            /// channel 121 uses the boolean value, true selecting LOAD_FULL and false LOAD_PART.
            /// </summary>
            internal void readZivRxData_ParaSolidMeasurement(List<BT.ZivRxData> zivRxData, ref int i, BoilerType boiler)
            {
                for (; i < zivRxData.Count; i++)
                {
                    BT.ZivRxData datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        case 7: case 20: case 21: i--; return;

                        case 110: boiler.BoilerPower = datum.measValueType; break;
                        case 111: T_Boiler = datum.measValueType; break;
                        case 112: boiler.BoilerYear = datum.uint_wert; break;
                        case 113: boiler.BoilerManufacturer = datum.text; break;
                        case 114: boiler.s_BoilerType = datum.text; break;
                        case 121: Load = datum.bool_wert ? ZIV.LoadType.LOAD_FULL : ZIV.LoadType.LOAD_PART; break;
                        default: break;
                    }
                }
            }
            /// <summary>
            /// Renders Texte_BS.SolidMeasTypeText through getText with this type's marker lookup.
            /// </summary>
            public string getText_BS()
            {
                string_Ident ident = get_ersatztext;
                return getText(Texte_BS.SolidMeasTypeText, ident);
            }
            /// <summary>
            /// Resolves the solid-fuel markers; &lt;dauer&gt; prints Duration as a plain number, so
            /// 0 appears when channel 130 never came, and unknown markers print as "----".
            /// </summary>
            string get_ersatztext(string marker)
            {
                string ret = string.Empty;
                switch (marker)
                {
                    case "<date>": ret = Date.ToShortDateString(); break;     
                    case "<time>": ret = Date_Time.ToShortTimeString(); break; 
                    case "<O2>": ret = O2.ToString(); break;
                    case "<TL>": ret = get_string_messwert(T_Air); break;
                    case "<TA>": ret = get_string_messwert(T_Flue); break;
                    case "<COv>": ret = get_string_messwerte(CO_Dil); break;
                    case "<COn>": ret = get_string_messwerte(CO_Norm); break;
                    case "<dauer>": ret = Duration.ToString(); break;
                }
                return ret;
            }

            /// <summary>
            /// Unlike the oil/gas variant this writes regardless of the date. Date is skipped only
            /// when unset, an unset Time is zero and is written as "00:00:00", Duration is always
            /// written, and Load is written by its enum name.
            /// </summary>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    Date_Add_to_Node(doc, out_node, "Date", Date);
                    Time_Add_to_Node(doc, out_node, "Time", Time);
                    double_Add_to_Node(doc, out_node, "O2Ref", O2Ref);
                    double_Add_to_Node(doc, out_node, "Duration", Duration);

                    MeasValueType_Add(doc, out_node, "O2", O2);
                    MeasValueType_Array_Add(doc, out_node, "CO_Dil", CO_Dil);
                    MeasValueType_Array_Add(doc, out_node, "CO_Norm", CO_Norm);
                    MeasValueType_Add(doc, out_node, "DustMass", DustMass);
                    MeasValueType_Add(doc, out_node, "SuctionVolume", SuctionVolume);
                    MeasValueType_Add(doc, out_node, "Dust_Dil", Dust_Dil);
                    MeasValueType_Add(doc, out_node, "Dust_Norm", Dust_Norm);
                    MeasValueType_Add(doc, out_node, "T_Air", T_Air);
                    MeasValueType_Add(doc, out_node, "T_Flue", T_Flue);
                    MeasValueType_Array_Add(doc, out_node, "P_Draft", P_Draft);
                    MeasValueType_Add(doc, out_node, "T_Boiler", T_Boiler);
                    MeasValueType_Add(doc, out_node, "Moisture", Moisture);
                    string_Add_to_Node(doc, out_node, "Sleeve", Sleeve);
                    string_Add_to_Node(doc, out_node, "Load", Load.ToString());
                }
                catch (Exception Ex)
                {
                    out_node = null;

                    string text = Ex.Message;
                    string extext = Ex.ToString();
                    int i = 0;
                    i++;
                }
                return out_node;
            }
        }
        #endregion

        #region public types FourPaMeasType
        /*
          Date: Datum der Datenaufnahme
         * Date: Startspunkt der Aufzeichnung
         * Duration: Dauer der Aufzeichnung in Sekunden
         * Values[]: Messwerte in "Value": double: 
                      values Value @ position 0 -> temperature difference 1, unit °K
                      values Value @ position 1 -> temperature difference 2, unit °K 
                      values Value @ position 2 -> temperature difference 3, unit °K
                      values Value @ position 3 -> atmospheric pressure, unit mbar
                      values Value @ position 4 -> pressure difference E1 to E2, unit Pa
                      values Value @ position 5 -> pressure difference E3 to E4, unit Pa
                      values Value @ position 6 -> pressure difference E3 to E5, unit Pa
                      values Value @ position 7 -> pressure difference reference pipe, unit Pa;
                      box array_item no 0 type 5
                      box array_item no 1 type 5 
                      box array_item no 2 type 5
                      box array_item no 3 type 2
                      box array_item no 4 type 3
                      box array_item no 5 type 3 
                      box array_item no 6 type 3
                      box array_item no 7 type 4                    
         */
        public class FourPaMeasType : ZIV_XML
        {
            /// <summary>
            /// Result of the FourPa block: pressure readings collected from channel 80 and turned
            /// into Values when the block ends, plus Duration and the verdict from channel 140 or
            /// 141.
            /// </summary>
            public DateTime Date;
            public TimeSpan Time;
            public uint Duration;
            /// <summary>
            /// Built by readZivRxData_FourPaMeasurement; null until a block has ended with a
            /// terminating record.
            /// </summary>
            public double[] Values;
            /// <summary>
            /// Left at the enum's default when neither channel 140 nor 141 arrives; always written.
            /// </summary>
            public ZIV.ResultType Result;
            public DateTime Date_Time
            {
                get { return new DateTime(Date.Ticks + Time.Ticks); }
            }

            public FourPaMeasType()
            { }
            public void clear() { }

            /// <summary>
            /// Collects every channel-80 reading in arrival order and builds Values only when a
            /// terminator (7, 20 or 21) is met. Readings in Pa keep their value, any other unit
            /// becomes NaN, so positions still line up. Example: readings 3.2 Pa, 1013 hPa and -1.5
            /// Pa give [3.2, NaN, -1.5]. If the list ends without a terminator, Values is left as
            /// it was.
            /// </summary>
            internal void readZivRxData_FourPaMeasurement(List<BT.ZivRxData> zivRxData, ref int i)
            {
                BT.ZivRxData datum;
                List<MeasValueType> measValueType = new List<MeasValueType>();
                for (; i < zivRxData.Count; i++)
                {
                    datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        // i is stepped back before building Values, so the caller still sees the
                        // terminator after its loop increment.
                        case 7: case 20: case 21: i--;
                            Values = new double[measValueType.Count];
                            for (int j = 0; j < Values.Length; j++)
                            {
                                if (measValueType[j].Unit == ZIV.UnitType.UNIT_PA)
                                    Values[j] = measValueType[j].EvaluationValue;
                                else
                                    Values[j] = double.NaN;
                            }
                            return;

                        case 22: Time = datum.time; break;       // 22 = BLOCKZEIT_VERSAND
                        case 23: Date = datum.date; break;       // 23 = BLOCKDATUM_VERSAND
                        case 80: measValueType.Add(datum.measValueType); break;
                        case 130: Duration = datum.uint_wert; break;
                        case 140: Result = ZIV.ResultType.RES_OK; break;
                        case 141: Result = ZIV.ResultType.RES_NOT_OK; break;
                        default: break;
                    }
                }
            }

            /// <summary>
            /// Values are written as one space-separated element, and a null or empty array leaves
            /// it out; the Result element is always written.
            /// </summary>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    Date_Add_to_Node(doc, out_node, "Date", Date);
                    Time_Add_to_Node(doc, out_node, "Time", Time);
                    double_Add_to_Node(doc, out_node, "Duration", Duration);
                    doubleArray_Add_to_Node(doc, out_node, "Values", Values);
                    ResultType_Add_to_Node(doc, out_node, "Result", Result);
                }
                catch (Exception Ex)
                {
                    out_node = null;
                    string text = Ex.Message;
                    string extext = Ex.ToString();
                }
                return out_node;
            }
        }
        #endregion

        #region HeatingCheckType
        /*
         * Fläche 1 = Abdeckung
         * Fläche 2 = Oben Vorderfläche
         * Fläche 3 = Unten Vorderfläche
         * Fläche 4 = Seitenfläche rechts
         * Fläche 5 = Seitenfläche links
         * Fläche 6 = Oben Rückfläche
         * fläche 7 = Unten Rückfläche
         */
        public class HeatingCheckType : ZIV_XML
        {
            /// <summary>
            /// Heating check record: flue, ventilation and surface loss sections, each with a
            /// percentage and a points value, plus seven boiler surfaces described by
            /// BoilerSurfaceType.
            /// </summary>
            public DateTime Date;
            public TimeSpan Time;
            public MeasValueType T_Room;
            /// <summary>
            /// Set to 7 by channel 171, the number of surface objects below; while it is 0 the
            /// Areas child is left out.
            /// </summary>
            public uint Areas;
            /// <summary>
            /// The surfaces are created with the instance, so the channel 400 to 468 cases can
            /// assign their members without null tests.
            /// </summary>
            public BoilerSurfaceType UpperFrontArea = new BoilerSurfaceType();
            public BoilerSurfaceType LowerFrontArea = new BoilerSurfaceType();
            public BoilerSurfaceType RightSideArea = new BoilerSurfaceType();
            public BoilerSurfaceType LeftSideArea = new BoilerSurfaceType();
            public BoilerSurfaceType UpperBackArea = new BoilerSurfaceType();
            public BoilerSurfaceType LowerBackArea = new BoilerSurfaceType();
            public BoilerSurfaceType CoverArea = new BoilerSurfaceType();
            public MeasValueType Delta_T_Avg;
            public MeasValueType TotalArea;
            public MeasValueType TotalHeatFlow;
            public MeasValueType SurfaceLoss;
            public MeasValueType SurfaceLossPoints;
            public MeasValueType ExhaustCrossArea;
            public MeasValueType GasSpeed;
            public MeasValueType T_Flue;
            public MeasValueType T_Air;
            public MeasValueType T_Out;
            public MeasValueType VentilationLoss;
            public MeasValueType VentilationLossPoints;
            public MeasValueType Flue_O2;
            public MeasValueType Flue_T_Air;
            public MeasValueType Flue_T_Flue;
            public MeasValueType FlueLoss;
            public MeasValueType FlueLossPoints;
            public bool CondHeat;
            public MeasValueType CondHeatPoints;
            public ZIV.DimensioningType BoilerDim;
            public MeasValueType BoilerDimPoints;
            public ZIV.BoilerThermTypeType BoilerThermType;
            public ZIV.DimensioningType BoilerThermSet;
            public MeasValueType BoilerThermPoints;
            public ZIV.HydBalType HydBal;
            public MeasValueType HydBalPoints;
            public ZIV.PumpDimType PumpDim;
            public MeasValueType PumpDimPoints;
            public ZIV.TubeInsType TubeIns;
            public MeasValueType TubeInsPoints;
            public ZIV.RadThermTypeType RadThermType;
            public ZIV.ResultType RadThermInst;
            public MeasValueType RadThermPoints;
            public ZIV.FloorTypeType FloorType;
            public MeasValueType FloorPoints;

            /// <summary>
            /// Adds the tick counts of Date and Time, which are set by channels 22 and 23.
            /// </summary>
            public DateTime Date_Time
            {
                get { return new DateTime(Date.Ticks + Time.Ticks); }
            }
 
            public HeatingCheckType()
            { }

            /// <summary>
            /// Reads a heating-check block with the same cursor protocol as the other readers.
            /// Channels 150, 160 and 170 give the points of the flue, ventilation and surface loss
            /// sections as UNIT_POINTS values built from d_wert. Channels 400 to 468 fill the seven
            /// surfaces in steps of ten, the last digit 0 to 8 selecting length, width, area, three
            /// temperatures, average, heat transfer rate and heat flow; for example, 433 sets
            /// LeftSideArea.Temp_1.
            /// </summary>
            internal void readZivRxData_HeatingCheck(List<BT.ZivRxData> zivRxData, ref int i, BoilerType boiler)
            {
                BT.ZivRxData datum;
                List<MeasValueType> measValueType = new List<MeasValueType>();
                for (; i < zivRxData.Count; i++)
                {
                    datum = zivRxData[i];
                    switch (datum.channel)
                    {
                        case 7: case 20: case 21: i--; return;    // Ende
                        
                        case 22: Time = datum.time; break;         // 22 = BLOCKZEIT_VERSAND
                        case 23: Date = datum.date; break;         // 23 = BLOCKDATUM_VERSAND

                        // A d_wert of 3 gives a value that prints as "3 points".
                        case 150: FlueLossPoints = new MeasValueType(datum.d_wert, ZIV.UnitType.UNIT_POINTS); break; 
                        case 90: FlueLoss = datum.measValueType; break;
                        case 40: if(datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C) Flue_T_Air = datum.measValueType; break;
                        case 41: if(datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C) Flue_T_Flue = datum.measValueType; break;
                        case 50: Flue_O2 = datum.measValueType; break;
                        // Boiler power goes into the boiler passed in, the same object the
                        // parameter blocks fill.
                        case 110: boiler.BoilerPower = datum.measValueType; break;

                        case 160: VentilationLossPoints = new MeasValueType(datum.d_wert, ZIV.UnitType.UNIT_POINTS); break;
                        // Only channel 161 is filtered by unit; channels 162 and 163 are taken as
                        // sent.
                        case 161: if (datum.measValueType.Unit == ZIV.UnitType.UNIT_DEG_C) T_Flue = datum.measValueType; break;
                        case 162: T_Air = datum.measValueType; break;
                        case 163: T_Out = datum.measValueType; break;
                        case 164: GasSpeed = datum.measValueType; break;
                        case 165: ExhaustCrossArea = datum.measValueType; break;
                        case 166: VentilationLoss = datum.measValueType; break;
                            
                        case 170: SurfaceLossPoints = new MeasValueType(datum.d_wert, ZIV.UnitType.UNIT_POINTS); break;
                        // The total area record also sets the surface count used by the Areas
                        // child.
                        case 171: TotalArea = datum.measValueType; Areas = 7; break;
                        case 172: T_Room = datum.measValueType; break;
                        case 173: Delta_T_Avg = datum.measValueType; break;
                        case 174: TotalHeatFlow = datum.measValueType; break;
                        case 175: SurfaceLoss = datum.measValueType; break;
                        case 400: UpperFrontArea.Length = datum.measValueType; break;
                        case 401: UpperFrontArea.Width = datum.measValueType; break;
                        case 402: UpperFrontArea.Area = datum.measValueType; break;
                        case 403: UpperFrontArea.Temp_1 = datum.measValueType; break;
                        case 404: UpperFrontArea.Temp_2 = datum.measValueType; break;
                        case 405: UpperFrontArea.Temp_3 = datum.measValueType; break;
                        case 406: UpperFrontArea.TempAvg = datum.measValueType; break;
                        case 407: UpperFrontArea.HeatTransferRate = datum.measValueType; break;
                        case 408: UpperFrontArea.HeatFlow = datum.measValueType; break;
                        case 410: LowerFrontArea.Length = datum.measValueType; break;
                        case 411: LowerFrontArea.Width = datum.measValueType; break;
                        case 412: LowerFrontArea.Area = datum.measValueType; break;
                        case 413: LowerFrontArea.Temp_1 = datum.measValueType; break;
                        case 414: LowerFrontArea.Temp_2 = datum.measValueType; break;
                        case 415: LowerFrontArea.Temp_3 = datum.measValueType; break;
                        case 416: LowerFrontArea.TempAvg = datum.measValueType; break;
                        case 417: LowerFrontArea.HeatTransferRate = datum.measValueType; break;
                        case 418: LowerFrontArea.HeatFlow = datum.measValueType; break;
                        case 420: RightSideArea.Length = datum.measValueType; break;
                        case 421: RightSideArea.Width = datum.measValueType; break;
                        case 422: RightSideArea.Area = datum.measValueType; break;
                        case 423: RightSideArea.Temp_1 = datum.measValueType; break;
                        case 424: RightSideArea.Temp_2 = datum.measValueType; break;
                        case 425: RightSideArea.Temp_3 = datum.measValueType; break;
                        case 426: RightSideArea.TempAvg = datum.measValueType; break;
                        case 427: RightSideArea.HeatTransferRate = datum.measValueType; break;
                        case 428: RightSideArea.HeatFlow = datum.measValueType; break;
                        case 430: LeftSideArea.Length = datum.measValueType; break;
                        case 431: LeftSideArea.Width = datum.measValueType; break;
                        case 432: LeftSideArea.Area = datum.measValueType; break;
                        case 433: LeftSideArea.Temp_1 = datum.measValueType; break;
                        case 434: LeftSideArea.Temp_2 = datum.measValueType; break;
                        case 435: LeftSideArea.Temp_3 = datum.measValueType; break;
                        case 436: LeftSideArea.TempAvg = datum.measValueType; break;
                        case 437: LeftSideArea.HeatTransferRate = datum.measValueType; break;
                        case 438: LeftSideArea.HeatFlow = datum.measValueType; break;
                        case 440: UpperBackArea.Length = datum.measValueType; break;
                        case 441: UpperBackArea.Width = datum.measValueType; break;
                        case 442: UpperBackArea.Area = datum.measValueType; break;
                        case 443: UpperBackArea.Temp_1 = datum.measValueType; break;
                        case 444: UpperBackArea.Temp_2 = datum.measValueType; break;
                        case 445: UpperBackArea.Temp_3 = datum.measValueType; break;
                        case 446: UpperBackArea.TempAvg = datum.measValueType; break;
                        case 447: UpperBackArea.HeatTransferRate = datum.measValueType; break;
                        case 448: UpperBackArea.HeatFlow = datum.measValueType; break;
                        case 450: LowerBackArea.Length = datum.measValueType; break;
                        case 451: LowerBackArea.Width = datum.measValueType; break;
                        case 452: LowerBackArea.Area = datum.measValueType; break;
                        case 453: LowerBackArea.Temp_1 = datum.measValueType; break;
                        case 454: LowerBackArea.Temp_2 = datum.measValueType; break;
                        case 455: LowerBackArea.Temp_3 = datum.measValueType; break;
                        case 456: LowerBackArea.TempAvg = datum.measValueType; break;
                        case 457: LowerBackArea.HeatTransferRate = datum.measValueType; break;
                        case 458: LowerBackArea.HeatFlow = datum.measValueType; break;
                        case 460: CoverArea.Length = datum.measValueType; break;
                        case 461: CoverArea.Width = datum.measValueType; break;
                        case 462: CoverArea.Area = datum.measValueType; break;
                        case 463: CoverArea.Temp_1 = datum.measValueType; break;
                        case 464: CoverArea.Temp_2 = datum.measValueType; break;
                        case 465: CoverArea.Temp_3 = datum.measValueType; break;
                        case 466: CoverArea.TempAvg = datum.measValueType; break;
                        case 467: CoverArea.HeatTransferRate = datum.measValueType; break;
                        case 468: CoverArea.HeatFlow = datum.measValueType; break;
                    }
                }
            }
            /// <summary>
            /// Renders Texte_BS.HeatingCheckTypeText through getText with this type's marker
            /// lookup.
            /// </summary>
            public string getText_BS()
            {
                string_Ident ident = get_ersatztext;
                return getText(Texte_BS.HeatingCheckTypeText, ident);
            }
            /// <summary>
            /// Resolves the heating-check markers. The three loss markers go through
            /// get_prozent_punkt and are never empty, while the value markers are empty for missing
            /// values and print as "----".
            /// </summary>
            string get_ersatztext(string marker)
            {
                string ret = string.Empty;
                switch (marker)
                {
                    case "<date>": ret = Date.ToShortDateString(); break;
                    case "<time>": ret = Date_Time.ToShortTimeString(); break;
                    case "<AbgV>": ret = get_prozent_punkt(0); break;
                    case "<VenV>": ret = get_prozent_punkt(1); break;
                    case "<OflV>": ret = get_prozent_punkt(2); break;
                    case "<O2>": ret = get_string_messwert(Flue_O2); break;
                    case "<TA>": ret = get_string_messwert(Flue_T_Flue); break;
                    case "<TL>": ret = get_string_messwert(Flue_T_Air); break;
                    case "<TAv>": ret = get_string_messwert(T_Flue); break;
                    case "<TLv>": ret = get_string_messwert(T_Air); break;
                    case "<Taus>": ret = get_string_messwert(T_Out); break;
                    case "<V_gas>": ret = get_string_messwert(GasSpeed); break;
                    case "<Svent>": ret = get_string_messwert(ExhaustCrossArea); break;
                    case "<Ssurf>": ret = get_string_messwert(TotalArea); break;
                    case "<Traum>": ret = get_string_messwert(T_Room); break;
                    case "<Tdiff>": ret = get_string_messwert(Delta_T_Avg); break;
                    case "<Psurf>": ret = get_string_messwert(TotalHeatFlow); break;
                }
                return ret;
            }
            /// <summary>
            /// Joins a loss percentage and its points as "percent , points", using "----" for a
            /// missing half; index 0 selects flue, 1 ventilation and 2 surface loss. Example:
            /// FlueLoss 8.2 % with 3 points gives "8.2 % , 3 points", and any other index gives
            /// "---- , ----". The result is never empty, so getText always keeps such a line.
            /// </summary>
            string get_prozent_punkt(int index)
            {
                string proz = "----";
                string punkt = "----";
                switch (index)
                {
                    case 0: if (FlueLoss != null) proz = FlueLoss.ToString(); if (FlueLossPoints != null) punkt = FlueLossPoints.ToString(); break;
                    case 1: if (VentilationLoss != null) proz = VentilationLoss.ToString(); if (VentilationLossPoints != null) punkt = VentilationLossPoints.ToString(); break;
                    case 2: if (SurfaceLoss != null) proz = SurfaceLoss.ToString(); if (SurfaceLossPoints != null) punkt = SurfaceLossPoints.ToString(); break;
                }
                return proz + " , " + punkt;
            }

            /// <summary>
            /// Writes the surfaces as children in a fixed order. Each surface element is appended
            /// even when empty, because BoilerSurfaceType.getNodeXML returns null only on failure.
            /// </summary>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    Date_Add_to_Node(doc, out_node, "Date", Date);
                    Time_Add_to_Node(doc, out_node, "Time", Time);
                    MeasValueType_Add(doc, out_node, "T_Room", T_Room);
                    // Areas is written as text and only when positive.
                    string_Add_to_Node(doc, out_node, "Areas", (Areas > 0) ? Areas.ToString() : string.Empty);

                    XmlNode A_Node = null;
                    A_Node = UpperFrontArea.getNodeXML(doc, "UpperFrontArea");
                    if(A_Node != null)
                        out_node.AppendChild(A_Node);

                    A_Node = LowerFrontArea.getNodeXML(doc, "LowerFrontArea");
                    if (A_Node != null)
                        out_node.AppendChild(A_Node);

                    A_Node = RightSideArea.getNodeXML(doc, "RightSideArea");
                    if (A_Node != null)
                        out_node.AppendChild(A_Node);

                    A_Node = LeftSideArea.getNodeXML(doc, "LeftSideArea");
                    if (A_Node != null)
                        out_node.AppendChild(A_Node);

                    A_Node = UpperBackArea.getNodeXML(doc, "UpperBackArea");
                    if (A_Node != null)
                        out_node.AppendChild(A_Node);

                    A_Node = LowerBackArea.getNodeXML(doc, "LowerBackArea");
                    if (A_Node != null)
                        out_node.AppendChild(A_Node);

                    A_Node = CoverArea.getNodeXML(doc, "CoverArea");
                    if (A_Node != null)
                        out_node.AppendChild(A_Node);

                    // Totals and loss sections follow the surfaces; null members are skipped by
                    // MeasValueType_Add.
                    MeasValueType_Add(doc, out_node, "Delta_T_Avg", Delta_T_Avg);
                    MeasValueType_Add(doc, out_node, "TotalArea", TotalArea);
                    MeasValueType_Add(doc, out_node, "TotalHeatFlow", TotalHeatFlow);
                    MeasValueType_Add(doc, out_node, "SurfaceLoss", SurfaceLoss);
                    MeasValueType_Add(doc, out_node, "SurfaceLossPoints", SurfaceLossPoints);

                    MeasValueType_Add(doc, out_node, "ExhaustCrossArea", ExhaustCrossArea);
                    MeasValueType_Add(doc, out_node, "GasSpeed", GasSpeed);
                    MeasValueType_Add(doc, out_node, "T_Flue", T_Flue);
                    MeasValueType_Add(doc, out_node, "T_Air", T_Air);
                    MeasValueType_Add(doc, out_node, "T_Out", T_Out);
                    MeasValueType_Add(doc, out_node, "VentilationLoss", VentilationLoss);
                    MeasValueType_Add(doc, out_node, "VentilationLossPoints", VentilationLossPoints);

                    MeasValueType_Add(doc, out_node, "Flue_O2", Flue_O2);
                    MeasValueType_Add(doc, out_node, "Flue_T_Air", Flue_T_Air);
                    MeasValueType_Add(doc, out_node, "Flue_T_Flue", Flue_T_Flue);
                    MeasValueType_Add(doc, out_node, "FlueLoss", FlueLoss);
                    MeasValueType_Add(doc, out_node, "FlueLossPoints", FlueLossPoints);  
                }
                catch (Exception Ex)
                {
                    out_node = null;

                    string text = Ex.Message;
                    string extext = Ex.ToString();
                    int i = 0;
                    i++;
                }
                return out_node;
            }
        }
        #endregion

        #region BoilerSurfaceType
        /// <summary>
        /// One boiler surface: its dimensions, three temperatures, their average and the resulting
        /// heat values.
        /// </summary>
        public class BoilerSurfaceType
        {
            public MeasValueType Length;
            public MeasValueType Width;
            public MeasValueType Area;
            public MeasValueType Temp_1;
            public MeasValueType Temp_2;
            public MeasValueType Temp_3;
            public MeasValueType TempAvg;
            public MeasValueType HeatTransferRate;
            public MeasValueType HeatFlow;

            /// <summary>
            /// Every member starts as an empty MeasValueType rather than null, so getNodeXML can
            /// test EvaluationValue directly.
            /// </summary>
            public BoilerSurfaceType()
            {
                Length = new MeasValueType();
                Width = new MeasValueType();
                Area = new MeasValueType();
                Temp_1 = new MeasValueType();
                Temp_2 = new MeasValueType();
                Temp_3 = new MeasValueType();
                TempAvg = new MeasValueType();
                HeatTransferRate = new MeasValueType();
                HeatFlow = new MeasValueType();

            }
            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    // Each value is written only when it holds a number, so an untouched surface
                    // produces an empty element.
                    if(! double.IsNaN( Length.EvaluationValue)) MeasValueType_Add(doc, out_node, "Length", Length);
                    if (!double.IsNaN(Width.EvaluationValue)) MeasValueType_Add(doc, out_node, "Width", Width);
                    if (!double.IsNaN(Area.EvaluationValue)) MeasValueType_Add(doc, out_node, "Area", Area);
                    if (!double.IsNaN(Temp_1.EvaluationValue)) MeasValueType_Add(doc, out_node, "Temp_1", Temp_1);
                    if (!double.IsNaN(Temp_2.EvaluationValue)) MeasValueType_Add(doc, out_node, "Temp_2", Temp_2);
                    if (!double.IsNaN(Temp_3.EvaluationValue)) MeasValueType_Add(doc, out_node, "Temp_3", Temp_3);
                    if (!double.IsNaN(TempAvg.EvaluationValue)) MeasValueType_Add(doc, out_node, "TempAvg", TempAvg);
                    if (!double.IsNaN(HeatTransferRate.EvaluationValue)) MeasValueType_Add(doc, out_node, "HeatTransferRate", HeatTransferRate);
                    if (!double.IsNaN(HeatFlow.EvaluationValue)) MeasValueType_Add(doc, out_node, "HeatFlow", HeatFlow);
                }
                catch (Exception Ex)
                {
                    out_node = null;

                    string text = Ex.Message;
                    string extext = Ex.ToString();
                    int i = 0;
                    i++;
                }
                return out_node;
            }
        }
        #endregion
        #region TesterType
        /// <summary>
        /// Name constants for tester data; constants only, so the tester field below carries no
        /// values.
        /// </summary>
        public class TesterType
        {
            public const string thisType = "TesterType";
            public const string Address = "Address";
            public const string TesterNumber = "TesterNumber";

        }
        #endregion

        #region VisualInspectionType
        /// <summary>
        /// Holds an inspection stamp and name constants; it has no XML rendering and is not written
        /// by FireplaceType.getNodeXML.
        /// </summary>
        public class VisualInspectionType
        {
            public DateTime Date;
            public DateTime Time;

            public const string AirSupply = "AirSupply";
            public const string Distances = "Distances";
            public const string Condition = "Condition";
            public const string BurnerGas = "BurnerGas";
            public const string Flame = "Flame";
            public const string ExhaustProtection = "ExhaustProtection";
            public const string ExhaustBurner = "ExhaustBurner";
            public const string ExhaustOther = "ExhaustOther";
            public const string Flap = "Flap";
            public const string Connector = "Connector";
            public const string Remarks = "Remarks";

            /// <summary>
            /// Adds the tick counts of both DateTime fields, so Time contributes its full tick
            /// count, not just the time of day.
            /// </summary>
            public DateTime Date_Time
            {
                get { return new DateTime(Date.Ticks + Time.Ticks); }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Session state. readData fills instrument, customer_liste and the measurement objects of
        /// customer_act's fireplace; the measurement fields declared here are separate instances.
        /// </summary>
        public InstrumentType instrument = new InstrumentType();
        public TesterType tester = new TesterType();
        public BoilerType boiler = new BoilerType();
        public OilGasMeasType oilGasMeas = new OilGasMeasType();
        public SolidMeasType solidMeas = new SolidMeasType();
        public FourPaMeasType fourPaMeas = new FourPaMeasType();
        public HeatingCheckType heatingCheck = new HeatingCheckType();
        /// <summary>
        /// One entry per channel-21 record, in arrival order; the last one is customer_act.
        /// </summary>
        public List<CustomerType> customer_liste = new List<CustomerType>();
        /// <summary>
        /// Updated by readData from each channel-20 record.
        /// </summary>
        public Messungsart messungsart = Messungsart.Keine;

        /// <summary>
        /// Raised once per completed online transfer with the OnlineWerte built from the buffer.
        /// </summary>
        public event BT.BT_USB_OnlineMessung_EventHandler OnlineMessung_Event;
        /// <summary>
        /// Buffer of received records since the last clear: readAbfrage appends, readMesswerte
        /// always clears it, and readData clears it when the final record is channel 7.
        /// </summary>
        public List<BT.ZivRxData> zivRxData = new List<BT.ZivRxData>();
        /// <summary>
        /// Channel 6 sets the started flag and resets the finished flag; channel 7 sets the
        /// finished flag.
        /// </summary>
        public bool b_datentransfer_gestartet = false;
        public bool b_datentransfer_beendtet = false;
        public bool b_einzelmessung_beendtet = false;

        #region ................. public types
        internal static float string_to_float(string text)
        {
            float wert = float.NaN;
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    wert = (float)Convert.ToDouble(text);
                }
                catch (Exception)
                {

                }
            }
            return wert;
        }
        /// <summary>
        /// Returns null for NaN so the caller can skip the element; otherwise the number is written
        /// in the current culture's format.
        /// </summary>
        internal static XmlElement float_to_Element(XmlElement elem, float wert)
        {
            if (float.IsNaN(wert)) return null;
            elem.InnerText = wert.ToString();
            return elem;
        }

        /// <summary>
        /// Returns null for NaN; otherwise any comma is turned into a dot, so a culture with comma
        /// decimals still writes 3.5 rather than 3,5.
        /// </summary>
        static XmlElement double_to_Element(XmlElement elem, double wert)
        {
            if (double.IsNaN(wert)) return null;
            elem.InnerText = wert.ToString().Replace(',', '.');
            return elem;
        }
        /// <summary>
        /// Skips NaN before creating the element, so a missing value leaves no empty tag.
        /// </summary>
        internal static void double_Add_to_Node(XmlDocument doc, XmlNode parentNode, string Name, double wert)
        {
            if (double.IsNaN(wert)) return;
            XmlElement epl_child = doc.CreateElement(Name);
            epl_child = double_to_Element(epl_child, wert);
            if (epl_child != null)
                parentNode.AppendChild(epl_child);
        }
        /// <summary>
        /// Writes all entries into one element separated by single spaces, with commas turned into
        /// dots; [3.2, -1.5] gives "3.2 -1.5". NaN entries are not filtered, and a null or empty
        /// array adds nothing.
        /// </summary>
        internal static void doubleArray_Add_to_Node(XmlDocument doc, XmlNode parentNode, string Name, double[] wert)
        {
            if (wert == null || wert.Length == 0) return;
            XmlElement epl_child = doc.CreateElement(Name);
            StringBuilder sb = new StringBuilder();
            int last = wert.Length - 1;
            for (int i = 0; i <= last; i++)
                if (i < last)
                    sb.Append(wert[i].ToString() + " ");
                else
                    sb.Append(wert[i].ToString());

            epl_child.InnerText = sb.ToString().Replace(',', '.');
            parentNode.AppendChild(epl_child);
        }

        /// <summary>
        /// Same pattern as string_to_float without narrowing: NaN for null, empty or unparsable
        /// text.
        /// </summary>
        internal static double string_to_double(string text)
        {
            double wert = double.NaN;
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    wert = Convert.ToDouble(text);
                }
                catch (Exception)
                {

                }
            }
            return wert;
        }
        /// <summary>
        /// Returns short.MinValue as the failure marker for empty, unparsable or out-of-range text;
        /// "40000" overflows Int16, the OverflowException is caught and the result is -32768.
        /// </summary>
        internal static short string_to_Int16(string text)
        {
            short wert = short.MinValue;
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    wert = Convert.ToInt16(text);
                }
                catch (Exception)
                {

                }
            }
            return wert;
        }
        /// <summary>
        /// Returns ushort.MaxValue, 65535, when the text is empty or cannot be converted; "-1"
        /// overflows and also gives 65535.
        /// </summary>
        internal static ushort string_to_UInt16(string text)
        {
            ushort wert = ushort.MaxValue;
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    wert = Convert.ToUInt16(text);
                }
                catch (Exception)
                {

                }
            }
            return wert;
        }
        /// <summary>
        /// Returns byte.MaxValue, 255, on empty or failing input; "300" overflows and gives 255.
        /// </summary>
        internal static byte string_to_byte(string text)
        {
            byte wert = byte.MaxValue;
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    wert = Convert.ToByte(text);
                }
                catch (Exception)
                {

                }
            }
            return wert;
        }
        /// <summary>
        /// Returns null for null or empty text, which callers use to leave the element out.
        /// </summary>
        internal static XmlElement string_to_Element(XmlElement elem, string wert)
        {
            if (string.IsNullOrEmpty(wert)) return null;
            elem.InnerText = wert;
            return elem;
        }
        /// <summary>
        /// Null or empty text adds nothing; this is how optional string fields stay out of the XML.
        /// </summary>
        internal static void string_Add_to_Node(XmlDocument doc, XmlNode parentNode, string Name, string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            XmlElement epl_child = doc.CreateElement(Name);
            epl_child.InnerText = text;
            parentNode.AppendChild(epl_child);
        }
        /// <summary>
        /// Always writes the element, since "true" and "false" are never empty.
        /// </summary>
        internal static void bool_Add_to_Node(XmlDocument doc, XmlNode parentNode, string Name, bool wert)
        {
            string_Add_to_Node(doc, parentNode, Name, wert ? "true" : "false");
        }

        /// <summary>
        /// Always appends the element, even for a default result; the text comes from
        /// ZIV.ResultType_ToString.
        /// </summary>
        internal static void ResultType_Add_to_Node(XmlDocument doc, XmlNode parentNode, string Name, ZIV.ResultType erg)
        {
            XmlElement epl_child = doc.CreateElement(Name);
            epl_child.InnerText = ZIV.ResultType_ToString(erg);
            parentNode.AppendChild(epl_child);
        }

        /// <summary>
        /// Maps the four aggregate states to their names; any other value gives empty text and
        /// therefore null, so FuelType writes no Aggregate child.
        /// </summary>
        internal static XmlElement AggregateType_to_Element(XmlElement elem, ZIV.AggregateType wert)
        {
            string text = string.Empty;
            switch (wert)
            {
                case ZIV.AggregateType.AGGR_GAS: text = "AGGR_GAS"; break;
                case ZIV.AggregateType.AGGR_LIQUID: text = "AGGR_LIQUID"; break;
                case ZIV.AggregateType.AGGR_SOLID_BIO: text = "AGGR_SOLID_BIO"; break;
                case ZIV.AggregateType.AGGR_SOLID_FOSSILE: text = "AGGR_SOLID_FOSSILE"; break;
            }
            return string_to_Element(elem, text);
        }

        /// <summary>
        /// STATE_NONE writes nothing; a state outside the three listed gives empty text, which
        /// string_Add_to_Node also skips.
        /// </summary>
        internal static void TransmissionState_Add_to_Node(XmlDocument doc, XmlNode parentNode, ZIV.TransmissionStateType state)
        {
            if (state == ZIV.TransmissionStateType.STATE_NONE) return;
            string text = string.Empty;
            switch (state)
            {
                case ZIV.TransmissionStateType.STATE_ERROR: text = "STATE_ERROR"; break;
                case ZIV.TransmissionStateType.STATE_OK: text = "STATE_OK"; break;
                case ZIV.TransmissionStateType.STATE_PENDING: text = "STATE_PENDING"; break;
            }
            string_Add_to_Node(doc, parentNode, "TransmissionState", text);
        }


        const string str_xml_Year = "Year";
        const string str_xml_Month = "Month";
        const string str_xml_Day = "Day";

        /// <summary>
        /// Adds nothing when the name or the text is null or empty, so a null CustomerId leaves the
        /// attribute out.
        /// </summary>
        static void add_Attribute_to_Element(XmlDocument doc, XmlElement elem, string attributName, string attributText)
        {
            if (string.IsNullOrEmpty(attributName) || string.IsNullOrEmpty(attributText)) return;
            XmlAttribute attribut = doc.CreateAttribute(attributName);
            attribut.Value = attributText;
            elem.SetAttributeNode(attribut);
        }

        /// <summary>
        /// Returns null when the value is NaN; otherwise adds Unit, Average only when not AVG_NONE,
        /// and for a known uncertainty both Uncertainty and EvaluationValue, the value minus the
        /// uncertainty floored at zero. Example: 7.5 with Uncertainty 1 gives text 7.5, Uncertainty
        /// "1" and EvaluationValue "6.5"; 0.5 with Uncertainty 1 gives EvaluationValue "0".
        /// </summary>
        internal static XmlElement MeasValueType_to_Element(XmlDocument doc, XmlElement elem, MeasValueType wert)
        {
            elem = double_to_Element(elem, wert.EvaluationValue);
            if (elem != null)
            {
                add_Attribute_to_Element(doc, elem, "Unit", ZIV.UnitType_ToString(wert.Unit));
                if (wert.Average != ZIV.AvgType.AVG_NONE)
                {
                    add_Attribute_to_Element(doc, elem, "Average", ZIV.AvgType_ToString(wert.Average));
                }
                if (!double.IsNaN(wert.Uncertainty))
                {
                    add_Attribute_to_Element(doc, elem, "Uncertainty", (wert.Uncertainty).ToString().Replace(',', '.'));
                    double da = wert.EvaluationValue - wert.Uncertainty;
                    if (da < 0) da = 0;
                    add_Attribute_to_Element(doc, elem, "EvaluationValue", (da).ToString().Replace(',', '.'));
                }

            }
            return elem;
        }
        /// <summary>
        /// A null value adds nothing, and a NaN value is dropped by MeasValueType_to_Element.
        /// </summary>
        internal static void MeasValueType_Add(XmlDocument doc, XmlNode parentNode, string Name, MeasValueType wert)
        {
            if (wert == null) return;
            XmlElement epl_child = doc.CreateElement(Name);
            epl_child = MeasValueType_to_Element(doc, epl_child, wert);
            if (epl_child != null)
                parentNode.AppendChild(epl_child);

        }

        /// <summary>
        /// Writes one element per non-null, non-NaN slot, all under the same name and in index
        /// order; the Unit attribute tells the slots apart.
        /// </summary>
        internal static void MeasValueType_Array_Add(XmlDocument doc, XmlNode parentNode, string Name, MeasValueType[] wert)
        {
            if (wert == null) return;
            for (int i = 0; i < wert.Length; i++)
            {
                if (wert[i] == null) continue;
                XmlElement epl_child = doc.CreateElement(Name);
                epl_child = MeasValueType_to_Element(doc, epl_child, wert[i]);
                if (epl_child != null)
                    parentNode.AppendChild(epl_child);
            }
        }

        /// <summary>
        /// DateTime.MinValue, the default of an unset field, means no date and returns null;
        /// otherwise the text is yyyy-MM-dd.
        /// </summary>
        static XmlElement Date_to_Element(XmlElement elem, DateTime wert)
        {
            if (wert == DateTime.MinValue) return null;
            elem.InnerText = wert.ToString("yyyy-MM-dd");
            return elem;
        }
        internal static void Date_Add_to_Node(XmlDocument doc, XmlNode parentNode, string Name, DateTime date)
        {
            XmlElement epl_child = doc.CreateElement(Name);
            epl_child = Date_to_Element(epl_child, date);
            if (epl_child != null)
                parentNode.AppendChild(epl_child);
        }
        /// <summary>
        /// Formats through a DateTime built from the span's ticks, so only the time of day shows:
        /// 14:05:09 gives "14:05:09" and a span of 25 hours gives "01:00:00". The default zero span
        /// is written as "00:00:00".
        /// </summary>
        static XmlElement Time_to_Element(XmlElement elem, TimeSpan wert)
        {
            if (wert == TimeSpan.MinValue) return null;
            DateTime da = new DateTime(wert.Ticks);
            elem.InnerText = da.ToString("HH:mm:ss");
            return elem;
        }
        internal static void Time_Add_to_Node(XmlDocument doc, XmlNode parentNode, string Name, TimeSpan time)
        {
            XmlElement epl_child = doc.CreateElement(Name);
            epl_child = Time_to_Element(epl_child, time);
            if (epl_child != null)
                parentNode.AppendChild(epl_child);

        }

        /// <summary>
        /// Adds the child only when data is non-null and its getNodeXML did not return null.
        /// </summary>
        internal static void ZivXml_Add_to_Node(XmlDocument doc, XmlNode parentNode, string nodesName, ZIV_XML data)
        {
            XmlNode cn = null;
            if (data != null)
                cn = data.getNodeXML(doc, nodesName);
            if (cn != null)
                parentNode.AppendChild(cn);

        }

        /// <summary>
        /// Files a value in the slot for its unit: ppm 0, mg/m3 1, mg/kWh 2. Other units map to 10,
        /// past the end of every array here, so the value is dropped without notice; so is a mg/kWh
        /// value offered to a two-slot _Dil array. A null array also drops the value.
        /// </summary>
        static void setEmissionsWert(ref MeasValueType[] ziel, MeasValueType mvt)
        {
            int i;
            switch (mvt.Unit)
            {
                case ZIV.UnitType.UNIT_PPM: i = 0; break;
                case ZIV.UnitType.UNIT_MG_M3: i = 1; break;
                case ZIV.UnitType.UNIT_MG_KWH: i = 2; break;
                default: i = 10; break;
            }
            if (ziel != null && ziel.Length > i)
                ziel[i] = mvt;
        }

        /// <summary>
        /// Same scheme for pressures: Pa goes to slot 0, hPa to 1, mbar to 2, and any other unit is
        /// dropped.
        /// </summary>
        static void setDruckWert(ref MeasValueType[] ziel, MeasValueType mvt)
        {
            int i;
            switch (mvt.Unit)
            {
                case ZIV.UnitType.UNIT_PA: i = 0; break;
                case ZIV.UnitType.UNIT_HPA: i = 1; break;
                case ZIV.UnitType.UNIT_MBAR: i = 2; break;
                default: i = 10; break;
            }
            if (ziel != null && ziel.Length > i)
                ziel[i] = mvt;
        }

        /// <summary>
        /// NaN becomes "----", the same placeholder getText uses; otherwise the default number
        /// format applies.
        /// </summary>
        static string doubleToString(double wert)
        {
            if (double.IsNaN(wert))
                return "----";
            else
                return wert.ToString();
        }
        /// <summary>
        /// Returns empty for null, so getText treats a missing value as unfilled; a present NaN
        /// value still gives "--- " plus the label and counts as filled.
        /// </summary>
        static string get_string_messwert(MeasValueType m)
        {
            if (m == null) return string.Empty;
            return m.ToString();
        }
        /// <summary>
        /// Joins all slots with " \ ", showing "----" for null slots, but returns empty when every
        /// slot is null. Example: CO_Dil holding 12 ppm and nothing in mg/m3 gives "12 ppm \ ----".
        /// m_arr must not be null.
        /// </summary>
        static string get_string_messwerte(MeasValueType[] m_arr)
        {
            int i, cnt;
            StringBuilder sb = new StringBuilder();
            for (i = cnt = 0; i < m_arr.Length; i++)
            {
                if (i > 0)
                    sb.Append(" \\ ");
                if (m_arr[i] != null)
                {
                    sb.Append(m_arr[i].ToString());
                    cnt++;
                }
                else
                    sb.Append("----");
            }
            if (cnt == 0)
                return string.Empty;
            return sb.ToString();
        }


        /// <summary>
        /// Fixed decimals for 0 to 5 digits; any other count falls back to no decimals. Example:
        /// 3.14159 with 2 gives "3.14" and with 7 gives "3".
        /// </summary>
        static string doubleToString(double wert, int nachkoma)
        {
            if (double.IsNaN(wert))
                return "----";
            else
            {
                switch (nachkoma)
                {
                    case 0: return wert.ToString("F0");
                    case 1: return wert.ToString("F1");
                    case 2: return wert.ToString("F2");
                    case 3: return wert.ToString("F3");
                    case 4: return wert.ToString("F4");
                    case 5: return wert.ToString("F5");
                }
                return wert.ToString("F0");
            }
        }

        /// <summary>
        /// Fills a template line by line. The template is split on CRLF, each &lt;...&gt; marker in
        /// a line is passed to str_ident, and an empty answer becomes "----". A line that contains
        /// markers but had none of them filled is dropped entirely; every kept line, the last one
        /// included, gets CRLF appended.
        /// </summary>
        static string getText(string vorlage, string_Ident str_ident)
        {
            int i,j, k, l, cnt;
            string[] str_sp = new string[] { "\r\n" };
            string[] split_result = vorlage.Split(str_sp, StringSplitOptions.None);
            string token_text;
            string ersatz;

            StringBuilder gesamt = new StringBuilder();
            for (i = 0; i < split_result.Length; i++)
            {
                token_text = split_result[i];
                cnt = 0;
                for (j = 0; j < token_text.Length; j++)
                {
                    // The scan runs over the original line while replacements go into
                    // split_result[i], so positions stay valid when a marker is replaced by text
                    // of another length.
                    if (token_text[j] == '<')
                    {
                        for (k = j, l = 1; k < token_text.Length; k++, l++)
                        {
                            if (token_text[k] == '>')
                            {
                                // l counts the characters from '<' through '>', so the substring
                                // is the whole marker: in "O2: <O2>" the scan finds '<' at 4 and
                                // '>' at 7 with l = 4, giving "<O2>". Replace changes every
                                // occurrence of that marker in the line.
                                ersatz = token_text.Substring(j, l);
                                string wert = string.Empty;
                                wert = str_ident(ersatz);
                                if (!string.IsNullOrEmpty(wert))
                                    cnt++;
                                else
                                    wert = "----";
                                split_result[i] = split_result[i].Replace(ersatz, wert);
                                // Skips past the marker; a '<' without a closing '>' is left in
                                // the text as it is.
                                j += l;
                                break;
                            }
                        }

                    }
                }
                // Example: "CO: <COv>" with no CO values resolves to "----" with cnt 0 and is
                // removed, while "O2 <O2> CO <COv>" with O2 set keeps the line and shows "----"
                // for CO. A line without '<' or '>' is always kept, but a line whose '<' and '>'
                // form no marker is dropped.
                if (cnt == 0 && token_text.Contains("<") && token_text.Contains(">"))
                    split_result[i] = string.Empty;
                else
                    split_result[i] = split_result[i] + str_sp[0];
                gesamt.Append(split_result[i]);
               
            }
         
            return gesamt.ToString();
        }


        /// <summary>
        /// A customer as built by readData on channel 21: id, address and a single fireplace.
        /// </summary>
        public class CustomerType : ZIV_XML
        {
            public string CustomerId;
            public AddressType Address;
            public FireplaceType Fireplace;

            /// <summary>
            /// The fireplace is created at once, so it starts with the configured fuel from
            /// Konfiguration.singleStart.
            /// </summary>
            public CustomerType()
            {
                Address = new AddressType();
                Fireplace = new FireplaceType();
            }

            /// <summary>
            /// Empties the address; the fireplace's clear has no body, so the fireplace data stay
            /// as they are.
            /// </summary>
            public void clear()
            {
                Address.clear();
                Fireplace.clear();
            }

            /// <summary>
            /// CustomerId becomes an attribute only when set; the address and fireplace are added
            /// as children through ZivXml_Add_to_Node.
            /// </summary>
            public XmlNode getNodeXML(XmlDocument doc, string nodesName)
            {
                XmlNode out_node = null;
                try
                {
                    out_node = doc.CreateElement(nodesName);
                    add_Attribute_to_Element(doc, (XmlElement)out_node, "CustomerId", CustomerId);
                    ZivXml_Add_to_Node(doc, out_node, "Address", Address);
                    ZivXml_Add_to_Node(doc, out_node, "Fireplace", Fireplace);
                }
                catch (Exception Ex)
                {
                    out_node = null;
                    string text = Ex.Message;
                    string extext = Ex.ToString();

                }
                return out_node;
            }
        }
        #endregion

        #region ................. ZIV_Daten private
        /// <summary>
        /// Instance-level SingleStart; the document builders here read the transmission id from
        /// Konfiguration.singleStart instead.
        /// </summary>
        public SingleStart singleStart = new SingleStart();
        /// <summary>
        /// Customer that readData writes into. readData needs a channel-21 record before any
        /// customer or measurement record, since those cases dereference customer_act.
        /// </summary>
        internal CustomerType customer_act;
        /// <summary>
        /// Entry point for each received record. Channel 6 marks the transfer as started; channel 7
        /// marks it finished and processes the buffer, in online mode through readMesswerte and the
        /// event, otherwise through readData. Because the channel-7 record was just appended,
        /// readData finds it last and clears the buffer.
        /// </summary>
        public void readAbfrage(BT.ZivRxData data)
        {
            zivRxData.Add(data);
            if (data.channel == 6)
            {
                b_datentransfer_gestartet = true;
                b_datentransfer_beendtet = false;
            }
            else if (data.channel == 7)
            {
                b_datentransfer_beendtet = true;

                // onlinewerte
                if (Konfiguration.bT_Datentransfer == BT_Datentransfer.OnlineMessung)
                {                    
                    // readMesswerte clears zivRxData, so the next transfer starts with an empty
                    // buffer.
                    OnlineWerte onlinewerte = readMesswerte();
                    // Events: OnlineWerte:
                    if (OnlineMessung_Event != null)
                        OnlineMessung_Event(this, new BT.BT_USB_OnlineMessung_EventArgs(this, onlinewerte));
                }
                else
                {
                    readData();
                }
            }
        }

        /// <summary>
        /// Turns the buffered records into one OnlineWerte: channels 11 to 14 give the instrument
        /// identity, 31 and 32 the fuel, and the measurement channels become MessRechenWert entries
        /// in arrival order. The buffer is cleared afterwards, so each snapshot covers the records
        /// since the previous clear.
        /// </summary>
        private OnlineWerte readMesswerte()
        {
            #region die ungültigen Channels aus der Liste löschen
            int i;
            List<MessRechenWert> mrw_liste = new List<MessRechenWert>();
            OnlineWerte onlineWerte = new OnlineWerte();
            for (i = 0; i < zivRxData.Count; i++)
            {
                BT.ZivRxData datum = zivRxData[i];
                switch (datum.channel)
                {
                    case 11:    // INSTRUMENT von ZIV.INSTRUMENTS z.B. AXI
                        onlineWerte.instrument = datum.text;
                        break;
                    case 12:    //// INSTR_SERIALNUMBER Z.B. AXI: "AXI SN 6107" 
                        onlineWerte.instrument_SerialNumber = datum.text;
                        break;
                    case 13:
                        onlineWerte.instrument_LastCheckDate = datum.date;
                        break;
                    case 14:
                        onlineWerte.instrument_Version = datum.text;
                        break;
                    case 31:      // Bezeichnung des Brennstoffes Brstf_Nr
                        onlineWerte.s_Brstf = datum.text;
                        break;
                    case 32: // Brennstoffnummer
                        // Brstf_Nr later decides the fuel in FireplaceType.getNodeXML through the
                        // FuelType(int) constructor.
                        onlineWerte.Brstf_Nr = datum.i_wert;
                        break;
                    case 40: mrw_liste.Add(new MessRechenWert(e_MRWert.TL, datum.messwert)); break; //TL, Lufttemperatur Einheiten: °C
                    case 41: mrw_liste.Add(new MessRechenWert(e_MRWert.TA, datum.messwert)); break; //TA, Abgastemperatur Einheiten: °C
                    case 50: mrw_liste.Add(new MessRechenWert(e_MRWert.O2, datum.messwert)); break; //O2, O2-Konzentration Einheiten: %
                    case 52: mrw_liste.Add(new MessRechenWert(e_MRWert.CO2, datum.messwert)); break;                        //CO2, CO2-Konzentration Einheiten: %
                    case 53: mrw_liste.Add(new MessRechenWert(e_MRWert.GI, datum.messwert)); break;                         //Brennstoffeinstufung (GI Prüfgaseinstufung in das ... Wobbelinsystem) Einheiten: -
                    case 57: mrw_liste.Add(new MessRechenWert(e_MRWert.NOv, datum.messwert)); break;                        //NO, NO-Konzentration bezogen auf O2 Norm  Einheiten: mg/m3
                    case 58: mrw_liste.Add(new MessRechenWert(e_MRWert.NOn, datum.messwert)); break;                        //NO, NO-Konzentration Bezug 0% O2 Einheiten: mg/m3
                    case 59: mrw_liste.Add(new MessRechenWert(e_MRWert.NOxv, datum.messwert)); break;                       //NOx Konzentration bezogen auf O2 Norm Einheiten: mg/ m3
                    case 60: mrw_liste.Add(new MessRechenWert(e_MRWert.NOxn, datum.messwert)); break;                       //NOx, NOx-Konzentration Bezug 0% O2 Einheiten: mg/m3
                    case 61: mrw_liste.Add(new MessRechenWert(e_MRWert.NO2v, datum.messwert)); break;                       //NO2, NO2-Konzentration bezogen auf O2 Norm Einheiten: mg/ m3
                    case 62: mrw_liste.Add(new MessRechenWert(e_MRWert.NO2n, datum.messwert)); break;                       //NO2, NO2-Konzentration Bezug 0% O2 Einheiten: mg/m3
                    case 65: mrw_liste.Add(new MessRechenWert(e_MRWert.SO2v, datum.messwert)); break;                       //SO2 Konzentration bezogen auf O2 Norm Einheiten: mg/m3
                    case 66: mrw_liste.Add(new MessRechenWert(e_MRWert.SO2n, datum.messwert)); break;                       //SO2, SO2-Konzentration Bezug 0% O2 Einheiten: mg/m3
                    case 69: mrw_liste.Add(new MessRechenWert(e_MRWert.COv, datum.messwert)); break;                        //CO, CO-Konzentration Bezug x% O2 Einheiten: ppm
                    case 70: mrw_liste.Add(new MessRechenWert(e_MRWert.COn, datum.messwert)); break;                        //CO(-Luftfrei); CO-Konzentration Bezug 0% O2 Einheiten: ppm
                    case 71: mrw_liste.Add(new MessRechenWert(e_MRWert.H2, datum.messwert)); break;                         //Einheiten: ppm
                    case 72: mrw_liste.Add(new MessRechenWert(e_MRWert.COV, datum.messwert)); break;                        //CO, CO-Konzentration bezogen auf CO2 max Einheiten: ppm
                    case 73: break;                        //Einheiten: %
                    case 80: mrw_liste.Add(new MessRechenWert(e_MRWert.PD, datum.messwert)); break;                         //Zugwert Einheiten: Pa
                    
                                                            //Qa, Schornsteinwärmeverlust Einheiten: %
                    case 90: mrw_liste.Add(new MessRechenWert(e_MRWert.Qa, datum.messwert)); break;
                                                            //luftzahl, Luftzahl Einheiten: -
                    case 92: mrw_liste.Add(new MessRechenWert(e_MRWert.luftzahl, datum.messwert)); break;
                    // Channel 93 has no statement and falls through to 94, so both are stored as
                    // Eta; channel 73 and unlisted channels are ignored.
                    case 93:                                //Kesselwirkungsgrad {Bezug Hs} Einheiten: %
                    case 94: mrw_liste.Add(new MessRechenWert(e_MRWert.Eta, datum.messwert)); break;                     //Geräte Zusatznutzungsgrad Einheiten: %
                    case 95: mrw_liste.Add(new MessRechenWert(e_MRWert.Kondensatmenge, datum.messwert)); break;      //Kondensatmenge Einheiten: l/h
                    case 96: mrw_liste.Add(new MessRechenWert(e_MRWert.Taup, datum.messwert)); break;                     //Taup, Taupunkt Einheiten: °C
                    default: break;
                }
            }
            // Alle Messwerte aus der Liste nach Mrw kopieren
            onlineWerte.mrw =new MessRechenWert[mrw_liste.Count];
            // Copies the list into an array of exactly the collected size; with no measurement
            // channels mrw is an empty array, not null.
            for(i = 0; i < onlineWerte.mrw.Length; i++)
                onlineWerte.mrw[i] = mrw_liste[i];
            // Liste leeren
            zivRxData.Clear();

            #endregion
            return onlineWerte;
        }
        /// <summary>
        /// Walks the buffer once, in order. Record order matters: channel 21 switches customer_act,
        /// a channel-20 record hands the following records to a block reader that advances i
        /// itself, and records 24 to 39 update customer_act and its fireplace. Fuel records 33 to
        /// 39 write into Fuel, which 31 creates when missing.
        /// </summary>
        private void readData()
        {
            #region die ungültigen Channels aus der Liste löschen
            for (int i = 0; i < zivRxData.Count; i++)
            {
                BT.ZivRxData datum = zivRxData[i];
                switch (datum.channel)
                {
                    case 6: 
                        // Channel 6 selects the transfer mode in the global configuration: i_wert
                        // 5 means Geraeteinfo and 6 means Einzellmessung; other values leave it
                        // unchanged.
                        switch(datum.i_wert)
                        {
                            case 5: Konfiguration.bT_Datentransfer = BT_Datentransfer.Geraeteinfo; break;
                            case 6: Konfiguration.bT_Datentransfer = BT_Datentransfer.Einzellmessung; break;
                        }
                        break;

                    case 7:
                        // Clears only when this channel-7 record is the last one; clearing ends
                        // the loop because Count drops to zero.
                        if (i == zivRxData.Count-1)
                            zivRxData.Clear();
                        break;
                    case 9:  break;
                    case 11: instrument.Type = datum.text; break;
                    case 12: instrument.SerialNumber = datum.text; break;
                    case 13: instrument.LastCheckDate = datum.date; break;
                    case 14: break;
                    case 15: instrument.NumMeasurements = datum.uint_wert; break;
                    case 16: instrument.NumFireplaces = datum.uint_wert; break;
                    case 17: instrument.MaxNumFireplaces = datum.uint_wert; break;
                    case 18: instrument.NumCustomers = datum.uint_wert; break;
                    case 19: instrument.TestCenter = datum.text; break;
                    case 20: switch (datum.uint_wert)
                        {
                            case 1:
                                messungsart = Messungsart.OilGasMeasType;
                                // For uint_wert 1 the fuel's aggregate picks the reader: gas or
                                // liquid fuels read a flue-gas block, any other aggregate the
                                // solid-fuel flue-loss block.
                                if (customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_GAS
                                    || customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_LIQUID)
                                {
                                    if (customer_act.Fireplace.OilGasMeasurement == null)
                                        customer_act.Fireplace.OilGasMeasurement = new OilGasMeasType();
                                    // i is moved past the header before the reader starts; the
                                    // reader steps back by one on the terminator, so this loop's
                                    // increment reaches it.
                                    i++;
                                    customer_act.Fireplace.OilGasMeasurement.readZivRxData_Bimsch(zivRxData, ref i);
                                }
                                else
                                {
                                    if (customer_act.Fireplace.SolidMeasurement == null)
                                        customer_act.Fireplace.SolidMeasurement = new SolidMeasType();
                                    i++;
                                    customer_act.Fireplace.SolidMeasurement.readZivRxData_AbgasverlustSolidMeasurement(zivRxData, ref i);
                                }
                                break;
                            case 2:
                                messungsart = Messungsart.AbgaswegeMessung;
                                // The exhaust-path block is read for every fuel, without an
                                // aggregate check.
                                if (customer_act.Fireplace.OilGasMeasurement == null)
                                    customer_act.Fireplace.OilGasMeasurement = new OilGasMeasType();
                                i++;
                                customer_act.Fireplace.OilGasMeasurement.readZivRxData_Abgaswege(zivRxData, ref i);
                                break;
                            case 3:
                                messungsart = Messungsart.RingspaltMessung;
                                // Ring-gap blocks are read only for gas or liquid fuels; for other
                                // fuels the reader is not called and the block's records are
                                // processed by this loop's own cases.
                                if (customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_GAS
                                    || customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_LIQUID)
                                {
                                    if (customer_act.Fireplace.OilGasMeasurement == null)
                                        customer_act.Fireplace.OilGasMeasurement = new OilGasMeasType();
                                    i++;
                                    customer_act.Fireplace.OilGasMeasurement.readZivRxData_Ring(zivRxData, ref i);
                                }
                                break;
                            case 4:
                                messungsart = Messungsart.QA_MittelwertMessung;
                                // Average blocks likewise need a gas or liquid fuel.
                                if (customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_GAS
                                    || customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_LIQUID)
                                {
                                    if (customer_act.Fireplace.OilGasMeasurement == null)
                                        customer_act.Fireplace.OilGasMeasurement = new OilGasMeasType();
                                    i++;
                                    customer_act.Fireplace.OilGasMeasurement.readZivRxData_QaAvgOilGas(zivRxData, ref i);
                                }
                                break;
                            case 5:
                                messungsart = Messungsart.CO_MittelwertMessung;
                                // The CO average block is read only for solid fuels, bio or
                                // fossil.
                                if (customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_SOLID_BIO
                                    || customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_SOLID_FOSSILE)
                                {
                                    if (customer_act.Fireplace.SolidMeasurement == null)
                                        customer_act.Fireplace.SolidMeasurement = new SolidMeasType();
                                    i++;
                                    customer_act.Fireplace.SolidMeasurement.readZivRxData_CoAvgSolidMeasurement(zivRxData, ref i);
                                }                                
                                break;
                            case 6: // Geräteparameter
                                messungsart = Messungsart.Anlagenparameter;
                                // The parameter block first makes sure the fireplace has a boiler,
                                // then picks the solid or oil/gas reader by aggregate; both write
                                // boiler data into that same object.
                                BoilerType boiler_type = customer_act.Fireplace.Boiler;
                                if (boiler_type == null)
                                    boiler_type = customer_act.Fireplace.Boiler =new BoilerType();
                                if (customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_SOLID_BIO
                                    || customer_act.Fireplace.Fuel.Aggregate == ZIV.AggregateType.AGGR_SOLID_FOSSILE)
                                {
                                    if (customer_act.Fireplace.SolidMeasurement == null)
                                        customer_act.Fireplace.SolidMeasurement = new SolidMeasType();
                                    i++;
                                    customer_act.Fireplace.SolidMeasurement.readZivRxData_ParaSolidMeasurement(zivRxData, ref i, boiler_type);
                                }
                                else
                                {
                                    if (customer_act.Fireplace.OilGasMeasurement == null)
                                        customer_act.Fireplace.OilGasMeasurement = new OilGasMeasType();
                                    i++;
                                    customer_act.Fireplace.OilGasMeasurement.readZivRxData_ParaOilGas(zivRxData, ref i, boiler_type);
                                }                            
                                break;
                            case 7: 
                                // Only the kind is recorded; the block's records pass through this
                                // loop's own cases.
                                messungsart = Messungsart.HolzfeuchteMessung;
                                break;
                            case 8:
                                messungsart = Messungsart.Vier_Pa_Test;
                                // The FourPa measurement is created on demand and read for every
                                // fuel.
                                if (customer_act.Fireplace.FourPaMeasurement == null)
                                    customer_act.Fireplace.FourPaMeasurement = new FourPaMeasType();
                                i++;
                                customer_act.Fireplace.FourPaMeasurement.readZivRxData_FourPaMeasurement(zivRxData, ref i);
                                break;
                            case 9:
                                messungsart = Messungsart.Heizungs_Check;
                                if (customer_act.Fireplace.HeatingCheck == null)
                                    customer_act.Fireplace.HeatingCheck = new HeatingCheckType();
                                i++;
                                // The heating check receives the fireplace's boiler directly, so
                                // channel 110 in this block updates the same boiler the parameter
                                // blocks fill.
                                customer_act.Fireplace.HeatingCheck.readZivRxData_HeatingCheck(zivRxData, ref i, customer_act.Fireplace.Boiler);
                                break;
                            default:
                                // An unknown block number records Keine and does not advance i, so
                                // its records pass through this loop's own cases.
                                messungsart = Messungsart.Keine;
                                break;
                        } 
                        break;
                    // Each channel 21 starts a new customer, which then receives all records until
                    // the next 21.
                    case 21: customer_liste.Add(new CustomerType());
                        customer_act = customer_liste[customer_liste.Count - 1];
                        break;
                    case 22: break;
                    case 23: break;
                    // Channel 24 names the customer, 26 names the fireplace's own address.
                    case 24: customer_act.Address.Name = datum.text;
                        break;
                    case 25: customer_act.CustomerId = datum.text;
                        break;
                    case 26: customer_act.Fireplace.Address.Name = datum.text;
                        break;
                    case 27: customer_act.Fireplace.FireplaceNumber = datum.i_wert;
                        break;
                    case 28: break;
                    case 29: break;
                    // When the fireplace has no fuel yet, one is created so that channels 33 to 39
                    // have a target; otherwise only the name is replaced and the id and aggregate
                    // stay as set from the configuration.
                    case 31: if (customer_act.Fireplace.Fuel == null)
                            customer_act.Fireplace.Fuel = new FuelType();
                        customer_act.Fireplace.Fuel.Name = datum.text;
                        break;
                    case 32: break;

                    // The fuel constants arrive as doubles in d_wert; constants never sent stay
                    // NaN and are left out of the XML.
                    case 33: customer_act.Fireplace.Fuel.CO2Max = datum.d_wert;
                        break;
                    case 36: customer_act.Fireplace.Fuel.O2Ref = datum.d_wert;
                        break;

                    case 38: customer_act.Fireplace.Fuel.A2 = datum.d_wert;
                        break;
                    case 39: customer_act.Fireplace.Fuel.B = datum.d_wert;
                        break;
                    case 40: break;

                    default: break;
                }
            }
            #endregion
        }   // end readData
        /// <summary>
        /// Builds a standalone document with an iso-8859-1 declaration and an Instrument root
        /// carrying the namespace as an xmlns attribute and a fixed TransmissionId. The declaration
        /// is inserted before the still-null DocumentElement, which places it first. The state
        /// passed in is written as TransmissionState unless it is STATE_NONE.
        /// </summary>
        public XmlDocument getInstrumentInfo(ZIV.TransmissionStateType state)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement elem_root = doc.DocumentElement;
            doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "iso-8859-1", null), elem_root);
            XmlNode node;
            if (instrument != null)
                node = instrument.getNodeXML(doc, "Instrument", state);
            else
                node = doc.CreateElement("Instrument");

            XmlAttribute attribut = doc.CreateAttribute("xmlns");
            attribut.Value = "urn:ZIV-schema";
            ((XmlElement)node).SetAttributeNode(attribut);
            attribut = doc.CreateAttribute("TransmissionId");
            attribut.Value = "TestInstrumentInfo";
            ((XmlElement)node).SetAttributeNode(attribut);
            doc.AppendChild(node);
            return doc;
        }
        /// <summary>
        /// Testdaten für ein Einzyklus 
        /// </summary>
        /// <returns></returns>
        public XmlDocument getSingleResult()
        {
            // Builds the SingleResult document: declaration, root with namespace and the
            // TransmissionId from Konfiguration.singleStart, then Version, the Instrument, the
            // current customer's Fireplace and a final TransmissionState of STATE_OK. Children
            // appear in that order because each is appended as it is built.
            XmlDocument doc = new XmlDocument();
            XmlElement elem_root = doc.DocumentElement;
            doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "iso-8859-1", null), elem_root);
            XmlNode node; 
            XmlNode epl_child = null;
            node = doc.CreateElement("SingleResult");
            XmlAttribute attribut = doc.CreateAttribute("xmlns");
            attribut.Value = "urn:ZIV-schema";
            ((XmlElement)node).SetAttributeNode(attribut);
            attribut = doc.CreateAttribute("TransmissionId");
            attribut.Value = Konfiguration.singleStart.TransmissionId;
            ((XmlElement)node).SetAttributeNode(attribut);
            doc.AppendChild(node);

            // The version is a fixed literal, written as the first child.
            string_Add_to_Node(doc, node, "Version", "1.00");

            if (instrument != null)
                epl_child = instrument.getNodeXML(doc, "Instrument");
            if (epl_child != null)
                node.AppendChild(epl_child);

            // Without a current customer no Fireplace element is written.
            if (customer_act != null)
            {
                if (customer_act.Fireplace != null)
                    epl_child = customer_act.Fireplace.getNodeXML(doc, "Fireplace");
                if (epl_child != null)
                    node.AppendChild(epl_child);
            }

            // STATE_OK is written unconditionally, whatever the children contain.
            TransmissionState_Add_to_Node(doc, node, ZIV.TransmissionStateType.STATE_OK);

            return doc;
        }

        /// <summary>
        /// online Werte in eine XML-Datei schreiben
        /// </summary>
        /// <param name="onw"></param>
        /// <returns></returns>
        public XmlDocument getSingleResult_multipoint(OnlineWerte[] onw)
        {
            // Same layout as getSingleResult, but the fireplace is built fresh from the online
            // snapshots instead of from customer_act. onw must hold at least one element, because
            // onw[0] is read directly.
            XmlDocument doc = new XmlDocument();
            XmlElement elem_root = doc.DocumentElement;
            doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "iso-8859-1", null), elem_root);
            XmlNode node;
            XmlNode epl_child = null;
            node = doc.CreateElement("SingleResult");
            XmlAttribute attribut = doc.CreateAttribute("xmlns");
            attribut.Value = "urn:ZIV-schema";
            ((XmlElement)node).SetAttributeNode(attribut);
            attribut = doc.CreateAttribute("TransmissionId");
            attribut.Value = Konfiguration.singleStart.TransmissionId;
            ((XmlElement)node).SetAttributeNode(attribut);
            doc.AppendChild(node);

            string_Add_to_Node(doc, node, "Version", "1.00");

            // When the first snapshot names a serial number, the shared instrument takes its type,
            // serial number and check date, so later documents built by this object report that
            // instrument too.
            if (instrument != null && onw[0] != null && !string.IsNullOrEmpty(onw[0].instrument_SerialNumber))
            {
                instrument.Type = onw[0].instrument;
                instrument.SerialNumber = onw[0].instrument_SerialNumber;
                instrument.LastCheckDate = onw[0].instrument_LastCheckDate;
            }

            if (instrument != null)
                epl_child = instrument.getNodeXML(doc, "Instrument");
            if (epl_child != null)
                node.AppendChild(epl_child);

            // A new FireplaceType starts with an empty address and the configured fuel; its
            // onlineWerte overload may replace the fuel from the snapshots.
            FireplaceType feuerungsanlage = new FireplaceType();
            if (feuerungsanlage != null)
                epl_child = feuerungsanlage.getNodeXML(doc, "Fireplace", onw);
            if (epl_child != null)
                node.AppendChild(epl_child);

            // As in getSingleResult, the document always ends with STATE_OK.
            TransmissionState_Add_to_Node(doc, node, ZIV.TransmissionStateType.STATE_OK);
            return doc;
        }

        #endregion ->ZIV_Daten private

        #region public types SingleStart
        /// <summary>
        /// Parameters of a single-measurement start: transmission id, selected fuel and required
        /// measurements.
        /// </summary>
        public class SingleStart
        {
            /// <summary>
            /// Null until set; Cmp treats a null id as never equal.
            /// </summary>
            public string TransmissionId = null;

            ZIV.FuelIdType fuelId_pr = ZIV.FuelIdType.FUEL_NONE;
            public ZIV.FuelIdType fuelId
            {
                get { return fuelId_pr; }
                set
                {
                    if (fuelId_pr != value)
                    {
                        fuelId_pr = value;
                    }
                }
            }
            /// <summary>
            /// Not copied by the copy constructor and not compared by Cmp.
            /// </summary>
            public ZIV.RequiredMeasurementsType[] requiredMeasurementsTyp = null;

            /// <summary>
            /// Looks up the localized fuel name from TextManager by a fixed resource key per fuel
            /// id; FUEL_NONE and any id not listed give an empty string.
            /// </summary>
            public string Brennstoffname
            {
                get
                {
                    TextManager tm = TextManager.getTextManager();
                    string txt = string.Empty;
                    switch (fuelId_pr)
                    {
                        case ZIV.FuelIdType.FUEL_LIGHT_OIL: txt = tm.GetString("str_Brstf_Heizoel_EL"); break;
                        case ZIV.FuelIdType.FUEL_NAT_GAS: txt = tm.GetString("str_Brstf_Erdgas"); break;
                        case ZIV.FuelIdType.FUEL_CITY_GAS: txt = tm.GetString("str_Brstf_Stadtgas"); break;
                        case ZIV.FuelIdType.FUEL_COKE_GAS: txt = tm.GetString("str_Brstf_Kokereigas"); break;
                        case ZIV.FuelIdType.FUEL_PROPANE: txt = tm.GetString("str_Brstf_Propan"); break;
                        case ZIV.FuelIdType.FUEL_BUTANE: txt = tm.GetString("str_Brstf_Butan"); break;
                        case ZIV.FuelIdType.FUEL_HEAVY_OIL: txt = tm.GetString("str_Brstf_Heizoel_S"); break;
                        case ZIV.FuelIdType.FUEL_BROWN_COAL: txt = tm.GetString("str_Brstf_Braunkohle"); break;
                        case ZIV.FuelIdType.FUEL_HARD_COAL: txt = tm.GetString("str_Brstf_Steinkohle"); break;
                        case ZIV.FuelIdType.FUEL_PELLETS: txt = tm.GetString("str_Brstf_Pellets"); break;
                        case ZIV.FuelIdType.FUEL_RAPE_OIL: txt = tm.GetString("str_Brstf_Rapsoel"); break;
                        case ZIV.FuelIdType.FUEL_LEAN_COAL: txt = tm.GetString("str_Brstf_Magerkohle"); break;
                        case ZIV.FuelIdType.FUEL_WOOD: txt = tm.GetString("str_Brstf_Holz"); break;
                        case ZIV.FuelIdType.FUEL_BRIQUETTES: txt = tm.GetString("str_Brstf_Briketts"); break;
                        case ZIV.FuelIdType.FUEL_OTHER: txt = tm.GetString("str_Brstf_Anderer"); break;
                        case ZIV.FuelIdType.FUEL_NONE: break;
                    }
                    return txt;
                }
            }
            public SingleStart()
            {
            }

            /// <summary>
            /// Copies the transmission id and fuel but not requiredMeasurementsTyp, which stays
            /// null in the copy.
            /// </summary>
            public SingleStart(SingleStart singleStart)
            {
                TransmissionId = singleStart.TransmissionId;
                fuelId = singleStart.fuelId;
            }

            /// <summary>
            /// True only when both transmission ids are set and equal and the fuels match; a null
            /// argument or a null id on either side gives false. Example: two starts with the same
            /// id but different fuels compare unequal.
            /// </summary>
            public bool Cmp(SingleStart B)
            {
                bool retVal = false;
                if (TransmissionId != null && B != null && B.TransmissionId != null)
                    retVal = TransmissionId.Equals(B.TransmissionId);
                if (retVal)
                    retVal = fuelId == B.fuelId;
                return retVal;
            }
        }
        #endregion ->SingleStart-Daten

    }
}
