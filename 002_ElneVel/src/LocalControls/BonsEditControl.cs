/*
 * A WinForms control that lists the document print formats available for one movement type, then
 * either prints the chosen format or records it for a scheduled task. Init or LoadFrom stores the
 * type, document numbers, filter and parent form, then ConstructBonList rebuilds the panel. Custom
 * formats come from the user's parameters, and legacy formats are enabled by per-type flags. In
 * normal mode a click closes the parent's toolbox and prints through VReporter. In cron task mode
 * the buttons are toggles that only set _BonParamSelected, which SaveTo writes out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DalvaFen;
using VegaControl;
using VReport;
using VReport.Formaters;
using System.Globalization;
using IOLicence;
using Parametre;
using ManagedReports.Elements;
using LienSGBDM;
using static LienSGBDM.SGBDM;
using LoadResources;
using RepGestionBase;
using LienSGBDM.Impressions;
using CustomReports;
using CustomReports.Description;
using TemplateObjet;
using TemplateObjet.API;
using EditionsSpec.Bons;

using BonMvtType = ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt;
using ObnoTor;
using Filters;

namespace ElneVel.LocalControls
{
    public class BonsEditControl : VUserControl
    {
        /// <summary>
        /// Document numbers handed to the builders; null when Init is called without them.
        /// </summary>
        private String[] _NoBons;
        /// <summary>
        /// Edition option flags. Every assignment in this control clears the price, value, totals
        /// and REFAID flags for READER profiles.
        /// </summary>
        private ParamMvtEdition _Params;
        private Form _FormParent;
        /// <summary>
        /// Read when each button is created, so CronTaskMode must be called before Init or LoadFrom
        /// to get toggle buttons.
        /// </summary>
        private bool _ModeCronTask;
        private BonMvtType _TypeBon = BonMvtType.ORDER_SEND;
        /// <summary>
        /// Parameter name of the chosen format, empty until one is picked. A button whose name
        /// matches it is pre-checked when the list is rebuilt.
        /// </summary>
        private String _BonParamSelected = "";
        private FilterComponent _Filter;

        private IContainer components = null;
        private VPanel vPanelBonsFormatList;

        /// <summary>
        /// In the designer, or when the user has no parameters, _Params keeps its default value.
        /// </summary>
        public BonsEditControl()
        {
            InitializeComponent();

            if (!Parametre.Params.DesignMode && Parametre.CurrentUser.Params != null)
            {
                _Params = Bons.LoadDefaultParams(Parametre.CurrentUser.Params);

                if (Replicateur.CurrentUser.ProfilToken == TokenKind.READER)
                {
                    // READER profiles must never print prices, values, totals or REFAID data, so
                    // those bits are masked out.
                    _Params = _Params & ~(ParamMvtEdition.REPORT_PRINT_TARIF | ParamMvtEdition.REPORT_PRINT_VALUE | ParamMvtEdition.REPORT_PRINT_TOTALS | ParamMvtEdition.REPORT_PRINT_REFAID);
                }
            }
        }

        /// <summary>
        /// Raised before printing and before SaveTo, so handlers can update state before it is used
        /// or saved.
        /// </summary>
        public event EventHandler BeforeEdit;
        
        public void CronTaskMode()
        {
            _ModeCronTask = true;
        }

        /// <summary>
        /// noBons and filter are optional; the list is rebuilt right away from the new type.
        /// </summary>
        public void Init(BonMvtType typeBon, Form FormParent, String[] noBons = null, FilterComponent filter = null)
        {
            this._TypeBon = typeBon;
            this._NoBons = noBons;
            this._Filter = filter;
            this._FormParent = FormParent;
            ConstructBonList();
        }

        private void CreateButton(String title, String paramName)
        {
            if (this._ModeCronTask)
            {
                // A radio button with button appearance acts as a toggle. Only the checked one
                // records its parameter name.
                VRadioButton btnTaches = new VRadioButton() { Dock = DockStyle.Top, Appearance = Appearance.Button };
                btnTaches.Font = new Font(btnTaches.Font.FontFamily, 10.0f);
                btnTaches.Text = title;
                btnTaches.Height = 50;
                btnTaches.CheckedChanged += (snd, args) =>
                {
                    if (btnTaches.Checked)
                    {
                        _BonParamSelected = paramName;
                    }
                };
                vPanelBonsFormatList.Controls.Add(btnTaches);
                // The control starts at height 0, and ConstructBonList resets it, so each button
                // adds its own height.
                this.Height += btnTaches.Height;
                // Restores an earlier choice, for example one loaded by LoadFrom. The handler is
                // already attached, so it re-assigns the same name.
                if (paramName == _BonParamSelected)
                {
                    btnTaches.Checked = true;
                }
            }
            else
            {
                VButton btnTaches = new VButton() { Dock = DockStyle.Top };
                btnTaches.Font = new Font(btnTaches.Font.FontFamily, 10.0f);
                btnTaches.Text = title;
                btnTaches.Height = 50;
                btnTaches.Click += (snd, args) =>
                {
                    ((VForm)_FormParent).CloseIntegratedToolbox(null);

                    _BonParamSelected = paramName;
                    Print(paramName);
                };

                this.Height += btnTaches.Height;
                vPanelBonsFormatList.Controls.Add(btnTaches);
            }
        }

		/// <summary>
		/// The print callback picks a builder by name prefix. "LEGACY_" names go to the legacy
		/// builder with the current _Params; all others go to NeoBonMaker as a custom format.
		/// </summary>
		private void Print(string paramName)
		{
			if (BeforeEdit != null)
			{
				BeforeEdit(this, EventArgs.Empty);
			}

			// The array is captured in a local before being used inside the builder callback.
			var no_bons = _NoBons;

			VReporter.LoadPrintEnvAndLaunch((VForm)_FormParent, (ctx) =>
			{
				if (paramName.StartsWith("LEGACY_"))
				{
					Bons bon = NeoBonMaker.GetBonForLegacy(ctx, _Filter, no_bons, paramName);
					// Returning null hands the reporter no formatter to print.
					if (bon == null)
						return null;

					bon.Params = _Params;
					return bon.Build(ctx, LoadPack.CurrentCulture) as IPrintableFormater;
				}

				NeoBonMaker bonMaker = new NeoBonMaker(ctx, null);
				bonMaker.AddBon(paramName, _Filter, no_bons);
				return bonMaker.Make() as IPrintableFormater;
			}, CloseToolbox, null);
		}

        /// <summary>
        /// Opens the advanced options dialog for legacy formats. Its result replaces _Params only
        /// when it closes with OK.
        /// </summary>
        private void CreateRegAdvButton()
        {
            VButton btnTaches = new VButton() { Dock = DockStyle.Top };
            btnTaches.Font = new Font(btnTaches.Font.FontFamily, 8.0f);
            btnTaches.Text = LoadPack.Translate("Réglage avancé des bons traditionnels");
            btnTaches.Height = 30;
            btnTaches.Click += (snd, args) =>
            {
                AdvParamLegacyBon advOptions = new AdvParamLegacyBon();
                advOptions.ParamEdition = this._Params;
                advOptions.TypeMvt = this._TypeBon;
                // The dialog result is read inside this handler, not after ShowOwned returns.
                advOptions.ApresParentReactive += (snd2, args2) =>
                {
                    if (advOptions.DialogResult == DialogResult.OK)
                    {
                        this._Params = advOptions.ParamEdition;

                        if (Replicateur.CurrentUser.ProfilToken == TokenKind.READER)
                        {
                            // The dialog may turn the restricted flags back on, so the READER mask
                            // is applied again.
                            this._Params = this._Params & ~(ParamMvtEdition.REPORT_PRINT_TARIF | ParamMvtEdition.REPORT_PRINT_VALUE | ParamMvtEdition.REPORT_PRINT_TOTALS | ParamMvtEdition.REPORT_PRINT_REFAID);
                        }
                    }
                };

                advOptions.ShowOwned(this._FormParent);
            };
            // Matches the 30-pixel button height.
            this.Height += 30;
            vPanelBonsFormatList.Controls.Add(btnTaches);
        }

        private void ConstructBonList()
        {
            this.SuspendLayout();
            try
            {
                // Counts format buttons only. The advanced-settings button is not counted, so zero
                // means no printable format exists.
                int cpt = 0;
                vPanelBonsFormatList.Controls.Clear();
                this.Height = 0;

                // Custom format keys end with the numeric value of the movement type, then a slot
                // number. For a type whose value is 3, the keys run from "BON_CR_TYPE3_9" down to
                // "BON_CR_TYPE3_1".
                String prefixCustomState = "BON_CR_TYPE" + Convert.ToInt32(_TypeBon).ToString() + "_";

                // Docked-to-top controls stack with the last one added at the top, so walking the
                // slots from 9 down to 1 (the slots that EditionsSpec declares) shows slot 1 first. Legacy buttons added afterwards
                // appear above all custom formats.
                for (Int32 i = 9; i > 0; i--)
                {
                    String pName = prefixCustomState + i.ToString();
                    // A null or empty value means the slot is unused and gets no button.
                    String paramValueDesign = Parametre.CurrentUser.Params.GetString(CustomReport.GetParamName(pName));
                    if (paramValueDesign != null && paramValueDesign != "")
                    {
                        String title = null;
						// A value starting with "{" is treated as a uid and titled via
						// ExtendedInfoInUID. Any other value is deserialized as an XML
						// description, and a failed load leaves the title null so the slot is
						// skipped.
						if (paramValueDesign.StartsWith("{"))
							title = FormatString.ExtendedInfoInUID(paramValueDesign);//design is a uid
						else //legacy params
						{
							var d = SerializableXml<CustomReportDesc>.LoadFromXML(paramValueDesign);
							if (d != null)
								title = d.Title.Translate((CultureInfo)null);
						}

                        if (title != null)
                        {
                            CreateButton(title, pName);
                            cpt++;
                        }
                    }
                }

                // Legacy buttons are added from the highest number down, and the advanced-settings
                // button is added last. With top docking, the advanced-settings button sits at the
                // very top, followed by LEGACY_x_1 and the higher numbers. Types not listed here
                // get no legacy buttons.
                switch (_TypeBon)
                {
                    case BonMvtType.ORDER_SEND:
                        if (Parametre.CurrentUser.Params.GetBool("USE_LG_FOR_CDE"))
                        {
                            CreateButton(LoadPack.Translate("Bon des reliquats"), "LEGACY_CDE_5");
                            cpt++;
                            CreateButton(LoadPack.Translate("Bon des quantités déjà reçues"), "LEGACY_CDE_4");
                            cpt++;
                            CreateButton(LoadPack.Translate("Bon d'annulation"), "LEGACY_CDE_3");
                            cpt++;
                            CreateButton(LoadPack.Translate("Bon de commande multi-bons"), "LEGACY_CDE_2");
                            cpt++;
                            CreateButton(LoadPack.Translate("Bon de commande"), "LEGACY_CDE_1");
                            cpt++;
                            CreateRegAdvButton();
                        }
                        break;

                    case BonMvtType.REC_FROM_SUPPLIER:
                    case BonMvtType.RESTITUTION_TO_SUPPLIER:
                        if (Parametre.CurrentUser.Params.GetBool("USE_LG_FOR_REC"))
                        {
                            CreateButton(LoadPack.Translate("Bon de livraison multi-bons"), "LEGACY_REC_2");
                            cpt++;
                            CreateButton(LoadPack.Translate("Bon de livraison"), "LEGACY_REC_1");
                            cpt++;
                            CreateRegAdvButton();
                        }
                        break;

                    case BonMvtType.TRANSACTION:
                    case BonMvtType.TRANSACTION_IN:
                    case BonMvtType.TRANSACTION_OUT:
                        if (Parametre.CurrentUser.Params.GetBool("USE_LG_FOR_TRA"))
                        {
                            CreateButton(LoadPack.Translate("Bon des reliquats"), "LEGACY_TRA_5");
                            cpt++;
                            CreateButton(LoadPack.Translate("Bon des quantités déjà reçues"), "LEGACY_TRA_4");
                            cpt++;
                            CreateButton(LoadPack.Translate("Bon d'annulation"), "LEGACY_TRA_3");
                            cpt++;
                            CreateButton(LoadPack.Translate("Bon de transfert"), "LEGACY_TRA_1");
                            cpt++;
                            CreateRegAdvButton();
                        }
                        break;
                }

                // With no format button at all, a centred label fills the panel instead.
                if (cpt == 0)
                {
                    var ctrl = new VLabel();
                    ctrl.Text = LoadPack.Translate("Aucun format paramétrable n'est défini pour éditer ce type de bon. Merci d'en définir dans les options du logiciel, rubrique 'Rapports personnalisés'");
                    ctrl.Dock = DockStyle.Fill;
                    ctrl.TextAlign = ContentAlignment.MiddleCenter;
                    vPanelBonsFormatList.Controls.Add(ctrl);
                }
            }
            finally
            {
                // Runs in finally so layout resumes even if a parameter lookup throws, and true
                // forces the pending layout.
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Raises BeforeEdit first, then writes the options and the selected format name. The name
        /// is empty if nothing was picked.
        /// </summary>
        public void SaveTo(ralrifen_GestionStock.Metier.CronArgsBon Args)
        {
            if (BeforeEdit != null)
            {
                BeforeEdit(this, EventArgs.Empty);
            }
            Args.Options = this._Params;
            Args.FormatBon = this._BonParamSelected;
        }

        /// <summary>
        /// Restores the options and selection from saved args, re-applies the READER mask, and
        /// rebuilds the list so the saved format shows as checked in cron task mode.
        /// </summary>
        public void LoadFrom(ralrifen_GestionStock.Metier.CronArgsBon Args)
        {
            this._Params = Args.Options;

            if (Replicateur.CurrentUser.ProfilToken == TokenKind.READER)
            {
                this._Params = this._Params & ~(ParamMvtEdition.REPORT_PRINT_TARIF | ParamMvtEdition.REPORT_PRINT_VALUE | ParamMvtEdition.REPORT_PRINT_TOTALS | ParamMvtEdition.REPORT_PRINT_REFAID);
            }

            this._BonParamSelected = Args.FormatBon;
            // The movement type is not stored in the args; it is derived from the format name, so
            // a change of naming scheme would also change the type.
            this._TypeBon = NeoBonMaker.GuessMvtTypeFromParamName(this._BonParamSelected);

            this.ConstructBonList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel fills the control and scrolls. Both start at height 0, and ConstructBonList
        /// grows the control's height.
        /// </summary>
        private void InitializeComponent()
        {
            this.vPanelBonsFormatList = new VPanel();
            this.SuspendLayout();
            // 
            // vPanelBonsFormatList
            // 
            this.vPanelBonsFormatList.AutoScroll = true;
            this.vPanelBonsFormatList.Dock = DockStyle.Fill;
            this.vPanelBonsFormatList.Location = new Point(0, 0);
            this.vPanelBonsFormatList.Name = "vPanelBonsFormatList";
            this.vPanelBonsFormatList.Size = new Size(260, 0);
            this.vPanelBonsFormatList.TabIndex = 1;
            // 
            // BonsEditControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vPanelBonsFormatList);
            this.Name = "BonsEditControl";
            this.Size = new Size(260, 0);
            this.ResumeLayout(false);
        }
    }
}
