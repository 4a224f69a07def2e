using System;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using AvSaisie;
using AvControl;
using LoadResources;
using IOLicence;
using LienSGBDM;
using RepGestionBase;
using RepMetier;
using Listes;
using DesignProgress;
using VegaControl;
using PlugIns;
using piu_Client;
using ExtractionWindow;
using GestionStock.NF525;
using Clients;
using norroZo;
using Loader;
using Parametre;
using evroBex;

namespace Ventes
{
    /// <summary>
    /// Vente vide. Gère une gestion de vente sans consommateurs
    /// </summary>
    public class AutoVenteNF525 : VForm
    {
        /// <summary>
        /// Ticket code passed to the sales day as AutoDebitAnnuleCodeTicket; null when the
        /// parameterless constructor is used.
        /// </summary>
        private string _CodeDebit;

        #region Constructeurs

        /// <summary>
        /// Constructeur
        /// </summary>
        public AutoVenteNF525()
        {
            //On s'abonne à l'evenement Shown, en cas d'annulation il ne faut pas déclancher la fenêtre.
            Shown += new EventHandler(AutoVente_Shown);

            //On ne restore pas la position des fenêtres de saisie d'articles. (sinon les fenêtres se superpose à chaque fois exactement)
            SauvePos = false;
            //Comme on a pas réellement le choix on horsécranise la fenêtre. Elle n'est jamais visible par l'utilisateur
            Location = new Point(-40, -40); 
            // Placed off screen at 1 by 1 pixel because this window only hosts and owns the real
            // sale entry windows.
            Size = new Size(1, 1);

        }

        /// <summary>
        /// Constructeur. On passe le n chrono de la commande permet de créer la vente en saisie.
        /// </summary>
        public AutoVenteNF525(string CodeDebit) : this()
        {
            // Runs after the parameterless constructor, which has already subscribed to Shown.
            _CodeDebit = CodeDebit;
        }

        #endregion

        #region Méthodes systèmes

        /// <summary>
        /// L'utilisateur appuie sur le bouton fermeture ou pas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AutoVente_Shown(object sender, EventArgs e)
        {
            #region Si la base est en isolée

            //On test si le mode de la base est isolé
            if (SGBDM.Replicateur.CurrentService.IsolatedMode)
            {
                //On indique que la base est en isolé, on ferme la fenetre    
                MessageBox.Show(this.FindForm(),
                                LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"),
                                LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                ((VForm)this.FindForm()).Kill();
                // Kill ends the hidden window so no sale can be created or changed in isolated
                // mode.
                return;
            }
            #endregion

            //Création ou chargement de la journée de ventes courante
            MetierJourneeVente metierJourneeVente = null;
            // Work runs in the first delegate; the second runs afterwards and opens the UI from
            // its result.
            SGBDM.Action(this,
                delegate(ContexteFrontEnd c)
                {
                    // Creates or loads the current sales day for the current user's profile
                    // number.
                    metierJourneeVente = MetierJourneeVente.AutoCreateVente((ContexteMetier)c,
                                                                            Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil),
                                                                            false, false);
                    // Must be set before the follow-up step, which opens the entry window with
                    // this object.
                    metierJourneeVente.AutoDebitAnnuleCodeTicket = _CodeDebit;
                },
                delegate(Traitment t)
                {
                    #region On sauvegarde si c'est une création

                    //Si c'est une création
                    if (metierJourneeVente.IsCreation())
                    {
                        #region Préparation grande fenêtre Vente

                        //On crée une instance de la fenetre de saisie de fiche modifiant le contenu du bouton
                        IBrowseRecordFormTemplate fenetreSaisie = new ModifVenteNF525();
                        // The entry window is created with this hidden form as parent.
                        VForm f = fenetreSaisie.CreateRecordWindow(FindForm());

                        //On associe les données à la fenêtre de saisie.
                        fenetreSaisie.SetBrowseContext(metierJourneeVente);

                        //On s'abonne à l'évenement qui sera déclanché en retour de saisie (bouton OK, Cancel ou Application) de la fenêtre
                        f.ApresParentReactive += new EventHandler(delegate (object sender1, EventArgs e1)
                        {
                            //Si valider ou enregistrer
                            if (((VForm)sender1).DialogResult != DialogResult.OK)
                                //On ferme cette fenêtre de saisie pour mettre fin à cette table de saisie.
                                //Attention, cette méthode ne doit être  appelée que pour ce qui ce sont ouverts en mode "show"" et non en mode "showdialog" !!!
                                this.Close();
                        });

                        //La fenêtre de récupération numéro de ticket s'ouvrira par dessus la fenêtre de saisie de vente qui aura la même icone dans la barre
                        f.Owner = this;

                        #endregion

                        //On fait apparaitre la fenêtre de sélection des articles
                        fenetreSaisie.LoadData("", false, "");
                    }
                    else
                    {
                        #region On verifie si la decture est cloturée pour ouvrir à la bonne fenetre

                        //Verification de la cloture NF 525
                        if (ListeVentesNF525.VerificationCloture(metierJourneeVente.IsCloture, metierJourneeVente.IsFinDeJournee, this))
                        {
                            //Verification si journee cloturée avant de fermer la fenêtre
                            this.Close();
                        }
                        else //pas cloturé
                        {
                            //On fait apparaitre la fenêtre de sélection des articles
                            OVentesNF525 feuilleVente = new OVentesNF525();
                            // An existing, unclosed day is reopened directly into the sale sheet.
                            feuilleVente.PluginRun(this, metierJourneeVente, null, null, false, ""); 
                        }
                        #endregion
                    }

                    #endregion
                });
        }

        #endregion

        #region Code généré par le concepteur d'écran

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AutoVente
            // 
            this.AutoVisible = false;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "AutoVente";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }
        #endregion

    }
}
