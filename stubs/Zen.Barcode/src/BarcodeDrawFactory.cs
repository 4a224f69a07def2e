namespace Zen.Barcode
{
	/// <summary>
	/// Stand-in for Zen.Barcode's factory: only the QR code drawer that the labels use.
	/// </summary>
	public static class BarcodeDrawFactory
	{
		public static CodeQrBarcodeDraw CodeQr { get; } = new CodeQrBarcodeDraw();
	}
}
