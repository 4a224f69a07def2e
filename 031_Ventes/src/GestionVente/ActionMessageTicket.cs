/*
 * Shows a modal dialog where the user types a sale-line label, and returns it through Libelle.
 * When built with a line number, it loads that line from the database on Load and prefills the
 * text box with its current label. OK accepts only non-blank text and closes with DialogResult.OK.
 * Cancel closes with DialogResult.Cancel, which is also the starting result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using DesignProgress;
using LienSGBDM;
using RepGestionBase;
using VegaControl;
using LienSGBDM.UIs;
namespace Ventes.GestionVente
{
    /// <summary>
    /// Formulaire de saisie du libellé d'un message d'impression ticket
    /// </summary>
    public class ActionMessageTicket : ObnoTor.VForm
    {
        private string _Libelle = "";
        long no_ligvte;
        evroBex.MetierDebit _MetierDebit;

        private System.ComponentModel.IContainer components;
        private VegaControl.Templates.VButtonTemplate vBOK;
        private VegaControl.Templates.VButtonTemplate vAnnuler;
        private VegaControl.VLabel vLabel1;
        private LienSGBDM.UIs.SchemaTextBox vTextLibelle;
        private LienSGBDM.UIs.FileSchema fileSchema1;

        public ActionMessageTicket()
            : base()
        {
            this.InitializeComponent();
            // Starting at Cancel means a dialog closed before any valid OK does not report OK.
            this.DialogResult = DialogResult.Cancel;
        }

        public ActionMessageTicket(long no_ligvte)
            : this()
        {
            this.Text = LoadResources.LoadPack.Translate("Cause de l'annulation ou de la modification");
            this.no_ligvte = no_ligvte;
            this.Load += (sender, e) =>
            {
                // Recupère les infos sur la ligne de vente sélectionnée
                evroBex.MetierDebit ligVte = null;
                // The first callback gets the connection and loads the line; the second fills the
                // controls. ligVte carries the loaded line from one callback to the other.
                LienSGBDM.SGBDM.Action(this.FindForm(), c =>
                {
                    ligVte = evroBex.MetierDebit.LoadLigVte(c, no_ligvte, true, true);
                }
                    , t =>
                {
                    _MetierDebit = ligVte; 
                    vTextLibelle.Text = _MetierDebit.GetLigVteLibelle();
                    // Selecting the prefilled label lets the user replace it by just typing.
                    vTextLibelle.SelectAll();
                });
            };
        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void vBOK_Click(object sender, EventArgs e)
        {
            // This is stored before the blank check, so Libelle can hold blank text after a
            // rejected OK.
            _Libelle = vTextLibelle.Text;
            // Whitespace-only input counts as blank. The dialog stays open with no result set,
            // and the field is flagged, so a caller that reads DialogResult never sees OK
            // with an empty label.
            if (_Libelle.Trim() == "")
            {
                this.DialogResult = DialogResult.None;
                new VCtrlHotSpot(vTextLibelle, 150994945);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        public string Libelle
        {
            // Returns an empty string until OK has been pressed at least once.
            get { return _Libelle; }
        }

        protected override void Dispose(bool disposing)
        {
            // components is only null if InitializeComponent never ran.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vBOK = new VegaControl.Templates.VButtonTemplate();
            this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
            this.vLabel1 = new VegaControl.VLabel();
            this.vTextLibelle = new LienSGBDM.UIs.SchemaTextBox();
            this.fileSchema1 = new LienSGBDM.UIs.FileSchema(this.components);
            this.SuspendLayout();
            // 
            // vBOK
            // 
            this.vBOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Valider;
            this.vBOK.Location = new System.Drawing.Point(378, 42);
            this.vBOK.Name = "vBOK";
            this.vBOK.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vBOK, "Valide les modifications et ferme la fenêtre");
            this.vBOK.UseVisualStyleBackColor = true;
            this.vBOK.Click += new System.EventHandler(this.vBOK_Click);
            // 
            // vAnnuler
            // 
            this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vAnnuler.Location = new System.Drawing.Point(459, 42);
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.Location = new System.Drawing.Point(22, 16);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(93, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Libellé de la vente";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vTextLibelle
            // 
            this.vTextLibelle.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.vTextLibelle.Champs = "libelle";
            this.vTextLibelle.FileSchema = this.fileSchema1;
            this.vTextLibelle.ForceColor = false;
            this.vTextLibelle.Location = new System.Drawing.Point(136, 13);
            this.vTextLibelle.Name = "vTextLibelle";
            this.vTextLibelle.Size = new System.Drawing.Size(398, 20);
            this.vTextLibelle.SupportTransparency = false;
            this.vTextLibelle.TabIndex = 1;
            this.vTextLibelle.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextLibelle, "");
            // 
            // fileSchema1
            // 
            this.fileSchema1.Table = "ligvte";
            // 
            // ActionMessageTicket
            // 
            this.AcceptButton = this.vBOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(546, 77);
            this.Controls.Add(this.vTextLibelle);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vAnnuler);
            this.Controls.Add(this.vBOK);
            this.Name = "ActionMessageTicket";
            this.Text = "Libellé du ticket";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
