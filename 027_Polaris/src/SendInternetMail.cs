using System;
using System.Net.Mail;
using System.Windows.Forms;
using DesignProgress;
using LoadResources;

namespace Polaris
{
	/// <summary>
	/// Envoi d'un courriel par le serveur SMTP Server (port 25), en tâche de fond ; Sender, s'il
	/// est donné, en est l'expéditeur. Finish est levé à la fin de l'envoi.
	/// </summary>
	public class SendInternetMail
	{
		private readonly string _Server;
		private readonly string _Sender;

		public event Traitment.TraitmentCompleteEventHandler Finish;

		public SendInternetMail(string Server, string Sender)
		{
			_Server = Server;
			_Sender = Sender ?? "";
		}

		public void Send(Form Owner, MailMessage Message)
		{
			if (_Sender != "")
				Message.From = new MailAddress(_Sender);
			Traitment t = new Traitment(LoadPack.Translate("Envoi du courriel"));
			t.OnDo((s, stats) =>
			{
				using (SmtpClient client = new SmtpClient(_Server))
					client.Send(Message);
			});
			t.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) => Finish?.Invoke(Source, Error, ref ExceptionHandled);
			t.BeginExecute(Owner);
		}
	}
}
