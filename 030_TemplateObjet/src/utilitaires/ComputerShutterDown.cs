using System;
using System.Runtime.InteropServices;

namespace utilitaires
{
	/// <summary>
	/// Activité de l'utilisateur sur le poste.
	/// </summary>
	public static class ComputerShutterDown
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct LASTINPUTINFO
		{
			public uint cbSize;
			public uint dwTime;
		}

		[DllImport("user32.dll")]
		private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

		/// <summary>
		/// Temps écoulé depuis la dernière action (clavier, souris) de l'utilisateur.
		/// </summary>
		public static TimeSpan GetUserInactivity()
		{
			LASTINPUTINFO info = new LASTINPUTINFO { cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO)) };
			if (!GetLastInputInfo(ref info))
				return TimeSpan.Zero;
			return TimeSpan.FromMilliseconds(unchecked((uint)Environment.TickCount - info.dwTime));
		}
	}
}
