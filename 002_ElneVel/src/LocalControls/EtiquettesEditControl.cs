/*
 * Prints or prepares labels for the movement documents passed in through Init. Options can
 * restrict printing to one original label format, print into another format, force a copy count or
 * produce display labels. Init must run first, so that the document numbers, line numbers, filter
 * and parent form are set before any button is used. Every print and prepare button goes through
 * PrintEtq: it validates the chosen formats, fills a ParamsEtiqEdit from the controls and runs the
 * generation in a Traitment on the parent form. The first check of the restriction box queries
 * which formats the selection uses and limits the lookup to them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ExtractionWindow;
using VegaControl;
using RepGestionBase;
using ImpressionDirect;
using DalvaFen;
using LienSGBDM;
using LienSGBDM.Impressions;
using piu_GestionStock.Metier;
using piu_GestionStock.Metier.Mouvement;
using LoadResources;
using Port;
using ObnoTor;
using EditionsSpec.Etiquettes;
using AvTextBox;
using RepClient;
using piu_EditionsSpec;
using DesignProgress;
using ImpressionDirect.PlanchesEtiquettes;
using Filters;
using TemplateObjet;
using TypeRealMvt = piu_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt;

namespace ElneVel.LocalControls
{
	public class EtiquettesEditControl : VUserControl
	{
		/// <summary>
		/// Extra filter handed to the label generator alongside the document numbers; null means no
		/// extra filter.
		/// </summary>
		private string _XMLFilter = null;
		private string[] _NoBons = null;
		/// <summary>
		/// Second set of document numbers: with orders they are generated as entry movements, with
		/// other types they are merged into the main list.
		/// </summary>
		private string[] _tmpNoBons = null;
		private string[] _NoLigneBons = null;
        /// <summary>
        /// Format numbers used by the current selection, filled by the first check of the
        /// restriction box and reset to null by Init.
        /// </summary>
        private string[] _UsedEtq = null;

		private System.ComponentModel.IContainer components;
		private VPanel vPanelBonsFormatList;
		private FrontEndFilterComponent frontEndFilterComponent1;
		private VPanel vPanel3;
		private VLabel vLabel4;
		private VNumericUpDown vNumericUpDownQty;
		private AvRechFile avRechFileTypeEtiToPrint;
		private VCheckBox vCheckBoxOverrideEtqFormat;
		private VCheckBox vCheckBoxRestrictToEtq;
		private AvRechFile avRechFileEtqOverride;
		
		/// <summary>
		/// Movement type of the documents; it stays on orders until Init sets it.
		/// </summary>
		TypeRealMvt _TypeBon = TypeRealMvt.Commande;
		/// <summary>
		/// Owner for dialogs and Traitment runs; PrintEtq and the option handlers cast it to VForm,
		/// so it is expected to be one.
		/// </summary>
		private Form _FormParent;
		private VButton vButtonRegl;
		private VButton vButton4;
		private VButton vButton3;
		private VButton vButton2;
		private VButton vButton1;
		private VRadioButton vRadiovitrine;
		private VRadioButton vCheckBoxQty;
		private VRadioButton vRadioButtonStock;

		/// <summary>
		/// Raised only after both lookups pass validation, just before the edit parameters are
		/// filled and generation starts.
		/// </summary>
		public event System.Threading.ThreadStart BeforeEdit;

		public EtiquettesEditControl()
		{
			InitializeComponent();

			// Rights checks and filter setup are skipped while the control is shown in the
			// designer.
			if (!Parametre.Params.DesignMode)
			{
				frontEndFilterComponent1.AddImpossibleExtraction("TypeRealMvt");
				//Droit de modifier les formats d'étiquettes
				if (!SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.CST_RIGHT_GESTIONETIQUETTE))
				{
					// Without the label management right, the edit button and the
					// edit-with-other-options button are hidden.
					this.vButton1.Visible = false;
					this.vButton3.Visible = false;
				}
				//Droit d'éditer les impressions
				if(!SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.CST_RIGHT_ETIQUETTE_EDIT))
				{
					// Without the label edit right, both preparation buttons are hidden.
					this.vButton2.Visible = false;
					this.vButton4.Visible = false;
				}
				CoherenceUI();
			}
		}

		/// <summary>
		/// Puts a hot-spot on the first selected format lookup that is left empty and stops there;
		/// the override lookup is tested before the restriction one.
		/// </summary>
		private void Checks()
		{
			if (this.vCheckBoxOverrideEtqFormat.Checked)
			{
				if (avRechFileEtqOverride.Choix == null || avRechFileEtqOverride.Choix == "")
				{
					new VCtrlHotSpot(this.avRechFileEtqOverride, 150994945);
					return;
				}
			}
			if (this.vCheckBoxRestrictToEtq.Checked)
			{
				if (avRechFileTypeEtiToPrint.Choix == null || avRechFileTypeEtiToPrint.Choix == "")
				{
					new VCtrlHotSpot(this.avRechFileTypeEtiToPrint, 150994945);
					return;
				}
			}
		}

		/// <summary>
		/// Initialisation des paramètres. Le choix d'EditToolBar peut (et doit) être appelée une fois tout ça fait
		/// </summary>
		/// <param name="typeBon"></param>
		/// <param name="FormParent"></param>
		/// <param name="noBons">Numéros de bon sélectionnés</param>
		/// <param name="noLigneBons">Numéros des lignes à imprimer (Mode spécial par exemple)</param>
		/// <param name="filter">Filtre complémentaire des éléments à traiter USING MODELE FILTER (et pas de SQLSoFar,cf cronwebcomdetailforexport)</param>
		/// <param name="notmpBons">Transfert allant d'un magasin à un autre (pour avoir l'impression d'étiquette origine-Destination)</param>
		public void Init(TypeRealMvt typeBon, Form FormParent, string[] noBons = null, string[] noLigneBons = null, string filter = null, string[] notmpBons = null)
		{
			_TypeBon = typeBon;
			_NoBons = noBons;
			_NoLigneBons = noLigneBons;
			_XMLFilter = filter;
			_FormParent = FormParent;
			// Resetting the cache makes the next check of the restriction box query the formats
			// again for the new selection.
			_UsedEtq = null;

			_tmpNoBons = notmpBons;
		}

		/// <summary>
		/// Enables each input only while its owning option is selected; suspending layout applies
		/// the four changes together.
		/// </summary>
		private void CoherenceUI()
		{
			SuspendLayout();
			try
			{
				vLabel4.Enabled = vCheckBoxQty.Checked;
				vNumericUpDownQty.Enabled = vCheckBoxQty.Checked;
				avRechFileTypeEtiToPrint.Enabled = vCheckBoxRestrictToEtq.Checked;
				avRechFileEtqOverride.Enabled = vCheckBoxOverrideEtqFormat.Checked;
			}
			finally
			{ ResumeLayout(); }
		}

		/// <summary>
		/// This is a radio button, so the handler also fires when the user picks another radio in
		/// the same panel and the count box is disabled.
		/// </summary>
		private void vCheckBoxQty_CheckedChanged(object sender, System.EventArgs e)
		{
			CoherenceUI();
		}



		private void vCheckBoxRestrictToEtq_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the first toggle after Init runs the query; later toggles just refresh the
			// enabled state.
			if (_UsedEtq == null)
			{
				// Local copy so the background work uses the type as it was when the box was
				// checked.
				TypeRealMvt _typebon = _TypeBon;
				Traitment _trait = new Traitment();
				_trait.OnDo(delegate(Traitment src, ProgressStats stats)
				{
					ParamsEtiqEdit args = new ParamsEtiqEdit(Parametre.CurrentUser.Params);
					_UsedEtq = PlancheGenerator.ObtainEtiquetteForMvt(new ContexteFrontEnd(src), _typebon, _NoBons, _NoLigneBons, _XMLFilter, args);
				}).OnEnd(delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
				{
					if (Error == null)
					{
						// With no format found, the lookup is limited by label type alone;
						// otherwise no_etiquette is also limited to the found numbers. For
						// example, formats 3 and 7 give an IN list of those two.
						if (_UsedEtq.Length == 0)
						{

							avRechFileTypeEtiToPrint.SetSQLAddCondition(string.Format("AND TypeEtiquette = '{0}'", System.Convert.ToInt32(TypeEtiquette.Command).ToString()));
						}
						else
						{
							avRechFileTypeEtiToPrint.SetSQLAddCondition(string.Format("AND TypeEtiquette = '{0}'", System.Convert.ToInt32(TypeEtiquette.Command).ToString()) + " AND no_etiquette IN (" + StringSQL.GenerationIN(_UsedEtq) + ")");
						}
						// The enabled state is refreshed only on success, so after an error the
						// lookup keeps its previous state.
						CoherenceUI();
					}

				}).BeginExecute(_FormParent);
			}
			else CoherenceUI();
		}

		private void vCheckBoxOverrideEtqFormat_CheckedChanged(object sender, System.EventArgs e)
		{
			CoherenceUI();
		}

        #region UI

        private void vButton1_Click(object sender, EventArgs e)
        {
            PrintEtq();
        }

        /// <summary>
        /// Edition des étiquettes
        /// </summary>
        /// <param name="modePrepa">Mode de préparation d'étiquettes</param>
        /// <param name="args">Le cas échéant, les paramètres d'édition utilisés</param>
        private void PrintEtq(bool modePrepa = false, ParamsEtiqEdit args = null)
        {
            // The printer port check applies only to printing; preparation mode skips it.
            if (!modePrepa)
            {
                //Mode impression, pas préparation, si mode eltron, vérification port eltron sinon message d'erreur
                if (ParamIDirect.OptionIDirect.EltronBon && ParamIDirect.OptionIDirect.PortEltron.TypeDePort==Port.TypeDePort.none)
                {
                    MessageBox.Show(_FormParent, LoadPack.Translate("Aucun port d'imprimante de paramétré"), LoadPack.Translate("Erreur de paramétrage"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
                        
			// Both lookups are checked even when the first fails, so each one can flag its own
			// error before returning.
			bool aCheckError = false;
			if (this.vCheckBoxRestrictToEtq.Checked)
				if (!avRechFileTypeEtiToPrint.CheckMustExist(true)) aCheckError = true;
			if (this.vCheckBoxOverrideEtqFormat.Checked)
				if (!avRechFileEtqOverride.CheckMustExist(true)) aCheckError = true;

			if (aCheckError)
				return;

			if (BeforeEdit != null)
				BeforeEdit();

			// A null args means the user's saved options; the option dialogs pass their own
			// one-off parameters instead.
			if (args == null)
				args = new ParamsEtiqEdit(Parametre.CurrentUser.Params);
			// An unchecked option sets its value to null, overwriting whatever the passed args
			// held.
			args.RestrictToEtqNo = this.vCheckBoxRestrictToEtq.Checked ? avRechFileTypeEtiToPrint.Choix : null;
			args.PrintToEtqNo = this.vCheckBoxOverrideEtqFormat.Checked ? avRechFileEtqOverride.Choix : null;
            // The forced count comes from the numeric box, whose designer range is 1 to 100000.
            args.ForcedQty = this.vCheckBoxQty.Checked ? vNumericUpDownQty.ValueInt.ToString() : null;
            args.Vitrine = this.vRadiovitrine.Checked;
            TypeRealMvt typebon= _TypeBon;
			// Shared with OnEnd, which reads the final combined list to build the preview.
			PlancheResult[] pes = null;
			var parentForm = _FormParent as VForm;
			
			//Cas des commandes, il faut rajouter les entrées associées créées
			Traitment _trait = new Traitment();
			_trait.OnDo(delegate(Traitment src, ProgressStats stats)
			{
				PlancheResult[] pes1 = null;
				List<string> tmpnobon = new List<string>();
				// For orders, the second set of numbers is generated as entry movements and kept
				// apart from the main call.
				if (typebon == TypeRealMvt.Commande && this._tmpNoBons != null && this._tmpNoBons.Length > 0)
				{
					//Cas des étiquettes d'entrée ayant des entrées dans les commandes
					pes1 = PlancheGenerator.CreatePlanchesForMvt(new ContexteFrontEnd(src), TypeRealMvt.Entree, _tmpNoBons,_NoLigneBons, this._XMLFilter, args,modePrepa);
				}
				
				//On traite le bon ou a défaut la liste le cas échéant
				if (this._NoBons != null) tmpnobon.AddRange(this._NoBons);
				if (this._tmpNoBons != null && typebon != TypeRealMvt.Commande) tmpnobon.AddRange(this._tmpNoBons);
				// The main generation is skipped when there are no numbers, no filter and no line
				// numbers, leaving only entry results, if any.
				if (tmpnobon.Count > 0 || _XMLFilter != null || _NoLigneBons != null)
					pes = PlancheGenerator.CreatePlanchesForMvt(new ContexteFrontEnd(src), typebon, tmpnobon.ToArray(), _NoLigneBons, this._XMLFilter, args,modePrepa);
				List<PlancheResult> li = new List<PlancheResult>();
				if (pes1 != null) li.AddRange(pes1);
				if(pes!=null)li.AddRange(pes);				
				// pes is replaced by the combined list, entry results first: 2 entry results and 3
				// main results give 5. An empty list throws, so OnEnd gets an error instead of
				// previewing nothing.
				pes = li.ToArray();

				if (pes == null || pes.Length == 0)
					throw new Exception(LoadPack.Translate("Aucune étiquette à imprimer pour cette sélection de bon !"));

				// In print mode with direct printer output, each result is sent to the configured
				// port during the background work.
				if (!modePrepa)
				{
					//Mode impression->regarder si on doit piloter des imprimantes
					if (ParamIDirect.OptionIDirect.EltronBon)
						foreach (PlancheResult pe in pes)
							ParamIDirect.OptionIDirect.PortEltron.PrintEtiquetteBon(new ContexteFrontEnd(src), pe.MakeEltronArgs(args));
				}

			}).OnEnd(delegate(Traitment Source, System.Exception Error, ref bool ExceptionHandled)
			{
				// On error, none of this runs: the integrated toolbox stays open and nothing is
				// previewed.
				if (Error == null)
				{
					((VForm)this._FormParent).CloseIntegratedToolbox(null);
					if(modePrepa)
                    {
                        MessageBox.Show(LoadPack.Translate("Les préparations ont bien été envoyées aux magasins concernés !"));
                    }
                    else
                    {
                        // With direct printer output the labels were already sent during the work,
                        // so a report preview is built only for model labels.
                        if (!ParamIDirect.OptionIDirect.EltronBon)
                        {
                            //Execution en mode normal (Etiquettes modèle)->On dégage et on envoi le rapport résultat coté client dans tous les cas
                            List<VReport.VReport> li = new List<VReport.VReport>();
                            foreach (PlancheResult pe in pes)
                                li.Add(pe.PlancheEtiquette);
                            VReporter.BuildAndPreview(parentForm, li, LoadPack.CurrentCulture);
                        }
                    }                    
				}
			}).BeginExecute(parentForm);
			base.CloseToolbox();
		}

		private void vButtonRegl_Click(object sender, EventArgs e)
		{
			// Opens the option dialog in normal mode to edit the saved default settings.
			EtqPrintOptions etqOpt = new EtqPrintOptions();
			etqOpt.TmpMode = false;//Edition des étiquettes
			etqOpt.ShowOwned(_FormParent);
		}

		private void vButton3_Click(object sender, EventArgs e)
		{
			//Edition avec options spécifiques pour cette fois uniquement - passage en mode différent
			EtqPrintOptions etqOpt = new EtqPrintOptions();
			etqOpt.TmpMode = true;//Edition des étiquettes
			// When the dialog closes with OK, its one-off parameters are printed at once and the
			// toolbox is closed after PrintEtq.
			etqOpt.ApresParentReactive += new EventHandler(
				delegate(object snd, EventArgs e2)
				{
					if (etqOpt.DialogResult == DialogResult.OK)
					{
						//Impression
						this.PrintEtq(false, etqOpt.Params);
						((VForm)this._FormParent).CloseIntegratedToolbox(null);
					}
				});
			etqOpt.ShowOwned(_FormParent);
		}

		private void vButton2_Click(object sender, EventArgs e)
		{
            //Impression préparation étiquettes via options globales
            PrintEtq(true, null);
		}

		private void vButton4_Click(object sender, EventArgs e)
		{
			//Edition avec options spécifiques pour cette fois uniquement - passage en mode différent
			EtqPrintOptions etqOpt = new EtqPrintOptions();
			etqOpt.TmpMode = true;//Edition des étiquettes
			// Same as the edit-with-other-options flow, but in preparation mode; here the toolbox
			// is closed before PrintEtq runs.
			etqOpt.PrepaMode = true;//Mode Preapration
			etqOpt.ApresParentReactive += new EventHandler(
				delegate(object snd, EventArgs e2)
				{
					if (etqOpt.DialogResult == DialogResult.OK)
					{
						//Impression préparation avec params spécifiques
						((VForm)this._FormParent).CloseIntegratedToolbox(null);
                        PrintEtq(true, etqOpt.Params);
                    }
				});
			etqOpt.ShowOwned(_FormParent);
		}

        #endregion UI


        #region Code généré par le Concepteur

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code 

		/// <summary>
		/// vCheckBoxQty is a radio button in the same panel as the display and normal radios, so
		/// forcing a count, display labels and normal mode exclude one another. Normal starts
		/// checked, and both format lookups start disabled until CoherenceUI enables them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.vPanelBonsFormatList = new VegaControl.VPanel();
			this.vButton4 = new VegaControl.VButton();
			this.vButton3 = new VegaControl.VButton();
			this.vButton2 = new VegaControl.VButton();
			this.vButton1 = new VegaControl.VButton();
			this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
			this.vPanel3 = new VegaControl.VPanel();
			this.vRadiovitrine = new VegaControl.VRadioButton();
			this.vCheckBoxQty = new VegaControl.VRadioButton();
			this.vRadioButtonStock = new VegaControl.VRadioButton();
			this.vButtonRegl = new VegaControl.VButton();
			this.avRechFileEtqOverride = new AvTextBox.AvRechFile();
			this.avRechFileTypeEtiToPrint = new AvTextBox.AvRechFile();
			this.vCheckBoxOverrideEtqFormat = new VegaControl.VCheckBox();
			this.vCheckBoxRestrictToEtq = new VegaControl.VCheckBox();
			this.vLabel4 = new VegaControl.VLabel();
			this.vNumericUpDownQty = new VegaControl.VNumericUpDown();
			this.vPanelBonsFormatList.SuspendLayout();
			this.vPanel3.SuspendLayout();
			this.frontEndFilterComponent1.XMLFilter = "";
			this.frontEndFilterComponent1.No_OwnedFilter = "";
			this.frontEndFilterComponent1.Name_OwnedFilter = "";
			this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.Excluded;
			this.SuspendLayout();
			// 
			// vPanelBonsFormatList
			// 
			this.vPanelBonsFormatList.Controls.Add(this.vButton4);
			this.vPanelBonsFormatList.Controls.Add(this.vButton3);
			this.vPanelBonsFormatList.Controls.Add(this.vButton2);
			this.vPanelBonsFormatList.Controls.Add(this.vButton1);
			this.vPanelBonsFormatList.Dock = System.Windows.Forms.DockStyle.Top;
			this.vPanelBonsFormatList.Location = new System.Drawing.Point(0, 272);
			this.vPanelBonsFormatList.Name = "vPanelBonsFormatList";
			this.vPanelBonsFormatList.Size = new System.Drawing.Size(260, 169);
			this.vPanelBonsFormatList.TabIndex = 1;
			// 
			// vButton4
			// 
			this.vButton4.Dock = System.Windows.Forms.DockStyle.Top;
			this.vButton4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vButton4.IconSize = 32;
			this.vButton4.ImageFromIconPack = null;
			this.vButton4.Location = new System.Drawing.Point(0, 120);
			this.vButton4.MultiLineLabel = true;
			this.vButton4.Name = "vButton4";
			this.vButton4.Size = new System.Drawing.Size(260, 40);
			this.vButton4.TabIndex = 11;
			this.vButton4.Text = "&Préparer avec d\'autres options";
			this.vButton4.UseVisualStyleBackColor = true;
			this.vButton4.Click += new System.EventHandler(this.vButton4_Click);
			// 
			// vButton3
			// 
			this.vButton3.Dock = System.Windows.Forms.DockStyle.Top;
			this.vButton3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vButton3.IconSize = 32;
			this.vButton3.ImageFromIconPack = null;
			this.vButton3.Location = new System.Drawing.Point(0, 80);
			this.vButton3.MultiLineLabel = true;
			this.vButton3.Name = "vButton3";
			this.vButton3.Size = new System.Drawing.Size(260, 40);
			this.vButton3.TabIndex = 10;
			this.vButton3.Text = "&Editer avec d\'autres options";
			this.vButton3.UseVisualStyleBackColor = true;
			this.vButton3.Click += new System.EventHandler(this.vButton3_Click);
			// 
			// vButton2
			// 
			this.vButton2.Dock = System.Windows.Forms.DockStyle.Top;
			this.vButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vButton2.IconSize = 32;
			this.vButton2.ImageFromIconPack = null;
			this.vButton2.Location = new System.Drawing.Point(0, 40);
			this.vButton2.MultiLineLabel = true;
			this.vButton2.Name = "vButton2";
			this.vButton2.Size = new System.Drawing.Size(260, 40);
			this.vButton2.TabIndex = 9;
			this.vButton2.Text = "&Préparer les étiquettes";
			this.vButton2.UseVisualStyleBackColor = true;
			this.vButton2.Click += new System.EventHandler(this.vButton2_Click);
			// 
			// vButton1
			// 
			this.vButton1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vButton1.IconSize = 32;
			this.vButton1.ImageFromIconPack = null;
			this.vButton1.Location = new System.Drawing.Point(0, 0);
			this.vButton1.MultiLineLabel = true;
			this.vButton1.Name = "vButton1";
			this.vButton1.Size = new System.Drawing.Size(260, 40);
			this.vButton1.TabIndex = 8;
			this.vButton1.Text = "&Editer les étiquettes";
			this.vButton1.UseVisualStyleBackColor = true;
			this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
			// 
			// vPanel3
			// 
			this.vPanel3.Controls.Add(this.vRadiovitrine);
			this.vPanel3.Controls.Add(this.vCheckBoxQty);
			this.vPanel3.Controls.Add(this.vRadioButtonStock);
			this.vPanel3.Controls.Add(this.vButtonRegl);
			this.vPanel3.Controls.Add(this.avRechFileEtqOverride);
			this.vPanel3.Controls.Add(this.avRechFileTypeEtiToPrint);
			this.vPanel3.Controls.Add(this.vCheckBoxOverrideEtqFormat);
			this.vPanel3.Controls.Add(this.vCheckBoxRestrictToEtq);
			this.vPanel3.Controls.Add(this.vLabel4);
			this.vPanel3.Controls.Add(this.vNumericUpDownQty);
			this.vPanel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.vPanel3.Location = new System.Drawing.Point(0, 0);
			this.vPanel3.Name = "vPanel3";
			this.vPanel3.Size = new System.Drawing.Size(260, 272);
			this.vPanel3.TabIndex = 2;
			// 
			// vRadiovitrine
			// 
			this.vRadiovitrine.AutoSize = true;
			this.vRadiovitrine.Location = new System.Drawing.Point(8, 208);
			this.vRadiovitrine.Name = "vRadiovitrine";
			this.vRadiovitrine.Size = new System.Drawing.Size(98, 17);
			this.vRadiovitrine.TabIndex = 10;
			this.vRadiovitrine.Text = "Etiquette vitrine";
			this.vRadiovitrine.UseVisualStyleBackColor = true;
			// 
			// vCheckBoxQty
			// 
			this.vCheckBoxQty.AutoSize = true;
			this.vCheckBoxQty.Location = new System.Drawing.Point(8, 158);
			this.vCheckBoxQty.Name = "vCheckBoxQty";
			this.vCheckBoxQty.Size = new System.Drawing.Size(174, 17);
			this.vCheckBoxQty.TabIndex = 9;
			this.vCheckBoxQty.Text = "Forcer la quantité d\'étiquette à :";
			this.vCheckBoxQty.UseVisualStyleBackColor = true;
			this.vCheckBoxQty.CheckedChanged += new System.EventHandler(this.vCheckBoxQty_CheckedChanged);
			// 
			// vRadioButtonStock
			// 
			this.vRadioButtonStock.AutoSize = true;
			this.vRadioButtonStock.Checked = true;
			this.vRadioButtonStock.Location = new System.Drawing.Point(8, 135);
			this.vRadioButtonStock.Name = "vRadioButtonStock";
			this.vRadioButtonStock.Size = new System.Drawing.Size(58, 17);
			this.vRadioButtonStock.TabIndex = 8;
			this.vRadioButtonStock.TabStop = true;
			this.vRadioButtonStock.Text = "Normal";
			this.vRadioButtonStock.UseVisualStyleBackColor = true;
			// 
			// vButtonRegl
			// 
			this.vButtonRegl.IconSize = 32;
			this.vButtonRegl.ImageFromIconPack = null;
			this.vButtonRegl.Location = new System.Drawing.Point(0, 231);
			this.vButtonRegl.MultiLineLabel = true;
			this.vButtonRegl.Name = "vButtonRegl";
			this.vButtonRegl.Size = new System.Drawing.Size(260, 28);
			this.vButtonRegl.TabIndex = 7;
			this.vButtonRegl.Text = "Réglages par défaut des éditions d\'étiquettes";
			this.vButtonRegl.UseVisualStyleBackColor = true;
			this.vButtonRegl.Click += new System.EventHandler(this.vButtonRegl_Click);
			// 
			// avRechFileEtqOverride
			// 
			this.avRechFileEtqOverride.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileEtqOverride.Enabled = false;
			this.avRechFileEtqOverride.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFileEtqOverride.IgnoreRef = "";
			this.avRechFileEtqOverride.Location = new System.Drawing.Point(42, 108);
			this.avRechFileEtqOverride.MaxLength = 32767;
			this.avRechFileEtqOverride.Name = "avRechFileEtqOverride";
			this.avRechFileEtqOverride.Size = new System.Drawing.Size(203, 23);
			this.avRechFileEtqOverride.TabIndex = 6;
			this.avRechFileEtqOverride.TableToUse = AvTextBox.AvRechFile.table.etiquette;
			// 
			// avRechFileTypeEtiToPrint
			// 
			this.avRechFileTypeEtiToPrint.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileTypeEtiToPrint.Enabled = false;
			this.avRechFileTypeEtiToPrint.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFileTypeEtiToPrint.IgnoreRef = "";
			this.avRechFileTypeEtiToPrint.Location = new System.Drawing.Point(42, 45);
			this.avRechFileTypeEtiToPrint.MaxLength = 32767;
			this.avRechFileTypeEtiToPrint.Name = "avRechFileTypeEtiToPrint";
			this.avRechFileTypeEtiToPrint.Size = new System.Drawing.Size(203, 23);
			this.avRechFileTypeEtiToPrint.TabIndex = 5;
			this.avRechFileTypeEtiToPrint.TableToUse = AvTextBox.AvRechFile.table.etiquette;
			// 
			// vCheckBoxOverrideEtqFormat
			// 
			this.vCheckBoxOverrideEtqFormat.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vCheckBoxOverrideEtqFormat.ImageFromIconPack = null;
			this.vCheckBoxOverrideEtqFormat.Location = new System.Drawing.Point(8, 73);
			this.vCheckBoxOverrideEtqFormat.Name = "vCheckBoxOverrideEtqFormat";
			this.vCheckBoxOverrideEtqFormat.Size = new System.Drawing.Size(234, 31);
			this.vCheckBoxOverrideEtqFormat.TabIndex = 4;
			this.vCheckBoxOverrideEtqFormat.Text = "Editer les modèles avec le format d\'étiquettes dans le format suivant :";
			this.vCheckBoxOverrideEtqFormat.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vCheckBoxOverrideEtqFormat.UseVisualStyleBackColor = false;
			this.vCheckBoxOverrideEtqFormat.CheckedChanged += new System.EventHandler(this.vCheckBoxOverrideEtqFormat_CheckedChanged);
			// 
			// vCheckBoxRestrictToEtq
			// 
			this.vCheckBoxRestrictToEtq.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vCheckBoxRestrictToEtq.ImageFromIconPack = null;
			this.vCheckBoxRestrictToEtq.Location = new System.Drawing.Point(8, 9);
			this.vCheckBoxRestrictToEtq.Name = "vCheckBoxRestrictToEtq";
			this.vCheckBoxRestrictToEtq.Size = new System.Drawing.Size(234, 33);
			this.vCheckBoxRestrictToEtq.TabIndex = 3;
			this.vCheckBoxRestrictToEtq.Text = "N\'éditer que les modèles dont le format d\'étiquette original est :";
			this.vCheckBoxRestrictToEtq.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vCheckBoxRestrictToEtq.UseVisualStyleBackColor = false;
			this.vCheckBoxRestrictToEtq.CheckedChanged += new System.EventHandler(this.vCheckBoxRestrictToEtq_CheckedChanged);
			// 
			// vLabel4
			// 
			this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel4.Location = new System.Drawing.Point(112, 181);
			this.vLabel4.Name = "vLabel4";
			this.vLabel4.Size = new System.Drawing.Size(74, 16);
			this.vLabel4.TabIndex = 2;
			this.vLabel4.Text = "exemplaires";
			// 
			// vNumericUpDownQty
			// 
			this.vNumericUpDownQty.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDownQty.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDownQty.Location = new System.Drawing.Point(42, 181);
			this.vNumericUpDownQty.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.vNumericUpDownQty.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.vNumericUpDownQty.Name = "vNumericUpDownQty";
			this.vNumericUpDownQty.Size = new System.Drawing.Size(64, 21);
			this.vNumericUpDownQty.TabIndex = 1;
			this.vNumericUpDownQty.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// EtiquettesEditControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.vPanelBonsFormatList);
			this.Controls.Add(this.vPanel3);
			this.Name = "EtiquettesEditControl";
			this.Size = new System.Drawing.Size(260, 448);
			this.vPanelBonsFormatList.ResumeLayout(false);
			this.vPanel3.ResumeLayout(false);
			this.vPanel3.PerformLayout();
			this.ResumeLayout(false);

		}
		
		#endregion

		#endregion

	}
}
