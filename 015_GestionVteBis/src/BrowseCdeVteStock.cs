/*
 * Builds a grid of one model's stock, sales and outstanding orders, with a block of rows per store
 * and one column per size. The store, type and total columns and AddColonne's size columns must
 * exist before Reload, because Reload sizes every row from Columns.Count. Reload reads one query
 * row per article and starts three new rows whenever the store number changes, so it relies on the
 * ORDER BY keeping each store's rows together.
 */
using System;
using System.Collections.Generic;
using LienSGBDM;
using Listes;
using RepGestionSQL;

namespace GestionVteBis
{
    /// <summary>
    /// Stock, commandes et ventes d'un modèle par magasin (grille de l'aide article quand le
    /// réplicateur filtre par magasin) : colonnes magasin, type, total puis une par taille, rangée
    /// à la position lt.ordre ; par magasin, une ligne de ventes, de stock et de commandes selon
    /// SetOptions, sans les lignes vides (total nul) quand SupVide.
    /// </summary>
    public class BrowseCdeVteStock : ListeAvecBouton
    {
        /// <summary>
        /// SetOptions sets these and Reload reads them, so SetOptions must be called before Reload.
        /// </summary>
        bool _LigneCommande, _LigneDateCommande, _LigneVte, _SupVide;

        public void SetOptions(bool LigneCommande, bool LigneDateCommande, bool LigneVte, bool SupVide)
        {
            _LigneCommande = LigneCommande;
            _LigneDateCommande = LigneDateCommande;
            _LigneVte = LigneVte;
            _SupVide = SupVide;
        }

        /// <summary>
        /// Ajoute une colonne vide par taille possible, jusqu'au nombre maximum paramétré.
        /// </summary>
        public void AddColonne()
        {
            // Reload only writes sizes whose position is below Columns.Count, so this count caps
            // which sizes can appear.
            for (int i = 0; i < Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille; i++)
                Columns.Add(new BColumnHeader { AutoTrie = false });
        }

        public void Reload(string No_CritMod)
        {
            // Each row gives the store fields (0–5), the size order, label and number (6–8), then
            // stock (9), quantity sold (10), and quantity still due on orders, which is ordered
            // less delivered less cancelled (11).
            SQLQuery Requete = new SQLQuery(0, "SELECT m.no_magasin, m.ordermagasin, m.code_magasin, m.nom, m.ville, m.t_nomsociete, lt.ordre, lt.libelle, lt.no_libtaille, " +
                "COALESCE(a.stock, 0), COALESCE((SELECT sum(d.qt_vte) FROM detvte AS d WHERE d.no_article = a.no_article), 0), " +
                "COALESCE((SELECT sum(l.qt_cde - l.qt_liv - l.qt_ann) FROM detcde AS l WHERE l.no_article = a.no_article), 0) " +
                "FROM article AS a JOIN libtaille AS lt USING(no_libtaille) JOIN magasin AS m USING(no_magasin) " +
                "WHERE a.no_critmod = @critmod AND m.quarantaine = 0 ORDER BY m.ordermagasin, m.no_magasin, lt.ordre");
            // A non-numeric No_CritMod throws here, before the list is cleared.
            Requete.Parameters.Add(new KeyValuePair<string, object>("critmod", Convert.ToInt64(No_CritMod)));
            Items.Clear();
            BListViewItem[] Lignes = null;
            object Magasin = null;
            Typeligne[] Types = { Typeligne.Vente, Typeligne.Stock, Typeligne.Cde };
            new SQLDirectReader(SGBDM.ListeConnexions, Requete).OnData((rd, d) =>
            {
                var r = d.DataReader;
                while (r.Read())
                {
                    if (!Equals(Magasin, r.GetValue(0)))
                    {
                        Magasin = r.GetValue(0);
                        Lignes = new BListViewItem[3];
                        // The stock row is always shown, while the sales and order rows follow
                        // SetOptions; rows that are not shown are still filled but never added.
                        bool[] Montre = { _LigneVte, true, _LigneCommande };
                        for (int t = 0; t < 3; t++)
                        {
                            // One slot per column, plus a hidden last slot that holds the store
                            // number.
                            Lignes[t] = new BListViewItem(Columns.Count + 1);
                            Lignes[t].data[0].donnee = new object[] { r.GetValue(1), r.GetValue(2), r.GetValue(3), r.GetValue(4), r.GetValue(5) };
                            Lignes[t].data[1].donnee = new object[] { Types[t] };
                            Lignes[t].data[2].donnee = 0;
                            Lignes[t].data[Columns.Count].donnee = Convert.ToString(Magasin);
                            if (Montre[t])
                                Items.Add(Lignes[t]);
                        }
                    }
                    // Size order 1 lands in column 3, the first one after store, type and total;
                    // an order of 0 or one past the last column is skipped.
                    int Pos = Convert.ToInt32(r.GetValue(6)) + 2;
                    if (Pos < 3 || Pos >= Columns.Count)
                        continue;
                    Columns[Pos].Text = Convert.ToString(r.GetValue(7)).Trim();
                    Columns[Pos].Tag = r.GetValue(8);
                    for (int t = 0; t < 3; t++)
                    {
                        // The query column used depends on the row type: sales take 10, stock 9
                        // and orders 11.
                        int Qte = Convert.ToInt32(r.GetValue(t == 0 ? 10 : t == 1 ? 9 : 11));
                        Lignes[t].data[2].donnee = (int)Lignes[t].data[2].donnee + Qte;
                        Lignes[t].data[Pos].donnee = new object[] { Types[t], Qte };
                    }
                }
            }).Execute(null);
            // Sans les lignes vides : les lignes dont le total est nul sont retirées.
            if (_SupVide)
                for (int i = Items.Count - 1; i >= 0; i--)
                    if ((int)Items[i].data[2].donnee == 0)
                        Items.RemoveAt(i);
            Refresh();
        }
    }
}
