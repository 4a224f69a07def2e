/*
 * Dialog that has the replication service back up the database and copies the resulting archive
 * into a local directory. That directory is read from the user's ConfortParams under the "path"
 * key of NomDeSauveGarde and written back there. Validating runs a two-step Traitment: it launches
 * the backup with the contents chosen in vSaveContents and polls the server until that backup is
 * no longer current. It then downloads the archive and removes it from the server. The form closes
 * only when the Traitment ends without error.
 */
using System;
using System.IO;
using System.Threading;

using ObnoTor;
using AvTextBox;

using ElneVel.LocalControls;
using DesignProgress;

using LoadResources;

using Parametre;

using RepClient;
using RepDaemon.WebService2.CoreAPI.Bdd;

using TemplateObjet;

using RepClient.Constantes;

namespace Polaris.Utilitaires {
  public class SaveBDD : VForm {
    private System.ComponentModel.IContainer components;
    private VegaControl.Templates.VExplainations vExplainations1;
    private VegaControl.VGroupBox vGroupBox1;
    private VegaControl.Templates.VButtonTemplate vButtonTemplateCancel;
    private VegaControl.Templates.VButtonTemplate vButtonTemplateOK;
    private VegaControl.VSeparator vSeparator1;
    private AvRepertoire avRepertoire1;
    private BddSaveContentsControl vSaveContents;

    private string _Path = "";

    public SaveBDD() {
      InitializeComponent();
      // The default selection ticks parameters, components and data together.
      vSaveContents.Value = SauvegardeConfig.Parameters | SauvegardeConfig.Components | SauvegardeConfig.Data;
      ApresLectureXml += (sender, e) => {
        _Path = (string)CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "path", "");
        if (_Path != "") {
          avRepertoire1.Repertoire = _Path;
        }
      };
      AvantSauvegardXml += (sender, e) => {
        CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "path", _Path);
      };
    }

    private void vButtonTemplateCancel_Click(object sender, EventArgs e) {
      Close();
    }

    private void vButtonTemplateOK_Click(object sender, EventArgs e) {
      var dir = avRepertoire1.Repertoire;
      if (!Directory.Exists(dir)) {
        Directory.CreateDirectory(dir);
      }
      // Stored before the job starts, so the chosen directory is what AvantSauvegardXml writes
      // back even if the backup then fails.
      _Path = dir;

      Traitment t = new Traitment(LoadPack.Translate("Sauvegarde des données"));

      t.Stats.AddStep(new ProgressStep(LoadPack.Translate("Sauvegarde de la base de données"), LoadPack.Translate("Le service de réplication effectue une sauvegarde de la base de données..."), false));
      t.Stats.AddStep(new ProgressStep(LoadPack.Translate("Rapatriement de la sauvegarde"), LoadPack.StringFormat("Le fichier de sauvegarde est rapatrié sur votre machine, dans le répertoire local «{0}»", dir), true));

      var config = vSaveContents.Value;

      t.OnDo((tt, stats) => {
        RepStream currentRep = LienSGBDM.SGBDM.Replicateur;
        // The monitor is taken before the try, so the finally block only releases a lock that is
        // actually held. The idle-check counter stays raised for as long as the lock is held.
        tt.CancelableEnterMonitor(currentRep.ShouldSuspendIdleCheckMutex);
        try {
          currentRep.ShouldSuspendIdleCheckCounter++;
          stats.ChangeToStep(0, 100);
          stats.CurrentNbMade++;
          // The selected SauvegardeConfig flags travel as their integer value in the options
          // argument.
          BackupResponse response = currentRep.WebAPI.Get<BackupResponse>(tt, "Bdd.LaunchBackup", "nocache", "true", "options", Convert.ToInt32(config).ToString());

          bool cancelOnServer = true;

          // Cancelling the Traitment also cancels the server process, but only while
          // cancelOnServer is still true, that is, during polling.
          tt.Canceling += (cancelArgs) => {
            if (cancelOnServer) {
              currentRep.WebAPI.Get(cancelArgs.Traitment, "ACL.TraitmentCancel", "traitmentName", response.IdProcessus);
            }
          };

          // Polls every 2 seconds. The backup counts as finished once the server reports no
          // current backup, or one with another IdProcessus. Done drives the step-0 progress.
          while (true) {
            tt.CancelableSleep(2000);
            BackupResponse currentBackup = currentRep.WebAPI.Get<BackupResponse>(tt, "Bdd.GetCurrentBackup");
            if (currentBackup == null || currentBackup.IdProcessus != response.IdProcessus) {
              break;
            }
            tt.Stats.CurrentNbMade = currentBackup.Done;
          }

          cancelOnServer = false;

          if (response != null) {
            stats.ChangeToStep(1, 100);
            try {
              currentRep.WebAPI.DownloadFile(tt, response.NomArchive, dir, true, 10);
            }
            catch (Exception ex) {
              throw new Exception("Une erreur s'est produite lors de la sauvegarde ou de son téléchargement !", ex);
            }
            finally {
              // The server copy is deleted whether or not the download worked. A failing delete is
              // ignored so it cannot replace the download error.
              try {
                currentRep.WebAPI.DeleteFile(tt, response.NomArchive);
              }
              catch { }
            }
          }
        }
        finally {
          currentRep.ShouldSuspendIdleCheckCounter--;
          Monitor.Exit(currentRep.ShouldSuspendIdleCheckMutex);
        }
      });

      t.OnNoError((tt) => {
        Close();
      });

      t.BeginExecute(this);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveBDD));
      this.vExplainations1 = new VegaControl.Templates.VExplainations();
      this.vGroupBox1 = new VegaControl.VGroupBox();
      this.avRepertoire1 = new AvRepertoire();
      this.vButtonTemplateCancel = new VegaControl.Templates.VButtonTemplate();
      this.vButtonTemplateOK = new VegaControl.Templates.VButtonTemplate();
      this.vSeparator1 = new VegaControl.VSeparator();
      this.vSaveContents = new BddSaveContentsControl();
      this.vGroupBox1.SuspendLayout();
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
      this.vExplainations1.Location = new System.Drawing.Point(12, 9);
      this.vExplainations1.Name = "vExplainations1";
      this.vExplainations1.Size = new System.Drawing.Size(431, 49);
      this.vExplainations1.TabIndex = 0;
      this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
      this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.vToolTip.SetToolTip(this.vExplainations1, "");
      // 
      // vGroupBox1
      // 
      this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
      this.vGroupBox1.Controls.Add(this.avRepertoire1);
      this.vGroupBox1.Location = new System.Drawing.Point(15, 157);
      this.vGroupBox1.Name = "vGroupBox1";
      this.vGroupBox1.Size = new System.Drawing.Size(428, 49);
      this.vGroupBox1.TabIndex = 1;
      this.vGroupBox1.TabStop = false;
      this.vGroupBox1.Text = "Stocker la sauvegarde sous...";
      this.vToolTip.SetToolTip(this.vGroupBox1, "");
      // 
      // avRepertoire1
      // 
      this.avRepertoire1.BackColor = System.Drawing.SystemColors.Control;
      this.avRepertoire1.Location = new System.Drawing.Point(6, 19);
      this.avRepertoire1.Name = "avRepertoire1";
      this.avRepertoire1.Repertoire = "";
      this.avRepertoire1.Size = new System.Drawing.Size(416, 20);
      this.avRepertoire1.TabIndex = 5;
      this.vToolTip.SetToolTip(this.avRepertoire1, "");
      // 
      // vButtonTemplateCancel
      // 
      this.vButtonTemplateCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Cancel;
      this.vButtonTemplateCancel.Location = new System.Drawing.Point(368, 212);
      this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
      this.vButtonTemplateCancel.TabIndex = 2;
      this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
      this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
      this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
      // 
      // vButtonTemplateOK
      // 
      this.vButtonTemplateOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ok;
      this.vButtonTemplateOK.Location = new System.Drawing.Point(287, 212);
      this.vButtonTemplateOK.Name = "vButtonTemplateOK";
      this.vButtonTemplateOK.TabIndex = 3;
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
      this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
      this.vSeparator1.InverseColor = true;
      this.vSeparator1.Location = new System.Drawing.Point(12, 61);
      this.vSeparator1.Name = "vSeparator1";
      this.vSeparator1.Size = new System.Drawing.Size(431, 10);
      this.vSeparator1.TabIndex = 4;
      this.vSeparator1.TabStop = false;
      this.vToolTip.SetToolTip(this.vSeparator1, "");
      // 
      // vSaveContents
      // 
      this.vSaveContents.BackColor = System.Drawing.SystemColors.Control;
      this.vSaveContents.Location = new System.Drawing.Point(15, 77);
      this.vSaveContents.Name = "vSaveContents";
      this.vSaveContents.Size = new System.Drawing.Size(428, 74);
      this.vSaveContents.TabIndex = 5;
      this.vSaveContents.TabStop = false;
      // 
      // SaveBDD
      // 
      this.AcceptButton = this.vButtonTemplateOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.vButtonTemplateCancel;
      this.ClientSize = new System.Drawing.Size(455, 247);
      this.Controls.Add(this.vSaveContents);
      this.Controls.Add(this.vSeparator1);
      this.Controls.Add(this.vButtonTemplateOK);
      this.Controls.Add(this.vButtonTemplateCancel);
      this.Controls.Add(this.vGroupBox1);
      this.Controls.Add(this.vExplainations1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.Name = "SaveBDD";
      this.Text = "Utilitaire de sauvegarde de la base de données";
      this.vToolTip.SetToolTip(this, "");
      this.vGroupBox1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
