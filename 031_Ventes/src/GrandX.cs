using ObnoTor;
using Browse;
using DesignProgress;
using LienSGBDM;
using Listes;
using LoadResources;
using evroBex;
using DalvaFen;
using RepGestionBase;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TemplateObjet.ParamsControl;
using VegaControl;
using VegaControl.Templates;

namespace Ventes
{
	/// <summary>
	/// Shows ticket and invoice grand totals in seven tabs: per ticket, daily, monthly and per
	/// fiscal year. Each tab is filtered by workstation number and by a range of closing dates.
	/// </summary>
	public class GrandX : VForm
	{
		private IContainer components;

		private VButtonTemplate vButtonTemplate1;

		private VTabControl vTabControl1;

		private VTabPage vGTicket;

		private VTabPage vGTotal;

		private VTabPage vGMois;

		private VTabPage vGAnnee;

		private VTabPage vGTotalFac;

		private VTabPage vGMoisFac;

		private VTabPage vGAnneeFac;

		private VLabel vLabel1;

		private VNumericUpDown vNumericUpDown1;

		private VLabel vLabel2;

		private AvDate avDate1;

		private AvDate avDate2;

		private VLabel vLabel3;

		private Browse.Browse bGT;

		private Browse.Browse bGJ;

		private Browse.Browse bGM;

		private Browse.Browse bGE;

		private Browse.Browse bGJF;

		private Browse.Browse bGMF;

		private Browse.Browse bGEF;

		private BrowseColumnHeader bGTCodeTicket;

		private BrowseColumnHeader bGTCode;

		private BrowseColumnHeader bGTGt;

		private BrowseColumnHeader bGTGtp;

		private BrowseColumnHeader bGTheurecloture;

		private BrowseColumnHeader bGTMontantpartaux;

		private BrowseColumnHeader bGTGtr;

		private BrowseColumnHeader bGJCode;

		private BrowseColumnHeader bGJGt;

		private BrowseColumnHeader bGJGtp;

		private BrowseColumnHeader bGJheurecloture;

		private BrowseColumnHeader bGJMontantpartaux;

		private BrowseColumnHeader bGJGtr;

		private BrowseColumnHeader bGMCode;

		private BrowseColumnHeader bGMGt;

		private BrowseColumnHeader bGMGtp;

		private BrowseColumnHeader bGMheurecloture;

		private BrowseColumnHeader bGMMontantpartaux;

		private BrowseColumnHeader bGMGtr;

		private BrowseColumnHeader bGECode;

		private BrowseColumnHeader bGEGt;

		private BrowseColumnHeader bGEGtp;

		private BrowseColumnHeader bGEheurecloture;

		private BrowseColumnHeader bGEMontantpartaux;

		private BrowseColumnHeader bGEGtr;

		private VButton vButton1;

		private SaveFileDialog saveFileDialog1;

		private BrowseColumnHeader bGEFCode;

		private BrowseColumnHeader bGEFGt;

		private BrowseColumnHeader bGEFGtp;

		private BrowseColumnHeader bGEFheurecloture;

		private BrowseColumnHeader bGEFMontantpartaux;

		private BrowseColumnHeader bGEFGtr;

		private BrowseColumnHeader bGMFCode;

		private BrowseColumnHeader bGMFGt;

		private BrowseColumnHeader bGMFGtp;

		private BrowseColumnHeader bGMFheurecloture;

		private BrowseColumnHeader bGMFMontantpartaux;

		private BrowseColumnHeader bGMFGtr;

		private BrowseColumnHeader bGJFCode;

		private BrowseColumnHeader bGJFGt;

		private BrowseColumnHeader bGJFGtp;

		private BrowseColumnHeader bGJFheurecloture;

		private BrowseColumnHeader bGJFMontantpartaux;

		private BrowseColumnHeader bGJFGtr;

		public GrandX()
		{
			InitializeComponent();
			((BColumnHeader)bGTCode).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGTCode).procStyle = (IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader) => Signature.FormatNF525DocumentTicket((long)Reader[0]);
			((BColumnHeader)bGTCodeTicket).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGTCodeTicket).procStyle = (IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader) => Signature.FormatNF525DocumentTicket((long)Reader[0]);
			new AvSaisie.Lieur.LieurDebit(bGT, ((BColumnHeader)bGTCodeTicket).Index, true);
			((BColumnHeader)bGTMontantpartaux).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGTMontantpartaux).procStyle = PTransformMontantpartaux;
			((BColumnHeader)bGJMontantpartaux).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGJMontantpartaux).procStyle = PTransformMontantpartaux;
			((BColumnHeader)bGMMontantpartaux).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGMMontantpartaux).procStyle = PTransformMontantpartaux;
			((BColumnHeader)bGEMontantpartaux).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGEMontantpartaux).procStyle = PTransformMontantpartaux;
			((BColumnHeader)bGJFMontantpartaux).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGJFMontantpartaux).procStyle = PTransformMontantpartaux;
			((BColumnHeader)bGMFMontantpartaux).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGMFMontantpartaux).procStyle = PTransformMontantpartaux;
			((BColumnHeader)bGEFMontantpartaux).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGEFMontantpartaux).procStyle = PTransformMontantpartaux;
		}

		/// <summary>
		/// Renders a per-rate amount string stored as "rate:amount" pairs joined by '|'. An empty
		/// string gives an empty cell. Every pair must have both parts as numbers, or the
		/// conversion throws.
		/// </summary>
		private string PTransformMontantpartaux(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
		{
			string text = (string)Reader[0];
			if (text != "")
			{
				StringBuilder stringBuilder = new StringBuilder();
				string[] array = text.Split('|');
				foreach (string text2 in array)
				{
					string[] array2 = text2.Split(':');
					// The rate is stored in ten-thousandths and turned into a fraction for the
					// percent format. For example, 2000 becomes 0.2, which prints as a percentage
					// near 20 %, with layout set by the current culture.
					decimal num = Convert.ToDecimal(array2[0]) / 10000m;
					// The amount is stored in hundredths. For example, 1050 becomes 10.50.
					decimal num2 = Convert.ToDecimal(array2[1]) / 100m;
					// Each pair ends with a space, so the returned text keeps a trailing space.
					stringBuilder.AppendFormat("{0} à {1:p} ", num2, num);
				}
				return stringBuilder.ToString();
			}
			return "";
		}

		private void vNumericUpDown1_DataChanged(object sender, EventArgs e)
		{
			calculFiltre();
		}

		private void avDate1_DataChanged(object sender, EventArgs e)
		{
			calculFiltre();
		}

		private void avDate2_DataChanged(object sender, EventArgs e)
		{
			calculFiltre();
		}

		private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			calculFiltre();
		}

		private void GrandX_Load(object sender, EventArgs e)
		{
			// The filter starts on the current service's workstation number. The explicit call
			// below then loads the first tab.
			vNumericUpDown1.ValueInt = SGBDM.Replicateur.CurrentService.NUR;
			calculFiltre();
		}

		/// <summary>
		/// Only the browse on the selected tab gets its filter set and reloaded. The other tabs are
		/// brought up to date when they are selected, through SelectedIndexChanged.
		/// </summary>
		private void calculFiltre()
		{
			if (vTabControl1.SelectedTab == vGTicket)
			{
				bGT.SqlAddTable = "grandticket";
				bGT.SqlChampDeReference = "no_grandticket";
				// The key column carries the workstation number in its low 14 bits, so masking
				// with 16383 (2^14 − 1) keeps only that part. For example, key 49155 & 16383 = 3,
				// because 49155 = 3 × 16384 + 3. The numeric box stops at 10000, which fits within
				// this mask. The end date is moved forward one day and compared with "<", so every
				// closing on the last chosen day is included. Without the extra day, rows after
				// midnight of that day would be dropped.
				string text = $"no_grandticket & {16383} = {vNumericUpDown1.ValueInt} and heurecloture >= '{StringSQL.FormatSQLDate(avDate1.Date)}' and heurecloture < '{StringSQL.FormatSQLDate(avDate2.Date.AddDays(1.0))}'";
				// The list is rebuilt only when the filter text changes. This means switching back
				// to a tab with the same filter keeps its rows without querying again.
				if (bGT.SqlAddWhere != text)
				{
					bGT.SqlAddWhere = text;
					((ListeAvecBouton)bGT).GeneListe();
				}
			}
			if (vTabControl1.SelectedTab == vGTotal)
			{
				bGJ.SqlAddTable = "grandtotal";
				bGJ.SqlChampDeReference = "no_grandtotal";
				string text2 = $"no_grandtotal & {16383} = {vNumericUpDown1.ValueInt} and heurecloture >= '{StringSQL.FormatSQLDate(avDate1.Date)}' and heurecloture < '{StringSQL.FormatSQLDate(avDate2.Date.AddDays(1.0))}'";
				if (bGJ.SqlAddWhere != text2)
				{
					bGJ.SqlAddWhere = text2;
					((ListeAvecBouton)bGJ).GeneListe();
				}
			}
			if (vTabControl1.SelectedTab == vGMois)
			{
				bGM.SqlAddTable = "grandtotalperiode";
				bGM.SqlChampDeReference = "no_grandtotalperiode";
				string text3 = $"no_grandtotalperiode & {16383} = {vNumericUpDown1.ValueInt} and heurecloture >= '{StringSQL.FormatSQLDate(avDate1.Date)}' and heurecloture < '{StringSQL.FormatSQLDate(avDate2.Date.AddDays(1.0))}'";
				if (bGM.SqlAddWhere != text3)
				{
					bGM.SqlAddWhere = text3;
					((ListeAvecBouton)bGM).GeneListe();
				}
			}
			if (vTabControl1.SelectedTab == vGAnnee)
			{
				bGE.SqlAddTable = "grandtotalperiodeexercice";
				bGE.SqlChampDeReference = "no_grandtotalperiodeexercice";
				string text4 = $"no_grandtotalperiodeexercice & {16383} = {vNumericUpDown1.ValueInt} and heurecloture >= '{StringSQL.FormatSQLDate(avDate1.Date)}' and heurecloture < '{StringSQL.FormatSQLDate(avDate2.Date.AddDays(1.0))}'";
				if (bGE.SqlAddWhere != text4)
				{
					bGE.SqlAddWhere = text4;
					((ListeAvecBouton)bGE).GeneListe();
				}
			}
			if (vTabControl1.SelectedTab == vGTotalFac)
			{
				// The invoice tabs read the same tables as the ticket tabs. The difference lies
				// only in the columns they show, which are the "_fac" columns set in
				// InitializeComponent.
				bGJF.SqlAddTable = "grandtotal";
				bGJF.SqlChampDeReference = "no_grandtotal";
				string text5 = $"no_grandtotal & {16383} = {vNumericUpDown1.ValueInt} and heurecloture >= '{StringSQL.FormatSQLDate(avDate1.Date)}' and heurecloture < '{StringSQL.FormatSQLDate(avDate2.Date.AddDays(1.0))}'";
				if (bGJF.SqlAddWhere != text5)
				{
					bGJF.SqlAddWhere = text5;
					((ListeAvecBouton)bGJF).GeneListe();
				}
			}
			if (vTabControl1.SelectedTab == vGMoisFac)
			{
				bGMF.SqlAddTable = "grandtotalperiode";
				bGMF.SqlChampDeReference = "no_grandtotalperiode";
				string text6 = $"no_grandtotalperiode & {16383} = {vNumericUpDown1.ValueInt} and heurecloture >= '{StringSQL.FormatSQLDate(avDate1.Date)}' and heurecloture < '{StringSQL.FormatSQLDate(avDate2.Date.AddDays(1.0))}'";
				if (bGMF.SqlAddWhere != text6)
				{
					bGMF.SqlAddWhere = text6;
					((ListeAvecBouton)bGMF).GeneListe();
				}
			}
			if (vTabControl1.SelectedTab == vGAnneeFac)
			{
				bGEF.SqlAddTable = "grandtotalperiodeexercice";
				bGEF.SqlChampDeReference = "no_grandtotalperiodeexercice";
				string text7 = $"no_grandtotalperiodeexercice & {16383} = {vNumericUpDown1.ValueInt} and heurecloture >= '{StringSQL.FormatSQLDate(avDate1.Date)}' and heurecloture < '{StringSQL.FormatSQLDate(avDate2.Date.AddDays(1.0))}'";
				if (bGEF.SqlAddWhere != text7)
				{
					bGEF.SqlAddWhere = text7;
					((ListeAvecBouton)bGEF).GeneListe();
				}
			}
		}

		private void vButtonTemplate1_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void vButton1_Click(object sender, EventArgs e)
		{
			if (saveFileDialog1.ShowDialog(FindForm()) == DialogResult.OK)
			{
				string text = saveFileDialog1.FileName;
				// The filter values are copied into locals so the export delegate uses the values
				// present when the file was chosen.
				int pNUR = vNumericUpDown1.ValueInt;
				DateTime pDateDebut = avDate1.Date;
				DateTime pDateFin = avDate2.Date;
				SGBDM.Action(FindForm(), delegate(ContexteFrontEnd c)
				{
					MetierGrandTotalPeriode.Export(c, text, pNUR, pDateDebut, pDateFin);
				}, delegate
				{
					// This delegate only shows the completion message; writing the file happens in
					// the first delegate.
					MessageBox.Show(FindForm(), LoadPack.Translate("Terminé"));
				});
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			vButtonTemplate1 = new VButtonTemplate();
			vTabControl1 = new VTabControl();
			vGTicket = new VTabPage();
			bGT = new Browse.Browse();
			bGTCode = new BrowseColumnHeader();
			bGTGt = new BrowseColumnHeader();
			bGTGtp = new BrowseColumnHeader();
			bGTGtr = new BrowseColumnHeader();
			bGTheurecloture = new BrowseColumnHeader();
			bGTMontantpartaux = new BrowseColumnHeader();
			bGTCodeTicket = new BrowseColumnHeader();
			vGTotal = new VTabPage();
			bGJ = new Browse.Browse();
			bGJCode = new BrowseColumnHeader();
			bGJGt = new BrowseColumnHeader();
			bGJGtp = new BrowseColumnHeader();
			bGJGtr = new BrowseColumnHeader();
			bGJheurecloture = new BrowseColumnHeader();
			bGJMontantpartaux = new BrowseColumnHeader();
			vGMois = new VTabPage();
			bGM = new Browse.Browse();
			bGMCode = new BrowseColumnHeader();
			bGMGt = new BrowseColumnHeader();
			bGMGtp = new BrowseColumnHeader();
			bGMGtr = new BrowseColumnHeader();
			bGMheurecloture = new BrowseColumnHeader();
			bGMMontantpartaux = new BrowseColumnHeader();
			vGAnnee = new VTabPage();
			bGE = new Browse.Browse();
			bGECode = new BrowseColumnHeader();
			bGEGt = new BrowseColumnHeader();
			bGEGtp = new BrowseColumnHeader();
			bGEGtr = new BrowseColumnHeader();
			bGEheurecloture = new BrowseColumnHeader();
			bGEMontantpartaux = new BrowseColumnHeader();
			vGTotalFac = new VTabPage();
			bGJF = new Browse.Browse();
			bGJFCode = new BrowseColumnHeader();
			bGJFGt = new BrowseColumnHeader();
			bGJFGtp = new BrowseColumnHeader();
			bGJFGtr = new BrowseColumnHeader();
			bGJFheurecloture = new BrowseColumnHeader();
			bGJFMontantpartaux = new BrowseColumnHeader();
			vGMoisFac = new VTabPage();
			bGMF = new Browse.Browse();
			bGMFCode = new BrowseColumnHeader();
			bGMFGt = new BrowseColumnHeader();
			bGMFGtp = new BrowseColumnHeader();
			bGMFGtr = new BrowseColumnHeader();
			bGMFheurecloture = new BrowseColumnHeader();
			bGMFMontantpartaux = new BrowseColumnHeader();
			vGAnneeFac = new VTabPage();
			bGEF = new Browse.Browse();
			bGEFCode = new BrowseColumnHeader();
			bGEFGt = new BrowseColumnHeader();
			bGEFGtp = new BrowseColumnHeader();
			bGEFGtr = new BrowseColumnHeader();
			bGEFheurecloture = new BrowseColumnHeader();
			bGEFMontantpartaux = new BrowseColumnHeader();
			vLabel1 = new VLabel();
			vNumericUpDown1 = new VNumericUpDown();
			vLabel2 = new VLabel();
			avDate1 = new AvDate();
			avDate2 = new AvDate();
			vLabel3 = new VLabel();
			vButton1 = new VButton();
			saveFileDialog1 = new SaveFileDialog();
			vTabControl1.SuspendLayout();
			vGTicket.SuspendLayout();
			vGTotal.SuspendLayout();
			vGMois.SuspendLayout();
			vGAnnee.SuspendLayout();
			vGTotalFac.SuspendLayout();
			vGMoisFac.SuspendLayout();
			vGAnneeFac.SuspendLayout();
			SuspendLayout();
			vButtonTemplate1.ButtonTemplate = VButtonTemplateType.Valider;
			vButtonTemplate1.Location = new Point(709, 465);
			vButtonTemplate1.Name = "vButtonTemplate1";
			vButtonTemplate1.TabIndex = 1;
			vToolTip.SetToolTip(vButtonTemplate1, "Ferme la fenêtre");
			vButtonTemplate1.UseVisualStyleBackColor = true;
			vButtonTemplate1.Click += new EventHandler(vButtonTemplate1_Click);
			vTabControl1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			vTabControl1.Controls.Add(vGTicket);
			vTabControl1.Controls.Add(vGTotal);
			vTabControl1.Controls.Add(vGMois);
			vTabControl1.Controls.Add(vGAnnee);
			vTabControl1.Controls.Add(vGTotalFac);
			vTabControl1.Controls.Add(vGMoisFac);
			vTabControl1.Controls.Add(vGAnneeFac);
			vTabControl1.Location = new Point(12, 56);
			vTabControl1.Name = "vTabControl1";
			vTabControl1.SelectedIndex = 0;
			vTabControl1.Size = new Size(772, 403);
			vTabControl1.TabIndex = 2;
			vToolTip.SetToolTip(vTabControl1, "");
			vTabControl1.SelectedIndexChanged += new EventHandler(vTabControl1_SelectedIndexChanged);
			vGTicket.Controls.Add(bGT);
			vGTicket.Location = new Point(4, 22);
			vGTicket.Name = "vGTicket";
			vGTicket.Size = new Size(764, 377);
			vGTicket.TabIndex = 0;
			vGTicket.Text = "Grand total ticket";
			vToolTip.SetToolTip(vGTicket, "");
			bGT.ActiveLecture = false;
			bGT.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			bGT.BackColor_ligne2 = SystemColors.Window;
			((ListeAvecBouton)bGT).BClone = null;
			((ListeAvecBouton)bGT).BCreer = null;
			bGT.BLien = null;
			((ListeAvecBouton)bGT).BModifier = null;
			((ListeAvecBouton)bGT).BSelect = null;
			((ListeAvecBouton)bGT).BSupprimer = null;
			bGT.ColorDisable = SystemColors.GrayText;
			bGT.ColorFondTotal = SystemColors.Window;
			bGT.ColorGrille = Color.LightGray;
			bGT.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
			bGT.ColorSelectContour = SystemColors.Highlight;
			bGT.ColorSelectFond = Color.FromArgb(160, 208, 246);
			bGT.ColorTotal = SystemColors.WindowText;
			bGT.Columns.AddRange(new BColumnHeader[7] { bGTCode, bGTGt, bGTGtp, bGTGtr, bGTheurecloture, bGTMontantpartaux, bGTCodeTicket });
			bGT.Dock = DockStyle.Fill;
			bGT.ForeColor_ligne1 = SystemColors.WindowText;
			bGT.ForeColor_ligne2 = SystemColors.WindowText;
			bGT.GuidBrowse = "{5AFBDB41-CDC5-402D-90F6-B7243D4B35DF}";
			bGT.LinkedTabForms = null;
			bGT.Location = new Point(0, 0);
			bGT.Metro = false;
			bGT.Name = "bGT";
			((ListeAvecBouton)bGT).SelectNiveauTree = 0;
			bGT.Size = new Size(764, 377);
			bGT.SQLLien = "";
			bGT.SupportLocalization = false;
			bGT.TabIndex = 0;
			bGT.TailleHeader = 20;
			bGT.Tailleligne = 18;
			bGT.TailleSupHeader = 20;
			bGT.Text = "browse1";
			vToolTip.SetToolTip(bGT, "");
			bGT.TreeColumn = null;
			((ListeAvecBouton)bGT).TypeFormSaisie = "";
			bGTCode.AutoGt = true;
			bGTCode.ChampSQL = "no_grandticket";
			((BColumnHeader)bGTCode).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTCode).ColForeColor = Color.Black;
			((BColumnHeader)bGTCode).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTCode).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGTCode).IconPackImg = null;
			((BColumnHeader)bGTCode).ImageIndex = 0;
			((BColumnHeader)bGTCode).ListView = bGT;
			((BColumnHeader)bGTCode).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGTCode).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTCode).Text = "Code";
			((BColumnHeader)bGTCode).Width = 90;
			bGTGt.AutoGt = true;
			bGTGt.ChampSQL = "gt";
			((BColumnHeader)bGTGt).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTGt).ColForeColor = Color.Black;
			((BColumnHeader)bGTGt).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTGt).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGTGt).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGTGt).IconPackImg = null;
			((BColumnHeader)bGTGt).ListView = bGT;
			((BColumnHeader)bGTGt).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGTGt).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTGt).Text = "Grand total ticket";
			((BColumnHeader)bGTGt).Width = 90;
			bGTGtp.AutoGt = true;
			bGTGtp.ChampSQL = "gtp";
			((BColumnHeader)bGTGtp).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTGtp).ColForeColor = Color.Black;
			((BColumnHeader)bGTGtp).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTGtp).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGTGtp).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGTGtp).IconPackImg = null;
			((BColumnHeader)bGTGtp).ListView = bGT;
			((BColumnHeader)bGTGtp).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGTGtp).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTGtp).Text = "Grand total ticket perpétuel absolue";
			((BColumnHeader)bGTGtp).Width = 90;
			bGTGtr.AutoGt = true;
			bGTGtr.ChampSQL = "gtr";
			((BColumnHeader)bGTGtr).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTGtr).ColForeColor = Color.Black;
			((BColumnHeader)bGTGtr).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTGtr).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGTGtr).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGTGtr).IconPackImg = null;
			((BColumnHeader)bGTGtr).ListView = bGT;
			((BColumnHeader)bGTGtr).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGTGtr).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTGtr).Text = "Grand total ticket perpétuel réel";
			((BColumnHeader)bGTGtr).Width = 90;
			bGTheurecloture.AutoGt = true;
			bGTheurecloture.ChampSQL = "heurecloture";
			((BColumnHeader)bGTheurecloture).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTheurecloture).ColForeColor = Color.Black;
			((BColumnHeader)bGTheurecloture).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTheurecloture).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGTheurecloture).FormatChamp = ColumnCasing.DateTime;
			((BColumnHeader)bGTheurecloture).IconPackImg = null;
			((BColumnHeader)bGTheurecloture).ListView = bGT;
			((BColumnHeader)bGTheurecloture).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGTheurecloture).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTheurecloture).Text = "Horodatage";
			((BColumnHeader)bGTheurecloture).Width = 90;
			bGTMontantpartaux.AutoGt = true;
			bGTMontantpartaux.ChampSQL = "montantpartaux";
			((BColumnHeader)bGTMontantpartaux).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTMontantpartaux).ColForeColor = Color.Black;
			((BColumnHeader)bGTMontantpartaux).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTMontantpartaux).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGTMontantpartaux).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGTMontantpartaux).IconPackImg = null;
			((BColumnHeader)bGTMontantpartaux).ListView = bGT;
			((BColumnHeader)bGTMontantpartaux).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGTMontantpartaux).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTMontantpartaux).Text = "Montant par taux";
			((BColumnHeader)bGTMontantpartaux).Width = 180;
			bGTCodeTicket.AutoGt = true;
			bGTCodeTicket.ChampSQL = "no_ligvte";
			((BColumnHeader)bGTCodeTicket).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTCodeTicket).ColForeColor = Color.Black;
			((BColumnHeader)bGTCodeTicket).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTCodeTicket).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGTCodeTicket).FormatChamp = ColumnCasing.Majuscule;
			((BColumnHeader)bGTCodeTicket).IconPackImg = null;
			((BColumnHeader)bGTCodeTicket).ListView = bGT;
			((BColumnHeader)bGTCodeTicket).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGTCodeTicket).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGTCodeTicket).Text = "Code du ticket";
			((BColumnHeader)bGTCodeTicket).Width = 90;
			vGTotal.Controls.Add(bGJ);
			vGTotal.Location = new Point(4, 22);
			vGTotal.Name = "vGTotal";
			vGTotal.Size = new Size(764, 377);
			vGTotal.TabIndex = 1;
			vGTotal.Text = "Grand total ticket journalier";
			vToolTip.SetToolTip(vGTotal, "");
			bGJ.ActiveLecture = false;
			bGJ.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			bGJ.BackColor_ligne2 = SystemColors.Window;
			((ListeAvecBouton)bGJ).BClone = null;
			((ListeAvecBouton)bGJ).BCreer = null;
			bGJ.BLien = null;
			((ListeAvecBouton)bGJ).BModifier = null;
			((ListeAvecBouton)bGJ).BSelect = null;
			((ListeAvecBouton)bGJ).BSupprimer = null;
			bGJ.ColorDisable = SystemColors.GrayText;
			bGJ.ColorFondTotal = SystemColors.Window;
			bGJ.ColorGrille = Color.LightGray;
			bGJ.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
			bGJ.ColorSelectContour = SystemColors.Highlight;
			bGJ.ColorSelectFond = Color.FromArgb(160, 208, 246);
			bGJ.ColorTotal = SystemColors.WindowText;
			bGJ.Columns.AddRange(new BColumnHeader[6] { bGJCode, bGJGt, bGJGtp, bGJGtr, bGJheurecloture, bGJMontantpartaux });
			bGJ.Dock = DockStyle.Fill;
			bGJ.ForeColor_ligne1 = SystemColors.WindowText;
			bGJ.ForeColor_ligne2 = SystemColors.WindowText;
			bGJ.GuidBrowse = "{15E7D6AD-2D67-4AA5-BBF8-F91FA1A4435C}";
			bGJ.LinkedTabForms = null;
			bGJ.Location = new Point(0, 0);
			bGJ.Metro = false;
			bGJ.Name = "bGJ";
			((ListeAvecBouton)bGJ).SelectNiveauTree = 0;
			bGJ.Size = new Size(764, 377);
			bGJ.SQLLien = "";
			bGJ.SupportLocalization = false;
			bGJ.TabIndex = 9;
			bGJ.TailleHeader = 20;
			bGJ.Tailleligne = 18;
			bGJ.TailleSupHeader = 20;
			bGJ.Text = "browse2";
			vToolTip.SetToolTip(bGJ, "");
			bGJ.TreeColumn = null;
			((ListeAvecBouton)bGJ).TypeFormSaisie = "";
			bGJCode.AutoGt = true;
			bGJCode.ChampSQL = "code_grandtotal";
			((BColumnHeader)bGJCode).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJCode).ColForeColor = Color.Black;
			((BColumnHeader)bGJCode).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJCode).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJCode).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGJCode).IconPackImg = null;
			((BColumnHeader)bGJCode).ImageIndex = 0;
			((BColumnHeader)bGJCode).ListView = bGJ;
			((BColumnHeader)bGJCode).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJCode).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJCode).Text = "Code";
			((BColumnHeader)bGJCode).Width = 90;
			bGJGt.AutoGt = true;
			bGJGt.ChampSQL = "gt";
			((BColumnHeader)bGJGt).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJGt).ColForeColor = Color.Black;
			((BColumnHeader)bGJGt).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJGt).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJGt).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGJGt).IconPackImg = null;
			((BColumnHeader)bGJGt).ListView = bGJ;
			((BColumnHeader)bGJGt).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJGt).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJGt).Text = "Grand total journalier";
			((BColumnHeader)bGJGt).Width = 90;
			bGJGtp.AutoGt = true;
			bGJGtp.ChampSQL = "gtp";
			((BColumnHeader)bGJGtp).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJGtp).ColForeColor = Color.Black;
			((BColumnHeader)bGJGtp).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJGtp).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJGtp).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGJGtp).IconPackImg = null;
			((BColumnHeader)bGJGtp).ListView = bGJ;
			((BColumnHeader)bGJGtp).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJGtp).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJGtp).Text = "Grand total journalier perpétuel absolue";
			((BColumnHeader)bGJGtp).Width = 90;
			bGJGtr.AutoGt = true;
			bGJGtr.ChampSQL = "gtr";
			((BColumnHeader)bGJGtr).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJGtr).ColForeColor = Color.Black;
			((BColumnHeader)bGJGtr).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJGtr).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJGtr).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGJGtr).IconPackImg = null;
			((BColumnHeader)bGJGtr).ListView = bGJ;
			((BColumnHeader)bGJGtr).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJGtr).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJGtr).Text = "Grand total journalier perpétuel réel";
			((BColumnHeader)bGJGtr).Width = 90;
			bGJheurecloture.AutoGt = true;
			bGJheurecloture.ChampSQL = "heurecloture";
			((BColumnHeader)bGJheurecloture).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJheurecloture).ColForeColor = Color.Black;
			((BColumnHeader)bGJheurecloture).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJheurecloture).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJheurecloture).FormatChamp = ColumnCasing.DateTime;
			((BColumnHeader)bGJheurecloture).IconPackImg = null;
			((BColumnHeader)bGJheurecloture).ListView = bGJ;
			((BColumnHeader)bGJheurecloture).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJheurecloture).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJheurecloture).Text = "Horodatage";
			((BColumnHeader)bGJheurecloture).Width = 90;
			bGJMontantpartaux.AutoGt = true;
			bGJMontantpartaux.ChampSQL = "montantpartaux";
			((BColumnHeader)bGJMontantpartaux).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJMontantpartaux).ColForeColor = Color.Black;
			((BColumnHeader)bGJMontantpartaux).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJMontantpartaux).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJMontantpartaux).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGJMontantpartaux).IconPackImg = null;
			((BColumnHeader)bGJMontantpartaux).ListView = bGJ;
			((BColumnHeader)bGJMontantpartaux).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJMontantpartaux).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJMontantpartaux).Text = "Montant par taux";
			((BColumnHeader)bGJMontantpartaux).Width = 180;
			vGMois.Controls.Add(bGM);
			vGMois.Location = new Point(4, 22);
			vGMois.Name = "vGMois";
			vGMois.Size = new Size(764, 377);
			vGMois.TabIndex = 2;
			vGMois.Text = "Grand total ticket mensuel";
			vToolTip.SetToolTip(vGMois, "");
			bGM.ActiveLecture = false;
			bGM.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			bGM.BackColor_ligne2 = SystemColors.Window;
			((ListeAvecBouton)bGM).BClone = null;
			((ListeAvecBouton)bGM).BCreer = null;
			bGM.BLien = null;
			((ListeAvecBouton)bGM).BModifier = null;
			((ListeAvecBouton)bGM).BSelect = null;
			((ListeAvecBouton)bGM).BSupprimer = null;
			bGM.ColorDisable = SystemColors.GrayText;
			bGM.ColorFondTotal = SystemColors.Window;
			bGM.ColorGrille = Color.LightGray;
			bGM.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
			bGM.ColorSelectContour = SystemColors.Highlight;
			bGM.ColorSelectFond = Color.FromArgb(160, 208, 246);
			bGM.ColorTotal = SystemColors.WindowText;
			bGM.Columns.AddRange(new BColumnHeader[6] { bGMCode, bGMGt, bGMGtp, bGMGtr, bGMheurecloture, bGMMontantpartaux });
			bGM.Dock = DockStyle.Fill;
			bGM.ForeColor_ligne1 = SystemColors.WindowText;
			bGM.ForeColor_ligne2 = SystemColors.WindowText;
			bGM.GuidBrowse = "{0DC999F8-E1AB-4341-955F-41CBBB57B140}";
			bGM.LinkedTabForms = null;
			bGM.Location = new Point(0, 0);
			bGM.Metro = false;
			bGM.Name = "bGM";
			((ListeAvecBouton)bGM).SelectNiveauTree = 0;
			bGM.Size = new Size(764, 377);
			bGM.SQLLien = "";
			bGM.SupportLocalization = false;
			bGM.TabIndex = 10;
			bGM.TailleHeader = 20;
			bGM.Tailleligne = 18;
			bGM.TailleSupHeader = 20;
			bGM.Text = "browse3";
			vToolTip.SetToolTip(bGM, "");
			bGM.TreeColumn = null;
			((ListeAvecBouton)bGM).TypeFormSaisie = "";
			bGMCode.AutoGt = true;
			bGMCode.ChampSQL = "code_grandtotalperiode";
			((BColumnHeader)bGMCode).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMCode).ColForeColor = Color.Black;
			((BColumnHeader)bGMCode).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMCode).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMCode).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGMCode).IconPackImg = null;
			((BColumnHeader)bGMCode).ImageIndex = 0;
			((BColumnHeader)bGMCode).ListView = bGM;
			((BColumnHeader)bGMCode).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMCode).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMCode).Text = "Code";
			((BColumnHeader)bGMCode).Width = 90;
			bGMGt.AutoGt = true;
			bGMGt.ChampSQL = "gt";
			((BColumnHeader)bGMGt).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMGt).ColForeColor = Color.Black;
			((BColumnHeader)bGMGt).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMGt).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMGt).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGMGt).IconPackImg = null;
			((BColumnHeader)bGMGt).ListView = bGM;
			((BColumnHeader)bGMGt).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMGt).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMGt).Text = "Grand total mensuel";
			((BColumnHeader)bGMGt).Width = 90;
			bGMGtp.AutoGt = true;
			bGMGtp.ChampSQL = "gtp";
			((BColumnHeader)bGMGtp).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMGtp).ColForeColor = Color.Black;
			((BColumnHeader)bGMGtp).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMGtp).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMGtp).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGMGtp).IconPackImg = null;
			((BColumnHeader)bGMGtp).ListView = bGM;
			((BColumnHeader)bGMGtp).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMGtp).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMGtp).Text = "Grand total mensuel perpétuel absolue";
			((BColumnHeader)bGMGtp).Width = 90;
			bGMGtr.AutoGt = true;
			bGMGtr.ChampSQL = "gtr";
			((BColumnHeader)bGMGtr).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMGtr).ColForeColor = Color.Black;
			((BColumnHeader)bGMGtr).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMGtr).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMGtr).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGMGtr).IconPackImg = null;
			((BColumnHeader)bGMGtr).ListView = bGM;
			((BColumnHeader)bGMGtr).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMGtr).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMGtr).Text = "Grand total mensuel perpétuel réel";
			((BColumnHeader)bGMGtr).Width = 90;
			bGMheurecloture.AutoGt = true;
			bGMheurecloture.ChampSQL = "heurecloture";
			((BColumnHeader)bGMheurecloture).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMheurecloture).ColForeColor = Color.Black;
			((BColumnHeader)bGMheurecloture).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMheurecloture).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMheurecloture).FormatChamp = ColumnCasing.DateTime;
			((BColumnHeader)bGMheurecloture).IconPackImg = null;
			((BColumnHeader)bGMheurecloture).ListView = bGM;
			((BColumnHeader)bGMheurecloture).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMheurecloture).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMheurecloture).Text = "Horodatage";
			((BColumnHeader)bGMheurecloture).Width = 90;
			bGMMontantpartaux.AutoGt = true;
			bGMMontantpartaux.ChampSQL = "montantpartaux";
			((BColumnHeader)bGMMontantpartaux).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMMontantpartaux).ColForeColor = Color.Black;
			((BColumnHeader)bGMMontantpartaux).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMMontantpartaux).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMMontantpartaux).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGMMontantpartaux).IconPackImg = null;
			((BColumnHeader)bGMMontantpartaux).ListView = bGM;
			((BColumnHeader)bGMMontantpartaux).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMMontantpartaux).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMMontantpartaux).Text = "Montant par taux";
			((BColumnHeader)bGMMontantpartaux).Width = 180;
			vGAnnee.Controls.Add(bGE);
			vGAnnee.Location = new Point(4, 22);
			vGAnnee.Name = "vGAnnee";
			vGAnnee.Size = new Size(764, 377);
			vGAnnee.TabIndex = 3;
			vGAnnee.Text = "Grand total ticket d'exercice";
			vToolTip.SetToolTip(vGAnnee, "");
			bGE.ActiveLecture = false;
			bGE.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			bGE.BackColor_ligne2 = SystemColors.Window;
			((ListeAvecBouton)bGE).BClone = null;
			((ListeAvecBouton)bGE).BCreer = null;
			bGE.BLien = null;
			((ListeAvecBouton)bGE).BModifier = null;
			((ListeAvecBouton)bGE).BSelect = null;
			((ListeAvecBouton)bGE).BSupprimer = null;
			bGE.ColorDisable = SystemColors.GrayText;
			bGE.ColorFondTotal = SystemColors.Window;
			bGE.ColorGrille = Color.LightGray;
			bGE.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
			bGE.ColorSelectContour = SystemColors.Highlight;
			bGE.ColorSelectFond = Color.FromArgb(160, 208, 246);
			bGE.ColorTotal = SystemColors.WindowText;
			bGE.Columns.AddRange(new BColumnHeader[6] { bGECode, bGEGt, bGEGtp, bGEGtr, bGEheurecloture, bGEMontantpartaux });
			bGE.Dock = DockStyle.Fill;
			bGE.ForeColor_ligne1 = SystemColors.WindowText;
			bGE.ForeColor_ligne2 = SystemColors.WindowText;
			bGE.GuidBrowse = "{2860BB9C-9DE6-49EB-B91E-C04F1B2FF39F}";
			bGE.LinkedTabForms = null;
			bGE.Location = new Point(0, 0);
			bGE.Metro = false;
			bGE.Name = "bGE";
			((ListeAvecBouton)bGE).SelectNiveauTree = 0;
			bGE.Size = new Size(764, 377);
			bGE.SQLLien = "";
			bGE.SupportLocalization = false;
			bGE.TabIndex = 11;
			bGE.TailleHeader = 20;
			bGE.Tailleligne = 18;
			bGE.TailleSupHeader = 20;
			bGE.Text = "browse3";
			vToolTip.SetToolTip(bGE, "");
			bGE.TreeColumn = null;
			((ListeAvecBouton)bGE).TypeFormSaisie = "";
			bGECode.AutoGt = true;
			bGECode.ChampSQL = "code_grandtotalperiodeexercice";
			((BColumnHeader)bGECode).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGECode).ColForeColor = Color.Black;
			((BColumnHeader)bGECode).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGECode).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGECode).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGECode).IconPackImg = null;
			((BColumnHeader)bGECode).ImageIndex = 0;
			((BColumnHeader)bGECode).ListView = bGE;
			((BColumnHeader)bGECode).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGECode).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGECode).Text = "Code";
			((BColumnHeader)bGECode).Width = 90;
			bGEGt.AutoGt = true;
			bGEGt.ChampSQL = "gt";
			((BColumnHeader)bGEGt).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEGt).ColForeColor = Color.Black;
			((BColumnHeader)bGEGt).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEGt).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEGt).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGEGt).IconPackImg = null;
			((BColumnHeader)bGEGt).ListView = bGE;
			((BColumnHeader)bGEGt).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEGt).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEGt).Text = "Grand total d'exercice";
			((BColumnHeader)bGEGt).Width = 90;
			bGEGtp.AutoGt = true;
			bGEGtp.ChampSQL = "gtp";
			((BColumnHeader)bGEGtp).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEGtp).ColForeColor = Color.Black;
			((BColumnHeader)bGEGtp).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEGtp).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEGtp).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGEGtp).IconPackImg = null;
			((BColumnHeader)bGEGtp).ListView = bGE;
			((BColumnHeader)bGEGtp).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEGtp).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEGtp).Text = "Grand total d'exercice perpétuel absolue";
			((BColumnHeader)bGEGtp).Width = 90;
			bGEGtr.AutoGt = true;
			bGEGtr.ChampSQL = "gtr";
			((BColumnHeader)bGEGtr).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEGtr).ColForeColor = Color.Black;
			((BColumnHeader)bGEGtr).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEGtr).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEGtr).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGEGtr).IconPackImg = null;
			((BColumnHeader)bGEGtr).ListView = bGE;
			((BColumnHeader)bGEGtr).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEGtr).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEGtr).Text = "Grand total d'exercice perpétuel réel";
			((BColumnHeader)bGEGtr).Width = 90;
			bGEheurecloture.AutoGt = true;
			bGEheurecloture.ChampSQL = "heurecloture";
			((BColumnHeader)bGEheurecloture).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEheurecloture).ColForeColor = Color.Black;
			((BColumnHeader)bGEheurecloture).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEheurecloture).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEheurecloture).FormatChamp = ColumnCasing.DateTime;
			((BColumnHeader)bGEheurecloture).IconPackImg = null;
			((BColumnHeader)bGEheurecloture).ListView = bGE;
			((BColumnHeader)bGEheurecloture).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEheurecloture).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEheurecloture).Text = "Horodatage";
			((BColumnHeader)bGEheurecloture).Width = 90;
			bGEMontantpartaux.AutoGt = true;
			bGEMontantpartaux.ChampSQL = "montantpartaux";
			((BColumnHeader)bGEMontantpartaux).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEMontantpartaux).ColForeColor = Color.Black;
			((BColumnHeader)bGEMontantpartaux).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEMontantpartaux).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEMontantpartaux).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGEMontantpartaux).IconPackImg = null;
			((BColumnHeader)bGEMontantpartaux).ListView = bGE;
			((BColumnHeader)bGEMontantpartaux).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEMontantpartaux).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEMontantpartaux).Text = "Montant par taux";
			((BColumnHeader)bGEMontantpartaux).Width = 180;
			vGTotalFac.Controls.Add(bGJF);
			vGTotalFac.Location = new Point(4, 22);
			vGTotalFac.Name = "vGTotalFac";
			vGTotalFac.Size = new Size(764, 377);
			vGTotalFac.TabIndex = 4;
			vGTotalFac.Text = "Grand total facture journalier";
			vToolTip.SetToolTip(vGTotalFac, "");
			bGJF.ActiveLecture = false;
			bGJF.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			bGJF.BackColor_ligne2 = SystemColors.Window;
			((ListeAvecBouton)bGJF).BClone = null;
			((ListeAvecBouton)bGJF).BCreer = null;
			bGJF.BLien = null;
			((ListeAvecBouton)bGJF).BModifier = null;
			((ListeAvecBouton)bGJF).BSelect = null;
			((ListeAvecBouton)bGJF).BSupprimer = null;
			bGJF.ColorDisable = SystemColors.GrayText;
			bGJF.ColorFondTotal = SystemColors.Window;
			bGJF.ColorGrille = Color.LightGray;
			bGJF.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
			bGJF.ColorSelectContour = SystemColors.Highlight;
			bGJF.ColorSelectFond = Color.FromArgb(160, 208, 246);
			bGJF.ColorTotal = SystemColors.WindowText;
			bGJF.Columns.AddRange(new BColumnHeader[6] { bGJFCode, bGJFGt, bGJFGtp, bGJFGtr, bGJFheurecloture, bGJFMontantpartaux });
			bGJF.Dock = DockStyle.Fill;
			bGJF.ForeColor_ligne1 = SystemColors.WindowText;
			bGJF.ForeColor_ligne2 = SystemColors.WindowText;
			bGJF.GuidBrowse = "{A2C7F9B3-1DA4-4723-8E5D-FDEA81FCAFA4}";
			bGJF.LinkedTabForms = null;
			bGJF.Location = new Point(0, 0);
			bGJF.Metro = false;
			bGJF.Name = "bGJF";
			((ListeAvecBouton)bGJF).SelectNiveauTree = 0;
			bGJF.Size = new Size(764, 377);
			bGJF.SQLLien = "";
			bGJF.SupportLocalization = false;
			bGJF.TabIndex = 9;
			bGJF.TailleHeader = 20;
			bGJF.Tailleligne = 18;
			bGJF.TailleSupHeader = 20;
			bGJF.Text = "browse2";
			vToolTip.SetToolTip(bGJF, "");
			bGJF.TreeColumn = null;
			((ListeAvecBouton)bGJF).TypeFormSaisie = "";
			bGJFCode.AutoGt = true;
			bGJFCode.ChampSQL = "code_grandtotal";
			((BColumnHeader)bGJFCode).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFCode).ColForeColor = Color.Black;
			((BColumnHeader)bGJFCode).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFCode).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJFCode).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGJFCode).IconPackImg = null;
			((BColumnHeader)bGJFCode).ImageIndex = 0;
			((BColumnHeader)bGJFCode).ListView = bGJF;
			((BColumnHeader)bGJFCode).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJFCode).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFCode).Text = "Code";
			((BColumnHeader)bGJFCode).Width = 90;
			bGJFGt.AutoGt = true;
			bGJFGt.ChampSQL = "gt_fac";
			((BColumnHeader)bGJFGt).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFGt).ColForeColor = Color.Black;
			((BColumnHeader)bGJFGt).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFGt).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJFGt).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGJFGt).IconPackImg = null;
			((BColumnHeader)bGJFGt).ListView = bGJF;
			((BColumnHeader)bGJFGt).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJFGt).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFGt).Text = "Grand total journalier";
			((BColumnHeader)bGJFGt).Width = 90;
			bGJFGtp.AutoGt = true;
			bGJFGtp.ChampSQL = "gtp_fac";
			((BColumnHeader)bGJFGtp).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFGtp).ColForeColor = Color.Black;
			((BColumnHeader)bGJFGtp).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFGtp).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJFGtp).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGJFGtp).IconPackImg = null;
			((BColumnHeader)bGJFGtp).ListView = bGJF;
			((BColumnHeader)bGJFGtp).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJFGtp).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFGtp).Text = "Grand total journalier perpétuel absolue";
			((BColumnHeader)bGJFGtp).Width = 90;
			bGJFGtr.AutoGt = true;
			bGJFGtr.ChampSQL = "gtr_fac";
			((BColumnHeader)bGJFGtr).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFGtr).ColForeColor = Color.Black;
			((BColumnHeader)bGJFGtr).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFGtr).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJFGtr).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGJFGtr).IconPackImg = null;
			((BColumnHeader)bGJFGtr).ListView = bGJF;
			((BColumnHeader)bGJFGtr).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJFGtr).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFGtr).Text = "Grand total journalier perpétuel réel";
			((BColumnHeader)bGJFGtr).Width = 90;
			bGJFheurecloture.AutoGt = true;
			bGJFheurecloture.ChampSQL = "heurecloture";
			((BColumnHeader)bGJFheurecloture).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFheurecloture).ColForeColor = Color.Black;
			((BColumnHeader)bGJFheurecloture).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFheurecloture).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJFheurecloture).FormatChamp = ColumnCasing.DateTime;
			((BColumnHeader)bGJFheurecloture).IconPackImg = null;
			((BColumnHeader)bGJFheurecloture).ListView = bGJF;
			((BColumnHeader)bGJFheurecloture).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJFheurecloture).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFheurecloture).Text = "Horodatage";
			((BColumnHeader)bGJFheurecloture).Width = 90;
			bGJFMontantpartaux.AutoGt = true;
			bGJFMontantpartaux.ChampSQL = "montantpartaux_fac";
			((BColumnHeader)bGJFMontantpartaux).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFMontantpartaux).ColForeColor = Color.Black;
			((BColumnHeader)bGJFMontantpartaux).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFMontantpartaux).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGJFMontantpartaux).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGJFMontantpartaux).IconPackImg = null;
			((BColumnHeader)bGJFMontantpartaux).ListView = bGJF;
			((BColumnHeader)bGJFMontantpartaux).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGJFMontantpartaux).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGJFMontantpartaux).Text = "Montant par taux";
			((BColumnHeader)bGJFMontantpartaux).Width = 180;
			vGMoisFac.Controls.Add(bGMF);
			vGMoisFac.Location = new Point(4, 22);
			vGMoisFac.Name = "vGMoisFac";
			vGMoisFac.Size = new Size(764, 377);
			vGMoisFac.TabIndex = 5;
			vGMoisFac.Text = "Grand total facture mensuel";
			vToolTip.SetToolTip(vGMoisFac, "");
			bGMF.ActiveLecture = false;
			bGMF.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			bGMF.BackColor_ligne2 = SystemColors.Window;
			((ListeAvecBouton)bGMF).BClone = null;
			((ListeAvecBouton)bGMF).BCreer = null;
			bGMF.BLien = null;
			((ListeAvecBouton)bGMF).BModifier = null;
			((ListeAvecBouton)bGMF).BSelect = null;
			((ListeAvecBouton)bGMF).BSupprimer = null;
			bGMF.ColorDisable = SystemColors.GrayText;
			bGMF.ColorFondTotal = SystemColors.Window;
			bGMF.ColorGrille = Color.LightGray;
			bGMF.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
			bGMF.ColorSelectContour = SystemColors.Highlight;
			bGMF.ColorSelectFond = Color.FromArgb(160, 208, 246);
			bGMF.ColorTotal = SystemColors.WindowText;
			bGMF.Columns.AddRange(new BColumnHeader[6] { bGMFCode, bGMFGt, bGMFGtp, bGMFGtr, bGMFheurecloture, bGMFMontantpartaux });
			bGMF.Dock = DockStyle.Fill;
			bGMF.ForeColor_ligne1 = SystemColors.WindowText;
			bGMF.ForeColor_ligne2 = SystemColors.WindowText;
			bGMF.GuidBrowse = "{9B603004-879D-49EB-93BA-AA9E827AAFC6}";
			bGMF.LinkedTabForms = null;
			bGMF.Location = new Point(0, 0);
			bGMF.Metro = false;
			bGMF.Name = "bGMF";
			((ListeAvecBouton)bGMF).SelectNiveauTree = 0;
			bGMF.Size = new Size(764, 377);
			bGMF.SQLLien = "";
			bGMF.SupportLocalization = false;
			bGMF.TabIndex = 10;
			bGMF.TailleHeader = 20;
			bGMF.Tailleligne = 18;
			bGMF.TailleSupHeader = 20;
			bGMF.Text = "browse3";
			vToolTip.SetToolTip(bGMF, "");
			bGMF.TreeColumn = null;
			((ListeAvecBouton)bGMF).TypeFormSaisie = "";
			bGMFCode.AutoGt = true;
			bGMFCode.ChampSQL = "code_grandtotalperiode";
			((BColumnHeader)bGMFCode).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFCode).ColForeColor = Color.Black;
			((BColumnHeader)bGMFCode).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFCode).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMFCode).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGMFCode).IconPackImg = null;
			((BColumnHeader)bGMFCode).ImageIndex = 0;
			((BColumnHeader)bGMFCode).ListView = bGMF;
			((BColumnHeader)bGMFCode).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMFCode).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFCode).Text = "Code";
			((BColumnHeader)bGMFCode).Width = 90;
			bGMFGt.AutoGt = true;
			bGMFGt.ChampSQL = "gt_fac";
			((BColumnHeader)bGMFGt).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFGt).ColForeColor = Color.Black;
			((BColumnHeader)bGMFGt).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFGt).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMFGt).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGMFGt).IconPackImg = null;
			((BColumnHeader)bGMFGt).ListView = bGMF;
			((BColumnHeader)bGMFGt).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMFGt).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFGt).Text = "Grand total mensuel";
			((BColumnHeader)bGMFGt).Width = 90;
			bGMFGtp.AutoGt = true;
			bGMFGtp.ChampSQL = "gtp_fac";
			((BColumnHeader)bGMFGtp).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFGtp).ColForeColor = Color.Black;
			((BColumnHeader)bGMFGtp).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFGtp).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMFGtp).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGMFGtp).IconPackImg = null;
			((BColumnHeader)bGMFGtp).ListView = bGMF;
			((BColumnHeader)bGMFGtp).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMFGtp).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFGtp).Text = "Grand total mensuel perpétuel absolue";
			((BColumnHeader)bGMFGtp).Width = 90;
			bGMFGtr.AutoGt = true;
			bGMFGtr.ChampSQL = "gtr_fac";
			((BColumnHeader)bGMFGtr).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFGtr).ColForeColor = Color.Black;
			((BColumnHeader)bGMFGtr).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFGtr).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMFGtr).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGMFGtr).IconPackImg = null;
			((BColumnHeader)bGMFGtr).ListView = bGMF;
			((BColumnHeader)bGMFGtr).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMFGtr).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFGtr).Text = "Grand total mensuel perpétuel réel";
			((BColumnHeader)bGMFGtr).Width = 90;
			bGMFheurecloture.AutoGt = true;
			bGMFheurecloture.ChampSQL = "heurecloture";
			((BColumnHeader)bGMFheurecloture).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFheurecloture).ColForeColor = Color.Black;
			((BColumnHeader)bGMFheurecloture).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFheurecloture).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMFheurecloture).FormatChamp = ColumnCasing.DateTime;
			((BColumnHeader)bGMFheurecloture).IconPackImg = null;
			((BColumnHeader)bGMFheurecloture).ListView = bGMF;
			((BColumnHeader)bGMFheurecloture).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMFheurecloture).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFheurecloture).Text = "Horodatage";
			((BColumnHeader)bGMFheurecloture).Width = 90;
			bGMFMontantpartaux.AutoGt = true;
			bGMFMontantpartaux.ChampSQL = "montantpartaux_fac";
			((BColumnHeader)bGMFMontantpartaux).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFMontantpartaux).ColForeColor = Color.Black;
			((BColumnHeader)bGMFMontantpartaux).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFMontantpartaux).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGMFMontantpartaux).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGMFMontantpartaux).IconPackImg = null;
			((BColumnHeader)bGMFMontantpartaux).ListView = bGMF;
			((BColumnHeader)bGMFMontantpartaux).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGMFMontantpartaux).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGMFMontantpartaux).Text = "Montant par taux";
			((BColumnHeader)bGMFMontantpartaux).Width = 180;
			vGAnneeFac.Controls.Add(bGEF);
			vGAnneeFac.Location = new Point(4, 22);
			vGAnneeFac.Name = "vGAnneeFac";
			vGAnneeFac.Size = new Size(764, 377);
			vGAnneeFac.TabIndex = 6;
			vGAnneeFac.Text = "Grand total facture d'exercice";
			vToolTip.SetToolTip(vGAnneeFac, "");
			bGEF.ActiveLecture = false;
			bGEF.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			bGEF.BackColor_ligne2 = SystemColors.Window;
			((ListeAvecBouton)bGEF).BClone = null;
			((ListeAvecBouton)bGEF).BCreer = null;
			bGEF.BLien = null;
			((ListeAvecBouton)bGEF).BModifier = null;
			((ListeAvecBouton)bGEF).BSelect = null;
			((ListeAvecBouton)bGEF).BSupprimer = null;
			bGEF.ColorDisable = SystemColors.GrayText;
			bGEF.ColorFondTotal = SystemColors.Window;
			bGEF.ColorGrille = Color.LightGray;
			bGEF.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
			bGEF.ColorSelectContour = SystemColors.Highlight;
			bGEF.ColorSelectFond = Color.FromArgb(160, 208, 246);
			bGEF.ColorTotal = SystemColors.WindowText;
			bGEF.Columns.AddRange(new BColumnHeader[6] { bGEFCode, bGEFGt, bGEFGtp, bGEFGtr, bGEFheurecloture, bGEFMontantpartaux });
			bGEF.Dock = DockStyle.Fill;
			bGEF.ForeColor_ligne1 = SystemColors.WindowText;
			bGEF.ForeColor_ligne2 = SystemColors.WindowText;
			bGEF.GuidBrowse = "{96FFD8C2-6B4A-4AAD-91E9-4D73BB5850B7}";
			bGEF.LinkedTabForms = null;
			bGEF.Location = new Point(0, 0);
			bGEF.Metro = false;
			bGEF.Name = "bGEF";
			((ListeAvecBouton)bGEF).SelectNiveauTree = 0;
			bGEF.Size = new Size(764, 377);
			bGEF.SQLLien = "";
			bGEF.SupportLocalization = false;
			bGEF.TabIndex = 11;
			bGEF.TailleHeader = 20;
			bGEF.Tailleligne = 18;
			bGEF.TailleSupHeader = 20;
			bGEF.Text = "browse3";
			vToolTip.SetToolTip(bGEF, "");
			bGEF.TreeColumn = null;
			((ListeAvecBouton)bGEF).TypeFormSaisie = "";
			bGEFCode.AutoGt = true;
			bGEFCode.ChampSQL = "code_grandtotalperiodeexercice";
			((BColumnHeader)bGEFCode).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFCode).ColForeColor = Color.Black;
			((BColumnHeader)bGEFCode).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFCode).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEFCode).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGEFCode).IconPackImg = null;
			((BColumnHeader)bGEFCode).ImageIndex = 0;
			((BColumnHeader)bGEFCode).ListView = bGEF;
			((BColumnHeader)bGEFCode).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEFCode).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFCode).Text = "Code";
			((BColumnHeader)bGEFCode).Width = 90;
			bGEFGt.AutoGt = true;
			bGEFGt.ChampSQL = "gt_fac";
			((BColumnHeader)bGEFGt).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFGt).ColForeColor = Color.Black;
			((BColumnHeader)bGEFGt).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFGt).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEFGt).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGEFGt).IconPackImg = null;
			((BColumnHeader)bGEFGt).ListView = bGEF;
			((BColumnHeader)bGEFGt).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEFGt).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFGt).Text = "Grand total d'exercice";
			((BColumnHeader)bGEFGt).Width = 90;
			bGEFGtp.AutoGt = true;
			bGEFGtp.ChampSQL = "gtp_fac";
			((BColumnHeader)bGEFGtp).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFGtp).ColForeColor = Color.Black;
			((BColumnHeader)bGEFGtp).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFGtp).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEFGtp).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGEFGtp).IconPackImg = null;
			((BColumnHeader)bGEFGtp).ListView = bGEF;
			((BColumnHeader)bGEFGtp).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEFGtp).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFGtp).Text = "Grand total d'exercice perpétuel absolue";
			((BColumnHeader)bGEFGtp).Width = 90;
			bGEFGtr.AutoGt = true;
			bGEFGtr.ChampSQL = "gtr_fac";
			((BColumnHeader)bGEFGtr).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFGtr).ColForeColor = Color.Black;
			((BColumnHeader)bGEFGtr).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFGtr).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEFGtr).FormatChamp = ColumnCasing.Pascal;
			((BColumnHeader)bGEFGtr).IconPackImg = null;
			((BColumnHeader)bGEFGtr).ListView = bGEF;
			((BColumnHeader)bGEFGtr).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEFGtr).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFGtr).Text = "Grand total d'exercice perpétuel réel";
			((BColumnHeader)bGEFGtr).Width = 90;
			bGEFheurecloture.AutoGt = true;
			bGEFheurecloture.ChampSQL = "heurecloture";
			((BColumnHeader)bGEFheurecloture).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFheurecloture).ColForeColor = Color.Black;
			((BColumnHeader)bGEFheurecloture).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFheurecloture).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEFheurecloture).FormatChamp = ColumnCasing.DateTime;
			((BColumnHeader)bGEFheurecloture).IconPackImg = null;
			((BColumnHeader)bGEFheurecloture).ListView = bGEF;
			((BColumnHeader)bGEFheurecloture).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEFheurecloture).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFheurecloture).Text = "Horodatage";
			((BColumnHeader)bGEFheurecloture).Width = 90;
			bGEFMontantpartaux.AutoGt = true;
			bGEFMontantpartaux.ChampSQL = "montantpartaux_fac";
			((BColumnHeader)bGEFMontantpartaux).ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFMontantpartaux).ColForeColor = Color.Black;
			((BColumnHeader)bGEFMontantpartaux).Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFMontantpartaux).ForeColor = SystemColors.ControlText;
			((BColumnHeader)bGEFMontantpartaux).FormatChamp = ColumnCasing.Texte;
			((BColumnHeader)bGEFMontantpartaux).IconPackImg = null;
			((BColumnHeader)bGEFMontantpartaux).ListView = bGEF;
			((BColumnHeader)bGEFMontantpartaux).MargeColumn = new Rectangle(0, 0, 0, 0);
			((BColumnHeader)bGEFMontantpartaux).SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			((BColumnHeader)bGEFMontantpartaux).Text = "Montant par taux";
			((BColumnHeader)bGEFMontantpartaux).Width = 180;
			vLabel1.Location = new Point(13, 19);
			vLabel1.Name = "vLabel1";
			vLabel1.Size = new Size(67, 21);
			vLabel1.TabIndex = 3;
			vLabel1.Text = "Poste (NUR)";
			vLabel1.TextAlign = ContentAlignment.MiddleLeft;
			vToolTip.SetToolTip(vLabel1, "");
			vNumericUpDown1.BackColor = SystemColors.Window;
			vNumericUpDown1.ForeColor = SystemColors.WindowText;
			vNumericUpDown1.Location = new Point(97, 19);
			vNumericUpDown1.Maximum = new decimal(new int[4] { 10000, 0, 0, 0 });
			vNumericUpDown1.Name = "vNumericUpDown1";
			vNumericUpDown1.Size = new Size(100, 21);
			vNumericUpDown1.TabIndex = 4;
			vToolTip.SetToolTip(vNumericUpDown1, "");
			vNumericUpDown1.DataChanged += new EventHandler(vNumericUpDown1_DataChanged);
			vLabel2.Location = new Point(203, 19);
			vLabel2.Name = "vLabel2";
			vLabel2.Size = new Size(228, 21);
			vLabel2.TabIndex = 5;
			vLabel2.Text = "Période d'archivage (Heure de clôture) du";
			vLabel2.TextAlign = ContentAlignment.MiddleLeft;
			vToolTip.SetToolTip(vLabel2, "");
			avDate1.BackColor = SystemColors.Control;
			avDate1.DateMin = null;
			avDate1.Location = new Point(437, 19);
			avDate1.MinimumSize = new Size(0, 22);
			avDate1.Name = "avDate1";
			avDate1.Size = new Size(101, 22);
			avDate1.TabIndex = 6;
			vToolTip.SetToolTip(avDate1, "");
			avDate1.DataChanged += new EventHandler(avDate1_DataChanged);
			avDate2.BackColor = SystemColors.Control;
			avDate2.DateMin = avDate1;
			avDate2.Location = new Point(587, 19);
			avDate2.MinimumSize = new Size(0, 22);
			avDate2.Name = "avDate2";
			avDate2.Size = new Size(101, 22);
			avDate2.TabIndex = 7;
			vToolTip.SetToolTip(avDate2, "");
			avDate2.DataChanged += new EventHandler(avDate2_DataChanged);
			vLabel3.Location = new Point(544, 19);
			vLabel3.Name = "vLabel3";
			vLabel3.Size = new Size(37, 21);
			vLabel3.TabIndex = 8;
			vLabel3.Text = "au";
			vLabel3.TextAlign = ContentAlignment.MiddleLeft;
			vToolTip.SetToolTip(vLabel3, "");
			vButton1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			vButton1.IconSize = 32;
			vButton1.ImageAlign = ContentAlignment.MiddleLeft;
			vButton1.ImageFromIconPack = "Traitement";
			vButton1.Location = new Point(12, 465);
			vButton1.MultiLineLabel = true;
			vButton1.Name = "vButton1";
			vButton1.Size = new Size(108, 23);
			vButton1.TabIndex = 9;
			vButton1.Text = "Exportation";
			vToolTip.SetToolTip(vButton1, "");
			vButton1.UseVisualStyleBackColor = true;
			vButton1.Click += new EventHandler(vButton1_Click);
			saveFileDialog1.DefaultExt = "csv";
			saveFileDialog1.Filter = "CSV|*.csv";
			saveFileDialog1.RestoreDirectory = true;
			saveFileDialog1.Title = "Exportation des grands totaux";
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(796, 500);
			base.Controls.Add(vButton1);
			base.Controls.Add(vLabel3);
			base.Controls.Add(avDate2);
			base.Controls.Add(avDate1);
			base.Controls.Add(vLabel2);
			base.Controls.Add(vNumericUpDown1);
			base.Controls.Add(vLabel1);
			base.Controls.Add(vTabControl1);
			base.Controls.Add(vButtonTemplate1);
			base.Name = "GrandX";
			Text = "Analyse des grands totaux";
			vToolTip.SetToolTip(this, "");
			base.Load += new EventHandler(GrandX_Load);
			vTabControl1.ResumeLayout(false);
			vGTicket.ResumeLayout(false);
			vGTotal.ResumeLayout(false);
			vGMois.ResumeLayout(false);
			vGAnnee.ResumeLayout(false);
			vGTotalFac.ResumeLayout(false);
			vGMoisFac.ResumeLayout(false);
			vGAnneeFac.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
