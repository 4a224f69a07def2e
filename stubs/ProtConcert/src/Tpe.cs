// Stand-in for the card payment terminal and its Concert protocol library (ProtConcert): Tpe sends
// the payment request (till, amount in cents, currency) as a Concert message framed STX..ETX+LRC on
// the port named in OptionTPE.OptionTpe.TpePort (PortStandIn writes it to a file) and answers, as
// the terminal would, with the code set in OptionTpe.Reponse (accepted unless told otherwise).
using System;
using System.Globalization;
using System.Text;
using ObnoTor;
using Port;
using RepMetier.MsgLog;

namespace ProtConcert
{
	/// <summary>Answer codes of the terminal.</summary>
	public static class StatTpe
	{
		public const int TpeAccRetourTransactionAccepter = 0;
		public const int TpeAccRetourTransactionAccepterBanque = 1;
		public const int TpeAccRetourTransactionRefuser = 7;
	}

	/// <summary>Terminal settings: on or off, currency (ISO number), its port, the stand-in's answer.</summary>
	public class OptionTPE
	{
		public static OptionTPE OptionTpe = new OptionTPE();

		public bool Actif;
		public string CodeMonnaie = "978";
		public TOptionPort TpePort = new TOptionPort();
		public int Reponse = StatTpe.TpeAccRetourTransactionAccepter;
	}

	public class EventArgsTPE : EventArgs
	{
		public int CodeTpe { get; private set; }

		public EventArgsTPE(int CodeTpe)
		{
			this.CodeTpe = CodeTpe;
		}
	}

	/// <summary>A conversation with the terminal on its port.</summary>
	public class CommunicationTpe
	{
		protected readonly IPort _Port;

		public CommunicationTpe(IPort Port)
		{
			_Port = Port;
		}

		public void CloseFrom()
		{
			if (_Port.IsOpen)
				_Port.Close();
		}
	}

	/// <summary>One card payment: Run sends the request and hands the answer to Retour.</summary>
	public class Tpe : CommunicationTpe
	{
		readonly decimal _Montant;
		readonly int _Caisse;
		readonly string _Devise;
		readonly VForm _Form;
		readonly Action<object, EventArgsTPE> _Retour;
		readonly UMsgLogCSTRights _Log;

		public Tpe(decimal Montant, int Caisse, string Devise, IPort Port, VForm Form, Action<object, EventArgsTPE> Retour, UMsgLogCSTRights Log)
			: base(Port)
		{
			_Montant = Montant;
			_Caisse = Caisse;
			_Devise = Devise;
			_Form = Form;
			_Retour = Retour;
			_Log = Log;
		}

		/// <summary>Concert message: till (2), amount in cents (8), answer wanted, debit, card, currency (3), private (10).</summary>
		public static byte[] Message(decimal Montant, int Caisse, string Devise)
		{
			string corps = (Caisse % 100).ToString("00") + decimal.Round(Montant * 100).ToString("00000000", CultureInfo.InvariantCulture) + "1" + "0" + "0" + Devise.PadLeft(3, '0') + new string(' ', 10);
			byte[] b = Encoding.ASCII.GetBytes("\x02" + corps + "\x03" + " ");
			byte lrc = 0;
			for (int i = 1; i < b.Length - 1; i++)
				lrc ^= b[i];
			b[b.Length - 1] = lrc;
			return b;
		}

		public void Run()
		{
			if (!_Port.IsOpen)
				_Port.Open();
			_Port.Write(Message(_Montant, _Caisse, _Devise));
			_Port.Flush();
			_Retour(this, new EventArgsTPE(OptionTPE.OptionTpe.Reponse));
		}
	}
}
