/*
 * Lets the user scan barcodes into a transfer between an issuing and a receiving store, lists the
 * codes already recorded for the transfer header, and compares them with the selected movement
 * slips on a second tab. The constructor filters the transfer types by the user's rights and
 * copies the header values from DatasTra. A finished barcode search goes through CheckDatas and
 * RecordCB to the replicator, and ApresSauvegardeCB stores the returned header number, refreshes
 * the list and resets the entry fields. Closing is done in two passes: FormClosing cancels the
 * first close and runs AskMaJTransfert, whose every path ends in fermeture, which clears
 * testfermeture and closes again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using ObnoTor;
using Browse;
using VegaControl;
using VegaControl.Templates;
using RepClient;
using DalvaFen;
using LoadResources;
using DesignProgress;
using LienSGBDM;
using piu_GestionStock.Metier.Mouvement;
using piu_GestionStock;
using LectureCodeBarres;
using TemplateObjet;
using Listes;
using Listes.DeriveTable;
using RepGestionBase;
using GestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Replication.Script;
using IOLicence;
using IOLicence.Protection;
using RepGestionSQL;
using static piu_GestionStock.QueVeuxTu;
using Parametre;

namespace SaisieCodeBarres.Transfert
{
	public partial class SaisieTransfert : VForm
	{
		/// <summary>
		/// Hot spots shown on both store fields when they hold the same store; CheckDatas always
		/// sets the pair together, and TestMags closes them once the two choices differ.
		/// </summary>
		private VCtrlHotSpot _ErrorEmet;
		private VCtrlHotSpot _ErrorRec;

		/// <summary>
		/// ApresSauvegardeCB calls Valide on this header object whenever the reference is
		/// non-empty, so it is expected to be set before the first save completes.
		/// </summary>
		public void SetEntete(EnteteTra EnteteTra)
		{
			_EnteteTra = EnteteTra;
		}

		private EnteteTra _EnteteTra;
		/// <summary>
		/// Comparison model between the slips and the scanned codes; releadControl rebuilds it,
		/// RecordCB adds to it, and it is pushed to compare1 after each change.
		/// </summary>
		private CompareX _CompareX = new CompareX();
		/// <summary>
		/// Reference stays "" until the server returns the header number from the first save; most
		/// branches below test it against "".
		/// </summary>
		private DatasTra _DatasTra = new DatasTra();

		/// <summary>
		/// Empty means the next recording adds a new line; the modification handler fills it with
		/// the browse row's reference so that RecordCB updates that row instead.
		/// </summary>
		private string _RefCodeBarres = "";
		/// <summary>
		/// Forces recording at the end of a search even when automatic quantity is off; CheckDatas
		/// and the search-end handler both clear it.
		/// </summary>
		private bool _Valide;
		/// <summary>
		/// While true, FormClosing cancels the close and runs AskMaJTransfert; fermeture clears it
		/// so its own Close goes through.
		/// </summary>
		private bool testfermeture = true;

		/// <summary>
		/// Without a reference, the list is filtered on header '0'; otherwise single quotes in the
		/// reference are doubled before it is placed in the filter, so a reference of 12 gives
		/// no_enttrabar = '12'.
		/// </summary>
		public SaisieTransfert(DatasTra datas)
		{
			InitializeComponent();

			_DatasTra = datas;

			// The enumeration is named as "Type, Assembly", where '+' marks a type nested in
			// MetierMvt.
			vComboBoxTypeTra.Enumeration = "piu_GestionStock.Metier.Mouvement.MetierMvt+TypeUniversalMvt, piu-GestionStock";
			Rights curRight = LienSGBDM.SGBDM.Replicateur.CurrentRights;
			List<MetierMvt.TypeUniversalMvt> typeTraEnable = new List<MetierMvt.TypeUniversalMvt>();
			// Each right pack unlocks its pair of transfer types; the declassement pack adds a
			// third, indirect type. The combo is filtered to the collected list.
			if (curRight.ContainsAtLeastOne(CSTRights.PackChoixTypeTransfertClassiqueClassique))
			{
				typeTraEnable.Add(MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinClassique);
				typeTraEnable.Add(MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsClassique);
			}
			if (curRight.ContainsAtLeastOne(CSTRights.PackChoixTypeTransfertClassiqueChaussette))
			{
				typeTraEnable.Add(MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinChaussette);
				typeTraEnable.Add(MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsChaussette);
			}
			if (curRight.ContainsAtLeastOne(CSTRights.PackChoixTypeTransfertClassiqueDeclassement))
			{
				typeTraEnable.Add(MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinDeclassement);
				typeTraEnable.Add(MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsDeclassement);
				typeTraEnable.Add(MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsIndirect);
			}
			if (curRight.ContainsAtLeastOne(CSTRights.PackChoixTypeTransfertClassiqueMode))
			{
				typeTraEnable.Add(MetierMvt.TypeUniversalMvt.TransfertMagasinEntreDepositMagasin);
				typeTraEnable.Add(MetierMvt.TypeUniversalMvt.TransfertServiceEntreDepositMagasin);
			}
			vComboBoxTypeTra.Filter(typeTraEnable.ToArray());
			RefreshEntete();

			if (_DatasTra.Reference == "")
				browseCb.SqlAddWhere = "no_enttrabar = '0'";
			else
			{
				browseCb.SqlAddWhere = string.Format("no_enttrabar = '{0}' AND ({1} OR c.type IS NULL)  AND t.quarantaine = 0", (datas.Reference ?? "").Replace("'", "''"),
					ConditionCode.RetourWhereArticle("c"));
			}


			//*************** format
			AutoFormat.ForceFormat(bColMagE, FormatHeaderType.CodeLib, "emag");
			// The aliases given to ForceFormat ("emag", "rmag", "mod", "crit", "c1" to "c4", ...)
			// must match the table aliases of the browse SQL, as the designer's ChampSQL values
			// do.
			bColMagE.Text = LoadPack.Translate("Magasins émetteurs");

			AutoFormat.ForceFormat(bColMagR, FormatHeaderType.CodeLib, "rmag");
			bColMagR.Text = LoadPack.Translate("Magasins récepteurs");

			AutoFormat.ForceFormat(bColCodeModele, FormatHeaderType.CodeModele, new string[] { "mod", "n1", "n2", "n3", "n4" });
			AutoFormat.ForceFormat(bCodeRef, FormatHeaderType.CodeType, new string[] { "mod", "crit" });
			AutoFormat.ForceFormat(bColLibModele, FormatHeaderType.Libelle, new string[] { "mod" });
			AutoFormat.ForceFormat(bColLibCritere, FormatHeaderType.Description, new string[] { "crit" });
			AutoFormat.ForceFormat(bColRFS, FormatHeaderType.SousFamille, new string[] { "rfs" });
			AutoFormat.ForceFormat(bColMarque, FormatHeaderType.Marque, new string[] { "marq" });
			AutoFormat.ForceFormat(bColCat1, FormatHeaderType.IntituleCategorie1, new string[] { "c1" });
			AutoFormat.ForceFormat(bColCat2, FormatHeaderType.IntituleCategorie2, new string[] { "c2" });
			AutoFormat.ForceFormat(bColCat3, FormatHeaderType.IntituleCategorie3, new string[] { "c3" });
			AutoFormat.ForceFormat(bColCat4, FormatHeaderType.IntituleCategorie4, new string[] { "c4" });

			compare1.vCheckPrec.Enabled = false;

		}

		/// <summary>
		/// Only CommandOk passes; any other answer code is raised as a RepException that carries
		/// the message, so a failed save surfaces from the replicator callback.
		/// </summary>
		private void WritingResult(RepMessage Message)
		{
			switch (Message.AnswerCode)
			{
				case EnumMessageCode.CommandOk:
					{

						break;
					}
				default:
					{
						throw new RepException(Message);
					}
			}

		}

		/// <summary>
		/// An empty collection number resets the collection search instead of assigning an empty
		/// choice. BonMagasin then sets which store fields are editable.
		/// </summary>
		private void RefreshEntete()
		{
			vComboBoxTypeTra.SelectedItem = _DatasTra.Type;
			vComboBoxTypeTra.Invalidate();
			avDate.Date = _DatasTra.Date;
			if (_DatasTra.No_Collection == "")
				AvRechFileCollection.ResetObject();
			else
				AvRechFileCollection.Choix = _DatasTra.No_Collection;
			schemaTextBoxLib.Text = _DatasTra.Libelle;
			schemaNumUpDownCoef.Value = _DatasTra.Coeff;

			BonMagasin();
		}

		/// <summary>
		/// Without the all-stores right, the type decides which side is locked: for classic,
		/// chaussette and deposit types the receiver is disabled and forced to the current
		/// service's store; for declassement and indirect types the issuer is. ForceValue false
		/// keeps the store already set.
		/// </summary>
		private void BonMagasin(bool ForceValue = true)
		{
			var testDroit = LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.PackChoixTypeTransfertTousMagasins);
			if (!testDroit)
			{
				var flag = (MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem;
				switch (flag)
				{
					case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinClassique:
					case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinChaussette:
					case MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsClassique:
					case MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsChaussette:
					case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreDepositMagasin:
					case MetierMvt.TypeUniversalMvt.TransfertServiceEntreDepositMagasin:
						{
							avRechFileMagEme.Enabled = true;
							avRechFileMagRec.Enabled = false;
							avRechFileMagEme.Focus();
							if (ForceValue)
								avRechFileMagRec.SetNoMagasinForceActif(LienSGBDM.SGBDM.Replicateur.CurrentService.NoMagasin, false);
							break;
						}
					case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinDeclassement:
					case MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsDeclassement:
					case MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsIndirect:
						{
							avRechFileMagEme.Enabled = false;
							avRechFileMagRec.Enabled = true;
							avRechFileMagRec.Focus();
							if (ForceValue)
								avRechFileMagEme.SetNoMagasinForceActif(LienSGBDM.SGBDM.Replicateur.CurrentService.NoMagasin, false);
							break;
						}
					default:
						{
							avRechFileMagEme.Focus();
							avRechFileMagEme.Enabled = true;
							avRechFileMagRec.Enabled = true;
							break;
						}
				}
			}
			else
				avRechFileMagEme.Focus();

		}

		/// <summary>
		/// Checked forces the quantity to 1 and locks it; unchecked lets the user type it, and the
		/// quantity's Validated handler then starts the recording.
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
		/// Any selection change drops the modification target, so the next scan adds a line rather
		/// than updating one.
		/// </summary>
		private void browseCb_SelectedIndexChanged(object sender, EventArgs e)
		{
			_RefCodeBarres = "";
			ReInitCBFields();
		}

		/// <summary>
		/// Custom data 0 and 1 are the extra select columns t.no_magasinlien and t.no_magasin, used
		/// here as issuer and receiver; LoadAncien reads them in the same crossed order. Setting
		/// _RefCodeBarres makes the next RecordCB update this row.
		/// </summary>
		private void browseCb_EventModification(object sender, BrowseEventDataArgs e)
		{
			// select
			BListViewItem blvi = browseCb.Items[browseCb.Selected];
			controlCodeBarres.Text = blvi.data[0].donnee.ToString();
			schemaNumSaisieQte.Value = Convert.ToInt32(blvi.data[1].donnee);
			avRechFileMagEme.SetNoMagasinForceActif(Convert.ToString(browseCb.GetCustomData(0)), false);
			avRechFileMagRec.SetNoMagasinForceActif(Convert.ToString(browseCb.GetCustomData(1)), false);
			_RefCodeBarres = Convert.ToString(browseCb.ChampDeReference);
		}

		/// <summary>
		/// Each selected internal number is matched against the hidden value just after the visible
		/// columns, and the value one slot further is taken as noEnt; with 15 columns these are
		/// data[15] and data[16]. If no row matches, noEnt stays "". All deletes go out in one job.
		/// </summary>
		private void browseCb_EventSuppression(object sender, BrowseEventDataArgs e)
		{
			// supprimer
			Instructions instructions = new Instructions();
			foreach (string bListViewItem in browseCb.GetSelectedNoInterne())
			{
				string noEnt = "";

				for(int i=0; i< browseCb.Items.Count;i++)
				{
					if(browseCb.Items[i].data[browseCb.Columns.Count].donnee.ToString() == bListViewItem)
					{
						noEnt = Convert.ToString(browseCb.Items[i].data[browseCb.Columns.Count+1].donnee);
						break;
					}
				}

				Instruction magE = GestionBase.Delete.TraCode(bListViewItem, noEnt);

				instructions.Add(magE);
			}
			// send
			LienSGBDM.SGBDM.SendToReplicateur(this, LoadPack.Translate("Suppression de codes barres"), ApresSauvegardeCB, JobTypes.Program, instructions);
		}

		/// <summary>
		/// For article returns that meet any listed condition, the field gets the returned code
		/// without leading zeros and spaces, so "000123 " becomes "123". Recording happens only
		/// with automatic quantity or after the quantity was validated.
		/// </summary>
		private void controlCodeBarres_EvRechercheTerminee(object sender, EventArgsSelect e)
		{
			if (e.Parametre.TypeInformation == TypeInformation.RetArticle)
			{
				var retartic = (RetourArticle)e.Parametre;
				if ((int)retartic.Action == 1024
					|| retartic.TypeCode == TTypeDeCode.Interne
					|| Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.Partiel
					|| Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.Partiel
					|| Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.PrologBase)
					controlCodeBarres.Text = retartic.Code.TrimStart('0').Trim();
			}
			if (vCheckBoxQteAuto.Checked || _Valide)
			{
				if (CheckDatas())
					RecordCB();
			}
			_Valide = false;
		}

		/// <summary>
		/// _Valide is set after CheckDatas, which clears it; the new search then ends in
		/// controlCodeBarres_EvRechercheTerminee, which records the code.
		/// </summary>
		private void schemaNumSaisieQte_Validated(object sender, EventArgs e)
		{
			if (CheckDatas())
			{
				_Valide = true;
				controlCodeBarres.RechercheParCode(controlCodeBarres.Text);
			}
		}

		/// <summary>
		/// An empty code fails without marking any field. All other checks run without stopping
		/// early so every faulty field gets its hot spot: a manual quantity must lie between 1 and
		/// 1,000,000, the stores must differ and both must exist.
		/// </summary>
		private bool CheckDatas()
		{
			bool flag = true;
			if (controlCodeBarres.Text.Trim().Length > 0)
			{
				if (!vCheckBoxQteAuto.Checked)
				{
					if (schemaNumSaisieQte.Value < 1 || schemaNumSaisieQte.Value > 1000000)
					{
						new VCtrlHotSpot(schemaNumSaisieQte, (int)EnumMessageCode.ValeurIncorrecte);
						flag = false;
					}
				}
				if (avRechFileMagEme.Choix == avRechFileMagRec.Choix)
				{
					_ErrorEmet = new VCtrlHotSpot(avRechFileMagEme, (int)EnumMessageCode.MagEquiv);
					_ErrorRec = new VCtrlHotSpot(avRechFileMagRec, (int)EnumMessageCode.MagEquiv);
					flag = false;
				}
				if (!avRechFileMagEme.CheckMustExist(true))
					flag = false;
				if (!avRechFileMagRec.CheckMustExist(true))
					flag = false;
			}
			else
				flag = false;
			_Valide = false;
			return flag;
		}

		private void avRechFileMagEme_DataValidated(object sender, EventArgs e)
		{
			TestMags();
		}

		private void avRechFileMagRec_DataValidated(object sender, EventArgs e)
		{
			TestMags();
		}

		/// <summary>
		/// Only acts once both hot spots exist, that is after CheckDatas found equal stores.
		/// </summary>
		private void TestMags()
		{
			if (_ErrorRec != null && _ErrorEmet != null)
			{
				if (avRechFileMagEme.Choix != avRechFileMagRec.Choix)
				{
					_ErrorEmet.Close();
					_ErrorRec.Close();
				}
			}
		}

		/// <summary>
		/// Three cases: no row target and no header lets DatasTra build the add instruction; no row
		/// target with a header adds a line to that header; a row target updates that line.
		/// </summary>
		private void RecordCB()
		{
			// creation de l'instruction
			// recup des valeurs
			string code = controlCodeBarres.Text;
			Instruction instruction;
			if (_RefCodeBarres == "")
			{
				if (_DatasTra.Reference == "")
				{
					instruction = _DatasTra.GetInstructionAdd(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), avRechFileMagEme.Choix, avRechFileMagRec.Choix);
				}
				else
				{
					instruction = MetierMvt.TraCode(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), avRechFileMagEme.Choix, avRechFileMagRec.Choix, _DatasTra.Reference);
				}
				// Only additions reach the comparison, with leading zeros stripped ("00456"
				// becomes 456) and before the server answers; updates show there only after
				// releadControl rebuilds the model.
				LienSGBDM.SGBDM.Action(FindForm(), logger => _CompareX.AddCodeBarre(logger, code.Trim().TrimStart('0'), Convert.ToInt32(schemaNumSaisieQte.Value)), p => compare1.CompareX = _CompareX);
			}
			else
			{
				instruction = MetierMvt.TraCode(controlCodeBarres.Text, Convert.ToInt32(schemaNumSaisieQte.Value), avRechFileMagEme.Choix, avRechFileMagRec.Choix, _DatasTra.Reference, _RefCodeBarres);
			}

			// envoi au replicateur
			LienSGBDM.SGBDM.SendToReplicateur(this, LoadPack.Translate("Ajout du code barres à la réception"), ApresSauvegardeCB, JobTypes.Program, instruction);

		}

		/// <summary>
		/// The server's reply is read from StrErr. On the first save the returned enttrabar number
		/// becomes the reference, so later saves and the list filter attach to that header.
		/// </summary>
		private void ApresSauvegardeCB(RepMessage Message)
		{
			// callback du serveur
			switch (Message.AnswerCode)
			{
				case EnumMessageCode.CommandOk:
					{
						// lecture du retour du serveur
						NoReturns retour = SerializableXml<NoReturns>.LoadFromXML(Message.StrErr);

						// affectation du no interne (utilisé sur la saisie depuis l'en tête)
						if (_DatasTra.Reference == "" && retour.ListReturn.Count > 0)
						{
							_DatasTra.Reference = retour.ReturnNo_Interne("enttrabar");
						}

						// rafraichissement de la liste des codes
						browseCb.SqlAddWhere = string.Format("no_enttrabar = '{0}' AND ({1} OR c.type IS NULL) AND t.quarantaine = 0", (_DatasTra.Reference ?? "").Replace("'", "''"),
							ConditionCode.RetourWhereArticle("c"));

						browseCb.ActiveFocus = false;
						// The row just saved is selected when the list is regenerated.
						browseCb.SelectReference = retour.ReturnNo_Interne("tracode");
						browseCb.GeneListe();


						if (_DatasTra.Reference != "")
						{
							_EnteteTra.Valide(_DatasTra.Reference);
						}
						
						// Entry is reset for the next scan: no modification target, empty code,
						// quantity 1.
						_RefCodeBarres = "";


						controlCodeBarres.Text = "";
						controlCodeBarres.Focus();

						schemaNumSaisieQte.Value = 1;

						break;
					}
				default:
					{
						WritingResult(Message);
						break;
					}
			}
		}

		/// <summary>
		/// Store fields are left as they are, so consecutive scans keep the same pair.
		/// </summary>
		private void ReInitCBFields()
		{
			controlCodeBarres.Text = "";
			schemaNumSaisieQte.Value = 1;
		}

		/// <summary>
		/// Without a reference the form closes at once. Otherwise a background job resets the
		/// header's maj field to 0, then either refreshes the calling list and asks it for the
		/// update, or asks the user (No by default). Every branch, including an error, ends in
		/// fermeture. The form must have an owner that itself has an owner.
		/// </summary>
		private void AskMaJTransfert()
		{
			if (_DatasTra.Reference != "")
			{
				Form owner = this.FindForm().Owner.Owner;
				Traitment treatment = new Traitment();
				treatment.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(delegate (Traitment Source, ProgressStats Stats)
				{
					// mis a jour du no_interne 0 sur le browse si pas encore d'entete à cause des droits...
					LienSGBDM.SGBDM.SendToReplicateur(Source, new InstUpdateNoInterne("enttrabar", new Field("maj", 0), _DatasTra.Reference));
				});
				treatment.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
				{
					if (Error == null)
					{
						if (_DatasTra.ToRefresh != null)
						{
							_DatasTra.ToRefresh.browseTra.GeneListe();
							_DatasTra.ToRefresh.listTransfert1.BrowseTra.GeneListe();
							_DatasTra.ToRefresh.AskForMAJ(ListeSaisie.ListeSaisieType.Transfert, _DatasTra.Reference, delegate (Traitment Source2, Exception Error2, ref bool ExceptionHandled2)
							{
								fermeture();
							});

						}
						else // pas de rafraichissement, on pose une question...
						{
							if (MessageBox.Show("Voulez-vous mettre à jour maintenant en temps réel ?", "MAJ ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
							{
								fermeture();
							}
							else
							{
								List<string> _notraList = new List<string>();
								_notraList.Add(_DatasTra.Reference);
								bool majStock = true;
								// Stock is not updated for the service-to-deposit type.
								if (_DatasTra.Type == MetierMvt.TypeUniversalMvt.TransfertServiceEntreDepositMagasin)
									majStock = false;
								ListeSaisie.MajTransfert(owner, null, _notraList, false, true, majStock, false, delegate (Traitment Source2, Exception Error2, ref bool ExceptionHandled2)
								{
									fermeture();

								});
							}
						}
					}
					else
					{
						fermeture();
					}
				};
				treatment.BeginExecute(owner);
			}
			else
				fermeture();

		}

		/// <summary>
		/// The flag is cleared before Close so FormClosing lets it through instead of starting
		/// AskMaJTransfert again.
		/// </summary>
		private void fermeture()
		{
			testfermeture = false;
			Close();
		}

		private void vButtonFermer_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The first close is always cancelled; the real close comes from fermeture once the update
		/// step ends.
		/// </summary>
		private void SaisieTransfert_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (testfermeture)
			{
				AskMaJTransfert();
				e.Cancel = true;
			}
		}

		/// <summary>
		/// For the two deposit types, the stores are read from the selected slips in a background
		/// job and the method returns before the generic path. Other types generate the list and,
		/// without the ChoixMagasin right, lock the issuer to the token's store.
		/// </summary>
		private void SaisieTransfert_Load(object sender, EventArgs e)
		{
			switch (_DatasTra.Type)
			{
				case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreDepositMagasin:
				case MetierMvt.TypeUniversalMvt.TransfertServiceEntreDepositMagasin:
					{
						List<string> magE = new List<string>();
						List<string> magR = new List<string>();

						Traitment treatment = new Traitment();
						treatment.TraitmentProc += delegate (Traitment Source, ProgressStats Stats)
						{
							StringBuilder bsql = new StringBuilder();
							bsql.Append("SELECT ");
							// The column order is swapped so that the issuer is no_magasin for
							// store-to-deposit and no_magasinlien for service-to-deposit.
							switch (_DatasTra.Type)
							{
								case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreDepositMagasin:
									bsql.Append("mm.no_magasin, mm.no_magasinlien ");
									break;
								case MetierMvt.TypeUniversalMvt.TransfertServiceEntreDepositMagasin:
									bsql.Append("mm.no_magasinlien, mm.no_magasin ");
									break;
							}

							bsql.Append("FROM mvtmagasin AS mm ");
							bsql.AppendFormat("WHERE mm.no_mvtmagasin IN({0})", StringSQL.GenerationIN(_DatasTra._NoMvtMagasinSelected));

							SQLDirectReader reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, bsql.ToString());
							reader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
							{
								while (SqlDataResult.DataReader.Read())
								{
									Reader.CancelCheck();
									magE.Add(SqlDataResult.DataReader.GetString(0));
									magR.Add(SqlDataResult.DataReader.GetString(1));
								}
							};
							reader.Execute(Source);
						};
						treatment.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
						{
							if (Error == null)
							{
								// The first slip's stores are used for both fields.
								avRechFileMagEme.SetNoMagasinForceActif(magE[0], false);
								avRechFileMagRec.SetNoMagasinForceActif(magR[0], false);
								avRechFileMagEme.SetNoMagasin(magE[0], false);
								avRechFileMagRec.SetNoMagasin(magR[0], false);


								browseCb.ActiveFocus = false;
								browseCb.GeneListe();

								if (magE.Count <= 1)
								{
									// Alt+B is the mnemonic of the "Code &barres" label, which
									// moves focus to the next control in tab order, the barcode
									// field. With several slips, BonMagasin(false) sets enabling
									// without forcing the current store.
									SendKeys.Send("%b");
								}
								else
									BonMagasin(false);

								LoadAncien();
							}
						};
						treatment.BeginExecute(this);
						return;
					}
			}

			browseCb.ActiveFocus = false;
			browseCb.GeneListe();
			if (!LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.ChoixMagasin))
			{
				avRechFileMagEme.SetNoMagasinForceActif(LienSGBDM.SGBDM.Replicateur.CurrentToken.NoMagasin, false);
			}
			LoadAncien();
		}

		/// <summary>
		/// Presets both stores from the header's latest line (highest no_tracode) so that resumed
		/// entry goes on with the same pair. If the header has no line yet, both values stay 0 and
		/// "0" is passed.
		/// </summary>
		private void LoadAncien()
		{
			if (_DatasTra.Reference == "") return;

			long no_emt = 0;
			long no_recept = 0;

			LienSGBDM.SGBDM.Action(FindForm(),
				c => c.SQLReader($@"SELECT no_magasin, no_magasinlien from tracode where no_tracode = (select max(no_tracode) FROM tracode WHERE no_enttrabar = {Convert.ToInt64(_DatasTra.Reference)})",
				data =>
				{
					no_emt = data.DataReader.GetInt64(1);
					no_recept = data.DataReader.GetInt64(0);
				}), _ =>
				{
					avRechFileMagEme.SetNoMagasin(no_emt.ToString(), false);
					avRechFileMagRec.SetNoMagasin(no_recept.ToString(), false);
				});
		}
		
		private void SaisieTransfert_Shown(object sender, EventArgs e)
		{
			releadControl();
		}

		/// <summary>
		/// A new model is built on each call. Only when slips are selected are they loaded, plus
		/// the header's recorded codes if it exists; otherwise compare1 receives an empty model.
		/// </summary>
		private void releadControl()
		{
			_CompareX = new CompareX();
			LienSGBDM.SGBDM.Action(this.FindForm(),
			   logger =>
			   {
				   if (this._DatasTra._NoMvtMagasinSelected.Count > 0)
				   {
					   List<Int64> listnobon = new List<long>();
					   foreach (string i in this._DatasTra._NoMvtMagasinSelected)
						   listnobon.Add(Convert.ToInt64(i));
					   _CompareX.LoadBonsMvt(logger, listnobon);
					   if (_DatasTra.Reference != "")
					   {
						   _CompareX.AddCodeBarresTra(logger, Convert.ToInt64(_DatasTra.Reference));
					   }
				   }
			   },
			   p =>
			   {
				   compare1.CompareX = _CompareX;
			   });
		}

		private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The comparison is rebuilt each time its tab is shown, so updates and deletions made
			// since then appear.
			if (vTabControl1.SelectedTab == vTabControl)
			{
				releadControl();
			}
		}

		/// <summary>
		/// Same enabling rules as BonMagasin, but without moving focus or forcing a store; with the
		/// all-stores right both fields stay editable.
		/// </summary>
		private void vComboBoxTypeTra_SelectedIndexChanged(object sender, EventArgs e)
		{
			var testDroit = LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(CSTRights.PackChoixTypeTransfertTousMagasins);
			if (testDroit)
			{
				avRechFileMagEme.Enabled = true;
				avRechFileMagRec.Enabled = true;
				return;
			}
			
			var flag = (MetierMvt.TypeUniversalMvt)vComboBoxTypeTra.SelectedItem;
			switch (flag)
			{
				case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinClassique:
				case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinChaussette:
				case MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsClassique:
				case MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsChaussette:
				case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreDepositMagasin:
				case MetierMvt.TypeUniversalMvt.TransfertServiceEntreDepositMagasin:
					{
						avRechFileMagEme.Enabled = true;
						avRechFileMagRec.Enabled = false;
						break;
					}
				case MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinDeclassement:
				case MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsDeclassement:
				case MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsIndirect:
					{
						avRechFileMagEme.Enabled = false;
						avRechFileMagRec.Enabled = true;
						break;
					}
				default:
					{
						avRechFileMagEme.Enabled = true;
						avRechFileMagRec.Enabled = true;
						break;
					}
			}
		}
	}
}
