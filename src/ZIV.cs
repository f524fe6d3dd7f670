/*
 * Defines the fixed vocabulary for records about customers, addresses, fireplaces, boilers,
 * instruments, measurements and transmissions. Nested static classes hold the key strings for each
 * record group, nested enums hold the coded values, and a few static methods convert enums to and
 * from their upper-case member names. Nothing here keeps mutable state: every member is a
 * constant, an enum or a switch that depends only on its argument, except getFuel, which also asks
 * TextManager for a display name. FuelIdType_ToString and FuelIdType_fromString invert each other
 * for every listed fuel, and getFuel returns null for any code it does not list.
 */
using System;
using System.Text;

namespace A550
{
    /// <summary>
    /// Static and never instantiated, so every nested class and enum is reached through the ZIV
    /// prefix, for example ZIV.FuelIdType.FUEL_WOOD or ZIV.CustomerType.Address.
    /// </summary>
    public static class ZIV
    {
        #region inner classes
        /// <summary>
        /// Key strings for a customer record. As in the other groups, each value is spelled exactly
        /// like its identifier, apart from thisName, thisType and s_BoilerType. Renaming an
        /// identifier therefore leaves the text alone, while editing a value changes what gets
        /// matched. These are const fields, so their values are copied into each referencing
        /// assembly at compile time, and a changed value only takes effect elsewhere once those
        /// assemblies are rebuilt.
        /// </summary>
        public static class CustomerType
        {
            public const String Customer = "Customer";
            /// <summary>
            /// thisName is defined through Customer rather than a second literal, so the group's
            /// own name and its Customer key cannot drift apart; thisType is the group name with a
            /// Type suffix.
            /// </summary>
            public const String thisName = Customer;
            public const String thisType = "CustomerType";
            /// <summary>
            /// Address and Fireplace have the same text as AddressType.thisName and
            /// FireplaceType.thisName.
            /// </summary>
            public const String Address = "Address";
            public const String Fireplace = "Fireplace";
            public const String CustomerId = "CustomerId";
        }

        /// <summary>
        /// Key strings for an address; thisName again aliases the first key, so
        /// AddressType.thisName and AddressType.Address are both "Address".
        /// </summary>
        public static class AddressType
        {
            public const String Address = "Address";
            public const String thisName = Address;
            public const String thisType = "AddressType";
            public const String Name = "Name";
            public const String Company = "Company";
            public const String Street = "Street";
            public const String Postcode = "Postcode";
            public const String City = "City";
            public const String Country = "Country";
            public const String Telephone = "Telephone";
            public const String Fax = "Fax";
            public const String Email = "Email";
        }

        /// <summary>
        /// After the group names come six further keys, each valued exactly as its identifier.
        /// </summary>
        public static class ControlType
        {
            public const String Control = "Control";
            public const String thisName = Control;
            public const String thisType = "ControlType";
            public const String DeleteMeasurements = "DeleteMeasurements";
            public const String DeleteCustomers = "DeleteCustomers";
            public const String DeleteTesters = "DeleteTesters";
            public const String LockClock = "LockClock";
            public const String SynchronizeClock = "SynchronizeClock";
            public const String SelectTester = "SelectTester";
        }

        /// <summary>
        /// Key strings for a fireplace record. Address, Fuel, Boiler and HeatingCheck have the same
        /// text as the thisName of AddressType, FuelType, BoilerType and HeatingCheckType.
        /// RequiredMeasurements has the same text as SingleStartType.RequiredMeasurements.
        /// </summary>
        public static class FireplaceType
        {
            public const String Fireplace = "Fireplace";
            public const String thisName = Fireplace;
            public const String thisType = "FireplaceType";
            public const String FireplaceId = "FireplaceId";
            public const String RequiredMeasurements = "RequiredMeasurements";
            public const String Address = "Address";
            public const String InstallPlace = "InstallPlace";
            public const String Fuel = "Fuel";
            public const String Boiler = "Boiler";
            public const String Tester = "Tester";
            /// <summary>
            /// These measurement keys are plain strings; FourPaMeasurement differs from
            /// FourPaMeasType.thisName ("FourPaMeas"), so the two constants are not
            /// interchangeable.
            /// </summary>
            public const String OilGasMeasurement = "OilGasMeasurement";
            public const String SolidMeasurement = "SolidMeasurement";
            public const String FourPaMeasurement = "FourPaMeasurement";
            public const String HeatingCheck = "HeatingCheck";
            public const String VisualInspection = "VisualInspection";
            public const String FireplaceNumber = "FireplaceNumber";
        }

        /// <summary>
        /// Key strings for a heating check. Most scored items come as a pair: a value key and the
        /// same text with a Points suffix, such as SurfaceLoss and SurfaceLossPoints or PumpDim and
        /// PumpDimPoints. BoilerTherm and RadTherm each have two value keys before their Points
        /// key.
        /// </summary>
        public static class HeatingCheckType
        {
            public const String HeatingCheck = "HeatingCheck";
            public const String thisName = HeatingCheck;
            public const String thisType = "HeatingCheckType";
            public const String Date = "Date";
            public const String Time = "Time";
            public const String T_Room = "T_Room";
            /// <summary>
            /// Areas is followed by seven area keys, UpperFrontArea through CoverArea.
            /// </summary>
            public const String Areas = "Areas";
            public const String UpperFrontArea = "UpperFrontArea";
            public const String LowerFrontArea = "LowerFrontArea";
            public const String RightSideArea = "RightSideArea";
            public const String LeftSideArea = "LeftSideArea";
            public const String UpperBackArea = "UpperBackArea";
            public const String LowerBackArea = "LowerBackArea";
            public const String CoverArea = "CoverArea";
            public const String Delta_T_Avg = "Delta_T_Avg";
            public const String TotalArea = "TotalArea";
            public const String TotalHeatFlow = "TotalHeatFlow";
            public const String SurfaceLoss = "SurfaceLoss";
            public const String SurfaceLossPoints = "SurfaceLossPoints";
            public const String ExhaustCrossArea = "ExhaustCrossArea";
            public const String GasSpeed = "GasSpeed";
            /// <summary>
            /// T_Air and T_Flue carry the same text here as in OilGasMeasType and SolidMeasType.
            /// </summary>
            public const String T_Flue = "T_Flue";
            public const String T_Air = "T_Air";
            public const String T_Out = "T_Out";
            public const String VentilationLoss = "VentilationLoss";
            public const String VentilationLossPoints = "VentilationLossPoints";
            /// <summary>
            /// Flue_T_Air and Flue_T_Flue differ from T_Air and T_Flue above only by the Flue_
            /// prefix, which keeps the two sets apart inside this one group.
            /// </summary>
            public const String Flue_O2 = "Flue_O2";
            public const String Flue_T_Air = "Flue_T_Air";
            public const String Flue_T_Flue = "Flue_T_Flue";
            public const String FlueLoss = "FlueLoss";
            public const String FlueLossPoints = "FlueLossPoints";
            public const String CondHeat = "CondHeat";
            public const String CondHeatPoints = "CondHeatPoints";
            public const String BoilerDim = "BoilerDim";
            public const String BoilerDimPoints = "BoilerDimPoints";
            public const String BoilerThermType = "BoilerThermType";
            public const String BoilerThermSet = "BoilerThermSet";
            public const String BoilerThermPoints = "BoilerThermPoints";
            public const String HydBal = "HydBal";
            public const String HydBalPoints = "HydBalPoints";
            public const String PumpDim = "PumpDim";
            public const String PumpDimPoints = "PumpDimPoints";
            public const String TubeIns = "TubeIns";
            public const String TubeInsPoints = "TubeInsPoints";
            public const String RadThermType = "RadThermType";
            public const String RadThermInst = "RadThermInst";
            public const String RadThermPoints = "RadThermPoints";
            public const String FloorType = "FloorType";
            public const String FloorPoints = "FloorPoints";

        }

        /// <summary>
        /// Key strings for an instrument. Capacity keys come in matching pairs, a MaxNum key and a
        /// Num key, for customers, fireplaces, testers and measurements. There are also two length
        /// keys, one for customer ids and one for fireplace ids.
        /// </summary>
        public static class InstrumentType
        {
            public const String Instrument = "Instrument";
            public const String thisName = Instrument;
            public const String thisType = "InstrumentType";
            public const String Manufacturer = "Manufacturer";
            public const String Type = "Type";
            public const String SerialNumber = "SerialNumber";
            public const String Certifications = "Certifications";
            public const String Properties = "Properties";
            public const String LastCheckDate = "LastCheckDate";
            public const String TestCenter = "TestCenter";
            public const String InstrumentId = "InstrumentId";
            public const String MaxNumCustomers = "MaxNumCustomers";
            public const String MaxNumFireplaces = "MaxNumFireplaces";
            public const String MaxNumTesters = "MaxNumTesters";
            public const String MaxNumMeasurements = "MaxNumMeasurements";
            public const String CustomerIdLength = "CustomerIdLength";
            public const String FireplaceIdLength = "FireplaceIdLength";
            public const String NumCustomers = "NumCustomers";
            public const String NumFireplaces = "NumFireplaces";
            public const String NumTesters = "NumTesters";
            public const String NumMeasurements = "NumMeasurements";
            public const String LastMeasurementDate = "LastMeasurementDate";
            public const String SelectedTester = "SelectedTester";
            public const String TimeValid = "TimeValid";

        }

        /// <summary>
        /// Key strings for a boiler and its burner.
        /// </summary>
        public static class BoilerType
        {
            public const String Boiler = "Boiler";
            public const String thisName = Boiler;
            public const String thisType = "BoilerType";
            public const String BoilerManufacturer = "BoilerManufacturer";
            /// <summary>
            /// C# forbids a member with the same name as its enclosing class, so the key whose text
            /// is "BoilerType" is exposed as s_BoilerType; this text also equals
            /// BoilerType.thisType.
            /// </summary>
            public const String s_BoilerType = "BoilerType";
            public const String BoilerYear = "BoilerYear";
            public const String BoilerPower = "BoilerPower";
            public const String BurnerManufacturer = "BurnerManufacturer";
            public const String BurnerType = "BurnerType";
            public const String InstallationType = "InstallationType";
            public const String BurnerDesign = "BurnerDesign";
            /// <summary>
            /// Inside BoilerType the bare name FireplaceType resolves to this string constant, not
            /// to the nested class, so code placed in this class must write ZIV.FireplaceType to
            /// reach the class; the text equals FireplaceType.thisType.
            /// </summary>
            public const String FireplaceType = "FireplaceType";
            public const String AirDuct = "AirDuct";
            public const String DataChanged = "DataChanged";
        }

        /// <summary>
        /// Key strings for one measured surface: size keys, three temperature readings with an
        /// average key, and the heat keys; the group defines thisType only.
        /// </summary>
        public static class BoilerSurfaceType
        {
            public const String thisType = "BoilerSurfaceType";
            public const String Length = "Length";
            public const String Width = "Width";
            public const String Area = "Area";
            public const String Temp_1 = "Temp_1";
            public const String Temp_2 = "Temp_2";
            public const String Temp_3 = "Temp_3";
            public const String TempAvg = "TempAvg";
            public const String HeatTransferRate = "HeatTransferRate";
            public const String HeatFlow = "HeatFlow";
        }

        /// <summary>
        /// InstrumentInfoType, InstrumentToPcType, SingleResultType and TransmissionResultType all
        /// carry Version, TransmissionState and ErrorText keys with identical text, so the same
        /// lookup strings apply across these four groups.
        /// </summary>
        public static class InstrumentInfoType
        {
            public const String thisName = "InstrumentInfo";
            public const String thisType = "InstrumentInfoType";
            public const String Version = "Version";
            public const String Instrument = "Instrument";
            public const String TransmissionState = "TransmissionState";
            public const String ErrorText = "ErrorText";
        }

        /// <summary>
        /// Adds Customer and TransmissionId to the shared Version, Instrument, TransmissionState
        /// and ErrorText keys; its thisName is also exposed as ZIV.InstrumentToPc.
        /// </summary>
        public static class InstrumentToPcType
        {
            public const String thisName = "InstrumentToPc";
            public const String Version = "Version";
            public const String thisType = "InstrumentToPcType";
            public const String Instrument = "Instrument";
            public const String Customer = "Customer";
            public const String TransmissionState = "TransmissionState";
            public const String ErrorText = "ErrorText";
            public const String TransmissionId = "TransmissionId";
        }

        public static class MeasValueType
        {
            public const String thisType = "MeasValueType";
            public const String Unit = "Unit";
            public const String Average = "Average";
            public const String Error = "Error";
            public const String Uncertainty = "Uncertainty";
            public const String EvaluationValue = "EvaluationValue";
        }

        /// <summary>
        /// Key strings for the oil and gas measurement group. Each component reading (CO, NO, NO2,
        /// NOx, SO2) comes as a _Dil and _Norm pair, with one extra CO_Norm_Mgkwh key. The _Exh and
        /// _Ring keys form two further small sets.
        /// </summary>
        public static class OilGasMeasType
        {
            public const String thisType = "OilGasMeasType";
            public const String Date = "Date";
            public const String Time = "Time";
            public const String InstrumentId = "InstrumentId";
            public const String BurnerStage = "BurnerStage";
            public const String O2Ref = "O2Ref";
            public const String O2 = "O2";
            public const String Lambda = "Lambda";
            public const String CO2 = "CO2";
            public const String CO_Dil = "CO_Dil";
            public const String CO_Norm = "CO_Norm";
            public const String CO_Norm_Mgkwh = "CO_Norm_Mgkwh";
            public const String NO_Dil = "NO_Dil";
            public const String NO_Norm = "NO_Norm";
            public const String NO2_Dil = "NO2_Dil";
            public const String NO2_Norm = "NO2_Norm";
            public const String NOx_Dil = "NOx_Dil";
            public const String NOx_Norm = "NOx_Norm";
            public const String SO2_Dil = "SO2_Dil";
            public const String SO2_Norm = "SO2_Norm";
            public const String T_Air = "T_Air";
            public const String T_Flue = "T_Flue";
            public const String Q_Flue = "Q_Flue";
            public const String Efficiency = "Efficiency";
            public const String T_Dew = "T_Dew";
            public const String P_Draft = "P_Draft";
            public const String O2_Exh = "O2_Exh";
            public const String CO_Dil_Exh = "CO_Dil_Exh";
            public const String CO_Norm_Exh = "CO_Norm_Exh";
            public const String O2_Diff_Ring = "O2_Diff_Ring";
            public const String CO_Dil_Ring = "CO_Dil_Ring";
            public const String P_Ring = "P_Ring";
            public const String T_Ring = "T_Ring";
            /// <summary>
            /// Three soot keys followed by SootAvg, the same readings-plus-average layout as Temp_1
            /// to Temp_3 and TempAvg in BoilerSurfaceType.
            /// </summary>
            public const String Soot_1 = "Soot_1";
            public const String Soot_2 = "Soot_2";
            public const String Soot_3 = "Soot_3";
            public const String SootAvg = "SootAvg";
            public const String OilDeriv = "OilDeriv";
            public const String T_Boiler = "T_Boiler";
            public const String Ph_Cond = "Ph_Cond";
        }

        /// <summary>
        /// Control and Customer have the same text as ControlType.thisName and
        /// CustomerType.thisName; Version and TransmissionId match the keys of the other
        /// transmission groups.
        /// </summary>
        public static class PcToInstrumentType
        {
            public const String thisType = "PcToInstrumentType";
            public const String Version = "Version";
            public const String Control = "Control";
            public const String Customer = "Customer";
            public const String Tester = "Tester";
            public const String TransmissionId = "TransmissionId";
        }

        /// <summary>
        /// SingleResultType and SingleStartType both carry TransmissionId; their thisName values
        /// are also exposed directly as ZIV.SingleResult and ZIV.SingleStart.
        /// </summary>
        public static class SingleResultType
        {
            public const String thisName = "SingleResult";
            public const String thisType = "SingleResultType";
            public const String Version = "Version";
            public const String Instrument = "Instrument";
            public const String Fireplace = "Fireplace";
            public const String TransmissionState = "TransmissionState";
            public const String ErrorText = "ErrorText";
            public const String TransmissionId = "TransmissionId";
        }

        public static class SingleStartType
        {
            public const String thisName = "SingleStart";
            public const String thisType = "SingleStartType";
            public const String Version = "Version";
            public const String FuelId = "FuelId";
            public const String RequiredMeasurements = "RequiredMeasurements";
            public const String TransmissionId = "TransmissionId";
        }

        /// <summary>
        /// Date, Time, O2Ref, O2, CO_Dil, CO_Norm, T_Air, T_Flue, P_Draft and T_Boiler have the
        /// same text as in OilGasMeasType, while Duration and the dust, moisture, sleeve and load
        /// keys are not part of that group.
        /// </summary>
        public static class SolidMeasType
        {
            public const String thisType = "SolidMeasType";
            public const String Date = "Date";
            public const String Time = "Time";
            public const String O2Ref = "O2Ref";
            public const String Duration = "Duration";
            public const String O2 = "O2";
            public const String CO_Dil = "CO_Dil";
            public const String CO_Norm = "CO_Norm";
            public const String DustMass = "DustMass";
            public const String SuctionVolume = "SuctionVolume";
            public const String Dust_Dil = "Dust_Dil";
            public const String Dust_Norm = "Dust_Norm";
            public const String T_Air = "T_Air";
            public const String T_Flue = "T_Flue";
            public const String P_Draft = "P_Draft";
            public const String T_Boiler = "T_Boiler";
            public const String Moisture = "Moisture";
            public const String Sleeve = "Sleeve";
            public const String Load = "Load";
        }

        public static class FourPaMeasType
        {
            public const String thisName = "FourPaMeas";
            public const String thisType = "FourPaMeasType";
            public const String Date = "Date";
            public const String Time = "Time";
            public const String Duration = "Duration";
            public const String Values = "Values";
            public const String Result = "Result";
        }

        /// <summary>
        /// Key strings for a fuel record; FuelId has the same text as SingleStartType.FuelId.
        /// </summary>
        public static class FuelType
        {
            public const String Fuel = "Fuel";
            public const String thisName = Fuel;
            public const String thisType = "FuelType";
            public const String Name = "Name";
            public const String Aggregate = "Aggregate";
            public const String A2 = "A2";
            public const String B = "B";
            public const String CO2Max = "CO2Max";
            public const String O2Ref = "O2Ref";
            public const String Lhv = "Lhv";
            public const String Uhv = "Uhv";
            public const String V_AirDry = "V_AirDry";
            public const String V_FlueDry = "V_FlueDry";
            public const String V_FlueWet = "V_FlueWet";
            public const String M_H2o = "M_H2o";
            public const String FuelId = "FuelId";
        }

        /// <summary>
        /// Explicit numbers 0 to 9 give each property a fixed integer, so
        /// (InstrumentPropertiesType)8 is PROP_SINGLE regardless of the order in which members are
        /// declared.
        /// </summary>
        public enum InstrumentPropertiesType
        {
            PROP_CUST_NUMBER = 0,
            PROP_CUST_NAME = 1,
            PROP_INST_NUMBER = 2,
            PROP_INST_TYPE = 3,
            PROP_FIREPLACE_ID = 4,
            PROP_TESTER = 5,
            PROP_EDITABLE = 6,
            PROP_ERASE = 7,
            PROP_SINGLE = 8,
            PROP_CUST_DB = 9
        }

        /// <summary>
        /// Address has the same text as AddressType.thisName.
        /// </summary>
        public static class TesterType
        {
            public const String thisType = "TesterType";
            public const String Address = "Address";
            public const String TesterNumber = "TesterNumber";
        }

        /// <summary>
        /// Carries only Version and TransmissionId; TransmissionResultType below adds the
        /// Instrument, TransmissionState and ErrorText keys shared with the other result groups.
        /// </summary>
        public static class TransmissionInfoType
        {
            public const String thisType = "TransmissionInfoType";
            public const String Version = "Version";
            public const String TransmissionId = "TransmissionId";
        }

        public static class TransmissionResultType
        {
            public const String thisType = "TransmissionResultType";
            public const String Version = "Version";
            public const String Instrument = "Instrument";
            public const String TransmissionState = "TransmissionState";
            public const String ErrorText = "ErrorText";
            public const String TransmissionId = "TransmissionId";
        }

        /// <summary>
        /// Date and Time have the same text as in the measurement groups.
        /// </summary>
        public static class VisualInspectionType
        {
            public const String thisType = "VisualInspectionType";
            public const String Date = "Date";
            public const String Time = "Time";
            public const String AirSupply = "AirSupply";
            public const String Distances = "Distances";
            public const String Condition = "Condition";
            public const String BurnerGas = "BurnerGas";
            public const String Flame = "Flame";
            public const String ExhaustProtection = "ExhaustProtection";
            public const String ExhaustBurner = "ExhaustBurner";
            public const String ExhaustOther = "ExhaustOther";
            public const String Flap = "Flap";
            public const String Connector = "Connector";
            public const String Remarks = "Remarks";
        }

        #endregion inner classes

        #region member

        /// <summary>
        /// Public shortcuts to three group names, defined from the nested thisName constants.
        /// ZIV.SingleStart is therefore "SingleStart" and follows any change to
        /// SingleStartType.thisName.
        /// </summary>
        public const String InstrumentToPc = InstrumentToPcType.thisName;
        public const String SingleStart = SingleStartType.thisName;
        public const String SingleResult = SingleResultType.thisName;

        private const String Name = "Name";
        private const String RequiredMeasurements = "RequiredMeasurements";
        private const String Date = "Date";
        private const String Time = "Time";
        private const String Duration = "Duration";
        private const String O2Ref = "O2Ref";
        private const String O2 = "O2";
        private const String Lambda = "Lambda";
        private const String CO2 = "CO2";
        private const String CO_Dil = "CO_Dil";
        private const String CO_Norm = "CO_Norm";
        private const String CO_Norm_Mgkwh = "CO_Norm_Mgkwh";
        private const String NO_Dil = "NO_Dil";
        private const String NO_Norm = "NO_Norm";
        private const String NO2_Dil = "NO2_Dil";
        private const String NO2_Norm = "NO2_Norm";
        private const String NOx_Dil = "NOx_Dil";
        private const String NOx_Norm = "NOx_Norm";
        private const String SO2_Dil = "SO2_Dil";
        private const String SO2_Norm = "SO2_Norm";
        private const String T_Air = "T_Air";
        private const String T_Flue = "T_Flue";
        private const String Q_Flue = "Q_Flue";
        private const String Efficiency = "Efficiency";
        private const String T_Dew = "T_Dew";
        private const String P_Draft = "P_Draft";
        private const String O2_Exh = "O2_Exh";
        private const String CO_Dil_Exh = "CO_Dil_Exh";
        private const String CO_Norm_Exh = "CO_Norm_Exh";
        private const String O2_Diff_Ring = "O2_Diff_Ring";
        private const String CO_Dil_Ring = "CO_Dil_Ring";
        private const String P_Ring = "P_Ring";
        private const String T_Ring = "T_Ring";
        private const String Soot_1 = "Soot_1";
        private const String Soot_2 = "Soot_2";
        private const String Soot_3 = "Soot_3";
        private const String SootAvg = "SootAvg";
        private const String OilDeriv = "OilDeriv";
        private const String T_Boiler = "T_Boiler";
        private const String Ph_Cond = "Ph_Cond";
        private const String Version = "Version";
        private const String ErrorText = "ErrorText";
        private const String Tester = "Tester";

        #endregion member

        #region methods

        /// <summary>
        /// Returns the member's own name as text. The default label is stacked on AVG_NONE, so any
        /// number outside 0 to 4, such as (AvgType)7, also yields "AVG_NONE" instead of throwing.
        /// Enum.ToString would give "7" for that value.
        /// </summary>
        public static String AvgType_ToString(AvgType avg)
        {
            switch (avg)
            {
                default:
                case AvgType.AVG_NONE: return "AVG_NONE";
                case AvgType.AVG_30: return "AVG_30";
                case AvgType.AVG_900: return "AVG_900";
                case AvgType.AVG_1800: return "AVG_1800";
                case AvgType.AVG_3M: return "AVG_3M";
            }
        }

        /// <summary>
        /// Maps each named fuel to its member name. FUEL_NONE and any undefined number fall to
        /// default and give an empty string, so FuelIdType_ToString((FuelIdType)27) is empty.
        /// FuelIdType_fromString turns that empty string back into FUEL_NONE, so every defined
        /// member survives a round trip, while undefined numbers come back as FUEL_NONE.
        /// </summary>
        public static String FuelIdType_ToString(FuelIdType fuelId)
        {
            switch (fuelId)
            {
                case FuelIdType.FUEL_LIGHT_OIL: return "FUEL_LIGHT_OIL";
                case FuelIdType.FUEL_NAT_GAS: return "FUEL_NAT_GAS";
                case FuelIdType.FUEL_CITY_GAS: return "FUEL_CITY_GAS";
                case FuelIdType.FUEL_COKE_GAS: return "FUEL_COKE_GAS";
                case FuelIdType.FUEL_PROPANE: return "FUEL_PROPANE";
                case FuelIdType.FUEL_BUTANE: return "FUEL_BUTANE";
                case FuelIdType.FUEL_HEAVY_OIL: return "FUEL_HEAVY_OIL";
                case FuelIdType.FUEL_BROWN_COAL: return "FUEL_BROWN_COAL";
                case FuelIdType.FUEL_HARD_COAL: return "FUEL_HARD_COAL";
                case FuelIdType.FUEL_LPG: return "FUEL_LPG";
                case FuelIdType.FUEL_PELLETS: return "FUEL_PELLETS";
                case FuelIdType.FUEL_RAPE_OIL: return "FUEL_RAPE_OIL";
                case FuelIdType.FUEL_LEAN_COAL: return "FUEL_LEAN_COAL";
                case FuelIdType.FUEL_WOOD: return "FUEL_WOOD";
                case FuelIdType.FUEL_BRIQUETTES: return "FUEL_BRIQUETTES";
                case FuelIdType.FUEL_BIODIESEL: return "FUEL_BIODIESEL";
                case FuelIdType.FUEL_OIL_2: return "FUEL_OIL_2";
                case FuelIdType.FUEL_OIL_4: return "FUEL_OIL_4";
                case FuelIdType.FUEL_OIL_6: return "FUEL_OIL_6";
                case FuelIdType.FUEL_BIOFUEL: return "FUEL_BIOFUEL";
                case FuelIdType.FUEL_KEROSENE: return "FUEL_KEROSENE";
                case FuelIdType.FUEL_BIO_GAS: return "FUEL_BIO_GAS";
                case FuelIdType.FUEL_NAT_GAS_EKO: return "FUEL_NAT_GAS_EKO";
                case FuelIdType.FUEL_METHANE: return "FUEL_METHANE";
                case FuelIdType.FUEL_FUEL_OIL: return "FUEL_FUEL_OIL";
                case FuelIdType.FUEL_OTHER: return "FUEL_OTHER";
                default: return String.Empty;
            }
        }

        /// <summary>
        /// Inverse of FuelIdType_ToString by exact, case-sensitive match on the member name.
        /// "FUEL_WOOD" gives FUEL_WOOD (13), while "fuel_wood", " FUEL_WOOD" and "FUEL_NONE" all
        /// reach default. A C# switch on a null string also reaches default, so null yields
        /// FUEL_NONE rather than throwing.
        /// </summary>
        public static FuelIdType FuelIdType_fromString(String brstfName)
        {
            switch (brstfName)
            {
                case "FUEL_LIGHT_OIL": return FuelIdType.FUEL_LIGHT_OIL;
                case "FUEL_NAT_GAS": return FuelIdType.FUEL_NAT_GAS;
                case "FUEL_CITY_GAS": return FuelIdType.FUEL_CITY_GAS;
                case "FUEL_COKE_GAS": return FuelIdType.FUEL_COKE_GAS;
                case "FUEL_PROPANE": return FuelIdType.FUEL_PROPANE;
                case "FUEL_BUTANE": return FuelIdType.FUEL_BUTANE;
                case "FUEL_HEAVY_OIL": return FuelIdType.FUEL_HEAVY_OIL;
                case "FUEL_BROWN_COAL": return FuelIdType.FUEL_BROWN_COAL;
                case "FUEL_HARD_COAL": return FuelIdType.FUEL_HARD_COAL;
                case "FUEL_LPG": return FuelIdType.FUEL_LPG;
                case "FUEL_PELLETS": return FuelIdType.FUEL_PELLETS;
                case "FUEL_RAPE_OIL": return FuelIdType.FUEL_RAPE_OIL;
                case "FUEL_LEAN_COAL": return FuelIdType.FUEL_LEAN_COAL;
                case "FUEL_WOOD": return FuelIdType.FUEL_WOOD;
                case "FUEL_BRIQUETTES": return FuelIdType.FUEL_BRIQUETTES;
                case "FUEL_OTHER": return FuelIdType.FUEL_OTHER;
                case "FUEL_BIODIESEL": return FuelIdType.FUEL_BIODIESEL;
                case "FUEL_OIL_2": return FuelIdType.FUEL_OIL_2;
                case "FUEL_OIL_4": return FuelIdType.FUEL_OIL_4;
                case "FUEL_OIL_6": return FuelIdType.FUEL_OIL_6;
                case "FUEL_BIOFUEL": return FuelIdType.FUEL_BIOFUEL;
                case "FUEL_KEROSENE": return FuelIdType.FUEL_KEROSENE;
                case "FUEL_BIO_GAS": return FuelIdType.FUEL_BIO_GAS;
                case "FUEL_NAT_GAS_EKO": return FuelIdType.FUEL_NAT_GAS_EKO;
                case "FUEL_METHANE": return FuelIdType.FUEL_METHANE;
                case "FUEL_FUEL_OIL": return FuelIdType.FUEL_FUEL_OIL;
                default: return FuelIdType.FUEL_NONE;
            }
        }


        /// <summary>
        /// Builds a new ZIV_Daten.FuelType from three values: the code, a display name looked up in
        /// TextManager by a fixed text key per fuel, and the fuel's aggregate group. Each call
        /// creates a separate object. FUEL_NONE and any number not listed return null, so the
        /// result must be checked before use.
        /// </summary>
        public static ZIV_Daten.FuelType getFuel(FuelIdType fuelId)
        {
            // Fetched before the switch, so the text manager is requested even when the default
            // branch returns null.
            TextManager txt = TextManager.getTextManager();

            switch (fuelId)
            {
                // Gases are NAT_GAS, CITY_GAS, COKE_GAS, PROPANE, BUTANE, LPG, BIO_GAS,
                // NAT_GAS_EKO and METHANE. PELLETS and WOOD are AGGR_SOLID_BIO, and BROWN_COAL,
                // HARD_COAL, LEAN_COAL and BRIQUETTES are AGGR_SOLID_FOSSILE. Every other listed
                // fuel is AGGR_LIQUID, and AGGR_NONE is never produced here.
                case FuelIdType.FUEL_LIGHT_OIL: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Heizoel_EL"), AggregateType.AGGR_LIQUID);
                case FuelIdType.FUEL_NAT_GAS: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Erdgas"), AggregateType.AGGR_GAS);
                case FuelIdType.FUEL_CITY_GAS: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Stadtgas"), AggregateType.AGGR_GAS);
                case FuelIdType.FUEL_COKE_GAS: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Kokereigas"), AggregateType.AGGR_GAS);
                case FuelIdType.FUEL_PROPANE: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Propan"), AggregateType.AGGR_GAS);
                case FuelIdType.FUEL_BUTANE: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Butan"), AggregateType.AGGR_GAS);
                case FuelIdType.FUEL_HEAVY_OIL: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Heizoel_S"), AggregateType.AGGR_LIQUID);
                case FuelIdType.FUEL_BROWN_COAL: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Braunkohle"), AggregateType.AGGR_SOLID_FOSSILE);
                case FuelIdType.FUEL_HARD_COAL: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Steinkohle"), AggregateType.AGGR_SOLID_FOSSILE);
                case FuelIdType.FUEL_LPG: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_LPG"), AggregateType.AGGR_GAS);
                case FuelIdType.FUEL_PELLETS: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Pellets"), AggregateType.AGGR_SOLID_BIO);
                case FuelIdType.FUEL_RAPE_OIL: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Rapsoel"), AggregateType.AGGR_LIQUID);
                case FuelIdType.FUEL_LEAN_COAL: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Magerkohle"), AggregateType.AGGR_SOLID_FOSSILE);
                case FuelIdType.FUEL_WOOD: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Holz"), AggregateType.AGGR_SOLID_BIO);
                case FuelIdType.FUEL_BRIQUETTES: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Briketts"), AggregateType.AGGR_SOLID_FOSSILE);
                case FuelIdType.FUEL_BIODIESEL: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Biodiesel"), AggregateType.AGGR_LIQUID);
                case FuelIdType.FUEL_OIL_2: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Heizoel_2"), AggregateType.AGGR_LIQUID);
                case FuelIdType.FUEL_OIL_4: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Heizoel_4"), AggregateType.AGGR_LIQUID);
                case FuelIdType.FUEL_OIL_6: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Heizoel_6"), AggregateType.AGGR_LIQUID);
                case FuelIdType.FUEL_BIOFUEL: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_BioFuel"), AggregateType.AGGR_LIQUID);
                case FuelIdType.FUEL_KEROSENE: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Kerosene"), AggregateType.AGGR_LIQUID);
                case FuelIdType.FUEL_BIO_GAS: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Biogas"), AggregateType.AGGR_GAS);
                case FuelIdType.FUEL_NAT_GAS_EKO: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Erdgas_Eko"), AggregateType.AGGR_GAS);
                case FuelIdType.FUEL_METHANE: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Methan"), AggregateType.AGGR_GAS);
                case FuelIdType.FUEL_FUEL_OIL: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Heizoel_T"), AggregateType.AGGR_LIQUID);
                // FUEL_OTHER gets AGGR_LIQUID like the oils, so a caller branching on the
                // aggregate handles it as a liquid.
                case FuelIdType.FUEL_OTHER: return new ZIV_Daten.FuelType(fuelId, txt.GetString("str_Brstf_Anderer"), AggregateType.AGGR_LIQUID);
                default: return null;
            }
        }

        /// <summary>
        /// Default is stacked on RES_NOT_CHECKED, so any undefined number, such as (ResultType)5,
        /// reads as "RES_NOT_CHECKED". By contrast, default(ResultType) is RES_OK, the member with
        /// value 0.
        /// </summary>
        public static String ResultType_ToString(ResultType erg)
        {
            switch (erg)
            {
                default:
                case ResultType.RES_NOT_CHECKED: return "RES_NOT_CHECKED";
                case ResultType.RES_OK: return "RES_OK";
                case ResultType.RES_NOT_OK: return "RES_NOT_OK";
            }
        }

        /// <summary>
        /// Returns the member name for each of the 18 units. Default is stacked on UNIT_NONE, so
        /// (UnitType)40 gives "UNIT_NONE", and a new UnitType member without its own case here
        /// would print the same way.
        /// </summary>
        public static String UnitType_ToString(UnitType unit)
        {
            switch (unit)
            {
                default:
                case UnitType.UNIT_NONE: return "UNIT_NONE";
                case UnitType.UNIT_PERCENT: return "UNIT_PERCENT";
                case UnitType.UNIT_VOL_PERCENT: return "UNIT_VOL_PERCENT";
                case UnitType.UNIT_DEG_C: return "UNIT_DEG_C";
                case UnitType.UNIT_PPM: return "UNIT_PPM";
                case UnitType.UNIT_MG: return "UNIT_MG";
                case UnitType.UNIT_MG_M3: return "UNIT_MG_M3";
                case UnitType.UNIT_MG_KWH: return "UNIT_MG_KWH";
                case UnitType.UNIT_PA: return "UNIT_PA";
                case UnitType.UNIT_HPA: return "UNIT_HPA";
                case UnitType.UNIT_MBAR: return "UNIT_MBAR";
                case UnitType.UNIT_M2: return "UNIT_M2";
                case UnitType.UNIT_CM2: return "UNIT_CM2";
                case UnitType.UNIT_POINTS: return "UNIT_POINTS";
                case UnitType.UNIT_MPS: return "UNIT_MPS";
                case UnitType.UNIT_S_LITER: return "UNIT_S_LITER";
                case UnitType.UNIT_KW: return "UNIT_KW";
                case UnitType.UNIT_METER: return "UNIT_METER";
            }
        }

        #endregion methods

        #region enumeration

        /// <summary>
        /// Implicit values 0 to 4 with AGGR_NONE as 0, so an unset AggregateType field reads as
        /// AGGR_NONE; getFuel assigns only the other four.
        /// </summary>
        public enum AggregateType
        {
            AGGR_NONE,
            AGGR_LIQUID,
            AGGR_GAS,
            AGGR_SOLID_BIO,
            AGGR_SOLID_FOSSILE
        }

        /// <summary>
        /// Implicit values 0 to 4; AvgType_ToString has a case for each of the five members.
        /// </summary>
        public enum AvgType
        {
            AVG_NONE,
            AVG_30,
            AVG_900,
            AVG_1800,
            AVG_3M
        }

        /// <summary>
        /// Implicit values start at 0, so THERM_NONE is the value of an unset field; the same holds
        /// for ERR_NONE, HYD_NONE, TUBE_NONE and STATE_NONE in their enums.
        /// </summary>
        public enum BoilerThermTypeType
        {
            THERM_NONE,
            THERM_ROOM,
            THERM_ROOM_TIME,
            THERM_OUT,
            THERM_OUT_TIME
        }

        /// <summary>
        /// Explicit 0 and 1, so DIM_OK is the default value.
        /// </summary>
        public enum DimensioningType
        {
            DIM_OK = 0,
            DIM_TOO_HIGH = 1
        }

        public enum ErrorType
        {
            ERR_NONE,
            ERR_OVERFLOW,
            ERR_NOT_VALID
        }

        public class FireplaceIdType
        {
        }

        /// <summary>
        /// FLOOR_HAND is 0, so an unset FloorTypeType field reads as FLOOR_HAND; this enum has no
        /// separate none member.
        /// </summary>
        public enum FloorTypeType
        {
            FLOOR_HAND,
            FLOOR_ROOM,
            FLOOR_TIME
        }

        /// <summary>
        /// Explicit codes: 1 to 25 are consecutive, no member has 26 to 29, and FUEL_OTHER is 30,
        /// with FUEL_NONE as 0 and the default. WOOD is 13 and LEAN_COAL 14 even though the
        /// switches above list LEAN_COAL first; those switches match by value, so their order does
        /// not matter.
        /// </summary>
        public enum FuelIdType
        {
            FUEL_NONE = 0,
            FUEL_LIGHT_OIL = 1,
            FUEL_NAT_GAS = 2,
            FUEL_CITY_GAS = 3,
            FUEL_COKE_GAS = 4,
            FUEL_PROPANE = 5,
            FUEL_BUTANE = 6,
            FUEL_HEAVY_OIL = 7,
            FUEL_BROWN_COAL = 8,
            FUEL_HARD_COAL = 9,
            FUEL_LPG = 10,
            FUEL_PELLETS = 11,
            FUEL_RAPE_OIL = 12,
            FUEL_WOOD = 13,
            FUEL_LEAN_COAL = 14,
            FUEL_BRIQUETTES = 15,
            FUEL_BIODIESEL = 16,
            FUEL_OIL_2 = 17,
            FUEL_OIL_4 = 18,
            FUEL_OIL_6 = 19,
            FUEL_BIOFUEL = 20,
            FUEL_KEROSENE = 21,
            FUEL_BIO_GAS = 22,
            FUEL_NAT_GAS_EKO = 23,
            FUEL_METHANE = 24,
            FUEL_FUEL_OIL = 25,
            FUEL_OTHER = 30
        }

        public enum HydBalType
        {
            HYD_NONE,
            HYD_ALMOST,
            HYD_GOOD
        }

        /// <summary>
        /// LOAD_PART is 0 and thus the default.
        /// </summary>
        public enum LoadType
        {
            LOAD_PART,
            LOAD_FULL
        }

        /// <summary>
        /// PUMP_OVERDIM is 0, so an unset PumpDimType field reads as PUMP_OVERDIM, not PUMP_OK.
        /// </summary>
        public enum PumpDimType
        {
            PUMP_OVERDIM,
            PUMP_OK,
            PUMP_REG_HIGH,
            PUMP_REG_OK
        }

        /// <summary>
        /// RAD_HAND is 0 and thus the default.
        /// </summary>
        public enum RadThermTypeType
        {
            RAD_HAND,
            RAD_NO_CENCER,
            RAD_OLD,
            RAD_NEW,
            RAD_TIME
        }

        /// <summary>
        /// Explicit 0 to 6; unlike the other enums, its zero member NONE has no prefix.
        /// </summary>
        public enum RequiredMeasurementsType
        {
            NONE = 0,
            REQ_MEAS_BIMSCHV = 1,
            REQ_MEAS_EXHAUST = 2,
            REQ_MEAS_DUST = 3,
            REQ_MEAS_RING = 4,
            REQ_MEAS_FOURPA = 5,
            REQ_MEAS_MULTIPOINT = 6
        }

        public enum ResultType
        {
            RES_OK,
            RES_NOT_OK,
            RES_NOT_CHECKED
        }

        /// <summary>
        /// STATE_PENDING (2) sits between STATE_OK (1) and STATE_ERROR (3), so a numeric test such
        /// as state &gt; STATE_OK does not single out errors.
        /// </summary>
        public enum TransmissionStateType
        {
            STATE_NONE,
            STATE_OK,
            STATE_PENDING,
            STATE_ERROR
        }

        public enum TubeInsType
        {
            TUBE_NONE,
            TUBE_MODEST,
            TUBE_ENEV
        }

        /// <summary>
        /// Implicit values 0 to 17, declared in the same order as the cases of UnitType_ToString.
        /// </summary>
        public enum UnitType
        {
            UNIT_NONE,
            UNIT_PERCENT,
            UNIT_VOL_PERCENT,
            UNIT_DEG_C,
            UNIT_PPM,
            UNIT_MG,
            UNIT_MG_M3,
            UNIT_MG_KWH,
            UNIT_PA,
            UNIT_HPA,
            UNIT_MBAR,
            UNIT_M2,
            UNIT_CM2,
            UNIT_POINTS,
            UNIT_MPS,
            UNIT_S_LITER,
            UNIT_KW,
            UNIT_METER
        }

        #endregion enumeration
    }
}
