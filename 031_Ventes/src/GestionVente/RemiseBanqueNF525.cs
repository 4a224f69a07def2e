/*
 * Drives the screen where an operator counts the cash of one sales day's till and sees the
 * resulting float, cash balance, bank deposit and new float. The MetierJourneeVente object comes
 * from the constructor, from SetBrowseContext, or is loaded by reference when editing. DataLoaded
 * then hands it to the counting control together with the FondDeCaisse flag. Each validated count
 * recomputes the totals through SGBDM.Action and caches them in _DonneesRemiseBanque, which the
 * value-change handler and CheckData reuse. Saving can first ask for confirmation before deferring
 * to the business object's own checks.
 */
namespace Ventes.GestionVente;

using System;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using ObnoTor;
using DesignProgress;
using Ventes.NF525;
using TemplateRecord;
using TemplateObjet;
using VegaControl;
using evroBex;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using Browse;
using LienSGBDM;
using LoadResources;
using ImpressionDirect;
using logger;

public class RemiseBanqueNF525 : RecordMetier
{
	private IContainer components;
	/// <summary>
	/// Filled by SetTitre from FondDeCaisse each time a title is requested.
	/// </summary>
	public string Titre = "";

	private VPanel vPNormal;

	private VLabel vLabel2;

	private VLabel vLabel7;

	private VLabel vLabel6;

	private VLabel vLabel5;

	private VLabel vLabel4;

	private VLabel vLabel3;

	private VLabel vLabel10;

	private VLabel vLabel9;

	private VLabel vLabel8;

	private VLabel vLFondCaisse;

	private VSeparator vSeparator2;

	private VSeparator vSeparator1;

	private VLabel vNewFc;

	private VLabel vLTotal;

	private VLabel vLEs;

	private VLabel vLFC;

	private VSeparator vSeparator3;

	private SaisieMonnaies saisieMonnaies1;

	private VLabel vLRemiseEnBanque;

	private VSeparator vSeparator4;

	private MetierJourneeVente _MetierJourneeVente;

	/// <summary>
	/// Result of the last CalCulRemiseEnBanque; it stays null until the counting control first
	/// validates, so EvValeurs does nothing and CheckData skips its warning until then.
	/// </summary>
	private MetierJourneeVente.DonneesRemiseBanque _DonneesRemiseBanque;

	/// <summary>
	/// Selects the float title instead of the bank-deposit title, is passed to the counting
	/// control, and turns off the too-high deposit warning.
	/// </summary>
	public bool FondDeCaisse;

	public RemiseBanqueNF525()
	{
		this.InitializeComponent();
	}

	public RemiseBanqueNF525(MetierJourneeVente MetierJourneeVente): this()
	{
		this._MetierJourneeVente = MetierJourneeVente;
	}

	/// <summary>
	/// Keeps an object already supplied; otherwise loads the sales day from _Reference converted to
	/// a string.
	/// </summary>
	protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
	{
		if (this._MetierJourneeVente == null)
			this._MetierJourneeVente = MetierJourneeVente.LoadEntVte(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(this._Reference), false, false, false);
		return this._MetierJourneeVente;
	}

	protected override CMetier CreationMetier()
	{
		return this._MetierJourneeVente;
	}

	protected override string GetSQLTableName()
	{
		return "gestioncaisse";
	}

	private void SetTitre()
	{
		if (this.FondDeCaisse)
			this.Titre = LoadPack.Translate("Fonds de caisse");
		else
			this.Titre = LoadPack.Translate("Remise en banque");
	}

	protected override string GetTitleOnCreate()
	{
		this.SetTitre();
		// The till number is shown modulo 100, so a till value of 1203 displays as "caisse 3".
		if (this._MetierJourneeVente != null)
			return this.Titre + string.Format(" : {0:d} magasin {1} caisse {2}", this._MetierJourneeVente.GetEntVteDateVte(), this._MetierJourneeVente.GetCodeMagasin(), this._MetierJourneeVente.GetEntVteCaisse() % 100);
		return this.Titre;
	}

	protected override string GetTitleOnUpdate()
	{
		this.SetTitre();
		if (this._MetierJourneeVente != null)
			return this.Titre + string.Format(" : {0:d} magasin {1} caisse {2}", this._MetierJourneeVente.GetEntVteDateVte(), this._MetierJourneeVente.GetCodeMagasin(), this._MetierJourneeVente.GetEntVteCaisse() % 100);
		return this.Titre;
	}

	protected override void DataLoaded(object LoadedData)
	{
		this.saisieMonnaies1.SetGestionCaisse(this._MetierJourneeVente, this.FondDeCaisse);
	}

	protected override bool CheckData()
	{
		// Warns only with cached totals, a nonzero deposit larger than the cash in the drawer, and
		// deposit mode: cash 150 against a deposit of 200 prompts, and Cancel (the default button)
		// aborts the save.
		if (this._DonneesRemiseBanque != null && this._DonneesRemiseBanque.EspeseEnCaisse < this.saisieMonnaies1.GetGestionCaisse().RemiseBanque && this.saisieMonnaies1.GetGestionCaisse().RemiseBanque != 0m && !this.FondDeCaisse && MessageBox.Show(this.FindForm(), LoadPack.Translate("Le montant de la remise en banque semble trop élevé.\nVoulez-vous continuer?"), LoadPack.Translate("Attention"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
			return false;
		// Error codes 4 to 7 each highlight the counting control with their own message id; any
		// other code highlights nothing.
		return this._MetierJourneeVente.CheckData(new ContexteFrontEnd(new ProgressTraitment(null, null, null)), delegate(object sender, CMetier.CheckDataEventArgs e)
		{
			switch (e.Erreur)
			{
				default:
					break;
				case 6:
					new VCtrlHotSpot(this.saisieMonnaies1, 150995082);
					break;
				case 4:
					new VCtrlHotSpot(this.saisieMonnaies1, 150995061);
					break;
				case 5:
					new VCtrlHotSpot(this.saisieMonnaies1, 150995062);
					break;
				case 7:
					new VCtrlHotSpot(this.saisieMonnaies1, 150995081);
					break;
			}
		}
		);
	}

	/// <summary>
	/// Replaces the business object and, when the control is already hosted in a form, refreshes
	/// that form's caption.
	/// </summary>
	public override void SetBrowseContext(object Data)
	{
		this._MetierJourneeVente = (MetierJourneeVente)Data;
		if (this.FindForm() != null)
			this.FindForm().Text = this.GetTitleOnUpdate();
	}

	private void saisieMonnaies1_DataValidated(object sender, EventArgs e)
	{
		long no_monnaies = this.saisieMonnaies1.GetGestionCaisse().No_Monnaies;
		// The number format, including the currency symbol, follows the currency selected in the
		// counting control.
		NumberFormatInfo numberFormatInfo = this._MetierJourneeVente.GetNumberFormatInfo(no_monnaies);
		MetierJourneeVente.DonneesRemiseBanque _DonneesRemiseBanque = null;
		// The first delegate computes inside the action's context, and the second copies the
		// captured local into the field and fills the labels.
		SGBDM.Action(this.FindForm(), delegate (ContexteFrontEnd c)
		{
			_DonneesRemiseBanque = this._MetierJourneeVente.CalCulRemiseEnBanque(c, this.saisieMonnaies1.GetGestionCaisse(), no_monnaies);
		}, delegate (Traitment t)
		{
			this._DonneesRemiseBanque = _DonneesRemiseBanque;
			this.vLFondCaisse.Text = string.Format(numberFormatInfo, "{0:c}", _DonneesRemiseBanque.FondDeCaisse);
			this.vLFC.Text = string.Format(numberFormatInfo, "{0:c}", _DonneesRemiseBanque.TotalFraisDeCaisse);
			this.vLEs.Text = string.Format(numberFormatInfo, "{0:c}", _DonneesRemiseBanque.TotalEspece);
			this.vLTotal.Text = string.Format(numberFormatInfo, "{0:c}", _DonneesRemiseBanque.EspeseEnCaisse);
			this.vLRemiseEnBanque.Text = string.Format(numberFormatInfo, "{0:c}", (object)this.saisieMonnaies1.GetGestionCaisse().RemiseBanque);
			// The new float is derived from the current deposit by the cached data, not recomputed
			// in the database.
			this.vNewFc.Text = string.Format(numberFormatInfo, "{0:c}", _DonneesRemiseBanque.GetNewFond(this.saisieMonnaies1.GetGestionCaisse().RemiseBanque));
		}, null
		);
	}

	private void saisieMonnaies1_EvValeurs(object sender, EventArgs e)
	{
		if (this._DonneesRemiseBanque == null)
			return;
		long no_monnaies = this.saisieMonnaies1.GetGestionCaisse().No_Monnaies;
		// Builds a format with no currency, then sets the symbol by currency id, so only the two
		// deposit-dependent labels are refreshed.
		NumberFormatInfo numberFormatInfo = this._MetierJourneeVente.GetNumberFormatInfo(null);
		numberFormatInfo.CurrencySymbol = this._MetierJourneeVente.GetSymboleMonnaire(no_monnaies);
		this.vLRemiseEnBanque.Text = string.Format(numberFormatInfo, "{0:c}", (object)this.saisieMonnaies1.GetGestionCaisse().RemiseBanque);
		this.vNewFc.Text = string.Format(numberFormatInfo, "{0:c}", (object)this._DonneesRemiseBanque.GetNewFond(this.saisieMonnaies1.GetGestionCaisse().RemiseBanque));
	}

	private void RemiseBanqueNF525_Load(object sender, EventArgs e)
	{
		// The drawer opens only when editing an existing day, the current token's till and store
		// match this day's (till compared modulo 100), and the OpenTiroirFC option is set.
		if (!this._MetierJourneeVente.IsCreation() && SGBDM.Replicateur.CurrentToken.CodeCaisse == this._MetierJourneeVente.GetEntVteCaisse() % 100L && Parametre.CurrentUser.Params.LocalComportement.OptionVente.OpenTiroirFC && SGBDM.Replicateur.CurrentToken.NoMagasin == this._MetierJourneeVente.GetEntVteNoMagasin().ToString())
		{
			SGBDM.Action(this.FindForm(), delegate (ContexteFrontEnd c)
			{
				ParamIDirect.OptionIDirect.PortTiroir.OpenTiroir(c);
			}, null, null);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
			this.components.Dispose();
		base.Dispose(disposing);
	}

	/// <summary>
	/// The counting control is docked at the top at a fixed 410 by 313 size, and its DataValidated
	/// and EvValeurs events feed the totals panel below.
	/// </summary>
	private void InitializeComponent()
	{
		this.vPNormal = new VegaControl.VPanel();
		this.vLRemiseEnBanque = new VegaControl.VLabel();
		this.vSeparator3 = new VegaControl.VSeparator();
		this.vNewFc = new VegaControl.VLabel();
		this.vLTotal = new VegaControl.VLabel();
		this.vLEs = new VegaControl.VLabel();
		this.vLFC = new VegaControl.VLabel();
		this.vLFondCaisse = new VegaControl.VLabel();
		this.vSeparator2 = new VegaControl.VSeparator();
		this.vSeparator1 = new VegaControl.VSeparator();
		this.vLabel10 = new VegaControl.VLabel();
		this.vLabel9 = new VegaControl.VLabel();
		this.vLabel8 = new VegaControl.VLabel();
		this.vLabel7 = new VegaControl.VLabel();
		this.vLabel6 = new VegaControl.VLabel();
		this.vLabel5 = new VegaControl.VLabel();
		this.vLabel4 = new VegaControl.VLabel();
		this.vLabel3 = new VegaControl.VLabel();
		this.vLabel2 = new VegaControl.VLabel();
		this.saisieMonnaies1 = new Ventes.NF525.SaisieMonnaies();
		this.vSeparator4 = new VegaControl.VSeparator();
		this.vPNormal.SuspendLayout();
		this.SuspendLayout();
		// 
		// vPNormal
		// 
		this.vPNormal.BackColor = System.Drawing.SystemColors.Control;
		this.vPNormal.Controls.Add(this.vLRemiseEnBanque);
		this.vPNormal.Controls.Add(this.vSeparator3);
		this.vPNormal.Controls.Add(this.vNewFc);
		this.vPNormal.Controls.Add(this.vLTotal);
		this.vPNormal.Controls.Add(this.vLEs);
		this.vPNormal.Controls.Add(this.vLFC);
		this.vPNormal.Controls.Add(this.vLFondCaisse);
		this.vPNormal.Controls.Add(this.vSeparator2);
		this.vPNormal.Controls.Add(this.vSeparator1);
		this.vPNormal.Controls.Add(this.vLabel10);
		this.vPNormal.Controls.Add(this.vLabel9);
		this.vPNormal.Controls.Add(this.vLabel8);
		this.vPNormal.Controls.Add(this.vLabel7);
		this.vPNormal.Controls.Add(this.vLabel6);
		this.vPNormal.Controls.Add(this.vLabel5);
		this.vPNormal.Controls.Add(this.vLabel4);
		this.vPNormal.Controls.Add(this.vLabel3);
		this.vPNormal.Controls.Add(this.vLabel2);
		this.vPNormal.Dock = System.Windows.Forms.DockStyle.Fill;
		this.vPNormal.Location = new System.Drawing.Point(0, 323);
		this.vPNormal.Name = "vPNormal";
		this.vPNormal.Size = new System.Drawing.Size(410, 160);
		this.vPNormal.TabIndex = 0;
		// 
		// vLRemiseEnBanque
		// 
		this.vLRemiseEnBanque.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.vLRemiseEnBanque.BackColor = System.Drawing.SystemColors.Control;
		this.vLRemiseEnBanque.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLRemiseEnBanque.Location = new System.Drawing.Point(286, 99);
		this.vLRemiseEnBanque.Name = "vLRemiseEnBanque";
		this.vLRemiseEnBanque.Size = new System.Drawing.Size(124, 21);
		this.vLRemiseEnBanque.TabIndex = 18;
		this.vLRemiseEnBanque.Text = "##.##";
		this.vLRemiseEnBanque.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// vSeparator3
		// 
		this.vSeparator3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.vSeparator3.BackColor = System.Drawing.SystemColors.Control;
		this.vSeparator3.ColorEnd = System.Drawing.SystemColors.Control;
		this.vSeparator3.ColorStart = System.Drawing.SystemColors.Control;
		this.vSeparator3.Location = new System.Drawing.Point(3, 158);
		this.vSeparator3.Name = "vSeparator3";
		this.vSeparator3.Size = new System.Drawing.Size(407, 10);
		this.vSeparator3.TabIndex = 17;
		this.vSeparator3.TabStop = false;
		// 
		// vNewFc
		// 
		this.vNewFc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.vNewFc.BackColor = System.Drawing.SystemColors.Control;
		this.vNewFc.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vNewFc.Location = new System.Drawing.Point(284, 139);
		this.vNewFc.Name = "vNewFc";
		this.vNewFc.Size = new System.Drawing.Size(126, 21);
		this.vNewFc.TabIndex = 16;
		this.vNewFc.Text = "##.##";
		this.vNewFc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// vLTotal
		// 
		this.vLTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.vLTotal.BackColor = System.Drawing.SystemColors.Control;
		this.vLTotal.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLTotal.Location = new System.Drawing.Point(286, 75);
		this.vLTotal.Name = "vLTotal";
		this.vLTotal.Size = new System.Drawing.Size(124, 21);
		this.vLTotal.TabIndex = 10;
		this.vLTotal.Text = "##.##";
		this.vLTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// vLEs
		// 
		this.vLEs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.vLEs.BackColor = System.Drawing.SystemColors.Control;
		this.vLEs.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLEs.Location = new System.Drawing.Point(286, 43);
		this.vLEs.Name = "vLEs";
		this.vLEs.Size = new System.Drawing.Size(124, 21);
		this.vLEs.TabIndex = 7;
		this.vLEs.Text = "##.##";
		this.vLEs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// vLFC
		// 
		this.vLFC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.vLFC.BackColor = System.Drawing.SystemColors.Control;
		this.vLFC.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLFC.Location = new System.Drawing.Point(286, 22);
		this.vLFC.Name = "vLFC";
		this.vLFC.Size = new System.Drawing.Size(124, 21);
		this.vLFC.TabIndex = 4;
		this.vLFC.Text = "##.##";
		this.vLFC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// vLFondCaisse
		// 
		this.vLFondCaisse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.vLFondCaisse.BackColor = System.Drawing.SystemColors.Control;
		this.vLFondCaisse.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLFondCaisse.Location = new System.Drawing.Point(286, 1);
		this.vLFondCaisse.Name = "vLFondCaisse";
		this.vLFondCaisse.Size = new System.Drawing.Size(124, 21);
		this.vLFondCaisse.TabIndex = 1;
		this.vLFondCaisse.Text = "##.##";
		this.vLFondCaisse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		// 
		// vSeparator2
		// 
		this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
		this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
		this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
		this.vSeparator2.Location = new System.Drawing.Point(4, 126);
		this.vSeparator2.Name = "vSeparator2";
		this.vSeparator2.Size = new System.Drawing.Size(406, 10);
		this.vSeparator2.TabIndex = 14;
		this.vSeparator2.TabStop = false;
		// 
		// vSeparator1
		// 
		this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
		this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
		this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
		this.vSeparator1.Location = new System.Drawing.Point(7, 67);
		this.vSeparator1.Name = "vSeparator1";
		this.vSeparator1.Size = new System.Drawing.Size(403, 10);
		this.vSeparator1.TabIndex = 8;
		this.vSeparator1.TabStop = false;
		// 
		// vLabel10
		// 
		this.vLabel10.BackColor = System.Drawing.SystemColors.Control;
		this.vLabel10.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLabel10.Location = new System.Drawing.Point(125, 99);
		this.vLabel10.Name = "vLabel10";
		this.vLabel10.Size = new System.Drawing.Size(19, 21);
		this.vLabel10.TabIndex = 12;
		this.vLabel10.Text = "-";
		this.vLabel10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// vLabel9
		// 
		this.vLabel9.BackColor = System.Drawing.SystemColors.Control;
		this.vLabel9.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLabel9.Location = new System.Drawing.Point(125, 43);
		this.vLabel9.Name = "vLabel9";
		this.vLabel9.Size = new System.Drawing.Size(19, 21);
		this.vLabel9.TabIndex = 6;
		this.vLabel9.Text = "+";
		this.vLabel9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// vLabel8
		// 
		this.vLabel8.BackColor = System.Drawing.SystemColors.Control;
		this.vLabel8.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLabel8.Location = new System.Drawing.Point(125, 22);
		this.vLabel8.Name = "vLabel8";
		this.vLabel8.Size = new System.Drawing.Size(19, 21);
		this.vLabel8.TabIndex = 3;
		this.vLabel8.Text = "-";
		this.vLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// vLabel7
		// 
		this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
		this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLabel7.Location = new System.Drawing.Point(4, 139);
		this.vLabel7.Name = "vLabel7";
		this.vLabel7.Size = new System.Drawing.Size(169, 21);
		this.vLabel7.TabIndex = 15;
		this.vLabel7.Text = "Nouveau fonds de caisse";
		this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// vLabel6
		// 
		this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
		this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLabel6.Location = new System.Drawing.Point(3, 101);
		this.vLabel6.Name = "vLabel6";
		this.vLabel6.Size = new System.Drawing.Size(157, 21);
		this.vLabel6.TabIndex = 11;
		this.vLabel6.Text = "&Remise en banque";
		this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// vLabel5
		// 
		this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
		this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLabel5.Location = new System.Drawing.Point(3, 80);
		this.vLabel5.Name = "vLabel5";
		this.vLabel5.Size = new System.Drawing.Size(157, 21);
		this.vLabel5.TabIndex = 9;
		this.vLabel5.Text = "Total espèces";
		this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// vLabel4
		// 
		this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
		this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLabel4.Location = new System.Drawing.Point(3, 41);
		this.vLabel4.Name = "vLabel4";
		this.vLabel4.Size = new System.Drawing.Size(157, 21);
		this.vLabel4.TabIndex = 5;
		this.vLabel4.Text = "Solde espèces";
		this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// vLabel3
		// 
		this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
		this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLabel3.Location = new System.Drawing.Point(3, 22);
		this.vLabel3.Name = "vLabel3";
		this.vLabel3.Size = new System.Drawing.Size(157, 21);
		this.vLabel3.TabIndex = 2;
		this.vLabel3.Text = "Frais de caisse";
		this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// vLabel2
		// 
		this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
		this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
		this.vLabel2.Location = new System.Drawing.Point(3, 1);
		this.vLabel2.Name = "vLabel2";
		this.vLabel2.Size = new System.Drawing.Size(169, 21);
		this.vLabel2.TabIndex = 0;
		this.vLabel2.Text = "Fonds de caisse";
		this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// saisieMonnaies1
		// 
		this.saisieMonnaies1.BackColor = System.Drawing.SystemColors.Control;
		this.saisieMonnaies1.Dock = System.Windows.Forms.DockStyle.Top;
		this.saisieMonnaies1.Location = new System.Drawing.Point(0, 0);
		this.saisieMonnaies1.MaximumSize = new System.Drawing.Size(410, 313);
		this.saisieMonnaies1.MinimumSize = new System.Drawing.Size(410, 313);
		this.saisieMonnaies1.Name = "saisieMonnaies1";
		this.saisieMonnaies1.Size = new System.Drawing.Size(410, 313);
		this.saisieMonnaies1.TabIndex = 1;
		this.saisieMonnaies1.DataValidated += new System.EventHandler(this.saisieMonnaies1_DataValidated);
		this.saisieMonnaies1.EvValeurs += new System.EventHandler(this.saisieMonnaies1_EvValeurs);
		// 
		// vSeparator4
		// 
		this.vSeparator4.BackColor = System.Drawing.SystemColors.Control;
		this.vSeparator4.ColorEnd = System.Drawing.SystemColors.Control;
		this.vSeparator4.ColorStart = System.Drawing.SystemColors.Control;
		this.vSeparator4.Dock = System.Windows.Forms.DockStyle.Top;
		this.vSeparator4.Location = new System.Drawing.Point(0, 313);
		this.vSeparator4.Name = "vSeparator4";
		this.vSeparator4.Size = new System.Drawing.Size(410, 10);
		this.vSeparator4.TabIndex = 9;
		this.vSeparator4.TabStop = false;
		// 
		// RemiseBanqueNF525
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.SystemColors.Control;
		this.Controls.Add(this.vPNormal);
		this.Controls.Add(this.vSeparator4);
		this.Controls.Add(this.saisieMonnaies1);
		this.Name = "RemiseBanqueNF525";
		this.Size = new System.Drawing.Size(410, 483);
		this.Load += new System.EventHandler(this.RemiseBanqueNF525_Load);
		this.vPNormal.ResumeLayout(false);
		this.ResumeLayout(false);
	}
}
