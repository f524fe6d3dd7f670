// Stand-in for the commercial Xfinium.Pdf library: only the surface that
// src/A550-App/PdfWriter.cs uses, with the real PDF work handed to PDFsharp 6.
// This file: the font resolver PDFsharp needs on Linux/Android, which maps every
// requested face (Helvetica, Arial, Times, Courier, ...) onto TrueType files
// found on the machine (DejaVu first, then Liberation, Roboto, Droid, ...).

using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Fonts;

namespace Xfinium
{
    /// <summary>
    /// Font resolver for PDFsharp. Family names are sorted into sans, serif and
    /// monospaced; each is served by the first font file found on the machine.
    /// Missing bold/italic files are simulated by PDFsharp.
    /// </summary>
    public sealed class StandInFontResolver : IFontResolver
    {
        private const string FacePrefix = "XfiniumStandIn-";

        private static readonly object sync = new object();
        private static bool registered;
        private static Dictionary<string, string> fileIndex;
        private static readonly Dictionary<string, byte[]> fontData = new Dictionary<string, byte[]>();

        // Candidate file names, best first, for: sans / serif / mono x regular / bold / italic / bold italic.
        private static readonly string[][] SansFiles =
        {
            new[] { "DejaVuSans.ttf", "LiberationSans-Regular.ttf", "Roboto-Regular.ttf", "DroidSans.ttf", "FreeSans.ttf", "NotoSans-Regular.ttf", "Arial.ttf", "arial.ttf" },
            new[] { "DejaVuSans-Bold.ttf", "LiberationSans-Bold.ttf", "Roboto-Bold.ttf", "DroidSans-Bold.ttf", "FreeSansBold.ttf", "NotoSans-Bold.ttf", "Arial Bold.ttf", "arialbd.ttf" },
            new[] { "DejaVuSans-Oblique.ttf", "LiberationSans-Italic.ttf", "Roboto-Italic.ttf", "FreeSansOblique.ttf", "NotoSans-Italic.ttf", "Arial Italic.ttf", "ariali.ttf" },
            new[] { "DejaVuSans-BoldOblique.ttf", "LiberationSans-BoldItalic.ttf", "Roboto-BoldItalic.ttf", "FreeSansBoldOblique.ttf", "NotoSans-BoldItalic.ttf", "Arial Bold Italic.ttf", "arialbi.ttf" },
        };
        private static readonly string[][] SerifFiles =
        {
            new[] { "DejaVuSerif.ttf", "LiberationSerif-Regular.ttf", "NotoSerif-Regular.ttf", "DroidSerif-Regular.ttf", "FreeSerif.ttf", "times.ttf" },
            new[] { "DejaVuSerif-Bold.ttf", "LiberationSerif-Bold.ttf", "NotoSerif-Bold.ttf", "DroidSerif-Bold.ttf", "FreeSerifBold.ttf", "timesbd.ttf" },
            new[] { "DejaVuSerif-Italic.ttf", "LiberationSerif-Italic.ttf", "NotoSerif-Italic.ttf", "DroidSerif-Italic.ttf", "FreeSerifItalic.ttf", "timesi.ttf" },
            new[] { "DejaVuSerif-BoldItalic.ttf", "LiberationSerif-BoldItalic.ttf", "NotoSerif-BoldItalic.ttf", "DroidSerif-BoldItalic.ttf", "FreeSerifBoldItalic.ttf", "timesbi.ttf" },
        };
        private static readonly string[][] MonoFiles =
        {
            new[] { "DejaVuSansMono.ttf", "LiberationMono-Regular.ttf", "DroidSansMono.ttf", "CutiveMono.ttf", "FreeMono.ttf", "cour.ttf" },
            new[] { "DejaVuSansMono-Bold.ttf", "LiberationMono-Bold.ttf", "FreeMonoBold.ttf", "courbd.ttf" },
            new[] { "DejaVuSansMono-Oblique.ttf", "LiberationMono-Italic.ttf", "FreeMonoOblique.ttf", "couri.ttf" },
            new[] { "DejaVuSansMono-BoldOblique.ttf", "LiberationMono-BoldItalic.ttf", "FreeMonoBoldOblique.ttf", "courbi.ttf" },
        };

        private static readonly string[] FontDirectories =
        {
            "/usr/share/fonts",
            "/usr/local/share/fonts",
            "/system/fonts",
            "/Library/Fonts",
            "/System/Library/Fonts",
        };

        /// <summary>
        /// Installs this resolver as PDFsharp's font resolver (or as the fallback
        /// resolver when another one is already installed). Safe to call many times.
        /// </summary>
        public static void Register()
        {
            lock (sync)
            {
                if (registered)
                    return;
                registered = true;
                try
                {
                    if (GlobalFontSettings.FontResolver == null)
                        GlobalFontSettings.FontResolver = new StandInFontResolver();
                    else if (!(GlobalFontSettings.FontResolver is StandInFontResolver)
                             && GlobalFontSettings.FallbackFontResolver == null)
                        GlobalFontSettings.FallbackFontResolver = new StandInFontResolver();
                }
                catch (InvalidOperationException)
                {
                    // Fonts were already used with another resolver; keep that one.
                }
            }
        }

        /// <inheritdoc />
        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            string kind = Classify(familyName);
            int wanted = (bold ? 1 : 0) + (italic ? 2 : 0);
            // Try the exact style first, then drop italic, then bold, and let PDFsharp simulate.
            int[] tries = { wanted, wanted & 1, wanted & 2, 0 };
            foreach (int style in tries)
            {
                string path = FindFile(kind, style);
                if (path == null)
                    continue;
                bool simulateBold = bold && (style & 1) == 0;
                bool simulateItalic = italic && (style & 2) == 0;
                return new FontResolverInfo(FacePrefix + kind + "-" + style, simulateBold, simulateItalic);
            }
            if (kind != "sans")
                return ResolveTypeface("sans", bold, italic);
            return null;
        }

        /// <inheritdoc />
        public byte[] GetFont(string faceName)
        {
            lock (sync)
            {
                byte[] data;
                if (fontData.TryGetValue(faceName, out data))
                    return data;
                if (faceName == null || !faceName.StartsWith(FacePrefix, StringComparison.Ordinal))
                    return null;
                string[] parts = faceName.Substring(FacePrefix.Length).Split('-');
                int style;
                if (parts.Length != 2 || !int.TryParse(parts[1], out style))
                    return null;
                string path = FindFile(parts[0], style);
                if (path == null)
                    return null;
                data = File.ReadAllBytes(path);
                fontData[faceName] = data;
                return data;
            }
        }

        private static string Classify(string familyName)
        {
            string f = (familyName ?? string.Empty).ToLowerInvariant();
            if (f.Contains("mono") || f.Contains("courier") || f.Contains("consol"))
                return "mono";
            if (f.Contains("serif") && !f.Contains("sans"))
                return "serif";
            if (f.Contains("times") || f.Contains("roman") || f.Contains("georgia") || f.Contains("garamond"))
                return "serif";
            return "sans";
        }

        private static string FindFile(string kind, int style)
        {
            string[][] table = kind == "mono" ? MonoFiles : kind == "serif" ? SerifFiles : SansFiles;
            if (style < 0 || style > 3)
                return null;
            Dictionary<string, string> index = GetFileIndex();
            foreach (string name in table[style])
            {
                string path;
                if (index.TryGetValue(name.ToLowerInvariant(), out path))
                    return path;
            }
            return null;
        }

        private static Dictionary<string, string> GetFileIndex()
        {
            lock (sync)
            {
                if (fileIndex != null)
                    return fileIndex;
                var index = new Dictionary<string, string>(StringComparer.Ordinal);
                var dirs = new List<string>(FontDirectories);
                string home = System.Environment.GetEnvironmentVariable("HOME");
                if (!string.IsNullOrEmpty(home))
                {
                    dirs.Add(System.IO.Path.Combine(home, ".fonts"));
                    dirs.Add(System.IO.Path.Combine(home, ".local", "share", "fonts"));
                }
                string windir = System.Environment.GetEnvironmentVariable("WINDIR");
                if (!string.IsNullOrEmpty(windir))
                    dirs.Add(System.IO.Path.Combine(windir, "Fonts"));
                foreach (string dir in dirs)
                    AddDirectory(index, dir, 0);
                fileIndex = index;
                return index;
            }
        }

        private static void AddDirectory(Dictionary<string, string> index, string dir, int depth)
        {
            if (depth > 6 || !Directory.Exists(dir))
                return;
            try
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    string key = System.IO.Path.GetFileName(file).ToLowerInvariant();
                    if ((key.EndsWith(".ttf") || key.EndsWith(".otf")) && !index.ContainsKey(key))
                        index[key] = file;
                }
                foreach (string sub in Directory.GetDirectories(dir))
                    AddDirectory(index, sub, depth + 1);
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }
        }
    }
}
