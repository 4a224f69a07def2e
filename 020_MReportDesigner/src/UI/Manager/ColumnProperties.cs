/*
 * Edits one report column through a property panel. The constructor fills the detail list and
 * copies the column's settings into the controls. CheckApply compares each control with the
 * column, writes values back only when Apply is true, and returns flags saying whether the report
 * must be recomputed or only refreshed. Every control's change event goes to OnChange, which keeps
 * the conditional style panel in step with the condition before passing on to the base class. The
 * photo height is held in a field between the "more" dialog and CheckApply.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using VReport.Configuration;
using VReport.Constantes;

using ManagedReports.Constantes;
using ManagedReports.Elements;
using ManagedReports.Params;

using LoadResources;
using TemplateObjet;
using VegaControl;
using System.Collections;

namespace MReportDesigner.UI.Manager
{
	public class ColumnProperties : ElementPropertyGrid
	{
		/// <summary>
		/// Column being edited; the constructor accepts null and then disables the display group,
		/// both style panels' styles and the "more" button.
		/// </summary>
		private EMEditionColumn _Column;
		private System.ComponentModel.IContainer components;
		private VegaControl.VComboBox vComboBoxLib;
        private VegaControl.VLabel vLabel1;
        private VegaControl.VGroupBox vGroupBox3;
        private VegaControl.VCheckBox vCheckBox3;
        private StyleProperties styleProperties1;
        private StyleProperties styleProperties2;
        private VGroupBox vGroupBox2;
        private AvComboBoxEnum avComboBoxEnum1;
        private VComboBox vComboBox1;
        private VLabel vLabel3;
        private VLabel vLabel2;
        private AvComboBoxEnum avComboBoxEnum2;
        private VLabel vLabel4;
        private ConditionProperties conditionProperties1;
        private VLabel vLabel5;
        private AvComboBoxEnum avComboBoxEnum3;
        private VGroupBox vGroupBoxComparative;
        private VCheckBox vCheckBoxEvolPerc;
        private VCheckBox vCheckBoxEvolQty;
        private VCheckBox vCheckBoxCompare;
        private AvComboBoxEnum avComboBoxEnumLibFormat;
        private VButton vButtonMore;
        /// <summary>
        /// Pending photo height, seeded from the column (or 30 without one); the "more" dialog
        /// changes it, and only CheckApply with Apply true copies it to the column.
        /// </summary>
        private float _photoSize;
        private AvComboBoxEnum avComboBoxEnum4;
        private VLabel vLabel6;


		/// <summary>
		/// Only builds the controls: no column is loaded and the style panels' PropertiesChanged
		/// events are not hooked here.
		/// </summary>
		public ColumnProperties()
		{
			InitializeComponent();
		}

		public ColumnProperties(EMElementLibrary ElementsCollection, EMEdition Edition, EMEditionColumn Column) : base(ElementsCollection)
		{
			InitializeComponent();

			// InitializeComponent wires only the condition panel's PropertiesChanged, so both
			// style panels are hooked here to reach OnChange.
			styleProperties1.PropertiesChanged +=new EventHandler(this.styleProperties_PropertiesChanged);
			styleProperties2.PropertiesChanged +=new EventHandler(this.styleProperties_PropertiesChanged);

			vComboBox1.Items.Clear();
			// Index 0 is the "no detail" entry; CheckApply reads SelectedIndex 0 as a null
			// ColumnsDetail, so this entry must stay first.
			vComboBox1.Items.Add(LoadPack.Translate("Sans détails"));

			// Sorting a new list leaves the passed collection's order untouched; elements are
			// ordered by their ToString text.
			List< EMElement > tmp = new List< EMElement >(ElementsCollection);
			tmp.Sort(delegate(EMElement x,
			                  EMElement y)
			         {
			         	return x.ToString().CompareTo(y.ToString());
			         });
			foreach (EMElement el in tmp)
			{
				// Only SQL elements whose preferred use is Detail or Columns are offered as detail
				// sources.
				if (el is EMSQLElement)
				{
					if (el.PreferedUsing == EMElementUsingMode.Detail ||
					    el.PreferedUsing == EMElementUsingMode.Columns)
					{
						vComboBox1.Items.Add(el);
					}
				}
			}


			_Column = Column;
			if (_Column != null)
			{
				_photoSize = _Column.PhotoHeight;

				if (Column.TemplateElement != null)
				{
					// Without a template element these filters are skipped and the combos keep
					// their whole enumerations.
					avComboBoxEnum1.Filter(ElementParameter.GetCompatibleAgregatModes(Column.TemplateElement.Type));
					avComboBoxEnum3.Filter(ElementParameter.GetCompatibleTextTransformations(Column.TemplateElement.Type, true));
				}

				//Avant les assignements
				styleProperties1.Style = _Column.NormalStyle;
				styleProperties2.Style = _Column.StyleOnCondition;

				// The condition panel receives the edition together with the column's style
				// condition.
				conditionProperties1.PublishDatas(Edition, _Column.StyleCondition);


				avComboBoxEnum1.Enabled =
				vLabel2.Enabled = true;

				avComboBoxEnum1.SelectedItem = _Column.Agregate;
                avComboBoxEnum3.SelectedItem = _Column.TTransform;
				// Starts on "no detail", then the loop from index 1 selects the element whose UID
				// matches the column's detail; if none matches, index 0 stays selected.
				vComboBox1.SelectedIndex = 0;

				if (_Column.ColumnsDetail != null)
				{
					for (int i = 1; i < vComboBox1.Items.Count; i++)
					{
						if ((_Column.ColumnsDetail as EMEditionDetail).UID_Element == ((vComboBox1.Items[i] as EMElement).UID))
						{
							vComboBox1.SelectedIndex = i;
							break;
						}
					}
				}
				avComboBoxEnum4.SelectedItem = _Column.Relevance;
				vCheckBoxCompare.Checked = _Column.CompareWF;
				vCheckBoxEvolPerc.Checked = _Column.EvolutionPercWF;
				vCheckBoxEvolQty.Checked = _Column.EvolutionQteWF;

				if (_Column.TemplateElement != null &&
				    _Column.TemplateElement.Type != ElementFieldType.Photo)
				{
					// Non-photo template elements are limited to NoWrap and Default; photo columns
					// and columns without a template element keep every format.
					avComboBoxEnumLibFormat.Filter(new object[] { ReportLibFormat.NoWrap, ReportLibFormat.Default });
				}
				avComboBoxEnumLibFormat.SelectedItem = _Column.LibFormat;

				this.Text = LoadPack.StringFormat("Propriétés de la colonne «{0}»", _Column.GetTitle().ToString());

				vComboBoxLib.Items.Clear();

				// The retriever list is used only for a string template element with at least one
				// SQLGetRowLibs query; the entry whose UID equals UID_LibRetriever is selected,
				// and if none does, nothing is.
				if (_Column.TemplateElement != null &&
				    _Column.TemplateElement.Type == ElementFieldType.String &&
				    _Column.TemplateElement.SQLGetRowLibs != null &&
				    _Column.TemplateElement.SQLGetRowLibs.Length > 0)
				{
					int x = 0;
					foreach (var item in _Column.TemplateElement.SQLGetRowLibs)
					{
						vComboBoxLib.Items.Add(item);
						if (item.UID == _Column.UID_LibRetriever)
							vComboBoxLib.SelectedIndex = x;
						x++;
					}
					vComboBoxLib.Enabled = true;
				}
				else
				{
					vComboBoxLib.Enabled = false;
				}

				vCheckBox3.Checked = _Column.ClearZeros;

				
				if (Column.TemplateElement != null)
					avComboBoxEnum2.Filter(ColumnParameter.GetAvailablePresentations(Column.GetTemplateElement().Type));
				avComboBoxEnum2.SelectedItem = _Column.Presentation;
				vGroupBox3.Enabled =
					styleProperties1.Enabled = true;

				// The "more" dialog applies only to Photo and Row template elements.
				vButtonMore.Enabled = _Column.TemplateElement != null && (_Column.TemplateElement.Type == ElementFieldType.Photo || _Column.TemplateElement.Type == ElementFieldType.Row);
			}
			else
			{
				vGroupBox3.Enabled = false;
				styleProperties1.Style = null;
				styleProperties2.Style = null;
				vButtonMore.Enabled = false;
				_photoSize = 30;
			}
		}

		#region Rafraichissement de la fenêtre
		private void styleProperties_PropertiesChanged(object sender, EventArgs args)
		{
			OnChange();
		}

		/// <summary>
		/// With Apply false this only reports what would change; with Apply true it also writes the
		/// values. Flags are OR-combined, so a changed aggregate (NeedRecompute) plus a changed
		/// ClearZeros (NeedRefresh) returns both bits.
		/// </summary>
		public override ReportConfig.ReportNeeds CheckApply(bool Apply)
		{
			ReportConfig.ReportNeeds modif = ReportConfig.ReportNeeds.None; //Sert à déterminer s'il est nécessaire de recalculer ou raffraichir l'apparence du tableau

			// Sub-panels are checked first with the same Apply flag so their changes add to the
			// result.
			modif |= styleProperties1.CheckApply(Apply);
			modif |= styleProperties2.CheckApply(Apply);
			modif |= conditionProperties1.CheckApply(Apply);

            // A new photo height changes only appearance, so it asks for a refresh rather than a
            // recompute.
            if (_photoSize != _Column.PhotoHeight)
            {
                modif |= ReportConfig.ReportNeeds.NeedRefresh;
                if (Apply)
                    _Column.PhotoHeight = _photoSize;
            }

			// Skipped when the list is disabled or has no selection; a different retriever changes
			// the fetched labels, hence a recompute.
			if (vComboBoxLib.Enabled &&
			    vComboBoxLib.SelectedItem != null &&
			    _Column.UID_LibRetriever != ((EMSQLQuery)vComboBoxLib.SelectedItem).UID)
			{
				if (Apply)
					_Column.UID_LibRetriever = ((EMSQLQuery)vComboBoxLib.SelectedItem).UID;
				modif |= ReportConfig.ReportNeeds.NeedRecompute;
			}


			// Aggregate, relevance, detail, comparison options and presentation ask for a
			// recompute; text transformation, label format and zero hiding only ask for a refresh.
			if (_Column.Agregate != (VReportAgregatMode)avComboBoxEnum1.SelectedItem)
			{
				if (Apply) _Column.Agregate = (VReportAgregatMode)avComboBoxEnum1.SelectedItem;
				modif |= ReportConfig.ReportNeeds.NeedRecompute;
			}
            if (_Column.TTransform != (TextTransformations)avComboBoxEnum3.SelectedItem)
            {
                if (Apply) _Column.TTransform = (TextTransformations)avComboBoxEnum3.SelectedItem;
                modif |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            if (_Column.Relevance != (DataRelevance)avComboBoxEnum4.SelectedItem)
            {
                if (Apply) _Column.Relevance = (DataRelevance)avComboBoxEnum4.SelectedItem;
                modif |= ReportConfig.ReportNeeds.NeedRecompute;
            }

            ReportLibFormat newLibFormat = (ReportLibFormat)avComboBoxEnumLibFormat.SelectedItem;
            if (_Column.LibFormat != newLibFormat) {
				if (Apply) _Column.LibFormat = newLibFormat;
				modif |= ReportConfig.ReportNeeds.NeedRefresh;
			}

			//Elément ?
			if ((_Column.ColumnsDetail == null && vComboBox1.SelectedIndex > 0) ||
				 (_Column.ColumnsDetail != null && vComboBox1.SelectedIndex == 0) ||
			    (_Column.ColumnsDetail != null && vComboBox1.SelectedIndex > 0 &&
			     _Column.ColumnsDetail.UID_Element != ((vComboBox1.SelectedItem as EMElement).UID)))
			{
				modif |= ReportConfig.ReportNeeds.NeedRecompute;
				if (Apply)
				{
					if (vComboBox1.SelectedIndex == 0)
						_Column.ColumnsDetail = null;
					else
					{
						// The new detail is built from the selected element's UID, then
						// BaseInitialize runs with an empty-labelled progress object, current
						// rights, the element collection and the template element.
						_Column.ColumnsDetail = new EMEditionDetail((vComboBox1.SelectedItem as EMElement).UID);
						_Column.BaseInitialize(new ProgressTraitment(LString.From(""), null, null), LienSGBDM.SGBDM.CurrentRights(), ElementsCollection, _Column.TemplateElement);
					}
				}
			}

			if (vCheckBoxCompare.Checked != _Column.CompareWF)
			{
				if (Apply) _Column.CompareWF = vCheckBoxCompare.Checked;
				modif |= ReportConfig.ReportNeeds.NeedRecompute;
			}
			if (vCheckBoxEvolPerc.Checked != _Column.EvolutionPercWF)
			{
				if (Apply) _Column.EvolutionPercWF = vCheckBoxEvolPerc.Checked;
				modif |= ReportConfig.ReportNeeds.NeedRecompute;
			}
			if (vCheckBoxEvolQty.Checked != _Column.EvolutionQteWF)
			{
				if (Apply) _Column.EvolutionQteWF = vCheckBoxEvolQty.Checked;
				modif |= ReportConfig.ReportNeeds.NeedRecompute;
			}

			if (_Column.ClearZeros != vCheckBox3.Checked)
			{
				if (Apply) _Column.ClearZeros = vCheckBox3.Checked;
				modif |= ReportConfig.ReportNeeds.NeedRefresh;
			}

			if ((ReportRelativeOp)avComboBoxEnum2.SelectedItem != _Column.Presentation)
			{
				if (Apply) _Column.Presentation = (ReportRelativeOp)avComboBoxEnum2.SelectedItem;
				modif |= ReportConfig.ReportNeeds.NeedRecompute;
			}

			return modif;
		}
		#endregion Rafraichissement de la fenêtre

		/// <summary>
		/// The conditional style panel is enabled only while the condition is active; this runs
		/// before base.OnChange so the panel state is settled when the change is signalled.
		/// </summary>
		protected override void OnChange()
		{
			//Est ce que les conditions sont ok ?
			if (conditionProperties1.IsActive)
			{
				styleProperties2.Enabled = true;
			}
			else
			{
				styleProperties2.Enabled = false;
			}

			
			base.OnChange();
		}

		/// <summary>
		/// This and each following handler just forward to OnChange so the grid is told of any
		/// edit.
		/// </summary>
		private void vComboBoxLib_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void vCheckBox3_CheckedChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void vCheckBox1_CheckedChanged_1(object sender, EventArgs e)
		{
			OnChange();
		}

		private void vComboBoxOperand1_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void vComboBoxOp_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void vComboBoxOperand2_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void avComboBoxEnum1_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void vComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void avComboBoxEnum2_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void conditionProperties1_PropertiesChanged(object sender, EventArgs e)
		{
			OnChange();
		}

        private void avComboBoxEnum3_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vCheckBoxEvolQty_CheckedChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vCheckBoxEvolPerc_CheckedChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vCheckBoxCompare_CheckedChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void avComboBoxEnumLibFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vButtonMore_Click(object sender, EventArgs e)
        {
            // The dialog starts from the pending size, not the column's stored height, so earlier
            // unapplied edits are kept.
            var newAdWindows = new SetAdProperties(_photoSize);
            // The result is read when ApresParentReactive fires; only an OK result replaces
            // _photoSize and signals a change, and the column itself waits for CheckApply.
            newAdWindows.ApresParentReactive +=(sender2, e2)=>
                {
                    if (newAdWindows.DialogResult == DialogResult.OK)
                    {
                        _photoSize = newAdWindows.PhotoSize;
                        OnChange();
                    }
                };

            newAdWindows.ShowOwned(this.FindForm());
        }

        private void avComboBoxEnum4_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on an explicit Dispose, not from
			// finalization.
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
        private void InitializeComponent()
        {
            this.vComboBoxLib = new VegaControl.VComboBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.vGroupBox3 = new VegaControl.VGroupBox();
            this.vButtonMore = new VegaControl.VButton();
            this.vLabel5 = new VegaControl.VLabel();
            this.vLabel4 = new VegaControl.VLabel();
            this.vCheckBox3 = new VegaControl.VCheckBox();
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vComboBox1 = new VegaControl.VComboBox();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.styleProperties2 = new StyleProperties();
            this.styleProperties1 = new StyleProperties();
            this.conditionProperties1 = new ConditionProperties();
            this.vGroupBoxComparative = new VegaControl.VGroupBox();
            this.vCheckBoxEvolPerc = new VegaControl.VCheckBox();
            this.vCheckBoxEvolQty = new VegaControl.VCheckBox();
            this.vCheckBoxCompare = new VegaControl.VCheckBox();
            this.vLabel6 = new VegaControl.VLabel();
            this.avComboBoxEnum4 = new VegaControl.AvComboBoxEnum();
            this.avComboBoxEnum1 = new VegaControl.AvComboBoxEnum();
            this.avComboBoxEnumLibFormat = new VegaControl.AvComboBoxEnum();
            this.avComboBoxEnum3 = new VegaControl.AvComboBoxEnum();
            this.avComboBoxEnum2 = new VegaControl.AvComboBoxEnum();
            this.vGroupBox3.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.vGroupBoxComparative.SuspendLayout();
            this.SuspendLayout();
            // 
            // vComboBoxLib
            // 
            this.vComboBoxLib.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vComboBoxLib.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxLib.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxLib.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxLib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxLib.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxLib.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxLib.FormattingEnabled = true;
            this.vComboBoxLib.Location = new System.Drawing.Point(9, 32);
            this.vComboBoxLib.Name = "vComboBoxLib";
            this.vComboBoxLib.Size = new System.Drawing.Size(267, 21);
            this.vComboBoxLib.TabIndex = 2;
            this.vComboBoxLib.SelectedIndexChanged += new System.EventHandler(this.vComboBoxLib_SelectedIndexChanged);
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 16);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(116, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Données d\'affichage :";
            // 
            // vGroupBox3
            // 
            this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.vButtonMore);
            this.vGroupBox3.Controls.Add(this.avComboBoxEnumLibFormat);
            this.vGroupBox3.Controls.Add(this.vLabel5);
            this.vGroupBox3.Controls.Add(this.avComboBoxEnum3);
            this.vGroupBox3.Controls.Add(this.vLabel4);
            this.vGroupBox3.Controls.Add(this.avComboBoxEnum2);
            this.vGroupBox3.Controls.Add(this.vCheckBox3);
            this.vGroupBox3.Controls.Add(this.vComboBoxLib);
            this.vGroupBox3.Controls.Add(this.vLabel1);
            this.vGroupBox3.Location = new System.Drawing.Point(5, 160);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new System.Drawing.Size(284, 147);
            this.vGroupBox3.TabIndex = 1;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Affichage";
            // 
            // vButtonMore
            // 
            this.vButtonMore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonMore.IconSize = 32;
            this.vButtonMore.ImageFromIconPack = null;
            this.vButtonMore.Location = new System.Drawing.Point(254, 58);
            this.vButtonMore.MultiLineLabel = true;
            this.vButtonMore.Name = "vButtonMore";
            this.vButtonMore.Size = new System.Drawing.Size(24, 23);
            this.vButtonMore.TabIndex = 8;
            this.vButtonMore.Text = "+";
            this.vButtonMore.UseVisualStyleBackColor = true;
            this.vButtonMore.Click += new System.EventHandler(this.vButtonMore_Click);
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(7, 112);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(99, 29);
            this.vLabel5.TabIndex = 6;
            this.vLabel5.Text = "Présentation des données :";
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(7, 83);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(99, 29);
            this.vLabel4.TabIndex = 4;
            this.vLabel4.Text = "Transformation des données :";
            // 
            // vCheckBox3
            // 
            this.vCheckBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox3.ImageFromIconPack = null;
            this.vCheckBox3.Location = new System.Drawing.Point(128, 12);
            this.vCheckBox3.Name = "vCheckBox3";
            this.vCheckBox3.Size = new System.Drawing.Size(150, 17);
            this.vCheckBox3.TabIndex = 1;
            this.vCheckBox3.Text = "Cacher les valeurs nulles.";
            this.vCheckBox3.UseVisualStyleBackColor = true;
            this.vCheckBox3.CheckedChanged += new System.EventHandler(this.vCheckBox3_CheckedChanged);
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.avComboBoxEnum4);
            this.vGroupBox2.Controls.Add(this.vLabel6);
            this.vGroupBox2.Controls.Add(this.avComboBoxEnum1);
            this.vGroupBox2.Controls.Add(this.vComboBox1);
            this.vGroupBox2.Controls.Add(this.vLabel3);
            this.vGroupBox2.Controls.Add(this.vLabel2);
            this.vGroupBox2.Location = new System.Drawing.Point(5, 3);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(284, 100);
            this.vGroupBox2.TabIndex = 0;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Données";
            // 
            // vComboBox1
            // 
            this.vComboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vComboBox1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBox1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBox1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBox1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBox1.FormattingEnabled = true;
            this.vComboBox1.Location = new System.Drawing.Point(128, 69);
            this.vComboBox1.Name = "vComboBox1";
            this.vComboBox1.Size = new System.Drawing.Size(148, 21);
            this.vComboBox1.TabIndex = 3;
            this.vComboBox1.SelectedIndexChanged += new System.EventHandler(this.vComboBox1_SelectedIndexChanged);
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(6, 72);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(117, 16);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "Obtenir un détail par :";
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 45);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(100, 17);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "&Mode de calcul :";
            // 
            // styleProperties2
            // 
            this.styleProperties2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.styleProperties2.BackColor = System.Drawing.SystemColors.Control;
            this.styleProperties2.FontModifOkay = true;
            this.styleProperties2.Location = new System.Drawing.Point(5, 502);
            this.styleProperties2.Name = "styleProperties2";
            this.styleProperties2.Size = new System.Drawing.Size(284, 102);
            this.styleProperties2.Style = null;
            this.styleProperties2.TabIndex = 4;
            this.styleProperties2.Title = "Si la condition est vérifiée, appliquer ce style :";
            // 
            // styleProperties1
            // 
            this.styleProperties1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.styleProperties1.BackColor = System.Drawing.SystemColors.Control;
            this.styleProperties1.FontModifOkay = true;
            this.styleProperties1.Location = new System.Drawing.Point(5, 313);
            this.styleProperties1.Name = "styleProperties1";
            this.styleProperties1.Size = new System.Drawing.Size(284, 102);
            this.styleProperties1.Style = null;
            this.styleProperties1.TabIndex = 2;
            this.styleProperties1.Title = "Style && Couleurs";
            // 
            // conditionProperties1
            // 
            this.conditionProperties1.BackColor = System.Drawing.SystemColors.Control;
            this.conditionProperties1.Location = new System.Drawing.Point(5, 421);
            this.conditionProperties1.Name = "conditionProperties1";
            this.conditionProperties1.Size = new System.Drawing.Size(284, 75);
            this.conditionProperties1.TabIndex = 3;
            this.conditionProperties1.Title = "Condition de style";
            this.conditionProperties1.PropertiesChanged += new System.EventHandler(this.conditionProperties1_PropertiesChanged);
            // 
            // vGroupBoxComparative
            // 
            this.vGroupBoxComparative.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxComparative.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxComparative.Controls.Add(this.vCheckBoxEvolPerc);
            this.vGroupBoxComparative.Controls.Add(this.vCheckBoxEvolQty);
            this.vGroupBoxComparative.Controls.Add(this.vCheckBoxCompare);
            this.vGroupBoxComparative.Location = new System.Drawing.Point(5, 109);
            this.vGroupBoxComparative.Name = "vGroupBoxComparative";
            this.vGroupBoxComparative.Size = new System.Drawing.Size(284, 45);
            this.vGroupBoxComparative.TabIndex = 5;
            this.vGroupBoxComparative.TabStop = false;
            this.vGroupBoxComparative.Text = "Données comparatives";
            // 
            // vCheckBoxEvolPerc
            // 
            this.vCheckBoxEvolPerc.AutoSize = true;
            this.vCheckBoxEvolPerc.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxEvolPerc.ImageFromIconPack = null;
            this.vCheckBoxEvolPerc.Location = new System.Drawing.Point(209, 19);
            this.vCheckBoxEvolPerc.Name = "vCheckBoxEvolPerc";
            this.vCheckBoxEvolPerc.Size = new System.Drawing.Size(67, 17);
            this.vCheckBoxEvolPerc.TabIndex = 2;
            this.vCheckBoxEvolPerc.Text = "Evol. (%)";
            this.vCheckBoxEvolPerc.UseVisualStyleBackColor = true;
            this.vCheckBoxEvolPerc.CheckedChanged += new System.EventHandler(this.vCheckBoxEvolPerc_CheckedChanged);
            // 
            // vCheckBoxEvolQty
            // 
            this.vCheckBoxEvolQty.AutoSize = true;
            this.vCheckBoxEvolQty.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxEvolQty.ImageFromIconPack = null;
            this.vCheckBoxEvolQty.Location = new System.Drawing.Point(91, 19);
            this.vCheckBoxEvolQty.Name = "vCheckBoxEvolQty";
            this.vCheckBoxEvolQty.Size = new System.Drawing.Size(107, 17);
            this.vCheckBoxEvolQty.TabIndex = 1;
            this.vCheckBoxEvolQty.Text = "Evol. (Numéraire)";
            this.vCheckBoxEvolQty.UseVisualStyleBackColor = true;
            this.vCheckBoxEvolQty.CheckedChanged += new System.EventHandler(this.vCheckBoxEvolQty_CheckedChanged);
            // 
            // vCheckBoxCompare
            // 
            this.vCheckBoxCompare.AutoSize = true;
            this.vCheckBoxCompare.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCompare.ImageFromIconPack = null;
            this.vCheckBoxCompare.Location = new System.Drawing.Point(9, 19);
            this.vCheckBoxCompare.Name = "vCheckBoxCompare";
            this.vCheckBoxCompare.Size = new System.Drawing.Size(71, 17);
            this.vCheckBoxCompare.TabIndex = 0;
            this.vCheckBoxCompare.Text = "Comparer";
            this.vCheckBoxCompare.UseVisualStyleBackColor = true;
            this.vCheckBoxCompare.CheckedChanged += new System.EventHandler(this.vCheckBoxCompare_CheckedChanged);
            // 
            // vLabel6
            // 
            this.vLabel6.AutoSize = true;
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.Location = new System.Drawing.Point(7, 19);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(96, 13);
            this.vLabel6.TabIndex = 4;
            this.vLabel6.Text = "Type de données :";
            // 
            // avComboBoxEnum4
            // 
            this.avComboBoxEnum4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum4.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum4.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum4.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum4.DropDownWidth = 136;
            this.avComboBoxEnum4.Enumeration = "VReport.Constantes.DataRelevance";
            this.avComboBoxEnum4.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum4.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum4.FormattingEnabled = true;
            this.avComboBoxEnum4.Location = new System.Drawing.Point(127, 16);
            this.avComboBoxEnum4.Name = "avComboBoxEnum4";
            this.avComboBoxEnum4.Size = new System.Drawing.Size(149, 21);
            this.avComboBoxEnum4.TabIndex = 5;
            this.avComboBoxEnum4.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum4_SelectedIndexChanged);
            // 
            // avComboBoxEnum1
            // 
            this.avComboBoxEnum1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum1.DropDownWidth = 150;
            this.avComboBoxEnum1.Enumeration = "VReport.Constantes.VReportAgregatMode, VReport";
            this.avComboBoxEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.FormattingEnabled = true;
            this.avComboBoxEnum1.Location = new System.Drawing.Point(128, 42);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(148, 21);
            this.avComboBoxEnum1.TabIndex = 1;
            this.avComboBoxEnum1.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum1_SelectedIndexChanged);
            // 
            // avComboBoxEnumLibFormat
            // 
            this.avComboBoxEnumLibFormat.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumLibFormat.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumLibFormat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumLibFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumLibFormat.DropDownWidth = 208;
            this.avComboBoxEnumLibFormat.Enumeration = "VReport.Constantes.ReportLibFormat";
            this.avComboBoxEnumLibFormat.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumLibFormat.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumLibFormat.FormattingEnabled = true;
            this.avComboBoxEnumLibFormat.Location = new System.Drawing.Point(10, 59);
            this.avComboBoxEnumLibFormat.Name = "avComboBoxEnumLibFormat";
            this.avComboBoxEnumLibFormat.Size = new System.Drawing.Size(238, 21);
            this.avComboBoxEnumLibFormat.TabIndex = 3;
            this.avComboBoxEnumLibFormat.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnumLibFormat_SelectedIndexChanged);
            // 
            // avComboBoxEnum3
            // 
            this.avComboBoxEnum3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum3.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum3.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum3.DropDownWidth = 166;
            this.avComboBoxEnum3.Enumeration = "VReport.Constantes.TextTransformations, VReport";
            this.avComboBoxEnum3.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum3.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum3.FormattingEnabled = true;
            this.avComboBoxEnum3.Location = new System.Drawing.Point(114, 118);
            this.avComboBoxEnum3.Name = "avComboBoxEnum3";
            this.avComboBoxEnum3.Size = new System.Drawing.Size(164, 21);
            this.avComboBoxEnum3.TabIndex = 7;
            this.avComboBoxEnum3.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum3_SelectedIndexChanged);
            // 
            // avComboBoxEnum2
            // 
            this.avComboBoxEnum2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum2.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum2.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum2.DropDownWidth = 284;
            this.avComboBoxEnum2.Enumeration = "VReport.Constantes.ReportRelativeOp, VReport";
            this.avComboBoxEnum2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum2.FormattingEnabled = true;
            this.avComboBoxEnum2.Location = new System.Drawing.Point(114, 91);
            this.avComboBoxEnum2.Name = "avComboBoxEnum2";
            this.avComboBoxEnum2.Size = new System.Drawing.Size(164, 21);
            this.avComboBoxEnum2.TabIndex = 5;
            this.avComboBoxEnum2.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum2_SelectedIndexChanged);
            // 
            // ColumnProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBoxComparative);
            this.Controls.Add(this.conditionProperties1);
            this.Controls.Add(this.vGroupBox2);
            this.Controls.Add(this.styleProperties2);
            this.Controls.Add(this.styleProperties1);
            this.Controls.Add(this.vGroupBox3);
            this.Name = "ColumnProperties";
            this.Size = new System.Drawing.Size(295, 615);
            this.vGroupBox3.ResumeLayout(false);
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.vGroupBoxComparative.ResumeLayout(false);
            this.vGroupBoxComparative.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion Code généré par le Concepteur de composants

		#endregion Code généré par le Concepteur Windows Form
	}
}
