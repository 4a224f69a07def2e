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
        CarteInterneCDV,
        /// <summary>
        /// Compte d'une famille de clients (bit 0 de familleclient.flag) : un compte par membre,
        /// ou les cartes de la famille réunies sur celle du chef ; User : pas de membre.
        /// </summary>
        Compte = 0,
        BaseUnique = 0,
        Chef = 1,
        BaseFusionne = 1,
        User = -1,
        client = Chef,
        client_membre = Compte
    }
}
