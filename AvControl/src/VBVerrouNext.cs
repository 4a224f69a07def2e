using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Runs Accorde when the user holds Droit, or holds Question and confirms; the log records the grant.
        /// Otherwise the user is told and Refuse runs.
        /// </summary>
        public static void Autorisation(ContexteFrontEnd Contexte, CSTRights Droit, CSTRights Question, Form Parent, RepMetier.MsgLog.UMsgLogCSTRights Log, Action Accorde, Action Refuse = null)
        {
            Rights droits = SGBDM.CurrentRights();
            bool accorde = droits != null && droits.ContainsAll(Droit);
            if (!accorde && droits != null && droits.ContainsAll(Question))
                accorde = MessageBox.Show(Parent, LoadPack.Translate("Voulez-vous vraiment continuer ?"), LoadPack.Translate("Autorisation"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            if (accorde)
            {
                Log?.InsertLog();
                Accorde?.Invoke();
            }
            else
            {
                MessageBox.Show(Parent, LoadPack.Translate("Vous n'avez pas le droit de faire cette opération"), LoadPack.Translate("Droits insuffisants"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Refuse?.Invoke();
            }
        }

        /// <summary>
        /// Every right of Droits is needed: the first one missing is asked as above (Question lets the user confirm).
        /// </summary>
        public static void Autorisation(ContexteFrontEnd Contexte, CSTRights[] Droits, CSTRights Question, Form Parent, RepMetier.MsgLog.UMsgLogCSTRights Log, Action Accorde, Action Refuse = null)
        {
            Rights droits = SGBDM.CurrentRights();
            CSTRights droit = Droits.Length == 0 ? CSTRights.Connected : Droits[0];
            foreach (CSTRights d in Droits)
                if (droits == null || !droits.ContainsAll(d))
                {
                    droit = d;
                    break;
                }
            Autorisation(Contexte, droit, Question, Parent, Log, Accorde, Refuse);
        }

        /// <summary>
        /// Each QDroit of the list is asked in turn (DroitRc, or QuestionRc confirmed); Accorde runs once all are granted.
        /// </summary>
        public static void Autorisation(ContexteFrontEnd Contexte, List<QDroit> Droits, Form Parent, RepMetier.MsgLog.UMsgLogCSTRights Log, Action Accorde, Action Refuse = null)
        {
            if (Droits == null || Droits.Count == 0)
            {
                Log?.InsertLog();
                Accorde?.Invoke();
                return;
            }
            Autorisation(Contexte, Droits[0].DroitRc, Droits[0].QuestionRc, Parent, null,
                () => Autorisation(Contexte, Droits.GetRange(1, Droits.Count - 1), Parent, Log, Accorde, Refuse), Refuse);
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
