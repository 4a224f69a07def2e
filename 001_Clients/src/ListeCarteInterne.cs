/*
 * Lists a member's prepaid cards in a tab. The list is filtered by whichever control supplies the
 * context: a browse list, a client edit form or a member edit form. ContextControlChanged turns
 * that context into a SQL WHERE clause, keeps it and the member number, and regenerates the list.
 * The browse's create, modify and delete events then receive that member number. A print button
 * sends the selected card to the Eltron card printer.
 */
using Browse;
using LienSGBDM;
using Listes;
using System;
using System.Windows.Forms;
using VegaControl;

namespace Clients
{
    public partial class ListeCarteInterne : ObnoTor.FormFlottante.TabForm
    {
        public Browse.Browse browseCartes;

        /// <summary>
        /// Last WHERE clause applied to browseCartes, written on each visible context change.
        /// </summary>
        private string _cacheRef = "";
        /// <summary>
        /// Member number from the latest context. Types with no branch below leave the previous
        /// value in place.
        /// </summary>
        private string _No_Membre = "";
        public ListeCarteInterne()
        {
            InitializeComponent();

            bValidite.ImageIndex = 0;
            bDebut.ImageIndex = 0;

            bNom.Cacher();
            bPrenom.Cacher();

            AutoFormat.ForceFormat(bMontant, FormatHeaderType.Montant, "mon");
        }

        /// <summary>
        /// Doubles single quotes so a reference stays one quoted literal in the SQL below, e.g.
        /// O'Neil becomes O''Neil. Null passes through as null.
        /// </summary>
        private static string EchapperSql(string valeur)
        {
            return valeur == null ? null : valeur.Replace("'", "''");
        }

        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            if (ContextControl is ClientsModif)
            {
                //Détection si l'enregistrement est en cours de création : on cache l'onglet
                if ((ContextControl as ClientsModif).Reference == "")
                {
                    if (ModeFenetre)
                        Encrage();
                    if (TabPageInsert.Parent != null)
                        (TabPageInsert.Parent as VTabControl).TabPages.Remove(TabPageInsert);
                    return;
                }
            }
            else if (ContextControl is MembreModif)
            {
                // Same rule as for a client form: a member still being created has an empty
                // reference, so the tab is detached and no query runs.
                if ((ContextControl as MembreModif).Reference == "")
                {
                    if (ModeFenetre)
                        Encrage();
                    if (TabPageInsert.Parent != null)
                        (TabPageInsert.Parent as VTabControl).TabPages.Remove(TabPageInsert);
                    return;
                }
            }

            //Visibilité de l'objet en cours => on change la requête de l'objet : on recherche une référence
            if (IsVisible)
            {
                string strWhere = "";

                if (ContextControl is Browse.Browse)
                {
                    Browse.Browse b = ContextControl as Browse.Browse;
                    if (b.SelectValide())
                    {
                        // With the chiefs box checked on the parent list form, only the selected
                        // member's cards show. Otherwise cards show for every member sharing that
                        // member's no_familleclient.
                        if (((ListeClients)ContextControl.FindForm()).vCheckBoxChefs.Checked)
                            strWhere = string.Format("m.no_membre = '{0}'", EchapperSql(Convert.ToString(b.ChampDeReference)));
                        else
                            strWhere = string.Format("m.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", EchapperSql(Convert.ToString(b.ChampDeReference)));

                        _No_Membre = Convert.ToString(b.ChampDeReference);
                    }
                    else
                    {
                        // No valid selection gives the literal condition false, which yields an
                        // empty list.
                        strWhere = "false";
                    }
                }
                else if (ContextControl is ClientsModif)
                {
                    ClientsModif m = ContextControl as ClientsModif;
                    // The account checkbox widens the filter to the whole family, using the same
                    // subquery as the unchecked chiefs case.
                    if (m.vCheckCompte.Checked)
                    {
                        strWhere = string.Format("m.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", EchapperSql(m.Reference));
                    }
                    else
                    {
                        strWhere = string.Format("m.no_membre = '{0}'", EchapperSql(m.Reference));
                    }
                    _No_Membre = m.Reference;
                }
                else if (ContextControl is MembreModif)
                {
                    MembreModif m = ContextControl as MembreModif;
                    strWhere = string.Format("m.no_membre = '{0}'", EchapperSql(m.Reference));

                    _No_Membre = m.Reference;
                }

                // pas de record à afficher
                if (strWhere == "")
                {
                    // Context types with no branch above leave strWhere empty; false shows no rows
                    // rather than every card.
                    strWhere = "false";
                }

                _cacheRef = strWhere;
                browseCartes.SqlAddWhere = strWhere;
                // affiche 
                browseCartes.GeneListe();
            }
        }

        private void browseCartes_EventCreation(object sender, Listes.BrowseEventDataArgs e)
        {
            // The designer wires this handler to the creation, modification and deletion events
            // alike.
            e.BrowseContext = _No_Membre;
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            // Does nothing unless a card is selected and Eltron card printing is enabled. The
            // reference is read before the lambda so the print uses the card selected at click
            // time.
            if (browseCartes.SelectValide() && ImpressionDirect.ParamIDirect.OptionIDirect.EltronCarte)
            {
                string noref = Convert.ToString(browseCartes.ChampDeReference);

                SGBDM.Action(ObnoTor.WindowsManager.Manager.MainWindow, (c) =>
                 {
                     ImpressionDirect.ParamIDirect.OptionIDirect.PortEltronCarte.PrintEtiquetteCarteInterne(c, noref);
                 }, null);
            }
        }
    }
}
