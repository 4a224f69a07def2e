using System;
using System.Runtime.InteropServices;

namespace LoadResources.Constantes
{
	/// <summary>
	/// Fonctions de Windows (gdi32, user32) pour copier l'écran ou une fenêtre.
	/// </summary>
	public static class Gdi32
	{
		[DllImport("gdi32.dll")]
		public static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDesktopWindow();

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
	}
}
