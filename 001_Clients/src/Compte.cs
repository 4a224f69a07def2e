/*
 * Plain record for one account movement, filled by BrowseMemComptes.FillData from a result row;
 * both dates stay at the default DateTime when their source text is missing or too short.
 */
using System;

namespace Clients
{
    public class Compte
    {
        public string Type = "";
        public System.DateTime Date;
        public string Libelle = "";
        public decimal Montant;
        public string Symbole_Monnaie = "";
        public string Code_Magasin = "";
        public string Nom_Magasin = "";
        public string Ville_Magasin = "";
        public string Nom_Societe = "";
        public string Code = "";
        public DateTime Date_Dif;
        public string Caisse = "";
        public string N_Debit = "";
        public string No_Modreg = "";
    }
}
