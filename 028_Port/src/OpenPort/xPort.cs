using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Port.OpenPort
{
	/// <summary>
	/// A port opened as a device file by its name ("LPT1", "\\.\USB001", or a device path such as
	/// /dev/usb/lp0); the bytes are written to it as they are.
	/// </summary>
	public class xPort
	{
		public enum PortStatus
		{
			available,
			absent,
			busy
		}

		/// <summary>
		/// Shared by the instances that open the same name (see LPT and USB).
		/// </summary>
		public class DonneePort
		{
			public bool _Open;
			public FileStream Flux;
		}

		protected DonneePort _DonneePort = new DonneePort();

		public bool IsOpen
		{
			get { return _DonneePort._Open; }
		}

		public bool Open(string NamePort)
		{
			try
			{
				_DonneePort.Flux = OuvreFichier(NamePort);
				_DonneePort._Open = true;
			}
			catch (Exception)
			{
				_DonneePort._Open = false;
			}
			return _DonneePort._Open;
		}

		public virtual void Close()
		{
			if (_DonneePort.Flux != null)
				_DonneePort.Flux.Close();
			_DonneePort.Flux = null;
			_DonneePort._Open = false;
		}

		public virtual void Flush()
		{
			_DonneePort.Flux.Flush();
		}

		public void Write(byte donnee)
		{
			_DonneePort.Flux.WriteByte(donnee);
		}

		public void Write(byte[] donnee)
		{
			_DonneePort.Flux.Write(donnee, 0, donnee.Length);
		}

		/// <summary>
		/// Each char is sent as its low byte, as RS232 does for a char.
		/// </summary>
		public void Write(string donnee)
		{
			byte[] b = new byte[donnee.Length];
			for (int i = 0; i < donnee.Length; i++)
				b[i] = (byte)donnee[i];
			Write(b);
		}

		public static PortStatus IsPortAvailable(string NamePort)
		{
			try
			{
				OuvreFichier(NamePort).Close();
				return PortStatus.available;
			}
			catch (FileNotFoundException)
			{
				return PortStatus.absent;
			}
			catch (DirectoryNotFoundException)
			{
				return PortStatus.absent;
			}
			catch (Exception)
			{
				return PortStatus.busy;
			}
		}

		/// <summary>
		/// On Windows the device is opened by CreateFile, FileStream refusing device names.
		/// </summary>
		static FileStream OuvreFichier(string NamePort)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return new FileStream(NamePort, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);

			SafeFileHandle h = CreateFile(NamePort, 0xC0000000, 0, IntPtr.Zero, 3, 0, IntPtr.Zero);
			if (h.IsInvalid)
			{
				int erreur = Marshal.GetLastWin32Error();
				if (erreur == 2)
					throw new FileNotFoundException(NamePort);
				if (erreur == 3)
					throw new DirectoryNotFoundException(NamePort);
				throw new IOException(NamePort, erreur);
			}
			return new FileStream(h, FileAccess.ReadWrite);
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);
	}
}
