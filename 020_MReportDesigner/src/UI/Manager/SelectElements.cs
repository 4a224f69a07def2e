/*
 * Shows a chooser window listing the named elements of an element library and reports the one the
 * user double-clicks. The three-argument constructor stores the library, the UIDs already in use
 * and the row/column mode, and hands FillList to the list as its fill routine. FillList reads the
 * "appropriate only" checkbox on each fill, and toggling that box asks the list to rebuild, so the
 * filter follows the box. A double-click raises SelectedElement with the element stored in the
 * row's fifth module and then closes the window.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using ManagedReports.Elements;
using ManagedReports.Constantes;
using TemplateObjet;
using RepGestionBase;
using Listes;
using DalvaFen;
using ObnoTor;
using VegaControl;

namespace MReportDesigner.UI.Manager
{
	/// <summary>
	/// Description résumée de SelectElements.
	/// </summary>
	public class SelectElements : VForm
	{
		System.ComponentModel.IContainer components;
        private Listes.ListeAvecBouton bListView1;
        private Listes.BColumnHeader bColumnHeader2;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader3;
        private VegaControl.VPanel vPanel1;
        private VegaControl.VCheckBox vCheckBox1;
        private Listes.BColumnHeader bColumnHeader4;
        /// <summary>
        /// Chooses the placement mode used for filtering: true matches Row elements, false matches
        /// Column and Image elements.
        /// </summary>
        private bool _WantRow = false;
        private EMElementLibrary _CollectionToShow = null;
        /// <summary>
        /// UIDs of elements already placed; they are hidden only while the checkbox is checked.
        /// </summary>
        private List<string> _CollectionAdded = null;


        public delegate void SelectedElementEventHandler(SelectElements Source, EMElement SelectedElement);
		public event SelectedElementEventHandler SelectedElement; 

        /// <summary>
        /// The inverse of the checkbox: setting WantAll to true unchecks the box, so the
        /// appropriateness filter is off.
        /// </summary>
        public bool WantAll
        {
            set
            {
                this.vCheckBox1.Checked = !value;
            }
            get
            {
                return this.vCheckBox1.Checked == false;
            }
        }

		public SelectElements()
		{
			// Requis pour la prise en charge du Concepteur Windows Form
			InitializeComponent();
		}
        public SelectElements(EMElementLibrary Collection, List<String> AlreadyHave, bool WantRow)
		{
			InitializeComponent();

            // FillList reads the fields set below, so the collection and the added list must be
            // assigned before the list is filled.
            this.bListView1.ThreadStart = FillList;

            this._WantRow = WantRow;
            
            this._CollectionToShow = Collection;
            this._CollectionAdded = AlreadyHave;
        }

       
        /// <summary>
        /// Builds one row per element with a non-blank name, in the library's order, and adds it to
        /// Collect; Selected is left untouched.
        /// </summary>
        private void FillList(ref BListViewItem Selected, BListViewItemCollection Collect)
        {
            foreach (EMElement element in this._CollectionToShow)
            {

                if (element.Name.ToString().Trim() != "")
                {
                    // With the box checked, an element is skipped if its UID is already used or
                    // its mode is not appropriate. Appropriate means Null; Row when _WantRow is
                    // set; Column or Image otherwise. For example, with _WantRow false, a Row
                    // element is hidden.
                    if ((this.vCheckBox1.Checked)
                       && (
                            this._CollectionAdded.Contains(element.UID)
                            || !((element.PreferedUsing == EMElementUsingMode.Null)
                            || ((_WantRow) && (element.PreferedUsing == EMElementUsingMode.Row))
                            || (!_WantRow && ((element.PreferedUsing == EMElementUsingMode.Column) || (element.PreferedUsing == EMElementUsingMode.Image)))))
                        )
                        continue;

                    // Image elements never appear in row mode, even with the box unchecked.
                    if ((!_WantRow) || (_WantRow && (element.PreferedUsing != EMElementUsingMode.Image)))
                    {
                        // Four visible modules fill the Classe, Donnée, Abréviation and Légende
                        // columns; the fifth carries the element itself for the double-click
                        // handler.
                        BListViewItem ITem = new BListViewItem(new BListViewModule[] {
                                                                new BListViewModule("[" + TemplateObjet.EnumDescription.ReturnDescription(element.ElementClass) +"]"),
                                                                new BListViewModule(element.Name.ToString()),
                                                                new BListViewModule(element.Title.ToString()),
                                                                new BListViewModule(element.Legend.ToString()),
                                                                new BListViewModule(element) });
                        Collect.Add(ITem);
                    }
                }

            }
        }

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

		#region Code généré par le Concepteur Windows Form
		private void InitializeComponent()
		{
            this.bListView1 = new Listes.ListeAvecBouton();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader3 = new Listes.BColumnHeader();
            this.vPanel1 = new VegaControl.VPanel();
            this.vCheckBox1 = new VegaControl.VCheckBox();
            this.bColumnHeader4 = new Listes.BColumnHeader();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bListView1
            // 
            this.bListView1.AllowDrop = true;
            this.bListView1.AutorisationDeModification = false;
            this.bListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListView1.BCreer = null;
            this.bListView1.BModifier = null;
            this.bListView1.BSelect = null;
            this.bListView1.BSupprimer = null;
            this.bListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListView1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListView1.ColorGrille = System.Drawing.Color.LightGray;
            this.bListView1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.bListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListView1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.bListView1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListView1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader4,
            this.bColumnHeader2,
            this.bColumnHeader1,
            this.bColumnHeader3});
            this.bListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;

            this.bListView1.Location = new System.Drawing.Point(0, 0);
            this.bListView1.Name = "bListView1";
            this.bListView1.SelectNiveauTree = 0;
            this.bListView1.Size = new System.Drawing.Size(261, 259);
            this.bListView1.TabIndex = 0;
            this.bListView1.TailleHeader = 20;
            this.bListView1.Tailleligne = 18;
            this.bListView1.TailleSupHeader = 20;
            this.bListView1.Text = "bListView1";
            this.vToolTip.SetToolTip( this.bListView1, "");
            this.bListView1.TreeColumn = null;
            this.bListView1.TypeFormSaisie = "";
            this.bListView1.DoubleClick += new System.EventHandler(this.bListView1_DoubleClick);
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ImageIndex = 0;
            this.bColumnHeader2.ListView = this.bListView1;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Donnée";
            this.bColumnHeader2.Width = 160;
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.Upper;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListView1;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Abréviation";
            this.bColumnHeader1.Width = 80;
            // 
            // bColumnHeader3
            // 
            this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.ListView = this.bListView1;
            this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.Text = "Légende";
            this.bColumnHeader3.Width = 0;
            // 
            // vPanel1
            // 
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Controls.Add(this.vCheckBox1);
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vPanel1.Location = new System.Drawing.Point(0, 259);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(261, 22);
            this.vPanel1.TabIndex = 1;
            this.vToolTip.SetToolTip( this.vPanel1, "");
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.Checked = true;
            this.vCheckBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(3, 3);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(236, 16);
            this.vCheckBox1.TabIndex = 0;
            this.vCheckBox1.Text = "Ne montrer que les données appropriées.";
            this.vToolTip.SetToolTip(this.vCheckBox1, "Lorsque cette case est cochée, seules les données qui semblent cohérentes sont af" +
                    "fichées.");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // bColumnHeader4
            // 
            this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader4.IconPackImg = null;
            this.bColumnHeader4.ImageIndex = 1;
            this.bColumnHeader4.ListView = this.bListView1;
            this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.Text = "Classe";
            this.bColumnHeader4.Width = 90;
            // 
            // SelectElements
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(261, 281);
            this.Controls.Add(this.bListView1);
            this.Controls.Add(this.vPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(122, 170);
            this.Name = "SelectElements";
            this.ShowIcon = false;
            this.Text = "Boîtes à éléments";
            this.vToolTip.SetToolTip( this, "");
            this.vPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.bListView1.GeneListe();
        }

        private void bListView1_DoubleClick(object sender, EventArgs e)
        {
            // A negative Selected means no row is selected, so nothing is raised and the window
            // stays open.
            if (this.bListView1.Selected >= 0)
            {
                EMElement element = this.bListView1.Items[this.bListView1.Selected].data[4].donnee as EMElement;
                if (this.SelectedElement != null)
                    this.SelectedElement(this, element);

                // Subscribers are notified before the window closes.
                this.Close();
            }
        }

        
    }
}
