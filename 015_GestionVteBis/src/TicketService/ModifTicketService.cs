/*
 * Edits one service ticket record of table ts_params through a two-tab form. CreationMetier or
 * ModificationMetier creates the business object and keeps it in _MetierTicketService. DataLoaded,
 * PrepareData and CheckData all dereference that field, so one of those two must run first.
 * DataLoaded copies the object's values into the controls, PrepareData copies them back and calls
 * SauveXML, and CheckData validates the object and points the user at the failing control. The
 * check box handlers keep the follow-up, SMS, e-mail and message editor controls consistent with
 * each other.
 */
using AvControl;
using ObnoTor;
using AvSaisie;
using AvTextBox;
using GestionVte.Client;
using LienSGBDM;
using LoadResources;
using logger;
using Mailing;
using piu_GestionStock.DAL;
using piu_GestionStock.Metier;
using piu_GestionStock.Metier.Vente;
using ralrifen_GestionStock.Metier.Vente;
using evroBex.Factures;
using DalvaFen;
using DalvaFen.DataIntegrite;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using System.Data.SqlTypes;
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using TemplateObjet;
using VegaControl;
using TemplateRecord;

namespace GestionVteBis.TicketService
{
	public class ModifTicketService : RecordMetier
	{
		private MetierTicketService _MetierTicketService;

		#region Constructeur
		public ModifTicketService()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
		}



		/// <summary>
		/// This is the same table name as TableSchema.Table in InitializeComponent, so the two must
		/// change together.
		/// </summary>
		protected override string GetSQLTableName()
		{
			return "ts_params";
		}
		#endregion

		#region DonnePour FORM ENTREE -METIER
		protected override void DataLoaded(object LoadedData)
		{
			// The libellé and the model criterion come through accessor methods; the other values
			// come from InfoService, and the ticket text arrives as an array of lines.
			vTextBoxLibelle.Text = this._MetierTicketService.GetTicketServiceLibelle();
			avCritmod1.NextGenChoix = this._MetierTicketService.GetTicketServiceNoCritMod();
			vTitre.Text = _MetierTicketService.InfoService.Titre;
			vTextTicket.Lines = _MetierTicketService.InfoService.TextTicket;
			vCheckdate.Checked = _MetierTicketService.InfoService.DemanderUneDate;
			vImpression.Value = _MetierTicketService.InfoService.NombreDeCopy;
			// Setting these check boxes can raise their CheckedChanged handlers, which enable or
			// disable the dependent controls.
			vSuivi.Checked = _MetierTicketService.InfoService.Suivi;
			vSMS.Checked = _MetierTicketService.InfoService.SMS;
			vEmail.Checked = _MetierTicketService.InfoService.Email;
			saisieSMS1.SmsMessage = _MetierTicketService.InfoService.SmsMessage;
		}

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // The record is loaded by _Reference converted to a string.
            _MetierTicketService = MetierTicketService.LoadFromTicketService(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
            return _MetierTicketService;
        }

        protected override CMetier CreationMetier()
		{
			_MetierTicketService = new MetierTicketService();
			return _MetierTicketService;

		}

		protected override void PrepareData()
		{
			// SauveXML runs only after every InfoService field has been assigned from the form.
			base.PrepareData();
			_MetierTicketService.SetTicketServiceLibelle(vTextBoxLibelle.Text);
			_MetierTicketService.SetTicketServiceNoCritMod(avCritmod1.NextGenChoix);
			_MetierTicketService.InfoService.TextTicket = vTextTicket.Lines;
			_MetierTicketService.InfoService.Titre = vTitre.Text;
			_MetierTicketService.InfoService.DemanderUneDate = vCheckdate.Checked;
			// The designer sets vImpression's Minimum to 1, so the editor offers no copy count
			// below one.
			_MetierTicketService.InfoService.NombreDeCopy = vImpression.ValueInt;
			_MetierTicketService.InfoService.Suivi = vSuivi.Checked;
			_MetierTicketService.InfoService.SMS = vSMS.Checked;
			_MetierTicketService.InfoService.SmsMessage = saisieSMS1.SmsMessage;
			_MetierTicketService.InfoService.Email = vEmail.Checked;
			_MetierTicketService.SauveXML();
		}

		protected override bool CheckData()
		{
			// For each error reported during validation, the callback maps the code to a control.
			// A libellé error puts a hot spot on its text box, and a VAT regime error makes the
			// criterion control check that its value exists. Any other code is ignored here.
			return _MetierTicketService.CheckData(new ContexteFrontEnd(new ProgressTraitment()),
				(o, e) =>
				{
					switch (e.Erreur)

					{
						case (int)MetierTicketService.DefaultCheckMessage.Libelle:
						{
							var nothing = new VCtrlHotSpot(vTextBoxLibelle, 150994945);
							break;
						}
						case (int)MetierTicketService.DefaultCheckMessage.RegimeTVA:
						{
							avCritmod1.CheckMustExist(true);
							break;
						}
						default:
							break;
					}
				});
		}
		#endregion

		#region Outils pour la FORM ENTREE -

		#region Titre de la FORM

		protected override string GetTitleOnCreate()
		{
			return LoadPack.Translate("Création d'un ticket de services");
		}

		protected override string GetTitleOnUpdate()
		{
			return LoadPack.Translate("Mise à jour d'un ticket de services");
		}


		#endregion

		#endregion




		#region Code généré par le Concepteur Windows Form

		#region Variables privées
		VLabel vLibelle;
		VTextBox vTextBoxLibelle;
		VLabel vLabel1;
		AvCritmod avCritmod1;
		VTextBox vTitre;
		VLabel vLabel2;
		VLabel vLabel3;
		VTextBox vTextTicket;
		VCheckBox vCheckdate;
		System.ComponentModel.IContainer components;
		VLabel vLabel4;
		VNumericUpDown vImpression;
		vSaisieSMS saisieSMS1;
		VTabControl vTabControl1;
		VTabPage vTabPage1;
		VCheckBox vSMS;
		VCheckBox vSuivi;
		VTabPage vTabPage2;
		VSeparator vSeparator1;
		VCheckBox vEmail;
		#endregion

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		void InitializeComponent()
		{
			vLibelle = new VegaControl.VLabel();
			vTextBoxLibelle = new VegaControl.VTextBox();
			vLabel1 = new VegaControl.VLabel();
			avCritmod1 = new AvTextBox.AvCritmod();
			vTitre = new VegaControl.VTextBox();
			vLabel2 = new VegaControl.VLabel();
			vLabel3 = new VegaControl.VLabel();
			vTextTicket = new VegaControl.VTextBox();
			vCheckdate = new VegaControl.VCheckBox();
			vLabel4 = new VegaControl.VLabel();
			vImpression = new VegaControl.VNumericUpDown();
			vTabControl1 = new VegaControl.VTabControl();
			vTabPage1 = new VegaControl.VTabPage();
			vEmail = new VegaControl.VCheckBox();
			vSeparator1 = new VegaControl.VSeparator();
			vSMS = new VegaControl.VCheckBox();
			vSuivi = new VegaControl.VCheckBox();
			vTabPage2 = new VegaControl.VTabPage();
			saisieSMS1 = new Mailing.vSaisieSMS();
			vTabControl1.SuspendLayout();
			vTabPage1.SuspendLayout();
			vTabPage2.SuspendLayout();
			SuspendLayout();
			// 
			// TableSchema
			// 
			TableSchema.Table = "ts_params";
			// 
			// vLibelle
			// 
			vLibelle.AutoSize = true;
			vLibelle.Location = new System.Drawing.Point(13, 13);
			vLibelle.Name = "vLibelle";
			vLibelle.Size = new System.Drawing.Size(37, 13);
			vLibelle.TabIndex = 0;
			vLibelle.Text = "Libellé";
			// 
			// vTextBoxLibelle
			// 
			vTextBoxLibelle.ForceColor = false;
			vTextBoxLibelle.Location = new System.Drawing.Point(135, 10);
			vTextBoxLibelle.Name = "vTextBoxLibelle";
			vTextBoxLibelle.Size = new System.Drawing.Size(319, 20);
			vTextBoxLibelle.SupportTransparency = false;
			vTextBoxLibelle.TabIndex = 1;
			vTextBoxLibelle.TextInterieur = "";
			// 
			// vLabel1
			// 
			vLabel1.Location = new System.Drawing.Point(13, 40);
			vLabel1.Name = "vLabel1";
			vLabel1.Size = new System.Drawing.Size(116, 21);
			vLabel1.TabIndex = 2;
			vLabel1.Text = "Modèle de service";
			vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// avCritmod1
			// 
			avCritmod1.BackColor = System.Drawing.SystemColors.Control;
			avCritmod1.FormSize = new System.Drawing.Size(500, 300);
			avCritmod1.IgnoreRef = "";
			avCritmod1.Location = new System.Drawing.Point(135, 40);
			avCritmod1.Name = "avCritmod1";
			avCritmod1.PremierMembre = true;
			avCritmod1.Size = new System.Drawing.Size(319, 21);
			avCritmod1.TabIndex = 3;
			// 
			// vTitre
			// 
			vTitre.ForceColor = false;
			vTitre.Location = new System.Drawing.Point(135, 67);
			vTitre.Name = "vTitre";
			vTitre.Size = new System.Drawing.Size(319, 20);
			vTitre.SupportTransparency = false;
			vTitre.TabIndex = 5;
			vTitre.TextInterieur = "";
			// 
			// vLabel2
			// 
			vLabel2.AutoSize = true;
			vLabel2.Location = new System.Drawing.Point(13, 70);
			vLabel2.Name = "vLabel2";
			vLabel2.Size = new System.Drawing.Size(28, 13);
			vLabel2.TabIndex = 4;
			vLabel2.Text = "Titre";
			// 
			// vLabel3
			// 
			vLabel3.AutoSize = true;
			vLabel3.Location = new System.Drawing.Point(13, 100);
			vLabel3.Name = "vLabel3";
			vLabel3.Size = new System.Drawing.Size(63, 13);
			vLabel3.TabIndex = 6;
			vLabel3.Text = "Texte ticket";
			// 
			// vTextTicket
			// 
			vTextTicket.ForceColor = false;
			vTextTicket.Location = new System.Drawing.Point(16, 116);
			vTextTicket.Multiline = true;
			vTextTicket.Name = "vTextTicket";
			vTextTicket.Size = new System.Drawing.Size(438, 190);
			vTextTicket.SupportTransparency = false;
			vTextTicket.TabIndex = 7;
			vTextTicket.TextInterieur = "";
			// 
			// vCheckdate
			// 
			vCheckdate.AutoSize = true;
			vCheckdate.ImageFromIconPack = null;
			vCheckdate.Location = new System.Drawing.Point(16, 312);
			vCheckdate.Name = "vCheckdate";
			vCheckdate.Size = new System.Drawing.Size(243, 17);
			vCheckdate.TabIndex = 8;
			vCheckdate.Text = "Demander une date de livraison prévisionnelle";
			vCheckdate.UseVisualStyleBackColor = false;
			// 
			// vLabel4
			// 
			vLabel4.Location = new System.Drawing.Point(13, 334);
			vLabel4.Name = "vLabel4";
			vLabel4.Size = new System.Drawing.Size(223, 21);
			vLabel4.TabIndex = 9;
			vLabel4.Text = "Nombre de tickets à imprimer";
			vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// vImpression
			// 
			vImpression.BackColor = System.Drawing.SystemColors.Window;
			vImpression.ForeColor = System.Drawing.SystemColors.WindowText;
			vImpression.Location = new System.Drawing.Point(314, 334);
			vImpression.Minimum = new Decimal(new int[] { 1, 0, 0, 0 });
			vImpression.Name = "vImpression";
			vImpression.Size = new System.Drawing.Size(140, 21);
			vImpression.TabIndex = 10;
			// 
			// vTabControl1
			// 
			vTabControl1.Controls.Add(vTabPage1);
			vTabControl1.Controls.Add(vTabPage2);
			vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			vTabControl1.Location = new System.Drawing.Point(0, 0);
			vTabControl1.Name = "vTabControl1";
			vTabControl1.SelectedIndex = 0;
			vTabControl1.Size = new System.Drawing.Size(832, 398);
			vTabControl1.TabIndex = 0;
			// 
			// vTabPage1
			// 
			vTabPage1.Controls.Add(vEmail);
			vTabPage1.Controls.Add(vSeparator1);
			vTabPage1.Controls.Add(vSMS);
			vTabPage1.Controls.Add(vSuivi);
			vTabPage1.Controls.Add(vLibelle);
			vTabPage1.Controls.Add(vImpression);
			vTabPage1.Controls.Add(vTextBoxLibelle);
			vTabPage1.Controls.Add(vLabel4);
			vTabPage1.Controls.Add(vLabel1);
			vTabPage1.Controls.Add(vCheckdate);
			vTabPage1.Controls.Add(avCritmod1);
			vTabPage1.Controls.Add(vTextTicket);
			vTabPage1.Controls.Add(vLabel2);
			vTabPage1.Controls.Add(vLabel3);
			vTabPage1.Controls.Add(vTitre);
			vTabPage1.Location = new System.Drawing.Point(4, 22);
			vTabPage1.Name = "vTabPage1";
			vTabPage1.Size = new System.Drawing.Size(824, 372);
			vTabPage1.TabIndex = 0;
			vTabPage1.Text = "Général";
			// 
			// vEmail
			// 
			vEmail.AutoSize = true;
			vEmail.Enabled = false;
			vEmail.ImageFromIconPack = null;
			vEmail.Location = new System.Drawing.Point(507, 59);
			vEmail.Name = "vEmail";
			vEmail.Size = new System.Drawing.Size(271, 17);
			vEmail.TabIndex = 13;
			vEmail.Text = "Prévenir le client par E-Mail  lors du retour du produit";
			vEmail.UseVisualStyleBackColor = false;
			vEmail.CheckedChanged += vEmail_CheckedChanged;
			// 
			// vSeparator1
			// 
			vSeparator1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			vSeparator1.InverseColor = true;
			vSeparator1.Location = new System.Drawing.Point(470, 10);
			vSeparator1.Name = "vSeparator1";
			vSeparator1.Size = new System.Drawing.Size(14, 345);
			vSeparator1.TabIndex = 14;
			vSeparator1.TabStop = false;
			vSeparator1.VerticalSeparator = true;
			// 
			// vSMS
			// 
			vSMS.AutoSize = true;
			vSMS.Enabled = false;
			vSMS.ImageFromIconPack = null;
			vSMS.Location = new System.Drawing.Point(507, 36);
			vSMS.Name = "vSMS";
			vSMS.Size = new System.Drawing.Size(262, 17);
			vSMS.TabIndex = 12;
			vSMS.Text = "Prévenir le client par SMS lors du retour du produit";
			vSMS.UseVisualStyleBackColor = false;
			vSMS.CheckedChanged += vSMS_CheckedChanged;
			// 
			// vSuivi
			// 
			vSuivi.AutoSize = true;
			vSuivi.ImageFromIconPack = null;
			vSuivi.Location = new System.Drawing.Point(507, 13);
			vSuivi.Name = "vSuivi";
			vSuivi.Size = new System.Drawing.Size(146, 17);
			vSuivi.TabIndex = 11;
			vSuivi.Text = "Activer le suivi du service";
			vSuivi.UseVisualStyleBackColor = false;
			vSuivi.CheckedChanged += vSuivi_CheckedChanged;
			// 
			// vTabPage2
			// 
			vTabPage2.Controls.Add(saisieSMS1);
			vTabPage2.Location = new System.Drawing.Point(4, 22);
			vTabPage2.Name = "vTabPage2";
			vTabPage2.Size = new System.Drawing.Size(824, 372);
			vTabPage2.TabIndex = 1;
			vTabPage2.Text = "Message SMS et E-mail";
			//
			// saisieSMS1
			// 
			saisieSMS1.BackColor = System.Drawing.SystemColors.Control;
			saisieSMS1.Dock = System.Windows.Forms.DockStyle.Fill;
			saisieSMS1.Enabled = false;
			saisieSMS1.Location = new System.Drawing.Point(0, 0);
			saisieSMS1.Name = "saisieSMS1";
			saisieSMS1.Size = new System.Drawing.Size(824, 372);
			saisieSMS1.SmsMessage = "";
			saisieSMS1.TabIndex = 11;
			// 
			// ModifTicketService
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(vTabControl1);
			Name = "ModifTicketService";
			Size = new System.Drawing.Size(832, 398);
			vTabControl1.ResumeLayout(false);
			vTabPage1.ResumeLayout(false);
			vTabPage1.PerformLayout();
			vTabPage2.ResumeLayout(false);
			ResumeLayout(false);

		}

		#endregion

		#region Check control

		/// <summary>
		/// Follow-up and the delivery-date request exclude each other. Turning follow-up on enables
		/// the SMS and e-mail boxes and disables the date box, and turning it off does the reverse.
		/// </summary>
		private void vSuivi_CheckedChanged(object sender, EventArgs e)
		{
			vSMS.Enabled = vSuivi.Checked;
			vEmail.Enabled = vSuivi.Checked;
			vCheckdate.Enabled = !vSuivi.Checked;
		}

		/// <summary>
		/// One message editor serves both channels, so it stays enabled while either SMS or e-mail
		/// is checked; the e-mail handler computes the same value.
		/// </summary>
		void vSMS_CheckedChanged(object sender, EventArgs e)
			{
			saisieSMS1.Enabled = vSMS.Checked || vEmail.Checked;
			}

		void vEmail_CheckedChanged(object sender, EventArgs e)
			{
			saisieSMS1.Enabled = vSMS.Checked || vEmail.Checked;
			}
		#endregion


		#endregion
	}

}
