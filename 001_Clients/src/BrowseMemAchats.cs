/*
 * Loads a client's purchases through a live query and shows them in a grid. FormatQuery chooses
 * the query from FamilleClient and passes the caller's argument. FillData turns each returned row
 * of strings into an Achat, and the row callback spreads each Achat over seventeen cells, bundling
 * related values into object arrays for composite cells. FamilleClient must be set before the
 * query is formatted to take effect.
 */
using System;
using System.Collections.Generic;
using Listes;
using AvControl;
using RepGestionBase;
using RepGestionBase.Utilitaires;

namespace Clients
{
    class BrowseMemAchats : BrowseMemLiveQuery<Achat, string>
    {
        public BrowseMemAchats()
        {
            base.AppelLigneParLigne += new TAppelLigneParLigne(BrowseMemAchats_AppelLigneParLigne);
        }

        void BrowseMemAchats_AppelLigneParLigne(List<Achat> Liste, Achat DonneeDansListe, BListViewItem Ligne)
        {
            // Running cell index: the order of the assignments below fixes cells 0 to 16, so
            // inserting or removing one shifts every later cell.
            int c = 0;

            Ligne.data[c++].donnee = DonneeDansListe.Date_Vte;
            Ligne.data[c++].donnee = DonneeDansListe.Qte_Vte;
            // Price and currency symbol go together so the cell can show the amount with its
            // symbol; the total in the next cell is paired the same way.
            Ligne.data[c++].donnee = new object[] { DonneeDansListe.Pv, DonneeDansListe.Symbole_Monnaie };
            Ligne.data[c++].donnee = new object[] { DonneeDansListe.Pvt, DonneeDansListe.Symbole_Monnaie };
            Ligne.data[c++].donnee = DonneeDansListe.LibProduit;
            Ligne.data[c++].donnee = DonneeDansListe.Vendeur;
            Ligne.data[c++].donnee = new object[] { DonneeDansListe.Code_Rfs, DonneeDansListe.Lib_Rfs };
            Ligne.data[c++].donnee = new object[] { DonneeDansListe.Code_Magasin, DonneeDansListe.Nom_Magasin, DonneeDansListe.Ville_Magasin, DonneeDansListe.Nom_Societe };
            Ligne.data[c++].donnee = DonneeDansListe.Lib_Taille;
            Ligne.data[c++].donnee = new object[] { DonneeDansListe.Code_Modele, DonneeDansListe.Crit1, DonneeDansListe.Crit2, DonneeDansListe.Crit3, DonneeDansListe.Crit4 };
            Ligne.data[c++].donnee = DonneeDansListe.Lib_Modele;
            Ligne.data[c++].donnee = DonneeDansListe.Lib_Ctit;
            Ligne.data[c++].donnee = DonneeDansListe.Nom_Marque;
            Ligne.data[c++].donnee = DonneeDansListe.Caisse;
            Ligne.data[c++].donnee = new object[] { DonneeDansListe.N_Debit };
            Ligne.data[c++].donnee = DonneeDansListe.Code;
            Ligne.data[c++].donnee = new object[] { DonneeDansListe.CodeRef, DonneeDansListe.cCodeRef };

        }

        /// <summary>
        /// When true the Achats query is used instead of AchatsClient.
        /// </summary>
        public bool FamilleClient = false;

        protected override void FormatQuery(RepGestionBase.ContexteMetier ContexteMetier, RepGestionBase.Utilitaires.LiveQuery Query, string Args)
        {
            if (FamilleClient)
            {
                Query.TypeRequete = LiveQuery.Queries.Achats;
            }
            else
            {
                Query.TypeRequete = LiveQuery.Queries.AchatsClient;
            }
            
            Query.Args = new string[] { Args };
        }

        protected override void FillData(List<string[]> resultat, ref Achat[] lignes)
        {
            int c = 0;

            foreach (string[] r in resultat)
            {
                Achat m = new Achat();

                m.No_detvte = r[34];
                m.No_critmod = r[36];

                // Only a string longer than ten characters is parsed, and only its first ten
                // characters; a value of exactly ten characters leaves Date_Vte at its default.
                // DateTime.Parse uses the current culture and throws on text it cannot read.
                if (r[0] != null && r[0].Length > 10)
                {
                    m.Date_Vte = DateTime.Parse(r[0].Substring(0, 10));
                }

                int i;
                // On a null or unparsable value the field keeps its default of 0; Pv and Pvt below
                // follow the same rule.
                if (r[1] != null && int.TryParse(r[1], out i))
                {
                    m.Qte_Vte = i;
                }

                decimal d;
                if (r[2] != null && decimal.TryParse(r[2], out d))
                {
                    m.Pv = d;
                }
                m.Symbole_Monnaie = r[3];
                decimal dt;
                if (r[4] != null && decimal.TryParse(r[4], out dt))
                {
                    m.Pvt = dt;
                }
                m.Symbole_Monnaie = r[5];

                m.LibProduit = r[6];

                m.Code_Rfs = r[7];
                m.Lib_Rfs = r[8];
                m.Vendeur = new string[] { r[9], r[10], r[11] };

                m.Code_Magasin = r[12];
                m.Nom_Magasin = r[13];
                m.Ville_Magasin = r[14];
                m.Nom_Societe = r[15];

                m.Lib_Taille = r[16];

                m.Code_Modele = r[17];

                m.Crit1 = r[18];
                m.Crit2 = r[19];
                m.Crit3 = r[20];
                m.Crit4 = r[21];

                m.Lib_Modele = r[22];
                m.Lib_Ctit = r[23];
                m.Nom_Marque = r[24];
                m.Caisse = r[25];
                m.N_Debit = r[26];

                m.Code = r[27];

                // An empty string leaves CodeRef null; any other text goes through
                // Convert.ToInt32, which throws on non-numeric text.
                if (r[28] != "")
                {
                    m.CodeRef = Convert.ToInt32(r[28]);
                }
                if (r[29] != "")
                {
                    m.cCodeRef = Convert.ToInt32(r[29]);
                }

                m.No_detvte = r[34];

                // Rows are written in result order, which relies on lignes having at least as many
                // slots as resultat has rows.
                lignes[c++] = m;
            }
        }
    }
}
