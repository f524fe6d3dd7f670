// Stand-in for the commercial Xfinium.Pdf library: only the surface that
// src/A550-App/PdfWriter.cs uses, with the real PDF work handed to PDFsharp 6.
// This file: Xfinium.Pdf.Core.PdfFile (pages taken out of an existing PDF) and the
// helper that reads a caller's stream so that the same stream can be read again.

using System;
using System.IO;
using System.Runtime.CompilerServices;
using PdfSharp.Pdf.IO;
using PdfDocument = PdfSharp.Pdf.PdfDocument;
using PdfDocumentOpenMode = PdfSharp.Pdf.IO.PdfDocumentOpenMode;

namespace Xfinium.Pdf.Core
{
    /// <summary>An existing PDF file from which pages can be extracted.</summary>
    public class PdfFile
    {
        private readonly PdfDocument source;

        /// <summary>Reads the whole PDF from the stream (the same stream may already have been read by a PdfFixedDocument).</summary>
        public PdfFile(Stream stream)
        {
            byte[] data = StreamBytes.Read(stream);
            source = PdfReader.Open(new MemoryStream(data, false), PdfDocumentOpenMode.Import);
        }

        /// <summary>
        /// A copy of page <paramref name="pageIndex"/> (0-based) with its form field
        /// widgets, not yet part of any document; add it with PdfFixedDocument.Pages.Add.
        /// Pages extracted several times share fonts and the content stream of the
        /// source page once added (each gets its own widgets and its own drawing).
        /// </summary>
        public Xfinium.Pdf.PdfPage ExtractPage(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= source.PageCount)
                throw new ArgumentOutOfRangeException("pageIndex");
            Xfinium.Pdf.PdfPage page = new Xfinium.Pdf.PdfPage(source.Pages[pageIndex]);
            Xfinium.Pdf.PdfPage[] pages = new Xfinium.Pdf.PdfPage[source.PageCount];
            pages[pageIndex] = page;
            page.DetachedFields = new Xfinium.Pdf.Forms.PdfFieldCollection(Xfinium.Pdf.Forms.FormReader.Read(source, pages, false));
            return page;
        }
    }

    /// <summary>
    /// Reads all bytes of a caller's stream and leaves a seekable stream rewound to
    /// where it started, so a second reader (PdfWriter.cs passes the same stream to
    /// PdfFixedDocument and then to PdfFile) gets the same bytes. Bytes of streams
    /// that cannot seek are remembered for the stream's lifetime.
    /// </summary>
    internal static class StreamBytes
    {
        private static readonly ConditionalWeakTable<Stream, byte[]> seen = new ConditionalWeakTable<Stream, byte[]>();

        public static byte[] Read(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            byte[] known;
            bool haveKnown = seen.TryGetValue(stream, out known);
            if (!stream.CanRead)
            {
                if (haveKnown)
                    return known;
                throw new ArgumentException("The stream cannot be read.", "stream");
            }
            long start = 0;
            if (stream.CanSeek)
            {
                start = stream.Position;
                if (start >= stream.Length)
                    start = 0;
                stream.Position = start;
            }
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            byte[] data = buffer.ToArray();
            if (stream.CanSeek)
                stream.Position = start;
            if (data.Length == 0 && haveKnown)
                return known;
            seen.AddOrUpdate(stream, data);
            return data;
        }
    }
}
