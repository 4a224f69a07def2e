using System;
using System.ComponentModel;
using System.Windows.Forms;
using LoadResources;
using NetworkLayer.Utilitaires;
using VegaControl;

namespace AvControl
{
    /// <summary>
    /// Fields of an FTP address (server, port, user, password, folder, secure link), read and
    /// written together as one URL.
    /// </summary>
    public class FTPConfigurator : UserControl
    {
        private readonly VTextBox _Host = new VTextBox();
        private readonly VNumericUpDown _Port = new VNumericUpDown();
        private readonly VTextBox _User = new VTextBox();
        private readonly VTextBox _Password = new VTextBox();
        private readonly VTextBox _Path = new VTextBox();
        private readonly VCheckBox _SSL = new VCheckBox();

        public FTPConfigurator()
        {
            _Port.Minimum = 0;
            _Port.Maximum = ushort.MaxValue;
            _Port.Value = 21;
            _Password.UseSystemPasswordChar = true;
            _SSL.Text = LoadPack.Translate("Connexion sécurisée (SSL)");
            Ligne(LoadPack.Translate("Serveur"), _Host, 0);
            Ligne(LoadPack.Translate("Port"), _Port, 1);
            Ligne(LoadPack.Translate("Utilisateur"), _User, 2);
            Ligne(LoadPack.Translate("Mot de passe"), _Password, 3);
            Ligne(LoadPack.Translate("Dossier"), _Path, 4);
            _SSL.SetBounds(104, 5 * 26 + 4, 200, 22);
            Controls.Add(_SSL);
            Height = 6 * 26 + 8;
        }

        private void Ligne(string Libelle, Control Ctrl, int Rang)
        {
            VLabel l = new VLabel();
            l.Text = Libelle;
            l.SetBounds(4, Rang * 26 + 6, 96, 20);
            Ctrl.SetBounds(104, Rang * 26 + 4, 200, 22);
            Ctrl.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            Controls.Add(l);
            Controls.Add(Ctrl);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public VNWURL URL
        {
            get
            {
                return new VNWURL()
                {
                    Protocol = _SSL.Checked ? "ftps" : "ftp",
                    Host = _Host.Text,
                    Port = (ushort)_Port.Value,
                    User = _User.Text,
                    Password = _Password.Text,
                    Path = _Path.Text
                };
            }
            set
            {
                VNWURL url = value ?? new VNWURL();
                _SSL.Checked = url.Protocol == "ftps";
                _Host.Text = url.Host;
                _Port.Value = url.Port == 0 ? 21 : url.Port;
                _User.Text = url.User;
                _Password.Text = url.Password;
                _Path.Text = url.Path;
            }
        }
    }
}
