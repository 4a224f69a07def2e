/*
 * Imports a file of receptions against supplier orders: each file line is matched to a model
 * criterion and size in the database, merged into grouped lines kept in memory, and finally
 * written as reception documents inside one transaction. Init resets the shared state and reads
 * the supplier number; Import is then called once per file line to resolve store, tags, date,
 * collection and prices, and to merge the line into _DicLignes under a composite key. Fin stops if
 * errors were counted and, in graphical mode, calls Enregistrement. Enregistrement sorts the
 * grouped lines, builds one MetierRecCde per store, collection, date and tag combination, saves
 * them, sends a control file to the replicator and commits, rolling back on any exception.
 * _DicLignes and erreurcode are shared by these steps, so Init must run before Import and
 * Enregistrement.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.IO;
using System.Data.SqlClient;

using mellaNia.Common;
using mellaNia.Utilitaire;

using LoadResources;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;


using RepGestionBase;
using RepGestionSQL;
using DalvaFen;
using DalvaFen.Constantes;
using ralrifen_GestionStock.Metier.Mouvement;
using RepGestionBase.Replication;
using TemplateObjet.API;
using ralrifen_GestionStock.Metier.BaseSetup;

namespace mellaNia.Importateur
{
    /// <summary>
    /// Extracteur for the TImp.RecCde import; the values given to the constructor are the defaults
    /// used whenever the matching file field is not active.
    /// </summary>
    public class IRecCde : Extracteur
    {
        #region Classes Locales

        /// <summary>
        /// One grouped reception line: a single No_CritMod for one store, collection, delivery date
        /// and pair of tags, with its sizes collected in Tailles.
        /// </summary>
        private class LigneRec
        {
            /// <summary>
            /// Stays at MinValue when the date field is active but cannot be parsed, because the
            /// catch in Import only reports the error.
            /// </summary>
            public DateTime DateLiv = DateTime.MinValue;
            public string No_EntCde = "";
            public String No_CritMod = "";
            public String No_Magasin = "";
            public String No_Collection = "";
            public String No_Groupe_Taxe = "";
            /// <summary>
            /// Keyed by the code read from the file line; a second file line with the same code
            /// adds to the quantity of the existing entry instead of creating a new one.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
            /// <summary>
            /// Raw store code text filled by _CalculNo through its ref argument; Enregistrement
            /// uses it to retry the lookup when No_Magasin is not a valid number.
            /// </summary>
            public String Magasin = "";
            /// <summary>
            /// Raw collection code text, used the same way as Magasin for the collection lookup
            /// retry in Enregistrement.
            /// </summary>
            public String Collection = "";
            /// <summary>
            /// Taken from column 6 of the article query; false when no article row exists for the
            /// store.
            /// </summary>
            public bool Pm;
            /// <summary>
            /// Lowercased, trimmed to the size of entcde.tag and optionally replaced by an EAN13
            /// value; it is part of both grouping keys.
            /// </summary>
            public string TagCde = "";
            public string TagMvt = "";
            /// <summary>
            /// Copied unchanged to SetAllMemo on the reception created for the first line of each
            /// key, so later lines with the same key do not change it.
            /// </summary>
            public string memo = "";
        }

        /// <summary>
        /// Prices and quantity for one size of a LigneRec. The plain price fields may be converted
        /// to the target currency, while the fields ending in "file" keep the file values after the
        /// optional division by 100, for AddPaMonnaies.
        /// </summary>
        private class structureTaille
        {
            /// <summary>
            /// Set from the PA field; it is also the starting value of PA_Reel unless the PA_Reel
            /// field is active.
            /// </summary>
            public decimal PCF;
            public decimal PA_Reel;
            public decimal Pv;
            public decimal PvHT;
            public decimal PARevient;
            /// <summary>
            /// Only sizes with a quantity above zero are added to Tailles.
            /// </summary>
            public int Qte;

            // Utilisé quand l'on gêre les monnaies
            public decimal PCFfile;
            public decimal Pvfile;
            public decimal PvHTfile;
            public decimal PA_Reelfile;

            /// <summary>
            /// Column 2 of the article query; empty when the code exists but no article row matches
            /// the store.
            /// </summary>
            public string No_Article = "";
            public string No_LibTaille = "";
            public string Gencod = "";
        }

        private class CdeArt
        {
            public int Qte;
            public decimal PA_HC;
            public decimal PA;
            public decimal PV;
            public string No_DetCde = "";
            public string No_LibTaille = "";
        }

        #endregion

        #region Variables Privées

        /// <summary>
        /// Grouped lines keyed by store, collection, No_CritMod, short date and tags; created in
        /// Init, filled by Import and read by Enregistrement.
        /// </summary>
        private Dictionary<string, LigneRec> _DicLignes;
        /// <summary>
        /// Read as text in Init and converted with Convert.ToInt64 when each reception is created.
        /// </summary>
        private string _No_Fournisseur = "";
        /// <summary>
        /// Store number used when the store field of the file is not active.
        /// </summary>
        private string _No_Magasin = "";
        /// <summary>
        /// Delivery date used when the date field of the file is not active.
        /// </summary>
        private DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Multiplies PCF to give the real purchase price when no PA_Reel field is supplied; for
        /// example PCF 20.00 with a coefficient of 1.8 gives 36.00.
        /// </summary>
        private decimal _Coef_Pa = 1.0M;
        /// <summary>
        /// Passed unchanged to SetAllFrais on every reception created.
        /// </summary>
        private decimal _Frais = 0.0M;
        /// <summary>
        /// Builds the WHERE clause of the article query when the RechercheModele option is on.
        /// </summary>
        private RModele _RModele;
        private string _No_Marque = "";
        /// <summary>
        /// Set when any line's code or model is not found; with StopImportGencod on, Enregistrement
        /// then refuses to write anything.
        /// </summary>
        private bool erreurcode = false;

        #endregion

        #region Méthodes
        /// <summary>
        /// Keeps the default store, date, coefficient, fees and brand; the other arguments go to
        /// the base class.
        /// </summary>
        public IRecCde(IExtracteur IExtracteur,
                        IParamsValues UserParams,
                        OptionImp OptionImp,
                        string No_Param_Referencier,
                        string No_Collection,
                        string No_Marque,
                        string No_Magasin,
                        DateTime DateBon,
                        decimal Coef_Pa,
                        decimal Frais,
                        bool ForcerMonnaies,
                        string No_Monnaies)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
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
            get { return TImp.RecCde; }
        }

        /// <summary>
        /// Handles one file line: it returns without storing anything when the store cannot be
        /// resolved or the code is unknown, otherwise it merges the line and its size into
        /// _DicLignes.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            // Context used for the automatic collection and the store currency lookups below.
            ContexteMetier ctx = _IExtracteur.CreateContexteMetier(Source);

            // Rounding rule applied only to converted sale prices further down.
            TemplateObjet.ParamsControl.TypeParametre.Arrondi arrondi =
                (TemplateObjet.ParamsControl.TypeParametre.Arrondi)
                this._InfoImportation[OptionImportion.TypeArrondi].Donnee;

            LigneRec uneLigneRec = new LigneRec();

            string ConditionNotIN = "";
            string errmessage = null;

            // Code taken from the line; RetourWhere may rewrite it through its ref argument before
            // it is used as the size key.
            string gencodXchr = Gencod(Ligne, true);

            // Column descriptions used by ALaBonneTaille to trim the store and collection codes to
            // their column sizes.
            InfoTable tba_magasin = (InfoTable)_IExtracteur.InfoTables.ReturnObject("ref_magasin");
            InfoTable tba_collection = (InfoTable)_IExtracteur.InfoTables.ReturnObject("ref_collection");
            DescriptionChamp champ_mag = (DescriptionChamp)tba_magasin.Champs.ReturnObject("code_magasin");
            DescriptionChamp champ_col = (DescriptionChamp)tba_collection.Champs.ReturnObject("code_collection");

            InfoChamp infoChampMagasin = this._InfoImportation[ChampDImportation.Magasin];
            if (infoChampMagasin.Actif)
            {
                // Direct store lookup with quotes doubled; an empty result makes the line be
                // skipped silently.
                if (this._InfoImportation[OptionImportion.MagasinPolaris].TBool != TBool.False)
                {
                    uneLigneRec.No_Magasin = NoMagasin(Source, ALaBonneTaille(infoChampMagasin.Champ, champ_mag).Replace("'", "''"));
                    if (uneLigneRec.No_Magasin == "") return;
                }
                else
                {
                    // Resolves the store through the reference table, also filling the raw code in
                    // Magasin and updating ConditionNotIN.
                    uneLigneRec.No_Magasin = this._CalculNo(Source,
                                              ALaBonneTaille(infoChampMagasin.Champ, champ_mag),
                                              _ErrMagasin,
                                              _RMagasin,
                                              ref _OpenMagasin,
                                              ref uneLigneRec.Magasin,
                                              "ref_magasin",
                                              "code_magasin",
                                              LoadPack.Translate("Le code magasin ({0}) n'est pas défini"),
                                              ref ConditionNotIN);

                    // Pending instructions are sent to the replicator and cleared before
                    // returning, so they are not carried into the next line.
                    if (uneLigneRec.No_Magasin == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, this._Instructions);
                        this._Instructions.Clear();
                        return;
                    }
                }
            }
            else uneLigneRec.No_Magasin = _No_Magasin;

            InfoChamp infoChampCde = this._InfoImportation[ChampDImportation.EnteteCde];
            if (infoChampCde.Actif)
            {
                DescriptionChamp champ_tag = (DescriptionChamp)_IExtracteur.InfoTables.ReturnObject("entcde").Champs.ReturnObject("tag");

                // The tag is lowercased before being trimmed to the entcde.tag column size.
                uneLigneRec.TagCde = ALaBonneTaille(infoChampCde.Champ.ToLower(), champ_tag);
                // With TagCle on, the tag is replaced by the value returned by Ean13.CalculEan.
                if (this._InfoImportation[OptionImportion.TagCle].TBool == TBool.True) uneLigneRec.TagCde = Ean13.CalculEan(uneLigneRec.TagCde);
            }

            InfoChamp memo = this._InfoImportation[ChampDImportation.memo];
            if (memo.Actif)
            {
                uneLigneRec.memo = memo.Champ;
            }

            InfoChamp infoChampMvt = this._InfoImportation[ChampDImportation.EnteteMvt];
            if (infoChampMvt.Actif)
            {
                // Same rules as the order tag, but sized against entmvt.tag.
                DescriptionChamp champ_tag = (DescriptionChamp)_IExtracteur.InfoTables.ReturnObject("entmvt").Champs.ReturnObject("tag");

                uneLigneRec.TagMvt = ALaBonneTaille(infoChampMvt.Champ.ToLower(), champ_tag);
                if (this._InfoImportation[OptionImportion.TagCle].TBool == TBool.True) uneLigneRec.TagMvt = Ean13.CalculEan(uneLigneRec.TagMvt);
            }

            // Both query shapes return the same column order (critmod, libtaille, article, groupe
            // taxe, pa_hc, pva, pm, pvaht); the reader callback and the indexes used below depend
            // on it.
            string sqlarticle = "";
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                // Model search: rows come from the article table for the store, filtered by the
                // condition built by RModele.
                sqlarticle = string.Format(
                    "SELECT a.no_critmod, "
                    + "a.no_libtaille, "
                    + "a.no_article, "
                    + "m.no_groupe_taxe, "
                    + "a.pa_hc, "
                    + "a.pva, "
                    + "cm.pm, "
                    + "a.pvaht "
                    + "FROM article AS a "
                    + "LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) "
                    + "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) "
                    + "LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) "
                    + "LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) "
                    + "LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) "
                    + "LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) "
                    + "LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) "
                    + "WHERE a.no_magasin = '{0}' AND {1}"
                    , uneLigneRec.No_Magasin
                    , this._RModele.RetourWhere(Source, Cpt, Ligne, ref gencodXchr, false));
            }
            else
            {
                // Code search: the code is joined to its criterion and size, and the article is
                // left-joined on the store, so a known code with no article in that store still
                // returns a row with a null article number.
                sqlarticle = string.Format(

                        "SELECT cc.no_critmod, "
                        + "cc.no_libtaille, "
                        + "a.no_article, "
                        + "m.no_groupe_taxe, "
                        + "a.pa_hc, "
                        + "a.pva, "
                        + "cm.pm, "
                        + "a.pvaht "
                        + "FROM code AS c "
                        + "LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) "
                        + "LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}') "
                        + "LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) "
                        + "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) "
                        + "WHERE c.code = '{1}' AND {2}",
                        uneLigneRec.No_Magasin,
                        gencodXchr.Replace("'", "''"),
                        ConditionCode.RetourWhereArticle("c"));
            }

            SQLDirectReader readGencode = new SQLDirectReader(_IExtracteur.SqlConnection, sqlarticle);

            // Captured after RetourWhere may have changed the code; it is the key in Tailles and
            // the value shown in messages.
            string nogencod = gencodXchr;

            // The callback leaves ContextReturnData null when no row is read, which is tested just
            // after.
            readGencode.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readGencode_DatasTraitment);
            readGencode.Execute(Source);
            if (readGencode.ContextReturnData == null)
            {
                erreurcode = true;
                // Only the part before the first hyphen is shown; for example "12345-XL" is
                // reported as "12345".
                MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", nogencod.Split('-')[0]));
                return;
            }

            // Only criterion, tax group and pm go on the line; the article and size numbers go on
            // the size entry below.
            uneLigneRec.No_CritMod = (string)readGencode.ContextReturnDatas[0];
            uneLigneRec.No_Groupe_Taxe = (string)readGencode.ContextReturnDatas[3];
            uneLigneRec.Pm = (bool)readGencode.ContextReturnDatas[6];

            InfoChamp infoDateLiv = this._InfoImportation[ChampDImportation.DateLiv];

            if (infoDateLiv.Actif)
            {
                try
                {
                    // A parse failure is reported but does not stop the line, which then keeps
                    // DateLiv at MinValue.
                    uneLigneRec.DateLiv = DeFormatDate(infoDateLiv.Champ, OptionImportion.TypeDate);
                }
                catch
                {
                    MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", infoDateLiv.Champ));
                }
            }
            else uneLigneRec.DateLiv = _DateBon;

            InfoChamp infoChampCol = this._InfoImportation[ChampDImportation.Collection];
            if (infoChampCol.Actif)
            {
                // Resolves the collection code through the reference table; an empty result is not
                // tested here and is checked again in Enregistrement.
                uneLigneRec.No_Collection = this._CalculNo(Source,
                                          ALaBonneTaille(infoChampCol.Champ, champ_col),
                                          _ErrCollection,
                                          _RCollection,
                                          ref _OpenCollection,
                                          ref uneLigneRec.Collection,
                                          "ref_collection",
                                          "code_collection",
                                          LoadPack.Translate("Le code collection ({0}) n'est pas défini"),
                                          ref errmessage);
            }
            else uneLigneRec.No_Collection = _No_Collection;

            // AutoCollection replaces whichever collection was chosen above, using the delivery
            // date.
            if (((TBool)this._InfoImportation[OptionImportion.AutoCollection].Donnee) == TBool.True)
            {
                uneLigneRec.No_Collection = MetierCollection.AutoCollection(ctx, uneLigneRec.DateLiv, true).ToString();
            }

            // The date uses the short format, so lines differing only in time of day share one
            // key; No_CritMod is included, so each model gets its own grouped line.
            string cleLigneRec = string.Format("'{0}-{1}-{2}-{3:d}-{4}-{5}",

                                      uneLigneRec.No_Magasin,
                                      uneLigneRec.No_Collection,
                                      uneLigneRec.No_CritMod,
                                      uneLigneRec.DateLiv,
                                      uneLigneRec.TagCde,
                                      uneLigneRec.TagMvt
                                      );

            // When the key exists, the new LigneRec is discarded and the stored one is used, so
            // memo and tax group of the first line win.
            if (!_DicLignes.ContainsKey(cleLigneRec)) _DicLignes.Add(cleLigneRec, uneLigneRec);
            else
            {
                // On modifie alors la ligne de la structure déjà existante
                uneLigneRec = _DicLignes[cleLigneRec];
            }

            if (!uneLigneRec.Tailles.ContainsKey(nogencod))
            {
                structureTaille structtaille = new structureTaille();
                structtaille.No_Article = (string)readGencode.ContextReturnDatas[2];
                structtaille.No_LibTaille = (string)readGencode.ContextReturnDatas[1];

                // An active PA field sets both purchase prices; an active PA_Reel field then
                // overrides only the real price.
                InfoChamp p_a = _InfoImportation[ChampDImportation.PA];
                if (p_a.Actif)
                {
                    structtaille.PCF = p_a.ChampNumeric;
                    structtaille.PCFfile = p_a.ChampNumeric;
                    structtaille.PA_Reel = p_a.ChampNumeric;
                    structtaille.PA_Reelfile = p_a.ChampNumeric;
                }

                InfoChamp p_areel = _InfoImportation[ChampDImportation.PA_Reel];
                if (p_areel.Actif)
                {
                    structtaille.PA_Reel = p_areel.ChampNumeric;
                    structtaille.PA_Reelfile = p_areel.ChampNumeric;

                }

                InfoChamp p_v = _InfoImportation[ChampDImportation.PV];
                InfoChamp p_vht = _InfoImportation[ChampDImportation.PVHT];
                if (p_v.Actif)
                {
                    structtaille.Pv = p_v.ChampNumeric;
                    structtaille.Pvfile = p_v.ChampNumeric;
                }

                if (p_vht.Actif)
                {
                    structtaille.PvHT = p_vht.ChampNumeric;
                    structtaille.PvHTfile = p_vht.ChampNumeric;
                }

                // With TypeDePrix on, prices are read in hundredths; for example 1250 becomes
                // 12.50. When both PA and PA_Reel are active, only the PA branch runs and it also
                // divides PA_Reel.
                if (((TBool)this._InfoImportation[OptionImportion.TypeDePrix].Donnee) == TBool.True)
                {
                    if (p_a.Actif)
                    {
                        structtaille.PCF = structtaille.PCF / 100;
                        structtaille.PCFfile = structtaille.PCFfile / 100;
                        structtaille.PA_Reel = structtaille.PA_Reel / 100;
                        structtaille.PA_Reelfile = structtaille.PA_Reelfile / 100;
                    }
                    else if (p_areel.Actif)
                    {
                        structtaille.PA_Reel = structtaille.PA_Reel / 100;
                        structtaille.PA_Reelfile = structtaille.PA_Reelfile / 100;

                    }

                    if (p_v.Actif)
                    {
                        structtaille.Pv = structtaille.Pv / 100;
                        structtaille.Pvfile = structtaille.Pvfile / 100;
                    }

                    if (p_vht.Actif)
                    {
                        structtaille.PvHT = structtaille.PvHT / 100;
                        structtaille.PvHTfile = structtaille.PvHTfile / 100;
                    }
                }

                // Currency conversion touches only the plain price fields; the "file" fields keep
                // the file values. Inversermonnaies swaps which side is the store currency and
                // which is the import currency.
                if (this._ForcerMonnaies)
                {
                    MetierMonnaiesParites monFichier = null;
                    MetierMonnaiesParites monCible = null;
                    if ((TBool)this._InfoImportation[OptionImportion.Inversermonnaies].Donnee == TBool.False)
                    {
                        monFichier = this.RetourMonnaiesMagasin(ctx, uneLigneRec.No_Magasin);
                        monCible = this._MetierMonnaiesParites;
                    }
                    else
                    {
                        monCible = this.RetourMonnaiesMagasin(ctx, uneLigneRec.No_Magasin);
                        monFichier = this._MetierMonnaiesParites;
                    }

                    // When both PA and PA_Reel are active, PA_Reel is converted in this first
                    // branch, so it is never converted twice.
                    if (p_a.Actif)
                    {
                        // Passage de MFichier à MCible
                        structtaille.PCF = monFichier.ToConvert(structtaille.PCF, monCible,
                                                                this._UserParams.LocalComportement.TailleDecimal);
                        structtaille.PA_Reel = monFichier.ToConvert(structtaille.PA_Reel, monCible,
                                                                this._UserParams.LocalComportement.TailleDecimal);

                    }
                    else if (p_areel.Actif)
                    {
                        // Passage de MFichier à MCible
                        structtaille.PA_Reel = monFichier.ToConvert(structtaille.PA_Reel, monCible,
                                                                this._UserParams.LocalComportement.TailleDecimal);
                    }

                    // With ChangementMonnaisPA on, sale prices stay in the file currency;
                    // otherwise they are converted and then rounded with the import rounding rule,
                    // which purchase prices are not.
                    if (((TBool)this._InfoImportation[OptionImportion.ChangementMonnaisPA].Donnee) == TBool.False)
                    {
                        if (p_v.Actif)
                        {
                            // Passage de MFichier à MCible
                            structtaille.Pv = arrondi.Round(monFichier.ToConvert(structtaille.Pv, monCible,
                                                                    this._UserParams.LocalComportement.TailleDecimal),
                                                             this._UserParams.LocalComportement.TailleDecimal);
                        }

                        if (p_vht.Actif)
                        {
                            // Passage de MFichier à MCible
                            structtaille.PvHT = arrondi.Round(monFichier.ToConvert(structtaille.PvHT, monCible,
                                                                        this._UserParams.LocalComportement.TailleDecimal),
                                                               this._UserParams.LocalComportement.TailleDecimal);
                        }
                    }
                }

                // An inactive quantity field leaves Qte at zero, so the size is never added.
                InfoChamp qte = _InfoImportation[ChampDImportation.Qte];
                if (qte.Actif) structtaille.Qte = qte.ChampInt;

                // Zero or negative quantities only produce a message and the size is dropped.
                if (structtaille.Qte > 0) uneLigneRec.Tailles.Add(nogencod, structtaille);
                else
                {
                    IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", nogencod));
                }

            }
            else
            {
                // A repeated code adds its quantity to the first entry, keeps the first entry's
                // prices and is reported as an error.
                InfoChamp qte = _InfoImportation[ChampDImportation.Qte];
                if (qte.Actif) uneLigneRec.Tailles[nogencod].Qte += qte.ChampInt;

                MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", nogencod));
            }
        }

        /// <summary>
        /// Resets ContextReturnData to null, then overwrites it for every row read, so with several
        /// rows the last one wins and with none it stays null.
        /// </summary>
        void readGencode_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                // Checked on each row so a long read can be cancelled.
                Reader.CancelCheck();

                // Columns 0, 1 and 3 are read without a null test.
                string no_critmod = SqlDataResult.DataReader.GetString(0);
                string no_libtaille = SqlDataResult.DataReader.GetString(1);
                string no_groupe_taxe = SqlDataResult.DataReader.GetString(3);

                string no_article = "";
                decimal pa_hc = 0;
                decimal pv = 0;
                decimal pvht = 0;
                bool pm = false;

                // Article columns are read only when an article exists; otherwise the defaults
                // empty text, zero prices and false are kept.
                if (!SqlDataResult.DataReader.IsDBNull(2))
                {
                    no_article = SqlDataResult.DataReader.GetString(2);
                    pa_hc = SqlDataResult.DataReader.GetDecimal(4);
                    pm = SqlDataResult.DataReader.GetBoolean(6);
                    if (!SqlDataResult.DataReader.IsDBNull(5))
                        pv = SqlDataResult.DataReader.GetDecimal(5);
                    if (!SqlDataResult.DataReader.IsDBNull(7))
                        pvht = SqlDataResult.DataReader.GetDecimal(7);
                }

                // The order of this array must match the indexes read in Import.
                Reader.ContextReturnData = new object[] { no_critmod, no_libtaille, no_article, no_groupe_taxe, pa_hc, pv, pm, pvht };

            }
        }

        /// <summary>
        /// Prepares one progress step, resets the grouped lines and the unknown-code flag, and
        /// reads the supplier number for the current referencing parameters.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();

            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions sur commandes"),
                                                        LoadPack.Translate("Traitement du fichier"),
                                                        false));
            Source.Stats.Invalidate();

            this._IExtracteur.Message(LoadPack.Translate("Traitement des réceptions sur commandes"));

            _DicLignes = new Dictionary<string, LigneRec>();
            erreurcode = false;
            _No_Fournisseur = _IExtracteur.DonneeMoiLeNoDe(Source,
                                        string.Format("SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", _No_Param_Referencier)
                                        );
        }

        protected override void Fin(ProgressTraitment Source)
        {
            // Any counted error stops the import here and nothing is written.
            if (CptError != 0)
            {
                this._ToBeContinue = false;
                return;
            }

            // Saving happens here only in graphical mode.
            if (this._IExtracteur.Graphique)
            {
                this.Enregistrement(Source);
            }
        }

        public override void Enregistrement(ProgressTraitment Source)
        {
            // Throws before any context is created, so nothing is written when an unknown code was
            // met and StopImportGencod is on.
            if (_InfoImportation[OptionImportion.StopImportGencod].TBool == TBool.True && erreurcode)
            {
                throw new Exception(LoadPack.StringFormat("Traitement du fichier abandonné pour gencod non reconnu"));
            }

            // Récupération des code auto pour clôture auto

            Dictionary<string, MetierRecCde> dicEnt = new Dictionary<string, MetierRecCde>();

            ContexteMetier ctx = _IExtracteur.CreateContexteMetier(Source);

            // Registered before the receptions are built and reading dicEnt only when the event
            // fires, so it sees every reception added below; it closes them unless NoCloture is
            // on, then lists the resulting documents.
            ctx.Transaction(true).EvCloture += new EventHandler<ContexteMetier.ContextEventCommitArgs>(
                delegate(object sender, ContexteMetier.ContextEventCommitArgs e)
                {
                    if ((TBool)this._InfoImportation[OptionImportion.NoCloture].TBool == TBool.False)
                    {
                        foreach (MetierRecCde metier in dicEnt.Values)
                        {
                            metier.Cloture(ctx);
                        }
                    }

                    // Header numbers from all receptions; the query lists every entmvt sharing
                    // their entmulti, with the collection label, to report each document created
                    // or changed.
                    List<long> noents = new List<long>();
                    foreach (MetierRecCde metier in dicEnt.Values)
                    {
                        noents.AddRange(metier.GetNoEntetes());
                    }

                    ctx.SQLReader(
                        string.Format("SELECT DISTINCT e.code_ent, co.libelle "
                                        + "FROM entmvt AS e "
                                        + "LEFT JOIN collection AS co USING(no_collection) "
                                        + "WHERE e.entmulti IN(SELECT entmulti FROM entmvt WHERE no_entmvt IN({0}))"
                                        , StringSQL.GenerationIN(noents))
                                       , delegate(SQLReaderResult data)
                                       {
                                           IExtracteur.Message(LoadPack.StringFormat("Création ou modification du bon de réception sur commande N° {0} de la collection {1}",
                                                                   ProcedureFormatage.PCode(this._UserParams, null, data.DataReader.GetInt64(0)),
                                                                   data.DataReader.GetString(1)));
                                       });
                }
            );

            try
            {
                // Counts the grouped lines processed; used as the size of the write step.
                int progressBarSize = 0;

                InfoChamp infoChampMagasin = this._InfoImportation[ChampDImportation.Magasin];
                InfoChamp infoChampCol = this._InfoImportation[ChampDImportation.Collection];
                DescriptionChamp libEntMvt = (DescriptionChamp)_IExtracteur.InfoTables.ReturnObject("entmvt").Champs.ReturnObject("libelle");
                DescriptionChamp tagCde = (DescriptionChamp)_IExtracteur.InfoTables.ReturnObject("entcde").Champs.ReturnObject("tag");

                InfoChamp pA_Reel = this._InfoImportation[ChampDImportation.PA_Reel];
                InfoChamp pa = this._InfoImportation[ChampDImportation.PA];
                InfoChamp pv = this._InfoImportation[ChampDImportation.PV];
                List<LigneRec> ligneSortByCodeModele = new List<LigneRec>();
                ligneSortByCodeModele.AddRange(_DicLignes.Values);

                // Sorted by criterion, date, collection and tags, so lines for the same model are
                // handled together; the store is not compared.
                ligneSortByCodeModele.Sort(delegate(LigneRec x, LigneRec y)
                {
                    int i = x.No_CritMod.CompareTo(y.No_CritMod);
                    if (i != 0) return i;

                    i = x.DateLiv.CompareTo(y.DateLiv);
                    if (i != 0) return i;

                    i = x.No_Collection.CompareTo(y.No_Collection);
                    if (i != 0) return i;

                    i = x.TagCde.CompareTo(y.TagCde);
                    if (i != 0) return i;

                    i = x.TagMvt.CompareTo(y.TagMvt);

                    return i;

                });

                foreach (LigneRec uneLigneRec in ligneSortByCodeModele)
                {
                    // Lines left without sizes, because all quantities were zero, create no
                    // reception.
                    if (uneLigneRec.Tailles.Count == 0) continue;

                    // Retries the store lookup from its raw code; a second failure rolls back the
                    // whole transaction and returns without throwing.
                    if (!this._AModifier(uneLigneRec.No_Magasin) && infoChampMagasin.Actif)
                    {
                        uneLigneRec.No_Magasin = NoMagasin(Source, uneLigneRec.Magasin.Replace("'", "''"));
                        if (!this._AModifier(uneLigneRec.No_Magasin))
                        {
                            this.MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré",
                                uneLigneRec.Magasin.ToUpper()));
                            ctx.RollBack();
                            return;
                        }
                    }

                    if (!this._AModifier(uneLigneRec.No_Collection) && infoChampCol.Actif)
                    {
                        // Retries the collection lookup by formatting _RCollection with the raw
                        // code and the referencing parameter.
                        uneLigneRec.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCollection, uneLigneRec.Collection.Replace("'", "''"), _No_Param_Referencier));
                        if (!this._AModifier(uneLigneRec.No_Collection))
                        {
                            this.MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré",
                                uneLigneRec.Collection.ToUpper()));
                            ctx.RollBack();
                            return;
                        }
                    }

                    string cleMetier = "";

                    // Unlike the key of _DicLignes this one omits No_CritMod, so all models for
                    // the same store, collection, date and tags share one reception.
                    cleMetier = string.Format("{0}-{1}-{2:d}-{3}-{4}",
                                                uneLigneRec.No_Magasin,
                                                uneLigneRec.No_Collection,
                                                uneLigneRec.DateLiv,
                                                uneLigneRec.TagCde,
                                                uneLigneRec.TagMvt);

                    MetierRecCde UnMetierRecCde = null;
                    if (!dicEnt.ContainsKey(cleMetier))
                    {
                        UnMetierRecCde = new MetierRecCde();

                        UnMetierRecCde.AddEntCde(ctx, uneLigneRec.TagCde);
                        UnMetierRecCde.SetFourniseurDefaut(Convert.ToInt64(_No_Fournisseur));
                        UnMetierRecCde.SetMagasinReception(Convert.ToInt64(uneLigneRec.No_Magasin));
                        // The coefficient applies only when no real purchase price is supplied;
                        // otherwise 1 is used since the file already gives it.
                        if (!pA_Reel.Actif)
                        {
                            UnMetierRecCde.SetAllCoefPa(_Coef_Pa);
                        }
                        else
                        {
                            UnMetierRecCde.SetAllCoefPa(1);
                        }
                        UnMetierRecCde.SetAllDateEnt(uneLigneRec.DateLiv);
                        UnMetierRecCde.SetAllFlagType(TypeMvt.RecCde);
                        UnMetierRecCde.SetAllMemo(uneLigneRec.memo);
                        UnMetierRecCde.SetAllNoCollection(Convert.ToInt64(uneLigneRec.No_Collection));
                        UnMetierRecCde.SetAllFrais(_Frais);
                        // Label naming the imported file, trimmed to the entmvt.libelle column
                        // size.
                        UnMetierRecCde.SetAllLibelle(ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new FileInfo(this._FileName).Name), libEntMvt));
                        UnMetierRecCde.SetAllTag(uneLigneRec.TagMvt);

                        if (this._ForcerMonnaies)
                        {
                            UnMetierRecCde.SetDoubleMonnaie(this._MetierMonnaiesParites);
                        }
                        dicEnt.Add(cleMetier, UnMetierRecCde);
                    }
                    else
                    {
                        UnMetierRecCde = dicEnt[cleMetier];
                    }

                    progressBarSize++;

                    foreach (structureTaille tailles in uneLigneRec.Tailles.Values)
                    {
                        // Prices that are zero or negative are passed as null.
                        decimal? pcfTaille = null;
                        decimal? pA_ReelTaille = null;
                        decimal? PvTaille = null;
                        decimal? PvHTTaille = null;

                        if (tailles.PCF > 0) pcfTaille = tailles.PCF;

                        if (pA_Reel.Actif)
                        {
                            if (tailles.PA_Reel > 0) pA_ReelTaille = tailles.PA_Reel;
                        }
                        else
                        {
                            // Without a PA_Reel field, the real price is derived from PCF; for
                            // example PCF 10.00 with coefficient 2 gives 20.00.
                            if (tailles.PCF > 0) pA_ReelTaille = tailles.PCF * this._Coef_Pa;
                        }

                        if (tailles.Pv > 0) PvTaille = tailles.Pv;

                        if (tailles.PvHT > 0) PvHTTaille = tailles.PvHT;

                        UnMetierRecCde.Add(Convert.ToInt64(uneLigneRec.No_CritMod), Convert.ToInt64(tailles.No_LibTaille), tailles.Qte, null,
                            pcfTaille,
                            pA_ReelTaille,
                            PvTaille,
                            PvHTTaille
                            );

                        if (this._ForcerMonnaies)
                        {
                            // Adds the file-currency prices, deriving the real price from PCFfile
                            // with the same coefficient rule as above.
                            UnMetierRecCde.AddPaMonnaies(Convert.ToInt64(uneLigneRec.No_CritMod), Convert.ToInt64(tailles.No_LibTaille),
                                this._MetierMonnaiesParites.GetPariteNoMonnaies(),
                                Convert.ToInt64(uneLigneRec.No_Magasin),
                                tailles.PCFfile,
                                pA_Reel.Actif ? tailles.PA_Reelfile : tailles.PCFfile * _Coef_Pa,
                                tailles.Pvfile,
                                tailles.PvHTfile
                            );
                        }
                    }
                }

                // Shared by all Sauvegarde calls.
                Dictionary<long, int> dicError = new Dictionary<long, int>();
                foreach (MetierRecCde UnMetierRecCde in dicEnt.Values)
                {
                    UnMetierRecCde.Sauvegarde(ctx, dicError);
                }

                Source.Stats.ClearSteps();
                Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions"),
                                                            LoadPack.Translate("Ecriture dans la base"),
                                                            true));

                Source.Stats.ChangeToStep(0, progressBarSize);
                Source.Stats.Invalidate();

                // The control file is sent through the context with critical priority before the
                // commit.
                ctx.SendToReplicateur(AddControlFile(),
                                            RepPriorities.Critiques,
                                            JobTypes.ANSWEROFF,
                                            null);

                ctx.Commit();

            }
            catch (Exception e)
            {
                // Any failure rolls back all receptions and is rethrown wrapped with the message
                // "RollBack", keeping the original as inner exception.
                ctx.RollBack();
                throw new Exception("RollBack", e);
            }
        }

        #endregion
    }
}
