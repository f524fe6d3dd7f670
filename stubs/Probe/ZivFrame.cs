// Stand-in for the A550 probe: ZIV93 frame encoding/decoding, mirroring the app's
// BT.ZIV93.Str2ZivByteArray / ZivByteArray2Str (src/A550_App/A550_App/GA_550.cs).
using System;
using System.Collections.Generic;
using System.Text;
using BT;

namespace Probe
{
    /// <summary>One ZIV93 line: channel, status letter and text (without CRC and CR).</summary>
    public sealed class ZivLine
    {
        public ZivLine(int channel, char status, string text)
        {
            Channel = channel;
            Status = status;
            Text = text ?? string.Empty;
        }

        public int Channel { get; }
        public char Status { get; }
        public string Text { get; }

        /// <summary>Readable form without padding, e.g. "41M001145.2", "7G", "6G6".</summary>
        public override string ToString() => Channel.ToString() + Status + Text;
    }

    /// <summary>Builds and parses ZIV93 frames: CCC L text HHHH CR.</summary>
    public static class ZivFrame
    {
        public const byte ACK = 0x06;
        public const byte NAK = 0x15;
        public const byte CR = 0x0D;

        /// <summary>Status letters the app's decoder looks for (first one in the line wins).</summary>
        public const string StatusLetters = "GOUNFM";

        public static ushort Crc(byte[] bytes, int start, int length)
        {
            return new Crc16Ccitt(Crc16Ccitt.InitialCrcValue.NonZero1).ComputeChecksumBytes(bytes, start, length);
        }

        /// <summary>Frame bytes for a line: channel right-aligned in 3 chars, letter, Latin-1 text, CRC as X4, CR.</summary>
        public static byte[] Build(ZivLine line) => Build(line.Channel, line.Status, line.Text);

        public static byte[] Build(int channel, char status, string text)
        {
            if (channel < 0 || channel > 999)
                throw new ArgumentOutOfRangeException(nameof(channel), "channel must be 0..999");
            if (StatusLetters.IndexOf(status) < 0)
                throw new ArgumentException("status letter must be one of " + StatusLetters, nameof(status));

            List<byte> b = Encode(channel.ToString().PadLeft(3, ' ') + status + (text ?? string.Empty));
            ushort crc = Crc(b.ToArray(), 0, b.Count);
            foreach (char c in crc.ToString("X4"))
                b.Add((byte)c);
            b.Add(CR);
            return b.ToArray();
        }

        /// <summary>
        /// Encodes text like the app's Str2ZivByteArray: ² ³ Ä Ö Ü ä ö ü ß ° as Latin-1 bytes,
        /// Cyrillic U+0410..U+044F as 0E + (code - 1008), everything else as its Latin-1 byte.
        /// Differences (so that the probe never sends something the app cannot take): TAB and other
        /// control characters become a space, the minus sign U+2212 becomes '-', and characters
        /// outside Latin-1 become '?'.
        /// </summary>
        public static List<byte> Encode(string s)
        {
            var b = new List<byte>(s.Length + 8);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '²': b.Add(0xB2); continue;
                    case '³': b.Add(0xB3); continue;
                    case 'Ä': b.Add(0xC4); continue;
                    case 'Ö': b.Add(0xD6); continue;
                    case 'Ü': b.Add(0xDC); continue;
                    case 'ä': b.Add(0xE4); continue;
                    case 'ö': b.Add(0xF6); continue;
                    case 'ü': b.Add(0xFC); continue;
                    case 'ß': b.Add(0xDF); continue;
                    case '°': b.Add(0xB0); continue;
                    case '\u2212': b.Add((byte)'-'); continue;
                }
                if (c >= 0x410 && c <= 0x44F)
                {
                    b.Add(0x0E);
                    b.Add((byte)(c - 1008));
                }
                else if (c < 0x20 || c == 0x7F || (c >= 0x80 && c < 0xA0))
                    b.Add((byte)' ');
                else if (c > 0xFF)
                    b.Add((byte)'?');
                else
                    b.Add((byte)c);
            }
            return b;
        }

        /// <summary>Decodes Latin-1 bytes (with the 0E Cyrillic escape) back to text, like ZivByteArray2Str.</summary>
        public static string Decode(byte[] bytes, int start, int length)
        {
            var sb = new StringBuilder(length);
            for (int i = start; i < start + length; i++)
            {
                if (bytes[i] == 0x0E && i + 1 < start + length)
                {
                    i++;
                    sb.Append((char)(bytes[i] + 1008));
                }
                else
                    sb.Append((char)bytes[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses one received line (bytes before the CR, CR not included) the way the app's
        /// ZivByteArray2Str does: the first G/O/U/N/F/M byte is the status letter, the 3 bytes before it
        /// the channel, the last 4 bytes the CRC (upper-case X4, case-sensitive).
        /// </summary>
        public static bool TryParse(byte[] line, out ZivLine result, out string error)
        {
            result = null;
            error = null;
            int letter = -1;
            for (int i = 0; i < line.Length; i++)
            {
                if (StatusLetters.IndexOf((char)line[i]) >= 0) { letter = i; break; }
            }
            if (letter < 3 || letter + 4 >= line.Length)
            {
                error = "not a ZIV93 frame";
                return false;
            }
            int start = letter - 3;
            int contentLength = line.Length - start - 4;
            string crcGot = Encoding.Latin1.GetString(line, line.Length - 4, 4);
            string crcWant = Crc(line, start, contentLength).ToString("X4");
            if (crcGot != crcWant)
            {
                error = "bad CRC " + crcGot + ", expected " + crcWant;
                return false;
            }
            string channelText = Encoding.Latin1.GetString(line, start, 3);
            if (!int.TryParse(channelText.Trim(), out int channel))
            {
                error = "bad channel '" + channelText + "'";
                return false;
            }
            string text = Decode(line, letter + 1, line.Length - 4 - (letter + 1));
            int tab = text.LastIndexOf('\t');
            if (tab >= 0)
                text = text.Substring(tab + 1); // the app keeps only the last TAB sub-record
            result = new ZivLine(channel, (char)line[letter], text);
            return true;
        }

        /// <summary>Printable form of raw bytes for the log: control bytes as &lt;0D&gt; etc.</summary>
        public static string Printable(byte[] bytes, int start, int length)
        {
            var sb = new StringBuilder(length);
            for (int i = start; i < start + length; i++)
            {
                byte x = bytes[i];
                if (x < 0x20 || x == 0x7F || (x >= 0x80 && x < 0xA0))
                    sb.Append('<').Append(x.ToString("X2")).Append('>');
                else
                    sb.Append((char)x);
            }
            return sb.ToString();
        }
    }
}
