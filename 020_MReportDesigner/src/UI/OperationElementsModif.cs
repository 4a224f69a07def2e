/*
 * Provides the editor form for an operation element: a report element whose value comes from a
 * formula over SQL elements, with localized texts, a data type, an optional enum type, label
 * queries and a quarantine query. The record base class calls CreationMetier or
 * ModificationMetier, then raises EvMetierInit, and WorkOn copies the loaded definition into
 * _element and onto the controls. From then on, each control's event handler writes its change
 * straight back into _element. CheckData validates, and SaveContent serializes _element to XML
 * into the business object, first going through the remote store dialog when RemotelyHandled has
 * supplied a licence. Typing in the formula box re-encodes the formula and re-checks it about 750
 * ms after the last keystroke.
 */
using ObnoTor;
using MReportDesigner.CustomReportEditor;
using piu_GestionStock.Metier.BaseSetup;
using LienSGBDM;
using ManagedReports.Constantes;
using ManagedReports.Elements;
using RepGestionBase;
using RepGestionSQL;
using DesignProgress;
using RepMetier;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using TemplateRecord;
using TemplateRecord.Block;
using VegaControl;
using VegaControl.Templates;
using Listes;
using LoadResources;
using DalvaFen;
using DynamicCodes;
using AvTextBox;
using VReport.Constantes;


namespace MReportDesigner.UI
{
    public class OperationElementsModif : RecordMetier, MReportDesigner.Elements.IElementModif
    {
        /// <summary>
        /// The element being edited; the event handlers write each user change into it, and
        /// SaveContent turns it into XML.
        /// </summary>
        EMOperationElement _element = new EMOperationElement();
        /// <summary>
        /// Set only by RemotelyHandled; when it is not null, SaveContent also goes through the
        /// remote store dialog.
        /// </summary>
        LicenceClient _Lic = null;
        /// <summary>
        /// The remote revision passed to RemotelyHandled; when present, its definition is handed to
        /// the store dialog as the current one.
        /// </summary>
        MReportDesigner.CustomReportEditor.FileDefRelease _RemoteRevison = null;
        /// <summary>
        /// Loaded in the background by RemotelyHandled and passed to SaveFileToStore.
        /// </summary>
        private EMElementLibrary _Library = null;
        /// <summary>
        /// MD5 of the definition as loaded by WorkOn; ContainHasBeenModified compares it with the
        /// MD5 after SaveContent to detect changes.
        /// </summary>
        private string _StartMD5 = "";
        /// <summary>
        /// Known elements that formulas are linked against; it is filled from the database on
        /// modification and grows each time a variable is added.
        /// </summary>
        private EMElementLibrary _GeneralElementCollection = new EMElementLibrary();
        /// <summary>
        /// Set only by SetReadOnly; it blocks edits, makes ContainHasBeenModified report no change
        /// and makes SaveData close the form.
        /// </summary>
        private bool _ReadOnly = false;
        /// <summary>
        /// Deadline for the debounced formula check; each keystroke pushes it 750 ms ahead, and the
        /// timer fires CheckFormula only once it has passed.
        /// </summary>
        DateTime CheckFormulaAt = DateTime.Now;

        #region Code généré
        private System.ComponentModel.IContainer components = null;

        private VGroupBox vGroupMain;
        private AvTextBoxLangue vTextBoxTitle;
        private AvLangage vComboBoxLangue;
        private VLabel vLabel1;
        private AvTextBoxLangue vTextBoxLegend;
        private AvTextBoxLangue vTextBoxDesc;
        private VLabel vLabel4;
        private VLabel vLabel3;
        private VLabel vLabel2;
        private VLabel vLabel6;
        private VLabel vLabel7;
        private AvComboBoxEnum vComboBoxTD;
        private VLabel vLabel9;
        private AvComboBoxEnum avComboBoxEnum1;
        private VTabControl vTabControl1;
        private VTabPage vTabPage1;
        private VTabPage vTabPage3;
        private VLabel vLabel8;
        private VButtonTemplate vButtonTemplateSupLibs;
        private VButtonTemplate vButtonTemplateModifLibs;
        private VButtonTemplate vButtonTemplateCreateLibs;
        private BListView bListViewLibs;
        private BColumnHeader bColumnHeader1;
        private BColumnHeader bColumnHeader2;
        private VLabel vLabel5;
        private BColumnHeader bColumnHeader3;
        private BColumnHeader bColumnHeader4;
        private VTextBox vTextBoxFormula;
        private MReportDesigner.UI.Elements.ComboEnums comboEnums1;
        private VButton vButtonUse;
        private VTabPage vTabPage2;
        private VCheckBox vCheckBoxHandleNull;
        private VTimer vTimerFormula;
        private BColumnHeader bColumnHeader5;
        private BColumnHeader bColumnHeader6;
        private VLabel vLabelComboEnum;
        private VLabel vLabelFormulaErr;
        private VGroupBox vGroupBox1;
        private VGroupBox vGroupBox2;
        private VGroupBox vGroupBox3;
        private BListView bListViewVar;
        private BColumnHeader bColumnHeader7;
        private AvComboBoxEnum avComboBoxEnumClass;

        public OperationElementsModif()
        {
            this.InitializeComponent();

            //Au départ on désactive cette combo
            avComboBoxEnum1.Enabled = false;

            // The column formats its value, an array of table names, through FormatTablesList.
            bColumnHeader4.procStyle = new DalvaFen.ProcedureFormatage.PTransform(this.FormatTablesList);

            // The base class raises this after loading or creating the business object, so the
            // form is filled from _CMetier only once it exists.
            EvMetierInit += delegate(object snd, EventArgData e)
            {
                this.WorkOn(_CMetier as MetierDefinitions);
            };
        }
        #endregion

        /// <summary>
        /// New record: an empty definition put in the operation element category.
        /// </summary>
        protected override CMetier CreationMetier()
        {
            MetierDefinitions ret = new MetierDefinitions();
            ret.SetDefinitionsCategory(MetierDefinitions.Category.OperationElement);
            return ret;
        }
        /// <summary>
        /// Existing record: _Reference holds the UID, and the general element collection is loaded
        /// before the definition so WorkOn can link the formula to it.
        /// </summary>
        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            string UID = _Reference as string;
            ContexteFrontEnd Contexte = new ContexteFrontEnd(LoadingTraitment, LoadingTraitment.SQLConnection);
            _GeneralElementCollection = EMElementLibrary.CreateFromBdd(Contexte, false);
            return MetierDefinitions.LoadFromDefinitions(Contexte, UID);
        }

        /// <summary>
        /// Rend la fiche en mode lecture seule
        /// </summary>
        public void SetReadOnly()
        {
            // E is the inverse of the read-only flag, so every listed control is disabled; the two
            // EnableDisable calls then re-apply the type-based rules, with the Libs buttons still
            // held off by _ReadOnly.
            _ReadOnly = true;
            bool E = !_ReadOnly;
            vTextBoxTitle.Enabled = E;
            vTextBoxLegend.Enabled = E;
            vTextBoxDesc.Enabled = E;
            vCheckBoxHandleNull.Enabled = E;
            comboEnums1.Enabled = E;
            vTextBoxFormula.Enabled = E;
            avComboBoxEnum1.Enabled = E;
            avComboBoxEnumClass.Enabled = E;
            vComboBoxTD.Enabled = E;
            vButtonTemplateCreateLibs.Enabled = E;
            vButtonTemplateModifLibs.Enabled = E;
            vButtonTemplateSupLibs.Enabled = E;
            vButtonTemplateAdd.Enabled = E;
            vButtonTemplateDel.Enabled = E;
            vButtonUse.Enabled = E;
            vTextBoxQua.Enabled = E;

            EnableDisableLibs();
            EnableDisableEnum();

            // The timer is stopped on disposal so a pending debounced check cannot run on a
            // disposed form.
            this.Disposed += OperationElementsModif_Disposed;
        }

        /// <summary>
        /// Used when editing a file from a remote store: it keeps the licence and revision for
        /// SaveContent and loads the element library through a progress traitment tied to the
        /// parent form.
        /// </summary>
        public void RemotelyHandled(MReportDesigner.CustomReportEditor.LicenceClient Lic, MReportDesigner.CustomReportEditor.FileDefRelease RemoteRevision)
        {
            _Lic = Lic;

            _RemoteRevison = RemoteRevision;

            DesignProgress.Traitment Traitment = new Traitment();

            Traitment.OnDo(delegate(Traitment source, TemplateObjet.ProgressStats stats)
            {
                ContexteFrontEnd Contexte = new ContexteFrontEnd(source);
                _Library = EMElementLibrary.CreateFromBdd(Contexte, false);
            });

            Traitment.BeginExecute(FindForm());
        }

        /// <summary>
        /// Stops the debounce timer when the form is disposed.
        /// </summary>
        void OperationElementsModif_Disposed(object sender, EventArgs e)
        {
            vTimerFormula.Stop();
        }

        #region Textes
        protected override string GetTitleOnCreate()
        {
            return LoadResources.LoadPack.Translate("Création d'un élément d'édition");
        }
        /// <summary>
        /// The update title depends on whether SetReadOnly has been called.
        /// </summary>
        protected override string GetTitleOnUpdate()
        {
            if (_ReadOnly)
            {
                return LoadResources.LoadPack.Translate("Détail d'un élément");
            }
            else
            {
                return LoadResources.LoadPack.Translate("Mise à jour d'un élément");
            }
        }

        /// <summary>
        /// Joins the table names with ", " and drops the leading separator: {"A","B"} gives ", A,
        /// B", then "A, B". With no names S stays "", so the translated "no table" text is returned
        /// in parentheses.
        /// </summary>
        private string FormatTablesList(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] objs)
        {
            string S = "";

            foreach (string Table in objs as string[])
            {
                S += ", " + Table;
            }

            if (S.Length > 2)
            {
                return S.Substring(2);
            }
            else
            {
                return "(" + LoadResources.LoadPack.Translate("Aucune table") + ")";
            }
        }
        #endregion

        #region Liaison du document actif et de l'interface

        /// <summary>
        /// A new element keeps its default type and is preset to the Operation usage mode before
        /// the localized texts are bound.
        /// </summary>
        protected override void OnOpeningCreation()
        {
            vComboBoxTD.SelectedItem = _element.Type;
            avComboBoxEnum1.SelectedItem = EMElementUsingMode.Operation;

            ApplyLanguage();

            base.OnOpeningCreation();
        }

        /// <summary>
        /// Rebuilds _element from the definition's XML, falling back to a new element when there is
        /// no XML or def, then pushes every field onto the controls.
        /// </summary>
        protected void WorkOn(MetierDefinitions def)
        {
            #region déclarations et initialisations
            string DefAsString = "";
            _element = null;

            //Test s'il y a une référence
            if (DefAsString != null)
            {
                //Récupération d'une donnée
                DefAsString = def.GetDefinitionsDef();

                if (DefAsString != "" && DefAsString != null)
                {
                    _element = ManagedReports.Elements.EMOperationElement.FromXml(DefAsString);
                }
            }
            #endregion

            // _CMetier is reassigned to the definition being shown, and SaveContent and
            // ContainHasBeenModified later cast it back.
            _CMetier = def;

            if (_element == null)
            {
                _element = new EMOperationElement();
            }

            // Reset first so that a null def leaves an empty baseline MD5.
            _StartMD5 = "";

            if (def != null)
            {
                _StartMD5 = def.GetDefinitionsMD5();
            }

            // The usage mode is always forced to Operation, whatever the XML held.
            _element.PreferedUsing = EMElementUsingMode.Operation;

            vComboBoxTD.SelectedItem = _element.Type;
            avComboBoxEnumClass.SelectedItem = _element.ElementClass;
            comboEnums1.SelectedType = _element.EnumType;
            vCheckBoxHandleNull.Checked = _element.FormulaHandleNull;

            // Links the element to the known elements before its formula is turned into
            // human-readable form below.
            _element.LinkWithContext(_GeneralElementCollection);

            bListViewVar.Items.Clear();

            // The variable list is filled before the formula text is set, because FactorizeFormula
            // reads bListViewVar to encode variable names.
            foreach (EMOperationComposante Composante in _element.PrimaryData)
            {
                AddElement(Composante);
            }

            // The stored formula is shown in readable form and split into lines on '\n'.
            vTextBoxFormula.Lines = _element.GetHumanReadableFormule().Split(new char[] { '\n' });
            vTextBoxQua.Lines = FormatString.TransformIntoLines(_element.QuaRequest);

            ApplyLanguage();

            //Construction de la liste des libellés
            ConstructLibs();
        }

        /// <summary>
        /// Construit l'interface avec la langue courante
        /// </summary>
        private void ApplyLanguage()
        {
            //Les textes personalisés par langage
            try
            {
                // Binds each localized text box to the element's LocalizableString, so edits in
                // any language selected in vComboBoxLangue go into _element directly.
                this.SuspendLayout();
                vTextBoxTitle.LangElement = _element.Title;
                vTextBoxDesc.LangElement = _element.Name;
                vTextBoxLegend.LangElement = _element.Legend;
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Construit la liste des libellés
        /// </summary>
        private void ConstructLibs()
        {
            // Each row holds the query name, its SQL on one line (newlines replaced by spaces),
            // its UID and, as a fourth hidden value, the EMSQLQuery itself, which the modify and
            // delete handlers read back as data[3].
            try
            {
                bListViewLibs.SuspendLayout();

                bListViewLibs.Items.Clear();

                foreach (EMSQLQuery Query in _element.SQLGetRowLibs)
                {
                    BListViewItem Item = new BListViewItem(new object[] { Query.Name.ToString(), Query.SQLQuery.Replace('\n', ' '), Query.UID, Query });
                    bListViewLibs.Items.Add(Item);
                }
            }
            finally
            {
                bListViewLibs.ResumeLayout();
            }
        }
        #endregion

        /// <summary>
        /// Serializes _element to XML and stores it and its file descriptor into the current
        /// business object. It always returns true.
        /// </summary>
        private bool SaveContent()
        {
            string XmlFile = _element.ExportToXml();

            // In remote mode, a protected copy of the definition is offered to the store dialog;
            // on OK, the revision id it returns is parsed as an int, so a non-numeric id throws.
            if (_Lic != null)
            {
                MetierDefinitions newMD = new MetierDefinitions();

                newMD.SetDefinitionsDef(XmlFile);
                newMD.SetDefinitionsFileDescriptor(MetierDefinitions.ResolveFileDescription(newMD.GetDefinitionsDef()));
                newMD.SetDefinitionsIsProtected(true);

                MReportDesigner.CustomReportEditor.SaveFileToStore SFM = new MReportDesigner.CustomReportEditor.SaveFileToStore(_Lic, newMD, _Library);

                if (_RemoteRevison != null)
                {
                    SFM.SetCurrentDef(_RemoteRevison.def);
                }

                if (SFM.ShowDialog((VForm)FindForm()) == DialogResult.OK)
                {
                    newMD.SetDefinitionsRevision(int.Parse(SFM.CreatedRev.id));
                }
            }

            (_CMetier as MetierDefinitions).SetDefinitionsFileDescriptor(MetierDefinitions.ResolveFileDescription(XmlFile));
            (_CMetier as MetierDefinitions).SetDefinitionsDef(XmlFile);

            return true;
        }

        #region Sauvegarde

        /// <summary>
        /// Writes the current content into the business object first, so the MD5 compared here
        /// reflects the form's state; a read-only form never reports changes.
        /// </summary>
        public override bool ContainHasBeenModified()
        {
            if (_ReadOnly)
            {
                return false;
            }

            this.SaveContent();

            MetierDefinitions MD = _CMetier as MetierDefinitions;

            // When the business object is null, the method falls through and reports a change.
            if (MD != null && MD.GetDefinitionsMD5() == _StartMD5)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// In read-only mode, saving just closes the hosting form.
        /// </summary>
        public override void SaveData()
        {
            if (!_ReadOnly)
            {
                base.SaveData();
            }
            else
            {
                FindForm().Close();
            }
        }

        /// <summary>
        /// Every check runs even after one fails, so each empty or invalid control is highlighted
        /// at once; the content is copied only when all pass.
        /// </summary>
        protected override bool CheckData()
        {
            bool res = base.CheckData();

            //Check de remplissage
            if (_element.Title.ToString() == "")
            {
                new VCtrlHotSpot(vTextBoxTitle);
                res = false;
            }

            //Check de remplissage
            if (_element.Name.ToString() == "")
            {
                new VCtrlHotSpot(vTextBoxDesc);
                res = false;
            }

            // An ENUM element must have an enum type chosen.
            if (_element.Type == ElementFieldType.ENUM && _element.EnumType == null)
            {
                new VCtrlHotSpot(comboEnums1);
                res = false;
            }

            if (res)
            {
                // Copie les élément dans _element
                res = SaveContent();
            }

            return res;
        }

        #endregion

        #region Actions de l'utilisateur

        /// <summary>
        /// A new data type changes which tabs are usable and how the formula is cast, so the
        /// formula is re-checked.
        /// </summary>
        private void vComboBoxTD_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableLibs();
            EnableDisableEnum();
            CheckFormula();
        }

        /// <summary>
        /// Gère l'activation/désactivation des controles de la zone Libs
        /// </summary>
        private void EnableDisableLibs()
        {
            //On force le type - sinon problèmes (changement intempestif)
            _element.Type = (ElementFieldType)this.vComboBoxTD.SelectedItem;
            // Only REFERENCE enables the label-query tab; every other type leaves E false.
            bool E = false;

            switch (_element.Type)
            {
                case ElementFieldType.REFERENCE:
                    E = true;
                    break;
            }

            this.SuspendLayout();
            try
            {
                // The loop enables or disables every control of the Libs tab; the three buttons
                // are then set again so read-only mode keeps them off.
                foreach (object ob in vTabPage3.Controls)
                {
                    (ob as Control).Enabled = E;
                }

                //Gestion gestion des onglet Libs
                vButtonTemplateCreateLibs.Enabled = (E && !_ReadOnly);
                vButtonTemplateModifLibs.Enabled = (E && !_ReadOnly);
                vButtonTemplateSupLibs.Enabled = (E && !_ReadOnly);
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Gère l'activation/désactivation des controles de la zone Enum
        /// </summary>
        private void EnableDisableEnum()
        {
            //On force le type - sinon problèmes (changement intempestif)
            _element.Type = (ElementFieldType)this.vComboBoxTD.SelectedItem;
            // Only ENUM enables the enum type picker and its label.
            bool E = false;

            switch (_element.Type)
            {
                case ElementFieldType.ENUM:
                    E = true;
                    break;
            }

            //zone Enum
            vLabelComboEnum.Enabled = E;
            comboEnums1.Enabled = E;
        }

        /// <summary>
        /// Modify and delete need a valid selection and a writable form.
        /// </summary>
        private void bListViewLibs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bListViewLibs.SelectValide() && !_ReadOnly)
            {
                vButtonTemplateModifLibs.Enabled = true;
                vButtonTemplateSupLibs.Enabled = true;
            }
            else
            {
                vButtonTemplateModifLibs.Enabled = false;
                vButtonTemplateSupLibs.Enabled = false;
            }
        }

        /// <summary>
        /// Modifie l'enregistrement sélectionné
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonTemplateModifLibs_Click(object sender, EventArgs e)
        {
            // The selected row's hidden fourth value is the query to edit; the editor window gets
            // the element and the query as browse context, and the list is rebuilt when it closes.
            if (bListViewLibs.Selected >= 0)
            {
                EMSQLQuery query = (bListViewLibs.Items[bListViewLibs.Selected].data[3]).donnee as EMSQLQuery;

                if (query != null)
                {
                    ElementsLibsMaker TEM = new ElementsLibsMaker();
                    VForm FTE = TEM.CreateRecordWindow(this.FindForm());
                    FTE.Owner = this.FindForm();
                    FTE.ApresParentReactive += Window_LibsClosed;
                    TEM.SetBrowseContext(new object[] { _element, query });
                    TEM.LoadData("0", false, "");
                    FTE.ShowOwned(FTE.Owner);
                }
            }
        }

        /// <summary>
        ///  Supprime l'enregistrement actuellement sélectionné
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonTemplateSupLibs_Click(object sender, EventArgs e)
        {
            // After deleting, the same index is reselected if it still exists, otherwise the last
            // row: with 3 rows, deleting index 2 leaves 2 rows and selects index 1.
            int indSel = bListViewLibs.Selected;

            if (indSel >= 0)
            {
                EMSQLQuery query = (bListViewLibs.Items[indSel].data[3]).donnee as EMSQLQuery;

                if (query != null)
                {
                    _element.DeleteLibQuery(query);
                    ConstructLibs();

                    if (indSel < bListViewLibs.Items.Count)
                    {
                        bListViewLibs.Selected = indSel;
                    }
                    else
                    {
                        bListViewLibs.Selected = bListViewLibs.Items.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Crée le nouvel enregistrement
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonTemplateCreateLibs_Click(object sender, EventArgs e)
        {
            // Opens the label-query editor with a null query in the browse context;
            // Window_LibsClosed refreshes the list afterwards.
            ElementsLibsMaker TEM = new ElementsLibsMaker();
            VForm FTE = TEM.CreateRecordWindow(this.FindForm());

            FTE.Owner = this.FindForm();
            FTE.ApresParentReactive += Window_LibsClosed;
            TEM.SetBrowseContext(new object[] { _element, null });
            TEM.LoadData("", false, "");
            FTE.ShowOwned(FTE.Owner);
        }

        /// <summary>
        /// Rebuilds the label list from _element after the query editor window is done.
        /// </summary>
        void Window_LibsClosed(object sender, EventArgs e)
        {
            ConstructLibs();
        }

        /// <summary>
        /// Vérifie la validité de la formule et affiche le résultat
        /// </summary>
        private void CheckFormula()
        {
            try
            {
                // An empty formula is reported through the generic catch as "Erreur : ..." in the
                // result label.
                if (_element.Formula == "")
                {
                    throw new Exception(LoadResources.LoadPack.Translate("Vous devez renseigner une formule!!"));
                }

                _element.LinkWithContext(_GeneralElementCollection);

                string Formula;

                // The executable formula is cast to the element's type before compiling: for a
                // numeric type "a + b" becomes "(decimal)(a + b)", for STRING "(string)(a + b)",
                // and REFERENCE is compiled as is.
                if (_element.Type == ElementFieldType.REFERENCE)
                {
                    Formula = _element.ExecutableFormula;
                }
                else if (_element.Type == ElementFieldType.STRING)
                {
                    Formula = "(string)(" + _element.ExecutableFormula + ")";
                }
                else
                {
                    Formula = "(decimal)(" + _element.ExecutableFormula + ")";
                }

                logger.ULog.AppLog.Debug("Formule factorisée : {0}", Formula);

                // Compiling is the validation; a compile failure raises
                // DynamicClassErrorException, handled below.
                DynamicMathFormula.CreateDynamicMathFormula(Formula);

                vLabelFormulaErr.Text = LoadResources.LoadPack.Translate("Votre formule est validée!");
            }
            catch (DynamicClass.DynamicClassErrorException ex)
            {
                string Errors = "";

                // Each compiler error is added as "Ligne n, Erreur : text; ", with its reported
                // line shifted by a fixed offset before display.
                foreach (CompilerError Error in ex.CompileResults.Errors)
                {
                    Errors += LoadResources.LoadPack.StringFormat("Ligne {0}, Erreur : {1}", new object[] { Error.Line - 38, Error.ErrorText }) + "; ";
                }

                vLabelFormulaErr.Text = Errors;
            }
            catch (Exception ex)
            {
                vLabelFormulaErr.Text = LoadResources.LoadPack.Translate("Erreur") + " : " + ex.Message;
            }
        }

        /// <summary>
        /// Turns the typed formula into its stored form by replacing each listed variable's display
        /// name with its encoded form.
        /// </summary>
        private string FactorizeFormula()
        {
            string Formula = vTextBoxFormula.Text.Trim();
            List<EMOperationComposante> UsedData = new List<EMOperationComposante>();

            foreach (BListViewItem Item in bListViewVar.Items)
            {
                UsedData.Add((EMOperationComposante)Item.data[2].donnee);
            }

            // Longest names are replaced first, so a name contained in a longer one cannot break
            // the longer one's replacement.
            UsedData.Sort(new EMSQLLongToShortOrderer());

            foreach (EMOperationComposante Composante in UsedData)
            {
                Formula = Formula.Replace(Composante.ToString(), Composante.Encode());
            }
            return Formula;
        }

        /// <summary>
        /// The encoded formula is updated on every keystroke, but the compile check is deferred to
        /// the timer.
        /// </summary>
        private void vTextBoxFormula_TextChanged(object sender, EventArgs e)
        {
            _element.Formula = FactorizeFormula();

            // Debounce: typing at 0 ms and again at 500 ms moves the deadline to 1250 ms, so only
            // one check runs.
            CheckFormulaAt = DateTime.Now.AddMilliseconds(750);
            vTimerFormula.Start();
        }

        /// <summary>
        /// The timer ticks until the deadline passes, then stops itself and runs one check.
        /// </summary>
        private void vTimerFormula_Tick(object sender, EventArgs e)
        {
            if (DateTime.Now > CheckFormulaAt)
            {
                (sender as VTimer).Stop();
                CheckFormula();
            }
        }

        /// <summary>
        /// Delete and "&lt;&lt;" follow the selection unless read-only; the info label shows the
        /// variable name followed by its SQL element's name.
        /// </summary>
        private void bListViewVar_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bListViewVar.SelectValide())
            {
                vButtonTemplateDel.Enabled = !_ReadOnly;
                vButtonUse.Enabled = !_ReadOnly;
                vLabelInfo.Text = (bListViewVar.Items[bListViewVar.Selected].data[0].donnee as string) + " : " + ((EMOperationComposante)bListViewVar.Items[bListViewVar.Selected].data[2].donnee).SqlElement.Name.ToString();
            }
            else
            {
                vButtonTemplateDel.Enabled = false;
                vButtonUse.Enabled = false;
            }
        }

        /// <summary>
        /// Inserts the selected variable's display name into the formula box, as the "&lt;&lt;"
        /// button does.
        /// </summary>
        private void bListViewVar_DoubleClick(object sender, EventArgs e)
        {
            if (bListViewVar.Selected > -1)
            {
                string var = bListViewVar.Items[bListViewVar.Selected].data[0].donnee as string;
                vTextBoxFormula.Paste(var);
            }
        }

        /// <summary>
        /// Removes the variable and re-encodes the formula; its name stays in the text but is no
        /// longer replaced with its encoded form.
        /// </summary>
        private void vButtonTemplateDel_Click(object sender, EventArgs e)
        {
            if (bListViewVar.Selected > -1)
            {
                bListViewVar.Items.RemoveAt(bListViewVar.Selected);

                _element.Formula = FactorizeFormula();
                CheckFormula();
            }
        }

        /// <summary>
        /// Opens the SQL element browser with variants shown; the choice comes back through
        /// Window_OnSelect.
        /// </summary>
        private void vButtonTemplateAdd_Click(object sender, EventArgs e)
        {
            SQLElementsManager FE = new SQLElementsManager();

            FE.DisplayVariantes = true;

            FE.Owner = this.FindForm();

            FE.OnSelect += Window_OnSelect;

            FE.ShowOwned(FE.Owner);
        }

        /// <summary>
        /// Each row holds the display name, the SQL element's type description and the component
        /// itself; other handlers read these back as data[0] and data[2].
        /// </summary>
        private void AddElement(EMOperationComposante Composante)
        {
            bListViewVar.Items.Add(new BListViewItem(new BListViewModule[] { new BListViewModule(Composante.ToString()), 
                                                                             new BListViewModule(EnumDescription.ReturnDescription(Composante.SqlElement.Type)),
                                                                             new BListViewModule(Composante)}));
        }

        /// <summary>
        /// Builds a component from the chosen SQL element and variant and lists it as a variable.
        /// </summary>
        private void Window_OnSelect(object source, BrowseEventDataArgs e)
        {
            SQLElementsManager browseElementSql = (source as SQLElementsManager);
            EMOperationComposante Composante = new EMOperationComposante((EMSQLElement)browseElementSql.SelectedElement, browseElementSql.Variante);
            AddElement(Composante);

            // The element is also added to the general collection so LinkWithContext can resolve
            // it when the formula is checked.
            _GeneralElementCollection.Add(Composante.SqlElement);
            _element.Formula = FactorizeFormula();
            CheckFormula();
        }

        /// <summary>
        /// Keeps the preferred usage mode in sync with the combo.
        /// </summary>
        private void avComboBoxEnum1_SelectedValueChanged(object sender, EventArgs e)
        {
            _element.PreferedUsing = (ManagedReports.Constantes.EMElementUsingMode)(sender as AvComboBoxEnum).SelectedItem;
        }

        /// <summary>
        /// Keeps the element's enum type in sync with the picker.
        /// </summary>
        private void comboEnums1_SelectedIndexChanged(object sender, EventArgs e)
        {
            _element.EnumType = comboEnums1.SelectedType;
        }

        /// <summary>
        /// Inserts the selected variable's name into the formula box.
        /// </summary>
        private void vButtonUse_Click(object sender, EventArgs e)
        {
            if (bListViewVar.Selected > -1)
            {
                string var = bListViewVar.Items[bListViewVar.Selected].data[0].donnee as string;
                vTextBoxFormula.Paste(var);
            }
        }


        /// <summary>
        /// Mirrors the null-handling checkbox into the element.
        /// </summary>
        private void vCheckBoxHandleNull_CheckedChanged(object sender, EventArgs e)
        {
            _element.FormulaHandleNull = vCheckBoxHandleNull.Checked;
        }

        /// <summary>
        /// Keeps the element class in sync with its combo.
        /// </summary>
        private void avComboBoxEnumClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            _element.ElementClass = (EMElementClass)avComboBoxEnumClass.SelectedItem;
        }

        /// <summary>
        /// The quarantine query text is stored raw on each change.
        /// </summary>
        private void vTextBoxQua_TextChanged(object sender, EventArgs e)
        {
            _element.QuaRequest = vTextBoxQua.Text;
        }
        #endregion

        /// <summary>
        /// Disposes the designer container only when disposing managed resources, then defers to
        /// the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Builds and lays out the three tabs (usage, labels, formula) and wires every handler used
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperationElementsModif));
            this.vGroupMain = new VegaControl.VGroupBox();
            this.vTextBoxLegend = new AvTextBox.AvTextBoxLangue();
            this.vComboBoxLangue = new AvTextBox.AvLangage();
            this.vLabel1 = new VegaControl.VLabel();
            this.vTextBoxDesc = new AvTextBox.AvTextBoxLangue();
            this.vTextBoxTitle = new AvTextBox.AvTextBoxLangue();
            this.vLabel4 = new VegaControl.VLabel();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.vTabControl1 = new VegaControl.VTabControl();
            this.vTabPage1 = new VegaControl.VTabPage();
            this.vTextBoxQua = new VegaControl.VTextBox();
            this.vLabel13 = new VegaControl.VLabel();
            this.vLabel9 = new VegaControl.VLabel();
            this.avComboBoxEnumClass = new VegaControl.AvComboBoxEnum();
            this.vCheckBoxHandleNull = new VegaControl.VCheckBox();
            this.vLabelComboEnum = new VegaControl.VLabel();
            this.comboEnums1 = new MReportDesigner.UI.Elements.ComboEnums();
            this.vLabel7 = new VegaControl.VLabel();
            this.avComboBoxEnum1 = new VegaControl.AvComboBoxEnum();
            this.vComboBoxTD = new VegaControl.AvComboBoxEnum();
            this.vLabel6 = new VegaControl.VLabel();
            this.vTabPage3 = new VegaControl.VTabPage();
            this.vButtonTemplateSupLibs = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateModifLibs = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateCreateLibs = new VegaControl.Templates.VButtonTemplate();
            this.bListViewLibs = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.bColumnHeader7 = new Listes.BColumnHeader();
            this.vLabel5 = new VegaControl.VLabel();
            this.vTabPage2 = new VegaControl.VTabPage();
            this.vGroupBox3 = new VegaControl.VGroupBox();
            this.vLabelFormulaErr = new VegaControl.VLabel();
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vButtonUse = new VegaControl.VButton();
            this.vButtonTemplateDel = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateAdd = new VegaControl.Templates.VButtonTemplate();
            this.bListViewVar = new Listes.BListView();
            this.bColumnHeader5 = new Listes.BColumnHeader();
            this.bColumnHeader6 = new Listes.BColumnHeader();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vLabelInfo = new VegaControl.VLabel();
            this.vLabel8 = new VegaControl.VLabel();
            this.vTextBoxFormula = new VegaControl.VTextBox();
            this.bColumnHeader3 = new Listes.BColumnHeader();
            this.bColumnHeader4 = new Listes.BColumnHeader();
            this.vTimerFormula = new VegaControl.VTimer();
            this.vGroupMain.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vTabPage3.SuspendLayout();
            this.vTabPage2.SuspendLayout();
            this.vGroupBox3.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "definitions";
            // 
            // vGroupMain
            // 
            this.vGroupMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupMain.Controls.Add(this.vTextBoxLegend);
            this.vGroupMain.Controls.Add(this.vLabel1);
            this.vGroupMain.Controls.Add(this.vTextBoxDesc);
            this.vGroupMain.Controls.Add(this.vTextBoxTitle);
            this.vGroupMain.Controls.Add(this.vLabel4);
            this.vGroupMain.Controls.Add(this.vComboBoxLangue);
            this.vGroupMain.Controls.Add(this.vLabel3);
            this.vGroupMain.Controls.Add(this.vLabel2);
            this.vGroupMain.Location = new System.Drawing.Point(0, 0);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(569, 151);
            this.vGroupMain.TabIndex = 0;
            this.vGroupMain.TabStop = false;
            this.vGroupMain.Text = "Informations";
            // 
            // vTextBoxLegend
            // 
            this.vTextBoxLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxLegend.ForceColor = false;
            this.vTextBoxLegend.LangageSelector = this.vComboBoxLangue;
            this.vTextBoxLegend.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("vTextBoxLegend.LangElement")));
            this.vTextBoxLegend.Location = new System.Drawing.Point(9, 118);
            this.vTextBoxLegend.Name = "vTextBoxLegend";
            this.vTextBoxLegend.Size = new System.Drawing.Size(552, 20);
            this.vTextBoxLegend.SupportTransparency = false;
            this.vTextBoxLegend.TabIndex = 5;
            this.vTextBoxLegend.TextInterieur = "";
            // 
            // vComboBoxLangue
            // 
            this.vComboBoxLangue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vComboBoxLangue.BackColor = System.Drawing.SystemColors.Control;
            this.vComboBoxLangue.Location = new System.Drawing.Point(404, 22);
            this.vComboBoxLangue.MaximumSize = new System.Drawing.Size(4000, 21);
            this.vComboBoxLangue.MinimumSize = new System.Drawing.Size(100, 21);
            this.vComboBoxLangue.Name = "vComboBoxLangue";
            this.vComboBoxLangue.Size = new System.Drawing.Size(157, 21);
            this.vComboBoxLangue.TabIndex = 7;
            this.vComboBoxLangue.TypeList = AvTextBox.AvLangage.AvLangageType.Maximum;
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(10, 16);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(388, 30);
            this.vLabel1.TabIndex = 6;
            this.vLabel1.Text = "Sélectionnez ici la &langue pour laquelle vous voulez définir les textes suivants" +
                " :";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vTextBoxDesc
            // 
            this.vTextBoxDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxDesc.ForceColor = false;
            this.vTextBoxDesc.LangageSelector = vComboBoxLangue;
            this.vTextBoxDesc.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("vTextBoxDesc.LangElement")));
            this.vTextBoxDesc.Location = new System.Drawing.Point(141, 74);
            this.vTextBoxDesc.Name = "vTextBoxDesc";
            this.vTextBoxDesc.Size = new System.Drawing.Size(420, 20);
            this.vTextBoxDesc.SupportTransparency = false;
            this.vTextBoxDesc.TabIndex = 3;
            this.vTextBoxDesc.TextInterieur = "";
            // 
            // vTextBoxTitle
            // 
            this.vTextBoxTitle.ForceColor = false;
            this.vTextBoxTitle.LangageSelector = vComboBoxLangue;
            this.vTextBoxTitle.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("vTextBoxTitle.LangElement")));
            this.vTextBoxTitle.Location = new System.Drawing.Point(9, 74);
            this.vTextBoxTitle.Name = "vTextBoxTitle";
            this.vTextBoxTitle.Size = new System.Drawing.Size(126, 20);
            this.vTextBoxTitle.SupportTransparency = false;
            this.vTextBoxTitle.TabIndex = 1;
            this.vTextBoxTitle.TextInterieur = "";
            // 
            // vLabel4
            // 
            this.vLabel4.AutoSize = true;
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(6, 102);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(162, 13);
            this.vLabel4.TabIndex = 4;
            this.vLabel4.Text = "&Légende à mettre sur les éditions";
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(138, 57);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(128, 13);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "&Nom complet de l\'élément";
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.Font = new System.Drawing.Font("Segoe UI Historic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 57);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(129, 14);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "&Titre dans les éditions";
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Controls.Add(this.vTabPage3);
            this.vTabControl1.Controls.Add(this.vTabPage2);
            this.vTabControl1.Location = new System.Drawing.Point(0, 157);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(569, 221);
            this.vTabControl1.TabIndex = 1;
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.vTextBoxQua);
            this.vTabPage1.Controls.Add(this.vLabel13);
            this.vTabPage1.Controls.Add(this.vLabel9);
            this.vTabPage1.Controls.Add(this.avComboBoxEnumClass);
            this.vTabPage1.Controls.Add(this.vCheckBoxHandleNull);
            this.vTabPage1.Controls.Add(this.vLabelComboEnum);
            this.vTabPage1.Controls.Add(this.comboEnums1);
            this.vTabPage1.Controls.Add(this.vLabel7);
            this.vTabPage1.Controls.Add(this.avComboBoxEnum1);
            this.vTabPage1.Controls.Add(this.vComboBoxTD);
            this.vTabPage1.Controls.Add(this.vLabel6);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.vTabPage1.Size = new System.Drawing.Size(561, 195);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Utilisation";
            // 
            // vTextBoxQua
            // 
            this.vTextBoxQua.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxQua.ForceColor = false;
            this.vTextBoxQua.Location = new System.Drawing.Point(266, 97);
            this.vTextBoxQua.Multiline = true;
            this.vTextBoxQua.Name = "vTextBoxQua";
            this.vTextBoxQua.Size = new System.Drawing.Size(289, 94);
            this.vTextBoxQua.SupportTransparency = false;
            this.vTextBoxQua.TabIndex = 11;
            this.vTextBoxQua.TextInterieur = "";
            this.vTextBoxQua.TextChanged += new System.EventHandler(this.vTextBoxQua_TextChanged);
            // 
            // vLabel13
            // 
            this.vLabel13.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel13.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel13.Location = new System.Drawing.Point(263, 63);
            this.vLabel13.Name = "vLabel13";
            this.vLabel13.Size = new System.Drawing.Size(204, 31);
            this.vLabel13.TabIndex = 10;
            this.vLabel13.Text = "Requête pour déterminer les éléments en quarantaine :";
            // 
            // vLabel9
            // 
            this.vLabel9.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel9.Location = new System.Drawing.Point(263, 12);
            this.vLabel9.Name = "vLabel9";
            this.vLabel9.Size = new System.Drawing.Size(248, 19);
            this.vLabel9.TabIndex = 8;
            this.vLabel9.Text = "Classe de l\'élément (classification) :";
            this.vLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avComboBoxEnumClass
            // 
            this.avComboBoxEnumClass.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumClass.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumClass.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumClass.DropDownWidth = 105;
            this.avComboBoxEnumClass.Enumeration = "ManagedReports.Constantes.EMElementClass, ManagedReports";
            this.avComboBoxEnumClass.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumClass.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumClass.FormattingEnabled = true;
            this.avComboBoxEnumClass.Location = new System.Drawing.Point(263, 34);
            this.avComboBoxEnumClass.Name = "avComboBoxEnumClass";
            this.avComboBoxEnumClass.Size = new System.Drawing.Size(203, 21);
            this.avComboBoxEnumClass.TabIndex = 9;
            this.avComboBoxEnumClass.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnumClass_SelectedIndexChanged);
            // 
            // vCheckBoxHandleNull
            // 
            this.vCheckBoxHandleNull.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxHandleNull.ImageFromIconPack = null;
            this.vCheckBoxHandleNull.Location = new System.Drawing.Point(9, 155);
            this.vCheckBoxHandleNull.Name = "vCheckBoxHandleNull";
            this.vCheckBoxHandleNull.Size = new System.Drawing.Size(247, 36);
            this.vCheckBoxHandleNull.TabIndex = 6;
            this.vCheckBoxHandleNull.Text = "La fonction gère elle-même les valeurs non existantes (null)";
            this.vCheckBoxHandleNull.UseVisualStyleBackColor = true;
            this.vCheckBoxHandleNull.CheckedChanged += new System.EventHandler(this.vCheckBoxHandleNull_CheckedChanged);
            // 
            // vLabelComboEnum
            // 
            this.vLabelComboEnum.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelComboEnum.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelComboEnum.Location = new System.Drawing.Point(6, 107);
            this.vLabelComboEnum.Name = "vLabelComboEnum";
            this.vLabelComboEnum.Size = new System.Drawing.Size(163, 18);
            this.vLabelComboEnum.TabIndex = 4;
            this.vLabelComboEnum.Text = "Type d\'é&numération :";
            this.vLabelComboEnum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboEnums1
            // 
            this.comboEnums1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.comboEnums1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.comboEnums1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboEnums1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboEnums1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.comboEnums1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.comboEnums1.FormattingEnabled = true;
            this.comboEnums1.Location = new System.Drawing.Point(9, 128);
            this.comboEnums1.Name = "comboEnums1";
            this.comboEnums1.SelectedType = null;
            this.comboEnums1.Size = new System.Drawing.Size(247, 21);
            this.comboEnums1.TabIndex = 5;
            this.comboEnums1.SelectedIndexChanged += new System.EventHandler(this.comboEnums1_SelectedIndexChanged);
            // 
            // vLabel7
            // 
            this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel7.Location = new System.Drawing.Point(6, 12);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(262, 19);
            this.vLabel7.TabIndex = 0;
            this.vLabel7.Text = "&Cet élément est généralement préconisé pour :";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avComboBoxEnum1
            // 
            this.avComboBoxEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum1.DropDownWidth = 211;
            this.avComboBoxEnum1.Enumeration = "ManagedReports.Constantes.EMElementUsingMode, ManagedReports";
            this.avComboBoxEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.FormattingEnabled = true;
            this.avComboBoxEnum1.Location = new System.Drawing.Point(9, 34);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(247, 21);
            this.avComboBoxEnum1.TabIndex = 1;
            this.avComboBoxEnum1.SelectedValueChanged += new System.EventHandler(this.avComboBoxEnum1_SelectedValueChanged);
            // 
            // vComboBoxTD
            // 
            this.vComboBoxTD.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxTD.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTD.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTD.DropDownWidth = 106;
            this.vComboBoxTD.Enumeration = "VReport.Constantes.ElementFieldType, VReport";
            this.vComboBoxTD.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTD.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTD.FormattingEnabled = true;
            this.vComboBoxTD.Location = new System.Drawing.Point(9, 80);
            this.vComboBoxTD.Name = "vComboBoxTD";
            this.vComboBoxTD.Size = new System.Drawing.Size(247, 21);
            this.vComboBoxTD.TabIndex = 3;
            this.vComboBoxTD.SelectedIndexChanged += new System.EventHandler(this.vComboBoxTD_SelectedIndexChanged);
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(3, 58);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(262, 19);
            this.vLabel6.TabIndex = 2;
            this.vLabel6.Text = "Type de données &représentées par cet élément :";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vTabPage3
            // 
            this.vTabPage3.Controls.Add(this.vButtonTemplateSupLibs);
            this.vTabPage3.Controls.Add(this.vButtonTemplateModifLibs);
            this.vTabPage3.Controls.Add(this.vButtonTemplateCreateLibs);
            this.vTabPage3.Controls.Add(this.bListViewLibs);
            this.vTabPage3.Controls.Add(this.vLabel5);
            this.vTabPage3.Location = new System.Drawing.Point(4, 22);
            this.vTabPage3.Name = "vTabPage3";
            this.vTabPage3.Size = new System.Drawing.Size(561, 195);
            this.vTabPage3.TabIndex = 2;
            this.vTabPage3.Text = "Libellés";
            // 
            // vButtonTemplateSupLibs
            // 
            this.vButtonTemplateSupLibs.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Delete;
            this.vButtonTemplateSupLibs.Enabled = false;
            this.vButtonTemplateSupLibs.Location = new System.Drawing.Point(170, 161);
            this.vButtonTemplateSupLibs.Name = "vButtonTemplateSupLibs";
            this.vButtonTemplateSupLibs.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vButtonTemplateSupLibs, "Supprime l\'enregistrement actuellement sélectionné");
            this.vButtonTemplateSupLibs.UseVisualStyleBackColor = true;
            this.vButtonTemplateSupLibs.Click += new System.EventHandler(this.vButtonTemplateSupLibs_Click);
            // 
            // vButtonTemplateModifLibs
            // 
            this.vButtonTemplateModifLibs.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Modify;
            this.vButtonTemplateModifLibs.Enabled = false;
            this.vButtonTemplateModifLibs.Location = new System.Drawing.Point(89, 161);
            this.vButtonTemplateModifLibs.Name = "vButtonTemplateModifLibs";
            this.vButtonTemplateModifLibs.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vButtonTemplateModifLibs, "Modifie l\'enregistrement actuellement sélectionné");
            this.vButtonTemplateModifLibs.UseVisualStyleBackColor = true;
            this.vButtonTemplateModifLibs.Click += new System.EventHandler(this.vButtonTemplateModifLibs_Click);
            // 
            // vButtonTemplateCreateLibs
            // 
            this.vButtonTemplateCreateLibs.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Create;
            this.vButtonTemplateCreateLibs.Location = new System.Drawing.Point(11, 161);
            this.vButtonTemplateCreateLibs.Name = "vButtonTemplateCreateLibs";
            this.vButtonTemplateCreateLibs.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vButtonTemplateCreateLibs, "Crée un nouvel enregistrement");
            this.vButtonTemplateCreateLibs.UseVisualStyleBackColor = true;
            this.vButtonTemplateCreateLibs.Click += new System.EventHandler(this.vButtonTemplateCreateLibs_Click);
            // 
            // bListViewLibs
            // 
            this.bListViewLibs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bListViewLibs.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewLibs.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewLibs.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewLibs.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewLibs.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewLibs.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListViewLibs.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewLibs.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListViewLibs.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewLibs.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2,
            this.bColumnHeader7});
            this.bListViewLibs.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewLibs.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewLibs.Location = new System.Drawing.Point(11, 43);
            this.bListViewLibs.Metro = false;
            this.bListViewLibs.Name = "bListViewLibs";
            this.bListViewLibs.Size = new System.Drawing.Size(536, 112);
            this.bListViewLibs.TabIndex = 1;
            this.bListViewLibs.TailleHeader = 20;
            this.bListViewLibs.Tailleligne = 18;
            this.bListViewLibs.TailleSupHeader = 20;
            this.bListViewLibs.Text = "bListViewLibs";
            this.bListViewLibs.TreeColumn = null;
            this.bListViewLibs.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.bListViewLibs_SelectedIndexChanged);
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ImageIndex = 0;
            this.bColumnHeader1.ListView = this.bListViewLibs;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Libellé";
            this.bColumnHeader1.Width = 150;
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.FormatChamp = DalvaFen.ColumnCasing.Standard;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.bListViewLibs;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Requête";
            this.bColumnHeader2.Width = 200;
            // 
            // bColumnHeader7
            // 
            this.bColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader7.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader7.IconPackImg = null;
            this.bColumnHeader7.ListView = this.bListViewLibs;
            this.bColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader7.Text = "GUID";
            this.bColumnHeader7.Width = 0;
            // 
            // vLabel5
            // 
            this.vLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(8, 10);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(408, 29);
            this.vLabel5.TabIndex = 0;
            this.vLabel5.Text = "Indiquez ici les requêtes disponibles pour rétribuer le libellé d" +
                "es données en références";
            // 
            // vTabPage2
            // 
            this.vTabPage2.Controls.Add(this.vGroupBox3);
            this.vTabPage2.Controls.Add(this.vGroupBox2);
            this.vTabPage2.Controls.Add(this.vGroupBox1);
            this.vTabPage2.Location = new System.Drawing.Point(4, 22);
            this.vTabPage2.Name = "vTabPage2";
            this.vTabPage2.Size = new System.Drawing.Size(561, 195);
            this.vTabPage2.TabIndex = 3;
            this.vTabPage2.Text = "Formule";
            // 
            // vGroupBox3
            // 
            this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.vLabelFormulaErr);
            this.vGroupBox3.Location = new System.Drawing.Point(3, 125);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new System.Drawing.Size(333, 59);
            this.vGroupBox3.TabIndex = 3;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Validité de la formule";
            // 
            // vLabelFormulaErr
            // 
            this.vLabelFormulaErr.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelFormulaErr.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelFormulaErr.ColorFix = true;
            this.vLabelFormulaErr.ForeColor = System.Drawing.Color.Firebrick;
            this.vLabelFormulaErr.Location = new System.Drawing.Point(6, 16);
            this.vLabelFormulaErr.Name = "vLabelFormulaErr";
            this.vLabelFormulaErr.Size = new System.Drawing.Size(321, 40);
            this.vLabelFormulaErr.TabIndex = 0;
            this.vLabelFormulaErr.Text = "Votre formule a été validée";
            this.vLabelFormulaErr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vButtonUse);
            this.vGroupBox2.Controls.Add(this.vButtonTemplateDel);
            this.vGroupBox2.Controls.Add(this.vButtonTemplateAdd);
            this.vGroupBox2.Controls.Add(this.bListViewVar);
            this.vGroupBox2.Location = new System.Drawing.Point(336, 3);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(221, 181);
            this.vGroupBox2.TabIndex = 1;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Variables";
            // 
            // vButtonUse
            // 
            this.vButtonUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonUse.Enabled = false;
            this.vButtonUse.IconSize = 32;
            this.vButtonUse.ImageFromIconPack = null;
            this.vButtonUse.Location = new System.Drawing.Point(6, 153);
            this.vButtonUse.MultiLineLabel = true;
            this.vButtonUse.Name = "vButtonUse";
            this.vButtonUse.Size = new System.Drawing.Size(39, 23);
            this.vButtonUse.TabIndex = 3;
            this.vButtonUse.Text = "<<";
            this.vButtonUse.UseVisualStyleBackColor = true;
            this.vButtonUse.Click += new System.EventHandler(this.vButtonUse_Click);
            // 
            // vButtonTemplateDel
            // 
            this.vButtonTemplateDel.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Delete;
            this.vButtonTemplateDel.Location = new System.Drawing.Point(132, 153);
            this.vButtonTemplateDel.Name = "vButtonTemplateDel";
            this.vButtonTemplateDel.TabIndex = 2;
            this.vButtonTemplateDel.UseVisualStyleBackColor = true;
            this.vButtonTemplateDel.Click += new System.EventHandler(this.vButtonTemplateDel_Click);
            // 
            // vButtonTemplateAdd
            // 
            this.vButtonTemplateAdd.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Add;
            this.vButtonTemplateAdd.Location = new System.Drawing.Point(51, 153);
            this.vButtonTemplateAdd.Name = "vButtonTemplateAdd";
            this.vButtonTemplateAdd.TabIndex = 1;
            this.vButtonTemplateAdd.UseVisualStyleBackColor = true;
            this.vButtonTemplateAdd.Click += new System.EventHandler(this.vButtonTemplateAdd_Click);
            // 
            // bListViewVar
            // 
            this.bListViewVar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bListViewVar.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListViewVar.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListViewVar.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListViewVar.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListViewVar.ColorGrille = System.Drawing.Color.LightGray;
            this.bListViewVar.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.bListViewVar.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewVar.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.bListViewVar.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewVar.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader5,
            this.bColumnHeader6});
            this.bListViewVar.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewVar.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewVar.Location = new System.Drawing.Point(6, 19);
            this.bListViewVar.Metro = false;
            this.bListViewVar.Name = "bListViewVar";
            this.bListViewVar.Size = new System.Drawing.Size(209, 128);
            this.bListViewVar.TabIndex = 0;
            this.bListViewVar.TailleHeader = 20;
            this.bListViewVar.Tailleligne = 18;
            this.bListViewVar.TailleSupHeader = 20;
            this.bListViewVar.Text = "bListView1";
            this.bListViewVar.TreeColumn = null;
            this.bListViewVar.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.bListViewVar_SelectedIndexChanged);
            this.bListViewVar.DoubleClick += new System.EventHandler(this.bListViewVar_DoubleClick);
            // 
            // bColumnHeader5
            // 
            this.bColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader5.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader5.FormatChamp = DalvaFen.ColumnCasing.Standard;
            this.bColumnHeader5.IconPackImg = null;
            this.bColumnHeader5.ImageIndex = 0;
            this.bColumnHeader5.ListView = this.bListViewVar;
            this.bColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader5.Text = "Donnée";
            this.bColumnHeader5.Width = 100;
            // 
            // bColumnHeader6
            // 
            this.bColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader6.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader6.IconPackImg = null;
            this.bColumnHeader6.ListView = this.bListViewVar;
            this.bColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader6.Text = "Type";
            this.bColumnHeader6.Width = 80;
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vLabelInfo);
            this.vGroupBox1.Controls.Add(this.vLabel8);
            this.vGroupBox1.Controls.Add(this.vTextBoxFormula);
            this.vGroupBox1.Location = new System.Drawing.Point(5, 3);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(331, 116);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Formule mathématique";
            // 
            // vLabelInfo
            // 
            this.vLabelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelInfo.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelInfo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelInfo.Location = new System.Drawing.Point(6, 83);
            this.vLabelInfo.Name = "vLabelInfo";
            this.vLabelInfo.Size = new System.Drawing.Size(319, 30);
            this.vLabelInfo.TabIndex = 2;
            this.vLabelInfo.Text = "Ajouter vos variables sur le panneau de droite ->";
            this.vLabelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel8
            // 
            this.vLabel8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel8.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel8.Location = new System.Drawing.Point(6, 19);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new System.Drawing.Size(319, 14);
            this.vLabel8.TabIndex = 0;
            this.vLabel8.Text = "Utilisez les noms de la liste de droite pour faire votre formule :";
            // 
            // vTextBoxFormula
            // 
            this.vTextBoxFormula.AcceptsReturn = true;
            this.vTextBoxFormula.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxFormula.ForceColor = false;
            this.vTextBoxFormula.Location = new System.Drawing.Point(6, 36);
            this.vTextBoxFormula.Multiline = true;
            this.vTextBoxFormula.Name = "vTextBoxFormula";
            this.vTextBoxFormula.Size = new System.Drawing.Size(319, 44);
            this.vTextBoxFormula.SupportTransparency = false;
            this.vTextBoxFormula.TabIndex = 1;
            this.vTextBoxFormula.TextInterieur = "";
            this.vTextBoxFormula.TextChanged += new System.EventHandler(this.vTextBoxFormula_TextChanged);
            // 
            // bColumnHeader3
            // 
            this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader3.FormatChamp = DalvaFen.ColumnCasing.Standard;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.Width = 200;
            // 
            // bColumnHeader4
            // 
            this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader4.FormatChamp = DalvaFen.ColumnCasing.System;
            this.bColumnHeader4.IconPackImg = null;
            this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.Width = 180;
            // 
            // vTimerFormula
            // 
            this.vTimerFormula.Tick += new System.EventHandler(this.vTimerFormula_Tick);
            // 
            // OperationElementsModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vGroupMain);
            this.MinimumSize = new System.Drawing.Size(569, 378);
            this.Name = "OperationElementsModif";
            this.ParentResizable = true;
            this.Size = new System.Drawing.Size(569, 378);
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vTabPage1.PerformLayout();
            this.vTabPage3.ResumeLayout(false);
            this.vTabPage2.ResumeLayout(false);
            this.vGroupBox3.ResumeLayout(false);
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private VButtonTemplate vButtonTemplateDel;
        private VButtonTemplate vButtonTemplateAdd;
        private VLabel vLabelInfo;
        private VTextBox vTextBoxQua;
        private VLabel vLabel13;

        /// <summary>
        /// Orders components from the longest display name to the shortest, so that when one name
        /// contains another, the longer one comes first. With "TVA" and "Montant TVA",
        /// "Montant TVA" sorts first and is encoded before "TVA" can replace part of it.
        /// </summary>
        private class EMSQLLongToShortOrderer : IComparer<EMOperationComposante>
        {
            /// <summary>
            /// Descending by length: x "TVA" (3) against y "Montant TVA" (11) gives 11.CompareTo(3)
            /// = 1, so x sorts after y. Names of equal length compare as 0 and keep no set order.
            /// </summary>
            public int Compare(EMOperationComposante x, EMOperationComposante y)
            {
                return y.ToString().Length.CompareTo(x.ToString().Length);
            }
        }
    }
}
