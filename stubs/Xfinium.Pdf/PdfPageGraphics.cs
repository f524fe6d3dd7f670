// Stand-in for the commercial Xfinium.Pdf library: only the surface that
// src/A550-App/PdfWriter.cs uses, with the real PDF work handed to PDFsharp 6.
// This file: page drawing. Each call is recorded with its arguments as they are
// at the time of the call (font size, colour, position) and played onto the page
// with PDFsharp's XGraphics when the document is saved. Coordinates are points
// with the origin at the top left and y downwards, as in XGraphics.

using System;
using System.Collections.Generic;
using System.Text;
using PdfSharp.Drawing;

namespace Xfinium.Pdf.Graphics
{
    /// <summary>The drawing surface of one page.</summary>
    public class PdfPageGraphics
    {
        private readonly List<Action<XGraphics>> operations = new List<Action<XGraphics>>();

        internal PdfPageGraphics()
        {
        }

        internal bool HasOperations
        {
            get { return operations.Count > 0; }
        }

        /// <summary>Draws the recorded operations and forgets them.</summary>
        internal void Replay(XGraphics gfx)
        {
            foreach (Action<XGraphics> op in operations)
                op(gfx);
            operations.Clear();
        }

        /// <summary>
        /// Draws a string. With layout Width/Height 0 the alignments are relative to
        /// (X, Y); otherwise the string is aligned inside the box (no wrapping; lines
        /// are split at line breaks).
        /// </summary>
        public void DrawString(string text, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout)
        {
            if (appearance == null)
                throw new ArgumentNullException("appearance");
            if (layout == null)
                throw new ArgumentNullException("layout");
            if (string.IsNullOrEmpty(text))
                return;
            TextSpec spec = TextSpec.From(appearance.Font, appearance.Brush, appearance.Pen);
            if (spec == null)
                return;
            double x = layout.X, y = layout.Y, w = layout.Width, h = layout.Height;
            PdfStringHorizontalAlign ha = layout.HorizontalAlign;
            PdfStringVerticalAlign va = layout.VerticalAlign;
            operations.Add(g => DrawText(g, text, spec, x, y, w, h, ha, va));
        }

        /// <summary>Draws a string with its top left corner at (x, y).</summary>
        public void DrawString(string text, PdfFont font, PdfBrush brush, double x, double y)
        {
            if (string.IsNullOrEmpty(text))
                return;
            TextSpec spec = TextSpec.From(font, brush, null);
            if (spec == null)
                return;
            operations.Add(g => DrawText(g, text, spec, x, y, 0, 0, PdfStringHorizontalAlign.Left, PdfStringVerticalAlign.Top));
        }

        /// <summary>Draws a line.</summary>
        public void DrawLine(PdfPen pen, double x1, double y1, double x2, double y2)
        {
            if (pen == null)
                throw new ArgumentNullException("pen");
            XPen xpen = pen.ToXPen();
            operations.Add(g => g.DrawLine(xpen, x1, y1, x2, y2));
        }

        /// <summary>Fills an ellipse inside the box.</summary>
        public void DrawEllipse(PdfBrush brush, double x, double y, double width, double height)
        {
            if (brush == null)
                throw new ArgumentNullException("brush");
            XBrush xbrush = brush.ToXBrush();
            operations.Add(g => g.DrawEllipse(xbrush, x, y, width, height));
        }

        /// <summary>Draws an image scaled into the box.</summary>
        public void DrawImage(PdfImage image, double x, double y, double width, double height)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            XImage ximage = image.XImage;
            operations.Add(g => g.DrawImage(ximage, x, y, width, height));
        }

        /// <summary>
        /// Draws a barcode with its top left corner at (x, y). QR codes are not encoded
        /// by this stand-in: an empty frame with the three corner marks is drawn instead,
        /// sized for the amount of data.
        /// </summary>
        public void DrawBarcode(PdfBarcode barcode, double x, double y)
        {
            if (barcode == null)
                throw new ArgumentNullException("barcode");
            PdfQrBarcode qr = barcode as PdfQrBarcode;
            double mx = qr != null && qr.XDimension > 0 ? qr.XDimension : 1;
            double my = qr != null && qr.YDimension > 0 ? qr.YDimension : 1;
            int bytes = Encoding.UTF8.GetByteCount(barcode.Data ?? string.Empty);
            // Versions 1..40 have 21..177 modules; grow by one version per 16 bytes of data.
            int modules = Math.Min(177, 21 + 4 * ((bytes + 15) / 16));
            operations.Add(g => DrawQrPlaceholder(g, x, y, modules, mx, my));
        }

        private static void DrawQrPlaceholder(XGraphics g, double x, double y, int modules, double mx, double my)
        {
            XPen pen = new XPen(XColors.Black, Math.Min(mx, my) * 0.5);
            g.DrawRectangle(pen, x, y, modules * mx, modules * my);
            double[,] corners = { { 0, 0 }, { modules - 7, 0 }, { 0, modules - 7 } };
            for (int i = 0; i < 3; i++)
            {
                double cx = x + corners[i, 0] * mx, cy = y + corners[i, 1] * my;
                g.DrawRectangle(pen, cx + 0.5 * mx, cy + 0.5 * my, 6 * mx, 6 * my);
                g.DrawRectangle(XBrushes.Black, cx + 2 * mx, cy + 2 * my, 3 * mx, 3 * my);
            }
        }

        /// <summary>Draws text lines aligned to a point (w/h = 0) or inside a box.</summary>
        internal static void DrawText(XGraphics g, string text, TextSpec spec, double x, double y, double w, double h,
                                      PdfStringHorizontalAlign ha, PdfStringVerticalAlign va)
        {
            XFont font = spec.CreateXFont();
            XBrush brush = new XSolidBrush(spec.Color);
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            double lineHeight = font.GetHeight();
            double total = lineHeight * lines.Length;
            double top;
            switch (va)
            {
                case PdfStringVerticalAlign.Middle:
                    top = y + (h - total) / 2;
                    break;
                case PdfStringVerticalAlign.Bottom:
                    top = y + h - total;
                    break;
                default:
                    top = y;
                    break;
            }
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (line.Length == 0)
                    continue;
                double width = g.MeasureString(line, font).Width;
                double left;
                switch (ha)
                {
                    case PdfStringHorizontalAlign.Center:
                        left = x + (w - width) / 2;
                        break;
                    case PdfStringHorizontalAlign.Right:
                        left = x + w - width;
                        break;
                    default:
                        left = x;
                        break;
                }
                g.DrawString(line, font, brush, left, top + i * lineHeight, XStringFormats.TopLeft);
            }
        }
    }

    /// <summary>Font and colour of a text drawing, frozen at the time of the call.</summary>
    internal sealed class TextSpec
    {
        public string Family;
        public XFontStyleEx Style;
        public double Size;
        public XColor Color;

        public XFont CreateXFont()
        {
            return PdfFont.MakeXFont(Family, Style, Size);
        }

        /// <summary>Null when there is nothing to paint with (no brush and no pen).</summary>
        public static TextSpec From(PdfFont font, PdfBrush brush, PdfPen pen)
        {
            if (font == null)
                font = new PdfStandardFont();
            PdfColor color = brush != null ? brush.Color : pen != null ? pen.Color : null;
            if (brush == null && pen == null)
                return null;
            TextSpec spec = new TextSpec();
            font.GetFace(out spec.Family, out spec.Style);
            spec.Size = font.Size;
            spec.Color = color != null ? color.ToXColor() : XColors.Black;
            return spec;
        }
    }
}
