/*
 * Creates or edits one customer order held in a MetierCdeClient, whose type is Reservation, Devis
 * or Commande, and shows its lines in the browseReservation1 grid. A caller may first pass a
 * store, a member and a date through SetBrowseContext. EnCreation then builds an empty order from
 * them, while LoadingData and DataLoaded load an existing one and lock every entry control. Lines
 * come from the code search box or the article help window, and quantity, price and planned date
 * are edited in the grid. _Enregistrement checks the order, saves it inside SGBDM.Action, closes
 * the form and passes the results to the owning ListeReservation if there is one. Every handler
 * reads and writes the single shared _MetierCdeClient.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using AvSaisie;
using AvSaisie.Lieur;
using AvTextBox;
using Browse;
using DesignProgress;
using GestionBase;
using logger;
using Listes;
using LoadResources;
using LectureCodeBarres;
using LienSGBDM;
using LienSGBDM.UIs;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using VegaControl.Templates;
using evroBex.CdeClient;
using static piu_GestionStock.QueVeuxTu;
using static piu_ChangePrices.ParamVente;
using piu_GestionStock;
using VegaControl;
using TemplateObjet.SystemCaches;
using TemplateObjet.ParamsControl;
using TemplateObjet.API;
using RepMetier;
using TemplateObjet;
using TemplateRecord;
using Listes.Headers;
using ObnoTor;
using AvForm.VirtualForms;
using evroBex;
using RepGestionBase.Replication;

namespace GestionVteBis.Reservation
{
	/// <summary>
	/// The BrowseForm overrides below fill in the base form's creation, loading, context and delete
	/// hooks.
	/// </summary>
	public class ModifReservation : BrowseForm
	{
		private IContainer components = null;

		private AvDateNull avDateNull1;

		private VLabel vLabel1;

		private AvRechFile avClient;

		private VLabel vLabel3;

		private VLabel vLabel4;

		private VTextBox vInfo;

		private BrowseReservation browseReservation1;

		/// <summary>
		/// Store number as text. Empty means no context supplied it, and EnCreation then takes the
		/// current service's store. It must hold digits, because EnCreation passes it to
		/// Convert.ToInt64.
		/// </summary>
		private string _No_Nagasin = "";

		/// <summary>
		/// Member number from the context; when it is not empty, EnCreation locks the client field
		/// on it.
		/// </summary>
		private string _No_Membre = "";

		/// <summary>
		/// Order date, which is the form's construction time unless SetBrowseContext replaces it.
		/// It is copied into the order on creation, in PasseNew and again on every save.
		/// </summary>
		private DateTime _Date_Cde = DateTime.Now;

		private VTabControl vTabControl1;

		private VTabPage vTabPage1;

		private VSeparator vSeparator1;

		private VLabel vLabel5;

		private ControlCode controlCode1;

		private GenericLieurFiche _GenericLieurFiche;

		/// <summary>
		/// Owning list form, set only by SetBrowseContext when a store is given. After a successful
		/// save it receives the new id, total, member and type and is force-closed.
		/// </summary>
		private ListeReservation _ListeReservation;

		private MetierCdeClient _MetierCdeClient;

		private VButtonTemplate vAnnuler;

		private VButtonTemplate vOk;

		private VCheckBox vRappel;

		private VLabel vLabel6;

		private AvRechFile avRechMagasin;

		/// <summary>
		/// Culture number format cloned once, then given a new currency symbol and digit count on
		/// each call of _AfficherPv.
		/// </summary>
		private NumberFormatInfo _Num;

		private VMenuItem _DevisBase;

		private VMenuItem _CdeClient;

		private VButton vAdd;

		private VButtonTemplate vSupprimer;

		private BColumnHeader bPv;

		private BColumnHeader bPvt;

		private VLabel vLabel2;

		private AvComboBoxEnum avTypeCde;

		/// <summary>
		/// Context menu opened under vAction; both of its items call PasseNew.
		/// </summary>
		private VContextMenu _Menu = new VContextMenu();

		private VButton vAction;

		private BColumnHeader bCodeRef;

		/// <summary>
		/// Marker placed on the grid when CheckData reports an inconsistent price. It is closed
		/// before each new save attempt and when the form closes.
		/// </summary>
		private VCtrlHotSpot _VCtrlHotSpot;

		private FileSchema fileCode;

		private BColumnHeader bCodeModele;

		private BColumnHeader bCat1;

		private BColumnHeader bCat2;

		private BColumnHeader bCat3;

		private BColumnHeader bCat4;

		private BColumnHeader bMarque;

		private BColumnHeader bRFS;

		private BColumnHeader bTaille;

		private BColumnHeader bQte;

		private BColumnHeader bDate;

		private BColumnHeader bCollection;

		public ModifReservation()
		{
			InitializeComponent();
			// These calls bind the descriptive columns to their display formats; the columns
			// themselves are created in InitializeComponent, which must run first.
			AutoFormat.ForceFormat(bCat1, FormatHeaderType.Modeles, new string[0]);
			AutoFormat.ForceFormat(bCat2, FormatHeaderType.Collections, new string[0]);
			AutoFormat.ForceFormat(bCat3, FormatHeaderType.Genre, new string[0]);
			AutoFormat.ForceFormat(bCat4, FormatHeaderType.Fournisseurs, new string[0]);
			AutoFormat.ForceFormat(bCodeModele, FormatHeaderType.CodeCritereModele, new string[0]);
			AutoFormat.ForceFormat(bCollection, FormatHeaderType.Saisons, new string[0]);
			AutoFormat.ForceFormat(bMarque, FormatHeaderType.Marques, new string[0]);
			AutoFormat.ForceFormat(bCodeRef, FormatHeaderType.CodeFournisseur, new string[0]);
			AutoFormat.ForceFormat(bRFS, FormatHeaderType.ReferencesFournisseurs, new string[0]);
			browseReservation1.ActiveFocus = false;
			_GenericLieurFiche = (GenericLieurFiche)new GenericLieurFicheR(browseReservation1);
			// Limits the type combo to the three order kinds this form handles.
			avTypeCde.Filter(new object[3]
			{
				MetierCdeClient.TypeCdeClient.Commande,
				MetierCdeClient.TypeCdeClient.Devis,
				MetierCdeClient.TypeCdeClient.Reservation
			});
			_DevisBase = new VMenuItem(LoadPack.Translate("Refaire un devis avec la même base"));
			_DevisBase.Click += delegate
			{
				PasseNew(MetierCdeClient.TypeCdeClient.Devis);
			};
			_CdeClient = new VMenuItem(LoadPack.Translate("Transformer le devis en commande client"));
			_CdeClient.Click += delegate
			{
				PasseNew(MetierCdeClient.TypeCdeClient.Commande);
			};
			_Menu.MenuItems.Add(_DevisBase);
			_Menu.MenuItems.Add(_CdeClient);
			// Replaces the Numeric casing set in InitializeComponent, so quantities are entered
			// and shown with metric conversion.
			bQte.FormatChamp = ColumnCasing.Metric;
			bQte.procStyle = ProcedureFormatage.PSaisieMetrique;
			AutoFormat.ForceFormat(bPv, FormatHeaderType.Monetaire, new string[1]
			{
				""
			});
			// Both price columns are drawn by _AfficherPv, which needs the amount and the currency
			// text in each cell.
			bPv.procStyle = _AfficherPv;
			AutoFormat.ForceFormat(bPvt, FormatHeaderType.Monetaire, new string[1]
			{
				""
			});
			bPvt.procStyle = _AfficherPv;
		}

		/// <summary>
		/// Formats a cell value as currency, where Reader[0] is the amount and Reader[1] the
		/// currency text. It uses the user's decimal count unless the amount has more places, and
		/// then switches to 4. With 2 decimals, 12.345 gives 1234.5, which is not whole, so 4
		/// digits are used; 12.30 gives 1230 and keeps 2. It returns an empty string when the
		/// currency is missing or the amount is null or zero.
		/// </summary>
		private string _AfficherPv(IParamsValues UserParams, IDonneeTransform IDonneeTransform, object[] Reader)
		{
			int decimales = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
			decimal montant = (Reader[0] == null || Reader[0] == DBNull.Value) ? 0m : Convert.ToDecimal(Reader[0]);
			decimal facteur = (decimal)Math.Pow(10.0, (double)decimales);
			if (montant * facteur != Math.Truncate(montant * facteur))
			{
				decimales = 4;
			}
			if (_Num == null)
			{
				_Num = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
			}
			if (Reader[1] == null || Reader[1] == DBNull.Value)
			{
				return "";
			}
			_Num.CurrencySymbol = FormatString.Style((string)Reader[1]).Trim();
			_Num.CurrencyDecimalDigits = decimales;
			if (Reader[0] != null && Reader[0] != DBNull.Value && Convert.ToDecimal(Reader[0]) != 0m)
			{
				return string.Format((IFormatProvider)_Num, "{0:c}", new object[1]
				{
					Reader[0]
				});
			}
			return "";
		}

		/// <summary>
		/// Called from the Action menu. After CloneNew it forces the new type and the form's date,
		/// then reopens every entry control. The type combo stays locked and vAction stays disabled
		/// so the new order cannot be converted again from here.
		/// </summary>
		public void PasseNew(MetierCdeClient.TypeCdeClient TypeClient)
		{
			_MetierCdeClient.CloneNew();
			_MetierCdeClient.TypeCommande = TypeClient;
			_MetierCdeClient.DateCde = _Date_Cde;
			this.Text = LoadPack.Translate("Création d'une réservation, d'un devis ou d'une commande clients");
			vRappel.Text = LoadPack.Translate("Rester en création");
			vLabel2.Text = LoadPack.StringFormat("à la date du : {0:d}", new object[1]
			{
				_MetierCdeClient.DateCde
			});
			avDateNull1.DateNext = _MetierCdeClient.DateValiditeAnnulation;
			avTypeCde.SelectedItem = _MetierCdeClient.TypeCommande;
			avTypeCde.Enabled = false;
			avClient.Enabled = true;
			avDateNull1.Enabled = true;
			avRechMagasin.Enabled = true;
			controlCode1.Enabled = true;
			vAdd.Enabled = true;
			vSupprimer.Enabled = true;
			vAction.Enabled = false;
			browseReservation1.SaisieBox = true;
		}

		/// <summary>
		/// Sets up a blank Reservation. A store that came from the context is locked, and otherwise
		/// the current service's store is used. Convert.ToInt64 throws a FormatException if the
		/// store text is not numeric.
		/// </summary>
		public override void EnCreation()
		{
			if (_No_Nagasin != "")
			{
				avRechMagasin.Enabled = false;
			}
			else
			{
				_No_Nagasin = SGBDM.Replicateur.CurrentService.NoMagasin;
			}
			this.Text = LoadPack.Translate("Création d'une réservation");
			vRappel.Text = LoadPack.Translate("Rester en création");
			_MetierCdeClient = new MetierCdeClient((long?)Convert.ToInt64(_No_Nagasin), MetierCdeClient.TypeCdeClient.Reservation, _Date_Cde);
			browseReservation1.Liste = new List<MetierCdeClient.SiDetCdeCli>();
			vLabel2.Text = LoadPack.StringFormat("à la date du : {0:d}", new object[1]
			{
				_MetierCdeClient.DateCde
			});
			if (_No_Membre != "")
			{
				avClient.Enabled = false;
			}
			avClient.Choix = _No_Membre;
			avRechMagasin.Choix = _No_Nagasin;
			vAction.Enabled = false;
		}

		/// <summary>
		/// Loads the saved order whose header number is the base form's _No_Interne; that text must
		/// parse as a long.
		/// </summary>
		protected override object LoadingData(Traitment ReadingTraitment)
		{
			_MetierCdeClient = MetierCdeClient.LoadFromCdeClient(new ContexteFrontEnd(ReadingTraitment), Convert.ToInt64(base._No_Interne));
			return _MetierCdeClient;
		}

		/// <summary>
		/// Shows the loaded order read-only by disabling every entry control and grid editing. Only
		/// a Devis leaves vAction as it was, so that its menu can copy or convert the quote.
		/// </summary>
		protected override void DataLoaded(object LoadedData, bool Clone = false, string NamePluginsAddons = "")
		{
			this.Text = LoadPack.Translate("Modification d'une réservation");
			vRappel.Text = LoadPack.Translate("Rester en modification");
			browseReservation1.Load(_MetierCdeClient, null);
			avClient.NextGenChoix = _MetierCdeClient.NoMembre;
			avRechMagasin.NextGenChoix = _MetierCdeClient.NoMagasin;
			avDateNull1.DateNext = _MetierCdeClient.DateValiditeAnnulation;
			vLabel2.Text = LoadPack.StringFormat("à la date du : {0:d}", new object[1]
			{
				_MetierCdeClient.DateCde
			});
			vInfo.Text = _MetierCdeClient.Texte;
			avTypeCde.SelectedItem = _MetierCdeClient.TypeCommande;
			avTypeCde.Enabled = false;
			avClient.Enabled = false;
			avDateNull1.Enabled = false;
			avRechMagasin.Enabled = false;
			controlCode1.Enabled = false;
			vAdd.Enabled = false;
			vSupprimer.Enabled = false;
			browseReservation1.SaisieBox = false;
			if (_MetierCdeClient.TypeCommande != MetierCdeClient.TypeCdeClient.Devis)
			{
				vAction.Enabled = false;
			}
		}

		private void vOk_Click(object sender, EventArgs e)
		{
			_Enregistrement();
		}

		/// <summary>
		/// Copies the header fields into the order and clears its profile, then runs CheckData. The
		/// callback turns each error kind into visible feedback, and a failed check returns without
		/// saving. The save itself, address included, runs in SGBDM.Action; the second delegate
		/// runs on success.
		/// </summary>
		private void _Enregistrement()
		{
			if (_VCtrlHotSpot != null)
			{
				_VCtrlHotSpot.Close();
				_VCtrlHotSpot = null;
			}
			_MetierCdeClient.Texte = vInfo.Text;
			_MetierCdeClient.DateCde = _Date_Cde;
			_MetierCdeClient.TypeCommande = (MetierCdeClient.TypeCdeClient)avTypeCde.SelectedItem;
			_MetierCdeClient.DateValiditeAnnulation = avDateNull1.DateNext;
			_MetierCdeClient.NoProfil = null;
			_MetierCdeClient.NoMembre = avClient.NextGenChoix;
			if (!_MetierCdeClient.CheckData(null, delegate(object sender, CMetier.CheckDataEventArgs e)
			{
				switch (e.Erreur)
				{
				case CMetier.ErreurType.ReferenceClient:
					avClient.CheckMustExist(bAlert: true);
					break;
				case CMetier.ErreurType.ReferenceMagasin:
					avRechMagasin.CheckMustExist(bAlert: true);
					break;
				case CMetier.ErreurType.TarifIncoherant:
					_VCtrlHotSpot = new VCtrlHotSpot(browseReservation1, 150994945);
					break;
				}
			}))
			{
				return;
			}
			SGBDM.Action(this.FindForm(), delegate(ContexteFrontEnd c)
			{
				_MetierCdeClient.AutoAdresseClient(c);
				_MetierCdeClient.Sauvegarde(c, true);
			}, delegate(Traitment t)
			{
				_EngOk = true;
				ModifReservation form = this;
				long? noSiEntCdeCli = _MetierCdeClient.NoSiEntCdeCli;
				// A null header number leaves _No_Interne null instead of an empty string.
				form._No_Interne = ((!noSiEntCdeCli.HasValue) ? null : noSiEntCdeCli.GetValueOrDefault().ToString());
				this.DialogResult = DialogResult.OK;
				this.Close();
				// This block reads TotalTtc.Value and NoMembre.Value, which throw
				// InvalidOperationException if either is null, so a saved order must carry both.
				if (_ListeReservation != null)
				{
					ListeReservation listeReservation = _ListeReservation;
					noSiEntCdeCli = _MetierCdeClient.NoSiEntCdeCli;
					listeReservation._No_Si_EntCdeCli = ((!noSiEntCdeCli.HasValue) ? null : noSiEntCdeCli.GetValueOrDefault().ToString());
					_ListeReservation._MontantTotal = _MetierCdeClient.TotalTtc.Value;
					long? noMembre = _MetierCdeClient.NoMembre;
					listeReservation._No_MembreRet = noMembre.Value.ToString();
					_ListeReservation._TypeCommande = _MetierCdeClient.TypeCommande;
					_ListeReservation.DialogResult = DialogResult.OK;
					_ListeReservation.CloseForce();
				}
			}, null);
		}

		private void vAnnuler_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// The hidden vRappel check box stores the "stay in creation/modification" flag that the
		/// base form reads and writes through these two overrides.
		/// </summary>
		public override void SetCanGetBack(bool Value)
		{
			vRappel.Checked = Value;
		}

		public override bool GetCanGetBack()
		{
			return vRappel.Checked;
		}

		/// <summary>
		/// e.Parametre carries the found article. Its model criterion and size become a new line
		/// inside SGBDM.Action. The success delegate reloads the grid on that line and clears the
		/// code box for the next scan. Exceptions that reach this method are logged, not shown.
		/// </summary>
		private void controlCode1_EvRechercheTerminee(object sender, EventArgsSelect e)
		{
			RetourArticle ra = (RetourArticle)e.Parametre;
			try
			{
				MetierCdeClient.SiDetCdeCli ligne = null;
				SGBDM.Action(this.FindForm(), delegate(ContexteFrontEnd c)
				{
					ligne = _MetierCdeClient.AddSiDetCdeCli(c, ra.No_CritMod.Value, ra.No_LibTaille.Value, null);
				}, delegate
				{
					browseReservation1.Load(_MetierCdeClient, ligne);
					controlCode1.Text = "";
					controlCode1.Focus();
				}, null);
			}
			catch (Exception ex)
			{
				ULog.AppLog.Error(ex);
			}
		}

		private void vSupprimer_Click(object sender, EventArgs e)
		{
			// Confirmation defaults to No. Each row keeps its business line in the extra data slot
			// at index Columns.Count, just past the last visible column. The line is cancelled
			// with Annulation, not removed from the list, and the grid is then reloaded.
			if (browseReservation1.SelectValide() && MessageBox.Show(this.FindForm(), LoadPack.Translate("Voulez-vous réellement supprimer cet enregistrement?"), LoadPack.Translate("Demande de confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				((MetierCdeClient.SiDetCdeCli)browseReservation1.Items[browseReservation1.Selected].data[((CollectionBase)browseReservation1.Columns).Count].donnee).Annulation((int?)null);
				browseReservation1.Load(_MetierCdeClient, null);
			}
		}

		/// <summary>
		/// Cells hold object[2] arrays of {value, display text}. A quantity or price edit updates
		/// the line, rewrites the row's total-price cell from the recomputed PVTTTC, and refreshes
		/// the total row.
		/// </summary>
		private void browseReservation1_ValideChampSaisie(object sender, EventArgsEdit e)
		{
			MetierCdeClient.SiDetCdeCli siDetCdeCli = (MetierCdeClient.SiDetCdeCli)browseReservation1.Items[browseReservation1.Selected].data[((CollectionBase)browseReservation1.Columns).Count].donnee;
			if (e.Column == bQte)
			{
				int quantite = Convert.ToInt32(((object[])e.ControlSaisie.Donnee)[0]);
				siDetCdeCli.Qte = quantite;
				browseReservation1.Items[browseReservation1.Selected].data[bPvt.Index].donnee = new object[2]
				{
					browseReservation1._RoundTruncate(siDetCdeCli.PVTTTC),
					""
				};
				// The display text converts the quantity from the sale size to the purchase size,
				// using the line's metric system.
				browseReservation1.Items[browseReservation1.Selected].data[e.Column.Index].donnee = new object[2]
				{
					quantite,
					ConvertionMetrique.AfficheQte(siDetCdeCli.SystemeMetrique, ConvertionMetrique.Convert((decimal)quantite, siDetCdeCli.TailleEnVente, siDetCdeCli.TailleEnAchat), siDetCdeCli.TailleEnAchat)
				};
				_TotalPV();
			}
			else if (e.Column == bPv)
			{
				decimal prix = Convert.ToDecimal(((object[])e.ControlSaisie.Donnee)[0]);
				siDetCdeCli.PVTTC = prix;
				browseReservation1.Items[browseReservation1.Selected].data[bPvt.Index].donnee = new object[2]
				{
					browseReservation1._RoundTruncate(siDetCdeCli.PVTTTC),
					""
				};
				browseReservation1.Items[browseReservation1.Selected].data[e.Column.Index].donnee = new object[2]
				{
					prix,
					""
				};
				_TotalPV();
			}
			else if (e.Column == bDate)
			{
				DateTime dateTime = (DateTime)e.ControlSaisie.Donnee;
				// DateTime.MinValue means the date was cleared, so the cell is emptied instead of
				// showing a date.
				if (dateTime == DateTime.MinValue)
				{
					siDetCdeCli.DatePre = DateTime.MinValue;
					browseReservation1.Items[browseReservation1.Selected].data[e.Column.Index].donnee = null;
				}
				else
				{
					try
					{
						siDetCdeCli.DatePre = dateTime;
						browseReservation1.Items[browseReservation1.Selected].data[e.Column.Index].donnee = siDetCdeCli.DatePre;
					}
					catch
					{
						// If the DatePre setter throws, the edit is rejected and the cell keeps
						// its old value.
						e.Valide = false;
					}
				}
			}
			browseReservation1.Invalidate();
		}

		/// <summary>
		/// Writes the order's remaining total and remaining quantity into the grid's total row,
		/// under a lock on the grid.
		/// </summary>
		private void _TotalPV()
		{
			lock (browseReservation1)
			{
				browseReservation1.donneeTotal.data[bPvt.Index].donnee = new object[2]
				{
					_MetierCdeClient.TotalReste,
					""
				};
				BListViewModule[] data = browseReservation1.donneeTotal.data;
				int indexQte = bQte.Index;
				data[indexQte].donnee = new object[2]
				{
					_MetierCdeClient.QteReste,
					_MetierCdeClient.QteReste.ToString()
				};
			}
		}

		private void browseReservation1_ApresConstructionListe(object sender, EventBrowseArgs e)
		{
			// Only an order not yet saved, with no header number, gets its delete button enabled,
			// and only while the grid has at least one row.
			if (!_MetierCdeClient.NoSiEntCdeCli.HasValue)
			{
				vSupprimer.Enabled = ((ArrayList)browseReservation1.Items).Count != 0;
			}
		}

		private void ModifReservation_Load(object sender, EventArgs e)
		{
			// Simulates Alt+C, the mnemonic of the "&Client" label, when the form loads.
			SendKeys.Send("%c");
		}

		private void vAdd_Click(object sender, EventArgs e)
		{
			// Opens article help for the chosen store and that store's currency, so a store must
			// be selected before this button is used.
			AideArticle aideArticle = new AideArticle(OptionVente.ListeDesMagasin, OptionVente.LigneCommande, OptionVente.LigneDateCommande, OptionVente.LigneVente, _Date_Cde, Parametre.CurrentUser.Params.SystemCache.Magasins.GetByNo(avRechMagasin.Choix, true).NoMonnaie.ToString(), avRechMagasin.Choix);
			aideArticle.ApresParentReactive += aideArticle_ApresParentReactive;
			aideArticle.ShowOwned(this.FindForm());
		}

		private void aideArticle_ApresParentReactive(object sender, EventArgs e)
		{
			// Only an OK result feeds the returned code, trimmed, to the code search box.
			if (((Form)(AideArticle)sender).DialogResult == DialogResult.OK)
			{
				string ret = ((AideArticle)sender).Ret.Trim();
				controlCode1.RechercheParCode(ret);
			}
		}

		/// <summary>
		/// Expects an object[] of {store, member, date}. It is applied only when the store is not
		/// empty, and then the owner is taken to be the ListeReservation that receives the save
		/// results.
		/// </summary>
		public override void SetBrowseContext(object Data)
		{
			if (!(Data is object[]))
			{
				return;
			}
			object[] array = (object[])Data;
			if ((string)array[0] != "")
			{
				_No_Nagasin = (string)array[0];
				_No_Membre = (string)array[1];
				_Date_Cde = (DateTime)array[2];
				avRechMagasin.Enabled = false;
				_ListeReservation = (ListeReservation)this.Owner;
			}
		}

		/// <summary>
		/// Deletion goes through the order header table, keyed by reference and quarantine.
		/// </summary>
		protected override Instruction InstructionDelete(string reference, string Quarantaine)
		{
			return Delete.Si_EntCdeCli(reference, Quarantaine);
		}

		private void vAction_Click(object sender, EventArgs e)
		{
			_Menu.Show(vAction, new Point(0, vAction.Height));
		}

		private void ModifReservation_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (_VCtrlHotSpot != null)
			{
				_VCtrlHotSpot.Close();
				_VCtrlHotSpot = null;
			}
		}

		/// <summary>
		/// Changing the store updates the order and reloads the grid so the lines are shown for the
		/// new store.
		/// </summary>
		private void avRechMagasin_DataValidated(object sender, EventArgs e)
		{
			_MetierCdeClient.NoMagasin = avRechMagasin.NextGenChoix;
			browseReservation1.Load(_MetierCdeClient, null);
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
		/// Builds the layout. The grid's column order set here fixes each column's Index, which the
		/// editing and total code relies on.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			avDateNull1 = new AvDateNull();
			vLabel1 = new VLabel();
			avClient = new AvRechFile();
			vLabel3 = new VLabel();
			vLabel4 = new VLabel();
			vInfo = new VTextBox();
			vTabControl1 = new VTabControl();
			vTabPage1 = new VTabPage();
			browseReservation1 = new BrowseReservation();
			bCodeModele = new BColumnHeader();
			bTaille = new BColumnHeader();
			bQte = new BColumnHeader();
			bPv = new BColumnHeader();
			bPvt = new BColumnHeader();
			bDate = new BColumnHeader();
			bRFS = new BColumnHeader();
			bMarque = new BColumnHeader();
			bCat1 = new BColumnHeader();
			bCat2 = new BColumnHeader();
			bCat3 = new BColumnHeader();
			bCat4 = new BColumnHeader();
			bCollection = new BColumnHeader();
			bCodeRef = new BColumnHeader();
			vSeparator1 = new VSeparator();
			vLabel5 = new VLabel();
			controlCode1 = new ControlCode();
			fileCode = new FileSchema(components);
			vAnnuler = new VButtonTemplate();
			vOk = new VButtonTemplate();
			vRappel = new VCheckBox();
			vLabel6 = new VLabel();
			avRechMagasin = new AvRechFile();
			vAdd = new VButton();
			vSupprimer = new VButtonTemplate();
			vLabel2 = new VLabel();
			avTypeCde = new AvComboBoxEnum();
			vAction = new VButton();
			vTabControl1.SuspendLayout();
			vTabPage1.SuspendLayout();
			this.SuspendLayout();
			avDateNull1.BackColor = SystemColors.Control;
			avDateNull1.IsUsed = false;
			avDateNull1.Location = new Point(217, 64);
			avDateNull1.Name = "avDateNull1";
			avDateNull1.Size = new Size(125, 20);
			avDateNull1.TabIndex = 3;
			vToolTip.SetToolTip(avDateNull1, "");
			vLabel1.BackColor = SystemColors.Control;
			vLabel1.ForeColor = SystemColors.WindowText;
			vLabel1.Location = new Point(3, 64);
			vLabel1.Name = "vLabel1";
			vLabel1.Size = new Size(208, 22);
			vLabel1.TabIndex = 2;
			vLabel1.Text = "&Date de validité";
			vLabel1.TextAlign = ContentAlignment.MiddleLeft;
			vToolTip.SetToolTip(vLabel1, "");
			avClient.BackColor = SystemColors.Control;
			avClient.FormSize = new Size(0, 0);
			avClient.IgnoreRef = "";
			avClient.Location = new Point(217, 37);
			avClient.MaxLength = 0;
			avClient.Name = "avClient";
			avClient.Size = new Size(176, 20);
			avClient.TabIndex = 1;
			avClient.TableToUse = AvRechFile.table.Membres;
			vToolTip.SetToolTip(avClient, "");
			vLabel3.BackColor = SystemColors.Control;
			vLabel3.ForeColor = SystemColors.WindowText;
			vLabel3.Location = new Point(3, 37);
			vLabel3.Name = "vLabel3";
			vLabel3.Size = new Size(45, 22);
			vLabel3.TabIndex = 0;
			vLabel3.Text = "&Client";
			vLabel3.TextAlign = ContentAlignment.MiddleLeft;
			vToolTip.SetToolTip(vLabel3, "");
			vLabel4.BackColor = SystemColors.Control;
			vLabel4.ForeColor = SystemColors.WindowText;
			vLabel4.Location = new Point(428, 9);
			vLabel4.Name = "vLabel4";
			vLabel4.Size = new Size(217, 22);
			vLabel4.TabIndex = 11;
			vLabel4.Text = "&Informations complémentaires ";
			vLabel4.TextAlign = ContentAlignment.MiddleLeft;
			vToolTip.SetToolTip(vLabel4, "");
			vInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			vInfo.ForceColor = false;
			vInfo.Location = new Point(428, 35);
			vInfo.Multiline = true;
			vInfo.Name = "vInfo";
			vInfo.Size = new Size(275, 76);
			vInfo.SupportTransparency = false;
			vInfo.TabIndex = 12;
			vInfo.TextInterieur = "";
			vToolTip.SetToolTip(vInfo, "");
			vTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			vTabControl1.Controls.Add(vTabPage1);
			vTabControl1.Location = new Point(6, 117);
			vTabControl1.Name = "vTabControl1";
			vTabControl1.SelectedIndex = 0;
			vTabControl1.Size = new Size(697, 290);
			vTabControl1.TabIndex = 13;
			vToolTip.SetToolTip(vTabControl1, "");
			vTabPage1.Controls.Add(browseReservation1);
			vTabPage1.Location = new Point(4, 22);
			vTabPage1.Name = "vTabPage1";
			vTabPage1.Size = new Size(689, 264);
			vTabPage1.TabIndex = 0;
			vTabPage1.Text = "Articles réservés";
			vToolTip.SetToolTip(vTabPage1, "");
			browseReservation1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			browseReservation1.BackColor_ligne2 = SystemColors.Window;
			browseReservation1.BClone = null;
			browseReservation1.BCreer = null;
			browseReservation1.BModifier = null;
			browseReservation1.BSelect = null;
			browseReservation1.BSupprimer = null;
			browseReservation1.ColorDisable = SystemColors.GrayText;
			browseReservation1.ColorFondTotal = SystemColors.Window;
			browseReservation1.ColorGrille = Color.LightGray;
			browseReservation1.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
			browseReservation1.ColorSelectContour = SystemColors.Highlight;
			browseReservation1.ColorSelectFond = Color.FromArgb(160, 208, 246);
			browseReservation1.ColorTotal = SystemColors.WindowText;
			browseReservation1.Columns.AddRange(new BColumnHeader[14]
			{
				bCodeModele,
				bTaille,
				bQte,
				bPv,
				bPvt,
				bDate,
				bRFS,
				bMarque,
				bCat1,
				bCat2,
				bCat3,
				bCat4,
				bCollection,
				bCodeRef
			});
			browseReservation1.Dock = DockStyle.Fill;
			browseReservation1.FenetrePop = false;
			browseReservation1.ForeColor_ligne1 = SystemColors.WindowText;
			browseReservation1.ForeColor_ligne2 = SystemColors.WindowText;
			browseReservation1.LigneTotal = true;
			browseReservation1.Location = new Point(0, 0);
			browseReservation1.Metro = false;
			browseReservation1.Name = "browseReservation1";
			browseReservation1.SaisieBox = true;
			browseReservation1.SelectNiveauTree = 0;
			browseReservation1.Size = new Size(689, 264);
			browseReservation1.TabIndex = 0;
			browseReservation1.TailleHeader = 20;
			browseReservation1.Tailleligne = 18;
			browseReservation1.TailleSupHeader = 20;
			browseReservation1.Text = "browseReservation1";
			vToolTip.SetToolTip(browseReservation1, "");
			browseReservation1.TreeColumn = null;
			browseReservation1.TypeFormSaisie = "";
			browseReservation1.ApresConstructionListe += browseReservation1_ApresConstructionListe;
			browseReservation1.ValideChampSaisie += browseReservation1_ValideChampSaisie;
			bCodeModele.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCodeModele.ColForeColor = Color.Black;
			bCodeModele.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCodeModele.ForeColor = SystemColors.ControlText;
			bCodeModele.IconPackImg = null;
			bCodeModele.ListView = browseReservation1;
			bCodeModele.MargeColumn = new Rectangle(0, 0, 0, 0);
			bCodeModele.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCodeModele.Width = 90;
			bTaille.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bTaille.ColForeColor = Color.Black;
			bTaille.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bTaille.ForeColor = SystemColors.ControlText;
			bTaille.FormatChamp = ColumnCasing.UpCase;
			bTaille.IconPackImg = null;
			bTaille.ListView = browseReservation1;
			bTaille.MargeColumn = new Rectangle(0, 0, 0, 0);
			bTaille.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bTaille.Text = "Taille";
			bTaille.Width = 60;
			bQte.AutoTotal = true;
			bQte.ColAlign = ContentAlignment.MiddleRight;
			bQte.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bQte.ColForeColor = Color.Black;
			bQte.ColonneEdit = true;
			bQte.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bQte.ForeColor = SystemColors.ControlText;
			bQte.FormatChamp = ColumnCasing.Numeric;
			bQte.IconPackImg = null;
			bQte.ListView = browseReservation1;
			bQte.MargeColumn = new Rectangle(0, 0, 0, 0);
			bQte.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bQte.Text = "Quantité";
			bQte.TypeSaisie = 2;
			bQte.Width = 60;
			bPv.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bPv.ColForeColor = Color.Black;
			bPv.ColonneEdit = true;
			bPv.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bPv.ForeColor = SystemColors.ControlText;
			bPv.FormatChamp = ColumnCasing.Monetaire;
			bPv.IconPackImg = null;
			bPv.ListView = browseReservation1;
			bPv.MargeColumn = new Rectangle(0, 0, 0, 0);
			bPv.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bPv.Text = "Prix de ventes";
			bPv.TypeSaisie = 1;
			bPv.Width = 60;
			bPvt.AutoTotal = true;
			bPvt.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bPvt.ColForeColor = Color.Black;
			bPvt.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bPvt.ForeColor = SystemColors.ControlText;
			bPvt.FormatChamp = ColumnCasing.Monetaire;
			bPvt.IconPackImg = null;
			bPvt.InfoToolTip = "Prix de vente total de l'article";
			bPvt.ListView = browseReservation1;
			bPvt.MargeColumn = new Rectangle(0, 0, 0, 0);
			bPvt.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bPvt.Text = "Prix de ventes total";
			bPvt.Width = 60;
			bDate.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bDate.ColForeColor = Color.Black;
			bDate.ColonneEdit = true;
			bDate.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bDate.ForeColor = SystemColors.ControlText;
			bDate.FormatChamp = ColumnCasing.DUpCase;
			bDate.IconPackImg = null;
			bDate.ListView = browseReservation1;
			bDate.MargeColumn = new Rectangle(0, 0, 0, 0);
			bDate.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bDate.Text = "Date prévisionnelle";
			bDate.TypeSaisie = 3;
			bDate.Width = 60;
			bRFS.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bRFS.ColForeColor = Color.Black;
			bRFS.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bRFS.ForeColor = SystemColors.ControlText;
			bRFS.IconPackImg = null;
			bRFS.ListView = browseReservation1;
			bRFS.MargeColumn = new Rectangle(0, 0, 0, 0);
			bRFS.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bRFS.Width = 90;
			bMarque.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bMarque.ColForeColor = Color.Black;
			bMarque.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bMarque.ForeColor = SystemColors.ControlText;
			bMarque.IconPackImg = null;
			bMarque.ListView = browseReservation1;
			bMarque.MargeColumn = new Rectangle(0, 0, 0, 0);
			bMarque.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bMarque.Width = 90;
			bCat1.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat1.ColForeColor = Color.Black;
			bCat1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat1.ForeColor = SystemColors.ControlText;
			bCat1.IconPackImg = null;
			bCat1.ListView = browseReservation1;
			bCat1.MargeColumn = new Rectangle(0, 0, 0, 0);
			bCat1.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat1.Width = 60;
			bCat2.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat2.ColForeColor = Color.Black;
			bCat2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat2.ForeColor = SystemColors.ControlText;
			bCat2.IconPackImg = null;
			bCat2.ListView = browseReservation1;
			bCat2.MargeColumn = new Rectangle(0, 0, 0, 0);
			bCat2.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat2.Width = 60;
			bCat3.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat3.ColForeColor = Color.Black;
			bCat3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat3.ForeColor = SystemColors.ControlText;
			bCat3.IconPackImg = null;
			bCat3.ListView = browseReservation1;
			bCat3.MargeColumn = new Rectangle(0, 0, 0, 0);
			bCat3.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat3.Width = 60;
			bCat4.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat4.ColForeColor = Color.Black;
			bCat4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat4.ForeColor = SystemColors.ControlText;
			bCat4.IconPackImg = null;
			bCat4.ListView = browseReservation1;
			bCat4.MargeColumn = new Rectangle(0, 0, 0, 0);
			bCat4.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCat4.Width = 60;
			bCollection.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCollection.ColForeColor = Color.Black;
			bCollection.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCollection.ForeColor = SystemColors.ControlText;
			bCollection.IconPackImg = null;
			bCollection.ListView = browseReservation1;
			bCollection.MargeColumn = new Rectangle(0, 0, 0, 0);
			bCollection.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCollection.Width = 60;
			bCodeRef.ColFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCodeRef.ColForeColor = Color.Black;
			bCodeRef.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			bCodeRef.ForeColor = SystemColors.ControlText;
			bCodeRef.IconPackImg = null;
			bCodeRef.ListView = browseReservation1;
			bCodeRef.MargeColumn = new Rectangle(0, 0, 0, 0);
			bCodeRef.SFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			vSeparator1.BackColor = SystemColors.Control;
			vSeparator1.ColorEnd = SystemColors.Control;
			vSeparator1.ColorStart = SystemColors.Control;
			vSeparator1.Location = new Point(410, 9);
			vSeparator1.Name = "vSeparator1";
			vSeparator1.Size = new Size(12, 102);
			vSeparator1.TabIndex = 10;
			vSeparator1.TabStop = false;
			vToolTip.SetToolTip(vSeparator1, "");
			vSeparator1.VerticalSeparator = true;
			vLabel5.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			vLabel5.AutoSize = true;
			vLabel5.BackColor = SystemColors.Control;
			vLabel5.ForeColor = SystemColors.WindowText;
			vLabel5.Location = new Point(3, 418);
			vLabel5.Name = "vLabel5";
			vLabel5.Size = new Size(63, 13);
			vLabel5.TabIndex = 6;
			vLabel5.Text = "C&ode article";
			vToolTip.SetToolTip(vLabel5, "");
			controlCode1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			controlCode1.Champs = "code";
			controlCode1.FileSchema = fileCode;
			controlCode1.ForceColor = false;
			controlCode1.KeepDisplay = false;
			controlCode1.Location = new Point(109, 415);
			controlCode1.Name = "controlCode1";
			controlCode1.Size = new Size(176, 20);
			controlCode1.SupportTransparency = false;
			controlCode1.TabIndex = 7;
			controlCode1.TextInterieur = "Rechercher par codes...";
			vToolTip.SetToolTip(controlCode1, "");
			controlCode1.TypeRecherche = TypeRecherche.AllCrit;
			controlCode1.EvRechercheTerminee += controlCode1_EvRechercheTerminee;
			fileCode.Table = "code";
			vAnnuler.ButtonTemplate = VButtonTemplateType.VCancelButton;
			vAnnuler.Location = new Point(628, 442);
			vAnnuler.Name = "vAnnuler";
			vAnnuler.TabIndex = 16;
			vToolTip.SetToolTip(vAnnuler, "Ferme la fenêtre");
			vAnnuler.UseVisualStyleBackColor = true;
			vAnnuler.Click += vAnnuler_Click;
			vOk.ButtonTemplate = VButtonTemplateType.VOKButton;
			vOk.Location = new Point(547, 442);
			vOk.Name = "vOk";
			vOk.TabIndex = 15;
			vToolTip.SetToolTip(vOk, "Valide les modifications et ferme la fenêtre");
			vOk.UseVisualStyleBackColor = true;
			vOk.Click += vOk_Click;
			vRappel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			vRappel.AutoSize = true;
			vRappel.BackColor = SystemColors.Control;
			vRappel.ImageFromIconPack = null;
			vRappel.Location = new Point(6, 447);
			vRappel.Name = "vRappel";
			vRappel.Size = new Size(15, 14);
			vRappel.TabIndex = 14;
			vToolTip.SetToolTip(vRappel, "");
			vRappel.UseVisualStyleBackColor = true;
			vRappel.Visible = false;
			vLabel6.BackColor = SystemColors.Control;
			vLabel6.ForeColor = SystemColors.WindowText;
			vLabel6.Location = new Point(3, 89);
			vLabel6.Name = "vLabel6";
			vLabel6.Size = new Size(208, 22);
			vLabel6.TabIndex = 4;
			vLabel6.Text = "&Magasin";
			vLabel6.TextAlign = ContentAlignment.MiddleLeft;
			vToolTip.SetToolTip(vLabel6, "");
			avRechMagasin.BackColor = SystemColors.Control;
			avRechMagasin.FormSize = new Size(0, 0);
			avRechMagasin.IgnoreRef = "";
			avRechMagasin.Location = new Point(217, 90);
			avRechMagasin.MaxLength = 0;
			avRechMagasin.Name = "avRechMagasin";
			avRechMagasin.Size = new Size(176, 20);
			avRechMagasin.TabIndex = 5;
			avRechMagasin.TableToUse = AvRechFile.table.Magasins;
			vToolTip.SetToolTip(avRechMagasin, "");
			avRechMagasin.DataValidated += avRechMagasin_DataValidated;
			vAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			vAdd.DialogResult = DialogResult.OK;
			vAdd.IconSize = 32;
			vAdd.ImageAlign = ContentAlignment.MiddleLeft;
			vAdd.ImageFromIconPack = "Modifier";
			vAdd.Location = new Point(291, 413);
			vAdd.MultiLineLabel = true;
			vAdd.Name = "vAdd";
			vAdd.Size = new Size(75, 23);
			vAdd.TabIndex = 8;
			vAdd.Text = "A&jouter";
			vToolTip.SetToolTip(vAdd, "Ajoute un enregistrement à la liste");
			vAdd.UseVisualStyleBackColor = true;
			vAdd.Click += vAdd_Click;
			vSupprimer.ButtonTemplate = VButtonTemplateType.VDeleteLine;
			vSupprimer.Location = new Point(372, 413);
			vSupprimer.Name = "vSupprimer";
			vSupprimer.TabIndex = 9;
			vToolTip.SetToolTip(vSupprimer, "Annule la modification des données et revient aux valeurs précédentes");
			vSupprimer.UseVisualStyleBackColor = true;
			vSupprimer.Click += vSupprimer_Click;
			vLabel2.BackColor = SystemColors.Control;
			vLabel2.ForeColor = SystemColors.WindowText;
			vLabel2.Location = new Point(217, 9);
			vLabel2.Name = "vLabel2";
			vLabel2.Size = new Size(176, 21);
			vLabel2.TabIndex = 17;
			vLabel2.Text = "Réservation :";
			vLabel2.TextAlign = ContentAlignment.MiddleLeft;
			vToolTip.SetToolTip(vLabel2, "");
			avTypeCde.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
			avTypeCde.BackColor_ligne2 = SystemColors.Window;
			avTypeCde.DrawMode = DrawMode.OwnerDrawFixed;
			avTypeCde.DropDownStyle = ComboBoxStyle.DropDownList;
			avTypeCde.DropDownWidth = 126;
			avTypeCde.Enumeration = "evroBex.CdeClient.MetierCdeClient+TypeCdeClient, piu-Ventes";
			avTypeCde.ForeColor_ligne1 = SystemColors.WindowText;
			avTypeCde.ForeColor_ligne2 = SystemColors.WindowText;
			avTypeCde.FormattingEnabled = true;
			avTypeCde.Location = new Point(6, 9);
			avTypeCde.Name = "avTypeCde";
			avTypeCde.Size = new Size(205, 21);
			avTypeCde.TabIndex = 19;
			vToolTip.SetToolTip(avTypeCde, "");
			vAction.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			vAction.IconSize = 32;
			vAction.ImageFromIconPack = null;
			vAction.Location = new Point(547, 413);
			vAction.MultiLineLabel = true;
			vAction.Name = "vAction";
			vAction.Size = new Size(156, 23);
			vAction.TabIndex = 20;
			vAction.Text = "Ac&tion";
			vToolTip.SetToolTip(vAction, "");
			vAction.UseVisualStyleBackColor = true;
			vAction.Click += vAction_Click;
			this.AcceptButton = (IButtonControl)vOk;
			this.AutoScaleMode = AutoScaleMode.None;
			this.CancelButton = (IButtonControl)vAnnuler;
			this.ClientSize = new Size(715, 477);
			this.Controls.Add(vAction);
			this.Controls.Add(avTypeCde);
			this.Controls.Add(vSupprimer);
			this.Controls.Add(vAdd);
			this.Controls.Add(avRechMagasin);
			this.Controls.Add(vLabel6);
			this.Controls.Add(vRappel);
			this.Controls.Add(vOk);
			this.Controls.Add(vAnnuler);
			this.Controls.Add(controlCode1);
			this.Controls.Add(vLabel5);
			this.Controls.Add(vSeparator1);
			this.Controls.Add(vTabControl1);
			this.Controls.Add(vInfo);
			this.Controls.Add(vLabel4);
			this.Controls.Add(vLabel3);
			this.Controls.Add(avClient);
			this.Controls.Add(vLabel2);
			this.Controls.Add(vLabel1);
			this.Controls.Add(avDateNull1);
			this.MinimumSize = new Size(700, 400);
			this.Name = "ModifReservation";
			vToolTip.SetToolTip(this, "");
			this.FormClosed += ModifReservation_FormClosed;
			this.Load += ModifReservation_Load;
			vTabControl1.ResumeLayout(false);
			vTabPage1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
