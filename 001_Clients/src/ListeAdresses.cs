/*
 * Shows addresses for the record in the current context through an embedded GestionAdresses
 * browser, reloading it whenever the context changes. The tab is active only when the current
 * user's parameter allows it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ObnoTor.FormFlottante;

using Listes.ListeCommune;
using Clients.Fiche;
using VReport;

namespace Clients
{
	public class ListeAdresses : TabForm
	{
		private ClientsModif _ClientsModif;

		public ListeAdresses()
		{
			InitializeComponent();
		}

		public override void ContextControlChanged(Control ContextControl, bool IsVisible)
		{
			// A ClientsModif context is stored and then still falls through to the reload below.
			if (ContextControl is ClientsModif)
				_ClientsModif = ContextControl as ClientsModif;
			else if (ContextControl is MembreModif && (ContextControl as MembreModif).Reference == "")
			{
				// For a MembreModif with an empty reference, the tab page is removed from its
				// container and the method returns before any reload.
				if (ModeFenetre)
					Encrage();
                if((ConteneurTabForm)TabPageInsert.Parent != null)
				    ((ConteneurTabForm)TabPageInsert.Parent).TabPages.Remove(TabPageInsert);
				return;
			}

			browseAdresses1.BrowseParent = null; //force the reload
			// While hidden, the browser's parent stays null, so the next visible context change
			// reloads it.
			if(IsVisible)
                browseAdresses1.LoadFromTabForm(ContextControl);
		}

        public override bool Actif
        {
            get
            {
                return Parametre.CurrentUser.Params.GetBool("AutorisationRGPDAdressCompementaire");
            }
        }

        #region Code généré par le Concepteur Windows Form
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

		private System.ComponentModel.IContainer components;
        private Clients.TabForms.GestionAdresses browseAdresses1;


		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.browseAdresses1 = new Clients.TabForms.GestionAdresses();
            this.SuspendLayout();
            // 
            // browseAdresses1
            // 
            this.browseAdresses1.BackColor = System.Drawing.SystemColors.Control;
            this.browseAdresses1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseAdresses1.Location = new System.Drawing.Point(0, 0);
            this.browseAdresses1.Name = "browseAdresses1";
            this.browseAdresses1.Size = new System.Drawing.Size(603, 266);
            this.browseAdresses1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.browseAdresses1, "");
            // 
            // ListeAdresses2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.browseAdresses1);
            this.Name = "ListeAdresses2";
            this.Size = new System.Drawing.Size(603, 266);
            this.Titre = "Adresses";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

        }
		#endregion

	}
}
