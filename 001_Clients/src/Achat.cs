/*
 * Plain record for one purchase, built from a query result row by BrowseMemAchats.FillData and
 * then spread over grid cells by that class's row callback.
 */
using System;

namespace Clients
{
    public class Achat
    {
        public string No_detvte = "";
        public System.DateTime Date_Vte;
        public int Qte_Vte;
        public decimal Pv;
        public string Symbole_Monnaie = "";
        public decimal Pvt;
        public string Code_Rfs = "";
        public string Lib_Rfs = "";
        /// <summary>
        /// Holds three consecutive result columns (indices 9 to 11) as one array, shown together in
        /// a single cell.
        /// </summary>
        public string[] Vendeur;
        public string Code_Magasin = "";
        public string Nom_Magasin = "";
        public string Ville_Magasin = "";
        public string Nom_Societe = "";
        public string Lib_Taille = "";
        public string Code_Modele = "";
        public string Crit1 = "";
        public string Crit2 = "";
        public string Crit3 = "";
        public string Crit4 = "";
        public string Lib_Modele = "";
        public string Lib_Ctit = "";
        public string Nom_Marque = "";
        public string Caisse = "";
        public string N_Debit = "";
        public string Code = "";
        public string LibProduit = "";
        public string No_critmod = "";
        /// <summary>
        /// Stays null when its result column is an empty string; cCodeRef below follows the same
        /// rule.
        /// </summary>
        public int? CodeRef;
        public int? cCodeRef;
    }
}
