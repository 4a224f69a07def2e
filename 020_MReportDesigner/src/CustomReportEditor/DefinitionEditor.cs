/*
 * A Windows form where the user pastes a definition XML into a multiline text box and saves it
 * either by a local import or through an online store dialog. Both buttons first parse the text
 * with TestXml, which reports errors and returns null, so unreadable XML is never saved. Each save
 * runs its work in a Traitment job started with BeginExecute and acts in its completion handler.
 * The licence client is created on Load, after asking for credentials when the stored ones are
 * rejected, and the element library is loaded on the first online save and then reused.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TemplateObjet;
using RepGestionBase;
using VReport;
using VegaControl;
using ObnoTor;
using static LienSGBDM.SGBDM;
using piu_GestionStock.Metier.BaseSetup;
using CustomReports.Editor;
using ManagedReports.Elements;
using LienSGBDM;
using DesignProgress;
using CustomReports;

namespace MReportDesigner.CustomReportEditor
{
	public class DefinitionEditor : VForm
	{
		private LicenceClient _MagLicence;
		EMElementLibrary _Library;
		private VTextBox vTextBoxXml;
		private VButton vButtonLocalSave;
		private VButton vButtonSaveOnline;
		private IContainer components;
        #region Init


		/// <summary>
		/// If the credentials dialog is cancelled nothing is set, but the licence client is still
		/// created.
		/// </summary>
		private void _InitLicence()
		{			
			if (!LicenceClient.UsernameAndPasswordOk())
			{
				CredentialsDialog C = new CredentialsDialog();

				if(C.ShowDialog(this) == DialogResult.OK)
				{
					LicenceClient.SetCreds(C.Username, C.Password);
				}
			}
						
			if (_MagLicence == null)
			{
				_MagLicence = new LicenceClient();
			}
		}
		#endregion



		public DefinitionEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Shows the parse error and returns null instead of throwing, so callers test for null
		/// before saving.
		/// </summary>
		private MetierDefinitions.FileDescriptor TestXml(string Xml)
		{
			try
			{
				return MetierDefinitions.ResolveFileDescription(Xml);
			}
			catch (Exception Ex)
			{
				MessageBox.Show(this,"Impossible de lire la définition : " + Ex.Message ,"Erreur !");
				return null;
			}

		}

		private void vButtonLocalSave_Click(object sender, System.EventArgs e)
		{
			string xml = vTextBoxXml.Text;
			if (TestXml(xml) != null)
			{
				Traitment Trt = new Traitment();
				// The import runs in the job with a context built from the job source, under a
				// fresh braced GUID.
				Trt.TraitmentProc += new Traitment.TraitmentEventHandler((Source, Stats) =>
					{
						MetierDefinitions.Import(new ContexteFrontEnd(Source), xml, Guid.NewGuid().ToString("B"));
					});
				Trt.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler((Traitment Source, Exception Error, ref bool ExceptionHandled) =>
					{
						MessageBox.Show(this, "OK");
					});


				Trt.BeginExecute(this);

			}
		}
		

		private void vButtonSaveOnline_Click(object sender, System.EventArgs e)
		{
			string xml = vTextBoxXml.Text;
			// Copied to a local so both job handlers use the client present at click time.
			LicenceClient maglicence = _MagLicence;
			MetierDefinitions.FileDescriptor fd = TestXml(xml);

			if (fd != null)
			{
				MetierDefinitions newDef = new MetierDefinitions();
				newDef.SetDefinitionsFileDescriptor(fd);
				newDef.SetDefinitionsDef(xml);
				// A definition with an empty UID gets a new braced GUID so the stored copy has an
				// identifier.
				if (fd.UID == "")
				{
					newDef.SetDefinitionsUID(Guid.NewGuid().ToString("B"));
				}

				Traitment Trt = new Traitment();
				// Set by the background job and read by the completion handler, which runs after
				// it.
				FileDefInfos def = null;
				Trt.TraitmentProc += new Traitment.TraitmentEventHandler((Source, Stats) =>
					{
						ContexteFrontEnd ctx = new ContexteFrontEnd(Source);						
						EMElementLibrary lib = _Library;
						// Built from the database only while _Library is null, then shared with
						// the field selector.
						if (lib == null)
						{
							lib = EMElementLibrary.CreateFromBdd(ctx, false);
							_Library = lib;
							FieldSelector.Library = lib;
							FieldSelector.BddSchema = ListeConnexions.BaseSchema;
						}
						def = maglicence.GetFileDefByUid(fd.UID);
					});
				Trt.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler((Traitment Source, Exception Error, ref bool ExceptionHandled) =>
					{
						// Without a licence client no store dialog is shown.
						if (maglicence == null)
							return;

						SaveFileToStore sfts = new SaveFileToStore(maglicence, newDef, _Library);
						// When the store already holds this UID, the dialog is pointed at that
						// entry.
						if (def != null)
						{
							sfts.SetCurrentDef(def.id);
						}
						sfts.ShowDialog(this);
					});


				Trt.BeginExecute(this);

			}
		}

		private void DefinitionEditor_Load(object sender, EventArgs e)
		{
			_InitLicence();
		}
		
        #region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			this.vTextBoxXml = new VegaControl.VTextBox();
			this.vButtonLocalSave = new VegaControl.VButton();
			this.vButtonSaveOnline = new VegaControl.VButton();
			this.SuspendLayout();
			// 
			// vTextBoxXml
			// 
			this.vTextBoxXml.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.vTextBoxXml.ForceColor = false;
			this.vTextBoxXml.Location = new System.Drawing.Point(12, 12);
			this.vTextBoxXml.Multiline = true;
			this.vTextBoxXml.Name = "vTextBoxXml";
			this.vTextBoxXml.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.vTextBoxXml.Size = new System.Drawing.Size(719, 403);
			this.vTextBoxXml.SupportTransparency = false;
			this.vTextBoxXml.TabIndex = 0;
			this.vTextBoxXml.TextInterieur = "";
			// 
			// vButtonLocalSave
			// 
			this.vButtonLocalSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonLocalSave.IconSize = 32;
			this.vButtonLocalSave.ImageFromIconPack = null;
			this.vButtonLocalSave.Location = new System.Drawing.Point(507, 421);
			this.vButtonLocalSave.MultiLineLabel = true;
			this.vButtonLocalSave.Name = "vButtonLocalSave";
			this.vButtonLocalSave.Size = new System.Drawing.Size(89, 23);
			this.vButtonLocalSave.TabIndex = 1;
			this.vButtonLocalSave.Text = "Enregistrer ici";
			this.vButtonLocalSave.UseVisualStyleBackColor = true;
			this.vButtonLocalSave.Click += new System.EventHandler(this.vButtonLocalSave_Click);
			// 
			// vButtonSaveOnline
			// 
			this.vButtonSaveOnline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonSaveOnline.IconSize = 32;
			this.vButtonSaveOnline.ImageFromIconPack = null;
			this.vButtonSaveOnline.Location = new System.Drawing.Point(602, 421);
			this.vButtonSaveOnline.MultiLineLabel = true;
			this.vButtonSaveOnline.Name = "vButtonSaveOnline";
			this.vButtonSaveOnline.Size = new System.Drawing.Size(129, 23);
			this.vButtonSaveOnline.TabIndex = 2;
			this.vButtonSaveOnline.Text = "Enregistrer en ligne";
			this.vButtonSaveOnline.UseVisualStyleBackColor = true;
			this.vButtonSaveOnline.Click += new System.EventHandler(this.vButtonSaveOnline_Click);
			// 
			// DefinitionEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(743, 456);
			this.Controls.Add(this.vButtonSaveOnline);
			this.Controls.Add(this.vButtonLocalSave);
			this.Controls.Add(this.vTextBoxXml);
			this.Name = "DefinitionEditor";
			this.Text = "DefinitionEditor";
			this.Load += new System.EventHandler(this.DefinitionEditor_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
