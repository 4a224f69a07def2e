/*
 * A client list window wraps a Browse grid whose SQL reads members under the alias m, together
 * with addresses, shops and cards, and drives create, modify and delete through its buttons. The
 * grid's extra WHERE clause is the shared state. The checkbox, the Filtre modes and the persisted
 * user setting each rewrite it and then regenerate the list. Callers that subscribe to OnSelect
 * get a visible select button. With that button, selection events pass through
 * browse_EventSelection, which can replace the selected value with column 0 data before
 * forwarding. A card-code search narrows the current filter to one member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AvSaisie.Lieur;
using Browse;
using Clients.Etiquette;
using Filters;
using LectureCodeBarres;
using Listes;
using LoadResources;
using Parametre;
using piu_GestionStock;
using PlugIns;
using DalvaFen;
using Templates;
using VegaControl;
using VegaControl.Templates;

namespace Clients
{
	public class ListeClients : ManagingParent
	{
		/// <summary>
		/// Set by Filtre: true in mode 0 and false in mode 1. When true, browse_EventSelection puts
		/// column 0 custom data into the event instead of leaving the browse's own selection.
		/// </summary>
		private bool _RetFamille;

		/// <summary>
		/// Holds the caller's condition after AddConditionWhere rewrites it. Only Filtre combines
		/// it into SqlAddWhere; AfficherMembres does not.
		/// </summary>
		private string _ExternalWhere = "";

		private SelectEventHandler _OnSelect;

		private string _RefToSelect = "";

		private VButtonTemplate vButtonClose;

		private VButtonTemplate vButtonCreate;

		private VButtonTemplate vButtonModify;

		private VButtonTemplate vButtonDelete;

		private Browse.Browse browse1;

		private BrowseColumnHeader bIdent;

		private BrowseColumnHeader bNom;

		private BrowseColumnHeader bPrenom;

		private BrowseColumnHeader bAdresse1;

		private BrowseColumnHeader bAdresse2;

		private BrowseColumnHeader bAdresse3;

		private BrowseColumnHeader bCodePostal;

		private BrowseColumnHeader bVille;

		private BrowseColumnHeader bPays;

		private BrowseColumnHeader bAdTel2;

		private BrowseColumnHeader bAdFax;

		private BrowseColumnHeader bMTel1;

		private BrowseColumnHeader bMTel2;

		private BrowseColumnHeader bMail;

		private BrowseColumnHeader bJ1;

		private BrowseColumnHeader bM1;

		private BrowseColumnHeader bA1;

		private BrowseColumnHeader bAge;

		private BrowseColumnHeader bJ2;

		private BrowseColumnHeader bM2;

		private BrowseColumnHeader bA2;

		private BrowseColumnHeader bJ3;

		private BrowseColumnHeader bM3;

		private BrowseColumnHeader bA3;

		private BrowseColumnHeader bSexe;

		private BrowseColumnHeader bC1;

		private BrowseColumnHeader bC2;

		private BrowseColumnHeader bC3;

		private BrowseColumnHeader bDateCreate;

		private BrowseColumnHeader bMagNom;

		private BrowseColumnHeader bTarification;

		private BrowseColumnHeader bPRemise;

		private BrowseColumnHeader bMaxCode;

		private VegaControl.VPanel vPanelButtons;

		private ControlCode rechCarte1;

		private VLabel vLabelCompteur;

		private ObnoTor.FormFlottante.ConteneurTabForm conteneurTabForm;

		private VSplitContainer vSplitContainer1;

		internal VegaControl.VCheckBox vCheckBoxChefs;

		private LienSGBDM.UIs.FileSchema fcode;

		private VButtonTemplate vButtonSelect;

		private VButton vButtonEtq;

		private BrowseColumnHeader bIntenet;

		private BrowseColumnHeader bRaisonSocial;

		private BrowseColumnHeader bCacheMembre;

		private System.ComponentModel.IContainer components;

		[Description("Comportement de la fenêtre")]
		[Category("Comportement")]
		[Browsable(true)]
		public override event SelectEventHandler OnSelect
		{
			// The handler is combined first, then visibility is recomputed. The select button is
			// shown and given to the browse as BSelect only while at least one handler remains.
			add
			{
				this._OnSelect += value;
				if (this._OnSelect == null)
				{
					this.vButtonSelect.Hide();
					this.browse1.BSelect = null;
				}
				else
				{
					this.vButtonSelect.Show();
					this.browse1.BSelect = this.vButtonSelect;
				}
			}
			remove
			{
				// Removing the last handler leaves the delegate null, which hides the button and
				// detaches it from the browse again.
				this._OnSelect -= value;
				if (this._OnSelect == null)
				{
					this.vButtonSelect.Hide();
					this.browse1.BSelect = null;
				}
				else
				{
					this.vButtonSelect.Show();
					this.browse1.BSelect = this.vButtonSelect;
				}
			}
		}

		public ListeClients()
		{
			this.InitializeComponent();
			this.browse1.EventSelection += this.browse_EventSelection;
			this.browse1.GetFilterComponent().AddImpossibleExtraction(new string[] {"magasin"});
			// This runs after InitializeComponent because the columns must exist. Each alias array
			// matches the table prefix in that column's ChampSQL; for example, bAdTel2 reads
			// ad.tel1.
			AutoFormat.ForceFormat(this.bAdTel2, FormatHeaderType.PhoneNumber, new string[] {"ad"});
			AutoFormat.ForceFormat(this.bAdFax, FormatHeaderType.Fax, new string[] {"ad"});
			AutoFormat.ForceFormat(this.bMTel1, FormatHeaderType.PhoneNumber, new string[] {"m"});
			AutoFormat.ForceFormat(this.bMTel2, FormatHeaderType.PhoneNumberCS, new string[] {"m"});
			AutoFormat.ForceFormat(this.bSexe, FormatHeaderType.SexeEnum, new string[] {"m"});
			// The card column is rendered through PTransform, so it shows the raw first reader
			// value instead of a formatted one.
			this.bMaxCode.procStyle = new ProcedureFormatage.PTransform(this.PTransform);
			base.EvPlugIn += this.FSMere_EvPlugIn;
			this.bTarification.procStyle = ProcedureFormatage.PNomTarification;
			this.bTarification.NonVisible = true;
			// The mail linker is bound by column index and is not kept in a field.
			new LieurMail(this.browse1, this.bMail.Index);
			this.browse1.OrderDefault[0] = "34;0;61;-1;1;100;0;2;100;0;3;100;-1;4;100;-1;5;100;-1;6;75;-1;7;75;-1;8;0;-1;9;70;-1;10;70;-1;11;70;-1;12;70;-1;13;0;-1;14;60;-1;15;60;-1;16;60;-1;17;50;-1;18;0;-1;19;0;-1;20;0;-1;21;0;-1;22;0;-1;23;0;-1;24;50;-1;25;60;-1;26;60;-1;27;60;-1;28;75;-1;29;100;-1;30;0;-1;31;75;-1;32;100;-1;33;30;-1;";
			this.browse1.OrderDefault[1] = "34;0;61;-1;1;100;0;2;100;0;3;100;-1;4;100;-1;5;100;-1;6;75;-1;7;75;-1;8;0;-1;9;70;-1;10;70;-1;11;70;-1;12;70;-1;13;0;-1;14;60;-1;15;60;-1;16;60;-1;17;50;-1;18;0;-1;19;0;-1;20;0;-1;21;0;-1;22;0;-1;23;0;-1;24;50;-1;25;60;-1;26;60;-1;27;60;-1;28;75;-1;29;100;-1;30;0;-1;31;75;-1;32;100;-1;33;30;-1;";
			// Builds one string per row by joining each "prefix : cle" pair from cm with commas.
			// The column is then hidden.
			this.bCacheMembre.ChampSQL = "array_to_string(array_accum(cm.prefix || ' : ' || cm.cle), ',')";
			this.bCacheMembre.Cacher();
		}

		private void FSMere_EvPlugIn(object sender, EventArgs e)
		{
			// Only an object[] whose first element is the Filtre type is handled. Its second
			// element must be a FilterComponent, because it is cast without a check. SauveFiltre
			// is switched off before that filter is applied.
			if (base.ParamPlug != null && base.ParamPlug is object[])
			{
				object[] objs = (object[])base.ParamPlug;
				if ((PluginSelectList.TypeParam)objs[0] != PluginSelectList.TypeParam.Filtre)
				{
					return;
				}
				this.browse1.SauveFiltre = false;
				this.browse1.SetFilters(((FilterComponent)objs[1]).XMLFilter, "");
			}
		}

		/// <summary>
		/// Ignores the parameters and returns Reader[0] as text; a null or DBNull value gives an
		/// empty string.
		/// </summary>
		private string PTransform(TemplateObjet.ParamsControl.IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
		{
			return Convert.ToString(Reader[0]);
		}

		private void vCheckBoxChefs_CheckedChanged(object sender, EventArgs e)
		{
			this.AfficherMembres();
		}

		/// <summary>
		/// Checked removes every extra condition, and unchecked keeps only rows where m.chef is
		/// true. Either way, this replaces any external condition that Filtre had combined in.
		/// </summary>
		private void AfficherMembres()
		{
			if (this.vCheckBoxChefs.Checked)
			{
				this.browse1.SqlAddWhere = "";
			}
			else
			{
				this.browse1.SqlAddWhere = "m.chef = true";
			}
			this.browse1.ActiveFocus = true;
			this.browse1.GeneListe();
		}

		/// <summary>
		/// The saved value is restored only while the checkbox is enabled, because Filtre disables
		/// it. If the value changes, CheckedChanged already reloads the list. Unchecked may not
		/// raise that event, so the chef filter is applied here explicitly.
		/// </summary>
		private void ListeClients_ApresLectureXml(object sender, EventArgs e)
		{
			if (this.vCheckBoxChefs.Enabled)
			{
				this.vCheckBoxChefs.Checked = (bool)CurrentUser.ConfortParams.GetParam(base.NomDeSauveGarde, "AffichMembres", this.vCheckBoxChefs.Checked);
			}
			if (!this.vCheckBoxChefs.Checked)
			{
				this.AfficherMembres();
			}
		}

		private void ListeClients_AvantSauvegardXml(object sender, EventArgs e)
		{
			if (this.vCheckBoxChefs.Enabled)
			{
				CurrentUser.ConfortParams.SetParam(base.NomDeSauveGarde, "AffichMembres", this.vCheckBoxChefs.Checked);
			}
		}

		/// <summary>
		/// The wording follows the checkbox and the count is the number of rows loaded in the
		/// browse.
		/// </summary>
		private void browse1_ApresConstructionListe(object sender, EventBrowseArgs e)
		{
			if (this.vCheckBoxChefs.Checked)
			{
				this.vLabelCompteur.Text = LoadPack.StringFormat("Nombre total de membres : {0}", new object[] { this.browse1.Items.Count });
			}
			else
			{
				this.vLabelCompteur.Text = LoadPack.StringFormat("Nombre total de clients : {0}", new object[] { this.browse1.Items.Count });
			}
		}

		/// <summary>
		/// Any running search is cancelled before the filter check, so it is cancelled even when no
		/// filter exists. The filter is then reduced to a single include of the member number on
		/// "Client", and the list regenerates positioned on that member.
		/// </summary>
		private void rechCarte1_EvRechercheTerminer(object sender, EventArgsSelect e)
		{
			QueVeuxTu.RetourClient parametre = (QueVeuxTu.RetourClient)e.Parametre;
			string str = "Client";
			this.browse1.CancelRecherche();
			FilterComponent currentFilter = this.browse1.CurrentFilter;
			if (currentFilter == null)
			{
				return;
			}
			currentFilter.ResetFilter();
			currentFilter.ExcludeAll(str);
			currentFilter.Include(str, parametre.No_Membre.ToString());
			this.browse1.SetFilters(currentFilter.XMLFilter, "");
			this.browse1.ActiveFocus = true;
			this.browse1.GeneListe(parametre.No_Membre);
		}

		/// <summary>
		/// Nothing is forwarded without subscribers. In family mode with several rows selected,
		/// duplicates are dropped in selection order: column 0 values "12", "12", "15" give ["12",
		/// "15"].
		/// </summary>
		private void browse_EventSelection(object sender, BrowseEventDataArgs e)
		{
			if (this._OnSelect != null)
			{
				if (this._RetFamille)
				{
					List<BListViewItem> multiSelect = this.browse1.GetMultiSelect();
					if (multiSelect.Count <= 1)
					{
						e.ChampDeSelection = this.browse1.GetCustomData(this.browse1.Selected, 0).ToString();
					}
					else
					{
						List<object> objs = new List<object>();
						Dictionary<object, bool> objs1 = new Dictionary<object, bool>();
						foreach (BListViewItem strs in multiSelect)
						{
							object comparable = this.browse1.GetCustomData(strs, 0).ToString();
							if (!objs1.ContainsKey(comparable))
							{
								objs.Add(comparable);
								objs1.Add(comparable, true);
							}
						}
						e.ChampsDeSelection = objs.ToArray();
					}
				}
				this._OnSelect(this, e);
			}
		}

		private void vButtonClose_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		/// <summary>
		/// Labels are printed only for a valid selection, using the browse's internal numbers of
		/// the selected rows.
		/// </summary>
		private void vButtonEtq_Click(object sender, EventArgs e)
		{
			if (this.browse1.SelectValide())
			{
				List<string> strs = new List<string>();
				strs.AddRange(this.browse1.GetSelectedNoInterne());
				(new EtiquetteClient(strs)).ShowOwned(base.FindForm());
			}
		}

		/// <summary>
		/// The first element must be a boxed int, or the cast throws. Other values, or a non-array
		/// argument, change nothing.
		/// </summary>
		public override void Filtre(object Filtre)
		{
			if (Filtre is object[])
			{
				if ((int)((object[])Filtre)[0] == 0)
				{
					this.vCheckBoxChefs.Enabled = false;
					// Changing Checked can run AfficherMembres through CheckedChanged, which sets
					// its own condition and reloads the list. The assignment below must come after
					// it so that the combined condition is the one kept.
					this.vCheckBoxChefs.Checked = false;
					if (this._ExternalWhere != "")
					{
						this.browse1.SqlAddWhere = string.Concat("m.chef = true AND ", this._ExternalWhere);
					}
					else
					{
						this.browse1.SqlAddWhere = "m.chef = true";
					}
					this._RetFamille = true;
					return;
				}
				if ((int)((object[])Filtre)[0] == 1)
				{
					this.vCheckBoxChefs.Enabled = false;
					this.vCheckBoxChefs.Checked = true;
					this.browse1.SqlAddWhere = this._ExternalWhere;
					this._RetFamille = false;
				}
			}
		}

		public override string AddConditionWhere
		{
			get
			{
				return this._ExternalWhere;
			}
			set
			{
				// Conditions written against membre. are rewritten to the m alias used by the
				// browse query. A null value throws here.
				this._ExternalWhere = value.Replace("membre.", "m.");
			}
		}

		public override string SelectedReference
		{
			set
			{
				this._RefToSelect = value;
			}
		}

		/// <summary>
		/// Starts with the chef-only condition and the select button hidden, which matches the
		/// unchecked checkbox and no OnSelect handlers. The table joins come from a resource
		/// string.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListeClients));
            this.vPanelButtons = new VegaControl.VPanel();
            this.vButtonEtq = new VegaControl.VButton();
            this.vButtonDelete = new VegaControl.Templates.VButtonTemplate();
            this.vCheckBoxChefs = new VegaControl.VCheckBox();
            this.vLabelCompteur = new VegaControl.VLabel();
            this.vButtonCreate = new VegaControl.Templates.VButtonTemplate();
            this.vButtonModify = new VegaControl.Templates.VButtonTemplate();
            this.browse1 = new Browse.Browse();
            this.bIdent = new Browse.BrowseColumnHeader();
            this.bNom = new Browse.BrowseColumnHeader();
            this.bPrenom = new Browse.BrowseColumnHeader();
            this.bAdresse1 = new Browse.BrowseColumnHeader();
            this.bAdresse2 = new Browse.BrowseColumnHeader();
            this.bAdresse3 = new Browse.BrowseColumnHeader();
            this.bCodePostal = new Browse.BrowseColumnHeader();
            this.bVille = new Browse.BrowseColumnHeader();
            this.bPays = new Browse.BrowseColumnHeader();
            this.bMTel2 = new Browse.BrowseColumnHeader();
            this.bAdFax = new Browse.BrowseColumnHeader();
            this.bMTel1 = new Browse.BrowseColumnHeader();
            this.bAdTel2 = new Browse.BrowseColumnHeader();
            this.bMail = new Browse.BrowseColumnHeader();
            this.bJ1 = new Browse.BrowseColumnHeader();
            this.bM1 = new Browse.BrowseColumnHeader();
            this.bA1 = new Browse.BrowseColumnHeader();
            this.bAge = new Browse.BrowseColumnHeader();
            this.bJ2 = new Browse.BrowseColumnHeader();
            this.bM2 = new Browse.BrowseColumnHeader();
            this.bA2 = new Browse.BrowseColumnHeader();
            this.bJ3 = new Browse.BrowseColumnHeader();
            this.bM3 = new Browse.BrowseColumnHeader();
            this.bA3 = new Browse.BrowseColumnHeader();
            this.bSexe = new Browse.BrowseColumnHeader();
            this.bC1 = new Browse.BrowseColumnHeader();
            this.bC2 = new Browse.BrowseColumnHeader();
            this.bC3 = new Browse.BrowseColumnHeader();
            this.bDateCreate = new Browse.BrowseColumnHeader();
            this.bMagNom = new Browse.BrowseColumnHeader();
            this.bTarification = new Browse.BrowseColumnHeader();
            this.bPRemise = new Browse.BrowseColumnHeader();
            this.bMaxCode = new Browse.BrowseColumnHeader();
            this.bIntenet = new Browse.BrowseColumnHeader();
            this.bRaisonSocial = new Browse.BrowseColumnHeader();
            this.bCacheMembre = new Browse.BrowseColumnHeader();
            this.conteneurTabForm = new ObnoTor.FormFlottante.ConteneurTabForm();
            this.vButtonSelect = new VegaControl.Templates.VButtonTemplate();
            this.vButtonClose = new VegaControl.Templates.VButtonTemplate();
            this.vSplitContainer1 = new VegaControl.VSplitContainer();
            this.fcode = new LienSGBDM.UIs.FileSchema(this.components);
            this.rechCarte1 = new LectureCodeBarres.ControlCode();
            this.vPanelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vPanelButtons
            // 
            this.vPanelButtons.BackColor = System.Drawing.SystemColors.Control;
            this.vPanelButtons.Controls.Add(this.vButtonEtq);
            this.vPanelButtons.Controls.Add(this.vButtonDelete);
            this.vPanelButtons.Controls.Add(this.vCheckBoxChefs);
            this.vPanelButtons.Controls.Add(this.vLabelCompteur);
            this.vPanelButtons.Controls.Add(this.vButtonCreate);
            this.vPanelButtons.Controls.Add(this.vButtonModify);
            this.vPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vPanelButtons.Location = new System.Drawing.Point(0, 168);
            this.vPanelButtons.Name = "vPanelButtons";
            this.vPanelButtons.Size = new System.Drawing.Size(568, 26);
            this.vPanelButtons.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vPanelButtons, "");
            // 
            // vButtonEtq
            // 
            this.vButtonEtq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonEtq.IconSize = 32;
            this.vButtonEtq.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonEtq.ImageFromIconPack = "imprimer";
            this.vButtonEtq.Location = new System.Drawing.Point(292, 2);
            this.vButtonEtq.MultiLineLabel = true;
            this.vButtonEtq.Name = "vButtonEtq";
            this.vButtonEtq.Size = new System.Drawing.Size(75, 23);
            this.vButtonEtq.TabIndex = 4;
            this.vButtonEtq.Text = "Etiquette";
            this.vToolTip.SetToolTip(this.vButtonEtq, "Sort une étiquette pour le ou les membres sélectionné");
            this.vButtonEtq.UseVisualStyleBackColor = true;
            this.vButtonEtq.Click += new System.EventHandler(this.vButtonEtq_Click);
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.VButtonTemplateDelete;
            this.vButtonDelete.Location = new System.Drawing.Point(162, 2);
            this.vButtonDelete.Name = "vButtonDelete";
            this.vButtonDelete.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vCheckBoxChefs
            // 
            this.vCheckBoxChefs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBoxChefs.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxChefs.ImageFromIconPack = null;
            this.vCheckBoxChefs.Location = new System.Drawing.Point(373, 5);
            this.vCheckBoxChefs.Name = "vCheckBoxChefs";
            this.vCheckBoxChefs.Size = new System.Drawing.Size(192, 18);
            this.vCheckBoxChefs.TabIndex = 5;
            this.vCheckBoxChefs.Text = "Afficher tous les membres";
            this.vToolTip.SetToolTip(this.vCheckBoxChefs, "Pour n\'afficher que les chefs de famille, il faut décocher cette case");
            this.vCheckBoxChefs.UseVisualStyleBackColor = true;
            this.vCheckBoxChefs.CheckedChanged += new System.EventHandler(this.vCheckBoxChefs_CheckedChanged);
            // 
            // vLabelCompteur
            // 
            this.vLabelCompteur.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelCompteur.AutoEllipsis = true;
            this.vLabelCompteur.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCompteur.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCompteur.Location = new System.Drawing.Point(251, 5);
            this.vLabelCompteur.Name = "vLabelCompteur";
            this.vLabelCompteur.Size = new System.Drawing.Size(81, 17);
            this.vLabelCompteur.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vLabelCompteur, "");
            // 
            // vButtonCreate
            // 
            this.vButtonCreate.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.VButtonTemplateCreate;
            this.vButtonCreate.Location = new System.Drawing.Point(0, 2);
            this.vButtonCreate.Name = "vButtonCreate";
            this.vButtonCreate.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vButtonModify.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.VButtonTemplateModify;
            this.vButtonModify.Location = new System.Drawing.Point(81, 2);
            this.vButtonModify.Name = "vButtonModify";
            this.vButtonModify.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // browse1
            // 
            this.browse1.ActiveGroupeBy = true;
            this.browse1.ActiveLecture = false;
            this.browse1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browse1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browse1.BClone = null;
            this.browse1.BCreer = this.vButtonCreate;
            this.browse1.BLien = null;
            this.browse1.BModifier = this.vButtonModify;
            this.browse1.BSelect = null;
            this.browse1.BSupprimer = this.vButtonDelete;
            this.browse1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bIdent,
            this.bNom,
            this.bPrenom,
            this.bAdresse1,
            this.bAdresse2,
            this.bAdresse3,
            this.bCodePostal,
            this.bVille,
            this.bPays,
            this.bMTel2,
            this.bAdFax,
            this.bMTel1,
            this.bAdTel2,
            this.bMail,
            this.bJ1,
            this.bM1,
            this.bA1,
            this.bAge,
            this.bJ2,
            this.bM2,
            this.bA2,
            this.bJ3,
            this.bM3,
            this.bA3,
            this.bSexe,
            this.bC1,
            this.bC2,
            this.bC3,
            this.bDateCreate,
            this.bMagNom,
            this.bTarification,
            this.bPRemise,
            this.bMaxCode,
            this.bIntenet,
            this.bRaisonSocial,
            this.bCacheMembre});
            this.browse1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browse1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browse1.ColorGrille = System.Drawing.Color.LightGray;
            this.browse1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
            this.browse1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browse1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
            this.browse1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browse1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browse1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browse1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browse1.From_collapse_limit = 12;
            this.browse1.GuidBrowse = "{FD0FE308-24C3-469E-82AD-F011143D569E}";
            this.browse1.Join_collapse_limit = 12;
            this.browse1.LinkedTabForms = this.conteneurTabForm;
            this.browse1.Location = new System.Drawing.Point(0, 0);
            this.browse1.Metro = false;
            this.browse1.MultiSelect = true;
            this.browse1.Name = "browse1";
            this.browse1.Rights = ((IOLicence.CSTRights)(61));
            this.browse1.SelectNiveauTree = 0;
            this.browse1.Size = new System.Drawing.Size(568, 168);
            this.browse1.SqlAddColSelect = "m.no_familleclient, m.memo";
            this.browse1.SqlAddTable = resources.GetString("browse1.SqlAddTable");
            this.browse1.SqlAddWhere = "m.chef = true";
            this.browse1.SqlChampDeReference = "m.no_membre";
            this.browse1.SQLLien = "m.no_membre";
            this.browse1.SupportLocalization = false;
            this.browse1.TabIndex = 0;
            this.browse1.TailleHeader = 20;
            this.browse1.Tailleligne = 18;
            this.browse1.TailleSupHeader = 20;
            this.browse1.Text = "browse1";
            this.vToolTip.SetToolTip(this.browse1, "");
            this.browse1.TreeColumn = null;
            this.browse1.TypeFormSaisie = "Clients.ClientsModif,Clients";
            this.browse1.ApresConstructionListe += new Listes.EventBrowse(this.browse1_ApresConstructionListe);
            // 
            // bIdent
            // 
            this.bIdent.AutoGt = true;
            this.bIdent.ChampSQL = "m.ident";
            this.bIdent.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bIdent.ColForeColor = System.Drawing.Color.Black;
            this.bIdent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bIdent.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bIdent.IconPackImg = null;
            this.bIdent.ListView = this.browse1;
            this.bIdent.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bIdent.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bIdent.Text = "Identifiant";
            this.bIdent.Width = 61;
            // 
            // bNom
            // 
            this.bNom.AutoGt = true;
            this.bNom.ChampSQL = "m.nom";
            this.bNom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ColForeColor = System.Drawing.Color.Black;
            this.bNom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNom.FormatChamp = DalvaFen.ColumnCasing.PREMIEREMAJUSCULE;
            this.bNom.IconPackImg = null;
            this.bNom.ImageIndex = 0;
            this.bNom.ListView = this.browse1;
            this.bNom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.Text = "Nom";
            this.bNom.Width = 100;
            // 
            // bPrenom
            // 
            this.bPrenom.AutoGt = true;
            this.bPrenom.ChampSQL = "m.prenom";
            this.bPrenom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ColForeColor = System.Drawing.Color.Black;
            this.bPrenom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPrenom.FormatChamp = DalvaFen.ColumnCasing.NOMPROPRE;
            this.bPrenom.IconPackImg = null;
            this.bPrenom.ImageIndex = 0;
            this.bPrenom.ListView = this.browse1;
            this.bPrenom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPrenom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.Text = "Prénom";
            this.bPrenom.Width = 100;
            // 
            // bAdresse1
            // 
            this.bAdresse1.AutoGt = true;
            this.bAdresse1.ChampSQL = "ad.adresse1";
            this.bAdresse1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdresse1.ColForeColor = System.Drawing.Color.Black;
            this.bAdresse1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdresse1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bAdresse1.FormatChamp = DalvaFen.ColumnCasing.TOUTMAJUSCULE;
            this.bAdresse1.IconPackImg = null;
            this.bAdresse1.ListView = this.browse1;
            this.bAdresse1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bAdresse1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdresse1.Text = "Adresse (1)";
            this.bAdresse1.Width = 100;
            // 
            // bAdresse2
            // 
            this.bAdresse2.AutoGt = true;
            this.bAdresse2.ChampSQL = "ad.adresse2";
            this.bAdresse2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdresse2.ColForeColor = System.Drawing.Color.Black;
            this.bAdresse2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdresse2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bAdresse2.FormatChamp = DalvaFen.ColumnCasing.TOUTMAJUSCULE;
            this.bAdresse2.IconPackImg = null;
            this.bAdresse2.ListView = this.browse1;
            this.bAdresse2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bAdresse2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdresse2.Text = "Adresse (2)";
            this.bAdresse2.Width = 100;
            // 
            // bAdresse3
            // 
            this.bAdresse3.AutoGt = true;
            this.bAdresse3.ChampSQL = "ad.adresse3";
            this.bAdresse3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdresse3.ColForeColor = System.Drawing.Color.Black;
            this.bAdresse3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdresse3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bAdresse3.FormatChamp = DalvaFen.ColumnCasing.TOUTMAJUSCULE;
            this.bAdresse3.IconPackImg = null;
            this.bAdresse3.ListView = this.browse1;
            this.bAdresse3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bAdresse3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdresse3.Text = "Adresse (3)";
            this.bAdresse3.Width = 100;
            // 
            // bCodePostal
            // 
            this.bCodePostal.AutoGt = true;
            this.bCodePostal.ChampSQL = "ad.code_postal";
            this.bCodePostal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodePostal.ColForeColor = System.Drawing.Color.Black;
            this.bCodePostal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodePostal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCodePostal.IconPackImg = null;
            this.bCodePostal.ListView = this.browse1;
            this.bCodePostal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCodePostal.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCodePostal.Text = "Code postal";
            this.bCodePostal.Width = 75;
            // 
            // bVille
            // 
            this.bVille.AutoGt = true;
            this.bVille.ChampSQL = "ad.ville";
            this.bVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVille.ColForeColor = System.Drawing.Color.Black;
            this.bVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bVille.FormatChamp = DalvaFen.ColumnCasing.NOMPROPRE;
            this.bVille.IconPackImg = null;
            this.bVille.ListView = this.browse1;
            this.bVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVille.Text = "Ville";
            this.bVille.Width = 75;
            // 
            // bPays
            // 
            this.bPays.AutoGt = true;
            this.bPays.ChampSQL = "p.pays";
            this.bPays.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPays.ColForeColor = System.Drawing.Color.Black;
            this.bPays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPays.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPays.IconPackImg = null;
            this.bPays.ListView = this.browse1;
            this.bPays.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPays.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPays.Text = "Pays";
            this.bPays.Width = 0;
            // 
            // bMTel2
            // 
            this.bMTel2.AutoGt = true;
            this.bMTel2.ChampSQL = "m.tel2";
            this.bMTel2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMTel2.ColForeColor = System.Drawing.Color.Black;
            this.bMTel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMTel2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMTel2.IconPackImg = null;
            this.bMTel2.ListView = this.browse1;
            this.bMTel2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMTel2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMTel2.Text = "Téléphone fixe";
            this.bMTel2.Width = 70;
            // 
            // bAdFax
            // 
            this.bAdFax.AutoGt = true;
            this.bAdFax.ChampSQL = "ad.fax";
            this.bAdFax.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdFax.ColForeColor = System.Drawing.Color.Black;
            this.bAdFax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdFax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bAdFax.IconPackImg = null;
            this.bAdFax.ListView = this.browse1;
            this.bAdFax.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bAdFax.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdFax.Text = "Fax";
            this.bAdFax.Width = 70;
            // 
            // bMTel1
            // 
            this.bMTel1.AutoGt = true;
            this.bMTel1.ChampSQL = "m.tel1";
            this.bMTel1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMTel1.ColForeColor = System.Drawing.Color.Black;
            this.bMTel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMTel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMTel1.IconPackImg = null;
            this.bMTel1.ListView = this.browse1;
            this.bMTel1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMTel1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMTel1.Text = "Téléphone portable";
            this.bMTel1.Width = 70;
            // 
            // bAdTel2
            // 
            this.bAdTel2.AutoGt = true;
            this.bAdTel2.ChampSQL = "ad.tel1";
            this.bAdTel2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdTel2.ColForeColor = System.Drawing.Color.Black;
            this.bAdTel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdTel2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bAdTel2.IconPackImg = null;
            this.bAdTel2.ListView = this.browse1;
            this.bAdTel2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bAdTel2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAdTel2.Text = "Téléphone (autre)";
            this.bAdTel2.Width = 70;
            // 
            // bMail
            // 
            this.bMail.AutoGt = true;
            this.bMail.ChampSQL = "m.mail";
            this.bMail.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMail.ColForeColor = System.Drawing.Color.Black;
            this.bMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMail.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMail.FormatChamp = DalvaFen.ColumnCasing.NORMAL;
            this.bMail.IconPackImg = null;
            this.bMail.ListView = this.browse1;
            this.bMail.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMail.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMail.Text = "E-Mail";
            this.bMail.Width = 0;
            // 
            // bJ1
            // 
            this.bJ1.AutoGt = true;
            this.bJ1.ChampSQL = "m.jj1";
            this.bJ1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJ1.ColForeColor = System.Drawing.Color.Black;
            this.bJ1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJ1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bJ1.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bJ1.IconPackImg = null;
            this.bJ1.ListView = this.browse1;
            this.bJ1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bJ1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJ1.Text = "Jour 1";
            this.bJ1.Width = 60;
            // 
            // bM1
            // 
            this.bM1.AutoGt = true;
            this.bM1.ChampSQL = "m.mm1";
            this.bM1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bM1.ColForeColor = System.Drawing.Color.Black;
            this.bM1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bM1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bM1.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bM1.IconPackImg = null;
            this.bM1.ListView = this.browse1;
            this.bM1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bM1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bM1.Text = "Mois 1";
            this.bM1.Width = 60;
            // 
            // bA1
            // 
            this.bA1.AutoGt = true;
            this.bA1.ChampSQL = "m.aa1";
            this.bA1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bA1.ColForeColor = System.Drawing.Color.Black;
            this.bA1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bA1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bA1.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bA1.IconPackImg = null;
            this.bA1.ListView = this.browse1;
            this.bA1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bA1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bA1.Text = "Année 1";
            this.bA1.Width = 60;
            // 
            // bAge
            // 
            this.bAge.AutoGt = true;
            this.bAge.ChampSQL = "CASE WHEN m.aa1 > 0 THEN date_part(\'year\', age(\'now\', (\'0001-01-01\'::date + make_i" +
    "nterval(m.aa1 - 1,m.mm1 - 1,days =>(m.jj1 - 1)))::date)) ELSE 0 END";
            this.bAge.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAge.ColForeColor = System.Drawing.Color.Black;
            this.bAge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAge.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bAge.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bAge.IconPackImg = null;
            this.bAge.ListView = this.browse1;
            this.bAge.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bAge.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAge.Text = "Age";
            this.bAge.Width = 50;
            // 
            // bJ2
            // 
            this.bJ2.AutoGt = true;
            this.bJ2.ChampSQL = "m.jj2";
            this.bJ2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJ2.ColForeColor = System.Drawing.Color.Black;
            this.bJ2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJ2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bJ2.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bJ2.IconPackImg = null;
            this.bJ2.ListView = this.browse1;
            this.bJ2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bJ2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJ2.Text = "Jour 2";
            this.bJ2.Width = 0;
            // 
            // bM2
            // 
            this.bM2.AutoGt = true;
            this.bM2.ChampSQL = "m.mm2";
            this.bM2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bM2.ColForeColor = System.Drawing.Color.Black;
            this.bM2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bM2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bM2.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bM2.IconPackImg = null;
            this.bM2.ListView = this.browse1;
            this.bM2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bM2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bM2.Text = "Mois 2";
            this.bM2.Width = 0;
            // 
            // bA2
            // 
            this.bA2.AutoGt = true;
            this.bA2.ChampSQL = "m.aa2";
            this.bA2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bA2.ColForeColor = System.Drawing.Color.Black;
            this.bA2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bA2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bA2.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bA2.IconPackImg = null;
            this.bA2.ListView = this.browse1;
            this.bA2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bA2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bA2.Text = "Année 2";
            this.bA2.Width = 0;
            // 
            // bJ3
            // 
            this.bJ3.AutoGt = true;
            this.bJ3.ChampSQL = "m.jj3";
            this.bJ3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJ3.ColForeColor = System.Drawing.Color.Black;
            this.bJ3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJ3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bJ3.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bJ3.IconPackImg = null;
            this.bJ3.ListView = this.browse1;
            this.bJ3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bJ3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJ3.Text = "Jour 3";
            this.bJ3.Width = 0;
            // 
            // bM3
            // 
            this.bM3.AutoGt = true;
            this.bM3.ChampSQL = "m.mm3";
            this.bM3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bM3.ColForeColor = System.Drawing.Color.Black;
            this.bM3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bM3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bM3.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bM3.IconPackImg = null;
            this.bM3.ListView = this.browse1;
            this.bM3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bM3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bM3.Text = "Mois 3";
            this.bM3.Width = 0;
            // 
            // bA3
            // 
            this.bA3.AutoGt = true;
            this.bA3.ChampSQL = "m.aa3";
            this.bA3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bA3.ColForeColor = System.Drawing.Color.Black;
            this.bA3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bA3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bA3.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bA3.IconPackImg = null;
            this.bA3.ListView = this.browse1;
            this.bA3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bA3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bA3.Text = "Année 3";
            this.bA3.Width = 0;
            // 
            // bSexe
            // 
            this.bSexe.AutoGt = true;
            this.bSexe.ChampSQL = "m.sexe";
            this.bSexe.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSexe.ColForeColor = System.Drawing.Color.Black;
            this.bSexe.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSexe.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSexe.IconPackImg = null;
            this.bSexe.ListView = this.browse1;
            this.bSexe.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bSexe.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSexe.Text = "Sexe";
            this.bSexe.Width = 50;
            // 
            // bC1
            // 
            this.bC1.AutoGt = true;
            this.bC1.ChampSQL = "m.crit1";
            this.bC1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bC1.ColForeColor = System.Drawing.Color.Black;
            this.bC1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bC1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bC1.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bC1.IconPackImg = null;
            this.bC1.ListView = this.browse1;
            this.bC1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bC1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bC1.Text = "Critère 1";
            this.bC1.Width = 60;
            // 
            // bC2
            // 
            this.bC2.AutoGt = true;
            this.bC2.ChampSQL = "m.crit2";
            this.bC2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bC2.ColForeColor = System.Drawing.Color.Black;
            this.bC2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bC2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bC2.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bC2.IconPackImg = null;
            this.bC2.ListView = this.browse1;
            this.bC2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bC2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bC2.Text = "Critère 2";
            this.bC2.Width = 60;
            // 
            // bC3
            // 
            this.bC3.AutoGt = true;
            this.bC3.ChampSQL = "m.crit3";
            this.bC3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bC3.ColForeColor = System.Drawing.Color.Black;
            this.bC3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bC3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bC3.FormatChamp = DalvaFen.ColumnCasing.NUMERIQUE2ENT;
            this.bC3.IconPackImg = null;
            this.bC3.ListView = this.browse1;
            this.bC3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bC3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bC3.Text = "Critère 3";
            this.bC3.Width = 60;
            // 
            // bDateCreate
            // 
            this.bDateCreate.AutoGt = true;
            this.bDateCreate.ChampSQL = "ac.date_create";
            this.bDateCreate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateCreate.ColForeColor = System.Drawing.Color.Black;
            this.bDateCreate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateCreate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDateCreate.FormatChamp = DalvaFen.ColumnCasing.DATE;
            this.bDateCreate.IconPackImg = null;
            this.bDateCreate.ListView = this.browse1;
            this.bDateCreate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDateCreate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateCreate.Text = "Date de création";
            this.bDateCreate.Width = 75;
            // 
            // bMagNom
            // 
            this.bMagNom.AutoGt = true;
            this.bMagNom.ChampSQL = "mag.nom";
            this.bMagNom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagNom.ColForeColor = System.Drawing.Color.Black;
            this.bMagNom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagNom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagNom.IconPackImg = null;
            this.bMagNom.ListView = this.browse1;
            this.bMagNom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagNom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagNom.Text = "Magasin";
            this.bMagNom.Width = 100;
            // 
            // bTarification
            // 
            this.bTarification.AutoGt = true;
            this.bTarification.ChampSQL = "m.tarification";
            this.bTarification.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTarification.ColForeColor = System.Drawing.Color.Black;
            this.bTarification.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTarification.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTarification.FormatChamp = DalvaFen.ColumnCasing.MOYEN;
            this.bTarification.IconPackImg = null;
            this.bTarification.ListView = this.browse1;
            this.bTarification.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTarification.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTarification.Text = "Tarification";
            this.bTarification.Width = 75;
            // 
            // bPRemise
            // 
            this.bPRemise.AutoGt = true;
            this.bPRemise.ChampSQL = "COALESCE(MAX(cc.p_rem), 0)";
            this.bPRemise.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPRemise.ColForeColor = System.Drawing.Color.Black;
            this.bPRemise.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPRemise.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPRemise.IconPackImg = null;
            this.bPRemise.ListView = this.browse1;
            this.bPRemise.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPRemise.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPRemise.Text = "% de remise";
            this.bPRemise.Width = 75;
            // 
            // bMaxCode
            // 
            this.bMaxCode.AutoGt = true;
            this.bMaxCode.ChampSQL = "MAX(cod.code)";
            this.bMaxCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMaxCode.ColForeColor = System.Drawing.Color.Black;
            this.bMaxCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMaxCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMaxCode.FormatChamp = DalvaFen.ColumnCasing.CODEMAG;
            this.bMaxCode.IconPackImg = null;
            this.bMaxCode.ListView = this.browse1;
            this.bMaxCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMaxCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMaxCode.Text = "Code EAN Carte";
            this.bMaxCode.Width = 100;
            // 
            // bIntenet
            // 
            this.bIntenet.AutoGt = true;
            this.bIntenet.ChampSQL = "(m.motdepasse <> \'\' AND m.motdepasse IS NOT NULL)";
            this.bIntenet.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bIntenet.ColForeColor = System.Drawing.Color.Black;
            this.bIntenet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bIntenet.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bIntenet.FormatChamp = DalvaFen.ColumnCasing.BINAIRE;
            this.bIntenet.IconPackImg = null;
            this.bIntenet.ListView = this.browse1;
            this.bIntenet.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bIntenet.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bIntenet.Text = "Compte Internet?";
            // 
            // bRaisonSocial
            // 
            this.bRaisonSocial.AutoGt = true;
            this.bRaisonSocial.ChampSQL = "m.raisonsociale";
            this.bRaisonSocial.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRaisonSocial.ColForeColor = System.Drawing.Color.Black;
            this.bRaisonSocial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRaisonSocial.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRaisonSocial.FormatChamp = DalvaFen.ColumnCasing.TOUTMAJUSCULE;
            this.bRaisonSocial.IconPackImg = null;
            this.bRaisonSocial.ListView = this.browse1;
            this.bRaisonSocial.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bRaisonSocial.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRaisonSocial.Text = "Raison Sociale";
            this.bRaisonSocial.Width = 90;
            // 
            // bCacheMembre
            // 
            this.bCacheMembre.AutoGt = true;
            this.bCacheMembre.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCacheMembre.ColForeColor = System.Drawing.Color.Black;
            this.bCacheMembre.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCacheMembre.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bCacheMembre.FormatChamp = DalvaFen.ColumnCasing.TOUTMAJUSCULE;
            this.bCacheMembre.IconPackImg = null;
            this.bCacheMembre.ListView = this.browse1;
            this.bCacheMembre.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bCacheMembre.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bCacheMembre.Text = "Référence internet du client";
            this.bCacheMembre.Width = 90;
            // 
            // conteneurTabForm
            // 
            this.conteneurTabForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.conteneurTabForm.Location = new System.Drawing.Point(0, 0);
            this.conteneurTabForm.Name = "conteneurTabForm";
            this.conteneurTabForm.SelectedIndex = 0;
            this.conteneurTabForm.Size = new System.Drawing.Size(568, 218);
            this.conteneurTabForm.TabIndex = 0;
            this.vToolTip.SetToolTip(this.conteneurTabForm, "");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.VButtonTemplateValidate;
            this.vButtonSelect.Location = new System.Drawing.Point(408, 434);
            this.vButtonSelect.Name = "vButtonSelect";
            this.vButtonSelect.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            this.vButtonSelect.UseVisualStyleBackColor = true;
            this.vButtonSelect.Visible = false;
            // 
            // vButtonClose
            // 
            this.vButtonClose.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.VButtonTemplateCancel;
            this.vButtonClose.Location = new System.Drawing.Point(505, 434);
            this.vButtonClose.Name = "vButtonClose";
            this.vButtonClose.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Location = new System.Drawing.Point(12, 12);
            this.vSplitContainer1.Name = "vSplitContainer1";
            this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.browse1);
            this.vSplitContainer1.Panel1.Controls.Add(this.vPanelButtons);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.conteneurTabForm);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
            this.vSplitContainer1.Size = new System.Drawing.Size(568, 416);
            this.vSplitContainer1.SplitterDistance = 194;
            this.vSplitContainer1.TabIndex = 0;
            this.vSplitContainer1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer1, "");
            // 
            // fcode
            // 
            this.fcode.Table = "code";
            // 
            // rechCarte1
            // 
            this.rechCarte1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rechCarte1.Champs = "code";
            this.rechCarte1.FileSchema = this.fcode;
            this.rechCarte1.ForceColor = false;
            this.rechCarte1.KeepDisplay = false;
            this.rechCarte1.Location = new System.Drawing.Point(12, 437);
            this.rechCarte1.Name = "rechCarte1";
            this.rechCarte1.Size = new System.Drawing.Size(179, 20);
            this.rechCarte1.SupportTransparency = false;
            this.rechCarte1.TabIndex = 2;
            this.rechCarte1.TextInterieur = "Recherche par codes...";
            this.vToolTip.SetToolTip(this.rechCarte1, "Recherche d\'un client à l\'aide du code de sa carte");
            this.rechCarte1.TypeRecherche = LectureCodeBarres.TypeRecherche.CodePourCategorie;
            this.rechCarte1.EvRechercheTerminee += new System.EventHandler<piu_GestionStock.EventArgsSelect>(this.rechCarte1_EvRechercheTerminer);
            // 
            // ListeClients
            // 
            this.ClientSize = new System.Drawing.Size(592, 466);
            this.Controls.Add(this.vButtonSelect);
            this.Controls.Add(this.vSplitContainer1);
            this.Controls.Add(this.rechCarte1);
            this.Controls.Add(this.vButtonClose);
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "ListeClients";
            this.Text = "Liste des clients";
            this.vToolTip.SetToolTip(this, "");
            this.ApresLectureXml += new System.EventHandler(this.ListeClients_ApresLectureXml);
            this.AvantSauvegardXml += new System.EventHandler(this.ListeClients_AvantSauvegardXml);
            this.vPanelButtons.ResumeLayout(false);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
