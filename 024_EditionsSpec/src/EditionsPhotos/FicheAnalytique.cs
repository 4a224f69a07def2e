/*
 * Builds the analytic photo sheet report: one level keyed by model, photo sequence or
 * model-criterion, with descriptive columns, prices, size grid and per-size quantities.
 * ConstructReport sets up the columns in the shared _ColumnsDescriber, which the formatter from
 * CreateDefaultFormater also receives. It then emits three SQL queries. Query 0 fills the
 * descriptive and price columns grouped by the key. Query 1 uses the same column layout but fills
 * only the trailing size/quantity pairs per article. Query 2 lists size labels, which
 * EasyReadDatas keeps in GrTailles instead of the dataset.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using RepGestionBase;
using RepGestionSQL;
using DalvaFen;
using TemplateObjet;
using logger;
using VReport.Formaters;
using LoadResources;
using System.Globalization;
using VReport.ReportDatas;
using Filters;
using EditionsSpec.Utils;

namespace EditionsSpec.EditionsPhotos
{
	/// <summary>
	/// Classe des editions de la fiche analytique.
	/// </summary>
	public class FicheAnalytique : EasyVReport
	{
		/// <summary>
		/// Its lowercased name completes the article price column read by the PV expression (a.pv +
		/// name).
		/// </summary>
		public Tarification Tarification;
		/// <summary>
		/// When set to anything other than null, empty or "0", the sale price comes from this sale
		/// header instead of the date-based lookup.
		/// </summary>
		public string SpecificPromoNo;

		public bool OptionPA = true;
		public bool OptionPV = true;
		public bool OptionPVSolde = true;
		/// <summary>
		/// Markdown number used with SpecificPromoNo; values outside 1..6 fall back to 1.
		/// </summary>
		public int SpecificPromoDemarque = 1;
		/// <summary>
		/// Reference day for the date-based sale price when no specific sale is given.
		/// </summary>
		public DateTime SpecificPromoDate = DateTime.Now;

		public EditionsPhotosRegroupement OptionRegroupement;
		public EditionsPhotosPresentations OptionPresentation;

		public Filters.FilterComponent Filter;

		/// <summary>
		/// Shared with the formatter created by CreateDefaultFormater; its columns are only
		/// assigned during ConstructReport.
		/// </summary>
		private FicheAnalytiqueColumnsDescriber _ColumnsDescriber = new FicheAnalytiqueColumnsDescriber();
		private Dictionary<string, Dictionary<int, string>> _GrTailles;

		public FicheAnalytique(ContexteMetier ctx)
			: base(ctx)
		{
			SetName(LoadPack.Translate("Fiche analytique"));
		}

		/// <summary>
		/// Size labels per size grid, keyed by size order; null until query 2 has been read, and
		/// rebuilt on each read.
		/// </summary>
		public Dictionary<string, Dictionary<int, string>> GrTailles
		{
			get { return _GrTailles; }
		}

		public override VReportFormater CreateDefaultFormater()
		{
			return new FicheAnalytiqueFormater(_ColumnsDescriber, OptionPresentation);
		}

		#region Gestion des filtres

		/// <summary>
		/// Returns a WHERE clause starting with " WHERE true " so each condition can be added with
		/// AND. SQLFilter is read right after each FilterQuery call, once for the distinct
		/// thememodele subquery and once for Query, so the two reads can yield different
		/// conditions. With no Filter the result is only " WHERE true ".
		/// </summary>
		private string GetFilters(string Query)
		{
			StringBuilder SB = new StringBuilder();

			SB.Append(" WHERE true ");

			// Pour éviter les doublons parfois présent dans la table thememodele
			// Modèles sélectionnés
			if (Filter != null)
			{
				string temp = "SELECT DISTINCT mt2.no_modele FROM thememodele AS mt2";
				Filter.FilterQuery(temp);

				if (Filter.SQLFilter != "")
				{
					SB.Append(" AND m.no_modele IN (");
					SB.Append(temp);
					SB.Append(" WHERE ");
					SB.Append(Filter.SQLFilter);
					SB.Append(")");
				}

				Filter.FilterQuery(Query);

				if (Filter.SQLFilter != "")
				{
					SB.Append(" AND ");
					SB.Append(Filter.SQLFilter);
				}
			}

			return SB.ToString();
		}

		/// <summary>
		/// Builds the SQL date bounding markdown period demarque, walking to the neighbouring
		/// period in direction sens while a date is NULL. Example: (3,-1) gives date3, else date2,
		/// else date1; (5,1) gives date5, else date6, else date_fin. Values below 2 stop at
		/// sm.date1 and values above 6 stop at sm.date_fin.
		/// </summary>
		private string _DateForDemarque(int demarque, int sens)
		{
			if (demarque < 2)
			{
				return "sm.date1";
			}
			else if (demarque > 6)
			{
				return "sm.date_fin";
			}
			else
			{
				return string.Format("(CASE WHEN (sm.date{0} IS NULL) THEN {1} ELSE sm.date{0} END)", demarque, _DateForDemarque(demarque + sens, sens));
			}
		}

		/// <summary>
		/// Nests one CASE per markdown from demarque up to 6, ending in null. Each CASE returns
		/// ps.pvsN when the date falls in [start of N, start of N+1) and neither the sale store nor
		/// the header is quarantined. For N=6 the end bound is sm.date_fin.
		/// </summary>
		private string _SoldeDatePrix(int demarque, DateTime date)
		{
			if (demarque > 6)
			{
				return "null";
			}

			return
				string.Format("(CASE WHEN ('{0}'::DATE >= {2} AND '{0}'::DATE < {3} AND pe.quarantaine = 0 AND sm.quarantaine = 0) THEN ps.pvs{1} ELSE ",
					StringSQL.FormatSQLDate(date), demarque, _DateForDemarque(demarque, -1), _DateForDemarque(demarque + 1, 1)) +
					_SoldeDatePrix(demarque + 1, date) + " END)";
		}


		#endregion

		#region VReport impl

		protected override SQLQuery[] ConstructReport(ProgressTraitment BuildTraitment, ISqlConnectionsPool SqlPool, CultureInfo RenderCulture)
		{
			List<SQLQuery> QueryList = new List<SQLQuery>();

			SetName(LoadPack.Translate("Fiche analytique"));
			// Clears or sets report options on every build, whatever the caller set before.
			Options &= ~ReportOptions.LimitedToOnePage;
			Options |= ReportOptions.ReRenderOnPriorDataChangedWhenNotBuilding;
			Options &= ~ReportOptions.CalcPageCountGivesBuildStats;
			Options &= ~ReportOptions.IncludeLimitedLenDataset;

			// Filtres
			if (Filter != null)
			{
				TextualShowedFilters.AddRange(Filter.GetTextualFilters(BuildTraitment, RenderCulture, false));
			}

			// Construction des queries

			StringBuilder SB = new StringBuilder();
			// Only one level is created, so the level takes data index 0.
			int LevelIndex = 0;

			// 0 : Article (Article) (L'article est toujours affiché, même si l'utilisateur ne l'a pas choisi, car cela sert d'identifiant de regroupement)

			LevelParameter Lvl = EasyCreateLevel(RenderCulture, "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "");
			Lvl.DataIndex = LevelIndex++;
			LevelsDesc.Add(Lvl);

			_ColumnsDescriber.RFS = EasyCreateColumn(RenderCulture, "{c89dca8f-b44e-46be-ac46-c83b59352965}", "{6a587953-0832-40a8-bf1f-cd2d1f952d24}");
			_ColumnsDescriber.Collection = EasyCreateColumn(RenderCulture, "{a28ab520-f3c7-4cfe-9e05-06479a77083e}", "{5916878b-5593-41d1-9cf5-589133281133}", VReportAgregatMode.Max);
			_ColumnsDescriber.Marque = EasyCreateColumn(RenderCulture, "{d5ec042c-e1fe-4d17-aa07-f356643aed6d}", "{d0285783-41e2-48af-b597-f87634facd44}");
			_ColumnsDescriber.Saison = EasyCreateColumn(RenderCulture, "{f0855dea-2e44-484b-a5c3-ac14d38603bd}", "{723d69dd-1ff7-4ec7-a94a-137c2f585647}", VReportAgregatMode.Max);
			
			_ColumnsDescriber.Categorie1 = EasyCreateColumn(RenderCulture, "{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}", "{9e798faf-48c1-4c51-aa79-facd63a094b7}");
			_ColumnsDescriber.Categorie2 = EasyCreateColumn(RenderCulture, "{5c7af48a-3dde-4d10-8252-51a26c4c062a}", "{d8db105a-9127-4644-b9f1-95cb375a98c4}");
			_ColumnsDescriber.Categorie3 = EasyCreateColumn(RenderCulture, "{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}", "{56e1caae-d2b7-4565-8b41-92b6e85d85c6}");
			_ColumnsDescriber.Categorie4 = EasyCreateColumn(RenderCulture, "{73495368-4b9f-4765-85ef-7f14b39b47e9}", "{c8e55bb2-9de4-4597-bafa-61c377887193}");

			_ColumnsDescriber.Criteres = EasyCreateColumn(RenderCulture, "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "{80963c1c-55ca-4ea0-afb9-40e8de8be9c4}", VReportAgregatMode.Max);

			_ColumnsDescriber.CodeModele = EasyCreateColumn(RenderCulture, "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", "{709f9489-2387-488f-a89c-db3968fb867b}");
			_ColumnsDescriber.LibelleModele = EasyCreateColumn(RenderCulture, "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", "{839b52a3-f601-4232-8675-25fe31f89590}");

			_ColumnsDescriber.Themes = EasyCreateColumn(RenderCulture, "{2e880bfa-cf3d-41f4-aa75-33b51dd5dfb3}", "{bc43cc34-1842-4a8f-a5e9-7c955c48c186}", VReportAgregatMode.Max);

			// No second identifier is passed for the photo column.
			_ColumnsDescriber.Photo = EasyCreateColumn(RenderCulture, "{f1636086-1128-41be-8211-2c614b4ac796}", (string)null);

			_ColumnsDescriber.PA = EasyCreateColumn(RenderCulture, "{1dec8db2-a658-4d51-ab9f-78f51f4cec13}", VReportAgregatMode.Min);
			_ColumnsDescriber.PV = EasyCreateColumn(RenderCulture, "{9b4351b5-cd33-4393-8609-673e84c6427e}", VReportAgregatMode.Min);
			_ColumnsDescriber.PVS = EasyCreateColumn(RenderCulture, "{10ad265d-db62-4938-b0b3-607010c43b9c}", VReportAgregatMode.Min);

			// Column without formula that carries m.no_grille_taille to the formatter; it is
			// hidden.
			_ColumnsDescriber.GrTaille = new ColumnParameter();
			_ColumnsDescriber.GrTaille.CreateNoFormulaColumns(ElementFieldType.String, VReportAgregatMode.None);
			_ColumnsDescriber.GrTaille.Visible = false;
			
			_ColumnsDescriber.Stocks = EasyCreateColumn(RenderCulture, "{6eb10b31-33ff-4c25-9c69-212e3a27f92d}", VReportAgregatMode.Sum);
			_ColumnsDescriber.Stocks.DetailsElement = EasyCreateDetail(RenderCulture, "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}", "");

			_ColumnsDescriber.Commandes = EasyCreateColumn(RenderCulture, "{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}", VReportAgregatMode.Sum);
			_ColumnsDescriber.Commandes.DetailsElement = EasyCreateDetail(RenderCulture, "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}", "");

			_ColumnsDescriber.Livraisons = EasyCreateColumn(RenderCulture, "{69adc480-c907-4ae9-8823-fbb0133f0595}", VReportAgregatMode.Sum);
			_ColumnsDescriber.Livraisons.DetailsElement = EasyCreateDetail(RenderCulture, "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}", "");

			_ColumnsDescriber.Ventes = EasyCreateColumn(RenderCulture, "{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}", VReportAgregatMode.Sum);
			_ColumnsDescriber.Ventes.DetailsElement = EasyCreateDetail(RenderCulture, "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}", "");

			_ColumnsDescriber.AddToReport(this);

			// Lines within the level are ordered by model code ascending.
			Lvl.SortDescription = new DataSetSorter(new DataSetSorter.Descriptor[] { 
				new DataSetSorter.Descriptor(_ColumnsDescriber.CodeModele.UID, ReportSortOrder.Ascending),
			});

			string CacheLevelView;
			SB.Append("SELECT ");
			// Selects the grouping key that starts both queries. Auto joins model and photo
			// sequence with '-'. Values without a case throw NotSupportedException.
			switch (OptionRegroupement)
			{
				case EditionsPhotosRegroupement.Auto:
					SB.Append("ADDSTR(c.no_modele,'-', c.no_sequencephoto),");
					break;
				case EditionsPhotosRegroupement.Critere:
					SB.Append("c.no_critmod,");
					break;
				case EditionsPhotosRegroupement.Modele:
					SB.Append("c.no_modele,");
					break;
				default:
					throw new NotSupportedException();
			}

			// From here SB and SBCachedView_Base share the key prefix. Each real column added to
			// query 0 gets a null in SB, so query 1 keeps the same 26-column layout: key, 13
			// identifiers, 3 prices, grid, then 8 trailing columns.
			StringBuilder SBCachedView_Base = new StringBuilder();
			SBCachedView_Base.Append(SB.ToString());

			SBCachedView_Base.Append("m.no_sous_famille,");
			SB.Append("null,");

			SBCachedView_Base.Append("c.no_collection,");
			SB.Append("null,");

			SBCachedView_Base.Append("m.no_marque,");
			SB.Append("null,");

			SBCachedView_Base.Append("c.no_saison,");
			SB.Append("null,");

			SBCachedView_Base.Append("m.no_categorie1,");
			SB.Append("null,");

			SBCachedView_Base.Append("m.no_categorie2,");
			SB.Append("null,");

			SBCachedView_Base.Append("m.no_categorie3,");
			SB.Append("null,");

			SBCachedView_Base.Append("m.no_categorie4,");
			SB.Append("null,");

			SBCachedView_Base.Append("c.no_critmod,");
			SB.Append("null,");

			SBCachedView_Base.Append("c.no_modele,");
			SB.Append("null,");

			SBCachedView_Base.Append("c.no_modele,");
			SB.Append("null,");

			SBCachedView_Base.Append("mt.no_theme,");
			SB.Append("null,");
			
			SBCachedView_Base.Append("c.no_sequencephoto");
			SB.Append("null,");
			
			// Drops the 7-character "SELECT " prefix, leaving the key and the 13 identifier
			// columns (no trailing comma) for the GROUP BY clause.
			CacheLevelView = SBCachedView_Base.ToString().Substring(7);

			// Clears the public field, so PA stays off on later builds too when the user lacks the
			// right.
			if (!HaveRightsFor(_ColumnsDescriber.PA.UID)) OptionPA = false;
			if (OptionPA)
			{
				SBCachedView_Base.Append(",COALESCE(MIN(a.pamp), 0)");
			}
			else
			{
				SBCachedView_Base.Append(",0");
			}
			SB.Append("null,");

			if (OptionPV)
			{
				// Uses the tariff price, falling back to a.pva when it is 0, and keeps the minimum
				// over the group's articles.
				SBCachedView_Base.AppendFormat(",MIN(CASE WHEN {0} = 0 THEN a.pva ELSE {0} END)", "a.pv" + Tarification.ToString().ToLower());
			}
			else
			{
				SBCachedView_Base.Append(",0");
			}
			SB.Append("null,");

			if (OptionPVSolde)
			{
				// Si le solde est spécifique, on prend sa valeur.
				// Si on a un emarque specifique pour le solde specifique enl ui on le prend dedans , sinon on prend l edemarque ne cours pour le solde en cours.
				// Sinon on prend le pvsx correspondant à la démarque en cours au jour donné.
				int VD = SpecificPromoDemarque;
				// Example: SpecificPromoDemarque 9 or 0 reads ps.pvs1.
				if (VD < 1 || VD > 6) VD = 1;
				SBCachedView_Base.Append(",MIN(");
				if ((SpecificPromoNo != null) && (SpecificPromoNo != "") && (SpecificPromoNo != "0"))
				{
					// Quotes are doubled so the value stays inside the SQL string literal.
					SBCachedView_Base.AppendFormat("CASE WHEN (pe.no_soldeentete = '{0}') THEN ps.pvs{1} ELSE null END", SpecificPromoNo.Replace("'", "''"), VD);
				}
				else
				{
					SBCachedView_Base.Append(_SoldeDatePrix(1, SpecificPromoDate));
				}
				SBCachedView_Base.Append(")");
			}
			else
			{
				SBCachedView_Base.Append(",0");
			}
			SB.Append("null,");

			SBCachedView_Base.Append(",");
			SBCachedView_Base.Append("m.no_grille_taille, ");
			SB.Append("null, ");

			// Query 0 leaves the eight quantity columns null; query 1 fills them.
			SBCachedView_Base.Append("null, null, null, null, null, null, null, null ");

			SBCachedView_Base.Append("FROM critmod AS c "
				+ "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) "
				+ "LEFT JOIN article AS a ON (a.no_critmod = c.no_critmod) "
				+ "LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) "
				+ "LEFT JOIN thememodele AS mt ON (mt.no_modele = m.no_modele) ");
		
			// The filter is derived from the query text before the sale joins are added.
			string CacheFilter = GetFilters(SBCachedView_Base.ToString());
		
			// Quarantined sale rows are excluded in the join conditions, so articles without a
			// valid sale still keep their row with null prices.
			SBCachedView_Base.Append("LEFT JOIN soldeprix AS ps ON (ps.no_article = a.no_article AND ps.quarantaine = 0) ");
			SBCachedView_Base.Append("LEFT JOIN soldemagasin AS sm ON (sm.no_soldemagasin = ps.no_soldemagasin AND sm.quarantaine = 0) ");
			SBCachedView_Base.Append("LEFT JOIN soldeentete AS pe ON (pe.no_soldeentete = sm.no_soldeentete AND pe.quarantaine = 0) ");
			SBCachedView_Base.Append(CacheFilter);
		
			SBCachedView_Base.Append(" GROUP BY ");
			SBCachedView_Base.Append(CacheLevelView);
			// The grid column is selected without aggregation, so it must be grouped too.
			SBCachedView_Base.Append(", m.no_grille_taille");

			QueryList.Add(new SQLQuery(0, SBCachedView_Base.ToString()));
			

			// 1 : Stocks, Commandes, Livraisons, Ventes (Article)
			SBCachedView_Base = new StringBuilder();
			SBCachedView_Base.Append(SB);
			// Four (size order, quantity) pairs for stock, orders, deliveries and sales. These
			// rows are not grouped, so there is one row per article.
			SBCachedView_Base.Append("lt.ordre, a.stock, lt.ordre, a.cde, lt.ordre, a.qlv, lt.ordre, a.qvt ");

			SBCachedView_Base.Append("FROM critmod AS c "
				+ "LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) "
				+ "LEFT JOIN article AS a ON (a.no_critmod = c.no_critmod) "
				+ "LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) "
				);
			// This filter is built from query 1's own text, which has no thememodele join.
			SBCachedView_Base.Append(GetFilters(SBCachedView_Base.ToString()));

			QueryList.Add(new SQLQuery(1, SBCachedView_Base.ToString()));
			// Size labels per grid; read by EasyReadDatas into GrTailles and not into the dataset.
			QueryList.Add(new SQLQuery(2, "SELECT gt.no_grille_taille, lt.ordre, lt.libelle FROM libtaille AS lt LEFT JOIN grille_taille AS gt ON (gt.no_grille_taille = lt.no_grille_taille)"));

			return QueryList.ToArray();
		}

		protected override void EasyReadDatas(SQLDirectReader Reader, DataSet DataSet, SQLReaderResult SqlDataResult)
		{
			// Query 2 is consumed here row by row; the other queries go through the base reader.
			if (SqlDataResult.Query.UID == 2)
			{
				_GrTailles = new Dictionary<string, Dictionary<int, string>>();

				while(SqlDataResult.DataReader.Read())
				{
					string GrTaille = SqlDataResult.DataReader.GetString(0);
					int OrdreTaille = SqlDataResult.DataReader.GetInt32(1);
					string LibTaille = SqlDataResult.DataReader.GetString(2);

					if (!_GrTailles.ContainsKey(GrTaille))
					{
						_GrTailles.Add(GrTaille, new Dictionary<int,string>());
					}

					Dictionary<int, string> PkDic = _GrTailles[GrTaille];

					// When a grid repeats a size order, the last row read wins.
					if (!PkDic.ContainsKey(OrdreTaille))
					{
						PkDic.Add(OrdreTaille, LibTaille);
					}
					else
					{
						PkDic[OrdreTaille] = LibTaille;
					}
				}
			}
			else
			{
				base.EasyReadDatas(Reader, DataSet, SqlDataResult);
			}
		}

		#endregion
	}
}
