using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace VReport
{
	/// <summary>
	/// Les passerelles GDI+ de PDFsharp 1.x que les éditions appellent et que PDFsharp 6 (sans GDI+) n'a plus.
	/// </summary>
	public static class PdfSharpGdi
	{
		public static XImage ToXImage(this Image Img)
		{
			MemoryStream ms = new MemoryStream();
			Img.Save(ms, ImageFormat.Png);
			ms.Position = 0;
			return XImage.FromStream(ms);
		}

		public static Color ToGdiColor(this XColor Color)
		{
			return System.Drawing.Color.FromArgb((int)(Color.A * 255), Color.R, Color.G, Color.B);
		}

		public static SizeF ToSizeF(this XSize Size)
		{
			return new SizeF((float)Size.Width, (float)Size.Height);
		}

		public static RectangleF ToRectangleF(this XRect Rect)
		{
			return new RectangleF((float)Rect.X, (float)Rect.Y, (float)Rect.Width, (float)Rect.Height);
		}

		public static void AddRoundedRectangle(this XGraphicsPath Path, XRect Rect, SizeF EllipseSize)
		{
			Path.AddRoundedRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, EllipseSize.Width, EllipseSize.Height);
		}

		extension(XColor)
		{
			public static XColor FromArgb(Color Color)
			{
				return XColor.FromArgb(Color.A, Color.R, Color.G, Color.B);
			}
		}

		extension(XImage)
		{
			public static XImage FromGdiPlusImage(Image Img)
			{
				return Img.ToXImage();
			}
		}

		extension(XGraphics)
		{
			/// <summary>
			/// Remplaçant (stand-in) du dessin GDI+ de PDFsharp 1.x, qu'aucune version servie n'a : l'XGraphics
			/// rendu dessine sur une page PDF de brouillon à la taille de la page, jamais imprimée. Le formateur
			/// met ainsi chaque page en page (l'imprimante reçoit une page par page, l'aperçu les compte),
			/// mais les pages imprimées ou affichées restent blanches ; le rendu PDF reste le chemin des éditions.
			/// </summary>
			public static XGraphics FromGraphics(Graphics Graphics, XSize Size, XGraphicsUnit Unit)
			{
				PdfPage Brouillon = new PdfDocument().AddPage();
				Brouillon.Width = XUnit.FromPoint(Size.Width);
				Brouillon.Height = XUnit.FromPoint(Size.Height);
				return XGraphics.FromPdfPage(Brouillon, Unit);
			}
		}
	}
}
