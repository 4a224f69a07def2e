/*
 * Reads a sales file line by line into an in-memory tree and then writes that tree to the database
 * as sales days, tickets, item lines and payments. TraitmentEntete sends each line to the header,
 * ticket, detail and payment handlers. The shared fields _Key, _Caisse and _Tag remember the
 * current store-and-date, till and ticket, so later lines attach to the last header and ticket
 * seen. Init resets the tree and Fin checks the error count before Enregistrement. Enregistrement
 * walks the tree in one SQLReader callback, reuses or creates each sales day, skips tickets
 * already in ligvte, saves the new ones and then calls SendToReplicateur.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using TemplateObjet;
using mellaNia.Common;
using RepGestionSQL;
using RepGestionBase;
using evroBex;
using logger;
using mellaNia.Utilitaire;
using TemplateObjet.ParamsControl;
using System.Data.SqlClient;
using RepMetier;
using System.Data;
using System.Runtime.CompilerServices;
using RepClient;
using torbeZo;
using LoadResources;
using ralrifen_GestionStock;

namespace mellaNia.Importateur
{
	public class IVente : Extracteur
	{
		/// <summary>
		/// Only the sub-family, seller and stock flag are kept here; everything else goes to the
		/// base Extracteur, which always gets an empty string in place of its fifth argument.
		/// </summary>
		public IVente(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Sous_Famille, string No_Vendeur, bool ForcerMonnaies, string No_Monnaies, bool SansModifStock) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, "", ForcerMonnaies, No_Monnaies)
		{
			this._No_Sous_Famille = No_Sous_Famille;
			this._No_Vendeur = No_Vendeur;
			this._SansModifStock = SansModifStock;
		}

		public override TImp TypeImport
		{
			get
			{
				return TImp.Vente;
			}
		}

		protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
		{
		}

		/// <summary>
		/// Each of the four record kinds has an optional selector field. When the selector is
		/// active, the line reaches that handler only if its value equals the configured type in
		/// lower case; when it is inactive, every line goes through that handler. The order
		/// (header, ticket, detail, payment) matters, because each handler relies on the _Key,
		/// _Caisse and _Tag that the earlier ones set.
		/// </summary>
		protected override void TraitmentEntete(ProgressTraitment Source, string Ligne)
		{
			InfoChamp infoChamp = this._InfoImportation[ChampDImportation.EntVte];
			if (infoChamp != null && infoChamp.Actif)
			{
				// The configured type is lower-cased but the field value is compared as read, so a
				// selector value in upper case never matches.
				if (infoChamp.Champ == this._InfoImportation[OptionImportion.TypeEntVte].String.ToLower())
				{
					this._ImportEntete(Source, Ligne);
				}
			}
			else
			{
				this._ImportEntete(Source, Ligne);
			}
			InfoChamp infoChamp2 = this._InfoImportation[ChampDImportation.DebVte];
			if (infoChamp2 != null && infoChamp2.Actif)
			{
				if (infoChamp2.Champ == this._InfoImportation[OptionImportion.TypeDebVte].String.ToLower())
				{
					this._ImportDebit(Source, Ligne);
				}
			}
			else
			{
				this._ImportDebit(Source, Ligne);
			}
			InfoChamp infoChamp3 = this._InfoImportation[ChampDImportation.DetVte];
			if (infoChamp3 != null && infoChamp3.Actif)
			{
				if (infoChamp3.Champ == this._InfoImportation[OptionImportion.TypeDetVte].String.ToLower())
				{
					this._ImportDetail(Source, Ligne);
				}
			}
			else
			{
				this._ImportDetail(Source, Ligne);
			}
			InfoChamp infoChamp4 = this._InfoImportation[ChampDImportation.RegVte];
			if (infoChamp4 != null && infoChamp4.Actif)
			{
				if (infoChamp4.Champ == this._InfoImportation[OptionImportion.TypeRegVte].String.ToLower())
				{
					this._ImportReglement(Source, Ligne);
				}
			}
			else
			{
				this._ImportReglement(Source, Ligne);
			}
		}

		/// <summary>
		/// Builds or reuses the store-and-date entry and its till, and sets _Key and _Caisse for
		/// the lines that follow. Store and sale date are required; a missing one raises
		/// FENBEZO_Exception with the field name.
		/// </summary>
		private void _ImportEntete(ProgressTraitment Source, string Ligne)
		{
			IVente.EntVente entVente = new IVente.EntVente();
			string dateBis = "";
			DescriptionChamp champs = this._IExtracteur.InfoTables.ReturnObject("ref_magasin").Champs.ReturnObject("code_magasin");
			InfoChamp infoChamp = this._InfoImportation[ChampDImportation.Magasin];
			if (infoChamp.Actif)
			{
				// The store number comes either from _CalculNo, which also fills entVente.Magasin
				// with the code it resolved, or from a direct NoMagasin lookup with quotes doubled
				// for SQL.
				if (this._InfoImportation[OptionImportion.MagasinPolaris].TBool == TBool.False)
				{
					entVente.No_Magasin = this._CalculNo(Source, this.ALaBonneTaille(infoChamp.Champ, champs), this._ErrMagasin, this._RMagasin, ref this._OpenMagasin, ref entVente.Magasin, "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref dateBis, null);
				}
				else
				{
					entVente.No_Magasin = this.NoMagasin(Source, this.ALaBonneTaille(infoChamp.Champ, champs).Replace("'", "''"));
				}
				entVente.Code_Magasin = Convert.ToInt32(this.IExtracteur.DonneeMoiLeNoDe(Source, string.Format("SELECT code_magasin FROM magasin WHERE no_magasin = {0}", entVente.No_Magasin)));
			}
			else
			{
				throw new FENBEZO_Exception(16777319, new object[]
				{
					LoadPack.Translate("Magasin")
				});
			}
			InfoChamp infoChamp2 = this._InfoImportation[ChampDImportation.DateVte];
			if (infoChamp2.Actif)
			{
				entVente.Date_Vte = this.DeFormatDate(infoChamp2.Champ, OptionImportion.TypeDate);
			}
			else
			{
				throw new FENBEZO_Exception(16777319, new object[]
				{
					LoadPack.Translate("Date de ventes")
				});
			}
			// The key joins the store number and the short date string, so every header line for
			// the same store and day feeds the same entry. The "d" format follows the current
			// culture.
			this._Key = string.Format("{0}-{1:d}", entVente.No_Magasin, entVente.Date_Vte);
			// A repeated header keeps the entry that is already stored; the entVente built above
			// is then dropped, so its store and date data come only from the first header.
			if (!this._EntVente.ContainsKey(this._Key))
			{
				this._EntVente.Add(this._Key, entVente);
			}
			// With no till column, every sale is put under till 0.
			InfoChamp infoChamp3 = this._InfoImportation[ChampDImportation.Caisse];
			if (infoChamp3.Actif)
			{
				this._Caisse = Convert.ToInt32(infoChamp3.Champ);
				if (!this._EntVente[this._Key].DCaisse.ContainsKey(this._Caisse))
				{
					IVente.EntCaisse value = new IVente.EntCaisse();
					value.Caisse = Convert.ToInt32(infoChamp3.Champ);
					this._EntVente[this._Key].DCaisse.Add(this._Caisse, value);
				}
			}
			else
			{
				this._Caisse = 0;
				if (!this._EntVente[this._Key].DCaisse.ContainsKey(this._Caisse))
				{
					IVente.EntCaisse value2 = new IVente.EntCaisse();
					value2.Caisse = 0;
					this._EntVente[this._Key].DCaisse.Add(this._Caisse, value2);
				}
			}
			// Till numbers outside 0 to 9999 stop the import. For example, a till value of 12000
			// raises the exception even though the entry has already been added.
			if (this._EntVente[this._Key].DCaisse[this._Caisse].Caisse < 0 || this._EntVente[this._Key].DCaisse[this._Caisse].Caisse > 9999)
			{
				throw new FENBEZO_Exception(16777319, new object[]
				{
					LoadPack.StringFormat("Caisse {0} non supporté par le systéme", new object[]
					{
						this._EntVente[this._Key].DCaisse[this._Caisse].Caisse
					})
				});
			}
		}

		/// <summary>
		/// Adds a ticket under the current store, day and till, keyed by _Tag, and sets _Tag for
		/// the detail and payment lines that follow. It needs a header first: if _Key is empty, it
		/// reports the line and returns.
		/// </summary>
		private void _ImportDebit(ProgressTraitment Source, string Ligne)
		{
			if (this._Key == "")
			{
				this.MessageErr(LoadPack.StringFormat("Entête de vente non définie la ligne suivante ne peut pas être importée : {0}", new object[]
				{
					Ligne
				}));
				return;
			}
			InfoChamp infoChamp = this._InfoImportation[ChampDImportation.CaisseDebit];
			// When CaisseDebit is not active, _Caisse keeps the till set by the last header or
			// ticket line.
			if (infoChamp.Actif)
			{
				this._Caisse = Convert.ToInt32(infoChamp.Champ);
				if (!this._EntVente[this._Key].DCaisse.ContainsKey(this._Caisse))
				{
					IVente.EntCaisse value = new IVente.EntCaisse();
					value.Caisse = Convert.ToInt32(infoChamp.Champ);
					this._EntVente[this._Key].DCaisse.Add(this._Caisse, value);
				}
			}
			if (this._EntVente[this._Key].DCaisse[this._Caisse].Caisse < 0 || this._EntVente[this._Key].DCaisse[this._Caisse].Caisse > 9999)
			{
				throw new FENBEZO_Exception(16777319, new object[]
				{
					LoadPack.StringFormat("Caisse {0} non supporté par le systéme", new object[]
					{
						this._EntVente[this._Key].DCaisse[this._Caisse].Caisse
					})
				});
			}
			// The cashier defaults to the seller number given to the constructor. A cashier code
			// that cannot be found clears _Tag and stops, so detail and payment lines that follow
			// are refused until the next valid ticket line.
			string text = this._No_Vendeur;
			InfoChamp infoChamp2 = this._InfoImportation[ChampDImportation.Caisier];
			if (infoChamp2.Actif)
			{
				DescriptionChamp champs = this._IExtracteur.InfoTables.ReturnObject("vendeur").Champs.ReturnObject("code_vendeur");
				text = this.IExtracteur.DonneeMoiLeNoDe(Source, string.Format(this._RVendeur, this.ALaBonneTaille(infoChamp2.Champ, champs).Replace("'", "''")));
				if (text == "")
				{
					this._Tag = "";
					this.MessageErr(LoadPack.StringFormat("Le code vendeur {0} n'existe pas", new object[]
					{
						this.ALaBonneTaille(infoChamp2.Champ, champs)
					}));
					return;
				}
			}
			// Client code, last name, first name and label stay empty unless their fields are
			// active. Names and label are cut to the column widths of membre and ligvte.
			string text2 = "";
			string text3 = "";
			string text4 = "";
			string text5 = "";
			InfoTable infoTable = this._IExtracteur.InfoTables.ReturnObject("membre");
			InfoTable infoTable2 = this._IExtracteur.InfoTables.ReturnObject("ligvte");
			DescriptionChamp champs2 = infoTable.Champs.ReturnObject("nom");
			DescriptionChamp champs3 = infoTable.Champs.ReturnObject("prenom");
			DescriptionChamp champs4 = infoTable2.Champs.ReturnObject("libelle");
			DescriptionChamp champs5 = infoTable2.Champs.ReturnObject("tag");
			InfoChamp infoChamp3 = this._InfoImportation[ChampDImportation.CodeClient];
			if (infoChamp3.Actif)
			{
				text2 = infoChamp3.Champ;
			}
			InfoChamp infoChamp4 = this._InfoImportation[ChampDImportation.NomClient];
			if (infoChamp4.Actif)
			{
				text3 = this.ALaBonneTaille(infoChamp4.Champ, champs2);
			}
			InfoChamp infoChamp5 = this._InfoImportation[ChampDImportation.PrenomClient];
			if (infoChamp5.Actif)
			{
				text4 = this.ALaBonneTaille(infoChamp5.Champ, champs3);
			}
			InfoChamp infoChamp6 = this._InfoImportation[ChampDImportation.LibelleVente];
			if (infoChamp6.Actif)
			{
				text5 = this.ALaBonneTaille(infoChamp6.Champ, champs4);
			}
			InfoChamp infoChamp7 = this._InfoImportation[ChampDImportation.TagVente];
			InfoChamp infoChamp8 = this._InfoImportation[ChampDImportation.Code_debit];
			this._Tag = "";
			long? NClient = null;
			IVente.DebitVente debitVente = new IVente.DebitVente();
			// N_Debit packs two numbers, with the second one shifted left by 14 bits. With
			// DebFormat on, "12-3" gives 12 + (3 << 14) = 12 + 49152 = 49164. A single number such
			// as "12" stays 12. With DebFormat off, "5" becomes 5 << 14 = 81920, which leaves the
			// low 14 bits at zero. Enregistrement later tests those low bits.
			if (infoChamp8.Actif)
			{
				if (this._InfoImportation[OptionImportion.DebFormat].TBool == TBool.True)
				{
					string[] array = infoChamp8.Champ.Split(new char[] { '-' });
					if (array.Length > 1)
					{
						NClient = new long?(Convert.ToInt64(array[0]) + (Convert.ToInt64(array[1]) << 14));
					}
					else
					{
						NClient = new long?(Convert.ToInt64(array[0]));
					}
				}
				else
				{
					NClient = new long?(Convert.ToInt64(infoChamp8.Champ) << 14);
				}
				// The generated tag is the sale date as yyyy-MM-dd, then the store code, till and
				// packed number, all joined by dashes. For store code 7, till 2 and number 81920
				// it ends in "-7-2-81920".
				this._Tag = string.Format("{0:yyyy-MM-dd}-{1}-{2}-{3}", new object[]
				{
					this._EntVente[this._Key].Date_Vte,
					this._EntVente[this._Key].Code_Magasin,
					this._EntVente[this._Key].DCaisse[this._Caisse].Caisse,
					NClient
				});
			}
			// An explicit tag column overrides the generated tag.
			if (infoChamp7.Actif)
			{
				this._Tag = this.ALaBonneTaille(infoChamp7.Champ, champs5);
			}
			// A ticket seen again under the same tag is not added twice. Later detail and payment
			// lines still attach to the first one, and _CptDebit counts distinct tickets only.
			if (!this._EntVente[this._Key].DCaisse[this._Caisse].ListDebit.ContainsKey(this._Tag))
			{
				// Leading zeros are removed from the client code: "00123" becomes "123" and "000"
				// becomes an empty string. An empty code later means the ticket has no client
				// card.
				debitVente.CodeClient = text2.Trim().TrimStart(new char[]
				{
					'0'
				});
				debitVente.N_Debit = NClient;
				debitVente.Nom = text3.Trim();
				debitVente.Prenom = text4.Trim();
				debitVente.No_Caissier = text;
				debitVente.Libelle = text5;
				debitVente.tagvte = this._Tag;
				this._EntVente[this._Key].DCaisse[this._Caisse].ListDebit.Add(this._Tag, debitVente);
				this._CptDebit++;
			}
			// When neither Code_debit nor TagVente is active, the tag stays empty and the line
			// raises an exception.
			if (this._Tag == "")
			{
				throw new FENBEZO_Exception(16777319, new object[]
				{
					LoadPack.Translate("Tag du ticket")
				});
			}
		}

		/// <summary>
		/// Adds one item line to the current ticket. It needs both a header and a ticket, and
		/// reports and skips the line otherwise.
		/// </summary>
		private void _ImportDetail(ProgressTraitment Source, string Ligne)
		{
			if (this._Key == "")
			{
				this.MessageErr(LoadPack.StringFormat("Entête de vente non définie la ligne suivante ne peut pas être importée : {0}", new object[]
				{
					Ligne
				}));
				return;
			}
			if (this._Tag == "")
			{
				this.MessageErr(LoadPack.StringFormat("Débit de vente non définie la ligne suivante ne peut pas être importée : {0}", new object[]
				{
					Ligne
				}));
				return;
			}
			IVente.DetailVente detailVente = new IVente.DetailVente();
			InfoChamp infoChamp = this._InfoImportation[ChampDImportation.Ean];
			if (infoChamp.Actif)
			{
				// The EAN is read through Ean(Ligne) rather than taken from the field, and only
				// when the field is not empty. An empty Ean13 later means the line is recorded by
				// sub-family.
				if (infoChamp.Champ != "")
				{
					detailVente.Ean13 = this.Ean(Ligne);
				}
				else
				{
					detailVente.Ean13 = "";
				}
			}
			else
			{
				detailVente.Ean13 = "";
			}
			string dateBis = "";
			DescriptionChamp champs4 = this._IExtracteur.InfoTables.ReturnObject("ref_sous_famille").Champs.ReturnObject("code_sous_famille");
			// The sub-family starts as the constructor default. In RFSPolaris mode only Groupe3 is
			// used, with GroupeRFS writing its combined code back into that field. Otherwise
			// GroupeRFS builds a code from the group fields. An empty code with a nonzero count in
			// num2 is treated as a missing sub-family.
			detailVente.No_Sous_Famille = this._No_Sous_Famille;
			if (this._InfoImportation[OptionImportion.RFSPolaris].TBool == TBool.True)
			{
				InfoChamp infoChamp2 = this._InfoImportation[ChampDImportation.Groupe3];
				if (infoChamp2.Actif)
				{
					int num = 0;
					string champ = this.GroupeRFS(ref num, champs4.Taille);
					infoChamp2.Champ = champ;
					detailVente.No_Sous_Famille = this._CalculNo(Source, infoChamp2.Champ, this._ErrSous_Famille, this._RSousFamilleNormal, ref this._OpenSous_Famille, ref detailVente.Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref dateBis, null);
				}
				else
				{
					detailVente.No_Sous_Famille = this._No_Sous_Famille;
				}
			}
			else
			{
				int num2 = 0;
				string text = this.GroupeRFS(ref num2, champs4.Taille);
				if (text != "")
				{
					detailVente.No_Sous_Famille = this._CalculNo(Source, text, this._ErrSous_Famille, this._RSousFamille, ref this._OpenSous_Famille, ref detailVente.Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref dateBis, null);
				}
				else if (num2 != 0)
				{
					throw new FENBEZO_Exception(16777319, new object[]
					{
						LoadPack.Translate("Sous-Famille")
					});
				}
			}
			// A seller code that cannot be found skips only this item line, while the ticket stays
			// current. An empty No_Vendeur is later replaced by the default seller.
			InfoChamp infoChamp3 = this._InfoImportation[ChampDImportation.Vendeur];
			if (infoChamp3.Actif)
			{
				DescriptionChamp champs5 = this._IExtracteur.InfoTables.ReturnObject("vendeur").Champs.ReturnObject("code_vendeur");
				detailVente.No_Vendeur = this.IExtracteur.DonneeMoiLeNoDe(Source, string.Format(this._RVendeur, this.ALaBonneTaille(infoChamp3.Champ, champs5).Replace("'", "''")));
				if (detailVente.No_Vendeur == "")
				{
					this.MessageErr(LoadPack.StringFormat("Le code vendeur {0} n'existe pas", new object[]
					{
						this.ALaBonneTaille(infoChamp3.Champ, champs5)
					}));
					return;
				}
			}
			InfoChamp infoChamp4 = this._InfoImportation[ChampDImportation.Qte];
			if (infoChamp4.Actif)
			{
				// Quantity is required and is cast to int, so any fractional part from ChampInt is
				// dropped.
				detailVente.Qte = (int)infoChamp4.ChampInt;
			}
			else
			{
				throw new FENBEZO_Exception(16777319, new object[]
				{
					LoadPack.Translate("Quantité")
				});
			}
			InfoChamp infoChamp5 = this._InfoImportation[ChampDImportation.codepromo];
			if (infoChamp5.Actif)
			{
				detailVente.CodePromo = infoChamp5.Champ;
			}
			InfoChamp infoChamp6 = this._InfoImportation[ChampDImportation.PA];
			if (infoChamp6.Actif)
			{
				detailVente.Pamp = infoChamp6.ChampNumeric;
			}
			InfoChamp infoChamp7 = this._InfoImportation[ChampDImportation.PVU];
			if (infoChamp7.Actif)
			{
				detailVente.PVU = infoChamp7.ChampNumeric;
			}
			InfoChamp infoChamp8 = this._InfoImportation[ChampDImportation.PVT];
			if (infoChamp8.Actif)
			{
				detailVente.PVT = infoChamp8.ChampNumeric;
			}
			// With TypeDePrix on, prices are read in hundredths: a PVU of 1250 becomes 12.50. Only
			// the active fields are divided, and the inactive ones stay 0.
			if ((TBool)this._InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
			{
				if (infoChamp6.Actif)
				{
					detailVente.Pamp = detailVente.Pamp / 100m;
				}
				if (infoChamp7.Actif)
				{
					detailVente.PVU = detailVente.PVU / 100m;
				}
				if (infoChamp8.Actif)
				{
					detailVente.PVT = detailVente.PVT / 100m;
				}
			}
			InfoChamp infoChamp9 = this._InfoImportation[ChampDImportation.Heure];
			if (infoChamp9.Actif)
			{
				detailVente.Heure = Convert.ToDateTime(infoChamp9.Champ);
			}
			this._EntVente[this._Key].DCaisse[this._Caisse].ListDebit[this._Tag].ListDetail.Add(detailVente);
		}

		/// <summary>
		/// Adds one payment to the current ticket, with the same header and ticket checks as the
		/// detail lines. The amounts follow the same hundredths rule as the prices.
		/// </summary>
		private void _ImportReglement(ProgressTraitment Source, string Ligne)
		{
			if (this._Key == "")
			{
				this.MessageErr(LoadPack.StringFormat("Entête de vente non définie la ligne suivante ne peut pas être importée : {0}", new object[]
				{
					Ligne
				}));
				return;
			}
			if (this._Tag == "")
			{
				this.MessageErr(LoadPack.StringFormat("Débit de vente non définie la ligne suivante ne peut pas être importée : {0}", new object[]
				{
					Ligne
				}));
				return;
			}
			IVente.RegVente regVente = new IVente.RegVente();
			InfoChamp infoChamp = this._InfoImportation[ChampDImportation.MontantRg];
			if (infoChamp.Actif)
			{
				regVente.Rg = infoChamp.ChampNumeric;
			}
			InfoChamp infoChamp2 = this._InfoImportation[ChampDImportation.DeviseRg];
			if (infoChamp2.Actif)
			{
				regVente.Devise = infoChamp2.ChampNumeric;
			}
			if ((TBool)this._InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
			{
				if (infoChamp2.Actif)
				{
					regVente.Devise = regVente.Devise / 100m;
				}
				if (infoChamp.Actif)
				{
					regVente.Rg = regVente.Rg / 100m;
				}
			}
			InfoChamp infoChamp3 = this._InfoImportation[ChampDImportation.Devise];
			if (infoChamp3.Actif)
			{
				regVente.NomDevise = infoChamp3.Champ.ToLower();
			}
			InfoChamp infoChamp4 = this._InfoImportation[ChampDImportation.DateRg];
			// An empty date leaves DateDif at DateTime.MinValue, which Enregistrement turns into
			// no deferred date.
			if (infoChamp4.Actif && infoChamp4.Champ != "")
			{
				regVente.DateDif = this.DeFormatDate(infoChamp4.Champ, OptionImportion.TypeDate);
			}
			InfoChamp infoChamp5 = this._InfoImportation[ChampDImportation.Rg];
			if (infoChamp5.Actif)
			{
				regVente.TypeReg = infoChamp5.Champ.ToLower();
			}
			InfoChamp infoChamp6 = this._InfoImportation[ChampDImportation.TypeRg];
			if (infoChamp6.Actif)
			{
				// The type column must hold the integer value of a ComportementReglement member.
				// Convert.ToInt32 throws on text that is not a number.
				regVente.OReg = (ComportementReglement)Convert.ToInt32(infoChamp6.Champ);
			}
			this._EntVente[this._Key].DCaisse[this._Caisse].ListDebit[this._Tag].ListReg.Add(regVente);
		}

		/// <summary>
		/// Must run before any line is processed, because it creates the dictionary that every
		/// handler writes into and resets the ticket count used as the progress total.
		/// </summary>
		protected override void Init(ProgressTraitment Source)
		{
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des ventes"), LoadPack.Translate("Traitement du fichier"), false));
			Source.Stats.Invalidate();
			this.IExtracteur.Message(LoadPack.Translate("Traitement des ventes"));
			this._EntVente = new Dictionary<string, IVente.EntVente>();
			this._CptDebit = 0;
		}

		/// <summary>
		/// Any counted error leaves the data unsaved and sets _ToBeContinue to false. Without
		/// errors, the save starts here only when Graphique is true.
		/// </summary>
		protected override void Fin(ProgressTraitment Source)
		{
			if (this.CptError != 0)
			{
				this._ToBeContinue = false;
				return;
			}
			if (this._IExtracteur.Graphique)
			{
				this.Enregistrement(Source);
			}
		}

		/// <summary>
		/// Writes the collected sales. In school mode (ModeEcoleCaisse) it only warns and writes
		/// nothing. The progress step is sized to _CptDebit and moves forward once per ticket,
		/// whether the ticket is saved or skipped.
		/// </summary>
		public override void Enregistrement(ProgressTraitment Source)
		{
			ContexteMetier contextemetier = this._IExtracteur.CreateContexteMetier(Source);
			if (contextemetier.ModeEcoleCaisse)
			{
				this._IExtracteur.Warning(LoadPack.Translate("Mode école activé l'importation de ventes est impossible"), new object[]
				{
				});
				return;
			}
			Source.Stats.ClearSteps();
			Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des ventes"), LoadPack.Translate("Ecriture dans la base"), true));
			Source.Stats.ChangeToStep(0, this._CptDebit);
			Source.Stats.Invalidate();
			contextemetier.SQLReader(delegate (SQLDirectReader Reader)
			{
				InfoChamp infoChamp = this._InfoImportation[ChampDImportation.Magasin];
				// num counts the active group fields that can carry a sub-family code: Groupe0 to
				// Groupe3 normally, only Groupe3 in RFSPolaris mode. When it is 0, an unresolved
				// sub-family on an item line is not looked up again.
				int num = 0;
				InfoChamp infoChamp2 = this._InfoImportation[ChampDImportation.Groupe3];
				if (this._InfoImportation[OptionImportion.RFSPolaris].TBool == TBool.False)
				{
					InfoChamp infoChamp3 = this._InfoImportation[ChampDImportation.Groupe0];
					InfoChamp infoChamp4 = this._InfoImportation[ChampDImportation.Groupe1];
					InfoChamp infoChamp5 = this._InfoImportation[ChampDImportation.Groupe2];
					if (infoChamp3.Actif)
					{
						num++;
					}
					if (infoChamp4.Actif)
					{
						num++;
					}
					if (infoChamp5.Actif)
					{
						num++;
					}
					if (infoChamp2.Actif)
					{
						num++;
					}
				}
				else if (infoChamp2.Actif)
				{
					num++;
				}
				foreach (EntVente entVente in this._EntVente.Values)
				{
					foreach (IVente.EntCaisse entCaisse in entVente.DCaisse.Values)
					{
						// Tills with no tickets are skipped, so no empty sales day is created for
						// them.
						if (entCaisse.ListDebit.Count <= 0)
						{
							continue;
						}
						// If the stored store number does not pass _AModifier, the store is looked
						// up again by the code kept in Magasin. If that also fails, the return
						// leaves the whole callback, so stores and tills that come later are not
						// written either.
						if (!this._AModifier(entVente.No_Magasin) && infoChamp.Actif)
						{
							entVente.No_Magasin = this.NoMagasin(Source, entVente.Magasin.Replace("'", "''"));
							if (!this._AModifier(entVente.No_Magasin))
							{
								this.MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", new object[]
								{
									entVente.Magasin.ToUpper()
								}));
								return;
							}
						}
						entVente.Code_Magasin = Convert.ToInt32(contextemetier.SQLReader(string.Format("SELECT code_magasin FROM magasin WHERE no_magasin = '{0}'", entVente.No_Magasin)));
						long? no_entvte = null;
						// Looks for an existing sales day for this store, till and date. A day
						// marked closed is reported through MessageErr, and its tickets are still
						// processed below.
						contextemetier.SQLReader(string.Format("SELECT no_entvte, cloture FROM entvte WHERE no_magasin = '{0}' AND caisse = '{1}' AND date_vte = '{2}' ", entVente.No_Magasin, entCaisse.Caisse, StringSQL.FormatSQLDate(entVente.Date_Vte)), delegate (SQLReaderResult data)
						{
							no_entvte = new long?(data.DataReader.GetInt64(0));
							if (data.DataReader.GetBoolean(1))
							{
								this.MessageErr(LoadPack.StringFormat("Journée de vente du {0:d} du magasin {1} de la caisse {2} est clôturée ", new object[]
								{
									entVente.Date_Vte,
									entVente.Code_Magasin,
									entCaisse.Caisse
								}));
							}
						});
						// With no existing day, a new one is created and saved first so that its
						// entvte number exists. Otherwise the existing day is loaded. Both paths
						// pass the Recuperation option.
						if (!no_entvte.HasValue)
						{
							entCaisse.MetierJourneeVente = MetierJourneeVente.CreateMetierJourneeVente(contextemetier, entVente.Date_Vte, Convert.ToInt64(entVente.No_Magasin), (short)entCaisse.Caisse, true, true, false, (TBool)this._InfoImportation[OptionImportion.Recuperation].Donnee == TBool.True);
							entCaisse.MetierJourneeVente.Sauvegarde(contextemetier, true);
							no_entvte = entCaisse.MetierJourneeVente.GetEntVteNoEntVte();
						}
						else
						{
							entCaisse.MetierJourneeVente = MetierJourneeVente.LoadEntVte(contextemetier, no_entvte.Value, true, true, (TBool)this._InfoImportation[OptionImportion.Recuperation].Donnee == TBool.True);
						}
						foreach (IVente.DebitVente debitVente in entCaisse.ListDebit.Values)
						{
							int num2 = 0;
							int num3 = 0;
							string text = "";
							long? num4 = null;
							// Duplicate check: a ticket already in ligvte, found first by its tag
							// and then by its packed number, is not written again. This lets the
							// same file be imported again without doubling sales.
							if (debitVente.tagvte != "")
							{
								text = string.Format("SELECT no_ligvte FROM ligvte WHERE tag = '{0}'", debitVente.tagvte.Replace("'", "''"));
								num4 = (long?)contextemetier.SQLReader(text);
							}
							if (num4 == null && debitVente.N_Debit != null)
							{
								// When the low 14 bits of N_Debit are zero (for example 81920),
								// only the high part is known. The query masks n_debit with
								// -16384, which clears the low 14 bits, so any stored ticket with
								// the same high part matches. Otherwise the number must match
								// exactly.
								if ((long?)(debitVente.N_Debit.Value & 16383L) == (long?)0L)
								{
									text = string.Format("SELECT no_ligvte FROM ligvte WHERE no_entvte = '{0}' AND n_debit & {2} = '{1}'", entCaisse.MetierJourneeVente.GetEntVteNoEntVte(), debitVente.N_Debit, -16384L);
								}
								else
								{
									text = string.Format("SELECT no_ligvte FROM ligvte WHERE no_entvte = '{0}' AND n_debit = '{1}'", entCaisse.MetierJourneeVente.GetEntVteNoEntVte(), debitVente.N_Debit, -16384L);
								}
								num4 = (long?)contextemetier.SQLReader(text);
							}
							if (num4 == null)
							{
								if (debitVente.No_Caissier == "")
								{
									debitVente.No_Caissier = this._No_Vendeur;
								}
								MetierDebit metierDebit = entCaisse.MetierJourneeVente.CreateDebit(contextemetier, Convert.ToInt64(debitVente.No_Caissier), false);
								// The client card is attached by its code. If AddCarte finds no
								// card, a client is created with the ticket's names, the day's
								// store and date, the default country and the default card type
								// when one is set, then saved, and the card is attached again.
								if (debitVente.CodeClient != "" && debitVente.CodeClient != "0")
								{
									metierDebit.AddCarte(contextemetier, null, null, null, debitVente.CodeClient, null);
									if (!metierDebit.IsCarte())
									{
										MetierClient metierClient = MetierClient.CreateClient(contextemetier);
										metierClient.SetMembreNom(debitVente.Nom);
										metierClient.SetMembrePrenom(debitVente.Prenom);
										metierClient.SetFamilleClientNoMagasin(entCaisse.MetierJourneeVente.GetEntVteNoMagasin());
										metierClient.SetFamilleClientDateCreate(entCaisse.MetierJourneeVente.GetEntVteDateVte());
										metierClient.SetAdressesNoPays(new long?(Convert.ToInt64(this._UserParams.LocalComportement.PaysDefaut)));
										metierClient.SetCodeBarre(debitVente.CodeClient);
										if (contextemetier.UserParams.LocalComportement.OptionClient.CarteDefaut != "")
										{
											metierClient.SetNoTypeCarte(new long?(Convert.ToInt64(contextemetier.UserParams.LocalComportement.OptionClient.CarteDefaut)));
										}
										metierClient.Sauvegarde(contextemetier, false);
										metierDebit.AddCarte(contextemetier, null, null, null, debitVente.CodeClient, null);
									}
								}
								if (debitVente.tagvte != "")
								{
									metierDebit.SetLigVteTag(debitVente.tagvte);
								}
								metierDebit.SetLigVteLibelle(debitVente.Libelle);
								metierDebit.AddCarte(contextemetier, null, null, null, debitVente.CodeClient, null);
								foreach (IVente.DetailVente detailVente in debitVente.ListDetail)
								{
									MetierDebit.DetVte detVte = null;
									// Lines with an EAN are added by barcode as a sale. The others
									// are added by sub-family number, which must convert to Int64.
									if (detailVente.Ean13 != "")
									{
										detVte = metierDebit.AddDetail(contextemetier, detailVente.Ean13, ralrifen_GestionStock.QueVeuxTu.TAction.Vente, 1, null);
									}
									else
									{
										// A sub-family number that still fails _AModifier is
										// looked up by its code (outside RFSPolaris mode). If that
										// fails too, it is reported and replaced by the default
										// sub-family, so the line is still written.
										if (!this._AModifier(detailVente.No_Sous_Famille) && num > 0)
										{
											if (this._InfoImportation[OptionImportion.RFSPolaris].TBool == TBool.False)
											{
												detailVente.No_Sous_Famille = this.IExtracteur.DonneeMoiLeNoDe(Reader, string.Format(this._RSousFamille, detailVente.Sous_Famille.Replace("'", "''"), this._No_Param_Referencier));
											}
											if (!this._AModifier(detailVente.No_Sous_Famille))
											{
												this.MessageErr(LoadPack.StringFormat("Le code sous-famille ({0}) n'est pas défini", new object[]
												{
													detailVente.Sous_Famille.ToUpper()
												}));
												detailVente.No_Sous_Famille = this._No_Sous_Famille;
											}
										}
										detVte = metierDebit.AddDetail(contextemetier, new long?(Convert.ToInt64(detailVente.No_Sous_Famille)), 1, null, null, null, null);
									}
									metierDebit.SetLigVteHeure(detailVente.Heure);
									if (detailVente.No_Vendeur == "")
									{
										detailVente.No_Vendeur = this._No_Vendeur;
									}
									detVte.SetVendeur(contextemetier, Convert.ToInt64(detailVente.No_Vendeur));
									// The quantity and prices from the file replace the values
									// that AddDetail set.
									detVte.PAMP = new decimal? (detailVente.Pamp);
									detVte.PV = detailVente.PVU;
									detVte.QT_Vte = (decimal)detailVente.Qte;
									detVte.PVT = detailVente.PVT;
									// With SansModifStock, Maj is set to OpMaj.Totale on every
									// line.
									if (this._SansModifStock)
									{
										detVte.Maj = OpMaj.Totale;
									}
									// Only lines that AddDetail marks as sale or promo get a
									// status from the promo code: "s" gives Solde, "r" gives
									// Radie, and "p", any other value or null gives Promo. All
									// other lines get Normal.
									if (detVte.IsSoldeOrPromo)
									{
										string codePromo = detailVente.CodePromo;
										switch (codePromo != null ? codePromo.ToLower() : "")
										{
										case "s":
											detVte.Statut = StatutVte.Solde;
											break;
										case "r":
											detVte.Statut = StatutVte.Radie;
											break;
										case "p":
											detVte.Statut = StatutVte.Promo;
											break;
										default:
											detVte.Statut = StatutVte.Promo;
											break;
										}
									}
									else
									{
										detVte.Statut = StatutVte.Normal;
									}
									num2++;
								}
								foreach (IVente.RegVente regVente in debitVente.ListReg)
								{
									// The payment type is matched in lower case. The amount and
									// currency amount come from the file, and a DateDif still at
									// MinValue becomes a null deferred date.
									MetierDebit.ModReg modReg = metierDebit.AddModReg(regVente.TypeReg.ToLower(), new decimal? (regVente.Rg), null, null, null);
									modReg.SetDevise(new decimal? (regVente.Devise), null);
									modReg.Date_Dif = ((regVente.DateDif != DateTime.MinValue) ? new DateTime?(regVente.DateDif) : null);
									modReg.Rg = regVente.Rg;
									num3++;
								}
								// A failed ticket save is logged as a warning together with the
								// ticket details when InfoVente can produce them. The loop then
								// moves on to the next ticket, so one bad ticket does not stop the
								// import.
								try
								{
									metierDebit.SetNomLogiciel(this.IExtracteur.NomImportation);
									metierDebit.Sauvegarde(contextemetier, true);
								}
								catch (Exception err)
								{
									string extra = "";
									try
									{
										extra = metierDebit.InfoVente().ToString();
									}
									catch
									{
									}
									contextemetier.Logs.Warning(err, "<br/>" + extra, new object[0]);
								}
							}
							Source.Stats.CurrentNbMade++;
						}
					}
				}
			});
			// Runs after the whole callback, including when the callback left early on an unknown
			// store.
			this._IExtracteur.SendToReplicateur(Source, this.AddControlFile());
		}

		private bool _SansModifStock;

		/// <summary>
		/// Key of the current store-and-date entry. It stays empty until the first valid header,
		/// and ticket, detail and payment lines are refused while it is empty.
		/// </summary>
		private string _Key = "";

		/// <summary>
		/// Tag of the current ticket. It is reset by each ticket line and cleared when the cashier
		/// cannot be found, which blocks detail and payment lines until the next valid ticket.
		/// </summary>
		private string _Tag = "";

		/// <summary>
		/// Till used by the lines that follow. It is set by header lines and by ticket lines that
		/// have their own till column.
		/// </summary>
		private int _Caisse;

		/// <summary>
		/// Built in memory as store-and-date, then till, then ticket tag. It is only written to the
		/// database by Enregistrement.
		/// </summary>
		private Dictionary<string, IVente.EntVente> _EntVente;

		/// <summary>
		/// Number of distinct tickets collected, used as the progress total when saving.
		/// </summary>
		private int _CptDebit;

		private string _No_Sous_Famille = "";

		private string _No_Vendeur = "";

		/// <summary>
		/// One store and sale date, with its tills keyed by till number. No_Magasin is the resolved
		/// number and Magasin is the code used to find it again.
		/// </summary>
		private class EntVente
		{
			public int Code_Magasin;

			public DateTime Date_Vte = DateTime.MinValue;

			public string No_Magasin = "";

			public string Magasin = "";

			public Dictionary<int, IVente.EntCaisse> DCaisse = new Dictionary<int, IVente.EntCaisse>();
		}

		/// <summary>
		/// One till of a sales day. Its tickets are keyed by tag, and MetierJourneeVente is only
		/// set during Enregistrement.
		/// </summary>
		private class EntCaisse
		{
			public int Caisse;

			public Dictionary<string, IVente.DebitVente> ListDebit = new Dictionary<string, IVente.DebitVente>();

			public MetierJourneeVente MetierJourneeVente;
		}

		/// <summary>
		/// One ticket with its item lines and payments. An empty tagvte or a null N_Debit turns off
		/// the matching duplicate check in Enregistrement.
		/// </summary>
		private class DebitVente
		{
			public List<IVente.DetailVente> ListDetail = new List<IVente.DetailVente>();

			public List<IVente.RegVente> ListReg = new List<IVente.RegVente>();

			public string CodeClient = "";

			public string Nom = "";

			public string Prenom = "";

			public string No_Caissier = "";

			public string Libelle = "";

			public string tagvte = "";

			public long? N_Debit = new long?(0L);
		}

		/// <summary>
		/// One item line. An empty Ean13 means it is recorded by sub-family, and an empty
		/// No_Vendeur means the default seller is used.
		/// </summary>
		private class DetailVente
		{
			public string Ean13 = "";

			public decimal Pamp;

			public DateTime Heure = DateTime.MinValue;

			public decimal PVU;

			public decimal PVT;

			public string No_Sous_Famille = "";

			public string Sous_Famille = "";

			public int Qte;

			public string CodePromo = "";

			public string No_CritMod = "%nil%";

			public string No_Article = "%nil%";

			public string No_Vendeur = "";
		}

		/// <summary>
		/// One payment. Rg and Devise are already divided by 100 when TypeDePrix is on, and DateDif
		/// stays MinValue when there is no deferred date.
		/// </summary>
		private class RegVente
		{
			public decimal Rg;

			public decimal Devise;

			public ComportementReglement OReg;

			public string NomDevise = "";

			public DateTime DateDif = DateTime.MinValue;

			public string TypeReg = "";
		}
	}
}
