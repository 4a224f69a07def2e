/*
 * Imports sale or promotion price plans from a file, with one price per article, store and model
 * variant. Import resolves each line's code or model to articles in every target store. It takes
 * the dates, flags and promotion code from the line or from the constructor's defaults, and groups
 * the matched articles with their price in _DicLignes. Enregistrement then folds those groups into
 * plans keyed by flags, code and dates, loading an existing plan or creating one, then attaching
 * stores, variants and prices and saving. Init must run before both, since it creates _DicLignes.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using TemplateObjet.ParamsControl;
using RepGestionBase;
using DalvaFen;
using RepGestionSQL;
using System.Data.SqlClient;
using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier;
using System.IO;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Referentiel;
using ralrifen_GestionStock.Metier.Mouvement;
using RepMetier;
using System.Windows.Forms;
using TemplateObjet;
using LoadResources;

namespace fenroLix.Importateur
{
    public class ISolde : Utilitaire.Extracteur
    {
        /// <summary>
        /// Groups built by Import and read by Enregistrement, keyed by store, variant, flags and
        /// promotion code; Init creates a fresh one.
        /// </summary>
        private Dictionary<string, LigneSolde> _DicLignes;
        /// <summary>
        /// One store and model variant with the plan settings that apply to it; Tailles holds one
        /// price entry per article number.
        /// </summary>
        private class LigneSolde
        {
            public long? No_CritMod;
            public StructNo NoMagasin;
            public DateTime DateDebut = DateTime.Now;
            public DateTime DateFin = DateTime.Now;
            public bool Promo;
            public bool TypeMagasin = true;
            public bool TypeInternet;
            public string Code_Promo = "";
            public Dictionary<long?, structureTaille> Tailles = new Dictionary<long?, structureTaille>();
        }
        /// <summary>
        /// Price of one article. PVS or P is what gets saved, while PVSfile and Pfile keep the
        /// value after any division by 100 but before any currency conversion.
        /// </summary>
        private class structureTaille
        {
            public long? No_Article;
            public long? No_LibTaille;
            public decimal PVS;
            public decimal PVSfile;
            public decimal P;
            public decimal Pfile;
            public string Gencod = "";
        }



        /// <summary>
        /// Defaults used when the file has no start or end date column.
        /// </summary>
        private DateTime _DateDebut;
        private DateTime _DateFin;

        Utilitaire.RModele _RModele;
        /// <summary>
        /// Stores given by the caller; each line is applied to all of them, plus the store read
        /// from the line if there is one.
        /// </summary>
        List<StructNo> _ListMagasin = new List<StructNo>();

        /// <summary>
        /// Defaults for lines that lack the promotion, in-store, internet or promotion code
        /// columns.
        /// </summary>
        public bool _Promo;
        public bool _TypeMagasin = true;
        public bool _TypeInternet;
        public string _Code_Promo = "";


        /// <summary>
        /// Converts the text ids with ToNo and delegates to the numeric constructor.
        /// </summary>
        public ISolde(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, Common.OptionImp OptionImp, string No_Param_Referencier, string No_Marque, List<string> ListMagasin, DateTime DateDebut, DateTime DateFin, bool ForcerMonnaies, string No_Monnaies, bool Promo, bool TypeMagasin, bool TypeInternet, string Code_Promo)
            : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier), ToNo(No_Marque), ListMagasin.ConvertAll(ToNo), DateDebut, DateFin, ForcerMonnaies, ToNo(No_Monnaies), Promo, TypeMagasin, TypeInternet, Code_Promo) { }
        public ISolde(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, Common.OptionImp OptionImp, long No_Param_Referencier, long No_Marque, List<long> ListMagasin, DateTime DateDebut, DateTime DateFin, bool ForcerMonnaies, long No_Monnaies, bool Promo, bool TypeMagasin, bool TypeInternet, string Code_Promo)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, null, ForcerMonnaies, No_Monnaies)
        {
            foreach (var item in ListMagasin)
            {
                _ListMagasin.Add(new StructNo(item));
            }

            _No_Marque = No_Marque;
            _DateDebut = DateDebut;
            _DateFin = DateFin;

            // Model search helper tied to the brand; Import uses it to build the WHERE clause when
            // RechercheModele is True.
            _RModele = new Utilitaire.RModele(this, No_Marque);
            _Promo = Promo;
            _TypeMagasin = TypeMagasin;
            _TypeInternet = TypeInternet;
            _Code_Promo = Code_Promo;
            TitreTraitement = LoadPack.Translate("Importation des plans de solde ou de promotion");
        }
        public override Common.TImp TypeImport
        {
            get { return Common.TImp.Solde; }
        }

        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            // One progress step per group in _DicLignes.
            ProgressInit(ContexteMetier, _DicLignes.Count, true);
            var Magasin = _InfoImportation[Common.ChampDImportation.Magasin];

            // Plans already prepared in this run, so that each plan header is loaded, reset and
            // cleared of stores only once, even when many groups share it.
            Dictionary<string, MetierSolde> cache = new Dictionary<string, MetierSolde>();
            try
            {
                foreach (var item in _DicLignes.Values)
                {
                    ContexteMetier.IncProgress(1);
                    // Groups with no sizes are skipped, for example when no matched row had an
                    // article in that store or when the file had no price column.
                    if (item.Tailles.Count != 0)
                    {
                        // The plan key leaves out the store and model, so every line with the same
                        // dates, flags and code shares one plan.
                        string cle = string.Format("'{0}-{1}-{2}-{3}-{4:o}-{5:o}", item.Promo, item.TypeInternet, item.TypeMagasin, item.Code_Promo, item.DateDebut, item.DateFin);
                        MetierSolde metiersolde = null;
                        if (!cache.ContainsKey(cle))
                        {
                            // An existing plan with the same dates, flags and code is reused; a
                            // new one is created only when none exists.
                            metiersolde = MetierSolde.LoadFromSoldeEntete(ContexteMetier, item.DateDebut, item.DateFin, item.Promo, item.TypeMagasin, item.TypeInternet,ContexteMetier.ALaBonneTaille(item.Code_Promo, "soldeentete", "code"));
                            if (metiersolde.IsCreation())
                                metiersolde = MetierSolde.CreateSolde(ContexteMetier);

                            // The header is rewritten each time a plan is first met in this run,
                            // including the label that names the imported file.
                            metiersolde.SetEnteteSoldeDateDebut(item.DateDebut);
                            metiersolde.SetEnteteSoldeDateFin(item.DateFin);
                            metiersolde.SetSoldeEnteteNDemarque(1);
                            metiersolde.SetSoldeEntetePromotion(item.Promo);
                            metiersolde.SetSoldeEnteteInternet(item.TypeInternet);
                            metiersolde.SetSoldeEnteteMagasin(item.TypeMagasin);
                            metiersolde.SetSoldeEnteteCode(ContexteMetier.ALaBonneTaille(item.Code_Promo, "soldeentete", "libelle"));
                            metiersolde.SetSoldeEnteteLibelle(ContexteMetier.ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new FileInfo(_FileName).Name), "soldeentete", "libelle"));
                            IExtracteur.Message(LoadPack.StringFormat("Création du plan de solde : {0} ", metiersolde.GetSoldeEnteteLibelle()));
                            var arrondi = (TypeParametre.Arrondi)_InfoImportation[Common.OptionImportion.TypeArrondi].Donnee;
                            metiersolde.SetSoldeEnteteTypeArrondi(arrondi);
                            // Stores from earlier imports are removed once per plan, so after this
                            // run the plan lists only the stores named by this file's groups.
                            metiersolde.RemouveAllMagaisin();
                            cache.Add(cle, metiersolde);
                        }
                        else
                            metiersolde = cache[cle];

                        try
                        {
                            // A store that cannot be converted or added is reported and its group
                            // is skipped, with no variant, prices or save for it.
                            metiersolde.AddMagasin(Convert.ToInt64(item.NoMagasin.No));
                            metiersolde.SetMagasinCheck(Convert.ToInt64(item.NoMagasin.No), true);
                        }
                        catch
                        {
                            IExtracteur.Erreur(LoadPack.StringFormat("Erreur sur un magasin", new object[] { }));
                            continue;
                        }
                        // Import always sets No_CritMod when it creates a group, so Value does not
                        // throw here.
                        metiersolde.LoadCritMod(ContexteMetier, item.No_CritMod.Value);

                        var InfoChampPv = _InfoImportation[Common.ChampDImportation.PVS];
                        var InfoChampP = _InfoImportation[Common.ChampDImportation.P];
                        // PVS takes precedence over P when both columns are active. A failure on
                        // one article is ignored and the other articles still get their price.
                        if (InfoChampPv.Actif)
                        {
                            foreach (var tailles in item.Tailles.Values)
                            {
                                try
                                {
                                    metiersolde.SetSoldePrixPVSX(Convert.ToInt64(tailles.No_Article), 1, tailles.PVS, false);
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (InfoChampP.Actif)
                        {
                            foreach (var tailles in item.Tailles.Values)
                            {
                                try
                                {
                                    metiersolde.SetSoldePrixPX(Convert.ToInt64(tailles.No_Article), 1, tailles.P, false);
                                }
                                catch
                                {
                                }
                            }
                        }
                        // Saved after every group, so a plan shared by several groups is saved
                        // once per group with what has been added so far.
                        metiersolde.Sauvegarde(ContexteMetier, true);
                    }
                }
                // Replication is requested only once all groups have been processed without an
                // exception.
                ContexteMetier.SendToReplicateur(this.AddControlFile(), Constantes.RepPriorities.NORMAL, Constantes.JobTypes.IMPORT, null, false);
            }
            catch (Exception ex)
            {
                // Any failure surfaces as an exception whose message is RollBack, wrapping the
                // original one.
                throw new Exception("RollBack", ex);
            }
        }


        protected override void Import(RepGestionBase.ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            string cle = "";
            // gencod is the code read from the line; in model search mode RetourWhere may change
            // it through its ref parameter.
            string gencod = Gencod(Ligne, true);

            // The value written to cle here is not used later; the reader callback overwrites cle.
            var magasin = ExtractChampNoInterne(ContexteMetier, Common.ChampDImportation.Magasin, ref cle, _No_Magasin);
            // A copy, so that adding this line's store does not grow _ListMagasin for the lines
            // that follow.
            var listMagasin = new List<StructNo>(_ListMagasin);
            // A line without a store value adds nothing; with one, the line is also processed for
            // that store.
            if (magasin.No.HasValue)
                listMagasin.Add(magasin);

            foreach (var itemMag in listMagasin)
            {

                var ligneSolde = new LigneSolde();

                ligneSolde.NoMagasin = itemMag;
                string sql = "";
                // Model search joins the store's articles to their variant, model, size and
                // levels, and filters them with the clause from _RModele. The other branch finds
                // the variant and size through the code table and then the article of that size in
                // the store, so the article can be null there.
                if (_InfoImportation[Common.OptionImportion.RechercheModele].TBool == Common.TBool.True)
                    sql = string.Format("SELECT a.no_critmod, a.no_libtaille, a.no_article, cm.pm FROM article AS a " +
                        "LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) " +
                        "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                        "LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) " +
                        "LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) " +
                        "LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) " +
                        "LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) " +
                        "LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) " +
                        "WHERE a.no_magasin = '{0}' AND {1}", ligneSolde.NoMagasin.No, _RModele.RetourWhere(ContexteMetier, ref gencod, false));
                else
                    sql = string.Format("SELECT cc.no_critmod, cc.no_libtaille, a.no_article, cm.pm FROM code AS c " +
                                        "LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) " +
                                        "LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}') " +
                                        "LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) " +
                                        "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                                        "WHERE c.code = '{1}' AND {2}",
                                        ligneSolde.NoMagasin.No, (gencod ?? "").Replace("'", "''"), ConditionCode.RetourWhereArticle("c"));

                // A start date that fails to parse is reported, yet the line is still used, with
                // the construction time of ligneSolde as its start date; the end date behaves the
                // same way.
                var InfoChamp = _InfoImportation[Common.ChampDImportation.DateDebutSolde];
                if (InfoChamp.Actif)
                {
                    try
                    {
                        ligneSolde.DateDebut = DeFormatDate(InfoChamp.Champ, Common.OptionImportion.TypeDate);
                    }
                    catch
                    {
                        MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", new object[] { InfoChamp.Champ }));
                    }
                }
                else
                    ligneSolde.DateDebut = _DateDebut;

                InfoChamp = _InfoImportation[Common.ChampDImportation.DateFinSolde];
                if (InfoChamp.Actif)
                {
                    try
                    {
                        ligneSolde.DateFin = DeFormatDate(InfoChamp.Champ, Common.OptionImportion.TypeDate);
                    }
                    catch
                    {
                        MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", new object[] { InfoChamp.Champ }));
                    }
                }
                else
                    ligneSolde.DateFin = _DateFin;

                // Flags read from the line replace the constructor defaults. A read failure is
                // reported and leaves the field's initial value: false, or true for TypeMagasin.
                InfoChamp = _InfoImportation[Common.ChampDImportation.Promo];
                if (InfoChamp.Actif)
                {
                    try
                    {
                        ligneSolde.Promo = InfoChamp.ChampBool;
                    }
                    catch
                    {
                        MessageErr(LoadPack.StringFormat("Erreur de format de boolean ({0})", new object[] { InfoChamp.Champ }));
                    }
                }
                else
                    ligneSolde.Promo = _Promo;
                InfoChamp = _InfoImportation[Common.ChampDImportation.SoldeEnMagasin];
                if (InfoChamp.Actif)
                {
                    try
                    {
                        ligneSolde.TypeMagasin = InfoChamp.ChampBool;
                    }
                    catch
                    {
                        MessageErr(LoadPack.StringFormat("Erreur de format de boolean ({0})", new object[] { InfoChamp.Champ }));
                    }
                }
                else
                    ligneSolde.TypeMagasin = _TypeMagasin;

                InfoChamp = _InfoImportation[Common.ChampDImportation.SoldeInternet];
                if (InfoChamp.Actif)
                {
                    try
                    {
                        ligneSolde.TypeInternet = InfoChamp.ChampBool;
                    }
                    catch
                    {
                        MessageErr(LoadPack.StringFormat("Erreur de format de boolean ({0})", new object[] { InfoChamp.Champ }));
                    }
                }
                else
                    ligneSolde.TypeInternet = _TypeInternet;

                InfoChamp = _InfoImportation[Common.ChampDImportation.CodePromo];
                if (InfoChamp.Actif)
                {
                    ligneSolde.Code_Promo = InfoChamp.Champ;
                }
                else
                    ligneSolde.Code_Promo = _Code_Promo;

                // Set by the callback on the first row, so it tells whether the query matched
                // anything.
                bool testlecture = false;
                ContexteMetier.SQLReader(sql, (data) =>
                {
                    testlecture = true;
                    // 0 => no_critmod
                    // 1 => no_libtaille
                    // 2 => no_article

                    long no_critmod = data.DataReader.GetInt64(0);
                    long no_libtaille = data.DataReader.GetInt64(1);
                    long? article = null;
                    if (!data.DataReader.IsDBNull(2))
                    {
                        article = data.DataReader.GetInt64(2);
                    }
                    bool pm = data.DataReader.GetBoolean(3);

                    // Each model variant gets its own entry, with this line's store, dates and
                    // flags; later sizes of the same variant and store go into the same entry.
                    cle = string.Format("'{0}-{1}-{2}-{3}-{4}-{5}", ligneSolde.NoMagasin.No, no_critmod, ligneSolde.Promo, ligneSolde.TypeInternet, ligneSolde.TypeMagasin, ligneSolde.Code_Promo);

                    LigneSolde ligneCrit;
                    // Dates are not in the key, so a later line with the same store, variant,
                    // flags and code joins the group created first and keeps that group's dates.
                    if (!_DicLignes.ContainsKey(cle))
                    {
                        ligneCrit = new LigneSolde { No_CritMod = no_critmod, NoMagasin = ligneSolde.NoMagasin, DateDebut = ligneSolde.DateDebut, DateFin = ligneSolde.DateFin, Promo = ligneSolde.Promo, TypeMagasin = ligneSolde.TypeMagasin, TypeInternet = ligneSolde.TypeInternet, Code_Promo = ligneSolde.Code_Promo };
                        _DicLignes.Add(cle, ligneCrit);
                    }
                    else
                    {
                        ligneCrit = _DicLignes[cle];
                    }
                    // Each row adds at most one size; AddTaille drops rows with no article in the
                    // store.
                    AddTaille(ContexteMetier, ligneCrit, gencod, article, no_libtaille);

                });
                // A store with no match is skipped; the stores after it in the list are still
                // processed for this line.
                if (testlecture == false)
                {
                    // The message shows gencod up to its first dash.
                    MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", gencod.Split('-')[0]));
                    continue;
                }
            }
        }
        private void AddTaille(RepGestionBase.ContexteMetier ContexteMetier, LigneSolde lignesolde, string gencod, long? No_Article, long? No_LibTaille)
        {
            // A size with no article in this store is dropped without a message.
            if (No_Article == null) return;

            // The first line for an article sets its price; later lines leave it unchanged.
            if (!lignesolde.Tailles.ContainsKey(No_Article))
            {
                var taille = new structureTaille();

                taille.No_Article = No_Article;
                taille.No_LibTaille = No_LibTaille;

                var InfoChampPv = _InfoImportation[Common.ChampDImportation.PVS];
                var InfoChampP = _InfoImportation[Common.ChampDImportation.P];
                if (InfoChampPv.Actif)
                {
                    taille.PVS = InfoChampPv.ChampNumeric;
                    taille.PVSfile = InfoChampPv.ChampNumeric;
                }
                else if (InfoChampP.Actif)
                {
                    // Example: a P value of 1250 is stored as 12.50. PVS is divided by 100 only
                    // when TypeDePrix is True.
                    taille.P = InfoChampP.ChampNumeric / 100;
                    taille.Pfile = InfoChampP.ChampNumeric / 100;
                }
                else
                {
                    // With neither price column active, the size is not added, and a group left
                    // with no sizes is then skipped by Enregistrement.
                    MessageErr(LoadPack.StringFormat("Il n'a pas de prix de vente soldé dans le magasin {0} pour le gencod({0})", gencod, lignesolde.NoMagasin.No));
                    return;
                }

                var testprix = (Common.TBool)_InfoImportation[Common.OptionImportion.TypeDePrix].Donnee;
                if (testprix == Common.TBool.True && InfoChampPv.Actif)
                {
                    taille.PVS = taille.PVS / 100;
                    taille.PVSfile = taille.PVSfile / 100;
                }

                if (_ForcerMonnaies)
                {
                    // With ForcerMonnaies, PVS is converted with the store's currency object
                    // against _MetierMonnaiesParites and rounded by the TypeArrondi rule to the
                    // local decimal count. P is left unconverted.
                    MetierMonnaiesParites _monnaie = RetourMonnaiesMagasin(ContexteMetier, lignesolde.NoMagasin.No);

                    if (InfoChampPv.Actif)
                    {
                        var Arrondi = (TypeParametre.Arrondi)_InfoImportation[Common.OptionImportion.TypeArrondi].Donnee;
                        taille.PVS = Arrondi.Round(_monnaie.ToConvert(taille.PVS, _MetierMonnaiesParites, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
                    }
                }

                lignesolde.Tailles.Add(No_Article, taille);
            }
            else
            {
                // A repeated article is reported only when CrontroleTaille holds the default value
                // of TBool.
                if (_InfoImportation[Common.OptionImportion.CrontroleTaille].TBool == default(Common.TBool))
                {
                    MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod));
                }
            }
        }


        protected override void Init(ContexteMetier ContexteMetier)
        {
            // Runs the base setup and starts an empty _DicLignes; without this call, Import and
            // Enregistrement would fail on a null dictionary.
            base.Init(ContexteMetier);
            _DicLignes = new Dictionary<string, LigneSolde>();
        }
    }
}
