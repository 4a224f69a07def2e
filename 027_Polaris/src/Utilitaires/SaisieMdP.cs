/*
 * A borderless password dialog that shows a profile's name and picture, warns when Caps Lock is
 * on, and leaves the typed text in mdp once the form has closed. The warning is set at
 * construction and refreshed on each key release in the form or the password box. Cancel empties
 * the box before the close, so mdp is then empty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ObnoTor;
using VegaControl;
using System.Runtime.InteropServices;

namespace Polaris.Utilitaires
{
	/// <summary>
	/// Fenêtre de saisie du mot de passe d'un profil.
	/// </summary>
	public class SaisieMdP : VForm
	{
        private VLabel label1;
        private VegaControl.VTextBox myPassword;
        private VegaControl.VPictureBox vPictureBox1;
        private System.ComponentModel.Container components;

        private VLabel vProfil;
        private VSeparator vSeparator1;

        private VegaControl.Templates.VButtonTemplate vButtonOK;
        private VegaControl.Templates.VButtonTemplate vButtonCancel;
        private VegaControl.VLabel vLabelCapsLock;

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        static extern short GetKeyState(int keyCode);

        public string Profil
        {
            get
            {
                // Returns the shown text in lower case, not the value given to the setter, which
                // was restyled.
                return vProfil.Text.ToLower();
            }
            set
            {
                vProfil.Text = TemplateObjet.API.FormatString.StylePrenom(value);
            }
        }

        public System.Drawing.Image ProfilImg
        {
            get
            {
                return  vPictureBox1.Image;
            }
            set
            {
                // The getter returns this processed image rather than the value that was assigned.
                vPictureBox1.Image = (System.Drawing.Image)LoadResources.LoadPack.RetailImg(value, 40);
            }
        }

        /// <summary>
        /// Stays empty until SaisieMdP_Closed copies the box's text into it.
        /// </summary>
        public string mdp = "";

		/// <summary>
		/// Constructeur
		/// </summary>
		public SaisieMdP()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

            // Sets the warning before the first key event, so Caps Lock already on is flagged at
            // once.
            UpdateCapsLock();

            Shown += SaisieMdP_Shown;
		}

        private void SaisieMdP_Shown(object sender, EventArgs e)
        {
            vButtonOK.Focus();
            // Runs after the OK focus, so the password box ends up holding the focus.
            myPassword.Focus();
        }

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

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
            this.myPassword = new VegaControl.VTextBox();
            this.label1 = new VLabel();
            this.vPictureBox1 = new VegaControl.VPictureBox();
            this.vProfil = new VLabel();
            this.vSeparator1 = new VSeparator();
            this.vButtonOK = new VegaControl.Templates.VButtonTemplate();
            this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
            this.vLabelCapsLock = new VegaControl.VLabel();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // myPassword
            // 
            this.myPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.myPassword.Font = new System.Drawing.Font("Wingdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.myPassword.ForceColor = false;
            this.myPassword.Location = new System.Drawing.Point(140, 69);
            this.myPassword.Name = "myPassword";
            this.myPassword.PasswordChar = '*';
            this.myPassword.Size = new System.Drawing.Size(185, 20);
            this.myPassword.SupportTransparency = false;
            this.myPassword.TabIndex = 3;
            this.myPassword.TextInterieur = "";
            this.vToolTip.SetToolTip(this.myPassword, "");
            this.myPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.myPassword_KeyUp);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label1.Location = new System.Drawing.Point(12, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(122, 32);
            this.label1.TabIndex = 2;
            this.label1.Text = "Veuillez saisir votre &mot de passe :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.label1, "");
            // 
            // vPictureBox1
            // 
            this.vPictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vPictureBox1.ImageFromIconPack = "PasswordProfil";
            this.vPictureBox1.Location = new System.Drawing.Point(261, 9);
            this.vPictureBox1.Name = "vPictureBox1";
            this.vPictureBox1.Size = new System.Drawing.Size(64, 42);
            this.vPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.vPictureBox1.TabIndex = 3;
            this.vPictureBox1.TabStop = false;
            this.vToolTip.SetToolTip(this.vPictureBox1, "");
            // 
            // vProfil
            // 
            this.vProfil.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vProfil.BackColor = System.Drawing.SystemColors.Control;
            this.vProfil.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vProfil.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vProfil.Location = new System.Drawing.Point(12, 9);
            this.vProfil.Name = "vProfil";
            this.vProfil.Size = new System.Drawing.Size(243, 42);
            this.vProfil.TabIndex = 0;
            this.vProfil.Text = "?";
            this.vProfil.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.vToolTip.SetToolTip(this.vProfil, "");
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(12, 53);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(313, 10);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vButtonOK
            // 
            this.vButtonOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.BasicAccept;
            this.vButtonOK.Location = new System.Drawing.Point(169, 94);
            this.vButtonOK.Name = "vButtonOK";
            this.vButtonOK.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vButtonOK, "Valide les modifications et ferme la fenêtre");
            this.vButtonOK.UseVisualStyleBackColor = true;
            // 
            // vButtonCancel
            // 
            this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.BasicCancel;
            this.vButtonCancel.Location = new System.Drawing.Point(250, 95);
            this.vButtonCancel.Name = "vButtonCancel";
            this.vButtonCancel.TabIndex = 6;
            this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
            this.vButtonCancel.UseVisualStyleBackColor = true;
            this.vButtonCancel.Click += new System.EventHandler(this.vButtonCancel_Click);
            // 
            // vLabelCapsLock
            // 
            this.vLabelCapsLock.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelCapsLock.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCapsLock.ColorFix = true;
            this.vLabelCapsLock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabelCapsLock.ForeColor = System.Drawing.Color.Crimson;
            this.vLabelCapsLock.Location = new System.Drawing.Point(9, 95);
            this.vLabelCapsLock.Name = "vLabelCapsLock";
            this.vLabelCapsLock.Size = new System.Drawing.Size(154, 30);
            this.vLabelCapsLock.TabIndex = 4;
            this.vLabelCapsLock.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vToolTip.SetToolTip(this.vLabelCapsLock, "");
            // 
            // SaisieMdP
            // 
            this.AcceptButton = this.vButtonOK;
            this.BarTitreActif = false;
            this.CancelButton = this.vButtonCancel;
            this.ClientSize = new System.Drawing.Size(337, 129);
            this.Controls.Add(this.vLabelCapsLock);
            this.Controls.Add(this.vButtonCancel);
            this.Controls.Add(this.vButtonOK);
            this.Controls.Add(this.vSeparator1);
            this.Controls.Add(this.vProfil);
            this.Controls.Add(this.myPassword);
            this.Controls.Add(this.vPictureBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MustBeHidden = false;
            this.Name = "SaisieMdP";
            this.Opacity = 0.9;
            this.SauvePos = false;
            this.Text = "SaisieMdP";
            this.vToolTip.SetToolTip(this, "");
            this.Closed += new System.EventHandler(this.SaisieMdP_Closed);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SaisieMdP_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            int epaisseur = 1;

            // With a 1-pixel pen, a rectangle of width W covers W+1 columns; for a width of 337 it
            // draws 336 and stays inside the client area.
            pevent.Graphics.DrawRectangle(new Pen(Color.Black, epaisseur), ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - epaisseur, ClientRectangle.Height - epaisseur);
        }

        private void SaisieMdP_Closed(object sender, EventArgs e)
        {
            mdp = myPassword.Text;
        }

        private void vButtonCancel_Click(object sender, EventArgs e)
        {
            // Escape also reaches this through CancelButton, so mdp is empty after any cancel.
            myPassword.Text = "";
        }

        private void SaisieMdP_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateCapsLock();
        }

        private void UpdateCapsLock()
        {
            // test CAPS
            if ((GetKeyState(0x14) & 0xffff) != 0)
            {
                // GetKeyState sets its low bit when the key is toggled and its high bit while it
                // is held, so either one shows the warning.
                vLabelCapsLock.Text = LoadResources.LoadPack.Translate("Attention, la touche Verr.Maj. est activée !");
            }
            else
            {
                vLabelCapsLock.Text = "";
            }
        }

        private void myPassword_KeyUp(object sender, KeyEventArgs e)
        {
            UpdateCapsLock();
        }
    }
}
