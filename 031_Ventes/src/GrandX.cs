/*
 * Shows archived grand totals for one NUR value over a closing-time date range, with one grid per
 * tab: ticket, daily, monthly and fiscal-year totals, plus facture variants of the last three. The
 * constructor builds the controls and then attaches cell formatters to the code and
 * amount-per-rate columns. On load, the NUR comes from the current service. Any change to the NUR,
 * either date or the selected tab then goes through calculFiltre. calculFiltre rewrites the WHERE
 * clause of the visible grid only, and reloads that grid only if the clause changed. The export
 * button writes a CSV for the same NUR and dates, whatever tab is shown.
 */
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
			bGTCode.FormatChamp = ColumnCasing.Majuscule;
			// The formatter casts Reader[0] to long, so the no_grandticket and no_ligvte columns
			// must come back as 64-bit integers. Both ticket columns share this formatting.
			bGTCode.procStyle = (IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader) => Signature.FormatNF525DocumentTicket((long)Reader[0]);
			bGTCodeTicket.FormatChamp = ColumnCasing.Majuscule;
			bGTCodeTicket.procStyle = (IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader) => Signature.FormatNF525DocumentTicket((long)Reader[0]);
			// Created after InitializeComponent, because it needs the index bGTCodeTicket got when
			// it was added to bGT's columns. The instance is not kept in a field.
			new AvSaisie.Lieur.LieurDebit(bGT, bGTCodeTicket.Index, true);
			bGTMontantpartaux.FormatChamp = ColumnCasing.Majuscule;
			// All seven grids give their amount-per-rate column to the same parser. That column is
			// montantpartaux, or montantpartaux_fac on the facture tabs.
			bGTMontantpartaux.procStyle = PTransformMontantpartaux;
			bGJMontantpartaux.FormatChamp = ColumnCasing.Majuscule;
			bGJMontantpartaux.procStyle = PTransformMontantpartaux;
			bGMMontantpartaux.FormatChamp = ColumnCasing.Majuscule;
			bGMMontantpartaux.procStyle = PTransformMontantpartaux;
			bGEMontantpartaux.FormatChamp = ColumnCasing.Majuscule;
			bGEMontantpartaux.procStyle = PTransformMontantpartaux;
			bGJFMontantpartaux.FormatChamp = ColumnCasing.Majuscule;
			bGJFMontantpartaux.procStyle = PTransformMontantpartaux;
			bGMFMontantpartaux.FormatChamp = ColumnCasing.Majuscule;
			bGMFMontantpartaux.procStyle = PTransformMontantpartaux;
			bGEFMontantpartaux.FormatChamp = ColumnCasing.Majuscule;
			bGEFMontantpartaux.procStyle = PTransformMontantpartaux;
		}

		/// <summary>
		/// Reader[0] holds entries split by '|', each one "rate:amount". Every entry must contain a
		/// colon, or array2[1] throws. The rate is divided by 10000 and printed as a percent; the
		/// amount is divided by 100. Both use the current culture. For example, "2000:1550" gives
		/// rate 0.2, shown as 20 % with two decimals, and amount 15.5. Each entry ends with a
		/// space. An empty string returns "" with nothing parsed.
		/// </summary>
		private string PTransformMontantpartaux(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
		{
			string text = (string)Reader[0];
			if (text != "")
			{
				StringBuilder stringBuilder = new StringBuilder();
				foreach (string text2 in text.Split('|'))
				{
					string[] array2 = text2.Split(':');
					decimal num = Convert.ToDecimal(array2[0]) / 10000m;
					decimal num2 = Convert.ToDecimal(array2[1]) / 100m;
					stringBuilder.AppendFormat("{0} à {1:p} ", num2, num);
				}
				return stringBuilder.ToString();
			}
			return "";
		}

		/// <summary>
		/// This handler and the ones for the two dates and the tab change all funnel into
		/// calculFiltre. Any input change therefore refreshes only the visible grid.
		/// </summary>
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
			// The NUR is set before the first filter runs, so the initial query is already limited
			// to the current service's number.
			vNumericUpDown1.ValueInt = SGBDM.Replicateur.CurrentService.NUR;
			calculFiltre();
		}

		/// <summary>
		/// Each branch sets the table and reference key of its own grid. Only the branch for the
		/// selected tab runs, so hidden grids keep their last query until they are shown.
		/// </summary>
		private void calculFiltre()
		{
			if (vTabControl1.SelectedTab == vGTicket)
			{
				bGT.SqlAddTable = "grandticket";
				bGT.SqlChampDeReference = "no_grandticket";
				// The mask keeps the low 14 bits of the key, and those bits must equal the NUR.
				// For example, key 49157 (3*16384+5) masked gives 5, so it matches NUR 5. The end
				// date plus one day is an exclusive bound, so records closed at any time on the
				// end date are kept.
				string text = $"no_grandticket & {16383} = {vNumericUpDown1.ValueInt} and heurecloture >= '{StringSQL.FormatSQLDate(avDate1.Date)}' and heurecloture < '{StringSQL.FormatSQLDate(avDate2.Date.AddDays(1.0))}'";
				// Comparing the clause text skips GeneListe when nothing changed, such as
				// returning to a tab with the same NUR and dates.
				if (bGT.SqlAddWhere != text)
				{
					bGT.SqlAddWhere = text;
					bGT.GeneListe();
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
					bGJ.GeneListe();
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
					bGM.GeneListe();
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
					bGE.GeneListe();
				}
			}
			// This grid reads the same grandtotal table as bGJ; only its columns differ, being the
			// _fac fields. The monthly and year facture branches below mirror bGM and bGE in the
			// same way.
			if (vTabControl1.SelectedTab == vGTotalFac)
			{
				bGJF.SqlAddTable = "grandtotal";
				bGJF.SqlChampDeReference = "no_grandtotal";
				string text5 = $"no_grandtotal & {16383} = {vNumericUpDown1.ValueInt} and heurecloture >= '{StringSQL.FormatSQLDate(avDate1.Date)}' and heurecloture < '{StringSQL.FormatSQLDate(avDate2.Date.AddDays(1.0))}'";
				if (bGJF.SqlAddWhere != text5)
				{
					bGJF.SqlAddWhere = text5;
					bGJF.GeneListe();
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
					bGMF.GeneListe();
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
					bGEF.GeneListe();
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
				// The file name, NUR and dates are copied into locals, so the export delegate uses
				// the values read when the dialog closed, not what the controls hold when it runs.
				string text = saveFileDialog1.FileName;
				int pNUR = vNumericUpDown1.ValueInt;
				DateTime pDateDebut = avDate1.Date;
				DateTime pDateFin = avDate2.Date;
				// The first delegate receives the ContexteFrontEnd that SGBDM.Action supplies and
				// runs the export. The second shows the translated "Terminé" message.
				SGBDM.Action(FindForm(), delegate(ContexteFrontEnd c)
				{
					MetierGrandTotalPeriode.Export(c, text, pNUR, pDateDebut, pDateFin);
				}, delegate
				{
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

		/// <summary>
		/// The grids get their columns and SQL fields here, and the event handlers are wired here.
		/// The constructor must call this first, because the formatters it attaches need these
		/// column objects. avDate2.DateMin points at avDate1, which ties the end date to the start
		/// control. The NUR spinner is capped at 10000.
		/// </summary>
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
			bGT.BClone = null;
			bGT.BCreer = null;
			bGT.BLien = null;
			bGT.BModifier = null;
			bGT.BSelect = null;
			bGT.BSupprimer = null;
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
			bGT.SelectNiveauTree = 0;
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
			bGT.TypeFormSaisie = "";
			bGTCode.AutoGt = true;
			bGTCode.ChampSQL = "no_grandticket";
			bGTCode.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTCode.ColForeColor = Color.Black;
			bGTCode.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTCode.ForeColor = SystemColors.ControlText;
			bGTCode.IconPackImg = null;
			bGTCode.ImageIndex = 0;
			bGTCode.ListView = bGT;
			bGTCode.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGTCode.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTCode.Text = "Code";
			bGTCode.Width = 90;
			bGTGt.AutoGt = true;
			bGTGt.ChampSQL = "gt";
			bGTGt.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTGt.ColForeColor = Color.Black;
			bGTGt.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTGt.ForeColor = SystemColors.ControlText;
			bGTGt.FormatChamp = ColumnCasing.Pascal;
			bGTGt.IconPackImg = null;
			bGTGt.ListView = bGT;
			bGTGt.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGTGt.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTGt.Text = "Grand total ticket";
			bGTGt.Width = 90;
			bGTGtp.AutoGt = true;
			bGTGtp.ChampSQL = "gtp";
			bGTGtp.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTGtp.ColForeColor = Color.Black;
			bGTGtp.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTGtp.ForeColor = SystemColors.ControlText;
			bGTGtp.FormatChamp = ColumnCasing.Pascal;
			bGTGtp.IconPackImg = null;
			bGTGtp.ListView = bGT;
			bGTGtp.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGTGtp.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTGtp.Text = "Grand total ticket perpétuel absolue";
			bGTGtp.Width = 90;
			bGTGtr.AutoGt = true;
			bGTGtr.ChampSQL = "gtr";
			bGTGtr.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTGtr.ColForeColor = Color.Black;
			bGTGtr.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTGtr.ForeColor = SystemColors.ControlText;
			bGTGtr.FormatChamp = ColumnCasing.Pascal;
			bGTGtr.IconPackImg = null;
			bGTGtr.ListView = bGT;
			bGTGtr.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGTGtr.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTGtr.Text = "Grand total ticket perpétuel réel";
			bGTGtr.Width = 90;
			bGTheurecloture.AutoGt = true;
			bGTheurecloture.ChampSQL = "heurecloture";
			bGTheurecloture.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTheurecloture.ColForeColor = Color.Black;
			bGTheurecloture.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTheurecloture.ForeColor = SystemColors.ControlText;
			bGTheurecloture.FormatChamp = ColumnCasing.DateTime;
			bGTheurecloture.IconPackImg = null;
			bGTheurecloture.ListView = bGT;
			bGTheurecloture.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGTheurecloture.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTheurecloture.Text = "Horodatage";
			bGTheurecloture.Width = 90;
			bGTMontantpartaux.AutoGt = true;
			bGTMontantpartaux.ChampSQL = "montantpartaux";
			bGTMontantpartaux.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTMontantpartaux.ColForeColor = Color.Black;
			bGTMontantpartaux.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTMontantpartaux.ForeColor = SystemColors.ControlText;
			bGTMontantpartaux.FormatChamp = ColumnCasing.Texte;
			bGTMontantpartaux.IconPackImg = null;
			bGTMontantpartaux.ListView = bGT;
			bGTMontantpartaux.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGTMontantpartaux.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTMontantpartaux.Text = "Montant par taux";
			bGTMontantpartaux.Width = 180;
			bGTCodeTicket.AutoGt = true;
			bGTCodeTicket.ChampSQL = "no_ligvte";
			bGTCodeTicket.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTCodeTicket.ColForeColor = Color.Black;
			bGTCodeTicket.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTCodeTicket.ForeColor = SystemColors.ControlText;
			bGTCodeTicket.FormatChamp = ColumnCasing.Majuscule;
			bGTCodeTicket.IconPackImg = null;
			bGTCodeTicket.ListView = bGT;
			bGTCodeTicket.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGTCodeTicket.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGTCodeTicket.Text = "Code du ticket";
			bGTCodeTicket.Width = 90;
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
			bGJ.BClone = null;
			bGJ.BCreer = null;
			bGJ.BLien = null;
			bGJ.BModifier = null;
			bGJ.BSelect = null;
			bGJ.BSupprimer = null;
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
			bGJ.SelectNiveauTree = 0;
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
			bGJ.TypeFormSaisie = "";
			bGJCode.AutoGt = true;
			bGJCode.ChampSQL = "code_grandtotal";
			bGJCode.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJCode.ColForeColor = Color.Black;
			bGJCode.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJCode.ForeColor = SystemColors.ControlText;
			bGJCode.FormatChamp = ColumnCasing.Texte;
			bGJCode.IconPackImg = null;
			bGJCode.ImageIndex = 0;
			bGJCode.ListView = bGJ;
			bGJCode.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJCode.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJCode.Text = "Code";
			bGJCode.Width = 90;
			bGJGt.AutoGt = true;
			bGJGt.ChampSQL = "gt";
			bGJGt.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJGt.ColForeColor = Color.Black;
			bGJGt.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJGt.ForeColor = SystemColors.ControlText;
			bGJGt.FormatChamp = ColumnCasing.Pascal;
			bGJGt.IconPackImg = null;
			bGJGt.ListView = bGJ;
			bGJGt.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJGt.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJGt.Text = "Grand total journalier";
			bGJGt.Width = 90;
			bGJGtp.AutoGt = true;
			bGJGtp.ChampSQL = "gtp";
			bGJGtp.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJGtp.ColForeColor = Color.Black;
			bGJGtp.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJGtp.ForeColor = SystemColors.ControlText;
			bGJGtp.FormatChamp = ColumnCasing.Pascal;
			bGJGtp.IconPackImg = null;
			bGJGtp.ListView = bGJ;
			bGJGtp.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJGtp.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJGtp.Text = "Grand total journalier perpétuel absolue";
			bGJGtp.Width = 90;
			bGJGtr.AutoGt = true;
			bGJGtr.ChampSQL = "gtr";
			bGJGtr.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJGtr.ColForeColor = Color.Black;
			bGJGtr.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJGtr.ForeColor = SystemColors.ControlText;
			bGJGtr.FormatChamp = ColumnCasing.Pascal;
			bGJGtr.IconPackImg = null;
			bGJGtr.ListView = bGJ;
			bGJGtr.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJGtr.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJGtr.Text = "Grand total journalier perpétuel réel";
			bGJGtr.Width = 90;
			bGJheurecloture.AutoGt = true;
			bGJheurecloture.ChampSQL = "heurecloture";
			bGJheurecloture.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJheurecloture.ColForeColor = Color.Black;
			bGJheurecloture.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJheurecloture.ForeColor = SystemColors.ControlText;
			bGJheurecloture.FormatChamp = ColumnCasing.DateTime;
			bGJheurecloture.IconPackImg = null;
			bGJheurecloture.ListView = bGJ;
			bGJheurecloture.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJheurecloture.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJheurecloture.Text = "Horodatage";
			bGJheurecloture.Width = 90;
			bGJMontantpartaux.AutoGt = true;
			bGJMontantpartaux.ChampSQL = "montantpartaux";
			bGJMontantpartaux.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJMontantpartaux.ColForeColor = Color.Black;
			bGJMontantpartaux.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJMontantpartaux.ForeColor = SystemColors.ControlText;
			bGJMontantpartaux.FormatChamp = ColumnCasing.Texte;
			bGJMontantpartaux.IconPackImg = null;
			bGJMontantpartaux.ListView = bGJ;
			bGJMontantpartaux.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJMontantpartaux.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJMontantpartaux.Text = "Montant par taux";
			bGJMontantpartaux.Width = 180;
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
			bGM.BClone = null;
			bGM.BCreer = null;
			bGM.BLien = null;
			bGM.BModifier = null;
			bGM.BSelect = null;
			bGM.BSupprimer = null;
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
			bGM.SelectNiveauTree = 0;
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
			bGM.TypeFormSaisie = "";
			bGMCode.AutoGt = true;
			bGMCode.ChampSQL = "code_grandtotalperiode";
			bGMCode.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMCode.ColForeColor = Color.Black;
			bGMCode.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMCode.ForeColor = SystemColors.ControlText;
			bGMCode.FormatChamp = ColumnCasing.Texte;
			bGMCode.IconPackImg = null;
			bGMCode.ImageIndex = 0;
			bGMCode.ListView = bGM;
			bGMCode.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMCode.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMCode.Text = "Code";
			bGMCode.Width = 90;
			bGMGt.AutoGt = true;
			bGMGt.ChampSQL = "gt";
			bGMGt.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMGt.ColForeColor = Color.Black;
			bGMGt.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMGt.ForeColor = SystemColors.ControlText;
			bGMGt.FormatChamp = ColumnCasing.Pascal;
			bGMGt.IconPackImg = null;
			bGMGt.ListView = bGM;
			bGMGt.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMGt.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMGt.Text = "Grand total mensuel";
			bGMGt.Width = 90;
			bGMGtp.AutoGt = true;
			bGMGtp.ChampSQL = "gtp";
			bGMGtp.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMGtp.ColForeColor = Color.Black;
			bGMGtp.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMGtp.ForeColor = SystemColors.ControlText;
			bGMGtp.FormatChamp = ColumnCasing.Pascal;
			bGMGtp.IconPackImg = null;
			bGMGtp.ListView = bGM;
			bGMGtp.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMGtp.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMGtp.Text = "Grand total mensuel perpétuel absolue";
			bGMGtp.Width = 90;
			bGMGtr.AutoGt = true;
			bGMGtr.ChampSQL = "gtr";
			bGMGtr.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMGtr.ColForeColor = Color.Black;
			bGMGtr.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMGtr.ForeColor = SystemColors.ControlText;
			bGMGtr.FormatChamp = ColumnCasing.Pascal;
			bGMGtr.IconPackImg = null;
			bGMGtr.ListView = bGM;
			bGMGtr.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMGtr.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMGtr.Text = "Grand total mensuel perpétuel réel";
			bGMGtr.Width = 90;
			bGMheurecloture.AutoGt = true;
			bGMheurecloture.ChampSQL = "heurecloture";
			bGMheurecloture.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMheurecloture.ColForeColor = Color.Black;
			bGMheurecloture.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMheurecloture.ForeColor = SystemColors.ControlText;
			bGMheurecloture.FormatChamp = ColumnCasing.DateTime;
			bGMheurecloture.IconPackImg = null;
			bGMheurecloture.ListView = bGM;
			bGMheurecloture.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMheurecloture.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMheurecloture.Text = "Horodatage";
			bGMheurecloture.Width = 90;
			bGMMontantpartaux.AutoGt = true;
			bGMMontantpartaux.ChampSQL = "montantpartaux";
			bGMMontantpartaux.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMMontantpartaux.ColForeColor = Color.Black;
			bGMMontantpartaux.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMMontantpartaux.ForeColor = SystemColors.ControlText;
			bGMMontantpartaux.FormatChamp = ColumnCasing.Texte;
			bGMMontantpartaux.IconPackImg = null;
			bGMMontantpartaux.ListView = bGM;
			bGMMontantpartaux.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMMontantpartaux.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMMontantpartaux.Text = "Montant par taux";
			bGMMontantpartaux.Width = 180;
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
			bGE.BClone = null;
			bGE.BCreer = null;
			bGE.BLien = null;
			bGE.BModifier = null;
			bGE.BSelect = null;
			bGE.BSupprimer = null;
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
			bGE.SelectNiveauTree = 0;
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
			bGE.TypeFormSaisie = "";
			bGECode.AutoGt = true;
			bGECode.ChampSQL = "code_grandtotalperiodeexercice";
			bGECode.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGECode.ColForeColor = Color.Black;
			bGECode.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGECode.ForeColor = SystemColors.ControlText;
			bGECode.FormatChamp = ColumnCasing.Texte;
			bGECode.IconPackImg = null;
			bGECode.ImageIndex = 0;
			bGECode.ListView = bGE;
			bGECode.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGECode.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGECode.Text = "Code";
			bGECode.Width = 90;
			bGEGt.AutoGt = true;
			bGEGt.ChampSQL = "gt";
			bGEGt.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEGt.ColForeColor = Color.Black;
			bGEGt.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEGt.ForeColor = SystemColors.ControlText;
			bGEGt.FormatChamp = ColumnCasing.Pascal;
			bGEGt.IconPackImg = null;
			bGEGt.ListView = bGE;
			bGEGt.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEGt.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEGt.Text = "Grand total d'exercice";
			bGEGt.Width = 90;
			bGEGtp.AutoGt = true;
			bGEGtp.ChampSQL = "gtp";
			bGEGtp.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEGtp.ColForeColor = Color.Black;
			bGEGtp.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEGtp.ForeColor = SystemColors.ControlText;
			bGEGtp.FormatChamp = ColumnCasing.Pascal;
			bGEGtp.IconPackImg = null;
			bGEGtp.ListView = bGE;
			bGEGtp.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEGtp.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEGtp.Text = "Grand total d'exercice perpétuel absolue";
			bGEGtp.Width = 90;
			bGEGtr.AutoGt = true;
			bGEGtr.ChampSQL = "gtr";
			bGEGtr.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEGtr.ColForeColor = Color.Black;
			bGEGtr.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEGtr.ForeColor = SystemColors.ControlText;
			bGEGtr.FormatChamp = ColumnCasing.Pascal;
			bGEGtr.IconPackImg = null;
			bGEGtr.ListView = bGE;
			bGEGtr.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEGtr.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEGtr.Text = "Grand total d'exercice perpétuel réel";
			bGEGtr.Width = 90;
			bGEheurecloture.AutoGt = true;
			bGEheurecloture.ChampSQL = "heurecloture";
			bGEheurecloture.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEheurecloture.ColForeColor = Color.Black;
			bGEheurecloture.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEheurecloture.ForeColor = SystemColors.ControlText;
			bGEheurecloture.FormatChamp = ColumnCasing.DateTime;
			bGEheurecloture.IconPackImg = null;
			bGEheurecloture.ListView = bGE;
			bGEheurecloture.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEheurecloture.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEheurecloture.Text = "Horodatage";
			bGEheurecloture.Width = 90;
			bGEMontantpartaux.AutoGt = true;
			bGEMontantpartaux.ChampSQL = "montantpartaux";
			bGEMontantpartaux.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEMontantpartaux.ColForeColor = Color.Black;
			bGEMontantpartaux.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEMontantpartaux.ForeColor = SystemColors.ControlText;
			bGEMontantpartaux.FormatChamp = ColumnCasing.Texte;
			bGEMontantpartaux.IconPackImg = null;
			bGEMontantpartaux.ListView = bGE;
			bGEMontantpartaux.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEMontantpartaux.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEMontantpartaux.Text = "Montant par taux";
			bGEMontantpartaux.Width = 180;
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
			bGJF.BClone = null;
			bGJF.BCreer = null;
			bGJF.BLien = null;
			bGJF.BModifier = null;
			bGJF.BSelect = null;
			bGJF.BSupprimer = null;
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
			bGJF.SelectNiveauTree = 0;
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
			bGJF.TypeFormSaisie = "";
			bGJFCode.AutoGt = true;
			bGJFCode.ChampSQL = "code_grandtotal";
			bGJFCode.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFCode.ColForeColor = Color.Black;
			bGJFCode.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFCode.ForeColor = SystemColors.ControlText;
			bGJFCode.FormatChamp = ColumnCasing.Texte;
			bGJFCode.IconPackImg = null;
			bGJFCode.ImageIndex = 0;
			bGJFCode.ListView = bGJF;
			bGJFCode.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJFCode.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFCode.Text = "Code";
			bGJFCode.Width = 90;
			bGJFGt.AutoGt = true;
			bGJFGt.ChampSQL = "gt_fac";
			bGJFGt.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFGt.ColForeColor = Color.Black;
			bGJFGt.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFGt.ForeColor = SystemColors.ControlText;
			bGJFGt.FormatChamp = ColumnCasing.Pascal;
			bGJFGt.IconPackImg = null;
			bGJFGt.ListView = bGJF;
			bGJFGt.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJFGt.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFGt.Text = "Grand total journalier";
			bGJFGt.Width = 90;
			bGJFGtp.AutoGt = true;
			bGJFGtp.ChampSQL = "gtp_fac";
			bGJFGtp.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFGtp.ColForeColor = Color.Black;
			bGJFGtp.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFGtp.ForeColor = SystemColors.ControlText;
			bGJFGtp.FormatChamp = ColumnCasing.Pascal;
			bGJFGtp.IconPackImg = null;
			bGJFGtp.ListView = bGJF;
			bGJFGtp.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJFGtp.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFGtp.Text = "Grand total journalier perpétuel absolue";
			bGJFGtp.Width = 90;
			bGJFGtr.AutoGt = true;
			bGJFGtr.ChampSQL = "gtr_fac";
			bGJFGtr.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFGtr.ColForeColor = Color.Black;
			bGJFGtr.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFGtr.ForeColor = SystemColors.ControlText;
			bGJFGtr.FormatChamp = ColumnCasing.Pascal;
			bGJFGtr.IconPackImg = null;
			bGJFGtr.ListView = bGJF;
			bGJFGtr.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJFGtr.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFGtr.Text = "Grand total journalier perpétuel réel";
			bGJFGtr.Width = 90;
			bGJFheurecloture.AutoGt = true;
			bGJFheurecloture.ChampSQL = "heurecloture";
			bGJFheurecloture.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFheurecloture.ColForeColor = Color.Black;
			bGJFheurecloture.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFheurecloture.ForeColor = SystemColors.ControlText;
			bGJFheurecloture.FormatChamp = ColumnCasing.DateTime;
			bGJFheurecloture.IconPackImg = null;
			bGJFheurecloture.ListView = bGJF;
			bGJFheurecloture.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJFheurecloture.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFheurecloture.Text = "Horodatage";
			bGJFheurecloture.Width = 90;
			bGJFMontantpartaux.AutoGt = true;
			bGJFMontantpartaux.ChampSQL = "montantpartaux_fac";
			bGJFMontantpartaux.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFMontantpartaux.ColForeColor = Color.Black;
			bGJFMontantpartaux.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFMontantpartaux.ForeColor = SystemColors.ControlText;
			bGJFMontantpartaux.FormatChamp = ColumnCasing.Texte;
			bGJFMontantpartaux.IconPackImg = null;
			bGJFMontantpartaux.ListView = bGJF;
			bGJFMontantpartaux.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGJFMontantpartaux.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGJFMontantpartaux.Text = "Montant par taux";
			bGJFMontantpartaux.Width = 180;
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
			bGMF.BClone = null;
			bGMF.BCreer = null;
			bGMF.BLien = null;
			bGMF.BModifier = null;
			bGMF.BSelect = null;
			bGMF.BSupprimer = null;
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
			bGMF.SelectNiveauTree = 0;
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
			bGMF.TypeFormSaisie = "";
			bGMFCode.AutoGt = true;
			bGMFCode.ChampSQL = "code_grandtotalperiode";
			bGMFCode.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFCode.ColForeColor = Color.Black;
			bGMFCode.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFCode.ForeColor = SystemColors.ControlText;
			bGMFCode.FormatChamp = ColumnCasing.Texte;
			bGMFCode.IconPackImg = null;
			bGMFCode.ImageIndex = 0;
			bGMFCode.ListView = bGMF;
			bGMFCode.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMFCode.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFCode.Text = "Code";
			bGMFCode.Width = 90;
			bGMFGt.AutoGt = true;
			bGMFGt.ChampSQL = "gt_fac";
			bGMFGt.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFGt.ColForeColor = Color.Black;
			bGMFGt.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFGt.ForeColor = SystemColors.ControlText;
			bGMFGt.FormatChamp = ColumnCasing.Pascal;
			bGMFGt.IconPackImg = null;
			bGMFGt.ListView = bGMF;
			bGMFGt.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMFGt.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFGt.Text = "Grand total mensuel";
			bGMFGt.Width = 90;
			bGMFGtp.AutoGt = true;
			bGMFGtp.ChampSQL = "gtp_fac";
			bGMFGtp.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFGtp.ColForeColor = Color.Black;
			bGMFGtp.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFGtp.ForeColor = SystemColors.ControlText;
			bGMFGtp.FormatChamp = ColumnCasing.Pascal;
			bGMFGtp.IconPackImg = null;
			bGMFGtp.ListView = bGMF;
			bGMFGtp.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMFGtp.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFGtp.Text = "Grand total mensuel perpétuel absolue";
			bGMFGtp.Width = 90;
			bGMFGtr.AutoGt = true;
			bGMFGtr.ChampSQL = "gtr_fac";
			bGMFGtr.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFGtr.ColForeColor = Color.Black;
			bGMFGtr.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFGtr.ForeColor = SystemColors.ControlText;
			bGMFGtr.FormatChamp = ColumnCasing.Pascal;
			bGMFGtr.IconPackImg = null;
			bGMFGtr.ListView = bGMF;
			bGMFGtr.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMFGtr.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFGtr.Text = "Grand total mensuel perpétuel réel";
			bGMFGtr.Width = 90;
			bGMFheurecloture.AutoGt = true;
			bGMFheurecloture.ChampSQL = "heurecloture";
			bGMFheurecloture.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFheurecloture.ColForeColor = Color.Black;
			bGMFheurecloture.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFheurecloture.ForeColor = SystemColors.ControlText;
			bGMFheurecloture.FormatChamp = ColumnCasing.DateTime;
			bGMFheurecloture.IconPackImg = null;
			bGMFheurecloture.ListView = bGMF;
			bGMFheurecloture.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMFheurecloture.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFheurecloture.Text = "Horodatage";
			bGMFheurecloture.Width = 90;
			bGMFMontantpartaux.AutoGt = true;
			bGMFMontantpartaux.ChampSQL = "montantpartaux_fac";
			bGMFMontantpartaux.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFMontantpartaux.ColForeColor = Color.Black;
			bGMFMontantpartaux.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFMontantpartaux.ForeColor = SystemColors.ControlText;
			bGMFMontantpartaux.FormatChamp = ColumnCasing.Texte;
			bGMFMontantpartaux.IconPackImg = null;
			bGMFMontantpartaux.ListView = bGMF;
			bGMFMontantpartaux.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGMFMontantpartaux.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGMFMontantpartaux.Text = "Montant par taux";
			bGMFMontantpartaux.Width = 180;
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
			bGEF.BClone = null;
			bGEF.BCreer = null;
			bGEF.BLien = null;
			bGEF.BModifier = null;
			bGEF.BSelect = null;
			bGEF.BSupprimer = null;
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
			bGEF.SelectNiveauTree = 0;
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
			bGEF.TypeFormSaisie = "";
			bGEFCode.AutoGt = true;
			bGEFCode.ChampSQL = "code_grandtotalperiodeexercice";
			bGEFCode.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFCode.ColForeColor = Color.Black;
			bGEFCode.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFCode.ForeColor = SystemColors.ControlText;
			bGEFCode.FormatChamp = ColumnCasing.Texte;
			bGEFCode.IconPackImg = null;
			bGEFCode.ImageIndex = 0;
			bGEFCode.ListView = bGEF;
			bGEFCode.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEFCode.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFCode.Text = "Code";
			bGEFCode.Width = 90;
			bGEFGt.AutoGt = true;
			bGEFGt.ChampSQL = "gt_fac";
			bGEFGt.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFGt.ColForeColor = Color.Black;
			bGEFGt.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFGt.ForeColor = SystemColors.ControlText;
			bGEFGt.FormatChamp = ColumnCasing.Pascal;
			bGEFGt.IconPackImg = null;
			bGEFGt.ListView = bGEF;
			bGEFGt.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEFGt.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFGt.Text = "Grand total d'exercice";
			bGEFGt.Width = 90;
			bGEFGtp.AutoGt = true;
			bGEFGtp.ChampSQL = "gtp_fac";
			bGEFGtp.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFGtp.ColForeColor = Color.Black;
			bGEFGtp.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFGtp.ForeColor = SystemColors.ControlText;
			bGEFGtp.FormatChamp = ColumnCasing.Pascal;
			bGEFGtp.IconPackImg = null;
			bGEFGtp.ListView = bGEF;
			bGEFGtp.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEFGtp.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFGtp.Text = "Grand total d'exercice perpétuel absolue";
			bGEFGtp.Width = 90;
			bGEFGtr.AutoGt = true;
			bGEFGtr.ChampSQL = "gtr_fac";
			bGEFGtr.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFGtr.ColForeColor = Color.Black;
			bGEFGtr.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFGtr.ForeColor = SystemColors.ControlText;
			bGEFGtr.FormatChamp = ColumnCasing.Pascal;
			bGEFGtr.IconPackImg = null;
			bGEFGtr.ListView = bGEF;
			bGEFGtr.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEFGtr.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFGtr.Text = "Grand total d'exercice perpétuel réel";
			bGEFGtr.Width = 90;
			bGEFheurecloture.AutoGt = true;
			bGEFheurecloture.ChampSQL = "heurecloture";
			bGEFheurecloture.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFheurecloture.ColForeColor = Color.Black;
			bGEFheurecloture.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFheurecloture.ForeColor = SystemColors.ControlText;
			bGEFheurecloture.FormatChamp = ColumnCasing.DateTime;
			bGEFheurecloture.IconPackImg = null;
			bGEFheurecloture.ListView = bGEF;
			bGEFheurecloture.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEFheurecloture.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFheurecloture.Text = "Horodatage";
			bGEFheurecloture.Width = 90;
			bGEFMontantpartaux.AutoGt = true;
			bGEFMontantpartaux.ChampSQL = "montantpartaux_fac";
			bGEFMontantpartaux.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFMontantpartaux.ColForeColor = Color.Black;
			bGEFMontantpartaux.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFMontantpartaux.ForeColor = SystemColors.ControlText;
			bGEFMontantpartaux.FormatChamp = ColumnCasing.Texte;
			bGEFMontantpartaux.IconPackImg = null;
			bGEFMontantpartaux.ListView = bGEF;
			bGEFMontantpartaux.MargeColumn = new Rectangle(0, 0, 0, 0);
			bGEFMontantpartaux.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			bGEFMontantpartaux.Text = "Montant par taux";
			bGEFMontantpartaux.Width = 180;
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
