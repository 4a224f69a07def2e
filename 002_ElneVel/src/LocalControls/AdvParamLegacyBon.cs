/*
 * Edits a set of bon printing options held as one ParamMvtEdition flag value, with one checkbox
 * per flag. Setting ParamEdition stores the value, replaces zero with the current user's defaults
 * and pushes each flag onto its checkbox. Reading ParamEdition rebuilds the value from the
 * checkboxes, so the caller gets whatever was ticked in the dialog. TypeMvt shows or hides the
 * options that depend on the movement type. The OK and Cancel buttons only close the form; the
 * DialogResult set on each button tells the caller which one was pressed.
 */
using ObnoTor;
using EditionsSpec.Bons;
using piu_GestionStock.Metier.Mouvement;
using DalvaFen;
using System;
using System.Windows.Forms;

namespace ElneVel.LocalControls
{
    public partial class AdvParamLegacyBon : VForm
    {
        /// <summary>
        /// Holds the last value set or read; between reads the checkboxes, not this field, hold the
        /// current choice.
        /// </summary>
        DalvaFen.ParamMvtEdition _args;
        public DalvaFen.ParamMvtEdition ParamEdition
        {
            get
            {
                // Rebuilds _args from the checkboxes on every read, so the result includes any
                // toggling done since the value was set.
                _refresh();
                return _args;
            }
            set
            {
                _args = value;
                // Zero, meaning no flag set, is taken as unset and replaced by the defaults loaded
                // from the current user's parameters.
                if (_args == 0)
                    _args = Bons.LoadDefaultParams(Parametre.CurrentUser.Params);

                // Ticks each checkbox to match the flags just stored.
                _post();
            }
        }
        
        MetierMvt.TypeRealMvt _typeMvt = MetierMvt.TypeRealMvt.typeVente;
        public MetierMvt.TypeRealMvt TypeMvt
        {
            get { return _typeMvt; }
            set
            {
                _typeMvt = value;
                try
                {
                    SuspendLayout();
                    // Shows and enables every checkbox in the main group before applying the
                    // per-type rules, so an option hidden by an earlier type does not stay hidden;
                    // vCheckBoxHT lives in vGroupBoxTra and is not touched here.
                    foreach (Control ctrl in this.vGroupBox2.Controls)
                    {
                        if (ctrl is VegaControl.VCheckBox)
                        {
                            ctrl.Enabled = true;
                            ctrl.Visible = true;
                        }
                    }
                    //cas spécifiques
                    //achats
                    switch (_typeMvt)
                    {
                        case MetierMvt.TypeRealMvt.typeCommandeFournisseur:
                        case MetierMvt.TypeRealMvt.typeAchat:
                        case MetierMvt.TypeRealMvt.typeReceptionTransfert:
                        case MetierMvt.TypeRealMvt.typeTransferOut:
                        // Purchase, transfer and any type not listed elsewhere share this branch,
                        // which hides the secondary-currency option.
                        default:
                            this.vCheckBoxMSec.Enabled = false;
                            this.vCheckBoxMSec.Visible = false;
                            break;
                        // Client document types keep every option visible.
                        case MetierMvt.TypeRealMvt.typeDevisClient:
                        case MetierMvt.TypeRealMvt.typeCommandeClient:
                        case MetierMvt.TypeRealMvt.typeBonLivraison:
                        case MetierMvt.TypeRealMvt.typeFacture:
                            break;
                        // For sales the secondary-currency option stays visible and only the PAMP
                        // option is hidden.
                        case MetierMvt.TypeRealMvt.typeVente:
                            //option PAMP à rendre invisible
                            this.vCB_PAMP.Enabled = false;
                            this.vCB_PAMP.Visible = false;
                            break;
                    }
                }
                finally
                {
                    ResumeLayout();
                }
            }
        }

        public AdvParamLegacyBon()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cancel handler: closes the form, and the button's Cancel DialogResult reaches the
        /// caller.
        /// </summary>
        void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        void _refresh()
        {
            try
            {
                SuspendLayout();
                // Starts from zero and ORs in one flag per ticked box, so only vCB_PAHT and
                // vCB_DateLiv ticked gives PAHT | DateLivraison; bits that have no checkbox are
                // not carried over.
                _args = 0;
                //prix -> par défaut on considère un prix HT
                if (vCB_PAHT.Checked)
                    _args |= ParamMvtEdition.PAHT;
                if (vCB_PAMP.Checked)
                    _args |= ParamMvtEdition.PAMP;
                if (vCB_PAUHT.Checked)
                    _args |= ParamMvtEdition.PAUHT;
                if (vCB_PVTTC.Checked)
                    _args |= ParamMvtEdition.PVTTC;
                if (vCB_PVUHT.Checked)
                    _args |= ParamMvtEdition.PVUHT;
                //autres informations
                if (vCB_DateLiv.Checked)
                    _args |= ParamMvtEdition.DateLivraison;
                if (vCB_Mult.Checked)
                    _args |= ParamMvtEdition.PVPA;
                //affiche le critère modèle + la possibilité de rajouter également la déclinaison
                if (vCB_LibMod.Checked)
                    _args |= ParamMvtEdition.LibelleModele;
                if (vCB_LibCrit.Checked)
                    _args |= ParamMvtEdition.LibelleCritere;
                if (vCheckBoxFullRFS.Checked)
                    _args |= ParamMvtEdition.FullRFS;
                if (vCheckBoxMarque.Checked)
                    _args |= ParamMvtEdition.RefMarque;
                if (vCheckBoxMSec.Checked)
                    _args |= ParamMvtEdition.MonnaieSec;
                if (vCheckBoxCategories.Checked)
                    _args |= ParamMvtEdition.Categories;
                if (vCheckBoxPVS.Checked)
                    _args |= ParamMvtEdition.PVPromo;
                if (vCheckBoxHT.Checked)
                    _args |= ParamMvtEdition.PrixHT;
            }
            finally
            {
                ResumeLayout();
            }
        }
        /// <summary>
        /// Inverse of _refresh: each checkbox is ticked when its flag's bit is present in _args.
        /// </summary>
        void _post()
        {
            //prix
            vCB_PAHT.Checked = (_args & ParamMvtEdition.PAHT) > 0;
            vCB_PAMP.Checked = (_args & ParamMvtEdition.PAMP) > 0;
            vCB_PAUHT.Checked = (_args & ParamMvtEdition.PAUHT) > 0;
            vCB_PVTTC.Checked = (_args & ParamMvtEdition.PVTTC) > 0;
            vCB_PVUHT.Checked = (_args & ParamMvtEdition.PVUHT) > 0;
            //autres info
            vCB_DateLiv.Checked = (_args & ParamMvtEdition.DateLivraison) > 0;
            vCB_Mult.Checked = (_args & ParamMvtEdition.PVPA) > 0;
            vCB_LibMod.Checked = (_args & ParamMvtEdition.LibelleModele) > 0;
            vCB_LibCrit.Checked = (_args & ParamMvtEdition.LibelleCritere) > 0;
            vCheckBoxMarque.Checked = (_args & ParamMvtEdition.RefMarque) > 0;
            vCheckBoxFullRFS.Checked = (_args & ParamMvtEdition.FullRFS) > 0;
            vCheckBoxMSec.Checked = (_args & ParamMvtEdition.MonnaieSec) > 0;
            vCheckBoxCategories.Checked = (_args & ParamMvtEdition.Categories) > 0;
            vCheckBoxPVS.Checked = (_args & ParamMvtEdition.PVPromo) > 0;
            vCheckBoxHT.Checked = (_args & ParamMvtEdition.PrixHT) > 0;
        }

        private void AdvParamLegacyBon_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Closes the form; the button's OK DialogResult signals the caller to read ParamEdition.
        /// </summary>
        void vButtonTemplateOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
