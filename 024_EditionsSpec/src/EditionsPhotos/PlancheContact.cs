/*
 * Builds a contact-sheet photo report. ConstructReport registers one grouping level and the report
 * columns on a shared column describer, then assembles a single grouped SQL query over model
 * criteria, articles, themes and markdown prices. Public option fields set before the build decide
 * the grouping key and which price aggregates are selected or replaced by 0. They also decide
 * whether the markdown price comes from one promotion header or from the markdown period
 * containing a date. CreateDefaultFormater passes the same column describer and the presentation
 * and pixel options to the formatter.
 */
using System;
using System.Text;
using System.Globalization;

using RepGestionBase;
using RepClient;
using VReport.Formaters;
using VReport.Constantes;
using VReport.Configuration;

using EditionsSpec.Utils;
using Filters;
using TemplateObjet;
using RepGestionSQL;
using LoadResources;
using DalvaFen;

namespace EditionsSpec.EditionsPhotos
{
	public class PlancheContact : EasyVReport
	{
		/// <summary>
		/// Shared with the formatter built in CreateDefaultFormater; its columns are assigned in
		/// ConstructReport.
		/// </summary>
		private EditionsPhotosColumnsDescriber  _ColumnsDescriber = new EditionsPhotosColumnsDescriber();

		/// <summary>
		/// Its name, lowercased, is appended to "a.pv" to choose the selling price column in the
		/// query.
		/// </summary>
		public Tarification                     Tarification;
		/// <summary>
		/// When non-null, non-empty and not "0", the markdown price comes from this promotion
		/// header instead of the date lookup; single quotes are doubled before it goes into the
		/// SQL.
		/// </summary>
		public String                           SpecificPromoNo         = null;
		public EditionsPhotosRegroupement       OptionRegroupement;
		public EditionsPhotosPresentations      OptionPresentation;
		public FilterComponent                  Filter;
		public Boolean                          OptionPA                = true;
		public Boolean                          OptionPV                = true;
		public Boolean                          OptionPVSolde           = true;
		/// <summary>
		/// Markdown index for the pvs column used with SpecificPromoNo; values below 1 or above 6
		/// are treated as 1.
		/// </summary>
		public Int32                            SpecificPromoDemarque   = 1;
		/// <summary>
		/// Date matched against markdown periods when no specific promotion number is set.
		/// </summary>
		public DateTime                         SpecificPromoDate       = DateTime.Now;
		public Int32                            NbPointsParPixel        = 3;

		public PlancheContact(ContexteMetier ctx):base(ctx)
		{
			// ConstructReport later replaces this name with a translated "Catalogue".
			SetName(LoadPack.Translate("Planche contact"));
		}

		public override VReportFormater CreateDefaultFormater()
		{
			PlancheContactFormater SVRF = new PlancheContactFormater(_ColumnsDescriber, OptionPresentation);
			SVRF.NbPointsParPixel = NbPointsParPixel;
			return SVRF;
		}

		/// <summary>
		/// Returns only the FROM part naming the tables and aliases c, m, a, lt and s.
		/// </summary>
		static public String GetQueryForFilter()
		{
			StringBuilder builder=new StringBuilder();
			builder.Append("FROM critmod AS c ");
			builder.Append("LEFT JOIN modele AS m ");
			builder.Append("LEFT JOIN article AS a ");
			builder.Append("LEFT JOIN libtaille AS lt ");
			builder.Append("LEFT JOIN entsol AS s ");
			return builder.ToString();
		}

		/// <summary>
		/// Builds the SQL for a markdown boundary date: below 2 it is sm.date1, above 6 it is
		/// sm.date_fin, otherwise sm.dateN falls back, when null, to its neighbour in direction
		/// sens, recursively. Every caller passes -1 or +1, which reaches one of those bounds.
		/// Example: (3,-1) gives CASE WHEN sm.date3 IS NULL THEN (CASE WHEN sm.date2 IS NULL THEN
		/// sm.date1 ELSE sm.date2 END) ELSE sm.date3 END.
		/// </summary>
		private String _DateForDemarque(Int32 demarque,Int32 sens)
		{
			if (demarque<2)
			   return "sm.date1";
			if (demarque>6)
				return "sm.date_fin";

			return String.Format("(CASE WHEN (sm.date{0} IS NULL) THEN {1} ELSE sm.date{0} END)",demarque,_DateForDemarque(demarque+sens,sens));
		}

		/// <summary>
		/// Nests one CASE per markdown from demarque up to 6. Markdown N matches when the date is
		/// on or after its start and before the start of N+1, and neither sm nor pe is quarantined;
		/// it then returns ps.pvsN. Past 6 the chain ends in null. Start dates fall back to earlier
		/// dates and end dates to later ones, so markdown 6 ends at sm.date_fin.
		/// </summary>
		private String _SoldeDatePrix(Int32 demarque,DateTime date)
		{
			if (demarque>6)
				return "null";

			// When the left joins find no header, pe.quarantaine is null, the test fails and the
			// next markdown is tried.
			return String.Format("(CASE WHEN ('{0}'::DATE >= {2} AND '{0}'::DATE < {3} AND pe.quarantaine = 0 AND sm.quarantaine = 0) THEN ps.pvs{1} ELSE ",StringSQL.FormatSQLDate(date),demarque,_DateForDemarque(demarque,-1),_DateForDemarque(demarque+1,1))+_SoldeDatePrix(demarque+1,date)+" END)";
		}

		protected override SQLQuery[] ConstructReport(ProgressTraitment BuildTraitment,ISqlConnectionsPool SqlPool,CultureInfo RenderCulture)
		{
			// Replaces the name set in the constructor.
			SetName(LoadPack.Translate("Catalogue"));

			Options &= ~ReportOptions.AutoEmptyDetails;
			Options |= ReportOptions.AutoDataTitle;
			Options &= ~ReportOptions.AutoReportTitle;
			Options &= ~ReportOptions.AutoPageHeader;

			// Textual filter descriptions are collected only when a filter is set.
			if (Filter!=null)
				TextualShowedFilters.AddRange(Filter.GetTextualFilters(BuildTraitment,RenderCulture,false));				
			
			StringBuilder clauseGroupby=new StringBuilder();
			StringBuilder clauseSelect=new StringBuilder();
			Int32 DataIndexColumn = 0;

			VReport.Configuration.LevelParameter Niveau;

			Niveau = EasyCreateLevel(RenderCulture,
							  "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", "");
							 
			// DataIndex 0 makes the level read the first selected expression, which is the
			// regrouping key appended first below.
			Niveau.DataIndex = DataIndexColumn;
			DataIndexColumn++;
			LevelsDesc.Add(Niveau);


			_ColumnsDescriber.RFS = EasyCreateColumn(RenderCulture,
		"{c89dca8f-b44e-46be-ac46-c83b59352965}",
		"{6a587953-0832-40a8-bf1f-cd2d1f952d24}");

			_ColumnsDescriber.Collection = EasyCreateColumn(RenderCulture,
		"{a28ab520-f3c7-4cfe-9e05-06479a77083e}",
		"{5916878b-5593-41d1-9cf5-589133281133}",
		VReportAgregatMode.Visible);
		
			_ColumnsDescriber.Marque = EasyCreateColumn(RenderCulture,
		"{d5ec042c-e1fe-4d17-aa07-f356643aed6d}",
		"{d0285783-41e2-48af-b597-f87634facd44}");

			_ColumnsDescriber.Saison = EasyCreateColumn(RenderCulture,
		"{f0855dea-2e44-484b-a5c3-ac14d38603bd}",
		"{723d69dd-1ff7-4ec7-a94a-137c2f585647}",
		VReportAgregatMode.Visible);

			_ColumnsDescriber.Categorie1 = EasyCreateColumn(RenderCulture                , 
		"{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}",
		"{9e798faf-48c1-4c51-aa79-facd63a094b7}");

			_ColumnsDescriber.Categorie2 = EasyCreateColumn(RenderCulture,
		"{5c7af48a-3dde-4d10-8252-51a26c4c062a}",
		"{d8db105a-9127-4644-b9f1-95cb375a98c4}");

			_ColumnsDescriber.Categorie3 = EasyCreateColumn(RenderCulture,
		"{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}",
		"{56e1caae-d2b7-4565-8b41-92b6e85d85c6}");

			_ColumnsDescriber.Categorie4 = EasyCreateColumn(RenderCulture,
		"{73495368-4b9f-4765-85ef-7f14b39b47e9}",
		"{c8e55bb2-9de4-4597-bafa-61c377887193}");

			_ColumnsDescriber.Criteres = 
			EasyCreateColumn( RenderCulture, 
				              "{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}", 
							  "{80963c1c-55ca-4ea0-afb9-40e8de8be9c4}",
							  VReportAgregatMode.Visible); 

			_ColumnsDescriber.CodeModele = EasyCreateColumn(
				RenderCulture, 
				"{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", 
				"{709f9489-2387-488f-a89c-db3968fb867b}"); 
			
			_ColumnsDescriber.LibelleModele=EasyCreateColumn(RenderCulture, "{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}", "{839b52a3-f601-4232-8675-25fe31f89590}");

			_ColumnsDescriber.Themes = EasyCreateColumn(
				RenderCulture, 
				"{2e880bfa-cf3d-41f4-aa75-33b51dd5dfb3}",
				"{bc43cc34-1842-4a8f-a5e9-7c955c48c186}",
				VReportAgregatMode.Visible);


			_ColumnsDescriber.Photo = EasyCreateColumn(RenderCulture, 
													   "{f1636086-1128-41be-8211-2c614b4ac796}",
													   VReportAgregatMode.LastOf);

			_ColumnsDescriber.PA = EasyCreateColumn(RenderCulture, 
													"{1dec8db2-a658-4d51-ab9f-78f51f4cec13}",
													VReportAgregatMode.LastOf);

			_ColumnsDescriber.PV = EasyCreateColumn(RenderCulture, 
													"{9b4351b5-cd33-4393-8609-673e84c6427e}",
													VReportAgregatMode.LastOf);

			_ColumnsDescriber.PVS = EasyCreateColumn(RenderCulture, 
													 "{10ad265d-db62-4938-b0b3-607010c43b9c}",
													 VReportAgregatMode.LastOf);


			_ColumnsDescriber.AddToReport(this);
			
			Niveau.SortDescription = new VReport.Configuration.DataSetSorter(new VReport.Configuration.DataSetSorter.Descriptor[]{new VReport.Configuration.DataSetSorter.Descriptor(
			_ColumnsDescriber.CodeModele.UID,VReport.Constantes.ReportSortOrder.Ascending)});

			// Chooses the leading group and select key. Auto joins the model number and photo
			// sequence with '-' through ADDSTR. Any other enum value throws NotSupportedException.
			switch (OptionRegroupement)
			{
				case EditionsPhotosRegroupement.Auto:
				clauseGroupby.Append("ADDSTR(c.no_modele,'-', c.no_sequencephoto),");
				break;

				case EditionsPhotosRegroupement.Critere:
				clauseGroupby.Append("c.no_critmod,");
				break;

				case EditionsPhotosRegroupement.Modele:
				clauseGroupby.Append("c.no_modele,");
				break;

				default:
				throw new NotSupportedException();
			}

			// These keys always follow the leading one in this order in both SELECT and GROUP BY.
			clauseGroupby.Append("m.no_sous_famille,");
			clauseGroupby.Append("c.no_collection,");
			clauseGroupby.Append("m.no_marque,");
			clauseGroupby.Append("c.no_saison,");
			clauseGroupby.Append("m.no_categorie1,");
			clauseGroupby.Append("m.no_categorie2,");
			clauseGroupby.Append("m.no_categorie3,");
			clauseGroupby.Append("m.no_categorie4,");
			clauseGroupby.Append("c.no_critmod,");
			clauseGroupby.Append("c.no_modele,");
			clauseGroupby.Append("c.no_modele,");
			clauseGroupby.Append("mt.no_theme,");
			clauseGroupby.Append("c.no_sequencephoto");

			// The same text is used as the selected columns and, at the end, as the GROUP BY list,
			// so every non-aggregated selected column is grouped.
			clauseSelect.Append("SELECT ");
			clauseSelect.Append(clauseGroupby);

          // Missing rights on the PA column clear the public OptionPA field itself, so it stays
          // false for later builds of this instance and the column reads 0.
          if (!HaveRightsFor(_ColumnsDescriber.PA.UID))
			   OptionPA=false;

			if (OptionPA)
               clauseSelect.Append(",MIN(a.pamp)");
			else
               clauseSelect.Append(",0");

			// Takes a.pv plus the tariff name, falling back to a.pva where that price is 0; MIN
			// keeps the lowest per group.
			if (OptionPV)
               clauseSelect.AppendFormat(",MIN(CASE WHEN {0} = 0 THEN a.pva ELSE {0} END)",
					                     "a.pv"+Tarification.ToString().ToLower());
			else
               clauseSelect.Append(",0");

			if (OptionPVSolde)
			{
				// Out-of-range markdown indexes are clamped to 1 so that a pvs1 to pvs6 column is
				// always named.
				Int32 demarque=SpecificPromoDemarque;
				if ((demarque<1) || (demarque>6))
					demarque=1;

				clauseSelect.Append(",MIN(");
				// A usable promotion number selects that header's pvsN; otherwise the date lookup
				// starts at markdown 1 and does not use SpecificPromoDemarque.
				if ((SpecificPromoNo!=null) && (SpecificPromoNo!="") && (SpecificPromoNo!="0"))
				    clauseSelect.AppendFormat("CASE WHEN (pe.no_soldeentete = '{0}') THEN ps.pvs{1} ELSE null END",
						                      SpecificPromoNo.Replace("'","''"),demarque);
				else
					clauseSelect.Append(_SoldeDatePrix(1,SpecificPromoDate));
						// Closes the MIN opened for either branch.
						clauseSelect.Append(")");
			}
            else
               clauseSelect.Append(",0");

			clauseSelect.Append(" ");
			// The solde tables are joined only on rows with quarantaine = 0.
			clauseSelect.Append("FROM critmod AS c ");
            clauseSelect.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
            clauseSelect.Append("LEFT JOIN article AS a ON (a.no_critmod = c.no_critmod) ");
            clauseSelect.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) ");
            clauseSelect.Append("LEFT JOIN thememodele AS mt ON (mt.no_modele = m.no_modele) ");
            clauseSelect.Append("LEFT JOIN soldeprix AS ps ON (ps.no_article = a.no_article AND ps.quarantaine = 0) ");
            clauseSelect.Append("LEFT JOIN soldemagasin AS sm ON (sm.no_soldemagasin = ps.no_soldemagasin AND sm.quarantaine = 0) ");
            clauseSelect.Append("LEFT JOIN soldeentete AS pe ON (pe.no_soldeentete = sm.no_soldeentete AND pe.quarantaine = 0) "); 

			if (Filter!=null)
			{
				// FilterQuery is given the query built so far; a non-empty SQLFilter is then
				// appended as the WHERE clause.
				Filter.FilterQuery(clauseSelect.ToString());
				
				if (Filter.SQLFilter!="")
				{
			       clauseSelect.Append(" WHERE ");
				   clauseSelect.Append(Filter.SQLFilter);
				}
			}


			clauseSelect.Append(" GROUP BY ");
			clauseSelect.Append(clauseGroupby);

			// The whole report comes from this single query with index 0.
			return new SQLQuery[]{new SQLQuery(0,clauseSelect.ToString())};
		}
	}
}
