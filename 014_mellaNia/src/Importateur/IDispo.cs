/*
 * Imports availability lines by resolving each line's code or model to critmod/size pairs through
 * a SQL query, then grouping one size entry per pair by critmod in _DicLignes. Init must run
 * before any Import call, because it creates that dictionary. Fin cancels the run when any error
 * was counted; otherwise, in graphical mode, it calls Enregistrement. Enregistrement saves each
 * grouped critmod through MetierDisponibilite, then sets both dispo types to 0 for every other
 * critmod of the brand that still has dispo above zero. It finally sends the control file to the
 * replicator.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using TypesDispoImport = ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.TypeDispo;

namespace mellaNia.Importateur;


/// <summary>
/// Classe contenant la structure d'une importation des disponibilité
/// </summary>
public class IDispo : Utilitaire.Extracteur
{
    /// <summary>
    /// Groups size entries by no_critmod across all imported lines. It is created in Init, filled
    /// by Import and read by Enregistrement, so it spans the whole run.
    /// </summary>
    private Dictionary<string, LignDispo> _DicLignes;

    /// <summary>
    /// Builds the WHERE condition used when the RechercheModele option is on. The constructor
    /// creates it with this extractor and the brand number.
    /// </summary>
    private Utilitaire.RModele _RModele;

    /// <summary>
    /// Brand number, which is also passed to _RModele. In Enregistrement it limits the reset pass
    /// to critmods whose model belongs to this brand.
    /// </summary>
    private string _No_Marque = "";

    public IDispo(Utilitaire.IExtracteur IExtracteur, ParamsControl.IParamsValues UserParams, Common.OptionImp OptionImp, string No_Param_Referencier, string No_Marque)
        : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
    {
        _No_Marque = No_Marque;
        _RModele = new Utilitaire.RModele(this,No_Marque );
    }

    public override Common.TImp TypeImport
    {
        get { return Common.TImp.Disponibilite; }
    }

    /// <summary>
    /// Runs once per input line with its counter Cpt. It looks up the matching critmod/size rows,
    /// merges them into _DicLignes and reports an error when no row matched.
    /// </summary>
    protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
    {
        string cle = "";
        // _RModele.RetourWhere can rewrite gencod through ref before the query runs. The final
        // value is the one AddTaille and the not-found message receive.
        string gencod = Gencod(Ligne, true);

        LignDispo lignedispo = new LignDispo();
        string SQL = "";
        RepGestionSQL.SQLDirectReader sqlReader;

        // With model search on, sizes come from article rows that match the condition built by
        // _RModele. Otherwise they come from an exact code match, with single quotes doubled so
        // the value stays inside its SQL literal.
        if (_InfoImportation[Common.OptionImportion.RechercheModele].TBool == Common.TBool.True)
        {
            try
            {
                SQL = string.Format("SELECT distinct a.no_critmod, a.no_libtaille " +
                                    "FROM article AS a " +
                                    "LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) " +
                                    "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                                    "LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) " +
                                    "LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) " +
                                    "LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) " +
                                    "LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) " +
                            "LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) " +
                            "WHERE {0}", _RModele.RetourWhere(Source, Cpt, Ligne, ref gencod));
            }
            catch (Exception e)
            {
                // A failure while building the condition ends this line before any query is run.
                IExtracteur.Erreur(LoadResources.LoadPack.StringFormat("Erreur de recherche sur les tailles : {0}", e.Message));
                return;
            }
        }
        else
        {
            SQL = string.Format("SELECT cc.no_critmod, cc.no_libtaille " +
                            "FROM code AS c " +
                            "LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) " +
                            "LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) " +
                            "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                            "WHERE c.code = '{0}' AND {1}", gencod?.Replace("'", "''"),DalvaFen.ConditionCode.RetourWhereArticle("c"));
        }

        // Runs the query on the extractor's connection; the DatasTraitment handler below consumes
        // the rows.
        sqlReader = new RepGestionSQL.SQLDirectReader(_IExtracteur.SqlConnection, SQL);
        #region Delegates pour l'éxécution de la lecture
        sqlReader.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(delegate (RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            // Starts at null, so after Execute a null value means no row was read. Each row
            // overwrites it with its critmod and size.
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                // Lets a cancel request stop the loop between two rows.
                Reader.CancelCheck();
                string No_CritMod = SqlDataResult.DataReader.GetString(0);
                string No_LibTaille = SqlDataResult.DataReader.GetString(1);

                // Each row's critmod gets its own object; if the key already exists the stored
                // object is used instead.
                cle = string.Format("{0}", No_CritMod);

                if (!_DicLignes.ContainsKey(cle))
                {
                    lignedispo = new LignDispo();
                    lignedispo.No_CritMod = No_CritMod;
                    _DicLignes.Add(cle, lignedispo);
                }
                else
                    lignedispo = _DicLignes[cle];

                // Several codes of one model merge their sizes into the same LignDispo. A size
                // already present for that critmod is not replaced.
                AddTaille(Reader, lignedispo, gencod, No_LibTaille);
                Reader.ContextReturnData = new object[] { No_CritMod, No_LibTaille };
            }
        });
        #endregion
        try
        {
            sqlReader.Execute(Source);
        }
        catch (Exception e)
        {
            IExtracteur.Erreur(LoadResources.LoadPack.StringFormat("Erreur de recherche sur les tailles : {0}", e.Message));
        }
        // No row set the context, so the line matched no code or model. The message shows gencod
        // up to its first dash, so "ABC-12" is reported as "ABC".
        if (sqlReader.ContextReturnData == null)
        {
            string rmodele = gencod.Split('-')[0];
            MessageErr(LoadResources.LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", rmodele));
        }

    }

    /// <summary>
    /// Adds one size to a critmod entry, with every value read from the current line's import
    /// fields. A field that is not active keeps the default of structureTaille: -1 for dispo types,
    /// null for dates and 0 for the supplier stock.
    /// </summary>
    private void AddTaille(ProgressTraitment Source, LignDispo lignedispo, string gencod, string No_LibTaille)
    {
        if (!lignedispo.Tailles.ContainsKey(No_LibTaille))
        {
            structureTaille struct_taille = new structureTaille();

            struct_taille.No_LibTaille = No_LibTaille;
            Common.InfoChamp disponibilite = _InfoImportation[Common.ChampDImportation.TypeDispo];
            Common.InfoChamp stockfournisseur = _InfoImportation[Common.ChampDImportation.StockFounisseur];
            Common.InfoChamp datedispo = _InfoImportation[Common.ChampDImportation.DateDispo];

            // pour disponibilité pied de page
            Common.InfoChamp disponibilitepack = _InfoImportation[Common.ChampDImportation.TypeDispoPack];
            Common.InfoChamp datedispopack = _InfoImportation[Common.ChampDImportation.DateDispoPack];

            Common.InfoChamp dateMEP = _InfoImportation[Common.ChampDImportation.DateMEP];

            #region VracTaille
            // When the VracTaille field is inactive, the size counts as vrac.
            if (_InfoImportation[Common.ChampDImportation.VracTaille].Actif)
            {
                struct_taille.VracTaille = _InfoImportation[Common.ChampDImportation.VracTaille].ChampBool;
            }
            else
            {
                struct_taille.VracTaille = true;
            }
            #endregion
            #region TypeDispo

            if (disponibilite.Actif)
            {
                // The field's integer is cast straight to the dispo type enum.
                struct_taille.TypeDispo = (TypesDispoImport)disponibilite.ChampInt;
            }
            else
            {
                struct_taille.TypeDispo = (TypesDispoImport)(-1); //-1: valeur non renseignée
            }

            if (disponibilitepack.Actif)
            {
                struct_taille.TypeDispoPack = (TypesDispoImport)disponibilitepack.ChampInt;
            }
            else
            {
                struct_taille.TypeDispoPack = (TypesDispoImport)(-1); //-1: valeur non renseignée
            }
            #endregion
            #region Stock founisseur
            if (stockfournisseur.Actif)
            {
                struct_taille.StockFourn = stockfournisseur.ChampInt;
            }


            #endregion
            #region Date dispo
            if (datedispo.Actif)
            {
                // An empty date text leaves DateDispo null instead of being parsed.
                if (datedispo.Champ != "")
                {
                    struct_taille.DateDispo = DeFormatDate(datedispo.Champ, Common.OptionImportion.TypeDate);
                }
            }
            if (datedispopack.Actif)
            {
                if (datedispopack.Champ != "")
                {
                    struct_taille.DateDispoPack = DeFormatDate(datedispopack.Champ, Common.OptionImportion.TypeDate);
                }
            }
            if ((dateMEP.Actif)&&(datedispo.Champ != ""))
            {
                struct_taille.DateMEP = DeFormatDate(dateMEP.Champ, Common.OptionImportion.TypeDate);
            }
            #endregion


            lignedispo.Tailles.Add(No_LibTaille, struct_taille);
        }
        else if (_InfoImportation[Common.OptionImportion.CrontroleTaille].TBool == 0)
        {
            MessageErr(LoadResources.LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod));
        }
    }

    /// <summary>
    /// One critmod and its sizes, keyed by no_libtaille.
    /// </summary>
    private class LignDispo
    {
        public string No_CritMod = "";

        public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
    }

    /// <summary>
    /// Values for one size. A -1 dispo type or a null date means the field was not given, and these
    /// values are passed to AddDispo unchanged.
    /// </summary>
    private class structureTaille
    {
        public string No_LibTaille = "";

        public string Gencod = "";

        public TypesDispoImport TypeDispo = (TypesDispoImport)(-1);                                                 //-1: valeur non renseignée

        public TypesDispoImport TypeDispoPack = (TypesDispoImport)(-1);                                                 //-1: valeur non renseignée
        public bool VracTaille = true;

        public int StockFourn;

        public DateTime? DateDispo;                                                                         //null:valeur non renseignée
 
        public DateTime? DateDispoPack;                                                                     //null:valeur non renseignée

        public DateTime? DateMEP;  
    }

    #region Init-Fin

    /// <summary>
    /// Resets the progress steps and starts an empty _DicLignes. It must run before the first
    /// Import call.
    /// </summary>
    protected override void Init(ProgressTraitment Source)
    {
        Source.Stats.ClearSteps();
        Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des disponibilités"), LoadResources.LoadPack.Translate("Traitement du fichier"), false));
        Source.Stats.Invalidate();


        _IExtracteur.Message(LoadResources.LoadPack.Translate("Traitement des disponibilités"));

        _DicLignes = new Dictionary<string, LignDispo>();
    }

    protected override void Fin(ProgressTraitment Source)
    {
        // Any counted error cancels the write. Outside graphical mode, Enregistrement is not
        // called from here.
        if (CptError != 0) { _ToBeContinue = false; return; }
        if (_IExtracteur.Graphique) { Enregistrement(Source); }
    }

    /// <summary>
    /// Writes every critmod that received at least one size and records its number. It then resets
    /// availability for the brand's other critmods and notifies the replicator.
    /// </summary>
    public override void Enregistrement(ProgressTraitment Source)
    {
        Source.Stats.ClearSteps();
        Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des disponibilités"), LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
        Source.Stats.ChangeToStep(0, _DicLignes.Values.Count);
        Source.Stats.Invalidate();

        ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite mDispo = null;

        List<string> critmodtraiter = new List<string>();
        RepGestionBase.ContexteMetier context = _IExtracteur.CreateContexteMetier(Source);
        foreach (LignDispo lignedispo in _DicLignes.Values)
        {
            Source.Stats.CurrentNbMade++;
            if (lignedispo.Tailles.Count > 0)
            {
                // Loads the current availability of the critmod, adds each size and saves it.
                // No_LibTaille goes through Convert.ToInt64, so it must hold a numeric value.
                mDispo = ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.LoadFromCritmod(context, lignedispo.No_CritMod, false);
                critmodtraiter.Add(lignedispo.No_CritMod);
                foreach (structureTaille lignetaille in lignedispo.Tailles.Values)
                {
                    
                    mDispo.AddDispo(Convert.ToInt64(lignetaille.No_LibTaille), lignetaille.TypeDispo, lignetaille.DateDispo, lignetaille.StockFourn, lignetaille.TypeDispoPack, lignetaille.DateDispoPack, lignetaille.DateMEP,lignetaille.VracTaille);
                }
                mDispo.Sauvegarde(context, true);
            }
        }
        #region Tailles en dispo
        // Finds critmods of this brand that still have dispo > 0 but were not in the file. Each
        // one then has its vrac and pack dispo types set to 0 and is saved.
        string SQL = $@"SELECT distinct no_critmod 
                                            FROM dispotaille 
                                            LEFT JOIN critmod USING(no_critmod) 
                                            LEFT JOIN modele USING(no_modele)
                                            WHERE dispo > 0 and no_critmod NOT IN({DalvaFen.StringSQL.GenerationIN(critmodtraiter)}) AND no_marque = '{_No_Marque?.Replace("'", "''")}'";
        // The list is reused for the query result after its contents were turned into the IN
        // clause above.
        critmodtraiter.Clear();
        context.SQLReader(SQL, delegate (RepGestionSQL.SQLReaderResult data)
        {
            critmodtraiter.Add(data.DataReader.GetString(0));
        });
        foreach (string No_critmod in critmodtraiter)
        {
            mDispo = ralrifen_GestionStock.Metier.Mouvement.MetierDisponibilite.LoadFromCritmod(context, No_critmod, false);
            mDispo.SetDisponibiliteTypeDispoVracAll(0);
            mDispo.SetDisponibiliteTypeDispoPackAll(0);
            mDispo.Sauvegarde(context, true);
        }
        #endregion
        // Sends the control file to the replicator after all saves are done.
        _IExtracteur.SendToReplicateur(Source, AddControlFile());
    }
    #endregion


}
