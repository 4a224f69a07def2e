/*
 * Lists transfer movements in a grid, switching between emitted and received transfers with two
 * radio buttons and optionally limiting them to the current store. The constructor loads the
 * button images, sets the column formats and applies rights. UpdateIU then sets the toggles,
 * either from a forced direction or from the user's saved preferences. It clears _PreTraitement
 * and makes the first call to Affiche. Affiche rebuilds the SQL filter, regenerates the list and
 * saves the toggles through Affect. Valide and the print button both act on the grid's current
 * selection.
 */
using ElneVel.LocalControls;
using Filters;
using piu_GestionStock.Metier.Mouvement;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VegaControl;

namespace SaisieCodeBarres.Transfert
{
    public partial class ListTransfert : VUserControl
    {
        /// <summary>
        /// Tous means no forced direction, so UpdateIU falls back to the saved preferences.
        /// </summary>
        MetierMvt.TypeUniversalMvt _ForceTypeRealMvt = MetierMvt.TypeUniversalMvt.Tous;
        public MetierMvt.TypeUniversalMvt ForceTypeRealMvt{
            get {
                return _ForceTypeRealMvt;
            }
            set {
                // Checking a radio here raises CheckedChanged, but Affiche ignores it while
                // _PreTraitement is still true; the default case leaves both radios untouched.
                _ForceTypeRealMvt = value;
                switch (value)
	            {
                    case MetierMvt.TypeUniversalMvt.MvtTranfertEmis:
                        vEmis.Checked = true;
                        vRecep.Enabled = false;
                        break;
                    case MetierMvt.TypeUniversalMvt.MvtTranfertRecep:
                        vEmis.Enabled = false;
                        vRecep.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Passed to BonsEditControl.Init when printing.
        /// </summary>
        MetierMvt.TypeRealMvt _WinShow = MetierMvt.TypeRealMvt.Recep;

        public MetierMvt.TypeUniversalMvt AutoTypeRealMvt
        {
            get
            {
                // Any state where vEmis is unchecked reports reception, including when neither
                // radio is checked.
                return vEmis.Checked ? MetierMvt.TypeUniversalMvt.MvtTranfertEmis : MetierMvt.TypeUniversalMvt.MvtTranfertRecep;
            }
        }
        public VButton BSelect{
            set {
                browseTra.BSelect = value;
            }
        }

        public Browse.Browse BrowseTra {
            get{
                return browseTra;
            }
        }
        public bool RetourCI { get { return vEmis.Checked; } }

        /// <summary>
        /// Stays null until Valide succeeds with a valid selection.
        /// </summary>
        public List<string> No_MvtMagasins;
        public bool MonMagasin {
            get { 
                return vMonmagasin.Checked;
            }
        }
        public ListTransfert()
        {
            InitializeComponent();
            // Image order matters: reception is index 0 and demande is index 1, matching the
            // ImageIndex values set below.
            imageMenu.Images.Add(LoadResources.LoadPack.Images("receptionTransfert_32"));
            imageMenu.Images.Add(LoadResources.LoadPack.Images("demandeTransfert_32"));

            Browse.AutoFormat.ForceFormat(bColCodeEntete, Browse.FormatHeaderType.FormatSimple, "mm");
            Browse.AutoFormat.ForceFormat(bColType, Browse.FormatHeaderType.FormatWithType, "mm");
            Browse.AutoFormat.ForceFormat(bMagasin, Browse.FormatHeaderType.FormatWithDefault, "mm");
            Browse.AutoFormat.ForceFormat(bMagasinLien, Browse.FormatHeaderType.FormatWithDefault, "mm");

            // These later calls re-point the store columns to aliases m and ml, the same mapping
            // Affiche uses for the emitted view.
            Browse.AutoFormat.ForceFormat(bMagasin, Browse.FormatHeaderType.FormatWithDefault, "m");
            bMagasin.Text = LoadResources.LoadPack.Translate("Magasin émetteur");
            Browse.AutoFormat.ForceFormat(bMagasinLien, Browse.FormatHeaderType.FormatWithDefault, "ml");
            bMagasinLien.Text = LoadResources.LoadPack.Translate("Magasin récepteur");
            // The guard keeps runtime services such as rights and filters from being touched in
            // the designer.
            if (!Parametre.Params.DesignMode)
            {
                browseTra.CurrentFilter.ExcludeId.Add("Magasin");
            }
            vEmis.ImageIndex = 1;
            vRecep.ImageIndex = 0;
            if (!Parametre.Params.DesignMode)
            {
                // The print button is enabled only when the current rights include BonsTra.
                vButtonBonsTra.Enabled = LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new IOLicence.CSTRights[] { IOLicence.CSTRights.BonsTra });
            }
            // Web profiles cannot untick the store checkbox; UpdateIU also forces it checked for
            // them.
            if (!Parametre.Params.DesignMode && LienSGBDM.SGBDM.Replicateur.CurrentUser.ProfilToken == IOLicence.TokenKind.Web)
            {
                vMonmagasin.Enabled = false;
            }
        }

        public void Valide()
        {
            if (browseTra.SelectValide())
            {
                // Runs only when SelectValide succeeds; the selected internal numbers are then
                // copied for the caller.
                this.FindForm().DialogResult = DialogResult.OK;
                No_MvtMagasins = new List<string>();
                No_MvtMagasins.AddRange(browseTra.GetSelectedNoInterne());
            }
        }

        private void vEmis_CheckedChanged(object sender, EventArgs e)
        {
            Affiche();
        }

        private void vRecep_CheckedChanged(object sender, EventArgs e)
        {
            Affiche();
        }

        /// <summary>
        /// A forced direction wins over preferences; otherwise EmisO defaults to true and RecepO to
        /// false.
        /// </summary>
        public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);
            switch (_ForceTypeRealMvt)
            {
                case MetierMvt.TypeUniversalMvt.MvtTranfertEmis:
                    vEmis.Checked = true;
                    vRecep.Checked = false;
                    vRecep.Enabled = false;
                    break;
                case MetierMvt.TypeUniversalMvt.MvtTranfertRecep:
                    vRecep.Checked = true;
                    vEmis.Checked = false;
                    vEmis.Enabled = false;
                    break;
                default:
                    vEmis.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Entête de transfert CB", "EmisO", true);
                    vRecep.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Entête de transfert CB", "RecepO", false);
                    break;
            }
            if (LienSGBDM.SGBDM.Replicateur.CurrentUser.ProfilToken == IOLicence.TokenKind.Web)
            {
                vMonmagasin.Checked = true;
            }
            else
            {
                vMonmagasin.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("Entête de transfert CB", "Monmagasin", true);
            }
            // The Checked changes above ran while _PreTraitement was true, so the list is built
            // once, by the call below.
            _PreTraitement = false;
            Affiche();
        }

        public int IndexMag1 { get { return bMagasin.Index; } }
        public int IndexMag2 { get { return bMagasinLien.Index; } }
        /// <summary>
        /// Returns the column count, for example 8 with the eight designer columns.
        /// </summary>
        public int IndexNo { get { return browseTra.Columns.Count; } }
        public void Affect()
        {
            // Direction preferences are saved only when no direction is forced, so a forced view
            // keeps the user's usual choice; the store checkbox is always saved.
            if (_ForceTypeRealMvt == MetierMvt.TypeUniversalMvt.Tous)
            {
            Parametre.CurrentUser.ConfortParams.SetParam("Entête de transfert CB", "EmisO", vEmis.Checked);
            Parametre.CurrentUser.ConfortParams.SetParam("Entête de transfert CB", "RecepO", vRecep.Checked);
            }
            Parametre.CurrentUser.ConfortParams.SetParam("Entête de transfert CB", "Monmagasin", vMonmagasin.Checked);
        }

        /// <summary>
        /// Blocks Affiche until UpdateIU has set the toggles.
        /// </summary>
        bool _PreTraitement = true;
        private void Affiche()
        {
            // In both views the header texts stay the same, but the m and ml aliases swap between
            // the emitter and receiver columns.
            if (!_PreTraitement)
            {
                if (vEmis.Checked)
                {
                    Browse.AutoFormat.ForceFormat(bMagasin, Browse.FormatHeaderType.FormatWithDefault, "m");
                    bMagasin.Text = LoadResources.LoadPack.Translate("Magasin émetteur");
                    Browse.AutoFormat.ForceFormat(bMagasinLien, Browse.FormatHeaderType.FormatWithDefault, "ml");
                    bMagasinLien.Text = LoadResources.LoadPack.Translate("Magasin récepteur");
                    // The remaining-quantity test repeats the Qté Restantes column expression; for
                    // example, 10 ordered, 4 moved and 6 in t_qt_a gives 0, so that row is
                    // excluded.
                    browseTra.SqlAddWhere = string.Format("(mm.t_qt_cde - mm.t_qt_mvtcde - mm.t_qt_a) > 0 AND (mm.typeent = {0}) AND mm.maj = 2", 32);
                    if (vMonmagasin.Checked)
                    {
                        // Restricts the list to the store of the current replicator token.
                        browseTra.SqlAddWhere += string.Format(" AND (mm.no_magasin = {0})", LienSGBDM.SGBDM.Replicateur.CurrentToken.NoMagasin);
                    }
                }
                else if (vRecep.Checked)
                {
                    Browse.AutoFormat.ForceFormat(bMagasin, Browse.FormatHeaderType.FormatWithDefault, "ml");
                    bMagasin.Text = LoadResources.LoadPack.Translate("Magasin émetteur");
                    Browse.AutoFormat.ForceFormat(bMagasinLien, Browse.FormatHeaderType.FormatWithDefault, "m");
                    bMagasinLien.Text = LoadResources.LoadPack.Translate("Magasin récepteur");
                    browseTra.SqlAddWhere = string.Format("(mm.t_qt_cde - mm.t_qt_mvtcde - mm.t_qt_a) > 0 AND mm.typeent = {0} AND mm.maj = 1", 128);
                    if (vMonmagasin.Checked)
                    {
                        browseTra.SqlAddWhere += string.Format(" AND (mm.no_magasin = {0})", LienSGBDM.SGBDM.Replicateur.CurrentToken.NoMagasin);
                    }
                }
                else
                {
                    // A literal false filter makes the list return no rows when neither radio is
                    // checked.
                    browseTra.SqlAddWhere = "false";
                }

                // Every refresh also saves the preferences through Affect.
                browseTra.GeneListe();
                Affect();
            }
        }

        private void vMonmagasin_CheckedChanged(object sender, EventArgs e)
        {
            Affiche();
        }

        private void vButtonBonsTra_Click(object sender, EventArgs e)
        {
            // Printing requires a valid selection, just as Valide does.
            if (browseTra.SelectValide())
            {
                PrintBon(browseTra.GetSelectedNoInterne());
            }
        }

        /// <summary>
        /// The host form is cast to VForm. The lambdas reuse an existing BonsEditControl in the
        /// toolbox or create a new one, then initialise it with the selected numbers and no filter.
        /// </summary>
        private void PrintBon(string[] no_bons)
        {
            ((ObnoTor.VForm)this.FindForm()).OpenIntegratedToolbox(LoadResources.LoadPack.Translate("Edition des bons sélectionnés"), (oldControl) => { return (oldControl as BonsEditControl) ?? new BonsEditControl(); },
                    (ctrl) => { (ctrl as BonsEditControl)?.Init(_WinShow, this.FindForm(), no_bons, (FilterComponent)null); });
        }
    }
}
