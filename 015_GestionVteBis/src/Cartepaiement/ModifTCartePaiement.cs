/*
 * Provides an edit form for one row of the cp_param table, whose window titles call it a prepaid
 * card type. ModificationMetier (edit) or CreationMetier (new) first stores the business object in
 * _MetierCPParam. DataLoaded and _AffectOptionCP then copy its values into the controls, and
 * PrepareData copies them back before saving. CheckData leaves validation to the business object
 * and maps each error it reports to the control concerned. The CheckedChanged and
 * SelectedIndexChanged handlers enable or disable dependent inputs, and they run once at
 * construction so the initial state matches the defaults.
 */
using System;
using LienSGBDM;
using DesignProgress;
using ObnoTor;
using VegaControl;
using System.Windows.Forms;
using RepGestionBase;
using AvTextBox;
using evroBex;
using torbeZo;
using LoadResources;
using LienSGBDM.UIs;
using TemplateRecord;
using TemplateObjet;
using System.ComponentModel;
using System.Drawing;

namespace GestionVteBis.Cartepaiement
{
    /// <include file="..\docs\DocUI.xml" path="members/member[@name='T_UI']/*"/>  
    public class ModifTCartePaiement : RecordMetier
    {
        /// Creation function.
        public ModifTCartePaiement()
        {
            // Windows Form Designer support
            InitializeComponent();

            // The tooltip lists the tags that the validity-date script field accepts; like the
            // window titles, it goes through LoadPack.Translate.
            vToolTip.SetToolTip(vScriptDate, LoadPack.Translate("<Day> Jour en cours\n<EndDay> Dernier jour du mois en cours\n<Month> Mois en cours\n<Year> Année en cours\n<YearPlus1> Année en cours + 1"));

            // These handlers are called directly because WinForms raises CheckedChanged and
            // SelectedIndexChanged only when a value changes. Without these calls, the dependent
            // controls would keep their designer Enabled state until the user toggles something.
            avComboDateValidite_SelectedIndexChanged(this, EventArgs.Empty);
            vCreat_CheckedChanged(this, EventArgs.Empty);
            vBonus_CheckedChanged(this, EventArgs.Empty);
            vMaxValue_CheckedChanged(this, EventArgs.Empty);
            vRechargeable_CheckedChanged(this, EventArgs.Empty);
            vDefCode_CheckedChanged(this, EventArgs.Empty);
            vPreCode_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Nom de la table SQL utilisée par la fenêtre.
        /// </summary>
        /// <returns>Renvoie le nom de la table SQL utilisée.</returns>
        /// <include file="..\docs\DocUI.xml" path="members/member[@name='M_UI_GetSQLTableName']/*"/>
        protected override String GetSQLTableName()
        {
            // The base class uses this table name. vLibelleCarte is bound to the base TableSchema,
            // while vNumericMontant is bound to fileCp_Carte, which points to table cp_carte.
            return "cp_param";
        }

        /// <summary>
        /// This typed reference to the business object is also returned to the base as CMetier.
        /// DataLoaded, _AffectOptionCP, PrepareData and CheckData all dereference it without a null
        /// check, so ModificationMetier or CreationMetier must have set it first.
        /// </summary>
        private MetierCPParam _MetierCPParam;

        /// <summary>
        /// Méthode virtuelle appelée pour charger le métier et initialiser les zones de saisie avec celui-ci.
        /// </summary>
        /// <param name="LoadingTraitment">Objet que l'on doit passer en paramètre à LoadFromXXX quelconque pour s'assurer que l'objet métier sera chargé à partir de la connexion en cours.</param>
        /// <returns>Métier à charger</returns>
        /// <include file="..\docs\DocUI.xml" path="members/member[@name='M_UI_ModificationMetier']/*"/>       
        protected override RepMetier.CMetier ModificationMetier(RepGestionSQL.SQLDirectReader LoadingTraitment)
        {
            // The base class's _Reference is converted to a long key for the load. The reader is
            // wrapped in a ContexteFrontEnd so that the load goes through the caller's connection.
            _MetierCPParam = MetierCPParam.LoadFromCPParam(new ContexteFrontEnd(LoadingTraitment), Convert.ToInt64(_Reference));
            return _MetierCPParam;
        }

        /// <summary>
        /// Méthode virtuelle appelée pour démarrer un processus de création.
        /// </summary>
        /// <returns>Nouveau métier</returns>
        /// <include file="..\docs\DocUI.xml" path="members/member[@name='M_UI_CreationMetier']/*"/>       
        protected override RepMetier.CMetier CreationMetier()
        {
            // LeMetier is given a non-null value built without a context and is captured by both
            // lambdas. The object returned is whatever LeMetier holds when SGBDM.Action returns,
            // and the first callback replaces it with an object built from the connection c.
            MetierCPParam LeMetier = MetierCPParam.CreateFromCPParam(null);

            LienSGBDM.SGBDM.Action(this.FindForm(), c =>
            {
                LeMetier = MetierCPParam.CreateFromCPParam(c);
            }, t =>
            {
                // The base _CMetier and _MetierCPParam are pointed at the same object. Only the
                // OptionCP values are pushed to the controls here; the label, model and store list
                // are not filled by this path.
                _CMetier = LeMetier;
                _MetierCPParam = LeMetier;
                _AffectOptionCP();
            }, null);

            return LeMetier;
        }

        /// <summary>
        /// Méthode virtuelle appelée pour définir le titre de la fenêtre lors de la création.
        /// </summary>
        /// <returns>Titre de la fenêtre en mode création.</returns>
        /// <include file="..\docs\DocUI.xml" path="members/member[@name='M_UI_GetTitleOnCreate']/*"/>       
        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'un type de carte prépayée");
        }

        /// <summary>
        /// Méthode virtuelle appelée pour définir le titre de la fenêtre lors de la modification.
        /// </summary>
        /// <returns>Titre de la fenêtre en mode modification.</returns>
        /// <include file="..\docs\DocUI.xml" path="members/member[@name='M_UI_GetTitleOnUpdate']/*"/>       
        protected override string GetTitleOnUpdate()
        {     
            return LoadPack.Translate("Modification d'un type de carte prépayée");
        }

        /// <summary>
        /// Méthode virtuelle appelée lorsque l'on souhaite sauvegarder les informations saisies.
        /// </summary>
        /// <returns>Retourne TRUE si les données saisie sont valides, sinon détails l'erreur via les hotspots et retourne FALSE.</returns>
        /// <remarks>
        /// <para>L'implémentation le cas échéant des vérifications dans cette fonction nécessite un retour à la méthode de base pour lancer la sauvegarde lorsque les données ont été validées.</para>
        /// </remarks>
        /// <include file="..\docs\DocUI.xml" path="members/member[@name='M_UI_CheckData']/*"/>       
        protected override bool CheckData()
        {
            // The business object's CheckData result is returned as is. The lambda only marks
            // controls for the errors the business object reports; it does not change the outcome.
            return _MetierCPParam.CheckData(new ContexteFrontEnd(new ProgressTraitment(null)), (s, e) =>
            {
                // Most errors raise a hotspot on one control with the same numeric argument;
                // DateDebut uses a different one. BonusDate points at the percentage box rather
                // than a date control. An error value without a case here is still reported by the
                // return value, but no control is marked.
                switch (e.Erreur)
                {
                    case MetierCPParam.CError.Libelle:
                        new VCtrlHotSpot(vLibelleCarte, 150994945);
                        break;

                    case MetierCPParam.CError.NoCritMod:
                        // NoCritMod and Magasin use each control's own check method instead of a
                        // VCtrlHotSpot.
                        avModele.CheckMustExist(true);
                        break;

                    case MetierCPParam.CError.ScriptDateOnPerime:
                        new VCtrlHotSpot(vScriptDate, 150994945);
                        break;

                    case MetierCPParam.CError.JourOnPerime:
                         new VCtrlHotSpot(vJours, 150994945);
                        break;

                    case MetierCPParam.CError.DateDebut:
                        new VCtrlHotSpot(avDateDeb, 150994952);
                        break;

                    case MetierCPParam.CError.BonusDate:
                        new VCtrlHotSpot(vNumericP100, 150994945);
                        break;

                    case MetierCPParam.CError.MontantMax:
                        new VCtrlHotSpot(vMaxValue, 150994945);
                        break;

                    case MetierCPParam.CError.CodeGeneration:
                        new VCtrlHotSpot(vFormatCode, 150994945);
                        break;

                    case MetierCPParam.CError.CodeLecture:
                        new VCtrlHotSpot(vDebutCode, 150994945);
                        break;

                    case MetierCPParam.CError.Magasin:
                        avMultiMag1.ControlSaisie(true);
                        break;
                }
            });
        }

        /// <summary>
        /// Méthode virtuelle appelée lorsque les données ont pu être chargées par le métier.
        /// </summary>
        /// <param name="LoadedData">Métier chargé</param>
        /// <include file="..\docs\DocUI.xml" path="members/member[@name='M_UI_DataLoaded']/*"/>       
        protected override void DataLoaded(object LoadedData)
        {
            // The store list, model and label live on the business object itself rather than in
            // OptionCP, so they are set here. They are not set in _AffectOptionCP, which
            // CreationMetier also calls.
            avMultiMag1.IncludeListMags(_MetierCPParam.GetSMagasins());
            avModele.ChoixNo = _MetierCPParam.GetCPParamNoCritMod();
            vLibelleCarte.Text = _MetierCPParam.GetCPParamLibelle();

            _AffectOptionCP();
        }

        /// <summary>
        /// Copies every OptionCP field into its control; PrepareData is the exact reverse. An
        /// option added to one method must also be added to the other, or it will either not
        /// display or not save. Setting Checked or SelectedItem raises the handlers below when the
        /// value changes, so the Enabled states follow the loaded data.
        /// </summary>
        private void _AffectOptionCP()
        {
            // This works because the combo is filled from the Validite enumeration (see its
            // Enumeration property), so the stored enum value matches one of its items.
            avComboDateValidite.SelectedItem = _MetierCPParam.OptionCP.TypeValidite;

            // IsUsed and Date are stored separately, so a date is kept even when it is marked
            // unused.
            avDateDeb.IsUsed = _MetierCPParam.OptionCP.ADateDebut;
            avDateFin.IsUsed = _MetierCPParam.OptionCP.ADateFin;
            avDateDeb.Date = _MetierCPParam.OptionCP.DateDebut;
            avDateFin.Date = _MetierCPParam.OptionCP.DateFin;
            vBonus.Checked = _MetierCPParam.OptionCP.ActiverBonus;
            vCreat.Checked = _MetierCPParam.OptionCP.CreerCarte;
            vDateDeb.Checked = _MetierCPParam.OptionCP.DemanderDateDeb;
            vDebordement.Checked = _MetierCPParam.OptionCP.DebordementPlaton;
            vJours.ValueInt = _MetierCPParam.OptionCP.NombreDeJour;
            vLien.Checked = _MetierCPParam.OptionCP.LierAvecAcheteur;
            vMaxValue.Checked = _MetierCPParam.OptionCP.ValeurMax;
            vNewValidite.Checked = _MetierCPParam.OptionCP.RecalculValidite;
            vNumericMontant.Value = _MetierCPParam.OptionCP.MaxValue;
            vNumericP100.Value = _MetierCPParam.OptionCP.P100;
            vPrint.Checked = _MetierCPParam.OptionCP.ImprimeLeCode;
            vPw.Checked = _MetierCPParam.OptionCP.DemanderLePW;
            vRechargeable.Checked = _MetierCPParam.OptionCP.Rechargeable;
            vScriptDate.Text = _MetierCPParam.OptionCP.ScriptDate;
            vUnique.Checked = _MetierCPParam.OptionCP.UtilisableUneFois;
            vZeroPerime.Checked = _MetierCPParam.OptionCP.ResetMontantSiRechercheDatePerime;
            vText.Text = _MetierCPParam.OptionCP.TextCarte;
            vDefCode.Checked = _MetierCPParam.OptionCP.EncodageDefaut;
            vFormatCode.Text = _MetierCPParam.OptionCP.FormatCode;
            vBarre.Checked = _MetierCPParam.OptionCP.ForceBarre;
            vPreCode.Checked = _MetierCPParam.OptionCP.CodePre;
            vDebutCode.Text = _MetierCPParam.OptionCP.CodeDeReconnaissance;
        }


        /// <summary>
        /// Méthode virtuelle appelée pour mettre en conformité toutes les zones de saisie avant une sauvegarde éventuelle.
        /// </summary>
        /// <include file="..\docs\DocUI.xml" path="members/member[@name='M_UI_PrepareData']/*"/>       
        protected override void PrepareData()
        {
            // The base preparation runs first, then every input is written back to the business
            // object.
            base.PrepareData();

            // The unboxing cast needs a selected item; with none, it throws a
            // NullReferenceException.
            _MetierCPParam.OptionCP.TypeValidite = (Validite)avComboDateValidite.SelectedItem;

            _MetierCPParam.OptionCP.ADateDebut = avDateDeb.IsUsed;
            _MetierCPParam.OptionCP.ADateFin = avDateFin.IsUsed;
            _MetierCPParam.OptionCP.DateDebut = avDateDeb.Date;
            _MetierCPParam.OptionCP.DateFin = avDateFin.Date;
            // Loading sets avModele.ChoixNo, but saving reads avModele.NextGenChoix.
            _MetierCPParam.SetCPParamNoCritMod(avModele.NextGenChoix);
            _MetierCPParam.OptionCP.ActiverBonus = vBonus.Checked;
            _MetierCPParam.OptionCP.CreerCarte = vCreat.Checked;
            _MetierCPParam.OptionCP.DemanderDateDeb = vDateDeb.Checked;
            _MetierCPParam.OptionCP.DebordementPlaton = vDebordement.Checked;
            _MetierCPParam.OptionCP.NombreDeJour = vJours.ValueInt;
            _MetierCPParam.SetCPParamLibelle(vLibelleCarte.Text);
            _MetierCPParam.OptionCP.LierAvecAcheteur = vLien.Checked;
            _MetierCPParam.OptionCP.ValeurMax = vMaxValue.Checked;
            _MetierCPParam.OptionCP.RecalculValidite = vNewValidite.Checked;
            _MetierCPParam.OptionCP.MaxValue = vNumericMontant.Value;
            _MetierCPParam.OptionCP.P100 = vNumericP100.Value;
            _MetierCPParam.OptionCP.ImprimeLeCode = vPrint.Checked;
            _MetierCPParam.OptionCP.DemanderLePW = vPw.Checked;
            _MetierCPParam.OptionCP.Rechargeable = vRechargeable.Checked;
            _MetierCPParam.OptionCP.ScriptDate = vScriptDate.Text;
            _MetierCPParam.OptionCP.UtilisableUneFois = vUnique.Checked;
            _MetierCPParam.OptionCP.ResetMontantSiRechercheDatePerime = vZeroPerime.Checked;
            _MetierCPParam.OptionCP.TextCarte = vText.Text;
            _MetierCPParam.OptionCP.EncodageDefaut = vDefCode.Checked;
            _MetierCPParam.OptionCP.FormatCode = vFormatCode.Text;
            _MetierCPParam.OptionCP.ForceBarre = vBarre.Checked;
            _MetierCPParam.OptionCP.CodePre = vPreCode.Checked;
            _MetierCPParam.OptionCP.CodeDeReconnaissance = vDebutCode.Text;
            // The store list is taken from the second tab, whatever the options on the first tab.
            _MetierCPParam.SetMagasin(avMultiMag1.GetListMags());
        }

        /// <summary>
        /// Disabling the recharge sub-options does not clear them. PrepareData still saves their
        /// Checked state even when Rechargeable is off.
        /// </summary>
        private void vRechargeable_CheckedChanged(object sender, EventArgs e)
        {
            vNewValidite.Enabled = vRechargeable.Checked;
            vZeroPerime.Enabled = vRechargeable.Checked;
        }

        private void vMaxValue_CheckedChanged(object sender, EventArgs e)
        {
            vNumericMontant.Enabled = vMaxValue.Checked;
        }

        /// <summary>
        /// The bonus dates and percentage follow vBonus. vDebordement is disabled whether or not
        /// vBonus is checked, so the user can never change it here; it only carries the loaded
        /// value through to PrepareData.
        /// </summary>
        private void vBonus_CheckedChanged(object sender, EventArgs e)
        {
            avDateDeb.Enabled = vBonus.Checked;
            avDateFin.Enabled = vBonus.Checked;
            vNumericP100.Enabled = vBonus.Checked;
            vDebordement.Enabled = false;
        }

        private void vCreat_CheckedChanged(object sender, EventArgs e)
        {
            vPrint.Enabled = vCreat.Checked;
            vText.Enabled = vCreat.Checked;
        }

        /// <summary>
        /// With no selected item (for example during the constructor call, before any load), the
        /// Enabled states are left as they are. For example, choosing Script disables vJours and
        /// enables vScriptDate, while any value other than Annuelle, NombreJours or Script disables
        /// both.
        /// </summary>
        private void avComboDateValidite_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (avComboDateValidite.SelectedItem != null)
            {
                switch ((Validite)avComboDateValidite.SelectedItem)
                {
                    case Validite.Annuelle:
                    case Validite.NombreJours:
                        vJours.Enabled = true;
                        vScriptDate.Enabled = false;
                        break;

                    case Validite.Script:
                        vJours.Enabled = false;
                        vScriptDate.Enabled = true;
                        break;

                    default:
                        vJours.Enabled = false;
                        vScriptDate.Enabled = false;
                        break;
                }
            }
        }

        private void vDefCode_CheckedChanged(object sender, EventArgs e)
        {
            // The behaviour is inverted: a custom format can be typed only when default encoding
            // is unchecked.
            vFormatCode.Enabled = !(vDefCode.Checked);
        }

        private void vPreCode_CheckedChanged(object sender, EventArgs e)
        {
            // The read code applies only to pre-generated codes, so it is editable only while
            // vPreCode is checked.
            vDebutCode.Enabled = vPreCode.Checked;
        }

        /// <summary>
        /// Effectue le nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">True si les ressources managés doivent être supprimés ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds fileCp_Carte, which InitializeComponent creates with this
            // container. The child controls are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.vPreCode = new VegaControl.VCheckBox();
            this.vLabel10 = new VegaControl.VLabel();
            this.vDebutCode = new VegaControl.VTextBox();
            this.vBarre = new VegaControl.VCheckBox();
            this.vFormatCode = new VegaControl.VTextBox();
            this.vDefCode = new VegaControl.VCheckBox();
            this.vSeparator1 = new VegaControl.VSeparator();
            this.vText = new VegaControl.VTextBox();
            this.vLabel9 = new VegaControl.VLabel();
            this.vDebordement = new VegaControl.VCheckBox();
            this.vLabel8 = new VegaControl.VLabel();
            this.vNumericP100 = new VegaControl.VNumericUpDown();
            this.avDateFin = new ObnoTor.AvDateNull();
            this.avDateDeb = new ObnoTor.AvDateNull();
            this.vLabel7 = new VegaControl.VLabel();
            this.vLabel6 = new VegaControl.VLabel();
            this.vBonus = new VegaControl.VCheckBox();
            this.vDateDeb = new VegaControl.VCheckBox();
            this.vPw = new VegaControl.VCheckBox();
            this.vLien = new VegaControl.VCheckBox();
            this.vPrint = new VegaControl.VCheckBox();
            this.vCreat = new VegaControl.VCheckBox();
            this.vMaxValue = new VegaControl.VCheckBox();
            this.vNumericMontant = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.fileCp_Carte = new LienSGBDM.UIs.FileSchema(this.components);
            this.vScriptDate = new VegaControl.VTextBox();
            this.vLabel5 = new VegaControl.VLabel();
            this.vJours = new VegaControl.VNumericUpDown();
            this.vLabel4 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.avComboDateValidite = new VegaControl.AvComboBoxEnum();
            this.vUnique = new VegaControl.VCheckBox();
            this.vZeroPerime = new VegaControl.VCheckBox();
            this.vNewValidite = new VegaControl.VCheckBox();
            this.vRechargeable = new VegaControl.VCheckBox();
            this.vLabel2 = new VegaControl.VLabel();
            this.avModele = new AvTextBox.AvCritmod();
            this.vLibelleCarte = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vTabPage2 = new VegaControl.VTabPage();
            this.avMultiMag1 = new AvControl.AvMultiMag();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vTabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // vTabControl1
            // 
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Controls.Add(this.vTabPage2);
            this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabControl1.Location = new System.Drawing.Point(0, 0);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(649, 396);
            this.vTabControl1.TabIndex = 0;
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.vPreCode);
            this.vTabPage1.Controls.Add(this.vLabel10);
            this.vTabPage1.Controls.Add(this.vDebutCode);
            this.vTabPage1.Controls.Add(this.vBarre);
            this.vTabPage1.Controls.Add(this.vFormatCode);
            this.vTabPage1.Controls.Add(this.vDefCode);
            this.vTabPage1.Controls.Add(this.vSeparator1);
            this.vTabPage1.Controls.Add(this.vText);
            this.vTabPage1.Controls.Add(this.vLabel9);
            this.vTabPage1.Controls.Add(this.vDebordement);
            this.vTabPage1.Controls.Add(this.vLabel8);
            this.vTabPage1.Controls.Add(this.vNumericP100);
            this.vTabPage1.Controls.Add(this.avDateFin);
            this.vTabPage1.Controls.Add(this.avDateDeb);
            this.vTabPage1.Controls.Add(this.vLabel7);
            this.vTabPage1.Controls.Add(this.vLabel6);
            this.vTabPage1.Controls.Add(this.vBonus);
            this.vTabPage1.Controls.Add(this.vDateDeb);
            this.vTabPage1.Controls.Add(this.vPw);
            this.vTabPage1.Controls.Add(this.vLien);
            this.vTabPage1.Controls.Add(this.vPrint);
            this.vTabPage1.Controls.Add(this.vCreat);
            this.vTabPage1.Controls.Add(this.vMaxValue);
            this.vTabPage1.Controls.Add(this.vNumericMontant);
            this.vTabPage1.Controls.Add(this.vScriptDate);
            this.vTabPage1.Controls.Add(this.vLabel5);
            this.vTabPage1.Controls.Add(this.vJours);
            this.vTabPage1.Controls.Add(this.vLabel4);
            this.vTabPage1.Controls.Add(this.vLabel3);
            this.vTabPage1.Controls.Add(this.avComboDateValidite);
            this.vTabPage1.Controls.Add(this.vUnique);
            this.vTabPage1.Controls.Add(this.vZeroPerime);
            this.vTabPage1.Controls.Add(this.vNewValidite);
            this.vTabPage1.Controls.Add(this.vRechargeable);
            this.vTabPage1.Controls.Add(this.vLabel2);
            this.vTabPage1.Controls.Add(this.avModele);
            this.vTabPage1.Controls.Add(this.vLibelleCarte);
            this.vTabPage1.Controls.Add(this.vLabel1);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(641, 370);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Options de la carte de paiement";
            // 
            // vPreCode
            // 
            this.vPreCode.AutoSize = true;
            this.vPreCode.BackColor = System.Drawing.SystemColors.Control;
            this.vPreCode.ImageFromIconPack = null;
            this.vPreCode.Location = new System.Drawing.Point(6, 294);
            this.vPreCode.Name = "vPreCode";
            this.vPreCode.Size = new System.Drawing.Size(108, 17);
            this.vPreCode.TabIndex = 13;
            this.vPreCode.Text = "Code pré-généré ";
            this.vToolTip.SetToolTip(this.vPreCode, "Définit si les cartes ont leur code barres pré-génére sur un support");
            this.vPreCode.UseVisualStyleBackColor = true;
            this.vPreCode.CheckedChanged += new System.EventHandler(this.vPreCode_CheckedChanged);
            // 
            // vLabel10
            // 
            this.vLabel10.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel10.Location = new System.Drawing.Point(3, 317);
            this.vLabel10.Name = "vLabel10";
            this.vLabel10.Size = new System.Drawing.Size(111, 20);
            this.vLabel10.TabIndex = 14;
            this.vLabel10.Text = "Code de lecture";
            this.vLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vDebutCode
            // 
            this.vDebutCode.ForceColor = false;
            this.vDebutCode.Location = new System.Drawing.Point(115, 317);
            this.vDebutCode.Name = "vDebutCode";
            this.vDebutCode.Size = new System.Drawing.Size(163, 20);
            this.vDebutCode.SupportTransparency = false;
            this.vDebutCode.TabIndex = 15;
            this.vDebutCode.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vDebutCode, "Défini le code de lecture du début du code barres pour la création automatique. L" +
        "e chiffre du code barres suivant immédiatement ce nombre correspond à la positio" +
        "n dans la grille de tailles. ");
            // 
            // vBarre
            // 
            this.vBarre.AutoSize = true;
            this.vBarre.BackColor = System.Drawing.SystemColors.Control;
            this.vBarre.ImageFromIconPack = null;
            this.vBarre.Location = new System.Drawing.Point(6, 343);
            this.vBarre.Name = "vBarre";
            this.vBarre.Size = new System.Drawing.Size(178, 17);
            this.vBarre.TabIndex = 16;
            this.vBarre.Text = "Forcer la saisie d\'un code barres";
            this.vToolTip.SetToolTip(this.vBarre, "Définit si un code barres doit être saisi ");
            this.vBarre.UseVisualStyleBackColor = true;
            // 
            // vFormatCode
            // 
            this.vFormatCode.ForceColor = false;
            this.vFormatCode.Location = new System.Drawing.Point(115, 271);
            this.vFormatCode.Name = "vFormatCode";
            this.vFormatCode.Size = new System.Drawing.Size(163, 20);
            this.vFormatCode.SupportTransparency = false;
            this.vFormatCode.TabIndex = 12;
            this.vFormatCode.TextInterieur = "";
            // 
            // vDefCode
            // 
            this.vDefCode.AutoSize = true;
            this.vDefCode.BackColor = System.Drawing.SystemColors.Control;
            this.vDefCode.ImageFromIconPack = null;
            this.vDefCode.Location = new System.Drawing.Point(6, 248);
            this.vDefCode.Name = "vDefCode";
            this.vDefCode.Size = new System.Drawing.Size(200, 17);
            this.vDefCode.TabIndex = 11;
            this.vDefCode.Text = "Encodage du code barres par défaut";
            this.vToolTip.SetToolTip(this.vDefCode, "Définitl l\'encodage du code barres par défaut");
            this.vDefCode.UseVisualStyleBackColor = true;
            this.vDefCode.CheckedChanged += new System.EventHandler(this.vDefCode_CheckedChanged);
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(284, 3);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(13, 364);
            this.vSeparator1.TabIndex = 17;
            this.vSeparator1.TabStop = false;
            this.vSeparator1.VerticalSeparator = true;
            // 
            // vText
            // 
            this.vText.ForceColor = false;
            this.vText.Location = new System.Drawing.Point(306, 334);
            this.vText.Name = "vText";
            this.vText.Size = new System.Drawing.Size(324, 20);
            this.vText.SupportTransparency = false;
            this.vText.TabIndex = 37;
            this.vText.TextInterieur = "";
            // 
            // vLabel9
            // 
            this.vLabel9.AutoSize = true;
            this.vLabel9.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel9.Location = new System.Drawing.Point(303, 314);
            this.vLabel9.Name = "vLabel9";
            this.vLabel9.Size = new System.Drawing.Size(99, 13);
            this.vLabel9.TabIndex = 36;
            this.vLabel9.Text = "Texte sur l\'étiquette";
            // 
            // vDebordement
            // 
            this.vDebordement.AutoSize = true;
            this.vDebordement.BackColor = System.Drawing.SystemColors.Control;
            this.vDebordement.ImageFromIconPack = null;
            this.vDebordement.Location = new System.Drawing.Point(361, 248);
            this.vDebordement.Name = "vDebordement";
            this.vDebordement.Size = new System.Drawing.Size(151, 17);
            this.vDebordement.TabIndex = 33;
            this.vDebordement.Text = "Débordement par le bonus";
            this.vToolTip.SetToolTip(this.vDebordement, "Définit si le plafont de peut être dépassé par le bonus");
            this.vDebordement.UseVisualStyleBackColor = true;
            // 
            // vLabel8
            // 
            this.vLabel8.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel8.Location = new System.Drawing.Point(358, 210);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new System.Drawing.Size(114, 20);
            this.vLabel8.TabIndex = 31;
            this.vLabel8.Text = "Pourcentage";
            this.vLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel8, "Pourcentage de bonus");
            // 
            // vNumericP100
            // 
            this.vNumericP100.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericP100.DecimalPlaces = 2;
            this.vNumericP100.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericP100.Location = new System.Drawing.Point(534, 210);
            this.vNumericP100.Name = "vNumericP100";
            this.vNumericP100.Size = new System.Drawing.Size(96, 21);
            this.vNumericP100.TabIndex = 32;
            this.vToolTip.SetToolTip(this.vNumericP100, "Nombre de jours de validité des cartes");
            // 
            // avDateFin
            // 
            this.avDateFin.BackColor = System.Drawing.SystemColors.Control;
            this.avDateFin.IsUsed = false;
            this.avDateFin.Location = new System.Drawing.Point(478, 184);
            this.avDateFin.Name = "avDateFin";
            this.avDateFin.Size = new System.Drawing.Size(152, 20);
            this.avDateFin.TabIndex = 30;
            this.vToolTip.SetToolTip(this.avDateFin, "Date de fin des bonus");
            // 
            // avDateDeb
            // 
            this.avDateDeb.BackColor = System.Drawing.SystemColors.Control;
            this.avDateDeb.IsUsed = false;
            this.avDateDeb.Location = new System.Drawing.Point(478, 158);
            this.avDateDeb.Name = "avDateDeb";
            this.avDateDeb.Size = new System.Drawing.Size(152, 20);
            this.avDateDeb.TabIndex = 28;
            this.vToolTip.SetToolTip(this.avDateDeb, "Date de début des bonus");
            // 
            // vLabel7
            // 
            this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel7.Location = new System.Drawing.Point(358, 158);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(114, 20);
            this.vLabel7.TabIndex = 27;
            this.vLabel7.Text = "Date de début";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(358, 184);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(114, 20);
            this.vLabel6.TabIndex = 29;
            this.vLabel6.Text = "Date de fin";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vBonus
            // 
            this.vBonus.AutoSize = true;
            this.vBonus.BackColor = System.Drawing.SystemColors.Control;
            this.vBonus.ImageFromIconPack = null;
            this.vBonus.Location = new System.Drawing.Point(306, 129);
            this.vBonus.Name = "vBonus";
            this.vBonus.Size = new System.Drawing.Size(277, 17);
            this.vBonus.TabIndex = 26;
            this.vBonus.Text = "Activer un bonus lors de la création ou des recharges";
            this.vToolTip.SetToolTip(this.vBonus, "Défini si le programme calcule un bonus additionnel lors de la création ou de la " +
        "recharge des cartes");
            this.vBonus.UseVisualStyleBackColor = true;
            this.vBonus.CheckedChanged += new System.EventHandler(this.vBonus_CheckedChanged);
            // 
            // vDateDeb
            // 
            this.vDateDeb.AutoSize = true;
            this.vDateDeb.BackColor = System.Drawing.SystemColors.Control;
            this.vDateDeb.ImageFromIconPack = null;
            this.vDateDeb.Location = new System.Drawing.Point(6, 225);
            this.vDateDeb.Name = "vDateDeb";
            this.vDateDeb.Size = new System.Drawing.Size(94, 17);
            this.vDateDeb.TabIndex = 10;
            this.vDateDeb.Text = "Date de début";
            this.vToolTip.SetToolTip(this.vDateDeb, "Défini si les clients doivent choisir une date de début d\'entrée en service des ca" +
        "rtes");
            this.vDateDeb.UseVisualStyleBackColor = true;
            // 
            // vPw
            // 
            this.vPw.AutoSize = true;
            this.vPw.BackColor = System.Drawing.SystemColors.Control;
            this.vPw.ImageFromIconPack = null;
            this.vPw.Location = new System.Drawing.Point(6, 202);
            this.vPw.Name = "vPw";
            this.vPw.Size = new System.Drawing.Size(156, 17);
            this.vPw.TabIndex = 9;
            this.vPw.Text = "Demander un mot de passe";
            this.vToolTip.SetToolTip(this.vPw, "Défini si les clients doivent saisir un mot de passe pour la carte");
            this.vPw.UseVisualStyleBackColor = true;
            // 
            // vLien
            // 
            this.vLien.AutoSize = true;
            this.vLien.BackColor = System.Drawing.SystemColors.Control;
            this.vLien.ImageFromIconPack = null;
            this.vLien.Location = new System.Drawing.Point(6, 179);
            this.vLien.Name = "vLien";
            this.vLien.Size = new System.Drawing.Size(91, 17);
            this.vLien.TabIndex = 8;
            this.vLien.Text = "Lien acheteur";
            this.vToolTip.SetToolTip(this.vLien, "Défini si les cartes sont liées automatiquement à l\'acheteur");
            this.vLien.UseVisualStyleBackColor = true;
            // 
            // vPrint
            // 
            this.vPrint.AutoSize = true;
            this.vPrint.BackColor = System.Drawing.SystemColors.Control;
            this.vPrint.ImageFromIconPack = null;
            this.vPrint.Location = new System.Drawing.Point(361, 294);
            this.vPrint.Name = "vPrint";
            this.vPrint.Size = new System.Drawing.Size(118, 17);
            this.vPrint.TabIndex = 35;
            this.vPrint.Text = "Impression du code";
            this.vToolTip.SetToolTip(this.vPrint, "Imprimer le code automatiquement s\'il vient d\'être créé");
            this.vPrint.UseVisualStyleBackColor = true;
            // 
            // vCreat
            // 
            this.vCreat.AutoSize = true;
            this.vCreat.BackColor = System.Drawing.SystemColors.Control;
            this.vCreat.ImageFromIconPack = null;
            this.vCreat.Location = new System.Drawing.Point(306, 271);
            this.vCreat.Name = "vCreat";
            this.vCreat.Size = new System.Drawing.Size(126, 17);
            this.vCreat.TabIndex = 34;
            this.vCreat.Text = "Création automatique";
            this.vToolTip.SetToolTip(this.vCreat, "Défini si les cartes sont crées automatiquement lors des ventes");
            this.vCreat.UseVisualStyleBackColor = true;
            this.vCreat.CheckedChanged += new System.EventHandler(this.vCreat_CheckedChanged);
            // 
            // vMaxValue
            // 
            this.vMaxValue.AutoSize = true;
            this.vMaxValue.BackColor = System.Drawing.SystemColors.Control;
            this.vMaxValue.ImageFromIconPack = null;
            this.vMaxValue.Location = new System.Drawing.Point(6, 129);
            this.vMaxValue.Name = "vMaxValue";
            this.vMaxValue.Size = new System.Drawing.Size(114, 17);
            this.vMaxValue.TabIndex = 6;
            this.vMaxValue.Text = "Montant maximum ";
            this.vToolTip.SetToolTip(this.vMaxValue, "Défini si les cartes ont un montant maximum");
            this.vMaxValue.UseVisualStyleBackColor = true;
            this.vMaxValue.CheckedChanged += new System.EventHandler(this.vMaxValue_CheckedChanged);
            // 
            // vNumericMontant
            // 
            this.vNumericMontant.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericMontant.Champs = "valeur ";
            this.vNumericMontant.FileSchema = this.fileCp_Carte;
            this.vNumericMontant.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericMontant.Location = new System.Drawing.Point(115, 152);
            this.vNumericMontant.Name = "vNumericMontant";
            this.vNumericMontant.Size = new System.Drawing.Size(163, 21);
            this.vNumericMontant.TabIndex = 7;
            this.vToolTip.SetToolTip(this.vNumericMontant, "Montant maximum sur les cartes");
            // 
            // fileCp_Carte
            // 
            this.fileCp_Carte.Table = "cp_carte";
            // 
            // vScriptDate
            // 
            this.vScriptDate.ForceColor = false;
            this.vScriptDate.Location = new System.Drawing.Point(534, 87);
            this.vScriptDate.Name = "vScriptDate";
            this.vScriptDate.Size = new System.Drawing.Size(96, 20);
            this.vScriptDate.SupportTransparency = false;
            this.vScriptDate.TabIndex = 25;
            this.vScriptDate.TextInterieur = "";
            // 
            // vLabel5
            // 
            this.vLabel5.AutoSize = true;
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(358, 90);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(135, 13);
            this.vLabel5.TabIndex = 24;
            this.vLabel5.Text = "Script de la date de validité";
            // 
            // vJours
            // 
            this.vJours.BackColor = System.Drawing.SystemColors.Window;
            this.vJours.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vJours.Location = new System.Drawing.Point(534, 60);
            this.vJours.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.vJours.Name = "vJours";
            this.vJours.Size = new System.Drawing.Size(96, 21);
            this.vJours.TabIndex = 23;
            this.vToolTip.SetToolTip(this.vJours, "Nombre de jours de validité des cartes");
            // 
            // vLabel4
            // 
            this.vLabel4.AutoSize = true;
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(358, 64);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(135, 13);
            this.vLabel4.TabIndex = 22;
            this.vLabel4.Text = "Nombre de jours de validité";
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(303, 41);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(81, 13);
            this.vLabel3.TabIndex = 20;
            this.vLabel3.Text = "Date de validité";
            // 
            // avComboDateValidite
            // 
            this.avComboDateValidite.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboDateValidite.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboDateValidite.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboDateValidite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboDateValidite.DropDownWidth = 259;
            this.avComboDateValidite.Enumeration = "torbeZo.Validite, piu-Clients";
            this.avComboDateValidite.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboDateValidite.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboDateValidite.FormattingEnabled = true;
            this.avComboDateValidite.Location = new System.Drawing.Point(427, 33);
            this.avComboDateValidite.Name = "avComboDateValidite";
            this.avComboDateValidite.Size = new System.Drawing.Size(203, 21);
            this.avComboDateValidite.TabIndex = 21;
            this.vToolTip.SetToolTip(this.avComboDateValidite, "Defini si les cartes ont des dates de validité");
            this.avComboDateValidite.SelectedIndexChanged += new System.EventHandler(this.avComboDateValidite_SelectedIndexChanged);
            // 
            // vUnique
            // 
            this.vUnique.AutoSize = true;
            this.vUnique.BackColor = System.Drawing.SystemColors.Control;
            this.vUnique.ImageFromIconPack = null;
            this.vUnique.Location = new System.Drawing.Point(6, 106);
            this.vUnique.Name = "vUnique";
            this.vUnique.Size = new System.Drawing.Size(120, 17);
            this.vUnique.TabIndex = 5;
            this.vUnique.Text = "Une seule utilisation";
            this.vToolTip.SetToolTip(this.vUnique, "Défini si les cartes ne sont utilisables qu\'en une seule fois");
            this.vUnique.UseVisualStyleBackColor = true;
            // 
            // vZeroPerime
            // 
            this.vZeroPerime.AutoSize = true;
            this.vZeroPerime.BackColor = System.Drawing.SystemColors.Control;
            this.vZeroPerime.ImageFromIconPack = null;
            this.vZeroPerime.Location = new System.Drawing.Point(115, 83);
            this.vZeroPerime.Name = "vZeroPerime";
            this.vZeroPerime.Size = new System.Drawing.Size(131, 17);
            this.vZeroPerime.TabIndex = 4;
            this.vZeroPerime.Text = "Remis à zéro si périmé";
            this.vToolTip.SetToolTip(this.vZeroPerime, "Défini si le montant sur les cartes est remis à zéro lors de la recharge si elle " +
        "sont périmées");
            this.vZeroPerime.UseVisualStyleBackColor = true;
            // 
            // vNewValidite
            // 
            this.vNewValidite.AutoSize = true;
            this.vNewValidite.BackColor = System.Drawing.SystemColors.Control;
            this.vNewValidite.ImageFromIconPack = null;
            this.vNewValidite.Location = new System.Drawing.Point(115, 60);
            this.vNewValidite.Name = "vNewValidite";
            this.vNewValidite.Size = new System.Drawing.Size(104, 17);
            this.vNewValidite.TabIndex = 3;
            this.vNewValidite.Text = "Nouvelle validité";
            this.vToolTip.SetToolTip(this.vNewValidite, "Défini si la date de validité est recalculée lors de la recharge de la carte");
            this.vNewValidite.UseVisualStyleBackColor = true;
            // 
            // vRechargeable
            // 
            this.vRechargeable.AutoSize = true;
            this.vRechargeable.BackColor = System.Drawing.SystemColors.Control;
            this.vRechargeable.ImageFromIconPack = null;
            this.vRechargeable.Location = new System.Drawing.Point(6, 37);
            this.vRechargeable.Name = "vRechargeable";
            this.vRechargeable.Size = new System.Drawing.Size(93, 17);
            this.vRechargeable.TabIndex = 2;
            this.vRechargeable.Text = "Rechargeable";
            this.vToolTip.SetToolTip(this.vRechargeable, "Défini si les cartes sont rechargeables");
            this.vRechargeable.UseVisualStyleBackColor = true;
            this.vRechargeable.CheckedChanged += new System.EventHandler(this.vRechargeable_CheckedChanged);
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(303, 14);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(42, 13);
            this.vLabel2.TabIndex = 18;
            this.vLabel2.Text = "Modèle";
            // 
            // avModele
            // 
            this.avModele.BackColor = System.Drawing.SystemColors.Control;
            this.avModele.FormSize = new System.Drawing.Size(0, 0);
            this.avModele.IgnoreRef = "";
            this.avModele.Location = new System.Drawing.Point(427, 6);
            this.avModele.MaxLength = 32767;
            this.avModele.Name = "avModele";
            this.avModele.PremierMembre = true;
            this.avModele.Size = new System.Drawing.Size(203, 23);
            this.avModele.TabIndex = 19;
            this.vToolTip.SetToolTip(this.avModele, "Modèle correspondant à la vente de ce type de carte.");
            // 
            // vLibelleCarte
            // 
            this.vLibelleCarte.Champs = "libelle";
            this.vLibelleCarte.FileSchema = this.TableSchema;
            this.vLibelleCarte.ForceColor = false;
            this.vLibelleCarte.Location = new System.Drawing.Point(115, 11);
            this.vLibelleCarte.Name = "vLibelleCarte";
            this.vLibelleCarte.Size = new System.Drawing.Size(163, 20);
            this.vLibelleCarte.SupportTransparency = false;
            this.vLibelleCarte.TabIndex = 1;
            this.vLibelleCarte.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vLibelleCarte, "Nom du type de carte");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(3, 14);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(37, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Libellé";
            // 
            // vTabPage2
            // 
            this.vTabPage2.Controls.Add(this.avMultiMag1);
            this.vTabPage2.Location = new System.Drawing.Point(4, 22);
            this.vTabPage2.Name = "vTabPage2";
            this.vTabPage2.Size = new System.Drawing.Size(641, 370);
            this.vTabPage2.TabIndex = 1;
            this.vTabPage2.Text = "Liste des magasins";
            // 
            // avMultiMag1
            // 
            this.avMultiMag1.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiMag1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avMultiMag1.LiaisonFiltre = null;
            this.avMultiMag1.Location = new System.Drawing.Point(0, 0);
            this.avMultiMag1.Name = "avMultiMag1";
            this.avMultiMag1.Size = new System.Drawing.Size(641, 370);
            this.avMultiMag1.TabIndex = 0;
            // 
            // ModifTCartePaiement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vTabControl1);
            this.Name = "ModifTCartePaiement";
            this.Size = new System.Drawing.Size(649, 396);
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vTabPage1.PerformLayout();
            this.vTabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private AvControl.AvMultiMag avMultiMag1;
        private VTabControl vTabControl1;
        private VTabPage vTabPage1;
        private VTabPage vTabPage2;
        private SchemaTextBox vLibelleCarte;
        private VLabel vLabel1;
        private VLabel vLabel2;
        private AvCritmod avModele;
        private VCheckBox vRechargeable;
        private VCheckBox vNewValidite;
        private VCheckBox vZeroPerime;
        private VCheckBox vUnique;
        private VLabel vLabel3;
        private AvComboBoxEnum avComboDateValidite;
        private VTextBox vScriptDate;
        private VLabel vLabel5;
        private VNumericUpDown vJours;
        private VLabel vLabel4;
        private SchemaNumericUpDown vNumericMontant;
        private VCheckBox vMaxValue;
        private VCheckBox vCreat;
        private VCheckBox vPrint;
        private VCheckBox vLien;
        private VCheckBox vPw;
        private VCheckBox vDateDeb;
        private VCheckBox vBonus;
        private VLabel vLabel7;
        private VLabel vLabel6;
        private VCheckBox vDebordement;
        private VLabel vLabel8;
        private VNumericUpDown vNumericP100;
        private VLabel vLabel9;
        private VTextBox vText;
        private AvDateNull avDateFin;
        private AvDateNull avDateDeb;
        private VSeparator vSeparator1;
        private VTextBox vFormatCode;
        private VCheckBox vDefCode;
        private VCheckBox vBarre;
        private VLabel vLabel10;
        private VTextBox vDebutCode;
        private VCheckBox vPreCode;
        /// <summary>
        /// This schema component only supplies the table (cp_carte) for vNumericMontant's field
        /// binding.
        /// </summary>
        private FileSchema fileCp_Carte;
        private IContainer components;
    }
}
