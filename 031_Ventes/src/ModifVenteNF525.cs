/*
 * Lets the user create or edit a sales day stored in the entvte table, through the business object
 * held in _MetierJourneeVente. ModificationMetier loads that object when editing, and
 * OnOpeningCreation builds or reuses it when creating; DataLoaded or the creation callback then
 * copies its date, shop, till number and label into the controls. The change handlers push edits
 * back into the object, each guarded by _Init, and most then call recalfond to refresh the
 * cash-float entry. CheckData maps the object's error codes onto the controls; code 7 can close
 * earlier unclosed days, either directly or by chaining end-of-day runs. After a save, WritingData
 * prints the object's messages, and closing the form runs the OVentesNF525 plugin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Browse;
using LienSGBDM;
using Listes;
using TemplateObjet;
using TemplateRecord;
using De = DesignProgress;
using How = ObnoTor;
using GV = GestionVteBis;
using Mm = RepMetier;
using Na = AvTextBox;
using R = IOLicence;
using Re = Ventes.NF525;
using Tr = TemplateRecord;
using Ve = VegaControl;

namespace Ventes {
    /// <summary>
    /// Description résumée de Modification de journée de ventes.
    /// <para>Modification d'une journée de ventes.</para>
    /// </summary>
    public class ModifVenteNF525 : Tr.RecordMetier {
        /// <summary>
        /// The sales day being edited or created. ModificationMetier sets it when editing,
        /// OnOpeningCreation sets it when creating, and every handler reads and writes through it.
        /// </summary>
        private evroBex.MetierJourneeVente _MetierJourneeVente;
        /// <summary>
        /// Set by SetBrowseContext only when the context is not a sales day; it is passed on to the
        /// plugin when the form closes.
        /// </summary>
        private Browse.Browse _Browse;
        /// <summary>
        /// Owner of the hosting form, captured in ModifVente_ContainerShown and used as the
        /// plugin's parent window.
        /// </summary>
        private Form _Form;
        /// <summary>
        /// Stays true while the controls are filled in code, so the change handlers neither write
        /// those values back nor trigger a recalculation. DataLoaded and OnOpeningCreation clear it
        /// as their last step.
        /// </summary>
        private bool _Init = true;
        /// <summary>
        /// Set when the plugin throws, so any later FormClosed call returns at once.
        /// </summary>
        private bool _CloseAfterError;

        /// <summary>
        /// A sales day supplied through SetBrowseContext; when present, OnOpeningCreation uses it
        /// instead of creating a new one.
        /// </summary>
        public evroBex.MetierJourneeVente _MetierJourneeVenteAuto;
        protected override string GetSQLTableName() {
            return "entvte";
        }
        protected override void DataLoaded(Object LoadedData) {
            vDate.Date = _MetierJourneeVente.GetEntVteDateVte();
            vMag.NextGenChoix = _MetierJourneeVente.GetEntVteNoMagasin();
            vLibelle.Text = _MetierJourneeVente.GetEntVteLibelle();

            // Till numbers of 100 or more, and closed days, get a wide range and a disabled lock
            // button with no cash-float computation. The designer maximum is 99, so a till number
            // such as 150 needs the bound raised before ValueInt is assigned.
            if (_MetierJourneeVente.GetEntVteCaisse() >= 100 || _MetierJourneeVente.IsCloture)
            {
                vCaisse.Maximum = 900000;
                vbVerrouFCN.Verification = false;
                vbVerrouFCN.Checked = false;
                vbVerrouFCN.Enabled = false;
            }
            else
                CalculFond();

            // School mode admits negative till numbers, so the lower bound is dropped before the
            // value is assigned.
            if (SGBDM.Replicateur.CurrentService.ModeEcoleCaisse)
                vCaisse.Minimum = -900000;
            vCaisse.ValueInt = _MetierJourneeVente.GetEntVteCaisse();

            // In edit mode the date, shop, till and coin entry are read-only, and only the label
            // stays editable.
            vDate.Enabled = false;
            vMag.Enabled = false;
            vCaisse.Enabled = false;
            saisieMonnaies1.Enabled = false;
            _Init = false;
        }
        protected override Mm.CMetier ModificationMetier(RepGestionSQL.SQLDirectReader LoadingTraitment) {
            // _Reference is converted to a string before it is passed to the loader.
            _MetierJourneeVente = evroBex.MetierJourneeVente.LoadEntVte(new LienSGBDM.ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), false, false, false);
            return _MetierJourneeVente;
        }
        protected override Mm.CMetier CreationMetier() {
            // Returns the object that OnOpeningCreation already built; nothing new is created
            // here.
            return _MetierJourneeVente;
        }
        protected override void OnOpeningCreation() {
            evroBex.MetierJourneeVente parent = null;

            // The first delegate obtains the sales day with a database context, and the second
            // applies it to the controls.
            SGBDM.Action(FindForm(), ctx => {
                if (_MetierJourneeVenteAuto != null)
                {
                    parent = _MetierJourneeVenteAuto;
                    return;
                }

                // With no preset day, a new one is created from the current user's profile number.
                parent = evroBex.MetierJourneeVente.CreateMetierJourneeVente(ctx, Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil), false, false, false);
            }, t => {

                _MetierJourneeVente = parent;
                vDate.Date = _MetierJourneeVente.GetEntVteDateVte();
                vMag.NextGenChoix = _MetierJourneeVente.GetEntVteNoMagasin();

                // The till number decides the mode. For example, 105 or -105 takes this branch
                // with a range up to 900000 (or -900000 to -1 in school mode) and locks the
                // fields. A value of 5 takes the else branch, with a range of 0 to 99 (or -99 to
                // -1).
                if (_MetierJourneeVente.GetEntVteCaisse() >= 100 || _MetierJourneeVente.GetEntVteCaisse() <= -100)
                {
                    if (SGBDM.Replicateur.CurrentService.ModeEcoleCaisse)
                    {
                        vCaisse.Minimum = -900000;
                        vCaisse.Maximum = -1;
                    } else
                    {
                        vCaisse.Minimum = 0;
                        vCaisse.Maximum = 900000;

                    }

                    vDate.Enabled = false;
                    vMag.Enabled = false;
                    vCaisse.Enabled = false;

                    vbVerrouFCN.Verification = false;
                    vbVerrouFCN.Checked = false;
                    vbVerrouFCN.Enabled = false;
                }
                else
                {
                    if (SGBDM.Replicateur.CurrentService.ModeEcoleCaisse)
                    {
                        vCaisse.Minimum = -99;
                        vCaisse.Maximum = -1;
                    } else
                    {
                        vCaisse.Minimum = 0;
                        vCaisse.Maximum = 99;
                    }

                    // The lock button is switched to the NF525 rights. A user who holds both
                    // rights gets it pre-checked and disabled, without verification.
                    vbVerrouFCN.Question = R.CSTRights.ModifFondCaisseNF525;
                    vbVerrouFCN.Droit = R.CSTRights.ModifCaisseNF525;

                    if (SGBDM.Replicateur.CurrentRights.ContainsAll(R.CSTRights.ModifFondCaisseNF525, R.CSTRights.ModifCaisseNF525))
                    {
                        vbVerrouFCN.Verification = false;
                        vbVerrouFCN.Checked = true;
                        vbVerrouFCN.Enabled = false;
                    }
                }



                vCaisse.ValueInt = _MetierJourneeVente.GetEntVteCaisse();
                vLibelle.Text = _MetierJourneeVente.GetEntVteLibelle();

                // A reseller profile with no maintenance id cannot change the date, shop or till.
                if (SGBDM.Replicateur.CurrentUser.ProfilToken == R.TokenKind.Revendeur)
                    if (SGBDM.Replicateur.CurrentUser.MaintenanceId == "" || SGBDM.Replicateur.CurrentUser.MaintenanceId == null)
                    {
                        vDate.Enabled = false;
                        vMag.Enabled = false;
                        vCaisse.Enabled = false;
                    }

                // The base creation runs and the cash float is computed before _Init is cleared,
                // so the handlers ignore values set up to this point.
                base.OnOpeningCreation();
                CalculFond();
                _Init = false;
                // The cash drawer opens only for a new day on this station's till and shop, and
                // only when the option is set. The till is compared modulo 100, so till 105
                // matches code 5, and the shop is compared in its string form.
                SGBDM.Action(FindForm(), ctx => {
                    if (parent.IsCreation() 
                    && SGBDM.Replicateur.CurrentToken.CodeCaisse == parent.GetEntVteCaisse() % 100
                    && Parametre.CurrentUser.Params.LocalComportement.OptionVente.OpenTiroirFC)
                    {
                        if (SGBDM.Replicateur.CurrentToken.NoMagasin == parent.GetEntVteNoMagasin().ToString())
                        {
                            ImpressionDirect.ParamIDirect.OptionIDirect.PortTiroir.OpenTiroir(ctx);
                        }
                    }
                });
            });

 
        }

        /// <summary>
        /// Recomputes the cash float in the business object with a database context, then reloads
        /// the coin entry from the result.
        /// </summary>
        private void recalfond() {
            SGBDM.Action(FindForm(), ctx => {
                _MetierJourneeVente.CalCulFondDeCaisse(ctx);
            }, t => {
                CalculFond();
            });

        }
        protected override bool CheckData() {
            bool result = true;

            // A licence-refused date marks the form invalid, yet the business check below still
            // runs so that all of its errors are flagged too.
            if (SGBDM.Replicateur.CurrentLicence.IsDisallowed(vDate.Date))
            {
                new How.VCtrlHotSpot(vDate, 150995045);
                result = false;
            }

            // The business check is the left operand of &&, so it is always evaluated; the
            // callback places a hotspot or prompt for each error code it reports.
            return _MetierJourneeVente.CheckData(new LienSGBDM.ContexteFrontEnd(new ProgressTraitment(null, null, null)), (o, e) => {
                switch (e.Erreur) {
                    case 1:
                        vMag.CheckMustExist(true);
                        break;
                    case 2:
                        new How.VCtrlHotSpot(vCaisse, 150994945);
                        break;
                    case 3:
                        new How.VCtrlHotSpot(vDate, 150994945);
                        break;
                    case 4:
                        new How.VCtrlHotSpot(vDate, 150995061);
                        break;
                    case 5:
                        new How.VCtrlHotSpot(vDate, 150995062);
                        break;
                    case 7:
                        // Code 7 means the previous day is not closed. Under the ValideCaisse or
                        // AccesForce right, the user may choose to close it; refusing flags the
                        // date.
                        AvControl.VBVerrouNext.Autorisation(new LienSGBDM.ContexteFrontEnd(new De.Traitment()), R.CSTRights.ValideCaisse, R.CSTRights.AccesForce, FindForm(), _MetierJourneeVente.GetUMsgLogEntVte(), delegate () {
                            if (MessageBox.Show(FindForm(), LoadResources.LoadPack.Translate("La journée précédente n'est pas clôturée. Voulez-vous la clôturer ?"), LoadResources.LoadPack.Translate("Erreur fiscale"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                            {
                                var journeeventes = new List<evroBex.MetierJourneeVente>();
                                SGBDM.Action(FindForm(), ctx => {
                                    evroBex.MetierJourneeVente mjv = null;
                                    var ouvertes = new List<evroBex.MetierJourneeVente>();
                                    // Selects the days that are opened and not closed, whose
                                    // number masked with 16383 equals ctx.NUR, created before this
                                    // day's entry date and no earlier than a fixed lower bound,
                                    // ordered by creation then number.
                                    foreach (var numbe in ctx.SqlList<long>(string.Format("SELECT no_entvte FROM entvte WHERE ouverture is not null and NOT COALESCE(cloture, false) and no_entvte & 16383 = {0} and datecreate < '{1}' and datecreate >= '2017-08-01' order by datecreate, no_entvte", ctx.NUR, DalvaFen.StringSQL.FormatSQLDate(_MetierJourneeVente.GetEntVteDateSaisie()))))
                                    {
                                        mjv = evroBex.MetierJourneeVente.LoadEntVte(ctx, numbe, false, false, false);
                                        ouvertes.Add(mjv);
                                        // Days not yet at end of day need an end-of-day run
                                        // instead of a direct close.
                                        if (!mjv.IsFinDeJournee)
                                        {
                                            journeeventes.Add(mjv);
                                        }
                                    }

                                    // The loaded days are closed directly only when rows were
                                    // found and none of them needed an end-of-day run.
                                    if (mjv != null && journeeventes.Count == 0)
                                    {
                                        foreach (var ouverte in ouvertes)
                                            ouverte.Cloture(ctx);
                                    }
                                }, t => {
                                    // Days that need an end-of-day run are handled after the
                                    // database step, one at a time, through AppelFj.
                                    if (journeeventes.Count > 0)
                                    {
                                        AppelFj(journeeventes);
                                    }
                                });
                            }
                            else
                                new How.VCtrlHotSpot(vDate, 150995081);
                        });
                        break;
                    case 6:
                        new How.VCtrlHotSpot(vDate, 150995082);
                        break;
                }
            }) && result;
        }

        /// <summary>
        /// Runs end-of-day for each day in turn. It removes the first day from the caller's list
        /// and starts FinJourneeNF525, whose EvFin calls this method again with the same list. For
        /// example, a list [A, B] runs A, then B on A's EvFin, then recalfond on B's EvFin.
        /// </summary>
        private void AppelFj(List<evroBex.MetierJourneeVente> metierjourneeventes) {
            if (metierjourneeventes.Count > 0)
            {
                // Pending keystrokes are processed before the end-of-day window opens.
                System.Windows.Forms.SendKeys.Flush();

                GestionVente.FinJourneeNF525 fj = new GestionVente.FinJourneeNF525();

                fj.EvFin += new EventHandler((s, e1) =>
                {
                    AppelFj(metierjourneeventes);
                });

                evroBex.MetierJourneeVente mjv = metierjourneeventes[0];
                metierjourneeventes.Remove(mjv);
                fj.Run((How.VForm)FindForm(), mjv);
            }
            else
            {
                recalfond();
            }
        }

        /// <summary>
        /// Retourne le titre du formulaire au moment de la creation
        /// </summary>
        /// <returns>le titre de la fenetre </returns>
        protected override string GetTitleOnCreate() {
            return LoadResources.LoadPack.Translate("Création d'une journée de ventes");
        }

        /// <summary>
        /// Retourne le titre du formulaire au moment de la modification
        /// </summary>
        /// <returns>le titre de la fenetre </returns>
        protected override string GetTitleOnUpdate() {
            return LoadResources.LoadPack.Translate("Mise à jour d'une journée de ventes");
        }

        #region Code généré par le Concepteur de composants

        public ModifVenteNF525() {
            InitializeComponent();
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.vGroupBox1 = new Ve.VGroupBox();
            this.vbVerrouFCN = new AvControl.VBVerrouNext();
            this.saisieMonnaies1 = new Re.SaisieMonnaies();
            this.vLabel1 = new Ve.VLabel();
            this.vLibelle = new Na.AvRecherche();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.vLabel5 = new Ve.VLabel();
            this.vLabel4 = new Ve.VLabel();
            this.vLabel3 = new Ve.VLabel();
            this.vLabel2 = new Ve.VLabel();
            this.vCaisse = new Ve.VNumericUpDown();
            this.vMag = new Na.AvRechFile();
            this.vDate = new How.AvDate();
            this.fileGestionCaisse = new LienSGBDM.UIs.FileSchema(this.components);
            this.vGroupBox2 = new Ve.VGroupBox();
            this.vbVerrou1 = new AvControl.VBVerrouNext();
            this.vLabel6 = new Ve.VLabel();
            this.avRecherche1 = new Na.AvRecherche();
            this.vGroupBox1.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "entvte";
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vbVerrouFCN);
            this.vGroupBox1.Controls.Add(this.saisieMonnaies1);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.vLibelle);
            this.vGroupBox1.Controls.Add(this.vLabel5);
            this.vGroupBox1.Controls.Add(this.vLabel4);
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Controls.Add(this.vCaisse);
            this.vGroupBox1.Controls.Add(this.vMag);
            this.vGroupBox1.Controls.Add(this.vDate);
            this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(425, 514);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Journée de ventes";
            // 
            // vbVerrouFCN
            // 
            this.vbVerrouFCN.Appearance = System.Windows.Forms.Appearance.Button;
            this.vbVerrouFCN.BackColor = System.Drawing.SystemColors.Control;
            this.vbVerrouFCN.ControlVerrouille = this.saisieMonnaies1;
            this.vbVerrouFCN.Droit = IOLicence.CSTRights.ModifCaisse;
            this.vbVerrouFCN.FlatAppearance.BorderSize = 0;
            this.vbVerrouFCN.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.vbVerrouFCN.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.vbVerrouFCN.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.vbVerrouFCN.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vbVerrouFCN.ImageFromIconPack = null;
            this.vbVerrouFCN.ImageIndex = 0;
            this.vbVerrouFCN.Location = new System.Drawing.Point(110, 157);
            this.vbVerrouFCN.Name = "vbVerrouFCN";
            this.vbVerrouFCN.Question = IOLicence.CSTRights.ModifFondCaisse;
            this.vbVerrouFCN.Size = new System.Drawing.Size(22, 22);
            this.vbVerrouFCN.TabIndex = 1;
            this.vbVerrouFCN.TabStop = false;
            this.vbVerrouFCN.UseVisualStyleBackColor = true;
            // 
            // saisieMonnaies1
            // 
            this.saisieMonnaies1.BackColor = System.Drawing.SystemColors.Control;
            this.saisieMonnaies1.Location = new System.Drawing.Point(6, 191);
            this.saisieMonnaies1.MaximumSize = new System.Drawing.Size(410, 313);
            this.saisieMonnaies1.MinimumSize = new System.Drawing.Size(410, 313);
            this.saisieMonnaies1.Name = "saisieMonnaies1";
            this.saisieMonnaies1.Size = new System.Drawing.Size(410, 313);
            this.saisieMonnaies1.TabIndex = 12;
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 157);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(100, 20);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "&Fonds de caisse";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLibelle
            // 
            this.vLibelle.BackColor = System.Drawing.SystemColors.Control;
            this.vLibelle.BaseModifier = "";
            this.vLibelle.Champ = "libelle";
            this.vLibelle.Champs = "libelle";
            this.vLibelle.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader3});
            this.vLibelle.Distinct = true;
            this.vLibelle.FileSchema = this.TableSchema;
            this.vLibelle.FormSize = new System.Drawing.Size(0, 0);
            this.vLibelle.GuidBrowse = "{B31E51B3-95AC-4937-9B9C-CABABD2D4D87}";
            this.vLibelle.IgnoreRef = "";
            this.vLibelle.Location = new System.Drawing.Point(9, 133);
            this.vLibelle.MaxLength = 0;
            this.vLibelle.ModeCreation = true;
            this.vLibelle.Name = "vLibelle";
            this.vLibelle.PreActiveRechereche = false;
            this.vLibelle.RefInterne = "";
            this.vLibelle.Size = new System.Drawing.Size(407, 21);
            this.vLibelle.SqlAddTable = "entvte AS e";
            this.vLibelle.SqlUseDistinct = true;
            this.vLibelle.TabIndex = 11;
            this.vLibelle.Table = "entvte";
            this.vLibelle.Titre = "";
            this.vLibelle.DataChanged += new System.EventHandler(this.vLibelle_DataChanged);
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.AutoGt = true;
            this.browseColumnHeader3.ChampSQL = "e.libelle";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ImageIndex = 0;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Libellé de ventes";
            this.browseColumnHeader3.Width = 150;
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(6, 31);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(100, 20);
            this.vLabel5.TabIndex = 0;
            this.vLabel5.Text = "&Date";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(6, 111);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(252, 20);
            this.vLabel4.TabIndex = 7;
            this.vLabel4.Text = "&Libellé de la journée de ventes";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(6, 84);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(100, 20);
            this.vLabel3.TabIndex = 5;
            this.vLabel3.Text = "N° &Caisse";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 58);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(100, 20);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = "&Magasin";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vCaisse
            // 
            this.vCaisse.BackColor = System.Drawing.SystemColors.Window;
            this.vCaisse.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vCaisse.Location = new System.Drawing.Point(138, 84);
            this.vCaisse.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.vCaisse.Name = "vCaisse";
            this.vCaisse.Size = new System.Drawing.Size(278, 22);
            this.vCaisse.TabIndex = 6;
            this.vCaisse.DataChanged += new System.EventHandler(this.vCaisse_DataChanged);
            // 
            // vMag
            // 
            this.vMag.BackColor = System.Drawing.SystemColors.Control;
            this.vMag.FormSize = new System.Drawing.Size(0, 0);
            this.vMag.IgnoreRef = "";
            this.vMag.Location = new System.Drawing.Point(138, 57);
            this.vMag.MaxLength = 0;
            this.vMag.Name = "vMag";
            this.vMag.Size = new System.Drawing.Size(278, 21);
            this.vMag.TabIndex = 4;
            this.vMag.TableToUse = AvTextBox.AvRechFile.table.Magasins;
            this.vMag.DataValidated += new System.EventHandler(this.vMag_DataValidated);
            // 
            // vDate
            // 
            this.vDate.BackColor = System.Drawing.SystemColors.Control;
            this.vDate.DateMin = null;
            this.vDate.LimiteDate = true;
            this.vDate.Location = new System.Drawing.Point(138, 31);
            this.vDate.Name = "vDate";
            this.vDate.Size = new System.Drawing.Size(278, 21);
            this.vDate.TabIndex = 2;
            this.vDate.DataChanged += new System.EventHandler(this.vDate_DataChanged);
            // 
            // fileGestionCaisse
            // 
            this.fileGestionCaisse.Table = "gestioncaisse";
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vbVerrou1);
            this.vGroupBox2.Controls.Add(this.vLabel6);
            this.vGroupBox2.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(200, 100);
            this.vGroupBox2.TabIndex = 0;
            this.vGroupBox2.TabStop = false;
            // 
            // vbVerrou1
            // 
            this.vbVerrou1.Appearance = System.Windows.Forms.Appearance.Button;
            this.vbVerrou1.BackColor = System.Drawing.SystemColors.Control;
            this.vbVerrou1.ControlVerrouille = null;
            this.vbVerrou1.Droit = IOLicence.CSTRights.ModifCaisse;
            this.vbVerrou1.FlatAppearance.BorderSize = 0;
            this.vbVerrou1.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.vbVerrou1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.vbVerrou1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.vbVerrou1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vbVerrou1.ImageFromIconPack = null;
            this.vbVerrou1.ImageIndex = 0;
            this.vbVerrou1.Location = new System.Drawing.Point(344, 133);
            this.vbVerrou1.Name = "vbVerrou1";
            this.vbVerrou1.Question = IOLicence.CSTRights.ModifFondCaisse;
            this.vbVerrou1.Size = new System.Drawing.Size(22, 22);
            this.vbVerrou1.TabIndex = 1;
            this.vbVerrou1.TabStop = false;
            this.vbVerrou1.UseVisualStyleBackColor = true;
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(6, 157);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(100, 20);
            this.vLabel6.TabIndex = 0;
            this.vLabel6.Text = "&Fonds de caisse";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avRecherche1
            // 
            this.avRecherche1.BackColor = System.Drawing.SystemColors.Control;
            this.avRecherche1.BaseModifier = "";
            this.avRecherche1.Champ = "libelle";
            this.avRecherche1.Champs = "libelle";
            this.avRecherche1.FormSize = new System.Drawing.Size(0, 0);
            this.avRecherche1.IgnoreRef = "";
            this.avRecherche1.Location = new System.Drawing.Point(0, 0);
            this.avRecherche1.MaxLength = 0;
            this.avRecherche1.ModeCreation = true;
            this.avRecherche1.Name = "avRecherche1";
            this.avRecherche1.PreActiveRechereche = false;
            this.avRecherche1.RefInterne = "";
            this.avRecherche1.Size = new System.Drawing.Size(176, 21);
            this.avRecherche1.TabIndex = 0;
            this.avRecherche1.Titre = "";
            // 
            // ModifVenteNF525
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBox1);
            this.Name = "ModifVenteNF525";
            this.Size = new System.Drawing.Size(425, 514);
            this.ContainerShown += new System.EventHandler(this.ModifVente_ContainerShown);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private Ve.VGroupBox vGroupBox1;
        private Ve.VLabel vLabel3;
        private Ve.VLabel vLabel2;
        private Ve.VNumericUpDown vCaisse;
        private Na.AvRechFile vMag;
        private How.AvDate vDate;
        private Ve.VLabel vLabel4;
        private LienSGBDM.UIs.FileSchema fileGestionCaisse;
        /// <summary>
        /// Lock button tied to saisieMonnaies1 through ControlVerrouille; its rights are changed at
        /// run time in OnOpeningCreation.
        /// </summary>
        private AvControl.VBVerrouNext vbVerrouFCN;
        private Ve.VLabel vLabel5;
        private Ve.VLabel vLabel1;
        private Na.AvRecherche vLibelle;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        /// <summary>
        /// Coin entry for the cash float, filled from the business object by CalculFond.
        /// </summary>
        private Re.SaisieMonnaies saisieMonnaies1;
        private Ve.VGroupBox vGroupBox2;
        private AvControl.VBVerrouNext vbVerrou1;
        private Ve.VLabel vLabel6;
        private Na.AvRecherche avRecherche1;

        /// <summary>
        /// Captures the owner once the form is shown, so it is still available when FormClosed
        /// fires.
        /// </summary>
        private void ModifVente_ContainerShown(object sender, EventArgs e) {
            _Form = FindForm().Owner;
            FindForm().FormClosed += ModifVente_FormClosed;
        }

        private void ModifVente_FormClosed(object sender, FormClosedEventArgs e) {
            if (_CloseAfterError)
                return;

            How.VForm currentForm = (How.VForm)FindForm();
            // Returns when the form is gone, or when an edit was not confirmed with OK. A creation
            // reaches the plugin whatever the dialog result.
            if (currentForm == null || (currentForm.DialogResult != DialogResult.OK && _MetierJourneeVente.IsModification()))
                return;

            try {
                OVentesNF525 ovente = new OVentesNF525();
                ovente.PluginRun(_Form, _MetierJourneeVente, _Browse, null, false, "");
            } catch (Exception ex) {
                logger.ULog.AppLog.Error(ex);
                _CloseAfterError = true;
            }
        }

        private void vCaisse_DataChanged(object sender, EventArgs e) {
            if (_Init)
                return;
            // The till number is narrowed to short before it is stored, then the cash float is
            // recomputed.
            _MetierJourneeVente.SetEntVteCaisse((short)vCaisse.ValueInt);
            recalfond();
        }

        private void vDate_DataChanged(object sender, EventArgs e) {
            if (_Init)
                return;
            // Only the date part is stored, with the time stripped.
            _MetierJourneeVente.SetEntVteDateVte(vDate.Date.Date);
            recalfond();

        }

        private void vMag_DataValidated(object sender, EventArgs e) {
            if (_Init)
                return;
            // An empty shop choice is ignored, and no recalculation takes place.
            if (vMag.NextGenChoix != null)
            {
                _MetierJourneeVente.SetEntVteNoMagasin(vMag.NextGenChoix.Value);
                recalfond();
            }
        }

        private void CalculFond() {
            // Reloads the coin entry from the current sales day; recalfond calls it after the
            // object is recomputed.
            saisieMonnaies1.SetGestionCaisse(_MetierJourneeVente, true);
        }

        protected override void WritingData(De.Traitment WritingTraitment, Object Data) {
            try {
                base.WritingData(WritingTraitment, Data);
            } catch (Exception e) {
                // After a failed write of a new day the creation state is rebuilt from scratch
                // before the error is handled.
                if (_MetierJourneeVente.IsCreation())
                    OnOpeningCreation();
                // 23505 is the SQL state for a unique violation, so a day with that key already
                // exists. The message is posted to the control's thread through BeginInvoke, and
                // the error is swallowed.
                if (e.Message.IndexOf("23505:") >= 0) {
                    BeginInvoke(((System.Threading.ThreadStart)(delegate ()
                    {
                        MessageBox.Show(FindForm(), LoadResources.LoadPack.Translate("Cette journée existe déjà"), LoadResources.LoadPack.Translate("Stop"),
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    })));
                    return;
                } else
                    throw;
            }

            // On a successful save, the object's print messages are converted to strings and
            // printed on the log band.
            List<string> log = new List<string>();
            foreach (var temp in _MetierJourneeVente.GetMessageImpression()) {
                log.Add(temp.ToString());
            }

            ImpressionDirect.ParamIDirect.OptionIDirect.PortBand.PrintLogBand(new LienSGBDM.ContexteFrontEnd(WritingTraitment), log);

        }

        public override void SetBrowseContext(Object Data) {
            // .. dans les cas ou on a des donnés a interpreter.
            _MetierJourneeVenteAuto = Data as evroBex.MetierJourneeVente;
            // A context that is not a sales day is kept as the browse passed on to the plugin.
            if (_MetierJourneeVenteAuto == null) {
                _Browse = Data as Browse.Browse;
            }
        }

        private void vLibelle_DataChanged(object sender, EventArgs e) {
            // Label edits are stored but do not trigger a cash-float recalculation.
            if (_Init)
                return;
            _MetierJourneeVente.SetEntVteLibelle(vLibelle.Text);
        }
    }
}
