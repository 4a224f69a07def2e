/*
 * Loads a client's account movements through a live query and shows them in a nine-cell grid.
 * FormatQuery picks ComptesFamille or ComptesClient from FamilleClient. FillData parses each
 * string row into a Compte, and the row callback maps those fields to cells.
 */
using System;
using System.Collections.Generic;
using Listes;
using AvControl;
using RepGestionBase;
using RepGestionBase.Utilitaires;

namespace Clients
{
    class BrowseMemComptes : BrowseMemLiveQuery<Compte, string>
    {
        public bool FamilleClient = false;

        public BrowseMemComptes()
            : base()
        {
            base.AppelLigneParLigne += new TAppelLigneParLigne(BrowseMemComptes_AppelLigneParLigne);
        }

        void BrowseMemComptes_AppelLigneParLigne(List<Compte> Liste, Compte DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = DonneeDansListe.Date;
            Ligne.data[1].donnee = DonneeDansListe.Type;
            Ligne.data[2].donnee = new object[] { DonneeDansListe.Libelle };
            Ligne.data[3].donnee = new object[] { DonneeDansListe.Montant, DonneeDansListe.Symbole_Monnaie };
            Ligne.data[4].donnee = new object[] { DonneeDansListe.Code_Magasin, DonneeDansListe.Nom_Magasin, DonneeDansListe.Ville_Magasin, DonneeDansListe.Nom_Societe };
            Ligne.data[5].donnee = DonneeDansListe.Code;
            Ligne.data[6].donnee = DonneeDansListe.Date_Dif;
            Ligne.data[7].donnee = DonneeDansListe.Caisse;

            try
            {
                // N_Debit is shown as a number: text that Convert.ToInt64 cannot read, or that
                // overflows, leaves the cell null instead of failing the whole row.
                Ligne.data[8].donnee = new object[] { Convert.ToInt64(DonneeDansListe.N_Debit) };
            }
            catch
            {
                Ligne.data[8].donnee = null;
            }
        }

        protected override void FormatQuery(RepGestionBase.ContexteMetier ContexteMetier, RepGestionBase.Utilitaires.LiveQuery Query, string Args)
        {
            if (FamilleClient)
            {
                Query.TypeRequete = LiveQuery.Queries.ComptesFamille;
            }
            else
            {
                Query.TypeRequete = LiveQuery.Queries.ComptesClient;
            }
            Query.Args = new string[] { Args };
        }

        protected override void FillData(List<string[]> resultat, ref Compte[] lignes)
        {
            int c = 0;
            foreach (string[] r in resultat)
            {
                Compte m = new Compte();
                // Unlike the purchase grid, a value of exactly ten characters is parsed too; only
                // the first ten characters go to DateTime.Parse, under the current culture.
                if (r[0] != null && r[0].Length >= 10)
                {
                    m.Date = DateTime.Parse(r[0].Substring(0, 10));
                }
                m.Type = r[1];
                m.Libelle = r[2];
                decimal d;
                // TryParse returns false for null or unreadable text, leaving Montant at 0.
                if (decimal.TryParse(r[3], out d))
                {
                    m.Montant = d;
                }
                m.Symbole_Monnaie = r[4];

                m.Code_Magasin = r[5];
                m.Nom_Magasin = r[6];
                m.Ville_Magasin = r[7];
                m.Nom_Societe = r[8];

                m.Code = r[9];

                // Date_Dif follows the same length rule and stays at the default DateTime when the
                // text is null or shorter.
                if (r[10] != null && r[10].Length >= 10)
                {
                    m.Date_Dif = DateTime.Parse(r[10].Substring(0, 10));
                }
                m.Caisse = r[11];
                m.N_Debit = r[12];
                m.No_Modreg = r[13];
                // Rows are written in result order, which relies on lignes being at least as long
                // as resultat.
                lignes[c++] = m;
            }
        }
    }
}
