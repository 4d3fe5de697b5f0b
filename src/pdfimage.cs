/*
 * Wraps a JPEG file in a single-image PDF next to it and reports success as a bool.
 */
using System;
using iText.Layout;
using iText.IO.Image;
using iText.Kernel.Pdf;
using iText.Layout.Element;

namespace belreria
{
	public class pdfimage
	{
		public pdfimage ()
		{
		}
		public bool MakePdf(string f)
		{
			bool pdf = true;
			try
			{
				// Output for "/x/photo.jpg" is "/x/photo.pdf"; any exception, such as an
				// unreadable file or a relative path rejected by Uri, returns false.
				Document document = new Document(new PdfDocument(new PdfWriter(f.Replace(".jpg","")+".pdf")));
				Image image = new Image(ImageDataFactory.CreateJpeg(new Uri(f)));
		    	document.SetMargins(0,0,0,0);
				document.Add(image);
				document.Close();
			}
			catch{
				pdf = false;
			}
			return pdf;
		}
	}
}
