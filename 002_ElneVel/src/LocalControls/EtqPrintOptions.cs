/*
 * Edits label-printing options in a dialog. The Params setter loads a ParamsEtiqEdit into the
 * checkboxes, the sort list, the message box and the store picker. The getter writes the control
 * states back into that same held object and returns it. On OK in temporary mode, the form only
 * closes with an OK result. Otherwise each option is written to the current user's parameters and
 * saved in a background Traitment, and the form closes only if the save reports no error.
 * CoherenceUI keeps the picker and sort list enabled to match their checkboxes.
 */
using AvTextBox;
using norroZo.Parametre;
using EditionsSpec.Etiquettes;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using System;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using DesignProgress;
using LienSGBDM;
using LoadResources;

namespace ElneVel.LocalControls {
	public partial class EtqPrintOptions : ObnoTor.VForm {
		#region Attributs

		private bool _PrepaMode;
		private bool _TmpMode;
		/// <summary>
		/// Held instance that the getter mutates and returns, so the object passed to the setter is
		/// changed in place.
		/// </summary>
		private ParamsEtiqEdit _Params;

		#endregion

		#region Proprietes

		public bool PrepaMode {
			get { return _PrepaMode; }
			set {
				_PrepaMode = value;
				if(_PrepaMode) {
					Height = 550;
					this.vGroupBoxPrepa.Visible = true;
				} else {
					this.vGroupBoxPrepa.Visible = false;
					// Resizes the form to 80 pixels below vGroupBox2, measured in vGroupBox1's
					// coordinates; with the designer values this is 42 + 70 + 80 = 192.
					Height = vGroupBox2.Top + vGroupBox2.Height + 80;
				}
			}
		}

		public bool TmpMode {
			get { return _TmpMode; }
			set {
				_TmpMode = value;
				if(_TmpMode) {
					vButtonTemplateOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.OkCancel;
				} else {
					vButtonTemplateOK.ButtonTemplate = VegaControl.Templates.VButtonTemplateType.Valider;
				}
				CoherenceUI();
			}
		}

		public ParamsEtiqEdit Params {
			get {
				_Params.CutAtMarque = vCheckBoxCutMarque.Checked;
				_Params.CutAtMagasin = vCheckBoxMag.Checked;
				_Params.SoldePromotion = vCheckBoxSoldePromo.Checked;

				// Each flag is cleared and then set only if its box is ticked, so unticking a box
				// removes a flag the incoming object already had, while other PlancheOptions bits
				// stay untouched. vCheckBoxEI2 drives Pagination and vCheckBoxPagination drives
				// NoPage, and the setter mirrors this pairing.
				_Params.PlancheOptions &= ~PlancheEtiquettesOptions.Pagination;
				if(vCheckBoxEI2.Checked) _Params.PlancheOptions |= PlancheEtiquettesOptions.Pagination;

				_Params.PlancheOptions &= ~PlancheEtiquettesOptions.TriBons;
				if(vCheckBoxEI.Checked) _Params.PlancheOptions |= PlancheEtiquettesOptions.TriBons;

				_Params.PlancheOptions &= ~PlancheEtiquettesOptions.ImoneyCalc;
				if(vCheckBoxSwapMoney.Checked)
					_Params.PlancheOptions |= PlancheEtiquettesOptions.ImoneyCalc;


				_Params.PlancheOptions &= ~PlancheEtiquettesOptions.NoCodes;
				if(vCheckBoxNCB.Checked)
					_Params.PlancheOptions |= PlancheEtiquettesOptions.NoCodes;


				_Params.PlancheOptions &= ~PlancheEtiquettesOptions.No2ndPrice;
				if(vCheckBoxSecondPrix.Checked)
					_Params.PlancheOptions |= PlancheEtiquettesOptions.No2ndPrice;

				_Params.PlancheOptions &= ~PlancheEtiquettesOptions.SautPageIntercal;
				if(vCheckBoxSP.Checked)
					_Params.PlancheOptions |= PlancheEtiquettesOptions.SautPageIntercal;

				_Params.PlancheOptions &= ~PlancheEtiquettesOptions.NoPage;
				if(vCheckBoxPagination.Checked)
					_Params.PlancheOptions |= PlancheEtiquettesOptions.NoPage;

				_Params.SetField(ControlListTriEtiq.Order);
				_Params.PrepaMsg = vTextBox1.Text;
				// The target store is kept only while its box is ticked; otherwise null is stored,
				// which the setter reads back as unticked.
				_Params.SendPrepaToSpecificMag = vCheckBoxSendTo.Checked ? avRechFileSendToMag.Choix : null;
				return _Params;
			}
			set {
				_Params = value;
				vCheckBoxCutMarque.Checked = _Params.CutAtMarque;
				vCheckBoxMag.Checked = _Params.CutAtMagasin;
				vCheckBoxSoldePromo.Checked = _Params.SoldePromotion;
				// A box is ticked only when every bit of its flag is set.
				vCheckBoxEI.Checked = (_Params.PlancheOptions & PlancheEtiquettesOptions.TriBons) == PlancheEtiquettesOptions.TriBons;
				vCheckBoxEI2.Checked = (_Params.PlancheOptions & PlancheEtiquettesOptions.Pagination) == PlancheEtiquettesOptions.Pagination;
				vCheckBoxSwapMoney.Checked = (_Params.PlancheOptions & PlancheEtiquettesOptions.ImoneyCalc) == PlancheEtiquettesOptions.ImoneyCalc;
				vCheckBoxNCB.Checked = (_Params.PlancheOptions & PlancheEtiquettesOptions.NoCodes) == PlancheEtiquettesOptions.NoCodes;
				vCheckBoxSecondPrix.Checked = (_Params.PlancheOptions & PlancheEtiquettesOptions.No2ndPrice) == PlancheEtiquettesOptions.No2ndPrice;
				vCheckBoxSP.Checked = (_Params.PlancheOptions & PlancheEtiquettesOptions.SautPageIntercal) == PlancheEtiquettesOptions.SautPageIntercal;
				vCheckBoxPagination.Checked = (_Params.PlancheOptions & PlancheEtiquettesOptions.NoPage) == PlancheEtiquettesOptions.NoPage;
				ControlListTriEtiq.Order = _Params.GetFields();
				vTextBox1.Lines = FormatString.TransformIntoLines(_Params.PrepaMsg);
				// Any non-null store ticks the box and fills the picker; null unticks it and
				// clears the picker to an empty string.
				if(_Params.SendPrepaToSpecificMag != null) {
					vCheckBoxSendTo.Checked = true;
					avRechFileSendToMag.Choix = _Params.SendPrepaToSpecificMag;
				} else {
					vCheckBoxSendTo.Checked = false;
					avRechFileSendToMag.Choix = "";
				}
				// Recomputes enabled states from the checkbox values just loaded.
				CoherenceUI();
			}
		}
		#endregion

		#region Mthodes Publiques
		public EtqPrintOptions() {
			this.InitializeComponent();
			ControlListTriEtiq.Title = LoadPack.Translate("Tri des etiquettes");
			// The sort choices are loaded before Params is assigned, because the setter pushes the
			// saved order into this list.
			ControlListTriEtiq.SetDatas(SortEtiquettesAttribute.TriNormal());
			ControlListTriEtiq.ActiveSorting();
			Params = new ParamsEtiqEdit(Parametre.CurrentUser.Params);
			// Hides the preparation group and shrinks the form to fit the general options.
			PrepaMode = false;
		}
		#endregion

		#region Evenements Privs
		private void vButtonTemplateCancel_Click(object sender, EventArgs e) {
			this.Close();
		}

		private void vButtonTemplateOK_Click(object sender, EventArgs e) {
			// Temporary mode persists nothing and only sets the dialog result.
			if(_TmpMode) {
				this.DialogResult = DialogResult.OK;
				this.Close();
			} else {
				// Reading Params first syncs the held object from the controls, so StringTri and
				// StringIntercalaire reflect the screen.
				ParamsEtiqEdit Params = this.Params;
				norroZo.Parametre.MetierParametre param = Parametre.CurrentUser.Params as MetierParametre;
				param.SetValue("etq_conf_sp", vCheckBoxSP.Checked);
				param.SetValue("etq_conf_cutmarque", vCheckBoxCutMarque.Checked);
				param.SetValue("etq_conf_cutmagasin", vCheckBoxMag.Checked);
				param.SetValue("etq_conf_ordre_bl", vCheckBoxEI.Checked);
				param.SetValue("etq_conf_intercalaire", vCheckBoxEI2.Checked);
				param.SetValue("etq_conf_no2ndprice", vCheckBoxSecondPrix.Checked);
				param.SetValue("etq_conf_imoney", vCheckBoxSwapMoney.Checked);
				param.SetValue("etq_conf_nocb", vCheckBoxNCB.Checked);
				param.SetValue("etq_conf_nopage", vCheckBoxPagination.Checked);
				param.SetValue("etq_conf_autosolde", vCheckBoxSoldePromo.Checked);
				param.SetValue("etq_conf_sort", Params.StringTri);
				param.SetValue("etq_conf_etqint", Params.StringIntercalaire);

				// The save runs in a Traitment owned by this form, and OnSaveEnd receives its
				// outcome.
				new Traitment()
					.OnDo(new Traitment.TraitmentEventHandler((src, stats) => {
						param.Sauvegarde(new ContexteFrontEnd(src), true);
					}))
					.OnEnd(new Traitment.TraitmentCompleteEventHandler(OnSaveEnd))
					.BeginExecute(this);
			}
		}

		/// <summary>
		/// On error the dialog stays open with no DialogResult set, and ExceptionHandled is left as
		/// received.
		/// </summary>
		private void OnSaveEnd(Traitment Source, Exception Error, ref bool ExceptionHandled) {
			if(Error == null) {
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// The picker is usable only while sending to one store is ticked, and the sort list is
		/// disabled while the TriBons box is ticked.
		/// </summary>
		private void CoherenceUI() {
			avRechFileSendToMag.Enabled = vCheckBoxSendTo.Checked;
			ControlListTriEtiq.Enabled = !vCheckBoxEI.Checked;
		}

		private void vCheckBoxSendTo_CheckedChanged(object sender, EventArgs e) {
			CoherenceUI();
		}

		private void vCheckBoxEI_CheckedChanged(object sender, EventArgs e) {
			CoherenceUI();
		}
		#endregion
	}
}
