/*
 * Lists service-tracking records in a multi-select browse grid and lets the user move selected
 * records to their next status. On load it reads the non-quarantined service parameter sets and
 * adds one type tab for each set whose InfoService.Suivi is true. It then restores the last type
 * and status tabs from user preferences, sets load and builds the first filter. CalculFiltre
 * rebuilds browseTS.SqlAddWhere from the selected type tab, the selected status tab, the store
 * checkbox and NoMembre. One browse and one status tab control are moved into whichever tab is
 * selected.
 */
using ObnoTor;
using ObnoTor.FormFlottante;
using AvSaisie;
using Browse;
using Clients;
using DesignProgress;
using IOLicence;
using Listes;
using LoadResources;
using LienSGBDM;
using Parametre;
using piu_GestionStock.Metier.Vente;
using ralrifen_GestionStock.Metier.Vente;
using DalvaFen;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ModifObjet;
using TemplateObjet.ParamsControl;
using static TemplateObjet.ProgressTraitment;
using VegaControl;
using VegaControl.Templates;

namespace GestionVteBis.TicketService;

public class UserGestionService : VUserControl
{
	private VMenuItem _VMClient;

	/// <summary>
	/// When set, only this member's services are listed. It is also passed to the entry form
	/// through browseTS_EventCreation.
	/// </summary>
	private long? _NoMembre = null;

	private long? _NoTSParams;

	private long? _NoMagasin;

	/// <summary>
	/// Stays false until the Load callback has built the type tabs. Until then, CalculFiltre
	/// returns without touching the list.
	/// </summary>
	private bool load;

	private IContainer components;

	private VTabControl vTabListe;

	private VTabPage vTabNE;

	private VTabPage vTabNR;

	private VTabPage vTabNC;

	private VTabPage vTabT;

	private Browse.Browse browseTS;

	private BrowseColumnHeader bType;

	private BrowseColumnHeader bNom;

	private BrowseColumnHeader bPrenom;

	private BrowseColumnHeader bDateCreat;

	private BrowseColumnHeader bDateEnvoie;

	private BrowseColumnHeader bDateRetour;

	private BrowseColumnHeader bDateRecupe;

	private VTabControl vTabType;

	private VTabPage vTabPage5;

	private VButtonTemplate vCreate;

	private VButtonTemplate vModifier;

	private VButtonTemplate vSupprimer;

	private BrowseColumnHeader bPayer;

	private BrowseColumnHeader bPrix;

	private BrowseColumnHeader bMagasin;

	private VCheckBox vCheckMag;

	private VButton vAction;

	private VTabPage vTabAll;

	private VSplitContainer vSplitContainer1;

	private VTextBox vNoteClient;

	private VTextBox vNoteService;

	private VTooltip vToolTip;

	private BrowseColumnHeader bCode;

	private BrowseColumnHeader bTel1;

	private BrowseColumnHeader bTel2;

	/// <summary>
	/// The setter refilters at once. A value set before loading is stored and applied by the first
	/// CalculFiltre after Load.
	/// </summary>
	public long? NoMembre
	{
		get
		{
			return _NoMembre;
		}
		set
		{
			_NoMembre = value;
			CalculFiltre();
		}
	}

	public UserGestionService()
	{
		InitializeComponent();
		AutoFormat.ForceFormat(bMagasin, FormatHeaderType.MagasinIntReference, "ma");
		AutoFormat.ForceFormat(bPrix, FormatHeaderType.FloatCurency, "ma");
		AutoFormat.ForceFormat(bTel1, FormatHeaderType.FormatedTEL, "m");
		AutoFormat.ForceFormat(bTel2, FormatHeaderType.FormatedTEL2, "m");
		// Each status tab Tag holds four entries: [0] the SQL fragment appended to the filter, [1]
		// the action button label, [2] its tooltip, and [3] the status code used by vAction_Click.
		// Code "1" sets the send date, "2" the return date, "3" the recovery date, and "0" offers
		// no action.
		vTabAll.Tag = new string[4] { "", "", "", "0" };
		vTabNE.Tag = new string[4]
		{
			" AND s.dateenvoie is null",
			LoadResources.LoadPack.Translate("&Envoyer"),
			LoadResources.LoadPack.Translate("Définit la date d'envoi des services sélectionnés"),
			"1"
		};
		vTabNR.Tag = new string[4]
		{
			" AND s.dateenvoie is not null AND s.dateretour is null",
			LoadResources.LoadPack.Translate("&Retourner"),
			LoadResources.LoadPack.Translate("Définit la date de retour des services sélectionnés\nCette opération déclenche l'envoi d'un SMS aux clients, si l'option est active"),
			"2"
		};
		vTabNC.Tag = new string[4]
		{
			" AND s.dateretour is not null AND s.daterecuperation is null",
			LoadResources.LoadPack.Translate("&Récupérer"),
			LoadResources.LoadPack.Translate("Définit la date de récupération des services sélectionnés"),
			"3"
		};
		vTabT.Tag = new string[4] { " AND s.daterecuperation is not null", "", "", "0" };
		// The clause "false" keeps the grid empty until Load replaces it.
		browseTS.SqlAddWhere = "false";
		// Formats the first reader column, the s.no_ts_suivis value, as an NF525 ticket code.
		bCode.procStyle = delegate(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
		{
			return Signature.FormatNF525DocumentTicket((long)Reader[0]);
		};
		// In the designer the rights check is skipped. CalculFiltre repeats the same check
		// whenever an actionable status tab is shown.
		if (!Parametre.Params.DesignMode)
		{
			CSTRights[] droits = new CSTRights[2]
			{
				CSTRights.Devis_CommandeTStocker,
				CSTRights.Devis_CommandeTAppliquer
			};
			vAction.Enabled = SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(droits);
		}
		// Context menu entry that opens the selected row's client. ContextMenu_Popup3 enables it
		// only when the row has a member.
		_VMClient = new VMenuItem(LoadResources.LoadPack.Translate("Modification du client"));
		_VMClient.Click += _VMClient_Click;
		((VContextMenu)browseTS.ContextMenu).MenuItems.Add(_VMClient);
		browseTS.ContextMenu.Popup += ContextMenu_Popup3;
	}

	/// <summary>
	/// Wired to both SelectedIndexChanged and TabIndexChanged. Because a control has a single
	/// parent, adding browseTS to the newly selected page takes it off the previous one.
	/// </summary>
	private void vTabListe_TabIndexChanged(object sender, EventArgs e)
	{
		if (vTabListe.SelectedTab != null)
		{
			if (!vTabListe.SelectedTab.Contains(browseTS))
			{
				vTabListe.SelectedTab.Controls.Add(browseTS);
			}
			CalculFiltre();
		}
	}

	private void GestionService_Load(object sender, EventArgs e)
	{
		if (Parametre.Params.DesignMode)
		{
			return;
		}
		_NoMagasin = Convert.ToInt64(SGBDM.Replicateur.CurrentService.NoMagasin);
		List<MetierTicketService> lstMetierTicketService = new List<MetierTicketService>();
		// The first delegate loads the parameter sets through the business context. The second
		// delegate builds the tabs from the collected list.
		SGBDM.Action(FindForm(), delegate(ContexteFrontEnd c)
		{
			ContexteMetier c2 = (ContexteMetier)c;
			foreach (long noTs in c2.SqlList<long>("SELECT no_ts_params FROM ts_params WHERE quarantaine = 0"))
			{
				lstMetierTicketService.Add(MetierTicketService.LoadFromTicketService(c2, noTs.ToString()));
			}
		}, delegate
		{
			browseTS.SqlAddWhere = "";
			foreach (MetierTicketService item in lstMetierTicketService)
			{
				if (item.InfoService.Suivi)
				{
					VTabPage vTabPage = new VTabPage();
					vTabPage.Text = item.GetTicketServiceLibelle();
					vTabPage.Tag = item;
					vTabType.TabPages.Add(vTabPage);
					// Selecting the saved tab fires vTabType_SelectedIndexChanged, but its
					// CalculFiltre returns early because load is still false.
					if (vTabPage.Text == (string)Parametre.CurrentUser.ConfortParams.GetParam("Service", "tabp", ""))
					{
						vTabType.SelectedTab = vTabPage;
					}
				}
			}
			foreach (TabPage tabPage in vTabListe.TabPages)
			{
				if (tabPage.Text == (string)Parametre.CurrentUser.ConfortParams.GetParam("Service", "tabl", ""))
				{
					((TabControl)vTabListe).SelectedTab = tabPage;
				}
			}
			// load is set only after both saved selections are restored, so the list is generated
			// once, here.
			load = true;
			CalculFiltre();
		}, null);
	}

	/// <summary>
	/// Moves the status tab control into the selected type page, the same way browseTS is moved
	/// into status pages. It then saves the choice under "Service"/"tabp".
	/// </summary>
	private void vTabType_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (vTabType.SelectedTab != null)
		{
			if (!vTabType.SelectedTab.Contains(vTabListe))
			{
				vTabType.SelectedTab.Controls.Add(vTabListe);
			}
			CalculFiltre();
			Parametre.CurrentUser.ConfortParams.SetParam("Service", "tabp", vTabType.SelectedTab.Text);
		}
	}

	private void vCheckMag_CheckedChanged(object sender, EventArgs e)
	{
		CalculFiltre();
	}

	/// <summary>
	/// The lock serialises calls from the several event handlers. Example: type tab for parameter
	/// set 7, checkbox on with store 2, the "Non retournés" tab, and member 15 give "p.no_ts_params
	/// = 7 AND s.no_magasin = 2 AND s.dateenvoie is not null AND s.dateretour is null AND
	/// s.no_membre = 15".
	/// </summary>
	private void CalculFiltre()
	{
		lock (this)
		{
			// Skips filtering before loading, without a type tab, or while the hosting form has no
			// window handle.
			if (!load || vTabType.SelectedTab == null || FindForm() == null || !FindForm().IsHandleCreated)
			{
				return;
			}
			if (vTabType.SelectedTab.Tag is MetierTicketService metierTicketService)
			{
				_NoTSParams = metierTicketService.GetTicketServiceNoTSParams();
				browseTS.SqlAddWhere = $"p.no_ts_params = {_NoTSParams.Value}";
			}
			else
			{
				_NoTSParams = null;
				// The designer's "Tous les services" page has no MetierTicketService Tag, so it
				// uses "true" as the base so the appended " AND ..." fragments stay valid.
				browseTS.SqlAddWhere = "true";
			}
			if (vCheckMag.Checked && _NoMagasin.HasValue)
			{
				browseTS.SqlAddWhere += $" AND s.no_magasin = {_NoMagasin.Value}";
			}
			if (vTabListe.SelectedTab != null)
			{
				browseTS.SqlAddWhere += ((string[])vTabListe.SelectedTab.Tag)[0];
				// The "Tout" and "Terminés" tabs have no next status, so the button is disabled
				// with a generic label.
				if (vTabListe.SelectedTab == vTabAll || vTabListe.SelectedTab == vTabT)
				{
					vAction.Enabled = false;
					vAction.Text = LoadResources.LoadPack.Translate("Action");
					vToolTip.SetToolTip(vAction, "");
				}
				else
				{
					vAction.Text = ((string[])vTabListe.SelectedTab.Tag)[1];
					vToolTip.SetToolTip(vAction, ((string[])vTabListe.SelectedTab.Tag)[2]);
					CSTRights[] droits = new CSTRights[2]
					{
						CSTRights.Devis_CommandeTStocker,
						CSTRights.Devis_CommandeTAppliquer
					};
					vAction.Enabled = SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(droits);
				}
				Parametre.CurrentUser.ConfortParams.SetParam("Service", "tabl", vTabListe.SelectedTab.Text);
			}
			if (_NoMembre.HasValue)
			{
				browseTS.SqlAddWhere += $" AND s.no_membre = {_NoMembre.Value}";
			}
			// The list is regenerated only when at least one tracked service type tab was added
			// beside the default page.
			if (vTabType.TabCount > 1)
			{
				browseTS.GeneListe();
			}
		}
	}

	private void vAction_Click(object sender, EventArgs e)
	{
		// Acts only on a valid selection and an explicit Yes; the dialog defaults to No.
		if (browseTS.SelectValide() && MessageBox.Show(FindForm(), LoadResources.LoadPack.Translate("Voulez-vous changer l'état du ou des services?"), LoadResources.LoadPack.Translate("Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
		{
			ULogInfo uloginfo = null;
			string[] listes = browseTS.GetSelectedNoInterne();
			// The status code from Tag[3] picks which date parameter of ChangeEtat receives the
			// current time.
			string date = ((string[])vTabListe.SelectedTab.Tag)[3];
			SGBDM.Action(FindForm(), delegate(ContexteFrontEnd c)
			{
				using LogSwitch logSwitch = c.UseLog("MsgCli", true, true, false, false, null);
				switch (date)
				{
				case "1":
					MetierSuiviService.ChangeEtat((ContexteMetier)c, listes, DateTime.Now, null, null);
					break;
				case "2":
					MetierSuiviService.ChangeEtat((ContexteMetier)c, listes, null, DateTime.Now, null);
					uloginfo = new ULogInfo(c.Logs);
					break;
				case "3":
					MetierSuiviService.ChangeEtat((ContexteMetier)c, listes, null, null, DateTime.Now);
					break;
				}
			}, delegate
			{
				if (vTabType.TabCount > 1)
				{
					browseTS.GeneListe();
				}
				// After a return, the journal is shown only when some entry is above a plain
				// message level.
				if (uloginfo != null && uloginfo.MaxLogLevel > MessageType.Message)
				{
					Journal.ViewJournal(uloginfo, FindForm(), false, false, true);
				}
			}, null);
		}
	}

	private void browseTS_EventCreation(object sender, BrowseEventDataArgs e)
	{
		// The order is type, store, member. _NoMagasin is passed even when the store checkbox is
		// off.
		e.BrowseContext = new long?[3] { _NoTSParams, _NoMagasin, _NoMembre };
	}

	/// <summary>
	/// Custom data 0 is s.no_membre, the first column of SqlAddColSelect. A value of "0" means the
	/// service has no client.
	/// </summary>
	private void _VMClient_Click(object sender, EventArgs e)
	{
		if (browseTS.Visible && browseTS.SelectValide())
		{
			string text = browseTS.GetCustomData(0).ToString();
			if (text != "0")
			{
				ClientsModif clientsModif = new ClientsModif();
				ObnoTor.VForm vForm = ((IBrowseRecordFormTemplate)clientsModif).CreateRecordWindow(FindForm());
				vForm.Owner = FindForm();
				vForm.ApresParentReactive += Window_ApresParentReactive_Membre3;
				((IBrowseRecordFormTemplate)clientsModif).LoadData(text, false, "");
			}
		}
	}

	/// <summary>
	/// The list is reloaded only when the client window closed with a validated record.
	/// </summary>
	private void Window_ApresParentReactive_Membre3(object sender, EventArgs e)
	{
		if (((IBrowseRecordFormTemplateContainer)sender).GetContain().GetIfRecordValidated())
		{
			browseTS.ActiveFocus = true;
			browseTS.GeneListe();
		}
	}

	private void ContextMenu_Popup3(object sender, EventArgs e)
	{
		// Places the entry at menu position 3 on every popup. A null member value is treated as
		// "0", which disables it.
		_VMClient.Index = 3;
		if (browseTS.SelectValide())
		{
			string text = "0";
			if (browseTS.GetCustomData(0) != null)
			{
				text = browseTS.GetCustomData(0).ToString();
			}
			if (text != "0")
			{
				_VMClient.Enabled = true;
			}
			else
			{
				_VMClient.Enabled = false;
			}
		}
		else
		{
			_VMClient.Enabled = false;
		}
	}

	/// <summary>
	/// Custom data 1 and 2 are s.noteclient and s.noteservice, split on newlines into the read-only
	/// note boxes.
	/// </summary>
	private void browseTS_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (browseTS.SelectValide())
		{
			vNoteClient.Lines = browseTS.GetCustomData(1).ToString().Split('\n');
			vNoteService.Lines = browseTS.GetCustomData(2).ToString().Split('\n');
		}
		else
		{
			vNoteClient.Text = "";
			vNoteService.Text = "";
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
	/// The browse joins ts_suivis to ts_params, membre and magasin. The order of SqlAddColSelect
	/// fixes the custom data indices read above.
	/// </summary>
	private void InitializeComponent()
	{
        vToolTip = new VegaControl.VTooltip();
        vTabListe = new VegaControl.VTabControl();
        vTabNE = new VegaControl.VTabPage();
        browseTS = new Browse.Browse();
        bCode = new Browse.BrowseColumnHeader();
        bType = new Browse.BrowseColumnHeader();
        bNom = new Browse.BrowseColumnHeader();
        bPrenom = new Browse.BrowseColumnHeader();
        bDateCreat = new Browse.BrowseColumnHeader();
        bDateEnvoie = new Browse.BrowseColumnHeader();
        bDateRetour = new Browse.BrowseColumnHeader();
        bDateRecupe = new Browse.BrowseColumnHeader();
        bPayer = new Browse.BrowseColumnHeader();
        bPrix = new Browse.BrowseColumnHeader();
        bMagasin = new Browse.BrowseColumnHeader();
        bTel1 = new Browse.BrowseColumnHeader();
        bTel2 = new Browse.BrowseColumnHeader();
        vCreate = new VegaControl.Templates.VButtonTemplate();
        vModifier = new VegaControl.Templates.VButtonTemplate();
        vSupprimer = new VegaControl.Templates.VButtonTemplate();
        vTabNR = new VegaControl.VTabPage();
        vTabNC = new VegaControl.VTabPage();
        vTabT = new VegaControl.VTabPage();
        vTabAll = new VegaControl.VTabPage();
        vTabType = new VegaControl.VTabControl();
        vTabPage5 = new VegaControl.VTabPage();
        vCheckMag = new VegaControl.VCheckBox();
        vAction = new VegaControl.VButton();
        vSplitContainer1 = new VegaControl.VSplitContainer();
        vNoteClient = new VegaControl.VTextBox();
        vNoteService = new VegaControl.VTextBox();
        vTabListe.SuspendLayout();
        vTabNE.SuspendLayout();
        vTabType.SuspendLayout();
        vTabPage5.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)vSplitContainer1).BeginInit();
        vSplitContainer1.Panel1.SuspendLayout();
        vSplitContainer1.Panel2.SuspendLayout();
        vSplitContainer1.SuspendLayout();
        SuspendLayout();
        // 
        // vToolTip
        // 
        vToolTip.AutoPopDelay = 5000;
        vToolTip.ToolTipTitle = "";
        vToolTip.UseAnimation = true;
        // 
        // vTabListe
        // 
        vTabListe.Controls.Add(vTabNE);
        vTabListe.Controls.Add(vTabNR);
        vTabListe.Controls.Add(vTabNC);
        vTabListe.Controls.Add(vTabT);
        vTabListe.Controls.Add(vTabAll);
        vTabListe.Dock = System.Windows.Forms.DockStyle.Fill;
        vTabListe.Location = new System.Drawing.Point(0, 0);
        vTabListe.Name = "vTabListe";
        vTabListe.SelectedIndex = 0;
        vTabListe.Size = new System.Drawing.Size(576, 262);
        vTabListe.TabIndex = 0;
        vToolTip.SetToolTip(vTabListe, "");
        vTabListe.SelectedIndexChanged += vTabListe_TabIndexChanged;
        vTabListe.TabIndexChanged += vTabListe_TabIndexChanged;
        // 
        // vTabNE
        // 
        vTabNE.Controls.Add(browseTS);
        vTabNE.Location = new System.Drawing.Point(4, 22);
        vTabNE.Name = "vTabNE";
        vTabNE.Size = new System.Drawing.Size(568, 236);
        vTabNE.TabIndex = 0;
        vTabNE.Text = "Non envoyés";
        vToolTip.SetToolTip(vTabNE, "");
        // 
        // browseTS
        // 
        browseTS.ActiveLecture = false;
        browseTS.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
        browseTS.BackColor_ligne2 = System.Drawing.SystemColors.Window;
        browseTS.BClone = null;
        browseTS.BCreer = vCreate;
        browseTS.BLien = null;
        browseTS.BModifier = vModifier;
        browseTS.BSelect = null;
        browseTS.BSupprimer = vSupprimer;
        browseTS.ColorDisable = System.Drawing.SystemColors.GrayText;
        browseTS.ColorFondTotal = System.Drawing.SystemColors.Window;
        browseTS.ColorGrille = System.Drawing.Color.LightGray;
        browseTS.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
        browseTS.ColorSelectContour = System.Drawing.SystemColors.Highlight;
        browseTS.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
        browseTS.ColorTotal = System.Drawing.SystemColors.WindowText;
        browseTS.Columns.AddRange(new Listes.BColumnHeader[] { bCode, bType, bNom, bPrenom, bDateCreat, bDateEnvoie, bDateRetour, bDateRecupe, bPayer, bPrix, bMagasin, bTel1, bTel2 });
        browseTS.Dock = System.Windows.Forms.DockStyle.Fill;
        browseTS.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
        browseTS.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
        browseTS.GuidBrowse = "{44D2E6E6-0B0B-4974-AA51-84151563CE06}";
        browseTS.LinkedTabForms = null;
        browseTS.Location = new System.Drawing.Point(0, 0);
        browseTS.Metro = false;
        browseTS.MultiSelect = true;
        browseTS.Name = "browseTS";
        browseTS.Rights = IOLicence.CSTRights.Devis_CommandeTStocker;
        browseTS.SelectNiveauTree = 0;
        browseTS.Size = new System.Drawing.Size(568, 236);
        browseTS.SqlAddColSelect = "s.no_membre, s.noteclient, s.noteservice";
        browseTS.SqlAddTable = "ts_suivis as s  LEFT JOIN ts_params as p USING(no_ts_params) LEFT JOIN membre as m USING(no_membre) LEFT JOIN magasin AS ma USING(no_magasin)";
        browseTS.SqlChampDeReference = "no_ts_suivis ";
        browseTS.SQLLien = "";
        browseTS.SupportLocalization = false;
        browseTS.TabIndex = 0;
        browseTS.TailleHeader = 20;
        browseTS.Tailleligne = 18;
        browseTS.TailleSupHeader = 20;
        browseTS.Text = "Liste des services";
        vToolTip.SetToolTip(browseTS, "");
        browseTS.TreeColumn = null;
        browseTS.TypeFormSaisie = "GestionVteBis.TicketService.ModifGestionService, GestionVteBis";
        browseTS.EventCreation += browseTS_EventCreation;
        browseTS.SelectedIndexChanged += browseTS_SelectedIndexChanged;
        // 
        // bCode
        // 
        bCode.AutoGt = true;
        bCode.ChampSQL = "s.no_ts_suivis";
        bCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bCode.ColForeColor = System.Drawing.Color.Black;
        bCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bCode.ForeColor = System.Drawing.SystemColors.ControlText;
        bCode.FormatChamp = DalvaFen.ColumnCasing.Format_NF525_Code_8;
        bCode.IconPackImg = null;
        bCode.ListView = browseTS;
        bCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bCode.Text = "Code";
        bCode.Width = 90;
        // 
        // bType
        // 
        bType.AutoGt = true;
        bType.ChampSQL = "p.libelle";
        bType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bType.ColForeColor = System.Drawing.Color.Black;
        bType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bType.ForeColor = System.Drawing.SystemColors.ControlText;
        bType.IconPackImg = null;
        bType.InfoToolTip = "Type de service";
        bType.ListView = browseTS;
        bType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bType.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bType.Text = "Type";
        bType.Width = 120;
        // 
        // bNom
        // 
        bNom.AutoGt = true;
        bNom.ChampSQL = "m.nom";
        bNom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bNom.ColForeColor = System.Drawing.Color.Black;
        bNom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bNom.ForeColor = System.Drawing.SystemColors.ControlText;
        bNom.FormatChamp = DalvaFen.ColumnCasing.Upper;
        bNom.IconPackImg = null;
        bNom.ListView = browseTS;
        bNom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bNom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bNom.Text = "Nom";
        bNom.Width = 90;
        // 
        // bPrenom
        // 
        bPrenom.AutoGt = true;
        bPrenom.ChampSQL = "m.prenom";
        bPrenom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bPrenom.ColForeColor = System.Drawing.Color.Black;
        bPrenom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bPrenom.ForeColor = System.Drawing.SystemColors.ControlText;
        bPrenom.FormatChamp = DalvaFen.ColumnCasing.Capitalize_Words;
        bPrenom.IconPackImg = null;
        bPrenom.ListView = browseTS;
        bPrenom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bPrenom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bPrenom.Text = "Prénom";
        bPrenom.Width = 90;
        // 
        // bDateCreat
        // 
        bDateCreat.AutoGt = true;
        bDateCreat.ChampSQL = "s.datecreation";
        bDateCreat.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateCreat.ColForeColor = System.Drawing.Color.Black;
        bDateCreat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateCreat.ForeColor = System.Drawing.SystemColors.ControlText;
        bDateCreat.FormatChamp = DalvaFen.ColumnCasing.Date;
        bDateCreat.IconPackImg = null;
        bDateCreat.InfoToolTip = "Date de création du service";
        bDateCreat.ListView = browseTS;
        bDateCreat.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bDateCreat.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateCreat.Text = "Date de création";
        bDateCreat.Width = 90;
        // 
        // bDateEnvoie
        // 
        bDateEnvoie.AutoGt = true;
        bDateEnvoie.ChampSQL = "s.dateenvoie";
        bDateEnvoie.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateEnvoie.ColForeColor = System.Drawing.Color.Black;
        bDateEnvoie.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateEnvoie.ForeColor = System.Drawing.SystemColors.ControlText;
        bDateEnvoie.FormatChamp = DalvaFen.ColumnCasing.Date;
        bDateEnvoie.IconPackImg = null;
        bDateEnvoie.InfoToolTip = "Date d\'envoi de la marchandise au fournisseur ou à l\'artisan";
        bDateEnvoie.ListView = browseTS;
        bDateEnvoie.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bDateEnvoie.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateEnvoie.Text = "Date d\'envoi";
        bDateEnvoie.Width = 90;
        // 
        // bDateRetour
        // 
        bDateRetour.AutoGt = true;
        bDateRetour.ChampSQL = "s.dateretour";
        bDateRetour.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateRetour.ColForeColor = System.Drawing.Color.Black;
        bDateRetour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateRetour.ForeColor = System.Drawing.SystemColors.ControlText;
        bDateRetour.FormatChamp = DalvaFen.ColumnCasing.Date;
        bDateRetour.IconPackImg = null;
        bDateRetour.InfoToolTip = "Date de retour de la marchandise du fournisseur ou de l\'artisan";
        bDateRetour.ListView = browseTS;
        bDateRetour.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bDateRetour.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateRetour.Text = "Date de retour ";
        bDateRetour.Width = 90;
        // 
        // bDateRecupe
        // 
        bDateRecupe.AutoGt = true;
        bDateRecupe.ChampSQL = "s.daterecuperation";
        bDateRecupe.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateRecupe.ColForeColor = System.Drawing.Color.Black;
        bDateRecupe.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateRecupe.ForeColor = System.Drawing.SystemColors.ControlText;
        bDateRecupe.FormatChamp = DalvaFen.ColumnCasing.Date;
        bDateRecupe.IconPackImg = null;
        bDateRecupe.InfoToolTip = "Date de récupération par le client";
        bDateRecupe.ListView = browseTS;
        bDateRecupe.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bDateRecupe.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bDateRecupe.Text = "Date de récupération";
        bDateRecupe.Width = 90;
        // 
        // bPayer
        // 
        bPayer.AutoGt = true;
        bPayer.ChampSQL = "s.reglementfait";
        bPayer.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bPayer.ColForeColor = System.Drawing.Color.Black;
        bPayer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bPayer.ForeColor = System.Drawing.SystemColors.ControlText;
        bPayer.FormatChamp = DalvaFen.ColumnCasing.SqlBool;
        bPayer.IconPackImg = null;
        bPayer.ListView = browseTS;
        bPayer.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bPayer.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bPayer.Text = "Déjà payé";
        // 
        // bPrix
        // 
        bPrix.AutoGt = true;
        bPrix.ChampSQL = "s.pvt";
        bPrix.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bPrix.ColForeColor = System.Drawing.Color.Black;
        bPrix.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bPrix.ForeColor = System.Drawing.SystemColors.ControlText;
        bPrix.FormatChamp = DalvaFen.ColumnCasing.Num4_2;
        bPrix.IconPackImg = null;
        bPrix.ListView = browseTS;
        bPrix.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bPrix.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bPrix.Text = "Prix";
        bPrix.Width = 60;
        // 
        // bMagasin
        // 
        bMagasin.AutoGt = true;
        bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bMagasin.ColForeColor = System.Drawing.Color.Black;
        bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
        bMagasin.IconPackImg = null;
        bMagasin.ListView = browseTS;
        bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bMagasin.Width = 90;
        // 
        // bTel1
        // 
        bTel1.AutoGt = true;
        bTel1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bTel1.ColForeColor = System.Drawing.Color.Black;
        bTel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bTel1.ForeColor = System.Drawing.SystemColors.ControlText;
        bTel1.IconPackImg = null;
        bTel1.ListView = browseTS;
        bTel1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bTel1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bTel1.Text = "Tel portable";
        bTel1.Width = 90;
        // 
        // bTel2
        // 
        bTel2.AutoGt = true;
        bTel2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bTel2.ColForeColor = System.Drawing.Color.Black;
        bTel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bTel2.ForeColor = System.Drawing.SystemColors.ControlText;
        bTel2.IconPackImg = null;
        bTel2.ListView = browseTS;
        bTel2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
        bTel2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
        bTel2.Text = "Tel fixe";
        bTel2.Width = 90;
        // 
        // vCreate
        // 
        vCreate.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.BtnCreate;
        vCreate.Location = new System.Drawing.Point(81, 294);
        vCreate.Name = "vCreate";
        vCreate.TabIndex = 2;
        vToolTip.SetToolTip(vCreate, "Crée un nouvel enregistrement");
        vCreate.UseVisualStyleBackColor = true;
        // 
        // vModifier
        // 
        vModifier.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.BtnModifier;
        vModifier.Location = new System.Drawing.Point(162, 294);
        vModifier.Name = "vModifier";
        vModifier.TabIndex = 3;
        vToolTip.SetToolTip(vModifier, "Modifie l\'enregistrement actuellement sélectionné");
        vModifier.UseVisualStyleBackColor = true;
        // 
        // vSupprimer
        // 
        vSupprimer.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.BtnSupprimer;
        vSupprimer.Location = new System.Drawing.Point(243, 294);
        vSupprimer.Name = "vSupprimer";
        vSupprimer.TabIndex = 4;
        vToolTip.SetToolTip(vSupprimer, "Supprime l\'enregistrement actuellement sélectionné");
        vSupprimer.UseVisualStyleBackColor = true;
        // 
        // vTabNR
        // 
        vTabNR.Location = new System.Drawing.Point(4, 22);
        vTabNR.Name = "vTabNR";
        vTabNR.Size = new System.Drawing.Size(604, 236);
        vTabNR.TabIndex = 1;
        vTabNR.Text = "Non retournés";
        vToolTip.SetToolTip(vTabNR, "");
        // 
        // vTabNC
        // 
        vTabNC.Location = new System.Drawing.Point(4, 22);
        vTabNC.Name = "vTabNC";
        vTabNC.Size = new System.Drawing.Size(604, 236);
        vTabNC.TabIndex = 2;
        vTabNC.Text = "Non récupérés";
        vToolTip.SetToolTip(vTabNC, "");
        // 
        // vTabT
        // 
        vTabT.Location = new System.Drawing.Point(4, 22);
        vTabT.Name = "vTabT";
        vTabT.Size = new System.Drawing.Size(604, 236);
        vTabT.TabIndex = 3;
        vTabT.Text = "Terminés";
        vToolTip.SetToolTip(vTabT, "");
        // 
        // vTabAll
        // 
        vTabAll.Location = new System.Drawing.Point(4, 22);
        vTabAll.Name = "vTabAll";
        vTabAll.Size = new System.Drawing.Size(604, 236);
        vTabAll.TabIndex = 4;
        vTabAll.Text = "Tout";
        vToolTip.SetToolTip(vTabAll, "");
        // 
        // vTabType
        // 
        vTabType.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))));
        vTabType.Controls.Add(vTabPage5);
        vTabType.Location = new System.Drawing.Point(0, 0);
        vTabType.Name = "vTabType";
        vTabType.SelectedIndex = 0;
        vTabType.Size = new System.Drawing.Size(584, 288);
        vTabType.TabIndex = 0;
        vToolTip.SetToolTip(vTabType, "");
        vTabType.SelectedIndexChanged += vTabType_SelectedIndexChanged;
        // 
        // vTabPage5
        // 
        vTabPage5.Controls.Add(vTabListe);
        vTabPage5.Location = new System.Drawing.Point(4, 22);
        vTabPage5.Name = "vTabPage5";
        vTabPage5.Size = new System.Drawing.Size(576, 262);
        vTabPage5.TabIndex = 0;
        vTabPage5.Text = "Tous les services";
        vToolTip.SetToolTip(vTabPage5, "");
        // 
        // vCheckMag
        // 
        vCheckMag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        vCheckMag.AutoSize = true;
        vCheckMag.ImageFromIconPack = null;
        vCheckMag.Location = new System.Drawing.Point(761, 297);
        vCheckMag.Name = "vCheckMag";
        vCheckMag.Size = new System.Drawing.Size(141, 17);
        vCheckMag.TabIndex = 5;
        vCheckMag.Text = "Seulement mon magasin";
        vToolTip.SetToolTip(vCheckMag, "Affiche seulement les services  du magasin par défaut");
        vCheckMag.UseVisualStyleBackColor = false;
        vCheckMag.CheckedChanged += vCheckMag_CheckedChanged;
        // 
        // vAction
        // 
        vAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        vAction.IconSize = 32;
        vAction.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        vAction.ImageFromIconPack = "Appliquer";
        vAction.Location = new System.Drawing.Point(0, 294);
        vAction.MultiLineLabel = true;
        vAction.Name = "vAction";
        vAction.Size = new System.Drawing.Size(75, 23);
        vAction.TabIndex = 1;
        vToolTip.SetToolTip(vAction, "");
        vAction.UseVisualStyleBackColor = true;
        vAction.Click += vAction_Click;
        // 
        // vSplitContainer1
        // 
        vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right))));
        vSplitContainer1.IsSplitterFixed = true;
        vSplitContainer1.Location = new System.Drawing.Point(590, 22);
        vSplitContainer1.Name = "vSplitContainer1";
        vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
        // 
        // vSplitContainer1.Panel1
        // 
        vSplitContainer1.Panel1.Controls.Add(vNoteClient);
        vToolTip.SetToolTip(vSplitContainer1.Panel1, "");
        // 
        // vSplitContainer1.Panel2
        // 
        vSplitContainer1.Panel2.Controls.Add(vNoteService);
        vToolTip.SetToolTip(vSplitContainer1.Panel2, "");
        vSplitContainer1.Size = new System.Drawing.Size(312, 258);
        vSplitContainer1.SplitterDistance = 129;
        vSplitContainer1.TabIndex = 6;
        vSplitContainer1.TabStop = false;
        vToolTip.SetToolTip(vSplitContainer1, "");
        // 
        // vNoteClient
        // 
        vNoteClient.Dock = System.Windows.Forms.DockStyle.Fill;
        vNoteClient.ForceColor = false;
        vNoteClient.Location = new System.Drawing.Point(0, 0);
        vNoteClient.Multiline = true;
        vNoteClient.Name = "vNoteClient";
        vNoteClient.ReadOnly = true;
        vNoteClient.Size = new System.Drawing.Size(312, 129);
        vNoteClient.SupportTransparency = false;
        vNoteClient.TabIndex = 0;
        vNoteClient.TextInterieur = "";
        vToolTip.SetToolTip(vNoteClient, "Note pour le client");
        // 
        // vNoteService
        // 
        vNoteService.Dock = System.Windows.Forms.DockStyle.Fill;
        vNoteService.ForceColor = false;
        vNoteService.Location = new System.Drawing.Point(0, 0);
        vNoteService.Multiline = true;
        vNoteService.Name = "vNoteService";
        vNoteService.ReadOnly = true;
        vNoteService.Size = new System.Drawing.Size(312, 125);
        vNoteService.SupportTransparency = false;
        vNoteService.TabIndex = 1;
        vNoteService.TextInterieur = "";
        vToolTip.SetToolTip(vNoteService, "Note pour le personnel");
        // 
        // UserGestionService
        // 
        Controls.Add(vSplitContainer1);
        Controls.Add(vAction);
        Controls.Add(vCheckMag);
        Controls.Add(vSupprimer);
        Controls.Add(vModifier);
        Controls.Add(vCreate);
        Controls.Add(vTabType);
        Name = "UserGestionService";
        Size = new System.Drawing.Size(906, 317);
        vToolTip.SetToolTip(this, "");
        Load += GestionService_Load;
        vTabListe.ResumeLayout(false);
        vTabNE.ResumeLayout(false);
        vTabType.ResumeLayout(false);
        vTabPage5.ResumeLayout(false);
        vSplitContainer1.Panel1.ResumeLayout(false);
        vSplitContainer1.Panel1.PerformLayout();
        vSplitContainer1.Panel2.ResumeLayout(false);
        vSplitContainer1.Panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)vSplitContainer1).EndInit();
        vSplitContainer1.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();

    }
}
