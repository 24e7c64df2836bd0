// Stand-in for iTextSharp (not served here): the few members the IDE's PDF export uses,
// handed on to PDFsharp 6 (Times-Roman is drawn with Liberation Serif or DejaVu Serif).
using System;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace iTextSharp.text
{
    /// <summary>
    /// Draws a one-page PDF with PDFsharp: PdfWriter.GetInstance gives the Document its output
    /// stream, Open makes the page and its graphics, PdfContentByte draws on that page, and Close
    /// saves it to the stream.
    /// </summary>
    public class Rectangle
    {
        public readonly float Width, Height;
        public Rectangle(float width, float height) { Width = width; Height = height; }
        public Rectangle Rotate() => new Rectangle(Height, Width);
    }

    public static class PageSize { public static readonly Rectangle A4 = new Rectangle(595, 842); }

    public static class Element { public const int ALIGN_LEFT = 0; }

    public class Image
    {
        internal XImage image;
        internal float x, y, width, height;
        public static Image GetInstance(string filename)
        {
            var i = new Image { image = XImage.FromFile(filename) };
            i.width = i.image.PixelWidth; i.height = i.image.PixelHeight;
            return i;
        }
        public void SetAbsolutePosition(float ax, float ay) { x = ax; y = ay; }
        public void ScaleAbsolute(float w, float h) { width = w; height = h; }
    }

    public class Document : IDisposable
    {
        internal readonly Rectangle size;
        internal Stream stream;
        internal XGraphics gfx;
        PdfDocument pdf;
        public Document(Rectangle pageSize) { size = pageSize; }
        public void Open()
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new FileFontResolver();
            pdf = new PdfDocument();
            var page = pdf.AddPage();
            page.Width = XUnit.FromPoint(size.Width);
            page.Height = XUnit.FromPoint(size.Height);
            gfx = XGraphics.FromPdfPage(page);
        }
        public void Close()
        {
            if (pdf == null) return;
            gfx.Dispose();
            pdf.Save(stream, false);
            pdf = null;
        }
        public void Dispose() { pdf = null; } // without Close(): nothing saved
    }

    class FileFontResolver : IFontResolver
    {
        static readonly string file = new[] {
            "/usr/share/fonts/truetype/liberation/LiberationSerif-Regular.ttf",
            "/usr/share/fonts/truetype/dejavu/DejaVuSerif.ttf" }.FirstOrDefault(File.Exists);
        public FontResolverInfo ResolveTypeface(string family, bool bold, bool italic) => new FontResolverInfo("serif");
        public byte[] GetFont(string faceName) => File.ReadAllBytes(file);
    }
}

namespace iTextSharp.text.pdf
{
    public class BaseFont
    {
        internal string name;
        public static BaseFont CreateFont(string name, string encoding, bool embedded) => new BaseFont { name = name };
    }

    public class PdfContentByte
    {
        readonly Document document;
        XFont font;
        internal PdfContentByte(Document document) { this.document = document; }
        public void SetFontAndSize(BaseFont bf, float size) { font = new XFont(bf.name, size); }
        public void BeginText() { }
        public void EndText() { }
        // iText measures y up from the page's bottom, PDFsharp down from its top
        public void ShowTextAligned(int alignment, string text, float x, float y, float rotation)
        {
            // Unlike iText, alignment and rotation are ignored here, so text is always drawn
            // unrotated and left-aligned from its baseline.
            document.gfx.DrawString(text, font, XBrushes.Black, x, document.size.Height - y, XStringFormats.BaseLineLeft);
        }
        public void AddImage(Image image)
        {
            document.gfx.DrawImage(image.image, image.x, document.size.Height - image.y - image.height, image.width, image.height);
        }
    }

    public class PdfWriter : IDisposable
    {
        public PdfContentByte DirectContent { get; private set; }
        public static PdfWriter GetInstance(Document document, Stream os)
        {
            document.stream = os;
            return new PdfWriter { DirectContent = new PdfContentByte(document) };
        }
        public void Dispose() { }
    }
}
