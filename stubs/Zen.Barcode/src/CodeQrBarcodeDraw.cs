using System;
using System.Drawing;
using System.IO;
using QRCoder;

namespace Zen.Barcode
{
	/// <summary>
	/// Stand-in for Zen.Barcode's QR code drawer, drawn with QRCoder.
	/// </summary>
	public class CodeQrBarcodeDraw
	{
		/// <summary>
		/// The QR code of Text as a square image at least maxBarHeight pixels wide.
		/// </summary>
		public Image Draw(string Text, int maxBarHeight)
		{
			using (QRCodeGenerator generator = new QRCodeGenerator())
			using (QRCodeData data = generator.CreateQrCode(Text, QRCodeGenerator.ECCLevel.M))
			{
				int modules = data.ModuleMatrix.Count;
				int pixelsPerModule = Math.Max(1, (maxBarHeight + modules - 1) / modules);
				byte[] png = new PngByteQRCode(data).GetGraphic(pixelsPerModule);
				return Image.FromStream(new MemoryStream(png));
			}
		}
	}
}
