/*
 * A modal dialog where the cashier picks how a sale's receipt is delivered: printed, sent by
 * e-mail, sent by e-mail with the address saved on the member record, fetched by the customer
 * through a QR code, or not at all. Each button sets a distinct DialogResult and closes the form,
 * and the caller then reads DialogResult, Email and Motif. The Shown handler runs after any
 * constructor, so the button enabling and AcceptButton it chooses from user settings replace those
 * set in the constructors. The QR-code path polls a web ticket API in a progress action until the
 * ticket is activated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using ObnoTor;
namespace Ventes.GestionVente
{
    /// <summary>
    /// Description résumée de AppelImpression.
    /// </summary>
    public class AppelImpression : VForm
    {
        /// <summary>
        /// Backing field for OnImpression, whose setter also locks the reprint-reason controls.
        /// </summary>
        bool _OnImpression = false;
        /// <summary>
        /// Set only by the MetierDebit constructor; the non-till QR-code path reads the sale line
        /// number and amount from it.
        /// </summary>
        evroBex.MetierDebit _MetierDebit = null;

        private System.ComponentModel.IContainer components = null;
        private VegaControl.VButton vImprimer;
        private VegaControl.VButton vPoste;
        private VegaControl.VTextBox vEmail;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VComboBox vRasoinRe;
        private VegaControl.VButton vAnnuler;
        private VegaControl.VButton vPostMailSauve;

        private VegaControl.VButton vQR_Code;

        public String Email
        {
            get
            {
                // The setter lowercases but keeps surrounding spaces, so the trim happens here on
                // read.
                return vEmail.Text.ToLower().Trim();
            }
            set
            {
                vEmail.Text = value.ToLower();
            }
        }

        /// <summary>
        /// Member whose record receives the address in vPostMailSauve_Click; Shown enables that
        /// button only when this is set.
        /// </summary>
        public long? NoMembre
        {
            get;
            set;
        }

        public String Motif
        {
            get
            {
                return vRasoinRe.Text.Trim();
            }
        }

        public bool OnImpression
        {
            get
            {
                return _OnImpression;
            }
            set
            {
                _OnImpression = value;
                // When true, the reason combo and its label are disabled, so Motif stays at
                // whatever the combo already holds.
                vRasoinRe.Enabled = !value;
                vLabel3.Enabled = !value;

            }
        }


        /// <summary>
        /// Indique si le ticket provient de la caisse
        /// </summary>
        public bool Caisse { get; set; }




        /// <summary>
        /// Constructeur
        /// </summary>
        public AppelImpression()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Form
            //
            InitializeComponent();
            // The setting lists reasons separated by '|' or ';'. Example: "  ;Oubli| Perte ;"
            // trims to ";Oubli| Perte ;", loses its edge separators to give "Oubli| Perte", then
            // splits into "Oubli" and " Perte", which the loop trims. An empty setting yields one
            // empty item.
            string[] FormulaireMail = Parametre.CurrentUser.Params.GetString("OptionsTicketMailNoteNoteR2").Trim().Trim( ';', ',', '|').Trim().Split('|', ';');
            for (int i = 0; i < FormulaireMail.Length; i++)
            {
                FormulaireMail[i] = FormulaireMail[i].Trim();
            }
            vRasoinRe.Items.AddRange(FormulaireMail);
            // Without the free-text option, the user can only choose one of the listed reasons.
            if (!Parametre.CurrentUser.Params.GetBool("OptionsTicketMailNoteLibreR2"))
                vRasoinRe.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="MetierDebit"></param>
        public AppelImpression(
            evroBex.MetierDebit MetierDebit):
            this()
        {
            _MetierDebit = MetierDebit;
        }

        /// <summary>
        /// The choice proposed first at the till: the e-mail when asked, else the print; the saved
        /// e-mail also when a CSV receipt is required, the QR code when the settings ask for it.
        /// </summary>
        public AppelImpression(bool Csv, bool Email, bool Impression, bool RepTicker) :
            this()
        {
            Caisse = true;
            // Enter triggers e-mail if requested, otherwise printing, otherwise no button.
            AcceptButton = Email ? vPoste : Impression ? vImprimer : null;
            vPostMailSauve.Enabled = Csv || Email;
            vQR_Code.Visible = RepTicker;
        }

        private void vImprimer_Click(object sender, System.EventArgs e)
        {

            // Yes is the result the caller gets for the print choice.
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void vPoste_Click(object sender, System.EventArgs e)
        {
            // OK is returned only for a non-empty address that IsMail accepts; the check uses the
            // same lowercased, trimmed form the Email getter returns.
            if (vEmail.Text.Trim() != "" &&
                TemplateObjet.API.FormatString.IsMail(vEmail.Text.ToLower().Trim()))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                // On an invalid address the form stays open and the e-mail field is flagged.
                new VCtrlHotSpot(vEmail, 150994970);
            }
        }

        private void vAnnuler_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void vPostMailSauve_Click(object sender, System.EventArgs e)
        {
            if (vEmail.Text.Trim() != "" &&
                TemplateObjet.API.FormatString.IsMail(vEmail.Text.ToLower().Trim()))
            {
                // The text is copied into a local before the delegate captures it.
                String email1 = vEmail.Text;
                // The first delegate loads the client for NoMembre, stores the address and saves.
                // The second sets OK and closes. NoMembre.Value needs a member number, which
                // Shown's enabling rule ensures.
                LienSGBDM.SGBDM.Action(FindForm(), c =>
                {
                    torbeZo.MetierClient _MetierClient = torbeZo.MetierClient.LoadFromClient(c, NoMembre.Value);
                    _MetierClient.SetMembreMail(email1);
                    _MetierClient.Sauvegarde(c, false);
                }, t =>
                {
                    DialogResult = DialogResult.OK;
                    Close();
                });
            }
            else
            {
                new VCtrlHotSpot(vEmail, 150994970);
            }
        }

        private void AppelImpression_Shown(object sender, System.EventArgs e)
        {
            // Starting default; the checks below may replace it with vPoste or vImprimer.
            AcceptButton = vAnnuler;

            // Saving the address needs both a member and a non-empty "usermail" setting.
            if (NoMembre != null && Parametre.CurrentUser.Params.GetString("usermail") != "")
            {
                vPostMailSauve.Enabled = true;
            }
            else
            {
                vPostMailSauve.Enabled = false;
            }

            // Printing is offered only when the ticket port is configured.
            if (ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsParametrage)
            {
                vImprimer.Enabled = true;
            }
            else
            {
                vImprimer.Enabled = false;
            }
            // Every e-mail-based choice, QR code included, depends on "usermail". Without it,
            // Enter prints if a port is configured and otherwise stays on vAnnuler.
            if (Parametre.CurrentUser.Params.GetString("usermail") != "")
            {
                vEmail.Enabled = true;
                vPoste.Enabled = true;
                vQR_Code.Enabled = true;
                AcceptButton = vPoste;
            }else
            {
                vEmail.Enabled = false;
                vPoste.Enabled = false;
                vQR_Code.Enabled = false;
                if (ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.IsParametrage)
                {
                    AcceptButton = vImprimer;
                }
            }
        }

        private void vQR_Code_Click(object sender, EventArgs e)
        {
            // Abort marks the QR-code choice. At the till the form closes at once and leaves the
            // rest to the caller.
            DialogResult = DialogResult.Abort;
            if (Caisse)
            {
                Close();
                return;
            }
            long noLigVte = _MetierDebit.GetLigVteNoLigVte().Value;



            LienSGBDM.SGBDM.ActionTraitement(FindForm(), (c, t) =>
                                        {
                                            // The signature is taken as the third tab-separated
                                            // field of the reader's text for this sale line.
                                            string signature  = c.SQLReader((String)String.Format(@"SELECT signature FROM ligvte WHERE no_ligvte = {0}", noLigVte)).ToString().Split('\t')[2];


                                            // The client targets the "/api/Ticket" endpoint of the
                                            // replicator's web API and reuses its session token.
                                            solsaVex.ClientApi.Ticket.ClientTicket clienTicket = new solsaVex.ClientApi.Ticket.ClientTicket(LienSGBDM.SGBDM.Replicateur.WebAPI.WebServiceURI + "/api/Ticket");
                                            clienTicket.SetSessionToken(LienSGBDM.SGBDM.Replicateur.WebAPI.SessionID);
                                            int i = 0;
                                            ApiPolaris.Ticket.Ticket.TicketInfo ticketInfo = null;
                                            // The same ticket info is posted every 250 ms until
                                            // the response reports Activer. CancelCheck lets the
                                            // user stop the wait. On the first pass only, the PIN
                                            // is shown, formatted "{0:00 00}", so 1234 appears as
                                            // "12 34".
                                            do
                                            {

                                                ticketInfo = clienTicket.TicketPostTicketActif(new ApiPolaris.Ticket.Ticket.TicketInfo
                                                {
                                                    noTicket = noLigVte,
                                                    Signature = signature,
                                                    Montant = _MetierDebit.GetLigVtePVTTTC().Value
                                                });
                                                c.ProgressTraitment.CancelCheck();
                                                if (i == 0)
                                                {
                                                    t.Stats.ClearSteps();
                                                    t.Stats.AddStep(new TemplateObjet.ProgressStep(LoadResources.LoadPack.StringFormat("Le numéro du ticket est : {0:00 00}", ticketInfo.CodePin),
                                                    LoadResources.LoadPack.Translate("Donner ce code au client pour qu'il puisse télécharger son ticket")));
                                                    t.Stats.Invalidate();
                                                }
                                                i += 1;
                                                System.Threading.Thread.Sleep(250);
                                            } while (!ticketInfo.Activer);

                                            // Runs only after activation, as the final step of the
                                            // work delegate.
                                            _MetierDebit.ImpressionEmail(c, true);

                                        }, t =>
                                        {
                                            // Completion reports Abort, the same result as the
                                            // till path.
                                            DialogResult = DialogResult.Abort;
                                            Close();
                                        }, (t, Error) =>
                                        {
                                            // Returns true only for the cancellation raised by
                                            // CancelCheck and false for every other error.
                                            if (Error is TemplateObjet.CancelException)
                                                return true;
                                            return false;
                                        }, String.Format(_MetierDebit.MetierJourneeVente.GetNumberFormatInfo(), "Scan du QR-Code par le client", _MetierDebit.GetLigVtePVTTTC().Value), LoadResources.LoadPack.Translate("En attente d'attribution de numéro de ticket"), "...", 1);
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout of the form. vAnnuler is both the CancelButton and carries DialogResult.Cancel,
        /// so Escape closes the form as "no ticket".
        /// </summary>
        private void InitializeComponent()
        {
            this.vImprimer = new VegaControl.VButton();
            this.vPoste = new VegaControl.VButton();
            this.vEmail = new VegaControl.VTextBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.vRasoinRe = new VegaControl.VComboBox();
            this.vAnnuler = new VegaControl.VButton();
            this.vPostMailSauve = new VegaControl.VButton();
            this.vQR_Code = new VegaControl.VButton();
            this.SuspendLayout();
            // 
            // vImprimer
            // 
            this.vImprimer.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.vImprimer.IconSize = 32;
            this.vImprimer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vImprimer.ImageFromIconPack = "facture_";
            this.vImprimer.Location = new System.Drawing.Point(323, 94);
            this.vImprimer.MultiLineLabel = true;
            this.vImprimer.Name = "vImprimer";
            this.vImprimer.Size = new System.Drawing.Size(150, 68);
            this.vImprimer.TabIndex = 5;
            this.vImprimer.Text = "   Le client veut un ticket physique";
            this.vToolTip.SetToolTip(this.vImprimer, "");
            this.vImprimer.UseVisualStyleBackColor = true;
            this.vImprimer.Click += new System.EventHandler(this.vImprimer_Click);
            // 
            // vPoste
            // 
            this.vPoste.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.vPoste.IconSize = 32;
            this.vPoste.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vPoste.ImageFromIconPack = "mail";
            this.vPoste.Location = new System.Drawing.Point(12, 168);
            this.vPoste.MultiLineLabel = true;
            this.vPoste.Name = "vPoste";
            this.vPoste.Size = new System.Drawing.Size(154, 68);
            this.vPoste.TabIndex = 4;
            this.vPoste.Text = "    Ticket par e-mail";
            this.vToolTip.SetToolTip(this.vPoste, "");
            this.vPoste.UseVisualStyleBackColor = true;
            this.vPoste.Click += new System.EventHandler(this.vPoste_Click);
            // 
            // vEmail
            // 
            this.vEmail.ForceColor = false;
            this.vEmail.Location = new System.Drawing.Point(12, 25);
            this.vEmail.Name = "vEmail";
            this.vEmail.Size = new System.Drawing.Size(462, 20);
            this.vEmail.SupportTransparency = false;
            this.vEmail.TabIndex = 1;
            this.vEmail.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vEmail, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.Location = new System.Drawing.Point(12, 9);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(72, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "E-mail d'envoi";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.Location = new System.Drawing.Point(12, 48);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(176, 13);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "Pourquoi réimprimez-vous le ticket ?";
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vRasoinRe
            // 
            this.vRasoinRe.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.vRasoinRe.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vRasoinRe.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vRasoinRe.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vRasoinRe.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vRasoinRe.FormattingEnabled = true;
            this.vRasoinRe.Location = new System.Drawing.Point(12, 64);
            this.vRasoinRe.MaxLength = 128;
            this.vRasoinRe.Name = "vRasoinRe";
            this.vRasoinRe.Size = new System.Drawing.Size(462, 21);
            this.vRasoinRe.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vRasoinRe, "");
            // 
            // vAnnuler
            // 
            this.vAnnuler.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.vAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vAnnuler.IconSize = 32;
            this.vAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vAnnuler.ImageFromIconPack = "delete";
            this.vAnnuler.Location = new System.Drawing.Point(323, 168);
            this.vAnnuler.MultiLineLabel = true;
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.Size = new System.Drawing.Size(150, 68);
            this.vAnnuler.TabIndex = 6;
            this.vAnnuler.Text = "     Le client ne veut pas de ticket";
            this.vToolTip.SetToolTip(this.vAnnuler, "");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vPostMailSauve
            // 
            this.vPostMailSauve.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.vPostMailSauve.IconSize = 32;
            this.vPostMailSauve.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vPostMailSauve.ImageFromIconPack = "paramEBusiness";
            this.vPostMailSauve.Location = new System.Drawing.Point(12, 94);
            this.vPostMailSauve.MultiLineLabel = true;
            this.vPostMailSauve.Name = "vPostMailSauve";
            this.vPostMailSauve.Size = new System.Drawing.Size(306, 68);
            this.vPostMailSauve.TabIndex = 4;
            this.vPostMailSauve.Text = "  Ticket par e-mail et sauvegarder l'adresse e-mail  (vous devez avoir l'accord du client)";
            this.vToolTip.SetToolTip(this.vPostMailSauve, "");
            this.vPostMailSauve.UseVisualStyleBackColor = true;
            this.vPostMailSauve.Click += new System.EventHandler(this.vPostMailSauve_Click);
            // 
            // vQR_Code
            // 
            this.vQR_Code.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.vQR_Code.IconSize = 32;
            this.vQR_Code.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vQR_Code.ImageFromIconPack = "qrcode";
            this.vQR_Code.Location = new System.Drawing.Point(172, 168);
            this.vQR_Code.MultiLineLabel = true;
            this.vQR_Code.Name = "vQR_Code";
            this.vQR_Code.Size = new System.Drawing.Size(146, 68);
            this.vQR_Code.TabIndex = 7;
            this.vQR_Code.Text = "  Ticket par QR-Code";
            this.vToolTip.SetToolTip(this.vQR_Code, "");
            this.vQR_Code.UseVisualStyleBackColor = true;
            this.vQR_Code.Click += new System.EventHandler(this.vQR_Code_Click);
            // 
            // AppelImpression
            // 
            this.AcceptButton = this.vPoste;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(478, 241);
            this.ControlBox = false;
            this.Controls.Add(this.vQR_Code);
            this.Controls.Add(this.vAnnuler);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vRasoinRe);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vEmail);
            this.Controls.Add(this.vPostMailSauve);
            this.Controls.Add(this.vPoste);
            this.Controls.Add(this.vImprimer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AppelImpression";
            this.Text = "Ticket/Facture/Bon...  par E-Mail";
            this.vToolTip.SetToolTip(this, "");
            this.Shown += new System.EventHandler(this.AppelImpression_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
