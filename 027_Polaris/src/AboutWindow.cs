/*
 * Shows an about dialog drawn over a splash image, with version and publisher text filled in by
 * the constructor and a hidden contributors list that Ctrl+D reveals. When the form is first
 * shown, it runs an update check through a DesignProgress.Traitment. The work handler only fetches
 * the update information. The completion handler reads that result, stores the update parameters
 * and target version in fields, and picks the status message. Depending on the licence rights and
 * the version gap, it reveals the update button and wires it either to a changelog page or to an
 * UpdateWindow that kills this dialog once the update window's parent reactivates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Polaris.Utilitaires;
using VegaControl;
using LienSGBDM;
using RepDaemon.Utilitaires;
using LoadResources;
using RepDaemon;
using RepGestionBase;
using PlugIns;
using RepClient;

namespace Polaris
{
	public class AboutWindow : ObnoTor.VForm
	{
		/// <summary>
		/// Stays null when loading "splash" fails, and OnPaintBackground then clears to white
		/// instead.
		/// </summary>
		Image _SplashImg;
		/// <summary>
		/// Set only by the update check's completion handler, which may also rewrite its DateWanted
		/// before it is handed to UpdateWindow.
		/// </summary>
		private DalvaFen.ParamMajPolaris _ParamMaj;
		private System.ComponentModel.IContainer components;
		private VLabel labelEditor;
		private VLinkLabel labelVersion;
		private VLabel labelThx;
		private VLabel labelThxList;
		private VLabel labelDevs;
		private VLabel vLabelMAJ;
		private VButton vButtonUpdate;
		/// <summary>
		/// Empty until the update check reports a version; it is then used as the changelog "to"
		/// argument and as the UpdateWindow target.
		/// </summary>
		private string _VersionToInstall = "";

		public AboutWindow()
		{
			InitializeComponent();

			try
			{
				// Any load failure is swallowed so the dialog still opens, just without its
				// background image.
				_SplashImg = LoadPack.GetImage("splash");
			}
			catch
			{ }

			labelEditor.Text = LoadPack.StringFormat("{0} est développé, édité par la société {1} et distribué par Distributeur Exemple. Tous droits réservés, {2}.",
					LoadPack.ProductName, LoadPack.PublisherName, DateTime.Now.Year);
			labelVersion.Text = LoadPack.StringFormat("Version {0} {1} Certificat {2}{3}", LoadPack.ProductVersionToString(),
					LoadPack.Beta ? "RC" : "", LoadPack.Categorie, LoadPack.Certificat);

			// Entries ending with ':' start a section header followed by an indented line, and
			// other entries are joined with ", " inside the current section. For example, "Dev:",
			// "A", "B", "Test:", "C" yields "\nDev:\n            A, B\n\nTest:\n            C.",
			// where cpt adds the blank line only after a non-empty section.
			System.Text.StringBuilder list = new System.Text.StringBuilder();
			int cpt = 0;
			foreach (string s in SplashWindow.GetIntervenants())
			{
				if (s[s.Length - 1] == ':')
				{
					list.Append("\n");
					if (cpt != 0)
					{
						list.Append("\n");
					}
					cpt = 0;
					list.Append(s);
					list.Append("\n            ");
				}
				else
				{
					if (cpt != 0)
					{
						list.Append(", ");
					}
					cpt++;
					list.Append(s);
				}
			}
			list.Append(".");
			// Kept hidden until Ctrl+D is pressed, which ProcessCmdKey handles.
			labelDevs.Visible = false;
			labelDevs.Text = list.ToString();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (_SplashImg != null)
			{
				e.Graphics.DrawImage(_SplashImg, new Point(0, 0));
			}
			else
			{
				e.Graphics.Clear(Color.White);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Width-1 and Height-1 keep the one-pixel border's right and bottom edges inside the
			// drawable area.
			e.Graphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, Width - 1, Height - 1));
		}

		private void vButtonTemplate1_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == (Keys.D | Keys.Control))
			{
				labelDevs.Visible = true;
			}
			// The key still goes to the base handler, so Ctrl+D does not swallow other shortcut
			// processing.
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void vButtonUpdate_ClickNews(object sender, EventArgs e)
		{
			// Opens the changelog covering the range from the running version to the version found
			// by the update check.
			System.Diagnostics.Process.Start("https://updates.vendor.example/licence-validation/changelog.php?from=" + LoadPack.ProductVersion.ToString() + "&to=" + _VersionToInstall);
		}

		private void vButtonUpdate_ClickToUpdate(object sender, EventArgs e)
		{
			UpdateWindow w = new Polaris.Utilitaires.UpdateWindow(_VersionToInstall, _ParamMaj);
			w.ShowOwned(ObnoTor.WindowsManager.Manager.MainWindow);
			// Attached after ShowOwned, so this dialog is killed when the update window's parent
			// is reactivated.
			w.ApresParentReactive += (s, f) => { Kill(); };
		}

		private void AboutWindow_Shown(object sender, EventArgs e)
		{
			/// <summary>
			/// informations mises à jour recupérés par gestion mise à jour
			/// </summary>
			RepDaemon.Utilitaires.GestionMiseAJour.InfoMiseAJour infomiseajour;
			/// <summary>
			/// outil de gestion de la mise à jour
			/// </summary>
			RepDaemon.Utilitaires.GestionMiseAJour gestionmiseajour;

			vLabelMAJ.Text = LoadPack.Translate("Vérification des mises à jour...");
			DesignProgress.Traitment t = new DesignProgress.Traitment();
			infomiseajour = new RepDaemon.Utilitaires.GestionMiseAJour.InfoMiseAJour();
			gestionmiseajour = new RepDaemon.Utilitaires.GestionMiseAJour();
			// The fetched result replaces the infomiseajour captured by both lambdas, which is how
			// the completion handler sees it.
			t.TraitmentProc += (DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats) =>
			{
				/// récupération des informations
				infomiseajour = gestionmiseajour.IsMiseAjour(new LienSGBDM.ContexteFrontEnd(Source));
			};
			t.TraitmentComplete += (DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled) =>
			{
				// ExceptionHandled is set to true to tell the Traitment that this error was dealt
				// with here, after showing the failure text.
				if (Error != null)
				{
					vLabelMAJ.Text = LoadPack.Translate("Impossible d'obtenir les informations de mise à jour !");
					ExceptionHandled = true;
					return;
				}

				_ParamMaj = infomiseajour.ParamMajPolaris;

				/// agencement des informations récupérées lors de l'action de traitement

				if (!infomiseajour.IsMajExiste)
				{
					vLabelMAJ.Text = LoadPack.Translate("Polaris est à jour");
					return;
				}

				// Without the UPDATE right, the user is only told to contact the administrator,
				// and the button stays hidden.
				if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.UPDATE))
				{
					vLabelMAJ.Text = LoadPack.Translate("Une mise à jour est disponible, contactez l'administrateur pour l'installer");
					return;
				}

				if (infomiseajour.NextVersion != null) // une màj existe
				{
					_VersionToInstall = infomiseajour.VersionToInstall;
					// A next major number above the licence release counts as a major upgrade.
					// With release 5 and next version 6.x, the button becomes "Nouveautés" and
					// opens the changelog instead of installing.
					if (infomiseajour.NextVersion.Major > LienSGBDM.SGBDM.Replicateur.CurrentLicence.ReleaseInt) // mise à jour majeure
					{
						vLabelMAJ.Text = LoadPack.Translate("Une mise à jour est disponible, contactez votre revendeur pour l'installer");

						vButtonUpdate.Click += vButtonUpdate_ClickNews;
						vButtonUpdate.Visible = true;
						vButtonUpdate.Text = LoadPack.Translate("Nouveautés");
						return;
					}
					else
					{
						string msgUpdateAvailable = LoadPack.StringFormat("Une mise à jour est disponible ({0})", LoadPack.VersionToString(infomiseajour.NextVersion));
						if (infomiseajour.WantedVer != null) // update prévue
						{
							// A missing date is treated as MaxValue, the same as a cancelled
							// update, before the checks below.
							if (!_ParamMaj.DateWanted.HasValue)
							{
								_ParamMaj.DateWanted = DateTime.MaxValue; // à jour le paramètre s'il est vide
							}

							// MinValue with a wanted version above the running one means the
							// update is in progress. MaxValue means it was cancelled, and it is
							// reported as ignored only when VersionToInstall equals the cancelled
							// VersionWanted. Any other date with a newer wanted version is shown
							// as scheduled.
							if (_ParamMaj.DateWanted == DateTime.MinValue && infomiseajour.WantedVer > LoadPack.ProductVersion) // en cours
							{
								vLabelMAJ.Text = LoadPack.StringFormat("La mise à jour à la version {0} est en cours...", LoadPack.VersionToString(infomiseajour.WantedVer));
							}
							else if (_ParamMaj.DateWanted == DateTime.MaxValue)	// update annulée
							{
								if (infomiseajour.VersionToInstall == _ParamMaj.VersionWanted)
								{
									vLabelMAJ.Text = LoadPack.Translate("Une mise à jour est disponible, mais elle a été ignorée");
								}
								else
								{
									vLabelMAJ.Text = msgUpdateAvailable;
								}
							}
							else if (_ParamMaj.DateWanted != DateTime.MaxValue && infomiseajour.WantedVer > LoadPack.ProductVersion)
							{
								// update planifiée
								vLabelMAJ.Text = LoadPack.StringFormat("Une mise à jour à été planifiée le {0}", DateTime.SpecifyKind(_ParamMaj.DateWanted.Value, DateTimeKind.Utc).ToLocalTime().ToString("dd/MM/yyyy à HH:mm"));
							}
							else
							{
								vLabelMAJ.Text = msgUpdateAvailable;
							}
						}
						else
						{
							vLabelMAJ.Text = msgUpdateAvailable;
						}
						// The button keeps its designer caption and opens UpdateWindow when
						// clicked.
						vButtonUpdate.Visible = true;
						vButtonUpdate.Click += vButtonUpdate_ClickToUpdate;
						return;
					}
				}
				// Reached only when an update exists and the rights allow it, but NextVersion is
				// null.
				vLabelMAJ.Text = LoadPack.Translate("Erreur lors de l'obtention des informations de mise à jour !");
			};
			// Starts the check with this form as the owner of its progress handling.
			t.BeginExecute(this);
		}

		private void labelVersion_Click(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://ftp.vendor.example/polaris/CERTIF_5250054-5.pdf");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelEditor = new VegaControl.VLabel();
			this.labelVersion = new VegaControl.VLinkLabel();
			this.labelThx = new VegaControl.VLabel();
			this.labelThxList = new VegaControl.VLabel();
			this.labelDevs = new VegaControl.VLabel();
			this.vButtonUpdate = new VegaControl.VButton();
			this.vLabelMAJ = new VegaControl.VLabel();
			this.SuspendLayout();
			// 
			// labelEditor
			// 
			this.labelEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelEditor.BackColor = System.Drawing.Color.Transparent;
			this.labelEditor.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelEditor.Location = new System.Drawing.Point(12, 363);
			this.labelEditor.Name = "labelEditor";
			this.labelEditor.Size = new System.Drawing.Size(396, 30);
			this.labelEditor.TabIndex = 5;
			this.labelEditor.Text = "-";
			this.vToolTip.SetToolTip(this.labelEditor, "");
			// 
			// labelVersion
			// 
			this.labelVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelVersion.BackColor = System.Drawing.Color.Transparent;
			this.labelVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelVersion.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelVersion.Location = new System.Drawing.Point(17, 76);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(285, 25);
			this.labelVersion.TabIndex = 4;
			this.labelVersion.TabStop = true;
			this.labelVersion.Text = "5.01.0.00000";
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.labelVersion, "Cliquez ici pour télécharger le Certificat");
			this.labelVersion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelVersion_Click);
			// 
			// labelThx
			// 
			this.labelThx.BackColor = System.Drawing.Color.Transparent;
			this.labelThx.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelThx.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelThx.Location = new System.Drawing.Point(12, 9);
			this.labelThx.Name = "labelThx";
			this.labelThx.Size = new System.Drawing.Size(258, 29);
			this.labelThx.TabIndex = 2;
			this.labelThx.Text = "Nous utilisons les implémentations libres ou assimilées de technologies suivantes :";
			this.vToolTip.SetToolTip(this.labelThx, "");
			// 
			// labelThxList
			// 
			this.labelThxList.BackColor = System.Drawing.Color.Transparent;
			this.labelThxList.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelThxList.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelThxList.Location = new System.Drawing.Point(30, 38);
			this.labelThxList.Name = "labelThxList";
			this.labelThxList.Size = new System.Drawing.Size(240, 28);
			this.labelThxList.TabIndex = 3;
			this.labelThxList.Text = "PostgreSQL, NpgSQL, Tao/OpenGL, PDFReport, SharpZipLib, TortoiseSVN, Gimp,  Mono,  SSH.NET";
			this.vToolTip.SetToolTip(this.labelThxList, "");
			// 
			// labelDevs
			// 
			this.labelDevs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelDevs.BackColor = System.Drawing.Color.Transparent;
			this.labelDevs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDevs.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelDevs.Location = new System.Drawing.Point(319, 9);
			this.labelDevs.Name = "labelDevs";
			this.labelDevs.Size = new System.Drawing.Size(309, 149);
			this.labelDevs.TabIndex = 7;
			this.vToolTip.SetToolTip(this.labelDevs, "");
			// 
			// vButtonUpdate
			// 
			this.vButtonUpdate.IconSize = 32;
			this.vButtonUpdate.ImageFromIconPack = null;
			this.vButtonUpdate.Location = new System.Drawing.Point(208, 104);
			this.vButtonUpdate.MultiLineLabel = true;
			this.vButtonUpdate.Name = "vButtonUpdate";
			this.vButtonUpdate.Size = new System.Drawing.Size(86, 23);
			this.vButtonUpdate.TabIndex = 1;
			this.vButtonUpdate.Text = "Mettre à jour...";
			this.vToolTip.SetToolTip(this.vButtonUpdate, "");
			this.vButtonUpdate.UseVisualStyleBackColor = true;
			this.vButtonUpdate.Visible = false;
			// 
			// vLabelMAJ
			// 
			this.vLabelMAJ.BackColor = System.Drawing.Color.Transparent;
			this.vLabelMAJ.Location = new System.Drawing.Point(17, 104);
			this.vLabelMAJ.Name = "vLabelMAJ";
			this.vLabelMAJ.Size = new System.Drawing.Size(187, 54);
			this.vLabelMAJ.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vLabelMAJ, "");
			// 
			// AboutWindow
			// 
			this.AuthorizePlugin = false;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(640, 400);
			this.Controls.Add(this.vButtonUpdate);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.vLabelMAJ);
			this.Controls.Add(this.labelDevs);
			this.Controls.Add(this.labelThxList);
			this.Controls.Add(this.labelThx);
			this.Controls.Add(this.labelEditor);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutWindow";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "A propos du logiciel...";
			this.vToolTip.SetToolTip(this, "");
			this.Shown += new System.EventHandler(this.AboutWindow_Shown);
			this.ResumeLayout(false);
		}
	}
}
