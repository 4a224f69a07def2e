/*
 * Imports a price-change file and turns it into price-change documents in the stock system. Each
 * line is matched, store by store, against articles found by model search or by code. AddTaille
 * compares the prices read from the line with the stored ones and keeps a size only when a price
 * differs or the import is forced. Records gather in _DicLignes between Init and Enregistrement.
 * Enregistrement then builds one document per store and collection and saves them all in one
 * transaction; a failure while saving rolls the whole transaction back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RepGestionBase;
using DalvaFen;
using ralrifen_GestionStock.Metier.Mouvement;
using ralrifen_GestionStock.Metier.BaseSetup;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using fenroLix.Common;
using System.IO;
using RepMetier;
using fenroLix.Utilitaire;
using ralrifen_GestionStock;
using LoadResources;
using RepGestionSQL;

namespace fenroLix.Importateur
{
    public class IPrix : Extracteur
    {
        /// <summary>
        /// One pending price-change entry for a store, collection and model criterion (No_CritMod),
        /// with the sizes that carry a change; Import merges every database row sharing those three
        /// values into the same record.
        /// </summary>
        private class LigneRec
        {
            public long? No_CritMod = null;
            public StructNo NoMagasin;
            public StructNo NoCollection = new StructNo((long?)null);
            public bool Pm = false;
            /// <summary>
            /// Keyed by article number, or "T" plus the size number when the size has no article in
            /// the store.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
            /// <summary>
            /// Overwritten by each row merged into the record, so the last row's active date wins;
            /// Enregistrement dates each document with the first record of its store and collection
            /// pair in sorted order.
            /// </summary>
            public DateTime DateActif = DateTime.Now;
        }

        /// <summary>
        /// Prices for one size. The plain fields are written to the document after any currency
        /// conversion. The fields ending in "file" keep the values taken before conversion and are
        /// sent as the second-currency prices.
        /// </summary>
        private class structureTaille
        {
            public long? No_Article;
            public long? No_LibTaille;
            public decimal PCF;
            public decimal PA_Reel;
            public decimal Pv;
            public decimal PvHT;
            public decimal PvfileHT;
            public int Qte;
            public decimal Pamp;
            public decimal PCFfile;
            public decimal PA_Reelfile;
            public decimal Pvfile;
           
        }

        /// <summary>
        /// Created empty in Init and filled by Import across all file lines; the key holds the
        /// store, collection and model criterion numbers, so matching rows from different lines
        /// merge into one record.
        /// </summary>
        private Dictionary<string, LigneRec> _DicLignes;
        /// <summary>
        /// Stores searched for each line; when the Magasin field is active, Import replaces it on
        /// every line with the single store read from that line.
        /// </summary>
        private List<StructNo> _ListMagasin = new List<StructNo>();
        /// <summary>
        /// Active date used when the file has no active DateActive column.
        /// </summary>
        private DateTime _DateBon;
        private RModele _RModele;

        /// <summary>
        /// Converts the string numbers with ToNo and passes them on to the numeric constructor.
        /// </summary>
        public IPrix(IExtracteur IExtracteur, TemplateObjet.ParamsControl.IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, List<string> ListMagasin, DateTime DateBon, bool ForcerMonnaies, string No_Monnaies)
            : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier), ToNo(No_Collection), ToNo(No_Marque), ListMagasin.ConvertAll(ToNo), DateBon, ForcerMonnaies, ToNo(No_Monnaies)) { }
        /// <summary>
        /// Builds the store list from the given numbers and ties the model search helper to the
        /// brand; Import's model search path uses that helper to build its WHERE clause.
        /// </summary>
        public IPrix(IExtracteur IExtracteur, TemplateObjet.ParamsControl.IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier, long No_Collection, long No_Marque, List<long> ListMagasin, DateTime DateBon, bool ForcerMonnaies, long No_Monnaies)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection,ForcerMonnaies, (long?)No_Monnaies)
        {
            foreach (long lng in ListMagasin)
            {
                _ListMagasin.Add(new StructNo(lng));
            }
            this._No_Marque = No_Marque;
            this._DateBon = DateBon;
            this._RModele = new RModele(this, No_Marque);
            this.TitreTraitement = LoadPack.Translate("Traitement des changements de prix");
        }

        public override TImp TypeImport
        {
            get { return TImp.ChangementPrix; }
        }

        /// <summary>
        /// For every store in the list, queries the articles matching the line's code. Each row is
        /// folded into a LigneRec through _DicLignes and its size is handed to AddTaille. A code
        /// with no matching row in a store is reported and that store is skipped.
        /// </summary>
        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            string Cle = "";
            string nfichier = null;
            // The code read from the line; the model search may rewrite it through the ref
            // parameter of RetourWhere.
            string codemodele = this.Gencod(Ligne, true);

            // With a store column, the constructor's store list is dropped and only the line's
            // store is searched; _No_Magasin is passed along to the extraction.
            if (this._InfoImportation[ChampDImportation.Magasin].Actif)
            {
                _ListMagasin = new List<StructNo>();
                StructNo nomag = this.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Magasin, ref nfichier, this._No_Magasin);
                _ListMagasin.Add(nomag);
            }

            // Read once per line and used for every store of that line.
            StructNo nocollect = this.ExtractChampNoInterne(ContexteMetier, ChampDImportation.Collection, ref nfichier, this._No_Collection);

            foreach (StructNo nomagasin in _ListMagasin )
            {
                RetourMonnaiesMagasin(ContexteMetier, nomagasin.No);

                string stSql = "";

                if (this._InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
                {
                    // Both queries return the same ten columns in the same order, read below by
                    // index: 0 criterion, 1 size, 2 article, 3 tax group, 4 pa_hc, 5 pva, 6 pm, 7
                    // stock, 8 pa, 9 pvaht.
                    stSql = string.Format("SELECT a.no_critmod, a.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.stock, a.pa, a.pvaht FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE a.no_magasin = '{0}' AND {1}",
                        nomagasin.No,
                        _RModele.RetourWhere(ContexteMetier, ref codemodele, false));
                }
                else
                {
                    // Left-joins article, so a code whose size has no article in this store still
                    // returns a row with a null article number; quotes in the code are doubled
                    // before it goes into the SQL text.
                    stSql = string.Format("SELECT cc.no_critmod, cc.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.stock, a.pa, a.pvaht FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}') LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{1}' AND {2}",
                        nomagasin.No,
                        codemodele == null ? null : codemodele.Replace("'", "''"),
                        DalvaFen.ConditionCode.RetourWhereArticle("c"));
                }

                // Declared per store and stays null only if the query returns no row, which is how
                // a missing code or model is detected after the reader.
                LigneRec dr = null;
                // Runs once per returned row; each row is one size of one model criterion in this
                // store.
                ContexteMetier.SQLReader(stSql, delegate(SQLReaderResult data)
                {
                    dr = new LigneRec();
                    dr.NoMagasin = nomagasin;
                    // Taken from the DateActive column when it is active, else from the
                    // constructor's date; a date that fails to parse is reported and the current
                    // time is kept.
                    DateTime d = DateTime.Now;
                    InfoChamp idd = this._InfoImportation[ChampDImportation.DateActive];

                    if (idd.Actif)
                    {
                        try
                        {
                            d = base.DeFormatDate(idd.Champ, OptionImportion.TypeDate);
                        }
                        catch
                        {
                            base.MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", idd.Champ));
                        }
                    }
                    else
                    {
                        d = this._DateBon;
                    }

                    // Columns 0, 1, 3 and 6 are read without a null check, so the query must
                    // return values for them on every row.
                    long no_critmod = data.DataReader.GetInt64(0);
                    long no_libtetl = data.DataReader.GetInt64(1);
                    long no_groupe_taxe = data.DataReader.GetInt64(3);
                    bool pm = data.DataReader.GetBoolean(6);
                    decimal PCF = 0;
                    decimal PA = 0;
                    decimal Pvt = 0;
                    decimal Pvht = 0;
                    int int_Stock = 0;
                    long? no_article = null;

                    // Prices and stock are read only when the size has an article in this store;
                    // otherwise they stay zero and AddTaille keys the size by its size number.
                    if (!data.DataReader.IsDBNull(2))
                    {
                        no_article = data.DataReader.GetInt64(2);
                        PCF = data.DataReader.GetDecimal(4);
                        PA = data.DataReader.GetDecimal(8);

                        if (!data.DataReader.IsDBNull(5))
                        {
                            Pvt = data.DataReader.GetDecimal(5);
                        }
                        int_Stock = data.DataReader.GetInt32(7);

                        if (!data.DataReader.IsDBNull(9))
                        {
                            Pvht = data.DataReader.GetDecimal(9);
                        }
                    }
                    dr.No_CritMod = no_critmod;
                    dr.Pm = pm;
                    
                    // With automatic collection, the collection comes from the active date of the
                    // record, not from the file or constructor value. The key includes it, so lines
                    // for different collections stay on separate records.
                    dr.NoCollection = nocollect;
                    if ((TBool)this._InfoImportation[OptionImportion.AutoCollection].Donnee == TBool.True)
                        dr.NoCollection = new StructNo(ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.AutoCollection(ContexteMetier, d, true));
                    // Example: store 3, collection 12, criterion 845 give "'3-12-845". A later row
                    // or line with the same three values reuses the stored record instead of the
                    // new one.
                    Cle =  string.Format("'{0}-{1}-{2}", dr.NoMagasin.No, dr.NoCollection.No , dr.No_CritMod);

                    if (!this._DicLignes.ContainsKey(Cle))
                        this._DicLignes.Add(Cle, dr);
                    else
                        dr = this._DicLignes[Cle];

                    dr.DateActif = d;

                    this.AddTaille(ContexteMetier, dr, no_article, no_libtetl, PCF, PA, Pvt, int_Stock, Pvht);

                });

                // Reported per store, showing only the part of the code before the first hyphen:
                // for "A100-42" the message names "A100".
                if (dr == null)
                {
                    base.MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", codemodele.Split('-')[0]));
                    continue;
                }
            }
           
           
        }

        /// <summary>
        /// Builds the structureTaille for one size and adds it to the record only when an imported
        /// price differs from the stored one, or when ForceLeBonDeChangementDePrix is set.
        /// int_controlChange counts the differences, and an active PAMP column always counts as
        /// one. A size already in the record is not overwritten but reported as a second entry,
        /// unless CrontroleTaille is set.
        /// </summary>
        private void AddTaille(ContexteMetier ContexteMetier, LigneRec ligneRec, long? No_Article, long No_LibTaille, decimal PCF, decimal PA, decimal PV, int Qte, decimal PVHT)
        {
            // Sizes are keyed by article number, or by size number when the size has no article
            // yet.
            string cleTaille = No_Article.HasValue ? No_Article.Value.ToString() : "T" + No_LibTaille;
            if (!ligneRec.Tailles.ContainsKey(cleTaille))
            {
                int int_controlChange = 0;
                structureTaille st = new structureTaille();
                st.No_Article = No_Article;
                st.No_LibTaille = No_LibTaille;

                InfoChamp idPA = _InfoImportation[ChampDImportation.PA];
                InfoChamp idPAR = _InfoImportation[ChampDImportation.PA_Reel];

                // With a PA column, the file's value is compared with pa_hc and, without a real
                // purchase price column, also becomes the real purchase price. Without a PA
                // column, the stored non-zero price is kept for an existing article. Example:
                // stored 10.00, file 1250 with TypeDePrix set gives 12.50 and counts one change.
                if (idPA.Actif)
                {
                    st.PCF = GetPrix(idPA.ChampNumeric);
                    if (PCF != st.PCF)
                        int_controlChange++;

                    st.PCFfile = st.PCF;

                    if (!idPAR.Actif)
                    {
                        st.PA_Reel = st.PCF;
                        st.PA_Reelfile = st.PCF;
                    }
                }
                else if (st.No_Article.HasValue)
                {
                    if (PCF != 0)
                    {
                        st.PCF = PCF;
                        st.PA_Reel = PCF;
                    }
                }
                else
                {
                    // A size with no article in the store has no stored price to fall back on, so
                    // the lack of one is reported.
                    MessageErr(LoadPack.StringFormat("Il n'y a pas de prix d'achat catalogue dans le magasin #{1} pour l'article({0})", No_Article, ligneRec.NoMagasin.No));
                }

                // Same rule for the real purchase price, compared with pa; an active column
                // overrides the copy made from the PA column above.
                if (idPAR.Actif)
                {
                    st.PA_Reel = GetPrix(idPAR.ChampNumeric);
                    st.PA_Reelfile = st.PA_Reel;

                    if (PA != st.PA_Reel)
                        int_controlChange++;
                }
                else if (st.No_Article.HasValue)
                {
                    if (PA != 0)
                        st.PA_Reel = PA;
                }
                else
                {
                    MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat réel dans le magasin {0} pour l'article({0})", No_Article, ligneRec.NoMagasin.No));
                }

                InfoChamp iPamp = _InfoImportation[ChampDImportation.PAMP];

                if (iPamp.Actif)
                {
                    st.Pamp = GetPrix(iPamp.ChampNumeric);
                    int_controlChange++;
                }
                
                InfoChamp idPV = this._InfoImportation[ChampDImportation.PV];
                InfoChamp idPVHT = this._InfoImportation[ChampDImportation.PVHT];

                // With PrixSup set, the file's sale price is used only if it is higher than the
                // stored one; otherwise the stored price is kept and no change is counted.
                // Example: stored 49.90, file 45.00 keeps 49.90; file 55.00 gives 55.00 and one
                // change.
                if (idPV.Actif)
                {
                    if (_InfoImportation[OptionImportion.PrixSup].TBool == TBool.False || GetPrix(idPV.ChampNumeric) > PV)
                    {
                        st.Pv = GetPrix(idPV.ChampNumeric);
                        st.Pvfile = GetPrix(idPV.ChampNumeric);
                    }
                    else 
                    {
                        st.Pv = PV;
                        st.Pvfile = PV;
                    }

                    if (st.Pv != PV)
                        int_controlChange++;
                }
                else if (st.No_Article.HasValue && PV!=0)
                {
                    st.Pv = PV;
                }

                // Same rule for the sale price excluding tax, compared with pvaht.
                if (idPVHT.Actif)
                {
                    if (_InfoImportation[OptionImportion.PrixSup].TBool == TBool.False || GetPrix(idPVHT.ChampNumeric) > PVHT)
                    {
                        st.PvHT = GetPrix(idPVHT.ChampNumeric);
                        st.PvfileHT = GetPrix(idPVHT.ChampNumeric);
                    }
                    else 
                    {
                        st.PvHT = PVHT;
                        st.PvfileHT = PVHT;
                    }

                    if (st.PvHT != PVHT)
                        int_controlChange++;
                }
                else if (st.No_Article.HasValue && PVHT != 0)
                {
                    st.PvHT = PVHT;
                }

                // Converts between the parity returned by RetourMonnaiesMagasin for the store and
                // _MetierMonnaiesParites; Inversermonnaies swaps which one is the pivot. The
                // "file" fields were filled before this step, so they keep the unconverted values.
                if (this._ForcerMonnaies)
                {
                    MetierMonnaiesParites mmPivot = null;
                    MetierMonnaiesParites mmParite = null;

                    if ((TBool)this._InfoImportation[OptionImportion.Inversermonnaies].Donnee == TBool.False)
                    {
                        mmPivot = this.RetourMonnaiesMagasin(ContexteMetier, ligneRec.NoMagasin.No);
                        mmParite = this._MetierMonnaiesParites;
                    }
                    else
                    {
                        mmParite = this.RetourMonnaiesMagasin(ContexteMetier, ligneRec.NoMagasin.No);
                        mmPivot =  this._MetierMonnaiesParites;
                    }

                    // Purchase prices are converted only when one of their columns is active; with
                    // PA active, PA_Reel is converted too, whether it came from the PA column or
                    // from its own.
                    if (idPA.Actif)
                    {
                        st.PCF = mmPivot.ToConvert(st.PCF, mmParite, this._UserParams.LocalComportement.TailleDecimal);
                        st.PA_Reel = mmPivot.ToConvert(st.PA_Reel, mmParite, this._UserParams.LocalComportement.TailleDecimal);
                    }
                    else if (idPAR.Actif)
                        st.PA_Reel = mmPivot.ToConvert(st.PA_Reel, mmParite, this._UserParams.LocalComportement.TailleDecimal);
                    

                    // Unless ChangementMonnaisPA is set, active sale prices are converted and then
                    // rounded with the configured rounding type to the user's decimal count.
                    if ((TBool)this._InfoImportation[OptionImportion.ChangementMonnaisPA].Donnee == TBool.False)
                    {
                        if(idPV.Actif)
                            st.Pv = ((TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee).Round(mmPivot.ToConvert(st.Pv, mmParite, this._UserParams.LocalComportement.TailleDecimal), this._UserParams.LocalComportement.TailleDecimal);

                        if (idPVHT.Actif)
                            st.PvHT = ((TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee).Round(mmPivot.ToConvert(st.PvHT, mmParite, this._UserParams.LocalComportement.TailleDecimal), this._UserParams.LocalComportement.TailleDecimal);
                    }
                    
                    if (iPamp.Actif)
                        st.Pamp = mmPivot.ToConvert(st.Pamp, mmParite, this._UserParams.LocalComportement.TailleDecimal);
                }

                // Stock read from the article is kept with the size.
                st.Qte = Qte;

                if (int_controlChange > 0 || this._InfoImportation[OptionImportion.ForceLeBonDeChangementDePrix].TBool == TBool.True)
                    ligneRec.Tailles.Add(cleTaille, st);
            }
            else
            {
                // Keys are per record, so this is reached when the same article or size comes up
                // again for one store, collection and criterion after being stored.
                if ((TBool)this._InfoImportation[OptionImportion.CrontroleTaille].TBool == TBool.False)
                    MessageErr(LoadPack.StringFormat("Seconde entrée pour l'article ({0})", No_Article));
            }
        }

        /// <summary>
        /// With TypeDePrix set, file prices are read in hundredths, so 1999 becomes 19.99;
        /// otherwise the value is used as is.
        /// </summary>
        private decimal GetPrix(decimal p)
        {
            if ((TBool)this._InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                return p / 100;

            return p;
        }

        /// <summary>
        /// Resets the record dictionary after the base setup, so records from an earlier run are
        /// not carried into this one.
        /// </summary>
        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);
            this._DicLignes = new Dictionary<string, LigneRec>();
        }

        /// <summary>
        /// Turns the gathered records into documents inside one transaction: one MetierEntrer per
        /// store and collection, one line per model criterion and one detail per size. Each
        /// document is saved after every record added to it. Commit ends the work; any exception
        /// rolls everything back and is rethrown wrapped with "RollBack" as its message.
        /// </summary>
        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
           
            this.ProgressInit(ContexteMetier, this._DicLignes.Count, false);

            // Documents keyed by "store-collection", shared with the handler attached to the
            // transaction's EvCloture event.
            Dictionary<string, MetierEntrer> dicEnt = new Dictionary<string, MetierEntrer>();
            // Unless NoCloture is set, each document is closed. Then every header sharing an
            // entmulti with the created headers is listed, with one message per distinct code and
            // collection label.
            ContexteMetier.Transaction(true).EvCloture += delegate(object sender, ContexteMetier.ContextEventCommitArgs e)
            {
                if ((TBool)this._InfoImportation[OptionImportion.NoCloture].TBool == TBool.False)
                    foreach (MetierEntrer ent in dicEnt.Values)
                        ent.Cloture(ContexteMetier, false, false);

                List<long> ListNoEntmvt = new List<long>();

                foreach (MetierEntrer mentr in dicEnt.Values)
                {
                    ListNoEntmvt.AddRange(mentr.GetNoEntetes());
                }

                ContexteMetier.SQLReader(string.Format("SELECT DISTINCT e.code_ent, co.libelle FROM entmvt AS e LEFT JOIN collection AS co USING(no_collection) WHERE e.entmulti IN(SELECT entmulti FROM entmvt WHERE no_entmvt IN({0}))", StringSQL.GenerationIN(ListNoEntmvt)), delegate(SQLReaderResult data)
                {
                    this.IExtracteur.Message(LoadPack.StringFormat("Création ou modification du bon de changement de prix N° {0} de la collection {1}",ProcedureFormatage.PCode(this._UserParams,null, data.DataReader.GetInt64(0)), data.DataReader.GetString(1)));
                });

            };

            try
            {
                int Res = 0;

                InfoChamp nomagasin = this._InfoImportation[ChampDImportation.Magasin];
                InfoChamp nocollect = this._InfoImportation[ChampDImportation.Collection];
    
                Dictionary<MetierEntrer, List<MetierEntrer.Ligne>> Lignes = new Dictionary<MetierEntrer, List<MetierEntrer.Ligne>>();
            
                List<LigneRec> ld = new List<LigneRec>();
                ld.AddRange(this._DicLignes.Values);

                // Sorting by criterion, then collection, sets the order lines are added and
                // decides which record dates each document. Both numbers must be present, since
                // .Value is read without a check.
                ld.Sort(delegate(LigneRec x, LigneRec y)
                {
                    int ret;

                    ret = x.No_CritMod.Value.CompareTo(y.No_CritMod.Value);
                    if (ret != 0)
                        return ret;

                    ret = x.NoCollection.No.Value.CompareTo(y.NoCollection.No.Value);
                    return ret;
                });

                foreach (LigneRec dr in ld)
                {
                    // Records whose sizes all matched the stored prices hold no size and create no
                    // document.
                    if (dr.Tailles.Count == 0)
                        continue;
                    string cle = string.Format("{0}-{1}", dr.NoMagasin.No, dr.NoCollection.No);
                    MetierEntrer ent = null;
                    if (!dicEnt.ContainsKey(cle))
                    {
                        ent = MetierEntrer.CreateReception(ContexteMetier);
                        // A new document gets a header for the store, a coefficient of 1, the
                        // record's active date, the collection, no supplier and a label with the
                        // file name cut to the libelle column size; ImportCPA selects an invoice
                        // movement type instead of a neutral one.
                        ent.AddEntete(Convert.ToInt64(dr.NoMagasin.No), null);
                        ent.SetAllCoefPa(1);
                        ent.SetAllDateEnt(dr.DateActif);
                        if ((TBool)this._InfoImportation[OptionImportion.ImportCPA].Donnee == TBool.True)
                            ent.SetAllFlagType(TypeMvt.Facture);
                        else
                            ent.SetAllFlagType(TypeMvt.Neutre);
                        ent.SetAllNoCollection(Convert.ToInt64(dr.NoCollection.No));
                        ent.SetAllNoFournisseur(null);
                        ent.SetAllLibelle(ContexteMetier.ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new FileInfo(this._FileName).Name), "entmvt", "libelle"));
                        if (this._ForcerMonnaies)
                            ent.SetDoubleMonnaie(ContexteMetier, this._MetierMonnaiesParites);
                        dicEnt.Add(cle, ent);
                    }
                    else
                        ent = dicEnt[cle];
                   
                    // Counts every record sent to a document, including those whose line is not
                    // filled below; it is the final progress total.
                    Res++;
                    // Details are written only when AddLigne returns exactly one line for the
                    // criterion; for any other count, no details are written for that record.
                    List<MetierEntrer.Ligne> ls = ent.AddLigne(ContexteMetier, null, Convert.ToInt64(dr.No_CritMod), null, true);
                    if (ls.Count == 1)
                    {
                        MetierEntrer.Ligne l = ls[0];

                        if (!Lignes.ContainsKey(ent))
                            Lignes.Add(ent, new List<MetierEntrer.Ligne>());

                        Lignes[ent].Add(l);

                        InfoChamp PAMP = this._InfoImportation[ChampDImportation.PAMP];

                        foreach (structureTaille st in dr.Tailles.Values)
                        {
                            // Holds the PA column: when it is active, the detail's PA is the real
                            // purchase price, otherwise the catalogue price.
                            InfoChamp idDP_Reel = this._InfoImportation[ChampDImportation.PA];

                            decimal Pamp = st.Pamp;
                            // A size already present on the line is left as it is; only missing
                            // sizes get a detail.
                            MetierEntrer.Detail det = l.GetDetail(Convert.ToInt64(st.No_LibTaille));
                            if (det == null)
                            {
                                // An existing article is added by number, and a size with no
                                // article by size number with its prices passed directly; in both
                                // cases the prices are set again below.
                                if (st.No_Article.HasValue)
                                {
                                    det = l.AddDetail(ContexteMetier, Convert.ToInt64(st.No_Article), null, null, null, null, null);
                                }
                                else
                                {
                                    det = l.AddDetail(ContexteMetier, null, Convert.ToInt64(st.No_LibTaille), null, st.PCF, (idDP_Reel.Actif ? st.PA_Reel : (st.PCF * 1)), null);
                                    
                                    det.SetPV(st.Pv, st.PvHT);
                                }

                                if (PAMP.Actif)
                                    det.APamp = Pamp;

                                det.PCF = st.PCF;
                                det.PA = (idDP_Reel.Actif ? st.PA_Reel : (st.PCF * 1));
                                det.SetPV(st.Pv, st.PvHT);
                                // With currency forcing, the unconverted prices are also recorded
                                // against the currency number of _MetierMonnaiesParites.
                                if (this._ForcerMonnaies)
                                {
                                    det.AddPaMonnaies(this._MetierMonnaiesParites.GetPariteNoMonnaies(), st.PCFfile, idDP_Reel.Actif ? st.PA_Reelfile : (st.PCFfile * 1));
                                    det.SetPV2(st.Pvfile, st.PvfileHT);
                                }
                            }
                        }
                        ((CMetier)ent).Sauvegarde(ContexteMetier, true);
                    }
                }

                // Resets progress to the number of records sent to documents, then hands the
                // control file to replication before the commit.
                this.ProgressInit(ContexteMetier, Res, true);
                ContexteMetier.SendToReplicateur(this.AddControlFile(), Constantes.RepPriorities.Normal, Constantes.JobTypes.Entire);
                ContexteMetier.Commit();
            }
            catch (Exception er)
            {
                ContexteMetier.RollBack();
                throw new Exception("RollBack", er);
            }
        }
    }
}
