/*
 * Lets the user enter barcodes into an inventory entry whose header is held in a DatasInv. The
 * constructor fills the header fields and filters the list on the header reference. Each read or
 * typed code passes CheckDatas, then RecordCB sends an add or update instruction to the
 * replicator. ApresSauvegardeCB adopts the header number returned by the first save, then
 * refilters and reloads the list. Header editing swaps between the header panel and the barcode
 * panel. On closing, a background job sets the header's "maj" field to 0 and refreshes the owning
 * list.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ObnoTor;
using VegaControl;
using Browse;
using AvTextBox;
using System.Collections;
using piu_GestionStock;
using DalvaFen.Ressources;
using LoadResources;
using RepGestionBase;
using RepGestionBase.Replication;
using DesignProgress;
using DalvaFen.Constantes;
using RepClient;
using LectureCodeBarres;
using RepClient.DataCompares;
using Listes;
using LienSGBDM;
using TemplateObjet;

namespace SaisieCodeBarres.Inventaire
{
	public partial class SaisieInventaire : VForm
	{
		#region Propriétés

		/// <summary>
		/// Header data. Its Reference stays empty until the first barcode save returns an entinvbar
		/// number.
		/// </summary>
		private DatasInv _DatasInv = new DatasInv();
		public string NoEntInvBar { get { return _DatasInv.Reference; } }
		/// <summary>
		/// Set by quantity validation so that the next search completion records the code even when
		/// automatic quantity is off. It is cleared after every search completion.
		/// </summary>
		private bool _Valide = false;
		/// <summary>
		/// Internal number of the row being modified. When empty, RecordCB adds a new code instead
		/// of updating one.
		/// </summary>
		private string _RefCodeBarres = "";
		public bool EnableModifEntete
		{
			get { return vButtonEntModif.Enabled; }
			set { vButtonEntModif.Enabled = value; }
		}
		#endregion

		#region Constructeur
		public SaisieInventaire(DatasInv datas)
		{
			InitializeComponent();
			_DatasInv = datas;
			RefreshEntete();
			// With no header yet, the list is filtered on no_entinvbar = '0'. Otherwise it is
			// filtered on the reference with single quotes doubled, on article-type or untyped
			// codes, and on non-quarantined rows.
			if (_DatasInv.Reference == "")
				browseCb.SqlAddWhere = "no_entinvbar = '0'";
			else
				browseCb.SqlAddWhere = $"no_entinvbar = '{datas.Reference?.Replace("'", "''")}' AND ({DalvaFen.ConditionCode.RetourWhereArticle("c")} OR c.type IS NULL) AND i.quarantaine = 0";
			Shown += new EventHandler(SaisieInventaire_Shown);
			// Gives each column its shared format, passing the table aliases that the list's SQL
			// uses for the joined tables.
			AutoFormat.ForceFormat(bColCodeModele, FormatHeaderType.CodeModele5, new string[] { "mod", "n1", "n2", "n3", "n4" });
			AutoFormat.ForceFormat(bCodeRef, FormatHeaderType.CritereRef, new string[] { "mod", "crit" });
			AutoFormat.ForceFormat(bColLibModele, FormatHeaderType.LibelleModele, new string[] { "mod" });
			AutoFormat.ForceFormat(bColLibCritere, FormatHeaderType.LibelleCritere, new string[] { "crit" });
			AutoFormat.ForceFormat(bColRFS, FormatHeaderType.LibelleSRfam, new string[] { "rfs" });
			AutoFormat.ForceFormat(bColMarque, FormatHeaderType.LibelleMarq, new string[] { "marq" });
			AutoFormat.ForceFormat(bColCat1, FormatHeaderType.LibelleCat1, new string[] { "c1" });
			AutoFormat.ForceFormat(bColCat2, FormatHeaderType.LibelleCat2, new string[] { "c2" });
			AutoFormat.ForceFormat(bColCat3, FormatHeaderType.LibelleCat3, new string[] { "c3" });
			AutoFormat.ForceFormat(bColCat4, FormatHeaderType.LibelleCat4, new string[] { "c4" });
		}
		#endregion

		#region Eventtes de gestion de la fiche
		/// <summary>
		/// The list is loaded only once the form is visible, not in the constructor.
		/// </summary>
		private void SaisieInventaire_Shown(object sender, EventArgs e)
		{
			browseCb.GeneListe();
			controlCodeBarres.Focus();
		}
		/// <summary>
		/// Completion callback: any answer other than Information is raised as a RepException.
		/// </summary>
		private void WritingResult(RepMessage Message)
		{
			if (Message.AnswerCode != AnswerTypeCode.Information)
				throw new RepException(Message);
		}
		private void RefreshEntete()
		{
			avDate.Date = _DatasInv.Date;
			schemaTextBoxLib.Text = _DatasInv.Libelle;
			AvRechFileMagasin.Choix = _DatasInv.No_Magasin;
			// An empty inventory number resets the lookup instead of assigning an empty choice.
			if (_DatasInv.No_Inventaire == "")
				AvRechFileInv.ResetObject();
			else
				AvRechFileInv.Choix = _DatasInv.No_Inventaire;
			controlCodeBarres.Focus();
		}
		#endregion

		#region Evenntes de contrôle

		/// <summary>
		/// Automatic mode locks the quantity at 1. Manual mode lets the user type it.
		/// </summary>
		private void vChkBxAuto_CheckedChanged(object sender, EventArgs e)
		{
			if (vCheckBoxQteAuto.Checked)
			{
				vLabelQte.Enabled = false;
				schemaNumSaisieQte.Enabled = false;
				schemaNumSaisieQte.Value = 1;
			}
			else
			{
				vLabelQte.Enabled = true;
				schemaNumSaisieQte.Enabled = true;
			}
			controlCodeBarres.Focus();
		}

		/// <summary>
		/// Changing the selection drops any pending modification, so the next record is an add.
		/// </summary>
		private void browseCb_SelectedIndexChanged(object sender, EventArgs e)
		{
			_RefCodeBarres = "";
			ReInitCBFields();
		}

		private void browseCb_EventModification(object sender, BrowseEventDataArgs e)
		{
			// Column 0 holds the code and column 1 the quantity. Leading zeros are stripped, so
			// "000123" shows as "123".
			BListViewItem item = browseCb.Items[browseCb.Selected];
			controlCodeBarres.Text = item.data[0].donnee.ToString().TrimStart('0');
			schemaNumSaisieQte.Value = Convert.ToInt32(item.data[1].donnee);
			// Storing the reference turns the next RecordCB into an update of this row.
			_RefCodeBarres = Convert.ToString(browseCb.ChampDeReference);
		}
		/// <summary>
		/// Builds one deletion instruction per selected row and sends them as a single batch.
		/// </summary>
		private void browseCb_EventSuppression(object sender, BrowseEventDataArgs e)
		{
			RepGestionBase.Replication.Instructions instructions = new RepGestionBase.Replication.Instructions();
			ArrayList listID = new ArrayList(browseCb.GetSelectedNoInterne());
			foreach (string no_inv in listID)
			{
				string No_Code = "";
				for (int index = 0; index < browseCb.Items.Count; index++)
				{
					// Each item stores hidden values after its visible columns. With 13 columns,
					// index 13 holds the internal number and index 14 the code. If no item
					// matches, No_Code stays "".
					if (browseCb.Items[index].data[browseCb.Columns.Count].donnee.ToString() == no_inv)
					{
						No_Code = Convert.ToString(browseCb.Items[index].data[browseCb.Columns.Count + 1].donnee);
						break;
					}
				}
				RepGestionBase.Replication.Instruction instruction = GestionBase.Delete.InvCode(no_inv, No_Code);
				instructions.Add(instruction);
			}
			SGBDM.SendToReplicateur(this, LoadPack.Translate("Suppression de codes barres"), new SGBDM.SendToReplicateurEndOperationHandler(ApresSauvegardeCB),
				JobTypes.Inventaire, instructions);
		}
		private void controlCodeBarres_EvRechercheTerminee(object sender, EventArgsSelect e)
		{
			// An article result replaces the typed text with its code, without leading zeros or
			// surrounding spaces.
			if (e.Parametre.TypeInformation == QueVeuxTu.TypeInformation.RetourArticle)
			{
				QueVeuxTu.RetourArticle Retour = (QueVeuxTu.RetourArticle)e.Parametre;
				controlCodeBarres.Text = Retour.Code.TrimStart('0').Trim();
			}
			// _Valide is read before CheckDatas runs, because CheckDatas resets it. Reversing the
			// order would stop manual quantities from ever being recorded.
			if (controlCodeBarres.Text != "" && (vCheckBoxQteAuto.Checked || _Valide) && CheckDatas())
				RecordCB();
		    _Valide = false;
		}

		/// <summary>
		/// After a valid quantity, the search is rerun on the current text so that its completion
		/// handler records the code.
		/// </summary>
		private void schemaNumSaisieQte_Validated(object sender, EventArgs e)
		{
			if (CheckDatas())
			{
				_Valide = true;
				controlCodeBarres.RechercheParCode(controlCodeBarres.Text);
			}
		}
		#endregion

		#region Gestion des datas
		/// <summary>
		/// Rejects blank text. In manual mode it also rejects quantities below 1 or above 1000000,
		/// so 1000000 itself passes. Each failure shows a 5-second hotspot on the field. _Valide is
		/// cleared in every case.
		/// </summary>
		private bool CheckDatas()
		{
            bool Retour = true;
			if (controlCodeBarres.Text.Trim().Length > 0)
			{
				if (!vCheckBoxQteAuto.Checked && (schemaNumSaisieQte.Value < 1 || schemaNumSaisieQte.Value > new decimal(1000000)))
				{
					new VCtrlHotSpot(schemaNumSaisieQte, "Vous ne pouvez pas saisir une quantité inférieure à 1 ni supérieure à 999 999", VCtrlHotSpot.LocationType.Left_CENTER, 5000, true);
					Retour = false;
				}
			}
			else
			{
				new VCtrlHotSpot(controlCodeBarres, "Vous devez saisir une donnée lisible.", VCtrlHotSpot.LocationType.Left_CENTER, 5000, true);
				Retour = false;
			}
			_Valide = false;
			return Retour;
		}

		private void RecordCB()
		{
			Instruction instruction;
			// There are three cases: the first code of a new header goes through DatasInv, a later
			// new code is added under the reference, and a selected row is updated.
			if (_RefCodeBarres=="")
			{
				if (_DatasInv.Reference == "")
					instruction = _DatasInv.GetInstructionAdd(controlCodeBarres.Text.TrimStart('0'), Convert.ToInt32(schemaNumSaisieQte.Value));
				else
					instruction = GestionBase.Add.InvCode(controlCodeBarres.Text.TrimStart('0'), Convert.ToInt32(schemaNumSaisieQte.Value), _DatasInv.Reference);
			}
			else
				instruction = GestionBase.Update.InvCode(controlCodeBarres.Text.TrimStart('0'), Convert.ToInt32(schemaNumSaisieQte.Value), _DatasInv.Reference,_RefCodeBarres);
			SGBDM.SendToReplicateur(this, LoadPack.Translate("Ajout du code barres pour inventaire"), new SGBDM.SendToReplicateurEndOperationHandler(ApresSauvegardeCB),
				JobTypes.Inventaire, instruction);

		}
		/// <summary>
		/// Called when the replicator finishes an add, update or delete. Failures are raised
		/// through WritingResult.
		/// </summary>
		private void ApresSauvegardeCB(RepMessage Message)
		{
			if (Message.AnswerCode == AnswerTypeCode.Information)
			{
				// The returned numbers arrive as XML in StrErr.
				RepGestionBase.Replication.NoReturns new_NoReturn = SerializableXml<RepGestionBase.Replication.NoReturns>.LoadFromXML(Message.StrErr);
				if (_DatasInv.Reference == "" && new_NoReturn.ListReturn.Count > 0)
					_DatasInv.Reference = new_NoReturn.ReturnNo_Interne("entinvbar");
				string newcode = new_NoReturn.ReturnNo_Interne("invcode");
				// The filter is rebuilt because the reference may have been set just above.
				browseCb.SqlAddWhere = $"no_entinvbar = '{_DatasInv.Reference?.Replace("'", "''")}' AND ({DalvaFen.ConditionCode.RetourWhereArticle("c")} OR c.type IS NULL) AND i.quarantaine = 0";
				browseCb.GeneListe(newcode);
				_RefCodeBarres = "";
				// A saved header now exists, so its fields become editable.
				vButtonEntModif.Enabled = true;
				ReInitCBFields();
			}
			else
				WritingResult(Message);
		}
		private void ReInitCBFields()
		{
			controlCodeBarres.Text = "";
			controlCodeBarres.Focus();
			schemaNumSaisieQte.Value = 1;
		}
		#endregion

		#region Datas entete
		/// <summary>
		/// The barcode panel stays disabled until the header is saved.
		/// </summary>
		private void vButtonEntModif_Click(object sender, EventArgs e)
		{
			vPanelEnteteFields.Enabled = true;
			vButtonEntSave.Enabled = true;
			vPanelSaisieCB.Enabled = false;
		}

		private void vButtonEntSave_Click(object sender, EventArgs e)
		{
			// All three checks run, so every invalid field gets its own hotspot.
			bool noErreur = true;
			if (schemaTextBoxLib.Text == "")
			{
				new VCtrlHotSpot(schemaTextBoxLib, LoadPack.Translate("Veuillez saisir le libellé."), VCtrlHotSpot.LocationType.Left_CENTER, 5000, true);
				noErreur = false;
			}
			// Years below 1800 are rejected.
			if (avDate.Date.Year < 1800)
			{
				new VCtrlHotSpot(avDate, LoadPack.Translate("Veuillez saisir une date entre 1800 et 9999"), VCtrlHotSpot.LocationType.Left_CENTER, 5000, true);
				noErreur = false;
			}
			if (!AvRechFileMagasin.CheckMustExist(true))
				noErreur = false;

			if (noErreur)
			{
				vPanelEnteteFields.Enabled = false;
				vButtonEntSave.Enabled = false;
				ModifEntete();
			}
		}
		private void ModifEntete()
		{
			// The fields are copied back into _DatasInv before the update instruction is built
			// from it.
			_DatasInv.Date = avDate.Date;
			_DatasInv.No_Magasin = AvRechFileMagasin.Choix;
			_DatasInv.Libelle = schemaTextBoxLib.Text;
			_DatasInv.No_Inventaire = AvRechFileInv.Choix;
			vPanelSaisieCB.Enabled = true;
			controlCodeBarres.Focus();
			Instruction instruction = _DatasInv.GetInstructionUpdate();
			SGBDM.SendToReplicateur(this, LoadPack.Translate("Mise à jour de l'entête"), new SGBDM.SendToReplicateurEndOperationHandler(WritingResult),
				JobTypes.Inventaire, instruction);
		}

		/// <summary>
		/// Does nothing while the header has no reference. Otherwise it starts a background job
		/// owned by the owner of this form's owner.
		/// </summary>
		private void AskMaJInventaire()
		{
			if (_DatasInv.Reference != "")
			{
				Traitment importNiveau = new Traitment();
				importNiveau.TraitmentProc += new Traitment.TraitmentEventHandler(updateEntete_TraitmentProc);
				importNiveau.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(updateEntete_TraitmentComplete);
				importNiveau.BeginExecute(FindForm().Owner.Owner);
			}
		}

		private void updateEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			// Sets "maj" to 0 on the entinvbar row of this header.
			SGBDM.SendToReplicateur(Source, new InstUpdateNoInterne("entinvbar",
				new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("maj", 0) }, _DatasInv.Reference));
		}
		private void updateEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			// Only on success, and only when a list to refresh was supplied, the list is reloaded
			// and an update is requested for this inventory.
			if (Error == null)
				if (_DatasInv.ToRefresh != null)
				{
					_DatasInv.ToRefresh.browseInv.GeneListe();
					_DatasInv.ToRefresh.AskForMAJ(ListeSaisie.ListeSaisieType.Inventaire, _DatasInv.Reference, null);
				}
		}
		private void vButtonFermer_Click(object sender, EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Runs on every close, whether from the close button, Escape through CancelButton, or the
		/// window frame.
		/// </summary>
		private void SaisieInventaire_FormClosing(object sender, FormClosingEventArgs e)
		{
			AskMaJInventaire();
		}
		#endregion
	}
}
