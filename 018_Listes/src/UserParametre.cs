/*
 * Shows a panel with three saved sort slots of a BListView and a "custom sort" entry. InitTri
 * reads the BListView's saved column states (_SauvPosColT) into one list per slot, sorted by
 * display position, and labels each BoutonTri with the slot's saved name, or with a name built by
 * CalculNom when the saved name is blank. Clicking a button's label applies that saved slot and
 * closes the form's integrated toolbox. Clicking its settings part, or the custom entry, hands the
 * slot number and a column list to the BListView's ParametreTri. BoutonTri pairs a text label with
 * a small settings label and raises one event for each, with Alt+digit shortcuts for the settings
 * part.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using ObnoTor;
using LoadResources;
using Parametre;
using TemplateObjet;
using VegaControl;
using VegaControl.Block;

namespace Listes
{
    public class UserParametre : VUserControl
    {
        protected BListView _BListView;
        /// <summary>
        /// One list of column sort states per saved slot, filled by InitTri and indexed from zero,
        /// while the buttons number slots from 1.
        /// </summary>
        protected List<BListView.myReverserClass.ColonneTri>[] _ListTrie;
        /// <summary>
        /// Font scale factor applied to the theme font. The title uses it twice: 1.25 × 1.25 =
        /// 1.5625, so a 10 pt theme font gives 12.5 pt entries and a 15.625 pt bold title.
        /// </summary>
        protected internal const float ATaille = 1.25f;
        #region composant
        private VTooltip vTooltip1;
        private BLabel titleLabel;
        private IContainer components;
        private BLabel vParamtri;
        private BoutonTri vTri3;
        private BoutonTri vTri2;
        private BoutonTri vTri1;
        #endregion


        public UserParametre()
        {
            InitializeComponent();
            // Default translated captions. InitTri replaces them once a BListView is known.
            vTri1.Text = LoadPack.Translate("Tri &1");
            vTri2.Text = LoadPack.Translate("Tri &2");
            vTri3.Text = LoadPack.Translate("Tri &3");
        }

        public UserParametre(BListView BListView)
            : this()
        {
            // The BListView must be set before InitTri, which reads its saved slots and names.
            _BListView = BListView;
            InitTri();
        }
        internal void InitTri()
        {
            // One list per saved slot. The naming at the end reads slots 0 to 2, so at least three
            // slots and three saved names are expected.
            _ListTrie = new List<BListView.myReverserClass.ColonneTri>[_BListView._SauvPosColT.Length];
            for(int i = 0; i<_BListView._SauvPosColT.Length;i++)
                _ListTrie[i]=new List<BListView.myReverserClass.ColonneTri>();

            foreach (BColumnHeader Col in _BListView.Columns)
            {
                for(int i = 0; i<_BListView._SauvPosColT.Length;i++)
                {
                   try
                   {
                     BListView.myReverserClass.ColonneTri ColT = new BListView.myReverserClass.ColonneTri(Col);
                     // A column whose index lies beyond a slot's saved array is left out of that
                     // slot. An exception while reading a column also skips just that column for
                     // that slot and the loop goes on.
                     if (ColT.Index < _BListView._SauvPosColT[i].Length)
                     {
                        ColT.Visible = _BListView._SauvPosColT[i][ColT.Index].Width != 0;
                        ColT.ImageIndex = _BListView._SauvPosColT[i][ColT.Index].StateImageIndex;
                        ColT.PosIndex = _BListView._SauvPosColT[i][ColT.Index].Order;
                        _ListTrie[i].Add(ColT);
                     }
                   }
                   catch
                   {}

                }
            }

            for(int i = 0; i<_BListView._SauvPosColT.Length;i++)
               _ListTrie[i].Sort((x, y) => x.PosIndex.CompareTo(y.PosIndex));

            // A saved name that is empty or only spaces is replaced by a name built from the
            // slot's sort columns.
            vTri1.Text = (_BListView._SauvName[0].Trim() == "" ? CalculNom(_ListTrie[0],0) : _BListView._SauvName[0]);
            vTri2.Text = (_BListView._SauvName[1].Trim() == "" ? CalculNom(_ListTrie[1],1) : _BListView._SauvName[1]);
            vTri3.Text = (_BListView._SauvName[2].Trim() == "" ? CalculNom(_ListTrie[2],2) : _BListView._SauvName[2]);
        }

        public void IniMenu(VContextMenu VContextMenu)
        {

        }
        /// <summary>
        /// Action sur le clic de l'objet
        /// </summary>
        private void b_Click(object sender, EventArgs e)
        {
            ((VMenuItem)((sender as Control).Tag as VMenuItem)).PerformClick();
            // Looks up the owner of this control's form and closes its integrated toolbox after
            // running the menu item stored in the sender's Tag.
            VForm Frm = ((VForm)this.FindForm().Owner);
            Frm.CloseIntegratedToolbox(null);
        }

        public override void UpdateIU(UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);
            this.SuspendLayout();
            try
            {
                // Entry labels use the theme font scaled once. The title is scaled twice and drawn
                // in bold, so it stands out above the entries.
                vParamtri.Font = new System.Drawing.Font(CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * ATaille, FontStyle.Regular);
                titleLabel.Font = new System.Drawing.Font(CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * ATaille * ATaille, FontStyle.Bold);

            }
            finally
            {
                this.ResumeLayout();
            }
        }

        private void ChangeTri(int Index)
        {
            // Index is 1-based, as the button handlers pass 1 to 3, so slot n is
            // _SauvPosColT[n-1]. The toolbox closes only when the list's form is a VForm.
            _BListView.RestoreEtTri(_BListView._SauvPosColT[Index-1],true);
            ObnoTor.VForm Form = (_BListView.FindForm() as ObnoTor.VForm);
            if (Form != null)
            {
                Form.CloseIntegratedToolbox(null);
            }
        }

        private void vTri1_EvClickLabel(object sender, EventArgs e)
        {
            ChangeTri(1);
        }

        private void vTri2_EvClickLabel(object sender, EventArgs e)
        {
            ChangeTri(2);
        }

        private void vTri3_EvClickLabel(object sender, EventArgs e)
        {
            ChangeTri(3);
        }

        private void vTri1_EvClickParametre(object sender, EventArgs e)
        {
            ParametreTri(1);
        }
        private void vTri2_EvClickParametre(object sender, EventArgs e)
        {
            ParametreTri(2);
        }
        private void vTri3_EvClickParametre(object sender, EventArgs e)
        {
            ParametreTri(3);
        }

        private void ParametreTri(int Index)
        {
            // Index 0 means the custom entry, which edits the list's current sort from
            // ListeActuel. Indexes 1 to 3 pass that saved slot's column list and keep the slot
            // number for the BListView.
            _BListView.ParametreTri(Index,(Index>0 ? _ListTrie[Index-1] : _BListView.ListeActuel()));
        }

        private void vParamtri_Click(object sender, EventArgs e)
        {
            ParametreTri(0);
        }


        /// <summary>
        /// Builds a display name from the columns that have a sort state (ImageIndex of 0 or more),
        /// joined by '/', each followed by '↓' for 0 or '↑' for 1. For example, Date with 0 and
        /// Client with 1 give "Date↓/Client↑", 13 characters, which is kept as is.
        /// </summary>
        internal static string CalculNom(List<BListView.myReverserClass.ColonneTri> Liste,int Index)
        {
            StringBuilder sb = new StringBuilder();
            foreach (BListView.myReverserClass.ColonneTri ColT in Liste)
            {
                if (ColT.ImageIndex >= 0)
                {
                    if (sb.Length > 0)
                        sb.Append('/');
                    sb.Append(ColT.Nom.Trim());
                }
                if (ColT.ImageIndex == 0)
                    sb.Append('↓');
                else if (ColT.ImageIndex == 1)
                    sb.Append('↑');
            }
            // If the name is longer than 20 characters, it is rebuilt with names longer than 8
            // characters cut to their first 7 characters plus '…'. For example,
            // "Designation↑/Reference client↓" (30 characters) becomes "Designa…↑/Referen…↓".
            if (sb.Length > 20)
            {
                sb.Clear();
                foreach (BListView.myReverserClass.ColonneTri ColT in Liste)
                {
                    if (ColT.ImageIndex >= 0)
                    {
                        if (sb.Length > 0)
                            sb.Append('/');
                        if (ColT.Nom.Length > 8)
                        {
                            sb.Append(ColT.Nom.Substring(0, 7).Trim());
                            sb.Append('…');
                        }
                        else
                        {
                            sb.Append(ColT.Nom.Trim());
                        }
                    }
                    if (ColT.ImageIndex == 0)
                        sb.Append('↓');
                    else if (ColT.ImageIndex == 1)
                        sb.Append('↑');
                }
            }
            // If no column has a sort state, a translated text is returned instead, with the
            // slot's one-based number passed as the format argument.
            if (sb.Length == 0)
                return LoadPack.StringFormat("Aucun tri de défini",(Index+1));
            return sb.ToString();
        }
        #region Code généré par le Concepteur de composants
        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vParamtri = new Listes.BLabel();
            this.vTri3 = new Listes.BoutonTri();
            this.vTri2 = new Listes.BoutonTri();
            this.vTri1 = new Listes.BoutonTri();
            this.titleLabel = new Listes.BLabel();
            this.vTooltip1 = new VegaControl.VTooltip();
            this.SuspendLayout();
            this.vParamtri.Desactivation = false;
            this.vParamtri.Dock = System.Windows.Forms.DockStyle.Top;
            this.vParamtri.ForeColor = System.Drawing.Color.White;
            this.vParamtri.Location = new System.Drawing.Point(0, 109);
            this.vParamtri.Name = "vParamtri";
            this.vParamtri.Padding = new System.Windows.Forms.Padding(8);
            this.vParamtri.Size = new System.Drawing.Size(260, 28);
            this.vParamtri.TabIndex = 7;
            this.vParamtri.Text = "&Tri  personnalisé";
            this.vParamtri.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vParamtri, "Modifier, le tri en cours sans le sauvegarder");
            this.vParamtri.Click += new System.EventHandler(this.vParamtri_Click);
            this.vTri3.BackColor = System.Drawing.SystemColors.Control;
            this.vTri3.Dock = System.Windows.Forms.DockStyle.Top;
            this.vTri3.Location = new System.Drawing.Point(0, 84);
            this.vTri3.Name = "vTri3";
            this.vTri3.Size = new System.Drawing.Size(260, 25);
            this.vTri3.TabIndex = 6;
            this.vTooltip1.SetToolTip(this.vTri3, "");
            this.vTri3.EvClickLabel += new System.EventHandler(this.vTri3_EvClickLabel);
            this.vTri3.EvClickParametre += new System.EventHandler(this.vTri3_EvClickParametre);
            this.vTri2.BackColor = System.Drawing.SystemColors.Control;
            this.vTri2.Dock = System.Windows.Forms.DockStyle.Top;
            this.vTri2.Location = new System.Drawing.Point(0, 56);
            this.vTri2.Name = "vTri2";
            this.vTri2.Size = new System.Drawing.Size(260, 28);
            this.vTri2.TabIndex = 5;
            this.vTooltip1.SetToolTip(this.vTri2, "");
            this.vTri2.EvClickLabel += new System.EventHandler(this.vTri2_EvClickLabel);
            this.vTri2.EvClickParametre += new System.EventHandler(this.vTri2_EvClickParametre);
            this.vTri1.BackColor = System.Drawing.SystemColors.Control;
            this.vTri1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vTri1.Location = new System.Drawing.Point(0, 28);
            this.vTri1.Name = "vTri1";
            this.vTri1.Size = new System.Drawing.Size(260, 28);
            this.vTri1.TabIndex = 4;
            this.vTooltip1.SetToolTip(this.vTri1, "");
            this.vTri1.EvClickLabel += new System.EventHandler(this.vTri1_EvClickLabel);
            this.vTri1.EvClickParametre += new System.EventHandler(this.vTri1_EvClickParametre);
            this.titleLabel.Desactivation = true;
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleLabel.ForeColor = System.Drawing.Color.White;
            this.titleLabel.Location = new System.Drawing.Point(0, 0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Padding = new System.Windows.Forms.Padding(0, 16, 8, 8);
            this.titleLabel.Size = new System.Drawing.Size(260, 28);
            this.titleLabel.TabIndex = 7;
            this.titleLabel.Text = "Définition des tris";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.titleLabel, "");
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.AutoScroll = true;
            this.Controls.Add(this.vParamtri);
            this.Controls.Add(this.vTri3);
            this.Controls.Add(this.vTri2);
            this.Controls.Add(this.vTri1);
            this.Controls.Add(this.titleLabel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UserParametre";
            this.Size = new System.Drawing.Size(260, 420);
            this.vTooltip1.SetToolTip(this, "");
            this.ResumeLayout(false);
        }

        #endregion
        #endregion
    }

    public class BoutonTri : VegaControl.VUserControl
    {
        public BoutonTri()
        {
            InitializeComponent();
        }

        #region méthodes

        /// <summary>
        /// Uses the theme font for the control and the scaled font for the caption. The Wingdings
        /// settings glyph takes the caption's size. The control and the settings label take the
        /// caption's height, and the settings label's width is set to that same height, so it stays
        /// square whatever the font.
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);
            this.SuspendLayout();
            try
            {
                this.Font = CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;
                vTrix.Font = new Font(CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * UserParametre.ATaille, FontStyle.Regular);
                vParametre.Font = new Font("Wingdings", vTrix.Font.Size);
                this.Height = vTrix.Height;
                vParametre.Height = vTrix.Height;
                vParametre.Width = vTrix.Height;
            }
            finally
            {
                this.ResumeLayout();
            }
        }
        #endregion

        #region composition
        private System.ComponentModel.IContainer components;
        private BLabel vTrix;
        private BLabel vParametre;
        #endregion
        #region événement et état (et méthodes les gérant)

        /// <summary>
        /// Forwards to the caption label, so the captions set by UserParametre appear in vTrix.
        /// </summary>
        public String Text
        {
            get { return vTrix.Text; }
            set { vTrix.Text = value; }
        }

        public event EventHandler EvClickLabel;

        /// <summary>
        /// The settings label is lit while the pointer is over the caption, unless the caption is
        /// deactivated. MouseLeave restores the dark color under the same condition.
        /// </summary>
        private void vTrix_MouseEnter(object sender, EventArgs e)
        {
            if (!vTrix.Desactivation)
            {
                vParametre.BackColor = MetroColor.FondClair();
            }
        }

        private void vTrix_MouseLeave(object sender, EventArgs e)
        {
            if (!vTrix.Desactivation)
            {
                vParametre.BackColor = MetroColor.FondFoncer();
            }
        }
        /// <summary>
        /// Raised with this button as the sender, so one handler can tell apart the three buttons.
        /// </summary>
        private void vTrix_Click(object sender, EventArgs e)
        {
            if(EvClickLabel!=null)
                    EvClickLabel(this,EventArgs.Empty);
        }
        public event EventHandler EvClickParametre;

        private void vParametre_Click(object sender, EventArgs e)
        {
            if(EvClickParametre!=null)
                    EvClickParametre(this,EventArgs.Empty);
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The slot is chosen from a digit in the control's Name (vTri1 to vTri3 in
            // UserParametre). With the Keys values ShiftKey 0x10, LButton 0x01 and Space 0x20, the
            // first combination is 0x31, the top-row 1 key, so either Alt+1 or Alt+NumPad1 opens
            // slot 1's settings. Returning true stops further handling of the key.
            if (Name.IndexOf("1") >= 0)
            {
                if (keyData == (Keys.ShiftKey | Keys.LButton | Keys.Space | Keys.Alt) || keyData== (Keys.NumPad1 | Keys.Alt))
                {
                    if (EvClickParametre != null)
                        EvClickParametre(this, EventArgs.Empty);
                    return true;
                }
            }
            if (Name.IndexOf("2") >= 0)
            {
                // RButton is 0x02, so this combination is 0x32, the top-row 2 key, paired with
                // Alt.
                if (keyData == (Keys.ShiftKey | Keys.RButton | Keys.Space | Keys.Alt) || keyData == (Keys.NumPad2 | Keys.Alt))
                {
                    if (EvClickParametre != null)
                        EvClickParametre(this, EventArgs.Empty);
                    return true;
                }
            }
            if (Name.IndexOf("3") >= 0)
            {
                // 0x10 | 0x02 | 0x01 | 0x20 gives 0x33, the top-row 3 key, paired with Alt.
                if (keyData == (Keys.ShiftKey | Keys.RButton |Keys.LButton | Keys.Space | Keys.Alt) || keyData == (Keys.NumPad3 | Keys.Alt))
                {
                    if (EvClickParametre != null)
                        EvClickParametre(this, EventArgs.Empty);
                    return true;
                }
            }
            // Any other key, or a name without a matching digit, goes through the default
            // handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vTrix = new Listes.BLabel();
            this.vParametre = new Listes.BLabel();
            this.SuspendLayout();
            this.vTrix.AutoEllipsis = true;
            this.vTrix.Desactivation = false;
            this.vTrix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTrix.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vTrix.Location = new System.Drawing.Point(0, 0);
            this.vTrix.Name = "vTrix";
            this.vTrix.Padding = new System.Windows.Forms.Padding(8);
            this.vTrix.Size = new System.Drawing.Size(68, 28);
            this.vTrix.TabIndex = 1;
            this.vTrix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTrix.Click += new System.EventHandler(this.vTrix_Click);
            this.vTrix.MouseEnter += new System.EventHandler(this.vTrix_MouseEnter);
            this.vTrix.MouseLeave += new System.EventHandler(this.vTrix_MouseLeave);
            this.vParametre.Desactivation = false;
            this.vParametre.Dock = System.Windows.Forms.DockStyle.Right;
            this.vParametre.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vParametre.Font = new System.Drawing.Font("Wingdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.vParametre.Location = new System.Drawing.Point(68, 0);
            this.vParametre.Name = "vParametre";
            this.vParametre.Padding = new System.Windows.Forms.Padding(8);
            this.vParametre.Size = new System.Drawing.Size(28, 28);
            this.vParametre.TabIndex = 2;
            this.vParametre.Text = "è";
            this.vParametre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vParametre.Click += new System.EventHandler(this.vParametre_Click);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.vTrix);
            this.Controls.Add(this.vParametre);
            this.Name = "BoutonTri";
            this.Size = new System.Drawing.Size(96, 28);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
