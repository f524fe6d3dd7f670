// Stand-in for the commercial Xfinium.Pdf library: only the surface that
// src/A550-App/PdfWriter.cs uses, with the real PDF work handed to PDFsharp 6.
// This file: colours, brushes, pens, fonts, string options, geometry and images
// of namespace Xfinium.Pdf.Graphics, each mapped onto its PDFsharp counterpart.

using System;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Xfinium.Pdf.Graphics
{
    /// <summary>A colour (base type).</summary>
    public abstract class PdfColor
    {
        internal abstract XColor ToXColor();
    }

    /// <summary>An RGB colour, channels 0..255.</summary>
    public class PdfRgbColor : PdfColor
    {
        public PdfRgbColor(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static PdfRgbColor Black { get { return new PdfRgbColor(0, 0, 0); } }
        public static PdfRgbColor Beige { get { return new PdfRgbColor(245, 245, 220); } }
        public static PdfRgbColor BlueViolet { get { return new PdfRgbColor(138, 43, 226); } }

        internal override XColor ToXColor()
        {
            return XColor.FromArgb(R, G, B);
        }
    }

    /// <summary>A solid brush; black when made without a colour.</summary>
    public class PdfBrush
    {
        public PdfBrush()
            : this(PdfRgbColor.Black)
        {
        }

        public PdfBrush(PdfColor color)
        {
            Color = color;
        }

        public PdfColor Color { get; set; }

        internal XBrush ToXBrush()
        {
            return new XSolidBrush(Color != null ? Color.ToXColor() : XColors.Black);
        }
    }

    /// <summary>A pen; width 0 is the thinnest line the device can show.</summary>
    public class PdfPen
    {
        public PdfPen(PdfColor color, double width)
        {
            Color = color;
            Width = width;
        }

        public PdfColor Color { get; set; }
        public double Width { get; set; }

        internal XPen ToXPen()
        {
            return new XPen(Color != null ? Color.ToXColor() : XColors.Black, Width < 0 ? 0 : Width);
        }
    }

    /// <summary>The 14 standard PDF fonts.</summary>
    public enum PdfStandardFontFace
    {
        Helvetica,
        HelveticaBold,
        HelveticaItalic,
        HelveticaBoldItalic,
        TimesRoman,
        TimesBold,
        TimesItalic,
        TimesBoldItalic,
        Courier,
        CourierBold,
        CourierItalic,
        CourierBoldItalic,
        Symbol,
        ZapfDingbats,
    }

    /// <summary>A font (base type). <see cref="Size"/> is in points.</summary>
    public abstract class PdfFont
    {
        public double Size { get; set; }

        /// <summary>Font family name and style handed to PDFsharp.</summary>
        internal abstract void GetFace(out string family, out XFontStyleEx style);

        /// <summary>Makes the PDFsharp font for a given size (the size is taken at the time of the call).</summary>
        internal static XFont MakeXFont(string family, XFontStyleEx style, double size)
        {
            Xfinium.StandInFontResolver.Register();
            if (!(size > 0))
                size = 12;
            return new XFont(family, size, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
        }
    }

    /// <summary>One of the 14 standard PDF fonts (drawn with a metric-compatible TrueType font).</summary>
    public class PdfStandardFont : PdfFont
    {
        /// <summary>Helvetica, 12 points.</summary>
        public PdfStandardFont()
            : this(PdfStandardFontFace.Helvetica, 12)
        {
        }

        public PdfStandardFont(PdfStandardFontFace face, double size)
        {
            Face = face;
            Size = size;
        }

        public PdfStandardFontFace Face { get; set; }

        internal override void GetFace(out string family, out XFontStyleEx style)
        {
            switch (Face)
            {
                case PdfStandardFontFace.TimesRoman:
                case PdfStandardFontFace.TimesBold:
                case PdfStandardFontFace.TimesItalic:
                case PdfStandardFontFace.TimesBoldItalic:
                    family = "Times";
                    break;
                case PdfStandardFontFace.Courier:
                case PdfStandardFontFace.CourierBold:
                case PdfStandardFontFace.CourierItalic:
                case PdfStandardFontFace.CourierBoldItalic:
                    family = "Courier";
                    break;
                default:
                    family = "Helvetica";
                    break;
            }
            bool bold = Face == PdfStandardFontFace.HelveticaBold || Face == PdfStandardFontFace.HelveticaBoldItalic
                        || Face == PdfStandardFontFace.TimesBold || Face == PdfStandardFontFace.TimesBoldItalic
                        || Face == PdfStandardFontFace.CourierBold || Face == PdfStandardFontFace.CourierBoldItalic;
            bool italic = Face == PdfStandardFontFace.HelveticaItalic || Face == PdfStandardFontFace.HelveticaBoldItalic
                          || Face == PdfStandardFontFace.TimesItalic || Face == PdfStandardFontFace.TimesBoldItalic
                          || Face == PdfStandardFontFace.CourierItalic || Face == PdfStandardFontFace.CourierBoldItalic;
            style = bold ? (italic ? XFontStyleEx.BoldItalic : XFontStyleEx.Bold)
                         : (italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
        }

        /// <summary>Resource name used in a form field's /DA string for this face.</summary>
        internal string AcroFormResourceName
        {
            get
            {
                switch (Face)
                {
                    case PdfStandardFontFace.HelveticaBold: return "HeBo";
                    case PdfStandardFontFace.HelveticaItalic: return "HeOb";
                    case PdfStandardFontFace.HelveticaBoldItalic: return "HeBO";
                    case PdfStandardFontFace.TimesRoman: return "TiRo";
                    case PdfStandardFontFace.TimesBold: return "TiBo";
                    case PdfStandardFontFace.TimesItalic: return "TiIt";
                    case PdfStandardFontFace.TimesBoldItalic: return "TiBI";
                    case PdfStandardFontFace.Courier: return "Cour";
                    case PdfStandardFontFace.CourierBold: return "CoBo";
                    case PdfStandardFontFace.CourierItalic: return "CoOb";
                    case PdfStandardFontFace.CourierBoldItalic: return "CoBO";
                    case PdfStandardFontFace.Symbol: return "Symb";
                    case PdfStandardFontFace.ZapfDingbats: return "ZaDb";
                    default: return "Helv";
                }
            }
        }

        /// <summary>PostScript name of the standard font, for a /DR font dictionary.</summary>
        internal string BaseFontName
        {
            get
            {
                switch (Face)
                {
                    case PdfStandardFontFace.HelveticaBold: return "Helvetica-Bold";
                    case PdfStandardFontFace.HelveticaItalic: return "Helvetica-Oblique";
                    case PdfStandardFontFace.HelveticaBoldItalic: return "Helvetica-BoldOblique";
                    case PdfStandardFontFace.TimesRoman: return "Times-Roman";
                    case PdfStandardFontFace.TimesBold: return "Times-Bold";
                    case PdfStandardFontFace.TimesItalic: return "Times-Italic";
                    case PdfStandardFontFace.TimesBoldItalic: return "Times-BoldItalic";
                    case PdfStandardFontFace.Courier: return "Courier";
                    case PdfStandardFontFace.CourierBold: return "Courier-Bold";
                    case PdfStandardFontFace.CourierItalic: return "Courier-Oblique";
                    case PdfStandardFontFace.CourierBoldItalic: return "Courier-BoldOblique";
                    case PdfStandardFontFace.Symbol: return "Symbol";
                    case PdfStandardFontFace.ZapfDingbats: return "ZapfDingbats";
                    default: return "Helvetica";
                }
            }
        }

        /// <summary>Maps a /BaseFont name or a /DA resource name onto a standard face.</summary>
        internal static PdfStandardFontFace FaceFromName(string name)
        {
            string n = (name ?? string.Empty).TrimStart('/');
            switch (n)
            {
                case "HeBo": return PdfStandardFontFace.HelveticaBold;
                case "HeOb": return PdfStandardFontFace.HelveticaItalic;
                case "HeBO": return PdfStandardFontFace.HelveticaBoldItalic;
                case "TiRo": return PdfStandardFontFace.TimesRoman;
                case "TiBo": return PdfStandardFontFace.TimesBold;
                case "TiIt": return PdfStandardFontFace.TimesItalic;
                case "TiBI": return PdfStandardFontFace.TimesBoldItalic;
                case "Cour": return PdfStandardFontFace.Courier;
                case "CoBo": return PdfStandardFontFace.CourierBold;
                case "CoOb": return PdfStandardFontFace.CourierItalic;
                case "CoBO": return PdfStandardFontFace.CourierBoldItalic;
                case "Symb": return PdfStandardFontFace.Symbol;
                case "ZaDb": return PdfStandardFontFace.ZapfDingbats;
            }
            string l = n.ToLowerInvariant();
            bool bold = l.Contains("bold") || l.Contains("black") || l.Contains("heavy");
            bool italic = l.Contains("italic") || l.Contains("oblique");
            if (l.Contains("times") || (l.Contains("serif") && !l.Contains("sans")))
                return bold ? (italic ? PdfStandardFontFace.TimesBoldItalic : PdfStandardFontFace.TimesBold)
                            : (italic ? PdfStandardFontFace.TimesItalic : PdfStandardFontFace.TimesRoman);
            if (l.Contains("courier") || l.Contains("mono"))
                return bold ? (italic ? PdfStandardFontFace.CourierBoldItalic : PdfStandardFontFace.CourierBold)
                            : (italic ? PdfStandardFontFace.CourierItalic : PdfStandardFontFace.Courier);
            return bold ? (italic ? PdfStandardFontFace.HelveticaBoldItalic : PdfStandardFontFace.HelveticaBold)
                        : (italic ? PdfStandardFontFace.HelveticaItalic : PdfStandardFontFace.Helvetica);
        }
    }

    /// <summary>How a string is painted: font, optional outline pen, fill brush.</summary>
    public class PdfStringAppearanceOptions
    {
        public PdfStringAppearanceOptions(PdfFont font, PdfPen pen, PdfBrush brush)
        {
            Font = font;
            Pen = pen;
            Brush = brush;
        }

        public PdfFont Font { get; set; }
        public PdfPen Pen { get; set; }
        public PdfBrush Brush { get; set; }
    }

    public enum PdfStringHorizontalAlign
    {
        Left,
        Center,
        Right,
        Justified,
    }

    public enum PdfStringVerticalAlign
    {
        Top,
        Middle,
        Bottom,
    }

    /// <summary>
    /// Where a string goes. With Width/Height 0 the alignment is relative to the
    /// point (X, Y); otherwise the string is aligned inside the box.
    /// </summary>
    public class PdfStringLayoutOptions
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public PdfStringHorizontalAlign HorizontalAlign { get; set; }
        public PdfStringVerticalAlign VerticalAlign { get; set; }
    }

    /// <summary>A point in page coordinates (points, origin top left).</summary>
    public class PdfPoint
    {
        public PdfPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>A rectangle in page coordinates (points, origin top left, y downwards).</summary>
    public class PdfVisualRectangle
    {
        public PdfVisualRectangle(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    /// <summary>An image (base type); Width and Height are in pixels.</summary>
    public abstract class PdfImage
    {
        internal XImage XImage;

        public int Width { get; protected set; }
        public int Height { get; protected set; }
    }

    /// <summary>A PNG image loaded from a file.</summary>
    public class PdfPngImage : PdfImage
    {
        public PdfPngImage(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            byte[] data = File.ReadAllBytes(fileName);
            XImage = XImage.FromStream(new MemoryStream(data, false));
            Width = XImage.PixelWidth;
            Height = XImage.PixelHeight;
        }
    }

    /// <summary>A barcode (base type).</summary>
    public abstract class PdfBarcode
    {
        public string Data { get; set; }
    }

    public enum PdfQrBarcodeCharacterSet
    {
        Iso88591,
        Utf8,
    }

    public enum PdfQrBarcodeErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H,
    }

    /// <summary>
    /// QR code settings. No QR encoder is available here: the stand-in draws an empty
    /// framed square of the size a QR code of that many modules would take.
    /// </summary>
    public class PdfQrBarcode : PdfBarcode
    {
        public PdfQrBarcode()
        {
            XDimension = 1;
            YDimension = 1;
            ErrorCorrectionLevel = PdfQrBarcodeErrorCorrectionLevel.M;
            CharacterSet = PdfQrBarcodeCharacterSet.Iso88591;
        }

        public PdfQrBarcodeCharacterSet CharacterSet { get; set; }
        public PdfQrBarcodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }
        /// <summary>Module width in points.</summary>
        public double XDimension { get; set; }
        /// <summary>Module height in points.</summary>
        public double YDimension { get; set; }
    }
}
