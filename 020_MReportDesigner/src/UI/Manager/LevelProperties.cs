/*
 * Edits the settings of one report level in a property panel. The constructor copies the level's
 * normal and conditional styles, style and display conditions, text transformation, label format,
 * label query, result limit and page-break flag into child controls. Each change handler wired
 * below only calls OnChange. CheckApply compares each control with the level, writes the value
 * back only when Apply is true, and combines ReportNeeds flags so the caller learns whether a
 * refresh or a recompute is needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using ManagedReports.Elements;
using ManagedReports.Params;
using static MReportDesigner.UI.Manager.ReportConfig;
using LoadResources;
using VegaControl;

namespace MReportDesigner.UI.Manager
{
	public class LevelProperties : ElementPropertyGrid
	{
		/// <summary>
		/// Stays null when the panel is built without a level: the main group box is then disabled
		/// and CheckApply returns only the child panels' results.
		/// </summary>
		private EMEditionLevel _Level=null;
		private System.ComponentModel.IContainer components;
		private VegaControl.VComboBox vComboBoxLib;
		private VegaControl.VLabel vLabel1;
		private VegaControl.VGroupBox vGroupBox3;
		private StyleProperties styleProperties1;
		private VegaControl.VCheckBox vCheckBox2;
		private ConditionProperties conditionProperties1;
		private StyleProperties styleProperties2;
		private ConditionProperties conditionProperties2;
		private VegaControl.VGroupBox vGroupBoxLimit;
		private VegaControl.VLabel vLabel2;
		private VegaControl.VNumericUpDown vNumericUpDown1;
		private VegaControl.VLabel vLabel5;
		private VegaControl.AvComboBoxEnum avComboBoxEnum3;
		private AvComboBoxEnum avComboBoxEnumLibFormat;
		private VButton vButtonMore;

		public LevelProperties()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The two style panels get their PropertiesChanged handlers here, after
		/// InitializeComponent, which wires only the condition panels and the plain controls.
		/// </summary>
		public LevelProperties(EMElementLibrary ElementsCollection, EMEdition Edition, EMEditionLevel Level) : base(ElementsCollection)
		{
			InitializeComponent();
			
			this.styleProperties1.PropertiesChanged += new EventHandler(this.styleProperties_PropertiesChanged);
			this.styleProperties2.PropertiesChanged += new EventHandler(this.styleProperties2_PropertiesChanged);

			this._Level=Level;
			if (_Level!=null) 
			{
				this.styleProperties1.Style=this._Level.NormalStyle;
				this.styleProperties2.Style=this._Level.StyleOnCondition;

				this.conditionProperties1.PublishDatas(Edition, _Level.StyleCondition);
				this.conditionProperties2.PublishDatas(Edition, _Level.ShowCondition);

				this.Text=LoadPack.StringFormat("Propriétés du niveau «{0}»", new object[]{ _Level.GetTitle().ToString() });

				this.vNumericUpDown1.ValueInt=this._Level.LimitResults;
				
				// Without a template element no filter is applied, so the whole
				// TextTransformations list stays selectable.
				if (_Level.TemplateElement!=null)
					avComboBoxEnum3.Filter((object[])ElementParameter.GetCompatibleTextTransformations(_Level.TemplateElement.Type, false));
				avComboBoxEnum3.SelectedItem=_Level.TTransform;

				// QRCode elements, and levels without a template element, keep the unfiltered
				// ReportLibFormat list; every other element type passes BarCode and FlatText to
				// the filter.
				if (_Level.TemplateElement!=null && _Level.TemplateElement.Type != ElementFieldType.QRCode) {
					avComboBoxEnumLibFormat.Filter(ReportLibFormat.BarCode, ReportLibFormat.FlatText);
				}
				avComboBoxEnumLibFormat.SelectedItem=_Level.LibFormat;

				this.vComboBoxLib.Items.Clear();

				// The label query list is filled only for Database template elements with at least
				// one SQLGetRowLibs query. Example: queries A, B, C where B's UID equals
				// UID_LibRetriever gives SelectedIndex 1; with no match nothing is selected, and
				// CheckApply skips the field.
				if (_Level.TemplateElement != null && _Level.TemplateElement.Type == ElementFieldType.Database) 
				{
					if (_Level.TemplateElement != null && _Level.TemplateElement.SQLGetRowLibs != null && _Level.TemplateElement.SQLGetRowLibs.Length > 0) 
					{
						int i = 0;

						foreach (EMSQLQuery QueryBase in _Level.TemplateElement.SQLGetRowLibs) 
						{
							this.vComboBoxLib.Items.Add(QueryBase);

							if (QueryBase.UID == _Level.UID_LibRetriever) 
							{
								this.vComboBoxLib.SelectedIndex = i;
							}

							i++;
						}

						this.vComboBoxLib.Enabled = true;
					}
					else 
					{
						this.vComboBoxLib.Enabled = false;
					}
				}
				else 
				{
					this.vComboBoxLib.Enabled = false;
				}

				this.vCheckBox2.Checked=_Level.BreakPage;
				
				this.vGroupBox3.Enabled=true;
				this.styleProperties1.Enabled=true;
			}
			else 
			{
				// Only the main group box and the first style panel are reset here; the other
				// panels keep their designer defaults.
				this.vGroupBox3.Enabled=false;
				this.styleProperties1.Style=null;
			}
		}
		/// <summary>
		/// These handlers only forward to OnChange, so the host is told something changed; values
		/// reach the level only through CheckApply.
		/// </summary>
		private void styleProperties2_PropertiesChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void styleProperties_PropertiesChanged(object sender, EventArgs args)
		{
			OnChange();
		}

		/// <summary>
		/// With Apply false this is a dry run that reports what would change without touching the
		/// level. The child panels are checked before the null test, so their flags count even when
		/// there is no level.
		/// </summary>
		public override ReportNeeds CheckApply(bool Apply)
		{
			ReportNeeds Retour=base.CheckApply (Apply);

			Retour|=this.styleProperties1.CheckApply(Apply);
			Retour|=this.styleProperties2.CheckApply(Apply);
			Retour|=this.conditionProperties1.CheckApply(Apply);
			Retour|=this.conditionProperties2.CheckApply(Apply);

			if (_Level == null) 
				return(Retour);

			TextTransformations sel = (TextTransformations)this.avComboBoxEnum3.SelectedItem;

			if(_Level.TTransform != sel)
			{
				if(Apply) {_Level.TTransform = (TextTransformations)this.avComboBoxEnum3.SelectedItem;}
				Retour|=ReportNeeds.NeedRefresh;
			}

			ReportLibFormat rlf = (ReportLibFormat)avComboBoxEnumLibFormat.SelectedItem;
			if(_Level.LibFormat != rlf)
			{
				if(Apply) {_Level.LibFormat = rlf;}
				Retour|=ReportNeeds.NeedRefresh;
			}

			// Only a label query change asks for NeedRecompute; every other field here asks for
			// NeedRefresh. A disabled list or an empty selection leaves UID_LibRetriever as it is.
			if(this.vComboBoxLib.Enabled && this.vComboBoxLib.SelectedItem != null && this._Level.UID_LibRetriever != (vComboBoxLib.SelectedItem as EMSQLQuery).UID)
			{
				if(Apply) {_Level.UID_LibRetriever = (vComboBoxLib.SelectedItem as EMSQLQuery).UID;}
				Retour|=ReportNeeds.NeedRecompute;
			}

			// The spinner's Maximum is set to 1,000,000 in InitializeComponent, which caps the
			// limit that can be stored.
			if(this.vNumericUpDown1.ValueInt != this._Level.LimitResults)
			{
				if(Apply) {_Level.LimitResults = this.vNumericUpDown1.ValueInt;}
				Retour|=ReportNeeds.NeedRefresh;
			}

			if(this.vCheckBox2.Checked != this._Level.BreakPage)
			{
				if(Apply) {_Level.BreakPage = this.vCheckBox2.Checked;}
				Retour|=ReportNeeds.NeedRefresh;
			}


			return(Retour);
		}

		private void vComboBoxLib_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void vCheckBox2_CheckedChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void conditionProperties2_PropertiesChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void conditionProperties1_PropertiesChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void vNumericUpDown1_ValueChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		private void vCheckBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			OnChange();
		}

		private void avComboBoxEnum3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnChange();
		}

		private void avComboBoxEnumLibFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnChange();
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Disposes the designer component container before the base control releases its own
		/// resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.vComboBoxLib = new VegaControl.VComboBox();
			this.vLabel1 = new VegaControl.VLabel();
			this.vGroupBox3 = new VegaControl.VGroupBox();
			this.vButtonMore = new VegaControl.VButton();
			this.avComboBoxEnumLibFormat = new VegaControl.AvComboBoxEnum();
			this.vLabel5 = new VegaControl.VLabel();
			this.avComboBoxEnum3 = new VegaControl.AvComboBoxEnum();
			this.vCheckBox2 = new VegaControl.VCheckBox();
			this.styleProperties1 = new StyleProperties();
			this.conditionProperties1 = new ConditionProperties();
			this.styleProperties2 = new StyleProperties();
			this.conditionProperties2 = new ConditionProperties();
			this.vGroupBoxLimit = new VegaControl.VGroupBox();
			this.vLabel2 = new VegaControl.VLabel();
			this.vNumericUpDown1 = new VegaControl.VNumericUpDown();
			this.vGroupBox3.SuspendLayout();
			this.vGroupBoxLimit.SuspendLayout();
			this.SuspendLayout();
			// 
			// vComboBoxLib
			// 
			this.vComboBoxLib.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.vComboBoxLib.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.vComboBoxLib.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.vComboBoxLib.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.vComboBoxLib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.vComboBoxLib.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxLib.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxLib.FormattingEnabled = true;
			this.vComboBoxLib.Location = new System.Drawing.Point(9, 39);
			this.vComboBoxLib.Name = "vComboBoxLib";
			this.vComboBoxLib.Size = new System.Drawing.Size(269, 21);
			this.vComboBoxLib.TabIndex = 0;
			this.vComboBoxLib.SelectedIndexChanged += new System.EventHandler(this.vComboBoxLib_SelectedIndexChanged);
			// 
			// vLabel1
			// 
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(6, 23);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(116, 13);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "&Données d\'affichage :";
			// 
			// vGroupBox3
			// 
			this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox3.Controls.Add(this.vButtonMore);
			this.vGroupBox3.Controls.Add(this.avComboBoxEnumLibFormat);
			this.vGroupBox3.Controls.Add(this.vLabel5);
			this.vGroupBox3.Controls.Add(this.avComboBoxEnum3);
			this.vGroupBox3.Controls.Add(this.vCheckBox2);
			this.vGroupBox3.Controls.Add(this.vComboBoxLib);
			this.vGroupBox3.Controls.Add(this.vLabel1);
			this.vGroupBox3.Location = new System.Drawing.Point(5, 3);
			this.vGroupBox3.Name = "vGroupBox3";
			this.vGroupBox3.Size = new System.Drawing.Size(284, 124);
			this.vGroupBox3.TabIndex = 1;
			this.vGroupBox3.TabStop = false;
			this.vGroupBox3.Text = "Données complémentaires";
			// 
			// vButtonMore
			// 
			this.vButtonMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.vButtonMore.Enabled = false;
			this.vButtonMore.IconSize = 32;
			this.vButtonMore.ImageFromIconPack = null;
			this.vButtonMore.Location = new System.Drawing.Point(255, 65);
			this.vButtonMore.MultiLineLabel = true;
			this.vButtonMore.Name = "vButtonMore";
			this.vButtonMore.Size = new System.Drawing.Size(24, 23);
			this.vButtonMore.TabIndex = 9;
			this.vButtonMore.Text = "+";
			this.vButtonMore.UseVisualStyleBackColor = true;
			// 
			// avComboBoxEnumLibFormat
			// 
			this.avComboBoxEnumLibFormat.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.avComboBoxEnumLibFormat.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avComboBoxEnumLibFormat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avComboBoxEnumLibFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avComboBoxEnumLibFormat.DropDownWidth = 208;
			this.avComboBoxEnumLibFormat.Enumeration = "VReport.Constantes.ReportLibFormat";
			this.avComboBoxEnumLibFormat.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumLibFormat.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnumLibFormat.FormattingEnabled = true;
			this.avComboBoxEnumLibFormat.Location = new System.Drawing.Point(9, 66);
			this.avComboBoxEnumLibFormat.Name = "avComboBoxEnumLibFormat";
			this.avComboBoxEnumLibFormat.Size = new System.Drawing.Size(240, 21);
			this.avComboBoxEnumLibFormat.TabIndex = 1;
			this.avComboBoxEnumLibFormat.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnumLibFormat_SelectedIndexChanged);
			// 
			// vLabel5
			// 
			this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel5.Location = new System.Drawing.Point(9, 92);
			this.vLabel5.Name = "vLabel5";
			this.vLabel5.Size = new System.Drawing.Size(99, 29);
			this.vLabel5.TabIndex = 2;
			this.vLabel5.Text = "Présentation des données :";
			// 
			// avComboBoxEnum3
			// 
			this.avComboBoxEnum3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.avComboBoxEnum3.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.avComboBoxEnum3.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avComboBoxEnum3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avComboBoxEnum3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avComboBoxEnum3.DropDownWidth = 166;
			this.avComboBoxEnum3.Enumeration = "VReport.Constantes.TextTransformations, VReport";
			this.avComboBoxEnum3.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnum3.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avComboBoxEnum3.FormattingEnabled = true;
			this.avComboBoxEnum3.Location = new System.Drawing.Point(114, 96);
			this.avComboBoxEnum3.Name = "avComboBoxEnum3";
			this.avComboBoxEnum3.Size = new System.Drawing.Size(164, 21);
			this.avComboBoxEnum3.TabIndex = 3;
			this.avComboBoxEnum3.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum3_SelectedIndexChanged);
			// 
			// vCheckBox2
			// 
			this.vCheckBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.vCheckBox2.AutoSize = true;
			this.vCheckBox2.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBox2.ImageFromIconPack = null;
			this.vCheckBox2.Location = new System.Drawing.Point(181, 16);
			this.vCheckBox2.Name = "vCheckBox2";
			this.vCheckBox2.Size = new System.Drawing.Size(90, 17);
			this.vCheckBox2.TabIndex = 4;
			this.vCheckBox2.Text = "Saut de page";
			this.vCheckBox2.UseVisualStyleBackColor = true;
			this.vCheckBox2.CheckedChanged += new System.EventHandler(this.vCheckBox2_CheckedChanged);
			// 
			// styleProperties1
			// 
			this.styleProperties1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.styleProperties1.BackColor = System.Drawing.SystemColors.Control;
			this.styleProperties1.FontModifOkay = false;
			this.styleProperties1.Location = new System.Drawing.Point(6, 269);
			this.styleProperties1.Name = "styleProperties1";
			this.styleProperties1.Size = new System.Drawing.Size(284, 102);
			this.styleProperties1.Style = null;
			this.styleProperties1.TabIndex = 3;
			this.styleProperties1.Title = "Style && Couleurs";
			// 
			// conditionProperties1
			// 
			this.conditionProperties1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.conditionProperties1.BackColor = System.Drawing.SystemColors.Control;
			this.conditionProperties1.Location = new System.Drawing.Point(6, 377);
			this.conditionProperties1.Name = "conditionProperties1";
			this.conditionProperties1.Size = new System.Drawing.Size(284, 78);
			this.conditionProperties1.TabIndex = 4;
			this.conditionProperties1.Title = "Condition de style";
			this.conditionProperties1.PropertiesChanged += new System.EventHandler(this.conditionProperties1_PropertiesChanged);
			// 
			// styleProperties2
			// 
			this.styleProperties2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.styleProperties2.BackColor = System.Drawing.SystemColors.Control;
			this.styleProperties2.FontModifOkay = false;
			this.styleProperties2.Location = new System.Drawing.Point(5, 461);
			this.styleProperties2.Name = "styleProperties2";
			this.styleProperties2.Size = new System.Drawing.Size(286, 104);
			this.styleProperties2.Style = null;
			this.styleProperties2.TabIndex = 5;
			this.styleProperties2.Title = "Si la condition est vérifiée, appliquer ce style :";
			// 
			// conditionProperties2
			// 
			this.conditionProperties2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.conditionProperties2.BackColor = System.Drawing.SystemColors.Control;
			this.conditionProperties2.Location = new System.Drawing.Point(5, 133);
			this.conditionProperties2.Name = "conditionProperties2";
			this.conditionProperties2.Size = new System.Drawing.Size(284, 76);
			this.conditionProperties2.TabIndex = 1;
			this.conditionProperties2.Title = "Condition d\'affichage";
			this.conditionProperties2.PropertiesChanged += new System.EventHandler(this.conditionProperties2_PropertiesChanged);
			// 
			// vGroupBoxLimit
			// 
			this.vGroupBoxLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.vGroupBoxLimit.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxLimit.Controls.Add(this.vLabel2);
			this.vGroupBoxLimit.Controls.Add(this.vNumericUpDown1);
			this.vGroupBoxLimit.Location = new System.Drawing.Point(6, 215);
			this.vGroupBoxLimit.Name = "vGroupBoxLimit";
			this.vGroupBoxLimit.Size = new System.Drawing.Size(284, 48);
			this.vGroupBoxLimit.TabIndex = 2;
			this.vGroupBoxLimit.TabStop = false;
			this.vGroupBoxLimit.Text = "Limite de résultats";
			// 
			// vLabel2
			// 
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(6, 22);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(167, 15);
			this.vLabel2.TabIndex = 1;
			this.vLabel2.Text = "Limiter le nombre de résultats :";
			// 
			// vNumericUpDown1
			// 
			this.vNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDown1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDown1.Location = new System.Drawing.Point(179, 19);
			this.vNumericUpDown1.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.vNumericUpDown1.Name = "vNumericUpDown1";
			this.vNumericUpDown1.Size = new System.Drawing.Size(99, 21);
			this.vNumericUpDown1.TabIndex = 0;
			this.vNumericUpDown1.ValueChanged += new System.EventHandler(this.vNumericUpDown1_ValueChanged);
			// 
			// LevelProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vGroupBoxLimit);
			this.Controls.Add(this.conditionProperties2);
			this.Controls.Add(this.styleProperties2);
			this.Controls.Add(this.conditionProperties1);
			this.Controls.Add(this.styleProperties1);
			this.Controls.Add(this.vGroupBox3);
			this.Name = "LevelProperties";
			this.Size = new System.Drawing.Size(295, 569);
			this.vGroupBox3.ResumeLayout(false);
			this.vGroupBox3.PerformLayout();
			this.vGroupBoxLimit.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
