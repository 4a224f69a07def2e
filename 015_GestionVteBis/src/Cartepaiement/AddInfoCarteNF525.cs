/*
 * Shows a dialog that completes a prepaid card before a sale: barcode, start date, client, amount
 * and a password typed twice. The three-argument constructor copies the card's current values into
 * the inputs and enables each input according to the card's OptionCP flags, and the Shown handler
 * then loads the amount. OK checks the inputs and marks each failing control with a VCtrlHotSpot.
 * It then writes the accepted values back into the same MetierCPCarte passed in and closes with
 * OK. When a barcode is required, closing waits on a database lookup through SGBDM.Action, which
 * may refuse the code or ask the user whether to reuse it.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using VegaControl;
using ObnoTor;
using VegaControl.Templates;
using AvTextBox;
using evroBex;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using LectureCodeBarres;
using TemplateObjet.API;
using Listes;
using LienSGBDM;



namespace GestionVteBis.Cartepaiement
{
	/// <summary>
	/// Description résumée de AddInfoCarte.
	/// </summary>
	public class AddInfoCarteNF525 : ObnoTor.VForm
	{
		#region Variables locales
		
		/// <summary>
		/// Schema source for table cp_carte; the amount and password boxes bind their fields to it.
		/// </summary>
		private LienSGBDM.UIs.FileSchema fileCP_Carte;
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Options from the card's parameters; they decide which inputs are enabled and which
        /// checks OK runs.
        /// </summary>
        torbeZo.OptionCP _OptionCP;
        /// <summary>
        /// Card being edited; OK writes the accepted values into this same object.
        /// </summary>
        public MetierCPCarte MetierCPCarte;
        /// <summary>
        /// Used only to test whether a barcode is already taken by another card in the current
        /// sale.
        /// </summary>
        MetierDebit MetierDebit;

        /// <summary>
        /// Sale date; the start date may not be earlier than it.
        /// </summary>
        System.DateTime _DateVte;

        private VegaControl.Templates.VButtonTemplate vAnnuler;
        private VegaControl.Templates.VButtonTemplate vOk;
        private VegaControl.VTabControl vTabControl1;
        private VegaControl.VTabPage vTabPage1;
        private VegaControl.VLabel vLabel1;
        private AvTextBox.AvRechFile avRechClient;
        private VegaControl.Templates.VButtonTemplate vModifier;
        private VegaControl.Templates.VButtonTemplate vCreer;
        private ObnoTor.AvDate avDate1;
        private VegaControl.VLabel vLabel2;
        private VegaControl.VTextBox vTextBox1;
        private VegaControl.VLabel vLabel3;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBox1;
        private VegaControl.VLabel vLabel4;
        private VegaControl.VLabel vLabel5;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBox2;
        private VegaControl.VSeparator vSeparator1;
        private VegaControl.VLabel vLabel6;
        /// <summary>
        /// Amount on the card, bound to the field valeur; OK rejects zero or negative values.
        /// </summary>
        private LienSGBDM.UIs.SchemaNumericUpDown vValeur;

        #endregion

        #region Constructeurs/Destructeurs

        public AddInfoCarteNF525()
        {
            InitializeComponent();

            // Starts as Cancel, so only an accepting path in OK reports OK.
            this.DialogResult= DialogResult.Cancel;
        }
        public AddInfoCarteNF525(MetierCPCarte MetierCPCarte, MetierDebit MetierDebit, DateTime DateVte)
            : this()
        {
            this.MetierDebit = MetierDebit;
            this._OptionCP = MetierCPCarte.MetierCPParam.OptionCP;
            this.MetierCPCarte = MetierCPCarte;

            // Both password boxes get the stored password, so an unchanged password passes the
            // match check on OK.
            avDate1.Date = MetierCPCarte.GetCPCarteDateDepart();
            schemaTextBox1.Text = MetierCPCarte.GetCPCartePW();
            schemaTextBox2.Text = MetierCPCarte.GetCPCartePW();
            vTextBox1.Text = MetierCPCarte.GetCodeCode();
            avRechClient.NextGenChoix = MetierCPCarte.GetCPCarteNoMembre();

            this._DateVte = DateVte;

            // The date, password and barcode are validated and written on OK only when their
            // option is on; otherwise their boxes stay disabled.
            avDate1.Enabled = _OptionCP.DemanderDateDeb;

            schemaTextBox1.Enabled = _OptionCP.DemanderLePW;
            schemaTextBox2.Enabled = _OptionCP.DemanderLePW;

            vTextBox1.Enabled = _OptionCP.ForceBarre;


            // Without a configured limit the amount is unbounded, replacing the designer's limit
            // of 1000000000.
            if (_OptionCP.ValeurMax)
            {
                vValeur.Maximum = _OptionCP.MaxValue;
            }
            else
            {
                vValeur.Maximum = Decimal.MaxValue;
            }
        }
        
        #endregion

        #region Evènements de la form




        /// <summary>
        /// Modify is enabled only while a client code is chosen.
        /// </summary>
        private void avRechClient_DataValidated(object sender, EventArgs e)
		{
			if ( avRechClient.Choix!="")
			{
				vModifier.Enabled=true;
			}
			else
			{
                vModifier.Enabled = false;
            }
        }

        #region Bouton Créer
        private void vCreer_Click(object sender, System.EventArgs e)
		{
			//Creer

				Clients.ClientsModif tauxcli=new Clients.ClientsModif();

				// Opens the client editor on an empty key for a new record;
				// Window_ApresParentReactive picks up the result when the editor returns.
				VForm newform=tauxcli.CreateRecordWindow(FindForm());

                newform.Owner = this.FindForm();
				newform.ApresParentReactive+=new EventHandler(Window_ApresParentReactive);

                tauxcli.LoadData("", false, "");
		}



		private void vModifier_Click(object sender, System.EventArgs e)
		{
			//Modifier

			if (avRechClient.Choix!="")
			{
                Clients.ClientsModif tauxcli = new Clients.ClientsModif();

                VForm newform = tauxcli.CreateRecordWindow(FindForm());

                newform.Owner = this.FindForm();
                newform.ApresParentReactive += new EventHandler(Window_ApresParentReactive);

                // Same editor, loaded on the chosen client's code.
                tauxcli.LoadData(avRechClient.Choix, false, "");
            }
		}

        #endregion

        /// <summary>
        /// Sender is the editor window opened by Create or Modify. Only a validated record replaces
        /// the chosen client, so cancelling the editor leaves the search box unchanged.
        /// </summary>
        private void Window_ApresParentReactive(object sender, EventArgs e)
        {
            IBrowseRecordFormTemplate Editor;

            Editor = ((IBrowseRecordFormTemplateContainer)sender).GetContain();

            if (Editor.GetIfRecordValidated())
            {
                avRechClient.Choix = (string)Editor.GetActiveReference();
            }
        }

        #region Bouton OK
        private void vOk_Click(object sender, System.EventArgs e)
		{
            // Every check runs even after one fails, so all faulty controls are marked in a single
            // click.
            bool HasErreur;

            HasErreur = false;

            if (_OptionCP.DemanderLePW)
            {
                // Both password boxes lower-case their input, so the match test ignores case.
                if (schemaTextBox1.Text == "")
                {
                    new VCtrlHotSpot(schemaTextBox1, 150994945);

                    HasErreur = true;
                }
                else if (schemaTextBox1.Text != schemaTextBox2.Text)
                {
                    new VCtrlHotSpot(schemaTextBox2, 150995019);

                    HasErreur = true;
                }
            }


            // Example: a sale on the 10th with a start date on the 9th fails; a start date on the
            // 10th or later passes.
            if (_OptionCP.DemanderDateDeb && this._DateVte > avDate1.Date)
            {
                new VCtrlHotSpot(avDate1, 150994945);

                HasErreur = true;
            }

            if (vValeur.Value <= 0)
            {
                new VCtrlHotSpot(vValeur, 150994945);

                HasErreur = true;
            }

            if (this._OptionCP.ForceBarre)
            {
                // Blanks and leading zeros are dropped before the checks, so " 0012345678905" is
                // tested as "12345678905".
                string Code = vTextBox1.Text.Trim().TrimStart(new char[] { '0' });

                if (Ean13.Numeric(Code) == false)
                {
                    new VCtrlHotSpot(vTextBox1, new logger.FENBEZO_Error(150994960, new object[] { LoadResources.LoadPack.Translate("Le code barres n'est pas numérique") }));

                    HasErreur = true;
                }
                else if (Ean13.VerificationKey(Code) == false)
                {
                    // On a wrong check digit, the message shows the key Ean13 computes from all
                    // digits but the last.
                    new VCtrlHotSpot(vTextBox1, new logger.FENBEZO_Error(150994960, new object[] { Ean13.CalCulKey(Code.Substring(0, Code.Length - 1)) }));

                    HasErreur = true;
                }
                else if(MetierDebit.IsCPCarteExiste(Code))
                {
                    new VCtrlHotSpot(vTextBox1, new logger.FENBEZO_Error(150995109, new object[] { "Le code-barres est déjà utilisé dans la vente" }));

                    HasErreur = true;
                }
            }

            this.DialogResult= DialogResult.Cancel;

            if(HasErreur)
            {
                return;
            }            
			// The result is set to OK here only when no stored-code check follows; otherwise the
			// callback sets it just before closing.
			if (!this._OptionCP.ForceBarre)
			{
				this.DialogResult=DialogResult.OK;
			}
            
			// Values go into the card before the barcode lookup, so they stay on the card object
			// even if the code is then refused or the user answers No.
			if (_OptionCP.DemanderDateDeb)
			{
				this.MetierCPCarte.SetCPCarteDateDepart(avDate1.Date);
			}
			if (_OptionCP.DemanderLePW)
			{
                this.MetierCPCarte.SetCPCartePW(schemaTextBox1.Text);
			}

            // The client and amount are written whatever the options say.
            this.MetierCPCarte.SetCPCarteNoMembre(avRechClient.NextGenChoix);
            this.MetierCPCarte.SetCPCarteValeur(vValeur.Value);

            if (this._OptionCP.ForceBarre)
            {
                // Stores the raw text, not the trimmed, zero-stripped Code checked above.
                this.MetierCPCarte.SetCodeCode(vTextBox1.Text);

                bool testcode;
                bool testvalider;

                testcode = false;
                testvalider = false;

                // The first delegate runs the lookup with the c that SGBDM.Action supplies and
                // records the outcome in the two captured flags; the second delegate reads those
                // flags to decide.
                SGBDM.Action(this.FindForm(), (c) =>
                {
                    testcode = this.MetierCPCarte.IsCodeExsite(c);
                    if (testcode)
                    {
                        // When the code exists, the card holding it is loaded to test whether it
                        // is active at the current time.
                        MetierCPCarte cpcarte_prec = MetierCPCarte.LoadFromCPCarte(c, this.MetierCPCarte.GetCodeCode());
                        testvalider = cpcarte_prec.IsActive(DateTime.Now);
                    }
                }
                , (t) =>
                {

                    // A code on an active card is refused and the dialog stays open. A code on an
                    // inactive card is reused only if the user answers Yes, and No is the default
                    // button. An unused code is accepted. Only the accepting paths set OK and
                    // close.
                    if (testvalider && testcode)
                    {
                        MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("Le code est déjà utilisé sur une autre carte et la carte est toujous valide\nVous ne pouvez pas l'utiliser!"), LoadResources.LoadPack.Translate("Attention"));
                    }
                    else if (testcode)
                    {
                        if (MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("Le code est déjà utilisé sur une autre carte\nVoulez-vous l'utiliser?"), LoadResources.LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }

                }
                , null
                );

                // Returns without closing; on this path only the callback closes the dialog.
                return;
            }

            // With no barcode required, the result was already set to OK above.
            this.Close();
		}
#endregion

        #region Bouton Annuler
        /// <summary>
        /// Closes without writing anything to the card object.
        /// </summary>
        private void vAnnuler_Click(object sender, System.EventArgs e)
		{
			//Menu Annluler
			this.DialogResult= DialogResult.Cancel;
			this.Close ();
		}
        #endregion

        /// <summary>
        /// Reads _OptionCP and MetierCPCarte, which only the three-argument constructor sets. The
        /// option's limit is applied before the stored amount is loaded into the box.
        /// </summary>
        private void AddInfoCarte_Shown(object sender, EventArgs e)
        {
            if (_OptionCP.ValeurMax)
            {
                vValeur.Maximum = _OptionCP.MaxValue;
            }

            vValeur.Value = this.MetierCPCarte.GetCPCarteValeur();
        }

        #endregion



        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose, not from the
			// finalizer.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.vAnnuler = new VegaControl.Templates.VButtonTemplate();
            this.vOk = new VegaControl.Templates.VButtonTemplate();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.vLabel6 = new VegaControl.VLabel();
            this.vValeur = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.fileCP_Carte = new LienSGBDM.UIs.FileSchema(this.components);
            this.vSeparator1 = new VegaControl.VSeparator();
            this.schemaTextBox2 = new LienSGBDM.UIs.SchemaTextBox();
            this.schemaTextBox1 = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel4 = new VegaControl.VLabel();
            this.vTextBox1 = new VegaControl.VTextBox();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.avDate1 = new ObnoTor.AvDate();
            this.vModifier = new VegaControl.Templates.VButtonTemplate();
            this.vLabel1 = new VegaControl.VLabel();
            this.vCreer = new VegaControl.Templates.VButtonTemplate();
            this.avRechClient = new AvTextBox.AvRechFile();
            this.vLabel5 = new VegaControl.VLabel();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vAnnuler
            // 
            this.vAnnuler.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Annuler;
            this.vAnnuler.Location = new System.Drawing.Point(390, 263);
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vOk
            // 
            this.vOk.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Ok;
            this.vOk.Location = new System.Drawing.Point(309, 263);
            this.vOk.Name = "vOk";
            this.vOk.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new System.EventHandler(this.vOk_Click);
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Location = new System.Drawing.Point(12, 12);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(453, 245);
            this.vTabControl1.TabIndex = 0;
            this.vTabControl1.TabStop = false;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.vLabel6);
            this.vTabPage1.Controls.Add(this.vValeur);
            this.vTabPage1.Controls.Add(this.vSeparator1);
            this.vTabPage1.Controls.Add(this.schemaTextBox2);
            this.vTabPage1.Controls.Add(this.schemaTextBox1);
            this.vTabPage1.Controls.Add(this.vLabel4);
            this.vTabPage1.Controls.Add(this.vTextBox1);
            this.vTabPage1.Controls.Add(this.vLabel3);
            this.vTabPage1.Controls.Add(this.vLabel2);
            this.vTabPage1.Controls.Add(this.avDate1);
            this.vTabPage1.Controls.Add(this.vModifier);
            this.vTabPage1.Controls.Add(this.vLabel1);
            this.vTabPage1.Controls.Add(this.vCreer);
            this.vTabPage1.Controls.Add(this.avRechClient);
            this.vTabPage1.Controls.Add(this.vLabel5);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(445, 219);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Informations";
            this.vToolTip.SetToolTip(this.vTabPage1, "");
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(3, 123);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(184, 21);
            this.vLabel6.TabIndex = 8;
            this.vLabel6.Text = "&Montant sur la carte";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel6, "");
            // 
            // vValeur
            // 
            this.vValeur.AutoIntervale = false;
            this.vValeur.BackColor = System.Drawing.SystemColors.Window;
            this.vValeur.Champs = "valeur";
            this.vValeur.FileSchema = this.fileCP_Carte;
            this.vValeur.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vValeur.Location = new System.Drawing.Point(193, 123);
            this.vValeur.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.vValeur.Name = "vValeur";
            this.vValeur.Size = new System.Drawing.Size(101, 21);
            this.vValeur.TabIndex = 9;
            this.vToolTip.SetToolTip(this.vValeur, "");
            // 
            // fileCP_Carte
            // 
            this.fileCP_Carte.Table = "cp_carte";
            // 
            // vSeparator1
            // 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(6, 150);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(427, 10);
            this.vSeparator1.TabIndex = 10;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // schemaTextBox2
            // 
            this.schemaTextBox2.Champs = "code";
            this.schemaTextBox2.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.schemaTextBox2.FileSchema = this.fileCP_Carte;
            this.schemaTextBox2.ForceColor = false;
            this.schemaTextBox2.Location = new System.Drawing.Point(193, 192);
            this.schemaTextBox2.Name = "schemaTextBox2";
            this.schemaTextBox2.PasswordChar = '*';
            this.schemaTextBox2.Size = new System.Drawing.Size(249, 20);
            this.schemaTextBox2.SupportTransparency = false;
            this.schemaTextBox2.TabIndex = 14;
            this.schemaTextBox2.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextBox2, "");
            // 
            // schemaTextBox1
            // 
            this.schemaTextBox1.Champs = "code";
            this.schemaTextBox1.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.schemaTextBox1.FileSchema = this.fileCP_Carte;
            this.schemaTextBox1.ForceColor = false;
            this.schemaTextBox1.Location = new System.Drawing.Point(193, 166);
            this.schemaTextBox1.Name = "schemaTextBox1";
            this.schemaTextBox1.PasswordChar = '*';
            this.schemaTextBox1.Size = new System.Drawing.Size(249, 20);
            this.schemaTextBox1.SupportTransparency = false;
            this.schemaTextBox1.TabIndex = 12;
            this.schemaTextBox1.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextBox1, "");
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(3, 166);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(184, 21);
            this.vLabel4.TabIndex = 11;
            this.vLabel4.Text = "&Mot de passe ";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel4, "");
            // 
            // vTextBox1
            // 
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(193, 14);
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(249, 20);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 1;
            this.vTextBox1.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBox1, "");
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(3, 13);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(184, 21);
            this.vLabel3.TabIndex = 0;
            this.vLabel3.Text = "&Code barres de la carte";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(3, 40);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(184, 21);
            this.vLabel2.TabIndex = 2;
            this.vLabel2.Text = "&Date de début";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // avDate1
            // 
            this.avDate1.BackColor = System.Drawing.SystemColors.Control;
            this.avDate1.DateMin = null;
            this.avDate1.Location = new System.Drawing.Point(193, 40);
            this.avDate1.Name = "avDate1";
            this.avDate1.Size = new System.Drawing.Size(101, 21);
            this.avDate1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.avDate1, "Date de début de validité de la carte");
            // 
            // vModifier
            // 
            this.vModifier.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Modifier;
            this.vModifier.Enabled = false;
            this.vModifier.Location = new System.Drawing.Point(274, 94);
            this.vModifier.Name = "vModifier";
            this.vModifier.TabIndex = 7;
            this.vModifier.TabStop = false;
            this.vToolTip.SetToolTip(this.vModifier, "Modifie l\'enregistrement actuellement sélectionné");
            this.vModifier.UseVisualStyleBackColor = true;
            this.vModifier.Click += new System.EventHandler(this.vModifier_Click);
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(3, 67);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(184, 21);
            this.vLabel1.TabIndex = 4;
            this.vLabel1.Text = "&Client";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vCreer
            // 
            this.vCreer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Nouveau;
            this.vCreer.Location = new System.Drawing.Point(193, 94);
            this.vCreer.Name = "vCreer";
            this.vCreer.TabIndex = 6;
            this.vCreer.TabStop = false;
            this.vToolTip.SetToolTip(this.vCreer, "Crée un nouvel enregistrement");
            this.vCreer.UseVisualStyleBackColor = true;
            this.vCreer.Click += new System.EventHandler(this.vCreer_Click);
            // 
            // avRechClient
            // 
            this.avRechClient.BackColor = System.Drawing.SystemColors.Control;
            this.avRechClient.FormSize = new System.Drawing.Size(0, 0);
            this.avRechClient.IgnoreRef = "";
            this.avRechClient.Location = new System.Drawing.Point(193, 67);
            this.avRechClient.MaxLength = 32767;
            this.avRechClient.Name = "avRechClient";
            this.avRechClient.Size = new System.Drawing.Size(249, 23);
            this.avRechClient.TabIndex = 5;
            this.avRechClient.TableToUse = AvTextBox.AvRechFile.table.CltPrestataire;
            this.vToolTip.SetToolTip(this.avRechClient, "");
            this.avRechClient.DataValidated += new System.EventHandler(this.avRechClient_DataValidated);
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(3, 191);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(184, 21);
            this.vLabel5.TabIndex = 13;
            this.vLabel5.Text = "Ressaisie du m&ot de passe";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel5, "");
            // 
            // AddInfoCarteNF525
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(477, 298);
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vAnnuler);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddInfoCarteNF525";
            this.Text = "Complément d\'informations sur la carte pré-payée";
            this.vToolTip.SetToolTip(this, "");
            this.Shown += new System.EventHandler(this.AddInfoCarte_Shown);
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vTabPage1.PerformLayout();
            this.ResumeLayout(false);

        }


		#endregion


		#endregion

	}
}
