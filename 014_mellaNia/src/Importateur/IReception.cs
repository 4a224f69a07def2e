/*
 * Imports a reception file into stock movement documents (bons). Import runs once per file line:
 * it resolves the store, collection, delivery date and tag, looks the article up by barcode or by
 * model, and accumulates per-size quantities and prices in _DicLignes, grouped by store,
 * collection, model criterion, date and tag. Init must run before the lines, to reset that
 * dictionary and the erreurcode flag and to load the supplier number. Fin then calls
 * Enregistrement when no error was counted. Enregistrement sorts the groups and builds one
 * MetierEntrer per store-collection-date-tag key, with lines and details. It then commits or rolls
 * back the whole business context, listing the created bons when the transaction closes.
 */
using System;
using System.Collections.Generic;
using LoadResources;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Mouvement;
using mellaNia.Common;
using mellaNia.Utilitaire;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using System.Data;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.Connexion;
using TemplateObjet.ParamsControl;
using Parametre;
using mellaNia.XSDisFactory;

namespace mellaNia.Importateur
{
	/// <summary>
	/// Overrides Init, Import and Fin of Extracteur. The per-line pass and Enregistrement share
	/// state only through _DicLignes, _No_Fournisseur and erreurcode.
	/// </summary>
	public class IReception : Extracteur
	{
        /// <summary>
        /// One group of file lines for a single model criterion in one store, collection, delivery
        /// date and tag. The file line that creates the group fixes these header values, and later
        /// lines with the same key only add sizes.
        /// </summary>
        private class LigneRec
        {
            public bool Pm;
            public DateTime DateLiv = DateTime.MinValue;

            /// <summary>
            /// Reference numbers are kept as strings and converted with Convert.ToInt64 in
            /// Enregistrement, so they must hold digits by then.
            /// </summary>
            public string No_CritMod = "";
            public string No_Magasin = "";
            public string No_Collection = "";
            public string No_Groupe_Taxe = "";

            /// <summary>
            /// Keyed by the barcode text returned by Gencod, so a barcode repeated in the file
            /// lands on the same entry.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();

            /// <summary>
            /// Code text as read from the file, filled through the ref argument of _CalculNo.
            /// Enregistrement uses it to resolve the store or collection again when _AModifier
            /// rejects the stored number.
            /// </summary>
            public string Magasin = "";
            public string Collection = "";
            public string TagMvt = "";
            public string memo = "";
        }

        /// <summary>
        /// Quantity and prices for one barcode. Fields ending in "file" keep the prices as read,
        /// after the optional division by 100, and never go through currency conversion. The plain
        /// fields may be converted into the target currency.
        /// </summary>
        private class structureTaille
        {
            public decimal PCF;
            public decimal PA_Reel;
            public decimal Pv;
            public decimal PvHT;
            public decimal PARevient;
            public int Qte;
            public decimal PCFfile;
            public decimal Pvfile;
            public decimal PvHTfile;
            public decimal PA_Reelfile;

            /// <summary>
            /// Stays empty when the lookup row has no article in this store; Enregistrement then
            /// creates the detail from No_LibTaille instead.
            /// </summary>
            public string No_Article = "";
            public string No_LibTaille = "";
            public string Gencod = "";
        }

        /// <summary>
        /// Groups built by Import, keyed by the RCond string. Init replaces it with an empty
        /// dictionary.
        /// </summary>
        private Dictionary<string, LigneRec> _DicLignes;

        /// <summary>
        /// Read in Init from param_referencier and converted to Int64 for every header in
        /// Enregistrement.
        /// </summary>
        private string _No_Fournisseur = "";

        /// <summary>
        /// Defaults given to the constructor, used when the matching file field is inactive.
        /// </summary>
        private string _No_Magasin = "";
        private DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Multiplier from catalogue price (PCF) to purchase price, used only when no real purchase
        /// price column is active.
        /// </summary>
        private decimal _Coef_Pa = 1;
        private decimal _Frais = 0;

        private string _No_Marque = "";

        private RModele _RModele;

        /// <summary>
        /// Set when a barcode or model is not found. With StopImportGencod on, Enregistrement then
        /// throws before writing anything.
        /// </summary>
        private bool erreurcode;

        /// <summary>
        /// Stores the per-import defaults. It also builds the RModele that produces the WHERE
        /// clause for model-based lookup, restricted to the given brand.
        /// </summary>
        public IReception(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_Magasin, DateTime DateBon, decimal Coef_Pa, decimal Frais, bool ForcerMonnaies, string No_Monnaies) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
        {
            _No_Magasin = No_Magasin;
            _DateBon = DateBon;
            _Coef_Pa = Coef_Pa;
            _Frais = Frais;				

			_No_Marque = No_Marque;

			_RModele = new RModele(this, No_Marque);
        }

        public override TImp TypeImport
		{
			get
			{
				return TImp.Reception;
			}
		}

        /// <summary>
        /// Handles one file line and never writes to the database. A line is skipped when its store
        /// cannot be resolved or its code is unknown. Otherwise it joins or creates a group in
        /// _DicLignes and adds or merges its barcode's quantity and prices.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {

            // Used below for automatic collection and for reading the store's currency.
            ContexteMetier contextemetier = _IExtracteur.CreateContexteMetier(Source);

            // Rounding rule applied to selling prices after currency conversion.
            TypeParametre.Arrondi arrondiCom = (TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;

            LigneRec Entete = new LigneRec();

            string RCond = "";
            string condition = null;

			// Gencod is passed by ref to RetourWhere in the model search, so it may be changed
			// there before being used as the size key.
			string Gencod = this.Gencod(Ligne, true);

			InfoTable tableMagasin = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
			InfoTable tableCollection = _IExtracteur.InfoTables.ReturnObject("ref_collection");

            DescriptionChamp descCodeMagasin = tableMagasin.Champs.ReturnObject("code_magasin");
            DescriptionChamp descCodeCollection = tableCollection.Champs.ReturnObject("code_collection");

            InfoChamp infoMagasin = _InfoImportation[ChampDImportation.Magasin];
            if (infoMagasin.Actif)
            {
                // _CalculNo resolves the code through the reference table. On an empty result, the
                // pending _Instructions are sent to the replicateur and cleared, so they are not
                // carried into the next line.
                if (_InfoImportation[OptionImportion.MagasinPolaris].TBool == TBool.False)
                {
                    Entete.No_Magasin = this._CalculNo(Source, ALaBonneTaille(infoMagasin.Champ, descCodeMagasin), this._ErrMagasin, 
                                                        this._RMagasin, ref this._OpenMagasin, ref Entete.Magasin,  "ref_magasin", "code_magasin", 
                                                        LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref RCond, null);

                    if (Entete.No_Magasin == "")
                    {
                        this._IExtracteur.SendToReplicateur(Source, this._Instructions);
                        this._Instructions.Clear();
                        return;
                    }
                }
                else
                {
                    // The alternative store resolution only skips the line on failure, without
                    // flushing instructions.
                    Entete.No_Magasin = NoMagasin(Source, ALaBonneTaille(infoMagasin.Champ, descCodeMagasin));
                    if (Entete.No_Magasin == "")
                    {
                        return;
                    }
                }
            }
            else 
            {
                // No store column: every line goes to the store chosen for the import.
                Entete.No_Magasin = this._No_Magasin;
            }

            InfoChamp infoListeMvt = _InfoImportation[ChampDImportation.EnteteMvt];
            if (infoListeMvt.Actif)
            {
                DescriptionChamp Libelle = _IExtracteur.InfoTables.ReturnObject("entmvt").Champs.ReturnObject("tag");

                // The tag is lowercased and trimmed to the size of entmvt.tag, so it compares the
                // same way in the group key and on the header.
                Entete.TagMvt = ALaBonneTaille(infoListeMvt.Champ.ToLower(), Libelle);
                if (_InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
                {
                    // With TagCle on, the tag is replaced by the result of Ean13.CalculEan.
                    Entete.TagMvt = Ean13.CalculEan(Entete.TagMvt);
                }
            }

            InfoChamp infoMemo = _InfoImportation[ChampDImportation.memo];
			if (infoMemo.Actif)
			{
				Entete.memo = infoMemo.Champ;
			}

            

            string SqlGencod = "";

            // Model search reads article rows of this store directly, filtered by the clause
            // RModele builds from the line.
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                SqlGencod = 
                    string.Format("SELECT a.no_critmod, a.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht " + "FROM article AS a " +
                                                       "LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) " + "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                                                       "LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) " + 
                                                       "LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) " +
                                                       "LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) " + 
                                                       "LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) " + 
                                                       "LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) " + 
                                                       "WHERE a.no_magasin = '{0}' AND {1}", 
                                                        Entete.No_Magasin, _RModele.RetourWhere(Source, Cpt, Ligne, ref Gencod, false));
            }
            else
            {
                // Barcode search starts from the code table. Article is LEFT JOINed on store, so a
                // known code with no article in this store still returns a row, with a null
                // no_article. Single quotes in the barcode are doubled before being placed in the
                // SQL text.
                SqlGencod = string.Format("SELECT cc.no_critmod, cc.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht " +
                                          "FROM code AS c " +
                                          "LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) " + 
                                          "LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}') " +
                                          "LEFT JOIN critmod AS cm ON(cc.no_critmod = cm.no_critmod) " + 
                                          "LEFT JOIN modele AS m ON(cm.no_modele = m.no_modele) " +
                                          "WHERE c.code = '{1}' AND {2}", Entete.No_Magasin, Gencod.Replace("'", "''"), ConditionCode.RetourWhereArticle("c"));
            }

            // readGencode_DatasTraitment receives the result rows and leaves the last one as an
            // object array on the reader.
            SQLDirectReader sqlDataGenCode = new SQLDirectReader(this._IExtracteur.SqlConnection, SqlGencod);
            sqlDataGenCode.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readGencode_DatasTraitment);
            sqlDataGenCode.Execute(Source);

            // No row at all marks erreurcode and drops the line. The message shows the barcode
            // text before its first '-'.
            if (sqlDataGenCode.ContextReturnData == null)
            {
                this.erreurcode = true;
                MessageErr(LoadPack.StringFormat ("Le code ou le modèle ({0}) n'existe pas dans la base", Gencod.Split(new char[] {'-'})[0]));
                return;
            }

            // Array layout follows the SELECT: 0 critmod, 1 libtaille, 2 article, 3 tax group, 6
            // pm.
            Entete.No_CritMod = (string)((object[])sqlDataGenCode.ContextReturnDatas)[0];
            Entete.No_Groupe_Taxe = (string)((object[])sqlDataGenCode.ContextReturnDatas)[3];

            Entete.Pm = (bool)((object[])sqlDataGenCode.ContextReturnDatas)[6];

            InfoChamp DateLiv = this._InfoImportation[ChampDImportation.DateLiv];
            if (DateLiv.Actif)
            {
                try
                {
                    Entete.DateLiv = this.DeFormatDate(DateLiv.Champ, OptionImportion.TypeDate);
                }
                catch
                {
                    // A bad date only logs an error. The line is still kept, with DateLiv left at
                    // DateTime.MinValue.
                    MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", DateLiv.Champ));
                }
            }
            else
                Entete.DateLiv = this._DateBon;

			InfoChamp infoCollection = _InfoImportation[ChampDImportation.Collection];
			if (infoCollection.Actif)
			{
				Entete.No_Collection = this._CalculNo(Source, ALaBonneTaille(infoCollection.Champ, descCodeCollection), this._ErrCollection, 
                                                        this._RCollection, ref this._OpenCollection, ref Entete.Collection, "ref_collection", "code_collection",
                                                        LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref condition, null);
			}
			else
			{
				Entete.No_Collection = this._No_Collection;
			}	

            // AutoCollection overrides any collection read or defaulted above with one derived
            // from the delivery date.
            if ((TBool)_InfoImportation[OptionImportion.AutoCollection].Donnee == TBool.True)
			{
				Entete.No_Collection =  MetierCollection.AutoCollection(contextemetier, Entete.DateLiv, true).ToString();
			}

			// Group key, e.g. store 12, collection 3, critmod 450, tag "abc" gives
			// "'12-3-450-<short date>-abc". The date uses the culture's short pattern, so lines
			// differing only in time of day share a group.
			RCond = string.Format("'{0}-{1}-{2}-{3:d}-{4}", Entete.No_Magasin, Entete.No_Collection, Entete.No_CritMod, Entete.DateLiv, Entete.TagMvt);
			// When the key exists, the header just built is discarded and the stored one is used,
			// so its memo, codes and Pm come from the first line.
			if (!this._DicLignes.ContainsKey(RCond))
				this._DicLignes.Add(RCond, Entete);
			else 
				Entete = this._DicLignes[RCond];

            // First occurrence of this barcode in the group: build its size entry from the file
            // columns.
            if (!Entete.Tailles.ContainsKey(Gencod))
            {
				structureTaille Taille = new structureTaille();

				Taille.No_Article = (string)((object[])sqlDataGenCode.ContextReturnDatas)[2];
				Taille.No_LibTaille = (string)((object[])sqlDataGenCode.ContextReturnDatas)[1];

                // PA fills all four purchase fields. An active real-price column then overrides
                // only PA_Reel and PA_Reelfile.
                InfoChamp PrixPCF = this._InfoImportation[ChampDImportation.PA];
                if (PrixPCF.Actif)
                    Taille.PCF = Taille.PCFfile = Taille.PA_Reel = Taille.PA_Reelfile = PrixPCF.ChampNumeric;

                InfoChamp PrixReel = this._InfoImportation[ChampDImportation.PA_Reel];
                if (PrixReel.Actif)
                    Taille.PA_Reel = Taille.PA_Reelfile = PrixReel.ChampNumeric;

                InfoChamp PrixVente = this._InfoImportation[ChampDImportation.PV];
                InfoChamp PrixVenteHT = this._InfoImportation[ChampDImportation.PVHT];
                if (PrixVente.Actif)
                    Taille.Pv = Taille.Pvfile = PrixVente.ChampNumeric;
                if (PrixVenteHT.Actif)
                    Taille.PvHT = Taille.PvHTfile = PrixVenteHT.ChampNumeric;

                // TypeDePrix means the file holds prices in hundredths, e.g. 1250 becomes 12.50.
                // Each field is divided once, in the branch of the column that filled it.
                if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                {
                    if (PrixPCF.Actif)
                    {
                        Taille.PCF = Taille.PCF / 100;
                        Taille.PCFfile = Taille.PCFfile / 100;
                        Taille.PA_Reel = Taille.PA_Reel / 100;
                        Taille.PA_Reelfile = Taille.PA_Reelfile / 100;
                    }
                    else
                        if (PrixReel.Actif)
                        {
                            Taille.PA_Reel = Taille.PA_Reel / 100;
                            Taille.PA_Reelfile = Taille.PA_Reelfile / 100;
                        }

                    if (PrixVente.Actif)
                    {
                        Taille.Pv = Taille.Pv / 100;
                        Taille.Pvfile = Taille.Pvfile / 100;
                    }
                    if (PrixVenteHT.Actif)
                    {
                        Taille.PvHT = Taille.PvHT / 100;
                        Taille.PvHTfile = Taille.PvHTfile / 100;
                    }	
                }

				//gestion des prix
				if(this._ForcerMonnaies)
				{
					MetierMonnaiesParites metierMPSource = null;
					MetierMonnaiesParites metierMPDest = null;

					// Normally prices go from the store's currency to the import currency.
					// Inversermonnaies swaps source and destination.
					if ((TBool)_InfoImportation[OptionImportion.Inversermonnaies].Donnee == TBool.False)
					{
						metierMPSource = RetourMonnaiesMagasin(contextemetier, Entete.No_Magasin);
						metierMPDest   = _MetierMonnaiesParites;
					}
					else
					{
						metierMPDest   = RetourMonnaiesMagasin(contextemetier, Entete.No_Magasin); 
						metierMPSource = _MetierMonnaiesParites;
					}

                    // Purchase prices are converted with TailleDecimal digits; the "file" copies
                    // keep the unconverted values.
                    if (PrixPCF.Actif)
                    {
                        Taille.PCF = metierMPSource.ToConvert(Taille.PCF, metierMPDest, _UserParams.LocalComportement.TailleDecimal);
                        Taille.PA_Reel = metierMPSource.ToConvert(Taille.PA_Reel, metierMPDest, _UserParams.LocalComportement.TailleDecimal);
                    }
                    else
                        if (PrixReel.Actif)
                            Taille.PA_Reel = metierMPSource.ToConvert(Taille.PA_Reel, metierMPDest, _UserParams.LocalComportement.TailleDecimal);

					// Selling prices are converted and then rounded by arrondiCom only when
					// ChangementMonnaisPA is off; otherwise they stay in the file currency.
					if ((TBool)_InfoImportation[OptionImportion.ChangementMonnaisPA].Donnee == TBool.False)
					{
                        if (PrixVente.Actif)
    						Taille.Pv  = arrondiCom.Round(metierMPSource.ToConvert(Taille.Pv,  metierMPDest, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);

                        if (PrixVenteHT.Actif)
    						Taille.PvHT  = arrondiCom.Round(metierMPSource.ToConvert(Taille.PvHT,  metierMPDest, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
					}
				}
			
                InfoChamp QteInfo = this._InfoImportation[ChampDImportation.Qte];
                if (QteInfo.Actif)
                    Taille.Qte = QteInfo.ChampInt;
				
				// The movement type decides which quantities are kept. A barcode not added here is
				// absent from Tailles, so a later line with it is treated as a first occurrence
				// again. Values not listed in the switch keep nothing.
				switch((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee)
				{
					// Delivery and supplier return need a strictly positive quantity.
					case TBonMvt.LD : 
					case TBonMvt.RP :
						if (Taille.Qte > 0)
                            Entete.Tailles.Add(Gencod, Taille);
						else
							this._IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", Gencod));
						break;
					// For RF, any non-zero quantity is stored as negative. The entry is already in
					// Tailles, but Qte is still changed in place since structureTaille is a class,
					// e.g. 5 or -5 both become -5.
					case TBonMvt.RF :
						if (Taille.Qte != 0)
						{
                            Entete.Tailles.Add(Gencod, Taille);
							Taille.Qte = -System.Math.Abs(Taille.Qte);
						}
						else
							this._IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", Gencod));
						break;
					// SF keeps every quantity, zero included, because Enregistrement treats it as
					// a target stock level.
					case TBonMvt.SF :
                        Entete.Tailles.Add(Gencod, Taille);
						break;
					case TBonMvt.AE :
						if (Taille.Qte != 0)
						{
                            Entete.Tailles.Add(Gencod, Taille);
						} else {
							this._IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", Gencod));
						}
						break;
				}				
			}
			else
			{
				// Repeated barcode in the same group: quantities are merged. For RF, the absolute
				// value is subtracted to stay negative; prices of the repeat line are ignored.
				InfoChamp QteInfo = this._InfoImportation[ChampDImportation.Qte];
                if (QteInfo.Actif)
                {
					if ((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee == TBonMvt.RF)
						Entete.Tailles[Gencod].Qte -= System.Math.Abs(QteInfo.ChampInt);
					else
						Entete.Tailles[Gencod].Qte += QteInfo.ChampInt;
				}

                // The merge still reports an error for the duplicate line.
                this.MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", Gencod));
			}
        }

        /// <summary>
        /// Row callback for the lookup query. Column 3 holds the tax group, matching index 3 read
        /// by Import.
        /// </summary>
        private void readGencode_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Reset first, so an empty result leaves null and Import can detect an unknown code.
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                string No_CritMod = SqlDataResult.DataReader.GetString(0);
                string No_LibTaille = SqlDataResult.DataReader.GetString(1);
                string Add_No_Article = SqlDataResult.DataReader.GetString(3);

                string No_Article = "";
                decimal PA_Rev = 0;
                decimal Pv = 0;
                decimal PvHT = 0;
                bool Pm = false;

                // Prices and Pm are read only when the row has an article. Otherwise the array
                // carries an empty article, zero prices and Pm false.
                if (!SqlDataResult.DataReader.IsDBNull(2))
                {
                    Reader.CancelCheck();
                    No_Article = SqlDataResult.DataReader.GetString(2);

					PA_Rev = SqlDataResult.DataReader.GetDecimal(4);

					Pm = SqlDataResult.DataReader.GetBoolean(6);

					if (!SqlDataResult.DataReader.IsDBNull(5))
						Pv = SqlDataResult.DataReader.GetDecimal(5);

					if (!SqlDataResult.DataReader.IsDBNull(7))
						PvHT = SqlDataResult.DataReader.GetDecimal(7);
               }

                // Overwritten on every row, so with several rows the last one read is used.
                Reader.ContextReturnData = new object[] { No_CritMod, No_LibTaille, No_Article, Add_No_Article, PA_Rev, Pv, Pm, PvHT };
            }
        }

        /// <summary>
        /// Resets per-file state before the first Import call. A second file would otherwise add to
        /// the previous groups and error flag.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();

            this._IExtracteur.Message(LoadPack.Translate("Traitement des réceptions"));
            this._DicLignes = new Dictionary<string, LigneRec>();	
            this.erreurcode = false;

			// Supplier of the referencer parameter set; every header except AE and SF carries it.
			this._No_Fournisseur = this._IExtracteur.DonneeMoiLeNoDe(Source, string.Format("SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", this._No_Param_Referencier));
        }

        /// <summary>
        /// Any counted error abandons the whole file: nothing is written and _ToBeContinue is
        /// cleared.
        /// </summary>
        protected override void Fin(ProgressTraitment Source)
        {
			if (this.CptError != 0)
			{
				this._ToBeContinue = false;
				return;
			}

            if (this._IExtracteur.Graphique)
                this.Enregistrement(Source);
        }

		#region Enregistrement

		/// <summary>
		/// Unless TransactionOff, opens a transaction on the context and hooks listBon to its
		/// closing event. The closing pass then handles the bons collected in dicEnt at that time.
		/// Returns null when transactions are off.
		/// </summary>
		private ContexteMetier.ContexteTransaction Transaction(ContexteMetier contextemetier, Dictionary<string, MetierEntrer> dicEnt)
		{
			if ((TBool)_InfoImportation[OptionImportion.TransactionOff].Donnee == TBool.False)
			{
				ContexteMetier.ContexteTransaction contexteTransaction = contextemetier.Transaction(true);
				contexteTransaction.EvCloture += new EventHandler<RepGestionBase.ContexteMetier.ContextEventCommitArgs>((object sender, ContexteMetier.ContextEventCommitArgs e) =>
					{
						listBon(contextemetier, dicEnt);
					});
                return contexteTransaction;
			}
            return null;
		}

		/// <summary>
		/// Post-save pass over the headers created since the last clear.
		/// </summary>
		private void listBon(ContexteMetier contextemetier, Dictionary<string, MetierEntrer> dicEnt)
		{

			// Headers are closed unless NoCloture is set.
			if(_InfoImportation[OptionImportion.NoCloture].TBool == TBool.False)
			{
				foreach(MetierEntrer entr in dicEnt.Values)
				{
					entr.Cloture(contextemetier, false, false);
				}
			}

			//Affichage du résumer des entrées 
			List<long> lestNoEntete = new List<long>();
			foreach(MetierEntrer entr in dicEnt.Values)
			{
				lestNoEntete.AddRange(entr.GetNoEntetes());
			}

			// Lists every header sharing an entmulti with the saved ones, so bons split by
			// collection are all reported with their collection label.
			contextemetier.SQLReader(string.Format("SELECT DISTINCT e.code_ent, co.libelle FROM " + 
				"entmvt AS e LEFT JOIN collection AS co USING(no_collection) " + 
				"WHERE e.entmulti IN(SELECT entmulti FROM entmvt WHERE no_entmvt IN({0}))", DalvaFen.StringSQL.GenerationIN<long>(lestNoEntete)), delegate(SQLReaderResult data) {
					this.IExtracteur.Message(LoadPack.StringFormat("Création ou modification du bon de réception N° {0} de la collection {1}",
						ProcedureFormatage.PCode(_UserParams, null, data.DataReader.GetInt64(0)),
						data.DataReader.GetString(1)
						));
				});

			// Emptying the dictionary shared with Enregistrement makes the next key there start a
			// new MetierEntrer.
			dicEnt.Clear();
		}

		/// <summary>
		/// Writes all groups in one business context. Lines reaching here are already filtered and
		/// merged by Import.
		/// </summary>
		public override void Enregistrement(ProgressTraitment Source)
		{
			// Checked before any context or transaction is opened.
			if (this._InfoImportation[OptionImportion.StopImportGencod].TBool == TBool.True && this.erreurcode)
			{
				throw new Exception(LoadPack.StringFormat("Traitement du fichier abandonné pour gencod non reconnu"));
			} 


			Dictionary<string, MetierEntrer> dicEnt = new Dictionary<string, MetierEntrer>();
			ContexteMetier contextemetier = _IExtracteur.CreateContexteMetier(Source);

			// The returned transaction object is not kept; commits and rollbacks go through
			// contextemetier.
			Transaction(contextemetier, dicEnt);

			try
			{
				int cpt = 0;

				InfoChamp InfoMagasin = this._InfoImportation[ChampDImportation.Magasin];
				InfoChamp InfoCollection = _InfoImportation[ChampDImportation.Collection];
				Dictionary<MetierEntrer, List<MetierEntrer.Ligne>> DicLigneDetail = new Dictionary<MetierEntrer, List<MetierEntrer.Ligne>>();


				DescriptionChamp Libelle = this._IExtracteur.InfoTables.ReturnObject("entmvt").Champs.ReturnObject("libelle");


				InfoChamp infoPA_Rev = this._InfoImportation[ChampDImportation.PA_Reel];

				var lstLigRec = new List<LigneRec>();

				lstLigRec.AddRange(_DicLignes.Values);

				// Sorting by store, collection, date and tag keeps all groups of one bon key
				// together. Because of this, the AutoTransaction commit below never splits a bon.
				// The last key, critmod, gives a stable line order inside a bon.
				lstLigRec.Sort((LigneRec x, LigneRec y) =>
				{
					int Ret = x.No_Magasin.CompareTo(y.No_Magasin);
					if (Ret != 0) return Ret;
					Ret = x.No_Collection.CompareTo(y.No_Collection);
					if (Ret != 0) return Ret;
					Ret = x.DateLiv.CompareTo(y.DateLiv);
					if (Ret != 0) return Ret;
					string numBonXValue = x.TagMvt;
					string numBonYValue = y.TagMvt;
					Ret = numBonXValue.CompareTo(numBonYValue);
					if (Ret != 0) return Ret;
					return x.No_CritMod.CompareTo(y.No_CritMod);
				});

                foreach (LigneRec ligne in lstLigRec)
				{
					// Groups whose sizes were all refused by the movement-type rules produce no
					// line.
					if (ligne.Tailles.Count == 0) continue;

                    // When the stored store number is rejected, it is resolved again from the code
                    // text kept on the group.
                    if (!this._AModifier(ligne.No_Magasin))
						if (InfoMagasin.Actif)
						{
							ligne.No_Magasin = NoMagasin(Source, ligne.Magasin.Replace("'", "''"));
                            if (!this._AModifier(ligne.No_Magasin))
                            {
                                MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", ligne.Magasin.ToUpper()));
                                // A store still unresolved aborts the whole import: the context is
                                // rolled back and the method returns without throwing.
                                contextemetier.RollBack();
                                return;
                            }
						}

                    if (!this._AModifier(ligne.No_Collection))
                        if (InfoCollection.Actif)
                        {
                            // _RCollection is a format string taking the escaped collection code
                            // and the referencer parameter number.
                            ligne.No_Collection = this._IExtracteur.DonneeMoiLeNoDe(Source, string.Format(this._RCollection, ligne.Collection.Replace("'", "''"), this._No_Param_Referencier));
                            if (!this._AModifier(ligne.No_Collection))
                            {
                                MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", ligne.Collection.ToUpper()));
                                contextemetier.RollBack();
                                return;
                            }
                        }

					//Gestion des BONS 

					string Cle = string.Format("{0}-{1}-{2:d}-{3}", ligne.No_Magasin, ligne.No_Collection, ligne.DateLiv, ligne.TagMvt);
					MetierEntrer metierEnt = null;
					List<MetierEntrer.Ligne> mdligne;
					MetierEntrer.Ligne lignedetail;

					#region Gestion des Entetes

					// First group for this bon key: create and configure a new reception header.
					if (!dicEnt.ContainsKey(Cle))
					{
						//si l'importation se démarre et qu'il y a une transaction en cours on fait un commit.
                        if(_InfoImportation[OptionImportion.AutoTransaction].TBool == TBool.True 
                            && dicEnt.Count > 0)
                        {
                            // With AutoTransaction, each new bon after the first commits the
                            // previous work and opens a fresh transaction, so every bon is
                            // committed on its own.
                            contextemetier.Commit();
                            Transaction(contextemetier, dicEnt);
                        }

						metierEnt = MetierEntrer.CreateReception(contextemetier);

						metierEnt.AddEntete(Convert.ToInt64(ligne.No_Magasin), null);

						// When real purchase prices come from the file they are already final, so
						// the header coefficient is 1; otherwise the import coefficient applies.
						if (!infoPA_Rev.Actif)
							metierEnt.SetAllCoefPa(_Coef_Pa);
						else
							metierEnt.SetAllCoefPa(1);

						metierEnt.SetAllDateEnt(ligne.DateLiv);
						metierEnt.SetAllNoFournisseur(Convert.ToInt64(this._No_Fournisseur));
						// Maps the import movement option to the header type. LD becomes a
						// supplier return when MvtRp is on.
						switch ((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee)
						{
							case TBonMvt.LD :
								if (_InfoImportation[OptionImportion.MvtRp].TBool == TBool.False)
									metierEnt.SetAllFlagType(TypeMvt.Entree);
								else
									metierEnt.SetAllFlagType(TypeMvt.RetourFounisseur);
								break;
							case TBonMvt.RF : 
								metierEnt.SetAllFlagType(TypeMvt.EntreeRetour);
								break;
							case TBonMvt.RP :
								metierEnt.SetAllFlagType(TypeMvt.RetourFounisseur);
								break;
							case TBonMvt.AE :
								// AE and SF are not tied to a supplier, so the supplier set just
								// above is cleared.
								metierEnt.SetAllFlagType(TypeMvt.EntreeMultiple);
								metierEnt.SetAllNoFournisseur(null);
								break;
							case TBonMvt.SF:
								metierEnt.SetAllFlagType(TypeMvt.SortieMultiple);
								metierEnt.SetAllNoFournisseur(null);
								break;
						}
						metierEnt.SetAllNoCollection(Convert.ToInt64(ligne.No_Collection));
						metierEnt.SetAllFrais(this._Frais);

						// Header label is the file name, trimmed to the size of entmvt.libelle.
						metierEnt.SetAllLibelle(ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new FileInfo(_FileName).Name), Libelle));
						metierEnt.SetAllTag(ligne.TagMvt);

						metierEnt.SetAllMemo(ligne.memo);

						if (this._ForcerMonnaies)
							metierEnt.SetDoubleMonnaie(contextemetier, _MetierMonnaiesParites);

						dicEnt.Add(Cle, metierEnt);
					}
					else
					{
						metierEnt = dicEnt[Cle];
					}

					#endregion

					// Counts processed groups; used as the step total of the progress display.
					cpt++;



					//la lignedetail
					mdligne = metierEnt.AddLigne(contextemetier, null, Convert.ToInt64(ligne.No_CritMod), null, true);
					// An empty result means the criterion could not be added to the bon. The group
					// is reported and its sizes are skipped.
					if (mdligne.Count != 0)
					{
						//recuperation de la ligne 
						lignedetail = mdligne[0];

						// DicLigneDetail collects the detail lines per header.
						if (!DicLigneDetail.ContainsKey(metierEnt))
						{
							DicLigneDetail.Add(metierEnt, new List<MetierEntrer.Ligne>());
						}
						DicLigneDetail[metierEnt].Add(lignedetail);

						int TolalQte = 0;
						Dictionary<string, int> DicStockCal = new Dictionary<string, int>();
						#region Gestion des Tailles
						foreach (structureTaille taille in ligne.Tailles.Values)
						{
							//recupération du detail
							MetierEntrer.Detail detail = lignedetail.GetDetail(Convert.ToInt64(taille.No_LibTaille));

							// A size not yet on the line gets a new detail, by article when the
							// lookup found one, else by size label.
							if (detail == null)
							{
								if (taille.No_Article != "") 
									detail = lignedetail.AddDetail(contextemetier, Convert.ToInt64(taille.No_Article), null);
								else
									detail = lignedetail.AddDetail(contextemetier, null, Convert.ToInt64(taille.No_LibTaille), null);

								// SF sets stock to the file quantity. DicStockCal sums the
								// quantities per size within this group; the target is that sum,
								// floored at 0 unless stocknegatiffix is on. detail.Qte becomes
								// target minus current stock. For example, stock 5 and file 2 give
								// -3; file -4 without the option gives target 0 and -5.
								if((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee == TBonMvt.SF)
								{
									if (!DicStockCal.ContainsKey(taille.No_LibTaille))
										DicStockCal.Add(taille.No_LibTaille, 0);

									DicStockCal[taille.No_LibTaille] +=  taille.Qte;
									taille.Qte   = (DicStockCal[taille.No_LibTaille] > 0 || _InfoImportation[OptionImportion.stocknegatiffix].TBool == TBool.True ? DicStockCal[taille.No_LibTaille] : 0);
									int qteAStock = taille.Qte - detail.AStock;
									if (detail.AStock + qteAStock < 0 && _InfoImportation[OptionImportion.stocknegatiffix].TBool == TBool.False)
										qteAStock = -detail.AStock;
									detail.Qte   = qteAStock; 
								}
								else
									detail.Qte   = taille.Qte;
							}
							else
							{
								// Same stock-target rule for a size already on the line. Other
								// movement types add the file quantity to the existing detail
								// quantity.
								if((TBonMvt)_InfoImportation[OptionImportion.MvtRpBon].Donnee == TBonMvt.SF)
								{
									if (!DicStockCal.ContainsKey(taille.No_LibTaille))
										DicStockCal.Add(taille.No_LibTaille, 0);

									DicStockCal[taille.No_LibTaille] +=  taille.Qte;
									taille.Qte = (DicStockCal[taille.No_LibTaille] > 0 || _InfoImportation[OptionImportion.stocknegatiffix].TBool == TBool.True ? DicStockCal[taille.No_LibTaille] : 0);
									int qteAStock = taille.Qte - detail.AStock;
									if (detail.AStock + qteAStock < 0 && _InfoImportation[OptionImportion.stocknegatiffix].TBool == TBool.False)
										qteAStock = -detail.AStock;

									detail.Qte   = qteAStock; 
								}
								else
									detail.Qte += taille.Qte;
							}

							// Absolute values, so a bon with only negative quantities still counts
							// as non-empty.
							TolalQte += System.Math.Abs(detail.Qte);

							// PA & PA Reel
							if (taille.PCF > 0)
								detail.PCF = taille.PCF;

							// Purchase price: with a real-price column, a positive PA_Reel is used
							// as is. Zero or missing prices leave the detail's existing values
							// untouched.
							if (infoPA_Rev.Actif)
							{
								if (taille.PA_Reel > 0)
									detail.PA = taille.PA_Reel;
							}
							else
							{
								// Otherwise PA = PCF × coefficient, e.g. 10 × 1.2 = 12. Without a
								// file PCF, the detail's own PCF is scaled, but only when the
								// coefficient differs from 1.
								if (taille.PCF > 0)
									detail.PA = taille.PCF * _Coef_Pa;
								else
									if (_Coef_Pa != 1)
										detail.PA = detail.PCF * _Coef_Pa;
							}

							// PVTTC & PVHT
							if (taille.Pv > 0 || taille.PvHT > 0)
							{
								// Both selling prices are passed together when either is positive,
								// so a zero partner value is passed as well.
								detail.SetPV(taille.Pv, taille.PvHT);
							}

							//monnaie parallele
							if (this._ForcerMonnaies)
							{
								// Parallel currency gets the unconverted file prices. Its purchase
								// price follows the same choice as PA above: real price, or PCF ×
								// coefficient.
								detail.AddPaMonnaies(_MetierMonnaiesParites.GetPariteNoMonnaies(),
									taille.PCFfile,
									infoPA_Rev.Actif ? taille.PA_Reelfile : taille.PCFfile * _Coef_Pa);
								detail.SetPV2(taille.Pvfile, taille.PvHTfile);
							}
						}
						#endregion

						// Saved only when some size has a non-zero quantity.
						if (TolalQte != 0)
							metierEnt.Sauvegarde(contextemetier, true);
					}
					else
					{
						MessageErr(LoadPack.StringFormat("Le critère {0} est certainement en quarantaine", ligne.No_CritMod));
					}
				}

				// Switches the progress display to the writing step, sized by the number of
				// processed groups.
				Source.Stats.ClearSteps();
				Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions"), LoadPack.Translate("Ecriture dans la base"), true));
				Source.Stats.ChangeToStep(0, cpt);
				Source.Stats.Invalidate();

				// The control file is queued on the context before the commit.
				contextemetier.SendToReplicateur(AddControlFile(), DalvaFen.Constantes.RepPriorities.Moyen, DalvaFen.Constantes.JobTypes.parsing_progress, null, false);

				// With a transaction, commit and let the closing hook run listBon. Without one,
				// listBon is called directly to close and report the bons.
				if ((TBool)_InfoImportation[OptionImportion.TransactionOff].Donnee == TBool.False)
				{
					contextemetier.Commit();
				}
				else
				{
					listBon(contextemetier, dicEnt);
				}
			}
			catch(Exception ex)
			{
				// Any failure undoes the whole context. The original exception is kept as the
				// inner exception of "RollBack".
				contextemetier.RollBack();
				throw new Exception("RollBack", ex);
			}
		}

		#endregion
    }
}
