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
        /// Types des codes (colonne type de la table code), aux valeurs de DalvaFen.TTypeDeCode
        /// qu'écrit le programme : codes d'article 0 (Ean13), 1 (Gencod) et 2 (CodeBizarre),
        /// cartes de client 3, 4 et 8, bons 9, vendeurs 6, cartes prépayées 12 (CpPreEncode).
        /// </summary>
        Generique = 1,
        Article = 0,
        ArticleComposeVariable = 2,
        Formule = Article,
        Agrement = Article,
        Client = 3,
        ReseauCommercial = 4,
        RangementWeb = 8,
        DocDivers = 9,
        Consignation = DocDivers,
        Vendeur = 6,
        CarteInterneCDV = 12,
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
