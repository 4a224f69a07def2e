/*
 * Replaces the session's popups with plain WinForms dialogs, all working on the static
 * DemandeEnCours request. POSSoftBeginRequestDetaxMean and PopupRefund gather refund condition and
 * mode choices from the current result and pass them to cls_common.Choisir, which shows a modal
 * list and marks the request cancelled when nothing is chosen. Reponse then turns the choice into
 * a dictionary of ValeurPopup answers that compare as text. PopupBtwResult shows a message modally
 * from its own constructor, and POSSoftValidationSimple works out that message by posting the
 * validation before the base constructor runs.
 */
using evroBex;
using LoadResources;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace solsaVex.ExternalApi
{
    /// <summary>
    /// The windows of the POSSoft session, as plain forms: the service's refusal, the choice of
    /// the refund condition and mode, the refund made at the till, the simple validation.
    /// </summary>
    public partial class SolPayApi
    {
        public class cls_common
        {
            /// <summary>
            /// Carries what PopupBtwResult shows and the form it is shown over.
            /// </summary>
            public class PopupBtwResultParameter
            {
                public string Errors_Description;
                public string ErrorCode;
                public string HelpLink;
                public Form Owner;

                public PopupBtwResultParameter(string Errors_Description, string ErrorCode, string HelpLink, Form Owner)
                {
                    this.Errors_Description = Errors_Description;
                    this.ErrorCode = ErrorCode;
                    this.HelpLink = HelpLink;
                    this.Owner = Owner;
                }
            }

            /// <summary>
            /// One answer of a popup, compared as text: true and "true" are the same answer.
            /// </summary>
            public class ValeurPopup
            {
                readonly string _Texte;

                public ValeurPopup(object Valeur)
                {
                    // The invariant culture keeps the text independent of the cashier's settings:
                    // true gives "True", 12.5m gives "12.5", and null gives an empty string.
                    _Texte = Convert.ToString(Valeur, CultureInfo.InvariantCulture);
                }

                public static implicit operator string(ValeurPopup Valeur)
                {
                    // Lets an answer stand where a string is expected; a null answer gives null.
                    return Valeur?._Texte;
                }

                public static bool operator ==(ValeurPopup Valeur, string Texte)
                {
                    // The comparison ignores case, so new ValeurPopup(true) == "true" holds; a
                    // null answer equals only a null string.
                    return string.Equals(Valeur?._Texte, Texte, StringComparison.OrdinalIgnoreCase);
                }

                public static bool operator !=(ValeurPopup Valeur, string Texte)
                {
                    return !(Valeur == Texte);
                }

                public static bool operator ==(ValeurPopup Valeur, bool Oui)
                {
                    // bool.ToString gives "True" or "False", which is then compared without regard
                    // to case.
                    return Valeur == Oui.ToString();
                }

                public static bool operator !=(ValeurPopup Valeur, bool Oui)
                {
                    return !(Valeur == Oui);
                }

                public override bool Equals(object obj)
                {
                    // Equals compares the texts case-sensitively, whereas the == operators ignore
                    // case; a null text hashes like an empty one.
                    return obj is ValeurPopup v && v._Texte == _Texte;
                }

                public override int GetHashCode()
                {
                    return (_Texte ?? "").GetHashCode();
                }

                public override string ToString()
                {
                    return _Texte;
                }
            }

            /// <summary>
            /// The answer of a choice: success, and on success the condition, the mode and the refund.
            /// </summary>
            internal static Dictionary<string, ValeurPopup> Reponse(POSSoftBeginRequestDetaxResult.ConditionMode Choix)
            {
                // Example: a choice with no refund amount gives AmountRefund "0", and no choice
                // gives success "False" with null for the three other entries.
                return new Dictionary<string, ValeurPopup>
                {
                    { "success", new ValeurPopup(Choix != null) },
                    { "ConditionId", Choix == null ? null : new ValeurPopup(Choix.IdCondition) },
                    { "ModalityId", Choix == null ? null : new ValeurPopup(Choix.IdMode) },
                    { "AmountRefund", Choix == null ? null : new ValeurPopup(Choix.RefundAmount ?? 0m) }
                };
            }

            /// <summary>
            /// Shows the choices in a list; null when the cashier cancels (the session is then to be
            /// cancelled) or when there is nothing to choose.
            /// </summary>
            internal static POSSoftBeginRequestDetaxResult.ConditionMode Choisir(string Titre, string Texte, List<POSSoftBeginRequestDetaxResult.ConditionMode> Choix, bool Annuler)
            {
                POSSoftBeginRequestDetaxResult.ConditionMode choisi = null;
                using (Form f = new Form { Text = Titre, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(420, 240), FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false })
                {
                    Label label = new Label { Text = Texte, Location = new Point(10, 10), Size = new Size(400, 20) };
                    ListBox liste = new ListBox { Location = new Point(10, 35), Size = new Size(400, 160) };
                    foreach (var c in Choix)
                    {
                        // Each line reads condition, mode and amount with two decimals, in the
                        // order of Choix, so the selected index points back into Choix.
                        liste.Items.Add(string.Format("{0} - {1} : {2:0.00}", c.LabelCondition, c.LabelMode, c.RefundAmount ?? 0m));
                    }
                    if (liste.Items.Count > 0)
                    {
                        liste.SelectedIndex = 0;
                    }
                    // With Annuler set or no lines, OK is disabled and the dialog can only end as
                    // a cancel.
                    Button ok = new Button { Text = LoadPack.Translate("OK"), DialogResult = DialogResult.OK, Location = new Point(250, 205), Enabled = !Annuler && liste.Items.Count > 0 };
                    Button annule = new Button { Text = LoadPack.Translate("Annuler"), DialogResult = DialogResult.Cancel, Location = new Point(335, 205) };
                    f.Controls.AddRange(new Control[] { label, liste, ok, annule });
                    f.AcceptButton = ok;
                    f.CancelButton = annule;
                    // Only OK with a line selected yields a choice; the dialog is modal over the
                    // active form.
                    if (f.ShowDialog(Form.ActiveForm) == DialogResult.OK && liste.SelectedIndex >= 0)
                    {
                        choisi = Choix[liste.SelectedIndex];
                    }
                }
                // Every null outcome, whether a cancel, an empty list or Annuler, records
                // POS_SOFT_CANCELLED on the current request when there is one.
                if (choisi == null && DemandeEnCours != null)
                {
                    DemandeEnCours.MetierDebit.SetPOSSoftBeginRequestRetourPaiement(MetierDebit.RetourDePaiementDetaxe.Pos_Soft_POS_SOFT_CANCELLED);
                }
                return choisi;
            }
        }

        /// <summary>
        /// The service's refusal: its description, its code and the link to its help. Shown as
        /// soon as it is made.
        /// </summary>
        public class PopupBtwResult : Form
        {
            public PopupBtwResult(cls_common.PopupBtwResultParameter Parametre)
            {
                Text = LoadPack.Translate("Détaxe");
                StartPosition = FormStartPosition.CenterParent;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MinimizeBox = false;
                MaximizeBox = false;
                ClientSize = new Size(420, 150);
                Label description = new Label { Text = Parametre.Errors_Description, Location = new Point(10, 10), Size = new Size(400, 60) };
                Label code = new Label { Text = Parametre.ErrorCode, Location = new Point(10, 75), Size = new Size(400, 20) };
                // The help link shows only when it is set, and a click hands it to Process.Start.
                LinkLabel aide = new LinkLabel { Text = Parametre.HelpLink, Location = new Point(10, 95), Size = new Size(400, 20), Visible = !string.IsNullOrEmpty(Parametre.HelpLink) };
                aide.LinkClicked += (s, e) => System.Diagnostics.Process.Start(Parametre.HelpLink);
                Button ok = new Button { Text = LoadPack.Translate("OK"), DialogResult = DialogResult.OK, Location = new Point(335, 120) };
                Controls.AddRange(new Control[] { description, code, aide, ok });
                AcceptButton = ok;
                // OK answers both Enter and Escape.
                CancelButton = ok;
                // Because the dialog is shown inside the constructor, the constructor returns only
                // once the dialog is closed, and a derived constructor's body runs after that.
                ShowDialog(Parametre.Owner);
            }
        }

        /// <summary>
        /// The choice of the refund condition and mode among those of the current session.
        /// </summary>
        public class POSSoftBeginRequestDetaxMean
        {
            public string Titre;

            public POSSoftBeginRequestDetaxMean(string Titre)
            {
                this.Titre = Titre;
            }

            public Dictionary<string, cls_common.ValeurPopup> Run(ContexteMetier ContexteMetier)
            {
                // Without a current request or result the list is empty, so the answer is a
                // failure and the request, if any, is marked cancelled.
                var choix = DemandeEnCours?.Resultat?.GetListeDetaxe() ?? new List<POSSoftBeginRequestDetaxResult.ConditionMode>();
                return cls_common.Reponse(cls_common.Choisir(Titre, LoadPack.Translate("Mode de remboursement de la détaxe"), choix, false));
            }
        }

        /// <summary>
        /// The refund made at the till ("shop" modes) for the session of p["PosSoftSessionId"].
        /// Always_annuler: the refund can only be given up.
        /// </summary>
        public class PopupRefund
        {
            public enum Origin
            {
                Detax
            }

            public Dictionary<string, cls_common.ValeurPopup> Run(ContexteMetier ContexteMetier, Dictionary<string, string> p, Origin Origine, bool Always_annuler)
            {
                DemandePOSSoft demande = DemandeEnCours;
                var choix = new List<POSSoftBeginRequestDetaxResult.ConditionMode>();
                // Choices are offered only when p names the session of the current result;
                // otherwise the list stays empty and the answer is a failure.
                if (demande != null && demande.Resultat != null && p.TryGetValue("PosSoftSessionId", out string session) && session == demande.Resultat.Session)
                {
                    // Only modes whose id is exactly "shop" are offered as refunds made at the
                    // till.
                    choix = demande.Resultat.GetListeDetaxe().Where(c => c.IdMode == "shop").ToList();
                }
                // Always_annuler also disables OK in Choisir, so the answer is always a failure
                // and the current request is marked cancelled.
                string texte = Always_annuler ? LoadPack.Translate("Le remboursement est abandonné") : LoadPack.Translate("Remboursement de la détaxe au client");
                return cls_common.Reponse(cls_common.Choisir(LoadPack.Translate("Détaxe"), texte, choix, Always_annuler));
            }
        }

        /// <summary>
        /// The simple validation of the session, made as soon as it is built; its outcome is shown.
        /// </summary>
        public class POSSoftValidationSimple : PopupBtwResult
        {
            /// <summary>
            /// Valider runs before the base constructor, which then shows its result; it is static
            /// because no instance exists yet at that point.
            /// </summary>
            public POSSoftValidationSimple(POSSoftValidationSimpleParameters Parametre) : base(Valider(Parametre))
            {
            }

            static cls_common.PopupBtwResultParameter Valider(POSSoftValidationSimpleParameters Parametre)
            {
                DemandePOSSoft demande = DemandeEnCours;
                // With no current request, no call is made and only a message is shown.
                if (demande == null)
                {
                    return new cls_common.PopupBtwResultParameter(LoadPack.Translate("Aucune détaxe en cours"), "", null, Form.ActiveForm);
                }
                // Posts the parameters to possoftvalidationsimple with the request's token; only
                // Result.OK counts as validated.
                POSSoftBeginRequestDetaxResult resultat = demande.Api.PostPOSSoft("possoftvalidationsimple", demande.Token, Parametre);
                if (resultat.ProcessingResult == POSSoftBeginRequestDetaxResult.Result.OK)
                {
                    return new cls_common.PopupBtwResultParameter(LoadPack.Translate("Détaxe validée"), "", null, Form.ActiveForm);
                }
                // Any other result shows the service's description, its code (empty when null) and
                // its help link.
                return new cls_common.PopupBtwResultParameter(resultat.Errors_Description, resultat.ErrorCode ?? "", resultat.HelpLink, Form.ActiveForm);
            }
        }
    }
}
