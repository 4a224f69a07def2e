/*
 * Reads order lines from an import file and writes them as purchase order headers, lines and size
 * details. Init must run first: it creates the in-memory line dictionary and clears the
 * unknown-code flag. Import then receives one text line at a time, looks the code up in the
 * database and merges the line into a LigneCde shared by identical store, collection, criterion,
 * dates and tags. Enregistrement sorts and regroups those lines by order header, finds or creates
 * a MetierEntrer per header key, sets quantities and prices, and commits; any exception rolls
 * back. Transaction and _ForamtTag support it by reporting closed orders and turning tags into
 * numeric codes.
 */
using GestionBase.Modele;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Loader;
using ralrifen_GestionStock.Metier;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Mouvement;
using ralrifen_GestionStock.Metier.Stock;
using fenroLix.Common;
using fenroLix.Utilitaire;
using RepClient;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;

namespace fenroLix.Importateur
{
    /// <summary>
    /// Order importer built on Extracteur: the base class supplies the field values
    /// (_InfoImportation), defaults such as _No_Fournisseur and _No_Collection, currency settings
    /// and messaging, while this class fills and saves the order data.
    /// </summary>
    public class ICommande : Utilitaire.Extracteur
    {
        /// <summary>
        /// One order line held in memory. Import creates one per distinct grouping key, and every
        /// file line with that key adds a size entry to Tailles.
        /// </summary>
        private class LigneCde
        {
            /// <summary>
            /// Set from the first column of the price query, so every LigneCde kept in _DicLignes
            /// has a value: Import returns before storing a line whose code query returned no row.
            /// </summary>
            public Int64? No_CritMod;
            public StructNo NoMagasin;
            public StructNo NoCollection;
            public StructNo NoFournisseur;
            /// <summary>
            /// Both dates start at DateTime.MinValue and stay there when a date field is active but
            /// cannot be parsed.
            /// </summary>
            public DateTime DateCde = DateTime.MinValue;
            public DateTime DatePrev = DateTime.MinValue;
            /// <summary>
            /// Keyed by the code string from Gencod. A second file line with the same code in the
            /// same LigneCde adds to Qte instead of creating a new entry.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
            /// <summary>
            /// Header tag, lower-cased and cut to the size of the entcde.tag column. It is part of
            /// the grouping key unless the TagPolaris field is active.
            /// </summary>
            public string Tag = "";
            public string TagPolaris = "";
            /// <summary>
            /// Line tag, lower-cased. In modification mode it is used to find the existing order
            /// line, either directly as a number or through _ForamtTag.
            /// </summary>
            public string TagLigCde = "";
            /// <summary>
            /// Link tag, also cut to the entcde.tag column size. It is part of the header key in
            /// Enregistrement and is passed to SetNoEntcdeLien on newly created orders.
            /// </summary>
            public string TagLien = "";
            /// <summary>
            /// Read from critmod.pm only when the article column is not null; otherwise it stays
            /// false.
            /// </summary>
            public bool Pm;
            /// <summary>
            /// Lower-cased memo text. SetAllMemo applies it to every header of a newly created
            /// order.
            /// </summary>
            public string memo = "";
            /// <summary>
            /// True only when the cancel field equals the configured AnnuleEntCde option string.
            /// With AnnuleLig, it makes an existing detail call QteAnnule in modification mode.
            /// </summary>
            public bool AnnuleEnt;
            public bool AnnuleLig;
        }

        /// <summary>
        /// Prices and quantity for one code. Each value ending in "file" keeps the file price after
        /// the optional division by 100 but before any currency conversion; AddPaMonnaies and
        /// SetPV2 use those unconverted values.
        /// </summary>
        private class structureTaille
        {
            public string Gencod = "";
            /// <summary>
            /// Null when the query found no article for the store. The detail is then added by size
            /// id instead of article id.
            /// </summary>
            public Int64? No_Article;
            public Int64? No_LibTaille;
            public decimal PCF;
            public decimal Pa_Reel;
            public decimal Pv;
            public decimal PvHT;
            /// <summary>
            /// Stays 0 when the quantity field is inactive or empty.
            /// </summary>
            public int Qte;
            public decimal PCFfile;
            public decimal Pvfile;
            public decimal PvHTfile;
            public decimal Pa_Reelfile;
        }

        /// <summary>
        /// Created by Init. Its keys are the strings built in Import, so lines that match on store,
        /// collection, criterion, both dates and tags share one LigneCde.
        /// </summary>
        private Dictionary<string, LigneCde> _DicLignes { get; set; }

        /// <summary>
        /// Builds the WHERE clause of the price query when the RechercheModele option is set.
        /// </summary>
        private RModele _RModele;

        /// <summary>
        /// Applied with SetAllFlagType to each order created in Enregistrement.
        /// </summary>
        private TypeCde _TypeCde = TypeCde.BonCom;

        /// <summary>
        /// Order date used when the DateCde field is inactive. It is copied with its time part,
        /// unlike _DateRec.
        /// </summary>
        private DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Purchase coefficient. When PA_Reel is inactive, PA = PCF × coefficient; for example PCF
        /// 10 and coefficient 1.2 give PA 12. The default 1 leaves PCF unchanged.
        /// </summary>
        private decimal _Coef_Pa = 1;
        /// <summary>
        /// Only its date part is used, as the planned delivery date when the DateLivPre field is
        /// inactive.
        /// </summary>
        private DateTime _DateRec = DateTime.MinValue;

        /// <summary>
        /// String overload: each identifier is converted with ToNo before chaining to the numeric
        /// constructor.
        /// </summary>
        public ICommande(IExtracteur IExtracteur, IParamsValues UserParams, fenroLix.Common.OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_Magasin, DateTime DateBon, decimal Coef_Pa, DateTime DateRec, TypeCde TypeCde, bool ForcerMonnaies, string No_Monnaies)
            : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier), ToNo(No_Collection), ToNo(No_Marque), ToNo(No_Magasin), DateBon, Coef_Pa, DateRec, TypeCde, ForcerMonnaies, ToNo(No_Monnaies)) { }
        /// <summary>
        /// Passes the referencing, collection and currency settings to the base. It keeps the
        /// store, dates, coefficient, brand and order type for use by Import and Enregistrement.
        /// </summary>
        public ICommande(
            IExtracteur IExtracteur, 
            IParamsValues UserParams, 
            fenroLix.Common.OptionImp OptionImp,
            Int64 No_Param_Referencier, 
            Int64 No_Collection,
            Int64 No_Marque,
            Int64 No_Magasin,
            DateTime DateBon,
            decimal Coef_Pa,
            DateTime DateRec,
            TypeCde TypeCde, 
            bool ForcerMonnaies, 
            Int64 No_Monnaies)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
        {
            // Default store used by ExtractChampNoInterne when the Magasin field gives none.
            _No_Magasin = No_Magasin;

            #region Entête
            _DateBon = DateBon;
            #endregion
            #region Detail
            _Coef_Pa = Coef_Pa;
            #endregion

            #region footer
            _DateRec = DateRec;
            #endregion

            _No_Marque = No_Marque;
            _TypeCde = TypeCde;

            // Created after _No_Marque is set and receives the same brand id.
            _RModele = new RModele(this, No_Marque);

            TitreTraitement = LoadResources.LoadPack.Translate("Importation des commandes");
        }

        #region IImport Membres

        /// <summary>
        /// Identifies this importer as the order import.
        /// </summary>
        public override fenroLix.Common.TImp TypeImport
        {
            get 
            {
                return fenroLix.Common.TImp.Commande;
            }
        }

        /// <summary>
        /// Set by Import when a code has no database row and cleared by Init. Enregistrement aborts
        /// on it only when StopImportGencod is True.
        /// </summary>
        bool erreurcode = false;

        /// <summary>
        /// Handles one file line. It reads the header fields, queries the criterion, size, article
        /// and prices for the code, and resolves the dates and collection. It then merges the
        /// result into _DicLignes and adds or accumulates the size entry. It returns early, storing
        /// nothing, when the code is unknown.
        /// </summary>
        protected override void Import(RepGestionBase.ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            // Rounding rule applied only to sale prices converted under ForcerMonnaies.
            Arrondi ArrondisPrix = (Arrondi) _InfoImportation[Common.OptionImportion.TypeArrondi].Donnee;

            #region Detail
            LigneCde LigneCde = new LigneCde();
            string requete = "";
            string testRequete = null;
            // With RechercheModele, this value is passed by reference to RetourWhere. The value
            // left after that call becomes the Tailles key and appears in messages.
            string Gencod = this.Gencod(Ligne, true);

            //Calsul entête
            LigneCde.NoMagasin = ExtractChampNoInterne(ContexteMetier, Common.ChampDImportation.Magasin, ref requete, _No_Magasin);
            LigneCde.NoFournisseur = ExtractChampNoInterne(ContexteMetier, Common.ChampDImportation.Fournisseur, ref requete, _No_Fournisseur);
            Common.InfoChamp EnteteCde = _InfoImportation[Common.ChampDImportation.EnteteCde];
            if (EnteteCde.Actif)
            {
                // When the TagCle option is True, the tag is replaced by the result of
                // Ean13.CalculEan after truncation.
                LigneCde.Tag = ContexteMetier.ALaBonneTaille(EnteteCde.Champ.ToLower(), "entcde", "tag");
                if (_InfoImportation[Common.OptionImportion.TagCle].TBool == Common.TBool.True)
                    LigneCde.Tag = Ean13.CalculEan(LigneCde.Tag);
            }
            Common.InfoChamp EnteteCdePolaris = _InfoImportation[Common.ChampDImportation.EnteteCdePolaris];
            if (EnteteCdePolaris.Actif)
                LigneCde.TagPolaris = EnteteCdePolaris.Champ.ToLower();
            Common.InfoChamp LigCdePolaris = _InfoImportation[Common.ChampDImportation.LigCdePolaris];
            if (LigCdePolaris.Actif)
                LigneCde.TagLigCde = LigCdePolaris.Champ.ToLower();
            Common.InfoChamp memo = _InfoImportation[Common.ChampDImportation.memo];
            if (memo.Actif)
                LigneCde.memo = memo.Champ.ToLower();
            Common.InfoChamp EnteteCdeLien = _InfoImportation[Common.ChampDImportation.EnteteCdeLien];
            if (EnteteCdeLien.Actif)
                LigneCde.TagLien = ContexteMetier.ALaBonneTaille(EnteteCdeLien.Champ.ToLower(), "entcde", "tag");
            Common.InfoChamp AnnuleEntCde = _InfoImportation[Common.ChampDImportation.AnnuleEntCde];
            if (AnnuleEntCde.Actif)
                LigneCde.AnnuleEnt = ((string)_InfoImportation[Common.OptionImportion.AnnuleEntCde].Donnee) == AnnuleEntCde.Champ.ToLower();
            Common.InfoChamp AnnuleLigCde = _InfoImportation[Common.ChampDImportation.AnnuleLigCde];
            if (AnnuleLigCde.Actif)
                LigneCde.AnnuleLig = ((string)_InfoImportation[Common.OptionImportion.AnnuleLigCde].Donnee) == AnnuleLigCde.Champ.ToLower();

            //Calsul ligne
            Int64? No_Article = default(Int64?);
            Int64? No_LibTaille = default(Int64?);
            string RequetePrix = "";
            // Both query shapes return the same column order: criterion, size, article, tax group,
            // purchase price, sale price, pm and sale price excluding tax. One searches articles
            // of the store through RetourWhere. The other goes through the code and critcode
            // tables and joins the article of the store, so the article columns can be null.
            if (_InfoImportation[Common.OptionImportion.RechercheModele].TBool == Common.TBool.True)
                RequetePrix = string.Format("SELECT a.no_critmod, a.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE a.no_magasin = '{0}' AND {1}", LigneCde.NoMagasin.No, _RModele.RetourWhere(ContexteMetier, ref Gencod, false));
            else
                RequetePrix = string.Format("SELECT cc.no_critmod, cc.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.pvaht FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}') LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{1}' AND {2}", LigneCde.NoMagasin.No, Gencod.Replace("'", "''"), ConditionCode.RetourWhereArticle("c"));

            bool testlecture = false;
            decimal npa = 0;
            decimal npv = 0;
            decimal npvht = 0;

            // Runs once per returned row, and each row overwrites the values of the previous one,
            // so with several rows the last row wins. Columns 0 and 1 are read without a null
            // check.
            ContexteMetier.SQLReader(RequetePrix, new Action<SQLReaderResult>((data) =>
            {
                testlecture = true;
                LigneCde.No_CritMod = data.DataReader.GetInt64(0);
                No_LibTaille = data.DataReader.GetInt64(1);
                LigneCde.Pm = false;
                // A null article id means the LEFT JOIN found no article for this store.
                // No_Article then stays null and the prices stay 0.
                if (!data.DataReader.IsDBNull(2))
                {
                    No_Article = data.DataReader.GetInt64(2);
                    npa = data.DataReader.GetDecimal(4);
                    LigneCde.Pm = data.DataReader.GetBoolean(6);
                    if (!data.DataReader.IsDBNull(5))
                        npv = data.DataReader.GetDecimal(5);
                    if (!data.DataReader.IsDBNull(7))
                        npvht = data.DataReader.GetDecimal(7);
                }
            }));

            // No row means the code or model is unknown. The error flag is set, and the message
            // shows the code up to the first '-' (for example "123" for "123-4"). The line is then
            // dropped.
            if (!testlecture)
            {
                erreurcode = true;
                MessageErr(LoadResources.LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", Gencod.Split('-')[0]));
                return;
            }

            Common.InfoChamp DateLivPre = _InfoImportation[Common.ChampDImportation.DateLivPre];
            // The parse uses the TypeDate option. If it fails, the error is reported and DatePrev
            // stays MinValue, which then enters the grouping key.
            if (DateLivPre.Actif)
                try 
                {
                    LigneCde.DatePrev = (DateTime) DeFormatDate(DateLivPre.Champ, Common.OptionImportion.TypeDate);
                }
                catch
                {
                    MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de date ({0})", DateLivPre.Champ));
                }
            else
                LigneCde.DatePrev = _DateRec.Date;
            Common.InfoChamp DateCde = _InfoImportation[Common.ChampDImportation.DateCde];
            if (DateCde.Actif)
                try
                {
                    LigneCde.DateCde = (DateTime) DeFormatDate(DateCde.Champ, Common.OptionImportion.TypeDate);
                }
                catch
                {
                    MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de date ({0})", DateCde.Champ));
                }
            else
                LigneCde.DateCde = _DateBon;

            // The collection is read from the collection field here, with _No_Collection as the
            // default. Automatic collection can then replace it based on the planned or order
            // date.
            LigneCde.NoCollection = ExtractChampNoInterne(ContexteMetier, Common.ChampDImportation.Collection, ref testRequete, _No_Collection);
            // With AutoCollection, the collection read from the field is replaced by
            // MetierCollection.AutoCollection. The date passed is the planned date when
            // AutoDatePre is True, and the order date otherwise.
            if ((Common.TBool)_InfoImportation[Common.OptionImportion.AutoCollection].Donnee == Common.TBool.True)
            {
                if ((Common.TBool)_InfoImportation[Common.OptionImportion.AutoDatePre].Donnee == Common.TBool.True)
                    LigneCde.NoCollection = new StructNo(MetierCollection.AutoCollection(ContexteMetier, LigneCde.DatePrev, true));
                else
                    LigneCde.NoCollection = new StructNo(MetierCollection.AutoCollection(ContexteMetier, LigneCde.DateCde, true));
            }


            // Grouping key. For example, store 2, collection 7, criterion 55, both dates and tag
            // "a1" with an empty line tag give "'2-7-55-<date>-<date>-a1-". Dates use the current
            // culture's short format. On a match, the new LigneCde is discarded, so header values
            // such as memo and cancel flags come from the first line with that key.
            requete = string.Format("'{0}-{1}-{2}-{3:d}-{4:d}-{5}-{6}", LigneCde.NoMagasin.No, LigneCde.NoCollection.No, LigneCde.No_CritMod, LigneCde.DatePrev, LigneCde.DateCde, EnteteCdePolaris.Actif ? LigneCde.TagPolaris : LigneCde.Tag, LigneCde.TagLigCde);
            if (!_DicLignes.ContainsKey(requete))
                _DicLignes.Add(requete, LigneCde);
            else
                LigneCde = _DicLignes[requete];

            // First occurrence of this code in the LigneCde: its prices and quantity are built
            // here.
            if (!LigneCde.Tailles.ContainsKey(Gencod))
            {
                structureTaille CritereResult = new structureTaille();
                CritereResult.No_Article = No_Article;
                CritereResult.No_LibTaille = No_LibTaille;
                // PA fills both the supplier cost and the real purchase price. An active PA_Reel
                // field then overrides only the real price.
                Common.InfoChamp PA = _InfoImportation[Common.ChampDImportation.PA];
                if (PA.Actif)
                {
                    CritereResult.PCF = PA.ChampNumeric;
                    CritereResult.PCFfile = PA.ChampNumeric;
                    CritereResult.Pa_Reel = PA.ChampNumeric;
                    CritereResult.Pa_Reelfile = PA.ChampNumeric;
                }
                Common.InfoChamp PA_Reel = _InfoImportation[Common.ChampDImportation.PA_Reel];
                if (PA_Reel.Actif)
                {
                    CritereResult.Pa_Reel = PA_Reel.ChampNumeric;
                    CritereResult.Pa_Reelfile = PA_Reel.ChampNumeric;
                }
                Common.InfoChamp PV = _InfoImportation[Common.ChampDImportation.PV];
                Common.InfoChamp PVHT = _InfoImportation[Common.ChampDImportation.PVHT];
                if (PV.Actif)
                {
                    CritereResult.Pv = PV.ChampNumeric;
                    CritereResult.Pvfile = PV.ChampNumeric;
                }
                if (PVHT.Actif)
                {
                    CritereResult.PvHT = PVHT.ChampNumeric;
                    CritereResult.PvHTfile = PVHT.ChampNumeric;
                }

                // TypeDePrix True means the file gives prices in hundredths: 1250 becomes 12.50.
                // When PA is active, its block also divides the real price, so PA_Reel is divided
                // only once even when both fields are active.
                if ((Common.TBool)_InfoImportation[Common.OptionImportion.TypeDePrix].Donnee == Common.TBool.True)
                {
                    if (PA.Actif)
                    {
                        CritereResult.PCF = CritereResult.PCF/100;
                        CritereResult.PCFfile = CritereResult.PCFfile/100;
                        CritereResult.Pa_Reel = CritereResult.Pa_Reel/100;
                        CritereResult.Pa_Reelfile = CritereResult.Pa_Reelfile/100;
                    }
                    else
                        if (PA_Reel.Actif)
                        {
                            CritereResult.Pa_Reel = CritereResult.Pa_Reel/100;
                            CritereResult.Pa_Reelfile = CritereResult.Pa_Reelfile/100;
                        }
                    if (PV.Actif)
                    {
                        CritereResult.Pv = CritereResult.Pv/100;
                        CritereResult.Pvfile = CritereResult.Pvfile/100;
                    }
                    if (PVHT.Actif)
                    {
                        CritereResult.PvHT = CritereResult.PvHT/100;
                        CritereResult.PvHTfile = CritereResult.PvHTfile/100;
                    }
                }

                // Conversion between the store currency and the forced currency. With
                // Inversermonnaies 0, the store currency is the source and _MetierMonnaiesParites
                // the target; otherwise the direction is reversed. The *file copies are left
                // unconverted.
                if (_ForcerMonnaies)
                {
                    MetierMonnaiesParites DevDepart = null;
                    MetierMonnaiesParites DevCible = null;

                    if ((int)(Common.TBool)_InfoImportation[Common.OptionImportion.Inversermonnaies].Donnee == 0)
                    {
                        DevDepart = RetourMonnaiesMagasin(ContexteMetier, LigneCde.NoMagasin.No);
                        DevCible = _MetierMonnaiesParites;
                    }
                    else
                    {
                        DevDepart = _MetierMonnaiesParites;
                        DevCible = RetourMonnaiesMagasin(ContexteMetier, LigneCde.NoMagasin.No);
                    }

                    if (PA.Actif)
                    {
                        CritereResult.PCF = DevDepart.ToConvert(CritereResult.PCF, DevCible, _UserParams.LocalComportement.TailleDecimal);
                        CritereResult.Pa_Reel = DevDepart.ToConvert(CritereResult.Pa_Reel, DevCible, _UserParams.LocalComportement.TailleDecimal);
                    }
                    else
                        if (PA_Reel.Actif)
                        {
                            CritereResult.Pa_Reel = DevDepart.ToConvert(CritereResult.Pa_Reel, DevCible, _UserParams.LocalComportement.TailleDecimal);
                        }

                    // Sale prices are converted and rounded only when ChangementMonnaisPA is 0;
                    // otherwise they keep the file values.
                    if ((int)(Common.TBool)_InfoImportation[Common.OptionImportion.ChangementMonnaisPA].Donnee == 0)
                    {
                        if (PV.Actif)
                            CritereResult.Pv = ArrondisPrix.Round(DevDepart.ToConvert(CritereResult.Pv, DevCible, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
                        if (PVHT.Actif)
                            CritereResult.PvHT = ArrondisPrix.Round(DevDepart.ToConvert(CritereResult.PvHT, DevCible, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
                    }
                }

                Common.InfoChamp Qte = _InfoImportation[Common.ChampDImportation.Qte];
                if (Qte.Actif && Qte.Champ != "")
                    CritereResult.Qte = Qte.ChampInt;

                LigneCde.Tailles.Add(Gencod, CritereResult);
            }
            else
            {
                // Same code again within the same grouping key: the duplicate is reported, and
                // only its quantity is added. Prices from the first occurrence are kept.
                MessageErr(LoadResources.LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", Gencod));
                Common.InfoChamp Qte = _InfoImportation[Common.ChampDImportation.Qte];
                if (Qte.Actif && Qte.Champ != "")
                    LigneCde.Tailles[Gencod].Qte += Qte.ChampInt;
            }
            #endregion
        }

        /// <summary>
        /// Must run before Import, which adds to _DicLignes. It resets the per-file state after the
        /// base initialisation.
        /// </summary>
        protected override void Init(RepGestionBase.ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);
            _DicLignes = new Dictionary<string, LigneCde>();
            erreurcode = false;
        }

        /// <summary>
        /// Opens a transaction on ContexteMetier and attaches a closing handler to it. The handler
        /// closes every collected order unless NoCloture is set, reports the code and collection of
        /// each header sharing an entmulti with them, and empties dicEnt. dicEnt is the dictionary
        /// Enregistrement fills, so header keys seen after the handler runs get a new MetierEntrer.
        /// </summary>
        private RepGestionBase.ContexteMetier.ContexteTransaction Transaction(RepGestionBase.ContexteMetier ContexteMetier, Dictionary<string, MetierEntrer> dicEnt)
        {
            RepGestionBase.ContexteMetier.ContexteTransaction t = ContexteMetier.Transaction(true);
            t.EvCloture += (sender, e) =>
            {
                if (_InfoImportation[Common.OptionImportion.NoCloture].TBool == Common.TBool.False)
                    foreach (MetierEntrer t1 in dicEnt.Values)
                        t1.Cloture(ContexteMetier, false, false);
                //Affichage des bons traiter
                List<Int64> lstnoentcde = new List<long>();
                foreach (MetierEntrer t1 in dicEnt.Values)
                    lstnoentcde.AddRange(t1.GetNoEntetes());
                // The header ids are collected before the query so that every order sharing an
                // entmulti with an imported header is reported, not only the imported header
                // itself.
                ContexteMetier.SQLReader(string.Format("SELECT DISTINCT e.code_ent, co.libelle FROM entcde AS e LEFT JOIN collection AS co USING(no_collection) WHERE e.entmulti IN(SELECT entmulti FROM entcde WHERE no_entcde IN({0}))", StringSQL.GenerationIN(lstnoentcde)), new Action<SQLReaderResult>((data) =>
                {
                    IExtracteur.Message(LoadResources.LoadPack.StringFormat("Création ou modification du bon de commande N° {0} de la collection {1}", ProcedureFormatage.PCode(_UserParams, null, data.DataReader.GetInt64(0)), data.DataReader.GetString(1)));
                }));
                dicEnt.Clear();
            };
            return t;
        }

        /// <summary>
        /// Writes the grouped lines: sort, regroup by header and line key, find or create each
        /// order, then add lines and details. It sends the replication job and commits. An
        /// exception rolls back and is rethrown wrapped with the message "RollBack".
        /// </summary>
        protected override void Enregistrement(RepGestionBase.ContexteMetier ContexteMetier)
        {
            ProgressInit(ContexteMetier, _DicLignes.Count, false);
            // Checked before any write, so with StopImportGencod a single unknown code cancels the
            // whole file.
            if (_InfoImportation[Common.OptionImportion.StopImportGencod].TBool == Common.TBool.True && erreurcode)
                throw new Exception(LoadResources.LoadPack.StringFormat("Traitement du fichier abandonné pour gencod non reconnu"));
            // Maps each header key to the MetierEntrer that receives its lines, so all line groups
            // of one header reuse it.
            Dictionary<string, MetierEntrer> dicEnt = new Dictionary<string, MetierEntrer>();
            //Pour gérer le cas où une commande se fini sur plusieurs fichier entre le début et la fin compris
            //Le mode et la collection sont dans la clef
            //Le bool indique si la commande existe déjà en base ou pas, dans le cas de saucegarde d'un import de commande n'oblige pas de vérifier à chaque fois si jusqu'à la fin de l'importation pour savoir si la commande doit être vérifiée - analysée et modifié ou si il va falloir en rajouter une qui correspond à une meme entmulti que celle de depart
            Dictionary<string, bool> dicEntcdeExiste = new Dictionary<string, bool>();            

            // Opened before the try block. Later commits under AutoTransaction open a new one with
            // the same dicEnt.
            Transaction(ContexteMetier, dicEnt);
            try
            {
                int cptEnreg = 0;
                Common.InfoChamp Gencod = _InfoImportation[Common.ChampDImportation.Magasin];
                Common.InfoChamp Quantite = _InfoImportation[Common.ChampDImportation.Collection];
                Common.InfoChamp EnteteCdePolaris = _InfoImportation[Common.ChampDImportation.EnteteCdePolaris];
                Common.InfoChamp tagligpolaris = _InfoImportation[Common.ChampDImportation.LigCdePolaris];
                Common.InfoChamp PA_Reel = _InfoImportation[Common.ChampDImportation.PA_Reel];
                List<LigneCde> lstligcde = new List<LigneCde>();
                lstligcde.AddRange(_DicLignes.Values);
                // Sort order: store, collection, order date, Tag, numeric line tag, criterion,
                // then planned date. The line tag is compared only when its field is active,
                // directly or through _ForamtTag. A tag that cannot be converted, such as "abc",
                // throws inside the empty catch, and the comparison falls through to the
                // criterion.
                lstligcde.Sort((x, y) =>
                                   {
                                       int resultat = x.NoMagasin.No.Value.CompareTo(y.NoMagasin.No.Value);
                                       if (resultat != 0)
                                           return resultat;
                                       resultat = x.NoCollection.No.Value.CompareTo(y.NoCollection.No.Value);
                                       if (resultat != 0)
                                           return resultat;
                                       resultat = x.DateCde.CompareTo(y.DateCde);
                                       if (resultat != 0)
                                           return resultat;
                                       resultat = x.Tag.CompareTo(y.Tag);
                                       if (resultat != 0)
                                           return resultat;
                                       Int64 xligpolaris = 0, yligpolaris = 0;
                                       try
                                       {
                                           if (tagligpolaris.Actif)
                                           {
                                               if ((Common.TBool)_InfoImportation[Common.OptionImportion.NumTagLigne].Donnee == Common.TBool.True)
                                               {
                                                   xligpolaris = Convert.ToInt64(x.TagLigCde);
                                                   yligpolaris = Convert.ToInt64(y.TagLigCde);
                                               }
                                               else
                                               {
                                                   xligpolaris = Convert.ToInt64(_ForamtTag(ContexteMetier, x.TagLigCde, (string)_InfoImportation[Common.OptionImportion.FormatCodeEnteteCde].Donnee));
                                                   yligpolaris = Convert.ToInt64(_ForamtTag(ContexteMetier, y.TagLigCde, (string)_InfoImportation[Common.OptionImportion.FormatCodeEnteteCde].Donnee));
                                               }
                                               resultat = xligpolaris.CompareTo(yligpolaris);
                                               if (resultat != 0)
                                                   return resultat;
                                           }
                                       }
                                       catch
                                       {}
                                       resultat = ((Int64)x.No_CritMod).CompareTo((Int64)y.No_CritMod);
                                       if (resultat != 0)
                                           return resultat;
                                       resultat = x.DatePrev.CompareTo(y.DatePrev);
                                       return resultat;
                                   }
                    );

                // Header key, then line key, then lines. The header key leaves out the store, so
                // the same order for several stores is handled as one MetierEntrer. The line key
                // also leaves out the store, so one list can hold lines of different stores with
                // the same criterion and dates.
                Dictionary<string, Dictionary<string, List<LigneCde>>> tagcdeligcde = new Dictionary<string, Dictionary<string, List<LigneCde>>>();
                //Pour chaque collection , liste de tous les tags
                Dictionary<string, List<Int64>> collectionbonlstmag = new Dictionary<string, List<Int64>>();
                //mettre les tags dans le bon dictionnaire
                foreach (LigneCde lignecde in lstligcde)
                {
                    string keytag = string.Format("{0}-{1:d}-{2}-{3}", lignecde.NoCollection.No, lignecde.DateCde, EnteteCdePolaris.Actif ? lignecde.TagPolaris : lignecde.Tag, lignecde.TagLien);
                    string keyligcde = string.Format("{0}-{1:d}-{2}-{3}-{4}", lignecde.No_CritMod, lignecde.DatePrev, lignecde.Tag, lignecde.TagLien, lignecde.TagLigCde);
                    if (!tagcdeligcde.ContainsKey(keytag))
                        tagcdeligcde.Add(keytag, new Dictionary<string, List<LigneCde>>());
                    if (!tagcdeligcde[keytag].ContainsKey(keyligcde))
                        tagcdeligcde[keytag].Add(keyligcde, new List<LigneCde>());
                    tagcdeligcde[keytag][keyligcde].Add(lignecde);

                    //Dictionnaire de tous les magasins par commande
                    if (!collectionbonlstmag.ContainsKey(keytag))
                        collectionbonlstmag.Add(keytag, new List<Int64>());
                    if (!collectionbonlstmag[keytag].Contains(Convert.ToInt64(lignecde.NoMagasin.No)))
                        collectionbonlstmag[keytag].Add(Convert.ToInt64(lignecde.NoMagasin.No));
                }
                // For each header key, every line-key list is processed and the order is saved
                // after each list.
                foreach (KeyValuePair<string, Dictionary<string, List<LigneCde>>> TagCdeLigCde in tagcdeligcde)
                {
                    foreach (List<LigneCde> ligcde in TagCdeLigCde.Value.Values)
                    {
                        MetierEntrer metierent = null;
                        foreach (LigneCde lignecde in ligcde)
                        {
                            // Lines with no size entries are skipped and do not count as
                            // processed.
                            if (lignecde.Tailles.Count == 0)
                                continue;
                            string Key_en = TagCdeLigCde.Key;
                            // First line of a header key in this transaction: the existing order
                            // is found, or a new one is created.
                            if (!dicEnt.ContainsKey(Key_en))
                            {
                                //Si la transaction ne contient pas de logiciel fermé alors transaction dans le cas d'une lecture longue
                                if (_InfoImportation[Common.OptionImportion.AutoTransaction].TBool == Common.TBool.True && dicEnt.Count > 0)
                                {
                                    ContexteMetier.Commit();
                                    Transaction(ContexteMetier, dicEnt);
                                }

                                string tag = ContexteMetier.ALaBonneTaille(lignecde.Tag, "entcde", "tag");
                                Int64? no_entcde = default(Int64?);
                                //Le bon existe, on enlève une partie des quantités
                                if ((Common.TBool)_InfoImportation[Common.OptionImportion.ModifCde].Donnee == Common.TBool.True)
                                {
                                    string requetecode = "";
                                    if (EnteteCdePolaris.Actif)
                                        requetecode = string.Format("SELECT no_entcde, no_fournisseur, no_magasin FROM entcde WHERE code_ent = '{0}'", _ForamtTag(ContexteMetier, lignecde.TagPolaris, (string)_InfoImportation[Common.OptionImportion.FormatCodeEnteteCde].Donnee).Replace("'", "''"));
                                    else if (tag != "")
                                        requetecode = string.Format("SELECT no_entcde, no_fournisseur, no_magasin FROM entcde WHERE tag = '{0}'", tag.Replace("'", "''"));

                                    if (requetecode != "")
                                    {
                                        int cpte = 0;
                                        // cpte counts every returned row. Only the first row whose
                                        // supplier and store match gives no_entcde, so a single
                                        // mismatching row reports an error and leaves no_entcde
                                        // null, and a new order is then created.
                                        ContexteMetier.SQLReader(requetecode, (data) =>
                                                                                  {
                                                                                      cpte++;
                                                                                      if (_No_Fournisseur != data.DataReader.GetInt64(1))
                                                                                          MessageErr(LoadResources.LoadPack.StringFormat("Le fournisseur n'est pas le même que la commande du tag {0}", tag.ToUpper()));
                                                                                      else if (lignecde.NoMagasin.No != data.DataReader.GetInt64(2))
                                                                                          MessageErr(LoadResources.LoadPack.StringFormat("Le magasin n'est pas le même que la commande du tag {0}", tag.ToUpper()));
                                                                                      else if (cpte == 1)
                                                                                          no_entcde = data.DataReader.GetInt64(0);
                                                                                  });
                                        // More than one matching header stops the whole save and
                                        // rolls back the open transaction.
                                        if (cpte > 1)
                                        {
                                            MessageErr(LoadResources.LoadPack.StringFormat("Il y a plus d'une entête de commande pour le  tag {0}", tag.ToUpper()));
                                            ContexteMetier.RollBack();
                                            return;
                                        }
                                        // In cancellation-quantity mode, a missing order ends
                                        // Enregistrement here, so no later header key is
                                        // processed.
                                        if ((cpte == 0) && ((Common.TBool)_InfoImportation[Common.OptionImportion.Qte_Ann].Donnee == Common.TBool.True))
                                        {
                                            MessageErr(LoadResources.LoadPack.StringFormat("Impossible de trouver la commande pour le  tag {0} pour l'annulation", tag.ToUpper()));
                                            return;
                                        }
                                        #region Gestion du cas ou une nouvelle commande alimente la même commande qu'un autre deja passé
                                        if (no_entcde != null)
                                        {
                                            // Before the existing order is loaded, its ActionCde
                                            // is loaded, marked with SetAction(true) and saved.
                                            // The key is then recorded as an existing order so
                                            // that its lines are searched instead of added.
                                            ActionCde act = new ActionCde();
                                            act.Load(ContexteMetier, (Int64)no_entcde);
                                            act.SetAction(true);
                                            act.Sauvegarde(ContexteMetier, false);
                                            metierent = MetierEntrer.LoadCommand(ContexteMetier, (Int64)no_entcde);
                                            dicEntcdeExiste.Add(Key_en, true);
                                            dicEnt.Add(Key_en, metierent);
                                        }
                                        #endregion
                                    }
                                }
                                // New order: one header per store collected for the key. The
                                // coefficient is set only when PA_Reel is inactive. Type,
                                // collection, supplier and tag are set, and the label is built
                                // from the file name when it is empty.
                                if (metierent == null)
                                {
                                    //Le bon n'existe pas, on le crée
                                    metierent = MetierEntrer.CreateCommand(ContexteMetier);
                                    dicEntcdeExiste.Add(Key_en, false);
                                    foreach (Int64 nomag in collectionbonlstmag[TagCdeLigCde.Key])
                                        metierent.AddEntete(nomag);
                                    if (!PA_Reel.Actif)
                                        metierent.SetAllCoefPa(_Coef_Pa);
                                    metierent.SetAllFlagType(_TypeCde);
                                    metierent.SetAllNoCollection(Convert.ToInt64(lignecde.NoCollection.No));
                                    metierent.SetAllNoFournisseur(Convert.ToInt64(_No_Fournisseur));
                                    if ( metierent.GetAllLibelle() == "" )
                                        metierent.SetAllLibelle(ContexteMetier.ALaBonneTaille(LoadResources.LoadPack.StringFormat("Importation du fichier {0}", new FileInfo(_FileName).Name), "entcde", "libelle"));
                                    metierent.SetAllTag(tag);
                                    if (_ForcerMonnaies)
                                        metierent.SetDoubleMonnaie(ContexteMetier, _MetierMonnaiesParites);

                                    dicEnt.Add(Key_en, metierent);
                                    metierent.SetNoEntcdeLien(ContexteMetier, lignecde.TagLien);
                                    metierent.SetAllMemo(lignecde.memo);
                                }

                                // Set on every order reached through a new header key, using the
                                // date of its first line.
                                metierent.SetAllDateEnt(lignecde.DateCde);
                                // With StopImportCde, a line carrying a link tag throws unless the
                                // order type reads back as Annule. The throw reaches the catch,
                                // which rolls the transaction back.
                                if ((Common.TBool) _InfoImportation[Common.OptionImportion.StopImportCde].Donnee == Common.TBool.True
                                    && lignecde.TagLien != ""
                                    && metierent.GetAllCdeFlagType() != TypeCde.Annule)
                                    throw new Exception(string.Format("La commande liée {0} n'a pas été trouvée du bon : {1}", lignecde.TagLien, lignecde.Tag));
                            }
                            else
                                metierent = dicEnt[Key_en];

                            cptEnreg++;
                            MetierEntrer.Ligne metierentl = null;
                            // Existing order in modification mode: the matching line is looked up.
                            // With the line-tag field, it is found by numeric tag, directly with
                            // NumTagLigne or through _ForamtTag, and a non-integer result skips
                            // the line. Without it, it is found by criterion, filtered on the
                            // planned date when CritModCde is True.
                            if ((Common.TBool)_InfoImportation[Common.OptionImportion.ModifCde].Donnee == Common.TBool.True && dicEntcdeExiste[Key_en])
                            {
                                Common.InfoChamp tagligpolarisCde = _InfoImportation[Common.ChampDImportation.LigCdePolaris];
                                string requetetag = "";
                                if (tagligpolarisCde.Actif)
                                {
                                    if ((Common.TBool)_InfoImportation[Common.OptionImportion.NumTagLigne].Donnee == Common.TBool.True)
                                        metierentl = metierent.LoadLigneCodeligneSimple(ContexteMetier, Convert.ToInt64(lignecde.TagLigCde));
                                    else
                                    {
                                        requetetag = _ForamtTag(ContexteMetier, lignecde.TagLigCde, (string)_InfoImportation[Common.OptionImportion.FormatCodeEnteteCde].Donnee);
                                        if (FormatString.IsEntier(requetetag))
                                            metierentl = metierent.LoadLigneCodeligne(ContexteMetier, Convert.ToInt64(requetetag));
                                        else
                                        {
                                            MessageErr(LoadResources.LoadPack.StringFormat("tag {0} de la ligne de commande n'est pas un entier", lignecde.TagLigCde.ToUpper()));
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    Int32 nbretour = 0;
                                    if ((Common.TBool)_InfoImportation[Common.OptionImportion.CritModCde].Donnee == Common.TBool.True)
                                        metierentl = metierent.LoadOneLigneCritmod(ContexteMetier, Convert.ToInt64(lignecde.No_CritMod), out nbretour, lignecde.DatePrev);
                                    else
                                        metierentl = metierent.LoadOneLigneCritmod(ContexteMetier, Convert.ToInt64(lignecde.No_CritMod), out nbretour, null);

                                    // More than one line for the criterion ends Enregistrement,
                                    // because the line to update cannot be chosen.
                                    if (nbretour > 1)
                                    {
                                        MessageErr(LoadResources.LoadPack.StringFormat("Impossible de trouver la ligne, le critère n'est pas unique dans la commande (en fonction de la date de livraison prévisionnelle)", lignecde.TagLigCde.ToUpper()));
                                        return;
                                    }
                                }
                                
                                if (metierentl != null)
                                {
                                    // A found line with a different criterion ends Enregistrement.
                                    // The message is given only when the line is searched by tag.
                                    if (lignecde.No_CritMod != metierentl.No_CritMod)
                                    {
                                        if (tagligpolarisCde.Actif)
                                        {
                                            MessageErr(LoadResources.LoadPack.StringFormat("Le critmod n'est pas le même que la ligne commande du tag {0}", lignecde.TagLigCde.ToUpper()));
                                        }
                                        return;
                                    }
                                }
                                else if (tagligpolarisCde.Actif)
                                {
                                    MessageErr(LoadResources.LoadPack.StringFormat("Impossible de trouver la ligne pour le tag {0}, ou elle n'est pas unique", lignecde.TagLigCde.ToUpper()));
                                    continue;
                                }
                            }
                            // In modification mode, a missing line of an order that already has a
                            // header id and is flagged Modifier is reported and skipped instead of
                            // being added.
                            if ((Common.TBool)_InfoImportation[Common.OptionImportion.ModifCde].Donnee == Common.TBool.True && metierentl == null)
                            {
                                var NoEntete = metierent.GetOneNoEntete();
                                if (NoEntete != null && metierent.GetAllFlagMaj() == OpMaj.Modifier)
                                {
                                    MessageErr(LoadResources.LoadPack.StringFormat("la ligne de commande n'existe pas pour le critère {0}, elle ne peut donc être annulée", lignecde.No_CritMod));
                                    continue;
                                }
                            }
                            if (metierentl == null)
                            {
                                // AddLigne is skipped when the order's current model already holds
                                // this criterion. GetAddLignes then returns the added lines for
                                // the criterion and store.
                                if (metierent.MetierModele != null && metierent.MetierModele.GetCritMod() != null && metierent.MetierModele.GetCritMod().No_CritMod == Convert.ToInt64(lignecde.No_CritMod)) { }
                                else
                                    metierent.AddLigne(ContexteMetier, null, Convert.ToInt64(lignecde.No_CritMod), null, true);
                                List<MetierEntrer.Ligne> NewLigne = metierent.GetAddLignes(ContexteMetier, Convert.ToInt64(lignecde.No_CritMod), Convert.ToInt64(lignecde.NoMagasin.No));
                                // No line returned for the criterion: it is reported as probably
                                // in quarantine, and this LigneCde is skipped.
                                if (NewLigne.Count == 0)
                                {
                                    MessageErr(LoadResources.LoadPack.StringFormat("Le critère {0} est certainement en quarantaine", lignecde.No_CritMod));
                                    continue;
                                }
                                metierentl = NewLigne[0];
                            }
                            // The planned date is set on both found and added lines.
                            metierentl.DatePrev = lignecde.DatePrev;
                            foreach (structureTaille sttaille in lignecde.Tailles.Values)
                            {
                                MetierEntrer.Detail entd = metierentl.GetDetail(Convert.ToInt64(sttaille.No_LibTaille));
                                // Outside modification mode, an existing detail for the size only
                                // receives the added quantity, and its prices are kept. Every
                                // other case goes through AddDetail.
                                if (entd != null && ((Common.TBool)_InfoImportation[Common.OptionImportion.ModifCde].Donnee == Common.TBool.False))
                                    entd.Qte += sttaille.Qte;
                                else
                                {
                                    // By article id when one is known, otherwise by size id.
                                    if (sttaille.No_Article == null)
                                        entd = metierentl.AddDetail(ContexteMetier, null, Convert.ToInt64(sttaille.No_LibTaille));
                                    else
                                        entd = metierentl.AddDetail(ContexteMetier, Convert.ToInt64(sttaille.No_Article), null);
                                    // Prices are set only when positive, so a zero or missing file
                                    // price keeps whatever AddDetail gave the detail.
                                    if (sttaille.PCF > 0)
                                        entd.PCF = sttaille.PCF;
                                    // Purchase price: the real price when PA_Reel is active and
                                    // positive; otherwise PCF × coefficient. With no file PCF and
                                    // a coefficient other than 1, the detail's own PCF is used;
                                    // for example, PCF 20 and coefficient 1.5 give 30.
                                    if (PA_Reel.Actif)
                                    {
                                        if (sttaille.Pa_Reel > 0)
                                            entd.PA = sttaille.Pa_Reel;
                                    }
                                    else
                                        if (sttaille.PCF > 0)
                                            entd.PA = sttaille.PCF * _Coef_Pa;
                                        else if (_Coef_Pa != 1)
                                            entd.PA = entd.PCF * _Coef_Pa;
                                    if (sttaille.Pv > 0 || sttaille.PvHT > 0)
                                        entd.SetPV(sttaille.Pv, sttaille.PvHT);

                                    // Keeps the unconverted file prices as the second-currency
                                    // values. The purchase value is the real price or PCF ×
                                    // coefficient, following the same choice as above.
                                    if (_ForcerMonnaies)
                                    {
                                        entd.AddPaMonnaies(_MetierMonnaiesParites.GetPariteNoMonnaies(), sttaille.PCFfile, PA_Reel.Actif ? sttaille.Pa_Reelfile : sttaille.PCFfile * _Coef_Pa);
                                        entd.SetPV2(sttaille.Pvfile, sttaille.PvHTfile);
                                    }

                                    // Modification mode, for an existing line of an order flagged
                                    // Modifier: with Qte_Ann, the quantity is added to the
                                    // cancelled quantity; otherwise a cancel flag cancels the
                                    // detail and anything else replaces the quantity. A new order
                                    // takes the file quantity unless Qte_Ann is set. Any other
                                    // case leaves the quantity untouched.
                                    if ((Common.TBool)_InfoImportation[Common.OptionImportion.ModifCde].Donnee == Common.TBool.True)
                                    {
                                        if (metierentl.IsPrimaryKey && metierent.GetAllFlagMaj() ==  OpMaj.Modifier)
                                        {
                                            if ((Common.TBool)_InfoImportation[Common.OptionImportion.Qte_Ann].Donnee == Common.TBool.True)
                                            {
                                                entd.Qt_Ann += sttaille.Qte;
                                                // Cap so that ordered − delivered − cancelled does
                                                // not go negative. For example, ordered 10,
                                                // delivered 4, cancelled 3 and file 5 give 8, then
                                                // 10 − 4 − 8 = −2, so cancelled becomes 6. It never
                                                // goes below 0.
                                                if (entd.Qt_CdeReal - entd.Qt_Liv - entd.Qt_Ann < 0)
                                                {
                                                    entd.Qt_Ann = entd.Qt_CdeReal - entd.Qt_Liv;
                                                    if (entd.Qt_Ann < 0)
                                                        entd.Qt_Ann = 0;
                                                }
                                            }
                                            else if (lignecde.AnnuleEnt)
                                                entd.QteAnnule();
                                            else if (lignecde.AnnuleLig)
                                                entd.QteAnnule();                                                  
                                            else
                                                entd.Qte = sttaille.Qte;
                                        }
                                        else if (metierent.GetAllFlagMaj() != OpMaj.Modifier && ((Common.TBool)_InfoImportation[Common.OptionImportion.Qte_Ann].Donnee != Common.TBool.True))
                                            entd.Qte = sttaille.Qte;
                                    }
                                    else
                                        entd.Qte = sttaille.Qte;
                                }
                            }
                        }
                        // Saved once per line-key list, after all of its lines and details have
                        // been applied.
                        metierent.Sauvegarde(ContexteMetier, true);
                    }
                }
                //Il faut une mise à jour globale à la fin du traitement du fichier et qu'elle concerne seulement les modif : le test du NUR va etre fait à l'envers, plus le temps d'enregistrement est grand plus le NUR est grand, du coup si on fait un check du NUR seulement sur les nouveaux rec on auras pas de problème quand on passera par un 3eme poste qui importe des données
                ProgressInit(ContexteMetier, cptEnreg, true);
                // The replication job is queued before the commit, inside the same transaction.
                ContexteMetier.SendToReplicateur(AddControlFile(), Constantes.RepPriorities.SqlLight, Constantes.JobTypes.SendUpdateLightBase, null, false);
                ContexteMetier.Commit();
            }
            catch (Exception ex)
            {
                ContexteMetier.RollBack();
                throw new Exception("RollBack", ex);
            }
        }

        /// <summary>
        /// Turns a tag into a numeric code string. Without a format, it returns the input, or "0"
        /// when the input is empty. With a format, it matches the regex against the lower-cased
        /// input and uses only the first match. It returns "0" when nothing matches.
        /// </summary>
        private string _ForamtTag(RepGestionBase.ContexteMetier ContexteMetier,string Chaine, string Format)
        {
            if (Format == null || Format == "")
            {
                if (Chaine == "")
                    return "0";
                return Chaine;
            }
            else
            {
                string retour = "0";
                Regex regex = new Regex(Format);
                foreach (Match Match in regex.Matches(Chaine.ToLower()))
                {
                    GroupCollection data = Match.Groups;

                    // Named groups "cpt" and "nur" come from the format. When "nur" is empty or
                    // absent, the NUR of the context is used.
                    string cpt = data["cpt"].Value.Trim();
                    string nur = ContexteMetier.NUR.ToString();
                    if (data["nur"].Value != null && data["nur"].Value.Trim() != "")
                        nur = data["nur"].Value.Trim();
                    // cpt is shifted left 14 bits and nur is added, so nur values below 16384 do
                    // not overlap cpt. For example, cpt 3 and nur 5 give 3 × 16384 + 5 = 49157.
                    var t = (Convert.ToInt64(cpt) << 14) + Convert.ToInt64(nur);
                    return t.ToString();
                }
                return retour;
            }
        }
        #endregion
    }
}
