/*
 * A file path field: a text box holds the path, and a "?" button fills it from an open or save
 * dialog, picked by Mode, using the Filter and DefaultExt properties. Changes to the text and
 * every button click raise DataChanged, and the control's own Validated event is passed on as
 * DataValidated.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Win32;
using VegaControl;
using TemplateObjet;
using Parametre;
using LoadResources;

namespace AvTextBox
{
	/// <summary>
	/// Description résumée de AvChemin.
	/// </summary>
	public class AvFichier : VegaControl.VUserControl, VegaControl.IHotModifiableCtrl
	{
		#region Propriétés

		[CategoryAttribute("AvFichier"),
		BrowsableAttribute(true)]
		[DefaultValue("")]
		public string Filter
		{
			get
			{
				return _Filter;
			}
			set
			{
				_Filter = value;
			}
		}

		[CategoryAttribute("AvFichier"),
		BrowsableAttribute(true)]
		[DefaultValue("")]
		public string DefaultExt
		{
			get
			{
				return _DefaultExt;
			}
			set
			{
				_DefaultExt = value;
			}
		}
		[CategoryAttribute("AvFichier")]
		public enum AvFichierMode
		{
			Read,
			Write,
			/// <summary>
			/// OpenFile shares Read's value, so both select the open dialog; being 0, Read is also
			/// the default of _Mode.
			/// </summary>
			OpenFile = Read
		}
		private AvFichierMode _Mode;

		[CategoryAttribute("AvFichier"),
		BrowsableAttribute(true)]
		[DefaultValue(AvFichier.AvFichierMode.Read)]
		public AvFichierMode Mode
		{
			get
			{
				return _Mode;
			}
			set
			{
				_Mode = value;
			}
		}
		[CategoryAttribute("AvFichier")]
		public event System.EventHandler DataValidated;
		[CategoryAttribute("AvFichier")]
		[BrowsableAttribute(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Fichier
		{
			get
			{
				return vTextBoxRep.Text;
			}
			set
			{
				// Setting the path raises the text box's TextChanged and therefore DataChanged.
				vTextBoxRep.Text = value;
			}
		}

		#endregion
		#region Attributs

		private string _DefaultExt = "";
		private string _Filter = "";
		public System.Windows.Forms.OpenFileDialog openFileDialog;
		public System.Windows.Forms.SaveFileDialog saveFileDialog;
		private VegaControl.VButton vButtonSelect;
		private VegaControl.VTextBox vTextBoxRep;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion
		#region Constructeur
		public AvFichier()
		{
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();
		}

		#endregion
		#region Methodes

		#region événements
		private void vButtonSelect_Click(object sender, System.EventArgs e)
		{		
			// Filter and DefaultExt are copied in on every click, so changes to them apply to the
			// next dialog; a malformed Filter string makes the dialog's Filter setter throw
			// ArgumentException.
			if (_Mode == AvFichierMode.Read)
			{
				openFileDialog.DefaultExt = _DefaultExt;
				openFileDialog.Filter = _Filter;
				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					vTextBoxRep.Text = openFileDialog.FileName;
				}
			}
			else if (_Mode == AvFichierMode.Write)
			{
				saveFileDialog.DefaultExt = _DefaultExt;
				saveFileDialog.Filter = _Filter;
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					vTextBoxRep.Text = saveFileDialog.FileName;
				}
			}
			// Raised even when the dialog was cancelled or Mode holds neither value. After an
			// accepted choice, it follows the one already raised through TextChanged, so listeners
			// see two notifications.
			if (DataChanged != null)
				DataChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// Wired to the control's own Validated event in InitializeComponent rather than the text
		/// box's, so it fires when the whole control has been validated.
		/// </summary>
		private void vTextBoxRep_Validated(object sender, System.EventArgs e)
		{
			if (DataValidated != null)
				DataValidated(this, EventArgs.Empty);
		}

		#endregion

		#region Implémentation de IObjetDonnee
		public event System.EventHandler DataChanged;

		#region Implementation de  ISynchroObjetDonnee
		public void SelectToCorrect()
		{
			vTextBoxRep.Focus();
			// Focuses the text box and selects the whole path so it can be retyped at once.
			vTextBoxRep.SelectAll();
		}
		private void vTextBoxRep_TextChanged(object sender, System.EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, EventArgs.Empty);
		}
		#endregion
		
		#region Methodes de IObjetDonnee

		public void OnDataChanged() 
		{
			if (DataChanged != null)
				DataChanged(this,EventArgs.Empty);
		}
		#endregion
		#endregion

		#region Implementation locale de IDisposable
		/// <summary>
		/// Libérer les ressources utilisées.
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
		#endregion
		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.vTextBoxRep = new VegaControl.VTextBox();
			this.vButtonSelect = new VegaControl.VButton();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// vTextBoxRep
			// 
			this.vTextBoxRep.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxRep.ForceColor = false;
			this.vTextBoxRep.Location = new System.Drawing.Point(0, 0);
			this.vTextBoxRep.Name = "vTextBoxRep";
			this.vTextBoxRep.Size = new System.Drawing.Size(181, 20);
			this.vTextBoxRep.SupportTransparency = false;
			this.vTextBoxRep.TabIndex = 0;
			this.vTextBoxRep.TextInterieur = "";
			this.vTextBoxRep.TextChanged += new System.EventHandler(this.vTextBoxRep_TextChanged);
			// 
			// vButtonSelect
			// 
			this.vButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonSelect.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
			this.vButtonSelect.IconSize = 32;
			this.vButtonSelect.ImageFromIconPack = null;
			this.vButtonSelect.Location = new System.Drawing.Point(187, 0);
			this.vButtonSelect.MultiLineLabel = true;
			this.vButtonSelect.Name = "vButtonSelect";
			this.vButtonSelect.Size = new System.Drawing.Size(20, 21);
			this.vButtonSelect.TabIndex = 1;
			this.vButtonSelect.Text = "?";
			this.vButtonSelect.UseVisualStyleBackColor = true;
			this.vButtonSelect.Click += new System.EventHandler(this.vButtonSelect_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.RestoreDirectory = true;
			this.openFileDialog.Title = "Sélectionnez un fichier";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.RestoreDirectory = true;
			this.saveFileDialog.Title = "Préciser le nom du fichier à sauver";
			// 
			// AvFichier
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.vButtonSelect);
			this.Controls.Add(this.vTextBoxRep);
			this.MinimumSize = new System.Drawing.Size(0, 22);
			this.Name = "AvFichier";
			this.Size = new System.Drawing.Size(207, 22);
			this.Validated += new System.EventHandler(this.vTextBoxRep_Validated);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
