namespace torbeZo
{
    /// <summary>
    /// Erreurs du contrôle d'un membre (MetierMembre.ListCheckData), numérotées comme son ErreurAttribut.
    /// </summary>
    public enum EMetierError
    {
        MEMBRE_NOM_NON_VIDE = 1,
        MEMBRE_DATE1_INCOHERENTE = 2,
        MEMBRE_DATE2_INCOHERENTE = 3,
        MEMBRE_DATE3_INCOHERENTE = 4,
        MEMBRE_MAIL_NON_VALIDE = 5,
        MEMBRE_NO_TYPE_CARTE = 6,
        MEMBRE_NO_FAMILLE = 7,
        MEMBRE_DATE_COMPTE_DEPART = 8,
        MEMBRE_TEL1_NON_VALIDE = 13,
        MEMBRE_TEL2_NON_VALIDE = 14,
    }
}
