using System;
using System.ComponentModel;
using System.Windows.Forms;
using IOLicence;
using LienSGBDM;
using LoadResources;
using ObnoTor;
using VegaControl;

namespace AvControl
{
    /// <summary>
    /// Verrou d'une saisie : coché, le contrôle verrouillé (ControlVerrouille) est modifiable. L'ouvrir demande
    /// le droit Droit ; avec seulement le droit Question, l'utilisateur confirme ; sans l'un ni l'autre le verrou
    /// reste fermé. Verification à faux ôte ce contrôle.
    /// </summary>
    public class VBVerrouNext : VCheckBox
    {
        private Control _ControlVerrouille;

        public CSTRights Droit { get; set; }

        public CSTRights Question { get; set; }

        [DefaultValue(true)]
        public bool Verification { get; set; } = true;

        [DefaultValue(null)]
        public Control ControlVerrouille
        {
            get { return _ControlVerrouille; }
            set
            {
                _ControlVerrouille = value;
                if (_ControlVerrouille != null)
                    _ControlVerrouille.Enabled = Checked;
            }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (_ControlVerrouille != null)
                _ControlVerrouille.Enabled = Checked;
            base.OnCheckedChanged(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (!Checked && Verification && !Autorise())
                return;
            base.OnClick(e);
        }

        private bool Autorise()
        {
            Rights droits = SGBDM.CurrentRights();
            if (droits != null && droits.ContainsAll(Droit))
                return true;
            if (droits != null && droits.ContainsAll(Question))
                return MessageBox.Show(FindForm(), LoadPack.StringFormat("Voulez-vous vraiment déverrouiller « {0} » ?", Text.Replace("&", "")),
                    LoadPack.Translate("Déverrouillage"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            new VCtrlHotSpot(this, LoadPack.Translate("Droits insuffisants"), LoadPack.Translate("Vous n'avez pas le droit de déverrouiller cette saisie"), AvForm.HotSpot.VCtrlHotSpotMode.PopAndGo);
            return false;
        }
    }
}
