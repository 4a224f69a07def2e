/*
 * Windows Forms control that edits the reference date of a CronArgsGrandTotalPeriode settings
 * object held as XML. LoadFromString parses that XML into gtp and shows its DateRef in the date
 * picker. SaveToString writes the picked date back into gtp and serializes it. LoadFromString must
 * run first, since gtp starts null.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using VegaControl;
using PlugIns;
using TemplateObjet;
using evroBex;
using RepGestionBase.Utilitaire.TacheCron;

namespace Ventes
{
	/// <summary>
	/// Description résumée de ArgsGrandTotalPeriode.
	/// </summary>
	public class ArgsGrandTotalPeriode : VUserControl, ICronConfControl
	{
		/// <summary>
		/// Settings object shared by load and save.
		/// </summary>
		private CronArgsGrandTotalPeriode gtp;

		#region Conception Windows

		private System.ComponentModel.IContainer components;

		#endregion
		private VegaControl.VTooltip vTooltip1;
		private Browse.BrowseColumnHeader browseColumnHeader1;
		private Browse.BrowseColumnHeader browseColumnHeader2;
		private VLabel vLabel1;
		private ObnoTor.AvDate avDate1;

		public ArgsGrandTotalPeriode()
		{
			//
			// Requis pour la prise en charge du concepteur Windows Forms
			//
			InitializeComponent();
		}
		
		#region Membres de ICronConfControl
		public void LoadFromString(string XML)
		{
			// A parse exception or a null result both fall back to a new object dated now, so the
			// picker always receives a date.
			try {
				gtp = SerializableXml<CronArgsGrandTotalPeriode>.LoadFromXML(XML);
			} catch {
				gtp = new CronArgsGrandTotalPeriode();
				gtp.DateRef = DateTime.Now;
			}

			if(gtp == null) {
				gtp = new CronArgsGrandTotalPeriode();
				gtp.DateRef = DateTime.Now;
			}

			this.avDate1.Date = gtp.DateRef;
		}

		public void PostData(string NoProfil)
		{ 

		}

		public string SaveToString()
		{
			// Only DateRef is overwritten; any other fields read from the loaded XML are kept.
			gtp.DateRef = this.avDate1.Date;

			return gtp.ToXml();
		}
		#endregion

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Forms
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vTooltip1 = new VegaControl.VTooltip();
            this.vLabel1 = new VegaControl.VLabel();
            this.avDate1 = new ObnoTor.AvDate();
            this.SuspendLayout();
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.AutoGt = true;
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ImageIndex = 0;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.Width = 90;
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.AutoGt = true;
            this.browseColumnHeader1.AutoTrie = false;
            this.browseColumnHeader1.ChampSQL = "''";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.ColonneEdit = true;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.CAP;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.Width = 120;
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            this.vTooltip1.UseAnimation = true;
            // 
            // vLabel1
            // 
            this.vLabel1.Location = new System.Drawing.Point(3, 12);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(100, 21);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Date de clôture";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            // 
            // avDate1
            // 
            this.avDate1.BackColor = System.Drawing.SystemColors.Control;
            this.avDate1.DateMin = null;
            this.avDate1.Location = new System.Drawing.Point(131, 12);
            this.avDate1.Name = "avDate1";
            this.avDate1.Size = new System.Drawing.Size(101, 21);
            this.avDate1.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.avDate1, "");
            // 
            // ArgsGrandTotalPeriode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.avDate1);
            this.Controls.Add(this.vLabel1);
            this.Name = "ArgsGrandTotalPeriode";
            this.Size = new System.Drawing.Size(707, 700);
            this.vTooltip1.SetToolTip(this, "");
            this.ResumeLayout(false);

		}
		#endregion
		}
}
