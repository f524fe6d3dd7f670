// Stand-in for the commercial Xfinium.Pdf library: only the surface that
// src/A550-App/PdfWriter.cs uses, with the real PDF work handed to PDFsharp 6.
// This file: the document, its pages and the page collection (namespace
// Xfinium.Pdf), over a PDFsharp PdfDocument opened for modification.

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;
using Xfinium.Pdf.Forms;
using Xfinium.Pdf.Graphics;
using PsArray = PdfSharp.Pdf.PdfArray;
using PsDictionary = PdfSharp.Pdf.PdfDictionary;
using PsDocument = PdfSharp.Pdf.PdfDocument;
using PsItem = PdfSharp.Pdf.PdfItem;
using PsPage = PdfSharp.Pdf.PdfPage;
using PsReference = PdfSharp.Pdf.Advanced.PdfReference;
using PsString = PdfSharp.Pdf.PdfString;

namespace Xfinium.Pdf
{
    /// <summary>A PDF document loaded from a stream, changed in memory and saved to a file.</summary>
    public class PdfFixedDocument
    {
        private readonly PdfPageCollection pages;
        private readonly PdfDocumentForm form = new PdfDocumentForm();

        /// <summary>Loads a PDF. The stream is read to its end and, when it can seek, rewound to where it was.</summary>
        public PdfFixedDocument(Stream stream)
        {
            Xfinium.StandInFontResolver.Register();
            byte[] data = Xfinium.Pdf.Core.StreamBytes.Read(stream);
            Ps = PdfReader.Open(new MemoryStream(data, false), PdfDocumentOpenMode.Modify);
            pages = new PdfPageCollection(this);
            PdfPage[] list = new PdfPage[Ps.PageCount];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = new PdfPage(Ps.Pages[i]);
                list[i].Document = this;
                pages.Items.Add(list[i]);
            }
            form.Fields.Items.AddRange(FormReader.Read(Ps, list, true));
        }

        internal PsDocument Ps { get; private set; }

        public PdfPageCollection Pages
        {
            get { return pages; }
        }

        public PdfDocumentForm Form
        {
            get { return form; }
        }

        /// <summary>
        /// Draws what was drawn on the pages and the values of the text fields that
        /// were set, writes the form fields and saves the PDF to <paramref name="fileName"/>.
        /// </summary>
        public void Save(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            Flush();
            Ps.Save(fileName);
        }

        private void Flush()
        {
            foreach (PdfPage page in pages.Items)
                RenderPage(page);
            FormReader.Write(Ps, form.Fields.Items);
        }

        private void RenderPage(PdfPage page)
        {
            var values = new List<PdfFieldWidget>();
            foreach (PdfFieldWidget w in page.Widgets)
            {
                PdfField f = w.Field;
                if (f is PdfTextBoxField && f.ValueAssigned && !w.Hidden && w.Annot != null
                    && !string.IsNullOrEmpty(f.Value) && w.DrawnValue != f.Value)
                    values.Add(w);
            }
            if (!page.Graphics.HasOperations && values.Count == 0)
                return;
            using (XGraphics g = XGraphics.FromPdfPage(page.Ps, XGraphicsPdfPageOptions.Append))
            {
                page.Graphics.Replay(g);
                foreach (PdfFieldWidget w in values)
                {
                    DrawFieldValue(g, w);
                    w.DrawnValue = w.Field.Value;
                }
            }
        }

        /// <summary>
        /// Draws a text field's value into the widget rectangle: widget font and
        /// colour, 2 pt side padding, horizontal alignment from /Q, single-line
        /// values centred vertically, clipped to the rectangle.
        /// </summary>
        private static void DrawFieldValue(XGraphics g, PdfFieldWidget w)
        {
            PdfVisualRectangle r = w.VisualRectangle;
            if (r.Width <= 0 || r.Height <= 0)
                return;
            PdfFont font = w.Font ?? new PdfStandardFont();
            PdfTextBoxWidget tb = w as PdfTextBoxWidget;
            TextSpec spec = TextSpec.From(font, new PdfBrush(tb != null ? tb.TextColor : PdfRgbColor.Black), null);
            if (!(spec.Size > 0))
                spec.Size = Math.Max(4, Math.Min(12, (r.Height - 2) / 1.2)); // auto size (/DA size 0)
            bool multiline = (w.Field.Flags & 4096) != 0;
            PdfStringHorizontalAlign align = tb != null ? tb.Align : PdfStringHorizontalAlign.Left;
            g.Save();
            g.IntersectClip(new XRect(r.Left, r.Top, r.Width, r.Height));
            if (multiline)
                PdfPageGraphics.DrawText(g, w.Field.Value, spec, r.Left + 2, r.Top + 2, r.Width - 4, r.Height - 4, align, PdfStringVerticalAlign.Top);
            else
                PdfPageGraphics.DrawText(g, w.Field.Value, spec, r.Left + 2, r.Top, r.Width - 4, r.Height, align, PdfStringVerticalAlign.Middle);
            g.Restore();
        }

        /// <summary>Adds a page taken out of a file with PdfFile.ExtractPage, with its fields.</summary>
        internal void AddPage(PdfPage page)
        {
            if (page == null)
                throw new ArgumentNullException("page");
            if (page.Document != null)
                throw new InvalidOperationException("The page already belongs to a document.");
            if (page.Ps == null)
                throw new InvalidOperationException("The page has no content.");

            PsPage source = page.Ps;
            // The widgets are copied below; PDFsharp must not drag the source field
            // tree along, so the source page is imported without its /Annots.
            PsItem sourceAnnots = source.Elements["/Annots"];
            source.Elements.Remove("/Annots");
            PsPage added;
            try
            {
                added = Ps.Pages.Add(source);
            }
            finally
            {
                if (sourceAnnots != null)
                    source.Elements["/Annots"] = sourceAnnots;
            }
            page.Ps = added;
            page.Document = this;

            PsArray annots = new PsArray(Ps);
            added.Elements["/Annots"] = annots;
            foreach (PdfFieldWidget w in page.Widgets)
            {
                PsDictionary src = w.Annot;
                PsDictionary copy = new PsDictionary(Ps);
                foreach (string key in src.Elements.Keys)
                {
                    if (key == "/P" || key == "/Parent" || key == "/AP" || key == "/Kids"
                        || Array.IndexOf(FormReader.FieldKeys, key) >= 0)
                        continue;
                    PsItem item = src.Elements[key];
                    if (item == null || item is PsReference)
                        continue; // indirect objects of the source file are not carried over
                    copy.Elements[key] = item.Clone();
                }
                copy.Elements.SetName("/Type", "/Annot");
                copy.Elements.SetName("/Subtype", "/Widget");
                if (!string.IsNullOrEmpty(w.LoadedDA))
                    copy.Elements["/DA"] = new PsString(w.LoadedDA);
                copy.Elements.SetInteger("/Q", w.AlignQ);
                Ps.Internals.AddObject(copy);
                copy.Elements["/P"] = added.Reference;
                annots.Elements.Add(copy.Reference);
                w.Annot = copy;

                PdfField own = w.Field;
                PdfField target = form.Fields[own.Name];
                if (target == null)
                {
                    // A field this document does not have yet: it joins the form.
                    own.FieldDict = null;
                    form.Fields.Items.Add(own);
                }
                else if (!ReferenceEquals(target, own))
                {
                    // Same name as a field of the document: one field, one more widget.
                    own.Widgets.Items.Remove(w);
                    target.Widgets.Items.Add(w);
                    target.TakeValueFrom(own);
                    w.Field = target;
                }
            }
            page.DetachedFields = null;
            pages.Items.Add(page);
        }
    }

    /// <summary>The pages of a document.</summary>
    public class PdfPageCollection : IEnumerable<PdfPage>
    {
        private readonly PdfFixedDocument document;
        internal readonly List<PdfPage> Items = new List<PdfPage>();

        internal PdfPageCollection(PdfFixedDocument document)
        {
            this.document = document;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public PdfPage this[int index]
        {
            get { return Items[index]; }
        }

        /// <summary>Appends a page made by PdfFile.ExtractPage; its form fields come along.</summary>
        public void Add(PdfPage page)
        {
            document.AddPage(page);
        }

        public IEnumerator<PdfPage> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    /// <summary>A page: its drawing surface and the fields that have a widget on it.</summary>
    public class PdfPage
    {
        private PdfPageGraphics graphics;

        internal PdfPage(PsPage ps)
        {
            Ps = ps;
        }

        internal PsPage Ps { get; set; }

        internal PdfFixedDocument Document { get; set; }

        /// <summary>Widgets on this page, in reading order.</summary>
        internal List<PdfFieldWidget> Widgets { get; } = new List<PdfFieldWidget>();

        /// <summary>Fields of a page not (yet) in a document.</summary>
        internal PdfFieldCollection DetachedFields { get; set; }

        /// <summary>Drawing surface; what is drawn goes into the page when the document is saved.</summary>
        public PdfPageGraphics Graphics
        {
            get { return graphics ?? (graphics = new PdfPageGraphics()); }
        }

        /// <summary>The fields with a widget on this page, in form order.</summary>
        public PdfFieldCollection Fields
        {
            get
            {
                if (Document == null)
                    return DetachedFields ?? new PdfFieldCollection();
                var list = new List<PdfField>();
                foreach (PdfField f in Document.Form.Fields)
                {
                    foreach (PdfFieldWidget w in f.Widgets)
                    {
                        if (ReferenceEquals(w.Page, this))
                        {
                            list.Add(f);
                            break;
                        }
                    }
                }
                return new PdfFieldCollection(list);
            }
        }
    }
}
