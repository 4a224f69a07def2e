/*
 * A Windows Forms window that lists cash-register sales in three grids: browse1 as a tree of days,
 * stores and tills, browse2 with one row per ticket, and browse3 with a second ticket list. The
 * constructor must run before anything else. It wires the per-cell formatting delegates and fills
 * the SQL placeholders of several columns with the current user's settings. It also builds the
 * style collections whose positions are then cached in readonly index fields, and loads the image
 * list those styles point into. The context-menu handlers read custom data slot 3 of the selected
 * row as a client id to open a client editor, and they refresh the grid only when the edit was
 * validated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using ObnoTor;
using AvSaisie;
using VegaControl;
using VegaControl.Templates;
using System.Data.SqlTypes;
using IOLicence;
using Listes;
using Parametre;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet.ParamsControl;
using LoadResources;
using LienSGBDM;

namespace Ventes
{
	public partial class ListeVentesNF525 : VForm
	{
		#region designer variables

		private System.ComponentModel.IContainer components;
		#endregion 
		private VSplitContainer vSplitContainer1;
		private VButtonTemplate vButtonTemplate2;
		private VTabControl vTabControl1;
		private VTabPage vEntvteValeur;
		private VTabControl vTabControl2;
		private VTabPage tabPage3;
		private VButton vBDebit;
		private VButtonTemplate vBModif;
		private VButtonTemplate vBCreer;
		private Browse.Browse browse1;
		private Browse.Browse browse2;
		private BrowseColumnHeader bDateVte;
		private BrowseColumnHeader bMagasins;
		private BrowseColumnHeader browseColumnHeader3;
		private BrowseColumnHeader bCodedebit;
		private BrowseColumnHeader bTotalCa;
		private BrowseColumnHeader bQte;
		private BrowseColumnHeader browseColumnHeader7;
		private CheckBoxList vTree;
		private OInfoRecherche oDate;
		private OInfoRecherche oMag;
		private OInfoRecherche oCaisse;
		private VLabel vLabelNbart;
		private BrowseColumnHeader bCarte;
		private BrowseColumnHeader bNom;
		private BrowseColumnHeader bPrenom;
		private BrowseColumnHeader cObjectif;
		private BrowseColumnHeader cRealise;
		private BrowseColumnHeader cPCent;
		/// <summary>
		/// Sort direction of browse1 used by OrdreArbre: 1 gives newest dates first, and any other
		/// value gives oldest first. The same value is also used as the ImageIndex of the date
		/// header.
		/// </summary>
		private int _OrdreArbre = 1;
		/// <summary>
		/// Niveaux (NiveauAbs) de l'arbre de browse1 : journée, magasin, ligne de caisse.
		/// </summary>
		public enum MonTreeEnum
		{
			TreeJournee = 1,
			TreeMagasin = 2,
			TreeLigne = 3
		}
		private BStyle bMagasin;
		private BStyle bJournee;
		private System.Windows.Forms.ImageList imageList;
		private BStyle bErr;
		private BStyle bOk;
		private VButton vStat;
		private BrowseColumnHeader bRemise;
		private BrowseColumnHeader bNote;
		/// <summary>
		/// Column indices of browse2's six bRg columns, filled in order bRg1 to bRg6 by the
		/// constructor.
		/// </summary>
		private int[] _IndexReg = new int[6];
		private BrowseColumnHeader bRg1;
		private BrowseColumnHeader bRg2;
		private BrowseColumnHeader bRg3;
		private BrowseColumnHeader bRg4;
		private BrowseColumnHeader bRg5;
		private BrowseColumnHeader bRg6;
		private BrowseColumnHeader cPassage;
		private VLabel vLabel1;
		private string _ChampNo = "0";
		private BStyle bClose;
		private BrowseColumnHeader browseColumnHeader4;
		private BStyle bFin;
		private BStyle bFinErr;
		private VButton vAnnuler;
		private VButton vAnnuleModif;
		private VButton vVoir;
		/// <summary>
		/// While false, vTree_CheckedChanged returns at once, so toggling the tree checkbox does
		/// not reload browse1.
		/// </summary>
		private bool _TestLecture;
		private VButton vImprimer;
		private BrowseColumnHeader bNVente;
		private BrowseColumnHeader bNVteA;
		private VTextBox vTextCodeTicket;
		private VegaControl.VButton vLibelle;
		/// <summary>
		/// SQL filter on alias l where each {0} receives the same sale header number. It keeps
		/// lines of that header that are cancellations or carry no_ligvteann or no_ligvtemodif. It
		/// also keeps the lines those columns point to, and any line whose no_ligvteann or
		/// no_ligvtemodif points back at such a line.
		/// </summary>
		private string chainesuivie = 
			@"l.no_ligvte IN(
SELECT distinct no_ligvte
FROM ligvte
WHERE
no_ligvte IN(SELECT distinct no_ligvte FROM ligvte WHERE (annulation or no_ligvteann is not null or no_ligvtemodif is not null) and no_entvte = {0}
UNION SELECT distinct no_ligvteann FROM ligvte WHERE (no_ligvteann is not null) and no_entvte = {0}
UNION SELECT distinct no_ligvtemodif FROM ligvte WHERE (no_ligvtemodif is not null) and no_entvte = {0})
or no_ligvteann IN(SELECT distinct no_ligvte FROM ligvte WHERE (annulation or no_ligvteann is not null or no_ligvtemodif is not null) and no_entvte = {0})
or no_ligvtemodif IN(SELECT distinct no_ligvte FROM ligvte WHERE (annulation or no_ligvteann is not null or no_ligvtemodif is not null) and no_entvte = {0})
)";
		private VTabPage vTabPage1;
		private Browse.Browse browse3;
		private BrowseColumnHeader bSMCodeDebit;
		private BrowseColumnHeader bSMDateVente;
		private BrowseColumnHeader bSMCaisse;
		private BrowseColumnHeader bSMRemise;
		private BrowseColumnHeader bSMNote;
		private BrowseColumnHeader bSMRg1;
		private BrowseColumnHeader bSMRg2;
		private BrowseColumnHeader bSMRg3;
		private BrowseColumnHeader bSMRg4;
		private BrowseColumnHeader bSMRg5;
		private BrowseColumnHeader bSMRg6;
		private BrowseColumnHeader bSMNVente;
		private BrowseColumnHeader bSMNVteA;
		private BrowseColumnHeader bSMCarte;
		private BrowseColumnHeader bSMNom;
		private BrowseColumnHeader bSMPrenom;
		private BrowseColumnHeader bSMTotalCa;
		private BrowseColumnHeader bSMQte;
		private VButton vButtonErreurStock;
		private System.Windows.Forms.Timer timer1;
		private VTabPage vEntvteCreation;
		private VPanel vPanelListe;
		private BrowseColumnHeader bDateCreate;
		private VButton vButtonFond;
		private VButton vRetour;
		private BrowseColumnHeader bHeure;
		private int[] _SauveOrdre;
		private BrowseColumnHeader btag;

		public ListeVentesNF525()
		{
			// Must come first: every designer field used below is created here.
			InitializeComponent();

			Browse.AutoFormat.ForceFormat(bMagasins,FormatHeaderType.Longueur,"mag");


			Browse.AutoFormat.ForceFormat(bCodedebit,FormatHeaderType.c10,"l");
			// Ticket code cells of browse2 go through _TransformeNdebit2, which switches to the
			// raw value when totals are printed.
			bCodedebit.procStyle = new DalvaFen.ProcedureFormatage.PTransform(_TransformeNdebit2);
			
			// The tree checkbox lives inside the date header. The negative right margin keeps the
			// header's content clear of its width.
			bDateVte.AddControl(vTree);
			bDateVte.MargeColumn = new Rectangle(0,0,-vTree.Width,0);
			// Called once by hand so the checkbox is placed before the header ever resizes; the
			// handler then keeps it placed on later resizes.
			Control_SizeChanged(bDateVte,EventArgs.Empty);
			bDateVte.Control.SizeChanged +=new EventHandler(Control_SizeChanged);

			browse1.procGT= new PTransformeGT(DonneeDeLArbre);
			
			browse2.procGT=new PTransformeGT(_DetailIcone2);
			

			// The order of these additions fixes each style's position in browse2.StyleCase, and
			// the constructor reads those positions back later through IndexOf. Each ImageIndex
			// refers to the image list filled further down.
			this.browse2.StyleCase.Add(bOk);
			browse2.StyleCase.Add(bErr);
			BStyle bEnAttente = new BStyle();


			bEnAttente.ImageIndex=2;
			browse2.StyleCase.Add(bEnAttente);

			BStyle bAnnuler = new BStyle();
			bAnnuler.ImageIndex=6;
			browse2.StyleCase.Add(bAnnuler);

			BStyle bCaissePrincipale = new BStyle();
			bCaissePrincipale.ImageIndex=4;
			browse2.StyleCase.Add(bCaissePrincipale);

			BStyle bExterieur = new BStyle();
			bExterieur.ImageIndex=7;
			browse2.StyleCase.Add(bExterieur);

			BStyle bNegatif = new BStyle();
			bNegatif.ImageIndex=8;
			browse2.StyleCase.Add(bNegatif);


			BStyle bCompensation = new BStyle();
			bCompensation.ImageIndex=9;
			browse2.StyleCase.Add(bCompensation);


			BStyle bInterieur = new BStyle();
			bInterieur.ImageIndex=10;
			browse2.StyleCase.Add(bInterieur);



			browse3.procGT=new PTransformeGT(_DetailIcone3);
			
			
			// browse3 shares the very same BStyle instances as browse2, so changing one of them
			// affects both grids.
			this.browse3.StyleCase.Add(bOk);
			browse3.StyleCase.Add(bErr);
			browse3.StyleCase.Add(bEnAttente);
			browse3.StyleCase.Add(bAnnuler);
			browse3.StyleCase.Add(bCaissePrincipale);
			browse3.StyleCase.Add(bExterieur);
			browse3.StyleCase.Add(bNegatif);
			browse3.StyleCase.Add(bCompensation);
			browse3.StyleCase.Add(bInterieur);

			// Each image's position must match the ImageIndex values set above: bAnnuler's 6 is
			// the seventh image added here, a_orange, and bNegatif's 8 is inf_0_rouge. Inserting
			// or removing an image shifts every later style's picture.
			imageList.Images.Add(LoadResources.LoadPack.Images("IconNotice16"));
			imageList.Images.Add(LoadResources.LoadPack.Images("e_rouge"));//1
			imageList.Images.Add(LoadResources.LoadPack.Images("aa_violet"));//2
			imageList.Images.Add(LoadResources.LoadPack.Images("canas16"));
			imageList.Images.Add(LoadResources.LoadPack.Images("t_bleu"));//4
			imageList.Images.Add(LoadResources.LoadPack.Images("IconDebug16"));//bug
			imageList.Images.Add(LoadResources.LoadPack.Images("a_orange"));//6
			imageList.Images.Add(LoadResources.LoadPack.Images("ex_orange")); // extérieur
			imageList.Images.Add(LoadResources.LoadPack.Images("inf_0_rouge")); // Negatif
			imageList.Images.Add(LoadResources.LoadPack.Images("c_jaune"));		// Compensation
			imageList.Images.Add(LoadResources.LoadPack.Images("In_bleu"));

			// The ?IMG<name> markers name images by resource name, matching those loaded just
			// above, so the legend shows the same icons as the cells.
			bCodedebit.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<t_bleu>  Ticket mis à jour sans erreur\n"
				+"?IMG<inf_0_rouge>  Ticket mis à jour sans erreur mais au moins un des articles a un stock négatif\n\n"
			+"?IMG<e_rouge>  Ticket avec au moins une erreur de mise à jour\n"
			+"?IMG<aa_violet>  Ticket en attente (obsolète)\n"
			+"?IMG<a_orange>  Ticket annulé\n"
			+"?IMG<c_jaune>  Ticket de compensation ");
			
			bSMCodeDebit.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<t_bleu>  Ticket mis à jour sans erreur\n"
				+"?IMG<inf_0_rouge>  Ticket mis à jour sans erreur mais au moins un des articles a un stock négatif\n\n"
				+"?IMG<e_rouge>  Ticket avec au moins une erreur de mise à jour\n"
				+"?IMG<aa_violet>  Ticket en attente (obsolète)\n"
				+"?IMG<a_orange>  Ticket annulé\n"
				+"?IMG<c_jaune>  Ticket de compensation ");
	
			
			bDateVte.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<IconNotice16>  Journée sans erreur de mise à jour de stock\n"
				+"?IMG<e_rouge>  Journée avec des erreurs de mise à jour de stock");
			browseColumnHeader4.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<canas16> Journée sans erreur de mise à jour de stock et clôturée\n"
				+"?IMG<t_bleu> Caisse sans erreur de mise à jour de stock et clôturée\n"
				+"?IMG<IconChecked16>  Journée validée par une fin de journée\n"
				+"?IMG<IconDebug16> Erreur sur la journée contacter la Hotline!!!");

			// Appended with += so the legend comes after whatever tooltip text the column already
			// has.
			bTotalCa.InfoToolTip +=LoadResources.LoadPack.Translate("?IMG<In_bleu>  Ticket saisi sur une caisse\n?IMG<ex_orange>  Ticket importé d'un autre système automatiquement ou manuellement");
			bSMTotalCa.InfoToolTip +=LoadResources.LoadPack.Translate("?IMG<In_bleu>  Ticket saisi sur une caisse\n?IMG<ex_orange>  Ticket importé d'un autre système automatiquement ou manuellement");

			// Column positions are cached once; they are readonly and never refreshed if columns
			// are rearranged later.
			_IndexObjectif = this.cObjectif.Index;
			_IndexRealise = this.cRealise.Index;
			_PoucentageObjectif = this.cPCent.Index;
			
			// Positions of browse1's styles, looked up by instance rather than hard-coded, so they
			// stay right if the designer changes the collection's order.
			_IndexStyleMag =  browse1.StyleCase.IndexOf(bMagasin);
			_IndexStyleJournee = browse1.StyleCase.IndexOf(bJournee);
			_IndexStyleOK = browse1.StyleCase.IndexOf(bOk);
			_IndexStyleErr =  browse1.StyleCase.IndexOf(bErr);
			_IndexStyleCloture =  browse1.StyleCase.IndexOf(bClose);
			_IndexStyleFin = browse1.StyleCase.IndexOf(bFin);
			_IndexStyleFinErr = browse1.StyleCase.IndexOf(bFinErr);

			// The "OK" index for ticket rows is taken from bCaissePrincipale, not from bOk.
			_IndexDStyleOK =  browse2.StyleCase.IndexOf(bCaissePrincipale);
			_IndexDStyleErr = browse2.StyleCase.IndexOf(bErr);
			_IndexDEnAttente = browse2.StyleCase.IndexOf(bEnAttente);
			_IndexDAnnuler = browse2.StyleCase.IndexOf(bAnnuler);

			_IndexDCompensation =  browse2.StyleCase.IndexOf(bCompensation);
			_IndexExterieur =  browse2.StyleCase.IndexOf(bExterieur);
			_IndexInterieur =  browse2.StyleCase.IndexOf(bInterieur);
			_IndexNegatif =  browse2.StyleCase.IndexOf(bNegatif);

			// The client item goes into browse2's context menu, and ContextMenu_Popup2 decides
			// each time whether it is enabled.
			_VMClient = new VMenuItem(LoadResources.LoadPack.Translate("Modification du client"));
			_VMClient.Click +=new EventHandler(_VMClient_Click);
			(browse2.ContextMenu as VContextMenu).MenuItems.Add(_VMClient);
			browse2.ContextMenu.Popup +=new EventHandler(ContextMenu_Popup2);

			browse2.SqlAddColSelect =string.Format(browse2.SqlAddColSelect, 133693440, 1048576);

			// The five arguments fill placeholders {0} to {4} of the column's SQL in this order.
			// The last two come from the current user's LocalComportement: the activation date as
			// an SQL date literal, then the RbRemise flag. bTotalCa, bSMRemise and bSMTotalCa
			// receive the same five values, so their SQL must use the same placeholder order.
			bRemise.ChampSQL = String.Format(bRemise.ChampSQL, 
			133693440,	//CodeNettoyant
			4096,	//QteNettoyant
			5767168,	//Point
			StringSQL.FormatSQLDate(Parametre.CurrentUser.Params.LocalComportement.DateDActivation),	//Date Nouveau calcul
			Parametre.CurrentUser.Params.LocalComportement.RbRemise	//Flag nouveau calcul
				);

			bTotalCa.ChampSQL = String.Format(bTotalCa.ChampSQL, 
			133693440,	//CodeNettoyant
			4096,	//QteNettoyant
			5767168,	//Point
			StringSQL.FormatSQLDate(Parametre.CurrentUser.Params.LocalComportement.DateDActivation),	//Date Nouveau calcul
			Parametre.CurrentUser.Params.LocalComportement.RbRemise	//Flag nouveau calcul
				);

			// browse3's popup handler works on the same shared _VMClient item as browse2's.
			browse3.ContextMenu.Popup +=new EventHandler(ContextMenu_Popup3);

			browse3.SqlAddColSelect =string.Format(browse3.SqlAddColSelect, 133693440, 1048576);

			bSMRemise.ChampSQL = String.Format(bSMRemise.ChampSQL, 
			133693440,	//CodeNettoyant
			4096,	//QteNettoyant
			5767168,	//Point
			StringSQL.FormatSQLDate(Parametre.CurrentUser.Params.LocalComportement.DateDActivation),	//Date Nouveau calcul
			Parametre.CurrentUser.Params.LocalComportement.RbRemise	//Flag nouveau calcul
				);
			bSMTotalCa.ChampSQL = String.Format(bSMTotalCa.ChampSQL, 
			133693440,	//CodeNettoyant
			4096,	//QteNettoyant
			5767168,	//Point
			StringSQL.FormatSQLDate(Parametre.CurrentUser.Params.LocalComportement.DateDActivation),	//Date Nouveau calcul
			Parametre.CurrentUser.Params.LocalComportement.RbRemise	//Flag nouveau calcul
				);
			
			
			// Both items are appended to browse2.MBrowse here; MBrowse_Popup moves them back to
			// positions 0 and 1 each time that menu opens.
			_Modification = new VMenuItem(LoadResources.LoadPack.Translate("Détail du débit"));
			_Separateur = new VMenuItem("-");
			_Modification.Click += new EventHandler(_Modification_Click);
			browse2.MBrowse.Popup +=new EventHandler(MBrowse_Popup);
			browse2.MBrowse.MenuItems.AddRange(new VMenuItem[]{_Modification,_Separateur});

			// The statistics item goes in browse1's context menu; MBrowse_Popup2 sets its Index to
			// 2 whenever browse1.MBrowse opens.
			_VmStat =  new VMenuItem(LoadResources.LoadPack.Translate("Statistiques et utilitaires"));
			(browse1.ContextMenu as VContextMenu).MenuItems.Add(_VmStat);
			_VmStat.Click += new EventHandler(_VmStat_Click);
			browse1.MBrowse.Popup += new EventHandler(MBrowse_Popup2);


			// All twelve payment columns of both grids share one TransformReg delegate.
			bRg1.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bRg2.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bRg3.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bRg4.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bRg5.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bRg6.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);

			bSMRg1.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bSMRg2.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bSMRg3.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bSMRg4.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bSMRg5.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);
			bSMRg6.procStyle = new DalvaFen.ProcedureFormatage.PTransform(TransformReg);

			// Only browse2's column indices are recorded; browse3's bSMRg columns have no entry
			// here.
			_IndexReg[0] = bRg1.Index;
			_IndexReg[1] = bRg2.Index;
			_IndexReg[2] = bRg3.Index;
			_IndexReg[3] = bRg4.Index;
			_IndexReg[4] = bRg5.Index;
			_IndexReg[5] = bRg6.Index;

			// Payment columns 5 and 6 start hidden in both grids.
			bRg5.Cacher();
			bRg6.Cacher();
			bSMRg5.Cacher();
			bSMRg6.Cacher();

			Browse.AutoFormat.ForceFormat(bTotalCa,FormatHeaderType.c15dd,"mag");
			Browse.AutoFormat.ForceFormat(bRemise,FormatHeaderType.c15dd,"mag");
			Browse.AutoFormat.ForceFormat(bSMTotalCa,FormatHeaderType.c15dd,"mag");
			Browse.AutoFormat.ForceFormat(bSMRemise,FormatHeaderType.c15dd,"mag");
			Browse.AutoFormat.ForceFormat(cObjectif,FormatHeaderType.c15dd,"mag");
			Browse.AutoFormat.ForceFormat(cRealise,FormatHeaderType.c15dd,"mag");
			// Each payment column additionally selects mag.t_symbole after its own fields, so its
			// formatter receives that value as an extra reader entry.
			bRg1.ChampSQL += ", mag.t_symbole";
			bRg2.ChampSQL += ", mag.t_symbole";
			bRg3.ChampSQL += ", mag.t_symbole";
			bRg4.ChampSQL += ", mag.t_symbole";
			bRg5.ChampSQL += ", mag.t_symbole";
			bRg6.ChampSQL += ", mag.t_symbole";

			bSMRg1.ChampSQL += ", mag.t_symbole";
			bSMRg2.ChampSQL += ", mag.t_symbole";
			bSMRg3.ChampSQL += ", mag.t_symbole";
			bSMRg4.ChampSQL += ", mag.t_symbole";
			bSMRg5.ChampSQL += ", mag.t_symbole";
			bSMRg6.ChampSQL += ", mag.t_symbole";

			// The sale number and bNVteA columns of both grids each get a LieurDebit attached.
			new AvSaisie.Lieur.LieurDebit(browse2,bNVente.Index,true);
			new AvSaisie.Lieur.LieurDebit(browse2,bNVteA.Index,true);
			
			new AvSaisie.Lieur.LieurDebit(browse3,bSMNVente.Index,true);
			new AvSaisie.Lieur.LieurDebit(browse3,bSMNVteA.Index,true);

			
			// bSMNVente casts Reader[0] straight to Int64. bSMNVteA first turns null or DBNull
			// into an empty string, so rows without that number show a blank cell.
			bSMNVente.procStyle = delegate(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
			{
				return RepGestionBase.Signature.FormatNF525DocumentTicket((System.Int64)Reader[0]);
			};		
			bSMNVteA.procStyle= delegate(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
			{
				return Reader[0]==null||Reader[0]==System.DBNull.Value?"":RepGestionBase.Signature.FormatNF525DocumentTicket((System.Int64)Reader[0]);
			};
			
			bNVente.procStyle = delegate(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
			{
				return RepGestionBase.Signature.FormatNF525DocumentTicket((System.Int64)Reader[0]);
			};		
			bNVteA.procStyle= delegate(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
			{
				return Reader[0]==null||Reader[0]==System.DBNull.Value?"":RepGestionBase.Signature.FormatNF525DocumentTicket((System.Int64)Reader[0]);
			};

			// vLibelle is enabled only when the current rights include Magasin.
			vLibelle.Enabled = LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new IOLicence.CSTRights[]{CSTRights.Magasin});

			browse3.TreeFormat = new Listes.TTreeFormat(browse3_TreeFormat);

			// Without the Admin right vButtonFond is disabled; with it, the button keeps its
			// designer state.
			if(!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(new CSTRights[]{CSTRights.Admin}))
			{
				vButtonFond.Enabled=false;
			}
		}

		/// <summary>
		/// Puts the statistics item back at position 2 every time browse1's menu opens.
		/// </summary>
		private void MBrowse_Popup2(object sender, EventArgs e)
		{
			_VmStat.Index=2;
		}

		/// <summary>
		/// Does nothing without a valid browse1 selection; otherwise it goes through vStat's click,
		/// so the menu and the button share one code path.
		/// </summary>
		private void _VmStat_Click(object sender, EventArgs e)
		{
			if(browse1.SelectValide()){
				vStat.PerformClick();
			}
		}

		#region Menu Contextuel browse2

		/// <summary>
		/// Keeps the detail item and separator at the top and enables detail only when vVoir is
		/// enabled, since the item simply clicks vVoir.
		/// </summary>
		private void MBrowse_Popup(object sender, EventArgs e)
		{
			_Modification.Index=0;
			_Separateur.Index=1;
			_Modification.Enabled = vVoir.Enabled;
		}

		private void _Modification_Click(object sender, EventArgs e)
		{
			vVoir.PerformClick();
		}

		#endregion

		/// <summary>
		/// During total printing Reader[0] is returned as plain text through Convert.ToString.
		/// Otherwise the standard PCode formatting runs with the current user's parameters rather
		/// than the UserParams argument.
		/// </summary>
		private string _TransformeNdebit2(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
		{
			if(browse2.PrintTotal)
			{
				return Convert.ToString(Reader[0]);
			}
			return DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, IDonneeTransform, Reader);
		}

		/// <summary>
		/// Same rule as _TransformeNdebit2, but it checks browse3's PrintTotal.
		/// </summary>
		private string _TransformeNdebit3(TemplateObjet.ParamsControl.IParamsValues UserParams, DalvaFen.IDonneeTransform IDonneeTransform, object[] Reader)
		{
			if(browse3.PrintTotal)
			{
				return Convert.ToString(Reader[0]);
			}
			return DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, IDonneeTransform, Reader);
		}

		/// <summary>
		/// Right-aligns the checkbox 4 pixels inside the header and centres it vertically. With a
		/// 200×24 header and a 16×16 checkbox it lands at x=180, y=4.
		/// </summary>
		private void Control_SizeChanged(object sender, EventArgs e)
		{
			vTree.SetBounds(this.bDateVte.Width-this.vTree.Width-4,(this.bDateVte.Control.Height-this.vTree.Height)/2,vTree.Width,vTree.Height);
		}

		/// <summary>
		/// One menu item shared by browse2's and browse3's popups; each popup resets its Index and
		/// Enabled.
		/// </summary>
		private VMenuItem _VMClient;

		private VMenuItem _VmStat;
		private VMenuItem _Modification;
		private VMenuItem _Separateur;
		private VCtrlHotSpot _VCtrlHotSpot;
		/// <summary>
		/// Set once in the constructor from column and style positions, and read-only afterwards.
		/// </summary>
		private readonly int _IndexObjectif ;
		private readonly int _IndexRealise;
		private readonly int _PoucentageObjectif;
		private readonly int _IndexStyleMag;
		private readonly int _IndexStyleJournee;
		private readonly int _IndexStyleErr;
		private readonly int _IndexStyleOK;
		private readonly int _IndexDStyleErr;
		private readonly int _IndexDStyleOK;
		private readonly int _IndexDEnAttente;
		private readonly int _IndexDAnnuler;
		private readonly int _IndexStyleCloture;
		private readonly int _IndexStyleFin;
		private readonly int _IndexStyleFinErr;
		private readonly int _IndexExterieur;
		private readonly int _IndexNegatif;
		private readonly int _IndexDCompensation;
		private readonly int _IndexInterieur;



		/// <summary>
		/// Enabled only for a valid selection whose custom data slot 3 is not "0", the same value
		/// _VMClient_Click uses as the client id.
		/// </summary>
		private void ContextMenu_Popup2(object sender, EventArgs e)
		{
			_VMClient.Index=1;
			if(browse2.SelectValide())
			{	
				if(browse2.GetCustomData(3).ToString()!="0")
				{
					_VMClient.Enabled =true;
				}
				else
				{
					_VMClient.Enabled=false;
				}

			}
			else
			{
				_VMClient.Enabled=false;
			}

		}

		/// <summary>
		/// Slot 3 is read only for rows below the first tree level (NiveauAbs &gt; 1) and only when
		/// it is not null. Group rows and rows without data count as "0", which disables the item.
		/// </summary>
		private void ContextMenu_Popup3(object sender, EventArgs e)
		{
			_VMClient.Index=1;
			if(browse3.SelectValide())
			{	
				string t = "0";
				if(browse3.SelectedItem.NiveauAbs>1&&(object)browse3.GetCustomData(3)!=null)
				{
					t =browse3.GetCustomData(3).ToString();
				}
				if(t!="0")
				{
					_VMClient.Enabled =true;
				}
				else
				{
					_VMClient.Enabled=false;
				}
			}
			else
			{
				_VMClient.Enabled=false;
			}
		}

		/// <summary>
		/// The visible grid decides the source, and browse2 is checked first. The editor window is
		/// owned by this form, and its reactivation handler is hooked before the client is loaded.
		/// </summary>
		private void _VMClient_Click(object sender, EventArgs e)
		{
			if(browse2.Visible)
			{
				if(browse2.SelectValide())
				{
					string idclient = browse2.GetCustomData(3).ToString();
					if(idclient != "0")
					{
						Clients.ClientsModif cm = new Clients.ClientsModif();
						VForm v  =cm.CreateRecordWindow(this);
						v.Owner=this;
						v.ApresParentReactive +=new EventHandler(Window_ApresParentReactive_Membre2);
						cm.LoadData(idclient,false,"");
					}
				}
			}
			else if(browse3.Visible)
			{
				if(browse3.SelectValide())
				{
					string idclient = browse3.GetCustomData(3).ToString();
					if(idclient != "0")
					{
						Clients.ClientsModif cm = new Clients.ClientsModif();
						VForm v = cm.CreateRecordWindow(this);
						v.Owner=this;
						v.ApresParentReactive +=new EventHandler(Window_ApresParentReactive_Membre3);
						cm.LoadData(idclient,false,"");
					}
				}
			}

		}

		/// <summary>
		/// Reloads browse2 only when the closed editor reports its record as validated; a cancelled
		/// edit leaves the list as it was.
		/// </summary>
		private void Window_ApresParentReactive_Membre2(object sender, EventArgs e)
		{
			if((sender as IBrowseRecordFormTemplateContainer).GetContain().GetIfRecordValidated())
			{
				browse2.ActiveFocus=true;
				browse2.GeneListe();
			}
		}

		/// <summary>
		/// Same as the browse2 handler, but refocuses and regenerates browse3.
		/// </summary>
		private void Window_ApresParentReactive_Membre3(object sender, EventArgs e)
		{
			if((sender as IBrowseRecordFormTemplateContainer).GetContain().GetIfRecordValidated())
			{
				browse3.ActiveFocus=true;
				browse3.GeneListe();
			}
		}


		/// <summary>
		/// EnArbre runs before the reload. When the tree is checked, browse1's items are cleared
		/// first so GeneListe rebuilds the tree from empty.
		/// </summary>
		private void vTree_CheckedChanged(object sender, EventArgs e)
		{
			if(!_TestLecture)
				return;

			EnArbre();
			if(vTree.Checked)
			{
				browse1.Items.Clear();
			}
			browse1.ActiveFocus=true;
			browse1.GeneListe();
		}

		/// <summary>
		/// Sets browse1's ORDER BY, always by date, then store order, then till. It also keeps
		/// oDate's direction and the date header icon in step with _OrdreArbre.
		/// </summary>
		private void OrdreArbre()
		{
			if(_OrdreArbre==1)
			{
				browse1.SqlAddOrder = "e.Date_Vte DESC,mag.ordermagasin,e.caisse";
				oDate.OrdreCroissant =false;
			}
			else
			{
				browse1.SqlAddOrder = "e.Date_Vte,mag.ordermagasin,e.caisse";
				oDate.OrdreCroissant =true;
			}
			bDateVte.ImageIndex=_OrdreArbre;

		}

	}
}
