using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LoadResources.Constantes
{
	/// <summary>
	/// Copie de l'écran ou d'une fenêtre : les fonctions de Windows (gdi32, user32) ; ailleurs
	/// (Mono sous X11), la même copie par Graphics.CopyFromScreen, le contexte d'une fenêtre
	/// étant la fenêtre elle-même (IntPtr.Zero : l'écran).
	/// </summary>
	public static class Gdi32
	{
		private static readonly bool _Windows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		[DllImport("gdi32.dll", EntryPoint = "BitBlt")]
		private static extern bool _BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

		[DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
		private static extern IntPtr _GetDesktopWindow();

		[DllImport("user32.dll", EntryPoint = "GetWindowDC")]
		private static extern IntPtr _GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC")]
		private static extern int _ReleaseDC(IntPtr hWnd, IntPtr hDC);

		public static IntPtr GetDesktopWindow()
		{
			return _Windows ? _GetDesktopWindow() : IntPtr.Zero;
		}

		public static IntPtr GetWindowDC(IntPtr hWnd)
		{
			return _Windows ? _GetWindowDC(hWnd) : hWnd;
		}

		public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
		{
			return _Windows ? _ReleaseDC(hWnd, hDC) : 1;
		}

		/// <summary>
		/// Copie la zone (nXSrc, nYSrc, nWidth, nHeight) de la source en (nXDest, nYDest) ; hors
		/// Windows seule la copie telle quelle (SRCCOPY) est faite.
		/// </summary>
		public static bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop)
		{
			if (_Windows)
				return _BitBlt(hdcDest, nXDest, nYDest, nWidth, nHeight, hdcSrc, nXSrc, nYSrc, dwRop);
			Control source = hdcSrc == IntPtr.Zero ? null : Control.FromHandle(hdcSrc);
			Point origine = source == null ? Point.Empty : (source is Form ? source.Location : source.PointToScreen(Point.Empty));
			using (Graphics g = Graphics.FromHdc(hdcDest))
				g.CopyFromScreen(origine.X + nXSrc, origine.Y + nYSrc, nXDest, nYDest, new Size(nWidth, nHeight));
			return true;
		}
	}
}
