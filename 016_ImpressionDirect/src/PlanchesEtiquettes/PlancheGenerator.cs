/*
 * Builds label sheets for movement, order or stock records. It composes one SQL query over the
 * detail, line and header tables joined to article, model and brand, and runs it. Each row is
 * grouped into a PlancheResult, keyed by label format and optionally by brand, store and sale
 * kind. Each group is then turned into a named PlancheEtiquettes through ConfigurationPlanche.
 * When asked, CreatePrepa then sends one print preparation per sheet to its store's replicator and
 * notifies each store once. ObtainEtiquetteForMvt repeats the same selection but returns only the
 * distinct label formats.
 */
using EditionsSpec.Etiquettes;
using EditionsSpec.TravailPrepare;
using Filters;
using ManagedReports.DataConnectors;
using ManagedReports.Elements;
using piu_GestionStock.Metier.Mouvement;
using norroZo.IMail;
using Port;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using VReport;
using VReport.Etiquette;

namespace ImpressionDirect.PlanchesEtiquettes
{
	/// <summary>
	/// Keeps no static state; each call builds its own query, dictionaries and filters, so separate
	/// calls share nothing.
	/// </summary>
	public static class PlancheGenerator
	{
		/// <summary>
		/// Each sheet must have exactly one store and a PlancheEtiquette already set. The first
		/// sheet with zero or several stores throws, and any sheets before it have already been
		/// sent. A null or empty array returns before any log scope is opened.
		/// </summary>
		static void CreatePrepa(ContexteMetier ctx, PlancheResult[] planches, ParamsEtiqEdit args = null)
		{
			if (planches == null || planches.Length == 0)
				return;

			if (args == null)
				args = new ParamsEtiqEdit(ctx.UserParams);

			using (ctx.UseLog("Impression", true, true, false, false))
			{
				ctx.Logs.Info(LoadResources.LoadPack.Translate("Création de la préparation d'impression"));

				// p and g are filled by GetTravailPrepare for each sheet. nbpages stores p + g and
				// nbetiquettes stores p, so p = 3 and g = 1 give 4 pages and 3 labels.
				int p = 0, g = 0;
				// Collects the destination stores so each store gets a single notification,
				// however many sheets it receives.
				HashSet<string> magSending = new HashSet<string>();

				foreach (PlancheResult planche in planches)
				{
					if (planche.Magasins.Count != 1)
						throw new Exception(LoadResources.LoadPack.Translate("Il n'y a pas qu'un seul magasin pour cette planche, la préparation exige un magasin par planche !"));
					// Magasins is a HashSet with no indexer, so the loop just reads its only
					// element.
					string magasinNo = null;
					foreach (var magasin in planche.Magasins)
						magasinNo = magasin;

					// A non-null SendPrepaToSpecificMag redirects every sheet to that store, so
					// magSending then holds only that one store.
					magasinNo = args.SendPrepaToSpecificMag == null ? magasinNo : args.SendPrepaToSpecificMag;

					// The store is recorded before the null check below, so a sheet that yields no
					// prepared work still triggers a notification for its store.
					magSending.Add(magasinNo);

					//Créé l'objet prepaimpression pour monter tout ça à l'enregistrement
					var xmlObject = planche.PlancheEtiquette.GetTravailPrepare(ctx, out p, out g);
					if (xmlObject != null)
					{
						//Ajouter les données d'étiquettes
						xmlObject.EltronData = ImpressionDirect.Eltron.EltronBon.LoadData(ctx.ProgressTraitment, planche.MakeEltronArgs(args));

						//Ajouter les paramètres d'edition d'étiquette
						xmlObject.ParamsEtiqEdit = args;
						xmlObject.No_Etiquette = planche.NoEtiq;
						xmlObject.NoLigBons.AddRange(planche.LignesBons);

						//Instructions de la préparation
						Instructions nInst = new Instructions();
						// The libelle is truncated to 254 characters, and paramsxml carries the
						// whole serialized object, including Eltron data, arguments and lines.
						nInst.Add(new InstructionInsert("prepaimpression",
							new Field("statut", 1),
							new Field("no_magasin", magasinNo),
							new Field("typeimpression", 0),
							new Field("no_etiquette", planche.NoEtiq),
							new Field("datepreparation", DateTime.Now),
							new Field("libelle", FormatString.TruncateWithGlyph(planche.PlancheEtiquette.GetName(LoadResources.LoadPack.CurrentCulture), 254)),
							new Field("nbpages", p + g),
							new Field("nbetiquettes", p),
							new Field("paramsxml", xmlObject.ToXml())));

						//On envoi directement au mag/local ad hoc
						var res = ctx.SendToReplicateur(nInst, RepPriorities.Normal, JobTypes.ImpressionsDirecte, new string[] { magasinNo });

						//Message dans log
						string message = FormatString.TruncateWithGlyph(LoadResources.LoadPack.StringFormat("Création de la préparation n°{0} - {1} ({4} page(s)), le {2}, par {3}.",
							DalvaFen.ProcedureFormatage.PCode(ctx.UserParams, null, res.ReturnNoReturn("prepaimpression").No_Interne),
							planche.PlancheEtiquette.GetName(LoadResources.LoadPack.CurrentCulture),
							DateTime.Now.ToShortDateString(),
							FormatString.Style(ctx.UserParams.Username),
							p + g), 80);
						ctx.Logs.Info(message);
					}
				}

				Instructions notifInst = new Instructions();
				foreach (string mag in magSending)
				{
					// Any exception during a notification is swallowed, so a failing store does
					// not stop the remaining notifications or the final log line.
					try
					{
						var msg = new MetierMsg(LoadResources.LoadPack.Translate("Gestionnaire d'impressions"), LoadResources.LoadPack.Translate("Vous avez des étiquettes à imprimer !"));
						// PrepaMsg from the arguments is converted to HTML and appended under the
						// fixed title and text.
						msg.Append(FormatString.Transform2HTML(args.PrepaMsg));
						msg.Priority = RepGestionBase.Utilitaire.IMessage.IMailPriorities.EtqPrepa;
						msg.SystemSend(ctx, TypeInfoSyst.MagUser, mag);
					}
					catch { }
				}

				ctx.Logs.Info(LoadResources.LoadPack.Translate("Fin du traitement"));
			}
		}

		/// <summary>
		/// Returns the distinct label format numbers that CreatePlanchesForMvt would group on,
		/// using the same type, quantity, user filter, bons and lignes criteria. No row grouping or
		/// sales joins are involved. A null args is replaced by defaults built from the user
		/// parameters.
		/// </summary>
		public static string[] ObtainEtiquetteForMvt(ContexteMetier ctx, MetierMvt.TypeRealMvt typeBon, IEnumerable<string> bons = null, IEnumerable<string> lignes = null, string xmlFilterBons = null, ParamsEtiqEdit args = null)
		{
			if (args == null)
				args = new ParamsEtiqEdit(ctx.UserParams);

			StringBuilder mvtFrom = new StringBuilder();
			mvtFrom.Append(" FROM ");
			bool isStock = false;
			string linkMvt = null;
			string linkDet = null;

			// Entries, returns, exits and PREP read the movement tables, and Commande reads the
			// order tables. Every other type reads the stock movement tables and sets isStock.
			// linkMvt and linkDet are the header and line keys used by the IN filters below.
			switch (typeBon)
			{
				case MetierMvt.TypeRealMvt.EntreeMagasin:
				case MetierMvt.TypeRealMvt.EntreeRetourCommande:
				case MetierMvt.TypeRealMvt.SortieMagasin:
				case MetierMvt.TypeRealMvt.PREP:
					linkMvt = "ligmvt.no_entmvt";
					linkDet = "detmvt.no_ligmvt";
					mvtFrom.Append("detmvt LEFT JOIN ligmvt ON (ligmvt.no_ligmvt = detmvt.no_ligmvt) LEFT JOIN entmvt ON (entmvt.no_entmvt = ligmvt.no_entmvt) LEFT JOIN article ON (article.no_article = detmvt.no_article)");
					break;
				case MetierMvt.TypeRealMvt.Commande:
					linkMvt = "ligcde.no_entcde";
					linkDet = "detcde.no_ligcde";
					mvtFrom.Append("detcde LEFT JOIN ligcde ON (ligcde.no_ligcde = detcde.no_ligcde) LEFT JOIN entcde ON (entcde.no_entcde = ligcde.no_entcde) LEFT JOIN article ON (article.no_article = detcde.no_article)");
					break;
				default:
					isStock = true;
					linkMvt = "mvtlig.no_mvtmagasin";
					linkDet = "mvtdet.no_mvtlig";
					mvtFrom.Append("mvtdet LEFT JOIN mvtlig ON (mvtlig.no_mvtlig = mvtdet.no_mvtlig) LEFT JOIN mvtmagasin ON (mvtmagasin.no_mvtmagasin = mvtlig.no_mvtmagasin) LEFT JOIN article ON (article.no_article = mvtdet.no_article)");
					break;
			}

			StringBuilder mvtWhere1 = new StringBuilder();
			mvtWhere1.Append("SELECT DISTINCT modele.no_etiquette ");
			// The SELECT clause is prepended only after the FROM part is written, so the switch
			// only has to name its tables.
			mvtFrom.Insert(0, mvtWhere1);
			// The label format comes from the article's model through critmod. An article with no
			// model or critmod yields a null no_etiquette.
			mvtFrom.Append(" LEFT JOIN critmod ON (critmod.no_critmod = article.no_critmod) LEFT JOIN modele ON (modele.no_modele = critmod.no_modele) LEFT JOIN marque ON (marque.no_marque = modele.no_marque)");

			mvtFrom.Append(" WHERE ");
			// Only stock types filter on t_typeent. Other types write "true" so every later
			// condition can start with " AND ".
			if (isStock)
			{
				//filter real stock in the correct type of mvtdet
				if (typeBon == MetierMvt.TypeRealMvt.Transfert)
				{
					mvtFrom.AppendFormat("((mvtdet.t_typeent = {0} AND mvtmagasin.typeent = {0}) or " +
											"(mvtdet.t_typeent = {1} AND mvtmagasin.typeent = {1}))",
											(int)typeBon, 241); // if mvt type is 64, any filter should be of type 241 i.e. tq. inverse + depot
				}
				else
				{
					mvtFrom.AppendFormat("mvtdet.t_typeent = {0} AND mvtmagasin.typeent = {0}", (int)typeBon);
				}
			}
			else
			{
				// The literal true keeps the WHERE clause valid even when no other condition is
				// added.
				mvtFrom.AppendFormat("true");
			}

			// With ForcedQty, a row is kept only when its real quantity is positive and ForcedQty
			// is positive. For ForcedQty 2, a quantity of 5 gives 2 > 0 and is kept, while a
			// quantity of 0 gives 0 and is dropped.
			if (args.ForcedQty != null)
				mvtFrom.AppendFormat(" AND (CASE WHEN ({0}) > 0 THEN {1} ELSE 0 END) > 0", ConfigurationPlanche.GetQtyStringFor(typeBon), args.ForcedQty);
			else
				mvtFrom.AppendFormat(" AND {0} > 0", ConfigurationPlanche.GetQtyStringFor(typeBon));

			var userFilter = new UserFilterComponent(ctx, null);
			userFilter.AddBuiltinCategories();
			userFilter.FilterQuery(mvtFrom.ToString());

			if (xmlFilterBons != null)					// filter pour les informations de bons	
				userFilter.XMLFilter = xmlFilterBons;

			// An empty SQLFilter adds no condition, so the user filter then restricts nothing.
			if (userFilter.SQLFilter != "")
			{
				mvtFrom.Append(" AND ");
				mvtFrom.Append(userFilter.SQLFilter);
			}

			// bons and lignes are appended as IN lists whenever they are not null, using whatever
			// GenerationIN returns.
			if (bons != null)
			{
				mvtFrom.Append(" AND ");
				mvtFrom.Append(linkMvt);
				mvtFrom.Append(" IN (");
				mvtFrom.Append(DalvaFen.StringSQL.GenerationIN(bons));
				mvtFrom.Append(")");
			}

			if (lignes != null)
			{
				mvtFrom.Append(" AND ");
				mvtFrom.Append(linkDet);
				mvtFrom.Append(" IN (");
				mvtFrom.Append(DalvaFen.StringSQL.GenerationIN(lignes));
				mvtFrom.Append(")");
			}
			return ctx.SqlList<string>(mvtFrom.ToString()).ToArray();
		}

		/// <summary>
		/// Groups the matching rows into sheets, builds each sheet's configuration, name and
		/// options, and optionally sends the preparations. Null bons or lignes leave those filters
		/// off. sendPrepa also forces the store into the grouping key, because CreatePrepa requires
		/// one store per sheet.
		/// </summary>
		public static PlancheResult[] CreatePlanchesForMvt(ContexteMetier ctx, MetierMvt.TypeRealMvt typeBon, IEnumerable<string> bons = null, IEnumerable<string> lignes = null, string xmlFilterBons = null, ParamsEtiqEdit args = null, bool sendPrepa = false)
		{
			if (args == null)
				args = new ParamsEtiqEdit(ctx.UserParams);

			// Maps the grouping key built in the reader below to its sheet.
			var planches = new Dictionary<string, PlancheResult>();

			StringBuilder mvtFrom = new StringBuilder();
			mvtFrom.Append(" FROM ");
			bool isStock = false;
			string linkMvt = null;
			string linkDet = null;
			string linkMag = null;
			string linkCode = null;
			switch (typeBon)
			{
				//for entree/sortie, need to switch to detmvt because of inventory which have 2 details
				case MetierMvt.TypeRealMvt.EntreeMagasin:
				case MetierMvt.TypeRealMvt.EntreeRetourCommande:
				case MetierMvt.TypeRealMvt.SortieMagasin:
				case MetierMvt.TypeRealMvt.PREP:
					linkMvt = "ligmvt.no_entmvt";
					linkDet = "detmvt.no_ligmvt";
					linkMag = "entmvt.no_magasin";
					linkCode = "entmvt.code_ent";
					mvtFrom.Append("detmvt LEFT JOIN ligmvt ON (ligmvt.no_ligmvt = detmvt.no_ligmvt) LEFT JOIN entmvt ON (entmvt.no_entmvt = ligmvt.no_entmvt) LEFT JOIN article ON (article.no_article = detmvt.no_article)");
					break;
				case MetierMvt.TypeRealMvt.Commande:
					linkMvt = "ligcde.no_entcde";
					linkDet = "detcde.no_ligcde";
					linkMag = "entcde.no_magasin";
					linkCode = "entcde.code_ent";
					mvtFrom.Append("detcde LEFT JOIN ligcde ON (ligcde.no_ligcde = detcde.no_ligcde) LEFT JOIN entcde ON (entcde.no_entcde = ligcde.no_entcde) LEFT JOIN article ON (article.no_article = detcde.no_article)");
					break;
				default:
					isStock = true;
					linkMvt = "mvtlig.no_mvtmagasin";
					linkDet = "mvtdet.no_mvtlig";
					linkMag = "mvtmagasin.no_magasin";
					linkCode = "mvtmagasin.code_ent";
					mvtFrom.Append("mvtdet LEFT JOIN mvtlig ON (mvtlig.no_mvtlig = mvtdet.no_mvtlig) LEFT JOIN mvtmagasin ON (mvtmagasin.no_mvtmagasin = mvtlig.no_mvtmagasin) LEFT JOIN article ON (article.no_article = mvtdet.no_article)");
					break;
			}

			StringBuilder mvtWhere1 = new StringBuilder();
			// The column order is fixed because the reader uses positions. 0 is the format, 1 the
			// article, 2 the brand, 3 the store, 4 the detail link, 5 the header code, and with
			// SoldePromotion 6 the sale number and 7 the promotion flag.
			mvtWhere1.Append("SELECT DISTINCT modele.no_etiquette, article.no_article, marque.no_marque, ");
			mvtWhere1.Append(linkMag);
			mvtWhere1.Append(", ");
			mvtWhere1.Append(linkDet);
			mvtWhere1.Append(", ");
			mvtWhere1.Append(linkCode);

			if (args.SoldePromotion)
				mvtWhere1.Append(", soldeentete.no_soldeentete, soldeentete.promotion");
			mvtFrom.Insert(0, mvtWhere1);

			mvtFrom.Append(" LEFT JOIN critmod ON (critmod.no_critmod = article.no_critmod) LEFT JOIN modele ON (modele.no_modele = critmod.no_modele) LEFT JOIN marque ON (marque.no_marque = modele.no_marque)");

			if (args.SoldePromotion)
			{
				// The sale joins keep only non-quarantined price, store and header rows whose sale
				// applies to stores and covers the current date. Articles without such a sale get
				// null in columns 6 and 7.
				mvtFrom.Append("LEFT JOIN soldeprix ON (soldeprix.no_article = article.no_article and soldeprix.quarantaine = 0)");
				mvtFrom.Append("LEFT JOIN soldemagasin ON (soldemagasin.no_soldemagasin = soldeprix.no_soldemagasin and soldemagasin.quarantaine = 0)");
				mvtFrom.Append("LEFT JOIN soldeentete ON (soldeentete.no_soldeentete = soldemagasin.no_soldeentete AND (soldeentete.quarantaine = 0 AND soldeentete.magasin = TRUE AND CURRENT_DATE BETWEEN soldeentete.date_debut AND soldeentete.date_fin))");
			}

			mvtFrom.Append(" WHERE ");
			if (isStock)
			{
				//filter real stock in the correct type of mvtdet
				if (typeBon == MetierMvt.TypeRealMvt.Transfert)
				{
					mvtFrom.AppendFormat("((mvtdet.t_typeent = {0} AND mvtmagasin.typeent = {0}) or " +
											"(mvtdet.t_typeent = {1} AND mvtmagasin.typeent = {1}))",
											(int)typeBon, 241); // if mvt type is 64, any filter should be of type 241 i.e. tq. inverse + depot
				}
				else
				{
					mvtFrom.AppendFormat("mvtdet.t_typeent = {0} AND mvtmagasin.typeent = {0}", (int)typeBon);
				}
			}
			else
			{
				mvtFrom.AppendFormat("true");
			}

			if (args.ForcedQty != null)
				mvtFrom.AppendFormat(" AND (CASE WHEN ({0}) > 0 THEN {1} ELSE 0 END) > 0", ConfigurationPlanche.GetQtyStringFor(typeBon), args.ForcedQty);
			else
				mvtFrom.AppendFormat(" AND {0} > 0", ConfigurationPlanche.GetQtyStringFor(typeBon));

			var userFilter = new UserFilterComponent(ctx, null);
			userFilter.AddBuiltinCategories();
			userFilter.FilterQuery(mvtFrom.ToString());

			if (xmlFilterBons != null)					// filter pour les informations de bons	
				userFilter.XMLFilter = xmlFilterBons;

			// A non-empty RestrictToEtqNo excludes every label value in the Etiquettes category
			// and then includes only that one.
			if (args.RestrictToEtqNo != null && args.RestrictToEtqNo != "")
			{
				userFilter.ExcludeAll("Etiquettes");
				userFilter.Include("Etiquettes", args.RestrictToEtqNo);
			}

			if (userFilter.SQLFilter != "")
			{
				mvtFrom.Append(" AND ");
				//the soldeentete filtering will register exclusion factors in soldes, must excludes it.
				mvtFrom.Append(userFilter.SQLFilter.Replace("COALESCE(soldeentete.quarantaine, 0)", "0").Replace("COALESCE(soldemagasin.quarantaine, 0)", "0").Replace("COALESCE(soldeprix.quarantaine, 0)", "0"));
			}

			if (bons != null)
			{
				var bonsFilter = DalvaFen.StringSQL.GenerationIN(bons);
				// When GenerationIN returns an empty string or "0", the condition is left out
				// entirely, so the query is not limited to any bon.
				if (bonsFilter.Length > 0 && bonsFilter != "0")
				{
					mvtFrom.Append(" AND ");
					mvtFrom.Append(linkMvt);
					mvtFrom.Append(" IN (");
					mvtFrom.Append(bonsFilter);
					mvtFrom.Append(")");
				}
			}

			if (lignes != null)
			{
				var lignesFilter = DalvaFen.StringSQL.GenerationIN(lignes);
				if (lignesFilter.Length > 0 && lignesFilter != "0")
				{
					mvtFrom.Append(" AND ");
					mvtFrom.Append(linkDet);
					mvtFrom.Append(" IN (");
					mvtFrom.Append(lignesFilter);
					mvtFrom.Append(")");
				}
			}

			//sort by promo no first (bigger promo beats smaller one)
			if (args.SoldePromotion)
				mvtFrom.Append(" ORDER BY soldeentete.no_soldeentete ASC");

			var etiqFormats = new HashSet<string>();
			var promoArts = new HashSet<string>();
			ctx.SQLReader(mvtFrom.ToString(), (SQLReaderResult result) =>
			{
				string art = result.DataReader.GetString(1);
				string etqFormat = result.DataReader.GetString(0);
				// PrintToEtqNo replaces every row's format, so rows from all models fall into the
				// same format group.
				if (args.PrintToEtqNo != null)
					etqFormat = args.PrintToEtqNo;

				// Example key: format "12", CutAtMarque with brand "7", and a store cut with store
				// "3" give "12-7-3". A promotion row adds "-P", giving "12-7-3-P".
				string hash = etqFormat;
				if (args.CutAtMarque)
					hash += "-" + result.DataReader.GetString(2);
				if (args.CutAtMagasin || sendPrepa)
					hash += "-" + result.DataReader.GetString(3);

				if (args.SoldePromotion)
				{
					//if no solde for this article and article already known to have a solde, skip the article
					// nulls correspond to NOT promotion
					if (result.DataReader.GetString(6) == null)
					{
						if (promoArts.Contains(art))
							return;
					}
					else
					{
						promoArts.Add(art);
						if (result.DataReader.GetBoolean(7))
							hash += "-P";
						else
							hash += "-S";
					}
				}

				// The first row for a key creates its sheet using the effective format.
				if (!planches.ContainsKey(hash))
				{
					planches.Add(hash, new PlancheResult(etqFormat));
					etiqFormats.Add(etqFormat);
				}
				var planche = planches[hash];
				// Every row with a sale adds its sale number to PromoSolde. TypeSolde is the same
				// for all rows of one key, since the key carries the "-P" or "-S" suffix.
				if (args.SoldePromotion && result.DataReader.GetString(6) != null)
				{
					if (planche.PromoSolde == null)
						planche.PromoSolde = new List<string>();

					if (!planche.PromoSolde.Contains(result.DataReader.GetString(6)))
						planche.PromoSolde.Add(result.DataReader.GetString(6));

					if (result.DataReader.GetBoolean(7))
						planche.TypeSolde = "P";
					else
						planche.TypeSolde = "S";
				}
				// The sheet fields are sets, so repeated rows from the multi-table join are stored
				// once.
				planches[hash].Articles.Add(art);
				planches[hash].Marques.Add(result.DataReader.GetString(2));
				planches[hash].Magasins.Add(result.DataReader.GetString(3));
				planches[hash].LignesBons.Add(result.DataReader.GetString(4));
				planches[hash].CodesBons.Add(result.DataReader.GetString(5));
			});

			// Each brand number is declared to the lookup here, and FetchLibelle later resolves it
			// to marque.nom for the sheet name.
			LibWrapper queryMarque = null;
			if (args.CutAtMarque)
			{
				queryMarque = new LibWrapper(new EMSQLQuery("SELECT marque.no_marque::VARCHAR, '', marque.nom FROM marque"));
				foreach (var planche in planches.Values)
					foreach (var library in planche.Marques)
						queryMarque.Declare(library);
			}

			LibWrapper queryMagasin = null;
			// Same condition as the store part of the key, so queryMagasin is non-null whenever
			// the naming loop below uses it.
			if (args.CutAtMagasin || sendPrepa)
			{
				queryMagasin = new LibWrapper(new EMSQLQuery("SELECT magasin.no_magasin::VARCHAR, '', magasin.code_magasin FROM magasin"));
				foreach (var planche in planches.Values)
					foreach (var library in planche.Magasins)
						queryMagasin.Declare(library);
			}

			HashSet<string> promotions = new HashSet<string>();
			if (args.SoldePromotion)
			{
				ctx.SQLReader("SELECT no_soldeentete FROM soldeentete WHERE promotion = TRUE and quarantaine = 0", (data) =>
				{
					promotions.Add(data.DataReader.GetString(0));
				});
			}

			// Sheets are copied in the dictionary's enumeration order, which is the order
			// CreatePrepa sends them.
			var resultPlanche = new PlancheResult[planches.Count];
			planches.Values.CopyTo(resultPlanche, 0);

			foreach (var plancheResult in resultPlanche)
			{
				VReport.Etiquette.Etiquettes etiquette = PlancheEtiquettes.LoadEtiquetteFormat(ctx, plancheResult.NoEtiq, false);

				ConfigurationPlanche travail = new ConfigurationPlanche();
				// ForcedQty is passed as the same CASE expression used in the query. The sheet's
				// own format is passed only when PrintToEtqNo is unset, and null otherwise.
				travail.ConstructPlancheMvt(ctx, etiquette.Normal, typeBon, bons, lignes, plancheResult.Articles, userFilter.XMLFilter, (args.ForcedQty == null) ? null : "CASE WHEN (" + ConfigurationPlanche.GetQtyStringFor(typeBon) + ") > 0 THEN " + args.ForcedQty + " ELSE 0 END", (args.PrintToEtqNo == null) ? plancheResult.NoEtiq : null, plancheResult.PromoSolde, args.Vitrine);

				// A sheet with at least one sale number sets NoDemarque to 1. "P" selects the
				// Solde2 layout, "S" selects Solde, and anything else falls back to Normal.
				if (plancheResult.PromoSolde != null && plancheResult.PromoSolde.Count > 0)
				{
					travail.NoDemarque = 1;
					switch (plancheResult.TypeSolde)
					{
						case "P":
							travail.Etiquette = etiquette.Solde2;
							break;
						case "S":
							travail.Etiquette = etiquette.Solde;
							break;
						default:
							travail.Etiquette = etiquette.Normal;
							break;
					}
				}
				else
				{
					travail.Etiquette = etiquette.Normal;
				}

				plancheResult.PlancheEtiquette = travail.CreatePlanche(ctx);

				var name = new StringBuilder();
				// Example name: "Etq. de <type>, au format <label>", then " / <code>" for each bon
				// code, " - MAG <code>" for each store and " - <BRAND>" for each brand.
				name.Append(LoadResources.LoadPack.StringFormat("Etq. de {0}, au format {1}", TemplateObjet.EnumDescription.ReturnDescription(typeBon), etiquette.Libelle.ToLower()));
				foreach (var code in plancheResult.CodesBons)
				{
					name.Append(" / ");
					name.Append(DalvaFen.ProcedureFormatage.PCode(ctx.UserParams, null, Convert.ToInt64(code)));
				}

				if (args.CutAtMagasin || sendPrepa)
				{
					foreach (var bible in plancheResult.Magasins)
					{
						name.Append(" - ");
						name.Append(LoadResources.LoadPack.StringFormat("MAG {0}", queryMagasin.FetchLibelle(bible, ctx).Libelle));
					}
				}
				if (args.CutAtMarque)
				{
					foreach (var bible in plancheResult.Marques)
					{
						name.Append(" - ");
						name.Append(queryMarque.FetchLibelle(bible, ctx).Libelle.ToUpper());
					}
				}

				plancheResult.PlancheEtiquette.SetName(name.ToString());
				// Sorting, separator labels and calculation options come from the arguments, not
				// from the query.
				plancheResult.PlancheEtiquette.ConfigurationTravail.SortingStock = args.Get(args.StringTri);
				plancheResult.PlancheEtiquette.ConfigurationTravail.EtiquettesIntercalairesStock = args.Get(args.StringIntercalaire);
				plancheResult.PlancheEtiquette.ConfigurationTravail.CalculOptions = args.PlancheOptions;
			}

			// Preparations are created only after every sheet has its PlancheEtiquette and name,
			// which CreatePrepa reads.
			if (sendPrepa)
				CreatePrepa(ctx, resultPlanche, args);

			return resultPlanche;
		}
	}

	/// <summary>
	/// Holds one sheet's grouping result. The sets are filled row by row in CreatePlanchesForMvt,
	/// and PlancheEtiquette is assigned once all rows are read.
	/// </summary>
	public class PlancheResult
	{
		internal PlancheResult(string noEtq)
		{
			this.NoEtiq = noEtq;
		}
		/// <summary>
		/// The effective label format, which is the forced one when PrintToEtqNo is set.
		/// </summary>
		public readonly string NoEtiq;

		public readonly HashSet<string> Articles = new HashSet<string>();
		public readonly HashSet<string> LignesBons = new HashSet<string>();
		public readonly HashSet<string> Magasins = new HashSet<string>();
		public readonly HashSet<string> Marques = new HashSet<string>();
		public readonly HashSet<string> CodesBons = new HashSet<string>();
		/// <summary>
		/// PromoSolde stays null until a sale row reaches this sheet. TypeSolde is "P" or "S", and
		/// both match the key's suffix.
		/// </summary>
		public List<string> PromoSolde;
		public string TypeSolde;

		public EditionsSpec.Etiquettes.PlancheEtiquettes PlancheEtiquette;

		/// <summary>
		/// Builds Eltron options from the built sheet configuration, so it must not run before
		/// PlancheEtiquette is set. Ligne is replaced by this sheet's detail links, and
		/// No_Etiquette is set to its format.
		/// </summary>
		public OptionBons MakeEltronArgs(ParamsEtiqEdit etqArgs)
		{
			OptionBons option = OptionBons.CreateFromConfigurationPlanche(this.PlancheEtiquette.ConfigurationTravail);

			if (etqArgs.CutAtMarque && Marques.Count > 0)
			{
				// The brand is part of the key under CutAtMarque, so the set normally has one
				// element. The loop keeps whichever element it yields last.
				foreach (var mar in Marques)
				{
					option.NoFiltreMarque = mar;
				}
			}

			option.Ligne = new List<string>();
			option.Ligne.AddRange(this.LignesBons);
			option.No_Etiquette = this.NoEtiq;

			return option;
		}
	}
}
