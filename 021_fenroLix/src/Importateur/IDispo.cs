/*
 * Loads supplier availability per product and size from an import file and writes it to the
 * availability records. Import runs once per line: it finds the products and sizes that the line's
 * code matches, either through the code table or through a model search condition. It stores one
 * entry per product in _DicLignes, and one entry per size under that product. Init must run first
 * to create that dictionary. Enregistrement then saves each collected product. It sets both
 * availability types to EnuptureReap on products of the same brand that still show availability
 * but were absent from the file, then queues a control file for replication.
 */
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using fenroLix.Common;
using LoadResources;
using TemplateObjet.ParamsControl;
using RepGestionSQL;
using RepGestionBase.Replication;
using fenroLix.Utilitaire;
using ralrifen_GestionStock.Metier.Mouvement;
using RepMetier;


namespace fenroLix.Importateur
{
    public class IDispo: Extracteur
    {
        /// <summary>
        /// One product, identified by no_critmod, with its sizes keyed by No_LibTaille; AddTaille
        /// keeps only the first entry for each size.
        /// </summary>
        class LignDispo
        {
            public long? No_CritMod;
            public Dictionary<long, structureTaille> Tailles = new Dictionary<long, structureTaille>();
        }

        class structureTaille
        {
            public long? No_LibTaille;

            public string Gencod = "";
            /// <summary>
            /// The -1 cast marks a type that was not read; it stays so when the TypeDispo field is
            /// inactive and is passed to AddDispo unchanged, as is TypeDispoPack below.
            /// </summary>
            public MetierDisponibilite.TypeDispo TypeDispo = (MetierDisponibilite.TypeDispo)(-1);
            public int StockFourn = 0;
            public DateTime? DateDispo = null;
            public MetierDisponibilite.TypeDispo TypeDispoPack = (MetierDisponibilite.TypeDispo)(-1);
            public DateTime? DateDispoPack = null;
            public DateTime? DateMEP = null;
            /// <summary>
            /// Defaults to true; AddTaille also sets true whenever the VracTaille field is
            /// inactive.
            /// </summary>
            public bool VracTaille = true;



        }
        /// <summary>
        /// Keyed by no_critmod written as a decimal string; created in Init, filled by Import, read
        /// by Enregistrement.
        /// </summary>
        Dictionary<string, LignDispo> _DicLignes;
        /// <summary>
        /// Built with the brand number and used only when the RechercheModele option is on, to
        /// produce the WHERE clause of the model search.
        /// </summary>
        RModele _RModele;

        /// <summary>
        /// Converts both numbers with ToNo and delegates to the long overload.
        /// </summary>
        public IDispo(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Marque) : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier), ToNo(No_Marque)) { }
        public IDispo(IExtracteur IExtracteur,
                    IParamsValues UserParams,
                    OptionImp OptionImp,
                    long No_Param_Referencier,
                    long No_Marque):base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            _No_Marque = No_Marque;
            _RModele = new RModele(this, No_Marque);
            TitreTraitement = LoadPack.Translate("Importation des disponibilités");
        }

        public override TImp TypeImport { get { return TImp.Disponibilite; } }

        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            // Each product that the line matches gets its own object in _DicLignes.
            string cle = "";
            string gencod;
            LignDispo lignedispo = new LignDispo();
            string sql;

            // RetourWhere receives gencod by ref and may rewrite it; the rewritten value is then
            // used by AddTaille and in the not-found message.
            gencod = Gencod(Ligne, true);

            // With RechercheModele on, sizes come from the article table filtered by the model
            // condition; otherwise the code is looked up in the code table with single quotes
            // doubled and an article condition on alias c.
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                try
                {
                    sql = string.Format(@"SELECT distinct a.no_critmod, a.no_libtaille FROM article AS a 
										LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) 
										LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) 
										LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) 
										LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) 
										LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) 
										LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) 
										LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE {0}", _RModele.RetourWhere(ContexteMetier, ref gencod, false));
                }
                catch (Exception ex)
                {
                    // If the search condition cannot be built, the line is reported and skipped
                    // with nothing stored.
                    IExtracteur.Erreur(LoadPack.StringFormat("Erreur de recherche sur les tailles : {0}", ex.Message));
                    return;
                }
            }
            else
                sql = string.Format(@"SELECT cc.no_critmod, cc.no_libtaille FROM code AS c 
                                        LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) 
                                        LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) 
                                        LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) 
                                        WHERE c.code = '{0}' AND {1}", (gencod ?? "").Replace("'", "''"), ConditionCode.RetourWhereArticle("c"));

            // Set by the reader callback on the first row, so it tells whether the code matched
            // anything.
            bool testlecture = false;

            ContexteMetier.SQLReader(sql, (data) =>
           {
               testlecture = true;
               // Both columns are read as Int64.
               long no_critmod = data.DataReader.GetInt64(0);
               long no_libtaille = data.DataReader.GetInt64(1);
               // Each row's product gets its own object; a product already stored keeps its own.
               cle = string.Format("{0}", no_critmod);
               if (!_DicLignes.ContainsKey(cle))
                   _DicLignes.Add(cle, lignedispo = new LignDispo { No_CritMod = no_critmod });
               else
                   lignedispo = _DicLignes[cle];
               AddTaille(ContexteMetier, lignedispo, gencod, no_libtaille);
           });
            // No row means the code or model is unknown; the message shows the part before the
            // first hyphen, e.g. "12345-38" gives "12345".
            if (testlecture == false)
            {
                MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", gencod.Split('-')[0]));
                return;
            }
        }

        void AddTaille(ContexteMetier ContexteMetier, LignDispo lignedispo, string gencod, long No_LibTaille)
        {

            // Values come from the current line's fields, so every size matched by one line gets
            // the same type, stock and dates.
            if (!lignedispo.Tailles.ContainsKey(No_LibTaille))
            {
                structureTaille structtaille = new structureTaille();
                structtaille.No_LibTaille = No_LibTaille;
                InfoChamp infotype = _InfoImportation[ChampDImportation.TypeDispo];
                InfoChamp infostock = _InfoImportation[ChampDImportation.StockFounisseur];
                InfoChamp infodatedispo = _InfoImportation[ChampDImportation.DateDispo];
                InfoChamp infotypedispopack = _InfoImportation[ChampDImportation.TypeDispoPack];
                InfoChamp infodatedispopack = _InfoImportation[ChampDImportation.DateDispoPack];
                InfoChamp infodatemep = _InfoImportation[ChampDImportation.DateMEP];
                InfoChamp infovractaille = _InfoImportation[ChampDImportation.VracTaille];
                if (infovractaille.Actif)
                    structtaille.VracTaille = infovractaille.ChampBool;
                else
                    structtaille.VracTaille = true;
                if (infotype.Actif)
                    structtaille.TypeDispo = (MetierDisponibilite.TypeDispo)infotype.ChampInt;

                if (infotypedispopack.Actif)
                    structtaille.TypeDispoPack = (MetierDisponibilite.TypeDispo)infotypedispopack.ChampInt;

                if (infostock.Actif)
                    structtaille.StockFourn = infostock.ChampInt;

                // Each date is parsed with the import's date format only when its field is active
                // and non-empty; otherwise it stays null.
                if (infodatedispo.Actif && infodatedispo.Champ != "")
                    structtaille.DateDispo = DeFormatDate(infodatedispo.Champ, OptionImportion.TypeDate);

                if (infodatedispopack.Actif && infodatedispopack.Champ != "")
                    structtaille.DateDispoPack = DeFormatDate(infodatedispopack.Champ, OptionImportion.TypeDate);

                if (infodatemep.Actif && infodatemep.Champ != "")
                    structtaille.DateMEP = DeFormatDate(infodatemep.Champ, OptionImportion.TypeDate);

                lignedispo.Tailles.Add(No_LibTaille, structtaille);
            }
            else
            {
                // A repeated size is dropped; it is reported only when the CrontroleTaille option
                // is on.
                if (_InfoImportation[OptionImportion.CrontroleTaille].TBool == TBool.True)
                    MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod));
            }

        }
        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);
            // Resetting here makes each run start with an empty collection.
            _DicLignes = new Dictionary<string, LignDispo>();
        }

        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            // One progress step per collected product.
            ProgressInit(ContexteMetier, _DicLignes.Count, true);
            MetierDisponibilite metierdispo = null;
            List<long> ListeUpdate = new List<long>();

            foreach (LignDispo lignedispo in _DicLignes.Values)
            {
                ContexteMetier.IncProgress(1);
                if (lignedispo.Tailles.Count == 0) continue;
                // Loads the product's existing availability, adds each imported size, then saves
                // it.
                metierdispo = MetierDisponibilite.LoadFromCritmod(ContexteMetier, lignedispo.No_CritMod.Value);
                // Records each product touched by the file so the follow-up query can exclude it.
                ListeUpdate.Add(lignedispo.No_CritMod.Value);
                foreach (structureTaille tailles in lignedispo.Tailles.Values)
                {
                    metierdispo.AddDispo(Convert.ToInt64(tailles.No_LibTaille),
                                            tailles.TypeDispo,
                                            tailles.DateDispo,
                                            tailles.StockFourn,
                                            tailles.TypeDispoPack,
                                            tailles.DateDispoPack,
                                            tailles.DateMEP,
                                            tailles.VracTaille);
                }
                ((CMetier)metierdispo).Sauvegarde(ContexteMetier, true);
            }

            // Mise a jours des articles n'ayant pas de disponibiliter
            var sql = string.Format(@"SELECT distinct no_critmod 
                                            FROM dispotaille 
                                            LEFT JOIN critmod USING(no_critmod) 
                                            LEFT JOIN modele USING(no_modele)
                                            WHERE dispo > 0 and no_critmod NOT IN({0}) AND no_marque = {1}",
                                    StringSQL.GenerationIN(ListeUpdate),
                                    _No_Marque);
            // Reuses ListeUpdate for products of this brand that have a dispotaille row with dispo
            // above zero but were not in the file.
            ListeUpdate = ContexteMetier.SqlList<long>(sql);
            foreach (long no_critmod in ListeUpdate)
            {
                metierdispo = MetierDisponibilite.LoadFromCritmod(ContexteMetier, no_critmod);
                // Both the bulk and pack types of all sizes are set to EnuptureReap before saving.
                metierdispo.SetDisponibiliteTypeDispoVracAll(MetierDisponibilite.TypeDispo.EnuptureReap);
                metierdispo.SetDisponibiliteTypeDispoPackAll(MetierDisponibilite.TypeDispo.EnuptureReap);

                ((CMetier)metierdispo).Sauvegarde(ContexteMetier, true);
            }

            // Runs after all saves, queuing the control file for replication with priority 2 and
            // the Excel job type.
            ContexteMetier.SendToReplicateur(AddControlFile(), DalvaFen.Constantes.RepPriorities.Priority2, DalvaFen.Constantes.JobTypes.JobExcel);
        }
    }
}
