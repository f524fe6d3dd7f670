/*
 * Builds one XML result document that describes the measuring instrument, one fireplace and that
 * fireplace's measurements. The constructor fills the static fuel table and adds a customer with
 * one fireplace. create_XML_SingleResult then creates a fresh XmlDocument, stores it in XmlDoc,
 * and passes Instrument and Customers[0].Fireplaces[0] through the *ToXmlNode converters. Those
 * converters build their elements with the XmlSet* helpers, and every helper uses XmlDoc to create
 * nodes, so none of them may run before create_XML_SingleResult has assigned it. Numeric fields
 * start as NaN and strings as empty or null, and the helpers skip such values, so only filled-in
 * data produces elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using System.Xml;

namespace A550
{
    /// <summary>
    /// DbBasics contains the data types of the A550 device and creates the XML result document.
    /// </summary>
    public class DbBasics
    {
        /// <summary>
        /// Instance field initializers run before the constructor body, so the text manager is
        /// already available when the fuel names are looked up by key below.
        /// </summary>
        private TextManager textMan = TextManager.getTextManager();

        // the version of the database
        public const string DBVERSION = "1.00";

        /// <summary>
        /// Both values go only into the XML declaration that create_XML_SingleResult inserts at the
        /// top of the document.
        /// </summary>
        public const string XMLVERSION = "1.0";
        public const string XMLENCODING = "iso-8859-1";

        /// <summary>
        /// Static, so every instance shares it. It is written as the TransmissionId attribute of
        /// the root even when it is still empty, because that attribute is set without an emptiness
        /// check.
        /// </summary>
        public static String TransmissionId = String.Empty;

        /// <summary>
        /// Static and never cleared, so each construction of DbBasics appends one more customer,
        /// while index 0 keeps referring to the first customer ever added.
        /// </summary>
        public static List<CustomerType> Customers = new List<CustomerType>();
        /// <summary>
        /// Static table that the constructor clears and refills. FireplaceType's constructor reads
        /// entry 0 from it, so the table must be filled before any fireplace is created.
        /// </summary>
        public static List<FuelType> Fuels = new List<FuelType>();
        /// <summary>
        /// Static instrument description that create_XML_SingleResult always serialises, whether or
        /// not the transmission succeeded.
        /// </summary>
        public static InstrumentType Instrument = new InstrumentType();

        /// <summary>
        /// Every XmlSet* helper and converter creates its nodes through this document, so they only
        /// work after create_XML_SingleResult has assigned a new one. Nodes from an older document
        /// cannot be appended into a newer one.
        /// </summary>
        public XmlDocument XmlDoc;

        /// <summary>
        /// A freshly constructed NumberFormatInfo is culture-independent and uses "." as decimal
        /// separator. Every number therefore serialises the same on any machine, for example 12.5
        /// becomes "12.5" and not "12,5".
        /// </summary>
        public NumberFormatInfo NumFormat = new NumberFormatInfo();

        /// <summary>
        /// Constructor
        /// </summary>
        public DbBasics()
        {
            // Brennstoffdefinition
            Fuels.Clear();
            // Entry 0 must stay the catch-all fuel, because every new FireplaceType copies
            // Fuels[0] as its default fuel. The display names come from the text manager under the
            // given keys, and the fuel id strings are what end up in the FuelId attribute.
            Fuels.Add(new FuelType("FUEL_OTHER", 0, textMan.GetString("str_Brstf_Anderer"), ZIV.AggregateType.AGGR_LIQUID));
            Fuels.Add(new FuelType("FUEL_LIGHT_OIL", 1, textMan.GetString("str_Brstf_Heizoel_EL"), ZIV.AggregateType.AGGR_LIQUID));
            Fuels.Add(new FuelType("FUEL_NAT_GAS", 2, textMan.GetString("str_Brstf_Erdgas"), ZIV.AggregateType.AGGR_GAS));
            Fuels.Add(new FuelType("FUEL_CITY_GAS", 3, textMan.GetString("str_Brstf_Stadtgas"), ZIV.AggregateType.AGGR_GAS));
            Fuels.Add(new FuelType("FUEL_COKE_GAS", 4, textMan.GetString("str_Brstf_Kokereigas"), ZIV.AggregateType.AGGR_GAS));
            Fuels.Add(new FuelType("FUEL_PROPANE", 5, textMan.GetString("str_Brstf_Propan"), ZIV.AggregateType.AGGR_GAS));
            Fuels.Add(new FuelType("FUEL_BUTANE", 6, textMan.GetString("str_Brstf_Butan"), ZIV.AggregateType.AGGR_GAS));
            Fuels.Add(new FuelType("FUEL_HEAVY_OIL", 7, textMan.GetString("str_Brstf_Heizoel_S"), ZIV.AggregateType.AGGR_LIQUID));
            Fuels.Add(new FuelType("FUEL_BROWN_COAL", 8, textMan.GetString("str_Brstf_Braunkohle"), ZIV.AggregateType.AGGR_SOLID_FOSSILE));
            Fuels.Add(new FuelType("FUEL_HARD_COAL", 9, textMan.GetString("str_Brstf_Steinkohle"), ZIV.AggregateType.AGGR_SOLID_FOSSILE));
            // The Number values are not contiguous and do not follow list order (14 is added
            // before 13). A fuel's position in Fuels is therefore not its Number, and a lookup by
            // Number has to search the list.
            Fuels.Add(new FuelType("FUEL_PELLETS", 11, textMan.GetString("str_Brstf_Pellets"), ZIV.AggregateType.AGGR_SOLID_BIO));
            Fuels.Add(new FuelType("FUEL_RAPE_OIL", 12, textMan.GetString("str_Brstf_Rapsoel"), ZIV.AggregateType.AGGR_LIQUID));

            Fuels.Add(new FuelType("FUEL_LEAN_COAL", 14, textMan.GetString("str_Brstf_Magerkohle"), ZIV.AggregateType.AGGR_SOLID_FOSSILE));
            Fuels.Add(new FuelType("FUEL_WOOD", 13, textMan.GetString("str_Brstf_Holz"), ZIV.AggregateType.AGGR_SOLID_BIO));
            Fuels.Add(new FuelType("FUEL_BRIQUETTES", 15, textMan.GetString("str_Brstf_Briketts"), ZIV.AggregateType.AGGR_SOLID_FOSSILE));
            
            // Kundendatenbasis und Feuerstätte am Gerät
            Customers.Add(new CustomerType("14"));   // Demo Device, eine Feuerstätte im System
            // Replaces the list the CustomerType constructor already created, so index 0 below is
            // the only fireplace. The Fuels table is already filled at this point, which
            // FireplaceType's constructor needs.
            Customers[0].Fireplaces = new List<FireplaceType>();
            // create_XML_SingleResult reads exactly this entry, Customers[0].Fireplaces[0], so
            // removing it would make a successful transmission throw.
            Customers[0].Fireplaces.Add(new FireplaceType(16));
        } // DbBasics()


        /// <summary>
        /// Creates the a550 xml.result.
        /// </summary>
        /// <returns>the xml document.</returns>
        public XmlDocument create_XML_SingleResult(bool transmissionok)
        {
            // A new document on every call, so results from earlier calls stay independent. The
            // converters below all create nodes through this field, which is why it is assigned
            // before anything else.
            XmlDoc = new XmlDocument();
            XmlNode transmission;
            XmlNode State;
            XmlAttribute attr;
            // The new document has no element yet, so DocumentElement is null. InsertBefore with a
            // null reference node appends, so the declaration becomes the first node of the
            // document.
            XmlElement root = XmlDoc.DocumentElement;  // null!!!

            // create doc header
            XmlDoc.InsertBefore(XmlDoc.CreateXmlDeclaration(XMLVERSION, XMLENCODING, null), root);
            // create root element
            transmission = XmlDoc.CreateElement("SingleResult");
            // Adds the default namespace as a plain attribute of the root element. The child
            // elements created later are made without a namespace URI.
            attr = XmlDoc.CreateAttribute("xmlns");
            attr.Value = @"urn:ZIV-schema";
            ((XmlElement)transmission).SetAttributeNode(attr);
            attr = XmlDoc.CreateAttribute("TransmissionId");
            attr.Value = TransmissionId;
            ((XmlElement)transmission).SetAttributeNode(attr);
            // The root is appended after the declaration, and all further content is appended
            // below it, so the declaration stays first.
            XmlDoc.AppendChild(transmission);

            // create Device
            transmission = XmlSetStringNode(transmission, "Version", DbBasics.DBVERSION);
            // Child order under the root is Version, Instrument, then either Fireplace plus
            // TransmissionState, or TransmissionState alone.
            transmission.AppendChild(InstrumentToXmlNode(Instrument));

            // Only a successful transmission carries fireplace data. On failure the document holds
            // just the version, the instrument and the error state.
            if (transmissionok == true)
            {
                // Requires Customers to have at least one customer that has at least one
                // fireplace, otherwise the indexers throw. The constructor sets up exactly that.
                transmission.AppendChild(FireplaceToXmlNode(Customers[0].Fireplaces[0]));

                State = XmlDoc.CreateElement("TransmissionState");
                State.InnerText = "STATE_OK";
                transmission.AppendChild(State);
            }
            else
            {
                // Built the same way as the success branch, so both outcomes produce a
                // TransmissionState element directly under the root.
                State = XmlDoc.CreateElement("TransmissionState");
                State.InnerText = "STATE_ERROR";
                transmission.AppendChild(State);
            }

                return XmlDoc;
        }


        /// <summary>
        /// The address data.
        /// </summary>
        public class AddressType
        {
            /// <summary>
            /// None of these fields is initialised, so they start as null. AddressToXmlNode skips
            /// null and empty strings, so a fresh address serialises as an empty Address element.
            /// </summary>
            public string Name;
            public string Company;
            public string Street;
            public string Postcode;
            public string City;
            public string Country;
            public string Telephone;
            public string Fax;
            public string Email;
            public AddressType() { }
        }


        /// <summary>
        /// The boiler data.
        /// </summary>
        public class BoilerType
        {
            /// <summary>
            /// The XML element for BoilerModel is named BoilerType, not BoilerModel.
            /// </summary>
            public string BoilerManufacturer;
            public string BoilerModel;
            /// <summary>
            /// Zero means unset. BoilerToXmlNode omits the year and the power when they are not
            /// greater than zero, because an int cannot hold the NaN marker that the double fields
            /// use.
            /// </summary>
            public int BoilerYear;
            public int BoilerPower;
            public BoilerType()
            {
                BoilerManufacturer = string.Empty;
                BoilerModel = string.Empty;
                BoilerYear = 0;
                BoilerPower = 0;
            }
        }


        /// <summary>
        /// The customer data.
        /// </summary>
        public class CustomerType
        {
            /// <summary>
            /// Stored as given; the constructor does not check it against the instrument's
            /// CustomerIdLength.
            /// </summary>
            public string CustomerId;
            public AddressType Address;
            public List<FireplaceType> Fireplaces;
            /// <summary>
            /// Address and Fireplaces start as empty objects, so callers can add to them without a
            /// null check.
            /// </summary>
            public CustomerType(string id)
            {
                CustomerId = id;
                Address = new AddressType();
                Fireplaces = new List<FireplaceType>();
            }
        }


        /// <summary>
        /// The fireplace data.
        /// </summary>
        public class FireplaceType
        {
            /// <summary>
            /// Written as the FireplaceNumber attribute, formatted with NumFormat, so 16 becomes
            /// "16".
            /// </summary>
            public int FireplaceNumber;
            public AddressType Address;
            public string InstallPlace;
            public FuelType Fuel;
            public BoilerType Boiler;
            public OilGasMeasType OilGasMeas;
            public SolidMeasType SolidMeas;
            public FourPaMeasType FourPaMeas;
            public FireplaceType(int number)
            {
                FireplaceNumber = number;
                Address = new AddressType();
                InstallPlace = string.Empty;
                // Builds a separate FuelType with the name, number and aggregate of Fuels[0], so
                // changing this fireplace's fuel does not change the shared table entry. The
                // coefficients start as NaN in the new instance.
                Fuel = new FuelType(Fuels[0].ZivName, Fuels[0].Number, Fuels[0].Name, Fuels[0].aggregate);
                Boiler = new BoilerType();
                // All three measurements start as null, and FireplaceToXmlNode writes only those
                // that are set. A new fireplace therefore serialises without any measurement
                // element.
                OilGasMeas = null;
                SolidMeas = null;
                FourPaMeas = null;
            }
        }


        /// <summary>
        /// The 4Pa measurement.
        /// </summary>
        public class FourPaMeasType
        {
            public DateTime Time;
            public int Duration;   // [min]
            /// <summary>
            /// Written as one space-separated Values element. An empty list writes no element at
            /// all.
            /// </summary>
            public List<double> Values;
            /// <summary>
            /// Two flags instead of one let FourPaToXmlNode tell three states apart. ResultOk wins
            /// if both are true, and neither being true means not checked.
            /// </summary>
            public bool ResultOk;
            public bool ResultNotOk;
            public FourPaMeasType()
            {
                Time = new DateTime(2000, 1, 1);
                Duration = 0;
                Values = new List<double>();
                Values.Clear();
                ResultOk = false;
                ResultNotOk = false;
            }
        }


        /// <summary>
        /// The fuel data.
        /// </summary>
        public class FuelType
        {
            public string ZivName;
            public int Number;
            public string Name;
            /// <summary>
            /// Enum name text taken from aggregate in the constructor. The two fields are not kept
            /// in sync if either is changed later, and only this string is serialised.
            /// </summary>
            public string Aggregate;
            public ZIV.AggregateType aggregate;
            /// <summary>
            /// NaN means unknown. FuelToXmlNode omits A2, B, CO2Max and O2Ref while they stay NaN,
            /// which they do unless a caller sets them.
            /// </summary>
            public double A2;
            public double B;
            public double CO2Max;
            public double O2Ref;
            public FuelType(string zivname, int number, string name, ZIV.AggregateType aggregate)
            {
                ZivName = zivname;
                Number = number;
                Name = name;
                this.aggregate = aggregate;
                Aggregate = aggregate.ToString();
                A2 = Double.NaN;
                B = Double.NaN;
                CO2Max = Double.NaN;
                O2Ref = Double.NaN;
            }
        }


        /// <summary>
        /// The instrument data.
        /// </summary>
        public class InstrumentType
        {
            /// <summary>
            /// Every field here is written to the result. Strings are skipped only when null or
            /// empty, while ints, dates and the flag are always written.
            /// </summary>
            public string Manufacturer;
            public string Type;
            public string SerialNumber;
            public string Certifications;
            public string Properties;
            public DateTime LastCheckDate;
            public string TestCenter;
            public int MaxNumCustomers;
            public int MaxNumFireplaces;
            public int MaxNumTesters;
            public int MaxNumMeasurements;
            public int CustomerIdLength;
            public int FireplaceIdLength;
            public int NumCustomers;
            public int NumFireplaces;
            public int NumTesters;
            public int NumMeasurements;
            public DateTime LastMeasurementDate;
            public int SelectedTester;
            public bool TimeValid;

            public InstrumentType()
            {
                Manufacturer = @"Galbeno";
                Type = @"A 550";
                SerialNumber = string.Empty;
                Certifications = @"VDI 4206-1, EN 50379-2, VDI 4206-4";
                // Space-separated tokens written verbatim into the Properties element.
                Properties = "PROP_CUST_NUMBER PROP_CUST_NAME PROP_INST_NUMBER PROP_ERASE PROP_SINGLE PROP_CUST_DB";
                LastCheckDate = new DateTime(2000, 1, 1);
                TestCenter = @"NEU";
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
                TimeValid = true;
            }
        } // InstrumentType


        /// <summary>
        /// The oil and gas measurement.
        /// </summary>
        public class OilGasMeasType
        {
            public DateTime Time;
            /// <summary>
            /// Unsigned and zero by default. OilGasToXmlNode writes BurnerStage only when it is
            /// greater than zero, so zero means no stage given.
            /// </summary>
            public uint BurnerStage;
            public double O2;
            public double Lambda;
            public double CO2;
            public double CO_Dil_Ppm;
            public double CO_Dil_Mgm3;
            public double CO_Norm_Ppm;
            public double CO_Norm_Mgm3;
            public double CO_Norm_Mgkwh;
            public double NO_Dil_Ppm;
            public double NO_Dil_Mgm3;
            public double NO_Norm_Ppm;
            public double NO_Norm_Mgm3;
            public double NO_Norm_Mgkwh;
            public double NO2_Dil_Ppm;
            public double NO2_Dil_Mgm3;
            public double NO2_Norm_Ppm;
            public double NO2_Norm_Mgm3;
            public double NO2_Norm_Mgkwh;
            public double NOx_Dil_Ppm;
            public double NOx_Dil_Mgm3;
            public double NOx_Norm_Ppm;
            public double NOx_Norm_Mgm3;
            public double NOx_Norm_Mgkwh;
            public double SO2_Dil_Ppm;
            public double SO2_Dil_Mgm3;
            public double SO2_Norm_Ppm;
            public double SO2_Norm_Mgm3;
            public double SO2_Norm_Mgkwh;
            public double T_Air;
            public double T_Flue;
            public double Q_Flue;
            public double Efficiency;
            public double T_Dew;
            public double P_Draft_Pa;
            public double P_Draft_Hpa;
            public double P_Draft_Mbar;
            public double O2_Exh;
            public double CO_Dil_Exh_Ppm;
            public double CO_Dil_Exh_Mgm3;
            public double CO_Norm_Exh_Ppm;
            public double CO_Norm_Exh_Mgm3;
            public double CO_Norm_Exh_Mgkwh;
            public double O2_Diff_Ring;
            public double CO_Dil_Ring;
            public double P_Ring_Pa;
            public double P_Ring_Hpa;
            public double P_Ring_Mbar;
            public double T_Ring;
            public double O2_Avg;
            public double T_Air_Avg;
            public double T_Flue_Avg;
            public double Q_Flue_Avg;
            public double Soot_1;
            public double Soot_2;
            public double Soot_3;
            public double SootAvg;
            public bool OilDeriv;
            public double T_Boiler;
            public double Ph_Cond;
            public OilGasMeasType()
            {
                Time = new DateTime(2000, 1, 1);
                BurnerStage = 0;
                // NaN marks a value that was not measured. XmlSetMeasValueNode omits NaN values,
                // so a reading appears in the XML only after a caller assigns it.
                O2 = Double.NaN;
                Lambda = Double.NaN;
                CO2 = Double.NaN;
                CO_Dil_Ppm = Double.NaN;
                CO_Dil_Mgm3 = Double.NaN;
                CO_Norm_Ppm = Double.NaN;
                CO_Norm_Mgm3 = Double.NaN;
                CO_Norm_Mgkwh = Double.NaN;
                NO_Dil_Ppm = Double.NaN;
                NO_Dil_Mgm3 = Double.NaN;
                NO_Norm_Ppm = Double.NaN;
                NO_Norm_Mgm3 = Double.NaN;
                NO_Norm_Mgkwh = Double.NaN;
                NO2_Dil_Ppm = Double.NaN;
                NO2_Dil_Mgm3 = Double.NaN;
                NO2_Norm_Ppm = Double.NaN;
                NO2_Norm_Mgm3 = Double.NaN;
                NO2_Norm_Mgkwh = Double.NaN;
                NOx_Dil_Ppm = Double.NaN;
                NOx_Dil_Mgm3 = Double.NaN;
                NOx_Norm_Ppm = Double.NaN;
                NOx_Norm_Mgm3 = Double.NaN;
                NOx_Norm_Mgkwh = Double.NaN;
                SO2_Dil_Ppm = Double.NaN;
                SO2_Dil_Mgm3 = Double.NaN;
                SO2_Norm_Ppm = Double.NaN;
                SO2_Norm_Mgm3 = Double.NaN;
                SO2_Norm_Mgkwh = Double.NaN;
                T_Air = Double.NaN;
                T_Flue = Double.NaN;
                Q_Flue = Double.NaN;
                Efficiency = Double.NaN;
                T_Dew = Double.NaN;
                P_Draft_Pa = Double.NaN;
                P_Draft_Hpa = Double.NaN;
                P_Draft_Mbar = Double.NaN;
                O2_Exh = Double.NaN;
                CO_Dil_Exh_Ppm = Double.NaN;
                CO_Dil_Exh_Mgm3 = Double.NaN;
                CO_Norm_Exh_Ppm = Double.NaN;
                CO_Norm_Exh_Mgm3 = Double.NaN;
                CO_Norm_Exh_Mgkwh = Double.NaN;
                O2_Diff_Ring = Double.NaN;
                CO_Dil_Ring = Double.NaN;
                P_Ring_Pa = Double.NaN;
                P_Ring_Hpa = Double.NaN;
                P_Ring_Mbar = Double.NaN;
                T_Ring = Double.NaN;
                O2_Avg = Double.NaN;
                T_Air_Avg = Double.NaN;
                T_Flue_Avg = Double.NaN;
                Q_Flue_Avg = Double.NaN;
                Soot_1 = Double.NaN;
                Soot_2 = Double.NaN;
                Soot_3 = Double.NaN;
                SootAvg = Double.NaN;
                OilDeriv = false;
                T_Boiler = Double.NaN;
                Ph_Cond = Double.NaN;
            }
        }


        /// <summary>
        /// The solid fuel measurement.
        /// </summary>
        public class SolidMeasType
        {
            /// <summary>
            /// Serialised as separate Date and Time elements taken from this one value.
            /// </summary>
            public DateTime Time;
            public int Duration;   // [min]
            public double O2;
            public double CO_Dil_Ppm;
            public double CO_Dil_Mgm3;
            public double CO_Norm_Ppm;
            public double CO_Norm_Mgm3;
            public double DustMass;
            public double SuctionVolume;
            public double Dust_Dil;
            public double Dust_Norm;
            public double T_Air;
            public double T_Flue;
            public double P_Draft_Pa;
            public double P_Draft_Hpa;
            public double P_Draft_Mbar;
            public double T_Boiler;
            public double Moisture;
            /// <summary>
            /// Written only when non-empty, so the default empty string produces no Sleeve element.
            /// </summary>
            public string Sleeve;
            /// <summary>
            /// Always serialised, as LOAD_PART when true and LOAD_FULL when false.
            /// </summary>
            public bool PartialLoad;
            public SolidMeasType()
            {
                Time = new DateTime(2000, 1, 1);
                Duration = 0;
                O2 = Double.NaN;
                CO_Dil_Ppm = Double.NaN;
                CO_Dil_Mgm3 = Double.NaN;
                CO_Norm_Ppm = Double.NaN;
                CO_Norm_Mgm3 = Double.NaN;
                DustMass = Double.NaN;
                SuctionVolume = Double.NaN;
                Dust_Dil = Double.NaN;
                Dust_Norm = Double.NaN;
                T_Air = Double.NaN;
                T_Flue = Double.NaN;
                P_Draft_Pa = Double.NaN;
                P_Draft_Hpa = Double.NaN;
                P_Draft_Mbar = Double.NaN;
                T_Boiler = Double.NaN;
                Moisture = Double.NaN;
                Sleeve = string.Empty;
                PartialLoad = false;
            }
        }



        // transform to XML
        private XmlNode AddressToXmlNode(AddressType address)
        {
            // Always returned as an element even when all fields are null, so each fireplace gets
            // an Address child. Only the fields that have text become children.
            XmlNode addressnode = XmlDoc.CreateElement("Address");

            addressnode = XmlSetStringNode(addressnode, "Name", address.Name);
            addressnode = XmlSetStringNode(addressnode, "Company", address.Company);
            addressnode = XmlSetStringNode(addressnode, "Street", address.Street);
            addressnode = XmlSetStringNode(addressnode, "Postcode", address.Postcode);
            addressnode = XmlSetStringNode(addressnode, "City", address.City);
            addressnode = XmlSetStringNode(addressnode, "Country", address.Country);
            addressnode = XmlSetStringNode(addressnode, "Telephone", address.Telephone);
            addressnode = XmlSetStringNode(addressnode, "Fax", address.Fax);
            addressnode = XmlSetStringNode(addressnode, "Email", address.Email);

            return addressnode;
        }


        // transform to XML
        private XmlNode BoilerToXmlNode(BoilerType boiler)
        {
            // Manufacturer and model are omitted when empty. Year and power follow below with a
            // greater-than-zero check instead.
            XmlNode boilernode = XmlDoc.CreateElement("Boiler");
            boilernode = XmlSetStringNode(boilernode, "BoilerManufacturer", boiler.BoilerManufacturer);
            boilernode = XmlSetStringNode(boilernode, "BoilerType", boiler.BoilerModel);

            // Without this check a default 0 would be written, because XmlSetNumberNode only
            // filters NaN and an int is never NaN.
            if (boiler.BoilerYear > 0)
                boilernode = XmlSetNumberNode(boilernode, "BoilerYear", boiler.BoilerYear);

            if (boiler.BoilerPower > 0)
                boilernode = XmlSetNumberNode(boilernode, "BoilerPower", boiler.BoilerPower);

            return boilernode;
        }


        // transform to XML
        private XmlNode FourPaToXmlNode(FourPaMeasType meas)
        {
            // Date, Time and Duration are always written, even at their defaults. Duration is in
            // minutes and goes through the double overload.
            XmlNode fourpanode = XmlDoc.CreateElement("FourPaMeasurement");
            fourpanode = XmlSetDateNode(fourpanode, "Date", meas.Time);
            fourpanode = XmlSetTimeNode(fourpanode, "Time", meas.Time);
            fourpanode = XmlSetNumberNode(fourpanode, "Duration", meas.Duration);
            // An empty list adds no Values element. NaN entries are written as the text NaN inside
            // the list.
            fourpanode = XmlSetNumberListNode(fourpanode, "Values", meas.Values);
            // ResultOk is checked first, so it wins when both flags are set. Neither flag set
            // yields RES_NOT_CHECKED, so a Result element is always present.
            if (meas.ResultOk)
                fourpanode = XmlSetStringNode(fourpanode, "Result", "RES_OK");
            else if (meas.ResultNotOk)
                fourpanode = XmlSetStringNode(fourpanode, "Result", "RES_NOT_OK");
            else
                fourpanode = XmlSetStringNode(fourpanode, "Result", "RES_NOT_CHECKED");
            return fourpanode;
        }


        // transform to XML
        private XmlNode FuelToXmlNode(FuelType fuel)
        {
            // The fuel id goes into the FuelId attribute, while Name and Aggregate become child
            // elements. Empty strings and NaN coefficients are skipped.
            XmlNode fuelnode = XmlDoc.CreateElement("Fuel");
            XmlAttribute attr = XmlDoc.CreateAttribute("FuelId");
            attr.Value = fuel.ZivName;
            ((XmlElement)fuelnode).SetAttributeNode(attr);
            fuelnode = XmlSetStringNode(fuelnode, "Name", fuel.Name);
            fuelnode = XmlSetStringNode(fuelnode, "Aggregate", fuel.Aggregate);
            // All four coefficients are doubles, and each one is omitted while it is NaN.
            fuelnode = XmlSetNumberNode(fuelnode, "A2", fuel.A2);
            fuelnode = XmlSetNumberNode(fuelnode, "B", fuel.B);
            fuelnode = XmlSetNumberNode(fuelnode, "CO2Max", fuel.CO2Max);
            fuelnode = XmlSetNumberNode(fuelnode, "O2Ref", fuel.O2Ref);
            return fuelnode;
        }


        // transform to XML
        private XmlNode OilGasToXmlNode(OilGasMeasType meas)
        {
            // Elements appear in the order of the calls below. Each call adds at most one child
            // and adds nothing when its value is NaN.
            XmlNode oilgasnode = XmlDoc.CreateElement("OilGasMeasurement");
            oilgasnode = XmlSetDateNode(oilgasnode, "Date", meas.Time);
            oilgasnode = XmlSetTimeNode(oilgasnode, "Time", meas.Time);

            // Zero is treated as no burner stage and omitted. uint converts implicitly to the
            // double parameter.
            if (meas.BurnerStage > 0)
                oilgasnode = XmlSetNumberNode(oilgasnode, "BurnerStage", meas.BurnerStage);

            // Each call passes Double.NaN as uncertainty, so only Unit (and Average when given) is
            // added as an attribute. Q_Flue_Avg further down is the one exception.
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "O2", meas.O2, "UNIT_VOL_PERCENT", "", Double.NaN);                  // ZivName O2
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "Lambda", meas.Lambda, "UNIT_NONE", "", Double.NaN);                // ZivName OxygenNumber
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO2", meas.CO2, "UNIT_VOL_PERCENT", "", Double.NaN);               // Ziv ??? CO2_Kenngroessen

            // Several readings share one element name and differ only in the Unit attribute.
            // CO_Dil, for example, can appear twice, once in UNIT_PPM and once in UNIT_MG_M3.
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Dil", meas.CO_Dil_Ppm, "UNIT_PPM", "", Double.NaN);              // ZivName CO
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Dil", meas.CO_Dil_Mgm3, "UNIT_MG_M3", "", Double.NaN);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Norm", meas.CO_Norm_Ppm, "UNIT_PPM", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Norm", meas.CO_Norm_Mgm3, "UNIT_MG_M3", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Norm", meas.CO_Norm_Mgkwh, "UNIT_MG_KWH", "", Double.NaN);    // ZivName „CO“

            // CO_Norm_Mgkwh is serialised twice: once above as a CO_Norm element in UNIT_MG_KWH,
            // and here under its own element name with the same unit.
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Norm_Mgkwh", meas.CO_Norm_Mgkwh, "UNIT_MG_KWH", "", Double.NaN);    // ZivName „CO_mg/kWh“

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO_Dil", meas.NO_Dil_Ppm, "UNIT_PPM", "", Double.NaN);             // ZivName NO
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO_Dil", meas.NO_Dil_Mgm3, "UNIT_MG_M3", "", Double.NaN);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO_Norm", meas.NO_Norm_Ppm, "UNIT_PPM", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO_Norm", meas.NO_Norm_Mgm3, "UNIT_MG_M3", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO_Norm", meas.NO_Norm_Mgkwh, "UNIT_MG_KWH", "", Double.NaN);    // ZivName „NO“

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO2_Dil", meas.NO2_Dil_Ppm, "UNIT_PPM", "", Double.NaN);          // ZivName NO2
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO2_Dil", meas.NO2_Dil_Mgm3, "UNIT_MG_M3", "", Double.NaN);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO2_Norm", meas.NO2_Norm_Ppm, "UNIT_PPM", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO2_Norm", meas.NO2_Norm_Mgm3, "UNIT_MG_M3", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NO2_Norm", meas.NO2_Norm_Mgkwh, "UNIT_MG_KWH", "", Double.NaN); // ZivName „NO2“

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NOx_Dil", meas.NOx_Dil_Ppm, "UNIT_PPM", "", Double.NaN);          // ZivName NOx
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NOx_Dil", meas.NOx_Dil_Mgm3, "UNIT_MG_M3", "", Double.NaN);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NOx_Norm", meas.NOx_Norm_Ppm, "UNIT_PPM", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NOx_Norm", meas.NOx_Norm_Mgm3, "UNIT_MG_M3", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "NOx_Norm", meas.NOx_Norm_Mgkwh, "UNIT_MG_KWH", "", Double.NaN);    // ZivName „NOx“

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "SO2_Dil", meas.SO2_Dil_Ppm, "UNIT_PPM", "", Double.NaN);              // ZivName SO2
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "SO2_Dil", meas.SO2_Dil_Mgm3, "UNIT_MG_M3", "", Double.NaN);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "SO2_Norm", meas.SO2_Norm_Ppm, "UNIT_PPM", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "SO2_Norm", meas.SO2_Norm_Mgm3, "UNIT_MG_M3", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "SO2_Norm", meas.SO2_Norm_Mgkwh, "UNIT_MG_KWH", "", Double.NaN);    // ZivName „SO2“

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "T_Air", meas.T_Air, "UNIT_DEG_C", "", Double.NaN);                 // ZivName Tamb
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "T_Flue", meas.T_Flue, "UNIT_DEG_C", "", Double.NaN);               // ZivName "Tflue"
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "Q_Flue", meas.Q_Flue, "UNIT_PERCENT", "", Double.NaN);             // bei Stadtgas etc kann Qflue = 0 erzeugt werden

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "Efficiency", meas.Efficiency, "UNIT_PERCENT", "", Double.NaN);    // ZivName "wirkungsgrad"
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "T_Dew", meas.T_Dew, "UNIT_DEG_C", "", Double.NaN);                 // ZivName „Tdew“

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "P_Draft", meas.P_Draft_Pa, "UNIT_PA", "", Double.NaN);             // ZivName Pdiff
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "P_Draft", meas.P_Draft_Hpa, "UNIT_HPA", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "P_Draft", meas.P_Draft_Mbar, "UNIT_MBAR", "", Double.NaN);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "O2_Exh", meas.O2_Exh, "UNIT_VOL_PERCENT", "", Double.NaN);          // ZivName exh O2
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Dil_Exh", meas.CO_Dil_Exh_Ppm, "UNIT_PPM", "", Double.NaN);     // ZivName exh CO
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Dil_Exh", meas.CO_Dil_Exh_Mgm3, "UNIT_MG_M3", "", Double.NaN);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Norm_Exh", meas.CO_Norm_Exh_Ppm, "UNIT_PPM", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Norm_Exh", meas.CO_Norm_Exh_Mgm3, "UNIT_MG_M3", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Norm_Exh", meas.CO_Norm_Exh_Mgkwh, "UNIT_MG_KWH", "", Double.NaN);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "O2_Diff_Ring", meas.O2_Diff_Ring, "UNIT_VOL_PERCENT", "", Double.NaN);   // ZivName O2diluted
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "CO_Dil_Ring", meas.CO_Dil_Ring, "UNIT_PPM", "", Double.NaN);      // ZivName COdiluted

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "P_Ring", meas.P_Ring_Pa, "UNIT_PA", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "P_Ring", meas.P_Ring_Hpa, "UNIT_HPA", "", Double.NaN);              // ZivName Ring
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "P_Ring", meas.P_Ring_Mbar, "UNIT_MBAR", "", Double.NaN);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "T_Ring", meas.T_Ring, "UNIT_DEG_C", "", Double.NaN);

            // These averaged values reuse the element names O2, T_Air, T_Flue and Q_Flue. They
            // differ from the spot readings above only by Average="AVG_30".
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "O2", meas.O2_Avg, "UNIT_VOL_PERCENT", "AVG_30", Double.NaN);          // ZivName O2dur
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "T_Air", meas.T_Air_Avg, "UNIT_DEG_C", "AVG_30", Double.NaN);   // ZivName „Tambdur“
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "T_Flue", meas.T_Flue_Avg, "UNIT_DEG_C", "AVG_30", Double.NaN);     // ZivName „TFluedur“
            // The only call with an uncertainty. For a value of 7.3 it adds Uncertainty="1" and
            // EvaluationValue="6.3". For 0.6, 0.6 minus 1.0 is negative, so EvaluationValue is
            // clamped to "0".
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "Q_Flue", meas.Q_Flue_Avg, "UNIT_PERCENT", "AVG_30", 1.0d);        // Abw !!! an ZIV-XML-Schema angeglichen, wg. Wizard

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "Soot_1", meas.Soot_1, "UNIT_NONE", "", Double.NaN);   // Ziv: keine Entsprechung gefunden
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "Soot_2", meas.Soot_2, "UNIT_NONE", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "Soot_3", meas.Soot_3, "UNIT_NONE", "", Double.NaN);
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "SootAvg", meas.SootAvg, "UNIT_NONE", "", Double.NaN);
            // Booleans are always written, as true or false, even when false.
            oilgasnode = XmlSetBooleanNode(oilgasnode, "OilDeriv", meas.OilDeriv);

            oilgasnode = XmlSetMeasValueNode(oilgasnode, "T_Boiler", meas.T_Boiler, "UNIT_DEG_C", "", Double.NaN); // ZivName „Tboiler“
            oilgasnode = XmlSetMeasValueNode(oilgasnode, "Ph_Cond", meas.Ph_Cond, "UNIT_NONE", "", Double.NaN);    // ZivName pHvalue

            return oilgasnode;
        }


        // transform to XML
        private XmlNode FireplaceToXmlNode(FireplaceType fireplace)
        {
            // Child order is Address, InstallPlace, Fuel, Boiler, then whichever of
            // OilGasMeasurement, SolidMeasurement and FourPaMeasurement are present, in that
            // order.
            XmlNode fireplacenode = XmlDoc.CreateElement("Fireplace");
            XmlAttribute attr = XmlDoc.CreateAttribute("FireplaceNumber");
            // The number goes into an attribute rather than a child element, formatted with the
            // culture-independent NumFormat.
            attr.Value = fireplace.FireplaceNumber.ToString(NumFormat);
            ((XmlElement)fireplacenode).SetAttributeNode(attr);
            // AppendChild is used directly for the converters, because they return a new subtree
            // rather than the parent the XmlSet* helpers return.
            fireplacenode.AppendChild(AddressToXmlNode(fireplace.Address));
            fireplacenode = XmlSetStringNode(fireplacenode, "InstallPlace", fireplace.InstallPlace);
            fireplacenode.AppendChild(FuelToXmlNode(fireplace.Fuel));
            fireplacenode.AppendChild(BoilerToXmlNode(fireplace.Boiler));
            // Each measurement kind is independent, so a fireplace can carry any combination of
            // the three, including none.
            if (fireplace.OilGasMeas != null)
            {
                fireplacenode.AppendChild(OilGasToXmlNode(fireplace.OilGasMeas));
            }
            if (fireplace.SolidMeas != null)
            {
                fireplacenode.AppendChild(SolidToXmlNode(fireplace.SolidMeas));
            }
            if (fireplace.FourPaMeas != null)
            {
                fireplacenode.AppendChild(FourPaToXmlNode(fireplace.FourPaMeas));
            }
            return fireplacenode;
        }


        // transform to XML
        private XmlNode InstrumentToXmlNode(InstrumentType device)
        {
            // The string fields skip empty values, so SerialNumber, which starts empty, is omitted
            // until set. Both dates and every int field are always written.
            XmlNode instrumentnode = XmlDoc.CreateElement("Instrument");
            instrumentnode = XmlSetStringNode(instrumentnode, "Manufacturer", device.Manufacturer);
            instrumentnode = XmlSetStringNode(instrumentnode, "Type", device.Type);
            instrumentnode = XmlSetStringNode(instrumentnode, "SerialNumber", device.SerialNumber);
            instrumentnode = XmlSetStringNode(instrumentnode, "Certifications", device.Certifications);
            instrumentnode = XmlSetStringNode(instrumentnode, "Properties", device.Properties);
            instrumentnode = XmlSetDateNode(instrumentnode, "LastCheckDate", device.LastCheckDate);
            instrumentnode = XmlSetStringNode(instrumentnode, "TestCenter", device.TestCenter);
            // int values pass through the double overload, so they are written even when zero.
            // MaxNumTesters = 0 therefore still appears as "0".
            instrumentnode = XmlSetNumberNode(instrumentnode, "MaxNumCustomers", device.MaxNumCustomers);
            instrumentnode = XmlSetNumberNode(instrumentnode, "MaxNumFireplaces", device.MaxNumFireplaces);
            instrumentnode = XmlSetNumberNode(instrumentnode, "MaxNumTesters", device.MaxNumTesters);
            instrumentnode = XmlSetNumberNode(instrumentnode, "MaxNumMeasurements", device.MaxNumMeasurements);
            instrumentnode = XmlSetNumberNode(instrumentnode, "CustomerIdLength", device.CustomerIdLength);
            instrumentnode = XmlSetNumberNode(instrumentnode, "FireplaceIdLength", device.FireplaceIdLength);
            instrumentnode = XmlSetNumberNode(instrumentnode, "NumCustomers", device.NumCustomers);
            instrumentnode = XmlSetNumberNode(instrumentnode, "NumFireplaces", device.NumFireplaces);
            instrumentnode = XmlSetNumberNode(instrumentnode, "NumTesters", device.NumTesters);
            instrumentnode = XmlSetNumberNode(instrumentnode, "NumMeasurements", device.NumMeasurements);
            instrumentnode = XmlSetDateNode(instrumentnode, "LastMeasurementDate", device.LastMeasurementDate);
            instrumentnode = XmlSetNumberNode(instrumentnode, "SelectedTester", device.SelectedTester);
            instrumentnode = XmlSetBooleanNode(instrumentnode, "TimeValid", device.TimeValid);
            return instrumentnode;
        }


        // transform to XML
        private XmlNode SolidToXmlNode(SolidMeasType meas)
        {
            // Date, Time and Duration come first and are always written. Measured values follow
            // and are skipped while NaN.
            XmlNode solidnode = XmlDoc.CreateElement("SolidMeasurement");

            solidnode = XmlSetDateNode(solidnode, "Date", meas.Time);
            solidnode = XmlSetTimeNode(solidnode, "Time", meas.Time);
            solidnode = XmlSetNumberNode(solidnode, "Duration", meas.Duration);

            // The gas and dust concentrations carry Average="AVG_900". Dust mass, suction volume,
            // temperatures, draft pressures and moisture carry no Average attribute.
            solidnode = XmlSetMeasValueNode(solidnode, "O2", meas.O2, "UNIT_VOL_PERCENT", "AVG_900", Double.NaN);
            solidnode = XmlSetMeasValueNode(solidnode, "CO_Dil", meas.CO_Dil_Ppm, "UNIT_PPM", "AVG_900", Double.NaN);
            solidnode = XmlSetMeasValueNode(solidnode, "CO_Dil", meas.CO_Dil_Mgm3, "UNIT_MG_M3", "AVG_900", Double.NaN);

            solidnode = XmlSetMeasValueNode(solidnode, "CO_Norm", meas.CO_Norm_Ppm, "UNIT_PPM", "AVG_900", Double.NaN);
            solidnode = XmlSetMeasValueNode(solidnode, "CO_Norm", meas.CO_Norm_Mgm3, "UNIT_MG_M3", "AVG_900", Double.NaN);

            solidnode = XmlSetMeasValueNode(solidnode, "DustMass", meas.DustMass, "UNIT_MG", "", Double.NaN);

            solidnode = XmlSetMeasValueNode(solidnode, "SuctionVolume", meas.SuctionVolume, "UNIT_S_LITER", "", Double.NaN);

            solidnode = XmlSetMeasValueNode(solidnode, "Dust_Dil", meas.Dust_Dil, "UNIT_MG_M3", "AVG_900", Double.NaN);

            solidnode = XmlSetMeasValueNode(solidnode, "Dust_Norm", meas.Dust_Norm, "UNIT_MG_M3", "AVG_900", Double.NaN);

            solidnode = XmlSetMeasValueNode(solidnode, "T_Air", meas.T_Air, "UNIT_DEG_C", "", Double.NaN);

            solidnode = XmlSetMeasValueNode(solidnode, "T_Flue", meas.T_Flue, "UNIT_DEG_C", "", Double.NaN);
            
            solidnode = XmlSetMeasValueNode(solidnode, "P_Draft", meas.P_Draft_Pa, "UNIT_PA", "", Double.NaN);
            solidnode = XmlSetMeasValueNode(solidnode, "P_Draft", meas.P_Draft_Hpa, "UNIT_HPA", "", Double.NaN);
            solidnode = XmlSetMeasValueNode(solidnode, "P_Draft", meas.P_Draft_Mbar, "UNIT_MBAR", "", Double.NaN);

            solidnode = XmlSetMeasValueNode(solidnode, "T_Boiler", meas.T_Boiler, "UNIT_DEG_C", "", Double.NaN);

            solidnode = XmlSetMeasValueNode(solidnode, "Moisture", meas.Moisture, "UNIT_PERCENT", "", Double.NaN);

            solidnode = XmlSetStringNode(solidnode, "Sleeve", meas.Sleeve);

            // The flag chooses between two fixed codes, so Load is always present and never left
            // out like the other empty values.
            if (meas.PartialLoad)
            {
                solidnode = XmlSetStringNode(solidnode, "Load", "LOAD_PART");
            }
            else
            {
                solidnode = XmlSetStringNode(solidnode, "Load", "LOAD_FULL");
            }

            return solidnode;
        }


        // set content of XML node
        private XmlNode XmlSetBooleanNode(XmlNode parentnode, string designator, bool value)
        {
            // Unlike the other helpers this one has no skip case, because a bool has no unset
            // marker.
            XmlNode node = XmlDoc.CreateElement(designator);
            // bool.ToString gives "True" or "False"; lowering it gives the lowercase form used in
            // the document, true or false.
            node.InnerText = value.ToString().ToLower();
            parentnode.AppendChild(node);
            return parentnode;
        }


        // set content of XML node
        private XmlNode XmlSetDateNode(XmlNode parentnode, string designator, DateTime value)
        {
            // Always writes the element; a default date is serialised like any other.
            XmlNode node = XmlDoc.CreateElement(designator);

            // Only the date part of the value is written; the time part is written separately by
            // XmlSetTimeNode.
            node.InnerText = value.ToString("yyyy-MM-dd");  // "2004-11-30" 
            parentnode.AppendChild(node);
            return parentnode;
        }


        // set content of XML node
        private XmlNode XmlSetMeasValueNode(XmlNode parentnode, string designator, double value, string unit, string average, double uncertainty)
        {
            // NaN means not measured, so the whole element including its attributes is skipped,
            // and the parent is returned unchanged.
            if (!Double.IsNaN(value))
            {
                XmlNode node = XmlDoc.CreateElement(designator);
                // Formatted with NumFormat, so a value of 3.25 is written as 3.25 with a dot.
                node.InnerText = value.ToString(NumFormat);
                XmlAttribute attr = XmlDoc.CreateAttribute("Unit");
                attr.Value = unit;
                ((XmlElement)node).SetAttributeNode(attr);
                // An empty or null average string leaves out the Average attribute, which is the
                // case for spot readings.
                if (!String.IsNullOrEmpty(average))
                {
                    attr = XmlDoc.CreateAttribute("Average");
                    attr.Value = average;  // AVG_30 AVG_900
                    ((XmlElement)node).SetAttributeNode(attr);
                }
                // NaN uncertainty, which all but one caller passes, adds neither Uncertainty nor
                // EvaluationValue.
                if (!Double.IsNaN(uncertainty))
                {
                    attr = XmlDoc.CreateAttribute("Uncertainty");
                    attr.Value = uncertainty.ToString(NumFormat);
                    ((XmlElement)node).SetAttributeNode(attr);
                    // EvaluationValue is the measured value minus its uncertainty, clamped at
                    // zero: 2.5 with uncertainty 1.0 gives 1.5, and 0.4 with uncertainty 1.0 gives
                    // -0.6, which becomes 0.
                    double eval = value - uncertainty;
                    if (eval < 0.0d)
                    {
                        eval = 0.0d;
                    }
                    attr = XmlDoc.CreateAttribute("EvaluationValue");
                    attr.Value = eval.ToString(NumFormat);
                    ((XmlElement)node).SetAttributeNode(attr);
                }
                parentnode.AppendChild(node);
            }
            return parentnode;
        }


        // set content of XML node
        private XmlNode XmlSetNumberListNode(XmlNode parentnode, string designator, List<double> values)
        {
            // An empty list adds nothing, so there is no empty Values element.
            if (values.Count > 0)
            {
                string liststr = "";
                for (int i = 0; i < values.Count; i++)
                {
                    // NaN entries are written as the literal text NaN, so each value keeps its
                    // position in the list.
                    if (Double.IsNaN(values[i]))
                    {
                        liststr += "NaN";
                    }
                    else
                    {
                        liststr += values[i].ToString(NumFormat);
                    }
                    // A space goes only between entries, never after the last one, so the list
                    // 1.5, NaN, 2 becomes "1.5 NaN 2".
                    if (i < values.Count - 1)
                        liststr += " ";
                }
                XmlNode node = XmlDoc.CreateElement(designator);
                node.InnerText = liststr;
                parentnode.AppendChild(node);
            }
            return parentnode;
        }


        // set content of XML node
        private XmlNode XmlSetNumberNode(XmlNode parentnode, string designator, double value)
        {
            // Only NaN is skipped. Ints and uints widen to double and are never NaN, so zeros from
            // those callers are always written unless the caller checks first.
            if (!Double.IsNaN(value))
            {
                XmlNode node = XmlDoc.CreateElement(designator);
                node.InnerText = value.ToString(NumFormat);
                parentnode.AppendChild(node);
            }
            return parentnode;
        }


        // set content of XML node
        private XmlNode XmlSetStringNode(XmlNode parentnode, string designator, string value)
        {
            // Null and empty strings both produce no element, which is how unset text fields stay
            // out of the document.
            if (!String.IsNullOrEmpty(value))
            {
                XmlNode node = XmlDoc.CreateElement(designator);
                node.InnerText = value;
                parentnode.AppendChild(node);
            }
            return parentnode;
        }


        // set content of XML node
        private XmlNode XmlSetTimeNode(XmlNode parentnode, string designator, DateTime value)
        {
            // Always writes the element, including for the default value set by the measurement
            // constructors.
            XmlNode node = XmlDoc.CreateElement(designator);
            // HH is the 24-hour clock, so a 15:30 reading is written as 15:30:00 rather than
            // 03:30:00.
            node.InnerText = value.ToString("HH:mm:ss");  // 12:09:58
            parentnode.AppendChild(node);
            return parentnode;
        }
    } // DbBasics
} // A550
