/*
 * Form that trades a PIN code for an application's connection data. Valider_Click calls
 * AppGetBinding and closes the form on success, leaving the answer in BindResult. On any exception
 * it shows the message and stays open, so the user can type the PIN again.
 */
using System;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using ObnoTor;
using solsaVex.ClientApi.Core;
using static norroZo.Core.MetierAppAccess;

namespace Parametrage.AppAccess
{
    /// <summary>
    /// Jumelage d'une application : le code PIN saisi est échangé auprès du service
    /// (App/Binding) contre les données de connexion, rendues dans BindResult (null si annulé).
    /// </summary>
    public class AppBind : VForm
    {
        private readonly TextBox _PinCode = new TextBox();

        /// <summary>
        /// Stays null if the form is closed without a successful binding, so callers should test it
        /// before using it.
        /// </summary>
        public AppIdResponse BindResult { get; private set; }

        public AppBind()
        {
            Text = LoadPack.Translate("Jumelage");
            ClientSize = new System.Drawing.Size(300, 70);
            var label = new Label { Text = LoadPack.Translate("Code PIN"), Location = new System.Drawing.Point(10, 12), AutoSize = true };
            _PinCode.Location = new System.Drawing.Point(100, 10);
            _PinCode.Width = 190;
            var valider = new Button { Text = LoadPack.Translate("Associer"), Location = new System.Drawing.Point(190, 38), Width = 100 };
            valider.Click += Valider_Click;
            // Pressing Enter in the PIN box runs the same handler as clicking the button.
            AcceptButton = valider;
            Controls.AddRange(new Control[] { label, _PinCode, valider });
        }

        private void Valider_Click(object sender, EventArgs e)
        {
            try
            {
                // The PIN is trimmed first, so spaces typed around it are not sent.
                BindResult = SGBDM.Replicateur.APIs.GetApi<ClientCore>().AppGetBinding(_PinCode.Text.Trim());
                Close();
            }
            catch (Exception ex)
            {
                // BindResult keeps its last value here; the form stays open for another try.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
