/*
 * Lets the user edit the label of one sale line. Loading the form reads the line through
 * evroBex.MetierDebit, shows its label and selects the text. OK writes the edited text back before
 * closing. Cancel closes without writing.
 */
using ObnoTor;
using LienSGBDM;
using LienSGBDM.UIs;
using LoadResources;
using RepGestionSQL;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;

namespace Ventes.GestionVente
{
	public class ModificationMessageTicket : VForm
	{
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Sale line number given to LoadLigVte. The parameterless constructor leaves it at 0 and
		/// attaches no Load handler.
		/// </summary>
		long no_ligvte;
		/// <summary>
		/// Set only in the completion delegate of the load, and read by the OK handler when it
		/// writes the label.
		/// </summary>
		evroBex.MetierDebit _MetierDebit;
		private VegaControl.Templates.VButtonTemplate vBOK;
		private VegaControl.Templates.VButtonTemplate vAnnuler;
		private VegaControl.VLabel vLabel1;
		private SchemaTextBox vTextLibelle;
		private FileSchema fileSchema1;

		public ModificationMessageTicket()
		{
			InitializeComponent();
		}

		public ModificationMessageTicket(long no_ligvte)
			: this()
		{
			this.no_ligvte = no_ligvte;
			this.Load += (sender, e) =>
			{
				evroBex.MetierDebit metierdebit = null;
				// The first delegate loads the line with the context c. The second applies the
				// captured result to the form.
				SGBDM.Action(FindForm(), c =>
				{
					metierdebit = evroBex.MetierDebit.LoadLigVte(c, no_ligvte, true, true);
				},
				_ =>
				{
					_MetierDebit = metierdebit;
					vTextLibelle.Text = _MetierDebit.GetLigVteLibelle();
					vTextLibelle.SelectAll();
				}, null);
			};
		}


		private void vAnnuler_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void vBOK_Click(object sender, System.EventArgs e)
		{
			// Copied into a local before SGBDM.Action, so the database delegate works on a plain
			// string and not on the control.
			string libelle = vTextLibelle.Text;
			SGBDM.Action(FindForm(), c =>
			{
				_MetierDebit.SetLigVteLibelle(c, libelle);
			},
			_ =>
			{
				// OK is set only after SetLigVteLibelle has run, so the caller sees OK only once
				// the label was written.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}, null);

		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.vTextLibelle.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.PremiereLn;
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
			// ModificationMessageTicket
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
			this.Name = "ModificationMessageTicket";
			this.Text = "Libellé du ticket";
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
