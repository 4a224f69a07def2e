namespace RepGestionSQL
{
    public enum TypeQuery
    {
        /// <summary>
        /// Requête qui rend des lignes.
        /// </summary>
        Query
    }
}
