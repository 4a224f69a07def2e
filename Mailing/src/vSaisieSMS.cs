using System;
using System.Windows.Forms;
using LoadResources;

namespace Mailing
{
    /// <summary>
    /// Saisie du texte d'un SMS : le texte et, dessous, le nombre de caractères et de SMS qu'il fait
    /// (160 caractères pour un SMS seul, 153 par SMS quand le texte est découpé).
    /// </summary>
    public class vSaisieSMS : UserControl
    {
        readonly TextBox _Texte = new TextBox();
        readonly Label _Compte = new Label();

        public vSaisieSMS()
        {
            _Texte.Multiline = true;
            _Texte.ScrollBars = ScrollBars.Vertical;
            _Texte.Dock = DockStyle.Fill;
            _Compte.Dock = DockStyle.Bottom;
            _Compte.Height = 20;
            _Texte.TextChanged += (s, e) => Compter();
            Controls.Add(_Texte);
            Controls.Add(_Compte);
            Compter();
        }

        public string SmsMessage
        {
            get { return _Texte.Text; }
            set { _Texte.Text = value ?? ""; }
        }

        /// <summary>Nombre de SMS que fait le texte (0 s'il est vide).</summary>
        public int NombreSMS
        {
            get
            {
                int n = _Texte.TextLength;
                return n == 0 ? 0 : n <= 160 ? 1 : (n + 152) / 153;
            }
        }

        void Compter()
        {
            _Compte.Text = String.Format(LoadPack.Translate("{0} caractères, {1} SMS"), _Texte.TextLength, NombreSMS);
        }
    }
}
