/*
 * Edit form for one member record, built on RecordMetier and driven through its overrides. The
 * constructor reads the current user's parameters, requires a default card type, fills the title
 * list and turns fields on or off per RGPD setting. ModificationMetier or CreationMetier builds
 * _MetierMembre, which DataLoaded or OnOpeningCreation then copy into the controls. PrepareData
 * copies the controls back into that object, CheckData maps its validation errors onto the
 * matching controls, and WritingData may print the newest card of a member that was just created.
 * The title, name and first-name handlers keep the sex buttons and the text formatting in step
 * while the user types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ObnoTor;
using AvTextBox;
using Clients.TabForms;
using DesignProgress;
using ExtractionWindow;
using ImpressionDirect;
using LienSGBDM;
using LienSGBDM.UIs;
using LoadResources;
using logger;
using Parametre;
using Parametrage;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using TemplateObjet.API;
using TemplateRecord;
using VegaControl;
using VReport;

namespace Clients
{
    public partial class MembreModif : RecordMetier
    {
        /// <summary>
        /// Business object for the member being edited; it is assigned in ModificationMetier or
        /// CreationMetier, and every later override reads or writes through it.
        /// </summary>
        internal torbeZo.MetierMembre _MetierMembre;
        /// <summary>
        /// Family number as a string, set by SetBrowseContext and turned into a long in
        /// PrepareData, so a numeric string has to be supplied before data is prepared.
        /// </summary>
        private string _No_FamilleClient = "";

        /// <summary>
        /// Throws before any other setup when no default loyalty card type is configured, so the
        /// form cannot open without one.
        /// </summary>
        public MembreModif()
        {
            InitializeComponent();

            // The empty-string test targets only the default card parameter; the other parameters
            // read below are not checked.
            if (Parametre.CurrentUser.Params.LocalComportement.OptionClient.CarteDefaut == "")
                throw new FENBEZO_Exception(150994989, LoadPack.Translate("la carte de fidèlité"));

            vLabelEvt1.Text = Parametre.CurrentUser.Params.LocalComportement.EvtClient1;
            vLabelEvt2.Text = Parametre.CurrentUser.Params.LocalComportement.EvtClient2;


            vCompte.Enabled = SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Compte_comptedepart);

            // Title choices come from one parameter split on pipe, semicolon or comma and then
            // trimmed; for example "Mr; Mme|Mlle" yields the three items Mr, Mme and Mlle.
            string[] split = Parametre.CurrentUser.Params.GetString("ParamsIdentDefaut").Split('|', ';', ',');
            for (int i = 0; i < split.Length; i++)
                split[i] = split[i].Trim();
            vTextBoxIdent.Items.AddRange(split);
            // Unless free titles are allowed, DropDownList limits the combo to the configured
            // items and typed text is not accepted.
            if (!Parametre.CurrentUser.Params.GetBool("ParamsIdentLibre"))
                vTextBoxIdent.DropDownStyle = ComboBoxStyle.DropDownList;

            #region RGPD
            // Each call hands a RGPD authorisation parameter name and the label and input controls
            // it governs to ClientsModif.EnableParametre.
            ClientsModif.EnableParametre("AutorisationRGPDEmail", vLabelEMail, vTextBoxEMail);
            ClientsModif.EnableParametre("AutorisationRGPDTelPortable", vLabelTel2, avPhoneTelPortable);
            ClientsModif.EnableParametre("AutorisationRGPDTelfixe", vLabelTel, avPhoneTelBureau);
            ClientsModif.EnableParametre("AutorisationRGPDAnniversaire", vLabelNee, vLabelAge, vNumericUpDownJJ1, vNumericUpDownAge, avComboMonthMM1, vNumericUpDownAA1);
            ClientsModif.EnableParametre("AutorisationRGPDEvènement1", vLabelEvt1, vNumericUpDownJJ2, avComboMonthMM2, vNumericUpDownAA2);
            ClientsModif.EnableParametre("AutorisationRGPDEvènement2", vLabelEvt2, vNumericUpDownJJ3, avComboMonthMM3, vNumericUpDownAA3);
            ClientsModif.EnableParametre("AutorisationRGPDCompteDépart", vLabel1, vCompte);
            // Whatever state the RGPD call left it in, vCompte stays enabled only if the
            // Compte_comptedepart right is also held.
            vCompte.Enabled = vCompte.Enabled && SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Compte_comptedepart);
            ClientsModif.EnableParametre("AutorisationRGPDCritere1", vLabelCrit1, vNumericUpDownCrit1);
            ClientsModif.EnableParametre("AutorisationRGPDCritere2", vLabelCrit2, vNumericUpDownCrit2);
            ClientsModif.EnableParametre("AutorisationRGPDCritere3", vLabelCrit3, vNumericUpDownCrit3);
            ClientsModif.EnableParametre("AutorisationRGPDSex", vGroupBoxSexe);
            ClientsModif.EnableParametre("AutorisationRGPDTypeCarte", vGroupeCarte);
            #endregion
        }

        /// <summary>
        /// Validation is done by _MetierMembre.CheckData; the callback runs for each reported error
        /// and marks the matching control with a hotspot message. Date errors point at the year box
        /// of that date. An unknown card type makes the card search box check its own value. Error
        /// kinds not listed get no visual mark. The boolean result is returned unchanged.
        /// </summary>
        protected override bool CheckData()
        {
            bool retour = _MetierMembre.CheckData(
                    new ContexteFrontEnd(new ProgressTraitment()),
                    delegate (object sender, CMetier.CheckDataEventArgs e)
                    {
                        switch (e.Erreur)
                        {
                            case torbeZo.MetierMembre.check.noms_obligatoires:
                                new VCtrlHotSpot(vTextBoxNom, 150994945);
                                break;

                            case torbeZo.MetierMembre.check.date1_incorrecte:
                                new VCtrlHotSpot(vNumericUpDownAA1, 150994997);
                                break;

                            case torbeZo.MetierMembre.check.date2_incorrecte:
                                new VCtrlHotSpot(vNumericUpDownAA2, 150994997);
                                break;

                            case torbeZo.MetierMembre.check.date3_incorrecte:
                                new VCtrlHotSpot(vNumericUpDownAA3, 150994997);
                                break;

                            case torbeZo.MetierMembre.check.email_incorrect:
                                new VCtrlHotSpot(vTextBoxEMail, 150994970);
                                break;

                            case torbeZo.MetierMembre.check.type_carte_inexistant:
                                avRechFileCarte.CheckMustExist(true);
                                break;
                            case torbeZo.MetierMembre.check.tel1_incorrect:
                                new VCtrlHotSpot(avPhoneTelPortable, 150995093);
                                break;
                            case torbeZo.MetierMembre.check.tel2_incorrect:
                                new VCtrlHotSpot(avPhoneTelBureau, 150995093);
                                break;
                        }
                    }
                );

            return retour;
        }

        /// <summary>
        /// Update path: the member is loaded from _Reference converted to a long, and the diffusion
        /// list is fetched with the same loading context before the object is returned to the base
        /// class.
        /// </summary>
        protected override RepMetier.CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            ContexteFrontEnd c = new ContexteFrontEnd(LoadingTraitment);

            _MetierMembre = torbeZo.MetierMembre.LoadFromMembre(c, Convert.ToInt64(_Reference));
            browseCliDiffusion1.Liste = _MetierMembre.GetDiffusions(c);

            return _MetierMembre;
        }

        /// <summary>
        /// Creation path: a new client object with its own progress context; the diffusion list is
        /// filled later in OnOpeningCreation.
        /// </summary>
        protected override RepMetier.CMetier CreationMetier()
        {
            _MetierMembre = torbeZo.MetierMembre.CreateClient(new ContexteFrontEnd(new ProgressTraitment()));
            return _MetierMembre;
        }

        /// <summary>
        /// The base class runs first, then the controls receive the new object's defaults: title,
        /// configured default card and the sex button matching the object's sex.
        /// </summary>
        protected override void OnOpeningCreation()
        {
            base.OnOpeningCreation();
            vTextBoxIdent.Text = _MetierMembre.GetMembreIdent();
            avRechFileCarte.Choix = Parametre.CurrentUser.Params.LocalComportement.OptionClient.CarteDefaut;
            // Access to the card type depends on the Cartes right.
            avRechFileCarte.Enabled = SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Cartes);

            switch (_MetierMembre.GetMembreSexe())
            {
                case Sexe.Masculin:
                    vRadioButtonHomme.Checked = true;
                    break;

                case Sexe.Femenin:
                    vRadioButtonFemme.Checked = true;
                    break;

                // Inconnu shares the default branch, so any sex value not listed also selects the
                // unknown button.
                case Sexe.Inconnu:
                default:
                    vRadioButtonInconnu.Checked = true;
                    break;
            }

            // SGBDM.Action gets the diffusions in its first callback and hands them to the browse
            // in the second; liste starts empty, so the browse still gets a valid list if the
            // first callback does not assign it.
            List<torbeZo.MetierClient.Diffusion> liste = new List<torbeZo.MetierClient.Diffusion>();
            SGBDM.Action(FindForm(), c => {
                liste = _MetierMembre.GetDiffusions(c);
            } , t => {
                browseCliDiffusion1.Liste = liste;
                browseCliDiffusion1.GeneListe();
            });

            vTabFormConteneur.PublishContextChanged(this);

            // Focus starts on the title so that its Leave handler can choose the sex as soon as
            // the user moves on.
            vTextBoxIdent.Focus();
        }

        protected override string GetSQLTableName() { return "membre"; }
        protected override string GetTitleOnCreate()
        {
            // Both title overrides also enable maximising on the parent form, so they need
            // ParentForm to be set when they are called.
            this.ParentForm.MaximizeBox = true;
            return LoadPack.Translate("Création d'un membre");
        }

        protected override string GetTitleOnUpdate()
        {
            this.ParentForm.MaximizeBox = true;
            return LoadPack.Translate("Modification d'un membre");
        }

        public string Reference
        {
            // The as cast gives null whenever _Reference is not a string.
            get { return this._Reference as string; }
        }

        /// <summary>
        /// Only while creating, the typed title chooses the sex: it is uppercased and compared
        /// exactly, so "mme." becomes "MME." and selects Femme. Any other text, including empty or
        /// with extra spaces, selects Inconnu.
        /// </summary>
        private void vTextBoxIdent_Leave(object sender, EventArgs e)
        {
            if (((MembreModif)this).IsInCreation)
            {
                string temp = vTextBoxIdent.Text.ToUpper();

                switch (temp)
                {
                    case "M":
                    case "MR":
                    case "M.":
                    case "MR.":
                        vRadioButtonHomme.Checked = true;
                        break;

                    case "MME":
                    case "MLLE":
                    case "MRS":
                    case "MISS":
                    case "MME.":
                    case "MLLE.":
                    case "MRS.":
                    case "MISS.":
                        vRadioButtonFemme.Checked = true;
                        break;

                    default:
                        vRadioButtonInconnu.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// When both names are blank only a warning is shown; otherwise the VerifNoms dialog opens
        /// modally with the current name and first name.
        /// </summary>
        private void vButtonCheckNames_Click(object sender, EventArgs e)
        {
            if (vTextBoxNom.Text.Trim() == "" && vTextBoxPrenom.Text.Trim() == "")
            {
                MessageBox.Show(this.FindForm(), LoadPack.Translate("Les champs nom et prénom sont vides"),
                    LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                VerifNoms VerifNomsForm = new VerifNoms(vTextBoxNom.Text, vTextBoxPrenom.Text);
                VerifNomsForm.FormClosing += NewVerifNoms_FormClosing;
                VerifNomsForm.ShowDialog();
            }
        }

        /// <summary>
        /// Runs however the VerifNoms dialog is closed and copies its NomToSend and PrenomToSend
        /// back into the two boxes.
        /// </summary>
        private void NewVerifNoms_FormClosing(object sender, FormClosingEventArgs e)
        {
            vTextBoxNom.Text = ((VerifNoms)sender).NomToSend;
            vTextBoxPrenom.Text = ((VerifNoms)sender).PrenomToSend;
        }

        /// <summary>
        /// Formats only when the box is not focused, meaning the text was set by code, such as by
        /// DataLoaded or the VerifNoms dialog, so typing is not disturbed; text typed by the user
        /// is formatted on Leave instead.
        /// </summary>
        private void vTextBoxNom_TextChanged(object sender, EventArgs e)
        {
            if (vTextBoxNom.Focused == false)
            {
                FormatNomToUpper();
            }
        }

        private void vTextBoxNom_Leave(object sender, EventArgs e)
        {
            FormatNomToUpper();
        }

        /// <summary>
        /// Same rule as for the name box, but the first name gets per-word capitals rather than
        /// full uppercase.
        /// </summary>
        private void vTextBoxPrenom_TextChanged(object sender, EventArgs e)
        {
            if (vTextBoxPrenom.Focused == false)
            {
                FormatNomNormal(vTextBoxPrenom);
            }
        }

        private void vTextBoxPrenom_Leave(object sender, EventArgs e)
        {
            FormatNomNormal(vTextBoxPrenom);
        }

        private void FormatNomToUpper()
        {
            vTextBoxNom.Text = vTextBoxNom.Text.ToUpper();
        }

        /// <summary>
        /// Capitalises the first letter of each part between hyphens and spaces and keeps the
        /// separators as typed. For example, " jean-paul marc " is trimmed to "jean-paul marc",
        /// split into jean, paul and marc, and rebuilt as "Jean-Paul Marc". Letters after the first
        /// are left as they are, so "DUPONT" stays "DUPONT".
        /// </summary>
        private void FormatNomNormal(VTextBox champText)
        {
            //enlever les espaces du début et de fin
            string nomTemp = champText.Text;
            nomTemp = nomTemp.TrimEnd();
            nomTemp = nomTemp.TrimStart();

            string[] nomTemps = new string[15];

            //split selon tous les caractères séparateurs
            nomTemps = nomTemp.Split(new char[] { '-', ' ' });

            //mettre une majuscule au début de chaque chaine du split
            int i;
            for (i = 0; (i <= (nomTemps.Length - 1)); i++)
            {
                nomTemps[i] = FormatString(nomTemps[i]);
            }

            //récupérer les caractères de séparation
            ArrayList tableauSep = new ArrayList();
            // Separators are collected in order. Split gives exactly one more part than there are
            // separators, so tableauSep[j] is always the separator that followed part j, even when
            // two separators are next to each other and produce an empty part.
            foreach (char cara in nomTemp)
            {
                switch (cara)
                {
                    case '-':
                        tableauSep.Add(cara);
                        break;
                    case ' ':
                        tableauSep.Add(cara);
                        break;
                }
            }

            string resultat = "";
            //concaténer chacun des mots du nom formaté avec les caractères de séparation originaux
            for (int j = 0; (j <= (nomTemps.Length - 1)); j++)
            {
                //ne pas mettre de séparateur sur le dernier mot
                if ((j == nomTemps.Length - 1))
                {
                    resultat = resultat + nomTemps[j];
                }
                else
                {
                    resultat = resultat + nomTemps[j] + tableauSep[j];
                }
            }

            champText.Text = resultat;
        }

        /// <summary>
        /// An empty string comes back empty, and a single character is simply uppercased.
        /// </summary>
        private string FormatString(string s)
        {
            if ((s.Length > 1))
            {
                s = s[0].ToString().ToUpper() + s.Substring(1, s.Length - 1);
            }
            else
            {
                s = s.ToUpper();
            }
            return s;
        }

        /// <summary>
        /// Update path after loading: publishes the context to the tab container, fills the
        /// diffusion browse synchronously, then copies each member field into its control, with the
        /// name uppercased.
        /// </summary>
        protected override void DataLoaded(object LoadedData)
        {
            vTabFormConteneur.PublishContextChanged(this);
            browseCliDiffusion1.GeneListeNonThread();

            vTextBoxIdent.Text = _MetierMembre.GetMembreIdent();
            vTextBoxNom.Text = _MetierMembre.GetMembreNom().ToUpper();
            vTextBoxPrenom.Text = _MetierMembre.GetMembrePrenom();
            avPhoneTelBureau.Number = _MetierMembre.GetMembreTel2();
            avPhoneTelPortable.Number = _MetierMembre.GetMembreTel1();
            vTextBoxEMail.Text = _MetierMembre.GetMembreMail();
            vNumericUpDownJJ1.Value = _MetierMembre.GetMembreJJ1();
            vNumericUpDownJJ2.Value = _MetierMembre.GetMembreJJ2();
            vNumericUpDownJJ3.Value = _MetierMembre.GetMembreJJ3();
            avComboMonthMM1.Value = _MetierMembre.GetMembreMM1();
            avComboMonthMM2.Value = _MetierMembre.GetMembreMM2();
            avComboMonthMM3.Value = _MetierMembre.GetMembreMM3();
            vNumericUpDownAA1.Value = _MetierMembre.GetMembreAA1();
            vNumericUpDownAA2.Value = _MetierMembre.GetMembreAA2();
            vNumericUpDownAA3.Value = _MetierMembre.GetMembreAA3();
            vNumericUpDownCrit1.Value = _MetierMembre.GetMembreCrit1();
            vNumericUpDownCrit2.Value = _MetierMembre.GetMembreCrit2();
            vNumericUpDownCrit3.Value = _MetierMembre.GetMembreCrit3();
            vNumericUpDownAge.ValueInt = _MetierMembre.GetAge();
            // With no opening balance stored, vCompte keeps whatever value it already has.
            if (_MetierMembre.GetCompteDepart().HasValue)
                vCompte.Value = _MetierMembre.GetCompteDepart().Value;

            switch (_MetierMembre.GetMembreSexe())
            {
                case Sexe.Masculin:
                    vRadioButtonHomme.Checked = true;
                    break;

                case Sexe.Femenin:
                    vRadioButtonFemme.Checked = true;
                    break;

                case Sexe.Inconnu:
                default:
                    vRadioButtonInconnu.Checked = true;
                    break;
            }
            // Disabling the group blocks the card type box of an existing member, whatever Enabled
            // value the right gives the inner control below.
            vGroupeCarte.Enabled = false;
            avRechFileCarte.NextGenChoix = _MetierMembre.GetNoTypeCarte();
            avRechFileCarte.Enabled = SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Cartes);
        }

        /// <summary>
        /// Copies every control into _MetierMembre after the base preparation. Numeric values are
        /// cast to short. Sex defaults to Inconnu when neither of the other buttons is checked. The
        /// controls are then handed back to the tab container.
        /// </summary>
        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierMembre.SetMembreNoFamilleClient(Convert.ToInt64(_No_FamilleClient));
            _MetierMembre.SetMembreIdent(vTextBoxIdent.Text);
            _MetierMembre.SetMembreNom(vTextBoxNom.Text);
            _MetierMembre.SetMembrePrenom(vTextBoxPrenom.Text);
            _MetierMembre.SetMembreTel2(avPhoneTelBureau.Number);
            _MetierMembre.SetMembreTel1(avPhoneTelPortable.Number);
            _MetierMembre.SetMembreMail(vTextBoxEMail.Text);
            _MetierMembre.SetMembreJJ1((short)vNumericUpDownJJ1.ValueInt);
            _MetierMembre.SetMembreJJ2((short)vNumericUpDownJJ2.ValueInt);
            _MetierMembre.SetMembreJJ3((short)vNumericUpDownJJ3.ValueInt);
            _MetierMembre.SetMembreMM1((short)avComboMonthMM1.Value);
            _MetierMembre.SetMembreMM2((short)avComboMonthMM2.Value);
            _MetierMembre.SetMembreMM3((short)avComboMonthMM3.Value);
            _MetierMembre.SetMembreAA1((short)vNumericUpDownAA1.ValueInt);
            _MetierMembre.SetMembreAA2((short)vNumericUpDownAA2.ValueInt);
            _MetierMembre.SetMembreAA3((short)vNumericUpDownAA3.ValueInt);
            _MetierMembre.SetMembreCrit1((short)vNumericUpDownCrit1.ValueInt);
            _MetierMembre.SetMembreCrit2((short)vNumericUpDownCrit2.ValueInt);
            _MetierMembre.SetMembreCrit3((short)vNumericUpDownCrit3.ValueInt);
            _MetierMembre.SetCompteDepart(vCompte.Value);

            if (vRadioButtonHomme.Checked)
                _MetierMembre.SetMembreSexe(Sexe.Masculin);
            else if (vRadioButtonFemme.Checked)
                _MetierMembre.SetMembreSexe(Sexe.Femenin);
            else
                _MetierMembre.SetMembreSexe(Sexe.Inconnu);

            _MetierMembre.SetNoTypeCarte(avRechFileCarte.NextGenChoix);

            vTabFormConteneur.ReturnControls(this);
        }

        public override void SetBrowseContext(object Data)
        {
            _No_FamilleClient = (string)Data;
        }

        private void MembreModif_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A day above 31 only raises a hotspot warning; the value stays in the box, and the
        /// business check remains the real gate.
        /// </summary>
        private void vNumericUpDownJJ1_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownJJ1.Value > 31)
            {
                new VCtrlHotSpot(vNumericUpDownJJ1, 150994952);
            }
        }

        private void vNumericUpDownJJ2_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownJJ2.Value > 31)
            {
                new VCtrlHotSpot(vNumericUpDownJJ2, 150994952);
            }
        }

        private void vNumericUpDownJJ3_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownJJ3.Value > 31)
            {
                new VCtrlHotSpot(vNumericUpDownJJ3, 150994952);
            }
        }

        /// <summary>
        /// Recomputes the age from day, month and year of the first date whenever the month
        /// changes; the first year box handler does the same.
        /// </summary>
        private void avComboMonth1_DataChanged(object sender, EventArgs e)
        {
            vNumericUpDownAge.ValueInt = FormatDate.CalculAge(vNumericUpDownJJ1.ValueInt, avComboMonthMM1.Value, vNumericUpDownAA1.ValueInt);
        }

        private void vNumericUpDownAA1_ValueChanged(object sender, EventArgs e)
        {
            // A year of 0 means no year was entered and is never flagged; any other value must lie
            // between 1850 and the current year, so 1849 or next year raises a warning.
            if (vNumericUpDownAA1.Value != 0)
            {
                if (vNumericUpDownAA1.Value < 1850 || vNumericUpDownAA1.Value > DateTime.Now.Year)
                {
                    new VCtrlHotSpot(vNumericUpDownAA1, 150994952);
                }
            }
            vNumericUpDownAge.ValueInt = FormatDate.CalculAge(vNumericUpDownJJ1.ValueInt, avComboMonthMM1.Value, vNumericUpDownAA1.ValueInt);
        }

        private void vNumericUpDownAA2_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownAA2.Value != 0)
            {
                if (vNumericUpDownAA2.Value < 1850 || vNumericUpDownAA2.Value > DateTime.Now.Year)
                {
                    new VCtrlHotSpot(vNumericUpDownAA2, 150994952);
                }
            }
        }

        private void vNumericUpDownAA3_ValueChanged(object sender, EventArgs e)
        {
            if (vNumericUpDownAA3.Value != 0)
            {
                if (vNumericUpDownAA3.Value < 1850 || vNumericUpDownAA3.Value > DateTime.Now.Year)
                {
                    new VCtrlHotSpot(vNumericUpDownAA3, 150994952);
                }
            }
        }

        /// <summary>
        /// Fills an empty title with the translated "Mr" when Homme becomes checked; Femme does the
        /// same with "Mme", and Inconnu has no such handler, so the title stays empty.
        /// </summary>
        private void vRadioButtonHomme_CheckedChanged(object sender, EventArgs e)
        {
            if (vRadioButtonHomme.Checked && vTextBoxIdent.Text == "")
                vTextBoxIdent.Text = LoadPack.Translate("Mr");
        }

        private void vRadioButtonFemme_CheckedChanged(object sender, EventArgs e)
        {
            if (vRadioButtonFemme.Checked && vTextBoxIdent.Text == "")
                vTextBoxIdent.Text = LoadPack.Translate("Mme");
        }

        /// <summary>
        /// Takes the member number before the base write; having no value at that point marks a
        /// creation. Only in that case, and when the Eltron auto-print option is set, does the code
        /// look up the highest card number of the member after the write and print that card on the
        /// main window.
        /// </summary>
        protected override void WritingData(Traitment WritingTraitment, object Data)
        {
            System.Nullable<long> NoMembreUpdateMode = _MetierMembre.GetMembreNoMembre();

            base.WritingData(WritingTraitment, Data);

            if (ParamIDirect.OptionIDirect.EltronAutoCli && !NoMembreUpdateMode.HasValue)
            {
                long? nocarte = (long?)new ContexteFrontEnd((ProgressTraitment)WritingTraitment).SQLReader("SELECT Max(no_carte) FROM carte WHERE no_membre = " + _MetierMembre.GetMembreNoMembre());
                if (nocarte.HasValue)
                    ListeCartes.PrintCarte(WindowsManager.Manager.MainWindow, nocarte.HasValue ? nocarte.Value.ToString() : null);
            }
        }
    }
}
