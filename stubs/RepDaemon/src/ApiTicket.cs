// Stand-in for the replicator service, which is not in the first commit: its /api/Ticket routes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using ApiPolaris.Ticket.Ticket;
using EmbeddedHttpServer.Exceptions;
using norroZo.IMail;
using RepGestionBase;
using TemplateObjet.API;
using WebServiceCore.RestApi;

namespace RepDaemon
{
	/// <summary>
	/// Tickets dématérialisés : un ticket de vente (ligvte) dont la signature concorde reçoit un code
	/// à quatre chiffres que le client donne pour le retrouver, ou part par mail.
	/// </summary>
	[RestApiDoc("Tickets dématérialisés : code de téléchargement et envoi par mail d'un ticket de vente")]
	[RestApiNeedSession]
	public class ApiTicket : IRestAPI
	{
		readonly Dictionary<int, TicketInfo> _Codes = new Dictionary<int, TicketInfo>();
		readonly Random _Hasard = new Random();

		[RestApi(Route = "Ticket/TicketActif")]
		[RestApiDoc("Active le ticket (no_ligvte, troisième champ de sa signature, montant) et rend son code")]
		public TicketInfo PostTicketActif([RestApiBodyParam] TicketInfo ticketParam, ContexteReplicateur ctx)
		{
			ticketParam.Activer = Concorde(ticketParam, ctx);
			if (!ticketParam.Activer)
				return ticketParam;
			lock (_Codes)
			{
				TicketInfo connu = _Codes.Values.FirstOrDefault(t => t.noTicket == ticketParam.noTicket);
				if (connu != null)
					return connu;
				int code;
				do
					code = _Hasard.Next(1, 10000);
				while (_Codes.ContainsKey(code));
				ticketParam.CodePin = code;
				_Codes[code] = ticketParam;
			}
			return ticketParam;
		}

		/// <summary>
		/// Le ticket existe avec ce montant, et sa signature (troisième champ) est celle donnée.
		/// </summary>
		static bool Concorde(TicketInfo Ticket, ContexteReplicateur ctx)
		{
			string[] signature = (ctx.SqlQueryScalar<string>("SELECT signature FROM ligvte WHERE no_ligvte = {0}", Ticket.noTicket) ?? "").Split('\t');
			decimal? montant = ctx.SqlQueryScalar<decimal?>("SELECT pvtttc FROM ligvte WHERE no_ligvte = {0}", Ticket.noTicket);
			return signature.Length > 2 && signature[2] == Ticket.Signature && montant == Ticket.Montant;
		}

		[RestApi(Route = "Ticket/TicketEmail")]
		[RestApiDoc("Envoie le ticket (no_ligvte, signature, montant) par mail à email, par la file d'envoi du service")]
		public bool PostTicketEmail([RestApiBodyParam] TicketInfo ticketParam, ContexteReplicateur ctx, string email)
		{
			if (!Concorde(ticketParam, ctx) || !FormatString.IsMail(email ?? ""))
				return false;
			string magasin = ctx.SqlQueryScalar<string>("SELECT m.nom FROM ligvte l JOIN entvte e USING (no_entvte) JOIN magasin m ON (m.no_magasin = e.no_magasin) WHERE l.no_ligvte = {0}", ticketParam.noTicket) ?? "";
			UMessage mail = new UMessage { Subject = "Votre ticket " + magasin, BigBody = string.Format(CultureInfo.GetCultureInfo("fr-FR"), "Ticket n° {0} : {1:C}", ticketParam.noTicket, ticketParam.Montant), SystemName = magasin, SenderName = magasin };
			mail.AddRecipient(email);
			CronHost.LoadPlugins();
			ctx.EnqueueWork(mail);
			return true;
		}

		[RestApi(Route = "Ticket/Ticket")]
		[RestApiDoc("Le ticket du code donné au client")]
		public TicketInfo GetTicket(int CodePin)
		{
			lock (_Codes)
				if (_Codes.TryGetValue(CodePin, out TicketInfo ticket))
					return ticket;
			throw new HttpErrorException(HttpStatusCode.NotFound, "Aucun ticket pour ce code", true);
		}
	}
}
