/*
 * Collects a user name and password and closes with OK only when both are filled in, through the
 * OK button or Return in the password box. The settings-load and settings-save handlers keep the
 * pair in the current user's comfort parameters under the form's save name. A "sauve" flag there
 * decides whether the pair is restored or blanked. The password is stored as Base64 of
 * DPAPI-encrypted UTF-8 bytes bound to the current Windows user, so only that account can read it
 * back.
 */
using ObnoTor;
using Parametre;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using VegaControl;
using VegaControl.Templates;

namespace MReportDesigner.CustomReportEditor
{
    /// <summary>
    /// Connexion sur un magasin de fichier
    /// </summary>
    public partial class CredentialsDialog : VForm
    {
        /// <summary>
        /// Both fields are refilled from the text boxes on each validation attempt, so after a
        /// rejected attempt they hold the partial entry.
        /// </summary>
        public string Username = "";
        public string Password = "";

        public CredentialsDialog()
        {
            InitializeComponent();
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void vButtonTemplateOk_Click(object sender, EventArgs e)
        {
            _ValidateForm();
        }

        private void _ValidateForm()
        {
            this.Username = this.vTextBoxUser.Text;
            this.Password = this.vTextBoxPass.Text;
            // Both fields must be non-empty to close with OK; otherwise the result is cleared
            // and the dialog stays open.
            if (Username != "" && Password != "")
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else
            {
                // None keeps a modal dialog open even if an earlier handler had set another
                // result.
                DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        private void vTextBoxPass_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier keys, so Shift+Return or Ctrl+Return does not trigger
            // validation.
            if (e.KeyData == Keys.Return)
            {
                _ValidateForm();
            }
        }

        private void CredentialsDialog_ApresLectureXml(object sender, EventArgs e)
        {
            // The text boxes are filled only when the flag is true, while the check box mirrors
            // the flag in both cases.
            if (((bool)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "sauve", false)))
            {
                vTextBoxUser.Text = (string)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "u", "");
                vTextBoxPass.Text = _UnprotectPassword((string)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "p", ""));
            }
            vPass.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "sauve", false);
        }

        private void CredentialsDialog_AvantSauvegardXml(object sender, EventArgs e)
        {
            // Unchecking blanks the stored user and password, so no earlier entry remains in the
            // parameters.
            Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "sauve", vPass.Checked);
            if (vPass.Checked)
            {
                Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "u", vTextBoxUser.Text);
                Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "p", _ProtectPassword(vTextBoxPass.Text));
            }
            else
            {
                Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "u", "");
                Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "p", "");
            }
        }

        private static string _ProtectPassword(string value)
        {
            // A null or empty value is returned unchanged, so a blank password stays blank instead
            // of being encrypted.
            if (string.IsNullOrEmpty(value))
                return value;
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        private static string _UnprotectPassword(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            // A value that is not Base64 (FormatException) or cannot be decrypted for this user
            // (CryptographicException) is returned as read, so the password box shows the raw
            // stored text instead of throwing.
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return value;
            }
            catch (CryptographicException)
            {
                return value;
            }
        }
    }
}
