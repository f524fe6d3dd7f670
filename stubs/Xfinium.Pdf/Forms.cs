// Stand-in for the commercial Xfinium.Pdf library: only the surface that
// src/A550-App/PdfWriter.cs uses, with the real PDF work handed to PDFsharp 6.
// This file: form fields and their widgets (namespace Xfinium.Pdf.Forms), read
// from and written back to the AcroForm dictionaries of a PDFsharp document.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using PdfSharp.Pdf;
using PdfReference = PdfSharp.Pdf.Advanced.PdfReference;
using Xfinium.Pdf.Annotations;
using Xfinium.Pdf.Graphics;

namespace Xfinium.Pdf.Forms
{
    /// <summary>The interactive form of a document.</summary>
    public class PdfDocumentForm
    {
        private readonly PdfFieldCollection fields = new PdfFieldCollection();

        internal PdfDocumentForm()
        {
        }

        /// <summary>All fields, in the order of the file's /AcroForm /Fields, then fields added with pages.</summary>
        public PdfFieldCollection Fields
        {
            get { return fields; }
        }
    }

    /// <summary>A read-only list of fields, by index or by full name.</summary>
    public class PdfFieldCollection : IEnumerable<PdfField>
    {
        internal readonly List<PdfField> Items = new List<PdfField>();

        internal PdfFieldCollection()
        {
        }

        internal PdfFieldCollection(IEnumerable<PdfField> items)
        {
            Items.AddRange(items);
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public PdfField this[int index]
        {
            get { return Items[index]; }
        }

        /// <summary>The field with this full name, or null.</summary>
        public PdfField this[string name]
        {
            get
            {
                foreach (PdfField f in Items)
                    if (f.Name == name)
                        return f;
                return null;
            }
        }

        public IEnumerator<PdfField> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    /// <summary>A form field. Its widgets show it on one or more pages.</summary>
    public class PdfField
    {
        private const int ReadOnlyFlag = 1;

        private readonly PdfFieldWidgetCollection widgets = new PdfFieldWidgetCollection();
        private string value;

        internal PdfField(string name, string fieldType)
        {
            Name = name;
            FieldType = fieldType;
        }

        /// <summary>Full (dotted) field name.</summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The field value. Setting it writes /V on save and, for text fields,
        /// draws the text into every widget's rectangle on its page.
        /// </summary>
        public string Value
        {
            get { return value; }
            set
            {
                this.value = value;
                ValueAssigned = true;
            }
        }

        /// <summary>Read-only flag (field flag bit 1), written on save.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>The widgets (never null), in page order.</summary>
        public PdfFieldWidgetCollection Widgets
        {
            get { return widgets; }
        }

        /// <summary>/FT of the field: "/Tx", "/Btn", "/Ch", "/Sig" or null.</summary>
        internal string FieldType { get; private set; }

        /// <summary>The terminal field dictionary in the owning document (null until saved for fields added with pages).</summary>
        internal PdfDictionary FieldDict { get; set; }

        internal bool ValueAssigned { get; private set; }

        /// <summary>/Ff as read from the file (inherited value included).</summary>
        internal int Flags { get; private set; }

        internal void LoadFromDictionary(PdfDictionary dict, int inheritedFlags)
        {
            Flags = inheritedFlags;
            ReadOnly = (inheritedFlags & ReadOnlyFlag) != 0;
            PdfItem v = dict != null ? dict.Elements["/V"] : null;
            PdfReference r = v as PdfReference;
            if (r != null)
                v = r.Value;
            PdfString s = v as PdfString;
            value = s != null ? s.Value : null;
            ValueAssigned = false;
        }

        internal void TakeValueFrom(PdfField other)
        {
            if (other != null && other.ValueAssigned && !ValueAssigned)
                Value = other.Value;
        }

        internal int ApplyFlags(int flags)
        {
            return ReadOnly ? (flags | ReadOnlyFlag) : (flags & ~ReadOnlyFlag);
        }

        internal virtual PdfFieldWidget CreateWidget()
        {
            return new PdfFieldWidget();
        }

        internal static PdfField Create(string name, string fieldType)
        {
            if (fieldType == "/Tx")
                return new PdfTextBoxField(name);
            return new PdfField(name, fieldType);
        }
    }

    /// <summary>A text field.</summary>
    public class PdfTextBoxField : PdfField
    {
        internal PdfTextBoxField(string name)
            : base(name, "/Tx")
        {
        }

        internal override PdfFieldWidget CreateWidget()
        {
            return new PdfTextBoxWidget();
        }
    }

    /// <summary>The widgets of a field.</summary>
    public class PdfFieldWidgetCollection : IEnumerable<PdfFieldWidget>
    {
        internal readonly List<PdfFieldWidget> Items = new List<PdfFieldWidget>();

        internal PdfFieldWidgetCollection()
        {
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public PdfFieldWidget this[int index]
        {
            get { return Items[index]; }
        }

        public IEnumerator<PdfFieldWidget> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    /// <summary>
    /// A widget of a field. Font and text colour come from the /DA string; the
    /// same font object is returned every time, so changing its Size sticks.
    /// </summary>
    public class PdfFieldWidget : PdfWidgetAnnotation
    {
        private PdfFont font;
        private PdfColor textColor;
        private PdfStringHorizontalAlign align;
        private string loadedDA;
        private int loadedQ;

        internal PdfFieldWidget()
        {
        }

        /// <summary>The field value last drawn into the page for this widget.</summary>
        internal string DrawnValue { get; set; }

        /// <summary>The field this widget belongs to.</summary>
        public PdfField Field { get; internal set; }

        /// <summary>The font of the widget's text (from /DA); never null after loading.</summary>
        public PdfFont Font
        {
            get { return font; }
            set { font = value; }
        }

        internal PdfColor TextColorInternal
        {
            get { return textColor; }
            set { textColor = value; }
        }

        internal PdfStringHorizontalAlign AlignInternal
        {
            get { return align; }
            set { align = value; }
        }

        /// <summary>
        /// Binds the widget to its dictionary and page and parses its default appearance.
        /// </summary>
        internal void Bind(PdfDictionary annot, Xfinium.Pdf.PdfPage page, PdfField field, string da, int q, PdfDictionary drFonts)
        {
            Annot = annot;
            Page = page;
            Field = field;
            LoadFlags();
            loadedDA = da ?? string.Empty;
            loadedQ = q;
            align = q == 1 ? PdfStringHorizontalAlign.Center : q == 2 ? PdfStringHorizontalAlign.Right : PdfStringHorizontalAlign.Left;
            ParseDA(loadedDA, drFonts, out font, out textColor);
        }

        /// <summary>The /DA string for the current font and colour.</summary>
        internal string CurrentDA(out PdfStandardFont standardFont)
        {
            standardFont = font as PdfStandardFont;
            string name = standardFont != null ? standardFont.AcroFormResourceName : "Helv";
            double size = font != null ? font.Size : 0;
            return "/" + name + " " + Num(size) + " Tf " + ColorOperator(textColor);
        }

        /// <summary>True when the font or colour differs from the /DA read from the file.</summary>
        internal bool AppearanceChanged(PdfDictionary drFonts)
        {
            PdfFont f;
            PdfColor c;
            ParseDA(loadedDA, drFonts, out f, out c);
            PdfStandardFont a = f as PdfStandardFont;
            PdfStandardFont b = font as PdfStandardFont;
            if (a == null || b == null)
                return !ReferenceEquals(f, font);
            return a.Face != b.Face || a.Size != b.Size || ColorOperator(c) != ColorOperator(textColor);
        }

        internal bool AlignChanged
        {
            get
            {
                int q = align == PdfStringHorizontalAlign.Center ? 1 : align == PdfStringHorizontalAlign.Right ? 2 : 0;
                return q != loadedQ;
            }
        }

        internal int AlignQ
        {
            get { return align == PdfStringHorizontalAlign.Center ? 1 : align == PdfStringHorizontalAlign.Right ? 2 : 0; }
        }

        /// <summary>Remembers the written /DA as the new baseline.</summary>
        internal void MarkSaved(string da)
        {
            loadedDA = da;
        }

        /// <summary>Remembers the written /Q as the new baseline.</summary>
        internal void MarkAlignSaved()
        {
            loadedQ = AlignQ;
        }

        /// <summary>The /DA string as read (or last written).</summary>
        internal string LoadedDA
        {
            get { return loadedDA; }
        }

        private static void ParseDA(string da, PdfDictionary drFonts, out PdfFont font, out PdfColor color)
        {
            string fontName = "Helv";
            double size = 0;
            color = new PdfRgbColor(0, 0, 0);
            string[] tokens = (da ?? string.Empty).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                string op = tokens[i];
                if (op == "Tf" && i >= 2)
                {
                    fontName = tokens[i - 2].TrimStart('/');
                    size = ParseNum(tokens[i - 1]);
                }
                else if (op == "g" && i >= 1)
                {
                    byte gray = ToByte(ParseNum(tokens[i - 1]));
                    color = new PdfRgbColor(gray, gray, gray);
                }
                else if (op == "rg" && i >= 3)
                {
                    color = new PdfRgbColor(ToByte(ParseNum(tokens[i - 3])), ToByte(ParseNum(tokens[i - 2])), ToByte(ParseNum(tokens[i - 1])));
                }
                else if (op == "k" && i >= 4)
                {
                    double c = ParseNum(tokens[i - 4]), m = ParseNum(tokens[i - 3]), y = ParseNum(tokens[i - 2]), k = ParseNum(tokens[i - 1]);
                    color = new PdfRgbColor(ToByte((1 - c) * (1 - k)), ToByte((1 - m) * (1 - k)), ToByte((1 - y) * (1 - k)));
                }
            }
            string baseFont = null;
            if (drFonts != null)
            {
                PdfDictionary fd = drFonts.Elements.GetDictionary("/" + fontName);
                if (fd != null)
                    baseFont = fd.Elements.GetName("/BaseFont");
            }
            font = new PdfStandardFont(PdfStandardFont.FaceFromName(string.IsNullOrEmpty(baseFont) ? fontName : baseFont), size);
        }

        private static string ColorOperator(PdfColor color)
        {
            PdfRgbColor c = color as PdfRgbColor;
            if (c == null)
                return "0 g";
            if (c.R == c.G && c.G == c.B)
                return Num(c.R / 255.0) + " g";
            return Num(c.R / 255.0) + " " + Num(c.G / 255.0) + " " + Num(c.B / 255.0) + " rg";
        }

        private static double ParseNum(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        private static byte ToByte(double v)
        {
            if (v <= 0)
                return 0;
            if (v >= 1)
                return 255;
            return (byte)Math.Round(v * 255);
        }

        private static string Num(double d)
        {
            return Math.Round(d, 3).ToString("0.###", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A widget of a text field.</summary>
    public class PdfTextBoxWidget : PdfFieldWidget
    {
        internal PdfTextBoxWidget()
        {
        }

        /// <summary>Text colour (from /DA).</summary>
        public PdfColor TextColor
        {
            get { return TextColorInternal; }
            set { TextColorInternal = value; }
        }

        /// <summary>Horizontal alignment of the text (from /Q).</summary>
        public PdfStringHorizontalAlign Align
        {
            get { return AlignInternal; }
            set { AlignInternal = value; }
        }
    }
}
