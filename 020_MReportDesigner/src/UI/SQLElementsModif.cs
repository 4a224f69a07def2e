/*
 * Edits one SQL report element stored as a definitions record: the record's XML is turned into an
 * EMSQLElement, shown in the form's controls, then serialized back into the record. Every
 * control's change handler writes straight into _element, so that object is the live model;
 * CheckData validates it and SaveContent writes it out as XML. WorkOn must run first, through
 * EvMetierInit, because it builds _element and captures _StartMD5, which ContainHasBeenModified
 * later compares against. When RemotelyHandled has supplied a licence, SaveContent also opens a
 * dialog that stores a protected revision, using the library that RemotelyHandled loads in the
 * background.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using ObnoTor;
using AvTextBox;
using DynamicCodes;
using ExtractionWindow;
using Listes;
using ManagedReports.Constantes;
using piu_GestionStock.Metier.BaseSetup;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using TemplateRecord;
using VegaControl;
using VegaControl.Templates;
using VReport.Constantes;

namespace MReportDesigner.UI
{
	/// <summary>
	/// Implements IElementModif on top of RecordMetier; the base class drives creation, loading,
	/// checking and saving through the overrides below.
	/// </summary>
	public class SQLElementsModif : RecordMetier, MReportDesigner.Elements.IElementModif
	{
		/// <summary>
		/// Each time the base raises EvMetierInit, WorkOn rebinds the form to the current metier
		/// object; the cast gives null if _CMetier is not a MetierDefinitions.
		/// </summary>
		public SQLElementsModif() : base()
        {
            InitializeComponent();
            EvMetierInit += (object snd, TemplateRecord.Block.EventArgData e) =>
            {
                WorkOn(_CMetier as MetierDefinitions);
            };
        }

		/// <summary>
		/// The new record is tagged FrontEndSQLElement so it is stored in that definitions
		/// category.
		/// </summary>
		protected override CMetier CreationMetier()
		{
			var ret = new MetierDefinitions();
			ret.SetDefinitionsCategory(MetierDefinitions.Category.FrontEndSQLElement);
            return ret;
		}
		
		/// <summary>
		/// _Reference is read as the MD5 key of the existing definition, and the load reuses the
		/// reader's own SQL connection.
		/// </summary>
		protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
		{
            var md5 = _Reference as string;
			return MetierDefinitions.LoadFromDefinitions(new LienSGBDM.ContexteFrontEnd(LoadingTraitment, LoadingTraitment.SQLConnection), md5);
		}

		/// <summary>
		/// This starting instance is used only until WorkOn replaces it with the deserialized or a
		/// fresh element.
		/// </summary>
		private ManagedReports.Elements.EMSQLElement _element = new ManagedReports.Elements.EMSQLElement();
		/// <summary>
		/// Definitions MD5 taken at load time; ContainHasBeenModified compares the current MD5 with
		/// it.
		/// </summary>
		private string _StartMD5 = "";

		/// <summary>
		/// Set only by SetReadOnly and never cleared; it changes the window titles, SaveData,
		/// ContainHasBeenModified and the library buttons.
		/// </summary>
		private bool _ReadOnly;
        /// <summary>
        /// A non-null licence makes SaveContent open the store dialog.
        /// </summary>
        private CustomReportEditor.LicenceClient _Lic;
        private CustomReportEditor.FileDefRelease _RemoteRevison;

        /// <summary>
        /// Filled by the background job that RemotelyHandled starts, then handed to
        /// SaveFileToStore.
        /// </summary>
        private ManagedReports.Elements.EMElementLibrary _Library;

        private System.ComponentModel.IContainer components = null;
		private VegaControl.VGroupBox vGroupMain;
		private AvTextBox.AvTextBoxLangue vTextBoxTitle;
		private AvTextBox.AvLangage vComboBoxLangue;
		private VegaControl.VLabel vLabel1;
		private AvTextBox.AvTextBoxLangue vTextBoxLegend;
		private AvTextBox.AvTextBoxLangue vTextBoxDesc;
		private VegaControl.VLabel vLabel4;
		private VegaControl.VLabel vLabel3;
		private VegaControl.VLabel vLabel2;
		private VegaControl.VLabel vLabel6;
		private VegaControl.VTabControl vTabControl1;
		private VegaControl.VTabPage vTabPage1;
		private VegaControl.AvComboBoxEnum vComboBoxTD;
		private VegaControl.VTabPage vTabPage3;
		private VegaControl.VLabel vLabel5;
		private VegaControl.Templates.VButtonTemplate vButtonTemplateSupLibs;
		private VegaControl.Templates.VButtonTemplate vButtonTemplateModifLibs;
		private VegaControl.Templates.VButtonTemplate vButtonTemplateCreateLibs;
		private Listes.BListView bListViewLibs;
		private Listes.BColumnHeader bColumnHeader1;
		private Listes.BColumnHeader bColumnHeader2;
		private VegaControl.VLabel vLabel7;
		private VegaControl.VTabPage vTabPage4;
		private VegaControl.AvComboBoxEnum avComboBoxEnum1;
		private VegaControl.VLabel vLabel8;
		private VegaControl.VGroupBox vGroupBox1;
		private VegaControl.VLabel vLabel9;
		private VegaControl.VTextBox vTextBox2;
		private VegaControl.VLabel vLabel10;
		private VegaControl.VTextBox vTextBox1;
		private VegaControl.VLabel vLabelComboEnum;
		private MReportDesigner.UI.Elements.ComboEnums comboEnums1;
		private VegaControl.VLabel vLabel11;
		private VegaControl.VTextBox vTextBox3;
		private Listes.BColumnHeader bColumnHeader3;
		private VegaControl.VLabel vLabel12;
		private VegaControl.AvComboBoxEnum avComboBoxEnumClass;
		private VegaControl.VTextBox vTextBoxQua;
		private VegaControl.VLabel vLabel13;
		private VegaControl.VTabPage vTabPage2;
		private VegaControl.VTextBox vTextBoxSubR;
		private VegaControl.VLabel vLabel14;
		private VegaControl.VLabel vLabel15;
		private VegaControl.AvComboBoxEnum avComboBoxEnumRights;

		/// <summary>
		/// After the edit controls are disabled, the two final calls recompute the labels tab and
		/// the enumeration picker from the selected data type.
		/// </summary>
		public void SetReadOnly()
		{
			_ReadOnly = true;
			var enabled = !_ReadOnly;

            avComboBoxEnumClass.Enabled = enabled;
            vTextBoxTitle.Enabled = enabled;
            vTextBoxLegend.Enabled = enabled;
            vTextBoxDesc.Enabled = enabled;
            vTextBox1.Enabled = enabled;
            comboEnums1.Enabled = enabled;
            vTextBox3.Enabled = enabled;
            
            avComboBoxEnum1.Enabled = enabled;
            vComboBoxTD.Enabled = enabled;

            vButtonTemplateCreateLibs.Enabled = enabled;
            vButtonTemplateModifLibs.Enabled = enabled;
            vButtonTemplateSupLibs.Enabled = enabled;
            vTextBoxQua.Enabled = enabled;
            vTextBoxSubR.Enabled = enabled;

            EnableDisableLibs();
            EnableDisableEnum();
        }

        /// <summary>
        /// Stores the licence and remote revision for SaveContent, then loads the element library
        /// from the database without blocking the form.
        /// </summary>
        public void RemotelyHandled(CustomReportEditor.LicenceClient Lic, CustomReportEditor.FileDefRelease RemoteRevision)
        {
            _Lic = Lic;
            _RemoteRevison = RemoteRevision;
            new DesignProgress.Traitment().OnDo((DesignProgress.Traitment source, TemplateObjet.ProgressStats stats) =>
            {
                var Contexte = new LienSGBDM.ContexteFrontEnd(source);
                _Library = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(Contexte, false);
            }).BeginExecute(FindForm());

        }

		#region Fonctions héritées du RecordMetier
		protected override string GetTitleOnCreate()
		{
			return LoadResources.LoadPack.Translate("Création d'un élément d'édition");
		}
	
		protected override string GetTitleOnUpdate()
		{
			// Gives the read-only title if SetReadOnly was called before the base asks for the
			// title.
			if (_ReadOnly)
			{
				return LoadResources.LoadPack.Translate("Détail d'un élément");
			}

			return LoadResources.LoadPack.Translate("Mise à jour d'un élément");
		}
		protected override void OnOpeningCreation()
		{
			// Shows the default element's type; changing the selection fires
			// vComboBoxTD_SelectedIndexChanged, which updates the enabled state of the
			// type-dependent controls.
			vComboBoxTD.SelectedItem = _element.Type;

			ApplyLanguage();

			base.OnOpeningCreation();
		}

		public override void SaveData()
		{
			// In read-only mode nothing is saved and the hosting form is simply closed.
			if ( !_ReadOnly )
			{
				base.SaveData();
			}
            else
            {
                FindForm().Close();
            }
        }

		/// <summary>
		/// SaveContent runs first so the record holds the current XML, and in licence mode this can
		/// open the store dialog. The content counts as unchanged only when the record's MD5 still
		/// equals _StartMD5; if _CMetier is not a MetierDefinitions the result is true.
		/// </summary>
		public override bool ContainHasBeenModified()
		{
			if ( _ReadOnly )
			{
				return false;
			}

			SaveContent();

			var _MetierContent = _CMetier as MetierDefinitions;
			if ( _MetierContent != null && _MetierContent.GetDefinitionsMD5 () == _StartMD5)
			{
				return false;
			}

			return true;
		}


        #endregion

        private void WorkOn(MetierDefinitions def)
        {
            string newconten = "";
            // Cleared so that an empty definition text leaves _element null and the fallback below
            // creates a fresh element.
            _element = null;

            if ( newconten != null )
            {
                newconten = def.GetDefinitionsDef();
                if ( newconten != "" && newconten != null )
                {
                    _element = ManagedReports.Elements.EMSQLElement.FromXml(newconten);
                }
            }
            

            _CMetier = def;
            if ( _element == null )
            {
                _element = new ManagedReports.Elements.EMSQLElement();
            }


            // Reset before reading so the value from a previously loaded record is never kept.
            _StartMD5 = "";
            if ( def != null )
            {
                _StartMD5 = def.GetDefinitionsMD5();
            }

            // Setting the combos can raise their change handlers, which write the same values back
            // into _element.
            avComboBoxEnum1.SelectedItem = _element.PreferedUsing;
            avComboBoxEnumClass.SelectedItem = _element.ElementClass;
            avComboBoxEnumRights.SelectedItem = _element.RightNeeded;
            
            vComboBoxTD.SelectedItem = _element.Type;

            comboEnums1.SelectedType = _element.EnumType;
            vTextBox1.Text = _element.SQLField.SQLField;
            vTextBox3.Text = _element.SQLField.SQLForceTable;
            // Stored multi-line text is split into lines for the multiline text boxes.
            vTextBoxQua.Lines = TemplateObjet.API.FormatString.TransformIntoLines ( _element.QuaRequest );
            vTextBoxSubR.Lines = TemplateObjet.API.FormatString.TransformIntoLines ( _element.SQLField.SQLSubSelect);

            ApplyLanguage();
            // Rebuilds the labels list, then sets which controls are enabled from the loaded type.
            ConstructLibs();

            EnableDisableLibs();
            EnableDisableEnum();

        }

		private void ApplyLanguage()
		{
			//Bloque l'affichage
			SuspendLayout();


			try
			{
				// The boxes receive the element's LocalizableString objects and show the language
				// picked in vComboBoxLangue.
				vTextBoxTitle.LangElement = _element.Title;
				vTextBoxDesc.LangElement = _element.Name;
                vTextBoxLegend.LangElement = _element.Legend;
			}
			finally
			{            
				//Autorise de nouveau l'affichage
				ResumeLayout();
			}
		}

		/// <summary>
		/// Each row holds the name, the query text with newlines replaced by spaces (for example
		/// "SELECT a\nFROM t" becomes "SELECT a FROM t"), the UID, and the query object itself at
		/// data index 3, which the modify and delete handlers read back.
		/// </summary>
		private void ConstructLibs()
		{
			try
			{
				bListViewLibs.SuspendLayout();

				bListViewLibs.Items.Clear();
				foreach ( var q in _element.SQLGetRowLibs )
                {
                    var newItem = new BListViewItem(new object[] { q.Name.ToString(), q.SQLQuery.Replace('\n',' '), q.UID, q, });
					bListViewLibs.Items.Add(newItem);
				}
			}
			finally
			{
				bListViewLibs.ResumeLayout();
			}
		}

		/// <summary>
		/// Always returns true; the element's XML is written into _CMetier whether or not the store
		/// dialog was confirmed.
		/// </summary>
		private bool SaveContent()
		{
			var text = _element.ExportToXml();
            if (_Lic != null)
            {
                var RevTable = new MetierDefinitions();
                RevTable.SetDefinitionsDef(text);
                // The file descriptor is computed from the same XML text.
                RevTable.SetDefinitionsFileDescriptor(MetierDefinitions.ResolveFileDescription(RevTable.GetDefinitionsDef()));
                RevTable.SetDefinitionsIsProtected(true);
                var save = new CustomReportEditor.SaveFileToStore(_Lic, RevTable, _Library);
                if (_RemoteRevison != null)
                {
                    save.SetCurrentDef(_RemoteRevison.def);
                }

                if (save.ShowDialog((ObnoTor.VForm)this.FindForm()) == DialogResult.OK)
                {
                    // The new revision number is parsed from the created revision id; int.Parse
                    // throws if that id is not numeric.
                    RevTable.SetDefinitionsRevision(int.Parse(save.CreatedRev.id));
                }

            }

            (_CMetier as MetierDefinitions).SetDefinitionsFileDescriptor(MetierDefinitions.ResolveFileDescription(text));
            (_CMetier as MetierDefinitions).SetDefinitionsDef (text  );

            return true;
		}


		/// <summary>
		/// Every check runs even after one fails, so several fields can be flagged with hotspots at
		/// once.
		/// </summary>
		protected override bool CheckData()
		{
			var ret = base.CheckData();

			if (_element.Title.ToString() == "")
			{
				new VCtrlHotSpot(vTextBoxTitle, LoadResources.LoadPack.AddTranslation("Titre de l'élément"));
				ret = false;
			}

			if ( _element.Name.ToString() == "" )
			{
				new VCtrlHotSpot(vTextBoxDesc, LoadResources.LoadPack.AddTranslation("Titre de l'élément"));
				ret = false;
			}

			if ( _element.SQLField.SQLField == "" )
            {
				new VCtrlHotSpot(vTextBox1, LoadResources.LoadPack.AddTranslation("Champ SQL"));
				ret = false;
			}

			// An enumeration type is required only when the data type is Enum.
			if ( _element.Type == ElementFieldType.Enum && _element.EnumType == null )
            {
                new VCtrlHotSpot(comboEnums1, LoadResources.LoadPack.AddTranslation("Type d'énumération"));
                ret = false;
			}



			
			// Saving happens only when all checks passed; the return value of SaveContent then
			// becomes the result.
			if ( ret )
			{
				// Correction des options de NeededAggregateTable
				if ( _element.SQLField.ContainsAgreggat || _element.SQLField.NeededTables.Length > 1 ) 
				{
					// For example, a field that needs two tables has NeededTables.Length 2, so the
					// preferred use is forced to Calcul; an aggregate field gets the same result.
					_element.PreferedUsing = ManagedReports.Constantes.EMElementUsingMode.Calcul;
				}

				ret = SaveContent();
			}

			return ret;
		}
		private void vComboBoxTD_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EnableDisableLibs();
			EnableDisableEnum();
		}

		/// <summary>
		/// Also copies the selected type into _element, so the model follows the combo even when
		/// this runs from SetReadOnly.
		/// </summary>
		private void EnableDisableLibs()
		{
			_element.Type = (ElementFieldType) vComboBoxTD.SelectedItem;

			bool TypeChaine = false;
			if (_element.Type == ElementFieldType.chaine)
			{
				TypeChaine = true;
			}

			SuspendLayout();
			try
			{
				// Every control on the labels tab is usable only for the chaine type.
				foreach(object c in vTabPage3.Controls)
				{
					((Control)c).Enabled = TypeChaine;
				}
			
				// The buttons also stay disabled in read-only mode.
				vButtonTemplateCreateLibs.Enabled = (TypeChaine && !_ReadOnly);
				vButtonTemplateModifLibs.Enabled = (TypeChaine && !_ReadOnly);
				vButtonTemplateSupLibs.Enabled = (TypeChaine && !_ReadOnly);
			}
			finally
			{
				ResumeLayout();
			}
		}

		private void EnableDisableEnum()
		{
			// Same type sync as EnableDisableLibs; only the Enum type enables the enumeration
			// picker.
			_element.Type = (ElementFieldType) vComboBoxTD.SelectedItem;

			bool TypeChaine = false;
			if (_element.Type == ElementFieldType.Enum)
			{
				TypeChaine = true;
			}

			vLabelComboEnum.Enabled = TypeChaine;
			comboEnums1.Enabled = TypeChaine;

		}

		private void bListViewLibs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Modify and delete need a valid selection and an editable form.
			if (bListViewLibs.SelectValide() && !_ReadOnly)
			{
				vButtonTemplateModifLibs.Enabled =	true;
				vButtonTemplateSupLibs.Enabled =		true;
			}
			else
			{
				vButtonTemplateModifLibs.Enabled =	false;
				vButtonTemplateSupLibs.Enabled =		false;
			}
		}

		private void vButtonTemplateModifLibs_Click(object sender, System.EventArgs e)
		{
			var ind = bListViewLibs.Selected;
			if (ind >= 0)
            {
				// Index 3 is the query object stored by ConstructLibs.
				var o = bListViewLibs.Items[ind].data[3].donnee as ManagedReports.Elements.EMSQLQuery;
				if ( o != null )
				{					
					var RCli = new ElementsLibsMaker();
					var f = RCli.CreateRecordWindow(FindForm());
					f.Owner = FindForm();
					// When the child window hands control back, the list is rebuilt to show any
					// changes.
					f.ApresParentReactive += Window_ApresParentReactive;

					// The context pairs the element with the query to edit; the create handler
					// passes null instead.
					RCli.SetBrowseContext(new object[]{ _element, o });

					RCli.LoadData("0", false, "");
					f.ShowOwned(f.Owner);
				}
			}
		}

		private void vButtonTemplateSupLibs_Click(object sender, System.EventArgs e)
		{
			var ind = bListViewLibs.Selected;
			if (ind >= 0)
            {
				var o = bListViewLibs.Items[ind].data[3].donnee as ManagedReports.Elements.EMSQLQuery;
				if ( o != null )
				{					
					_element.DeleteLibQuery(o);
					ConstructLibs();

					// Keeps the same position after deletion, or moves to the new last row: with 3
					// rows, deleting index 2 leaves 2 rows and selects index 1; an empty list
					// selects -1.
					if (ind < bListViewLibs.Items.Count )
					{
						bListViewLibs.Selected = ind;
					}
					else
					{
						bListViewLibs.Selected = bListViewLibs.Items.Count - 1;
					}
				}
			}
		}

		private void vButtonTemplateCreateLibs_Click(object sender, System.EventArgs e)
		{
			var RCli = new ElementsLibsMaker();
			var f = RCli.CreateRecordWindow(FindForm());
			f.Owner = FindForm();
			f.ApresParentReactive += Window_ApresParentReactive;

			RCli.SetBrowseContext(new object[]{ _element, null });

			RCli.LoadData("", false, "");
			f.ShowOwned(f.Owner);
		}

		/// <summary>
		/// Runs when a child label window reactivates this one.
		/// </summary>
		private void Window_ApresParentReactive(object sender, System.EventArgs e)
		{
			ConstructLibs();
		}

		private void avComboBoxEnum1_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// Unlike the other combos, this one is wired to SelectedValueChanged.
			_element.PreferedUsing = (ManagedReports.Constantes.EMElementUsingMode) (sender as AvComboBoxEnum).SelectedItem;

		}

		private void vTextBox1_TextChanged(object sender, System.EventArgs e)
		{
			// The field is trimmed, and the required tables are recomputed and shown in the
			// read-only vTextBox2.
			_element.SQLField.SQLField = vTextBox1.Text.Trim();
			vTextBox2.Lines = _element.SQLField.NeededTables;
		}

		private void comboEnums1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_element.EnumType = comboEnums1.SelectedType;
		}

		private void vTextBox3_TextChanged(object sender, System.EventArgs e)
		{
			// A forced table also changes NeededTables, so the displayed list is refreshed.
			_element.SQLField.SQLForceTable = vTextBox3.Text.Trim();

			vTextBox2.Lines = _element.SQLField.NeededTables;
		}

		private void avComboBoxEnumClass_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_element.ElementClass = (ManagedReports.Constantes.EMElementClass) avComboBoxEnumClass.SelectedItem;
		}

		private void vTextBoxQua_TextChanged(object sender, System.EventArgs e)
		{
			// Stored as typed, without trimming.
			_element.QuaRequest = vTextBoxQua.Text;
		}

		private void vTextBoxSubR_TextChanged(object sender, System.EventArgs e)
		{
			// Stored untrimmed, as with the quarantine query.
			_element.SQLField.SQLSubSelect = vTextBoxSubR.Text;

		}

		private void avComboBoxEnumRights_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			_element.RightNeeded = (ManagedReports.Constantes.EMElementRight) avComboBoxEnumRights.SelectedItem;
		}

		protected override void Dispose( bool disposing )
		{
			// The designer components are disposed only on an explicit dispose, before the base
			// cleanup.
			if(disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}
	
		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MReportDesigner.UI.SQLElementsModif));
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
            this.vLabel15 = new VegaControl.VLabel();
            this.avComboBoxEnumRights = new VegaControl.AvComboBoxEnum();
            this.vTextBoxQua = new VegaControl.VTextBox();
            this.vLabel13 = new VegaControl.VLabel();
            this.vLabel12 = new VegaControl.VLabel();
            this.avComboBoxEnumClass = new VegaControl.AvComboBoxEnum();
            this.vLabelComboEnum = new VegaControl.VLabel();
            this.comboEnums1 = new MReportDesigner.UI.Elements.ComboEnums();
            this.vLabel8 = new VegaControl.VLabel();
            this.avComboBoxEnum1 = new VegaControl.AvComboBoxEnum();
            this.vComboBoxTD = new VegaControl.AvComboBoxEnum();
            this.vLabel6 = new VegaControl.VLabel();
            this.vTabPage4 = new VegaControl.VTabPage();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vLabel11 = new VegaControl.VLabel();
            this.vTextBox3 = new VegaControl.VTextBox();
            this.vLabel9 = new VegaControl.VLabel();
            this.vTextBox2 = new VegaControl.VTextBox();
            this.vLabel10 = new VegaControl.VLabel();
            this.vTextBox1 = new VegaControl.VTextBox();
            this.vLabel7 = new VegaControl.VLabel();
            this.vTabPage2 = new VegaControl.VTabPage();
            this.vTextBoxSubR = new VegaControl.VTextBox();
            this.vLabel14 = new VegaControl.VLabel();
            this.vTabPage3 = new VegaControl.VTabPage();
            this.vButtonTemplateSupLibs = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateModifLibs = new VegaControl.Templates.VButtonTemplate();
            this.vButtonTemplateCreateLibs = new VegaControl.Templates.VButtonTemplate();
            this.bListViewLibs = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.bColumnHeader3 = new Listes.BColumnHeader();
            this.vLabel5 = new VegaControl.VLabel();
            this.vGroupMain.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vTabPage4.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.vTabPage2.SuspendLayout();
            this.vTabPage3.SuspendLayout();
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
            this.vGroupMain.Size = new System.Drawing.Size(457, 151);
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
            this.vTextBoxLegend.Size = new System.Drawing.Size(440, 20);
            this.vTextBoxLegend.SupportTransparency = false;
            this.vTextBoxLegend.TabIndex = 5;
            this.vTextBoxLegend.TextInterieur = "";
            // 
            // vComboBoxLangue
            // 
            this.vComboBoxLangue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vComboBoxLangue.BackColor = System.Drawing.SystemColors.Control;
            this.vComboBoxLangue.Location = new System.Drawing.Point(292, 22);
            this.vComboBoxLangue.MaximumSize = new System.Drawing.Size(4000, 21);
            this.vComboBoxLangue.MinimumSize = new System.Drawing.Size(100, 21);
            this.vComboBoxLangue.Name = "vComboBoxLangue";
            this.vComboBoxLangue.Size = new System.Drawing.Size(157, 21);
            this.vComboBoxLangue.TabIndex = 7;
            this.vComboBoxLangue.TypeList = AvTextBox.AvLangage.AvLangageType.AvLangageNothingPack;
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(9, 16);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(277, 30);
            this.vLabel1.TabIndex = 6;
            this.vLabel1.Text = "Sélectionnez ici la langue pour laquelle vous voulez définir les textes suivants" +
    " :";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // vTextBoxDesc
            // 
            this.vTextBoxDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxDesc.ForceColor = false;
            this.vTextBoxDesc.LangageSelector = this.vComboBoxLangue;
            this.vTextBoxDesc.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("vTextBoxDesc.LangElement")));
            this.vTextBoxDesc.Location = new System.Drawing.Point(141, 74);
            this.vTextBoxDesc.Name = "vTextBoxDesc";
            this.vTextBoxDesc.Size = new System.Drawing.Size(308, 20);
            this.vTextBoxDesc.SupportTransparency = false;
            this.vTextBoxDesc.TabIndex = 3;
            this.vTextBoxDesc.TextInterieur = "";
            // 
            // vTextBoxTitle
            // 
            this.vTextBoxTitle.ForceColor = false;
            this.vTextBoxTitle.LangageSelector = this.vComboBoxLangue;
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
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 57);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(114, 14);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "&Titre dans les éditions";
            // 
            // vTabControl1
            // 
            this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Controls.Add(this.vTabPage4);
            this.vTabControl1.Controls.Add(this.vTabPage2);
            this.vTabControl1.Controls.Add(this.vTabPage3);
            this.vTabControl1.Location = new System.Drawing.Point(0, 157);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(457, 253);
            this.vTabControl1.TabIndex = 1;
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.vLabel15);
            this.vTabPage1.Controls.Add(this.avComboBoxEnumRights);
            this.vTabPage1.Controls.Add(this.vTextBoxQua);
            this.vTabPage1.Controls.Add(this.vLabel13);
            this.vTabPage1.Controls.Add(this.vLabel12);
            this.vTabPage1.Controls.Add(this.avComboBoxEnumClass);
            this.vTabPage1.Controls.Add(this.vLabelComboEnum);
            this.vTabPage1.Controls.Add(this.comboEnums1);
            this.vTabPage1.Controls.Add(this.vLabel8);
            this.vTabPage1.Controls.Add(this.avComboBoxEnum1);
            this.vTabPage1.Controls.Add(this.vComboBoxTD);
            this.vTabPage1.Controls.Add(this.vLabel6);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.vTabPage1.Size = new System.Drawing.Size(449, 227);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Utilisation";
            // 
            // vLabel15
            // 
            this.vLabel15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel15.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel15.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel15.Location = new System.Drawing.Point(239, 56);
            this.vLabel15.Name = "vLabel15";
            this.vLabel15.Size = new System.Drawing.Size(204, 19);
            this.vLabel15.TabIndex = 10;
            this.vLabel15.Text = "Droits spéciaux à posséder :";
            // 
            // avComboBoxEnumRights
            // 
            this.avComboBoxEnumRights.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnumRights.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumRights.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumRights.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumRights.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumRights.DropDownWidth = 200;
            this.avComboBoxEnumRights.Enumeration = "ManagedReports.Constantes.EMElementRight, ManagedReports";
            this.avComboBoxEnumRights.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumRights.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumRights.FormattingEnabled = true;
            this.avComboBoxEnumRights.Location = new System.Drawing.Point(242, 78);
            this.avComboBoxEnumRights.Name = "avComboBoxEnumRights";
            this.avComboBoxEnumRights.Size = new System.Drawing.Size(185, 21);
            this.avComboBoxEnumRights.TabIndex = 11;
            this.avComboBoxEnumRights.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnumRights_SelectedIndexChanged);
            // 
            // vTextBoxQua
            // 
            this.vTextBoxQua.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxQua.ForceColor = false;
            this.vTextBoxQua.Location = new System.Drawing.Point(19, 174);
            this.vTextBoxQua.Multiline = true;
            this.vTextBoxQua.Name = "vTextBoxQua";
            this.vTextBoxQua.Size = new System.Drawing.Size(408, 35);
            this.vTextBoxQua.SupportTransparency = false;
            this.vTextBoxQua.TabIndex = 9;
            this.vTextBoxQua.TextInterieur = "";
            this.vTextBoxQua.TextChanged += new System.EventHandler(this.vTextBoxQua_TextChanged);
            // 
            // vLabel13
            // 
            this.vLabel13.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel13.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel13.Location = new System.Drawing.Point(16, 151);
            this.vLabel13.Name = "vLabel13";
            this.vLabel13.Size = new System.Drawing.Size(427, 20);
            this.vLabel13.TabIndex = 8;
            this.vLabel13.Text = "Requête pour déterminer les éléments en quarantaine :";
            // 
            // vLabel12
            // 
            this.vLabel12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel12.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel12.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel12.Location = new System.Drawing.Point(239, 6);
            this.vLabel12.Name = "vLabel12";
            this.vLabel12.Size = new System.Drawing.Size(204, 19);
            this.vLabel12.TabIndex = 6;
            this.vLabel12.Text = "Classe d\'élément (classification)";
            // 
            // avComboBoxEnumClass
            // 
            this.avComboBoxEnumClass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnumClass.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumClass.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumClass.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumClass.DropDownWidth = 105;
            this.avComboBoxEnumClass.Enumeration = "ManagedReports.Constantes.EMElementClass, ManagedReports";
            this.avComboBoxEnumClass.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumClass.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumClass.FormattingEnabled = true;
            this.avComboBoxEnumClass.Location = new System.Drawing.Point(242, 28);
            this.avComboBoxEnumClass.Name = "avComboBoxEnumClass";
            this.avComboBoxEnumClass.Size = new System.Drawing.Size(185, 21);
            this.avComboBoxEnumClass.TabIndex = 7;
            this.avComboBoxEnumClass.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnumClass_SelectedIndexChanged);
            // 
            // vLabelComboEnum
            // 
            this.vLabelComboEnum.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelComboEnum.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelComboEnum.Location = new System.Drawing.Point(16, 106);
            this.vLabelComboEnum.Name = "vLabelComboEnum";
            this.vLabelComboEnum.Size = new System.Drawing.Size(163, 18);
            this.vLabelComboEnum.TabIndex = 4;
            this.vLabelComboEnum.Text = "Type d\'é&numération :";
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
            this.comboEnums1.Location = new System.Drawing.Point(19, 127);
            this.comboEnums1.Name = "comboEnums1";
            this.comboEnums1.SelectedType = null;
            this.comboEnums1.Size = new System.Drawing.Size(211, 21);
            this.comboEnums1.TabIndex = 5;
            this.comboEnums1.SelectedIndexChanged += new System.EventHandler(this.comboEnums1_SelectedIndexChanged);
            // 
            // vLabel8
            // 
            this.vLabel8.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel8.Location = new System.Drawing.Point(16, 6);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new System.Drawing.Size(214, 19);
            this.vLabel8.TabIndex = 0;
            this.vLabel8.Text = "&Cet élément est préconisé pour :";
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
            this.avComboBoxEnum1.Location = new System.Drawing.Point(19, 28);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(211, 21);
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
            this.vComboBoxTD.Location = new System.Drawing.Point(19, 78);
            this.vComboBoxTD.Name = "vComboBoxTD";
            this.vComboBoxTD.Size = new System.Drawing.Size(211, 21);
            this.vComboBoxTD.TabIndex = 3;
            this.vComboBoxTD.SelectedIndexChanged += new System.EventHandler(this.vComboBoxTD_SelectedIndexChanged);
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(16, 56);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(214, 19);
            this.vLabel6.TabIndex = 2;
            this.vLabel6.Text = "Type de données &représentées :";
            // 
            // vTabPage4
            // 
            this.vTabPage4.Controls.Add(this.vGroupBox1);
            this.vTabPage4.Controls.Add(this.vLabel7);
            this.vTabPage4.Location = new System.Drawing.Point(4, 22);
            this.vTabPage4.Name = "vTabPage4";
            this.vTabPage4.Size = new System.Drawing.Size(449, 227);
            this.vTabPage4.TabIndex = 3;
            this.vTabPage4.Text = "Champs SQL";
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vLabel11);
            this.vGroupBox1.Controls.Add(this.vTextBox3);
            this.vGroupBox1.Controls.Add(this.vLabel9);
            this.vGroupBox1.Controls.Add(this.vTextBox2);
            this.vGroupBox1.Controls.Add(this.vLabel10);
            this.vGroupBox1.Controls.Add(this.vTextBox1);
            this.vGroupBox1.Location = new System.Drawing.Point(137, 4);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(308, 150);
            this.vGroupBox1.TabIndex = 1;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Champ";
            // 
            // vLabel11
            // 
            this.vLabel11.AutoSize = true;
            this.vLabel11.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel11.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel11.Location = new System.Drawing.Point(6, 59);
            this.vLabel11.Name = "vLabel11";
            this.vLabel11.Size = new System.Drawing.Size(259, 13);
            this.vLabel11.TabIndex = 2;
            this.vLabel11.Text = "Si besoin, précisez les tables à inclure dans la jointure";
            // 
            // vTextBox3
            // 
            this.vTextBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBox3.ForceColor = false;
            this.vTextBox3.Location = new System.Drawing.Point(9, 76);
            this.vTextBox3.Name = "vTextBox3";
            this.vTextBox3.Size = new System.Drawing.Size(293, 20);
            this.vTextBox3.SupportTransparency = false;
            this.vTextBox3.TabIndex = 3;
            this.vTextBox3.TextInterieur = "";
            this.vTextBox3.TextChanged += new System.EventHandler(this.vTextBox3_TextChanged);
            // 
            // vLabel9
            // 
            this.vLabel9.AutoSize = true;
            this.vLabel9.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel9.Location = new System.Drawing.Point(6, 102);
            this.vLabel9.Name = "vLabel9";
            this.vLabel9.Size = new System.Drawing.Size(198, 13);
            this.vLabel9.TabIndex = 4;
            this.vLabel9.Text = "Tables nécessaires pour cette rétribution";
            // 
            // vTextBox2
            // 
            this.vTextBox2.AcceptsReturn = true;
            this.vTextBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBox2.Enabled = false;
            this.vTextBox2.ForceColor = false;
            this.vTextBox2.Location = new System.Drawing.Point(9, 119);
            this.vTextBox2.Multiline = true;
            this.vTextBox2.Name = "vTextBox2";
            this.vTextBox2.ReadOnly = true;
            this.vTextBox2.Size = new System.Drawing.Size(293, 25);
            this.vTextBox2.SupportTransparency = false;
            this.vTextBox2.TabIndex = 5;
            this.vTextBox2.TextInterieur = "";
            // 
            // vLabel10
            // 
            this.vLabel10.AutoSize = true;
            this.vLabel10.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel10.Location = new System.Drawing.Point(6, 19);
            this.vLabel10.Name = "vLabel10";
            this.vLabel10.Size = new System.Drawing.Size(177, 13);
            this.vLabel10.TabIndex = 0;
            this.vLabel10.Text = "Méthode de rétribution des données";
            // 
            // vTextBox1
            // 
            this.vTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(9, 36);
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(293, 20);
            this.vTextBox1.SupportTransparency = false;
            this.vTextBox1.TabIndex = 1;
            this.vTextBox1.TextInterieur = "";
            this.vTextBox1.TextChanged += new System.EventHandler(this.vTextBox1_TextChanged);
            // 
            // vLabel7
            // 
            this.vLabel7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel7.Location = new System.Drawing.Point(8, 10);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(123, 138);
            this.vLabel7.TabIndex = 0;
            this.vLabel7.Text = "Indiquez ici le ou les champs SQL qui conviennent pour déterminer les données de " +
    "cet élément";
            // 
            // vTabPage2
            // 
            this.vTabPage2.Controls.Add(this.vTextBoxSubR);
            this.vTabPage2.Controls.Add(this.vLabel14);
            this.vTabPage2.Location = new System.Drawing.Point(4, 22);
            this.vTabPage2.Name = "vTabPage2";
            this.vTabPage2.Size = new System.Drawing.Size(449, 227);
            this.vTabPage2.TabIndex = 4;
            this.vTabPage2.Text = "Sous-requête";
            // 
            // vTextBoxSubR
            // 
            this.vTextBoxSubR.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxSubR.ForceColor = false;
            this.vTextBoxSubR.Location = new System.Drawing.Point(13, 49);
            this.vTextBoxSubR.Multiline = true;
            this.vTextBoxSubR.Name = "vTextBoxSubR";
            this.vTextBoxSubR.Size = new System.Drawing.Size(420, 95);
            this.vTextBoxSubR.SupportTransparency = false;
            this.vTextBoxSubR.TabIndex = 1;
            this.vTextBoxSubR.TextInterieur = "";
            this.vTextBoxSubR.TextChanged += new System.EventHandler(this.vTextBoxSubR_TextChanged);
            // 
            // vLabel14
            // 
            this.vLabel14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel14.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel14.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel14.Location = new System.Drawing.Point(10, 9);
            this.vLabel14.Name = "vLabel14";
            this.vLabel14.Size = new System.Drawing.Size(435, 37);
            this.vLabel14.TabIndex = 0;
            this.vLabel14.Text = "Les sous-requêtes permette de chercher les champs SQL à travers l\'injection dans " +
    "une sous-requête, idéal pour créer une vue à la volée.";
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
            this.vTabPage3.Size = new System.Drawing.Size(449, 227);
            this.vTabPage3.TabIndex = 2;
            this.vTabPage3.Text = "Libellés";
            // 
            // vButtonTemplateSupLibs
            // 
            this.vButtonTemplateSupLibs.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.VButtonDelete;
            this.vButtonTemplateSupLibs.Enabled = false;
            this.vButtonTemplateSupLibs.Location = new System.Drawing.Point(173, 201);
            this.vButtonTemplateSupLibs.Name = "vButtonTemplateSupLibs";
            this.vButtonTemplateSupLibs.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vButtonTemplateSupLibs, "Supprime l\'enregistrement actuellement sélectionné");
            this.vButtonTemplateSupLibs.UseVisualStyleBackColor = true;
            this.vButtonTemplateSupLibs.Click += new System.EventHandler(this.vButtonTemplateSupLibs_Click);
            // 
            // vButtonTemplateModifLibs
            // 
            this.vButtonTemplateModifLibs.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.VButtonUpdate;
            this.vButtonTemplateModifLibs.Enabled = false;
            this.vButtonTemplateModifLibs.Location = new System.Drawing.Point(92, 201);
            this.vButtonTemplateModifLibs.Name = "vButtonTemplateModifLibs";
            this.vButtonTemplateModifLibs.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vButtonTemplateModifLibs, "Modifie l\'enregistrement actuellement sélectionné");
            this.vButtonTemplateModifLibs.UseVisualStyleBackColor = true;
            this.vButtonTemplateModifLibs.Click += new System.EventHandler(this.vButtonTemplateModifLibs_Click);
            // 
            // vButtonTemplateCreateLibs
            // 
            this.vButtonTemplateCreateLibs.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.VButtonAdd;
            this.vButtonTemplateCreateLibs.Location = new System.Drawing.Point(11, 201);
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
            this.bListViewLibs.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bListViewLibs.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListViewLibs.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bListViewLibs.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListViewLibs.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2,
            this.bColumnHeader3});
            this.bListViewLibs.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListViewLibs.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListViewLibs.Location = new System.Drawing.Point(11, 43);
            this.bListViewLibs.Metro = false;
            this.bListViewLibs.Name = "bListViewLibs";
            this.bListViewLibs.Size = new System.Drawing.Size(423, 152);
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
            this.bColumnHeader2.FormatChamp = DalvaFen.ColumnCasing.Upper;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.bListViewLibs;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Requête";
            this.bColumnHeader2.Width = 200;
            // 
            // bColumnHeader3
            // 
            this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.ListView = this.bListViewLibs;
            this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.Text = "GUID";
            this.bColumnHeader3.Width = 0;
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
            this.vLabel5.Text = "Indiquez ici les requêtes disponibles pour rétribuer le libellé des données en ré" +
    "férences";
            // 
            // SQLElementsModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vTabControl1);
            this.Controls.Add(this.vGroupMain);
            this.MinimumSize = new System.Drawing.Size(457, 410);
            this.Name = "SQLElementsModif";
            this.ParentResizable = true;
            this.Size = new System.Drawing.Size(457, 410);
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vTabPage1.PerformLayout();
            this.vTabPage4.ResumeLayout(false);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.vTabPage2.ResumeLayout(false);
            this.vTabPage2.PerformLayout();
            this.vTabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
