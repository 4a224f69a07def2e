/*
 * Provides the form that creates or edits one address record on top of the RecordMetier base
 * class. Either ModificationMetier or CreationMetier builds the MetierAdresses object that every
 * later step shares. DataLoaded copies that object into the controls, PrepareData copies the
 * controls back, and CheckData validates it and highlights the controls that fail. Choosing a
 * country passes it on to the city and phone controls. A member number travels as a string from
 * SetBrowseContext or the loaded record back into the saved record.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Listes;
using RepGestionSQL;
using LienSGBDM;
using RepGestionBase;
using RepMetier;
using VegaControl;
using TemplateRecord;
using ObnoTor;
using LienSGBDM.UIs;
using LoadResources;
using torbeZo;
using logger;
using Parametre;
using DalvaFen;
using logger.Browse;
using TemplateObjet;
using AvTextBox;



namespace Clients
{
    /// <summary>
    /// Cette classe gère la modification et la création des adresses.
    /// </summary>
    public class ModifAdresses : TemplateRecord.RecordMetier
    {

        #region Variables de travail
        /// <summary>
        /// Assigned only by ModificationMetier or CreationMetier. DataLoaded, PrepareData and
        /// CheckData use it without a null check, so one of those two must have run first.
        /// </summary>
        internal MetierAdresses _MetierAdresses;
        #endregion

        #region Variables privées

        #endregion

        /// <summary>
        /// Kept as a string because it arrives from SetBrowseContext as a string and is converted
        /// to Int64 only in PrepareData. SetBrowseContext or DataLoaded is expected to replace this
        /// initial marker before that conversion.
        /// </summary>
        internal string _No_Membre = "%nil%";

        #region Controls
        private global::VegaControl.AvComboBoxEnum avType;
        private LienSGBDM.UIs.SchemaTextBox vLibelle;
        private LienSGBDM.UIs.SchemaTextBox vRaisonSociale;
        private global::AvTextBox.AvPhone vTel;
        private global::VegaControl.VGroupBox vGroupBoxCoord;
        private global::VegaControl.VLabel vLabel1;
        private global::AvTextBox.AvRechFile avPays1;
        private global::VegaControl.VLabel vLabelPays;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxAdr3;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxAdr2;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxAdr1;
        private global::VegaControl.VLabel vLabelAdresse;
        private global::VegaControl.VLabel vLabelCP;
        private global::VegaControl.VLabel vLabel2;
        private global::VegaControl.VLabel vLabel3;
        private global::VegaControl.VLabel vLabel4;
        private global::VegaControl.VLabel vLabel5;
        private global::AvTextBox.AvPhone vFax;
        private global::VegaControl.VGroupBox vGroupBox1;
        private global::VegaControl.VTextBox vMemo;
        private global::AvTextBox.AvVille avVille1;
        #endregion
        #region Ensemble des variables privées, accesseurs de valeurs


        #region Définition des événements

        #endregion

        #endregion

        #region Initialisation

        public ModifAdresses()
        {
            InitializeComponent();

            // Each call passes one setting name together with the label and input controls of one
            // field group, so each group can be governed by its own setting. The
            // delivery-information group is passed as its whole group box.
            ClientsModif.EnableParametre("AutorisationRGPDRaisonSociale", new Control[] { this.vLabel1, this.vRaisonSociale });
            ClientsModif.EnableParametre("AutorisationRGPDAdresse", new Control[] { this.vLabelAdresse, this.vTextBoxAdr1, this.vTextBoxAdr2, this.vTextBoxAdr3 });
            ClientsModif.EnableParametre("AutorisationRGPDCPVille", new Control[] { this.vLabelCP, this.avVille1 });
            ClientsModif.EnableParametre("AutorisationRGPDPays", new Control[] { this.vLabelPays, this.avPays1 });
            ClientsModif.EnableParametre("AutorisationRGPDTelautre", new Control[] { this.vLabel4, this.vTel });
            ClientsModif.EnableParametre("AutorisationRGPDfax", new Control[] { this.vLabel5, this.vFax });
            ClientsModif.EnableParametre("AutorisationRGPDInfoLivraison", new Control[] { this.vGroupBox1 });
        }





        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // _Reference is the record key and must be numeric: Convert.ToInt64 throws on text
            // such as "abc". The creation path sets ForceInsertionPhone to false in the same way,
            // so both paths leave the object in the same state.
            _MetierAdresses = MetierAdresses.LoadFromAdresses(new ContexteFrontEnd(LoadingTraitment), Convert.ToInt64(_Reference));
            _MetierAdresses.ForceInsertionPhone = false;
            return _MetierAdresses;
        }

        /// <summary>
        /// Création du métier
        /// </summary>
        /// <returns></returns>
        protected override CMetier CreationMetier()
        {
            _MetierAdresses = new MetierAdresses();
            _MetierAdresses.ForceInsertionPhone = false;
            return _MetierAdresses;
        }

        #region Redéfinition des méthodes virtuelles
        /// <summary>
        /// Permet de spécifier la table à utiliser pour faire le verrouillage.
        /// </summary>
        /// <returns></returns>
        protected override string GetSQLTableName()
        {
            // Tells the base class which table to lock while this record is open for editing.
            return "adresses";
        }


        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'une adresse");
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'une adresse");
        }


        /// <summary>
        /// La surcharge de OnOpeningCreation permet de modifier le mode d'affichage d'une création.
        /// </summary>
        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            // The user's default country is applied twice: as the country choice, and converted to
            // Int64 to initialise the city control for that country.
            avPays1.Choix = Parametre.CurrentUser.Params.LocalComportement.PaysDefaut;
            avVille1.Init((long?)Convert.ToInt64(Parametre.CurrentUser.Params.LocalComportement.PaysDefaut));
        }

        /// <summary>
        /// Affiche les données du métier dans la fiche.
        /// </summary>
        protected override void DataLoaded(object LoadedData)
        {
            vFax.Text = _MetierAdresses.GetAdressesFax();
            vLibelle.Text = _MetierAdresses.GetAdressesLibelle();
            vMemo.Text = _MetierAdresses.GetAdressesMemo();
            vRaisonSociale.Text = _MetierAdresses.GetAdressesRaisonSociale();
            vTel.Text = _MetierAdresses.GetAdressesTel1();
            vTextBoxAdr1.Text = _MetierAdresses.GetAdressesAdresse1();
            vTextBoxAdr2.Text = _MetierAdresses.GetAdressesAdresse2();
            vTextBoxAdr3.Text = _MetierAdresses.GetAdressesAdresse3();

            // The postal code and city are assigned before Init receives the stored country, so
            // the city control is set up with all three values.
            avVille1.CodePostal = _MetierAdresses.GetAdressesCodePostal();
            avVille1.Ville = _MetierAdresses.GetAdressesVille();
            avVille1.Init(_MetierAdresses.GetAdressesNoPays());
            avType.SelectedItem = _MetierAdresses.GetAdressesTypeAdresse();
            avPays1.NextGenChoix = _MetierAdresses.GetAdressesNoPays();
            // If the record has no member number, the null-conditional turns this into null rather
            // than throwing. PrepareData later converts that null to 0.
            _No_Membre = _MetierAdresses.GetAdressesNoMembre()?.ToString();
        }


        /// <summary>
        /// Transfert des champs de la fenêtre dans le métier des adresses
        /// </summary>
        protected override void PrepareData()
        {
            // The base preparation runs before any field is written into the business object.
            base.PrepareData();
            // This unboxes the selected item, so the type combo must have a selection: a null
            // SelectedItem throws here.
            _MetierAdresses.SetAdressesTypeAdresse((TypeAdresses)(avType.SelectedItem));
            _MetierAdresses.SetAdressesFax(vFax.Text);
            _MetierAdresses.SetAdressesLibelle(vLibelle.Text);
            _MetierAdresses.SetAdressesMemo(vMemo.Text);
            _MetierAdresses.SetAdressesRaisonSociale(vRaisonSociale.Text);
            _MetierAdresses.SetAdressesTel1(vTel.Text);
            _MetierAdresses.SetAdressesAdresse1(vTextBoxAdr1.Text);
            _MetierAdresses.SetAdressesAdresse2(vTextBoxAdr2.Text);
            _MetierAdresses.SetAdressesAdresse3(vTextBoxAdr3.Text);
            _MetierAdresses.SetAdressesCodePostal(avVille1.CodePostal);
            _MetierAdresses.SetAdressesVille(avVille1.Ville);
            _MetierAdresses.SetAdressesNoPays(avPays1.NextGenChoix);
            // Convert.ToInt64 on a null string returns 0. For example, a loaded address with no
            // member is saved back with member 0. A value such as "%nil%" that was never replaced
            // throws a FormatException.
            _MetierAdresses.SetAdressesNoMembre(Convert.ToInt64(_No_Membre));
        }


        /// <summary>
        /// Permet le controle de saisie des données.
        /// </summary>
        /// <returns></returns>
        protected override bool CheckData()
        {
            // Returns the business object's own validation result. The delegate is called for each
            // error it reports, and it only puts a marker on the matching control. A missing
            // country makes the country control demand an existing entry. An invalid phone or fax
            // gets a hot spot on that field. Other error codes pass through without any UI
            // reaction.
            return _MetierAdresses.CheckData(new ContexteFrontEnd(new TemplateObjet.ProgressTraitment(null, null, null)),
                delegate (object sender, CMetier.CheckDataEventArgs e)
                {
                    switch (e.Erreur)
                    {
                        case CMetier.CheckDataErrorEnum.NoPayNull:
                            avPays1.CheckMustExist(true);
                            break;
                        case CMetier.CheckDataErrorEnum.NoTel1Invalid:
                            new VCtrlHotSpot(vTel, 150995093);
                            break;
                        case CMetier.CheckDataErrorEnum.NoTelFaxInvalid:
                            new VCtrlHotSpot(vFax, 150995093);
                            break;
                    }
                }
            );
        }

        /// <summary>
        /// The browse context is expected to be the member number as a string; any other type makes
        /// the cast throw. A null leaves the current value unchanged.
        /// </summary>
        public override void SetBrowseContext(object Data)
        {
            if (Data != null)
            {
                _No_Membre = (string)Data;
            }
        }
        #endregion

        #region Gestion des recherches
        #endregion

        #region Evènement sur le contrôle de recherche et de raison sociale
        /// <summary>
        /// When a country is picked with the search button, its id is pushed to the city, phone and
        /// fax controls so they work with the same country.
        /// </summary>
        private void avPays1_ApresSelectionParBouton(object source, Listes.BrowseEventDataArgs e)
        {
            avVille1.NoPays = avPays1.NextGenChoix;
            vTel.NoPays = avPays1.NextGenChoix;
            vFax.NoPays = avPays1.NextGenChoix;
        }

        /// <summary>
        /// Does the same propagation as the button handler when the country is typed and validated.
        /// Selecting by button and typing both keep the city, phone and fax controls aligned.
        /// </summary>
        private void avPays1_DataValidated(object sender, EventArgs e)
        {
            avVille1.NoPays = avPays1.NextGenChoix;
            vTel.NoPays = avPays1.NextGenChoix;
            vFax.NoPays = avPays1.NextGenChoix;
        }

        #endregion












        #region Ensemble du code généré par le concepteur.

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer component container only on an explicit dispose, then lets the
            // base class release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupBox1 = new global::VegaControl.VGroupBox();
            this.vMemo = new global::VegaControl.VTextBox();
            this.vFax = new global::AvTextBox.AvPhone();
            this.vLabel5 = new global::VegaControl.VLabel();
            this.vLabel4 = new global::VegaControl.VLabel();
            this.vLabel3 = new global::VegaControl.VLabel();
            this.vLabel2 = new global::VegaControl.VLabel();
            this.vGroupBoxCoord = new global::VegaControl.VGroupBox();
            this.avVille1 = new global::AvTextBox.AvVille();
            this.vLabel1 = new global::VegaControl.VLabel();
            this.avPays1 = new global::AvTextBox.AvRechFile();
            this.vLabelPays = new global::VegaControl.VLabel();
            this.vRaisonSociale = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr3 = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr2 = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr1 = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelAdresse = new global::VegaControl.VLabel();
            this.vLabelCP = new global::VegaControl.VLabel();
            this.vTel = new global::AvTextBox.AvPhone();
            this.vLibelle = new LienSGBDM.UIs.SchemaTextBox();
            this.avType = new global::VegaControl.AvComboBoxEnum();
            this.vGroupBox1.SuspendLayout();
            this.vGroupBoxCoord.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vMemo);
            this.vGroupBox1.Location = new System.Drawing.Point(390, 57);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(271, 193);
            this.vGroupBox1.TabIndex = 9;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "&Information sur la livraison";
            // 
            // vMemo
            // 
            this.vMemo.AcceptsReturn = true;
            this.vMemo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vMemo.ForceColor = false;
            this.vMemo.Location = new System.Drawing.Point(6, 19);
            this.vMemo.Multiline = true;
            this.vMemo.Name = "vMemo";
            this.vMemo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.vMemo.Size = new System.Drawing.Size(259, 167);
            this.vMemo.SupportTransparency = false;
            this.vMemo.TabIndex = 0;
            this.vMemo.TextInterieur = "";
            // 
            // vFax
            // 
            this.vFax.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Vide;
            this.vFax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vFax.Champs = "fax";
            this.vFax.FileSchema = TableSchema;
            this.vFax.ForceColor = false;
            this.vFax.Location = new System.Drawing.Point(496, 31);
            this.vFax.Name = "vFax";
            this.vFax.NoPays = null;
            this.vFax.Number = "";
            this.vFax.Size = new System.Drawing.Size(165, 20);
            this.vFax.SupportTransparency = false;
            this.vFax.TabIndex = 8;
            this.vFax.TextInterieur = "";
            // 
            // vLabel5
            // 
            this.vLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(390, 30);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(100, 20);
            this.vLabel5.TabIndex = 7;
            this.vLabel5.Text = "&Fax";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel4
            // 
            this.vLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(390, 3);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(100, 20);
            this.vLabel4.TabIndex = 5;
            this.vLabel4.Text = "Télépho&ne";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(3, 30);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(100, 20);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "&Type d\'adresse";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(3, 3);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(100, 20);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "&Nom de l\'adresse";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vGroupBoxCoord
            // 
            this.vGroupBoxCoord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxCoord.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxCoord.Controls.Add(this.avVille1);
            this.vGroupBoxCoord.Controls.Add(this.vLabel1);
            this.vGroupBoxCoord.Controls.Add(this.avPays1);
            this.vGroupBoxCoord.Controls.Add(this.vLabelPays);
            this.vGroupBoxCoord.Controls.Add(this.vRaisonSociale);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxAdr3);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxAdr2);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxAdr1);
            this.vGroupBoxCoord.Controls.Add(this.vLabelAdresse);
            this.vGroupBoxCoord.Controls.Add(this.vLabelCP);
            this.vGroupBoxCoord.Location = new System.Drawing.Point(6, 56);
            this.vGroupBoxCoord.Name = "vGroupBoxCoord";
            this.vGroupBoxCoord.Size = new System.Drawing.Size(378, 194);
            this.vGroupBoxCoord.TabIndex = 4;
            this.vGroupBoxCoord.TabStop = false;
            this.vGroupBoxCoord.Text = "Coordonnées postales";
            // 
            // avVille1
            // 
            this.avVille1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avVille1.BackColor = System.Drawing.SystemColors.Control;
            this.avVille1.CodePostal = "";
            this.avVille1.Location = new System.Drawing.Point(108, 139);
            this.avVille1.Name = "avVille1";
            this.avVille1.NoPays = null;
            this.avVille1.Size = new System.Drawing.Size(264, 21);
            this.avVille1.TabIndex = 15;
            this.avVille1.Ville = "";
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 19);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(100, 20);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "&Raison sociale";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avPays1
            // 
            this.avPays1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avPays1.BackColor = System.Drawing.SystemColors.Control;
            this.avPays1.FormSize = new System.Drawing.Size(0, 0);
            this.avPays1.IgnoreRef = "";
            this.avPays1.Location = new System.Drawing.Point(108, 166);
            this.avPays1.MaxLength = 0;
            this.avPays1.Name = "avPays1";
            this.avPays1.Size = new System.Drawing.Size(264, 20);
            this.avPays1.TabIndex = 12;
            this.avPays1.TableToUse = AvTextBox.AvRechFile.table.Pays;
            this.avPays1.ApresSelectionParBouton += new Templates.ManagingParent.SelectEventHandler(this.avPays1_ApresSelectionParBouton);
            this.avPays1.DataValidated += new System.EventHandler(this.avPays1_DataValidated);
            // 
            // vLabelPays
            // 
            this.vLabelPays.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPays.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPays.Location = new System.Drawing.Point(6, 166);
            this.vLabelPays.Name = "vLabelPays";
            this.vLabelPays.Size = new System.Drawing.Size(40, 21);
            this.vLabelPays.TabIndex = 11;
            this.vLabelPays.Text = "Pay&s";
            this.vLabelPays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vRaisonSociale
            // 
            this.vRaisonSociale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vRaisonSociale.Champs = "raisonsociale";
            this.vRaisonSociale.FileSchema = TableSchema;
            this.vRaisonSociale.ForceColor = false;
            this.vRaisonSociale.Location = new System.Drawing.Point(108, 19);
            this.vRaisonSociale.Name = "vRaisonSociale";
            this.vRaisonSociale.Size = new System.Drawing.Size(264, 20);
            this.vRaisonSociale.SupportTransparency = false;
            this.vRaisonSociale.TabIndex = 1;
            this.vRaisonSociale.TextInterieur = "Société";
            // 
            // vTextBoxAdr3
            // 
            this.vTextBoxAdr3.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Vide;
            this.vTextBoxAdr3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr3.Champs = "adresse3";
            this.vTextBoxAdr3.FileSchema = TableSchema;
            this.vTextBoxAdr3.ForceColor = false;
            this.vTextBoxAdr3.Location = new System.Drawing.Point(9, 107);
            this.vTextBoxAdr3.Name = "vTextBoxAdr3";
            this.vTextBoxAdr3.Size = new System.Drawing.Size(363, 20);
            this.vTextBoxAdr3.SupportTransparency = false;
            this.vTextBoxAdr3.TabIndex = 5;
            this.vTextBoxAdr3.TextInterieur = "Complément d’adresse";
            // 
            // vTextBoxAdr2
            // 
            this.vTextBoxAdr2.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Vide;
            this.vTextBoxAdr2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr2.Champs = "adresse2";
            this.vTextBoxAdr2.FileSchema = TableSchema;
            this.vTextBoxAdr2.ForceColor = false;
            this.vTextBoxAdr2.Location = new System.Drawing.Point(9, 84);
            this.vTextBoxAdr2.Name = "vTextBoxAdr2";
            this.vTextBoxAdr2.Size = new System.Drawing.Size(363, 20);
            this.vTextBoxAdr2.SupportTransparency = false;
            this.vTextBoxAdr2.TabIndex = 4;
            this.vTextBoxAdr2.TextInterieur = "Complément d’adresse";
            // 
            // vTextBoxAdr1
            // 
            this.vTextBoxAdr1.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Vide;
            this.vTextBoxAdr1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr1.Champs = "adresse1";
            this.vTextBoxAdr1.FileSchema = TableSchema;
            this.vTextBoxAdr1.ForceColor = false;
            this.vTextBoxAdr1.Location = new System.Drawing.Point(9, 61);
            this.vTextBoxAdr1.Name = "vTextBoxAdr1";
            this.vTextBoxAdr1.Size = new System.Drawing.Size(363, 20);
            this.vTextBoxAdr1.SupportTransparency = false;
            this.vTextBoxAdr1.TabIndex = 3;
            this.vTextBoxAdr1.TextInterieur = "N° et rue";
            // 
            // vLabelAdresse
            // 
            this.vLabelAdresse.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelAdresse.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelAdresse.Location = new System.Drawing.Point(6, 42);
            this.vLabelAdresse.Name = "vLabelAdresse";
            this.vLabelAdresse.Size = new System.Drawing.Size(100, 16);
            this.vLabelAdresse.TabIndex = 2;
            this.vLabelAdresse.Text = "&Adresse";
            this.vLabelAdresse.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelCP
            // 
            this.vLabelCP.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCP.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCP.Location = new System.Drawing.Point(6, 139);
            this.vLabelCP.Name = "vLabelCP";
            this.vLabelCP.Size = new System.Drawing.Size(115, 21);
            this.vLabelCP.TabIndex = 6;
            this.vLabelCP.Text = "&Code postal et ville";
            this.vLabelCP.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vTel
            // 
            this.vTel.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Vide;
            this.vTel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vTel.Champs = "tel1";
            this.vTel.FileSchema = TableSchema;
            this.vTel.ForceColor = false;
            this.vTel.Location = new System.Drawing.Point(496, 4);
            this.vTel.Name = "vTel";
            this.vTel.NoPays = null;
            this.vTel.Number = "";
            this.vTel.Size = new System.Drawing.Size(165, 20);
            this.vTel.SupportTransparency = false;
            this.vTel.TabIndex = 6;
            this.vTel.TextInterieur = "";
            // 
            // vLibelle
            // 
            this.vLibelle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vLibelle.Champs = "libelle";
            this.vLibelle.FileSchema = TableSchema;
            this.vLibelle.ForceColor = false;
            this.vLibelle.Location = new System.Drawing.Point(114, 3);
            this.vLibelle.Name = "vLibelle";
            this.vLibelle.Size = new System.Drawing.Size(270, 20);
            this.vLibelle.SupportTransparency = false;
            this.vLibelle.TabIndex = 1;
            this.vLibelle.TextInterieur = "";
            // 
            // avType
            // 
            this.avType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avType.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avType.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avType.DropDownWidth = 95;
            this.avType.Enumeration = "DalvaFen.TypeAdresses,DalvaFen";
            this.avType.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avType.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avType.FormattingEnabled = true;
            this.avType.Location = new System.Drawing.Point(114, 29);
            this.avType.Name = "avType";
            this.avType.Size = new System.Drawing.Size(270, 21);
            this.avType.TabIndex = 3;
            // 
            // ModifAdresses
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vFax);
            this.Controls.Add(this.vLabel5);
            this.Controls.Add(this.vLabel4);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vGroupBoxCoord);
            this.Controls.Add(this.vTel);
            this.Controls.Add(this.vLibelle);
            this.Controls.Add(this.avType);
            this.Name = "ModifAdresses";
            this.Size = new System.Drawing.Size(669, 253);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.vGroupBoxCoord.ResumeLayout(false);
            this.vGroupBoxCoord.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

    }
    #endregion
}
