/*
 * Encodes and decodes the CR-terminated frames exchanged with the device. A frame is a
 * right-aligned three-character channel, a status letter, the payload, four uppercase hex digits
 * of a CRC over everything before them, and CR. createZivValue builds outgoing frames through
 * Str2ZivByteArray, and ZivByteArray2Str finds, checks and decodes one incoming frame into a
 * ZivRxData. Both directions use one static Crc16 instance and the same single-byte table for
 * umlauts and a few symbols, and they escape Cyrillic letters with 0x0E. The ZivRxData and
 * ZivRxInhalt properties turn the decoded text into booleans, numbers, dates, times or a MessWert
 * with a unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using A550;

namespace BT
{
    #region Klasse ZIV93
    public class ZIV93
    {
        public static bool test = true;
        /// <summary>
        /// One instance serves both encoding and decoding, so sent and received checksums start
        /// from the same initial value.
        /// </summary>
        static Crc16Ccitt Crc16 = new Crc16Ccitt(Crc16Ccitt.InitialCrcValue.NonZero1);

        /// <summary>
        /// The channel is padded on the left to three characters and followed by "G". For example,
        /// channel 9 with value "3" becomes "  9G3" before the CRC and CR are added. Channels with
        /// more than three digits are neither padded nor cut.
        /// </summary>
        public static byte[] createZivValue(int channel, string val)
        {
            byte[] retData = null;
            String e = channel.ToString();
            e = e.PadLeft(3, ' ');
            e += "G";
            e += val;
            retData = Str2ZivByteArray(e);

            return retData;
        }

        private static byte[] Str2ZivByteArray(String instr)
        {
            List<byte> bList = new List<byte>();
            bList.Clear();
            byte[] retData;

            int instrLength = instr.Length;
            for (int i = 0; i < instrLength; i++)
            {
                int charToAdd = 0;
                // Each character becomes one byte. The listed umlauts and symbols take their
                // Latin-1 codes, which ZivByteArray2Str maps back.
                switch (instr[i])
                {
                    //Sonderzeichen
                    case '²':
                        charToAdd = 0xb2;
                        break;
                    case '³':
                        charToAdd = 0xb3;
                        break;
                    case 'Ä':
                        charToAdd = 0xc4;
                        break;
                    case 'Ö':
                        charToAdd = 0xd6;
                        break;
                    case 'Ü':
                        charToAdd = 0xdc;
                        break;
                    case 'ä':
                        charToAdd = 0xe4;
                        break;
                    case 'ö':
                        charToAdd = 0xf6;
                        break;
                    case 'ü':
                        charToAdd = 0xfc;
                        break;
                    case 'ß':
                        charToAdd = 0xdf;
                        break;
                    case '°':
                        charToAdd = 0xb0;
                        break;
                    //any cyrillic sign
                    default:
                        // Cyrillic letters U+0410 to U+044F are sent as the escape byte 0x0E
                        // followed by the code minus 1008. So U+0410 (1040) becomes 0x0E 0x20, and
                        // U+044F becomes 0x0E 0x5F. The decoder adds 1008 back.
                        if (instr[i] >= 0x410 && instr[i] <= 0x44f)
                        {
                            int t = instr[i];
                            t -= 1008;
                            bList.Add(0x0E);
                            charToAdd = t;
                        }
                        else
                        {
                            // The cast below keeps only the low byte, so any other character above
                            // 0xFF loses its high byte.
                            charToAdd = instr[i];
                        }
                        break;
                }
                bList.Add((byte)charToAdd);
            }
            // The CRC covers every encoded byte, escape bytes included, but not the CRC digits or
            // the CR.
            retData = bList.ToArray();
            //CRC16 berechnen
            ushort usCrc = Crc16.ComputeChecksumBytes(retData, 0, retData.Length);
            // The CRC is written as four uppercase hex digits in ASCII, followed by CR. So a
            // five-character payload such as "  6G2" becomes a ten-byte frame.
            string crcString = usCrc.ToString("X4");

            for (int i = 0; i < 4; i++)
                bList.Add((byte)crcString[i]);


            bList.Add(0x0D);

            retData = bList.ToArray();
            return retData;
        }

        /// <summary>
        /// Returns false only for the six status letters G, O, U, N, F and M, the same letters
        /// ZivByteArray2Str searches for, and true for any other character.
        /// </summary>
        private static bool isNot_GOUNFM(char Z)
        {
            switch (Z)
            {
                case 'G':
                    return false;
                case 'O':
                    return false;
                case 'U':
                    return false;
                case 'N':
                    return false;
                case 'F':
                    return false;
                case 'M':
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// durchsucht den Datenstrom inarray auf STX-Packete, prüft den CRC-Wert und extrahiert die enthaltenen Daten
        /// </summary>
        /// <param name="inarray">Datenstrom vom A550</param>
        /// <param name="startpos">Startposition</param>
        /// <returns>ZivRxData-Objekt</returns>
        public static ZivRxData ZivByteArray2Str(byte[] inarray, int startpos)
        {
            // The result starts as a failure with an empty RxStr. It is returned unchanged for an
            // empty array, when no usable frame is found, or when the CRC does not match.
            ZivRxData rxdate = new ZivRxData();
            rxdate.Success = false;
            rxdate.RxStr = "";
            if ((inarray.Length == 0))
            {
                return rxdate;
            }

            // The loop compares against the ASCII codes of G, O, U, N, F and M and stops at the
            // first status letter. The scan never goes past the last index, even when no letter is
            // found.
            while (((startpos < inarray.Length - 1) && (inarray[startpos] != 71) &&
            (inarray[startpos] != 79) && (inarray[startpos] != 85) &&
            (inarray[startpos] != 78) && (inarray[startpos] != 70) && (inarray[startpos] != 77)))
            {
                startpos++;
            }

            int endpos = startpos;
            // endpos becomes the first CR after the status letter, or the last index if there is
            // none.
            while ((endpos < inarray.Length - 1) && (inarray[endpos] != 13))
            {
                endpos++;
            }

            // There must be three bytes before the status letter for the channel, and more than
            // four bytes between the letter and the CR, so the CRC digits cannot reach the letter.
            // Example: "  6G2" + CRC + CR has G at 3 and CR at 9, so startpos becomes 0, the
            // content is bytes 0 to 4, and the CRC digits are bytes 5 to 8.
            if ((startpos < endpos - 4) && (startpos >= 3))
            {
                startpos -= 3;
                int inhaltlaenge = endpos - startpos - 4;
                String crc_string = "";
                for (int i = startpos + inhaltlaenge; i < startpos + (inhaltlaenge + 4); i++)
                {
                    crc_string += ((char)inarray[i]).ToString();
                }
                // The CRC is recomputed over the same range the sender covered. The comparison is
                // exact, so lowercase hex digits in a received frame count as a mismatch.
                ushort usCrc = Crc16.ComputeChecksumBytes(inarray, startpos, inhaltlaenge);
                if (String.Compare(usCrc.ToString("X4"), crc_string) == 0)
                {
                    String input_string = "";

                    for (int i = startpos; i < (startpos + inhaltlaenge); i++)
                    {
                        // A tab ends a sub-entry. Its first three characters set channel, the rest
                        // (status letter included) sets text, and the sub-entry is added to RxStr
                        // with "|". The final segment after the loop overwrites channel and text.
                        if (inarray[i] == 9)
                        {
                            rxdate.channel = Convert.ToInt16(input_string.Substring(0, 3));
                            rxdate.text = input_string.Substring(3, input_string.Length - 3);
                            rxdate.RxStr += input_string + "|";
                            input_string = "";
                        }
                        else if (inarray[i] == 14) //Signalisiert ein Cyrillic Zeichen
                        {
                            //Das nächste Zeichen besteht aus Arraydata[i+1]+1008
                            i++;
                            // The byte after 0x0E becomes a Cyrillic letter by adding 1008, the
                            // reverse of Str2ZivByteArray. The loop's own i++ then moves past it.
                            int ele = inarray[i];
                            ele += 1008;
                            input_string += ((char)ele).ToString();
                        }
                        else
                        {
                            // The listed bytes map back to the umlauts and symbols the encoder
                            // uses, and continue skips the generic cast. Every other byte becomes
                            // the character with the same code.
                            switch (inarray[i])
                            {
                                //Sonderzeichen
                                case 0xb2:
                                    input_string += "²";
                                    continue;
                                case 0xb3:
                                    input_string += "³";
                                    continue;
                                case 0xc4:
                                    input_string += "Ä";
                                    continue;
                                case 0xd6:
                                    input_string += "Ö";
                                    continue;
                                case 0xdc:
                                    input_string += "Ü";
                                    continue;
                                case 0xe4:
                                    input_string += "ä";
                                    continue;
                                case 0xf6:
                                    input_string += "ö";
                                    continue;
                                case 0xfc:
                                    input_string += "ü";
                                    continue;
                                case 0xdf:
                                    input_string += "ß";
                                    continue;
                                case 0xb0:
                                    input_string += "°";
                                    continue;
                            }
                            input_string += ((char)inarray[i]).ToString();
                        }
                    }
                    // The last segment gives channel from its first three characters, status from
                    // the fourth, and text from the rest. Convert.ToInt16 accepts leading spaces.
                    // These calls are not guarded, so a non-numeric channel or a segment shorter
                    // than four characters throws out of this method.
                    rxdate.channel = Convert.ToInt16(input_string.Substring(0, 3));
                    rxdate.status = input_string[3];
                    rxdate.text = input_string.Substring(4, input_string.Length - 4);
                    rxdate.RxStr += input_string;
                    rxdate.Success = true;
                }
            }
            return rxdate;
        }

        /// <summary>
        /// Builds an additive check character. The length plus all content bytes are summed into 16
        /// bits, the high and low bytes are XORed, and then the two nibbles of that result are
        /// XORed, giving 0 to 15 offset to ASCII 48 to 63. Example: one byte 0x41 gives 1 + 0x41 =
        /// 0x42, then 4 ^ 2 = 6, so the result is 54, the character '6'.
        /// </summary>
        private static byte get_CRC(byte[] zeile, int inhalt_laenge)
        {
            byte x2, x3, crch, crcl, crcc, einerziffer;
            ushort sendecrc = (ushort)inhalt_laenge;
            for (x2 = 0; x2 < inhalt_laenge; x2++)
                sendecrc += zeile[x2];
            crcl = (byte)sendecrc;
            crch = (byte)(sendecrc >> 8);
            crcc = (byte)(crcl ^ crch);
            x3 = (byte)(crcc >> 4);
            einerziffer = (byte)(crcc & 0x0f);
            x3 ^= einerziffer;
            x3 += 48;

            return x3;
        }

        /// <summary>
        /// The expected check character is the byte before the last one, and it is computed over
        /// all bytes before that. The line needs at least two bytes.
        /// </summary>
        private static bool check_zeile(byte[] zeile)
        {
            byte k_crc, crc;
            ushort crcPos = (ushort)zeile.Length;
            crcPos -= 2;

            //letztes crc aus Zeile lesen
            k_crc = zeile[crcPos];

            crc = get_CRC(zeile, (zeile.Length - 2));
            if (crc == k_crc) return true; else return false;
        }
    }
    #endregion

    #region Klasse ZIV-Rx-Data
    /// <summary>
    /// Holds the result of decoding one frame. Success becomes true only after the CRC matched, and
    /// only then do channel, status and text hold decoded fields and RxStr the decoded content.
    /// </summary>
    public class ZivRxData
    {
        public bool Success = false;
        public int channel = 0;
        public String text = string.Empty;
        public char status = (char)0x0;
        public String RxStr = null;

        /// <summary>
        /// Returns true when the upper-cased text contains "TRUE" or, failing that, any '1', so "1"
        /// and "10" both count as true.
        /// </summary>
        public bool bool_wert
        {
            get
            {
                bool retBool = false;
                String wert = text.ToUpper();
                if (wert.Contains("TRUE"))
                {
                    retBool = true;
                }
                else
                {
                    retBool = wert.Contains("1");
                }
                return retBool;
            }
        }

        /// <summary>
        /// Commas become dots and the text is parsed with the invariant culture, so "12,5" and
        /// "12.5" both give 12.5. Empty or unparsable text gives NaN.
        /// </summary>
        public Double d_wert
        {
            get
            {
                double retVal = Double.NaN;

                if ((text != null) && (text.Length > 0))
                {
                    try
                    {
                        retVal = System.Convert.ToDouble(text.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch { }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Unlike d_wert, this swaps dots for commas and parses with the current culture. Empty or
        /// unparsable text gives Int32.MinValue.
        /// </summary>
        public int i_wert
        {
            get
            {
                int retVal = Int32.MinValue;

                if ((text != null) && (text.Length > 0))
                {
                    try
                    {
                        retVal = Convert.ToInt32(text.Replace('.', ','));
                    }
                    catch { }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Works like i_wert but unsigned. Failed, negative or empty text gives 0, which looks the
        /// same as a real 0.
        /// </summary>
        public UInt32 uint_wert
        {
            get
            {
                UInt32 retVal = 0;

                if ((text != null) && (text.Length > 0))
                {
                    try
                    {
                        retVal = Convert.ToUInt32(text.Replace('.', ','));
                    }
                    catch { }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Reads the first eight characters as a four-digit year, a two-digit month and a two-digit
        /// day. Empty text gives DateTime.MinValue, and text that cannot be read this way gives the
        /// fixed date in the catch block.
        /// </summary>
        public DateTime date
        {
            get
            {
                DateTime retVal = DateTime.MinValue;

                if ((text != null) && (text.Length > 0))
                {
                    try
                    {
                        int year = System.Convert.ToInt32(text.Substring(0, 4));
                        int month = System.Convert.ToInt32(text.Substring(4, 2));
                        int day = System.Convert.ToInt32(text.Substring(6, 2));
                        retVal = new DateTime(year, month, day);
                    }
                    catch
                    {
                        retVal = new DateTime(2000, 01, 01);
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Reads two digits each for hours, minutes and seconds. Parts read before a failure are
        /// kept, so "12x" gives 12 hours with zero minutes and seconds.
        /// </summary>
        public TimeSpan time
        {
            get
            {
                int hour = 0, min = 0, sec = 0;
                if ((text != null) && (text.Length > 0))
                {
                    try
                    {
                        hour = System.Convert.ToInt32(text.Substring(0, 2));
                        min = System.Convert.ToInt32(text.Substring(2, 2));
                        sec = System.Convert.ToInt32(text.Substring(4, 2));
                    }
                    catch { }
                }
                return new TimeSpan(hour, min, sec);
            }
        }

        /// <summary>
        /// The first three characters choose the unit through getEinheit, and the rest is the
        /// value. Only status 'M' carries a number, read with commas as dots, and other statuses
        /// give NaN and "---". Text shorter than three characters leaves the MessWert with its
        /// field defaults, and text of exactly three characters with status 'M' gives NaN.
        /// </summary>
        public MessWert messwert
        {
            get
            {
                MessWert messWert = new MessWert();
                if((text!=null)&&(text.Length>2))
                {
                    messWert.einheit = getEinheit(text.Substring(0, 3));
                    messWert.status = status;
                    if (status == 'M')
                    {
                        try
                        {
                            string val = text.Remove(0, 3);
                            messWert.wert = Convert.ToDouble(val.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                            messWert.s_wert = val;
                        }
                        catch
                        { messWert.wert = Double.NaN; }
                    }
                    else
                    {
                        messWert.wert = Double.NaN;
                        messWert.s_wert = "---";
                    }
                }
                return messWert;
            }
        }

        /// <summary>
        /// Only units with a ZIV.UnitType counterpart are carried over, and all others become
        /// UNIT_NONE. UNIT_L_S maps to UNIT_S_LITER. Status 'M' means no error, 'O' means overflow,
        /// and anything else, including the empty status left by short text, is not valid.
        /// </summary>
        public A550.ZIV_Daten.MeasValueType measValueType 
        {
            get 
            {
                A550.ZIV_Daten.MeasValueType retVal = new ZIV_Daten.MeasValueType();
                MessWert mW = messwert;
                switch(mW.einheit)
                {
                    case A550.eEinheiten.UNIT_DEG_C:
                        retVal.Unit=A550.ZIV.UnitType.UNIT_DEG_C;
                        break;
                    case A550.eEinheiten.UNIT_HPA:
                        retVal.Unit= A550.ZIV.UnitType.UNIT_HPA;
                        break;
                    case A550.eEinheiten.UNIT_MBAR:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_MBAR;
                        break;
                    case A550.eEinheiten.UNIT_MG:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_MG;
                        break;
                    case A550.eEinheiten.UNIT_MG_KWH:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_MG_KWH;
                        break;
                    case A550.eEinheiten.UNIT_MG_M3:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_MG_M3;
                        break;
                    case A550.eEinheiten.UNIT_PA:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_PA;
                        break;
                    case A550.eEinheiten.UNIT_PERCENT:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_PERCENT;
                        break;
                    case A550.eEinheiten.UNIT_PPM:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_PPM;
                        break;
                    case A550.eEinheiten.UNIT_L_S:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_S_LITER;
                        break;
                    case A550.eEinheiten.UNIT_VOL_PERCENT:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_VOL_PERCENT;
                        break;
                    case A550.eEinheiten.UNIT_CM2:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_CM2;
                        break;
                    case A550.eEinheiten.UNIT_M2:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_M2;
                        break;
                    case A550.eEinheiten.UNIT_MPS:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_MPS;
                        break;
                    case A550.eEinheiten.UNIT_KW:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_KW;
                        break;
                    default:
                        retVal.Unit = A550.ZIV.UnitType.UNIT_NONE;
                        break;
                }
                if (status == 'M') retVal.EvaluationValue = mW.wert; else retVal.EvaluationValue = Double.NaN;
                switch(mW.status)
                {
                    case 'M':
                        retVal.Error = A550.ZIV.ErrorType.ERR_NONE;
                        break;
                    case 'O':
                        retVal.Error = A550.ZIV.ErrorType.ERR_OVERFLOW;
                        break;
                    default:
                        retVal.Error = A550.ZIV.ErrorType.ERR_NOT_VALID;
                        break;
                }

                return retVal; 
            }
        }

        /// <summary>
        /// Parses the three-character code, allowing leading spaces, and maps 1 to 43 onto
        /// eEinheiten. For example, " 17" gives UNIT_MG_KWH. A non-numeric code or a number outside
        /// that range gives UNIT_NONE.
        /// </summary>
        private A550.eEinheiten getEinheit(String einheitsNummer)
        {
            A550.eEinheiten retV = A550.eEinheiten.UNIT_NONE;
            int einheit;
            //Versuch, die einheitennummer in einen int zu wandeln
            try
            {
                einheit = System.Convert.ToInt16(einheitsNummer);
            }
            catch { return retV; }

            switch (einheit)
            {
                case 1: retV = A550.eEinheiten.UNIT_DEG_C; break;
                case 2: retV = A550.eEinheiten.UNIT_DEG_F; break;
                case 3: retV = A550.eEinheiten.UNIT_VOL_PERCENT; break;
                case 4: retV = A550.eEinheiten.UNIT_PPM; break;
                case 5: retV = A550.eEinheiten.UNIT_MG; break;
                case 6: retV = A550.eEinheiten.UNIT_MG_M3; break;
                case 7: retV = A550.eEinheiten.UNIT_KG_KG; break;
                case 8: retV = A550.eEinheiten.UNIT_KG_M3; break;
                case 9: retV = A550.eEinheiten.UNIT_MBAR; break;
                case 10: retV = A550.eEinheiten.UNIT_HPA; break;
                case 11: retV = A550.eEinheiten.UNIT_PA; break;
                case 12: retV = A550.eEinheiten.UNIT_PSI; break;
                case 13: retV = A550.eEinheiten.UNIT_MM_H2O; break;
                case 14: retV = A550.eEinheiten.UNIT_IN_WC; break;
                case 15: retV = A550.eEinheiten.UNIT_BAR; break;
                case 16: retV = A550.eEinheiten.UNIT_M_H2O; break;
                case 17: retV = A550.eEinheiten.UNIT_MG_KWH; break;
                case 18: retV = A550.eEinheiten.UNIT_PERCENT; break;
                case 19: retV = A550.eEinheiten.UNIT_L_H; break;
                case 20: retV = A550.eEinheiten.UNIT_M3_H; break;
                case 21: retV = A550.eEinheiten.UNIT_KPA; break;
                case 22: retV = A550.eEinheiten.UNIT_MPS; break;
                case 23: retV = A550.eEinheiten.UNIT_L_S; break;
                case 24: retV = A550.eEinheiten.UNIT_CFM; break;
                case 25: retV = A550.eEinheiten.UNIT_FT_MIN; break;
                case 26: retV = A550.eEinheiten.UNIT_IN_HG; break;
                case 27: retV = A550.eEinheiten.UNIT_M3_S; break;
                case 28: retV = A550.eEinheiten.UNIT_FT_S; break;
                case 29: retV = A550.eEinheiten.UNIT_L_S_M2; break;
                case 30: retV = A550.eEinheiten.UNIT_L_MIN; break;
                case 31: retV = A550.eEinheiten.UNIT_CM2; break;
                case 32: retV = A550.eEinheiten.UNIT_M2; break;
                case 33: retV = A550.eEinheiten.UNIT_MG_MJ; break;
                case 34: retV = A550.eEinheiten.UNIT_S_LITER; break;
                case 35: retV = A550.eEinheiten.UNIT_M3; break;
                case 36: retV = A550.eEinheiten.UNIT_SECONDS; break;
                case 37: retV = A550.eEinheiten.UNIT_G_KWH; break;
                case 38: retV = A550.eEinheiten.UNIT_G_GJ; break;
                case 39: retV = A550.eEinheiten.UNIT_LBS_MMBTU; break;
                case 40: retV = A550.eEinheiten.UNIT_KW; break;
                case 41: retV = A550.eEinheiten.UNIT_W_M2_K; break;
                case 42: retV = A550.eEinheiten.UNIT_METER; break;
                case 43: retV = A550.eEinheiten.UNIT_LITER; break;
                default: break;
            }
            
            return retV;
        }
        /// <summary>
        /// Frames that failed to decode have an empty RxStr, so they print as the type name. GA_550
        /// relies on this when it turns each entry into text.
        /// </summary>
        public override string ToString()
        {
            if(!string.IsNullOrEmpty(RxStr))
                return RxStr;
            return base.ToString();
        }
    }
    /// <summary>
    /// Repräsentiert einen Eintrag in der Klasse "ZIV_Daten"
    /// </summary>
    public class ZivRxInhalt
    {
        //Infoliste ist in ZIV_PFlichtenheft dokumentiert
        public int chanel;
        public char status;
        public String text;
        public DateTime dateTime;

        /// <summary>
        /// A new entry starts cleared: channel -1, a space as status and empty text.
        /// </summary>
        public ZivRxInhalt()
        {
            clearZivRxInhalt();
        }

        /// <summary>
        /// Parses with the current culture and no separator swap, unlike ZivRxData.d_wert. Empty or
        /// unparsable text gives NaN.
        /// </summary>
        public Double d_wert
        {
            get
            {
                double retVal = Double.NaN;

                if ((text != null) && (text.Length > 0))
                {
                    try
                    {
                        retVal = Convert.ToDouble(text);
                    }
                    catch { }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Converts through Int16, so values outside -32768 to 32767 give Int32.MinValue, just like
        /// unparsable text.
        /// </summary>
        public int i_wert
        {
            get
            {
                int retVal = Int32.MinValue;

                if ((text != null) && (text.Length > 0))
                {
                    try
                    {
                        retVal = Convert.ToInt16(text);
                    }
                    catch { }
                }
                return retVal;
            }
        }

        /// <summary>
        /// Converts through UInt16, so values above 65535, negative values and unparsable text all
        /// give 0.
        /// </summary>
        public UInt32 uint_wert
        {
            get
            {
                UInt32 retVal = 0;

                if ((text != null) && (text.Length > 0))
                {
                    try
                    {
                        retVal = Convert.ToUInt16(text);
                    }
                    catch { }
                }
                return retVal;
            }
        }
        /// <summary>
        /// ermittelt die Einheit aus den ersten drei Zeichen und setzt dann
        /// die Messwerte-Variable (wobei der Punkt durch ein Komma getauscht wird).
        /// </summary>
        public MessWert messwert
        {
            // Needs more than three characters. The unit comes from the first three, and the value
            // from the rest, with dots turned into commas and the current culture. status and
            // s_wert stay unset, and a failed parse leaves wert at 0 rather than NaN.
            get
            {
                MessWert messWert = new MessWert();
                if((text!=null)&&(text.Length>3))
                {
                    messWert.einheit = getEinheit(text.Substring(0, 3));
                    try
                    {
                        messWert.wert = Convert.ToDouble(text.Remove(0, 3).Replace('.', ','));
                    }
                    catch
                    { }
                }
                return messWert;
            }
        }

        /// <summary>
        /// Uses the same code-to-unit table as ZivRxData.getEinheit, so a change to one table needs
        /// the same change in the other to keep both classes in step.
        /// </summary>
        private A550.eEinheiten getEinheit(String einheitsNummer)
        {
            A550.eEinheiten retV = A550.eEinheiten.UNIT_NONE;
            int einheit;
            //Versuch, die einheitennummer in einen int zu wandeln
            try
            {
                einheit = System.Convert.ToInt16(einheitsNummer);
            }
            catch { return retV; }

            switch (einheit)
            {
                case 1: retV = A550.eEinheiten.UNIT_DEG_C; break;
                case 2: retV = A550.eEinheiten.UNIT_DEG_F; break;
                case 3: retV = A550.eEinheiten.UNIT_VOL_PERCENT; break;
                case 4: retV = A550.eEinheiten.UNIT_PPM; break;
                case 5: retV = A550.eEinheiten.UNIT_MG; break;
                case 6: retV = A550.eEinheiten.UNIT_MG_M3; break;
                case 7: retV = A550.eEinheiten.UNIT_KG_KG; break;
                case 8: retV = A550.eEinheiten.UNIT_KG_M3; break;
                case 9: retV = A550.eEinheiten.UNIT_MBAR; break;
                case 10: retV = A550.eEinheiten.UNIT_HPA; break;
                case 11: retV = A550.eEinheiten.UNIT_PA; break;
                case 12: retV = A550.eEinheiten.UNIT_PSI; break;
                case 13: retV = A550.eEinheiten.UNIT_MM_H2O; break;
                case 14: retV = A550.eEinheiten.UNIT_IN_WC; break;
                case 15: retV = A550.eEinheiten.UNIT_BAR; break;
                case 16: retV = A550.eEinheiten.UNIT_M_H2O; break;
                case 17: retV = A550.eEinheiten.UNIT_MG_KWH; break;
                case 18: retV = A550.eEinheiten.UNIT_PERCENT; break;
                case 19: retV = A550.eEinheiten.UNIT_L_H; break;
                case 20: retV = A550.eEinheiten.UNIT_M3_H; break;
                case 21: retV = A550.eEinheiten.UNIT_KPA; break;
                case 22: retV = A550.eEinheiten.UNIT_MPS; break;
                case 23: retV = A550.eEinheiten.UNIT_L_S; break;
                case 24: retV = A550.eEinheiten.UNIT_CFM; break;
                case 25: retV = A550.eEinheiten.UNIT_FT_MIN; break;
                case 26: retV = A550.eEinheiten.UNIT_IN_HG; break;
                case 27: retV = A550.eEinheiten.UNIT_M3_S; break;
                case 28: retV = A550.eEinheiten.UNIT_FT_S; break;
                case 29: retV = A550.eEinheiten.UNIT_L_S_M2; break;
                case 30: retV = A550.eEinheiten.UNIT_L_MIN; break;
                case 31: retV = A550.eEinheiten.UNIT_CM2; break;
                case 32: retV = A550.eEinheiten.UNIT_M2; break;
                case 33: retV = A550.eEinheiten.UNIT_MG_MJ; break;
                case 34: retV = A550.eEinheiten.UNIT_S_LITER; break;
                case 35: retV = A550.eEinheiten.UNIT_M3; break;
                case 36: retV = A550.eEinheiten.UNIT_SECONDS; break;
                case 37: retV = A550.eEinheiten.UNIT_G_KWH; break;
                case 38: retV = A550.eEinheiten.UNIT_G_GJ; break;
                case 39: retV = A550.eEinheiten.UNIT_LBS_MMBTU; break;
                case 40: retV = A550.eEinheiten.UNIT_KW; break;
                case 41: retV = A550.eEinheiten.UNIT_W_M2_K; break;
                case 42: retV = A550.eEinheiten.UNIT_METER; break;
                case 43: retV = A550.eEinheiten.UNIT_LITER; break;
                default: break;
            }

            return retV;
        }
        /// <summary>
        /// übernimmt die Werte aus einem RxData-Objekt. Ist das Objekt null oder der channel kleiner 1,
        /// wird der Inhalt zuvor gelöscht.
        /// </summary>
        /// <param name="data">Eingangswert</param>
        public void readZivRxInhalt(ZivRxData data)
        {
            // Null data or a channel below 1 clears the entry first. Non-null data always sets
            // channel and status, but empty text keeps the text already held.
            if ((data == null) || data.channel < 1) clearZivRxInhalt();
            if (data == null) return;

            this.chanel = data.channel;
            this.status = data.status;
            if (!string.IsNullOrEmpty(data.text))
                this.text = data.text;
        }

        /// <summary>
        /// dateTime is not reset here.
        /// </summary>
        public void clearZivRxInhalt()
        {
            chanel = -1;
            status = ' ';
            text = string.Empty;
        }
    }

    /// <summary>
    /// Built by the messwert properties. clearMessWert resets unit, number and text to the no-value
    /// state and leaves status unchanged.
    /// </summary>
    public class MessWert
    {
        public A550.eEinheiten einheit;
        public double wert;
        public string s_wert;
        public char status;

        public void clearMessWert()
        {
            einheit = A550.eEinheiten.UNIT_NONE;
            wert = Double.NaN;

            s_wert = string.Empty;
        }
    }
    #endregion
}
