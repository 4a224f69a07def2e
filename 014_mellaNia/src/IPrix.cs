/*
 * Imports a price-change file into reception-type stock movements. For each file line, Import
 * finds the target stores and collection and queries the sizes that match the line's code or model
 * in each store. It merges the results into one LigneRec per store, collection and model in
 * _DicLignes, and AddTaille fills in the per-size prices. Init must run first because it creates
 * _DicLignes. When no error was counted and the extractor is graphical, Fin calls Enregistrement,
 * which builds one movement per store-collection pair. Enregistrement saves everything in a single
 * transaction and rolls it back if any exception is thrown.
 */
using System;
using System.Text;
using System.Collections.Generic;
using LoadResources;

namespace mellaNia
{
	namespace Importateur
	{
		/// <summary>
		/// State carried between per-line calls lives in _DicLignes and _ListMagasin, so one
		/// instance accumulates the whole file before Enregistrement writes it.
		/// </summary>
		public class IPrix : mellaNia.Utilitaire.Extracteur
		{
			/// <summary>
			/// Prices for one size of a model. The fields ending in "file" keep the values taken
			/// from the file before any currency conversion in AddTaille, while the others may be
			/// converted.
			/// </summary>
			private class structureTaille
			{
				/// <summary>
				/// Catalogue purchase price, as named in the error message of AddTaille.
				/// </summary>
				public decimal PCF;

				public decimal PA_Reel;

				public decimal Pv;

				public decimal PvHT;

				public decimal PvfileHT;

				public decimal PARevient;

				/// <summary>
				/// Copied from the article's stock column.
				/// </summary>
				public int Qte;

				/// <summary>
				/// Set only when the PAMP import field is active.
				/// </summary>
				public decimal Pamp;

				public decimal PCFfile;

				public decimal PA_Reelfile;

				public decimal Pvfile;

				public string No_Article = "";

				public string No_LibTaille = "";
			}

			/// <summary>
			/// One record per store, collection and model key built in Import. Tailles is keyed by
			/// article number, or by "T" plus the size number when the size has no article in that
			/// store.
			/// </summary>
			private class LigneRec
			{
				/// <summary>
				/// Read from the cm.pm column of the query.
				/// </summary>
				public bool Pm;

				public string No_CritMod = "";

				public string No_Magasin = "";

				public string No_Collection = "";

				public string No_Groupe_Taxe = "";

				public Dictionary<string, mellaNia.Importateur.IPrix.structureTaille> Tailles = new Dictionary<string, mellaNia.Importateur.IPrix.structureTaille>();

				public string Magasin = "";

				public string Collection = "";

				/// <summary>
				/// Import overwrites this for every matching row, so the last row's date wins.
				/// Enregistrement uses it only when it creates a movement header.
				/// </summary>
				public DateTime DateActif = DateTime.Now;

				public LigneRec()
				{
				}
			}

			/// <summary>
			/// Created in Init; its key has the form 'store-collection-model with a leading quote,
			/// as built in Import.
			/// </summary>
			private Dictionary<string, IPrix.LigneRec> _DicLignes;

			private string _No_Marque = "";

			private DateTime _DateBon;

			/// <summary>
			/// Starts as the constructor's list and is replaced by a single store on each line when
			/// the store column is active.
			/// </summary>
			private List<string> _ListMagasin;

			/// <summary>
			/// Builds the WHERE clause used by the model search in Import.
			/// </summary>
			private mellaNia.Utilitaire.RModele _RModele;

			public IPrix(mellaNia.Utilitaire.IExtracteur IExtracteur, TemplateObjet.ParamsControl.IParamsValues UserParams, mellaNia.Common.OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, List<string> ListMagasin, DateTime DateBon, bool ForcerMonnaies, string No_Monnaies)
				: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
			{
				_ListMagasin = ListMagasin;
				_No_Marque = No_Marque;
				_DateBon = DateBon;
				// Built with the brand number and this extractor, so the model lookup shares this
				// importer's state.
				_RModele = new mellaNia.Utilitaire.RModele(this, No_Marque);
			}

			public override mellaNia.Common.TImp TypeImport
			{
				get
				{
					return mellaNia.Common.TImp.ChangementPrix;
				}
			}

			protected override void Import(TemplateObjet.ProgressTraitment Source, int Cpt, string Ligne)
			{
				RepGestionBase.ContexteMetier contextemetier = IExtracteur.CreateContexteMetier(Source);
				string cle = "";
				string cleCollection = null;
				// The code read from the line; the model search may rewrite it through the ref
				// argument of RetourWhere.
				string code = Gencod(Ligne, true);
				DalvaFen.InfoTable tableMagasin = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
				DalvaFen.InfoTable tableCollection = _IExtracteur.InfoTables.ReturnObject("ref_collection");
				DalvaFen.DescriptionChamp champCodeMagasin = tableMagasin.Champs.ReturnObject("code_magasin");
				DalvaFen.DescriptionChamp champCodeCollection = tableCollection.Champs.ReturnObject("code_collection");
				mellaNia.Common.InfoChamp infoMagasin = _InfoImportation[mellaNia.Common.ChampDImportation.Magasin];
				// With a store column, each line targets only its own store; otherwise every store
				// passed to the constructor is processed.
				if (infoMagasin.Actif)
				{
					_ListMagasin = new List<string>();
					string noMagasin = "";
					string codeMagasin = infoMagasin.Champ;
					// When the Polaris option is off, an unknown code makes _CalculNo return an
					// empty number. The pending instructions are then sent to the replicator and
					// cleared before the line is abandoned.
					if (_InfoImportation[mellaNia.Common.OptionImportion.MagasinPolaris].TBool == mellaNia.Common.TBool.False)
					{
						noMagasin = _CalculNo(Source, ALaBonneTaille(infoMagasin.Champ, champCodeMagasin), _ErrMagasin, _RMagasin, ref _OpenMagasin, ref codeMagasin, "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref cle, null);
						if (noMagasin == "")
						{
							_IExtracteur.SendToReplicateur(Source, _Instructions);
							_Instructions.Clear();
							return;
						}
						_ListMagasin.Add(noMagasin);
					}
					else
					{
						// When the Polaris option is on, the store number comes from NoMagasin,
						// and an empty result drops the line without flushing instructions.
						noMagasin = NoMagasin(Source, ALaBonneTaille(infoMagasin.Champ, champCodeMagasin));
						if (noMagasin == "")
						{
							return;
						}
						_ListMagasin.Add(noMagasin);
					}
				}
				string no_collection = "";
				string rcollection = "";
				mellaNia.Common.InfoChamp infoCollection = _InfoImportation[mellaNia.Common.ChampDImportation.Collection];
				if (infoCollection.Actif)
				{
					no_collection = _CalculNo(Source, ALaBonneTaille(infoCollection.Champ, champCodeCollection), _ErrCollection, _RCollection, ref _OpenCollection, ref rcollection, "ref_collection", "code_collection", LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref cleCollection, null);
				}
				else
				{
					// Without a collection column, the collection given to the constructor is used
					// for every line.
					no_collection = _No_Collection;
				}
				foreach (string nomagasin in _ListMagasin)
				{
					// The result is not kept here; AddTaille calls it again when it converts
					// currencies.
					RetourMonnaiesMagasin(contextemetier, nomagasin);
					string requete = "";
					// The model search reads article rows directly, so only sizes that already
					// have an article in this store are returned. The barcode search starts from
					// code and critcode and LEFT JOINs article, so it returns sizes that have no
					// article too, with a NULL article number.
					if (_InfoImportation[mellaNia.Common.OptionImportion.RechercheModele].TBool == mellaNia.Common.TBool.True)
					{
						requete = string.Format("SELECT a.no_critmod, a.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.stock, a.pa, a.pvaht FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE a.no_magasin = '{0}' AND {1}", nomagasin, _RModele.RetourWhere(Source, Cpt, Ligne, ref code, false));
					}
					else
					{
						// Single quotes in the code are doubled because the code is embedded in
						// the SQL string literal.
						requete = string.Format("SELECT cc.no_critmod, cc.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.stock, a.pa, a.pvaht FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}') LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{1}' AND {2}", nomagasin, code.Replace("'", "''"), DalvaFen.ConditionCode.RetourWhereArticle("c"));
					}
					RepGestionSQL.SQLDirectReader sqlReader = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, requete);
					// ContextReturnData starts as null and receives the last row read, so a null
					// value after Execute means the query returned no row.
					sqlReader.DatasTraitment += (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult) =>
					{
						Reader.ContextReturnData = null;
						while (SqlDataResult.DataReader.Read())
						{
							Reader.CancelCheck();
							IPrix.LigneRec ligne = new IPrix.LigneRec();
							ligne.No_Magasin = nomagasin;
							DateTime dateActif = DateTime.Now;
							mellaNia.Common.InfoChamp infoDate = _InfoImportation[mellaNia.Common.ChampDImportation.DateActive];
							// If the date cannot be parsed, an error is reported and the row keeps
							// the current time as its date.
							if (infoDate.Actif)
							{
								try
								{
									dateActif = DeFormatDate(infoDate.Champ, mellaNia.Common.OptionImportion.TypeDate);
								}
								catch
								{
									MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", new object[] { infoDate.Champ }));
								}
							}
							else
							{
								dateActif = _DateBon;
							}
							// With AutoCollection on, the collection is derived from the row's
							// date and replaces the value resolved above for the rest of the line.
							if ((mellaNia.Common.TBool)_InfoImportation[mellaNia.Common.OptionImportion.AutoCollection].Donnee == mellaNia.Common.TBool.True)
							{
								no_collection = ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.AutoCollection(contextemetier, dateActif, true).ToString();
							}
							ligne.No_Collection = no_collection;
							ligne.Collection = rcollection;
							string noCritMod = SqlDataResult.DataReader.GetString(0);
							string noLibTaille = SqlDataResult.DataReader.GetString(1);
							string noGroupeTaxe = SqlDataResult.DataReader.GetString(3);
							bool pm = SqlDataResult.DataReader.GetBoolean(6);
							decimal pa = 0;
							decimal pv = 0;
							decimal pcf = 0;
							decimal pvht = 0;
							int stock = 0;
							string noArticle = "";
							// Article columns are read only when the size has an article.
							// Otherwise every price and the stock stay 0 and noArticle stays
							// empty, which makes AddTaille key the size as "T" plus the size
							// number.
							if (!SqlDataResult.DataReader.IsDBNull(2))
							{
								noArticle = SqlDataResult.DataReader.GetString(2);
								pcf = SqlDataResult.DataReader.GetDecimal(4);
								pa = SqlDataResult.DataReader.GetDecimal(8);
								if (!SqlDataResult.DataReader.IsDBNull(5))
								{
									pv = SqlDataResult.DataReader.GetDecimal(5);
								}
								stock = SqlDataResult.DataReader.GetInt32(7);
								if (!SqlDataResult.DataReader.IsDBNull(9))
								{
									pvht = SqlDataResult.DataReader.GetDecimal(9);
								}
							}
							ligne.No_CritMod = noCritMod;
							ligne.No_Groupe_Taxe = noGroupeTaxe;
							ligne.Pm = pm;
							// The result is written into the shared cle variable; sizes of the
							// same model, store and collection merge into one record.
							cle = string.Format("'{0}-{1}-{2}", ligne.No_Magasin, ligne.No_Collection, ligne.No_CritMod);
							// A repeated key reuses the stored record, so the new LigneRec built
							// for this row is discarded.
							if (!_DicLignes.ContainsKey(cle))
							{
								_DicLignes.Add(cle, ligne);
							}
							else
							{
								ligne = _DicLignes[cle];
							}
							ligne.DateActif = dateActif;
							// Runs for both new and existing records, so a size seen twice is
							// handled by the duplicate branch of AddTaille.
							AddTaille(Reader, ligne, noArticle, noLibTaille, pcf, pa, pv, stock, pvht);
							Reader.ContextReturnData = new object[] { noCritMod, noLibTaille, noArticle, noGroupeTaxe, pa, pv, pm, stock, pvht };
						}
					};
					sqlReader.Execute(Source);
					// An unknown code in this store skips it; the remaining stores are still processed.
					if (sqlReader.ContextReturnData == null)
					{
						MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", new object[] { code.Split('-')[0] }));
						continue;
					}
				}
			}

			/// <summary>
			/// Compares the file prices with the database values passed in and counts each
			/// difference. Example: with TypeDePrix on, a file PA of 1250 becomes 12.50 through
			/// GetPrix; if the database PCF is also 12.50, that price counts no change.
			/// </summary>
			private void AddTaille(TemplateObjet.ProgressTraitment Source, mellaNia.Importateur.IPrix.LigneRec ligneRec, string No_Article, string No_LibTaille, decimal PCF, decimal PA, decimal PV, int Qte, decimal PVHT)
			{
				RepGestionBase.ContexteMetier contexte = IExtracteur.CreateContexteMetier(Source);
				// Sizes are keyed by article number, or by size number when the size has no
				// article yet. A repeat is ignored and reported only when
				// CrontroleTaille is off.
				string cleTaille = No_Article != "" ? No_Article : "T" + No_LibTaille;
				if (!ligneRec.Tailles.ContainsKey(cleTaille))
				{
					int nbModifs = 0;
					IPrix.structureTaille taille = new IPrix.structureTaille();
					taille.No_Article = No_Article;
					taille.No_LibTaille = No_LibTaille;
					mellaNia.Common.InfoChamp infoPA = _InfoImportation[mellaNia.Common.ChampDImportation.PA];
					mellaNia.Common.InfoChamp infoPAReel = _InfoImportation[mellaNia.Common.ChampDImportation.PA_Reel];
					// With a PA column the file price wins. Without a PA_Reel column, the real
					// price mirrors the catalogue price in both the converted and the file fields.
					if (infoPA.Actif)
					{
						taille.PCF = GetPrix(infoPA.ChampNumeric);
						if (PCF != taille.PCF)
						{
							nbModifs++;
						}
						taille.PCFfile = taille.PCF;
						if (!infoPAReel.Actif)
						{
							taille.PA_Reel = taille.PCF;
							taille.PA_Reelfile = taille.PCF;
						}
					}
					else if (taille.No_Article != "")
					{
						if (PCF != 0)
						{
							taille.PCF = PCF;
							taille.PA_Reel = PCF;
						}
					}
					else
					{
						MessageErr(LoadPack.StringFormat("Il n'y a pas de prix d'achat catalogue dans le magasin #{1} pour l'article({0})", new object[] { No_Article, ligneRec.No_Magasin }));
					}
					// The real purchase price from the file overrides the copy of the catalogue
					// price set above.
					if (infoPAReel.Actif)
					{
						taille.PA_Reel = GetPrix(infoPAReel.ChampNumeric);
						taille.PA_Reelfile = taille.PA_Reel;
						if (PA != taille.PA_Reel)
						{
							nbModifs++;
						}
					}
					else if (taille.No_Article != "")
					{
						if (PA != 0)
						{
							taille.PA_Reel = PA;
						}
					}
					else
					{
						MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat réel dans le magasin {0} pour l'article({0})", new object[] { No_Article, ligneRec.No_Magasin }));
					}
					mellaNia.Common.InfoChamp infoPAMP = _InfoImportation[mellaNia.Common.ChampDImportation.PAMP];
					// An active PAMP column always counts as a change, even when the value is
					// unchanged.
					if (infoPAMP.Actif)
					{
						taille.Pamp = GetPrix(infoPAMP.ChampNumeric);
						nbModifs++;
					}
					mellaNia.Common.InfoChamp infoPV = _InfoImportation[mellaNia.Common.ChampDImportation.PV];
					mellaNia.Common.InfoChamp infoPVHT = _InfoImportation[mellaNia.Common.ChampDImportation.PVHT];
					if (infoPV.Actif)
					{
						// With PrixSup on, the file price is used only when it is higher than the
						// database price. The comparison divides by 100 exactly as GetPrix does.
						// Example: database PV 20, file 1999 with TypeDePrix on gives 19.99, which
						// is not higher, so 20 is kept and no change is counted.
						if (_InfoImportation[mellaNia.Common.OptionImportion.PrixSup].TBool == mellaNia.Common.TBool.False || ((mellaNia.Common.TBool)_InfoImportation[mellaNia.Common.OptionImportion.TypeDePrix].Donnee == mellaNia.Common.TBool.True ? infoPV.ChampNumeric / 100 : infoPV.ChampNumeric) > PV)
						{
							taille.Pv = GetPrix(infoPV.ChampNumeric);
							taille.Pvfile = GetPrix(infoPV.ChampNumeric);
						}
						else
						{
							taille.Pv = PV;
							taille.Pvfile = PV;
						}
						if (taille.Pv != PV)
						{
							nbModifs++;
						}
					}
					else if (taille.No_Article != "" && PV != 0)
					{
						taille.Pv = PV;
					}
					// Same rule as the PV block, applied to the price without tax.
					if (infoPVHT.Actif)
					{
						if (_InfoImportation[mellaNia.Common.OptionImportion.PrixSup].TBool == mellaNia.Common.TBool.False || ((mellaNia.Common.TBool)_InfoImportation[mellaNia.Common.OptionImportion.TypeDePrix].Donnee == mellaNia.Common.TBool.True ? infoPVHT.ChampNumeric / 100 : infoPVHT.ChampNumeric) > PVHT)
						{
							taille.PvHT = GetPrix(infoPVHT.ChampNumeric);
							taille.PvfileHT = GetPrix(infoPVHT.ChampNumeric);
						}
						else
						{
							taille.PvHT = PVHT;
							taille.PvfileHT = PVHT;
						}
						if (taille.PvHT != PVHT)
						{
							nbModifs++;
						}
					}
					else if (taille.No_Article != "" && PVHT != 0)
					{
						taille.PvHT = PVHT;
					}
					// Converts the prices between the store's currency and _MetierMonnaiesParites;
					// Inversermonnaies swaps the direction. The "file" fields are not touched and
					// keep the unconverted values.
					if (_ForcerMonnaies)
					{
						ralrifen_GestionStock.Metier.BaseSetup.MetierMonnaiesParites monnaieSource = null;
						ralrifen_GestionStock.Metier.BaseSetup.MetierMonnaiesParites monnaieCible = null;
						if ((mellaNia.Common.TBool)_InfoImportation[mellaNia.Common.OptionImportion.Inversermonnaies].Donnee == mellaNia.Common.TBool.False)
						{
							monnaieSource = RetourMonnaiesMagasin(contexte, ligneRec.No_Magasin);
							monnaieCible = _MetierMonnaiesParites;
						}
						else
						{
							monnaieCible = RetourMonnaiesMagasin(contexte, ligneRec.No_Magasin);
							monnaieSource = _MetierMonnaiesParites;
						}
						// The real price is converted only when one of the two purchase columns
						// was read from the file.
						if (infoPA.Actif)
						{
							taille.PCF = monnaieSource.ToConvert(taille.PCF, monnaieCible, _UserParams.LocalComportement.TailleDecimal);
							taille.PA_Reel = monnaieSource.ToConvert(taille.PA_Reel, monnaieCible, _UserParams.LocalComportement.TailleDecimal);
						}
						else if (infoPAReel.Actif)
						{
							taille.PA_Reel = monnaieSource.ToConvert(taille.PA_Reel, monnaieCible, _UserParams.LocalComportement.TailleDecimal);
						}
						// Sale prices are converted only when ChangementMonnaisPA is off, and are
						// then rounded with the configured TypeArrondi.
						if ((mellaNia.Common.TBool)_InfoImportation[mellaNia.Common.OptionImportion.ChangementMonnaisPA].Donnee == mellaNia.Common.TBool.False)
						{
							if (infoPV.Actif)
							{
								TemplateObjet.ParamsControl.TypeParametre.Arrondi arrondi = (TemplateObjet.ParamsControl.TypeParametre.Arrondi)_InfoImportation[mellaNia.Common.OptionImportion.TypeArrondi].Donnee;
								taille.Pv = arrondi.Round(monnaieSource.ToConvert(taille.Pv, monnaieCible, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
							}
							if (infoPVHT.Actif)
							{
								TemplateObjet.ParamsControl.TypeParametre.Arrondi arrondiHT = (TemplateObjet.ParamsControl.TypeParametre.Arrondi)_InfoImportation[mellaNia.Common.OptionImportion.TypeArrondi].Donnee;
								taille.PvHT = arrondiHT.Round(monnaieSource.ToConvert(taille.PvHT, monnaieCible, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
							}
						}
						if (infoPAMP.Actif)
						{
							taille.Pamp = monnaieSource.ToConvert(taille.Pamp, monnaieCible, _UserParams.LocalComportement.TailleDecimal);
						}
					}
					taille.Qte = Qte;
					// Sizes without any change are dropped unless the option forces them, so a
					// record can end up with no sizes; Enregistrement then skips it.
					if (nbModifs > 0 || _InfoImportation[mellaNia.Common.OptionImportion.ForceLeBonDeChangementDePrix].TBool == mellaNia.Common.TBool.True)
					{
						ligneRec.Tailles.Add(cleTaille, taille);
					}
				}
				else if (_InfoImportation[mellaNia.Common.OptionImportion.CrontroleTaille].TBool == mellaNia.Common.TBool.False)
				{
					MessageErr(LoadPack.StringFormat("Seconde entrée pour l'article ({0})", new object[] { No_Article }));
				}
			}

			/// <summary>
			/// Divides by 100 when TypeDePrix is on, for prices given in cents: 1999 becomes 19.99.
			/// </summary>
			private decimal GetPrix(decimal p)
			{
				if ((mellaNia.Common.TBool)_InfoImportation[mellaNia.Common.OptionImportion.TypeDePrix].Donnee == mellaNia.Common.TBool.True)
				{
					return p / 100;
				}
				return p;
			}

			/// <summary>
			/// Resets the progress display and creates _DicLignes, which Import needs before its
			/// first line.
			/// </summary>
			protected override void Init(TemplateObjet.ProgressTraitment Source)
			{
				Source.Stats.ClearSteps();
				Source.Stats.AddStep(new TemplateObjet.ProgressStep(LoadPack.Translate("Importation des changements de prix"), LoadPack.Translate("Traitement du fichier"), false));
				Source.Stats.Invalidate();
				IExtracteur.Message(LoadPack.Translate("Traitement des changements de prix"));
				_DicLignes = new Dictionary<string, IPrix.LigneRec>();
			}

			/// <summary>
			/// Any counted error stops the import by clearing _ToBeContinue. Records are saved here
			/// only in graphical mode.
			/// </summary>
			protected override void Fin(TemplateObjet.ProgressTraitment Source)
			{
				if (CptError != 0)
				{
					_ToBeContinue = false;
					return;
				}
				if (_IExtracteur.Graphique)
				{
					Enregistrement(Source);
				}
			}

			/// <summary>
			/// Writes the accumulated records as reception movements inside one transaction. It
			/// groups them by store and collection, adds one line per model and one detail per
			/// size, then commits.
			/// </summary>
			public override void Enregistrement(TemplateObjet.ProgressTraitment Source)
			{
				Dictionary<string, ralrifen_GestionStock.Metier.Mouvement.MetierEntrer> dicEnt = new Dictionary<string, ralrifen_GestionStock.Metier.Mouvement.MetierEntrer>();
				RepGestionBase.ContexteMetier contextemetier = IExtracteur.CreateContexteMetier(Source);
				// Runs when the transaction closes. Unless NoCloture is on, it closes every
				// movement, then reports each distinct voucher number, with its collection label,
				// found through the entmulti grouping of the created headers.
				contextemetier.Transaction(true).EvCloture += (object sender, RepGestionBase.ContexteMetier.ContextEventCommitArgs args) =>
				{
					if (_InfoImportation[mellaNia.Common.OptionImportion.NoCloture].TBool == mellaNia.Common.TBool.False)
					{
						foreach (ralrifen_GestionStock.Metier.Mouvement.MetierEntrer entrerCloture in dicEnt.Values)
						{
							entrerCloture.Cloture(contextemetier, false, false);
						}
					}
					List<long> noEntetes = new List<long>();
					foreach (ralrifen_GestionStock.Metier.Mouvement.MetierEntrer entrerEntete in dicEnt.Values)
					{
						noEntetes.AddRange(entrerEntete.GetNoEntetes());
					}
					contextemetier.SQLReader(string.Format("SELECT DISTINCT e.code_ent, co.libelle FROM entmvt AS e LEFT JOIN collection AS co USING(no_collection) WHERE e.entmulti IN(SELECT entmulti FROM entmvt WHERE no_entmvt IN({0}))", DalvaFen.StringSQL.GenerationIN(noEntetes)), (RepGestionSQL.SQLReaderResult data) =>
					{
						IExtracteur.Message(LoadPack.StringFormat("Création ou modification du bon de changement de prix N° {0} de la collection {1}", new object[] { DalvaFen.ProcedureFormatage.PCode(_UserParams, null, new object[] { data.DataReader.GetInt64(0) }), data.DataReader.GetString(1) }));
					});
				};
				try
				{
					int nbLignes = 0;
					mellaNia.Common.InfoChamp infoMagasin = _InfoImportation[mellaNia.Common.ChampDImportation.Magasin];
					mellaNia.Common.InfoChamp infoCollection = _InfoImportation[mellaNia.Common.ChampDImportation.Collection];
					Dictionary<ralrifen_GestionStock.Metier.Mouvement.MetierEntrer, List<ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Ligne>> lignesParEntree = new Dictionary<ralrifen_GestionStock.Metier.Mouvement.MetierEntrer, List<ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Ligne>>();
					DalvaFen.DescriptionChamp champLibelle = _IExtracteur.InfoTables.ReturnObject("entmvt").Champs.ReturnObject("libelle");
					List<IPrix.LigneRec> lignes = new List<IPrix.LigneRec>();
					lignes.AddRange(_DicLignes.Values);
					// Sorts by model number, then by collection, using string comparison; the
					// store is not part of the order.
					lignes.Sort((IPrix.LigneRec x, IPrix.LigneRec y) =>
					{
						int comparaison = x.No_CritMod.CompareTo(y.No_CritMod);
						if (comparaison != 0)
						{
							return comparaison;
						}
						comparaison = x.No_Collection.CompareTo(y.No_Collection);
						return comparaison;
					});
					foreach (IPrix.LigneRec ligneRec in lignes)
					{
						if (ligneRec.Tailles.Count != 0)
						{
							// A store number that is not valid for modification is resolved again
							// from the stored code. Failure reports an error and stops the whole
							// save.
							if (!_AModifier(ligneRec.No_Magasin) && infoMagasin.Actif)
							{
								ligneRec.No_Magasin = NoMagasin(Source, ligneRec.Magasin.Replace("'", "''"));
								if (!_AModifier(ligneRec.No_Magasin))
								{
									MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", new object[] { ligneRec.Magasin.ToUpper() }));
									return;
								}
							}
							if (!_AModifier(ligneRec.No_Collection) && infoCollection.Actif)
							{
								ligneRec.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCollection, ligneRec.Collection.Replace("'", "''"), _No_Param_Referencier));
								if (!_AModifier(ligneRec.No_Collection))
								{
									MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", new object[] { ligneRec.Collection.ToUpper() }));
									return;
								}
							}
							// Records sharing a store and a collection go into the same movement,
							// created once and reused.
							string cleEntree = string.Format("{0}-{1}", ligneRec.No_Magasin, ligneRec.No_Collection);
							ralrifen_GestionStock.Metier.Mouvement.MetierEntrer entrer = null;
							if (!dicEnt.ContainsKey(cleEntree))
							{
								entrer = ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.CreateReception(contextemetier);
								entrer.AddEntete(Convert.ToInt64(ligneRec.No_Magasin), null);
								// The movement is a price change, not a real receipt: the purchase
								// coefficient is 1, there is no supplier, and the flag type
								// depends on ImportCPA.
								entrer.SetAllCoefPa(1);
								entrer.SetAllDateEnt(ligneRec.DateActif);
								if ((mellaNia.Common.TBool)_InfoImportation[mellaNia.Common.OptionImportion.ImportCPA].Donnee == mellaNia.Common.TBool.True)
								{
									entrer.SetAllFlagType(DalvaFen.TypeMvt.ChangementPrixCPA);
								}
								else
								{
									entrer.SetAllFlagType(DalvaFen.TypeMvt.ChangementPrix);
								}
								entrer.SetAllNoCollection(Convert.ToInt64(ligneRec.No_Collection));
								entrer.SetAllNoFournisseur(null);
								entrer.SetAllLibelle(ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new object[] { new System.IO.FileInfo(_FileName).Name }), champLibelle));
								if (_ForcerMonnaies)
								{
									entrer.SetDoubleMonnaie(contextemetier, _MetierMonnaiesParites);
								}
								dicEnt.Add(cleEntree, entrer);
							}
							else
							{
								entrer = dicEnt[cleEntree];
							}
							nbLignes++;
							// Adds one line for the model. Prices are written only when exactly
							// one line comes back.
							List<ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Ligne> lignesEntrer = entrer.AddLigne(contextemetier, null, Convert.ToInt64(ligneRec.No_CritMod), null, true);
							if (lignesEntrer.Count == 1)
							{
								ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Ligne ligneEntrer = lignesEntrer[0];
								if (!lignesParEntree.ContainsKey(entrer))
								{
									lignesParEntree.Add(entrer, new List<ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Ligne>());
								}
								lignesParEntree[entrer].Add(ligneEntrer);
								mellaNia.Common.InfoChamp infoPAMP = _InfoImportation[mellaNia.Common.ChampDImportation.PAMP];
								foreach (IPrix.structureTaille taille in ligneRec.Tailles.Values)
								{
									mellaNia.Common.InfoChamp infoPA = _InfoImportation[mellaNia.Common.ChampDImportation.PA];
									// Details are looked up by size number. A size that already
									// has a detail on this line is left unchanged.
									ralrifen_GestionStock.Metier.Mouvement.MetierEntrer.Detail detail = ligneEntrer.GetDetail(Convert.ToInt64(taille.No_LibTaille));
									if (detail == null)
									{
										// A size with an article is added by article number;
										// otherwise it is added by size number together with its
										// prices.
										if (taille.No_Article != "")
										{
											detail = ligneEntrer.AddDetail(contextemetier, Convert.ToInt64(taille.No_Article), null, null, null, null, null);
										}
										else
										{
											detail = ligneEntrer.AddDetail(contextemetier, null, Convert.ToInt64(taille.No_LibTaille), null, taille.PCF, infoPA.Actif ? taille.PA_Reel : taille.PCF * 1, null);
											detail.SetPV(taille.Pv, taille.PvHT);
										}
										if (infoPAMP.Actif)
										{
											detail.APamp = taille.Pamp;
										}
										detail.PCF = taille.PCF;
										// The real price is used only when the PA column is
										// active; otherwise the catalogue price is written as the
										// purchase price.
										detail.PA = infoPA.Actif ? taille.PA_Reel : taille.PCF * 1;
										detail.SetPV(taille.Pv, taille.PvHT);
										if (_ForcerMonnaies)
										{
											// With forced currencies, the unconverted file values
											// are stored as the second-currency prices.
											detail.AddPaMonnaies(_MetierMonnaiesParites.GetPariteNoMonnaies(), taille.PCFfile, infoPA.Actif ? taille.PA_Reelfile : taille.PCFfile * 1);
											detail.SetPV2(taille.Pvfile, taille.PvfileHT);
										}
									}
								}
								// Saves after each model line, inside the same transaction.
								entrer.Sauvegarde(contextemetier, true);
							}
						}
					}
					Source.Stats.ClearSteps();
					Source.Stats.AddStep(new TemplateObjet.ProgressStep(LoadPack.Translate("Importation des réceptions"), LoadPack.Translate("Ecriture dans la base"), true));
					Source.Stats.ChangeToStep(0, nbLignes);
					Source.Stats.Invalidate();
					// Sends the control file to the replicator before committing; the commit then
					// fires the closing handler above.
					contextemetier.SendToReplicateur(AddControlFile(), DalvaFen.Constantes.RepPriorities.Normal, DalvaFen.Constantes.JobTypes.Import, null, false);
					contextemetier.Commit();
				}
				catch (Exception ex)
				{
					// Every write of this save is undone, and the error is rethrown with the
					// original exception kept as its cause.
					contextemetier.RollBack();
					throw new Exception("RollBack", ex);
				}
			}
		}
	}
}
