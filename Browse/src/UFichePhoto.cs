using System;
using System.Collections.Generic;
using Filters;

namespace Browse
{
    /// <summary>
    /// Liste des modèles (critmod et modele hors quarantaine) de l'aide article par photos : code, libellé et
    /// critère, la référence c.no_critmod ; la séquence de photos, la sous-famille et le modèle de la ligne se lisent
    /// par ReturnLastValeur. FiltrePrincipal réduit la liste à des critmods donnés et se place sur l'un d'eux.
    /// </summary>
    public class UFichePhoto : Browse
    {
        const string Where = "c.quarantaine = 0 AND m.quarantaine = 0";
        static readonly string[] _Valeurs = { "no_sequencephoto", "no_sous_famille", "no_modele" };

        public UFichePhoto()
        {
            Columns.AddRange(new BrowseColumnHeader[]
            {
                new BrowseColumnHeader { Text = "Modèle", ChampSQL = "m.code_modele" },
                new BrowseColumnHeader { Text = "Libellé", ChampSQL = "m.libelle" },
                new BrowseColumnHeader { Text = "Critère", ChampSQL = "c.libelle" }
            });
            SqlAddTable = "critmod AS c JOIN modele AS m ON (m.no_modele = c.no_modele)";
            SqlAddWhere = Where;
            SqlChampDeReference = "c.no_critmod";
            SqlAddColSelect = "c.no_sequencephoto, m.no_sous_famille, m.no_modele";
            SqlAddOrder = "m.code_modele, c.libelle";
        }

        public string GUID { get { return GuidBrowse; } set { GuidBrowse = value; } }

        public bool IsSelect { get { return SelectValide(); } }

        public object ReturnLastSelect { get { return IsSelect ? ChampDeReference : ""; } }

        public FilterComponent FilterComponent { get { return CurrentFilter; } }

        public object ReturnLastValeur(string Champ)
        {
            int i = Array.IndexOf(_Valeurs, Champ);
            return IsSelect && i >= 0 ? GetCustomData(i) : null;
        }

        public void ClearSelection()
        {
            Selected = -1;
        }

        public void RefreshList(object ChampDeSelection)
        {
            GeneListe(ChampDeSelection);
        }

        public void FiltrePrincipal(long No_CritMod, List<long> ListeCritMod)
        {
            List<long> Liste = new List<long>(ListeCritMod ?? new List<long>()) { No_CritMod };
            SqlAddWhere = Where + " AND c.no_critmod IN (" + string.Join(", ", Liste) + ")";
            GeneListe(No_CritMod);
        }
    }
}
