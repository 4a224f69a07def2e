/*
 * Imports stock transfers between a sending store and a receiving store. Import resolves each
 * line's stores, article, date, collection and tags. It then groups lines into LigneTra entries
 * that share stores, collection, model criterion, date and transfer tag. Each entry holds
 * per-barcode quantities and the prices read from both stores' article rows. Init resets the
 * groups and the unknown-code flag. Fin triggers Enregistrement when no error was counted and the
 * run is graphical. Enregistrement re-resolves store and collection numbers that are still unknown
 * and passes all groups to MetierMvt.ImportationTransfert. It then reports each created transfer
 * and sends a control file to the replicator.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using ralrifen_GestionStock.Metier;
using System.IO;
using RepGestionBase;
using RepMetier;
using ralrifen_GestionStock.Metier.Mouvement;
using ralrifen_GestionStock.Metier.Vente;
using static ralrifen_GestionStock.Metier.Mouvement.MetierMvt;
using TemplateObjet;
using TemplateObjet.API;
using RepGestionBase.Replication;
using mellaNia.Common;
using DalvaFen;
using LoadResources;
using logger;
using RepClient.API;
using RepGestionSQL;
using TemplateObjet.utils;
using TemplateObjet.ParamsControl;
using ralrifen_GestionStock.Metier.BaseSetup;
using mellaNia.Utilitaire;

namespace mellaNia.Importateur
{
    /// <summary>
    /// Import de transferts
    /// </summary>
    public class ITransfert : Extracteur
    {
        /// <summary>
        /// Groups keyed by "sending-receiving-collection-critmod-date-tag". It is recreated by
        /// Init, so it is null until Init has run.
        /// </summary>
        private Dictionary<string, LigneTra> _DicLignes;
        /// <summary>
        /// Fallback store numbers, used when the file has no store column. They are converted with
        /// Convert.ToInt64 for each line.
        /// </summary>
        private string _No_MagasinE = "";
        private string _No_MagasinR = "";
        /// <summary>
        /// Fallback transfer date, used when the DateLiv field is inactive.
        /// </summary>
        private DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Not used while reading lines. It is handed to ImportationTransfert when the transfers
        /// are written.
        /// </summary>
        private decimal _Coef_Pa = 1;
        private string _No_Marque = "";
        private TypeUniversalMvt _TypeUniversalMvt = TypeUniversalMvt.Transfert;

        /// <summary>
        /// Builds the WHERE clause used when articles are searched by model rather than by barcode.
        /// It is created for the brand given to the constructor.
        /// </summary>
        private RModele _RModele;
        /// <summary>
        /// Set when a line's code or model matches nothing. With the StopImportGencod option, this
        /// makes Enregistrement refuse to save.
        /// </summary>
        private bool erreurcode;

        public ITransfert(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_MagasinE, string No_MagasinR, DateTime DateBon, decimal Coef_Pa, TypeUniversalMvt TypeUniversalMvt)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, false, "")
        {
            _No_MagasinE = No_MagasinE;
            _No_MagasinR = No_MagasinR;
            _DateBon = DateBon;
            _Coef_Pa = Coef_Pa;
            _No_Marque = No_Marque;
            _TypeUniversalMvt = TypeUniversalMvt;
            _RModele = new RModele(this, No_Marque);
        }

        /// <summary>
        /// Donne le type import
        /// </summary>
        public override TImp TypeImport
        {
            get
            {
                return TImp.Transfert;
            }
        }
        #region Import
        /// <summary>
        /// Builds or completes one transfer group from a line. A line whose store cannot be
        /// resolved, or whose article is unknown, returns early and adds nothing.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            DescriptionChamp DescMagasin;
            DescriptionChamp DescCollection;
            DescriptionChamp DescTag;
            DescriptionChamp DescTagCde;
            string Message = "";
            string MessCode = null;

            // A new business context is created for every line. Here it is used only by
            // AutoCollection.
            ContexteMetier CM = IExtracteur.CreateContexteMetier(Source);

            TypeParametre.Arrondi TypeArrondi = (TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;

            LigneTra Ligne2 = new LigneTra();

            // This barcode is the key of the size entry. With model search, RetourWhere receives
            // it by ref and may change it.
            string CodeGencod = Gencod(Ligne, true);

            // These stay 0 when the query finds no sending-store article. Without a
            // receiving-store article, the receiving prices also stay 0.
            int ordre = 0;
            decimal pampE = 0;
            decimal paE = 0;
            decimal pvE = 0;
            decimal pa_hcE = 0;
            decimal paR = 0;
            decimal pa_hcR = 0;
            decimal pvR = 0;

            DalvaFen.InfoTable TableMagasin = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
            DalvaFen.InfoTable TableCollection = _IExtracteur.InfoTables.ReturnObject("ref_collection");
            DescMagasin = TableMagasin.Champs.ReturnObject("code_magasin");
            DescCollection = TableCollection.Champs.ReturnObject("code_collection");

            // When the store comes from the file, it is resolved from the store code, or through
            // NoMagasin when the MagasinPolaris option is set. Otherwise the constructor's number
            // is used.
            InfoChamp Info_Mag = _InfoImportation[ChampDImportation.MagasinE];
            if (Info_Mag.Actif)
            {
                if ((TBool)_InfoImportation[OptionImportion.MagasinPolaris].TBool == TBool.False)
                {
                    string No_MagE = _CalculNo(Source, ALaBonneTaille(Info_Mag.Champ, DescMagasin), _ErrMagasin, _RMagasin, ref _OpenMagasin,
                        ref Ligne2.MagasinE, "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref Message, null);
                    // The code is unresolved. Replication instructions already queued are flushed
                    // and cleared, then the line is dropped.
                    if (No_MagE == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return;
                    }
                    Ligne2.No_MagasinE = Convert.ToInt64(No_MagE);
                }
                else
                {
                    string No_MagE = NoMagasin(Source, ALaBonneTaille(Info_Mag.Champ, DescMagasin));
                    // On this path an unresolved store drops the line without flushing
                    // instructions.
                    if (No_MagE == "")
                        return;
                    Ligne2.No_MagasinE = Convert.ToInt64(No_MagE);
                }
            }
            else
                Ligne2.No_MagasinE = Convert.ToInt64(_No_MagasinE);

            // Same resolution for the receiving store, with its own fallback number.
            Info_Mag = _InfoImportation[ChampDImportation.MagasinR];
            if (Info_Mag.Actif)
            {
                if ((TBool)_InfoImportation[OptionImportion.MagasinPolaris].TBool == TBool.False)
                {
                    string No_MagR = _CalculNo(Source, ALaBonneTaille(Info_Mag.Champ, DescMagasin), _ErrMagasin, _RMagasin, ref _OpenMagasin,
                        ref Ligne2.MagasinR, "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref Message, null);
                    if (No_MagR == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return;
                    }
                    Ligne2.No_MagasinR = Convert.ToInt64(No_MagR);
                }
                else
                {
                    string No_MagR = NoMagasin(Source, ALaBonneTaille(Info_Mag.Champ, DescMagasin));
                    if (No_MagR == "")
                        return;
                    Ligne2.No_MagasinR = Convert.ToInt64(No_MagR);
                }
            }
            else
                Ligne2.No_MagasinR = Convert.ToInt64(_No_MagasinR);

            // The transfer tag is lowercased and cut to mvtmagasin.tag.
            InfoChamp Info_Tag = _InfoImportation[ChampDImportation.EnteteTra];
            if (Info_Tag.Actif)
            {
                DescTag = _IExtracteur.InfoTables.ReturnObject("mvtmagasin").Champs.ReturnObject("tag");
                Ligne2.TagTra = ALaBonneTaille(Info_Tag.Champ.ToLower(), DescTag);
                // With TagCle, the tag is replaced by its EAN-13 form before it is used in the
                // grouping key.
                if (_InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
                    Ligne2.TagTra = Ean13.CalculEan(Ligne2.TagTra);
            }

            string Filtre = "";
            // Model search starts from the sending store's articles that match the model
            // condition. For each one it joins the receiving store's article with the same
            // criterion and size.
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                Filtre = String.Format(@"SELECT 
ae.no_critmod, ae.no_libtaille, ae.no_article, 
m.no_groupe_taxe, ae.pa_hc, ae.pa, ae.pva, cm.pm,
ar.pa_hc, ar.pa, ar.pva, ar.no_article, ae.pamp, lt.ordre 
FROM article AS ae 
LEFT JOIN critmod AS cm ON(cm.no_critmod = ae.no_critmod)
LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele)
LEFT JOIN libtaille AS lt ON(lt.no_libtaille = ae.no_libtaille) 
LEFT JOIN niveau1 AS n1 ON (cm.no_niveau1 = n1.no_niveau1)
LEFT JOIN niveau2 AS n2 ON (cm.no_niveau2 = n2.no_niveau2)
LEFT JOIN niveau3 AS n3 ON (cm.no_niveau3 = n3.no_niveau3)
LEFT JOIN niveau4 AS n4 ON (cm.no_niveau4 = n4.no_niveau4)
LEFT JOIN article AS ar ON (ar.no_critmod = ae.no_critmod AND
ar.no_libtaille = ae.no_libtaille AND
ar.no_magasin = '{2}') 
WHERE ae.no_magasin = '{0}' AND {1}",
                            Ligne2.No_MagasinE, _RModele.RetourWhere(Source, Cpt, Ligne, ref CodeGencod, false), Ligne2.No_MagasinR);
            }
            else
            {
                // Barcode search starts from the code table. It joins the sending and receiving
                // store articles for the code's criterion and size, so either article may be
                // missing (NULL).
                Filtre = String.Format(@"SELECT 
cc.no_critmod, cc.no_libtaille, ae.no_article,
m.no_groupe_taxe, ae.pa_hc, ae.pa, ae.pva, cm.pm,
ar.pa_hc, ar.pa, ar.pva, ar.no_article, ae.pamp, lt.ordre 
FROM code AS c 
LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) 
LEFT JOIN article AS ae ON(ae.no_critmod = cc.no_critmod AND ae.no_libtaille = cc.no_libtaille 
AND ae.no_magasin = '{0}') 
LEFT JOIN article AS ar ON (ar.no_critmod = cc.no_critmod AND
ar.no_libtaille = cc.no_libtaille AND
ar.no_magasin = '{3}') 
LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille)
LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod)
LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele)
WHERE c.code = '{1}' AND {2}",
                                                    Ligne2.No_MagasinE, CodeGencod.Replace("'", "''"), ConditionCode.RetourWhereArticle("c"), Ligne2.No_MagasinR);
            }


            // The result columns are read by position in the callback: 0 criterion, 2 sending
            // article, 4/5/6 sending purchase and sale prices, 8/9/10 receiving prices, 12 sending
            // average cost, 13 size order. Both queries must keep this column order.
            SQLDirectReader SqlCritere = new SQLDirectReader(_IExtracteur.SqlConnection, Filtre);

            SqlCritere.DatasTraitment += (Reader, SqlDataResult) =>
            {

                // Null marks "no row found"; it is checked after Execute.
                Reader.ContextReturnData = null;

                while (SqlDataResult.DataReader.Read())
                {
                    // Every row sets the criterion. When several rows match, the last row's values
                    // stay in Ligne2 and in the price locals.
                    Ligne2.No_CritMod = SqlDataResult.DataReader.GetInt64(0);
                    // Prices and size order are read only when the sending store has the article.
                    // Otherwise they keep their 0 defaults.
                    if (!SqlDataResult.DataReader.IsDBNull(2))
                    {
                        Reader.CancelCheck();
                        pa_hcE = SqlDataResult.DataReader.GetDecimal(4);
                        paE = SqlDataResult.DataReader.GetDecimal(5);
                        ordre = SqlDataResult.DataReader.GetInt32(13);

                        if (!SqlDataResult.DataReader.IsDBNull(6))
                            pvE = SqlDataResult.DataReader.GetDecimal(6);


                        // Receiving prices are read only when the receiving store has the article.
                        if (!SqlDataResult.DataReader.IsDBNull(8))
                        {
                            pa_hcR = SqlDataResult.DataReader.GetDecimal(8);
                            paR = SqlDataResult.DataReader.GetDecimal(9);

                            if (!SqlDataResult.DataReader.IsDBNull(10))
                                pvR = SqlDataResult.DataReader.GetDecimal(10);
                        }

                        pampE = SqlDataResult.DataReader.GetDecimal(12);
                    }
                    // Any returned row counts as found, even one with no sending-store article.
                    Reader.ContextReturnData = Ligne2;
                }
                return;
            };
            SqlCritere.Execute(Source);

            // No row: the flag is raised, an error is logged with the part of the code before the
            // first '-', and the line is skipped.
            if (SqlCritere.ContextReturnData == null)
            {
                erreurcode = true;
                MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", CodeGencod.Split(new char[] { '-' })[0]));
                return;
            }

            // A date that cannot be parsed is logged as an error, and the transfer date keeps its
            // default.
            InfoChamp Info_Date = _InfoImportation[ChampDImportation.DateLiv];
            if (Info_Date.Actif)
                try
                {
                    Ligne2.DateTra = DeFormatDate(Info_Date.Champ, OptionImportion.TypeDate);
                }
                catch { MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", Info_Date.Champ)); }
            else
                Ligne2.DateTra = _DateBon;

            // An unresolved collection code leaves the number unset here. Enregistrement tries to
            // resolve it again.
            InfoChamp Info_Cllct = _InfoImportation[ChampDImportation.Collection];
            if (Info_Cllct.Actif)
            {
                string No_Collection = _CalculNo(Source, ALaBonneTaille(Info_Cllct.Champ, DescCollection), _ErrCollection, _RCollection,
                   ref _OpenCollection, ref Ligne2.Collection, "ref_collection", "code_collection", LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref MessCode, null);

                if (No_Collection != "")
                    Ligne2.No_Collection = Convert.ToInt64(No_Collection);
            }
            else
                Ligne2.No_Collection = Convert.ToInt64(_No_Collection);

            // AutoCollection overrides any collection from the file or the constructor with one
            // derived from the transfer date. It must come after the date is set.
            if ((TBool)_InfoImportation[OptionImportion.AutoCollection].Donnee == (TBool.True))
                Ligne2.No_Collection = MetierCollection.AutoCollection(CM, Ligne2.DateTra, true);

            // The order tag is handled like the transfer tag: lowercased, cut to entcde.tag, and
            // turned into EAN-13 form with TagCle.
            Info_Tag = _InfoImportation[ChampDImportation.EnteteCde];
            if (Info_Tag.Actif)
            {
                DescTagCde = _IExtracteur.InfoTables.ReturnObject("entcde").Champs.ReturnObject("tag");
                Ligne2.TagCde = ALaBonneTaille(Info_Tag.Champ.ToLower(), DescTagCde);
                if (_InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
                    Ligne2.TagCde = Ean13.CalculEan(Ligne2.TagCde);
            }

            // Example key: sending store 12, receiving store 34, collection 5, criterion 678, tag
            // "abc" give "12-34-5-678-<short date>-abc". When the key exists, the stored group is
            // used, and the Ligne2 built for this line is discarded.
            if (!_DicLignes.ContainsKey(Message = String.Format("{0}-{1}-{2}-{3}-{4:d}-{5}", Ligne2.No_MagasinE, Ligne2.No_MagasinR, Ligne2.No_Collection, Ligne2.No_CritMod, Ligne2.DateTra, Ligne2.TagTra)))
                _DicLignes.Add(Message, Ligne2);
            else
                Ligne2 = _DicLignes[Message];

            // A barcode's prices are captured only the first time it is seen in a group.
            if (!Ligne2.Tailles.ContainsKey(CodeGencod))
            {
                LigneTra.CTailles CTailles = new LigneTra.CTailles(ordre);
                CTailles.Pa_hcE = pa_hcE;
                CTailles.Pa_hcR = pa_hcR;
                CTailles.PaE = paE;
                CTailles.PaR = paR;
                CTailles.PvE = pvE;
                CTailles.PvR = pvR;
                CTailles.PampE = pampE;

                InfoChamp Info_Qte = _InfoImportation[ChampDImportation.Qte];
                if (Info_Qte.Actif)
                    CTailles.Qte = Info_Qte.ChampInt;

                // Sizes with zero or negative quantity, or with no quantity field, are reported
                // and never added. A group can therefore end up with no sizes.
                if (CTailles.Qte > 0)
                    Ligne2.Tailles.Add(CodeGencod, CTailles);
                else
                    IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", CodeGencod));
            }
            else
            {
                // A repeated barcode adds its quantity to the existing entry and is reported as an
                // error.
                InfoChamp Info_Qte = _InfoImportation[ChampDImportation.Qte];
                if (Info_Qte.Actif)
                    Ligne2.Tailles[CodeGencod].Qte += Info_Qte.ChampInt;

                MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", CodeGencod));
            }

        }
        #endregion

        /// <summary>
        /// Gives each run fresh groups and clears the unknown-code flag.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {

            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des transferts"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();

            IExtracteur.Message(LoadPack.Translate("Traitement des transferts"));

            _DicLignes = new Dictionary<string, LigneTra>();
            erreurcode = false;
        }

        protected override void Fin(ProgressTraitment Source)
        {
            // Any counted error cancels the whole save.
            if (CptError != 0)
            {
                _ToBeContinue = false;
                return;
            }

            if (_IExtracteur.Graphique == true)
                Enregistrement(Source);
        }

        #region Enregistrement
        /// <summary>
        /// Checks or re-resolves each group's store and collection numbers, then creates the
        /// transfers in one call and reports them. A single unresolvable code ends the method
        /// before any transfer is created.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {



            // With StopImportGencod, one unknown code on any line aborts the whole file by
            // throwing.
            if (_InfoImportation[OptionImportion.StopImportGencod].TBool == TBool.True && erreurcode)
                throw new Exception(LoadPack.StringFormat("Traitement du fichier abandonné pour gencod non reconnu"));

            InfoChamp Info_Mag = _InfoImportation[ChampDImportation.MagasinE];
            InfoChamp Info_Mag2 = _InfoImportation[ChampDImportation.MagasinR];
            InfoChamp Info_Cllct = _InfoImportation[ChampDImportation.Collection];

            ContexteMetier CM = _IExtracteur.CreateContexteMetier(Source);
            Dictionary<string, MetierMvt> DicTra = new Dictionary<string, MetierMvt>();

            DescriptionChamp LibelleDesc = _IExtracteur.InfoTables.ReturnObject("mvtent").Champs.ReturnObject("libelle");

            foreach (LigneTra LigneTra in _DicLignes.Values)
            {
                // Groups left with no sizes are skipped.
                if (LigneTra.Tailles.Count == 0) continue;
                // A number rejected by _AModifier is looked up again from the store code kept on
                // the line, but only when the store came from the file.
                if (!_AModifier(LigneTra.No_MagasinE) && Info_Mag.Actif)
                {
                    string No_Mag2 = NoMagasin(Source, LigneTra.MagasinE.Replace("'", "''"));
                    if (!string.IsNullOrEmpty(No_Mag2))
                        LigneTra.No_MagasinE = Convert.ToInt64(No_Mag2);
                    if (!_AModifier(LigneTra.No_MagasinE))
                    {
                        MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", LigneTra.MagasinE.ToUpper()));
                        // Returning here skips ImportationTransfert and replication for every
                        // group, including groups already checked.
                        return;
                    }

                }
                if (!_AModifier(LigneTra.No_MagasinR) && Info_Mag2.Actif)
                {
                    string No_Mag2 = NoMagasin(Source, LigneTra.MagasinR.Replace("'", "''"));
                    if (No_Mag2 != "")
                        LigneTra.No_MagasinR = Convert.ToInt64(No_Mag2);
                    if (!_AModifier(LigneTra.No_MagasinR))
                    {
                        MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", LigneTra.MagasinR.ToUpper()));
                        return;
                    }
                }


                // The collection is retried with the _RCollection query, filled with the quoted
                // collection code and the referencer parameter.
                if (!_AModifier(LigneTra.No_Collection) && Info_Cllct.Actif)
                {
                    string No_ = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCollection, LigneTra.Collection.Replace("'", "''"),
                                    _No_Param_Referencier));
                    if (No_ != "")
                        LigneTra.No_Collection = Convert.ToInt64(No_);

                    if (!_AModifier(LigneTra.No_Collection))
                    {
                        MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", LigneTra.Collection.ToUpper()));
                        return;
                    }
                }

            }

            // All groups are passed at once. The label names the imported file and is cut to
            // mvtent.libelle. Closing is allowed only when the NoCloture option is false. DicTra
            // receives the movements that were created.
            MetierMvt.ImportationTransfert(CM, _DicLignes, DicTra,
                    ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", (new FileInfo(_FileName)).Name), LibelleDesc), _Coef_Pa, _TypeUniversalMvt, PolitiqueDeSaisie.None,
                    null, IExtracteur._ULog, _InfoImportation[OptionImportion.NoCloture].TBool == TBool.False, false, null);

            if (DicTra.Count > 0)
            {
                Dictionary<long, string> LibelleData = new Dictionary<long, string>();

                foreach (MetierMvt MetierTra in DicTra.Values)
                {
                    foreach (long No_MvtEnt in MetierTra.GetListCodeEnt())
                    {
                        // Collection labels are cached by collection number, so each one is
                        // queried only once.
                        if (!LibelleData.ContainsKey(MetierTra.GetMvtEntNoCollection()))
                            LibelleData.Add(MetierTra.GetMvtEntNoCollection(), CM.SQLReader(string.Format("SELECT libelle FROM collection WHERE no_collection = {0}", MetierTra.GetMvtEntNoCollection())).ToString());

                        // One message per created transfer header, showing its formatted number
                        // and the collection label.
                        IExtracteur.Message(LoadPack.StringFormat(@"Création du bon de transfert N° {0} de la collection  {1}",
                        ProcedureFormatage.PCode(_UserParams, null, No_MvtEnt), LibelleData[MetierTra.GetMvtEntNoCollection()]));
                    }
                }
            }


            // Replication is sent only when every store and collection was resolved.
            _IExtracteur.SendToReplicateur(Source, AddControlFile());

            return;
        }
        #endregion
    }
}
