using ObnoTor;
using AvTextBox;
using Browse;
using IOLicence;
using IOLicence.Distribution;
using LienSGBDM;
using Listes;
using LoadResources;
using ManagedReports.Elements;
using ManagedReports.Fichiers;
using ManagedReports.Params;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;
using VegaControl.Templates;

namespace MReportDesigner.UI
{
    /// <summary>
    /// Fenêtre d'exportation d'éléments.
    /// </summary>
    /// 
    public class ElementExportForm : VForm
    {
        #region Variables
        private System.ComponentModel.IContainer components;

        // Contrôles
        private VSeparator vSeparator1;
        private VSeparator vSeparator2;
        private VLabel vLabel1;
        private VLabel vLabel2;
        private VLabel vLabel3;
        private VGroupBox vGroupBox1;
        private AvTextBoxLangue avTextBoxLangue3;
        private AvTextBoxLangue avTextBoxLangue1;
        private AvLangage avLangage1;
        private VButtonTemplate vButtonAccept;
        private VButtonTemplate vButtonCancel;
        private VExplainations vExplainations1;
        private VGroupBox vGroupBox3;
        private AvRepertoire avRepertoire1;
		private BColumnHeader bColumnHeader1;
		private BColumnHeader bColumnHeader2;
		private BColumnHeader bColumnHeader3;
        private VTextBox vTextBox1;
        private VTabControl vTabControl1;
        private VTabPage vTabPage1;
        private VTabPage vTabPage3;
        private Browse.Browse browse1;
        private Browse.Browse browse3;
        private BrowseColumnHeader browseColumnHeader1;
        private BrowseColumnHeader browseColumnHeader2;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        private Browse.BrowseColumnHeader browseColumnHeader6;
        private Browse.BrowseColumnHeader browseColumnHeader7;
        private Browse.BrowseColumnHeader browseColumnHeader8;
        private BrowseColumnHeader browseColumnHeader9;

        private bool _CheckBrowse1;
        private bool _CheckBrowse3;

		#endregion

        #region Constructeurs/Destructeurs
        /// <summary>
        /// Constructeur de la fenêtre.
        /// </summary>
        public ElementExportForm()
        {
            // Chargement de l'ihm des objets
            this.InitializeComponent();

            // Préremplissage
            this.vTextBox1.Text = SGBDM.Replicateur.CurrentLicence.Name;
            this.browse1.SqlAddWhere = "category = 2 AND (no_profil IS NULL OR no_profil = '" + (SGBDM.Replicateur.CurrentUser.No_Profil + "").Replace("'", "''") + "')";
        }

        #endregion Constructeurs/Destructeurs

        #region Méthodes
        /// <summary>
        /// Evenement déclenché lors du click sur le bouton valider.
        /// S'occupe de débuter la procédure d'exportation des éléments.
        /// </summary>
        private void vButtonTemplate1_Click(object sender, EventArgs e)
        {
            if (this.avTextBoxLangue1.LangElement.ToString().Trim() == "")
            {
                new VCtrlHotSpot(this.avTextBoxLangue1, 150994945);
                return;
            }

            DesignProgress.Traitment trait = new DesignProgress.Traitment();

            trait.Title = LoadPack.Translate("Exportation en cours...");

            trait.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Calcul et exportation des données"), 
                LoadResources.LoadPack.Translate("Le programme calcule et exporte les données sélectionnées..."), true));

            trait.TraitmentComplete += Traitment_TraitmentComplete;
            trait.TraitmentProc += Exportation;
            trait.BeginExecute(this);
        }

        /// <summary>
        /// Evenement déclenché lorsque le traitement d'exportation a été exécuté.
        /// </summary>
        private void Traitment_TraitmentComplete(DesignProgress.Traitment Source, Exception ex, ref bool ExHandled)
        {
            if (ex == null)
            {
                this.Close();
            }
        }

        private int CountObjectsToDo(BListViewItemCollection Collection)
        {
            int Count = 0;
            foreach (BListViewItem itm in Collection)
            {
                if (itm.data[0].Check == CheckState.Checked)
                    Count++;
            }
            return Count;
        }

        /// <summary>
        /// Exportation des éléments.
        /// </summary>
        ///
		private void Exportation(DesignProgress.Traitment Traitment, ProgressStats Stats)
		{
			int toDo = CountObjectsToDo(this.browse1.Items) + CountObjectsToDo(this.browse3.Items);

			Stats.ChangeToStep(0, toDo);

			DistributionFile<ElementsDistribution> distElement = new DistributionFile<ElementsDistribution>();

			distElement.Data.Editor = this.vTextBox1.Text.Trim();
            distElement.Data.Author = string.Format("{0} ({1})", SGBDM.Replicateur.CurrentUser.Name, SGBDM.Replicateur.CurrentLicence.LicenceID);

			EMElementLibrary Library = EMElementLibrary.CreateFromBdd(new LienSGBDM.ContexteFrontEnd(Traitment), false);

			List<object> lstElement = new List<object>();

			int index = 0;

			index = 0;
			foreach (BListViewItem item in this.browse3.Items)
			{
				if (item.data[0].Check == CheckState.Checked)
				{
					lstElement.Add(Library[Convert.ToString(this.browse3.GetCustomData(index, 0))]);
				}
				index++;
			}

			Traitment.CancelCheck();

			index = 0;
			foreach (BListViewItem item in this.browse1.Items)
			{
				if (item.data[0].Check == CheckState.Checked)
				{
					lstElement.Add(TemplateObjet.SerializableXml<EMEdition>.LoadFromXML(browse1.GetCustomData(index, 0) as string));
				}

				index++;
			}

			Traitment.CancelCheck();

			distElement.Data.Collection = lstElement.ToArray();
			distElement.Data.Description = this.avTextBoxLangue3.LangElement;
			distElement.Data.Title = this.avTextBoxLangue1.LangElement;

			StreamWriter quotesFile = null;

			try
			{
				string filePath = this.avRepertoire1.Repertoire + "\\" + distElement.Data.Title + ".pereport.xml";

				quotesFile = new StreamWriter(filePath);
				distElement.ExportToXml(quotesFile.BaseStream);
				quotesFile.Close();

				quotesFile = null;

				Traitment.CancelCheck();

				// On signe le fichier s'il le faut
				if (IOLicence.IOLicence.ZALVARENPrivateKey != null)
				{
					DistributionSignature.Sign(filePath);
				}
			}
			catch (Exception ex)
			{
				logger.ULog.AppLog.Error(ex);
				throw;
			}
			finally
			{
				if (quotesFile != null)
					quotesFile.Close();
			}
		}

        private void UpdateValidateButton()
        {
            if (_CheckBrowse1 || _CheckBrowse3) this.vButtonAccept.Enabled = true;
            else this.vButtonAccept.Enabled = false;
        }

        /// <summary>
        /// Evenement déclenché lors du click sur le bouton annuler.
        /// S'occupe de fermer la fenêtre.
        /// </summary>
        private void vButtonTemplate2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void browse1_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            CheckBrowses();
        }

        private void browse3_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            CheckBrowses();
        }

        /// <summary>
        /// Code pour confirmer sur la grille si au moins un élément est coché.
        /// </summary>
        private void CheckBrowses()
        {
            _CheckBrowse1 = false;

            foreach (BListViewItem itm in this.browse1.Items)
            {
                if (itm.data[0].Check == CheckState.Checked)
                {
                    _CheckBrowse1 = true;
                    this.UpdateValidateButton();
                    return;
                }
            }

            foreach (BListViewItem itm in this.browse3.Items)
            {
                if (itm.data[0].Check == CheckState.Checked)
                {
                    _CheckBrowse1 = true;
                    this.UpdateValidateButton();
                    return;
                }
            }

            this.UpdateValidateButton();
        }

        /// <summary>
        /// Libération des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode nécessaire pour ne pas modifier le contenu. 
        /// Utilisez l'éditeur de code pour modifier le code.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementExportForm));
			this.browseColumnHeader7 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader8 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader9 = new Browse.BrowseColumnHeader();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.bColumnHeader2 = new Listes.BColumnHeader();
			this.bColumnHeader3 = new Listes.BColumnHeader();
			this.vSeparator1 = new VegaControl.VSeparator();
			this.vSeparator2 = new VegaControl.VSeparator();
			this.vLabel1 = new VegaControl.VLabel();
			this.vLabel2 = new VegaControl.VLabel();
			this.vLabel3 = new VegaControl.VLabel();
			this.vGroupBox1 = new VegaControl.VGroupBox();
			this.vTextBox1 = new VegaControl.VTextBox();
			this.avLangage1 = new AvTextBox.AvLangage();
			this.avTextBoxLangue3 = new AvTextBox.AvTextBoxLangue();
			this.avTextBoxLangue1 = new AvTextBox.AvTextBoxLangue();
			this.vButtonAccept = new VegaControl.Templates.VButtonTemplate();
			this.vButtonCancel = new VegaControl.Templates.VButtonTemplate();
			this.vExplainations1 = new VegaControl.Templates.VExplainations();
			this.vGroupBox3 = new VegaControl.VGroupBox();
			this.avRepertoire1 = new AvTextBox.AvRepertoire();
			this.vTabControl1 = new VegaControl.VTabControl();
			this.vTabPage1 = new VegaControl.VTabPage();
			this.browse1 = new Browse.Browse();
			this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
			this.vTabPage3 = new VegaControl.VTabPage();
			this.browse3 = new Browse.Browse();
			this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
			this.vGroupBox1.SuspendLayout();
			this.vGroupBox3.SuspendLayout();
			this.vTabControl1.SuspendLayout();
			this.vTabPage1.SuspendLayout();
			this.vTabPage3.SuspendLayout();
			this.SuspendLayout();
			// 
			// browseColumnHeader7
			// 
			this.browseColumnHeader7.AutoGt = true;
			this.browseColumnHeader7.ChampSQL = "libelle";
			this.browseColumnHeader7.CheckBox = true;
			this.browseColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader7.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader7.IconPackImg = null;
			this.browseColumnHeader7.ImageIndex = 0;
			this.browseColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader7.Width = 200;
			// 
			// browseColumnHeader8
			// 
			this.browseColumnHeader8.AutoGt = true;
			this.browseColumnHeader8.ChampSQL = "loc_legend";
			this.browseColumnHeader8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader8.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader8.IconPackImg = null;
			this.browseColumnHeader8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader8.Width = 300;
			// 
			// browseColumnHeader9
			// 
			this.browseColumnHeader9.AutoGt = true;
			this.browseColumnHeader9.ChampSQL = "Uid";
			this.browseColumnHeader9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader9.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader9.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader9.FormatChamp = DalvaFen.ColumnCasing.Majuscule;
			this.browseColumnHeader9.IconPackImg = null;
			this.browseColumnHeader9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader9.Width = 0;
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.Width = 80;
			// 
			// bColumnHeader2
			// 
			this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader2.IconPackImg = null;
			this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.Width = 100;
			// 
			// bColumnHeader3
			// 
			this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader3.IconPackImg = null;
			this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader3.Width = 130;
			// 
			// vSeparator1
			// 
			this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.Location = new System.Drawing.Point(431, 368);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(156, 10);
			this.vSeparator1.TabIndex = 5;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// vSeparator2
			// 
			this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator2.InverseColor = true;
			this.vSeparator2.Location = new System.Drawing.Point(12, 38);
			this.vSeparator2.Name = "vSeparator2";
			this.vSeparator2.Size = new System.Drawing.Size(575, 10);
			this.vSeparator2.TabIndex = 1;
			this.vSeparator2.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator2, "");
			// 
			// vLabel1
			// 
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(235, 24);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(71, 13);
			this.vLabel1.TabIndex = 2;
			this.vLabel1.Text = "&Titre";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// vLabel2
			// 
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(6, 24);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(201, 16);
			this.vLabel2.TabIndex = 0;
			this.vLabel2.Text = "&Editeur du module:";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			// 
			// vLabel3
			// 
			this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(7, 66);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(390, 13);
			this.vLabel3.TabIndex = 4;
			this.vLabel3.Text = "&Descriptif rapide des données exportées";
			this.vToolTip.SetToolTip(this.vLabel3, "");
			// 
			// vGroupBox1
			// 
			this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.vTextBox1);
			this.vGroupBox1.Controls.Add(this.avLangage1);
			this.vGroupBox1.Controls.Add(this.avTextBoxLangue3);
			this.vGroupBox1.Controls.Add(this.avTextBoxLangue1);
			this.vGroupBox1.Controls.Add(this.vLabel1);
			this.vGroupBox1.Controls.Add(this.vLabel2);
			this.vGroupBox1.Controls.Add(this.vLabel3);
			this.vGroupBox1.Location = new System.Drawing.Point(12, 54);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(575, 110);
			this.vGroupBox1.TabIndex = 2;
			this.vGroupBox1.TabStop = false;
			this.vGroupBox1.Text = "Information sur votre exportation";
			this.vToolTip.SetToolTip(this.vGroupBox1, "");
			// 
			// vTextBox1
			// 
			this.vTextBox1.ForceColor = false;
			this.vTextBox1.Location = new System.Drawing.Point(10, 43);
			this.vTextBox1.Name = "vTextBox1";
			this.vTextBox1.Size = new System.Drawing.Size(222, 20);
			this.vTextBox1.SupportTransparency = false;
			this.vTextBox1.TabIndex = 1;
			this.vTextBox1.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBox1, "");
			// 
			// avLangage1
			// 
			this.avLangage1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.avLangage1.BackColor = System.Drawing.SystemColors.Control;
			this.avLangage1.Location = new System.Drawing.Point(430, 16);
			this.avLangage1.MaximumSize = new System.Drawing.Size(4000, 21);
			this.avLangage1.MinimumSize = new System.Drawing.Size(100, 21);
			this.avLangage1.Name = "avLangage1";
			this.avLangage1.Size = new System.Drawing.Size(139, 21);
			this.avLangage1.TabIndex = 6;
			this.vToolTip.SetToolTip(this.avLangage1, "");
			this.avLangage1.TypeList = AvTextBox.AvLangage.AvLangageType.comboBox;
			// 
			// avTextBoxLangue3
			// 
			this.avTextBoxLangue3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avTextBoxLangue3.ForceColor = false;
			this.avTextBoxLangue3.LangageSelector = this.avLangage1;
			this.avTextBoxLangue3.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("avTextBoxLangue3.LangElement")));
			this.avTextBoxLangue3.Location = new System.Drawing.Point(10, 82);
			this.avTextBoxLangue3.Name = "avTextBoxLangue3";
			this.avTextBoxLangue3.Size = new System.Drawing.Size(559, 20);
			this.avTextBoxLangue3.SupportTransparency = false;
			this.avTextBoxLangue3.TabIndex = 5;
			this.avTextBoxLangue3.TextInterieur = "";
			this.vToolTip.SetToolTip(this.avTextBoxLangue3, "");
			// 
			// avTextBoxLangue1
			// 
			this.avTextBoxLangue1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avTextBoxLangue1.ForceColor = false;
			this.avTextBoxLangue1.LangageSelector = this.avLangage1;
			this.avTextBoxLangue1.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("avTextBoxLangue1.LangElement")));
			this.avTextBoxLangue1.Location = new System.Drawing.Point(238, 43);
			this.avTextBoxLangue1.Name = "avTextBoxLangue1";
			this.avTextBoxLangue1.Size = new System.Drawing.Size(331, 20);
			this.avTextBoxLangue1.SupportTransparency = false;
			this.avTextBoxLangue1.TabIndex = 3;
			this.avTextBoxLangue1.TextInterieur = "";
			this.vToolTip.SetToolTip(this.avTextBoxLangue1, "");
			// 
			// vButtonAccept
			// 
			this.vButtonAccept.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Validation;
			this.vButtonAccept.Enabled = false;
			this.vButtonAccept.Location = new System.Drawing.Point(431, 384);
			this.vButtonAccept.Name = "vButtonAccept";
			this.vButtonAccept.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vButtonAccept, "Valide les modifications et ferme la fenêtre");
			this.vButtonAccept.UseVisualStyleBackColor = true;
			this.vButtonAccept.Click += new System.EventHandler(this.vButtonTemplate1_Click);
			// 
			// vButtonCancel
			// 
			this.vButtonCancel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annulation;
			this.vButtonCancel.Location = new System.Drawing.Point(512, 384);
			this.vButtonCancel.Name = "vButtonCancel";
			this.vButtonCancel.TabIndex = 6;
			this.vToolTip.SetToolTip(this.vButtonCancel, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonCancel.UseVisualStyleBackColor = true;
			this.vButtonCancel.Click += new System.EventHandler(this.vButtonTemplate2_Click);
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
			this.vExplainations1.Location = new System.Drawing.Point(9, 9);
			this.vExplainations1.Name = "vExplainations1";
			this.vExplainations1.Size = new System.Drawing.Size(578, 26);
			this.vExplainations1.TabIndex = 0;
			this.vExplainations1.Text = "Cette fenêtre vous permet d\'exporter les éléments relatifs au gestionnaire d\'anal" +
    "yses. Cochez les éléments que vous souhaitez exporter et cliquez sur le bouton \"v" +
    "alider\".";
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			// 
			// vGroupBox3
			// 
			this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox3.Controls.Add(this.avRepertoire1);
			this.vGroupBox3.Location = new System.Drawing.Point(12, 361);
			this.vGroupBox3.Name = "vGroupBox3";
			this.vGroupBox3.Size = new System.Drawing.Size(413, 46);
			this.vGroupBox3.TabIndex = 3;
			this.vGroupBox3.TabStop = false;
			this.vGroupBox3.Text = "&Répertoire d\'exportation";
			this.vToolTip.SetToolTip(this.vGroupBox3, "");
			// 
			// avRepertoire1
			// 
			this.avRepertoire1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avRepertoire1.BackColor = System.Drawing.SystemColors.Control;
			this.avRepertoire1.Location = new System.Drawing.Point(6, 19);
			this.avRepertoire1.Name = "avRepertoire1";
			this.avRepertoire1.Repertoire = "";
			this.avRepertoire1.Size = new System.Drawing.Size(394, 20);
			this.avRepertoire1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.avRepertoire1, "");
			// 
			// vTabControl1
			// 
			this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vTabControl1.Controls.Add(this.vTabPage1);
			this.vTabControl1.Controls.Add(this.vTabPage3);
			this.vTabControl1.Location = new System.Drawing.Point(12, 170);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(575, 192);
			this.vTabControl1.TabIndex = 4;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			// 
			// vTabPage1
			// 
			this.vTabPage1.Controls.Add(this.browse1);
			this.vTabPage1.Location = new System.Drawing.Point(4, 22);
			this.vTabPage1.Name = "vTabPage1";
			this.vTabPage1.Size = new System.Drawing.Size(567, 166);
			this.vTabPage1.TabIndex = 0;
			this.vTabPage1.Text = "Analyses";
			this.vToolTip.SetToolTip(this.vTabPage1, "");
			// 
			// browse1
			// 
			this.browse1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.browse1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browse1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browse1.BClone = null;
			this.browse1.BCreer = null;
			this.browse1.BLien = null;
			this.browse1.BModifier = null;
			this.browse1.BSelect = null;
			this.browse1.BSupprimer = null;
			this.browse1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browse1.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browse1.ColorGrille = System.Drawing.Color.LightGray;
			this.browse1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
			this.browse1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browse1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
			this.browse1.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browse1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2});
			this.browse1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browse1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browse1.GuidBrowse = "{2785A575-9BD1-4FC9-8D3E-95D560C2F9A6}";
			this.browse1.LinkedTabForms = null;
			this.browse1.Location = new System.Drawing.Point(3, 0);
			this.browse1.Metro = false;
			this.browse1.Name = "browse1";
			this.browse1.SelectNiveauTree = 0;
			this.browse1.Size = new System.Drawing.Size(561, 163);
			this.browse1.SqlAddColSelect = "def";
			this.browse1.SqlAddTable = "definitions";
			this.browse1.SqlAddWhere = "category = 2";
			this.browse1.SqlChampDeReference = "no_definitions";
			this.browse1.SQLLien = "";
			this.browse1.SupportLocalization = false;
			this.browse1.TabIndex = 0;
			this.browse1.TailleHeader = 20;
			this.browse1.Tailleligne = 18;
			this.browse1.TailleSupHeader = 20;
			this.browse1.Text = "browse1";
			this.vToolTip.SetToolTip(this.browse1, "");
			this.browse1.TreeColumn = null;
			this.browse1.TypeFormSaisie = "";
			this.browse1.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.browse1_EvCheckBoxChange);
			// 
			// browseColumnHeader1
			// 
			this.browseColumnHeader1.AutoGt = true;
			this.browseColumnHeader1.ChampSQL = "replace(concat(concat(path::varchar, \'/\'::varchar)::varchar, libelle::varchar)," +
    " \'|\', \', \')";
			this.browseColumnHeader1.CheckBox = true;
			this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader1.IconPackImg = null;
			this.browseColumnHeader1.ImageIndex = 0;
			this.browseColumnHeader1.ListView = this.browse1;
			this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.Text = "Nom de l\'analyse";
			this.browseColumnHeader1.Width = 500;
			// 
			// browseColumnHeader2
			// 
			this.browseColumnHeader2.AutoGt = true;
			this.browseColumnHeader2.ChampSQL = "uid";
			this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader2.FormatChamp = DalvaFen.ColumnCasing.Majuscule;
			this.browseColumnHeader2.IconPackImg = null;
			this.browseColumnHeader2.ListView = this.browse1;
			this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.Text = "GUID de l\'analyse";
			this.browseColumnHeader2.Width = 0;
			// 
			// vTabPage3
			// 
			this.vTabPage3.Controls.Add(this.browse3);
			this.vTabPage3.Location = new System.Drawing.Point(4, 22);
			this.vTabPage3.Name = "vTabPage3";
			this.vTabPage3.Size = new System.Drawing.Size(567, 166);
			this.vTabPage3.TabIndex = 2;
			this.vTabPage3.Text = "Eléments d\'éditions";
			this.vToolTip.SetToolTip(this.vTabPage3, "");
			// 
			// browse3
			// 
			this.browse3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.browse3.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browse3.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browse3.BClone = null;
			this.browse3.BCreer = null;
			this.browse3.BLien = null;
			this.browse3.BModifier = null;
			this.browse3.BSelect = null;
			this.browse3.BSupprimer = null;
			this.browse3.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browse3.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browse3.ColorGrille = System.Drawing.Color.LightGray;
			this.browse3.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
			this.browse3.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browse3.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
			this.browse3.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browse3.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader3,
            this.browseColumnHeader6});
			this.browse3.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browse3.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browse3.GuidBrowse = "{4346F5EE-64D3-460E-8CAD-014C8A838344}";
			this.browse3.LinkedTabForms = null;
			this.browse3.Location = new System.Drawing.Point(3, 3);
			this.browse3.Metro = false;
			this.browse3.Name = "browse3";
			this.browse3.SelectNiveauTree = 0;
			this.browse3.Size = new System.Drawing.Size(561, 160);
			this.browse3.SqlAddColSelect = "uid";
			this.browse3.SqlAddTable = "definitions";
			this.browse3.SqlAddWhere = "category IN (16, 32)";
			this.browse3.SqlChampDeReference = "no_definitions";
			this.browse3.SQLLien = "";
			this.browse3.SupportLocalization = true;
			this.browse3.TabIndex = 0;
			this.browse3.TailleHeader = 20;
			this.browse3.Tailleligne = 18;
			this.browse3.TailleSupHeader = 20;
			this.browse3.Text = "browse3";
			this.vToolTip.SetToolTip(this.browse3, "");
			this.browse3.TreeColumn = null;
			this.browse3.TypeFormSaisie = "";
			this.browse3.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.browse3_EvCheckBoxChange);
			// 
			// browseColumnHeader3
			// 
			this.browseColumnHeader3.AutoGt = true;
			this.browseColumnHeader3.ChampSQL = "libelle";
			this.browseColumnHeader3.CheckBox = true;
			this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader3.IconPackImg = null;
			this.browseColumnHeader3.ImageIndex = 0;
			this.browseColumnHeader3.ListView = this.browse3;
			this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader3.Text = "Nom de l\'élément";
			this.browseColumnHeader3.Width = 200;
			// 
			// browseColumnHeader6
			// 
			this.browseColumnHeader6.AutoGt = true;
			this.browseColumnHeader6.ChampSQL = "Uid";
			this.browseColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader6.FormatChamp = DalvaFen.ColumnCasing.Majuscule;
			this.browseColumnHeader6.IconPackImg = null;
			this.browseColumnHeader6.ListView = this.browse3;
			this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader6.Text = "GUID de l\'élément";
			this.browseColumnHeader6.Width = 0;
			// 
			// ElementExportForm
			// 
			this.AcceptButton = this.vButtonAccept;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vButtonCancel;
			this.ClientSize = new System.Drawing.Size(599, 419);
			this.Controls.Add(this.vTabControl1);
			this.Controls.Add(this.vGroupBox3);
			this.Controls.Add(this.vExplainations1);
			this.Controls.Add(this.vButtonCancel);
			this.Controls.Add(this.vButtonAccept);
			this.Controls.Add(this.vGroupBox1);
			this.Controls.Add(this.vSeparator2);
			this.Controls.Add(this.vSeparator1);
			this.MinimumSize = new System.Drawing.Size(607, 453);
			this.Name = "ElementExportForm";
			this.Text = "Exporter une distribution d\'éléments";
			this.vToolTip.SetToolTip(this, "");
			this.vGroupBox1.ResumeLayout(false);
			this.vGroupBox1.PerformLayout();
			this.vGroupBox3.ResumeLayout(false);
			this.vTabControl1.ResumeLayout(false);
			this.vTabPage1.ResumeLayout(false);
			this.vTabPage3.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion

    }
}
