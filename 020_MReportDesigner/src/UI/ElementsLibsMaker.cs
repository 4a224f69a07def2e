/*
 * Edits a label query attached to an element, through a clone that is copied back only when the
 * data is written. Typing in the SQL box also runs a delayed preview. The host passes the element
 * and query to SetBrowseContext, which must run before the other overrides because they all read
 * Query. The preview waits 750 ms after the last keystroke, runs the SQL if it looks like a
 * SELECT, and lists each returned row.
 */
#pragma warning disable
using System; 
using System.ComponentModel;
using TemplateRecord;
using DalvaFen;
using RepGestionSQL;
using LienSGBDM;
using Listes;
using ObnoTor;
using LoadResources;
using ManagedReports.Elements;
using DesignProgress;
using VReport.Configuration;

namespace MReportDesigner.UI
{
	public class ElementsLibsMaker : RecordObjectControl
	{
		private VegaControl.VGroupBox vGroupBox1;
		private VegaControl.VLabel vLabel2;
		private VegaControl.VLabel vLabel1;
		private AvTextBox.AvTextBoxLangue vTextBox1;
		private AvTextBox.AvLangage avLangage1;
		private VegaControl.VTextBox vTextBox2;
		private VegaControl.VGroupBox vGroupBox2;
		private VegaControl.VGroupBox vGroupBox3;
		private Listes.BListView bListView1;
		private Listes.BColumnHeader bColumnHeader1;
		private VegaControl.VTimer vTimer1;
		private VegaControl.VLabel vLabel3;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ManagedReports.Elements.EMElement Element;
		/// <summary>
		/// Original query; Query is the working clone, and ContainHasBeenModified compares the two.
		/// </summary>
		private ManagedReports.Elements.EMSQLQuery BaseQuery;
		private ManagedReports.Elements.EMSQLQuery Query;
		/// <summary>
		/// Preview deadline, pushed forward by each text change and polled by the timer.
		/// </summary>
		private DateTime _ComputeTestAt = DateTime.Now;

	
		public ElementsLibsMaker()
		{
			InitializeComponent();
		}

		#region Management of states
		protected override void OnOpeningUpdate()
		{
			base.OnOpeningUpdate();
			// Splitting on both characters turns a CR LF pair into an extra empty line, so
			// "a\r\nb" becomes "a", "", "b".
			vTextBox2.Lines = Query.SQLQuery.Split('\n', '\r');
		}
		#endregion

		#region Methodes public
		public override void SetBrowseContext(object Data)
		{
			base.SetBrowseContext(Data);
			// Data must be an object[] holding the element at index 0 and the query at index 1. A
			// null query means creation, so both sides start as new empty queries.
			Element = (Data as object[])[0] as EMElement;
			BaseQuery = (Data as object[])[1] as EMSQLQuery;
			if(BaseQuery != null)
				Query = BaseQuery.Clone() as EMSQLQuery;
			else
			{
				Query = new EMSQLQuery();
				BaseQuery = new EMSQLQuery();
			}

			// The name editor is bound to the clone's name, so name edits land directly in Query.
			vTextBox1.LangElement = Query.Name;
		}

		protected override string GetTitleOnCreate()
		{
			return LoadPack.Translate("Nouvelle requête de libellé");
		}

		protected override string GetTitleOnUpdate()
		{
			return LoadPack.Translate("Mise à jour de requête de libellé");
		}

		protected override bool CheckData()
		{
			bool bResult = base.CheckData();
			// Both checks always run, so both empty fields are flagged at once.
			if(Query.Name.ToString().Trim() == "")
			{
			    new VCtrlHotSpot(vTextBox1, 150994945); 
				bResult = false;
			}
			if(Query.SQLQuery.Trim() == "")
			{
			    new VCtrlHotSpot(vTextBox2, 150994945);
				bResult = false;
			}
			return bResult;
		}

		protected override void PrepareData()
		{
			base.PrepareData();
			// Each line is prefixed with "\n" and the first character is then dropped: "SELECT a",
			// "FROM t" gives "SELECT a\nFROM t". With no lines the result stays "".
			Query.SQLQuery = "";
			foreach(string sLine in vTextBox2.Lines)
				Query.SQLQuery += "\n" + sLine;
			if(Query.SQLQuery.Length > 0)
				Query.SQLQuery = Query.SQLQuery.Substring(1);
		}

		protected override void WritingData(DesignProgress.Traitment WritingTraitment, object Data)
		{
			// Copies into the object received from the context, so its holders see the edits. The
			// name is cloned so later changes to Query do not alter it.
			BaseQuery.SQLQuery = Query.SQLQuery;
			BaseQuery.Name = Query.Name.Clone() as LocalizableString;

			// In update, the received query was changed in place above.
			if(this.IsInCreation)
				Element.AddLibQuery(BaseQuery);
		}

		public override bool ContainHasBeenModified()
		{
			if(!Query.IsSame(BaseQuery))
				return true;
			return base.ContainHasBeenModified();
		}
		#endregion

		#region Méthodes privées
		private void ComputeTest()
		{
			bListView1.Items.Clear();
			string sFilter = "";
			// The test ignores case, and "from" may appear anywhere in the text. sFilter is empty,
			// so the SQL runs as typed.
			if(vTextBox2.Text.ToLower().StartsWith("select ") && vTextBox2.Text.ToLower().Contains("from"))
			{
				SQLReader Sql = new SQLReader(vTextBox2.Text + sFilter);
				Sql.DatasReady += new SQLReader.DataReadyEventHandler(TestLibs_DatasReady);
				Sql.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(TestLibs_TraitmentComplete);
				Sql.QuietTime = 1000;
				Sql.BeginExecute((System.Windows.Forms.Form)this.GetWindow(), new object[0]);
			}
		}
		#endregion

		#region Gestion des événements
		private void TestLibs_TraitmentComplete(Traitment Source,System.Exception Error, ref bool ExceptionHandled)
		{
			// Execution errors are swallowed, so half-typed SQL only leaves the preview empty or
			// partial.
			ExceptionHandled = true;
		}

		private void TestLibs_DatasReady(SQLReader Reader, SQLReaderResult SqlDataResult)
		{
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				// Adds one list item per row read.
				bListView1.Items.Add(new BListViewItem(ElementParameter.GetLibFromQueryResults(SqlDataResult.DataReader, 2)));
			}
		}

		private void vTimer1_Tick(object sender, System.EventArgs e)
		{
			// Ticks do nothing until the deadline passes. The preview then runs once and the timer
			// stops until the next keystroke restarts it.
			if(_ComputeTestAt < DateTime.Now)
			{
				ComputeTest();
				(sender as VegaControl.VTimer).Stop();
			}
		}

		private void vTextBox2_TextChanged(object sender, System.EventArgs e)
		{
			// Typing at t and again at t+300 ms moves the deadline to t+1050 ms.
			_ComputeTestAt = DateTime.Now.AddMilliseconds(750);
			vTimer1.Start();
		}
		#endregion

		#region code généré par le Concepteur de composants
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementsLibsMaker));
			this.vGroupBox1 = new VegaControl.VGroupBox();
			this.vLabel2 = new VegaControl.VLabel();
			this.vLabel1 = new VegaControl.VLabel();
			this.vTextBox1 = new AvTextBox.AvTextBoxLangue();
			this.avLangage1 = new AvTextBox.AvLangage();
			this.vTextBox2 = new VegaControl.VTextBox();
			this.vGroupBox2 = new VegaControl.VGroupBox();
			this.vLabel3 = new VegaControl.VLabel();
			this.vGroupBox3 = new VegaControl.VGroupBox();
			this.bListView1 = new Listes.BListView();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.vTimer1 = new VegaControl.VTimer();
			this.vGroupBox1.SuspendLayout();
			this.vGroupBox2.SuspendLayout();
			this.vGroupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// vGroupBox1
			// 
			this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.vLabel2);
			this.vGroupBox1.Controls.Add(this.vLabel1);
			this.vGroupBox1.Controls.Add(this.vTextBox1);
			this.vGroupBox1.Controls.Add(this.avLangage1);
			this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(337, 102);
			this.vGroupBox1.TabIndex = 0;
			this.vGroupBox1.TabStop = false;
			this.vGroupBox1.Text = "Nom de la requête";
			// 
			// vLabel2
			// 
			this.vLabel2.AutoSize = true;
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(6, 54);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(134, 13);
			this.vLabel2.TabIndex = 2;
			this.vLabel2.Text = "&Désignation de la requête :";
			// 
			// vLabel1
			// 
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(6, 19);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(179, 21);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "Choisissez la &langue à configurer :";
			this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// vTextBox1
			// 
			this.vTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBox1.ForceColor = false;
			this.vTextBox1.LangageSelector = this.avLangage1;
			this.vTextBox1.LangElement = ((LoadResources.LocalizableString)(resources.GetObject("vTextBox1.LangElement")));
			this.vTextBox1.Location = new System.Drawing.Point(9, 71);
			this.vTextBox1.Name = "vTextBox1";
			this.vTextBox1.Size = new System.Drawing.Size(322, 20);
			this.vTextBox1.TabIndex = 3;
			// 
			// avLangage1
			// 
			this.avLangage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avLangage1.BackColor = System.Drawing.SystemColors.Control;
			this.avLangage1.Location = new System.Drawing.Point(187, 19);
			this.avLangage1.MaximumSize = new System.Drawing.Size(4000, 21);
			this.avLangage1.MinimumSize = new System.Drawing.Size(100, 21);
			this.avLangage1.Name = "avLangage1";
			this.avLangage1.Size = new System.Drawing.Size(144, 21);
			this.avLangage1.TabIndex = 1;
			this.avLangage1.TypeList = AvTextBox.AvLangage.AvLangageType.Available;
			// 
			// vTextBox2
			// 
			this.vTextBox2.AcceptsReturn = true;
			this.vTextBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBox2.ForceColor = false;
			this.vTextBox2.Location = new System.Drawing.Point(9, 32);
			this.vTextBox2.Multiline = true;
			this.vTextBox2.Name = "vTextBox2";
			this.vTextBox2.Size = new System.Drawing.Size(322, 70);
			this.vTextBox2.TabIndex = 1;
			this.vTextBox2.TextChanged += new System.EventHandler(this.vTextBox2_TextChanged);
			// 
			// vGroupBox2
			// 
			this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox2.Controls.Add(this.vLabel3);
			this.vGroupBox2.Controls.Add(this.vTextBox2);
			this.vGroupBox2.Location = new System.Drawing.Point(0, 108);
			this.vGroupBox2.Name = "vGroupBox2";
			this.vGroupBox2.Size = new System.Drawing.Size(337, 108);
			this.vGroupBox2.TabIndex = 1;
			this.vGroupBox2.TabStop = false;
			this.vGroupBox2.Text = "Requête SQL";
			// 
			// vLabel3
			// 
			this.vLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(6, 16);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(325, 13);
			this.vLabel3.TabIndex = 0;
			this.vLabel3.Text = "&SELECT <no_interne>, <objet de tri>, <libellé>, [<libellés>]";
			// 
			// vGroupBox3
			// 
			this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox3.Controls.Add(this.bListView1);
			this.vGroupBox3.Location = new System.Drawing.Point(0, 222);
			this.vGroupBox3.Name = "vGroupBox3";
			this.vGroupBox3.Size = new System.Drawing.Size(337, 118);
			this.vGroupBox3.TabIndex = 2;
			this.vGroupBox3.TabStop = false;
			this.vGroupBox3.Text = "&Exemple de présentation, selon votre requête";
			// 
			// bListView1
			// 
			this.bListView1.AllowDrop = true;
			this.bListView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.bListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListView1.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListView1.ColorGrille = System.Drawing.Color.LightGray;
			this.bListView1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
			this.bListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListView1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
			this.bListView1.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListView1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1});
			this.bListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListView1.Location = new System.Drawing.Point(6, 19);
			this.bListView1.Name = "bListView1";
			this.bListView1.Size = new System.Drawing.Size(325, 93);
			this.bListView1.TabIndex = 0;
			this.bListView1.TailleHeader = 20;
			this.bListView1.Tailleligne = 18;
			this.bListView1.Text = "bListViewExamples";
			this.bListView1.TreeColumn = null;
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.FirstCap;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ListView = this.bListView1;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.PosIndex = 0;
			this.bColumnHeader1.Text = "Libellé trouvé";
			this.bColumnHeader1.Width = 200;
			// 
			// vTimer1
			// 
			this.vTimer1.Tick += new System.EventHandler(this.vTimer1_Tick);
			// 
			// ElementsLibsMaker
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.vGroupBox3);
			this.Controls.Add(this.vGroupBox2);
			this.Controls.Add(this.vGroupBox1);
			this.MinimumSize = new System.Drawing.Size(337, 246);
			this.Name = "ElementsLibsMaker";
			this.Size = new System.Drawing.Size(337, 340);
			this.vGroupBox1.ResumeLayout(false);
			this.vGroupBox1.PerformLayout();
			this.vGroupBox2.ResumeLayout(false);
			this.vGroupBox2.PerformLayout();
			this.vGroupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
