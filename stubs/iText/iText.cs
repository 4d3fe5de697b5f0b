// Stand-in for iText 7: writes a one-page PDF holding the JPEG images added to a Document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using iText.IO.Image;
using iText.Kernel.Pdf;

namespace iText.Kernel.Pdf
{
    public class PdfWriter
    {
        /// <summary>
        /// Only the file name is kept and nothing is opened here: the file is created when the
        /// Document closes, whereas iText's PdfWriter opens it when constructed.
        /// </summary>
        public PdfWriter(string filename)
        {
            FileName = filename;
        }

        internal string FileName { get; private set; }
    }

    public class PdfDocument
    {
        public PdfDocument(PdfWriter writer)
        {
            Writer = writer;
        }

        internal PdfWriter Writer { get; private set; }
    }
}

namespace iText.IO.Image
{
    public class ImageData
    {
        internal byte[] Bytes;
        internal int Width, Height, Components;
    }

    public static class ImageDataFactory
    {
        public static ImageData CreateJpeg(Uri url)
        {
            byte[] b = File.ReadAllBytes(url.LocalPath);
            int i = 2;
            while (i + 9 < b.Length && b[i] == 0xFF)
            {
                byte m = b[i + 1];
                int len = (b[i + 2] << 8) | b[i + 3];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    return new ImageData { Bytes = b, Height = (b[i + 5] << 8) | b[i + 6], Width = (b[i + 7] << 8) | b[i + 8], Components = b[i + 9] };
                i += 2 + len;
            }
            throw new IOException("Not a JPEG image: " + url);
        }
    }
}

namespace iText.Layout.Element
{
    public class Image
    {
        public Image(ImageData img)
        {
            Data = img;
        }

        internal ImageData Data { get; private set; }
    }
}

namespace iText.Layout
{
    // A4 page; each image at its size in points, stacked from the top-left margin.
    public class Document
    {
        readonly PdfDocument pdf;
        readonly List<iText.Layout.Element.Image> images = new List<iText.Layout.Element.Image>();
        float top = 36, left = 36;

        public Document(PdfDocument pdfDoc)
        {
            pdf = pdfDoc;
        }

        /// <summary>
        /// Only the top and left margins are kept and the right and bottom ones are ignored,
        /// whereas iText's Document uses all four when laying out.
        /// </summary>
        public void SetMargins(float topMargin, float rightMargin, float bottomMargin, float leftMargin)
        {
            top = topMargin;
            left = leftMargin;
        }

        public Document Add(iText.Layout.Element.Image image)
        {
            images.Add(image);
            return this;
        }

        /// <summary>
        /// Everything goes on one A4 page, with images stacked downward from the top margin. An
        /// image that no longer fits is drawn below the page edge instead of being moved to a new
        /// page, as iText would do.
        /// </summary>
        public void Close()
        {
            const float W = 595, H = 842;
            var content = new StringBuilder();
            var res = new StringBuilder();
            float y = H - top;
            for (int n = 0; n < images.Count; n++)
            {
                var d = images[n].Data;
                y -= d.Height;
                content.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "q {0} 0 0 {1} {2} {3} cm /Im{4} Do Q\n", d.Width, d.Height, left, y, n);
                res.AppendFormat("/Im{0} {1} 0 R ", n, 5 + n);
            }
            var objs = new List<byte[]>();
            objs.Add(Latin("<< /Type /Catalog /Pages 2 0 R >>"));
            objs.Add(Latin("<< /Type /Pages /Kids [3 0 R] /Count 1 >>"));
            objs.Add(Latin("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + W + " " + H + "] /Resources << /XObject << " + res + ">> >> /Contents 4 0 R >>"));
            objs.Add(Stream("", Latin(content.ToString())));
            foreach (var im in images)
            {
                var d = im.Data;
                string cs = d.Components == 1 ? "/DeviceGray" : d.Components == 4 ? "/DeviceCMYK" : "/DeviceRGB";
                objs.Add(Stream("/Type /XObject /Subtype /Image /Width " + d.Width + " /Height " + d.Height + " /ColorSpace " + cs + " /BitsPerComponent 8 /Filter /DCTDecode ", d.Bytes));
            }
            using (var fs = new FileStream(pdf.Writer.FileName, FileMode.Create))
            {
                var offsets = new List<long>();
                Write(fs, Latin("%PDF-1.4\n"));
                for (int n = 0; n < objs.Count; n++)
                {
                    offsets.Add(fs.Position);
                    Write(fs, Latin((n + 1) + " 0 obj\n"));
                    Write(fs, objs[n]);
                    Write(fs, Latin("\nendobj\n"));
                }
                long xref = fs.Position;
                var sb = new StringBuilder("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
                foreach (var o in offsets)
                    sb.Append(o.ToString("D10") + " 00000 n \n");
                sb.Append("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                Write(fs, Latin(sb.ToString()));
            }
        }

        static byte[] Stream(string dict, byte[] data)
        {
            var ms = new MemoryStream();
            Write(ms, Latin("<< " + dict + "/Length " + data.Length + " >>\nstream\n"));
            Write(ms, data);
            Write(ms, Latin("\nendstream"));
            return ms.ToArray();
        }

        static byte[] Latin(string s)
        {
            return Encoding.Latin1.GetBytes(s);
        }

        static void Write(Stream s, byte[] b)
        {
            s.Write(b, 0, b.Length);
        }
    }
}
