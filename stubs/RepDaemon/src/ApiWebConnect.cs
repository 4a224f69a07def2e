// Stand-in for the replicator service, which is not in the first commit: its /api/WebConnect routes.
using System;
using System.Net;
using EmbeddedHttpServer.Exceptions;
using evroBex;
using evroBex.CdeClient;
using evroBex.CdeClient.WebConnect;
using RepGestionBase;
using torbeZo;
using WebServiceCore.RestApi;
using WebServiceCore.SQL;

namespace RepDaemon
{
	/// <summary>
	/// WebConnect (boutique en ligne) : clients, cartes prépayées et réservations, lus par les objets
	/// métier avec la configuration WebConnect de la session.
	/// </summary>
	[RestApiDoc("WebConnect : clients, cartes prépayées et réservations")]
	[RestApiNeedSession]
	public class ApiWebConnect : IRestAPI
	{
		[RestApi(Route = "Clients/Clients")]
		[RestApiDoc("Les clients, filtrés et paginés")]
		public PagedResult<MetierClient.WebConnectClient> GetClients(WebSession session, ContexteReplicateur ctx, MetierClient.WebConnectFiltreClient filtreClient = null, PagerConfig pager = null)
		{
			return MetierClient.WebConnectClient.Load(ctx, ((ApiHost.Session)session).WebConnect, filtreClient, pager);
		}

		[RestApi(Route = "Clients/Client")]
		[RestApiDoc("Un client par son numéro")]
		public MetierClient.WebConnectClient GetClient(WebSession session, ContexteReplicateur ctx, MetierClient.WebConnectClientId id = null)
		{
			return (id?.No == null ? null : MetierClient.WebConnectClient.Load(ctx, ((ApiHost.Session)session).WebConnect, id.No.Value))
				?? throw new HttpErrorException(HttpStatusCode.NotFound, "Client inconnu", true);
		}

		[RestApi(Route = "Clients/CartePrePayes")]
		[RestApiDoc("Les cartes prépayées valides, modifiées depuis une date")]
		public PagedResult<MetierCPCarte.WebConnectCartePrePayeeClient> GetCartePrePayes(WebSession session, ContexteReplicateur ctx, DateTime? derniereModifDate = null, PagerConfig pager = null)
		{
			return MetierCPCarte.WebConnectCartePrePayeeClient.Load(ctx, ((ApiHost.Session)session).WebConnect.Prefix, null, null, derniereModifDate, true, true, pager);
		}

		[RestApi(Route = "Clients/CartePrePaye")]
		[RestApiDoc("Une carte prépayée par son code")]
		public MetierCPCarte.WebConnectCartePrePayeeClient GetCartePrePaye(WebSession session, ContexteReplicateur ctx, string codeCarte = null)
		{
			return MetierCPCarte.WebConnectCartePrePayeeClient.Load(ctx, ((ApiHost.Session)session).WebConnect.Prefix, codeCarte)
				?? throw new HttpErrorException(HttpStatusCode.NotFound, "Carte prépayée inconnue", true);
		}

		[RestApi(Route = "Ventes/Reservations")]
		[RestApiDoc("Les réservations, filtrées et paginées")]
		public PagedResult<WebConnectReservation> GetReservations(WebSession session, ContexteReplicateur ctx, WebConnectFiltreReservation filtreReservations = null, PagerConfig pager = null)
		{
			return MetierCdeClient.WebConnectLoad(ctx, ((ApiHost.Session)session).WebConnect, filtreReservations, pager);
		}
	}
}
