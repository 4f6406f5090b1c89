// Stand-in for the commercial SelectPdf HTML-to-PDF library (not served here, and a renderer).
// It does not draw the HTML: ConvertHtmlString keeps the visible text (tags stripped) and
// Save() writes it into a plain PDF (Helvetica, one page per 70 lines) that pdftotext reads back.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SelectPdf
{
    public enum PdfPageSize { A4 }

    public enum PdfPageOrientation { Portrait }

    public enum HtmlToPdfPageFitMode { AutoFit }

    public class HtmlToPdfOptions
    {
        public PdfPageSize PdfPageSize { get; set; }
        public PdfPageOrientation PdfPageOrientation { get; set; }
        public int MarginTop { get; set; }
        public int MarginBottom { get; set; }
        public int MarginLeft { get; set; }
        public int MarginRight { get; set; }
        public HtmlToPdfPageFitMode AutoFitWidth { get; set; }
        public HtmlToPdfPageFitMode AutoFitHeight { get; set; }
    }

    public class HtmlToPdf
    {
        public HtmlToPdfOptions Options { get; } = new HtmlToPdfOptions();

        /// <summary>
        /// Unlike SelectPdf, which renders the HTML layout, this stub keeps only visible text, one
        /// line per block element cut at 95 characters, and ignores every option.
        /// </summary>
        public PdfDocument ConvertHtmlString(string html)
        {
            string text = Regex.Replace(html ?? "", @"<(head|style|script)\b.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<(br|/p|/div|/tr|/h\d|/li|/table)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", " ");
            text = WebUtility.HtmlDecode(text);
            var lines = text.Split('\n')
                .Select(l => Regex.Replace(l, @"\s+", " ").Trim())
                .Where(l => l.Length > 0)
                .SelectMany(l => l.Chunk(95).Select(c => new string(c)))
                .ToList();
            return new PdfDocument(lines);
        }
    }

    public class PdfDocument
    {
        private const int LinesPerPage = 70;
        private readonly List<string> _lines;

        internal PdfDocument(List<string> lines)
        {
            _lines = lines;
        }

        /// <summary>
        /// Pages are always A4 portrait (595 by 842 points) whatever Options asks, and characters
        /// above Latin-1 become '?'.
        /// </summary>
        public byte[] Save()
        {
            var pages = _lines.Chunk(LinesPerPage).ToList();
            if (pages.Count == 0) pages.Add(Array.Empty<string>());
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => $"{4 + 2 * i} 0 R")) + $"] /Count {pages.Count} >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            foreach (var page in pages)
            {
                var content = new StringBuilder("BT /F1 10 Tf 12 TL 40 800 Td\n");
                foreach (var line in page)
                {
                    content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
                }
                content.Append("ET");
                int contentId = objects.Count + 2;
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {contentId} 0 R >>");
                objects.Add($"<< /Length {Encoding.Latin1.GetByteCount(content.ToString())} >>\nstream\n{content}\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = Encoding.Latin1.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// Does nothing here; SelectPdf's Close closes the document and frees its resources.
        /// </summary>
        public void Close()
        {
        }

        private static string Escape(string line)
        {
            var sb = new StringBuilder();
            foreach (char c in line)
            {
                if (c == '(' || c == ')' || c == '\\') sb.Append('\\');
                sb.Append(c > 255 ? '?' : c);
            }
            return sb.ToString();
        }
    }
}
