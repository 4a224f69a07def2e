/*
 * Reads a receipt file one line at a time and turns it into stock movement vouchers. Import
 * receives each line and looks up its barcode or model reference in the database to get a model
 * criterion, a size and an article. It merges lines into LigneRec entries keyed by store,
 * collection, criterion, delivery date and tag, with one structureTaille per barcode holding the
 * quantity and prices. Init must run first, because it creates _DicLignes and clears erreurcode,
 * which Import fills. Enregistrement then sorts the merged lines, groups them into voucher
 * headers, writes details and prices, and commits inside a transaction whose closing handler
 * closes the vouchers and reports them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LoadResources;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Mouvement;
using fenroLix.Common;
using fenroLix.Utilitaire;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;

namespace fenroLix.Importateur
{
	public class IReception : Extracteur
	{
		#region Déclarations

		/// <summary>
		/// One merged receipt line for a single model criterion. Tailles is keyed by barcode, so
		/// repeated barcodes in the file add to one size entry.
		/// </summary>
		private class LigneRec
		{
			public long? No_CritMod;
			public StructNo NoMagasin;
			public StructNo NoCollection;
			public StructNo NoFournisseur;
			public bool Pm;
			/// <summary>
			/// Stays at MinValue when the delivery-date column is active but fails to parse,
			/// because Import only logs that error.
			/// </summary>
			public DateTime DateLiv = DateTime.MinValue;
			public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
			public string Magasin = "";
			public string Collection = "";
			public string TagMvt = "";
			public string memo = "";
		}

		/// <summary>
		/// One size of a LigneRec. PCF, PA_Reel, Pv and PvHT may be converted to the store
		/// currency. The *file fields keep the file values after any /100 scaling, for the
		/// double-currency amounts.
		/// </summary>
		private class structureTaille
		{
			public long? No_Article;
			public long? No_LibTaille;
			public decimal PCF;
			public decimal PA_Reel;
			public decimal Pv;
			public decimal PvHT;
			public int Qte;
			public string Gencod = "";

			public decimal PCFfile;
			public decimal Pvfile;
			public decimal PvHTfile;
			public decimal PA_Reelfile;
		}
		/// <summary>
		/// Keyed by ClefLigneImport and created in Init. It holds the state shared between Import
		/// and Enregistrement.
		/// </summary>
		private Dictionary<string, IReception.LigneRec> _DicLignes;
		private decimal _Frais;
		private RModele _RModele;

		/// <summary>
		/// Set by Import when a code or model matches no row. Enregistrement aborts on it when the
		/// StopImportGencod option is on.
		/// </summary>
		private bool erreurcode;

		private DateTime _DateBon = DateTime.MinValue;
		/// <summary>
		/// Purchase price coefficient, 1 by default. It derives PA from PCF only when the file has
		/// no PA_Reel column.
		/// </summary>
		private decimal _Coef_Pa = 1M;
		#endregion Déclarations
		/// <summary>
		/// Converts the string identifiers with ToNo and delegates to the numeric constructor.
		/// </summary>
		public IReception(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_Magasin, DateTime DateBon, decimal Coef_Pa, decimal Frais, bool ForcerMonnaies, string No_Monnaies)
			: this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier), ToNo(No_Collection), ToNo(No_Marque), ToNo(No_Magasin), DateBon, Coef_Pa, Frais, ForcerMonnaies, ToNo(No_Monnaies)) { }
		public IReception(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier, long No_Collection, long No_Marque, long No_Magasin, DateTime DateBon, decimal Coef_Pa, decimal Frais, bool ForcerMonnaies, long No_Monnaies)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
		{
			_No_Magasin = No_Magasin;
			_DateBon = DateBon;
			_Coef_Pa = Coef_Pa;
			_Frais = Frais;
			_No_Marque = No_Marque;
			// RModele is bound to the brand and builds the WHERE clause for the model-based
			// lookup.
			_RModele = new RModele(this, No_Marque);

			TitreTraitement = "Importation des réceptions".Translate();
		}
		#region propriété IExtracteur

		public override TImp TypeImport
		{
			get
			{
				return TImp.Reception;
			}
		}

		#endregion propriété IExtracteur

		#region lecteur

		protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
		{
			//Arrondi
			Arrondi arr = (Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;

			//Extraction
			LigneRec LigneImport = new LigneRec();
			string ClefLigneImport = "";
			string GencodFormatReferenceCouleurTaille = null;
			// The barcode extracted from the line. The model lookup takes it by ref and may
			// rewrite it, and the rewritten value becomes the Tailles key.
			string Gencod = this.Gencod(Ligne, true);

			// ClefLigneImport is passed by ref here, but it is replaced by the full key built
			// further down.
			LigneImport.NoMagasin = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Magasin, ref ClefLigneImport, _No_Magasin);
			LigneImport.NoFournisseur = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Fournisseur, ref ClefLigneImport, _No_Fournisseur);

			InfoChamp champ = _InfoImportation[ChampDImportation.EnteteMvt];
			if(champ.Actif)
			{
				// The tag is cut to the size of the entmvt.tag column. With TagCle it is replaced
				// by the result of Ean13.CalculEan.
				LigneImport.TagMvt = ContexteMetier.ALaBonneTaille(champ.Champ.ToLower(), "entmvt", "tag");
				if(_InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
				{
					LigneImport.TagMvt = Ean13.CalculEan(LigneImport.TagMvt);
				}
			}

			champ = _InfoImportation[ChampDImportation.memo];
			if(champ.Actif)
			{
				LigneImport.memo = champ.Champ;
			}

			// récupération du N° de modèle et libellé de la taille
			string SQL;
			// Two lookups. One goes by model through the RModele clause; the other goes by barcode
			// through code and critcode, with quotes doubled before the barcode enters the SQL
			// text.
			if(_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
			{
				SQL = string.Format(@"SELECT a.no_critmod, a.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE a.no_magasin = '{0}' AND {1}", LigneImport.NoMagasin.No, _RModele.RetourWhere(ContexteMetier, ref Gencod, false));
			}
			else
			{
				SQL = string.Format(@"SELECT cc.no_critmod, cc.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}') LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{1}' AND {2}", LigneImport.NoMagasin.No, Gencod.Replace("'", "''"), ConditionCode.RetourWhereArticle("c"));
			}
			long? LibTailleArticle = null;
			long? ArticleArticle = null;
			bool testlecture = false;
			// Each returned row overwrites the captured values, so the last row wins. Pm is read
			// only when an article exists for the store and stays false otherwise.
			ContexteMetier.SQLReader(SQL, data =>
				{
					testlecture = true;
					LigneImport.No_CritMod = data.DataReader.GetInt64(0);
					LibTailleArticle = data.DataReader.GetInt64(1);
					LigneImport.Pm = false;

					//Ajout
					if(!data.DataReader.IsDBNull(2))
					{
						ArticleArticle = data.DataReader.GetInt64(2);
						data.DataReader.GetDecimal(4);
						LigneImport.Pm = data.DataReader.GetBoolean(6);
						if(!data.DataReader.IsDBNull(5))
						{
							data.DataReader.GetDecimal(5);
						}
						if(!data.DataReader.IsDBNull(7))
						{
							data.DataReader.GetDecimal(7);
						}
					}
				});
			// No row means an unknown code. The flag is raised and the line is dropped; the
			// message shows only the text before the first '-'.
			if(!testlecture)
			{
				erreurcode = true;
				MessageErr("Le code ou le modèle ({0}) n'existe pas dans la base".StringFormat(Gencod.Split('-')[0]));
				return;
			}
			//Extraction
			champ = _InfoImportation[ChampDImportation.DateLiv];
			if(champ.Actif)
			{
				try
				{
					// On a parse error the message is logged and DateLiv keeps MinValue, so the
					// line still gets merged under that date.
					LigneImport.DateLiv = DeFormatDate(champ.Champ, OptionImportion.TypeDate);
				}
				catch
				{
					MessageErr("Erreur de format de date ({0})".StringFormat(champ.Champ));
				}
			}
			else
			{
				LigneImport.DateLiv = _DateBon;
			}

			LigneImport.NoCollection = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Collection, ref GencodFormatReferenceCouleurTaille, _No_Collection);
			// With AutoCollection on, the extracted collection is replaced by one chosen from the
			// delivery date.
			if((TBool)_InfoImportation[OptionImportion.AutoCollection].Donnee == TBool.True)
			{
				LigneImport.NoCollection = new StructNo(MetierCollection.AutoCollection(ContexteMetier, LigneImport.DateLiv, true));
			}

			// Example: store 3, collection 12, criterion 450 and an empty tag give
			// "'3-12-450-<short date>-". The date uses the culture's short format.
			ClefLigneImport = string.Format(@"'{0}-{1}-{2}-{3:d}-{4}", LigneImport.NoMagasin.No, LigneImport.NoCollection.No, LigneImport.No_CritMod, LigneImport.DateLiv, LigneImport.TagMvt);

			//synthese     
			if(!_DicLignes.ContainsKey(ClefLigneImport))
			{
				_DicLignes.Add(ClefLigneImport, LigneImport);
			}
			else
			{
				LigneImport = _DicLignes[ClefLigneImport];
			}

			structureTaille Taille;
			// The first occurrence of the barcode in this line builds a new size. A later
			// occurrence only changes the quantity, in the else branch.
			if(!LigneImport.Tailles.ContainsKey(Gencod))
			{
				Taille = new structureTaille();
				Taille.No_Article = ArticleArticle;
				Taille.No_LibTaille = LibTailleArticle;
				// A PA column fills both PCF and PA_Reel. An active PA_Reel column then overrides
				// PA_Reel alone.
				InfoChamp PcfEnImport = _InfoImportation[ChampDImportation.PA];
				if(PcfEnImport.Actif)
				{
					Taille.PCF = PcfEnImport.ChampNumeric;
					Taille.PCFfile = PcfEnImport.ChampNumeric;

					Taille.PA_Reel = PcfEnImport.ChampNumeric;
					Taille.PA_Reelfile = PcfEnImport.ChampNumeric;
				}
				InfoChamp PARiEnImport = _InfoImportation[ChampDImportation.PA_Reel];
				if(PARiEnImport.Actif)
				{
					Taille.PA_Reel = PARiEnImport.ChampNumeric;
					Taille.PA_Reelfile = PARiEnImport.ChampNumeric;
				}
				InfoChamp PvEnImport = _InfoImportation[ChampDImportation.PV];
				InfoChamp PVHTEnImport = _InfoImportation[ChampDImportation.PVHT];
				if(PvEnImport.Actif)
				{
					Taille.Pv = PvEnImport.ChampNumeric;
					Taille.Pvfile = PvEnImport.ChampNumeric;
				}
				if(PVHTEnImport.Actif)
				{
					Taille.PvHT = PVHTEnImport.ChampNumeric;
					Taille.PvHTfile = PVHTEnImport.ChampNumeric;
				}
				// With TypeDePrix on, file prices are in hundredths, so 1250 becomes 12.50. The
				// file copies are scaled as well.
				if((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
				{
					if(PcfEnImport.Actif)
					{
						Taille.PCF /= 100;
						Taille.PCFfile /= 100;

						Taille.PA_Reel /= 100;
						Taille.PA_Reelfile /= 100;
					}
					else if(PARiEnImport.Actif)
					{
						Taille.PA_Reel /= 100;
						Taille.PA_Reelfile /= 100;
					}
					if(PvEnImport.Actif)
					{
						Taille.Pv /= 100;
						Taille.Pvfile /= 100;
					}
					if(PVHTEnImport.Actif)
					{
						Taille.PvHT /= 100;
						Taille.PvHTfile /= 100;
					}
				}
				// Only the working prices are converted; the *file copies keep file currency.
				// Inversermonnaies swaps the source and target parities.
				if(_ForcerMonnaies)
				{
					// Permettre d'inverser le sens de conversion
					MetierMonnaiesParites Devise1, Devise2;
					Devise1 = Devise2 = null;
					if((int)(TBool)_InfoImportation[OptionImportion.Inversermonnaies].Donnee == 0)
					{
						Devise1 = RetourMonnaiesMagasin(ContexteMetier, LigneImport.NoMagasin.No);
						Devise2 = _MetierMonnaiesParites;
					}
					else
					{
						Devise2 = RetourMonnaiesMagasin(ContexteMetier, LigneImport.NoMagasin.No); //Dévise Magasin
						Devise1 = _MetierMonnaiesParites; //Dévise Fichier
					}
					if(PcfEnImport.Actif)
					{
						Taille.PCF = Devise1.ToConvert(Taille.PCF, Devise2, _UserParams.LocalComportement.TailleDecimal);
						Taille.PA_Reel = Devise1.ToConvert(Taille.PA_Reel, Devise2, _UserParams.LocalComportement.TailleDecimal);
					}
					else if(PARiEnImport.Actif)
					{
						Taille.PA_Reel = Devise1.ToConvert(Taille.PA_Reel, Devise2, _UserParams.LocalComportement.TailleDecimal);
					}
					// on ne convertit pas en cas d'ajuster au tarif #6
					if((int)(TBool)_InfoImportation[OptionImportion.ChangementMonnaisPA].Donnee == 0)
					{
						// This runs when ChangementMonnaisPA is off. Sale prices are then
						// converted too and rounded with the configured Arrondi.
						if(PvEnImport.Actif)
						{
							Taille.Pv = arr.Round(Devise1.ToConvert(Taille.Pv, Devise2, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
						}
						if(PVHTEnImport.Actif)
						{
							Taille.PvHT = arr.Round(Devise1.ToConvert(Taille.PvHT, Devise2, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
						}
					}
				}
				InfoChamp Qte = _InfoImportation[ChampDImportation.Qte];
				if(Qte.Actif)
				{
					Taille.Qte = Qte.ChampInt;
				}
				// Whether the size is kept depends on the movement type. SF always keeps it. AE
				// and RF need a nonzero quantity. RP and LD need a positive one. Rejected sizes
				// are only reported.
				switch((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee)
				{
					case TBonMvt.SF:
						LigneImport.Tailles.Add(Gencod, Taille);
						break;
					case TBonMvt.AE:
						if(Taille.Qte != 0)
						{
							LigneImport.Tailles.Add(Gencod, Taille);
						}
						else
						{
							IExtracteur.Message("Il n'a pas de quantité pour le gencod ({0})".StringFormat(Gencod));
						}

						break;
					case TBonMvt.RF:
						if(Taille.Qte != 0)
						{
							LigneImport.Tailles.Add(Gencod, Taille);
							// The object already added is changed, so the stored quantity is
							// negative: 5 and -5 both become -5.
							Taille.Qte = -Math.Abs(Taille.Qte);
						}
						else
						{
							IExtracteur.Message("Il n'a pas de quantité pour le gencod ({0})".StringFormat(Gencod));
						}

						break;
					case TBonMvt.RP:
					case TBonMvt.LD:
						if(Taille.Qte > 0)
						{
							LigneImport.Tailles.Add(Gencod, Taille);
						}
						else
						{
							IExtracteur.Message("Il n'a pas de quantité pour le gencod ({0})".StringFormat(Gencod));
						}

						break;
				}
			}
			else
			{
				// For a repeated barcode, RF subtracts the absolute quantity and other types add
				// it. The prices of the first occurrence are kept and the duplicate is reported as
				// an error.
				InfoChamp Qte = _InfoImportation[ChampDImportation.Qte];
				if(Qte.Actif)
				{
					if((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee == TBonMvt.RF)
					{
						LigneImport.Tailles[Gencod].Qte -= Math.Abs(Qte.ChampInt);
					}
					else
					{
						LigneImport.Tailles[Gencod].Qte += Qte.ChampInt;
					}
				}
				MessageErr("Seconde entrée pour le gencod ({0})".StringFormat(Gencod));
			}
		}
		#endregion lecteur

		#region Enregistrement

		/// <summary>
		/// Resets the merge state. It must run before any Import call for a new file.
		/// </summary>
		protected override void Init(ContexteMetier ContexteMetier)
		{
			base.Init(ContexteMetier);

			_DicLignes = new Dictionary<string, IReception.LigneRec>();
			erreurcode = false;
		}

		/// <summary>
		/// Opens a transaction whose closing handler works on the dicEnt instance shared with
		/// Enregistrement. Unless NoCloture is set, it closes every header. It then lists each
		/// voucher code and collection linked through entmulti to the saved headers, and empties
		/// dicEnt.
		/// </summary>
		private ContexteMetier.ContexteTransaction Transaction(ContexteMetier ContexteMetier, Dictionary<string, MetierEntrer> dicEnt)
		{
			ContexteMetier.ContexteTransaction ctxT = ContexteMetier.Transaction(true);
			ctxT.EvCloture += delegate(object sender, ContexteMetier.ContextEventCommitArgs e)
				{
					//clôture
					if((int)_InfoImportation[OptionImportion.NoCloture].TBool == 0)
					{
						foreach(MetierEntrer entr in dicEnt.Values)
						{
							entr.Cloture(ContexteMetier, false, false);
						}
					}
					//visualisation
					var nums = new List<long>();
					foreach(MetierEntrer entr in dicEnt.Values)
					{
						nums.AddRange(entr.GetNoEntetes());
					}
					ContexteMetier.SQLReader("SELECT DISTINCT e.code_ent, co.libelle FROM entmvt AS e LEFT JOIN collection AS co USING(no_collection) WHERE e.entmulti IN(SELECT entmulti FROM entmvt WHERE no_entmvt IN({0}))".StringFormat(StringSQL.GenerationIN(nums)), data =>
						{
							IExtracteur.Message("Création ou modification du bon de réception N° {0} de la collection {1}".StringFormat(ProcedureFormatage.PCode(_UserParams, null, data.DataReader.GetInt64(0)), data.DataReader.GetString(1)));
						});
					dicEnt.Clear();
				};
			return ctxT;
		}

		// Difference dans la valorisation des données scanné.
		// PA = ligneRec.PA : Le champ PA ne vaut pas 0

		// PA = 0
		//	Coef_pa = 1 -> PA = 0
		//	Coef_pa <> 1 -> PA = Coef_Pa * ligneRec.PCF

		protected override void Enregistrement(ContexteMetier ContexteMetier)
		{
			// Writes the merged lines as vouchers. Any exception rolls back and is rethrown
			// wrapped as "RollBack".
			ProgressInit(ContexteMetier, _DicLignes.Count, false);

			// This aborts before anything is written when an unknown code was met and
			// StopImportGencod is on.
			if(_InfoImportation[OptionImportion.StopImportGencod].TBool == TBool.True && erreurcode)
			{
				throw new Exception("Traitement du fichier abandonné pour gencod non reconnu".StringFormat());
			}

			var dicEnt = new Dictionary<string, MetierEntrer>();
			ContexteMetier.ContexteTransaction ContexteTransaction = Transaction(ContexteMetier, dicEnt);
			try
			{
				int cptLignecmd = 0;
				InfoChamp Magasin = _InfoImportation[ChampDImportation.Magasin];
				InfoChamp Collection = _InfoImportation[ChampDImportation.Collection];
				// on prend les prix s'il y en a
				InfoChamp PaEnImport = _InfoImportation[ChampDImportation.PA_Reel];
				var dicEntreeSort = new Dictionary<MetierEntrer, List<MetierEntrer.Ligne>>();
				List<LigneRec> listeLigneRec = new List<LigneRec>();
				listeLigneRec.AddRange(_DicLignes.Values);
				// Sorting by store, collection, date, tag and then criterion makes lines of the
				// same header consecutive. .Value throws if a store, collection or criterion
				// number is null.
				listeLigneRec.Sort((x, y) =>
					{
						int retcmp;
						retcmp = x.NoMagasin.No.Value.CompareTo(y.NoMagasin.No.Value);
						if(retcmp != 0)
						{
							return retcmp;
						}
						retcmp = x.NoCollection.No.Value.CompareTo(y.NoCollection.No.Value);
						if(retcmp != 0)
						{
							return retcmp;
						}
						retcmp = x.DateLiv.CompareTo(y.DateLiv);
						if(retcmp != 0)
						{
							return retcmp;
						}
						retcmp = x.TagMvt.CompareTo(y.TagMvt);
						if(retcmp != 0)
						{
							return retcmp;
						}
						retcmp = x.No_CritMod.Value.CompareTo(y.No_CritMod.Value);
						return retcmp;
					});

				foreach(LigneRec ligneRec in listeLigneRec)
				{
					// Lines whose sizes were all rejected in Import produce nothing.
					if(ligneRec.Tailles.Count == 0)
					{
						continue;
					}
					// The header key has no criterion, so all criteria with the same store,
					// collection, date and tag share one voucher.
					string ClefDicEnt = string.Format(@"{0}-{1}-{2:d}-{3}", ligneRec.NoMagasin.No, ligneRec.NoCollection.No, ligneRec.DateLiv, ligneRec.TagMvt);
					MetierEntrer EntReception = null;
					if(!dicEnt.ContainsKey(ClefDicEnt))
					{
						// With AutoTransaction, each new header after the first commits the work
						// so far. A new transaction is then opened on the same dicEnt.
						if(_InfoImportation[OptionImportion.AutoTransaction].TBool == TBool.True && dicEnt.Count > 0)
						{
							ContexteMetier.Commit();
							ContexteTransaction = Transaction(ContexteMetier, dicEnt);
						}
						//Création de la premiere entete
						EntReception = MetierEntrer.CreateReception(ContexteMetier);

						// attention il peut manquer des informations si le bon reçu n'a pas magasin, coefpa etc...
						EntReception.AddEntete(Convert.ToInt64(ligneRec.NoMagasin.No));
						// The coefficient is applied only when no PA_Reel column supplies purchase
						// prices; otherwise it is 1.
						if(!PaEnImport.Actif)
							// ne pas ajouter le coef_pa si un prix d'achat est entré
						{
							EntReception.SetAllCoefPa(_Coef_Pa);
						}
						else
						{
							EntReception.SetAllCoefPa(1);
						}

						EntReception.SetAllDateEnt(ligneRec.DateLiv);
						EntReception.SetAllNoFournisseur(Convert.ToInt64(ligneRec.NoFournisseur.No));

						// Stock (SF) and adjustment entry (AE) vouchers carry no supplier. For LD,
						// MvtRp decides between a depot delivery and a plain reception.
						switch((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee)
						{
							case TBonMvt.SF:
								EntReception.SetAllFlagType(TypeMvt.Stock);
								EntReception.SetAllNoFournisseur(null);
								break;
							case TBonMvt.RP:
								EntReception.SetAllFlagType(TypeMvt.Reception);
								break;
							case TBonMvt.RF:
								EntReception.SetAllFlagType(TypeMvt.RetourFournisseur);
								break;
							case TBonMvt.AE:
								EntReception.SetAllFlagType(TypeMvt.Entree);
								EntReception.SetAllNoFournisseur(null);
								break;
							case TBonMvt.LD:
								if((int)_InfoImportation[OptionImportion.MvtRp].TBool == 0)
								{
									EntReception.SetAllFlagType(TypeMvt.LivraisonDepot);
								}
								else
								{
									EntReception.SetAllFlagType(TypeMvt.Reception);
								}
								break;
						}
						EntReception.SetAllNoCollection(Convert.ToInt64(ligneRec.NoCollection.No));
						EntReception.SetAllFrais(_Frais);
						EntReception.SetAllLibelle(ContexteMetier.ALaBonneTaille("Importation du fichier {0}".StringFormat(new FileInfo(_FileName).Name), "entmvt", "libelle"));
						EntReception.SetAllTag(ligneRec.TagMvt);
						EntReception.SetAllMemo(ligneRec.memo);

						//Monnaie
						if(_ForcerMonnaies)
						{
							EntReception.SetDoubleMonnaie(ContexteMetier, _MetierMonnaiesParites);
						}

						dicEnt.Add(ClefDicEnt, EntReception);
					}
					else
					{
						EntReception = dicEnt[ClefDicEnt];
					}
					cptLignecmd++;

					// Creation d'une ligne de detail
					List<MetierEntrer.Ligne> Lignes = EntReception.AddLigne(ContexteMetier, null, Convert.ToInt64(ligneRec.No_CritMod), null, true);
					if(Lignes.Count == 0)
					{
						MessageErr("Le critère {0} est certainement en quarantaine".StringFormat(ligneRec.No_CritMod));
						continue;
					}
					MetierEntrer.Ligne Ligne = Lignes[0];
					if(!dicEntreeSort.ContainsKey(EntReception))
					{
						dicEntreeSort.Add(EntReception, new List<MetierEntrer.Ligne>());
					}
					dicEntreeSort[EntReception].Add(Ligne);
					int TotalQte = 0;
					foreach(structureTaille Taille in ligneRec.Tailles.Values)
					{
						// A detail already on the line gets the file quantity combined into it.
						// Such details are not counted in TotalQte.
						MetierEntrer.Detail detail = Ligne.GetDetail(Convert.ToInt64(Taille.No_LibTaille));
						if(detail != null)
						{
							if((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee == TBonMvt.SF)
							{
								//Calcul de la différence
								// stock = 7
								// value = 5
								// 5 - 7 = -2
								int qte = Taille.Qte - detail.AStock;
								// SF turns the file quantity into the difference from stock and
								// never goes below zero stock. With stock 7 and file -3, qte is
								// -10, so it is clamped to -7.
								if(detail.AStock + qte < 0)
								{
									qte = 0 - detail.AStock;
								}
								detail.Qte = qte;
							}
							else
							{
								detail.Qte += Taille.Qte;
							}
						}
						else
						{
							// A known article is added directly. Otherwise the detail is added by
							// size, for the criterion of the line.
							if(Taille.No_Article.HasValue)
							{
								detail = Ligne.AddDetail(ContexteMetier, Convert.ToInt64(Taille.No_Article));
							}
							else
							{
								detail = Ligne.AddDetail(ContexteMetier, null, Convert.ToInt64(Taille.No_LibTaille));
							}
							if((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee == TBonMvt.SF)
							{
								//Calcul de la différence
								int qte = Taille.Qte - detail.AStock;
								if(detail.AStock + qte < 0)
								{
									qte = 0 - detail.AStock;
								}
								detail.Qte = qte;
							}
							else
							{
								detail.Qte = Taille.Qte;
							}
							// TotalQte sums absolute quantities, so the voucher is saved only if
							// some new detail moves stock.
							TotalQte += Math.Abs(detail.Qte);

							// Only positive file prices are applied, so a zero leaves the values
							// set by AddDetail.
							if(Taille.PCF > 0)
							{
								detail.PCF = Taille.PCF;
							}

							if(PaEnImport.Actif)
							{
								if(Taille.PA_Reel > 0)
								{
									detail.PA = Taille.PA_Reel;
								}
							}
							else
							{
								// Without PA_Reel: PCF 20 and coefficient 2 give PA 40. Without a
								// file PCF, a coefficient other than 1 is applied to the detail's
								// own PCF.
								if(Taille.PCF > 0)
								{
									detail.PA = Taille.PCF * _Coef_Pa;
								}
								else if(_Coef_Pa != 1)
								{
									detail.PA = detail.PCF * _Coef_Pa;
								}
							}
							if(Taille.Pv > 0 || Taille.PvHT > 0)
							{
								detail.SetPV(Taille.Pv, Taille.PvHT);
							}

							// on remplit les champs pour les fichiers monnaies differentes
							if(_ForcerMonnaies)
							{
								// The double-currency amounts use the unconverted file values. The
								// PA is PA_Reelfile when that column is active, otherwise PCFfile
								// times the coefficient.
								detail.AddPaMonnaies(_MetierMonnaiesParites.GetPariteNoMonnaies(), Taille.PCFfile, PaEnImport.Actif ? Taille.PA_Reelfile : Taille.PCFfile * _Coef_Pa);
								detail.SetPV2(Taille.Pvfile, Taille.PvHTfile);
							}
						}
					}
					if(TotalQte != 0)
					{
						((CMetier)EntReception).Sauvegarde(ContexteMetier, true);
					}
				}
				// The progress total is reset to the number of processed lines before the
				// replication job is queued and the final commit is made.
				ProgressInit(ContexteMetier, cptLignecmd, true);
				// Mise à jour système
				ContexteMetier.SendToReplicateur(AddControlFile(), Constantes.RepPriorities.Standard, Constantes.JobTypes.MiseaJourClient);
				ContexteMetier.Commit();
			}
			catch(Exception err)
			{
				ContexteMetier.RollBack();
				throw new Exception("RollBack", err);
			}
		}

		#endregion Enregistrement
	}
}
