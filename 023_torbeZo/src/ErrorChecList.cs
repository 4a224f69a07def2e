/*
 * Error codes returned by the customer check. Values are set explicitly and are not contiguous (7,
 * 9, 17 and 18 are skipped), so any code comparing these numbers relies on each member keeping its
 * value.
 */
namespace torbeZo
{
    /// <summary>
    /// Erreurs du contrôle d'un client (MetierClient.ListCheckData), numérotées comme son ErreurAttribut.
    /// </summary>
    public enum ErrorChecList
    {
        Name = 1,
        IncorrectDate1 = 2,
        IncorrectDate2 = 3,
        IncorrectDate3 = 4,
        IncorrectMail = 5,
        TypeCarte = 6,
        Datecomptedepart = 8,
        Country = 10,
        Magasin = 11,
        Codebarre = 12,
        IncorrectTel1 = 13,
        IncorrectTel2 = 14,
        IncorrectTelAdr = 15,
        IncorrectFax = 16,
        T_TVAIntraCommunautaire = 19,
        RaisonSociale = 20,
        Adresse = 21,
        CodePostal = 22,
    }
}
