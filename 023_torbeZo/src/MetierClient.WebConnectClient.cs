/*
 * Builds the Web Connect view of clients from a paged database query, with optional filters.
 * AutoSql attributes fill the raw member fields. PostFill then turns the date triples and phone
 * numbers into Evenements, Mobile and Telephone. After the page loads, Load adds addresses,
 * diffusion list numbers and loyalty cards with a few extra queries covering the whole page, and
 * with per-client card loading. The single-member Load is the paged Load filtered to one number.
 */
using RepGestionBase;
using RepGestionSQL.AutoSql;
using RepMetier;
using DalvaFen;
using RepGestionSQL.Rgpd;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using WebServiceCore.SQL;
using TemplateObjet.API;
using System.Data;
using System.Linq;

namespace torbeZo
{
	public partial class MetierClient : CMetier
	{
		[Description("Client")]
		public class WebConnectClient : WebConnectClientBase, IAutoSqlFillExt
		{

			#region Champs Complémentaire

			[Description("Liste de numéro des listes de diffusion du client")]
			public List<long> NoListeDiffusions = new List<long>();

			[Description("Carte de fidélité attachées à ce client. ")]
			public List<WebConnectCarteFidelite> Cartes = new List<WebConnectCarteFidelite>();

			#endregion

			#region Champs issue de la Base de données

			/// <summary>
			/// These NonSerialized fields hold raw column values used only to build the public
			/// properties, such as the store used for card sorting.
			/// </summary>
			[NonSerialized]
			[AutoSql("{familleclient}.no_magasin")]
			public int _NoMagasin;

			[NonSerialized]
			[AutoSql("{membre}.flag")]
			public int _Flag;

			/// <summary>
			/// NULLIF turns stored zeros into NULL, so an unset day, month or year stays at 0 or
			/// null rather than being read as a real value.
			/// </summary>
			[NonSerialized]
			[AutoSql("NULLIF({membre}.jj1, 0)")]
			public int _JJ1;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.mm1, 0)")]
			public int _MM1;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.aa1, 0)")]
			public int _AA1;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.jj2, 0)")]
			public int _JJ2;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.mm2, 0)")]
			public int _MM2;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.aa2, 0)")]
			public int _AA2;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.jj3, 0)")]
			public int _JJ3;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.mm3, 0)")]
			public int _MM3;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.aa3, 0)")]
			public int _AA3;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.tel1, '')")]
			public string _Tel1;

			[NonSerialized]
			[AutoSql("NULLIF({membre}.tel2, '')")]
			public string _Tel2;

			/// <summary>
			/// The later of the member and family update times.
			/// </summary>
			[AutoSql("GREATEST({membre}.t_lastmaj, {familleclient}.t_lastmaj)", "Date de la dernière modification de ce client")]
			public DateTime DerniereModification;
			[AutoSql("GREATEST({membre}.quarantaine, {familleclient}.quarantaine)", "Vrai si le client n'est plus utilisé et sera supprimé à terme")]
			public bool Quarantaine;

			#endregion

			/// <summary>
			/// Runs after the fields are filled. A date event is built when any of its three parts
			/// is above 0, so a month alone (day 0, month 5, year 0) still gives an event;
			/// otherwise it stays null.
			/// </summary>
			public void PostFill()
			{
				Evenements.anniversaire = _JJ1 > 0 || _MM1 > 0 || _AA1 > 0 ? new DateEvenement(_JJ1, _MM1, _AA1) : null;
				Evenements.event1 = _JJ2 > 0 || _MM2 > 0 || _AA2 > 0 ? new DateEvenement(_JJ2, _MM2, _AA2) : null;
				Evenements.event2 = _JJ3 > 0 || _MM3 > 0 || _AA3 > 0 ? new DateEvenement(_JJ3, _MM3, _AA3) : null;
				if (_Tel1 != null)
				{
					Mobile = new Telephone(_Tel1);
					_ = Mobile.Numero;
				}
				if (_Tel2 != null)
				{
					Telephone = new Telephone(_Tel2);
					_ = Telephone.Numero;
				}
			}

			/// <summary>
			/// Charge un client aux normes du Web Connect
			/// </summary>
			/// <param name="ctx">Contexte du programme</param>
			/// <param name="cfg">Configuration locale de l'instance Web Connect</param>
			/// <param name="no_membre">Numéro du membre à charge</param>
			public static WebConnectClient Load(ContexteMetier ctx, WebConnectConfig cfg, long no_membre, bool includeBons = true)
			{
				// Sorting by No with one item per page returns the requested member, or null when
				// the number does not exist.
				var clients = Load(ctx, cfg, new WebConnectFiltreClient { Nos = new long[] { no_membre } }, new PagerConfig { TI = false, Sort = "No", Nb = 1 }, includeBons);
				if (clients.Items.Count > 0)
					return clients.Items[0];
				else
					return null;
			}

			/// <summary>
			/// Charge un client aux normes du Web Connect
			/// </summary>
			/// <param name="ctx">Contexte du programme</param>
			/// <param name="cfg">Configuration locale de l'instance Web Connect</param>
			/// <param name="filtreClient">Filtre pour sélectionner les clients(optionnel)</param>
			/// <param name="pager">Configuration du pager de la pagination (optionnel)</param>
			public static PagedResult<WebConnectClient> Load(ContexteMetier ctx, WebConnectConfig cfg, WebConnectFiltreClient filtreClient = null, PagerConfig pager = null, bool includeBons = true)
			{
				// The escaped prefix is put into the external-reference filter and exposed to the
				// query as the prefixKey macro.
				var prefixKeySql = cfg.Prefix != null ? FormatString.SqlEscape(cfg.Prefix) : "";

				List<string> wheres = new List<string>();
				// Each filter given adds one condition, and the conditions are joined with AND;
				// with no filter the WHERE text is empty.
				if (filtreClient != null)
				{
					if (filtreClient.DerniereDateModif != null)
						wheres.Add($"@@DerniereModification >= '{filtreClient.DerniereDateModif.Value.ToString("u")}'");
					if (filtreClient.DerniereDateVente != null)
						wheres.Add($"m.no_membre IN (SELECT no_membre FROM carte WHERE date_passage >= '{StringSQL.FormatSQLDate(filtreClient.DerniereDateVente.Value)}')");
					if (filtreClient.CarteModifier != null)
						wheres.Add($"m.no_membre IN (SELECT no_membre FROM carte WHERE t_lastmodif >= '{filtreClient.CarteModifier.Value.ToString("u")}')");
					if (filtreClient.Nos != null && filtreClient.Nos.Length > 0)
						wheres.Add($"@@No IN ({string.Join(",", filtreClient.Nos)})");
					if (filtreClient.Mails != null && filtreClient.Mails.Length > 0)
						wheres.Add($"@@Mail LIKE ANY (ARRAY[{StringSQL.GenerationINCote(filtreClient.Mails)}])");
					if (filtreClient.ExtRefs != null && filtreClient.ExtRefs.Length > 0)
						wheres.Add($"m.no_membre IN (SELECT no_membre FROM cachemembre WHERE prefix = '{prefixKeySql}' AND cle IN ({StringSQL.GenerationINCote(filtreClient.ExtRefs)}))");
				}

				var query = new AutoSqlQuery<WebConnectClient>(@"membre m 
                                            LEFT JOIN familleclient AS f ON (f.no_familleclient = m.no_familleclient)
                                            LEFT JOIN magasin AS mag ON (mag.no_magasin = f.no_magasin)                                           
                                            ", string.Join(" AND ", wheres));
				query.SetCustomMacro("prefixKey", prefixKeySql);

				// The pager sets the page size and sorting; only the returned page is enriched
				// below.
				var pagedResult = PagedQuery<WebConnectClient>.Run(ctx, query, pager);

				if (pagedResult.Items.Count > 0)
				{
					//Chargement des adresses
					var clients = new Dictionary<long, WebConnectClient>();
					// Client numbers key the lookups below, so each diffusion row and address
					// finds its client.
					foreach (var c in pagedResult.Items)
						clients.Add(c.No.Value, c);

					var adresses = new Dictionary<long, List<WebConnectAdresse>>();
					// A single query loads the addresses of every member on the page, without
					// paging, grouped by member number.
					foreach (var item in PagedQuery<WebConnectAdresse>.Run(ctx, new AutoSqlQuery<WebConnectAdresse>("membre m LEFT JOIN familleclient f ON (f.no_familleclient = m.no_familleclient) LEFT JOIN adresses a ON (a.no_adresses = f.no_adresses) LEFT JOIN pays p ON (p.no_pays = a.no_pays)", $"m.no_membre IN ({string.Join(", ", clients.Keys)})"), PagerConfig.All).Items)
					{
						if (!adresses.ContainsKey(item.NoMembre))
							adresses.Add(item.NoMembre, new List<WebConnectAdresse>());
						adresses[item.NoMembre].Add(item);
					}

					// Chargement des Diffusions
					ctx.SQLReader($"SELECT no_clidiffusion, no_membre FROM clidiffusionlien WHERE no_membre IN ({string.Join(",", clients.Keys)})", r =>
					{
						clients[r.DataReader.GetInt64("no_membre")].NoListeDiffusions.Add(r.DataReader.GetInt64("no_clidiffusion"));
					});

					foreach (var client in pagedResult.Items)
					{

						#region Cartes
						MetierCarteClient carteHold = null;
						var cartes = MetierCarteClient.LoadFromCarteClient(ctx, No_Membre: client.No);
						List<MetierCarteClient> valides, perimees, nonValables;
						// Cards are split by validity for the client's store at the current time.
						MetierCarteClient.TriDesCartes(ctx, cartes, out valides, out perimees, out nonValables, client._NoMagasin, DateTime.Now);
						// The first card of each non-empty group is added, in the order valid,
						// expired, unusable, so a client gets at most three cards, and only the
						// one from the valid group is flagged valid.
						foreach (var c in new List<MetierCarteClient>[] { valides, perimees, nonValables })
						{
							if (c.Count > 0)
							{
								if (carteHold == null)
									carteHold = c[0];
								client.Cartes.Add(WebConnectCarteFidelite.CreateFrom(c[0], c == valides));
							}

						}
						#endregion

						#region Adresse
						// Only the first address loaded for the member is used.
						if (adresses.ContainsKey(client.No.Value) && adresses[client.No.Value].Count > 0)
						{
							client.Adresse = adresses[client.No.Value][0];
						}
						#endregion

					}
				}

				// The page is returned even when it is empty; the enrichment steps run only when
				// it has items.
				return pagedResult;
			}
		}
	}
}
