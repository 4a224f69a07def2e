/*
 * Dialog that lists the lines of a stored sale and turns the selected ones into return lines on
 * another ticket. On load it reads the source sale and fills the grid, hiding lines already linked
 * to the target ticket. Return, Return defective and double-click all call AddRetour, which
 * creates the return lines in one database action, then walks the created lines one at a time to
 * show a defect form where needed.
 */
using LienSGBDM;
using LienSGBDM.UIs;
using LoadResources;
using Listes;
using evroBex;
using DalvaFen;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ventes.GestionVente
{
    public partial class ListArticle : ObnoTor.VForm
    {
        /// <summary>
        /// Sale line number used to load the source sale; _MetierDebitOld holds that source,
        /// _MetierDebitNew the ticket that receives the returns.
        /// </summary>
        long no_ligvte;
        private MetierDebit _MetierDebitOld;
        private MetierDebit _MetierDebitNew;

        public ListArticle()
        {
            InitializeComponent();
            DialogResult = DialogResult.Cancel;

            bDetailVenteSelect1.TailleLigneAuto = false;
            bDetailVenteSelect1.Tailleligne = 40;
        }

        public ListArticle(MetierDebit MetierDebit, long no_ligvte) : this()
        {
            _MetierDebitNew = MetierDebit;
            this.Text = LoadPack.Translate("Liste des articles vendus dans le ticket");
            this.no_ligvte = no_ligvte;
            this.Load += (sender, e) =>
            {
                MetierDebit metierdebit = null;
                SGBDM.Action(this.FindForm(), c => 
                {
                    // The sale is loaded with the connection c in the first delegate; the grid is
                    // filled only in the second, after metierdebit is set.
                    metierdebit = MetierDebit.LoadLigVte(c, no_ligvte, true, true);
                }, t => 
                {
                    _MetierDebitOld = metierdebit;
                    bDetailVenteSelect1.Liste = _MetierDebitOld.GetDetVtes();
                    bDetailVenteSelect1.GeneListeNonThread();
                });
            };
        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void vRetour_Click(object sender, System.EventArgs e)
        {
            AddRetour(false);
        }

        private void vRetourD_Click(object sender, System.EventArgs e)
        {
            AddRetour(true);
        }

        /// <summary>
        /// Return lines created by the last AddRetour, consumed as a queue by
        /// AppelMessageDefectueux and cleared at the start of each AddRetour.
        /// </summary>
        private List<MetierDebit.DetVte> ld = new List<MetierDebit.DetVte>();

        private void AddRetour(bool forcedefectueux)
        {
            ld.Clear();
            List<MetierDebit.DetVte> ld2 = new List<MetierDebit.DetVte>();
            foreach (BListViewItem l in bDetailVenteSelect1.GetMultiSelect())
            {
                // The DetVte sits in the data slot just past the last column, so its index is
                // Columns.Count.
                MetierDebit.DetVte f = (MetierDebit.DetVte)l.data[bDetailVenteSelect1.Columns.Count].donnee;
                ld2.Add(f);
            }
            SGBDM.Action(this.FindForm(), c => 
            {
                foreach (MetierDebit.DetVte det in ld2)
                {
                    // A line is returned as defective when forced, when already defective, or when
                    // it has an article discount with a nonzero percentage while the
                    // ParamsNoteRemiseA setting is on.
                    ld.Add(_MetierDebitNew.AddRetourLien(c, det, forcedefectueux || det.Defectueux || (det.Statut == StatutVte.RemiseArticle && Parametre.CurrentUser.Params.GetBool("ParamsNoteRemiseA") && det.PourcentageDeRemiseArticle != 0M)));//#13974 [AVOIR] Si remise en caisse transforme automatiquement en DEFECTUEUX
                }

                //CARTE Si dans Ticket on retour carte on met le montant equivalent de la carte sur la carte retourn
                if (!_MetierDebitNew.IsCarte() && _MetierDebitOld.IsCarte())
                    _MetierDebitNew.AddCarte(c, null, null, _MetierDebitOld.MetierCarteClient.GetCarteClientNoCarte(), null, null);


            }, t =>
            {
                // OK is set once the return lines exist, before any defect form opens.
                DialogResult = DialogResult.OK;
                AppelMessageDefectueux(forcedefectueux);
            });
        }

        private void AppelMessageDefectueux(bool forcedefectueux)
        {
            // With three created lines where only the second is defective, the first is dropped,
            // the second opens a form, the walk resumes when that form hands control back, the
            // third is dropped, and the empty list closes the dialog.
            if (ld.Count == 0)
            {
                this.Close();
                return;
            }
            // Same test as in AddRetour, applied to the created return line rather than the
            // selected sale line.
            if (forcedefectueux || ld[0].Defectueux || (ld[0].Statut == StatutVte.RemiseArticle && Parametre.CurrentUser.Params.GetBool("ParamsNoteRemiseA") && ld[0].PourcentageDeRemiseArticle != 0M))//#13974 [AVOIR] Si remise en caisse transforme automatiquement en DEFECTUEUX
            {
                MessageDefectueux MessageDefectueux = new MessageDefectueux(ld[0]);
                MessageDefectueux.ApresParentReactive += (sender, e) =>
                {
                    ld.RemoveAt(0);
                    AppelMessageDefectueux(forcedefectueux);
                };
                MessageDefectueux.ShowOwned(this.FindForm());
            }
            else
            {
                ld.RemoveAt(0);
                AppelMessageDefectueux(forcedefectueux);
            }
        }

        private void bDetailVenteSelect1_ControleLigneParLigne(List<MetierDebit.DetVte> Liste, MetierDebit.DetVte DonneeDansListe, ref bool AfficherLigne)
        {
            // Hides sale lines whose number is already among the target ticket's linked lines, so
            // they cannot be picked for return again.
            if (_MetierDebitNew.GetNoDetVteLiens().Contains(DonneeDansListe.GetNoDetVte().Value))
                AfficherLigne = false;
        }

        private void bDetailVenteSelect1_DoubleClick(object sender, EventArgs e)
        {
            AddRetour(false);
        }
    }
}
