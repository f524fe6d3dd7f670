/*
 * Shared enums and one struct used across the app, covering UI states, button actions, Bluetooth
 * transfer modes, measurement units, measured-value kinds, fuels, languages and connection types.
 * Members without explicit values are numbered from 0 in declaration order, so inserting one
 * shifts every later number.
 */
namespace A550
{
    public enum Zustand
    {
        ACTIVATE,
        START,
        CONNECT,
        EINZELMESSUNG,
        ONLINEMESSUNG,
        MESSUNG,
        GRAPHIC,
        GRAPHIC_SELECT,
        INSTRUMENT_INFO,
        EINGABE_WEB_PORT,
        EINGABE_SREICHER_ORT,
        EINGABE_EMAIL_ADDR,
        EINGABE_PDF_KOPFZEILEN,
        ANLEITUNG,
    }


    /// <summary>
    /// Konfiguration.bT_Datentransfer takes these values, and a single-measurement start sets
    /// Einzellmessung before the command goes out.
    /// </summary>
    public enum BT_Datentransfer
    {
        Keine,
        OnlineMessung,
        Einzellmessung,
        Kundendatenempfang,
        Geraeteinfo
    }


    public enum eButtAction
    {
        KEINE,
        ZURUECK,
        BACK,
        OK,
        ABBRUCH,
        DEFAULT,
        KONFI,
        DATEN,
        GRDIA,
        KUNDE,
        SEND,
        EMPF,
        MESSEN,
        LOGEN,
        PMP0,
        PMP1,
        PMP2,
        GRAFI,
        MESS_ABBRUCH,
        PD_0,
        Test4Pa,
        STOP,
        WEITER,
        TEXT_XML,
        TEXT_NORM,
        CONNECT_MIT_ALTEN,
        CONNECT_MIT_ANDEREN,
        DISCONNECT,
        EINZELL_MESSUNG,
        ONLINE_MESSUNG,
        KUNDENDATEN,
        WEB_PORTEINGABE,
        SET_IN_HINTERGRUND,
        SETUP,
        SAVE,
        COPY,
        MESSWERTE,
        SERVICE_AND_SUPPORT,
        KURZANLEITUNG,
        EMAIL,
        TELEFON,
        WEBSEITE,
        FACH,
        FACH_SELECTED
    }

    public enum eEinheiten
    {
        UNIT_NONE,
        UNIT_DEG_C,
        UNIT_DEG_F,
        UNIT_VOL_PERCENT,
        UNIT_PPM,
        UNIT_MG,
        UNIT_MG_M3,
        UNIT_KG_KG,
        UNIT_KG_M3,
        UNIT_MBAR,
        UNIT_HPA,
        UNIT_PA,
        UNIT_PSI,
        UNIT_MM_H2O,
        UNIT_IN_WC,
        UNIT_BAR,
        UNIT_M_H2O,
        UNIT_MG_KWH,
        UNIT_PERCENT,
        UNIT_L_H,
        UNIT_M3_H,
        UNIT_KPA,
        UNIT_MPS,
        UNIT_L_S,
        UNIT_CFM,
        UNIT_FT_MIN,
        UNIT_IN_HG,
        UNIT_M3_S,
        UNIT_FT_S,
        UNIT_L_S_M2,
        UNIT_L_MIN,
        UNIT_CM2,
        UNIT_M2,
        UNIT_MG_MJ,
        UNIT_S_LITER,
        UNIT_M3,
        UNIT_SECONDS,
        UNIT_G_KWH,
        UNIT_G_GJ,
        UNIT_LBS_MMBTU,
        UNIT_KW,
        UNIT_W_M2_K,
        UNIT_METER,
        UNIT_LITER
    }

    public enum LandKennung
    {
      DE,
      IT,
      NL,
      EN,
      ES,
      USA
    }


    public enum EinzelMessungsStatus
    {
        Keine,
        Start,
        Run,
        Fertig
    }

    public enum Verbindugsart
    {
      Keine,
      AlteSonde,
      NeueSonde,
      COM_Port
    }

    public enum COn_einheit
    {
        ppm,
        mg_m3,
        mg_kWh
    }

    /// <summary>
    /// UnDef is 0, so an unassigned YesNoUndef field reads as undefined rather than No.
    /// </summary>
    public enum YesNoUndef { UnDef, No, Yes}

    public enum e_MRWert
    {
        Keine,
        PD,
        TA,
        TL,
        O2,
        COv,
        /// <summary>
        /// COv and COV differ only in case, and C# treats them as two members with different
        /// values.
        /// </summary>
        COV,
        H2,
        NOv,
        NO2v,
        NOxv,
        SO2v,
        CO2,
        COn,
        NOn,
        NO2n,
        NOxn,
        SO2n,
        luftzahl,
        Taup,
        Kondensatmenge,
        Qa,
        Eta,
        Effc,
        Loss,
        GI //Güteindex
    }


    /// <summary>
    /// Values start at 11, so casting 0 gives no named member.
    /// </summary>
    public enum eAction_Activity
    {
        select_mrw = 11,
        create_copy = 12,
        saveFormat = 13
    }

    public enum eRB
    {
        Hinten,
        Vorne
    }

    public enum REQUEST_CODE
    {
        WEB_PORT_EINGABE
    }

 
    // BRennstoff Fuel
    public enum Brstf
    {
        /// <summary>
        /// Numbering starts at 1 and runs to St_kohle at 9. No member has 0, so a default Brstf
        /// value has no name.
        /// </summary>
        Heizoel = 1,
        Erdgas,
        Stadtgas,
        Kok_gas,
        Fl_gas,
        Butan,
        Heizoel_S,
        Br_kohle,
        St_kohle,
        /// <summary>
        /// Pellet jumps to 11, which leaves 10 unnamed, and the following members continue from 12
        /// up to V_Gas_L at 17.
        /// </summary>
        Pellet = 11,
        Rapsoel,
        Holz,
        M_kohle,
        St_ko_br,
        V_Gas_H,
        V_Gas_L,
        /// <summary>
        /// Pruefgas stands apart at 40.
        /// </summary>
        Pruefgas = 40
    }

    /// <summary>
    /// A value type, so assigning a Parameter copies all seven fields. The strings start as null
    /// and the floats as 0.
    /// </summary>
    public struct Parameter
    {
        public float wert;
        public float skala_min_positiv;
        public float skala_min_negativ;

        public string name;
        public string str_wert;
        public string einheit;
        public string str_max;
    }

    public enum Phasenzustand
    {
        gasformig,
        fluessig,
        fest
    }

}
