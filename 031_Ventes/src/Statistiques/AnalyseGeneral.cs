/*
 * Shows turnover statistics for a set of sales headers in two lists: one broken down by article
 * type, one by payment method. The blockDePassage1 control raises a command carrying the header
 * list. _Lecture hands that list to a Traitment worker. The worker's TraitmentProc runs two UNION
 * queries through SQLDirectReader, and their handlers turn the rows into list items. The results
 * travel back through ContextReturnData arrays, and traitment_TraitmentComplete assigns them to
 * the lists. The handlers read the shared context array by position: index 0 is the IN list, 1 the
 * article column count and 2 the payment column count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ObnoTor;
using Browse;
using Clients;
using DesignProgress;
using LoadResources;
using IOLicence;
using Listes;
using logger;
using LienSGBDM;
using Parametre;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using TemplateRecord;
using VegaControl;
using VegaControl.Templates;

namespace Ventes.Statistiques
{
	/// <summary>
	/// Analyse Permet de connaître le C.A. d'une période donnée.
	/// </summary>
	public class AnalyseGeneral : VForm
{
		private VButtonTemplate		vClose;
		private IContainer		components = null;
		/// <summary>
		/// Holds the cash-register parameters and raises EvActionCommande, whose command string is
		/// used as the sales-header IN list.
		/// </summary>
		private BlockDePassage	blockDePassage1;
		private VTabControl		vTabControl1;
		private VTabPage		vTabPage1;
		private VTabControl		vTabControl2;
		private VTabPage		vTabPage2;
		/// <summary>
		/// Payment list with six columns: label, positive and negative counts, then positive,
		/// negative and net amounts.
		/// </summary>
		private ListeAvecBouton	bLReglement;
		private BColumnHeader	bTypeA;
		private BColumnHeader	bCaPA;
		private BColumnHeader	bCaMA;
		private BColumnHeader	bCaSA;
		private BColumnHeader	bPiecePA;
		private BColumnHeader	bPieceMA;
		private BColumnHeader	bPieceSA;
		private BColumnHeader	bReglement;
		private BColumnHeader	bQteP;
		private BColumnHeader	bQteM;
		private BColumnHeader	bMontantP;
		private BColumnHeader	bMontantM;
		private BColumnHeader	bMontantS;
		/// <summary>
		/// Article list with seven columns: type, three amount columns (in, out, net), then three
		/// quantity columns (in, out, net).
		/// </summary>
		private ListeAvecBouton	bLArticle;
		private VSplitContainer vSplitContainer1;
		/// <summary>
		/// Both styles are registered in bLReglement.StyleCase and restyled from the user's theme
		/// in UpdateIU; bStyle2 is the bold variant.
		/// </summary>
		private BStyle			bStyle1;
		private BStyle			bStyle2;

		// Masques et types de règlement (champ flag de la table reglement)
		private const int MasqueTypeReglement	= 133693440;
		/// <summary>
		/// A payment whose flag contains this bit is skipped in the payment list; the third article
		/// query selects it instead.
		/// </summary>
		private const int FlagRemise			= 4096;
		private const int TypeEspeces			= 2097152;
		private const int TypeEspecesInterne	= 1048576;
		/// <summary>
		/// Unlike the other types, this one is tested with the flag itself as the mask, and it is
		/// tested before them, so any flag holding all of its bits is classed as Avoirs.
		/// </summary>
		private const int TypeAvoirs			= 3670016;
		private const int TypeArrhes			= 5242880;
		private const int TypeAcompte			= 4718592;
		private const int TypeCredit			= 4194304;
		private const int TypeChequeCadeau		= 1572864;
		private const int TypeBonRemise			= 5767168;

		#region Constructeurs
		/// <summary>
		/// The parameterless constructor only builds the controls; the data screen needs the
		/// ParameCaisse overload.
		/// </summary>
		public AnalyseGeneral()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Mutates the caller's ParameCaisse: for example, CaisseDeb 1203 and CaisseFin 1207 become
		/// 3 and 7.
		/// </summary>
		public AnalyseGeneral(ParameCaisse ParameCaisse) : this()
		{
			// Sur la base du fonctionnement des registres, logiquement
			// une caisse ne peut être partagée sur 2 magasin, ainsi on
			// élimine la notion de magasin.
			// On ne traite pas pour 2 caisses non plus.
			ParameCaisse.CaisseDeb	= ParameCaisse.CaisseDeb % 100;
			ParameCaisse.CaisseFin	= ParameCaisse.CaisseFin % 100;

			// The parameters must be set before Lecture runs, because Lecture works on them.
			blockDePassage1.ParameCaisse = ParameCaisse;
			bLArticle.ControlMono();
			bLReglement.ControlMono();

			blockDePassage1.Lecture();

			// Forces monetary formatting on the six amount columns; the count and quantity columns
			// keep their integer format.
			AutoFormat.ForceFormat(bCaMA, FormatHeaderType.Monetaire, "");
			AutoFormat.ForceFormat(bCaPA, FormatHeaderType.Monetaire, "");
			AutoFormat.ForceFormat(bCaSA, FormatHeaderType.Monetaire, "");
			AutoFormat.ForceFormat(bMontantM, FormatHeaderType.Monetaire, "");
			AutoFormat.ForceFormat(bMontantP, FormatHeaderType.Monetaire, "");
			AutoFormat.ForceFormat(bMontantS, FormatHeaderType.Monetaire, "");
		}
		#endregion

		#region UpdateIU
		/// <summary>
		/// Returns early in design mode, so base.UpdateIU and the theme lookup never run inside the
		/// designer.
		/// </summary>
		public override void UpdateIU(UserConfort UserConfort)
		{
			if (Params.DesignMode)
				return;
			
			base.UpdateIU (UserConfort);

			bStyle1.ForeColor	= CurrentUser.Params.LocalComportement.Theme.ParamsCouleurTextTotal;
			bStyle1.Font		= CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne;

			bStyle2.ForeColor	= CurrentUser.Params.LocalComportement.Theme.ParamsCouleurTextTotal;
			// Builds a new bold Font from the theme's line font on every call.
			bStyle2.Font		= new System.Drawing.Font(CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne, FontStyle.Bold);
		}
		#endregion UpdateIU

		#region Méthodes privées
		/// <summary>
		/// vClose is also the CancelButton, so Escape closes the form too.
		/// </summary>
		private void vClose_Click(object sender, EventArgs e)
		{
			Close();
		}
		/// <param name="IN">Chaine utilisée par les query. C'est le n° d'entête</param>
		private void _Lecture(string IN)
		{
			// Each command creates a fresh worker. Both handlers are attached before BeginExecute
			// so that progress and completion are not missed.
			Traitment traitment = new Traitment();
			traitment.TraitmentComplete +=new Traitment.TraitmentCompleteEventHandler(traitment_TraitmentComplete);
			traitment.TraitmentProc +=new Traitment.TraitmentEventHandler(traitment_TraitmentProc);
			// The values after the form are read back by position: [0] the IN list, [1] the
			// article column count, [2] the payment column count.
			traitment.BeginExecute(this, IN, bLArticle.Columns.Count, bLReglement.Columns.Count);
		}

		private void traitment_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			// Runs inside the worker, so it only builds SQL and items. Controls are touched only
			// in traitment_TraitmentComplete.
			string IN = (string)((object[])Source.ContextDatas) [0];

			// The IN list is inserted as is. Cancelled lines, and lines that point to a cancelled
			// line, are excluded.
			string stringWhere = string.Format("WHERE l.no_entvte IN({0}) and l.annulation = false and l.no_ligvteann is null", IN);
		
			// Without the master statistics right, rows are limited to the store of the user's
			// profile and to the caisse whose number modulo 100 equals the token's caisse code.
			// With master but without all-CA rights, the low 14 bits of the header number must
			// equal the service's BaseNUR.
			if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.RightsStatsVenteMaster))
				stringWhere += string.Format(" and e.no_magasin = (SELECT no_magasin FROM profil WHERE no_profil = {0}) and e.caisse % 100 = {1}",Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil), SGBDM.Replicateur.CurrentToken.CodeCaisse);
			else if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.RightsStatsVenteAccessAllCa))
				stringWhere += string.Format(" and (e.no_entvte & 16383) = {0}", SGBDM.Replicateur.CurrentService.BaseNUR);

			// Keeps the filter before the line-flag and sale-type conditions, so both payment
			// queries ignore those two conditions.
			string stringMask = stringWhere;
			stringWhere += " and l.flag & 3 = 0 and l.typevente & 1 <> 1";
			
			StringBuilder sbSqlDirect = new StringBuilder();
			// Part 1, tagged num 1: detail rows with a code. Columns 1–3 are positive, negative
			// and net price totals; columns 4–6 are the same for quantities; column 7 is the
			// currency symbol. There is one row per symbol.
			sbSqlDirect.Append("SELECT 1 AS num, ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN d.pvt > 0 THEN d.pvt ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN d.pvt < 0 THEN d.pvt ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(d.pvt), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN d.qt_vte > 0 THEN d.qt_vte ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN d.qt_vte < 0 THEN d.qt_vte ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(d.qt_vte), 0), mon.symbole ");
			sbSqlDirect.Append("FROM detvte AS d ");
			sbSqlDirect.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
			sbSqlDirect.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			sbSqlDirect.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
			sbSqlDirect.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			sbSqlDirect.Append(stringWhere + " AND d.code IS NOT NULL ");
			sbSqlDirect.Append("GROUP BY mon.symbole ");
			
			sbSqlDirect.Append("UNION ");
			
			// Part 2, tagged num 2: the same sums for detail rows without a code. These fill the
			// "Accessoires" row.
			sbSqlDirect.Append("SELECT 2 AS num, ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN d.pvt > 0 THEN d.pvt ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN d.pvt < 0 THEN d.pvt ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(d.pvt), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN d.qt_vte > 0 THEN d.qt_vte ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN d.qt_vte < 0 THEN d.qt_vte ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(d.qt_vte), 0), mon.symbole ");
			sbSqlDirect.Append("FROM detvte AS d ");
			sbSqlDirect.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
			sbSqlDirect.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			sbSqlDirect.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
			sbSqlDirect.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			sbSqlDirect.Append(stringWhere + " AND d.code IS NULL ");
			sbSqlDirect.Append("GROUP BY mon.symbole ");
			
			sbSqlDirect.Append("UNION ");
			
			// Part 3, tagged num 3: payment amounts whose flag has the FlagRemise bit or whose
			// masked type is TypeBonRemise. Its quantities are fixed at 0, and ORDER BY num keeps
			// the parts in order 1, 2, 3.
			sbSqlDirect.Append("SELECT 3 AS num, ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN mr.rg > 0 THEN mr.rg ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(CASE WHEN mr.rg < 0 THEN mr.rg ELSE 0 END), 0), ");
			sbSqlDirect.Append("COALESCE(SUM(mr.rg), 0), ");
			sbSqlDirect.Append("0, 0, 0, mon.symbole ");
			sbSqlDirect.Append("FROM modreg AS mr ");
			sbSqlDirect.Append("LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) ");
			sbSqlDirect.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			sbSqlDirect.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
			sbSqlDirect.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			sbSqlDirect.Append("LEFT JOIN reglement AS r ON(mr.no_reglement = r.no_reglement) ");
			sbSqlDirect.AppendFormat(stringWhere + " AND (r.flag & {1} = {1} OR r.flag & {0} = {2}) ", MasqueTypeReglement, FlagRemise, TypeBonRemise);
			sbSqlDirect.Append("GROUP BY mon.symbole ");
			sbSqlDirect.Append("ORDER BY num ");

			// The results are read right after Execute, so Execute must have run the handler and
			// set ContextReturnData by the time it returns.
			SQLDirectReader readArticle = new SQLDirectReader(SGBDM.ListeConnexions, sbSqlDirect.ToString());
			readArticle.DatasTraitment +=new SQLDirectReader.DataTraitmentEventHandler(readArticle_DatasTraitment);
			readArticle.ContextData = Source.ContextData;
			readArticle.Execute(Source);
			
			// Gestion des règlements.
			// Attention : On ne gère pas les règlements multiples. (seul le montant final net est considéré)
			// Pour le règlement final, la date (c'est une date de comptabilisation) ne tient pas compte de
			// l'option RbRemise. Par contre pour les règlements intermédiaires, la date peut-être influencée
			// par les options RbRemise.
			StringBuilder sbSqlDirect2 = new StringBuilder();

			// Part 1 covers every payment whose masked type is not TypeEspeces, grouped by flag,
			// label and currency. Columns: 1 count of positive payments, 2 count of negative ones
			// as -1 each, 3–5 positive, negative and net amounts, 6 flag, 7 label, 8 symbol, 9–10
			// first and last sale date.
			sbSqlDirect2.Append("SELECT 1, ");
			sbSqlDirect2.Append("COALESCE(SUM(CASE WHEN mr.rg > 0 THEN 1 ELSE 0 END), 0), ");
			sbSqlDirect2.Append("COALESCE(SUM(CASE WHEN mr.rg < 0 THEN -1 ELSE 0 END), 0), ");
			sbSqlDirect2.Append("COALESCE(SUM(CASE WHEN mr.rg > 0 THEN mr.rg ELSE 0 END), 0), ");
			sbSqlDirect2.Append("COALESCE(SUM(CASE WHEN mr.rg < 0 THEN mr.rg ELSE 0 END), 0), ");
			sbSqlDirect2.Append("COALESCE(SUM(mr.rg), 0), ");
			sbSqlDirect2.Append("r.flag, r.libelle, ");
			sbSqlDirect2.Append("mon.symbole, MIN(e.date_vte), MAX(e.date_vte) ");
			sbSqlDirect2.Append("FROM modreg AS mr ");
			sbSqlDirect2.Append("LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) ");
			sbSqlDirect2.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			sbSqlDirect2.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
			sbSqlDirect2.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			sbSqlDirect2.Append("LEFT JOIN reglement AS r ON(mr.no_reglement = r.no_reglement) ");
			sbSqlDirect2.AppendFormat(stringMask + " AND r.flag & {0} != {1} ", MasqueTypeReglement, TypeEspeces);
			sbSqlDirect2.Append("GROUP BY r.flag, r.libelle, mon.symbole ");
			
			// Pour les espece, on recupere le rendu monnaie :
			sbSqlDirect2.Append("UNION ");
			
			// Part 2 handles cash: the inner query nets the cash per sale line first. For example,
			// 50.00 tendered with -7.30 change on one line gives 42.70, counted once as positive.
			sbSqlDirect2.Append("SELECT 2, ");
			sbSqlDirect2.Append("COALESCE(SUM(CASE WHEN rges > 0 THEN 1 ELSE 0 END), 0), ");
			sbSqlDirect2.Append("COALESCE(SUM(CASE WHEN rges < 0 THEN -1 ELSE 0 END), 0), ");
			sbSqlDirect2.Append("COALESCE(SUM(CASE WHEN rges > 0 THEN rges ELSE 0 END), 0), ");
			sbSqlDirect2.Append("COALESCE(SUM(CASE WHEN rges < 0 THEN rges ELSE 0 END), 0), ");
			sbSqlDirect2.Append("COALESCE(SUM(rges), 0), ");
			// Uses the fixed TypeEspeces flag and the translated label, with each quote doubled
			// because it is written as an SQL literal.
			sbSqlDirect2.AppendFormat("{0}, '{1}', ", TypeEspeces, (LoadPack.Translate("Espèces") ?? "").Replace("'", "''"));
			sbSqlDirect2.Append("sym, MIN(date), MAX(datem) ");
			sbSqlDirect2.Append("FROM (");
			sbSqlDirect2.Append("SELECT SUM(mr.rg) AS rges, mr.no_ligvte, mon.symbole AS sym, MIN(e.date_vte) As date, MAX(e.date_vte) AS datem ");
			sbSqlDirect2.Append("FROM modreg AS mr ");
			sbSqlDirect2.Append("LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) ");
			sbSqlDirect2.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			sbSqlDirect2.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
			sbSqlDirect2.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			sbSqlDirect2.Append("LEFT JOIN reglement AS r ON(mr.no_reglement = r.no_reglement) ");
			sbSqlDirect2.AppendFormat(stringMask + " AND r.flag & {0} = {1} ", MasqueTypeReglement, TypeEspeces);
			sbSqlDirect2.Append("GROUP BY mr.no_ligvte, mon.symbole ");
			sbSqlDirect2.Append(") AS rs ");
			sbSqlDirect2.Append("GROUP BY rs.sym");

			// Runs on the same worker after the article query; the handler reads its column count
			// from context index 2.
			SQLDirectReader	readReg = new SQLDirectReader(SGBDM.ListeConnexions, sbSqlDirect2.ToString());
			readReg.DatasTraitment +=new SQLDirectReader.DataTraitmentEventHandler(readreg_DatasTraitment);
			readReg.ContextData = Source.ContextData;
			readReg.Execute(Source);

			// Packs [article items, article total, payment items] in the order
			// traitment_TraitmentComplete unpacks them.
			Source.ContextReturnData = new object[]{((object[])readArticle.ContextReturnDatas)[0],((object[])readArticle.ContextReturnDatas)[1],((object[])readReg.ContextReturnDatas)[0]};
		}

		/// <summary>
		/// Builds one row per payment kind, plus a total that counts only the "real" rows; the
		/// special kinds are listed after it.
		/// </summary>
		private void readreg_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			BListViewItemCollection regReal = new BListViewItemCollection();
			BListViewItemCollection regFausse = new BListViewItemCollection();

			BListViewItem espece		= null;
			BListViewItem especeDet		= null;
			BListViewItem total 		= null;
			BListViewItem acompte		= null;
			BListViewItem credit		= null;
			BListViewItem cadeau		= null;
			BListViewItem piece			= null;
			BListViewItem creditInterne	= null;
			BListViewItem bonRemise		= null;

			// Holds one row per result group, so a kind may come from several flags, labels or
			// currencies.
			while (SqlDataResult.DataReader.Read())
			{
				// Lets the worker stop between rows when the user cancels.
				Reader.CancelCheck();

				string monnaie = SqlDataResult.DataReader.GetString(8);

				// TOTAL :
				if (total == null)
				{
					// The total takes the currency of the first row. With no rows it stays null
					// and is never added.
					total = _InitRegle(LoadPack.Translate("C.A. encaissé"), (int)((object[])Reader.ContextDatas)[2], monnaie);
					// The total is drawn with appearance 3 in the label column and 2 in the
					// others, which selects entries of StyleCase.
					total.data[0].Apparence = 3;
					for (int i=1;i<total.data.Length;i++)
						total.data[i].Apparence = 2;
				}

				//**********************
				//	Récupération des valeurs
				//**********************
				ComportementReglement	typeReg		= (ComportementReglement)SqlDataResult.DataReader.GetInt32(6);
				// The dates only matter for TypeBonRemise. Example with activation on the 10th: a
				// span from the 5th to the 12th throws; the 12th to the 15th is skipped; the 1st
				// to the 8th is counted.
				DateTime				dateDeb		= SqlDataResult.DataReader.GetDateTime(9);
				DateTime				dateFin		= SqlDataResult.DataReader.GetDateTime(10);

				// Discount-flagged payments are skipped here; the article query's "Remises" row
				// shows them.
				if (((int)typeReg & FlagRemise) == FlagRemise)
					continue;

				// On doit eliminer les cas particuliers de changement de règle (date est la règle du 'bon de remise')
				//---------
				if(((int)typeReg & MasqueTypeReglement) == TypeBonRemise)
				{
					// On limite à l'activation (date de remplacement d'un règlement)
					if (CurrentUser.Params.LocalComportement.RbRemise && CurrentUser.Params.LocalComportement.DateDActivation.Date >= dateDeb.Date && CurrentUser.Params.LocalComportement.DateDActivation <= dateFin && dateDeb.Date != dateFin.Date)
						// Le bon de remise n'a pas obligatoirement la même valeur que l'avoir et n'a donc que peu d'intérêt dans le cadre d'une statistiques
						throw new FENBEZO_Exception(150995022);
					// Par rapport à la date de remplacement d'une échéance, les reamplacements de remises ne sont pas pris en compte du point de vue des statistiques.
					if (CurrentUser.Params.LocalComportement.RbRemise && CurrentUser.Params.LocalComportement.DateDActivation.Date <= dateDeb.Date)
						continue;
				}

				// Grouped kinds share one row, created on first sight. Internal cash and other
				// payments get a row per result group.
				BListViewItem niv = null;

				//**********************
				//	Choix
				//**********************
				if (((int)typeReg & TypeAvoirs) == TypeAvoirs)
				{
					if (credit == null)
					{
						credit = _InitRegle(LoadPack.Translate("Avoirs"), (int)((object[])Reader.ContextDatas)[2], monnaie);
						regFausse.Add(credit);
					}
					niv = credit;
				}
				else if (((int)typeReg & MasqueTypeReglement) == TypeArrhes)
				{
					if (piece == null)
					{
						piece = _InitRegle(LoadPack.Translate("Arrhes"), (int)((object[])Reader.ContextDatas)[2], monnaie);
						regFausse.Add(piece);
					}
					niv = piece;
				}
				else if (((int)typeReg & MasqueTypeReglement) == TypeAcompte)
				{
					if (acompte == null)
					{
						acompte = _InitRegle(LoadPack.Translate("Acompte"), (int)((object[])Reader.ContextDatas)[2], monnaie);
						regFausse.Add(acompte);
					}
					niv = acompte;
				}
				else if (((int)typeReg & MasqueTypeReglement) == TypeCredit)
				{
					if (creditInterne == null)
					{
						creditInterne = _InitRegle(LoadPack.Translate("Crédit"), (int)((object[])Reader.ContextDatas)[2], monnaie);
						regFausse.Add(creditInterne);
					}
					niv = creditInterne;
				}
				else if (((int)typeReg & MasqueTypeReglement) == TypeChequeCadeau)
				{
					if (cadeau == null)
					{
						cadeau = _InitRegle(LoadPack.Translate("Chèques cadeaux"), (int)((object[])Reader.ContextDatas)[2], monnaie);
						regFausse.Add(cadeau);
					}
					niv = cadeau;
				}
				else if (((int)typeReg & MasqueTypeReglement) == TypeBonRemise)
				{
					if (bonRemise == null)
					{
						bonRemise = _InitRegle(LoadPack.Translate("Bons de remise"), (int)((object[])Reader.ContextDatas)[2], monnaie);
						regFausse.Add(bonRemise);
					}
					niv = bonRemise;
				}
				else if (((int)typeReg & MasqueTypeReglement) == TypeEspecesInterne)
				{
					// Internal cash rows go with the special kinds, so they stay out of the total.
					niv = _InitRegle(SqlDataResult.DataReader.GetString(7).Style(), (int)((object[])Reader.ContextDatas)[2], monnaie);
					regFausse.Add(niv);
				}
				else
				{
					// Every other payment, including cash, feeds the "C.A. encaissé" total.
					niv = _InitRegle(SqlDataResult.DataReader.GetString(7).Style(), (int)((object[])Reader.ContextDatas)[2], monnaie);
					regReal.Add(niv);
				}

				// Adds the counts and amounts into the row, so grouped kinds sum across flags and
				// currencies.
				_add(niv, SqlDataResult.DataReader);

				// Remembers the cash and internal cash rows; if several internal rows exist, the
				// last one wins.
				switch ((int)typeReg & MasqueTypeReglement)
				{
					case TypeEspecesInterne :
						especeDet = niv;
						break;
					case TypeEspeces :
						espece = niv;
						break;
				}
			}

			// Sur les espèces, il faut reporter les valeurs internes (entrées et sorties inversées) :
			if (espece != null && especeDet != null)
			{
				// Internal movements are added with in and out swapped. Example: cash +10 / 500.00
				// and internal -2 / -30.00 give cash +8 and 470.00 in; the net amounts simply add
				// up. The internal row is still listed on its own.
				espece.data[1].Int64		+= especeDet.data[2].Int64;
				espece.data[2].Int64		+= especeDet.data[1].Int64;
				((object[])espece.data[3].Donnees)[0]	= System.Convert.ToDecimal(((object[])espece.data[3].Donnees)[0])  + System.Convert.ToDecimal(((object[])especeDet.data[4].Donnees)[0]);
				((object[])espece.data[4].Donnees)[0]	= System.Convert.ToDecimal(((object[])espece.data[4].Donnees)[0])  + System.Convert.ToDecimal(((object[])especeDet.data[3].Donnees)[0]);
				((object[])espece.data[5].Donnees)[0]	= System.Convert.ToDecimal(((object[])espece.data[5].Donnees)[0])  + System.Convert.ToDecimal(((object[])especeDet.data[5].Donnees)[0]);
			}

			// Runs after the cash adjustment, so the total includes the swapped internal amounts.
			foreach (BListViewItem niv in regReal)
			{
				total.data[1].Int64		+= niv.data[1].Int64;
				total.data[2].Int64		+= niv.data[2].Int64;
				((object[])total.data[3].Donnees)[0]	= System.Convert.ToDecimal(((object[])total.data[3].Donnees)[0])  + System.Convert.ToDecimal(((object[])niv.data[3].Donnees)[0]);
				((object[])total.data[4].Donnees)[0]	= System.Convert.ToDecimal(((object[])total.data[4].Donnees)[0])  + System.Convert.ToDecimal(((object[])niv.data[4].Donnees)[0]);
				((object[])total.data[5].Donnees)[0]	= System.Convert.ToDecimal(((object[])total.data[5].Donnees)[0])  + System.Convert.ToDecimal(((object[])niv.data[5].Donnees)[0]);
			}
			// The same comparer sorts both groups by label text.
			Comparer comp = new Comparer();
			// Sorting before adding the total keeps the total right under the sorted real rows,
			// with the sorted special rows after it.
			regReal.Sort(comp);
			// Affichage du Total :
			if (total != null)
				regReal.Add(total);
			regFausse.Sort(comp);
			// Affichage de tout le reste :
			if (regFausse != null)
				regReal.AddRange(regFausse);
			
			// Only the item collection is returned; the payment total is one of its items, not
			// donneeTotal.
			Reader.ContextReturnData = new object[]{regReal};
		}
		/// <summary>
		/// Columns 1 and 2 add as integers. Columns 3–5 hold {amount, symbol} pairs, and only the
		/// amount (index 0) is added.
		/// </summary>
		private void _add(BListViewItem Item, System.Data.IDataReader DataReader)
		{
			Item.data[1].Int64		+= DataReader.GetInt32(1);
			Item.data[2].Int64		+= DataReader.GetInt32(2);
			((object[])Item.data[3].Donnees)[0]	= System.Convert.ToDecimal(((object[])Item.data[3].Donnees)[0]) + DataReader.GetDecimal(3);
			((object[])Item.data[4].Donnees)[0]	= System.Convert.ToDecimal(((object[])Item.data[4].Donnees)[0]) + DataReader.GetDecimal(4);
			((object[])Item.data[5].Donnees)[0]	= System.Convert.ToDecimal(((object[])Item.data[5].Donnees)[0]) + DataReader.GetDecimal(5);
		}

		/// <summary>
		/// Column 0 is string.Format(titre, ...): a {0} in the title gets the fixed text, and any
		/// other brace pattern makes Format throw FormatException.
		/// </summary>
		private BListViewItem _InitRegle(string titre, int taille, string Symbole)
		{
			// The row has taille cells, the column count of bLReglement, and the code writes cells
			// 0 to 5.
			BListViewItem niv = new BListViewItem(taille);
			
			niv.data[0].donnee = string.Format(titre,"SD Monnais");
			niv.data[1].donnee = 0;
			niv.data[2].donnee = 0;
			niv.data[3].donnee = new object[2] {decimal.Zero, Symbole};
			niv.data[4].donnee = new object[2] {decimal.Zero, Symbole};
			niv.data[5].donnee = new object[2] {decimal.Zero, Symbole};

			return niv;
		}

		/// <summary>
		/// The three fixed rows exist even when the query returns nothing, so the list always shows
		/// Articles, Accessoires and Remises.
		/// </summary>
		private void readArticle_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			BListViewItemCollection items = new BListViewItemCollection();
			// totalCa is not added to items; it becomes bLArticle.donneeTotal for the total line.
			BListViewItem totalCa = new BListViewItem((int)((object[])Reader.ContextDatas)[1]);
			totalCa.data[0].donnee = LoadPack.Translate("Total C.A.");
			totalCa.data[1].donnee = new object[2]{decimal.Zero, ""};
			totalCa.data[2].donnee = new object[2]{decimal.Zero, ""};
			totalCa.data[3].donnee = new object[2]{decimal.Zero, ""};
			totalCa.data[4].donnee = 0;
			totalCa.data[5].donnee = 0;
			totalCa.data[6].donnee = 0;
			BListViewItem niv1 = new BListViewItem((int)((object[])Reader.ContextDatas)[1]);
			niv1.data[0].donnee = LoadPack.Translate("Articles");
			niv1.data[1].donnee = new object[2]{decimal.Zero, ""};
			niv1.data[2].donnee = new object[2]{decimal.Zero, ""};
			niv1.data[3].donnee = new object[2]{decimal.Zero, ""};
			niv1.data[4].donnee = 0;
			niv1.data[5].donnee = 0;
			niv1.data[6].donnee = 0;
			items.Add(niv1);
			BListViewItem niv2 = new BListViewItem((int)((object[])Reader.ContextDatas)[1]);
			niv2.data[0].donnee = LoadPack.Translate("Accessoires");
			niv2.data[1].donnee = new object[2]{decimal.Zero, ""};
			niv2.data[2].donnee = new object[2]{decimal.Zero, ""};
			niv2.data[3].donnee = new object[2]{decimal.Zero, ""};
			niv2.data[4].donnee = 0;
			niv2.data[5].donnee = 0;
			niv2.data[6].donnee = 0;
			items.Add(niv2);
			BListViewItem niv3 = new BListViewItem((int)((object[])Reader.ContextDatas)[1]);
			niv3.data[0].donnee = LoadPack.Translate("Remises");
			niv3.data[1].donnee = new object[2]{decimal.Zero, ""};
			niv3.data[2].donnee = new object[2]{decimal.Zero, ""};
			niv3.data[3].donnee = new object[2]{decimal.Zero, ""};
			niv3.data[4].donnee = 0;
			niv3.data[5].donnee = 0;
			niv3.data[6].donnee = 0;
			items.Add(niv3);
			// Stays empty when there are no rows. Otherwise the symbol of the last row read is
			// applied to every amount cell after the loop.
			string monnaie="";
			while (SqlDataResult.DataReader.Read())
			{
				monnaie = SqlDataResult.DataReader.GetString(7);
				// A row replaces its line's values, while the total adds them up, so with two
				// currencies the line shows the last one and the total the sum of both.
				if(SqlDataResult.DataReader.GetString(0) == "1")
				{
					niv1.data[1].donnee = new object[2]{SqlDataResult.DataReader.GetDecimal(1),""};
					niv1.data[2].donnee = new object[2]{SqlDataResult.DataReader.GetDecimal(2),""};
					niv1.data[3].donnee = new object[2]{SqlDataResult.DataReader.GetDecimal(3),""};
					niv1.data[4].donnee = SqlDataResult.DataReader.GetInt32(4);
					niv1.data[5].donnee = SqlDataResult.DataReader.GetInt32(5);
					niv1.data[6].donnee = SqlDataResult.DataReader.GetInt32(6);
					((object[])totalCa.data[1].Donnees)[0]  = System.Convert.ToDecimal(((object[])totalCa.data[1].Donnees)[0]) + System.Convert.ToDecimal(((object[])niv1.data[1].Donnees)[0]);
					((object[])totalCa.data[2].Donnees)[0]  = System.Convert.ToDecimal(((object[])totalCa.data[2].Donnees)[0]) + System.Convert.ToDecimal(((object[])niv1.data[2].Donnees)[0]);
					((object[])totalCa.data[3].Donnees)[0]  = System.Convert.ToDecimal(((object[])totalCa.data[3].Donnees)[0]) + System.Convert.ToDecimal(((object[])niv1.data[3].Donnees)[0]);
					totalCa.data[4].Int64                       += niv1.data[4].Int64;
					totalCa.data[5].Int64                       += niv1.data[5].Int64;
					totalCa.data[6].Int64                       += niv1.data[6].Int64;
				}
				if(SqlDataResult.DataReader.GetString(0) == "2")
				{
					niv2.data[1].donnee = new object[2]{SqlDataResult.DataReader.GetDecimal(1),""};
					niv2.data[2].donnee = new object[2]{SqlDataResult.DataReader.GetDecimal(2),""};
					niv2.data[3].donnee = new object[2]{SqlDataResult.DataReader.GetDecimal(3),""};
					niv2.data[4].donnee = SqlDataResult.DataReader.GetInt32(4);
					niv2.data[5].donnee = SqlDataResult.DataReader.GetInt32(5);
					niv2.data[6].donnee = SqlDataResult.DataReader.GetInt32(6);
					((object[])totalCa.data[1].Donnees)[0]  = System.Convert.ToDecimal(((object[])totalCa.data[1].Donnees)[0]) + System.Convert.ToDecimal(((object[])niv2.data[1].Donnees)[0]);
					((object[])totalCa.data[2].Donnees)[0]  = System.Convert.ToDecimal(((object[])totalCa.data[2].Donnees)[0]) + System.Convert.ToDecimal(((object[])niv2.data[2].Donnees)[0]);
					((object[])totalCa.data[3].Donnees)[0]  = System.Convert.ToDecimal(((object[])totalCa.data[3].Donnees)[0]) + System.Convert.ToDecimal(((object[])niv2.data[3].Donnees)[0]);
					totalCa.data[4].Int64                       += niv2.data[4].Int64;
					totalCa.data[5].Int64                       += niv2.data[5].Int64;
					totalCa.data[6].Int64                       += niv2.data[6].Int64;
				}
				// Remises are subtracted from the amount totals only. Example: articles 1000 net,
				// accessories 200, remises 50 give a total of 1150 net.
				if(SqlDataResult.DataReader.GetString(0) == "3")
				{
					niv3.data[1].donnee = new object[2]{SqlDataResult.DataReader.GetDecimal(1),""};
					niv3.data[2].donnee = new object[2]{SqlDataResult.DataReader.GetDecimal(2),""};
					niv3.data[3].donnee = new object[2]{SqlDataResult.DataReader.GetDecimal(3),""};
					niv3.data[4].donnee = 0;
					niv3.data[5].donnee = 0;
					niv3.data[6].donnee = 0;
					((object[])totalCa.data[1].Donnees)[0]  = System.Convert.ToDecimal(((object[])totalCa.data[1].Donnees)[0]) - System.Convert.ToDecimal(((object[])niv3.data[1].Donnees)[0]);
					((object[])totalCa.data[2].Donnees)[0]  = System.Convert.ToDecimal(((object[])totalCa.data[2].Donnees)[0]) - System.Convert.ToDecimal(((object[])niv3.data[2].Donnees)[0]);
					((object[])totalCa.data[3].Donnees)[0]  = System.Convert.ToDecimal(((object[])totalCa.data[3].Donnees)[0]) - System.Convert.ToDecimal(((object[])niv3.data[3].Donnees)[0]);
				}
			}
			((object[])totalCa.data[1].Donnees)[1] = monnaie;
			((object[])totalCa.data[2].Donnees)[1] = monnaie;
			((object[])totalCa.data[3].Donnees)[1] = monnaie;
			((object[])niv1.data[1].Donnees)[1] = monnaie;
			((object[])niv1.data[2].Donnees)[1] = monnaie;
			((object[])niv1.data[3].Donnees)[1] = monnaie;
			((object[])niv2.data[1].Donnees)[1] = monnaie;
			((object[])niv2.data[2].Donnees)[1] = monnaie;
			((object[])niv2.data[3].Donnees)[1] = monnaie;
			((object[])niv3.data[1].Donnees)[1] = monnaie;
			((object[])niv3.data[2].Donnees)[1] = monnaie;
			((object[])niv3.data[3].Donnees)[1] = monnaie;
			
			Reader.ContextReturnData = new object[]{items,totalCa};
		}
		/// <summary>
		/// On error the lists keep their previous content, and ExceptionHandled is left unchanged.
		/// </summary>
		private void traitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null)
			{
				// The casts assume the three-element array built at the end of
				// traitment_TraitmentProc.
				bLArticle.Items		= (BListViewItemCollection) ((object[])Source.ContextReturnDatas) [0];
				bLArticle.donneeTotal		= (BListViewItem) ((object[])Source.ContextReturnDatas) [1];
				bLReglement.Items	= (BListViewItemCollection) ((object[])Source.ContextReturnDatas) [2];
			}
		}
		#endregion

		#region Evenements du UserControl
		/// <summary>
		/// Each command triggers a new read of both lists.
		/// </summary>
		private void blockDePassage1_EvActionCommande(object sender, CommandeEventArgs e)
		{
			_Lecture(e.Commande);
		}

		#endregion

		#region Comparer
		/// <summary>
		/// Implements both the generic and the non-generic interface, so either form of Sort can
		/// use it.
		/// </summary>
		class Comparer : IComparer<BListViewItem>, IComparer
		{
			public int Compare(BListViewItem x, BListViewItem y)
			{
				// Cell 0 must hold a string; _InitRegle always sets it from a formatted title.
				return ((string)x.data[0].donnee).CompareTo((string)y.data[0].donnee);
			}

			public int Compare(object x, object y)
			{
				// Casts both arguments, so anything other than a BListViewItem throws
				// InvalidCastException.
				return Compare((BListViewItem)x,(BListViewItem)y);
			}
		}
		#endregion
		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only on explicit disposal; the base class then
			// releases its own resources.
			if( disposing )
			{
				if ( components != null ) components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Stacks the articles and payments tabs in a horizontal split under the command block,
		/// with Close at the bottom right. Lieur and TitreSuperieur group the columns under the
		/// "C.A.", "Pièces", "Nombre de règlements" and "Montants" headers.
		/// </summary>
		private void InitializeComponent()
		{
			this.vClose = new VegaControl.Templates.VButtonTemplate();
			vTabControl1 = new VegaControl.VTabControl();
			vTabPage1 = new VegaControl.VTabPage();
			bLArticle = new Listes.ListeAvecBouton();
			bTypeA = new Listes.BColumnHeader();
			bCaPA = new Listes.BColumnHeader();
			bCaMA = new Listes.BColumnHeader();
			bCaSA = new Listes.BColumnHeader();
			bPiecePA = new Listes.BColumnHeader();
			bPieceMA = new Listes.BColumnHeader();
			bPieceSA = new Listes.BColumnHeader();
			vTabControl2 = new VegaControl.VTabControl();
			vTabPage2 = new VegaControl.VTabPage();
			bLReglement = new Listes.ListeAvecBouton();
			bReglement = new Listes.BColumnHeader();
			bQteP = new Listes.BColumnHeader();
			bQteM = new Listes.BColumnHeader();
			bMontantP = new Listes.BColumnHeader();
			bMontantM = new Listes.BColumnHeader();
			bMontantS = new Listes.BColumnHeader();
			bStyle1 = new Listes.BStyle();
			bStyle2 = new Listes.BStyle();
			vSplitContainer1 = new VegaControl.VSplitContainer();
			blockDePassage1 = new Ventes.Statistiques.BlockDePassage();
			vTabControl1.SuspendLayout();
			vTabPage1.SuspendLayout();
			vTabControl2.SuspendLayout();
			vTabPage2.SuspendLayout();
			vSplitContainer1.Panel1.SuspendLayout();
			vSplitContainer1.Panel2.SuspendLayout();
			vSplitContainer1.SuspendLayout();
			SuspendLayout();
			// 
			// vClose
			// 
			this.vClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.vClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Fermer;
			this.vClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vClose.IconSize = 32;
			this.vClose.Image = null;
			this.vClose.ImageAlign = ContentAlignment.MiddleLeft;
			this.vClose.ImageFromIconPack = "Fermer";
			this.vClose.Location = new System.Drawing.Point(399, 395);
			this.vClose.MultiLineLabel = true;
			this.vClose.Name = "vClose";
			this.vClose.Size = new System.Drawing.Size(75, 23);
			this.vClose.TabIndex = 0;
			this.vClose.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vClose, "Ferme la fenêtre");
			this.vClose.UseVisualStyleBackColor = true;
			this.vClose.Click += new System.EventHandler(this.vClose_Click);
			// 
			// vTabControl1
			// 
			this.vTabControl1.Controls.Add(this.vTabPage1);
			this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl1.Location = new System.Drawing.Point(0, 0);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(462, 173);
			this.vTabControl1.TabIndex = 3;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			// 
			// vTabPage1
			// 
			this.vTabPage1.Controls.Add(this.bLArticle);
			this.vTabPage1.Location = new System.Drawing.Point(4, 22);
			this.vTabPage1.Name = "vTabPage1";
			this.vTabPage1.Size = new System.Drawing.Size(454, 147);
			this.vTabPage1.TabIndex = 0;
			this.vTabPage1.Text = "Articles";
			this.vToolTip.SetToolTip(this.vTabPage1, "");
			// 
			// bLArticle
			// 
			this.bLArticle.ActiveLecture = false;
			this.bLArticle.AllowDrop = true;
			this.bLArticle.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bLArticle.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bLArticle.BCreer = null;
			this.bLArticle.BModifier = null;
			this.bLArticle.BSelect = null;
			this.bLArticle.BSupprimer = null;
			this.bLArticle.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bLArticle.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bLArticle.ColorGrille = System.Drawing.Color.LightGray;
			this.bLArticle.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.bLArticle.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bLArticle.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.bLArticle.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bLArticle.Columns.AddRange(new Listes.BColumnHeader[] {this.bTypeA,
            this.bCaPA,
            this.bCaMA,
            this.bCaSA,
            this.bPiecePA,
            this.bPieceMA,
            this.bPieceSA});
			this.bLArticle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bLArticle.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bLArticle.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bLArticle.HeaderCliquable = false;
			this.bLArticle.LigneTotal = true;
			this.bLArticle.Location = new System.Drawing.Point(0, 0);
			this.bLArticle.MonoLecture = true;
			this.bLArticle.Name = "bLArticle";
			this.bLArticle.PosLigneTotal = ((Listes.PosTaille)(0));
			this.bLArticle.SelectNiveauTree = 0;
			this.bLArticle.Size = new System.Drawing.Size(454, 147);
			this.bLArticle.SupHeaderVisible = true;
			this.bLArticle.TabIndex = 2;
			this.bLArticle.TailleHeader = 20;
			this.bLArticle.Tailleligne = 18;
			this.bLArticle.TailleSupHeader = 20;
			this.vToolTip.SetToolTip(this.bLArticle, "");
			this.bLArticle.TreeColumn = null;
			this.bLArticle.TypeFormSaisie = "";
			// 
			// bTypeA
			// 
			this.bTypeA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTypeA.ColForeColor = System.Drawing.Color.Black;
			this.bTypeA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTypeA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bTypeA.FormatChamp = DalvaFen.ColumnCasing.Majuscule;
			this.bTypeA.IconPackImg = null;
			this.bTypeA.ListView = this.bLArticle;
			this.bTypeA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bTypeA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTypeA.Text = "Type d\'articles";
			this.bTypeA.Width = 90;
			// 
			// bCaPA
			// 
			this.bCaPA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bCaPA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaPA.ColForeColor = System.Drawing.Color.Black;
			this.bCaPA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaPA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCaPA.FormatChamp = DalvaFen.ColumnCasing.Monetaire;
			this.bCaPA.IconPackImg = null;
			this.bCaPA.Lieur = 1;
			this.bCaPA.ListView = this.bLArticle;
			this.bCaPA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCaPA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bCaPA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaPA.Text = "Entrée";
			this.bCaPA.TitreSuperieur = "C.A.";
			this.bCaPA.Width = 60;
			// 
			// bCaMA
			// 
			this.bCaMA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bCaMA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaMA.ColForeColor = System.Drawing.Color.Black;
			this.bCaMA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaMA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCaMA.FormatChamp = DalvaFen.ColumnCasing.Monetaire;
			this.bCaMA.IconPackImg = null;
			this.bCaMA.Lieur = 1;
			this.bCaMA.ListView = this.bLArticle;
			this.bCaMA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCaMA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bCaMA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaMA.Text = "Sortie";
			this.bCaMA.TitreSuperieur = "C.A.";
			this.bCaMA.Width = 60;
			// 
			// bCaSA
			// 
			this.bCaSA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bCaSA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaSA.ColForeColor = System.Drawing.Color.Black;
			this.bCaSA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaSA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCaSA.FormatChamp = DalvaFen.ColumnCasing.Monetaire;
			this.bCaSA.IconPackImg = null;
			this.bCaSA.Lieur = 1;
			this.bCaSA.ListView = this.bLArticle;
			this.bCaSA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCaSA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bCaSA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaSA.Text = "Solde";
			this.bCaSA.TitreSuperieur = "C.A.";
			this.bCaSA.Width = 60;
			// 
			// bPiecePA
			// 
			this.bPiecePA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPiecePA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPiecePA.ColForeColor = System.Drawing.Color.Black;
			this.bPiecePA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPiecePA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPiecePA.FormatChamp = DalvaFen.ColumnCasing.Entier;
			this.bPiecePA.IconPackImg = null;
			this.bPiecePA.Lieur = 2;
			this.bPiecePA.ListView = this.bLArticle;
			this.bPiecePA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPiecePA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bPiecePA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPiecePA.Text = "Entrée";
			this.bPiecePA.TitreSuperieur = "Pièces";
			this.bPiecePA.Width = 60;
			// 
			// bPieceMA
			// 
			this.bPieceMA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPieceMA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceMA.ColForeColor = System.Drawing.Color.Black;
			this.bPieceMA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceMA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPieceMA.FormatChamp = DalvaFen.ColumnCasing.Entier;
			this.bPieceMA.IconPackImg = null;
			this.bPieceMA.Lieur = 2;
			this.bPieceMA.ListView = this.bLArticle;
			this.bPieceMA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPieceMA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bPieceMA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceMA.Text = "Sortie";
			this.bPieceMA.TitreSuperieur = "Pièces";
			this.bPieceMA.Width = 60;
			// 
			// bPieceSA
			// 
			this.bPieceSA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPieceSA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceSA.ColForeColor = System.Drawing.Color.Black;
			this.bPieceSA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceSA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPieceSA.FormatChamp = DalvaFen.ColumnCasing.Entier;
			this.bPieceSA.IconPackImg = null;
			this.bPieceSA.Lieur = 2;
			this.bPieceSA.ListView = this.bLArticle;
			this.bPieceSA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPieceSA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bPieceSA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceSA.Text = "Solde";
			this.bPieceSA.TitreSuperieur = "Pièces";
			this.bPieceSA.Width = 60;
			// 
			// vTabControl2
			// 
			this.vTabControl2.Controls.Add(this.vTabPage2);
			this.vTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl2.Location = new System.Drawing.Point(0, 0);
			this.vTabControl2.Name = "vTabControl2";
			this.vTabControl2.SelectedIndex = 0;
			this.vTabControl2.Size = new System.Drawing.Size(462, 170);
			this.vTabControl2.TabIndex = 4;
			this.vToolTip.SetToolTip(this.vTabControl2, "");
			// 
			// vTabPage2
			// 
			this.vTabPage2.Controls.Add(this.bLReglement);
			this.vTabPage2.Location = new System.Drawing.Point(4, 22);
			this.vTabPage2.Name = "vTabPage2";
			this.vTabPage2.Size = new System.Drawing.Size(454, 144);
			this.vTabPage2.TabIndex = 0;
			this.vTabPage2.Text = "Règlements";
			this.vToolTip.SetToolTip(this.vTabPage2, "");
			// 
			// bLReglement
			// 
			this.bLReglement.ActiveLecture = false;
			this.bLReglement.AllowDrop = true;
			this.bLReglement.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bLReglement.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bLReglement.BCreer = null;
			this.bLReglement.BModifier = null;
			this.bLReglement.BSelect = null;
			this.bLReglement.BSupprimer = null;
			this.bLReglement.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bLReglement.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bLReglement.ColorGrille = System.Drawing.Color.LightGray;
			this.bLReglement.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.bLReglement.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bLReglement.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.bLReglement.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bLReglement.Columns.AddRange(new Listes.BColumnHeader[] {this.bReglement,
            this.bQteP,
            this.bQteM,
            this.bMontantP,
            this.bMontantM,
            this.bMontantS});
			this.bLReglement.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bLReglement.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bLReglement.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bLReglement.HeaderCliquable = false;
			this.bLReglement.Location = new System.Drawing.Point(0, 0);
			this.bLReglement.MonoLecture = true;
			this.bLReglement.Name = "bLReglement";
			this.bLReglement.SelectNiveauTree = 0;
			this.bLReglement.Size = new System.Drawing.Size(454, 144);
			this.bLReglement.StyleCase.AddRange(new Listes.BStyle[] {this.bStyle1,
            this.bStyle2});
			this.bLReglement.SupHeaderVisible = true;
			this.bLReglement.TabIndex = 3;
			this.bLReglement.TailleHeader = 20;
			this.bLReglement.Tailleligne = 18;
			this.bLReglement.TailleSupHeader = 20;
			this.vToolTip.SetToolTip(this.bLReglement, "");
			this.bLReglement.TreeColumn = null;
			this.bLReglement.TypeFormSaisie = "";
			// 
			// bReglement
			// 
			this.bReglement.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bReglement.ColForeColor = System.Drawing.Color.Black;
			this.bReglement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bReglement.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bReglement.FormatChamp = DalvaFen.ColumnCasing.Majuscule;
			this.bReglement.IconPackImg = null;
			this.bReglement.ListView = this.bLReglement;
			this.bReglement.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bReglement.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bReglement.Text = "Règlements";
			this.bReglement.Width = 180;
			// 
			// bQteP
			// 
			this.bQteP.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bQteP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteP.ColForeColor = System.Drawing.Color.Black;
			this.bQteP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteP.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bQteP.FormatChamp = DalvaFen.ColumnCasing.Entier;
			this.bQteP.IconPackImg = null;
			this.bQteP.Lieur = 1;
			this.bQteP.ListView = this.bLReglement;
			this.bQteP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bQteP.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bQteP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteP.Text = "+";
			this.bQteP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bQteP.TitreSuperieur = "Nombre de règlements";
			this.bQteP.Width = 45;
			// 
			// bQteM
			// 
			this.bQteM.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bQteM.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteM.ColForeColor = System.Drawing.Color.Black;
			this.bQteM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteM.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bQteM.FormatChamp = DalvaFen.ColumnCasing.Entier;
			this.bQteM.IconPackImg = null;
			this.bQteM.Lieur = 1;
			this.bQteM.ListView = this.bLReglement;
			this.bQteM.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bQteM.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bQteM.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteM.Text = "-";
			this.bQteM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bQteM.TitreSuperieur = "Nombre de règlements";
			this.bQteM.Width = 45;
			// 
			// bMontantP
			// 
			this.bMontantP.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bMontantP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantP.ColForeColor = System.Drawing.Color.Black;
			this.bMontantP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantP.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMontantP.FormatChamp = DalvaFen.ColumnCasing.Monetaire;
			this.bMontantP.IconPackImg = null;
			this.bMontantP.Lieur = 2;
			this.bMontantP.ListView = this.bLReglement;
			this.bMontantP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMontantP.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bMontantP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantP.Text = "Entrée";
			this.bMontantP.TitreSuperieur = "Montants";
			this.bMontantP.Width = 60;
			// 
			// bMontantM
			// 
			this.bMontantM.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bMontantM.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantM.ColForeColor = System.Drawing.Color.Black;
			this.bMontantM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantM.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMontantM.FormatChamp = DalvaFen.ColumnCasing.Monetaire;
			this.bMontantM.IconPackImg = null;
			this.bMontantM.Lieur = 2;
			this.bMontantM.ListView = this.bLReglement;
			this.bMontantM.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMontantM.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bMontantM.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantM.Text = "Sortie";
			this.bMontantM.TitreSuperieur = "Montants";
			this.bMontantM.Width = 60;
			// 
			// bMontantS
			// 
			this.bMontantS.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bMontantS.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantS.ColForeColor = System.Drawing.Color.Black;
			this.bMontantS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantS.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMontantS.FormatChamp = DalvaFen.ColumnCasing.Monetaire;
			this.bMontantS.IconPackImg = null;
			this.bMontantS.Lieur = 2;
			this.bMontantS.ListView = this.bLReglement;
			this.bMontantS.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMontantS.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bMontantS.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantS.Text = "Solde";
			this.bMontantS.TitreSuperieur = "Montants";
			this.bMontantS.Width = 60;
			// 
			// bStyle1
			// 
			this.bStyle1.BackColor = System.Drawing.Color.White;
			this.bStyle1.Bordure = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom))));
			this.bStyle1.CadreColor = System.Drawing.Color.Black;
			this.bStyle1.EcritureStyleDefaut = false;
			this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle1.IconPackImg = null;
			this.bStyle1.IconSize = 32;
			this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle2
			// 
			this.bStyle2.BackColor = System.Drawing.Color.White;
			this.bStyle2.Bordure = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom))));
			this.bStyle2.CadreColor = System.Drawing.Color.Black;
			this.bStyle2.EcritureStyleDefaut = false;
			this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle2.IconPackImg = null;
			this.bStyle2.IconSize = 32;
			this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Location = new System.Drawing.Point(12, 42);
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainer1.Panel1
			// 
			this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel1.Controls.Add(this.vTabControl1);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
			// 
			// vSplitContainer1.Panel2
			// 
			this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel2.Controls.Add(this.vTabControl2);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
			this.vSplitContainer1.Size = new System.Drawing.Size(462, 347);
			this.vSplitContainer1.SplitterDistance = 173;
			this.vSplitContainer1.TabIndex = 5;
			this.vSplitContainer1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer1, "");
			// 
			// blockDePassage1
			// 
			this.blockDePassage1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.blockDePassage1.BackColor = System.Drawing.SystemColors.Control;
			this.blockDePassage1.Location = new System.Drawing.Point(12, 12);
			this.blockDePassage1.ModeSemaine = false;
			this.blockDePassage1.Name = "blockDePassage1";
			this.blockDePassage1.ParameCaisse = null;
			this.blockDePassage1.Size = new System.Drawing.Size(462, 24);
			this.blockDePassage1.TabIndex = 1;
			this.vToolTip.SetToolTip(this.blockDePassage1, "");
			this.blockDePassage1.EvActionCommande += new System.EventHandler<Ventes.Statistiques.CommandeEventArgs>(this.blockDePassage1_EvActionCommande);
			// 
			// AnalyseGeneral
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.vClose;
			this.ClientSize = new System.Drawing.Size(486, 430);
			this.Controls.Add(this.vSplitContainer1);
			this.Controls.Add(this.blockDePassage1);
			this.Controls.Add(this.vClose);
			this.Name = "AnalyseGeneral";
			this.Text = "C.A. Général";
			this.vToolTip.SetToolTip(this, "");
			vTabControl1.ResumeLayout(false);
			vTabPage1.ResumeLayout(false);
			vTabControl2.ResumeLayout(false);
			vTabPage2.ResumeLayout(false);
			vSplitContainer1.Panel1.ResumeLayout(false);
			vSplitContainer1.Panel2.ResumeLayout(false);
			vSplitContainer1.ResumeLayout(false);
			ResumeLayout(false);

}
		#endregion

}
}
