/*
 * Prints grouped purchase orders. Headers and lines are identified by entmulti and ligmulti
 * instead of individual order numbers. Rows are sorted by model, full labels are forced on, and
 * the line-code level shows a plain dash.
 */
using System;
using System.Collections.Generic;
using VReport.Configuration;
using VReport.Constantes;
using LoadResources;
using RepGestionSQL;
using Filters;
using DalvaFen;
using RepGestionBase;

namespace EditionsSpec.Bons
{
    public class MultiBonsCommande : BonsCommande
    {
        protected override void ForceParams()
        {
            Params = Params | ParamMvtEdition.AfficherLibelleComplet;
        }

        protected override string GetNoEnt()
        {
            return "e.entmulti";
        }

        protected override string GetNoLigne()
        {
            return "l.ligmulti";
        }

        /// <summary>
        /// Turns the requested order numbers into the entmulti values of those orders, so filtering
        /// works on the same grouping key that GetNoEnt returns.
        /// </summary>
        protected override string GetNoEntFilter(IEnumerable<String> nos)
        {
            return "SELECT entmulti FROM entcde WHERE no_entcde IN (" + base.GetNoEntFilter(nos) + ")";
        }

        protected override string GetCodeLigne()
        {
            return GetNoLigne();
        }

        protected override string GetPVS()
        {
            return "RETURNSOLDE(art.no_article, CURRENT_DATE, true, true, true, true, '')";
        }

        protected override DataSetSorter GetSort()
        {
            return new DataSetSorter(
                new DataSetSorter.Descriptor("{NO_CRITMOD}", VReport.Constantes.ReportSortOrder.ReportSortAsc) //on trie par modèle
                );
        }

        public MultiBonsCommande(ContexteMetier ctx, Filters.FilterComponent Filter, params string[] NoBons)
            : base(ctx, Filter, NoBons)
        {
        }

        /// <summary>
        /// The level becomes a general field, and the handler below gives every line-code cell the
        /// label "-" with value 0, whatever the row data.
        /// </summary>
        protected override void FinishCodeLigneLevel(LevelParameter level)
        {
            level.Type = ElementFieldType.EFT_GENERALFIELD;
            level.GetLibelle += new ElementParameter.GetLibelleHandler(level_GetLibelle);
        }

        void level_GetLibelle(ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
        {
            Libelle = new ElementParameter.ElementLib(0, "-");
        }
    }
}
