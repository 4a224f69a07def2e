/*
 * Imports sale or promotion price plans per store and article. Init creates the _DicLignes
 * dictionary, which Import fills line by line. For each store, Import builds a query that finds
 * articles either by model criteria or by barcode. It takes dates, flags and code from the file or
 * from the constructor defaults, and groups the result rows by store, critmod, flags and code.
 * AddTaille attaches one price entry per article to a group. Fin stops on counted errors.
 * Enregistrement merges the groups into MetierSolde plans keyed by flags, code and dates, adds
 * stores, critmods and article prices, saves each plan, and then sends one control file to the
 * replicator.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Text;


using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;

using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;

using DalvaFen;
using DalvaFen.Constantes;


using RepMetier;

using ralrifen_GestionStock.Metier.Exceptions;
using ralrifen_GestionStock.Metier.BaseSetup;
using ralrifen_GestionStock.Metier.Mouvement;
using mellaNia.Common;
using mellaNia.Utilitaire;

using mellaNia.GUIList;


#endregion

namespace mellaNia.Importateur
{
  public class ISolde :
    mellaNia.Utilitaire.Extracteur
  {

    /// <summary>
    /// Brand number given to the constructor; _RModele is built from the same value.
    /// </summary>
    private string _No_Marque = string.Empty;
    /// <summary>
    /// Plan flags and code used for every line whose matching file field is inactive.
    /// </summary>
    public bool _TypeMagasin = true;
    /// <summary>
    /// Stores a line applies to. When the Magasin field is active, each line replaces it with a
    /// one-element list holding that line's store number.
    /// </summary>
    private List<string> _ListMagasin;

    public bool _Promo;
    public bool _TypeInternet;
    public string _Code_Promo =string.Empty;


    /// <summary>
    /// Plan dates used when the file gives no start or end date.
    /// </summary>
    private DateTime _DateDebut;
    private DateTime _DateFin;


    /// <summary>
    /// Groups keyed by the string built in Import from store, critmod, flags and code. The
    /// dictionary is created in Init, so Import depends on Init having run first.
    /// </summary>
    private Dictionary<string, LigneSolde> _DicLignes;
    /// <summary>
    /// Builds the WHERE clause for the model search. It is created once, with the brand number.
    /// </summary>
    private RModele _RModele;




    #region LigneSolde

    /// <summary>
    /// Articles of one store and one critmod that share the plan flags and code, with their prices
    /// in Tailles.
    /// </summary>
    private class LigneSolde
    {
      public string No_CritMod = string.Empty;
      public string No_Magasin = string.Empty;

      /// <summary>
      /// Stays at the creation moment unless the file or the constructor dates replace it.
      /// </summary>
      public DateTime DateDebut = DateTime.Now;
      public DateTime DateFin = DateTime.Now;
      public bool Promo;
      public bool TypeMagasin = true;
      public bool TypeInternet;
      public string Code_Promo = string.Empty;

      /// <summary>
      /// Keyed by no_article. AddTaille keeps the first entry for each article.
      /// </summary>
      public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
      public string Magasin = string.Empty;
    }

    /// <summary>
    /// Prices of one article. PVS comes from the PVS field, and P from the P field divided by 100.
    /// The file fields hold the value before any currency conversion.
    /// </summary>
    private class structureTaille
    {
      public string No_Article = string.Empty;
      public string No_LibTaille = string.Empty;
      public decimal PVS;
      public decimal PVSfile;
      public decimal P;
      public decimal Pfile;

      public string Gencod = string.Empty;
    }

    #endregion



    /// <summary>
    /// Stores the plan defaults. ForcerMonnaies and No_Monnaies are passed to the base constructor.
    /// </summary>
    public ISolde(
      IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp,
      string No_Param_Referencier,
      string No_Marque, List<string> ListMagasin,
      DateTime DateDebut, DateTime DateFin,
      bool ForcerMonnaies, string No_Monnaies,
      bool Promo, bool TypeMagasin, bool TypeInternet, string Code_Promo):
      base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, string.Empty, ForcerMonnaies, No_Monnaies)
    {
      this._ListMagasin = ListMagasin;
      this._No_Marque = No_Marque;

      this._DateDebut = DateDebut;
      this._DateFin = DateFin;

      this._RModele = new RModele(this, No_Marque);


      this._Promo = Promo;
      this._TypeInternet = TypeInternet;
      this._TypeMagasin = TypeMagasin;
      this._Code_Promo = Code_Promo;

    }

    #region interface

    public override TImp TypeImport
    {
      get { return TImp.Solde; }
    }

    protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
    {
      ContexteMetier LocalMetierContexte = this._IExtracteur.CreateContexteMetier(Source);

      // Passed by reference to _CalculNo, then overwritten for each result row as the grouping
      // key.
      string _Cle = string.Empty;

      // The model search below receives this barcode by reference and may change it before it
      // appears in the error message.
      string _gencod = Gencod(Ligne, true);

      InfoTable _infotableMagasin = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
      InfoTable _infoCollection = _IExtracteur.InfoTables.ReturnObject("ref_collection");

      DescriptionChamp _DcChamp_code_magasin = _infotableMagasin.Champs.ReturnObject("code_magasin");
      
      
      DescriptionChamp _DcChamp_Code_Collection = _infoCollection.Champs.ReturnObject("code_collection");

      InfoChamp curChp = this._InfoImportation[ChampDImportation.Magasin];

      if (curChp.Actif)
      {
        _ListMagasin = new List<string>();

        string _NoMag = string.Empty;

        string _Champs = curChp.Champ;

        // With MagasinPolaris off, the code goes through _CalculNo against ref_magasin. An empty
        // or "%nil%" result drops the line after the pending instructions are sent to the
        // replicator and cleared.
        if (_InfoImportation[OptionImportion.MagasinPolaris].TBool == TBool.False)
        {
          _NoMag = this._CalculNo(Source, this.ALaBonneTaille(curChp.Champ, _DcChamp_code_magasin),
            this._ErrMagasin, this._RMagasin, ref this._OpenMagasin, ref _Champs, "ref_magasin", "code_magasin", LoadResources.LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref _Cle);

          if (_NoMag == string.Empty || _NoMag == "%nil%")
          {
            this._IExtracteur.SendToReplicateur(Source, this._Instructions);
            this._Instructions.Clear();
            return;
          }
          _ListMagasin.Add(_NoMag);
        }
        else
        {
          // With MagasinPolaris on, NoMagasin resolves the code. An empty result drops the line
          // without any message.
          _NoMag = this.NoMagasin(Source, this.ALaBonneTaille(curChp.Champ, _DcChamp_code_magasin));

          if (_NoMag == string.Empty)
          {
            return;
          }

          _ListMagasin.Add(_NoMag);
        }
      }


      // Each store of the list gets its own query and LigneSolde, so a line applied to three
      // stores is queried three times.
      foreach (string _no_magasin in this._ListMagasin)
      {

        LigneSolde curLs = new LigneSolde();
        curLs.No_Magasin = _no_magasin;


        string _Sql = string.Empty;



        // RechercheModele switches from a barcode lookup to the model criteria WHERE built by
        // _RModele. Both queries return critmod, libtaille, article and pm in that column order,
        // which the reader below relies on.
        if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
        {
          _Sql =
            string.Format(@"
SELECT a.no_critmod, a.no_libtaille, a.no_article, cm.pm 
FROM article AS a
LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod)
LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele)
LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille)
LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1)
LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2)
LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3)
LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4)
WHERE a.no_magasin = '{0}' AND {1}", curLs.No_Magasin.Replace("'", "''"), this._RModele.RetourWhere(Source, Cpt, Ligne, ref _gencod, false));
        }
        else
        {
          // The LEFT JOIN on article keeps critcode rows that have no article in this store. They
          // come back with a NULL no_article.
          _Sql =
            string.Format(@"
SELECT cc.no_critmod, cc.no_libtaille, a.no_article, cm.pm 
FROM code AS c
LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code)
LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}')
LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod)
LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele)
WHERE c.code = '{1}' AND {2}", curLs.No_Magasin.Replace("'", "''"), _gencod.Replace("'", "''"), ConditionCode.RetourWhereArticle("c"));
        }

        // Dates are parsed with the TypeDate option. On a parse error, only a message is logged:
        // the date stays at its creation default and the line is not rejected.
        curChp = this._InfoImportation[ChampDImportation.DateDebutSolde];
        if (curChp.Actif)
        {
          try
          {
            curLs.DateDebut = this.DeFormatDate(curChp.Champ, OptionImportion.TypeDate);
          }
          catch
          {
            this.MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de date ({0})", curChp.Champ));
          }
        }
        else
        {
          curLs.DateDebut = this._DateDebut;
        }

        curChp = this._InfoImportation[ChampDImportation.DateFinSolde];
        if (curChp.Actif)
        {
          try
          {
            curLs.DateFin = this.DeFormatDate(curChp.Champ, OptionImportion.TypeDate);
          }
          catch
          {
            this.MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de date ({0})", curChp.Champ));
          }
        }
        else
        {
          curLs.DateFin = this._DateFin;
        }

        // For the flags, a failed cast of ChampBool logs a message and leaves the LigneSolde
        // default: Promo false, TypeMagasin true, TypeInternet false.
        curChp = this._InfoImportation[ChampDImportation.Promo];
        if (curChp.Actif)
        {
          try
          {
            curLs.Promo = (bool)curChp.ChampBool;
          }
          catch
          {
            this.MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de boolean ({0})", curChp.Champ));
          }
        }
        else
        {
          curLs.Promo = this._Promo;
        }

        curChp = this._InfoImportation[ChampDImportation.SoldeEnMagasin];
        if (curChp.Actif)
        {
          try
          {
            curLs.TypeMagasin = (bool)curChp.ChampBool;
          }
          catch
          {
            this.MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de boolean ({0})", curChp.Champ));
          }
        }
        else
        {
          curLs.TypeMagasin = this._TypeMagasin;
        }

        curChp = this._InfoImportation[ChampDImportation.SoldeInternet];
        if (curChp.Actif)
        {
          try
          {
            curLs.TypeInternet = (bool)curChp.ChampBool;
          }
          catch
          {
            this.MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de boolean ({0})", curChp.Champ));

          }
        }
        else
        {
          curLs.TypeInternet = this._TypeInternet;
        }



        curChp = this._InfoImportation[ChampDImportation.CodePromo];

        if (curChp.Actif)
        {
          // The code is taken as read. Trimming to the column size happens in Enregistrement.
          curLs.Code_Promo = curChp.Champ;
        }
        else
        {
          curLs.Code_Promo = this._Code_Promo;
        }




        // Runs on the extractor's SQL connection. The handler below receives the whole result set.
        SQLDirectReader _Reader = new SQLDirectReader(
          this._IExtracteur.SqlConnection,
          _Sql);

        _Reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
          // Reset first, so that after Execute a null value means no row came back for this store.
          Reader.ContextReturnData = null;
          while (SqlDataResult.DataReader.Read())
          {
            Reader.CancelCheck();

            string no_critmod = SqlDataResult.DataReader.GetString(0);

            string no_libtaille = SqlDataResult.DataReader.GetString(1);

            bool isPm = SqlDataResult.DataReader.GetBoolean(3);

            // A NULL article stays empty. AddTaille then ignores the row, but the group in
            // _DicLignes is still created for it.
            string no_article = string.Empty;
            if (!SqlDataResult.DataReader.IsDBNull(2))
            {
              no_article = SqlDataResult.DataReader.GetString(2);
            }

            // curLs holds the values read for this file line. The key includes the row's critmod,
            // so every critmod gets its own entry.
            _Cle = string.Format("'{0}-{1}-{2}-{3}-{4}-{5}", curLs.No_Magasin, no_critmod, curLs.Promo, curLs.TypeInternet, curLs.TypeMagasin, curLs.Code_Promo);
              
            

            LigneSolde curRow;
            // An existing group is reused, and the dates of the line that created it are kept. For
            // example, two lines for the same store, critmod, flags and code with different end
            // dates keep the first end date.
            if (!this._DicLignes.ContainsKey(_Cle))
            {
              curRow = new LigneSolde();
              curRow.No_Magasin = curLs.No_Magasin;
              curRow.DateDebut = curLs.DateDebut;
              curRow.DateFin = curLs.DateFin;
              curRow.Promo = curLs.Promo;
              curRow.TypeMagasin = curLs.TypeMagasin;
              curRow.TypeInternet = curLs.TypeInternet;
              curRow.Code_Promo = curLs.Code_Promo;
              curRow.Magasin = curLs.Magasin;
              curRow.No_CritMod = no_critmod;
              this._DicLignes.Add(_Cle, curRow);
            }
            else
            {
              curRow = this._DicLignes[_Cle];
            }

            // The reader is passed as the progress source, and AddTaille creates its business
            // context from it.
            this.AddTaille(Reader, curRow, _gencod, no_article, no_libtaille);
            // Holds the last row read. Its only role here is to mark that the query returned
            // something.
            Reader.ContextReturnData = new object[] { no_critmod, no_libtaille, no_article };
          }
        };
        _Reader.Execute(Source);
        if (_Reader.ContextReturnData == null)
        {
          this.MessageErr(LoadResources.LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", _gencod.Split(new char[] { '-' })[0]));
          // Skips this store; stores later in the list are still processed.
          continue;
        }
      }
    }

    /// <summary>
    /// Adds one price entry for an article to a group. Rows without an article are ignored, and a
    /// second row for the same article keeps the first price.
    /// </summary>
    private void AddTaille(ProgressTraitment Source, LigneSolde lignesolde, string gencod, string No_Article, string No_LibTaille)
    {
      ContexteMetier LocalMetierContexte = IExtracteur.CreateContexteMetier(Source);

      if (No_Article == string.Empty)
      {
        return;
      }

      if (!lignesolde.Tailles.ContainsKey(No_Article))
      {
        structureTaille curst = new structureTaille();
        curst.No_Article = No_Article;
        curst.No_LibTaille = No_LibTaille;

        InfoChamp curChp = this._InfoImportation[ChampDImportation.PVS];
        InfoChamp curChp1 = this._InfoImportation[ChampDImportation.P];

        // PVS takes precedence over P. With neither field active the article gets no entry, so a
        // group can end up with no sizes and is skipped at write time.
        if (curChp.Actif)
        {
          curst.PVS = curChp.ChampNumeric;
          curst.PVSfile = curChp.ChampNumeric;
        }
        else
          if (curChp1.Actif)
          {
            // Cents to units: 1250 becomes 12.50.
            curst.P = curChp1.ChampNumeric / 100;
            curst.Pfile = curChp1.ChampNumeric / 100;
          }
          else
          {
            MessageErr(LoadResources.LoadPack.StringFormat("Il n'a pas de prix de vente soldé dans le magasin {0} pour le gencod({0})", gencod, lignesolde.No_Magasin));
            return;

          }

        // With TypeDePrix true, PVS is also divided by 100 (1999 becomes 19.99). P is not
        // affected.
        if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True && curChp.Actif)
        {
          curst.PVS = curst.PVS / 100;
          curst.PVSfile = curst.PVSfile / 100;
        }
        // With forced currencies, only PVS is converted using the store's currency and
        // _MetierMonnaiesParites. It is then rounded with the TypeArrondi rounding to
        // TailleDecimal decimals, while PVSfile keeps the file value.
        if (_ForcerMonnaies)
        {
          MetierMonnaiesParites _MetierMonnaie = RetourMonnaiesMagasin(LocalMetierContexte, lignesolde.No_Magasin);
          if (curChp.Actif)
          {
            Arrondi _Arrondi = ((Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee);
            curst.PVS = _Arrondi.Round(_MetierMonnaie.ToConvert(curst.PVS, this._MetierMonnaiesParites, _UserParams.LocalComportement.TailleDecimal), _UserParams.LocalComportement.TailleDecimal);
          }
        }


        lignesolde.Tailles.Add(No_Article, curst);
      }
      else
      {
        // A repeated article is reported as an error only when CrontroleTaille is false. Otherwise
        // it is passed over without a message.
        if (_InfoImportation[OptionImportion.CrontroleTaille].TBool == TBool.False)
        {
          MessageErr(LoadResources.LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod));
        }
      }
    }

    protected override void Init(ProgressTraitment Source)
    {

      Source.Stats.ClearSteps();
      Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des plans de solde ou de promotion"), LoadResources.LoadPack.Translate("Traitement du fichier"), false));
      Source.Stats.Invalidate();

      this._IExtracteur.Message(LoadResources.LoadPack.Translate("Traitement des plans de solde ou de promotion"));
      // A fresh dictionary for each run.
      this._DicLignes = new Dictionary<string, LigneSolde>();

    }

    protected override void Fin(ProgressTraitment Source)
    {
      // Any error counted during the line import stops the run before any plan is written.
      if (CptError != 0)
      {
        this._ToBeContinue = false;
        return;
      }

      if (this._IExtracteur.Graphique)
      {
        this.Enregistrement(Source);
      }

    }

    public override void Enregistrement(ProgressTraitment Source)
    {

      Source.Stats.ClearSteps();
      Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des soldes"), LoadResources.LoadPack.Translate("Ecriture dans la base"), true));

      // Progress counts groups, so skipped groups still advance it.
      Source.Stats.ChangeToStep(0, this._DicLignes.Values.Count);
      Source.Stats.Invalidate();

      

      // Whether this field is active decides if store numbers are resolved again below.
      InfoChamp curChp = this._InfoImportation[ChampDImportation.Magasin];


      // Plans met during this run, keyed by header key, so several groups add to the same
      // MetierSolde.
      Dictionary<string, MetierSolde> _DicPlanSolde = new Dictionary<string, MetierSolde>();


      InfoTable _infotableSoldeEntete = _IExtracteur.InfoTables.ReturnObject("soldeentete");
      DescriptionChamp _DcChamp_libelle_libelle = _infotableSoldeEntete.Champs.ReturnObject("libelle");
      DescriptionChamp _DcChamp_code = _infotableSoldeEntete.Champs.ReturnObject("code");


      ContexteMetier LocalMetierContexte = this._IExtracteur.CreateContexteMetier(Source);


      try
      {
        foreach (LigneSolde item in this._DicLignes.Values)
        {
          Source.Stats.CurrentNbMade++;


          if (item.Tailles.Count == 0)
          {
            continue;
          }

          // When _AModifier rejects the store number and the Magasin field is active, the store is
          // resolved again by its code. If it is still rejected, the method returns: the remaining
          // groups are not processed and no control file is sent.
          if (this._AModifier(item.No_Magasin) == false && curChp.Actif)
          {
            item.No_Magasin = this.NoMagasin(Source, item.Magasin.Replace("'", "''"));

            if (this._AModifier(item.No_Magasin) == false)
            {
              MessageErr(LoadResources.LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", item.Magasin.ToUpper()));
              return;
            }
          }

          // The store is not part of the key. Lines with the same dates, flags and code share one
          // plan.
          string _cle_entete = string.Format("'{0}-{1}-{2}-{3}-{4:o}-{5:o}", item.Promo, item.TypeInternet, item.TypeMagasin, item.Code_Promo, item.DateDebut, item.DateFin);
          MetierSolde _m_SoldeEntete = null;

          // The first group with a given key loads the plan stored with the same dates, flags and
          // trimmed code, or creates one. The header fields are then overwritten: markdown number
          // 1 and a label built from the import file name.
          if (_DicPlanSolde.ContainsKey(_cle_entete) == false)
          {
            _m_SoldeEntete = MetierSolde.LoadFromSoldeEntete(LocalMetierContexte, item.DateDebut, item.DateFin, item.Promo, item.TypeMagasin, item.TypeInternet, this.ALaBonneTaille(item.Code_Promo, _DcChamp_code));

            if (_m_SoldeEntete.IsCreation())
            {
              _m_SoldeEntete = MetierSolde.CreateSolde(LocalMetierContexte);
            }

            _m_SoldeEntete.SetEnteteSoldeDateDebut(item.DateDebut);
            _m_SoldeEntete.SetEnteteSoldeDateFin(item.DateFin);
            _m_SoldeEntete.SetSoldeEnteteNDemarque(1);
            _m_SoldeEntete.SetSoldeEntetePromotion(item.Promo);
            _m_SoldeEntete.SetSoldeEnteteInternet(item.TypeInternet);
            _m_SoldeEntete.SetSoldeEnteteMagasin(item.TypeMagasin);
            _m_SoldeEntete.SetSoldeEnteteCode(this.ALaBonneTaille(item.Code_Promo, _DcChamp_code));
            _m_SoldeEntete.SetSoldeEnteteLibelle(this.ALaBonneTaille(LoadResources.LoadPack.StringFormat("Importation du fichier {0}", new System.IO.FileInfo(this._FileName).Name), _DcChamp_libelle_libelle));

            this._IExtracteur.Message(LoadResources.LoadPack.StringFormat("Création du plan de solde : {0} ", _m_SoldeEntete.GetSoldeEnteteLibelle()));


            Arrondi _Arrondi = ((Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee);
            _m_SoldeEntete.SetSoldeEnteteTypeArrondi(_Arrondi);
            // Stores are cleared only when the plan is first met in this run, so stores added by
            // earlier groups with the same key are kept.
            _m_SoldeEntete.RemouveAllMagaisin();
            _DicPlanSolde.Add(_cle_entete, _m_SoldeEntete);
          }
          else
          {
            _m_SoldeEntete = _DicPlanSolde[_cle_entete];
          }

          // The store number must convert to Int64. On failure, an error is reported and the whole
          // group is skipped.
          try
          {
            _m_SoldeEntete.AddMagasin(Convert.ToInt64(item.No_Magasin));
            _m_SoldeEntete.SetMagasinCheck(Convert.ToInt64(item.No_Magasin), true);
          }
          catch
          {
            this._IExtracteur.Erreur(LoadResources.LoadPack.StringFormat("Erreur sur un magasin", new object[] { }));
            continue;
          }

          // The group's critmod is loaded into the plan before its article prices are set.
          _m_SoldeEntete.LoadCritMod(LocalMetierContexte, item.No_CritMod);

          InfoChamp PrixVente = this._InfoImportation[ChampDImportation.PVS];
          InfoChamp Prix = this._InfoImportation[ChampDImportation.P];


          // Same precedence as in AddTaille: PVS prices when the PVS field is active, otherwise P.
          // An article number that does not convert, or a setter that throws, skips only that
          // article.
          if (PrixVente.Actif)
          {
            foreach (structureTaille item2 in item.Tailles.Values)
            {
              try
              {
                _m_SoldeEntete.SetSoldePrixPVSX(Convert.ToInt64(item2.No_Article), 1, item2.PVS);
              }
              catch
              {
                continue;
              }
            }

          }
          else
            if (Prix.Actif)
            {
              foreach (structureTaille item2 in item.Tailles.Values)
              {
                try
                {
                  _m_SoldeEntete.SetSoldePrixPX(Convert.ToInt64(item2.No_Article), 1, item2.P);
                }
                catch
                {
                  continue;
                }
              }
            }




          // The plan is saved after each group, so a plan shared by several groups is saved
          // several times.
          _m_SoldeEntete.Sauvegarde(LocalMetierContexte, true);
        }
        // One control file for the whole run, sent at high priority as a GestionStock job.
        LocalMetierContexte.SendToReplicateur(this.AddControlFile(), RepPriorities.High, JobTypes.GestionStock);

      }
      catch (Exception _e)
      {
        // Any exception is rethrown wrapped, with the message "RollBack" and the original as inner
        // exception.
        throw new Exception("RollBack", _e);
      }

    }



    #endregion


  }
}
