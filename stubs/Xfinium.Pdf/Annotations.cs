// Stand-in for the commercial Xfinium.Pdf library: only the surface that
// src/A550-App/PdfWriter.cs uses, with the real PDF work handed to PDFsharp 6.
// This file: the annotation base types (namespace Xfinium.Pdf.Annotations) over
// PDFsharp annotation dictionaries.

using System;
using PdfSharp.Pdf;
using PdfReference = PdfSharp.Pdf.Advanced.PdfReference;
using Xfinium.Pdf.Graphics;

namespace Xfinium.Pdf.Annotations
{
    /// <summary>An annotation on a page, backed by a PDFsharp annotation dictionary.</summary>
    public abstract class PdfAnnotation
    {
        private const int HiddenFlag = 2;

        private bool hidden;

        internal PdfAnnotation()
        {
        }

        /// <summary>The PDFsharp annotation dictionary (in the document that owns the page).</summary>
        internal PdfDictionary Annot { get; set; }

        /// <summary>The page that shows this annotation.</summary>
        public Xfinium.Pdf.PdfPage Page { get; internal set; }

        /// <summary>Hidden flag (annotation flag bit 2); written to the file on save.</summary>
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }

        /// <summary>
        /// The annotation rectangle in page coordinates (points, origin top left).
        /// A new object each call: changing it does not move the annotation.
        /// </summary>
        public PdfVisualRectangle VisualRectangle
        {
            get
            {
                double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
                PdfArray r = Annot != null ? Annot.Elements.GetArray("/Rect") : null;
                if (r != null && r.Elements.Count >= 4)
                {
                    x1 = ToDouble(r.Elements[0]);
                    y1 = ToDouble(r.Elements[1]);
                    x2 = ToDouble(r.Elements[2]);
                    y2 = ToDouble(r.Elements[3]);
                }
                double left = Math.Min(x1, x2), right = Math.Max(x1, x2);
                double bottom = Math.Min(y1, y2), top = Math.Max(y1, y2);
                double pageLeft = 0, pageTop = 841.89;
                if (Page != null && Page.Ps != null)
                {
                    PdfRectangle mb = Page.Ps.MediaBox;
                    pageLeft = Math.Min(mb.X1, mb.X2);
                    pageTop = Math.Max(mb.Y1, mb.Y2);
                }
                return new PdfVisualRectangle(left - pageLeft, pageTop - top, right - left, top - bottom);
            }
        }

        /// <summary>Reads the /F flags into the properties.</summary>
        internal virtual void LoadFlags()
        {
            hidden = Annot != null && (Annot.Elements.GetInteger("/F") & HiddenFlag) != 0;
        }

        /// <summary>Writes the properties back into /F.</summary>
        internal virtual void SaveFlags()
        {
            if (Annot == null)
                return;
            int f = Annot.Elements.GetInteger("/F");
            int nf = hidden ? (f | HiddenFlag) : (f & ~HiddenFlag);
            if (nf != f || Annot.Elements["/F"] == null)
                Annot.Elements.SetInteger("/F", nf);
        }

        internal static double ToDouble(PdfItem item)
        {
            PdfReference reference = item as PdfReference;
            if (reference != null)
                item = reference.Value;
            PdfInteger i = item as PdfInteger;
            if (i != null)
                return i.Value;
            PdfReal d = item as PdfReal;
            if (d != null)
                return d.Value;
            PdfLongInteger l = item as PdfLongInteger;
            if (l != null)
                return l.Value;
            return 0;
        }
    }

    /// <summary>A widget annotation (the visible part of a form field).</summary>
    public abstract class PdfWidgetAnnotation : PdfAnnotation
    {
        internal PdfWidgetAnnotation()
        {
        }
    }
}
