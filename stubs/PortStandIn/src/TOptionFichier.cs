// Stand-in for a device on a serial, USB or parallel port (Epson receipt or cheque printer, the cash
// drawer on its port, the customer display, an Eltron/Zebra label or card printer): the port type
// TOptionFichier appends every byte a driver sends to the file named in its settings, and answers
// the status the drivers read (port open, device busy) from its settings.
using System;
using System.IO;
using Port;
using TemplateObjet;

namespace PortStandIn
{
	/// <summary>
	/// Port settings, kept in a SerialiseurOption as the other port types once Inscrire has run.
	/// </summary>
	[Serializable]
	public class TOptionFichier : TOptionPort
	{
		public string Fichier = "";
		/// <summary>Answered by ControlWrite: the device is busy.</summary>
		public bool Occupe;

		public TOptionFichier()
		{
			TypeDePort = TypeDePort.RS232;
		}

		/// <summary>
		/// Lets the settings (SerialiseurOption XML) name this port type.
		/// </summary>
		public static void Inscrire()
		{
			SerializableXml<SerialiseurOption>.AddInheritance(typeof(TOptionFichier));
		}

		public override IPort CreatePort()
		{
			return new PortFichier(this);
		}

		public override bool IsParametrage
		{
			get { return true; }
		}

		public override TypePortParam TypePortParam
		{
			get { return TypePortParam.rs232; }
		}

		public override string ParamToString()
		{
			return "Fichier " + Fichier;
		}
	}

	/// <summary>
	/// The device end: a serial line (one byte at a time after the busy check) into the file.
	/// </summary>
	public class PortFichier : IPort
	{
		readonly TOptionFichier _Option;
		FileStream _Fichier;

		public PortFichier(TOptionFichier Option)
		{
			_Option = Option;
		}

		public bool IsCOM
		{
			get { return true; }
		}

		public bool IsOpen
		{
			get { return _Fichier != null; }
		}

		public event EventHandler<PinChangedEventArgs> PinChangedEventHandler;

		public void Open()
		{
			_Fichier = new FileStream(_Option.Fichier, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
		}

		public void Close()
		{
			if (_Fichier != null)
				_Fichier.Close();
			_Fichier = null;
		}

		public void Flush()
		{
			_Fichier.Flush();
		}

		public bool ControlWrite()
		{
			return _Option.Occupe;
		}

		public void Write(byte donnee)
		{
			_Fichier.WriteByte(donnee);
		}

		public void Write(byte[] donnee)
		{
			_Fichier.Write(donnee, 0, donnee.Length);
		}

		public void Write(string donnee)
		{
			foreach (char c in donnee)
				_Fichier.WriteByte((byte)c);
		}
	}
}
