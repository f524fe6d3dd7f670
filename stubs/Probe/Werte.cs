// Stand-in for the A550 probe: the values file (format documented in werte.txt) and the blocks built from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Probe
{
    /// <summary>One sub-block of the single measurement: channel 20 (type), 22 (time), 23 (date), values.</summary>
    public sealed class SubBlock
    {
        public string Type = "";
        /// <summary>HHmmss, or "now".</summary>
        public string Time = "now";
        /// <summary>yyyyMMdd, or "today"/"now".</summary>
        public string Date = "today";
        public readonly List<ZivLine> Lines = new List<ZivLine>();
        public int SourceLine;
    }

    /// <summary>Contents of a values file. Parse with <see cref="Parse"/>; build frames with the Block methods.</summary>
    public sealed class Werte
    {
        /// <summary>Channels 11-19 (and any other lines of [instrument]), in file order.</summary>
        public readonly List<ZivLine> Instrument = new List<ZivLine>();
        /// <summary>Channels 31/32 of [online].</summary>
        public readonly List<ZivLine> OnlineHeader = new List<ZivLine>();
        /// <summary>Value lines of [online], in file order (= tile order in the app).</summary>
        public readonly List<ZivLine> OnlineValues = new List<ZivLine>();
        /// <summary>Lines of [single] before the first sub-block (overrides of 11-19, 24-27, 31, 33-39, extra raw lines).</summary>
        public readonly List<ZivLine> SingleHeader = new List<ZivLine>();
        /// <summary>Channels that [single] sets or removes (an empty value removes the channel from the single block).</summary>
        public readonly HashSet<int> SingleOverridden = new HashSet<int>();
        public readonly List<SubBlock> SubBlocks = new List<SubBlock>();
        /// <summary>Seconds after `9G` before a `6G6` is answered (0 = at once).</summary>
        public double SingleDelaySeconds;
        public bool HasSingleSection;
        public readonly List<string> Warnings = new List<string>();

        static readonly Dictionary<string, int> InstrumentKeys = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            ["type"] = 11, ["serial"] = 12, ["last_check"] = 13, ["version"] = 14,
            ["measurements"] = 15, ["fireplaces"] = 16, ["max_fireplaces"] = 17, ["customers"] = 18, ["test_centre"] = 19,
        };
        static readonly Dictionary<string, int> OnlineKeys = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            ["fuel"] = 31, ["fuel_number"] = 32,
        };
        static readonly Dictionary<string, int> SingleKeys = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            ["type"] = 11, ["serial"] = 12, ["last_check"] = 13,
            ["measurements"] = 15, ["fireplaces"] = 16, ["max_fireplaces"] = 17, ["customers"] = 18, ["test_centre"] = 19,
            ["customer_name"] = 24, ["customer_id"] = 25, ["fireplace_name"] = 26, ["fireplace_number"] = 27,
            ["fuel"] = 31, ["co2max"] = 33, ["o2ref"] = 36, ["a2"] = 38, ["b"] = 39,
        };
        /// <summary>Plain-number channels: a decimal comma is turned into a point.</summary>
        static readonly HashSet<int> NumberChannels = new HashSet<int> { 13, 15, 16, 17, 18, 20, 22, 23, 27, 32, 33, 36, 38, 39 };

        static readonly Regex Comment = new Regex(@"(^|\s)#.*$");
        static readonly Regex Section = new Regex(@"^\[\s*([A-Za-z_]+)(?:\s+(\S+))?\s*\]$");
        static readonly Regex KeyValue = new Regex(@"^([A-Za-z_][A-Za-z0-9_]*)\s*=\s*(.*)$");
        static readonly Regex Raw = new Regex(@"^(\d{1,3})\s+([A-Za-z])(?:\s+(.*))?$");
        static readonly Regex UnitValue = new Regex(@"^(\d{3})(?:\s+(.*))?$");

        /// <summary>Reads a values file: UTF-8 (with or without BOM), or Latin-1 if it is not valid UTF-8.</summary>
        public static string ReadText(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            int skip = bytes.Length >= 3 && bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF ? 3 : 0;
            try
            {
                return new UTF8Encoding(false, true).GetString(bytes, skip, bytes.Length - skip);
            }
            catch (DecoderFallbackException)
            {
                return Encoding.Latin1.GetString(bytes);
            }
        }

        public static Werte Load(string path) => Parse(ReadText(path));

        public static Werte Parse(string text)
        {
            var w = new Werte();
            string section = "instrument";
            SubBlock sub = null;
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int n = 1; n <= lines.Length; n++)
            {
                string line = Comment.Replace(lines[n - 1], "").Trim();
                if (line.Length == 0)
                    continue;

                Match m = Section.Match(line);
                if (m.Success)
                {
                    string name = m.Groups[1].Value.ToLowerInvariant();
                    switch (name)
                    {
                        case "instrument":
                        case "online":
                            section = name;
                            break;
                        case "single":
                            section = name;
                            w.HasSingleSection = true;
                            break;
                        case "sub":
                            section = name;
                            w.HasSingleSection = true;
                            sub = new SubBlock { SourceLine = n, Type = m.Groups[2].Success ? m.Groups[2].Value : "" };
                            w.SubBlocks.Add(sub);
                            break;
                        default:
                            section = "?";
                            w.Warn(n, "unknown section [" + m.Groups[1].Value + "], its lines are ignored");
                            break;
                    }
                    continue;
                }
                if (section == "?")
                    continue;

                m = Raw.Match(line);
                if (m.Success)
                {
                    ZivLine zl = ParseRaw(w, n, m);
                    if (zl == null)
                        continue;
                    switch (section)
                    {
                        case "instrument": w.Instrument.Add(zl); break;
                        case "online": w.OnlineValues.Add(zl); break;
                        case "single": w.SingleHeader.Add(zl); w.SingleOverridden.Add(zl.Channel); break;
                        case "sub": sub.Lines.Add(zl); break;
                    }
                    continue;
                }

                m = KeyValue.Match(line);
                if (m.Success)
                {
                    string key = m.Groups[1].Value;
                    string value = m.Groups[2].Value.Trim();
                    ApplyKey(w, n, section, sub, key, value);
                    continue;
                }

                w.Warn(n, "cannot read '" + line + "' (expected 'key = value', 'channel letter unit value' or '[section]')");
            }

            foreach (SubBlock sb in w.SubBlocks)
            {
                if (sb.Type.Length == 0)
                    w.Warn(sb.SourceLine, "[sub] without a type (write [sub 1] or 'type = 1'); type 1 is used");
            }
            return w;
        }

        static void ApplyKey(Werte w, int n, string section, SubBlock sub, string key, string value)
        {
            switch (section)
            {
                case "instrument":
                    if (InstrumentKeys.TryGetValue(key, out int ch))
                    {
                        w.Instrument.RemoveAll(l => l.Channel == ch);
                        if (value.Length > 0)
                            w.Instrument.Add(TextLine(ch, value));
                        return;
                    }
                    break;
                case "online":
                    if (OnlineKeys.TryGetValue(key, out ch))
                    {
                        w.OnlineHeader.RemoveAll(l => l.Channel == ch);
                        if (value.Length > 0)
                            w.OnlineHeader.Add(TextLine(ch, value));
                        return;
                    }
                    break;
                case "single":
                    if (key.Equals("delay", StringComparison.OrdinalIgnoreCase))
                    {
                        if (double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && d >= 0)
                            w.SingleDelaySeconds = d;
                        else
                            w.Warn(n, "delay must be a number of seconds");
                        return;
                    }
                    if (SingleKeys.TryGetValue(key, out ch))
                    {
                        w.SingleHeader.RemoveAll(l => l.Channel == ch);
                        w.SingleOverridden.Add(ch);
                        if (value.Length > 0)
                            w.SingleHeader.Add(TextLine(ch, value));
                        return;
                    }
                    break;
                case "sub":
                    if (key.Equals("type", StringComparison.OrdinalIgnoreCase)) { sub.Type = value; return; }
                    if (key.Equals("time", StringComparison.OrdinalIgnoreCase)) { sub.Time = value.Length > 0 ? value : "now"; return; }
                    if (key.Equals("date", StringComparison.OrdinalIgnoreCase)) { sub.Date = value.Length > 0 ? value : "today"; return; }
                    break;
            }
            w.Warn(n, "unknown key '" + key + "' in [" + section + "]");
        }

        static ZivLine ParseRaw(Werte w, int n, Match m)
        {
            int channel = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            char status = char.ToUpperInvariant(m.Groups[2].Value[0]);
            string rest = m.Groups[3].Success ? m.Groups[3].Value.Trim() : "";
            if (channel < 1)
            {
                w.Warn(n, "channel must be 1..999");
                return null;
            }
            if (ZivFrame.StatusLetters.IndexOf(status) < 0)
            {
                w.Warn(n, "status letter '" + status + "' is not one of G O U N F M");
                return null;
            }
            if (status == 'G')
                return TextLine(channel, rest);

            Match uv = UnitValue.Match(rest);
            if (!uv.Success)
            {
                w.Warn(n, "value line needs a 3-digit unit code after the status letter, e.g. '40 M 001 21.3'");
                return null;
            }
            string value = uv.Groups[2].Success ? NormaliseNumber(uv.Groups[2].Value.Trim()) : "";
            return new ZivLine(channel, status, uv.Groups[1].Value + value);
        }

        static ZivLine TextLine(int channel, string value)
        {
            return new ZivLine(channel, 'G', NumberChannels.Contains(channel) ? NormaliseNumber(value) : value);
        }

        static string NormaliseNumber(string s) => s.Replace(',', '.').Replace('\u2212', '-');

        void Warn(int line, string message) => Warnings.Add("line " + line + ": " + message);

        // ---------------------------------------------------------------- blocks

        static ZivLine Start(string kind) => new ZivLine(6, 'G', kind);
        static readonly ZivLine End = new ZivLine(7, 'G', "");

        /// <summary>Answer to `6G5`: 6G5, the [instrument] lines in channel order (11-19), 7G.</summary>
        public List<ZivLine> InfoBlock()
        {
            var b = new List<ZivLine> { Start("5") };
            b.AddRange(Instrument.OrderBy(l => l.Channel));
            b.Add(End);
            return b;
        }

        /// <summary>Answer to `1G`: 11-14, 31, 32, the [online] value lines in file order, 7G (no channel 6).</summary>
        public List<ZivLine> OnlineBlock(int? fuelNumberFrom9G)
        {
            var b = new List<ZivLine>();
            b.AddRange(Instrument.Where(l => l.Channel >= 11 && l.Channel <= 14).OrderBy(l => l.Channel));
            b.AddRange(OnlineHeader.Where(l => l.Channel == 31));
            ZivLine fuelNr = OnlineHeader.FirstOrDefault(l => l.Channel == 32);
            if (fuelNr == null && fuelNumberFrom9G.HasValue)
                fuelNr = new ZivLine(32, 'G', fuelNumberFrom9G.Value.ToString(CultureInfo.InvariantCulture));
            if (fuelNr != null)
                b.Add(fuelNr);
            b.AddRange(OnlineValues);
            b.Add(End);
            return b;
        }

        /// <summary>
        /// Answer to `6G6` after a `9G`: 6G6; 11, 12, 13, 15-19; 24-27; 31, 33, 36, 38, 39 (header lines sorted by
        /// channel, [instrument] values overridden by [single]); per sub-block 20, 22, 23, values; 7G.
        /// </summary>
        public List<ZivLine> SingleBlock(DateTime now)
        {
            var header = new List<ZivLine>();
            header.AddRange(Instrument.Where(l => l.Channel != 14 && !SingleOverridden.Contains(l.Channel)));
            if (!SingleOverridden.Contains(31))
                header.AddRange(OnlineHeader.Where(l => l.Channel == 31));
            header.AddRange(SingleHeader);
            if (!SingleOverridden.Contains(21)) header.Add(new ZivLine(21, 'G', "")); // 21: new customer record, opens 24-39

            var b = new List<ZivLine> { Start("6") };
            b.AddRange(header.OrderBy(l => l.Channel)); // stable: keeps file order within a channel
            foreach (SubBlock sb in SubBlocks)
            {
                b.Add(new ZivLine(20, 'G', sb.Type.Length > 0 ? NormaliseNumber(sb.Type) : "1"));
                b.Add(new ZivLine(22, 'G', IsNow(sb.Time) ? now.ToString("HHmmss", CultureInfo.InvariantCulture) : sb.Time));
                b.Add(new ZivLine(23, 'G', IsNow(sb.Date) ? now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) : sb.Date));
                b.AddRange(sb.Lines);
            }
            b.Add(End);
            return b;
        }

        static bool IsNow(string s) =>
            s.Equals("now", StringComparison.OrdinalIgnoreCase) || s.Equals("today", StringComparison.OrdinalIgnoreCase);

        /// <summary>One-line summary for the log.</summary>
        public string Summary()
        {
            return Instrument.Count + " instrument lines, " + OnlineValues.Count + " online values, " +
                   (HasSingleSection ? SubBlocks.Count + " single-measurement sub-block(s)" : "no single measurement");
        }
    }
}
