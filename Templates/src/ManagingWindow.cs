/*
 * Builds a fixed layout around a Browse control and hands it the Créer, Modifier and Supprimer
 * buttons, so the browse drives them itself. Intro, Picture, Rights, AddConditionWhere and
 * SelectedReference read or write the matching label, picture box or browse property directly. The
 * Select button and browse.BSelect are kept in step with the OnSelect subscribers on every add and
 * remove, and the browse's EventSelection is forwarded to those subscribers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IOLicence;
using Listes;
using VegaControl;
using VegaControl.Templates;

namespace Templates
{
    /// <summary>
    /// Fenêtre de gestion d'une table : une image et un texte d'introduction, la liste (browse) dans
    /// un onglet, et les boutons Créer, Modifier, Supprimer, Sélectionner et Fermer. La liste ouvre
    /// sa fiche (TypeFormSaisie) à la création et à la modification (bouton ou double clic) et se
    /// relit quand la fiche a été validée. Sélectionner n'est proposé qu'à un abonné de OnSelect.
    /// </summary>
    public class ManagingWindow : ManagingParent
    {
        protected VPictureBox vPictureBox;
        protected VLabel vLabelTxt;
        protected VSeparator vSeparator1;
        protected VSeparator vSeparator2;
        protected VTabControl vTabControl;
        protected VTabPage vTabPageMain;
        protected Browse.Browse browse;
        protected VButtonTemplate vButtonCreate;
        protected VButtonTemplate vButtonModify;
        protected VButtonTemplate vButtonDelete;
        protected VButtonTemplate vButtonSelect;
        protected VButtonTemplate vButtonClose;

        /// <summary>
        /// Backing delegate of OnSelect; null means no subscriber, which hides the Select button.
        /// </summary>
        private SelectEventHandler _OnSelect;

        public ManagingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Texte d'introduction affiché en haut de la fenêtre.
        /// </summary>
        [Category("Apparence"), DefaultValue("")]
        public string Intro
        {
            get { return vLabelTxt.Text; }
            set { vLabelTxt.Text = value; }
        }

        /// <summary>
        /// Image (du paquet d'icônes) affichée en haut de la fenêtre.
        /// </summary>
        [Category("Apparence"), DefaultValue(null)]
        public string Picture
        {
            get { return vPictureBox.ImageFromIconPack; }
            set { vPictureBox.ImageFromIconPack = value; }
        }

        /// <summary>
        /// Droit qui autorise la création, la modification et la suppression.
        /// </summary>
        [Category("Comportement"), DefaultValue(CSTRights.No)]
        public CSTRights Rights
        {
            // Stored only in the browse; the window keeps no copy.
            get { return browse.Rights; }
            set { browse.Rights = value; }
        }

        [Description("Comportement de la fenêtre")]
        [Category("Comportement")]
        [Browsable(true)]
        public override event SelectEventHandler OnSelect
        {
            add
            {
                _OnSelect += value;
                // Recomputed after every add and remove, so the button appears with the first
                // subscriber and disappears with the last.
                GestionSelection();
            }
            remove
            {
                _OnSelect -= value;
                GestionSelection();
            }
        }

        /// <summary>
        /// Le bouton Sélectionner n'existe que s'il y a un abonné à OnSelect.
        /// </summary>
        private void GestionSelection()
        {
            vButtonSelect.Visible = _OnSelect != null;
            // The browse gets the button only while someone listens, and null otherwise.
            browse.BSelect = _OnSelect != null ? vButtonSelect : null;
        }

        public override string AddConditionWhere
        {
            get { return browse.SqlAddWhere; }
            set { browse.SqlAddWhere = value; }
        }

        public override string SelectedReference
        {
            // Write-only; the value goes straight to browse.SelectReference.
            set { browse.SelectReference = value; }
        }

        /// <summary>
        /// Sélection d'une ligne : OnSelect la reçoit ; Cancel laisse la fenêtre ouverte.
        /// </summary>
        protected virtual void EventSelection(object sender, BrowseEventDataArgs e)
        {
            _OnSelect?.Invoke(this, e);
        }

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Layout for a 448 by 286 client area; the anchors let the list tab grow with the window
        /// while the buttons stay on the bottom edge.
        /// </summary>
        private void InitializeComponent()
        {
            vPictureBox = new VPictureBox();
            vLabelTxt = new VLabel();
            vSeparator1 = new VSeparator();
            vSeparator2 = new VSeparator();
            vTabControl = new VTabControl();
            vTabPageMain = new VTabPage();
            browse = new Browse.Browse();
            vButtonCreate = new VButtonTemplate();
            vButtonModify = new VButtonTemplate();
            vButtonDelete = new VButtonTemplate();
            vButtonSelect = new VButtonTemplate();
            vButtonClose = new VButtonTemplate();
            ((ISupportInitialize)vPictureBox).BeginInit();
            vTabControl.SuspendLayout();
            vTabPageMain.SuspendLayout();
            SuspendLayout();

            vPictureBox.Location = new Point(8, 8);
            vPictureBox.Name = "vPictureBox";
            vPictureBox.Size = new Size(48, 48);
            vPictureBox.SizeMode = PictureBoxSizeMode.Zoom;

            vLabelTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vLabelTxt.Location = new Point(72, 8);
            vLabelTxt.Name = "vLabelTxt";
            vLabelTxt.Size = new Size(368, 40);
            vLabelTxt.TextAlign = ContentAlignment.MiddleLeft;

            vSeparator1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vSeparator1.Location = new Point(64, 48);
            vSeparator1.Name = "vSeparator1";
            vSeparator1.Size = new Size(376, 16);

            browse.Dock = DockStyle.Fill;
            browse.Name = "browse";
            browse.BCreer = vButtonCreate;
            browse.BModifier = vButtonModify;
            browse.BSupprimer = vButtonDelete;
            browse.EventSelection += EventSelection;

            vTabPageMain.Controls.Add(browse);
            vTabPageMain.Name = "vTabPageMain";
            vTabPageMain.Text = LoadResources.LoadPack.Translate("Liste");

            vTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            vTabControl.Controls.Add(vTabPageMain);
            vTabControl.Location = new Point(8, 64);
            vTabControl.Name = "vTabControl";
            vTabControl.Size = new Size(432, 167);
            vTabControl.TabIndex = 0;

            vSeparator2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            vSeparator2.Location = new Point(8, 231);
            vSeparator2.Name = "vSeparator2";
            vSeparator2.Size = new Size(432, 16);

            BoutonBas(vButtonCreate, "vButtonCreate", VButtonTemplateType.Creer, 8, AnchorStyles.Left, 1);
            BoutonBas(vButtonModify, "vButtonModify", VButtonTemplateType.Modifier, 89, AnchorStyles.Left, 2);
            BoutonBas(vButtonDelete, "vButtonDelete", VButtonTemplateType.Supprimer, 170, AnchorStyles.Left, 3);
            BoutonBas(vButtonSelect, "vButtonSelect", VButtonTemplateType.Selectionner, 284, AnchorStyles.Right, 4);
            BoutonBas(vButtonClose, "vButtonClose", VButtonTemplateType.Fermer, 365, AnchorStyles.Right, 5);
            vButtonSelect.Visible = false;
            vButtonClose.Click += vButtonClose_Click;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = vButtonClose;
            ClientSize = new Size(448, 286);
            Controls.Add(vTabControl);
            Controls.Add(vSeparator1);
            Controls.Add(vSeparator2);
            Controls.Add(vLabelTxt);
            Controls.Add(vPictureBox);
            Controls.Add(vButtonCreate);
            Controls.Add(vButtonModify);
            Controls.Add(vButtonDelete);
            Controls.Add(vButtonSelect);
            Controls.Add(vButtonClose);
            MinimumSize = new Size(400, 250);
            Name = "ManagingWindow";
            ((ISupportInitialize)vPictureBox).EndInit();
            vTabPageMain.ResumeLayout(false);
            vTabControl.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Places a 75 by 23 button at y 255, so it ends at 278, 8 pixels above the 286-pixel
        /// client bottom. The left buttons sit at 8, 89 and 170, 81 apart (75 wide plus 6). Select
        /// and Close at 284 and 365 are anchored right, and Close ends at 440, 8 pixels from the
        /// 448 right edge.
        /// </summary>
        private void BoutonBas(VButtonTemplate Bouton, string Nom, VButtonTemplateType Modele, int X, AnchorStyles Cote, int TabIndex)
        {
            Bouton.ButtonTemplate = Modele;
            Bouton.Anchor = AnchorStyles.Bottom | Cote;
            Bouton.Location = new Point(X, 255);
            Bouton.Name = Nom;
            Bouton.Size = new Size(75, 23);
            Bouton.TabIndex = TabIndex;
        }
    }
}
