/*
 * Builds a top-sales photo report grouped by zone and, depending on the level passed to the
 * constructor, by rayon or famille. ConstructReport sets report options, registers SQL elements,
 * builds the level and column descriptors, fills the shared _ColumnsDescriber and writes one SQL
 * query. CreateDefaultFormater hands that same describer to PhotoTopFormater, so the formater sees
 * the columns chosen during construction. The query reads topvente joined up the model hierarchy
 * and adds price and availability aggregates plus a correlated count per group. The optional
 * Filter's condition goes both inside that count and into the main query.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Filters;
using LoadResources;
using ManagedReports.Elements;
using EditionsSpec.Utils;
using velleMex.Helpers;
using mellaNia;
using norroZo.Class;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;

namespace velleMex
{
	public class PhotoTop : EasyVReport
    {
        /// <summary>
        /// Optional; when it is null, no textual filters are shown and no WHERE clause is added to
        /// any part of the query.
        /// </summary>
        public Filters.FilterComponent Filter;
        
        /// <summary>
        /// Selects the second grouping: 0 puts every row under one constant key, 1 groups by rayon
        /// and 2 by famille. Any other value leaves out that level, its column, its SQL field and
        /// the sort.
        /// </summary>
        private int _Niveau;
        
        public EditionsPhotosPresentations OptionPresentation = EditionsPhotosPresentations.CinqDeFront;
		public int NbPointsParPixel = 3;

		/// <summary>
		/// Shared between ConstructReport, which fills its columns, and the formater, which
		/// receives this same instance.
		/// </summary>
		EditionsPhotosColumnsDescriber _ColumnsDescriber = new EditionsPhotosColumnsDescriber();

		/// <summary>
		/// Niveau is kept for ConstructReport, which sets the same name again each time it runs.
		/// </summary>
		public PhotoTop(ContexteMetier ctx, int Niveau) : base(ctx)
		{
			_Niveau = Niveau;

            SetName(LoadPack.Translate("Top des ventes Jaldadex"));
        }

		/// <summary>
		/// The formater gets the same describer instance, so it reflects the columns set by the
		/// latest ConstructReport call.
		/// </summary>
		public override VReportFormater CreateDefaultFormater()
		{
			return new PhotoTopFormater(_ColumnsDescriber, EditionsPhotosPresentations.CinqDeFront) { NbPointsParPixel = NbPointsParPixel };
		}

        /// <summary>
        /// Returns only the FROM and JOIN part shared by the count subquery and the main query, for
        /// the filter to build its condition against. The main query adds the article and
        /// dispotaille joins after it.
        /// </summary>
        public static string GetQueryForFilter()
        {
            StringBuilder queryCustomer = new StringBuilder();
            queryCustomer.Append("FROM topvente AS tv ");
            queryCustomer.Append("LEFT JOIN modele AS m ON (tv.description = m.code_modele) ");
            queryCustomer.Append("LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = m.no_sous_famille) ");
            queryCustomer.Append("LEFT JOIN famille AS f ON (sf.no_famille = f.no_famille) ");
            queryCustomer.Append("LEFT JOIN rayon AS r ON (r.no_rayon = f.no_rayon) ");
            queryCustomer.Append("LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele) ");

            return queryCustomer.ToString();
        }

        /// <summary>
        /// Order matters here: elements are registered before levels and columns reference their
        /// UIDs, columns are filled before AddToReport copies them, and the select list is complete
        /// before the query text uses it twice.
        /// </summary>
        protected override SQLQuery[] ConstructReport(TemplateObjet.ProgressTraitment BuildTraitment, ISqlConnectionsPool SqlPool, CultureInfo RenderCulture)
		{
			SetName(LoadPack.Translate("Top des ventes Jaldadex"));

			// Clears RemoveWhiteLine, ShowSlaveBandWhenEmpty and NoDetails and sets AutoBrowse,
			// leaving every other flag in Options as it was.
			this.Options &= ~ReportOptions.RemoveWhiteLine;
			this.Options |= ReportOptions.AutoBrowse;
			this.Options &= ~ReportOptions.ShowSlaveBandWhenEmpty;
			this.Options &= ~ReportOptions.NoDetails;

            // Filter may be null; the query section below checks it before every use.
            if (Filter != null)
            {
                TextualShowedFilters.AddRange(Filter.GetTextualFilters(BuildTraitment, RenderCulture, false));
            }

            // Holds the select list shared by SELECT and GROUP BY, so both list the same
            // expressions in the same order.
            StringBuilder Fields = new StringBuilder();

			StringBuilder SelectQuery = new StringBuilder();

			#region Queries

			// Levels take consecutive data indexes from 0: zone 0, grouping 1, position 2 and
			// model 3 when _Niveau is 0 to 2. With any other value, position and model become 1
			// and 2. This order matches the first fields of the select list.
			int DataIndex = 0;

			// Each element wraps an SQL expression with its type and labels; its UID is what the
			// levels, columns and sorters below reference.
			EMSQLElement QEInfo1 = EMSQLElement.QuickCreateCustom("topvente.info1", ElementFieldType.String, new LString("topvente"), new LString("Type"), new LString("Top des ventes"));
			EMSQLElement QEInfo2 = EMSQLElement.QuickCreateCustom("topvente.info2", ElementFieldType.String, new LString("topvente"), new LString("Zone"), new LString("Top des ventes"));
			EMSQLElement QECodeModele = EMSQLElement.QuickCreateCustom("topvente.description", ElementFieldType.String, new LString("topvente"), new LString("Modèle"), new LString("Top des ventes"));
			EMSQLElement QEPosition = EMSQLElement.QuickCreateCustom("topvente.position", ElementFieldType.Long, new LString("topvente"), new LString("Position"), new LString("Top des ventes"));
			EMSQLElement QEDateDispPaire = EMSQLElement.QuickCreateCustom("LEAST(dispotaille.date_dispo, dispotaille.date_dispopack)", ElementFieldType.String, new LString("Disponibilite"), new LString("Date de diponibilité"), new LString("Disponibilité"));
			EMSQLElement QEMinDispo = EMSQLElement.QuickCreateCustom("LEAST(dispotaille.dispo, dispotaille.dispopack)", ElementFieldType.String, new LString("Disponibilite"), new LString("Min diponibilité"), new LString("Disponibilité"));
			EMSQLElement QEMaxDispo = EMSQLElement.QuickCreateCustom("GREATEST(dispotaille.dispo, dispotaille.dispopack)", ElementFieldType.String, new LString("Disponibilite"), new LString("Max diponibilité"), new LString("Disponibilité"));
			// Uses the same expression as QEPosition, but its column is given the Count aggregate.
			EMSQLElement QECountarticle = EMSQLElement.QuickCreateCustom("topvente.position", ElementFieldType.Long, new LString("Count"), new LString("Count"), new LString("Count"));

			Elements.Add(QEInfo1);
			Elements.Add(QEInfo2);
			Elements.Add(QEPosition);
			Elements.Add(QECodeModele);
			Elements.Add(QEDateDispPaire);
			Elements.Add(QEMinDispo);
			Elements.Add(QEMaxDispo);
			Elements.Add(QECountarticle);
			
			var lvDesc = EasyCreateLevel(RenderCulture, QEInfo2.UID, null);
			lvDesc.DataIndex = DataIndex++;
			LevelsDesc.Add(lvDesc);	
			// Levels 0 and 1 reference the same pair of UIDs and only level 2 uses another pair;
			// the grouping itself differs through the SQL field written for each level.
			if(_Niveau == 0)
            {
                lvDesc = EasyCreateLevel(RenderCulture, "{600698b1-b099-4b82-9c03-c14aa638ecdb}", "{9c818c2e-6bca-4396-9b27-56b5bde11f1f}");
                lvDesc.DataIndex = DataIndex++;
                LevelsDesc.Add(lvDesc);
            }	
			else if(_Niveau == 1)
            {
                lvDesc = EasyCreateLevel(RenderCulture, "{600698b1-b099-4b82-9c03-c14aa638ecdb}", "{9c818c2e-6bca-4396-9b27-56b5bde11f1f}");
				lvDesc.DataIndex = DataIndex++;
				LevelsDesc.Add(lvDesc);
            }	
			else if (_Niveau == 2)
            {
                lvDesc = EasyCreateLevel(RenderCulture, "{204db0d9-616e-4f13-88ef-bad35e74c5d1}", "{a2c1a547-6194-497b-815b-81aa113520c2}");
                lvDesc.DataIndex = DataIndex++;
                LevelsDesc.Add(lvDesc);
            }	

			lvDesc = EasyCreateLevel(RenderCulture, QEPosition.UID, "");
			lvDesc.DataIndex = DataIndex++;
			LevelsDesc.Add(lvDesc);

			// This last level, the model, is the lvDesc that receives the sort description further
			// down.
			lvDesc = EasyCreateLevel(RenderCulture, QECodeModele.UID,"");
			lvDesc.DataIndex = DataIndex++;
			LevelsDesc.Add(lvDesc);

			// Info1 shows the zone (info2) and Info2 the grouping level. Info2 is not assigned for
			// a _Niveau outside 0 to 2, and AddColumn then skips it.
			_ColumnsDescriber.Info1 = EasyCreateColumn(RenderCulture, QEInfo2.UID, null);
			switch(_Niveau)
			{
				case 0 :
					_ColumnsDescriber.Info2 = EasyCreateColumn(RenderCulture, "{600698b1-b099-4b82-9c03-c14aa638ecdb}", "{9c818c2e-6bca-4396-9b27-56b5bde11f1f}");
					break;

				case 1 :
                    _ColumnsDescriber.Info2 = EasyCreateColumn(RenderCulture, "{600698b1-b099-4b82-9c03-c14aa638ecdb}", "{9c818c2e-6bca-4396-9b27-56b5bde11f1f}");
					break;

				case 2:
                    _ColumnsDescriber.Info2 = EasyCreateColumn(RenderCulture, "{204db0d9-616e-4f13-88ef-bad35e74c5d1}", "{a2c1a547-6194-497b-815b-81aa113520c2}");
					break;
			}
			
			_ColumnsDescriber.Position = EasyCreateColumn(RenderCulture, QEPosition.UID,null);
			_ColumnsDescriber.CodeModele = EasyCreateColumn(RenderCulture, QECodeModele.UID, null);
			_ColumnsDescriber.Photo = EasyCreateColumn(RenderCulture, "{f1636086-1128-41be-8211-2c614b4ac796}", null);
			// From here on the columns carry an aggregate mode: Max for PV, Min for DateDispo and
			// MinDispo, Max for MaxDispo and Count for Countarticle.
			_ColumnsDescriber.PV = EasyCreateColumn(RenderCulture, "{9b4351b5-cd33-4393-8609-673e84c6427e}", VReportAgregatMode.Max);			
			_ColumnsDescriber.DateDispo = EasyCreateColumn(RenderCulture, QEDateDispPaire.UID, VReportAgregatMode.Min);
			_ColumnsDescriber.MinDispo = EasyCreateColumn(RenderCulture, QEMinDispo.UID, VReportAgregatMode.Min);
			_ColumnsDescriber.MaxDispo = EasyCreateColumn(RenderCulture, QEMaxDispo.UID, VReportAgregatMode.Max);	
			_ColumnsDescriber.Countarticle = EasyCreateColumn(RenderCulture, QECountarticle.UID, VReportAgregatMode.Count);

			// Must run after every column is assigned, because AddToReport copies the fields as
			// they are now and numbers them from 0 in its own order.
			_ColumnsDescriber.AddToReport(this);

			// Rows are ordered by zone, grouping, position and then model.
			switch (_Niveau)
			{
				case 0:
					lvDesc.SortDescription = new DataSetSorter
                        (
                        new DataSetSorter.Descriptor(_ColumnsDescriber.Info1.UID, ReportSortOrder.Asc),
                        new DataSetSorter.Descriptor("{600698b1-b099-4b82-9c03-c14aa638ecdb}", ReportSortOrder.Asc), 
                        new DataSetSorter.Descriptor(_ColumnsDescriber.Position.UID, ReportSortOrder.Asc), 
                        new DataSetSorter.Descriptor(_ColumnsDescriber.CodeModele.UID, ReportSortOrder.Asc)
                        );
					break;

				case 1:
					lvDesc.SortDescription = new DataSetSorter(
						new DataSetSorter.Descriptor(_ColumnsDescriber.Info1.UID, ReportSortOrder.Asc),
						new DataSetSorter.Descriptor("{600698b1-b099-4b82-9c03-c14aa638ecdb}", ReportSortOrder.Asc),
						new DataSetSorter.Descriptor(_ColumnsDescriber.Position.UID, ReportSortOrder.Asc),
						new DataSetSorter.Descriptor(_ColumnsDescriber.CodeModele.UID, ReportSortOrder.Asc));
					break;

				case 2:
					lvDesc.SortDescription = new DataSetSorter(
						new DataSetSorter.Descriptor(_ColumnsDescriber.Info1.UID, ReportSortOrder.Asc),
						new DataSetSorter.Descriptor("{204db0d9-616e-4f13-88ef-bad35e74c5d1}", ReportSortOrder.Asc),
						new DataSetSorter.Descriptor(_ColumnsDescriber.Position.UID, ReportSortOrder.Asc),
						new DataSetSorter.Descriptor(_ColumnsDescriber.CodeModele.UID, ReportSortOrder.Asc));
					break;
			}

			#endregion

			#region Query
            
            // This first run of fields feeds the four levels in their index order: zone, grouping
            // key, position, model.
            Fields.Append("tv.info2, ");

            // COALESCE maps a missing rayon or famille to 16384 so those rows still share a group.
            // For _Niveau 0 every row gets that constant, so only the zone splits them.
            switch (_Niveau)
            {
                case 0:
                    Fields.Append("16384::bigint, ");
                    break;
                case 1:
                    Fields.Append("COALESCE(r.no_rayon, 16384::bigint), ");
                    break;

                case 2:
                    Fields.Append("COALESCE(f.no_famille, 16384::bigint), ");
                    break;
            }
            Fields.Append("tv.position, ");
            Fields.Append("tv.description, ");
            // This second run feeds the columns in AddToReport's order: zone, grouping, model,
            // photo sequence, position. Price, availability and count follow in SelectQuery.
            Fields.Append("tv.info2, ");
            switch (_Niveau)
            {
                case 0:
                    Fields.Append("16384::bigint, ");
                    break;
                case 1:
                    Fields.Append("COALESCE(r.no_rayon, 16384::bigint), ");
                    break;

                case 2:
                    Fields.Append("COALESCE(f.no_famille, 16384::bigint), ");
                    break;
            } 
            Fields.Append("tv.description, ");
            Fields.Append("c.no_sequencephoto, ");
            Fields.Append("tv.position");

			SelectQuery.Append("SELECT distinct ");
			SelectQuery.Append(Fields);
			SelectQuery.Append(", MAX(a.pva) ");
			// LEAST and GREATEST compare the size and pack values: dispo 3 and dispopack 5 give 3
			// for the minimum and 5 for the maximum. MIN and MAX then fold these over all article
			// rows in the group.
			SelectQuery.Append(", MIN(LEAST(dt.date_dispo, dt.date_dispopack)) ");
			SelectQuery.Append(", MIN(LEAST(dt.dispo, dt.dispopack)) ");
			SelectQuery.Append(", MAX(GREATEST(dt.dispo, dt.dispopack)) ");
			// The count is a correlated subquery that counts filtered topvente rows per zone, and
			// also per rayon or famille for levels 1 and 2. It then picks the count whose keys
			// match the outer row, so a zone with 7 filtered rows shows 7 on each of its rows.
			switch (_Niveau)
			{
				case 0:
					SelectQuery.Append(", (SELECT v.nb FROM (SELECT  Count(*) as nb, info2 ");
                    SelectQuery.Append("FROM topvente AS tv ");
                    SelectQuery.Append("LEFT JOIN modele AS m ON (tv.description = m.code_modele) ");
                    SelectQuery.Append("LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = m.no_sous_famille) ");
                    SelectQuery.Append("LEFT JOIN famille AS f ON (sf.no_famille = f.no_famille) ");
                    SelectQuery.Append("LEFT JOIN rayon AS r ON (r.no_rayon = f.no_rayon) ");
                    SelectQuery.Append("LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele) ");

                    // FilterQuery is given the FROM text that the condition will follow before
                    // SQLFilter is read; an empty SQLFilter adds no WHERE.
                    if (Filter != null)
                        Filter.FilterQuery(GetQueryForFilter());
                    if (Filter != null && Filter.SQLFilter != "")
                    {
                        SelectQuery.Append(" WHERE ");
                        SelectQuery.Append(Filter.SQLFilter);
                    }

					SelectQuery.Append(" GROUP BY tv.info2) AS v ");
					SelectQuery.Append("WHERE v.info2 = tv.info2)");
					break;

				case 1:
					SelectQuery.Append(", (SELECT v.nb FROM (SELECT Count(*) as nb, info2, COALESCE(r.no_rayon, 16384::bigint) AS ref1 ");
                    SelectQuery.Append("FROM topvente AS tv ");
                    SelectQuery.Append("LEFT JOIN modele AS m ON (tv.description = m.code_modele) ");
                    SelectQuery.Append("LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = m.no_sous_famille) ");
                    SelectQuery.Append("LEFT JOIN famille AS f ON (sf.no_famille = f.no_famille) ");
                    SelectQuery.Append("LEFT JOIN rayon AS r ON (r.no_rayon = f.no_rayon) ");
                    SelectQuery.Append("LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele) ");

                    if (Filter != null)
                        Filter.FilterQuery(GetQueryForFilter());
                    if (Filter != null && Filter.SQLFilter != "")
                    {
                        SelectQuery.Append(" WHERE ");
                        SelectQuery.Append(Filter.SQLFilter);
                    }

					SelectQuery.Append(" GROUP BY tv.info2, COALESCE(r.no_rayon, 16384::bigint)) AS v ");
					SelectQuery.Append("WHERE v.info2 = tv.info2 AND v.ref1 = COALESCE(r.no_rayon, 16384::bigint)) ");
					break;

				case 2:
					SelectQuery.Append(", (SELECT v.nb FROM (SELECT Count(*) as nb, info2, COALESCE(f.no_famille, 16384::bigint) AS ref1 ");
                    SelectQuery.Append("FROM topvente AS tv ");
                    SelectQuery.Append("LEFT JOIN modele AS m ON (tv.description = m.code_modele) ");
                    SelectQuery.Append("LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = m.no_sous_famille) ");
                    SelectQuery.Append("LEFT JOIN famille AS f ON (sf.no_famille = f.no_famille) ");
                    SelectQuery.Append("LEFT JOIN rayon AS r ON (r.no_rayon = f.no_rayon) ");
                    SelectQuery.Append("LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele) ");
					
                    if (Filter != null)
                        Filter.FilterQuery(GetQueryForFilter());
                    if (Filter != null && Filter.SQLFilter != "")
                    {
                        SelectQuery.Append(" WHERE ");
                        SelectQuery.Append(Filter.SQLFilter);
                    }

					SelectQuery.Append(" GROUP BY tv.info2, COALESCE(f.no_famille, 16384::bigint)) AS v ");
					SelectQuery.Append("WHERE v.info2 = tv.info2 AND v.ref1 = COALESCE(f.no_famille, 16384::bigint)) ");
					break;
			}

			SelectQuery.Append(" ");
            SelectQuery.Append("FROM topvente AS tv ");
            SelectQuery.Append("LEFT JOIN modele AS m ON (tv.description = m.code_modele) ");
            SelectQuery.Append("LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = m.no_sous_famille) ");
            SelectQuery.Append("LEFT JOIN famille AS f ON (sf.no_famille = f.no_famille) ");
            SelectQuery.Append("LEFT JOIN rayon AS r ON (r.no_rayon = f.no_rayon) ");
            SelectQuery.Append("LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele) ");

            // The article and dispotaille joins appear only in the main query, so extra article
            // rows do not inflate the per-group count.
            SelectQuery.Append("LEFT JOIN article AS a ON (c.no_critmod = a.no_critmod) ");

            // Because the dispo > -2 test sits in the ON clause, an article with no matching
            // availability row stays in the result with null dt values instead of being dropped.
            SelectQuery.Append("LEFT JOIN dispotaille AS dt ON (dt.no_critmod = c.no_critmod and dt.no_libtaille = a.no_libtaille ");
            SelectQuery.Append("AND dt.dispo > -2) ");

            // Here the filter is handed the whole query built so far, including the select list
            // and the subquery, before its condition is appended.
            if (Filter != null)
                Filter.FilterQuery(SelectQuery.ToString());
            if (Filter != null && Filter.SQLFilter != "")
            {
                SelectQuery.Append(" WHERE ");
                SelectQuery.Append(Filter.SQLFilter);
            }

			// The select list is repeated so that every non-aggregated expression is grouped.
			// Levels 1 and 2 also group by the raw r.no_rayon or f.no_famille that their
			// correlated subquery references.
			SelectQuery.Append(" GROUP BY ");
            SelectQuery.Append(Fields);
			switch(_Niveau)
			{
				case 1:
					SelectQuery.Append(", r.no_rayon");
					break;

				case 2:
					SelectQuery.Append(", f.no_famille");
					break;
			}

			#endregion 

            // This single query, with index 0, feeds the whole report.
            return new[] { new SQLQuery(0, SelectQuery.ToString()) };
		}
	}
}
