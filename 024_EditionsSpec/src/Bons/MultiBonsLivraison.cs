/*
 * Provides a grouped variant of the movement slip. The entmulti and ligmulti columns replace
 * header and line numbers, output is sorted by model, and the line-code level prints a dash.
 */
using System;
using System.Collections.Generic;
using VReport.Configuration;
using LoadResources;
using VReport.Constantes;
using RepGestionSQL;
using Filters;
using DalvaFen;
using RepGestionBase;

namespace EditionsSpec.Bons
{
    public class MultiBonsLivraison : BonsLivraison
    {
        /// <summary>
        /// Adds the full-label flag, then lets the base class apply its own forced parameters.
        /// </summary>
        protected override void ForceParams()
        {
            Params = Params | ParamMvtEdition.AfficherLibelleComplet;
            base.ForceParams();
        }

        protected override string GetNoEnt()
        {
            return "e.entmulti";
        }

        /// <summary>
        /// Maps the requested entmvt numbers to their entmulti values, so the filter matches the
        /// grouping key used by GetNoEnt.
        /// </summary>
        protected override string GetNoEntFilter(IEnumerable<String> nos)
        {
            return "SELECT entmulti FROM entmvt WHERE no_entmvt IN (" + base.GetNoEntFilter(nos) + ")";
        }

        protected override string GetNoLigne()
        {
            return "l.ligmulti";
        }

        protected override string GetCodeLigne()
        {
            return GetNoLigne();
        }

        protected override DataSetSorter GetSort()
        {
            return new DataSetSorter(
                new DataSetSorter.Descriptor("{NO_CRITMOD}", VReport.Constantes.ReportSortOrder.ReportSortAsc) //on trie par modèle
                );
        }

        public MultiBonsLivraison(ContexteMetier ctx, FilterComponent Filter, params string[] NoBons)
            : base(ctx, Filter, NoBons)
        {
        }

        /// <summary>
        /// The level becomes a general field whose label is always "-" with value 0.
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
