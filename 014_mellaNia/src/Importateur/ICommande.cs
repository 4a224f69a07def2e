/*
 * Reads supplier order lines from an import file and saves them as purchase orders, either new
 * ones or updates to existing ones. Import runs once per file line: it resolves the store and the
 * model or barcode, collects prices and quantities, and merges the line into _DicLignes, which
 * Init creates and resets. Fin calls Enregistrement only when no line raised an error.
 * Enregistrement sorts the merged lines and groups them into orders and order lines. It writes
 * them through MetierEntrer inside one transaction, or several when AutoTransaction is set, and
 * commits only at the end.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using TemplateObjet;
using NetworkLayer;

using LoadResources;
using TemplateObjet.ParamsControl;

using DalvaFen;
using DalvaFen.Constantes;

using RepGestionBase;
using RepGestionBase.Replication;

using RepGestionSQL;

using RepMetier;

using RepCatalog;

using RepClient.Metier;

using ralrifen_GestionStock.Metier.Mouvement;
using ralrifen_GestionStock.References.Facturation;
using ralrifen_GestionStock.Struct;
using mellaNia.Common;
using mellaNia.Utilitaire;

using TemplateObjet.API;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Stock;
using ralrifen_GestionStock.Metier;

namespace mellaNia.Importateur
{
    /// <summary>
    /// Each instance handles one import run, and its state persists across calls. _DicLignes,
    /// erreurcode and _No_Fournisseur are filled by Init and Import and then read by
    /// Enregistrement.
    /// </summary>
    public class ICommande : Extracteur
    {
        /// <summary>
        /// Holds one merged order line: every file line that shares store, collection, model
        /// criterion, both dates and tags. Tailles keeps one entry per barcode, and the first file
        /// line to arrive supplies the texts such as Magasin, Collection and memo.
        /// </summary>
        private class LigneCde
        {
            /// <summary>
            /// Copied from column 6 of the looked-up row, which is the critmod pm flag or false
            /// when no article matched.
            /// </summary>
            public System.Boolean Pm;
            public string No_CritMod = "";
            public DateTime DateCde = DateTime.MinValue;
            public DateTime DatePrev = DateTime.MinValue;
            public string No_Magasin = "";
            public string No_Collection = "";
            public string No_Groupe_Taxe = "";
            /// <summary>
            /// Keyed by the barcode string returned by Gencod. A repeated barcode adds to the
            /// existing quantity instead of making a second entry.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
            /// <summary>
            /// Raw store text from the file, filled by _CalculNo. Enregistrement uses it to retry
            /// the lookup when No_Magasin is still unresolved.
            /// </summary>
            public string Magasin = "";
            public string Collection = "";
            public string Tag = "";
            public string TagPolaris = "";
            public string TagLigCde = "";
            public string TagLien = "";
            public string memo = "";
            /// <summary>
            /// Set when the header-cancel field equals the configured option value. In modification
            /// mode it makes every detail of the line call QteAnnule.
            /// </summary>
            public System.Boolean AnnuleEnt = false;
            public System.Boolean AnnuleLig = false;
        }

        /// <summary>
        /// Prices and quantity of one size of one model. The fields ending in "file" keep the file
        /// values after any division by 100 but before currency conversion, and they are written as
        /// second-currency prices.
        /// </summary>
        private class structureTaille
        {
            public string No_Article = "";
            public string No_LibTaille = "";
            /// <summary>
            /// Purchase price from the PA column. Enregistrement multiplies it by _Coef_Pa when no
            /// real-purchase column is active.
            /// </summary>
            public decimal PCF = 0;
            public decimal Pa_Reel = 0;
            public decimal Pv = 0;
            public decimal PvHT = 0;
            public decimal Pa_Reelfile = 0;
            public decimal PCFfile = 0;
            public decimal Pvfile = 0;
            public decimal PvHTfile = 0;
            public decimal PARevient = 0;
            /// <summary>
            /// Starts at zero and stays zero when the quantity column is inactive or empty.
            /// </summary>
            public int Qte = 0;
            public string Gencod = "";

        }

        /// <summary>
        /// Built in Init, so Import throws on a null dictionary if Init has not run first. Keys are
        /// the composite strings built in Import.
        /// </summary>
        private Dictionary<string, LigneCde> _DicLignes;

        /// <summary>
        /// Only stores the run settings; all database work happens in Init, Import and
        /// Enregistrement.
        /// </summary>
        public ICommande(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp
            , string No_Param_Referencier, string No_Collection, string No_Marque
            , string No_Magasin
            , DateTime DateBon, decimal Coef_Pa, DateTime DateRec, TypeCde TypeCde
            , bool ForcerMonnaies, string No_Monnaies
            ) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
        {
            // This store number serves as the fallback when the file carries no active store
            // column.
            _No_Magasin = No_Magasin;
            _DateBon = DateBon;
            _Coef_Pa = Coef_Pa;
            _DateRec = DateRec;
            _No_Marque = No_Marque;
            _TypeCde = TypeCde;
            // The model finder is tied to this importer and to the brand. Its RetourWhere supplies
            // the model clause when RechercheModele is on.
            _RModele = new RModele(this, No_Marque);
        }

        #region membre
        /// <summary>
        /// Read in Init from param_referencier. It is the supplier given to every new order and the
        /// value that existing orders must match in modification mode.
        /// </summary>
        private string _No_Fournisseur = "";
        /// <summary>
        /// Applied through SetAllFlagType to every order this run creates.
        /// </summary>
        private TypeCde _TypeCde = TypeCde.Commande_Sans;

        private string _No_Magasin = "";
        /// <summary>
        /// Default order date when the file has no active order-date column.
        /// </summary>
        private DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Multiplier from purchase price to cost. The default of one leaves PA equal to PCF; for
        /// example, PCF 20 with a coefficient of 2.5 gives PA 50.
        /// </summary>
        private decimal _Coef_Pa = decimal.One;

        /// <summary>
        /// Default planned delivery date, with its time part dropped, when the file has no active
        /// planned-date column.
        /// </summary>
        private DateTime _DateRec = DateTime.MinValue;

        private string _No_Marque = "";

        private RModele _RModele;

        #endregion

        /// <summary>
        /// Tells the base class that this importer handles orders.
        /// </summary>
        public override TImp TypeImport
        {
            get { return TImp.Commande; }
        }

        /// <summary>
        /// Set by Import when a barcode or model matches no row and cleared in Init. Together with
        /// StopImportGencod it makes Enregistrement throw before any write.
        /// </summary>
        bool erreurcode;
        /// <summary>
        /// Import reads every column value through _InfoImportation, so the current file line is
        /// already parsed there. Ligne is used only for the barcode and model search. A line can
        /// end early in three ways: when its store cannot be resolved, when no article row matches,
        /// or when it is merged into an existing LigneCde.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            // This business context is used only for the currency lookups and the auto-collection
            // below; Enregistrement opens its own.
            ContexteMetier cm = IExtracteur.CreateContexteMetier(Source);
            LigneCde lignecde = new LigneCde();
            string Where = "";
            string LibTIERSMAGASIN = null;
            string Select = null;
            // The barcode also serves as the key in Tailles. With RechercheModele it is passed by
            // ref to RetourWhere and can be replaced there before that use.
            string gencod = Gencod(Ligne, true);
            // Rounding settings applied only to sale prices after currency conversion.
            ParamsControl.TypeParametre.Arrondi objarrondi = (ParamsControl.TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;

            InfoTable itable_magasin = IExtracteur.InfoTables.ReturnObject("ref_magasin");
            InfoTable itable_collection = IExtracteur.InfoTables.ReturnObject("ref_collection");
            DescriptionChamp dCodeMagasin = itable_magasin.Champs.ReturnObject("code_magasin");
            DescriptionChamp dCodeCollection = itable_collection.Champs.ReturnObject("code_collection");

            // With an inactive store column every line takes the constructor store, and none of
            // the resolution below runs.
            InfoChamp cmagasin = _InfoImportation[ChampDImportation.Magasin];
            if (cmagasin.Actif)
            {
                // A MagasinPolaris value of zero takes the _CalculNo path, which also records the
                // raw text in lignecde.Magasin. Any other value uses NoMagasin directly.
                if ((int)_InfoImportation[OptionImportion.MagasinPolaris].TBool == 0)
                {
                    // Also takes Where by ref, so the variable may hold something here. It is
                    // overwritten with the line key further down.
                    lignecde.No_Magasin = _CalculNo(Source, ALaBonneTaille(cmagasin.Champ, dCodeMagasin), _ErrMagasin, _RMagasin, ref _OpenMagasin, ref lignecde.Magasin, "ref_magasin", "code_magasin",
                        LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref Where, null
                        );
                    // For an unknown store the instructions already queued in _Instructions are
                    // sent to the replicator and cleared before the line is dropped. The NoMagasin
                    // branch below only drops the line.
                    if (lignecde.No_Magasin == "")
                    {
                        IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return;
                    }
                }
                else
                {
                    lignecde.No_Magasin = NoMagasin(Source, ALaBonneTaille(cmagasin.Champ, dCodeMagasin));
                    if (lignecde.No_Magasin == "")
                    {
                        return;
                    }
                }
            }
            else
                lignecde.No_Magasin = _No_Magasin;

            // The tag column description of entcde is used to size both the header tag and the
            // link tag.
            DescriptionChamp dCodeTag = IExtracteur.InfoTables.ReturnObject("entcde").Champs.ReturnObject("tag");
            InfoChamp cenventecde = _InfoImportation[ChampDImportation.EnteteCde];
            if (cenventecde.Actif)
            {
                // Tags are lowercased before sizing, so later comparisons and keys ignore case.
                lignecde.Tag = ALaBonneTaille(cenventecde.Champ.ToLower(), dCodeTag);
                // With TagCle on, the stored tag becomes the output of Ean13.CalculEan applied to
                // the sized value.
                if (_InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
                    lignecde.Tag = Ean13.CalculEan(lignecde.Tag);
            }

            // When active, the Polaris header tag replaces Tag in the line key and the order key.
            // Enregistrement then also uses it to find an existing order by code_ent.
            InfoChamp cenventepolaris = _InfoImportation[ChampDImportation.EnteteCdePolaris];
            if (cenventepolaris.Actif)
                lignecde.TagPolaris = cenventepolaris.Champ.ToLower();

            // Line tag used in the merge keys and, in modification mode, to find the existing
            // order line.
            InfoChamp clpolaris = _InfoImportation[ChampDImportation.LigCdePolaris];
            if (clpolaris.Actif)
                lignecde.TagLigCde = clpolaris.Champ.ToLower();

            InfoChamp cmemo = _InfoImportation[ChampDImportation.memo];
            if (cmemo.Actif)
                lignecde.memo = cmemo.Champ.ToLower();

            InfoChamp cenventelien = _InfoImportation[ChampDImportation.EnteteCdeLien];
            if (cenventelien.Actif)
                lignecde.TagLien = ALaBonneTaille(cenventelien.Champ.ToLower(), dCodeTag);

            // The option value is compared exactly with the lowercased field, so an option holding
            // upper-case letters never matches. The line-cancel flag below follows the same rule.
            InfoChamp cannuleEnt = _InfoImportation[ChampDImportation.AnnuleEntCde];
            if (cannuleEnt.Actif)
                lignecde.AnnuleEnt = (string)_InfoImportation[OptionImportion.AnnuleEntCde].Donnee == cannuleEnt.Champ.ToLower();

            InfoChamp cannuleLig = _InfoImportation[ChampDImportation.AnnuleLigCde];
            if (cannuleLig.Actif)
                lignecde.AnnuleLig = (string)_InfoImportation[OptionImportion.AnnuleLigCde].Donnee == cannuleLig.Champ.ToLower();

            // One of two queries finds the criterion, size, article and tax group. Both filter
            // articles on the resolved store.
            Select = "";
            // The model route queries article directly and takes its conditions from _RModele. The
            // barcode route starts from the code table and joins the article of the same criterion
            // and size.
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {   //tag d'importation à partir de modèle (menu modèle -> outil -> importation commande)
                // The niveau1 to niveau4 and libtaille joins add no selected column; they let the
                // clause from RetourWhere refer to those tables. Column order must match
                // readGencode_DatasTraitment, which reads by index.
                Select = String.Format(@"SELECT a.no_critmod, a.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht
FROM article AS a
LEFT JOIN critmod AS cm
ON(cm.no_critmod = a.no_critmod)
LEFT JOIN modele AS m
ON(m.no_modele = cm.no_modele)
LEFT JOIN libtaille AS lt
ON(lt.no_libtaille = a.no_libtaille)
LEFT JOIN niveau1 AS n1
ON(cm.no_niveau1 = n1.no_niveau1)
LEFT JOIN niveau2 AS n2
ON(cm.no_niveau2 = n2.no_niveau2)
LEFT JOIN niveau3 AS n3
ON(cm.no_niveau3 = n3.no_niveau3)
LEFT JOIN niveau4 AS n4
ON(cm.no_niveau4 = n4.no_niveau4)
WHERE a.no_magasin = '{0}' AND {1}"
, lignecde.No_Magasin, _RModele.RetourWhere(Source, Cpt, Ligne, ref gencod, false));
            }
            else
                Select = String.Format(@"SELECT cc.no_critmod, cc.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht
FROM code AS c
LEFT JOIN critcode AS cc
ON(cc.no_code = c.no_code)
LEFT JOIN article AS a
ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}')
LEFT JOIN critmod AS cm
ON(cm.no_critmod = cc.no_critmod)
LEFT JOIN modele AS m
ON(m.no_modele = cm.no_modele)
WHERE c.code = '{1}'
AND {2}"
, lignecde.No_Magasin, gencod.Replace("'", "''"), ConditionCode.RetourWhereArticle("c"));

            // The handler below stores the last row read in the reader's context. The checks that
            // follow rely on it leaving null when there are no rows.
            SQLDirectReader sqldirect = new SQLDirectReader(IExtracteur.SqlConnection, Select);
            sqldirect.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readGencode_DatasTraitment);
            sqldirect.Execute(Source);
            // No match flags erreurcode and drops the line. The message shows only the part of the
            // barcode before the first dash.
            if (sqldirect.ContextReturnData == null)
            {
                erreurcode = true;
                MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", gencod.Split('-')[0]));
                return;
            }
            // The indexes follow the array built in readGencode_DatasTraitment: 0 is the
            // criterion, 3 the tax group and 6 the pm flag.
            lignecde.No_CritMod = (string)((object[])sqldirect.ContextReturnDatas)[0];
            lignecde.No_Groupe_Taxe = (string)((object[])sqldirect.ContextReturnDatas)[3];
            lignecde.Pm = (bool)((object[])sqldirect.ContextReturnDatas)[6];

            #region  date
            // A bad planned date is reported but does not stop the line. DatePrev then stays
            // DateTime.MinValue, and that value enters the merge key.
            InfoChamp cdatepre = _InfoImportation[ChampDImportation.DateLivPre];
            if (cdatepre.Actif)
            {
                try
                {
                    lignecde.DatePrev = DeFormatDate(cdatepre.Champ, OptionImportion.TypeDate);
                }
                catch
                {
                    MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", cdatepre.Champ));
                }
            }
            else
            {
                // The reception date given at construction applies when the file gives no planned
                // date.
                lignecde.DatePrev = _DateRec.Date;
            }

            // Same handling as the planned date: a parse failure leaves DateTime.MinValue and only
            // logs an error.
            InfoChamp cdatecde = _InfoImportation[ChampDImportation.DateCde];
            if (cdatecde.Actif)
            {
                try
                {
                    lignecde.DateCde = DeFormatDate(cdatecde.Champ, OptionImportion.TypeDate);
                }
                catch
                {
                    MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", cdatecde.Champ));
                }
            }
            else
            {
                // The bon date from the constructor is used as given, with no truncation of its
                // time part.
                lignecde.DateCde = _DateBon;
            }
            #endregion
            #region collection
            // An inactive collection column falls back to the constructor collection. An active
            // one is resolved like the store, and the raw code is kept in lignecde.Collection for
            // a later retry.
            InfoChamp ccol = _InfoImportation[ChampDImportation.Collection];
            if (ccol.Actif)
            {
                lignecde.No_Collection = _CalculNo(Source, ALaBonneTaille(ccol.Champ, dCodeCollection), _ErrCollection, _RCollection, ref _OpenCollection, ref lignecde.Collection, "ref_collection", "code_collection",
                        LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref LibTIERSMAGASIN, null
                        );
            }
            else
                lignecde.No_Collection = _No_Collection;
            #endregion
            #region auto collection
            // AutoCollection replaces any collection found above. The date it uses depends on
            // AutoDatePre: the planned delivery date when set, otherwise the order date.
            if ((TBool)_InfoImportation[OptionImportion.AutoCollection].Donnee == TBool.True)
            {
                if ((TBool)_InfoImportation[OptionImportion.AutoDatePre].Donnee == TBool.True)
                    lignecde.No_Collection = MetierCollection.AutoCollection(cm, lignecde.DatePrev, true).ToString();
                else
                    lignecde.No_Collection = MetierCollection.AutoCollection(cm, lignecde.DateCde, true).ToString();
            }
            #endregion

            // Merge key for file lines. With store 12, collection 3, criterion 40, tag "a1" and no
            // line tag, two lines with equal dates get the same key and share one LigneCde.
            Where = String.Format(@"'{0}-{1}-{2}-{3:d}-{4:d}-{5}-{6}"
                , lignecde.No_Magasin, lignecde.No_Collection, lignecde.No_CritMod, lignecde.DatePrev
                , lignecde.DateCde, cenventepolaris.Actif ? lignecde.TagPolaris : lignecde.Tag, lignecde.TagLigCde);

            // The first LigneCde under a key wins. The newly built one is discarded, and only the
            // sizes below are added to the kept one.
            if (!_DicLignes.ContainsKey(Where))
                _DicLignes.Add(Where, lignecde);
            else
                lignecde = _DicLignes[Where];

            // The price and quantity columns are read only for a barcode new to this merged line.
            if (!lignecde.Tailles.ContainsKey(gencod))
            {
                structureTaille strutaille = new structureTaille();
                strutaille.No_Article = (string)((object[])sqldirect.ContextReturnDatas)[2];
                strutaille.No_LibTaille = (string)((object[])sqldirect.ContextReturnDatas)[1];

                // The PA column fills all four purchase fields. An active PA_Reel column then
                // overrides only the real-purchase pair.
                InfoChamp cpcf = _InfoImportation[ChampDImportation.PA];
                if (cpcf.Actif)
                {
                    strutaille.PCF = strutaille.PCFfile = strutaille.Pa_Reel = strutaille.Pa_Reelfile = cpcf.ChampNumeric;
                }
                InfoChamp cpamarge = _InfoImportation[ChampDImportation.PA_Reel];
                if (cpamarge.Actif)
                {
                    strutaille.Pa_Reel = strutaille.Pa_Reelfile = cpamarge.ChampNumeric;
                }
                InfoChamp cpv = _InfoImportation[ChampDImportation.PV];
                InfoChamp cht = _InfoImportation[ChampDImportation.PVHT];
                if (cpv.Actif)
                {
                    strutaille.Pv = strutaille.Pvfile = cpv.ChampNumeric;
                }
                if (cht.Actif)
                {
                    strutaille.PvHT = strutaille.PvHTfile = cht.ChampNumeric;
                }
                // TypeDePrix means the file gives prices in hundredths; for example, 1250 becomes
                // 12.50. The real-purchase pair is divided once, either with PCF or on its own.
                if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                {
                    if (cpcf.Actif)
                    {
                        strutaille.PCF = strutaille.PCF / 100;
                        strutaille.PCFfile = strutaille.PCFfile / 100;
                        strutaille.Pa_Reel = strutaille.Pa_Reel / 100;
                        strutaille.Pa_Reelfile = strutaille.Pa_Reelfile / 100;
                    }
                    else
                    if (cpamarge.Actif)
                    {
                        strutaille.Pa_Reel = strutaille.Pa_Reel / 100;
                        strutaille.Pa_Reelfile = strutaille.Pa_Reelfile / 100;
                    }
                    if (cpv.Actif)
                    {
                        strutaille.Pv = strutaille.Pv / 100;
                        strutaille.Pvfile = strutaille.Pvfile / 100;
                    }
                    if (cht.Actif)
                    {
                        strutaille.PvHT = strutaille.PvHT / 100;
                        strutaille.PvHTfile = strutaille.PvHTfile / 100;
                    }
                }
                //PCF
                if (_ForcerMonnaies)
                {
                    // The currency conversion runs only when the run forces currencies. It changes
                    // the working prices and leaves the "file" copies as they were.
                    MetierMonnaiesParites mpMagasin = null;
                    MetierMonnaiesParites mp = null;
                    // Inversermonnaies swaps the roles. By default the store's parity converts
                    // toward the run's parity, and when the option is set the run's parity
                    // converts toward the store's.
                    if ((int)_InfoImportation[OptionImportion.Inversermonnaies].Donnee == 0)
                    {
                        mpMagasin = RetourMonnaiesMagasin(cm, lignecde.No_Magasin);
                        mp = _MetierMonnaiesParites;
                    }
                    else
                    {
                        mp = RetourMonnaiesMagasin(cm, lignecde.No_Magasin);
                        mpMagasin = _MetierMonnaiesParites;
                    }
                    // Purchase prices are converted to the local decimal size without rounding
                    // rules. As with the division above, the real-purchase price is converted
                    // once.
                    if (cpcf.Actif)
                    {
                        strutaille.PCF = mpMagasin.ToConvert(strutaille.PCF, mp, _UserParams.LocalComportement.TailleDecimal);
                        strutaille.Pa_Reel = mpMagasin.ToConvert(strutaille.Pa_Reel, mp, _UserParams.LocalComportement.TailleDecimal);
                    }
                    else
                    if (cpamarge.Actif)
                    {
                        strutaille.Pa_Reel = mpMagasin.ToConvert(strutaille.Pa_Reel, mp, _UserParams.LocalComportement.TailleDecimal);
                    }
                    //prix de vente
                    if ((int)_InfoImportation[OptionImportion.ChangementMonnaisPA].Donnee == 0)
                    {
                        // When ChangementMonnaisPA is non-zero, sale prices keep their file
                        // values, because only purchase prices were converted above.
                        if (cpv.Actif)
                            strutaille.Pv = objarrondi.Round(mpMagasin.ToConvert(strutaille.Pv, mp, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
                        if (cht.Actif)
                            strutaille.PvHT = objarrondi.Round(mpMagasin.ToConvert(strutaille.PvHT, mp, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
                    }
                }
                // An empty quantity field leaves Qte at zero instead of being parsed.
                InfoChamp cqte = _InfoImportation[ChampDImportation.Qte];
                if (cqte.Actif && cqte.Champ != "")
                {
                    strutaille.Qte = cqte.ChampInt;
                }
                // Adds the size under its barcode, so a later line with the same barcode in this
                // merged line takes the else branch.
                lignecde.Tailles.Add(gencod, strutaille);
            }
            else
            {
                // A repeated barcode is logged as an error, which increments the error count. Its
                // quantity is still added, but its prices are ignored.
                MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod));

                InfoChamp cqte = _InfoImportation[ChampDImportation.Qte];
                if (cqte.Actif && cqte.Champ != "")
                    lignecde.Tailles[gencod].Qte += cqte.ChampInt;

            }
        }

        /// <summary>
        /// Clears the context first so that a query with no rows leaves null. Each row then
        /// overwrites the previous one, so only the last row survives.
        /// </summary>
        void readGencode_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Reader.ContextReturnData = null;
            // The cancel check runs per row, so a long read can be stopped between rows.
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string No_CritMod = SqlDataResult.DataReader.GetString(0);
                string No_LibTaille = SqlDataResult.DataReader.GetString(1);
                string No_Groupe_Taxe = SqlDataResult.DataReader.GetString(3);
                string No_Article = "";
                decimal Pcf = 0;
                decimal Pa = 0;
                decimal Pvht = 0;

                Boolean Pm = false;
                // A null article means the criterion and size exist but no article does for this
                // store. Article number, prices and pm then keep their defaults of empty, zero and
                // false.
                if (!SqlDataResult.DataReader.IsDBNull(2))
                {
                    No_Article = SqlDataResult.DataReader.GetString(2);
                    Pcf = SqlDataResult.DataReader.GetDecimal(4);
                    Pm = SqlDataResult.DataReader.GetBoolean(6);
                    if (!SqlDataResult.DataReader.IsDBNull(5))
                        Pa = SqlDataResult.DataReader.GetDecimal(5);
                    if (!SqlDataResult.DataReader.IsDBNull(7))
                        Pvht = SqlDataResult.DataReader.GetDecimal(7);
                }

                // The array order is fixed: criterion, size, article, tax group, PCF, pva, pm,
                // pvaht. Import reads it by these positions.
                Reader.ContextReturnData = new object[] { No_CritMod, No_LibTaille, No_Article, No_Groupe_Taxe, Pcf, Pa, Pm, Pvht };
            }
        }
        /// <summary>
        /// Resets the state left by any previous run: progress steps, merged lines and the barcode
        /// error flag.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des commandes"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();
            IExtracteur.Message(LoadPack.Translate("Traitement des commandes"));
            _DicLignes = new Dictionary<string, LigneCde>();
            erreurcode = false;

            // The supplier comes from the referencing parameter row. It is stored as a string and
            // converted to Int64 when orders are built.
            _No_Fournisseur = IExtracteur.DonneeMoiLeNoDe(Source, String.Format("SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", _No_Param_Referencier) );
        }

        /// <summary>
        /// Runs after all lines are read. Any error stops the run and blocks saving, and saving
        /// otherwise happens only in graphical mode.
        /// </summary>
        protected override void Fin(ProgressTraitment Source)
        {
            if (CptError != 0)
            {
                _ToBeContinue = false;
                return;
            }
            if (IExtracteur.Graphique)
                Enregistrement(Source);
        }

        /// <summary>
        /// Opens a transaction and attaches the closing work that runs when its EvCloture event
        /// fires. dicEnt is the same dictionary Enregistrement fills, so the handler sees every
        /// order added since the transaction began.
        /// </summary>
        private ContexteMetier.ContexteTransaction Transaction(ContexteMetier contextemetier, Dictionary<string, MetierEntrer> dicEnt)
        {
            // The true argument is passed unchanged to ContexteMetier.Transaction.
            ContexteMetier.ContexteTransaction repcst = contextemetier.Transaction(true);
            repcst.EvCloture += (sender, e) =>
            {
                // A NoCloture value of zero closes every order in the batch before the messages
                // are shown.
                if ((int)_InfoImportation[OptionImportion.NoCloture].TBool == 0)
                {
                    foreach (MetierEntrer mEnt in dicEnt.Values)
                        mEnt.Cloture(contextemetier, false, false);
                }
                //Affichage des bons de commandes dans l'interface
                List<Int64> lstnobon = new List<Int64>();
                // Collects the header numbers of all orders in the batch. The query below expands
                // them to every entcde sharing their entmulti value.
                foreach (MetierEntrer mEnt in dicEnt.Values)
                {
                    lstnobon.AddRange(mEnt.GetNoEntetes());
                }
                // Shows one message per distinct order code and collection label, including
                // headers from other stores linked through entmulti.
                contextemetier.SQLReader(string.Format(@"SELECT DISTINCT e.code_ent, co.libelle FROM entcde AS e
LEFT JOIN collection AS co
USING(no_collection)
WHERE e.entmulti IN(SELECT entmulti FROM entcde WHERE no_entcde IN({0}))"
                    , StringSQL.GenerationIN(lstnobon))
                    , data =>
                    {
                        IExtracteur.Message(LoadPack.StringFormat("Création ou modification du bon de commande N° {0} de la collection {1}", ProcedureFormatage.PCode(_UserParams, null, data.DataReader.GetInt64(0)), data.DataReader.GetString(1)));
                    }
                    );

                // Empties the shared dictionary so the next transaction starts a fresh batch of
                // orders.
                dicEnt.Clear();
            };
            return repcst;
        }

        /// <summary>
        /// Turns _DicLignes into orders. Lines are sorted, grouped by order key and then by line
        /// key, and each group becomes one MetierEntrer and its lines and details. Any exception
        /// rolls back and is rethrown wrapped with the message "RollBack". Some checks instead
        /// return early: a few roll back first, and the rest leave without committing.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {
            // Stops before any write when StopImportGencod is on and at least one barcode or model
            // was not found.
            if (_InfoImportation[OptionImportion.StopImportGencod].TBool == TBool.True && erreurcode == true)
                throw new Exception(LoadPack.StringFormat("Traitement du fichier abandonné pour gencod non reconnu"));

            // Orders built in this transaction, keyed by order key. The EvCloture handler reads
            // and clears this dictionary.
            Dictionary<string, MetierEntrer> dicEnt = new Dictionary<string, MetierEntrer>();
            // Per order key, records whether the order was loaded from the database (true) or
            // created (false). Line matching happens only for loaded orders.
            Dictionary<string, Boolean> dicChangementLigne = new Dictionary<string, bool>();
            ContexteMetier contextemetier = IExtracteur.CreateContexteMetier(Source);

            // The returned transaction object is kept so AutoTransaction can replace it with a new
            // one after each commit.
            ContexteMetier.ContexteTransaction repcst = Transaction(contextemetier, dicEnt);

            try
            {
                #region
                // Counts merged lines that reach the order-line stage, including those skipped
                // afterwards. It becomes the progress step total.
                int cptimportcde = 0;
                InfoChamp mag = _InfoImportation[ChampDImportation.Magasin];
                InfoChamp col = _InfoImportation[ChampDImportation.Collection];

                InfoTable itablecde = IExtracteur.InfoTables.ReturnObject("entcde");
                DescriptionChamp dCodeLibelle = itablecde.Champs.ReturnObject("libelle");
                DescriptionChamp dCdeTag = itablecde.Champs.ReturnObject("tag");

                InfoChamp cenventepolaris = _InfoImportation[ChampDImportation.EnteteCdePolaris];
                InfoChamp tagligpolaris = _InfoImportation[ChampDImportation.LigCdePolaris];

                InfoChamp cachatreel = _InfoImportation[ChampDImportation.PA_Reel];

                // The merged lines are copied to a list so they can be sorted; the dictionary has
                // no defined order.
                List<LigneCde> lstLigneCde = new List<LigneCde>();
                lstLigneCde.AddRange(_DicLignes.Values);

                // Sorts by store, collection, order date, tag, line tag, criterion and planned
                // date. This fixes the order in which orders and lines are created and saved.
                lstLigneCde.Sort(
                    (x, y) =>
                {
                    int retourtri = x.No_Magasin.CompareTo(y.No_Magasin);
                    if (retourtri != 0) return retourtri;

                    retourtri = x.No_Collection.CompareTo(y.No_Collection);
                    if (retourtri != 0) return retourtri;

                    retourtri = x.DateCde.CompareTo(y.DateCde);
                    if (retourtri != 0) return retourtri;

                    retourtri = x.Tag.CompareTo(y.Tag);
                    if (retourtri != 0) return retourtri;

                    // The line tags compare as numbers, either directly or after _ForamtTag. A tag
                    // that does not convert throws, the empty catch swallows it, and the
                    // comparison moves on to the criterion.
                    Int64 xint64 = 0;
                    Int64 yint64 = 0;
                    try
                    {
                        if (tagligpolaris.Actif)
                        {
                            // NumTagLigne means the tag is already a number. Otherwise it is
                            // reduced by the header-code format regex.
                            if ((TBool)_InfoImportation[OptionImportion.NumTagLigne].Donnee == TBool.True)
                            {
                                xint64 = Convert.ToInt64(x.TagLigCde);
                                yint64 = Convert.ToInt64(y.TagLigCde);
                            }
                            else
                            {
                                xint64 = Convert.ToInt64(_ForamtTag(contextemetier, x.TagLigCde, (string)_InfoImportation[OptionImportion.FormatCodeEnteteCde].Donnee));
                                yint64 = Convert.ToInt64(_ForamtTag(contextemetier, y.TagLigCde, (string)_InfoImportation[OptionImportion.FormatCodeEnteteCde].Donnee));
                            }
                            retourtri = xint64.CompareTo(yint64);
                            if (retourtri != 0) return retourtri;
                        }
                    }
                    catch { }

                    retourtri = x.No_CritMod.CompareTo(y.No_CritMod);
                    if (retourtri != 0) return retourtri;

                    retourtri = x.DatePrev.CompareTo(y.DatePrev);
                    return retourtri;
                }
                );
                // Two-level grouping: order key, then line key, then the merged lines sharing
                // both. A second map lists the distinct store numbers per order key.
                Dictionary<string, Dictionary<string, List<LigneCde>>> dicEntLigneCde = new Dictionary<string, Dictionary<string, List<LigneCde>>>();
                Dictionary<string, List<Int64>> dicMagasinParEnt = new Dictionary<string, List<long>>();
                foreach (LigneCde lignecde in lstLigneCde)
                {
                    // The order key leaves out the store. Lines for several stores with the same
                    // collection, date and tags therefore share one MetierEntrer with one header
                    // per store.
                    string keyEnt = string.Format("{0}-{1:d}-{2}-{3}", lignecde.No_Collection, lignecde.DateCde
                        , cenventepolaris.Actif ? lignecde.TagPolaris : lignecde.Tag, lignecde.TagLien);
                    // The line key also leaves out the store, so the same criterion ordered for
                    // several stores is handled as one line group.
                    string keyLig = string.Format("{0}-{1:d}-{2}-{3}-{4}", lignecde.No_CritMod, lignecde.DatePrev
                        , lignecde.Tag, lignecde.TagLien, lignecde.TagLigCde);

                    if (!dicEntLigneCde.ContainsKey(keyEnt))
                        dicEntLigneCde.Add(keyEnt, new Dictionary<string, List<LigneCde>>());
                    if (!dicEntLigneCde[keyEnt].ContainsKey(keyLig))
                        dicEntLigneCde[keyEnt].Add(keyLig, new List<LigneCde>());
                    dicEntLigneCde[keyEnt][keyLig].Add(lignecde);
                    // Store numbers are converted with Convert.ToInt64, so a non-numeric store
                    // number throws and rolls back the whole save.
                    if (!dicMagasinParEnt.ContainsKey(keyEnt))
                        dicMagasinParEnt.Add(keyEnt, new List<long>());
                    if (!dicMagasinParEnt[keyEnt].Contains(Convert.ToInt64(lignecde.No_Magasin)))
                        dicMagasinParEnt[keyEnt].Add(Convert.ToInt64(lignecde.No_Magasin));
                }

                // Orders are built in the insertion order of the sorted lines, so their creation
                // order follows the sort above.
                foreach (KeyValuePair<string, Dictionary<string, List<LigneCde>>> kpEnt in dicEntLigneCde)
                {
                    #region
                    foreach (KeyValuePair<string, List<LigneCde>> kpLigCde in kpEnt.Value)
                    {
                        MetierEntrer mEnt = null;
                        foreach (LigneCde lignecde in kpLigCde.Value)
                        {
                            // Lines without sizes are skipped. Import adds a size to each line it
                            // keeps.
                            if (lignecde.Tailles.Count == 0) continue;

                            #region gestion des magasins et collections non transformés
                            // Store or collection codes not resolved while reading are looked up
                            // again here. An unknown code stops the save and rolls back the open
                            // transaction.
                            if ((!_AModifier(lignecde.No_Magasin)) && mag.Actif)
                            {//pas de traduction avant (es)
                                // The retry uses the raw store text kept from reading.
                                lignecde.No_Magasin = NoMagasin(Source, lignecde.Magasin);
                                if (!_AModifier(lignecde.No_Magasin))
                                {
                                    MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", lignecde.Magasin.ToUpper()));
                                    contextemetier.RollBack();
                                    return;
                                }
                            }
                            // The retry formats _RCollection with the escaped collection text and
                            // the referencing parameter to look the number up again.
                            if ((!_AModifier(lignecde.No_Collection)) && col.Actif)
                            {//pas de traduction avant (es)
                                lignecde.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RCollection, lignecde.Collection.Replace("'", "''"), _No_Param_Referencier));
                                if (!_AModifier(lignecde.No_Collection))
                                {
                                    MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", lignecde.Collection.ToUpper()));
                                    contextemetier.RollBack();
                                    return;
                                }
                            }
                            #endregion
                            // The first line of each order key creates or loads the order. Later
                            // lines with the same key reuse it from dicEnt.
                            string keyBon = kpEnt.Key;
                            if (!dicEnt.ContainsKey(keyBon))
                            {
                                // With AutoTransaction, each new order after the first commits the
                                // orders built so far and opens a new transaction, so earlier
                                // orders survive a later failure.
                                if (_InfoImportation[OptionImportion.AutoTransaction].TBool == TBool.True && dicEnt.Count > 0)
                                {
                                    contextemetier.Commit();
                                    repcst = Transaction(contextemetier, dicEnt);
                                }

                                // The header tag is the lowercased file tag, sized again for the
                                // entcde tag column.
                                string Tag = ALaBonneTaille(lignecde.Tag, dCdeTag);
                                Int64? No_EntCde = null;
                                // ModifCde searches for an existing order. It searches by
                                // formatted Polaris code when that column is active, otherwise by
                                // tag, and not at all when the tag is empty.
                                if ((TBool)_InfoImportation[OptionImportion.ModifCde].Donnee == TBool.True)
                                {
                                    string Req = "";
                                    // The Polaris tag is reduced by _ForamtTag and compared with
                                    // code_ent. An empty tag yields "0".
                                    if (cenventepolaris.Actif)
                                        Req = String.Format("SELECT no_entcde, no_fournisseur, no_magasin FROM entcde WHERE code_ent = '{0}'", _ForamtTag(contextemetier, lignecde.TagPolaris, (string)_InfoImportation[OptionImportion.FormatCodeEnteteCde].Donnee).Replace("'", "''"));
                                    else if (Tag != "")
                                        Req = String.Format("SELECT no_entcde, no_fournisseur, no_magasin FROM entcde WHERE tag = '{0}'", Tag.Replace("'", "''"));

                                    // The search must find exactly one header. Several matches
                                    // roll back and stop the save. No match is fatal only when
                                    // Qte_Ann is on.
                                    if (Req != "")
                                    {
                                        int cpte = 0;
                                        contextemetier.SQLReader(Req,
                                            data =>
                                            {
                                                // Each row is counted before the supplier and store
                                                // checks, so a mismatching row still counts towards
                                                // the uniqueness test.
                                                cpte++;
                                                #region
                                                // A row with another supplier or another store is
                                                // reported and not taken as the order to update.
                                                if (_No_Fournisseur != data.DataReader.GetString(1))
                                                {
                                                    MessageErr(LoadPack.StringFormat("Le fournisseur n'est pas le même que la commande du tag {0}", Tag.ToUpper()));
                                                    return;
                                                }
                                                if (lignecde.No_Magasin != data.DataReader.GetString(2))
                                                {
                                                    MessageErr(LoadPack.StringFormat("Le magasin n'est pas le même que la commande du tag {0}", Tag.ToUpper()));
                                                    return;
                                                }
                                                // Only the first row is taken. When there are
                                                // several, the cpte test below rejects them all.
                                                if (cpte == 1)
                                                    No_EntCde = data.DataReader.GetInt64(0);
                                                #endregion
                                            }
                                            );

                                        // More than one header for the tag means the target is
                                        // ambiguous, so the save is rolled back.
                                        if (cpte > 1)
                                        {
                                            MessageErr(LoadPack.StringFormat("Il y a plus d'une entête de commande pour le  tag {0}", Tag.ToUpper()));
                                            contextemetier.RollBack();
                                            return;
                                        }
                                        else if (cpte == 0 && (TBool)_InfoImportation[OptionImportion.Qte_Ann].Donnee == TBool.True)
                                        {
                                            MessageErr(LoadPack.StringFormat("Impossible de trouver la commande pour le  tag {0} pour l'annulation", Tag.ToUpper()));
                                            return;
                                        }

                                        // The loaded order gets its action set to true and saved
                                        // before it is reloaded as a MetierEntrer for updating.
                                        if (No_EntCde != null)
                                        {
                                            ActionCde Action = new ActionCde();
                                            Action.Load(contextemetier, (Int64)No_EntCde);
                                            Action.SetAction(true);
                                            Action.Sauvegarde(contextemetier, false);
                                            mEnt = MetierEntrer.LoadCommand(contextemetier, (Int64)No_EntCde);
                                            dicChangementLigne.Add(keyBon, true);
                                        }
                                    }
                                }

                                // Used when no existing order was found or searched for. The new
                                // order gets its collection, supplier, coefficient, type, one
                                // header per store, label, tag, currency, link and memo.
                                if (mEnt == null)
                                {
                                    mEnt = MetierEntrer.CreateCommand(contextemetier);
                                    dicChangementLigne.Add(keyBon, false);
                                    mEnt.SetAllNoCollection(Convert.ToInt64(lignecde.No_Collection));
                                    mEnt.SetAllNoFournisseur(Convert.ToInt64(_No_Fournisseur));
                                    // When a real-purchase column is active, the coefficient is
                                    // not stored on the order, because PA then comes from the
                                    // file.
                                    if (!cachatreel.Actif)
                                        mEnt.SetAllCoefPa(_Coef_Pa);
                                    mEnt.SetAllFlagType(_TypeCde);
                                    foreach (long l in dicMagasinParEnt[kpEnt.Key])
                                        mEnt.AddEntete(l);
                                    // A blank label becomes an import message with the file name,
                                    // sized to the libelle column.
                                    if (mEnt.GetAllLibelle() == "") mEnt.SetAllLibelle(ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new FileInfo(_FileName).Name), dCodeLibelle));
                                    mEnt.SetAllTag(Tag);
                                    if (_ForcerMonnaies)
                                        mEnt.SetDoubleMonnaie(contextemetier, _MetierMonnaiesParites);
                                    mEnt.SetNoEntcdeLien(contextemetier, lignecde.TagLien);
                                    mEnt.SetAllMemo(lignecde.memo);
                                }
                                // The order date is set for both new and loaded orders.
                                mEnt.SetAllDateEnt(lignecde.DateCde);

                                // Registering the order here lets later lines of the same key
                                // reuse it. The closing handler also uses this dictionary.
                                dicEnt.Add(keyBon, mEnt);

                                // With StopImportCde, a line that names a linked order must end up
                                // with the ImportPolaris_Suite type, otherwise the whole save is
                                // aborted.
                                if ((TBool)_InfoImportation[OptionImportion.StopImportCde].Donnee == TBool.True)
                                {
                                    if (lignecde.TagLien != "" && mEnt.GetAllCdeFlagType() != TypeCde.ImportPolaris_Suite)
                                        throw new Exception(String.Format("La commande liée {0} n'a pas été trouvée pour le bon : {1}"
                                            , lignecde.TagLien, lignecde.Tag));
                                }
                            }
                            else
                            {
                                mEnt = dicEnt[keyBon];
                            }
                            // Counted before the line lookup, so lines skipped below still add to
                            // the progress total.
                            cptimportcde++;

                            MetierEntrer.Ligne mLigne = null;
                            #region
                            // Existing lines are looked up only for orders loaded from the
                            // database. New orders always get new lines.
                            if ((TBool)_InfoImportation[OptionImportion.ModifCde].Donnee == TBool.True && dicChangementLigne[keyBon] == true)
                            {
                                InfoChamp clpolaris = _InfoImportation[ChampDImportation.LigCdePolaris];
                                string WhereDatePrev = "";
                                if (clpolaris.Actif)
                                {
                                    // A numeric line tag loads the line by its code directly.
                                    // Other tags must reduce to an integer through _ForamtTag, or
                                    // the merged line is skipped.
                                    if ((TBool)_InfoImportation[OptionImportion.NumTagLigne].Donnee == TBool.True)
                                        mLigne = mEnt.LoadLigneCodeligneSimple(contextemetier, Convert.ToInt64(lignecde.TagLigCde));
                                    else
                                    {
                                        string tagligne = _ForamtTag(contextemetier, lignecde.TagLigCde, (string)_InfoImportation[OptionImportion.FormatCodeEnteteCde].Donnee);
                                        if (tagligne.IsEntier())
                                            mLigne = mEnt.LoadLigneCodeligne(contextemetier, Convert.ToInt64(tagligne));
                                        else
                                        {
                                            MessageErr(LoadPack.StringFormat("tag {0} de la ligne de commande n'est pas un entier", lignecde.TagLigCde.ToUpper()));
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    // Without line tags the line is found by criterion. CritModCde
                                    // narrows the search to the planned date.
                                    int ret = 0;
                                    if ((TBool)_InfoImportation[OptionImportion.CritModCde].Donnee == TBool.True)
                                    {
                                        mLigne = mEnt.LoadOneLigneCritmod(contextemetier, Convert.ToInt64(lignecde.No_CritMod), out ret, lignecde.DatePrev);
                                        WhereDatePrev += String.Format(" AND date_liv = '{0}'", StringSQL.FormatSQLDate(lignecde.DatePrev));
                                    }
                                    else
                                        mLigne = mEnt.LoadOneLigneCritmod(contextemetier, Convert.ToInt64(lignecde.No_CritMod), out ret);

                                    // More than one matching line stops the save without
                                    // committing.
                                    if (ret > 1)
                                    {
                                        MessageErr(LoadPack.StringFormat("Impossible de trouver la ligne, le critère n'est pas unique dans la commande (en fonction de la date de livraison prévisionnelle)", lignecde.TagLigCde.ToUpper()));
                                        return;
                                    }
                                }

                                // A found line must carry the same criterion. A mismatch stops the
                                // save, and the message appears only when line tags are in use.
                                if (mLigne != null)
                                {
                                    if (lignecde.No_CritMod != mLigne.No_CritMod.ToString())
                                    {
                                        if (clpolaris.Actif)
                                            MessageErr(LoadPack.StringFormat("Le critmod n'est pas le même que la ligne commande du tag {0}", lignecde.TagLigCde.ToUpper()));
                                        return;
                                    }
                                }
                                else if (clpolaris.Actif)
                                {
                                    MessageErr(LoadPack.StringFormat("Impossible de trouver la ligne pour le tag {0}, ou elle n'est pas unique", lignecde.TagLigCde.ToUpper()));
                                    continue;
                                }
                            }
                            // In modification mode, a missing line in an order that already has a
                            // header and is flagged Modification cannot be cancelled, so the
                            // merged line is skipped.
                            if ((TBool)_InfoImportation[OptionImportion.ModifCde].Donnee == TBool.True && mLigne == null)
                            {
                                var no_entcde = mEnt.GetOneNoEntete();
                                if (no_entcde != null && mEnt.GetAllFlagMaj() == OpMaj.Modification)
                                {
                                    MessageErr(LoadPack.StringFormat("la ligne de commande n'existe pas pour le critère {0}, elle ne peut donc être annulée", lignecde.No_CritMod));
                                    continue;
                                }
                            }
                            // When no line was matched, a new one is added. Its criterion is not
                            // added again when it equals the criterion of the order's model.
                            if (mLigne == null)
                            {
                                if (!(mEnt.MetierModele != null && mEnt.MetierModele.GetCritMod() != null && mEnt.MetierModele.GetCritMod().No_CritMod == Convert.ToInt64(lignecde.No_CritMod)))
                                    mEnt.AddLigne(contextemetier, null
                                    , Convert.ToInt64(lignecde.No_CritMod)
                                    , null, true);

                                // The added lines for this criterion and store are fetched back.
                                // An empty result is reported as quarantine and skipped, and
                                // otherwise the first one is used.
                                var lstLigne = mEnt.GetAddLignes(contextemetier, Convert.ToInt64(lignecde.No_CritMod), Convert.ToInt64(lignecde.No_Magasin));
                                if (lstLigne.Count == 0)
                                {
                                    MessageErr(LoadPack.StringFormat("Le critère {0} est certainement en quarantaine", lignecde.No_CritMod));
                                    continue;
                                }
                                mLigne = lstLigne[0];
                            }
                            // The planned date from the file overwrites the line's date, for both
                            // matched and new lines.
                            mLigne.DatePrev = lignecde.DatePrev;
                            #endregion
                            // One detail per size. Without ModifCde an existing detail for that
                            // size only gets the quantity added; otherwise a detail is added and
                            // priced.
                            foreach (var strutaille in lignecde.Tailles.Values)
                            {
                                MetierEntrer.Detail mDetail = mLigne.GetDetail(Convert.ToInt64(strutaille.No_LibTaille));
                                if (mDetail != null && (int)(TBool)_InfoImportation[OptionImportion.ModifCde].Donnee == 0)
                                    mDetail.Qte += strutaille.Qte;
                                else
                                {
                                    // The detail is added by article number when one exists for
                                    // the store, otherwise by size number alone.
                                    if (strutaille.No_Article != "")
                                        mDetail = mLigne.AddDetail(contextemetier, Convert.ToInt64(strutaille.No_Article), null, null);
                                    else
                                        mDetail = mLigne.AddDetail(contextemetier, null, Convert.ToInt64(strutaille.No_LibTaille), null);

                                        // Only positive prices are written, so a zero or missing
                                        // file price keeps the value already on the detail.
                                        if (strutaille.PCF > 0) mDetail.PCF = strutaille.PCF;
                                        if (cachatreel.Actif)
                                        {
                                            // An active real-purchase column gives PA directly.
                                            if (strutaille.Pa_Reel > 0) mDetail.PA = strutaille.Pa_Reel;
                                        }
                                        else
                                        {
                                            // Otherwise PA is PCF times the coefficient. Without a
                                            // file PCF, a coefficient other than one is applied to
                                            // the PCF already on the detail.
                                            if (strutaille.PCF > 0) mDetail.PA = strutaille.PCF * _Coef_Pa;
                                            else if (_Coef_Pa != 1) mDetail.PA = mDetail.PCF * _Coef_Pa;
                                        }
                                        // Sale prices are set as a pair when either is positive.
                                        if (strutaille.Pv > 0 || strutaille.PvHT > 0) mDetail.SetPV(strutaille.Pv, strutaille.PvHT);
                                        // The second-currency prices use the unconverted file
                                        // values, with the real-purchase file price or the PCF
                                        // file price times the coefficient as PA.
                                        if (_ForcerMonnaies)
                                        {
                                            mDetail.AddPaMonnaies(_MetierMonnaiesParites.GetPariteNoMonnaies(), strutaille.PCFfile, cachatreel.Actif ? strutaille.Pa_Reelfile : strutaille.PCFfile * _Coef_Pa);
                                            mDetail.SetPV2(strutaille.Pvfile, strutaille.PvHTfile);
                                        }
                                        // In modification mode the quantity depends on the state
                                        // of the line. Cancel quantities apply only to lines that
                                        // exist on an order being modified. Other cases replace
                                        // the quantity or leave it unchanged.
                                        if ((TBool)_InfoImportation[OptionImportion.ModifCde].Donnee == TBool.True)
                                        {
                                            if (mLigne.IsPrimaryKey && mEnt.GetAllFlagMaj() == OpMaj.Modification)
                                            {
                                                // Qte_Ann adds the file quantity as cancelled,
                                                // capped at ordered minus delivered. With 10
                                                // ordered, 4 delivered, 3 already cancelled and 5 in
                                                // the file, the total of 8 is cut to 6. A negative
                                                // cap becomes 0.
                                                if ((TBool)_InfoImportation[OptionImportion.Qte_Ann].Donnee == TBool.True)
                                                {
                                                    mDetail.Qt_Ann += strutaille.Qte;
                                                    if (mDetail.Qt_CdeReal - mDetail.Qt_Liv - mDetail.Qt_Ann < 0)
                                                    {
                                                        mDetail.Qt_Ann = mDetail.Qt_CdeReal - mDetail.Qt_Liv;
                                                        if (mDetail.Qt_Ann < 0) mDetail.Qt_Ann = 0;
                                                    }
                                                }
                                                else if (lignecde.AnnuleEnt)
                                                    mDetail.QteAnnule();
                                                else if (lignecde.AnnuleLig)
                                                    mDetail.QteAnnule();
                                                else
                                                    mDetail.Qte = strutaille.Qte;
                                            }
                                            else if (mEnt.GetAllFlagMaj() != OpMaj.Modification && (TBool)_InfoImportation[OptionImportion.Qte_Ann].Donnee != TBool.True)
                                                mDetail.Qte = strutaille.Qte;
                                        }
                                        else
                                            mDetail.Qte = strutaille.Qte;
                                }
                            }
                        }
                        // Each line group is saved once all its merged lines and sizes are
                        // applied.
                        mEnt.Sauvegarde(contextemetier, true);
                    }
                    #endregion
                }
                #endregion
                // The progress display switches to the writing step, sized by the number of merged
                // lines handled.
                Source.Stats.ClearSteps();
                Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des commandes"), LoadPack.Translate("Ecriture dans la base"), true));
                Source.Stats.ChangeToStep(0, cptimportcde);
                Source.Stats.Invalidate();

                // The control file is queued on the replicator inside the same transaction before
                // the commit.
                contextemetier.SendToReplicateur(AddControlFile(), RepPriorities.Normal, JobTypes.NonDefini);

                // The final commit covers everything since the last AutoTransaction commit, or the
                // whole run when that option is off.
                contextemetier.Commit();
            }
            catch (Exception ex)
            {
                // Any exception, including the StopImportCde throw, rolls back the open
                // transaction and is rethrown with the original as inner exception.
                contextemetier.RollBack();
                throw new Exception("RollBack", ex);
            }
        }

        /// <summary>
        /// Turns a tag into a numeric string. Without a format it returns the tag itself, or "0"
        /// when the tag is empty. With a format it uses only the first regex match, and "0" when
        /// nothing matches.
        /// </summary>
        private string _ForamtTag(ContexteMetier ContexteMetier, string Chaine, string Format)
        {
            if (Format == null || Format == "")
            {
                if (Chaine == "")
                    return "0";
                else
                    return Chaine;
            }

            string val = "0";
            // The format is a regular expression with named groups cpt and nur. It is applied to
            // the lowercased tag.
            Regex reg2 = new Regex(Format);

            foreach (Match m in reg2.Matches(Chaine.ToLower()))
            {
                GroupCollection ls = m.Groups;
                string cpt = ls["cpt"].Value.Trim();
                string nur = ContexteMetier.NUR.ToString();
                // When the match gives no nur group text, the context's NUR value is used.
                if (ls["nur"].Value != null && ls["nur"].Value.Trim() != "")
                    nur = ls["nur"].Value.Trim();

                // The counter is shifted left 14 bits and nur added. For example, cpt 3 and nur 5
                // give 3 × 16384 + 5 = 49157. A non-numeric group throws.
                long value = ((Convert.ToInt64(cpt) << 14) + Convert.ToInt64(nur));
                return value.ToString();
            }
            return val;
        }
    }
}
