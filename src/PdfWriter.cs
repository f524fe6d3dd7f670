/*
 * Builds a PDF measurement report from a PDF template embedded in the assembly. createPdfDocument
 * loads the template and appends one copy of its first page for every further entry in
 * Log_mrw.copyStack_measurements. It then walks the form fields and hands each to drawFeldInhalt,
 * which fills header fields from Log_mrw.copyStack[0] and the configuration, or passes value and
 * label fields on to draw_MessWert. Labels are drawn at the same place on every page, while page i
 * shows the values of copyStack[measure_index_array[i]]. The static mwls object supplies the
 * offsets and unit width that the label, value and unit drawing share. The Test region fills form
 * field values directly through getFeldInhalt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using Xfinium;
using Xfinium.Pdf;
using Java.IO;
using Android.OS;
using Xfinium.Pdf.Forms;
using Xfinium.Pdf.Graphics;
using Xfinium.Pdf.Annotations;
using Android.Graphics;
using Android.Content;

namespace A550
{
    class PdfWriter
    {
        /// <summary>
        /// Created by draw_MessWert when it meets the first "valuelabel" field, then reused.
        /// Nothing here sets it back to null, so later documents reuse the offsets and unit width
        /// measured from that first field's font. Value and unit drawing read width_Einheit from
        /// it, so a label field has to be handled before any value field.
        /// </summary>
        private static MessWertLabelSetting mwls = null;
        /// <summary>
        /// Measures text with an Android Paint set to ten times the PDF font size and scales the
        /// pixel bounds back down. Heights are scaled by 0.1 and widths by 0.1 or 0.12, which gives
        /// approximate sizes in PDF units for placing labels, indices and unit parts.
        /// </summary>
        private class MessWertLabelSetting : IDisposable
        {
            /// <summary>
            /// x_Name through y_IndexOben are offsets from the top-left of a label widget's
            /// rectangle. actualisieren recomputes them for every label before it is drawn.
            /// </summary>
            public double x_Name;
            public double x_Index;
            public double y_Name;
            public double y_Index;
            public double y_IndexOben;
            /// <summary>
            /// Width kept free at the right edge of every value widget. The value is right-aligned
            /// into the rest of the rectangle and the unit is drawn inside this strip.
            /// </summary>
            public double width_Einheit;

            /// <summary>
            /// Owned by this instance. It sets the text size for actualisieren and is the template
            /// that stringMeassure copies.
            /// </summary>
            private Paint paint;
            public void Dispose()
            {
                Dispose(true);
            }
            /// <summary>
            /// Releases the Paint whatever the flag's value, and tolerates a Paint that was never
            /// created.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (paint != null)
                    paint.Dispose();
            }
            /// <summary>
            /// Takes the unit width from the sample text "ppm_" at ten times the font size. For
            /// example, font size 8 gives a paint size of 80; if the sample is 150 px wide,
            /// width_Einheit is 15.
            /// </summary>
            public MessWertLabelSetting(PdfFont font)
            {
                paint = new Paint();
                paint.SetTypeface(Fonts.Helvetica);
                // Rect bounds are whole pixels, so measuring at ten times the size and scaling by
                // 0.1 keeps sizes to about a tenth of a PDF unit.
                paint.TextSize = (float)font.Size * 10f;
                Rect rect = new Rect();
                String txt = "ppm_";
                paint.GetTextBounds(txt, 0, txt.Length, rect);

                this.width_Einheit = rect.Width() * 0.1;
            }
            /// <summary>
            /// Measures the label name with the Paint size set at construction, not with the
            /// current field's font. Example: bounds of 200×60 px give heightText 6, x_Name 3, w =
            /// 24.4 + 1.2 = 25.6 and x_Index 28.6. With height 20 this gives y_Name 7, y_Index 10.9
            /// and y_IndexOben 4.6. The subscript therefore sits below the name's top and the
            /// superscript above it.
            /// </summary>
            public void actualisieren(String name, double height)
            {
                Rect rect = new Rect();
                paint.GetTextBounds(name, 0, name.Length, rect);
                double heightText = rect.Height() * 0.1;

                x_Name = heightText * 0.5;
                double w = rect.Width() * 0.122 + heightText * 0.2;
                x_Index = x_Name + w;
                y_Name = (height - heightText) / 2;
                y_Index = y_Name + heightText * 0.65;
                y_IndexOben = y_Name - heightText * 0.4;
            }

            /// <summary>
            /// Works on a copy of the Paint, so the text size that actualisieren relies on stays
            /// unchanged. Returns the width (pixels × 0.12) as X and the height (pixels × 0.1) as
            /// Y. A font of size 4 is measured at a paint size of 40.
            /// </summary>
            public PdfPoint stringMeassure(PdfFont font, String text)
            {
                Paint paint1 = new Paint(paint);
                paint1.TextSize = (float)(font.Size * 10);
                Rect rect = new Rect();
                paint1.GetTextBounds(text, 0, text.Length, rect);
                PdfPoint point = new PdfPoint(rect.Width() * 0.12, rect.Height() * 0.1);
                return point;
            }
        }

        /// <summary>
        /// Layout chosen for a unit in draw_MessWertEinheit. The cases cover one line, one line
        /// with a raised or lowered part, two lines, a fraction, and a fraction with a raised or
        /// lowered third part.
        /// </summary>
        private enum text_art
        {
            einzeilig = 0,
            einzeilig_index_oben = 1,
            einzeilig_index_unten = 2,
            zweinzeilig = 3,
            bruche = 4,
            bruche_mit_index_oben = 5,
            bruxhe_mit_index_unten = 6,
        }

        // Create resources for each page in document.
        public static String createPdfDocument()
        {
            String[] debug;
            /// Generiere den Dateinamen und den Pfad dazu //
            DateTime date = Log_mrw.copyStack[0].measTime;
            // One entry per report page, each an index into Log_mrw.copyStack. Entry 0 belongs to
            // the template's own first page.
            int[] fileStack = Log_mrw.copyStack_measurements;
            String fileName = "Doc_" + date.ToShortDateString() + "__" + date.ToLongTimeString();
            fileName = fileName.Replace(':', '_').Replace('.', '_').Replace('/', '_') + ".pdf";
            String filePathName = System.IO.Path.Combine(Konfiguration.sdCardPath, fileName);

            // Slot 0 is filled later with the template's page, and slots from 1 upward with
            // extracted copies. An empty measurement list makes the later assignment to slot 0
            // throw, which ends in the outer catch and an empty return value.
            PdfPage[] pageMessungen = new PdfPage[fileStack.Length];
            /// Kann die Datei geöffnet werden... //
            try
            {
                // Get SD card path
                String storageSDcardPath = getStoragePath();

                // Create PDF document //
                Assembly assembly = typeof(S_Activity).Assembly;
                // Both the fixed document and the PdfFile at the next line are built over this one
                // resource stream before it is closed.
                Stream resourceStream = assembly.GetManifestResourceStream("A550.A550_Mess_APP.pdf");
                PdfFixedDocument fixedDoc = new PdfFixedDocument(resourceStream);
                // Load pdf file to page only
                Xfinium.Pdf.Core.PdfFile pdfFile = new Xfinium.Pdf.Core.PdfFile(resourceStream);
                // Extracts page 0 once for every additional measurement. With three measurements,
                // two copies are extracted, so the document ends up with pages 0 to 2.
                for (int i = 1; i < pageMessungen.Length; i++)
                    pageMessungen[i] = pdfFile.ExtractPage(0);
                pdfFile = null;
                resourceStream.Close();

                if (fixedDoc != null)
                {
                    // Page order matches fileStack order, because draw_MessWert_ValueEinheit
                    // writes entry i onto doc.Pages[i].
                    pageMessungen[0] = fixedDoc.Pages[0];
                    for (int i = 1; i < pageMessungen.Length; i++)
                        fixedDoc.Pages.Add(pageMessungen[i]);
                    // The loop addresses Form.Fields by position, bounded by the number of fields
                    // on the first page. The copies are appended before this count is taken.
                    int maxIndex = fixedDoc.Pages[0].Fields.Count;
                    debug = new string[maxIndex];
                    // Copy values from UI field to pdf field //
                    for (int i = 0; i < maxIndex; i++)
                    {
                        // Each field gets its own try. A failure in one field, such as a
                        // non-numeric suffix after "value" or a value field met before mwls
                        // exists, skips only that field. The exception text is not used any
                        // further.
                        try
                        {
                            debug[i] = fixedDoc.Form.Fields[i].Name;
                            drawFeldInhalt(fixedDoc, fixedDoc.Form.Fields[i], fileStack);
                        }
                        catch (Exception ee)
                        {
                            String aa = ee.ToString();
                            String bb = ee.Message;
                        }                      
                    }
                    // Save is reached only if the template loaded. Any exception before or during
                    // it returns an empty string instead of a path.
                    fixedDoc.Save(filePathName);
                }
                else
                    filePathName = String.Empty;
            }
            catch (Exception e)
            {
                // Callers must treat an empty string as failure. The file may be partly written if
                // Save itself threw.
                String b = e.Message;
                String a = e.ToString();
                filePathName = String.Empty;
            }
            return filePathName;
        }
        /// <returns>Pfad der SD-Card</returns>
        private static String getStoragePath()
        {
            String sdCardPath = String.Empty;
            Java.IO.File extPath = null;
            Java.IO.File extPath2 = Android.OS.Environment.ExternalStorageDirectory.ParentFile;
            String[] list = null;
            String[] list2 = null;
            if (extPath2 != null)
            {
                list = extPath2.List();
                extPath = extPath2.ParentFile;
            }
            if (extPath != null)
                list2 = extPath.List();
            if (list != null)
            {
                // The loop condition stops at the first match, so later candidates in the same
                // listing are ignored.
                for (int i = 0; (i < list.Length) && String.IsNullOrEmpty(sdCardPath); i++)
                {
                    String dir = list[i].ToUpper();
                    if (dir.Contains("EXT") && dir.Contains("SD")) //EXTERNAL SD
                        sdCardPath = System.IO.Path.Combine(extPath2.AbsolutePath, list[i]);
                }
            }
            // The grandparent listing is searched only when the parent gave no match.
            if (String.IsNullOrEmpty(sdCardPath) && list2 != null)
            {
                for (int i = 0; (i < list2.Length) && String.IsNullOrEmpty(sdCardPath); i++)
                {
                    String dir = list2[i].ToUpper();
                    if (dir.Contains("EXT") && dir.Contains("SD")) //EXTERNAL SD
                        sdCardPath = System.IO.Path.Combine(extPath.AbsolutePath, list2[i]);
                }
            }
            // Listing subdirectories tests whether the path is usable. It throws for a missing or
            // unreadable folder, and also for an empty path when nothing matched, so both cases
            // fall back to Konfiguration.sdCardPath.
            try
            {
                String[] aa = System.IO.Directory.GetDirectories(sdCardPath);
            }
            catch (Exception ee)
            {
                String a = ee.Message;
                sdCardPath = Konfiguration.sdCardPath;
            }
            return sdCardPath;
        }

        /// <summary>
        /// Dispatches one form field by its exact name. Header fields set strContent and fall
        /// through to the common value assignment at the end. "pocket" and every unknown name draw
        /// content directly and return early. "customersystem" returns without touching the field.
        /// </summary>
        private static void drawFeldInhalt(PdfFixedDocument doc, Xfinium.Pdf.Forms.PdfField field, int[] measure_index_array)
        {
            PdfPage page = doc.Pages[0];
            String strContent = String.Empty;
            const String name_company = "company";
            const String name_TextField = "TEXT_FELD";
            const String name_Pocket = "pocket";
            const String name_customersystem = "customersystem";
            const String name_fuel = "fuel";
            const String name_date = "date";
            const String name_compname = "companyname";
            const String name_Kopfzeilen = "PDF_KOPFZEILEN";
            const String name_compNameLine1 = "companyline1";
            const String name_compNameLine2 = "companyline2";
            const String name_compNameLine3 = "companyline3";
            const String name_compNameLine4 = "companyline4";
            const String name_compNameLine5 = "companyline5";
            const String name_device = "device";
            const String name_serial = "serialnumber";
            const String name_customer = "customer";

            String[] compInfo = null;

            // Header lines are loaded only for names that start with "company". "PDF_KOPFZEILEN"
            // does not pass this test, so compInfo stays null for it and that field gets an empty
            // value.
            if (field.Name.StartsWith(name_company))
                compInfo = S_Activity.konfig_A600.str_PDF_Kopfzeilen;

            switch (field.Name)
            {
                // Leaves this field as it is in the template: no value is set and it is not made
                // read-only.
                case name_customersystem:
                    {
                        return;
                    }
                case name_fuel:
                    strContent = myConvert.get_Brennstoffname(Log_mrw.copyStack[0].Brstf_Nr);
                    break;
                case name_date:
                    strContent = Log_mrw.copyStack[0].measTime.ToShortDateString();
                    break;
                case name_compname:
                case name_Kopfzeilen:
                    {
                        // Each company field takes the header line at its own position:
                        // companyname uses [0], and companyline1 to companyline5 use [1] to [5]. A
                        // missing array, a short array or a null entry clears the field.
                        if ((compInfo != null) && (compInfo.Length > 0) && (compInfo[0] != null))
                            strContent = compInfo[0];
                        else 
                            strContent = string.Empty;
                    }
                    break;
                case name_compNameLine1:
                    {
                        if ((compInfo != null) && (compInfo.Length > 1) && (compInfo[1] != null))
                            strContent = compInfo[1];
                        else
                            strContent = string.Empty;
                    }
                    break;
                case name_compNameLine2:
                    {
                        if ((compInfo != null) && (compInfo.Length > 2) && (compInfo[2] != null))
                            strContent = compInfo[2];
                        else
                            strContent = string.Empty;
                    }
                    break;
                case name_compNameLine3:
                    {
                        if ((compInfo != null) && (compInfo.Length > 3) && (compInfo[3] != null))
                            strContent = compInfo[3];
                        else
                            strContent = string.Empty;
                    }
                    break;
                case name_compNameLine4:
                    {
                        if ((compInfo != null) && (compInfo.Length > 4) && (compInfo[4] != null))
                            strContent = compInfo[4];
                        else
                            strContent = string.Empty;
                    }
                    break;
                case name_compNameLine5:
                    {
                        if ((compInfo != null) && (compInfo.Length > 5) && (compInfo[5] != null))
                            strContent = compInfo[5];
                        else
                            strContent = string.Empty;
                    }
                    break;
                case name_device:
                    strContent = Log_mrw.copyStack[0].instrument;
                    break;
                case name_serial:
                    strContent = Log_mrw.copyStack[0].instrument_SerialNumber;
                    break;
                case name_customer:
                    {
                        strContent = string.Empty;
                        break;
                    }
                // strContent is still empty here, so this field's value is cleared and the field
                // is made read-only.
                case name_TextField:
                    break;
                // Draws a fixed text plus a measurement number into widgets 1 and up; widget 0 is
                // skipped. The loop stops at whichever is shorter, the measurement array or the
                // widget list. Example: with {3, 5, 7} and three widgets, widget 1 shows the
                // number 5 and widget 2 shows 7. Each widget draws on its own page.
                case name_Pocket:
                    {
                        for (int i = 1; i < measure_index_array.Length; i++)
                        {
                            if (i < field.Widgets.Count)
                            {
                                PdfTextBoxWidget widgetTB = field.Widgets[i] as PdfTextBoxWidget;
                                if (widgetTB != null)
                                {
                                    // The text is drawn as fixed page content inside the widget's
                                    // rectangle, using the widget's colour, font and alignment,
                                    // centred vertically. The field value itself is not changed.
                                    PdfBrush brush = new PdfBrush(widgetTB.TextColor);
                                    PdfStringAppearanceOptions opt = new PdfStringAppearanceOptions(widgetTB.Font, null, brush);
                                    PdfStringLayoutOptions layOpt = new PdfStringLayoutOptions();
                                    layOpt.X = widgetTB.VisualRectangle.Left;
                                    layOpt.Y = widgetTB.VisualRectangle.Top;
                                    layOpt.Width = widgetTB.VisualRectangle.Width;
                                    layOpt.Height = widgetTB.VisualRectangle.Height;
                                    layOpt.HorizontalAlign = widgetTB.Align;
                                    layOpt.VerticalAlign = PdfStringVerticalAlign.Middle;
                                    TextManager TM = TextManager.getTextManager();
                                    widgetTB.Page.Graphics.DrawString(TM.GetString("str_PDF_FACH") + " " + measure_index_array[i].ToString(), opt, layOpt);
                                }
                            }
                        }
                        return;
                    }
                // Every other name is treated as a measurement label or value field. The field is
                // made read-only after drawing, so the drawn content is not covered by an editable
                // value.
                default:
                    {
                        draw_MessWert(doc, field, measure_index_array);
                        field.ReadOnly = true;
                        return;
                    }
            }
            // Widgets after the first get the first widget's font, so the copies on appended pages
            // show the value with the same font.
            field.Value = strContent;
            for (int i=1; i<field.Widgets.Count; i++)
                field.Widgets[i].Font = field.Widgets[0].Font;

            field.ReadOnly = true;
        }
        /// <summary>
        /// Takes the 1-based number after the name prefix and turns it into an index into the first
        /// entry's mrw array. Example: "valuelabel3" gives index 2 and "value12" gives index 11.
        /// "valuelabel" is tested first because those names also start with "value". Names with
        /// other prefixes are ignored.
        /// </summary>
        private static void draw_MessWert(PdfFixedDocument doc, Xfinium.Pdf.Forms.PdfField field, int[] measure_index_array)
        {
            String str_value = "value";
            String str_valueLabel = "valuelabel";
            PdfPage page = doc.Pages[0];
            PdfTextBoxWidget widgetTB = field.Widgets[0] as PdfTextBoxWidget;
            MessRechenWert[] mrw = Log_mrw.copyStack[0].mrw;
            PdfVisualRectangle rec = widgetTB.VisualRectangle;
            // A widget without a font gets a standard font, which is assigned back to the widget.
            // The sizing code here and in the unit drawing then has a font to read and resize.
            PdfFont font = widgetTB.Font;
            if (font==null)
                font = widgetTB.Font = new PdfStandardFont();  
            String txt = widgetTB.Field.Name;
            if (txt.StartsWith(str_valueLabel))
            {
                if (mwls == null)
                    mwls = new MessWertLabelSetting(font);
                txt = txt.Remove(0, str_valueLabel.Length);
                // Convert.ToInt16 throws on an empty or non-numeric suffix. The exception ends
                // this field in createPdfDocument's per-field catch.
                int val = Convert.ToInt16(txt)-1;
                // Indices past the end of the first entry's value list are skipped, so extra
                // template fields stay blank.
                if (val < mrw.Length)
                    draw_MessWertLabel(mrw[val].e_mrw, doc, field);
            }
            else if (txt.StartsWith(str_value))
            {
                txt = txt.Remove(0, str_value.Length);
                int val = Convert.ToInt16(txt)-1;
                if (val < mrw.Length)
                    draw_MessWert_ValueEinheit(val, doc, widgetTB, measure_index_array);
            }
        }

        /// <summary>
        /// zeichnet die Messwert-Beschriftung in das PDF-Dokument
        /// </summary>
        private static bool draw_MessWertLabel(e_MRWert e_mrw, PdfFixedDocument doc, Xfinium.Pdf.Forms.PdfField field)
        {
            /// Ermittele die Beschriftung eines UI-Feldes
            /// Wenn eine Beschriftung zurück kommt, dann zeichne den Text
            /// in die PDF-Datei ein 
            String str_inhalt = String.Empty;
            TextManager TM = TextManager.getTextManager();
            switch (e_mrw)
            {
                case e_MRWert.Keine:
                    break;
                case e_MRWert.CO2:
                    str_inhalt = TM.GetString("str_WA_CO2"); break;
                case e_MRWert.COn:
                    str_inhalt = TM.GetString("str_WA_COn"); break;
                case e_MRWert.COv:
                    str_inhalt = TM.GetString("str_WA_COv"); break;
                case e_MRWert.COV:
                    str_inhalt = TM.GetString("str_WA_COVh"); break;
                case e_MRWert.Effc:
                    str_inhalt = TM.GetString("str_WA_Effc"); break;
                case e_MRWert.Eta:
                    str_inhalt = TM.GetString("str_WA_ETA"); break;
                case e_MRWert.GI:
                    str_inhalt = TM.GetString("str_WA_GI"); break;
                case e_MRWert.H2:
                    str_inhalt = TM.GetString("str_WA_H2"); break;
                case e_MRWert.Loss:
                    str_inhalt = TM.GetString("str_WA_Loss"); break;
                case e_MRWert.luftzahl:
                    str_inhalt = TM.GetString("str_WA_Lambda_PDF"); break;
                case e_MRWert.NO2n:
                    str_inhalt = TM.GetString("str_WA_NO2n"); break;
                case e_MRWert.NO2v:
                    str_inhalt = TM.GetString("str_WA_NO2v"); break;
                case e_MRWert.NOn:
                    str_inhalt = TM.GetString("str_WA_NOn"); break;
                case e_MRWert.NOv:
                    str_inhalt = TM.GetString("str_WA_NOv"); break;
                case e_MRWert.NOxn:
                    str_inhalt = TM.GetString("str_WA_NOxn"); break;
                case e_MRWert.NOxv:
                    str_inhalt = TM.GetString("str_WA_NOxv"); break;
                case e_MRWert.O2:
                    str_inhalt = TM.GetString("str_WA_O2"); break;
                case e_MRWert.PD:
                    str_inhalt = TM.GetString("str_WA_PD"); break;
                case e_MRWert.Qa:
                    str_inhalt = TM.GetString("str_WA_QA"); break;
                case e_MRWert.SO2n:
                    str_inhalt = TM.GetString("str_WA_SO2n"); break;
                case e_MRWert.SO2v:
                    str_inhalt = TM.GetString("str_WA_SO2v"); break;
                case e_MRWert.TA:
                    str_inhalt = TM.GetString("str_WA_TA"); break;
                case e_MRWert.Taup:
                    str_inhalt = TM.GetString("str_WA_Taup"); break;
                case e_MRWert.TL:
                    str_inhalt = TM.GetString("str_WA_TL"); break;
                case e_MRWert.Kondensatmenge:
                    str_inhalt = TM.GetString("str_WA_Kondensatmenge"); break;
            }
            if (!String.IsNullOrEmpty(str_inhalt))
            {
                /// Beschrifung in PDF zeichnen //
                Char[] c = { '|' };
                // The text can hold up to three parts separated by '|': name, subscript and
                // superscript. For example, "A|b" gives name "A" and subscript "b", and "A||c"
                // gives only a superscript "c".
                String[] temp = str_inhalt.Split(c);
                String name = temp[0];
                String index = temp.Length > 1 ? temp[1] : String.Empty;
                String indexOben = temp.Length > 2 ? temp[2] : String.Empty;

                PdfTextBoxWidget widgetTB = field.Widgets[0] as PdfTextBoxWidget;
                PdfVisualRectangle rec = widgetTB.VisualRectangle;
                PdfFont font = widgetTB.Font;
                // The widget font is resized in place to draw the smaller index text. The original
                // size is kept here so every page starts from it.
                double oldFontSize = font.Size;
                PdfBrush brush = new PdfBrush();

                // Computes the offsets from the name and the widget height. Both index positions
                // use x_Index, so a subscript and a superscript line up one above the other.
                mwls.actualisieren(name, rec.Height);

                // Labels are drawn at the same coordinates on every page, because the appended
                // pages are copies of the template's first page.
                for(int p=0; p<doc.Pages.Count; p++)
                {
                    // The size is reset for every page because the index step reduces it to 60
                    // percent.
                    font.Size = oldFontSize;
                    doc.Pages[p].Graphics.DrawString(name, font, brush, rec.Left + mwls.x_Name, rec.Top + mwls.y_Name);
                    if (!String.IsNullOrEmpty(index) || !String.IsNullOrEmpty(indexOben))
                    {
                        font.Size = oldFontSize * 0.6;
                        if(!String.IsNullOrEmpty(index))
                            doc.Pages[p].Graphics.DrawString(index, font, brush, rec.Left + mwls.x_Index, rec.Top + mwls.y_Index);
                        if (!String.IsNullOrEmpty(indexOben))
                            doc.Pages[p].Graphics.DrawString(indexOben, font, brush, rec.Left + mwls.x_Index, rec.Top + mwls.y_IndexOben);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Page i shows value number index from measurement copyStack[measure_index_array[i]],
        /// followed by its unit. doc.Pages has one page per entry because createPdfDocument built
        /// it that way. Example: Left 100, Width 60 and width_Einheit 15 put the value
        /// right-aligned in 100..145 and the unit in 145..160.
        /// </summary>
        private static void draw_MessWert_ValueEinheit(int index, PdfFixedDocument doc, PdfTextBoxWidget widgetTB, int[] measure_index_array)
        {
            PdfVisualRectangle rec = widgetTB.VisualRectangle;
            PdfStringAppearanceOptions opt = new PdfStringAppearanceOptions(widgetTB.Font, null,
                new PdfBrush());
            PdfStringLayoutOptions layOpt = new PdfStringLayoutOptions();
            layOpt.X = rec.Left;
            layOpt.Y = rec.Top;
            layOpt.Width = rec.Width - mwls.width_Einheit;
            layOpt.Height = rec.Height;
            layOpt.HorizontalAlign = PdfStringHorizontalAlign.Right;
            layOpt.VerticalAlign = PdfStringVerticalAlign.Middle;

            double oldFontSize = widgetTB.Font.Size;
            for (int i = 0; i < measure_index_array.Length; i++ )
            {
                MessRechenWert mrw = Log_mrw.copyStack[measure_index_array[i]].mrw[index];
                doc.Pages[i].Graphics.DrawString(mrw.s_wert, opt, layOpt);

                draw_MessWertEinheit(mrw.einheit, doc.Pages[i], widgetTB);
            }
        }
        /// <summary>
        /// Draws the unit of one value into the strip at the right of the widget. str_prime is the
        /// main text. str_second is the exponent, lowered part or denominator, depending on the
        /// layout. str_prime_second is the third part of the combined layouts. Units not listed
        /// keep the one-line layout with an empty text.
        /// </summary>
        private static void draw_MessWertEinheit(eEinheiten einheit, PdfPage page, PdfTextBoxWidget widgetTB)
        {
            if (einheit == eEinheiten.UNIT_NONE)
                return;

            text_art txt_art = text_art.einzeilig;
            String str_prime = String.Empty;
            String str_second = String.Empty;
            String str_prime_second = String.Empty;
            switch (einheit)
            {
                case eEinheiten.UNIT_BAR: str_prime = "bar"; break;
                case eEinheiten.UNIT_CFM:  str_prime = "CFM"; break;
                case eEinheiten.UNIT_CM2: str_prime = "cm"; str_second = "2"; txt_art = text_art.einzeilig_index_oben; break;
                case eEinheiten.UNIT_DEG_C: str_prime = "°C"; break;
                case eEinheiten.UNIT_DEG_F: str_prime = "°F"; break;
                case eEinheiten.UNIT_FT_MIN: str_prime = "ft"; str_second = "min"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_FT_S: str_prime = "ft"; str_second = "s"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_G_GJ: str_prime = "g"; str_second = "GJ"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_G_KWH: str_prime = "g"; str_second = "kWh"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_HPA: str_prime = "hPa"; break;
                case eEinheiten.UNIT_IN_HG: str_prime = "\"Hg"; break;
                case eEinheiten.UNIT_IN_WC: str_prime = "\"WC"; break;
                case eEinheiten.UNIT_KG_KG: str_prime = "kg"; str_second = "kg"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_KG_M3: str_prime = "kg"; str_second = "m"; str_prime_second = "3"; txt_art = text_art.bruxhe_mit_index_unten; break;
                case eEinheiten.UNIT_KPA: str_prime = "kPa"; break;
                case eEinheiten.UNIT_KW: str_prime = "kW"; break;
                case eEinheiten.UNIT_L_H: str_prime = "l"; str_second = "h"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_L_MIN: str_prime = "l"; str_second = "min"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_L_S: str_prime = "l"; str_second = "s"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_L_S_M2: str_prime = "l"; str_second = "s*m"; str_prime_second = "2"; txt_art = text_art.bruxhe_mit_index_unten; break;
                case eEinheiten.UNIT_LBS_MMBTU: str_prime = "lbs"; str_second = "mmBTU"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_LITER: str_prime = "l"; break;
                case eEinheiten.UNIT_M_H2O: str_prime = "m"; str_second = "H2O"; txt_art = text_art.einzeilig_index_unten; break;
                case eEinheiten.UNIT_M2: str_prime = "m"; str_second = "2"; txt_art = text_art.einzeilig_index_oben; break;
                case eEinheiten.UNIT_M3: str_prime = "m"; str_second = "3"; txt_art = text_art.einzeilig_index_oben; break;
                case eEinheiten.UNIT_M3_H: str_prime = "m"; str_second = "3"; str_prime_second = "h"; txt_art = text_art.bruche_mit_index_oben; break;
                case eEinheiten.UNIT_M3_S: str_prime = "m"; str_second = "3"; str_prime_second = "s"; txt_art = text_art.bruche_mit_index_oben; break;
                case eEinheiten.UNIT_MBAR: str_prime = "mbar"; break;
                case eEinheiten.UNIT_METER: str_prime = "m"; break;
                case eEinheiten.UNIT_MG: str_prime = "mg"; break;
                case eEinheiten.UNIT_MG_KWH: str_prime = "mg"; str_second = "kWh"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_MG_M3: str_prime = "mg"; str_second = "m"; str_prime_second = "3"; txt_art = text_art.bruxhe_mit_index_unten; break;
                case eEinheiten.UNIT_MG_MJ: str_prime = "mg"; str_second = "MJ"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_MM_H2O: str_prime = "mm"; str_second = "H2O"; txt_art = text_art.einzeilig_index_unten; break;
                case eEinheiten.UNIT_MPS: str_prime = "m"; str_second = "s"; txt_art = text_art.bruche; break;
                case eEinheiten.UNIT_PA: str_prime = "Pa"; break;
                case eEinheiten.UNIT_PERCENT: str_prime = "%"; break;
                case eEinheiten.UNIT_PPM: str_prime = "ppm"; break;
                case eEinheiten.UNIT_PSI: str_prime = "psi"; break;
                case eEinheiten.UNIT_S_LITER: str_prime = "sl"; break;
                case eEinheiten.UNIT_SECONDS: str_prime = "s"; break;
                case eEinheiten.UNIT_VOL_PERCENT: str_prime = "%"; break;
                case eEinheiten.UNIT_W_M2_K: str_prime = "W"; str_second = "m2*°K"; txt_art = text_art.bruche; break;
            }
            // This font object is the widget's own font, so every size change below also changes
            // the widget's font until it is reset at the end of the method.
            PdfFont fontRaw = widgetTB.Font;
            double origFontSize = widgetTB.Font.Size;
            PdfVisualRectangle recOrigEinheit = widgetTB.VisualRectangle;
            PdfPageGraphics grUnits = page.Graphics;
            /// ersetze recEinheit's Links und Breite mit dem Einheit-Bereich //
            recOrigEinheit.Left = recOrigEinheit.Left + recOrigEinheit.Width - mwls.width_Einheit;
            recOrigEinheit.Width = mwls.width_Einheit;
            PdfPen matPen = new PdfPen(PdfRgbColor.Black, 0);
            PdfBrush brush = new PdfBrush();
            // This option's font is the widget font, so setting singleEinheitOpt.Font.Size resizes
            // the widget font too.
            PdfStringAppearanceOptions singleEinheitOpt = new PdfStringAppearanceOptions(widgetTB.Font, null, brush);
            PdfStringLayoutOptions singleEinheitLayOpt = new PdfStringLayoutOptions();
            singleEinheitLayOpt.X = recOrigEinheit.Left;
            singleEinheitLayOpt.Y = recOrigEinheit.Top;
            singleEinheitLayOpt.Width = recOrigEinheit.Width;
            singleEinheitLayOpt.Height = recOrigEinheit.Height;
            singleEinheitLayOpt.HorizontalAlign = PdfStringHorizontalAlign.Center;
            singleEinheitLayOpt.VerticalAlign = PdfStringVerticalAlign.Middle;

            switch(txt_art)
            {
                case text_art.einzeilig:
                {
                    // ppm is drawn at 70 percent of the original size and other one-line units at
                    // 90 percent of the current size. The strip width was measured from "ppm_",
                    // and that text has to fit in it.
                    if(einheit==eEinheiten.UNIT_PPM)
                        singleEinheitOpt.Font.Size = origFontSize * 0.7;
                    else
                        singleEinheitOpt.Font.Size = widgetTB.Font.Size * 0.9;
                    page.Graphics.DrawString(str_prime, singleEinheitOpt, singleEinheitLayOpt);
                    break;
                }
                case text_art.zweinzeilig :
                {
                    singleEinheitOpt.Font.Size = (widgetTB.Font.Size * 0.5);
                    singleEinheitLayOpt.Height = recOrigEinheit.Height / 2;
                    page.Graphics.DrawString(str_prime, singleEinheitOpt, singleEinheitLayOpt);
                    singleEinheitLayOpt.Y = singleEinheitLayOpt.Y + recOrigEinheit.Height / 2;
                    page.Graphics.DrawString(str_second, singleEinheitOpt, singleEinheitLayOpt);
                    break;
                }
                // Numerator in the upper half of the strip and denominator in the lower half, both
                // at half size. The dividing line lies on the boundary and covers the middle half
                // of the strip. For a strip at X 145 with width 15, the line runs from 148.75 to
                // 156.25.
                case text_art.bruche:
                {
                    singleEinheitOpt.Font.Size = widgetTB.Font.Size * 0.5;
                    singleEinheitLayOpt.Height = recOrigEinheit.Height / 2;
                    page.Graphics.DrawString(str_prime, singleEinheitOpt, singleEinheitLayOpt);
                    singleEinheitLayOpt.Y = singleEinheitLayOpt.Y + recOrigEinheit.Height / 2;
                    page.Graphics.DrawLine(matPen, singleEinheitLayOpt.X + 0.25 * singleEinheitLayOpt.Width, singleEinheitLayOpt.Y,
                        singleEinheitLayOpt.X + 0.75 * singleEinheitLayOpt.Width, singleEinheitLayOpt.Y);
                    page.Graphics.DrawString(str_second, singleEinheitOpt, singleEinheitLayOpt);
                    break;
                }
                // A raised exponent after the numerator, over a denominator, as for m³ per hour.
                // The numerator and denominator are measured at half size and the exponent at one
                // third. The numerator with its exponent is centred on its combined width, and the
                // denominator on its own width. The line starts at the numerator and spans the
                // wider of the two.
                case text_art.bruche_mit_index_oben:
                {
                    fontRaw.Size = origFontSize * 0.5;
                    PdfPoint pPrime = mwls.stringMeassure(fontRaw, str_prime);
                    PdfPoint pUnten = mwls.stringMeassure(fontRaw, str_prime_second);
                    fontRaw.Size = origFontSize * 0.33;
                    PdfPoint pOben = mwls.stringMeassure(fontRaw, str_second);

                    double pWidth = pPrime.X + pOben.X;
                    double pBreite = pUnten.X;
                    double breite = (pWidth > pBreite) ? pWidth : pBreite;
                    double xunten = singleEinheitLayOpt.X + (singleEinheitLayOpt.Width - pWidth) / 2;
                    double xoben = xunten + pPrime.X;
                    double xindex = singleEinheitLayOpt.X + (singleEinheitLayOpt.Width - pBreite) / 2;

                    // The three heights are stacked and centred in the strip. The numerator starts
                    // half an exponent height below the exponent. The line lies 1.1 numerator
                    // heights below that, and the denominator just under the line.
                    double height = pPrime.Y + pOben.Y + pUnten.Y;
                    double yoben = singleEinheitLayOpt.Y + (singleEinheitLayOpt.Height - height) / 2;
                    double yunten = yoben + (pOben.Y * 0.5);
                    double yStrich = yunten + pPrime.Y * 1.1;
                    double yIndex = yStrich + pPrime.Y * 0.1;

                    // The exponent is drawn while the font is still at one-third size. The size
                    // then goes back to one half for the other parts.
                    page.Graphics.DrawString(str_second, fontRaw, brush, xoben, yoben);
                    fontRaw.Size = origFontSize * 0.5;
                    page.Graphics.DrawString(str_prime, fontRaw, brush, xunten, yunten);                                  
                    page.Graphics.DrawLine(matPen, xunten, yStrich, xunten + breite, yStrich);
                    page.Graphics.DrawString(str_prime_second, fontRaw, brush, xindex, yIndex);                
                    break;
                }
                // A numerator over a denominator followed by a small index, as for kg per m³. The
                // line spans the wider of the numerator and the denominator plus index, but at
                // least half the strip, starting at the matching left edge. Example: strip X 145,
                // width 15, widths 4, 3 and 1 give a line width of 7.5 starting at 148.75.
                case text_art.bruxhe_mit_index_unten:
                {
                    fontRaw.Size = origFontSize * 0.5;
                    PdfPoint pOben = mwls.stringMeassure(fontRaw, str_prime);
                    PdfPoint pUnten = mwls.stringMeassure(fontRaw, str_second);
                    fontRaw.Size = origFontSize * 0.33;
                    PdfPoint pIndex = mwls.stringMeassure(fontRaw, str_prime_second);

                    /// Die BreitenVergleich-Stelle //
                    double breitemUnten = pOben.X;
                    double breitemStrich = pUnten.X + pIndex.X;
                    double xoben = singleEinheitLayOpt.X + (singleEinheitLayOpt.Width - breitemUnten) / 2;
                    /// Theoretisch bzw, was passt schon in einen Strich rein an Breite...
                    double pBreite = xoben;
                    double xunten = singleEinheitLayOpt.X + (singleEinheitLayOpt.Width - breitemStrich) / 2;
                    double breite = xunten;
                    double xindex = xunten + pUnten.X;
                    // When the numerator is wider, the line starts where the numerator starts.
                    // Otherwise it starts where the denominator starts.
                    if(breitemUnten > breitemStrich)
                    {
                        pBreite = breitemUnten;
                        breite = xoben;
                    }
                    else
                        pBreite = breitemStrich;
                    // Narrow units still get a line half the strip wide, centred by starting a
                    // quarter of the width in.
                    if (pBreite < (singleEinheitLayOpt.Width / 2))
                    {
                        pBreite = singleEinheitLayOpt.Width / 2;
                        breite = singleEinheitLayOpt.X + (singleEinheitLayOpt.Width / 4);  
                    }
                    /// Die Richge-Stelle //
                    double height = pOben.Y + pUnten.Y + pIndex.Y;
                    // An extra numerator height is taken off before halving, which moves the whole
                    // stack up. The line lies 1.5 numerator heights below the numerator's top, and
                    // the denominator half an index height below the line.
                    double yoben = singleEinheitLayOpt.Y + (singleEinheitLayOpt.Height - height - pOben.Y) / 2;
                    double yunten = yoben + pOben.Y * 1.5;
                    double yStrich = yunten + pIndex.Y*0.1;
                    double yindex = yStrich + pIndex.Y * 0.5;

                    // The index is drawn first, while the font is at one-third size. The font then
                    // goes back to half size for the numerator and denominator.
                    page.Graphics.DrawString(str_prime_second, fontRaw, brush, xindex, yStrich);
                    fontRaw.Size = origFontSize * 0.5;
                    page.Graphics.DrawString(str_prime, fontRaw, brush, xoben, yoben);
                    page.Graphics.DrawLine(matPen, breite, yunten, breite + pBreite, yunten);
                    page.Graphics.DrawString(str_second, fontRaw, brush, xunten, yindex);              
                    break;
                }
            }
            /// Die Schriftart Größen in PDF Dokument zurücksetzen // 
            widgetTB.Font.Size = origFontSize;
        }

        /// <summary>
        /// Encodes the configured header lines as a UTF-8 QR code with error correction level Q,
        /// writing null lines as empty lines. It draws the code at x 700, y 0 on the first page.
        /// Nothing is drawn when no header lines are configured.
        /// </summary>
        private static void set_QR_Code(PdfFixedDocument doc)
        {
            String text_QR = "Firma Beispiel Messtechnik GmbH\r\nMusterplatz 1 \r\n00000 Musterstadt\r\nGermany\r\n" +
        "Tel. +00 0000 00 000\r\nFax. +00 0000 00 00 000 \r\ninfo@company.example\r\n";
            
            String[] compInfo = S_Activity.konfig_A600.str_PDF_Kopfzeilen;
            if ((compInfo != null) && (compInfo.Length > 0))
            {
                StringBuilder text = new StringBuilder();
                for (int i = 0; i < compInfo.Length; i++ )
                {
                    if (compInfo[i] != null)
                        text.AppendLine(compInfo[i]);
                    else
                        text.AppendLine(string.Empty);
                    
                }
                PdfQrBarcode qrCode = new PdfQrBarcode();
                qrCode.CharacterSet = PdfQrBarcodeCharacterSet.Utf8;
                qrCode.ErrorCorrectionLevel = PdfQrBarcodeErrorCorrectionLevel.Q;
                qrCode.Data = text.ToString();
                // Doubling both module dimensions doubles the printed size of the code.
                qrCode.XDimension *= 2;
                qrCode.YDimension *= 2;
                doc.Pages[0].Graphics.DrawBarcode(qrCode, 700, 0);
            }         
        }
        #region Test
        /// <summary>
        /// Fills the template's form fields directly instead of drawing page content. Each field
        /// gets the text from getFeldInhalt, or "Field i" (such as "Field 3") when that is empty.
        /// Fields are made read-only and their first text box is shown right-aligned. Returns the
        /// saved path, or an empty string on any exception.
        /// </summary>
        public static String test()
        {
            /// Generiere den Dateinamen und den Pfad dazu //
            DateTime date = Log_mrw.copyStack[0].measTime;
            String fileName = "Doc_" + date.ToShortDateString() + "__" + date.ToLongTimeString();
            fileName = fileName.Replace(':', '_').Replace('.', '_').Replace('/', '_') + ".pdf";
            String filePathName = System.IO.Path.Combine(Konfiguration.sdCardPath, fileName);
            
            /// Kann die Datei geöffnet werden... //
            try
            {
                // Get SD card path
                String storageSDcardPath = getStoragePath();
                // Create PDF document //
                Assembly assembly = typeof(S_Activity).Assembly;
                Stream resourceStream = assembly.GetManifestResourceStream("A550.A550_Mess_APP.pdf");
                PdfFixedDocument fixedDoc = new PdfFixedDocument(resourceStream);
                // Here the stream is read by one document only and is closed right after loading.
                resourceStream.Close();

                if (fixedDoc != null)
                {
                    int maxIndex = fixedDoc.Form.Fields.Count;
                    String[] debug = new string[maxIndex];
                    // Copy values from UI field to pdf field //
                    for (int i = 0; i < maxIndex; i++)
                    {
                        debug[i] = fixedDoc.Form.Fields[i].Name;
                        String valueTB = getFeldInhalt(debug[i]);
                        if (String.IsNullOrEmpty(valueTB))
                            valueTB = "Field " + i.ToString();
                        fixedDoc.Form.Fields[i].Value = valueTB;
                        fixedDoc.Form.Fields[i].ReadOnly = true;

                        // Add some image and some text to view BG of fields
                        if (fixedDoc.Form.Fields[i].Widgets != null && fixedDoc.Form.Fields[i].Widgets.Count > 0)
                        {
                            fixedDoc.Form.Fields[i].Widgets[0].Hidden = false;
                            PdfTextBoxWidget widgetTB = fixedDoc.Form.Fields[i].Widgets[0] as PdfTextBoxWidget;
                            if (widgetTB != null)
                            {
                                widgetTB.Align = PdfStringHorizontalAlign.Right;
                                PdfVisualRectangle rec = widgetTB.VisualRectangle;
                                if ((i == 4) && (i == 1))
                                {
                                    fixedDoc.Pages[0].Graphics.DrawEllipse(new PdfBrush(PdfRgbColor.Beige), rec.Left, rec.Top, rec.Width, rec.Height);
                                    fixedDoc.Pages[0].Graphics.DrawString("Field 5 Test",
                                            new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 16),
                                            new PdfBrush(PdfRgbColor.BlueViolet), rec.Left, rec.Top);

                                    // Draws a 100×100 bitmap and writes it as a PNG file beside
                                    // the report. It then loads the file back as a PDF image and
                                    // places it at the widget's top-left corner. If writing fails,
                                    // the output path is cleared, so the later Save throws and the
                                    // method returns empty.
                                    Android.Graphics.Bitmap out1 = Android.Graphics.Bitmap.CreateBitmap(100, 100, Android.Graphics.Bitmap.Config.Argb8888);
                                    Android.Graphics.Canvas canvas = new Android.Graphics.Canvas(out1);
                                    canvas.DrawARGB(255, 200, 20, 50);
                                    Android.Graphics.Paint paint = new Android.Graphics.Paint();
                                    paint.Color = Android.Graphics.Color.Green;
                                    canvas.DrawCircle(20, 30, 20, paint);
                                    String filenameChart = System.IO.Path.Combine(Konfiguration.sdCardPath, "bild.png");
                                    Stream outfile;
                                    PdfPngImage png = null;
                                    try
                                    {
                                        outfile = System.IO.File.OpenWrite(filenameChart);
                                        out1.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, outfile);
                                        outfile.Close();
                                        png = new PdfPngImage(filenameChart);
                                    }
                                    catch (Exception e)
                                    {
                                        String a = e.Message;
                                        String b = e.ToString();
                                        filePathName = String.Empty;
                                    }
                                    if ((png != null) && (png.Width > 0) && (png.Height > 0))
                                        fixedDoc.Pages[0].Graphics.DrawImage(png, rec.Left, rec.Top, png.Width, png.Height);
                                }
                            }
                        }
                    }
                    fixedDoc.Save(filePathName);
                }
            }
            catch (Exception e)
            {
                String b = e.Message;
                String a = e.ToString();
                filePathName = String.Empty;
            }
            return filePathName;
        }
        /// <summary>
        /// Maps the field names used by test to text. "customersystem" and "fuel" both give the
        /// fuel name of the first measurement, and "date" gives its short date. Every other name,
        /// including names starting with "valuelabel" or "value", gives an empty string.
        /// </summary>
        private static String getFeldInhalt(String TB_Name)
        {
            const String name_customersystem = "customersystem";
            const String name_fuel = "fuel";
            const String name_date = "date";
            const String name_compname = "companyname";
            const String name_valueLabel = "valuelabel";
            const String name_value = "value";
            const String name_customer = "customer";
            switch (TB_Name)
            {
                case name_customersystem:
                case name_fuel:
                    {
                        return myConvert.get_Brennstoffname(Log_mrw.copyStack[0].Brstf_Nr);
                    }
                case name_date:
                    return Log_mrw.copyStack[0].measTime.ToShortDateString();
                case name_compname:
                    return String.Empty;
                case name_customer:
                    return String.Empty;
                default:
                    {
                        if (TB_Name.StartsWith(name_valueLabel))
                        {
                            return String.Empty;
                        }
                        if (TB_Name.StartsWith(name_value))
                        {
                            return String.Empty;
                        }
                    }
                    break;
            }
            return String.Empty;
        }

        /// <summary>
        /// Maps a fixed set of text box names to values from the first measurement. These are the
        /// device, serial number, fuel, check date, and measurement date and time, plus values
        /// looked up through getMesswert. "SignDateTb" gives the current date. The cases that
        /// break, and unknown names, give an empty string.
        /// </summary>
        private static String getFeldInhalt_old(String TB_Name)
        {
            switch (TB_Name)
            {
                case "AddressNameTb":
                case "AddressCompTb":
                case "AddressStreetTb":
                case "AddressCityTb":
                case "CustomerLogoPb":
                case "CustomerNameTb":
                    return String.Empty;
                case "DevNameTb":
                    return Log_mrw.copyStack[0].instrument;
                case "CustomerIdTb":
                    return String.Empty;
                case "DevSnTb":
                    return Log_mrw.copyStack[0].instrument_SerialNumber;                   
                case "InstNameTb":
                    return String.Empty;
                case "InstFuelTb":
                    return myConvert.get_Brennstoffname(Log_mrw.copyStack[0].Brstf_Nr);
                case "DevCalDateTb":
                    return Log_mrw.copyStack[0].instrument_LastCheckDate.ToShortDateString();
                case "LossDateTb":
                    return Log_mrw.copyStack[0].measTime.ToShortDateString();
                case "WegeO2Tb":
                    return String.Empty;
                case "ParaRz1Tb":
                    return String.Empty;
                case "LossTimeTb":
                    return Log_mrw.copyStack[0].measTime.ToShortTimeString();
                case "WegeCovTb":
                    return String.Empty;
                case "ParaRz2Tb":
                    return String.Empty;
                case "LossO2Tb":
                    return getMesswert(e_MRWert.O2);
                case "WegeConTb":
                    return String.Empty;
                case "ParaRz3Tb":
                    return String.Empty;
                case "LossLambdaTb":
                    return getMesswert(e_MRWert.luftzahl);
                case "ParaRzMTb":
                    return String.Empty;
                case "LossCo2Tb":
                    return getMesswert(e_MRWert.CO2);
                case "ParaTempTb":
                    return String.Empty;
                case "AvgO2Tb":
                    return String.Empty;
                case "ParaPhTb":
                    return String.Empty;
                case "LossTlTb":
                    return getMesswert(e_MRWert.TL);
                case "AvgTlTb":
                    return String.Empty;
                case "ParaDerivateTb":
                    return String.Empty;
                case "LossTaTb":
                    return getMesswert(e_MRWert.TA);
                case "AvgTaTb":
                    return String.Empty;
                case "LossQaTb":
                    return getMesswert(e_MRWert.Qa);
                case "AvgQaTb":
                    return String.Empty;
                case "LossEtaTb":
                    return getMesswert(e_MRWert.Eta);
                case "LossTauTb":
                    return getMesswert(e_MRWert.Taup);
                case "LossZugTb":
                    return getMesswert(e_MRWert.PD);
                case "RingO2DiffTb":
                    break;
                case "LossCovTb":
                    return getMesswert(e_MRWert.COv);
                case "LossConTb":
                    return getMesswert(e_MRWert.COn);
                case "RingTempTb":
                    break;
                case "LossNovTb":
                    return getMesswert(e_MRWert.NOv);
                case "LossNonTb":
                    return getMesswert(e_MRWert.NOn);
                case "LossNo2vTb":
                    return getMesswert(e_MRWert.NO2v);
                case "LossNo2nTb":
                    return getMesswert(e_MRWert.NO2n);
                case "LossNoxvTb":
                    return getMesswert(e_MRWert.NOxv);
                case "LossNoxnTb":
                    return getMesswert(e_MRWert.NOxn);
                case "LossSo2vTb":
                    return getMesswert(e_MRWert.SO2v);
                case "LossSo2nTb":
                    return getMesswert(e_MRWert.SO2n);
                case "SignDateTb":
                    return System.DateTime.Now.ToShortDateString();
                case "RingPdTb":
                    break;
                case "RingCoTb":
                    break;
            }
            return String.Empty;
       
        }

        /// <summary>
        /// Returns the first value of the requested kind from the first measurement, with its unit
        /// text appended. Returns an empty string when no entry has that kind.
        /// </summary>
        private static String getMesswert(e_MRWert e_mrw)
        {
            MessRechenWert[] mrw = Log_mrw.copyStack[0].mrw;
            for (int i = 0; i < mrw.Length; i++)
                if (mrw[i].e_mrw == e_mrw)
                    return mrw[i].s_wert + myConvert.getWertEinheit(mrw[i].einheit);
            return String.Empty;
        }
        #endregion
    }

}
