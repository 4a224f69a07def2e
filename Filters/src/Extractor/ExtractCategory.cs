using System;
using System.Collections.Generic;

namespace Filters.Extractor
{
    public enum ExtractCategoryKind
    {
        Liste,
        Date,
        Decimal
    }

    /// <summary>
    /// Une colonne sur laquelle une catégorie peut filtrer ; la table "*" désigne la première table
    /// de la requête filtrée.
    /// </summary>
    public class ExtractFieldInfos
    {
        public readonly string Table;
        public readonly string Field;

        public ExtractFieldInfos(string Table, string Field)
        {
            this.Table = Table;
            this.Field = Field;
        }
    }

    public class ExtractCategoryInfos
    {
        public string Id;
        public string Libelle;
        public ExtractCategoryKind Kind = ExtractCategoryKind.Liste;
        /// <summary>
        /// Colonnes possibles, la première dont la table est dans la requête sert.
        /// </summary>
        public ExtractFieldInfos[] ConcernedFields = new ExtractFieldInfos[0];
        /// <summary>
        /// Requête donnant (clef, libellé) de chaque valeur proposée à l'utilisateur.
        /// </summary>
        public string RetrieveDataSqlQuery;
        public bool bNeedCache;
    }

    /// <summary>
    /// Ce qu'on peut filtrer : un identifiant, un libellé et les colonnes qui le portent.
    /// </summary>
    public class ExtractCategory
    {
        public readonly ExtractCategoryInfos Infos;

        public ExtractCategory(ExtractCategoryInfos Infos)
        {
            this.Infos = Infos;
        }

        public string Id { get { return Infos.Id; } }
        public string Libelle { get { return string.IsNullOrEmpty(Infos.Libelle) ? Infos.Id : Infos.Libelle; } }

        /// <summary>
        /// La colonne (alias.champ) sur laquelle filtrer dans une requête de ces tables, ou null
        /// quand aucune ne convient. PreciseTable, si donnée, est la seule table acceptée.
        /// </summary>
        public string GetSQLField(IList<TableFromQuery> Tables, string PreciseTable)
        {
            if (Tables == null || Tables.Count == 0)
                return null;
            foreach (ExtractFieldInfos field in Infos.ConcernedFields)
            {
                foreach (TableFromQuery table in Tables)
                {
                    bool match = field.Table == "*"
                        ? (PreciseTable == null ? table == Tables[0] : string.Equals(table.Table, PreciseTable, StringComparison.OrdinalIgnoreCase) || string.Equals(table.Alias, PreciseTable, StringComparison.OrdinalIgnoreCase))
                        : string.Equals(table.Table, field.Table, StringComparison.OrdinalIgnoreCase)
                          && (PreciseTable == null || string.Equals(table.Table, PreciseTable, StringComparison.OrdinalIgnoreCase) || string.Equals(table.Alias, PreciseTable, StringComparison.OrdinalIgnoreCase));
                    if (match)
                        return table.Alias + "." + field.Field;
                }
            }
            return null;
        }

        public Filter CreateFilter()
        {
            switch (Infos.Kind)
            {
                case ExtractCategoryKind.Date: return new DateFilter(Id);
                case ExtractCategoryKind.Decimal: return new DecimalFilter(Id);
                default: return new Filter(Id);
            }
        }
    }
}
