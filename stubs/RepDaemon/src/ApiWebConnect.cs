// Stand-in for the replicator service, which is not in the first commit: its /api/WebConnect routes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ApiPolaris.WebConnect.Models;
using DalvaFen;
using EmbeddedHttpServer.Exceptions;
using evroBex;
using evroBex.CdeClient;
using evroBex.CdeClient.WebConnect;
using RepGestionBase;
using RepGestionSQL.AutoSql;
using torbeZo;
using WebServiceCore.RestApi;
using WebServiceCore.SQL;

namespace RepDaemon
{
	/// <summary>
	/// WebConnect (boutique en ligne) : clients, cartes prépayées, stocks et réservations, lus par les
	/// objets métier avec la configuration WebConnect de la session.
	/// </summary>
	[RestApiDoc("WebConnect : clients, cartes prépayées, stocks et réservations")]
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

		/// <summary>
		/// Ligne de stock d'un magasin (article) ; le relevé n'en porte rien de plus.
		/// </summary>
		class LigneStock : IAutoSql
		{
			[AutoSql("{article}.no_article", PK = true)]
			public long No;
			[AutoSql("{article}.t_lastmodif")]
			public DateTime DerniereModification;
		}

		[RestApi(Route = "Stocks/Stocks")]
		[RestApiDoc("Le relevé des stocks des magasins du WebConnect, modifiés depuis une date, paginé")]
		public PagedResult<ReleveStock> GetStocks(WebSession session, ContexteReplicateur ctx, DateTime? derniereModification = null, PagerConfig pager = null)
		{
			WebConnectConfig cfg = ((ApiHost.Session)session).WebConnect;
			List<string> filtres = new List<string> { "TRUE" };
			if (cfg.NoMagasins.Count > 0)
				filtres.Add("{article}.no_magasin IN (" + string.Join(", ", cfg.NoMagasins) + ")");
			if (derniereModification.HasValue)
				filtres.Add("@@DerniereModification >= '" + derniereModification.Value.ToString("u") + "'");
			PagedResult<LigneStock> lignes = PagedQuery<LigneStock>.Run(ctx, new AutoSqlQuery<LigneStock>("article", string.Join(" AND ", filtres)), pager);
			return new PagedResult<ReleveStock> { TotalItems = lignes.TotalItems, Pager = lignes.Pager, PagerNext = lignes.PagerNext, PagerPrevious = lignes.PagerPrevious, EndlessPager = lignes.EndlessPager, Items = lignes.Items.Select(l => new ReleveStock()).ToList() };
		}

		[RestApi(Route = "Ventes/Reservations")]
		[RestApiDoc("Les réservations, filtrées et paginées")]
		public PagedResult<WebConnectReservation> GetReservations(WebSession session, ContexteReplicateur ctx, WebConnectFiltreReservation filtreReservations = null, PagerConfig pager = null)
		{
			return MetierCdeClient.WebConnectLoad(ctx, ((ApiHost.Session)session).WebConnect, filtreReservations, pager);
		}
	}
}
