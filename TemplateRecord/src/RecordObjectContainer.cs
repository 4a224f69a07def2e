/*
 * Hosts a RecordObjectControl in a window sized around it, above a bottom panel with the recall
 * check box and the Valider and Annuler buttons. Construction runs the virtual Init, then drops
 * the default panel when a derived Init has set another accept button; GetDockableElement works
 * with or without that panel. PlaceChild adds the child, resizes the window so the child keeps its
 * own size, and passes resize, display and XML layout events on to it. Valider calls the child's
 * SaveData; the modified state comes from the child and the recall flag from the check box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Listes;
using LoadResources;
using logger;
using ObnoTor;
using VegaControl;
using VegaControl.Templates;

namespace TemplateRecord
{
    /// <summary>
    /// Fenêtre d'une fiche RecordObjectControl : la fiche occupe la zone GetDockableElement, au-dessus
    /// des boutons Valider (SaveData de la fiche), Annuler et de la case « Rester en création ».
    /// </summary>
    public class RecordObjectContainer : VForm, IBrowseRecordFormTemplateContainer
    {
        /// <summary>
        /// May be null with the parameterless constructor; the members that reach the child test
        /// for null first.
        /// </summary>
        private readonly RecordObjectControl _Child;
        private VPanel vPanelBoutons;
        private VButtonTemplate vButtonValider;
        private VButtonTemplate vButtonAnnuler;
        private VCheckBox vCheckBoxGetBack;

        public RecordObjectContainer()
        {
            Construire();
        }

        public RecordObjectContainer(RecordObjectControl Child)
        {
            _Child = Child;
            Construire();
            if (_Child != null)
                PlaceChild();
        }

        private void Construire()
        {
            // Init is virtual and runs from the base constructor, before the body of any derived
            // constructor.
            Init();
            // Une fenêtre dérivée qui pose son propre bouton de validation remplace les boutons par défaut.
            if (AcceptButton != vButtonValider)
            {
                // The panel is removed, disposed and its field set to null, so GetDockableElement
                // falls back to the full client height.
                Controls.Remove(vPanelBoutons);
                vPanelBoutons.Dispose();
                vPanelBoutons = null;
            }
        }

        /// <summary>
        /// Les compléments (onglets des plug-ins) de la fenêtre sont ceux de la fiche qu'elle porte.
        /// </summary>
        protected override string GetNameForPlugin()
        {
            // Uses the full type name of the child, so the plug-ins found depend on the record
            // shown, not on this window class.
            return _Child != null ? _Child.GetType().ToString() : base.GetNameForPlugin();
        }

        public RecordObjectControl Child
        {
            get { return _Child; }
        }

        public IBrowseRecordFormTemplate GetContain()
        {
            return _Child;
        }

        /// <summary>
        /// Construit la fenêtre ; une fenêtre dérivée y ajoute ses propres boutons.
        /// </summary>
        protected virtual void Init()
        {
            SuspendLayout();
            vPanelBoutons = new VPanel();
            vButtonValider = new VButtonTemplate();
            vButtonAnnuler = new VButtonTemplate();
            vCheckBoxGetBack = new VCheckBox();

            vButtonValider.ButtonTemplate = VButtonTemplateType.Valider;
            vButtonValider.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonValider.Name = "vButtonValider";
            vButtonValider.Size = new Size(75, 23);
            // Two 75-pixel buttons measured from the client width at this point: Valider spans
            // Width-162 to Width-87, and Annuler spans Width-81 to Width-6, which leaves 6-pixel
            // gaps.
            vButtonValider.Location = new Point(ClientSize.Width - 162, 8);
            vButtonValider.TabIndex = 1;
            vButtonValider.Click += vButtonValider_Click;

            vButtonAnnuler.ButtonTemplate = VButtonTemplateType.Annuler;
            vButtonAnnuler.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonAnnuler.Name = "vButtonAnnuler";
            vButtonAnnuler.Size = new Size(75, 23);
            vButtonAnnuler.Location = new Point(ClientSize.Width - 81, 8);
            vButtonAnnuler.TabIndex = 2;
            vButtonAnnuler.Click += vButtonAnnuler_Click;

            vCheckBoxGetBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vCheckBoxGetBack.Name = "vCheckBoxGetBack";
            vCheckBoxGetBack.Location = new Point(12, 8);
            vCheckBoxGetBack.Size = new Size(150, 24);
            vCheckBoxGetBack.TabIndex = 0;

            vPanelBoutons.Name = "vPanelBoutons";
            vPanelBoutons.Dock = DockStyle.Bottom;
            vPanelBoutons.Height = 39;
            vPanelBoutons.Controls.Add(vCheckBoxGetBack);
            vPanelBoutons.Controls.Add(vButtonValider);
            vPanelBoutons.Controls.Add(vButtonAnnuler);

            Controls.Add(vPanelBoutons);
            // Construire compares AcceptButton with vButtonValider to tell whether a derived Init
            // kept the default buttons.
            AcceptButton = vButtonValider;
            CancelButton = vButtonAnnuler;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        /// <summary>
        /// Zone de la fenêtre occupée par la fiche.
        /// </summary>
        protected virtual Rectangle GetDockableElement()
        {
            // Without the panel, the child may reach the bottom of the client area.
            int bas = vPanelBoutons != null ? vPanelBoutons.Top : ClientSize.Height;
            // 8-pixel margin on every side; for example, a 400 by 300 client area with the panel
            // top at 261 gives a 384 by 245 zone at (8, 8).
            return new Rectangle(8, 8, ClientSize.Width - 16, bas - 16);
        }

        /// <summary>
        /// La fenêtre prend la taille de la fiche, et la fiche suit la fenêtre.
        /// </summary>
        private void PlaceChild()
        {
            Controls.Add(_Child);
            Rectangle zone = GetDockableElement();
            // The window grows or shrinks by the difference between the child and the zone. For
            // example, a client area of 400 by 300, a zone of 384 by 245 and a 500 by 200 child
            // give 516 by 255; the docked panel's top moves to 216, and the zone becomes 500 by
            // 200.
            ClientSize = new Size(ClientSize.Width - zone.Width + _Child.Width, ClientSize.Height - zone.Height + _Child.Height);
            // The zone is computed again after the resize, because the docked panel moved with the
            // new client height.
            _Child.Bounds = GetDockableElement();
            _Child.BringToFront();
            // A child that cannot follow resizing gets a fixed dialog border and no maximise box.
            if (!_Child.ParentResizable)
            {
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = false;
            }
            // The child is placed again on every resize, keeping the 8-pixel margins above the
            // panel.
            Resize += (sender, e) => _Child.Bounds = GetDockableElement();
            Shown += (sender, e) => _Child.OnContainerShown();
            ApresLectureXml += (sender, e) => _Child.OnApresLectureXml();
            AvantSauvegardXml += (sender, e) => _Child.OnAvantSauvegardXml();
        }

        public void SetTitle(string Title)
        {
            Text = Title;
        }

        public virtual void SetCanGetBack(bool Value)
        {
            vCheckBoxGetBack.Checked = Value;
        }

        public virtual bool GetCanGetBack()
        {
            return vCheckBoxGetBack.Checked;
        }

        /// <summary>
        /// En création la case propose de rester en création ; en modification elle n'est montrée
        /// que cochée (la liste a d'autres lignes à présenter).
        /// </summary>
        public virtual void InitGetBack()
        {
            if (_Child == null || _Child.IsInCreation)
            {
                vCheckBoxGetBack.Text = LoadPack.Translate("Rester en création");
                vCheckBoxGetBack.Visible = true;
            }
            else
            {
                vCheckBoxGetBack.Text = LoadPack.Translate("Ligne suivante");
                // Hidden when unchecked, so in modification the user can only clear a recall that
                // was turned on beforehand.
                vCheckBoxGetBack.Visible = vCheckBoxGetBack.Checked;
            }
        }

        public virtual void EnableValider()
        {
            vButtonValider.Enabled = true;
        }

        public virtual void DisableValider()
        {
            vButtonValider.Enabled = false;
        }

        protected override bool ContainHasBeenModified()
        {
            // Without a child the window never reports changes.
            return _Child != null && _Child.ContainHasBeenModified();
        }

        private void vButtonValider_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from SaveData is logged and swallowed, so the window stays open
                // and the click itself raises nothing.
                _Child?.SaveData();
            }
            catch (Exception ex)
            {
                ULog.AppLog.Error(ex);
            }
        }

        private void vButtonAnnuler_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
