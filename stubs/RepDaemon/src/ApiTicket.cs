// Stand-in for the replicator service, which is not in the first commit: its /api/Ticket routes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ApiPolaris.Ticket.Ticket;
using EmbeddedHttpServer.Exceptions;
using RepGestionBase;
using WebServiceCore.RestApi;

namespace RepDaemon
{
	/// <summary>
	/// Tickets dématérialisés : un ticket de vente (ligvte) dont la signature concorde reçoit un code
	/// à quatre chiffres que le client donne pour le retrouver.
	/// </summary>
	[RestApiDoc("Tickets dématérialisés : code de téléchargement d'un ticket de vente")]
	[RestApiNeedSession]
	public class ApiTicket : IRestAPI
	{
		readonly Dictionary<int, TicketInfo> _Codes = new Dictionary<int, TicketInfo>();
		readonly Random _Hasard = new Random();

		[RestApi(Route = "Ticket/TicketActif")]
		[RestApiDoc("Active le ticket (no_ligvte, troisième champ de sa signature, montant) et rend son code")]
		public TicketInfo PostTicketActif([RestApiBodyParam] TicketInfo ticketParam, ContexteReplicateur ctx)
		{
			string[] signature = (ctx.SqlQueryScalar<string>("SELECT signature FROM ligvte WHERE no_ligvte = {0}", ticketParam.noTicket) ?? "").Split('\t');
			decimal? montant = ctx.SqlQueryScalar<decimal?>("SELECT pvtttc FROM ligvte WHERE no_ligvte = {0}", ticketParam.noTicket);
			ticketParam.Activer = signature.Length > 2 && signature[2] == ticketParam.Signature && montant == ticketParam.Montant;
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
