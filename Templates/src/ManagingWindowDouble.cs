/*
 * A list-management window with two lists stacked in a horizontal split: the main list on top and
 * a detail list below, each in its own tab with Create, Modify and Delete buttons handed to that
 * list. Intro, Picture, Rights, AddConditionWhere and SelectedReference pass straight through to
 * the child controls. Rights reaches both lists, while the filter and the preselected reference
 * reach only the main one. The Select button appears only while OnSelect has subscribers, and a
 * selection in the main list is forwarded to them.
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
    /// Fenêtre de gestion à deux listes l'une sous l'autre : la liste principale (browse) et une
    /// liste de détail (browseSD), chacune dans son onglet avec ses boutons Créer, Modifier,
    /// Supprimer ; Sélectionner (pour un abonné de OnSelect) et Fermer sont au bas de la fenêtre.
    /// </summary>
    public class ManagingWindowDouble : ManagingParent
    {
        protected VPictureBox vPictureBox;
        protected VLabel vLabelTxt;
        protected VSeparator vSeparator1;
        protected VSeparator vSeparator2;
        protected VSplitContainer vSplitContainer1;
        protected VTabControl vTabControl;
        protected VTabPage vTabPageMain;
        protected Browse.Browse browse;
        protected VButtonTemplate vButtonCreate;
        protected VButtonTemplate vButtonModify;
        protected VButtonTemplate vButtonDelete;
        protected VTabControl vTabControlSD;
        protected VTabPage vTabPageMainSD;
        protected Browse.Browse browseSD;
        protected VButtonTemplate vButtonCreateSD;
        protected VButtonTemplate vButtonModifySD;
        protected VButtonTemplate vButtonDeleteSD;
        protected VButtonTemplate vButtonSelect;
        protected VButtonTemplate vButtonClose;

        /// <summary>
        /// The overridden OnSelect event stores its handlers here, not in the base event, so only
        /// this field decides whether Select is shown and who is called.
        /// </summary>
        private SelectEventHandler _OnSelect;

        public ManagingWindowDouble()
        {
            // The properties below read and write these child controls directly, so the controls
            // must exist before any property is set.
            InitializeComponent();
        }

        [Category("Apparence"), DefaultValue("")]
        public string Intro
        {
            get { return vLabelTxt.Text; }
            set { vLabelTxt.Text = value; }
        }

        [Category("Apparence"), DefaultValue(null)]
        public string Picture
        {
            get { return vPictureBox.ImageFromIconPack; }
            set { vPictureBox.ImageFromIconPack = value; }
        }

        /// <summary>
        /// Droit qui autorise les modifications, dans les deux listes.
        /// </summary>
        [Category("Comportement"), DefaultValue(CSTRights.No)]
        public CSTRights Rights
        {
            // The getter reads only the main list, so it may not match the detail list if that
            // list's Rights was changed directly.
            get { return browse.Rights; }
            set
            {
                browse.Rights = value;
                browseSD.Rights = value;
            }
        }

        [Browsable(true)]
        public override event SelectEventHandler OnSelect
        {
            // Both add and remove recompute the button, so it shows with the first subscriber and
            // hides again when the last one is removed.
            add
            {
                _OnSelect += value;
                GestionSelection();
            }
            remove
            {
                _OnSelect -= value;
                GestionSelection();
            }
        }

        private void GestionSelection()
        {
            vButtonSelect.Visible = _OnSelect != null;
            // Only the main list gets a select button; the detail list never gets one.
            browse.BSelect = _OnSelect != null ? vButtonSelect : null;
        }

        public override string AddConditionWhere
        {
            // The condition filters only the main list; the detail list keeps its own query.
            get { return browse.SqlAddWhere; }
            set { browse.SqlAddWhere = value; }
        }

        public override string SelectedReference
        {
            set { browse.SelectReference = value; }
        }

        /// <summary>
        /// Sélection d'une ligne de la liste principale : OnSelect la reçoit.
        /// </summary>
        protected virtual void EventSelection(object sender, BrowseEventDataArgs e)
        {
            // The handlers receive the window as their source, not the list that raised the
            // selection.
            _OnSelect?.Invoke(this, e);
        }

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            vPictureBox = new VPictureBox();
            vLabelTxt = new VLabel();
            vSeparator1 = new VSeparator();
            vSeparator2 = new VSeparator();
            vSplitContainer1 = new VSplitContainer();
            vTabControl = new VTabControl();
            vTabPageMain = new VTabPage();
            browse = new Browse.Browse();
            vButtonCreate = new VButtonTemplate();
            vButtonModify = new VButtonTemplate();
            vButtonDelete = new VButtonTemplate();
            vTabControlSD = new VTabControl();
            vTabPageMainSD = new VTabPage();
            browseSD = new Browse.Browse();
            vButtonCreateSD = new VButtonTemplate();
            vButtonModifySD = new VButtonTemplate();
            vButtonDeleteSD = new VButtonTemplate();
            vButtonSelect = new VButtonTemplate();
            vButtonClose = new VButtonTemplate();
            ((ISupportInitialize)vPictureBox).BeginInit();
            ((ISupportInitialize)vSplitContainer1).BeginInit();
            vSplitContainer1.Panel1.SuspendLayout();
            vSplitContainer1.Panel2.SuspendLayout();
            vSplitContainer1.SuspendLayout();
            SuspendLayout();

            vPictureBox.Location = new Point(8, 8);
            vPictureBox.Name = "vPictureBox";
            vPictureBox.Size = new Size(48, 48);
            vPictureBox.SizeMode = PictureBoxSizeMode.Zoom;

            vLabelTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vLabelTxt.Location = new Point(72, 8);
            vLabelTxt.Name = "vLabelTxt";
            vLabelTxt.Size = new Size(680, 40);
            vLabelTxt.TextAlign = ContentAlignment.MiddleLeft;

            vSeparator1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            vSeparator1.Location = new Point(64, 48);
            vSeparator1.Name = "vSeparator1";
            vSeparator1.Size = new Size(688, 16);

            Onglet(vTabControl, vTabPageMain, "vTabPageMain", browse, "browse", vButtonCreate, vButtonModify, vButtonDelete, "");
            Onglet(vTabControlSD, vTabPageMainSD, "vTabPageMainSD", browseSD, "browseSD", vButtonCreateSD, vButtonModifySD, vButtonDeleteSD, "SD");
            vTabControl.Name = "vTabControl";
            vTabControlSD.Name = "vTabControlSD";
            browse.EventSelection += EventSelection;

            vSplitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            vSplitContainer1.Location = new Point(8, 64);
            vSplitContainer1.Name = "vSplitContainer1";
            vSplitContainer1.Orientation = Orientation.Horizontal;
            vSplitContainer1.Size = new Size(744, 336);
            vSplitContainer1.SplitterDistance = 169;
            vSplitContainer1.Panel1.Controls.Add(vTabControl);
            vSplitContainer1.Panel2.Controls.Add(vTabControlSD);

            vSeparator2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            vSeparator2.Location = new Point(8, 400);
            vSeparator2.Name = "vSeparator2";
            vSeparator2.Size = new Size(744, 16);

            vButtonSelect.ButtonTemplate = VButtonTemplateType.Selectionner;
            vButtonSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonSelect.Location = new Point(596, 416);
            vButtonSelect.Name = "vButtonSelect";
            vButtonSelect.Size = new Size(75, 23);
            vButtonSelect.Visible = false;

            vButtonClose.ButtonTemplate = VButtonTemplateType.Fermer;
            vButtonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonClose.Location = new Point(677, 416);
            vButtonClose.Name = "vButtonClose";
            vButtonClose.Size = new Size(75, 23);
            vButtonClose.Click += vButtonClose_Click;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = vButtonClose;
            ClientSize = new Size(760, 447);
            Controls.Add(vSplitContainer1);
            Controls.Add(vSeparator1);
            Controls.Add(vSeparator2);
            Controls.Add(vLabelTxt);
            Controls.Add(vPictureBox);
            Controls.Add(vButtonSelect);
            Controls.Add(vButtonClose);
            MinimumSize = new Size(500, 400);
            Name = "ManagingWindowDouble";
            ((ISupportInitialize)vPictureBox).EndInit();
            vSplitContainer1.Panel1.ResumeLayout(false);
            vSplitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)vSplitContainer1).EndInit();
            vSplitContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Un onglet qui remplit son panneau : la liste, puis ses trois boutons en dessous.
        /// </summary>
        private static void Onglet(VTabControl Onglets, VTabPage Page, string NomPage, Browse.Browse Liste, string NomListe,
            VButtonTemplate Creer, VButtonTemplate Modifier, VButtonTemplate Supprimer, string Suffixe)
        {
            Onglets.Dock = DockStyle.Fill;
            Onglets.Controls.Add(Page);
            Page.Name = NomPage;
            Page.Text = LoadResources.LoadPack.Translate("Liste");
            Page.Size = new Size(736, 143);

            Liste.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Liste.Location = new Point(0, 0);
            Liste.Name = NomListe;
            Liste.Size = new Size(736, 114);
            // The list receives its three buttons here, before they are placed below it.
            Liste.BCreer = Creer;
            Liste.BModifier = Modifier;
            Liste.BSupprimer = Supprimer;
            Page.Controls.Add(Liste);

            // Each step adds the 75-pixel button width plus a 6-pixel gap, so the buttons sit at x
            // = 0, 81 and 162.
            int x = 0;
            foreach (var b in new[] { new { Bouton = Creer, Nom = "vButtonCreate", Modele = VButtonTemplateType.Creer },
                                      new { Bouton = Modifier, Nom = "vButtonModify", Modele = VButtonTemplateType.Modifier },
                                      new { Bouton = Supprimer, Nom = "vButtonDelete", Modele = VButtonTemplateType.Supprimer } })
            {
                b.Bouton.ButtonTemplate = b.Modele;
                b.Bouton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                // With y = 117, the buttons sit just under the 114-pixel list, and their bottom
                // edge at 140 stays inside the 143-pixel page.
                b.Bouton.Location = new Point(x, 117);
                // Adding the suffix gives the detail tab the names vButtonCreateSD,
                // vButtonModifySD and vButtonDeleteSD, so they stay distinct from the main tab's
                // names.
                b.Bouton.Name = b.Nom + Suffixe;
                b.Bouton.Size = new Size(75, 23);
                Page.Controls.Add(b.Bouton);
                x += 81;
            }
        }
    }
}
