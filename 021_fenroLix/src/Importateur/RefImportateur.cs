/*
 * Imports reference label tables (sizes and four product levels) and store-to-store transfer
 * files, each class plugging into a base importer whose Init, Import and Enregistrement steps it
 * overrides. ITaille collects one record per supplier code during Import, then in Enregistrement
 * looks up each record in its ref_ table under the current mapping number and either inserts it or
 * updates it through the replicator. The four INiveau classes only supply the import type, table
 * and column names, so all their reading and writing comes from IBaseGeneral. ITransfert resolves
 * each input line to a model, size and prices, and groups lines into transfer lines keyed by
 * stores, collection, model, date and tag. Its Init must run before Import, because Init creates
 * the dictionary that Import fills and Enregistrement reads; Enregistrement then checks stores and
 * collections and hands everything to MetierMvt.ImportationTransfert.
 */
using System;
using System.Data;
using System.IO;
using RepMetier.Client;
using RepGestionBase;
using RepClient;
using DalvaFen;
using DalvaFen.Constantes;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using fenroLix.Common;
using logger;
using fenroLix.Utilitaire;
using System.Collections.Generic;
using RepGestionBase.Replication;
using ralrifen_GestionStock.Metier.Import;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Mouvement;
using RepGestionSQL;


namespace fenroLix.Importateur
{
    /// <summary>
    /// Size-code importer; unlike the level importers it overrides both Import and Enregistrement,
    /// and it also keeps a size grid code.
    /// </summary>
    public class ITaille : IBaseGeneral
    {
        /// <summary>
        /// Converts the text mapping number with ToNo and chains to the numeric constructor.
        /// </summary>
        public ITaille(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier)) { }
        public ITaille(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des codes taille");
        }

        public override TImp TypeImport
        {
            get { return TImp.Taille; }
        }

        public override MetierRefMapping.TypeRefMapping TypeRefMapping
        {
            get { return MetierRefMapping.TypeRefMapping.LibellesTailles; }
        }

        /// <summary>
        /// Enregistrement prefixes this with "ref_", so rows are read and written in ref_taille,
        /// with the primary key column no_ref_taille.
        /// </summary>
        public override string Table
        {
            get { return "taille"; }
        }

        /// <summary>
        /// Column that holds the size label; it is both selected to compare the stored label and
        /// written on insert and update.
        /// </summary>
        public override string Nom
        {
            get { return "libtaille"; }
        }

        /// <summary>
        /// Column that holds the supplier code; it is the lookup key in the SELECT of
        /// Enregistrement.
        /// </summary>
        public override string Code
        {
            get { return "code_taille"; }
        }

        /// <summary>
        /// Builds one _ImportBaseTaille from the current line. Both the supplier code and the label
        /// field must be active, otherwise a FENBEZO_Exception with code 16777319 and the
        /// translated field name is thrown.
        /// </summary>
        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            _ImportBaseTaille DonneeFinale = new _ImportBaseTaille();
            string LaString = ExtractChampString(ContexteMetier, ChampDImportation.Code_Fournisseur, true);
            if (_InfoImportation[ChampDImportation.Code_Fournisseur].Actif)
            {
                InfoChamp Grille = _InfoImportation[ChampDImportation.Code_Grille];
                // With a grid, the grid value prefixes the supplier code: grid "G1" and code "38"
                // give Code_Fournisseur "G1-38" and Code_Grille "G1". Without one, the code is
                // kept as read and Code_Grille stays empty.
                if (Grille.Actif)
                {
                    DonneeFinale.Code_Fournisseur = Grille.Champ + "-" + LaString;
                    DonneeFinale.Code_Grille = Grille.Champ;
                }
                else
                {
                    DonneeFinale.Code_Fournisseur = LaString;
                }
            }
            else
            {
                throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Code Fournisseur"));
            }
            {
                InfoChamp IChamp = _InfoImportation[ChampDImportation.Code_Polaris];
                if (IChamp.Actif)
                {
                    DonneeFinale.Code_Polaris = IChamp.Champ;
                    // An empty label or a single dot is replaced by "tu", so every kept record has
                    // a non-empty label.
                    if (DonneeFinale.Code_Polaris == "" || DonneeFinale.Code_Polaris == ".")
                    {
                        DonneeFinale.Code_Polaris = "tu";
                    }
                }
                else
                {
                    throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Code Polaris"));
                }
            }
            // Key for _DicBase, e.g. supplier code "G1-38" with label "tu" gives "G1-38-tu".
            string ldDicoLettresGrilles = string.Format("{0}-{1}", DonneeFinale.Code_Fournisseur, DonneeFinale.Code_Polaris);
            // A key is taken only if the supplier-plus-label pair is new and the bare supplier
            // code has not been recorded in _DicBase2.
            if (!_DicBase.ContainsKey(ldDicoLettresGrilles) && !_DicBase2.ContainsKey(DonneeFinale.Code_Fournisseur))
            {
                // Only the first line of a supplier code is kept; a later line with the same code
                // and another label is ignored.
                _DicBase2.Add(DonneeFinale.Code_Fournisseur, true);
                _DicBase.Add(ldDicoLettresGrilles, DonneeFinale);
                // ImportSuite runs only for lines that were kept, so skipped duplicates add no
                // extra data.
                DonneeFinale.DonneeSup = ImportSuite(ContexteMetier, Cpt, Ligne);
            }
        }

        /// <summary>
        /// Writes every record kept by Import, in one pass, advancing the progress bar once per
        /// record.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            ProgressInit(ContexteMetier, _DicBase.Count, true);
            foreach (_ImportBaseTaille Ligne in _DicBase.Values)
            {
                // Both values are cut to the width of their ref_taille columns before use, so the
                // lookup and the write use the same trimmed text.
                Ligne.Code_Fournisseur = ContexteMetier.ALaBonneTaille(Ligne.Code_Fournisseur, "ref_" + Table, Code);
                Ligne.Code_Polaris = ContexteMetier.ALaBonneTaille(Ligne.Code_Polaris, "ref_" + Table, Nom);
                // Single quotes in the code are doubled, so O'K becomes O''K in the literal. The
                // row must also match NoMappageReferencier, so the same code under another mapping
                // counts as absent.
                string LeSelect = string.Format("SELECT no_{0}, {3}  FROM {0} WHERE {1} = '{2}' AND no_param_referencier = {4}",
                                                "ref_" + Table, Code, Ligne.Code_Fournisseur.Replace("'", "''"), Nom, NoMappageReferencier);
                long? no_ref_table = null;
                string no_table_De_Ref = null;
                // The callback sets the row number and stored label; when no row matches,
                // no_ref_table stays null and the insert branch is taken.
                ContexteMetier.SQLReader(LeSelect, delegate (SQLReaderResult data)
                {
                    no_ref_table = data.DataReader.GetInt64(0);
                    no_table_De_Ref = Convert.ToString(data.DataReader.GetValue(1));
                });
                Fields FieldsRef = new Fields();
                // FieldsRef first receives whatever GenerationField produces from the record; its
                // count later decides whether an existing row needs updating.
                GenerationField(Ligne, FieldsRef);
                if (!no_ref_table.HasValue)
                {
                    // New row: the extra insert fields, code, mapping number, label and grid are
                    // added, the insert is registered with AddInsert, and the creation is reported
                    // with the label.
                    GenerationFieldInsert(Ligne, FieldsRef);
                    FieldsRef.Add(new Field(Code, Ligne.Code_Fournisseur));
                    FieldsRef.Add(new Field("no_param_referencier", NoMappageReferencier));
                    FieldsRef.Add(new Field(Nom, Ligne.Code_Polaris));
                    FieldsRef.Add(new Field("code_grille", Ligne.Code_Grille));
                    Instruction InstInsert = new InsInsertMagic("ref_" + Table, FieldsRef);
                    AddInsert(Ligne, InstInsert);
                    IExtracteur.Message(LoadResources.LoadPack.StringFormat("Création de : {0}", Ligne.Code_Polaris));
                    NoReturns rStr = ContexteMetier.SendToReplicateur(InstInsert, RepPriorities.Normal2Priority, JobTypes.ManualJob, null, false);
                    // The new internal number is read back from the replicator's return for the
                    // table.
                    no_ref_table = Convert.ToInt64(rStr.ReturnNo_Interne(Table));
                }
                else if (FieldsRef.Count != 0 || no_table_De_Ref != Ligne.Code_Polaris)
                {
                    // Reached when generated fields exist or the stored label differs from the
                    // imported one; when neither holds, the existing row is left untouched.
                    FieldsRef.Add(new Field(Nom, Ligne.Code_Polaris));
                    FieldsRef.Add(new Field("code_grille", Ligne.Code_Grille));
                    Instruction InstInsert = new InsUpdateMagic("ref_" + Table, FieldsRef.ToArray(), no_ref_table);
                    ContexteMetier.SendToReplicateur(InstInsert, RepPriorities.Normal2Priority, JobTypes.ManualJob, null, false);
                }
                ContexteMetier.IncProgress(1);
            }
            // The control file instruction is sent once, after every record has been queued.
            ContexteMetier.SendToReplicateur(AddControlFile(), RepPriorities.Normal2Priority, JobTypes.ManualJob, null, false);
        }

        /// <summary>
        /// Record type for sizes; Code_Grille defaults to an empty string, so the insert writes ""
        /// when no grid was given.
        /// </summary>
        protected class _ImportBaseTaille : _ImportBase
        {
            public string Code_Grille = "";
        }

    }

    /// <summary>
    /// Level 4 importer: supplies only names and type, so reading and writing come entirely from
    /// IBaseGeneral.
    /// </summary>
    public class INiveau4 : IBaseGeneral
    {
        public INiveau4(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier)) { }
        public INiveau4(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des niveaux 4");
        }

        public override TImp TypeImport
        {
            get { return TImp.Niv4; }
        }

        public override MetierRefMapping.TypeRefMapping TypeRefMapping
        {
            get { return MetierRefMapping.TypeRefMapping.LibellesNiveau4; }
        }

        public override string Table
        {
            get { return "niveau4"; }
        }

        public override string Nom
        {
            get { return "libelle"; }
        }

        public override string Code
        {
            get { return "code_niveau4"; }
        }

    }

    /// <summary>
    /// Level 3 importer, built like the level 4 one with its own table and code column.
    /// </summary>
    public class INiveau3 : IBaseGeneral
    {
        public INiveau3(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier)) { }
        public INiveau3(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des niveaux 3");
        }

        public override TImp TypeImport
        {
            get { return TImp.Niv3; }
        }

        public override MetierRefMapping.TypeRefMapping TypeRefMapping
        {
            get { return MetierRefMapping.TypeRefMapping.LibellesNiveau3; }
        }

        public override string Table
        {
            get { return "niveau3"; }
        }

        public override string Nom
        {
            get { return "libelle"; }
        }

        public override string Code
        {
            get { return "code_niveau3"; }
        }

    }

    /// <summary>
    /// Level 2 importer; unlike the other levels it has only the numeric mapping constructor, with
    /// no text overload.
    /// </summary>
    public class INiveau2 : IBaseGeneral
    {
        public INiveau2(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des niveaux 2");
        }

        public override TImp TypeImport
        {
            get { return TImp.Niv2; }
        }

        public override MetierRefMapping.TypeRefMapping TypeRefMapping
        {
            get { return MetierRefMapping.TypeRefMapping.LibellesNiveau2; }
        }

        public override string Table
        {
            get { return "niveau2"; }
        }

        public override string Nom
        {
            get { return "libelle"; }
        }

        public override string Code
        {
            get { return "code_niveau2"; }
        }

    }

    /// <summary>
    /// Level 1 importer, built like the other level importers with its own table and code column.
    /// </summary>
    public class INiveau1 : IBaseGeneral
    {
        public INiveau1(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier)) { }
        public INiveau1(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des niveaux 1");
        }

        public override TImp TypeImport
        {
            get { return TImp.Niv1; }
        }

        public override MetierRefMapping.TypeRefMapping TypeRefMapping
        {
            get { return MetierRefMapping.TypeRefMapping.LibellesNiveau1; }
        }

        public override string Table
        {
            get { return "niveau1"; }
        }

        public override string Nom
        {
            get { return "libelle"; }
        }

        public override string Code
        {
            get { return "code_niveau1"; }
        }
    }

    

    /// <summary>
    /// Imports transfer lines between a sending store (E) and a receiving store (R), grouping sizes
    /// of the same model into one transfer line before creating the movements.
    /// </summary>
    public class ITransfert : Extracteur
    {
        /// <summary>
        /// Date used for every line when the delivery date column is inactive.
        /// </summary>
        private DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Purchase price coefficient, passed unchanged to ImportationTransfert.
        /// </summary>
        private decimal _Coef_Pa = 1;
        /// <summary>
        /// Transfer lines keyed by stores, collection, model, short date and tag; created in Init.
        /// </summary>
        private Dictionary<string, MetierMvt.LigneTra> _DicLignes;
        /// <summary>
        /// Default stores used when the store columns give no value.
        /// </summary>
        private long? _No_MagasinE;
        private long? _No_MagasinR;
        private MetierMvt.TypeUniversalMvt _TypeUniversalMvt = MetierMvt.TypeUniversalMvt.ReferenceClient;
        private RModele _RModele;
        /// <summary>
        /// Set when a code or model is not found; with StopImportGencod it makes Enregistrement
        /// abort the whole file.
        /// </summary>
        private bool erreurcode = false;

        public ITransfert(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier,
            long No_Collection, long No_Marque, long No_MagasinE, long No_MagasinR, DateTime DateBon, decimal Coef_Pa, MetierMvt.TypeUniversalMvt TypeUniversalMvt) :base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection)
        {
            _No_MagasinE = No_MagasinE;
            _No_MagasinR = No_MagasinR;
            _DateBon = DateBon;
            _Coef_Pa = Coef_Pa;
            _No_Marque = No_Marque;
            _TypeUniversalMvt = TypeUniversalMvt;
            // RModele is built with the brand and later supplies the WHERE condition for model
            // search.
            _RModele = new RModele(this, No_Marque);
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des transferts");
        }

        public override TImp TypeImport
        {
            get
            {
                return TImp.Transfert;
            }
        }

        /// <summary>
        /// Resolves one input line: reads stores and tags, finds the model and size with their
        /// prices in both stores, then adds or merges the size into its grouped transfer line.
        /// </summary>
        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            TypeParametre.Arrondi TArrondi = (TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;
            MetierMvt.LigneTra ligne = new MetierMvt.LigneTra();
            string strInfos = "";
            string No_CodeMagasin = null;
            // The code may be rewritten by RModele.RetourWhere, since it is passed by reference in
            // model-search mode.
            string leCode = Gencod(Ligne, true);

            // Each store is read from its own column, falling back to its own default number.
            ligne.NoMagasinE = ExtractChampNoInterne(ContexteMetier, ChampDImportation.MagasinE, ref strInfos, _No_MagasinE);
            ligne.NoMagasinR = ExtractChampNoInterne(ContexteMetier, ChampDImportation.MagasinR, ref strInfos, _No_MagasinR);

            // The transfer tag is lowercased and cut to mvtmagasin.tag; with TagCle it is turned
            // into an EAN-13 by Ean13.CalculEan.
            InfoChamp icham = _InfoImportation[ChampDImportation.EnteteTra];
            if (icham.Actif)
            {
                ligne.TagTra = ContexteMetier.ALaBonneTaille(icham.Champ.ToLower(), "mvtmagasin", "tag");
                if (_InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
                {
                    ligne.TagTra = Ean13.CalculEan(ligne.TagTra);
                }
            }
            string selectCode = "";
            // Model-search mode starts from the sending store's articles filtered by the RModele
            // condition; otherwise the exact code is looked up in code and critcode with the
            // ConditionCode filter. Both modes join the receiving store's article (ar) on the same
            // model and size.
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                selectCode = string.Format("SELECT ae.no_critmod, ae.no_libtaille, ae.no_article, m.no_groupe_taxe, ae.pa_hc, ae.pa, ae.pva, cm.pm, ar.pa_hc, ar.pa, ar.pva, ar.no_article, ae.pamp, lt.ordre " +
                                            "FROM article AS ae " +
                                            "LEFT JOIN critmod AS cm ON(cm.no_critmod = ae.no_critmod) " +
                                            "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                                            "LEFT JOIN libtaille AS lt ON(lt.no_libtaille = ae.no_libtaille) " +
                                            "LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) " +
                                            "LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) " +
                                            "LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) " +
                                            "LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) " +
                                            "LEFT JOIN article AS ar ON(ar.no_critmod = ae.no_critmod AND ar.no_libtaille = ae.no_libtaille AND ar.no_magasin = '{2}') " +
                                            "WHERE ae.no_magasin = '{0}' AND {1}",
                    ligne.No_MagasinE, _RModele.RetourWhere(ContexteMetier, ref leCode), ligne.No_MagasinR);
            }
            else
            {
                selectCode = string.Format("SELECT cc.no_critmod, cc.no_libtaille, ae.no_article, m.no_groupe_taxe, ae.pa_hc, ae.pa, ae.pva, cm.pm, ar.pa_hc, ar.pa, ar.pva, ar.no_article, ae.pamp, lt.ordre " +
                                            "FROM code AS c " +
                                            "LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) " +
                                            "LEFT JOIN article AS ae ON(ae.no_critmod = cc.no_critmod AND ae.no_libtaille = cc.no_libtaille AND ae.no_magasin = '{0}') " +
                                            "LEFT JOIN article AS ar ON(ar.no_critmod = cc.no_critmod AND ar.no_libtaille = cc.no_libtaille AND ar.no_magasin = '{3}') " +
                                            "LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) " +
                                            "LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) " +
                                            "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                                            "WHERE c.code = '{1}' AND {2}",
                    ligne.No_MagasinE, leCode == null ? null : leCode.Replace("'", "''"), ConditionCode.RetourWhereArticle("c"), ligne.No_MagasinR);
            }
            // Prices and size order default to zero and stay so for any store whose article is
            // missing.
            int ordre = 0;
            long libtaille = 0;
            decimal paE = 0;
            decimal pa_hcE = 0;
            decimal paR = 0;
            decimal pa_hcR = 0;
            decimal pvE = 0;
            decimal pvR = 0;
            decimal pampE = 0;
            bool testlecture = false;

            // Column indexes read here: 0 model, 1 size, 2 sending article, 4 to 6 sending prices,
            // 8 to 10 receiving prices, 12 average cost, 13 size order. Any returned row marks the
            // code as found.
            ContexteMetier.SQLReader(selectCode, delegate (SQLReaderResult data)
            {
                testlecture = true;
                ligne.No_CritMod = data.DataReader.GetInt64(0);
                libtaille = data.DataReader.GetInt64(1);
                // Sending prices, order and average cost are read only when the sending article
                // exists; model and size are taken even without it.
                if (!data.DataReader.IsDBNull(2))
                {
                    pa_hcE = data.DataReader.GetDecimal(4);
                    paE = data.DataReader.GetDecimal(5);
                    ordre = data.DataReader.GetInt32(13);
                    if (!data.DataReader.IsDBNull(6))
                    {
                        pvE = data.DataReader.GetDecimal(6);
                    }
                    // Receiving prices are read only when a receiving article exists; a null sale
                    // price leaves pvR at zero.
                    if (!data.DataReader.IsDBNull(8))
                    {
                        pa_hcR = data.DataReader.GetDecimal(8);
                        paR = data.DataReader.GetDecimal(9);
                        if (!data.DataReader.IsDBNull(10))
                        {
                            pvR = data.DataReader.GetDecimal(10);
                        }
                    }
                    pampE = data.DataReader.GetDecimal(12);
                }
            });
            // Nothing matched: the error flag is set and only the part before the first dash is
            // reported, e.g. "ABC-12" shows "ABC". The line is dropped.
            if (!testlecture)
            {
                erreurcode = true;
                MessageErr(LoadResources.LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", leCode.Split('-')[0]));
                return;
            }
            {
                // A bad date is reported as an error without stopping the line; DateTra is then
                // left unset by this step.
                InfoChamp icham1 = _InfoImportation[ChampDImportation.DateLiv];
                if (icham1.Actif)
                {
                    try
                    {
                        ligne.DateTra = DeFormatDate(icham1.Champ, OptionImportion.TypeDate);
                    }
                    catch
                    {
                        MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de date ({0})", icham1.Champ));
                    }
                }
                else
                {
                    ligne.DateTra = _DateBon;
                }
            }
            ligne.NoCollection = ExtractChampNoInterne(ContexteMetier, ChampDImportation.Collection, ref No_CodeMagasin, _No_Collection);
            // With AutoCollection, the collection is derived from the transfer date and replaces
            // the one read from the column.
            if ((TBool)_InfoImportation[OptionImportion.AutoCollection].Donnee == TBool.True)
            {
                ligne.No_Collection = MetierCollection.AutoCollection(ContexteMetier, ligne.DateTra, true);
            }
            {
                // The order tag follows the same rules as the transfer tag, cut to entcde.tag
                // instead.
                InfoChamp icham1 = _InfoImportation[ChampDImportation.EnteteCde];
                if (icham1.Actif)
                {
                    ligne.TagCde = ContexteMetier.ALaBonneTaille(icham1.Champ.ToLower(), "entcde", "tag");
                    if (_InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
                    {
                        ligne.TagCde = Ean13.CalculEan(ligne.TagCde);
                    }
                }
            }
            // Grouping key, e.g. stores 3 and 7, collection 12, model 450 and tag "t1" give
            // "3-7-12-450-<short date>-t1". The date uses the short format, so lines on the same
            // day but at another time share one transfer line.
            string ligneindex = string.Format("{0}-{1}-{2}-{3}-{4:d}-{5}", ligne.No_MagasinE,ligne.No_MagasinR, ligne.No_Collection, ligne.No_CritMod, ligne.DateTra, ligne.TagTra);
            if (!_DicLignes.ContainsKey(ligneindex))
            {
                _DicLignes.Add(ligneindex, ligne);
            }
            else
            {
                // An existing line is reused and the freshly built one, with its tags and date, is
                // discarded.
                ligne = _DicLignes[ligneindex];
            }
            // First occurrence of this code in the line: a size entry is built with its order and
            // both stores' prices, and is kept only if its quantity is above zero.
            if (!ligne.Tailles.ContainsKey(leCode))
            {
                MetierMvt.LigneTra.CTailles ctaille = new MetierMvt.LigneTra.CTailles(ordre);
                ctaille.No_LibTaille = libtaille;
                ctaille.Pa_hcE = pa_hcE;
                ctaille.Pa_hcR = pa_hcR;
                ctaille.PaE = paE;
                ctaille.PaR = paR;
                ctaille.PvE = pvE;
                ctaille.PvR = pvR;
                ctaille.PampE = pampE;
                InfoChamp ichamQte = _InfoImportation[ChampDImportation.Qte];
                if (ichamQte.Actif)
                {
                    // If the quantity column is inactive, Qte stays as the CTailles constructor
                    // set it.
                    ctaille.Qte = ichamQte.ChampInt;
                }
                if (ctaille.Qte > 0)
                {
                    ligne.Tailles.Add(leCode, ctaille);
                }
                else
                {
                    // A size without quantity is reported and dropped, so a later line with the
                    // same code is treated as a first occurrence.
                    IExtracteur.Message(LoadResources.LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", leCode));
                }
                return;
            }
            {
                // Repeated code: the new quantity is added to the stored one, e.g. 2 then 3 gives
                // 5, and the repeat is still reported as an error.
                InfoChamp ichamQte = _InfoImportation[ChampDImportation.Qte];
                if (ichamQte.Actif)
                {
                    ligne.Tailles[leCode].Qte += ichamQte.ChampInt;
                }
            }
            MessageErr(LoadResources.LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", leCode));
        }

        /// <summary>
        /// Resets the grouped lines and the error flag so each file starts empty; must run before
        /// Import.
        /// </summary>
        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);
            _DicLignes = new Dictionary<string, MetierMvt.LigneTra>();
            erreurcode = false;
        }

        /// <summary>
        /// Checks the grouped lines, creates the transfers and reports each created transfer
        /// voucher.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            ProgressInit(ContexteMetier, _DicLignes.Count, true);
            // With StopImportGencod set, any unknown code aborts the file with an exception before
            // anything is written.
            if(_InfoImportation[OptionImportion.StopImportGencod].TBool == TBool.True && erreurcode ==true)
            {
                throw new Exception(LoadResources.LoadPack.StringFormat("Traitement du fichier abandonné pour gencod non reconnu"));
            }
            //Vérification de la présence des magasins et des collections
            InfoChamp importMagE = _InfoImportation[ChampDImportation.MagasinE];
            InfoChamp importMagR = _InfoImportation[ChampDImportation.MagasinR];
            InfoChamp importColl = _InfoImportation[ChampDImportation.Collection];
            Dictionary<string, MetierMvt> dicMvt = new Dictionary<string, MetierMvt>();
            foreach (MetierMvt.LigneTra ligneTra in _DicLignes.Values)
            {
                // Only lines holding at least one size are checked. An active store or collection
                // column whose value did not resolve stops the whole file: no transfer and no
                // control file is sent.
                if (ligneTra.Tailles.Count > 0)
                {
                    if (!_AModifier(ligneTra.No_MagasinE) && importMagE.Actif)
                    {
                        MessageErr(LoadResources.LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", ligneTra.MagasinE.ToUpper()));
                        return;
                    }
                    if (!_AModifier(ligneTra.No_MagasinR) && importMagR.Actif)
                    {
                        MessageErr(LoadResources.LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", ligneTra.MagasinR.ToUpper()));
                        return;
                    }
                    if (!_AModifier(ligneTra.No_Collection) && importColl.Actif)
                    {
                        MessageErr(LoadResources.LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", ligneTra.Collection.ToUpper()));
                        return;
                    }
                }
            }
            // All lines go in one call that fills dicMvt with the created movements. The label
            // names the imported file and is cut to mvtmagasin.libelle; the NoCloture option is
            // passed inverted, so TBool.False gives true.
            MetierMvt.ImportationTransfert(ContexteMetier, _DicLignes, dicMvt, ContexteMetier.ALaBonneTaille(LoadResources.LoadPack.StringFormat("Importation du fichier {0}", new System.IO.FileInfo(_FileName).Name), "mvtmagasin", "libelle"),
                                                _Coef_Pa, _TypeUniversalMvt, MetierMvt.PolitiqueDeSaisie.Automatique, null, IExtracteur._ULog, _InfoImportation[OptionImportion.NoCloture].TBool == TBool.False, false, null);

            if (dicMvt.Count > 0)
            {
                // Caches collection labels by number so each collection is queried once, however
                // many vouchers use it.
                Dictionary<long, string> dicColl = new Dictionary<long, string>();
                foreach (MetierMvt mvt in dicMvt.Values)
                {
                    foreach (long entete in mvt.GetListCodeEnt())
                    {
                        if(!dicColl.ContainsKey(mvt.GetMvtEntNoCollection()))
                        {
                            dicColl.Add(mvt.GetMvtEntNoCollection(), ContexteMetier.SQLReader(string.Format("SELECT libelle FROM collection WHERE no_collection = {0}", mvt.GetMvtEntNoCollection())).ToString());
                        }
                        // One message per header number, formatted with PCode and showing the
                        // collection label.
                        IExtracteur.Message(LoadResources.LoadPack.StringFormat("Création du bon de transfert N° {0} de la collection  {1}", ProcedureFormatage.PCode(_UserParams, null, entete), dicColl[mvt.GetMvtEntNoCollection()]));
                    }
                }
            }
            // The control file instruction is sent after the transfers, and only when no earlier
            // check returned.
            ContexteMetier.SendToReplicateur(AddControlFile(), RepPriorities.Normal2Priority, JobTypes.ManualJob, null, false);
        }
        
    }

}
