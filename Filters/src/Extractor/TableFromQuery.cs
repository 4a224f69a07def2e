namespace Filters.Extractor
{
    /// <summary>
    /// Une table lue dans la clause FROM d'une requête, avec l'alias sous lequel la requête la nomme
    /// (le nom de la table quand elle n'en a pas).
    /// </summary>
    public class TableFromQuery
    {
        public string Table { get; private set; }
        public string Alias { get; private set; }

        public TableFromQuery(string Table, string Alias)
        {
            this.Table = Table;
            this.Alias = string.IsNullOrEmpty(Alias) ? Table : Alias;
        }

        public override string ToString()
        {
            return Table == Alias ? Table : Table + " AS " + Alias;
        }
    }
}
