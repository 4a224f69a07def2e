/*
 * Dialog that replaces the replicated database with a chosen .polaris.sav file. When shown, it
 * closes itself unless the current replication service is the master. Valider checks the file,
 * then opens a DemandePW for the RESTORE_PDM right. Once that returns OK and the user confirms the
 * warning, a background Traitment uploads the file to the replication service and sends it a
 * restore command. The form closes when that run ends without error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using AvTextBox;
using DesignProgress;
using logger;
using LoadResources;
using LienSGBDM;
using IOLicence;
using RepClient;
using RepGestionBase;
using RepMetier.MsgLog;
using TemplateObjet;
using VegaControl;
using VegaControl.Templates;

namespace Polaris.Utilitaires
{
	public class RestoreBDD : VForm
	{
		private System.ComponentModel.IContainer components;
		private VExplainations vExplainations1;
		private VGroupBox vGroupBox1;
		private VButtonTemplate vButtonTemplateCancel;
		private VButtonTemplate vButtonTemplateOK;
		private VSeparator vSeparator1;
		private VLabel vLabel1;
		private VPictureBox vPictureBox1;
		private AvFichier avFichier1;

		public RestoreBDD()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Shown += RestoreBDD_Shown;
		}

		/// <summary>
		/// Runs once the form is displayed. On a non-master service it logs the error and closes,
		/// so no restore can be started from there.
		/// </summary>
		private void RestoreBDD_Shown(object sender, EventArgs e)
		{
			RepClient.RepStream Rep = SGBDM.Replicateur;
            if (!Rep.CurrentService.IsMasterRep )
			{
				ULog.AppLog.Error(new FENBEZO_Exception(33554605));
                Close();
			}
		}

		private void vButtonTemplateCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Case-insensitive suffix test: "Base.POLARIS.SAV" passes, "base.sav" fails.
		/// </summary>
		private bool CheckFile(string PathFileName)
		{
			if (!PathFileName.ToLower().EndsWith(".polaris.sav")) return false;
			return true;

		}

		private void vButtonTemplateOK_Click(object sender, EventArgs e)
		{
			// An empty or missing path and a wrong extension each attach a VCtrlHotSpot to the
			// file field with its own message number and stop here, before any rights request.
			if (avFichier1.Fichier == "" || !File.Exists(avFichier1.Fichier))
			{
				VCtrlHotSpot h1 = new VCtrlHotSpot(avFichier1, 150994945);
				return;
			}
			if (!CheckFile(avFichier1.Fichier))
			{
				VCtrlHotSpot h1 = new VCtrlHotSpot(avFichier1, 150994993);
				return;				
			}

			// The rights request is built for the current user, with the name lowercased, and the
			// user's profile number. The list holds one QDroit pairing RESTORE_PDM with
			// CSTRights.AUCUN.
			UMsgLogCSTRights Msglog = new UMsgLogCSTRights(ULog.AppLog, SGBDM.Replicateur.CurrentUser.Name.ToLower(), CSTRights.RESTORE_PDM,
			                                               SGBDM.Replicateur.CurrentUser.No_Profil);
			List<QDroit> Droits = new List<QDroit>();
			Droits.Add(new QDroit(Msglog.CSTRights,CSTRights.AUCUN));
			DemandePW Dmpw = new DemandePW(new ContexteFrontEnd(new Traitment()), Msglog, Droits);
			// The path travels on Dmpw.Tag; it is read back inside the upload step and copied to
			// ContextData.
			Dmpw.Tag = avFichier1.Fichier;
			// Attached before ShowOwned, so it is in place when the dialog ends. A result other
			// than OK, or No on the warning, closes this form without restoring.
			Dmpw.ApresParentReactive += (sender2, e2) =>
			                            {
			                            	if (Dmpw.DialogResult == DialogResult.OK)
			                            	{
			                            		if (MessageBox.Show(LoadResources.LoadPack.Translate("Vous êtes sur le point de détruire l'intégralité de vos données sur tous les postes pour les remplacer par celles que vous souhaitez restaurer.\nCette opération est irréversible.\nEst-ce bien ce que vous souhaitez ?"),
		                            		    LoadResources.LoadPack.Translate("Attention"),
		                            		    MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
			                            		{
					                            	Traitment t = new Traitment();
					                            	// Two progress steps: first sending the file, then
					                            	// the service deploying the restore.
					                            	t.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Envoi du fichier de restauration au service de réplication"), LoadResources.LoadPack.Translate("Le fichier de restauration est envoyé au service de réplication pour que ce dernier déploie la mise à jour..."), true));
					                            	t.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Déploiement de la restauration"), LoadResources.LoadPack.Translate("Le service de réplication installe la base de restauration"), false));

					                            	t.TraitmentProc += (Traitment Source, ProgressStats Stats) =>
					                            	                   {
					                            	                   	RepStream replicateur = SGBDM.Replicateur;

							                            				// Ceci n'a rien à voir avec le Raise, il s'agit d'éviter que l'on ferme un
						                            					// serveur pendant un transfert.
					                            	                   	Source.CancelableEnterMonitor(replicateur.ShouldSuspendIdleCheckMutex);
					                            	                   	try
					                            	                   	{
					                            	                   		// Incremented only after the mutex is held, and
					                            	                   		// decremented in the finally below. Entering the
					                            	                   		// monitor sits outside the try, so a failed or
					                            	                   		// cancelled wait never reaches Monitor.Exit.
					                            	                   		replicateur.ShouldSuspendIdleCheckCounter++;
					                            	                   		
							                            				// Envoi du fichier
							                            				string UploadedFile = replicateur.UploadFile(Source, Dmpw.Tag as string, null, true, 10);

							                            				try
							                            				{
							                            					// Restauration
							                            					RepMessage Answer = SGBDM.Replicateur.Send(Source, "restore " + UploadedFile);
							                            					// Any answer code other than OK becomes a
							                            					// RepException, which lands in the catch below.
							                            					if (Answer.AnswerCode != RepMessage.CmdAnswerCode.OK) throw new RepException(Answer);
							                            				}
							                            				catch (Exception)
							                            				{
							                            					// En cas d'erreur, on supprime le fichier uploadé
							                            					replicateur.DeleteFile(Source, UploadedFile);
							                            					// Rethrown after the uploaded file is deleted, so
							                            					// the failure still propagates out of the step.
							                            					throw;
							                            				}
					                            	                   	}
					                            	                   	finally
					                            	                   	{
					                            	                   		replicateur.ShouldSuspendIdleCheckCounter--;
					                            	                   		Monitor.Exit(replicateur.ShouldSuspendIdleCheckMutex);
					                            	                   	}
					                            	                   };
					                            	                   t.TraitmentComplete += Restauration_TraitmentComplete;
					                            	                   Traitment MonTraitment = t;
					                            	MonTraitment.ContextData = Dmpw.Tag;
					                            				MonTraitment.BeginExecute(this);
			                            		}
			                            		else
			                            			Close();
			                            	}
			                            	else
			                            		Close();
			                            };

			// Shows the rights dialog owned by this form. All further work happens in the
			// ApresParentReactive handler above.
			Dmpw.ShowOwned(this);
		}

		/// <summary>
		/// Closes the form only when the run ended without an error; otherwise the form stays open
		/// and ExceptionHandled is left as received.
		/// </summary>
		private void sauvegarde_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null)
			{
				Close();
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only on an explicit dispose, then lets VForm release
			// its own resources.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.vExplainations1 = new VegaControl.Templates.VExplainations();
			this.vGroupBox1 = new VegaControl.VGroupBox();
			this.avFichier1 = new AvTextBox.AvFichier();
			this.vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
			this.vButtonTemplateOK = new VegaControl.Templates.VButtonTemplate();
			this.vSeparator1 = new VegaControl.VSeparator();
			this.vLabel1 = new VegaControl.VLabel();
			this.vPictureBox1 = new VegaControl.VPictureBox();
			this.vGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// vExplainations1
			// 
			this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations1.ColorFix = true;
			this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations1.Image = null;
			this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations1.Location = new System.Drawing.Point(81, 9);
			this.vExplainations1.Name = "vExplainations1";
			this.vExplainations1.Size = new System.Drawing.Size(362, 31);
			this.vExplainations1.TabIndex = 0;
			this.vExplainations1.Text = "L\'utilitaire suivant vous permet d\'effectuer une RESTAURATION de la base de donné" +
    "es du système.";
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			// 
			// vGroupBox1
			// 
			this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.avFichier1);
			this.vGroupBox1.Location = new System.Drawing.Point(15, 100);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(428, 48);
			this.vGroupBox1.TabIndex = 3;
			this.vGroupBox1.TabStop = false;
			this.vGroupBox1.Text = "Fichier de restauration à utiliser";
			this.vToolTip.SetToolTip(this.vGroupBox1, "");
			// 
			// avFichier1
			// 
			this.avFichier1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avFichier1.BackColor = System.Drawing.SystemColors.Control;
			this.avFichier1.Fichier = "";
			this.avFichier1.Location = new System.Drawing.Point(6, 19);
			this.avFichier1.Name = "avFichier1";
			this.avFichier1.Size = new System.Drawing.Size(416, 20);
			this.avFichier1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.avFichier1, "");
			// 
			// vButtonTemplateCancel
			// 
			this.vButtonTemplateCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplateCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
			this.vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonTemplateCancel.IconSize = 32;
			this.vButtonTemplateCancel.Image = null;
			this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
			this.vButtonTemplateCancel.Location = new System.Drawing.Point(368, 157);
			this.vButtonTemplateCancel.MultiLineLabel = true;
			this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
			this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateCancel.TabIndex = 5;
			this.vButtonTemplateCancel.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
			this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
			// 
			// vButtonTemplateOK
			// 
			this.vButtonTemplateOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplateOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.OK;
			this.vButtonTemplateOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.vButtonTemplateOK.IconSize = 32;
			this.vButtonTemplateOK.Image = null;
			this.vButtonTemplateOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateOK.ImageFromIconPack = "Ok";
			this.vButtonTemplateOK.Location = new System.Drawing.Point(287, 157);
			this.vButtonTemplateOK.MultiLineLabel = true;
			this.vButtonTemplateOK.Name = "vButtonTemplateOK";
			this.vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateOK.TabIndex = 4;
			this.vButtonTemplateOK.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
			this.vButtonTemplateOK.UseVisualStyleBackColor = true;
			this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
			// 
			// vSeparator1
			// 
			this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.Color.Crimson;
			this.vSeparator1.InverseColor = true;
			this.vSeparator1.Location = new System.Drawing.Point(12, 87);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(431, 10);
			this.vSeparator1.TabIndex = 2;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// vLabel1
			// 
			this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ColorFix = true;
			this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vLabel1.ForeColor = System.Drawing.Color.Crimson;
			this.vLabel1.Location = new System.Drawing.Point(81, 40);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(362, 44);
			this.vLabel1.TabIndex = 1;
			this.vLabel1.Text = "Cette opération effacera l\'intégralité des données actuelles sur tous vos postes " +
    "et dans tous vos magasins pour les remplacer par celle du fichier proposé.";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// vPictureBox1
			// 
			this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vPictureBox1.ImageFromIconPack = "IconWarning48";
			this.vPictureBox1.Location = new System.Drawing.Point(12, 9);
			this.vPictureBox1.Name = "vPictureBox1";
			this.vPictureBox1.Size = new System.Drawing.Size(63, 65);
			this.vPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.vPictureBox1.TabIndex = 6;
			this.vPictureBox1.TabStop = false;
			this.vToolTip.SetToolTip(this.vPictureBox1, "");
			// 
			// RestoreBDD
			// 
			this.AcceptButton = this.vButtonTemplateOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vButtonTemplateCancel;
			this.ClientSize = new System.Drawing.Size(455, 192);
			this.Controls.Add(this.vPictureBox1);
			this.Controls.Add(this.vLabel1);
			this.Controls.Add(this.vSeparator1);
			this.Controls.Add(this.vButtonTemplateOK);
			this.Controls.Add(this.vButtonTemplateCancel);
			this.Controls.Add(this.vGroupBox1);
			this.Controls.Add(this.vExplainations1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "RestoreBDD";
			this.Text = "Utilitaire de restauration de base de données";
			this.vToolTip.SetToolTip(this, "");
			this.vGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
			this.ResumeLayout(false);
		}



		/// <summary>
		/// Completion handler of the restore run. It closes the form only on success; on an error
		/// the form stays open and ExceptionHandled is not changed.
		/// </summary>
		private void Restauration_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null)
			{
				Close();
			}
		}

		#endregion
	}
}
