/*
 * A compact color picker. A read-only swatch box shows the current color and a label names it. The
 * "?" button opens either the standard Windows color dialog or a SelecteCouleur window, depending
 * on FenetreWindow, and a second button reverts to DefaultColor. Every path that picks a color
 * ends in the Color setter. That setter updates the swatch, the dialog's start color, the default
 * button's enabled state and the label, then raises DataChanged. CalculSize lays the four child
 * controls out from the control's size and runs again on every resize.
 */
using System;
using System.Windows.Forms;
using VegaControl;
using System.ComponentModel;
using TemplateObjet;

namespace AvTextBox
{
	/// <summary>
	/// Description résumée de AvCouleurs.
	/// </summary>
	public class AvCouleurs : VegaControl.VUserControl, VegaControl.IHotModifiableCtrl
	{
		#region Proprietes


		/// <summary>
		/// Evénement produit lors du changement de la sélection
		/// </summary>
		[System.ComponentModel.Description("Evénement produit lors du changement de la sélection")]
		[CategoryAttribute("Polaris Event"),
		BrowsableAttribute(true)]
		public event System.EventHandler DataChanged;
		/// <summary>
		/// Retourne ou définit si l'ouverture de la fenêtre de sélection et celle par défaut lors du clic sur le ?
		/// </summary>
		[
		System.ComponentModel.Description("Retourne ou définit si l'ouverture de la fenêtre de sélection et celle par défaut lors du clic sur le ?"),
		Category("Comportement"),
		Browsable(true),
		DefaultValue(false)
		]
		public bool FenetreWindow
		{
			get
			{
				return fenetreWindow;
			}
			set
			{
				fenetreWindow = value;
			}
		}

		/// <summary>
		/// Retourne ou définit la couleur par défaut sélectionné
		/// </summary>
		[
		System.ComponentModel.Description("Retourne ou définit la couleur par défaut sélectionné"),
		Category("Couleur"),
		Browsable(true)
		]
		public System.Drawing.Color DefaultColor
		{
			get { return defaultColor; }
			set 
			{ 
				// The default button is enabled only when a default exists and differs from the
				// shown color. For example, default Red while the swatch is White enables it, and
				// clicking it sets Red, which disables it again.
				defaultColor = value;
				if (defaultColor == System.Drawing.Color.Empty || vPanel.BackColor == defaultColor) 
				{
					this.vDefault.Enabled = false;
				} 
				else 
				{
					this.vDefault.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Retourne ou définit la couleur sélectionné
		/// </summary>
		[
		System.ComponentModel.Description("Retourne ou définit la couleur sélectionné"),
		Category("Couleur"),
		Browsable(true)
		]
		public System.Drawing.Color Color 
		{
			set 
			{ 
				// Storing the value in colorDialog1 makes the Windows dialog open on the current
				// color, and the swatch's BackColor is what the getter returns.
				colorDialog1.Color = value;
				vPanel.BackColor = value; 
				if (defaultColor == System.Drawing.Color.Empty || vPanel.BackColor == defaultColor) 
				{
					this.vDefault.Enabled = false;
				} 
				else 
				{
					this.vDefault.Enabled = true;
				}
				// ToKnownColor returns 0 for colors that are not named ones, such as those built
				// from ARGB values, so only named colors get a translated name.
				if (value.ToKnownColor() != 0)
				{
					vLabel.Text = SelecteCouleur.ConvertLangueCouleur(value.ToKnownColor().ToString());
				}
				else
				{
					// For an unnamed color the label shows its components, each prefix replaced by
					// its translation. For example, "Color [A=255, R=10, G=20, B=30]" becomes
					// "A=255, R=10, G=20, B=30", and the green prefix is looked up under the key
					// "V=".
					string val = value.ToString().Replace("Color [", "");
					val = val.Replace("]", "");
					val = val.Replace("A=", LoadResources.LoadPack.Translate("A="));
					val = val.Replace("B=", LoadResources.LoadPack.Translate("B="));
					val = val.Replace("R=", LoadResources.LoadPack.Translate("R="));
					val = val.Replace("G=", LoadResources.LoadPack.Translate("V="));
					vLabel.Text = val;
				}
				// Raised on every assignment, even when the color is unchanged.
				if (DataChanged != null)
					DataChanged(this,EventArgs.Empty);
			}
			get { return vPanel.BackColor; }
		}

		#endregion


		#region Attributs

		private bool fenetreWindow = false;
		private System.Drawing.Color defaultColor = System.Drawing.Color.Empty;
		private System.Windows.Forms.ColorDialog colorDialog1;
		public VegaControl.VButton vSelect;
		private VegaControl.VLabel vLabel;
		public  VegaControl.VButton vDefault;
		public VegaControl.VTextBox vPanel;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructeurs

		public AvCouleurs()
		{
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();

			CalculSize();

		}

		#endregion

		#region Destructeurs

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
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.vSelect = new VegaControl.VButton();
			this.vDefault = new VegaControl.VButton();
			this.vPanel = new VegaControl.VTextBox();
			this.vLabel = new VegaControl.VLabel();
			this.SuspendLayout();
			// 
			// colorDialog1
			// 
			this.colorDialog1.AnyColor = true;
			this.colorDialog1.Color = System.Drawing.SystemColors.WindowText;
			this.colorDialog1.FullOpen = true;
			this.colorDialog1.SolidColorOnly = true;
			// 
			// vSelect
			// 
			this.vSelect.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.vSelect.IconSize = 32;
			this.vSelect.ImageFromIconPack = null;
			this.vSelect.Location = new System.Drawing.Point(104, 3);
			this.vSelect.MultiLineLabel = true;
			this.vSelect.Name = "vSelect";
			this.vSelect.Size = new System.Drawing.Size(20, 20);
			this.vSelect.TabIndex = 0;
			this.vSelect.TabStop = false;
			this.vSelect.Text = "?";
			this.vSelect.Click += new System.EventHandler(this.vSelect_Click);
			this.vSelect.KeyUp += new System.Windows.Forms.KeyEventHandler(this.vSelect_KeyUp);
			// 
			// vDefault
			// 
			this.vDefault.Enabled = false;
			this.vDefault.IconSize = 32;
			this.vDefault.ImageFromIconPack = "defaulticon";
			this.vDefault.Location = new System.Drawing.Point(126, 3);
			this.vDefault.MultiLineLabel = true;
			this.vDefault.Name = "vDefault";
			this.vDefault.Size = new System.Drawing.Size(22, 20);
			this.vDefault.TabIndex = 2;
			this.vDefault.TabStop = false;
			this.vDefault.Click += new System.EventHandler(this.vDefault_Click);
			// 
			// vPanel
			// 
			this.vPanel.BackColor = System.Drawing.Color.White;
			this.vPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.vPanel.Cursor = System.Windows.Forms.Cursors.Default;
			this.vPanel.Location = new System.Drawing.Point(2, 3);
			this.vPanel.MaxLength = 0;
			this.vPanel.Name = "vPanel";
			this.vPanel.ReadOnly = true;
			this.vPanel.Size = new System.Drawing.Size(44, 20);
			this.vPanel.SupportTransparency = true;
			this.vPanel.TabIndex = 4;
			this.vPanel.WordWrap = false;
			// 
			// vLabel
			// 
			this.vLabel.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel.Location = new System.Drawing.Point(52, 7);
			this.vLabel.Name = "vLabel";
			this.vLabel.Size = new System.Drawing.Size(35, 13);
			this.vLabel.TabIndex = 5;
			this.vLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// AvCouleurs
			// 
			this.Controls.Add(this.vLabel);
			this.Controls.Add(this.vPanel);
			this.Controls.Add(this.vDefault);
			this.Controls.Add(this.vSelect);
			this.Name = "AvCouleurs";
			this.Size = new System.Drawing.Size(157, 25);
			this.SizeChanged += new System.EventHandler(this.AvCouleurs_SizeChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		#region Evenements

		/// <summary>
		/// Evenement déclenché sur le click du bouton
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vSelect_Click(object sender, System.EventArgs e)
		{
			if (fenetreWindow)
			{
				// The dialog result is not checked here. On cancel, colorDialog1.Color still holds
				// the value the Color setter last stored, so the color is reassigned unchanged but
				// DataChanged still fires.
				colorDialog1.ShowDialog(((VButton)sender).FindForm());
				this.Color = colorDialog1.Color;
				vPanel.Focus();
			}
			else
			{
				// The SelecteCouleur window starts on the current color, and the choice is applied
				// in Fcouleur_Closed only when it closes with OK.
				SelecteCouleur fcouleur = new SelecteCouleur();
				fcouleur.Owner = this.FindForm();
				fcouleur.Closed += new System.EventHandler(this.Fcouleur_Closed);
				fcouleur.ColorSelect = this.Color;
				fcouleur.ShowOwned();
			}
		}

/// <summary>
/// Calcul les tailles des controls.
/// </summary>
		private void CalculSize()
		{
			this.SuspendLayout();
			vLabel.Top = 0;
			vPanel.Left = 0;
			vPanel.Top = 1;
			
			vSelect.Top = 0;

			vDefault.Top = 0;
			// All sizes derive from the height. At 157 by 25, both buttons are 25 wide and the
			// swatch is 50 by 22. The label starts at 51 and is 157-25-3-25-50 = 54 wide, the "?"
			// button starts at 106 and the default button at 132, ending at the right edge.
			vDefault.Height = this.Height;
			vPanel.Height = this.Height - 3;
			vLabel.Height = this.Height;

			vDefault.Width = this.Height;
			vSelect.Width = this.Height;
			vSelect.Height = this.Height;
			vPanel.Width = this.Height * 2;
			vLabel.Left = vPanel.Width + 1;
			vLabel.Width = this.Width - vSelect.Width - 3 - vDefault.Width-vPanel.Width;
			vSelect.Left = vLabel.Left + vLabel.Width + 1;
			vDefault.Left = vSelect.Left + vSelect.Width + 1;
			this.ResumeLayout();
		}

/// <summary>
/// Evenement déclenché lors du redimensionnement du controle : recalcule la disposition
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
		private void AvCouleurs_SizeChanged(object sender, System.EventArgs e)
		{
			CalculSize();
		}

		private void vDefault_Click(object sender, System.EventArgs e)
		{
			this.Color = defaultColor;
		}

		private void vSelect_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F3)
			{
				// F3 while the "?" button has focus acts like clicking it.
				vSelect.PerformClick();
			}
		}

		private void Fcouleur_Closed(object sender, System.EventArgs e)
		{
			if (((SelecteCouleur)sender).DialogResult == DialogResult.OK)
			{
				Color = ((SelecteCouleur)sender).ColorSelect;
			}
			// Focus returns to the swatch whether the choice was accepted or not.
			vPanel.Focus();
		}
		#endregion

		/// <summary>
		/// Interface ISynchroObjetDonnee
		/// </summary>
		#region Interface ISynchroObjetDonnee

		public void SelectToCorrect()
		{
		}
		#endregion

		/// <summary>
		/// Lets outside code raise DataChanged with this control as sender without changing the
		/// color.
		/// </summary>
		public void OnDataChanged() 
		{
			if (DataChanged != null)
				DataChanged(this,EventArgs.Empty);
		}
	}
}
