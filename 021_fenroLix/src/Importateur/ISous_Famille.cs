namespace fenroLix.Importateur
{
  using LoadResources;
  using logger;
  using fenroLix.Common;
  using fenroLix.Utilitaire;
  using DalvaFen;
  using DalvaFen.Constantes;
  using RepGestionBase;
  using RepGestionBase.Replication;
  using System;
  using TemplateObjet.ParamsControl;

  /// <summary>
  /// Importation des sous-familles
  /// </summary>
  public class ISous_Famille : IBaseGeneral
  {
    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="IExtracteur">Extrateur d'information</param>
    /// <param name="UserParams">Paramètres de l'utilisateur</param>
    /// <param name="OptionImp">Options d'importation</param>
    public ISous_Famille(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
      : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
    {
      // The title is passed through the translation pack, so the French literal is the lookup key.
      this.TitreTraitement = LoadPack.Translate("Importation des sous-familles");
    }

    /// <summary>
    /// Type d'importation
    /// </summary>
    public override TImp TypeImport
    {
      get
      {
        return TImp.RFS;
      }
    }

    /// <summary>
    /// Type de referencement
    /// </summary>
    public override ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping TypeRefMapping
    {
      get
      {
        return ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Rfs;
      }
    }

    /// <summary>
    /// Nom de la table
    /// </summary>
    public override string Table
    {
      get
      {
        return "sous_famille";
      }
    }

    /// <summary>
    /// Champ du nom délié
    /// </summary>
    public override string Nom
    {
      get
      {
        return "code_rfs";
      }
    }

    /// <summary>
    /// Champ du nom principal de la table
    /// </summary>
    public override string Code
    {
      get
      {
        return "code_sous_famille";
      }
    }

    /// <summary>
    /// Import d'une ligne
    /// </summary>
    protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
    {
      //...................................
      //...On récupère toutes les variables

      // Chargement de la BDD
      _ImportBase ImportBase = new _ImportBase();

      // The supplier code is read as mandatory. It is the key that each sub-family gets mapped
      // under at the end of Enregistrement.
      ImportBase.Code_Fournisseur = ExtractChampString(ContexteMetier, ChampDImportation.Code_Fournisseur, true);

      // Record suplémentaire
      ImportBase.DonneeSup = ImportSuite(ContexteMetier, Cpt, Ligne);

      InfoRFS InfoRFS = (InfoRFS)ImportBase.DonneeSup;

      // The Polaris code may come from the file. If that column is inactive, the code is built
      // later in Enregistrement, which requires the CalculRFS option to be on.
      InfoChamp Info = this._InfoImportation[ChampDImportation.Code_Polaris];
      if (Info.Actif == true)
      {
        ImportBase.Code_Polaris = Info.Champ;
      }
      else
      {
        // The line is rejected when there is no Polaris column and no computation is enabled,
        // because the duplicate key below would have nothing to hold.
        if (this._InfoImportation[OptionImportion.CalculRFS].TBool != TBool.True)
          throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("Code Polaris"));
      }

      // On rajoute ImportBase dans la liste des données importé
      string Cle = string.Format("{0}-{1}", ImportBase.Code_Fournisseur, ImportBase.Code_Polaris);
      // The first line wins. A supplier code is also kept only once across the whole file, even if
      // a later line has a different Polaris code. ImportSuite has already run at this point, so
      // its mandatory-field checks throw even for duplicate lines.
      if (this._DicBase.ContainsKey(Cle) == false && this._DicBase2.ContainsKey(ImportBase.Code_Fournisseur) == false)
      {
        this._DicBase2.Add(ImportBase.Code_Fournisseur, true);
        this._DicBase.Add(Cle, ImportBase);
      }
    }

    /// <summary>
    /// Importe les données de la ligne courante
    /// </summary>
    /// <param name="ContexteMetier">Contexte métier</param>
    /// <param name="Cpt">Numéro de la ligne courante dans le fichier d'origine</param>
    /// <param name="Ligne">Ligne courante</param>
    /// <returns>Record supplémentaire</returns>
    protected override _DonneeSup ImportSuite(ContexteMetier ContexteMetier, int Cpt, string Ligne)
    {
      //...................................
      //...On récupère toutes les variables
      InfoRFS InfoRFS = new InfoRFS();

      //---Code rayon
      InfoChamp Info = this._InfoImportation[ChampDImportation.Code_Rayon];
      if (Info.Actif == true)
      {
        InfoRFS.Code_Rayon = Info.Champ;
      }
      else
        throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("Code Rayon"));
      // An empty code is refused here because Enregistrement indexes its first character without
      // checking.
      if (Info.Champ.Length == 0)
        throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("Code Rayon nulle"));
      //---Code de la famille
      Info = this._InfoImportation[ChampDImportation.Code_Famille];
      if (Info.Actif == true)
      {
        InfoRFS.Code_Famille = Info.Champ;
      }
      else
        throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("Code famille"));
      // Same rule as for the rayon: the first character is used later as the family code.
      if (Info.Champ.Length == 0)
        throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("Code famille nulle"));
      //---Code de la sous grille
      Info = this._InfoImportation[ChampDImportation.Code_Sous_Famille];
      if (Info.Actif == true)
      {
        InfoRFS.Code_SousFamille = Info.Champ;
      }
      else
        throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("Code sous-famille"));

      // Empty is refused because Enregistrement takes the first one or two characters.
      if (Info.Champ.Length == 0)
        throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("Code sous-famille nulle"));

      //---Libelle des parties
      Info = this._InfoImportation[ChampDImportation.LibelleRayon];
      // Inactive label columns leave the field empty. The empty label is still written over
      // existing records in Enregistrement.
      if (Info.Actif == true)
      {
        InfoRFS.LibelleRayon = Info.Champ;
      }
      Info = this._InfoImportation[ChampDImportation.LibelleFamille];
      if (Info.Actif == true)
      {
        InfoRFS.LibelleFamille = Info.Champ;
      }
      Info = this._InfoImportation[ChampDImportation.LibelleSousFamille];
      if (Info.Actif == true)
      {
        InfoRFS.LibelleSousFamille = Info.Champ;
      }

      return InfoRFS;
    }

    /// <summary>
    /// Enregistrement des données dans la base
    /// </summary>
    /// <param name="ContexteMetier">Contexte métier</param>
    protected override void Enregistrement(ContexteMetier ContexteMetier)
    {
      // Initialisation du progress
      ProgressInit(ContexteMetier, this._DicBase.Count, true);

      //Récupération du Numéro de parametre tailles par défaut
      string Res_ParamsGTaillesDefaut = this._UserParams.GetString("ParamsGTSousFamille");
      // All three defaults must be set before anything is saved. A non-numeric value makes
      // Convert.ToInt64 throw below, still before any write.
      if (Res_ParamsGTaillesDefaut == "")
        throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("La grille de tailles par défaut d'importation de sous-famille n'existe pas"));
      // Récupération du Numéro de parametre étiquette par défaut
      string Res_ParamsEtipDefaut = this._UserParams.GetString("ParamsEtipSousFamille");
      if (Res_ParamsEtipDefaut == "")
        throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("L'étiquette par défaut d'importation de sous-famille n'existe pas"));
      // Récupération du Numéro de parametre saison par défaut
      string Res_ParamsSaisonDefaut = this._UserParams.GetString("ParamsSaisonSousFamille");
      if (Res_ParamsSaisonDefaut == "")
        throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("La saison par défaut d'importation de sous-famille n'existe pas"));
      long NoGrilleDefaut = Convert.ToInt64(Res_ParamsGTaillesDefaut);
      long NoEtiquetteDefaut = Convert.ToInt64(Res_ParamsEtipDefaut);
      long NoSaisonDefaut = Convert.ToInt64(Res_ParamsSaisonDefaut);

      // Enregistrement en une seule fois
      foreach (_ImportBase ImportBase in this._DicBase.Values)
      {
        InfoRFS InfoRFS = (InfoRFS)ImportBase.DonneeSup;

        // Redimentionne les champs à la bonne taille
        InfoRFS.LibelleFamille = ContexteMetier.ALaBonneTaille(InfoRFS.LibelleFamille, "classification", "libelle");
        InfoRFS.LibelleRayon = ContexteMetier.ALaBonneTaille(InfoRFS.LibelleRayon, "classification", "libelle");
        InfoRFS.LibelleSousFamille = ContexteMetier.ALaBonneTaille(InfoRFS.LibelleSousFamille, "classification", "libelle");

        ralrifen_GestionStock.Metier.BaseSetup.MetierClassification Rayon;
        string code_polaris;
        ralrifen_GestionStock.Metier.BaseSetup.MetierClassification Famille;
        string Code_SousFamille;
        ralrifen_GestionStock.Metier.BaseSetup.MetierClassification SousFamille;
        string Code_Famille_Ref = null;

        // Recherche du rayon
        Rayon = ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.LoadClassification(ContexteMetier, InfoRFS.Code_Rayon[0].ToString(), null);
        // Rayons are keyed by the first character of the supplier code only. For example, "12" and
        // "15" both map to rayon "1".
        if (Rayon == null)
        {
          this.IExtracteur.Message(LoadPack.StringFormat("Création du rayon : {0}", InfoRFS.LibelleRayon));
          Rayon = ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.CreateClassification(ContexteMetier);
          Rayon.SetClassificationCode(InfoRFS.Code_Rayon[0].ToString());

        }
        // Modifie le libelle, si il existe le lien sera gardé
        Rayon.SetClassificationLibelle(InfoRFS.LibelleRayon);
        // The label is rewritten and saved even when the rayon already existed.
        Rayon.Sauvegarde(ContexteMetier, true);

        // With CalculRFS on, the Polaris code becomes rayon char + family char + the first two
        // sub-family chars. For example, rayon "1", family "a", sub-family "045" gives "1a04".
        if (this._InfoImportation[OptionImportion.CalculRFS].TBool == TBool.True)
        {
          // Transforme la première lettre du nom du fabriquant en chiffre
          if (this._InfoImportation[OptionImportion.ConvertFamille].TBool == TBool.True)
          {
            code_polaris = "";

            string Code_Famille = "";
            bool zExist = false;
            // on test si le nombre après conversion, est supérieur à 9 
            try
            {
              // A numeric family code from 0 to 9 is used directly as its digit, so "07" becomes
              // "7". Larger or non-numeric codes need a letter, which is looked up or allocated
              // below.
              int zCode = Convert.ToInt32(InfoRFS.Code_Famille);
              if (zCode > 9)
                zExist = true;
              else
                Code_Famille = zCode.ToString();
            }
            catch
            {
              zExist = true;
            }
            if (zExist == true)
            {
              // Pour faire la gruge avec le code
              code_polaris = string.Format("SELECT f.code_famille FROM famille AS f LEFT JOIN ref_famille AS rf ON(rf.no_famille = f.no_famille) WHERE rf.code_famille = '{0}'", InfoRFS.Code_Famille.Replace("'", "''"));
              // Regarde si elle existe déjà le referencement
              Code_Famille = (string)ContexteMetier.SQLReader(code_polaris);
              // The family has no mapped letter yet, so the next letter after the highest family
              // code in this rayon is allocated. For example, a maximum of "c" gives "d". No
              // family, "%nil%", or a digit starts at "a".
              if (Code_Famille == "")
              {
                // Regarde si une RFS n'existe pas déjà pour une nouvelle lettre incrémentée
                code_polaris = string.Format("SELECT MAX(f.code_famille) FROM famille AS f LEFT JOIN rayon AS r ON(r.no_rayon = f.no_rayon) WHERE r.no_rayon = '{0}'", Rayon.GetClassificationNoClassification());
                string Nom_Fabriquant = (string)ContexteMetier.SQLReader(code_polaris);
                if (Nom_Fabriquant == "" || Nom_Fabriquant == "%nil%" || (Nom_Fabriquant[0] >= '0' && Nom_Fabriquant[0] <= '9'))
                  Code_Famille = "a";
                else
                {
                  // Only the exact string "z" stops allocation. A longer code starting with 'z'
                  // would step past the alphabet.
                  if (Nom_Fabriquant == "z")
                    throw new FENBEZO_Exception(0x1000067, LoadPack.StringFormat("Plus de code de disponible dans le rayon {0}", InfoRFS.Code_Rayon[0]));
                  // Only the first character of the current maximum is incremented.
                  Code_Famille = ((char)(Nom_Fabriquant[0] + 1)).ToString();
                }

                // On stocke le nom
                Code_Famille_Ref = InfoRFS.Code_Famille;
              }
            }
            // From here on, the rest of the loop uses the translated code, and only its first
            // character.
            InfoRFS.Code_Famille = Code_Famille;
          }

          //Création Code_Polaris
          ImportBase.Code_Polaris = InfoRFS.Code_Rayon[0].ToString() + InfoRFS.Code_Famille[0].ToString() + InfoRFS.Code_SousFamille.Substring(0, Math.Min(2, InfoRFS.Code_SousFamille.Length));
        }
        else
        {
          // RFS
          ImportBase.Code_Polaris = ContexteMetier.ALaBonneTaille(ImportBase.Code_Polaris, this.Table, this.Nom);
        }

        // Recherche de la famille
        Famille = ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.LoadClassification(ContexteMetier, InfoRFS.Code_Famille[0].ToString(), Rayon.GetClassificationNoClassification());
        // The family is searched within this rayon, so the same letter can exist under different
        // rayons.
        if (Famille == null)
        {
          this.IExtracteur.Message(LoadPack.StringFormat("Création de la famille : {0}", InfoRFS.LibelleFamille));
          Famille = ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.CreateClassification(ContexteMetier, Rayon.GetClassificationNoClassification());
          Famille.SetClassificationCode(InfoRFS.Code_Famille[0].ToString());
        }
        // Modifie le libelle, si il existe le lien sera gardé
        Famille.SetClassificationLibelle(InfoRFS.LibelleFamille);
        Famille.Sauvegarde(ContexteMetier, true);
        if (Code_Famille_Ref != null)
          ContexteMetier.SendToReplicateur(new InstructionInsert("ref_famille", new Field("no_famille", Famille.GetClassificationNoClassification()), new Field("code_famille", Code_Famille_Ref), new Field("no_param_referencier", NoMappageReferencier)), RepPriorities.HighPriorityEcriture, JobTypes.WithReplyJob);

        // Recherche de la sous-famille
        Code_SousFamille = InfoRFS.Code_SousFamille.Substring(0, Math.Min(2, InfoRFS.Code_SousFamille.Length));
        // The sub-family is keyed by at most its first two characters under this family, so "045"
        // and "046" share the same record.
        SousFamille = ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.LoadClassification(ContexteMetier, Code_SousFamille.ToString(), Famille.GetClassificationNoClassification());
        if (SousFamille == null)
        {
          this.IExtracteur.Message(LoadPack.StringFormat("Création de la sous-famille : {0}", InfoRFS.LibelleSousFamille));
          SousFamille = ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.CreateClassification(ContexteMetier, Famille.GetClassificationNoClassification());
          SousFamille.SetClassificationCode(Code_SousFamille);
        }
        // Modifie le libelle, si il existe le lien sera gardé
        SousFamille.SetClassificationLibelle(InfoRFS.LibelleSousFamille);
        // The default grid, season, label and tax group are applied on every run. Any values
        // already set on an existing sub-family are overwritten.
        SousFamille.SetClassificationNoGrilleTaille(Convert.ToInt64(NoGrilleDefaut));
        SousFamille.SetClassificationNoSaison(Convert.ToInt64(NoSaisonDefaut));
        SousFamille.SetClassificationNoEtiquette(Convert.ToInt64(NoEtiquetteDefaut));
        SousFamille.SetClassificationNoGroupeTaxe(Convert.ToInt64(this._UserParams.LocalComportement.TaxeDefault));
        SousFamille.Sauvegarde(ContexteMetier, true);

        // The supplier code is mapped to the sub-family, not to the rayon or family.
        this.MappageAuto(ContexteMetier, ImportBase, (long)SousFamille.GetClassificationNoClassification());
      }

      // envoie d'un message vide pour être lancer après le referencement-rfs
      ContexteMetier.SendToReplicateur(AddControlFile(), RepPriorities.HighPriorityEcriture, JobTypes.WithReplyJob);
    }

    /// <summary>
    /// Codes and labels for the three levels read from one line. The defaults of "" keep inactive
    /// labels non-null.
    /// </summary>
    protected class InfoRFS : _DonneeSup
    {
      /// <summary>
      /// Code rayon
      /// </summary>
      public string Code_Rayon = "";

      /// <summary>
      /// Libelle du rayon
      /// </summary>
      public string LibelleRayon = "";

      /// <summary>
      /// Code famille
      /// </summary>
      public string Code_Famille = "";

      /// <summary>
      /// Libelle de la famille
      /// </summary>
      public string LibelleFamille = "";

      /// <summary>
      /// Code sousfamille
      /// </summary>
      public string Code_SousFamille = "";

      /// <summary>
      /// Libelle de la sousfamille
      /// </summary>
      public string LibelleSousFamille = "";
    }
  }
}
