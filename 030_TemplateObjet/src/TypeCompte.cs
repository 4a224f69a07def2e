namespace TemplateObjet
{
    public enum TypeCompte
    {
        /// <summary>
        /// A loyalty account is either a family account or one of its members.
        /// </summary>
        Famille,
        Membre,
        /// <summary>
        /// Types des codes (colonne type de la table code).
        /// </summary>
        Generique,
        Article,
        ArticleComposeVariable,
        Formule,
        Agrement,
        Client,
        ReseauCommercial,
        RangementWeb,
        DocDivers,
        Consignation,
        Vendeur,
        CarteInterneCDV
    }
}
