// Stand-in for the commercial Xfinium.Pdf library: only the surface that
// src/A550-App/PdfWriter.cs uses, with the real PDF work handed to PDFsharp 6.
// This file: reads the AcroForm field tree of a PDFsharp document into Xfinium
// fields and widgets, and writes fields, widgets and /AcroForm back on save.

using System;
using System.Collections.Generic;
using PdfSharp.Pdf;
using Xfinium.Pdf.Graphics;

namespace Xfinium.Pdf.Forms
{
    internal static class FormReader
    {
        /// <summary>Keys that belong to a field rather than to its widget.</summary>
        internal static readonly string[] FieldKeys = { "/FT", "/T", "/TU", "/TM", "/Ff", "/V", "/DV", "/MaxLen", "/Opt", "/TI", "/I" };

        private sealed class RefComparer : IEqualityComparer<PdfDictionary>
        {
            public static readonly RefComparer Instance = new RefComparer();

            public bool Equals(PdfDictionary a, PdfDictionary b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(PdfDictionary d)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(d);
            }
        }

        /// <summary>
        /// Reads the fields whose widgets lie on the pages given in <paramref name="pages"/>
        /// (index = page number; null entries are pages that are not wanted).
        /// </summary>
        public static List<PdfField> Read(PdfDocument ps, Xfinium.Pdf.PdfPage[] pages, bool keepFieldsWithoutWidgets)
        {
            var result = new List<PdfField>();
            var pageOf = new Dictionary<PdfDictionary, Xfinium.Pdf.PdfPage>(RefComparer.Instance);
            for (int i = 0; i < ps.PageCount; i++)
            {
                PdfArray annots = ps.Pages[i].Elements.GetArray("/Annots");
                if (annots == null)
                    continue;
                for (int k = 0; k < annots.Elements.Count; k++)
                {
                    PdfDictionary a = annots.Elements.GetDictionary(k);
                    if (a == null || a.Elements.GetName("/Subtype") != "/Widget")
                        continue;
                    if (i < pages.Length && pages[i] != null)
                        pageOf[a] = pages[i];
                }
            }

            PdfDictionary acro = ps.Internals.Catalog.Elements.GetDictionary("/AcroForm");
            if (acro == null)
                return result;
            PdfDictionary dr = acro.Elements.GetDictionary("/DR");
            PdfDictionary drFonts = dr != null ? dr.Elements.GetDictionary("/Font") : null;
            string acroDA = acro.Elements["/DA"] != null ? acro.Elements.GetString("/DA") : null;
            PdfArray fields = acro.Elements.GetArray("/Fields");
            if (fields == null)
                return result;
            var visited = new HashSet<PdfDictionary>(RefComparer.Instance);
            for (int i = 0; i < fields.Elements.Count; i++)
            {
                PdfDictionary f = fields.Elements.GetDictionary(i);
                if (f != null)
                    Walk(f, null, null, acroDA, 0, 0, pageOf, drFonts, keepFieldsWithoutWidgets, visited, result);
            }
            return result;
        }

        private static void Walk(PdfDictionary dict, string parentName, string inhFT, string inhDA, int inhFf, int inhQ,
                                 Dictionary<PdfDictionary, Xfinium.Pdf.PdfPage> pageOf,
                                 PdfDictionary drFonts, bool keepEmpty, HashSet<PdfDictionary> visited, List<PdfField> result)
        {
            if (!visited.Add(dict))
                return;
            string t = dict.Elements["/T"] != null ? dict.Elements.GetString("/T") : null;
            string name = t == null ? parentName : parentName == null ? t : parentName + "." + t;
            string ft = dict.Elements["/FT"] != null ? dict.Elements.GetName("/FT") : inhFT;
            string da = dict.Elements["/DA"] != null ? dict.Elements.GetString("/DA") : inhDA;
            int ff = dict.Elements["/Ff"] != null ? dict.Elements.GetInteger("/Ff") : inhFf;
            int q = dict.Elements["/Q"] != null ? dict.Elements.GetInteger("/Q") : inhQ;

            var widgetDicts = new List<PdfDictionary>();
            PdfArray kids = dict.Elements.GetArray("/Kids");
            if (kids != null)
            {
                for (int i = 0; i < kids.Elements.Count; i++)
                {
                    PdfDictionary kid = kids.Elements.GetDictionary(i);
                    if (kid == null)
                        continue;
                    if (kid.Elements["/T"] != null)
                        Walk(kid, name, ft, da, ff, q, pageOf, drFonts, keepEmpty, visited, result);
                    else
                        widgetDicts.Add(kid);
                }
                if (widgetDicts.Count == 0)
                    return; // a non-terminal field
            }
            else
            {
                widgetDicts.Add(dict); // field and widget merged in one dictionary
            }
            if (name == null)
                return;

            PdfField field = PdfField.Create(name, ft);
            field.FieldDict = dict;
            field.LoadFromDictionary(dict, ff);
            foreach (PdfDictionary wd in widgetDicts)
            {
                Xfinium.Pdf.PdfPage page;
                if (!pageOf.TryGetValue(wd, out page))
                    continue; // not on a wanted page (or on no page at all)
                string wda = wd.Elements["/DA"] != null ? wd.Elements.GetString("/DA") : da;
                int wq = wd.Elements["/Q"] != null ? wd.Elements.GetInteger("/Q") : q;
                PdfFieldWidget w = field.CreateWidget();
                w.Bind(wd, page, field, wda, wq, drFonts);
                field.Widgets.Items.Add(w);
                page.Widgets.Add(w);
            }
            if (field.Widgets.Count > 0 || keepEmpty)
                result.Add(field);
        }

        private static bool IsWidgetOf(PdfField field, PdfDictionary dict)
        {
            foreach (PdfFieldWidget w in field.Widgets)
                if (ReferenceEquals(w.Annot, dict))
                    return true;
            return false;
        }

        private static int IndexOf(PdfArray array, PdfDictionary dict)
        {
            for (int i = 0; i < array.Elements.Count; i++)
                if (ReferenceEquals(array.Elements.GetDictionary(i), dict))
                    return i;
            return -1;
        }

        private static void MoveFieldKeys(PdfDictionary from, PdfDictionary to)
        {
            foreach (string key in FieldKeys)
            {
                PdfItem item = from.Elements[key];
                if (item == null)
                    continue;
                if (to != null)
                    to.Elements[key] = item;
                from.Elements.Remove(key);
            }
        }

        /// <summary>
        /// Writes the field tree: merges widgets of the same name under one parent
        /// field, sets /V, /Ff, widget flags, /DA and /Q. Text widgets of fields whose
        /// value was set get an empty normal appearance, because the value is drawn
        /// into the page content (see PdfFixedDocument.Save); without it viewers
        /// would draw the value a second time.
        /// </summary>
        public static void Write(PdfDocument ps, IList<PdfField> fields)
        {
            if (fields.Count == 0)
                return;
            PdfDictionary catalog = ps.Internals.Catalog;
            PdfDictionary acro = catalog.Elements.GetDictionary("/AcroForm");
            if (acro == null)
            {
                acro = new PdfDictionary(ps);
                ps.Internals.AddObject(acro);
                catalog.Elements["/AcroForm"] = acro.Reference;
            }
            PdfArray top = acro.Elements.GetArray("/Fields");
            if (top == null)
            {
                top = new PdfArray(ps);
                acro.Elements["/Fields"] = top;
            }
            PdfDictionary dr = acro.Elements.GetDictionary("/DR");
            if (dr == null)
            {
                dr = new PdfDictionary(ps);
                acro.Elements["/DR"] = dr;
            }
            PdfDictionary drFonts = dr.Elements.GetDictionary("/Font");
            if (drFonts == null)
            {
                drFonts = new PdfDictionary(ps);
                dr.Elements["/Font"] = drFonts;
            }

            PdfDictionary emptyAppearance = null;
            bool anyValueDrawn = false;

            foreach (PdfField field in fields)
            {
                List<PdfFieldWidget> widgets = field.Widgets.Items;
                PdfDictionary fd = field.FieldDict;
                if (fd == null)
                {
                    if (widgets.Count == 0)
                        continue;
                    if (widgets.Count == 1)
                    {
                        fd = widgets[0].Annot;
                    }
                    else
                    {
                        fd = new PdfDictionary(ps);
                        ps.Internals.AddObject(fd);
                    }
                    fd.Elements["/T"] = new PdfString(field.Name);
                    if (field.FieldType != null)
                        fd.Elements.SetName("/FT", field.FieldType);
                    top.Elements.Add(fd.Reference);
                    field.FieldDict = fd;
                }

                bool merged = IsWidgetOf(field, fd);
                if (merged && widgets.Count > 1)
                {
                    // Turn the merged field/widget into a parent field with widget kids.
                    PdfDictionary parent = new PdfDictionary(ps);
                    ps.Internals.AddObject(parent);
                    MoveFieldKeys(fd, parent);
                    if (parent.Elements["/FT"] == null && field.FieldType != null)
                        parent.Elements.SetName("/FT", field.FieldType);
                    PdfDictionary grand = fd.Elements.GetDictionary("/Parent");
                    if (grand != null)
                    {
                        parent.Elements["/Parent"] = grand.Reference;
                        PdfArray gk = grand.Elements.GetArray("/Kids");
                        int gi = gk != null ? IndexOf(gk, fd) : -1;
                        if (gi >= 0)
                            gk.Elements[gi] = parent.Reference;
                    }
                    else
                    {
                        int ti = IndexOf(top, fd);
                        if (ti >= 0)
                            top.Elements[ti] = parent.Reference;
                        else
                            top.Elements.Add(parent.Reference);
                    }
                    if (parent.Elements["/DA"] == null && fd.Elements["/DA"] != null)
                        parent.Elements["/DA"] = fd.Elements["/DA"].Clone();
                    fd = parent;
                    field.FieldDict = fd;
                    merged = false;
                }
                if (!merged && fd.Reference != null)
                {
                    PdfArray kids = fd.Elements.GetArray("/Kids");
                    if (kids == null)
                    {
                        kids = new PdfArray(ps);
                        fd.Elements["/Kids"] = kids;
                    }
                    foreach (PdfFieldWidget w in widgets)
                    {
                        if (IndexOf(kids, w.Annot) < 0)
                            kids.Elements.Add(w.Annot.Reference);
                        w.Annot.Elements["/Parent"] = fd.Reference;
                        MoveFieldKeys(w.Annot, null);
                        int ti = IndexOf(top, w.Annot);
                        if (ti >= 0)
                            top.Elements.RemoveAt(ti);
                    }
                }

                int ff = fd.Elements.GetInteger("/Ff");
                int nff = field.ApplyFlags(ff);
                if (nff != ff)
                    fd.Elements.SetInteger("/Ff", nff);

                bool drawsValue = field.ValueAssigned && field is PdfTextBoxField;
                if (field.ValueAssigned)
                {
                    string v = field.Value ?? string.Empty;
                    fd.Elements["/V"] = IsAscii(v) ? new PdfString(v) : new PdfString(v, PdfStringEncoding.Unicode);
                }

                foreach (PdfFieldWidget w in widgets)
                {
                    w.SaveFlags();
                    if (w.AppearanceChanged(drFonts))
                    {
                        PdfStandardFont sf;
                        string da = w.CurrentDA(out sf);
                        w.Annot.Elements["/DA"] = new PdfString(da);
                        EnsureFontResource(ps, drFonts, sf);
                        w.MarkSaved(da);
                    }
                    if (w.AlignChanged)
                    {
                        w.Annot.Elements.SetInteger("/Q", w.AlignQ);
                        w.MarkAlignSaved();
                    }
                    if (drawsValue)
                    {
                        if (emptyAppearance == null)
                            emptyAppearance = MakeEmptyForm(ps);
                        PdfDictionary ap = new PdfDictionary(ps);
                        ap.Elements["/N"] = emptyAppearance.Reference;
                        w.Annot.Elements["/AP"] = ap;
                        anyValueDrawn = true;
                    }
                }
            }
            if (anyValueDrawn)
                acro.Elements.Remove("/NeedAppearances");
        }

        private static void EnsureFontResource(PdfDocument ps, PdfDictionary drFonts, PdfStandardFont font)
        {
            string name = "/" + (font != null ? font.AcroFormResourceName : "Helv");
            if (drFonts.Elements[name] != null)
                return;
            PdfDictionary f = new PdfDictionary(ps);
            f.Elements.SetName("/Type", "/Font");
            f.Elements.SetName("/Subtype", "/Type1");
            f.Elements.SetName("/BaseFont", "/" + (font != null ? font.BaseFontName : "Helvetica"));
            if (font == null || (font.Face != PdfStandardFontFace.Symbol && font.Face != PdfStandardFontFace.ZapfDingbats))
                f.Elements.SetName("/Encoding", "/WinAnsiEncoding");
            ps.Internals.AddObject(f);
            drFonts.Elements[name] = f.Reference;
        }

        private static PdfDictionary MakeEmptyForm(PdfDocument ps)
        {
            PdfDictionary form = new PdfDictionary(ps);
            form.Elements.SetName("/Type", "/XObject");
            form.Elements.SetName("/Subtype", "/Form");
            form.Elements["/BBox"] = new PdfArray(ps, new PdfInteger(0), new PdfInteger(0), new PdfInteger(1), new PdfInteger(1));
            form.CreateStream(new byte[0]);
            ps.Internals.AddObject(form);
            return form;
        }

        private static bool IsAscii(string s)
        {
            foreach (char c in s)
                if (c > 126)
                    return false;
            return true;
        }
    }
}
