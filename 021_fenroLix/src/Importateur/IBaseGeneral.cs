namespace fenroLix.Importateur
{
  using Common;
  using LoadResources;
  using logger;
  using ralrifen_GestionStock.Metier.Import;
  using DalvaFen;
  using DalvaFen.Constantes;
  using RepGestionBase;
  using RepGestionBase.Replication;
  using System;
  using System.Collections.Generic;
  using TemplateObjet.ParamsControl;
  using fenroLix.Utilitaire;

  /// <summary>
  /// Base généralisée des importations de tables de référence
  /// </summary>
  public abstract class IBaseGeneral : Extracteur
  {
    /// <summary>
    /// Lines kept for saving, keyed "supplier-polaris". For example, "F12-ABC".
    /// </summary>
    protected Dictionary<string, _ImportBase> _DicBase = new Dictionary<string, _ImportBase>();

    /// <summary>
    /// Supplier codes already kept, so that each supplier code is mapped only once per import.
    /// </summary>
    protected Dictionary<string, bool> _DicBase2 = new Dictionary<string, bool>();
    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="IExtracteur">Extrateur d'information</param>
    /// <param name="UserParams">Paramètres de l'utilisateur</param>
    /// <param name="OptionImp">Options d'importation</param>
    public IBaseGeneral(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
      : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
    {
    }

    /// <summary>
    /// Nom de la table
    /// </summary>
    public abstract string Table
      { get; }

    /// <summary>
    /// Champ du nom délié
    /// </summary>
    public abstract string Nom
      { get; }

    /// <summary>
    /// Champ du nom principal de la table
    /// </summary>
    public abstract string Code
      { get; }

    /// <summary>
    /// Type de referencement
    /// </summary>
    public abstract MetierRefMapping.TypeRefMapping TypeRefMapping
      { get; }

    #region Base généralisé

    /// <summary>
    /// Import suplémentaire
    /// </summary>
    protected virtual _DonneeSup ImportSuite(ContexteMetier ContexteMetier, int Cpt, string Ligne)
    {
      // Default of no extra data. Subclasses that read DonneeSup must handle null if they keep
      // this.
      return null;
    }

    /// <summary>
    /// Génère les fields pour l'update
    /// </summary>
    /// <param name="ImportBase">Informations sur la base</param>
    /// <param name="Fields">Champs</param>
    protected virtual void GenerationField(_ImportBase ImportBase, Fields Fields)
    {
    }

    /// <summary>
    /// Génère les fields pour le insert supplémentaire
    /// </summary>
    /// <param name="ImportBase">Informations sur la base</param>
    /// <param name="Fields">Champs</param>
    protected virtual void GenerationFieldInsert(_ImportBase ImportBase, Fields Fields)
    {
    }

    /// <summary>
    /// Ajoute les instructions d'insertion supplémentaires
    /// </summary>
    /// <param name="ImportBase">Informations sur la base</param>
    /// <param name="Instruction">Instruction principal</param>
    protected virtual void AddInsert(_ImportBase ImportBase, Instruction Instruction)
    {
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

      ImportBase.Code_Fournisseur = ExtractChampString(ContexteMetier, ChampDImportation.Code_Fournisseur, true);

      InfoChamp Info = this._InfoImportation[ChampDImportation.Code_Polaris];
      // The Polaris code is mandatory in the generic flow because it is the value matched in the
      // table.
      if (Info.Actif == true) { ImportBase.Code_Polaris = Info.Champ; }
      else { throw new FENBEZO_Exception(0x1000067, LoadPack.Translate("Code Polaris")); }

      // On rajoute ImportBase dans la liste des données importé
      string Cle = string.Format("{0}-{1}", ImportBase.Code_Fournisseur, ImportBase.Code_Polaris);
      // The first line wins. Extra data is read only for kept lines, so errors in duplicate lines
      // are never seen.
      if (this._DicBase.ContainsKey(Cle) == false && this._DicBase2.ContainsKey(ImportBase.Code_Fournisseur) == false)
      {
        this._DicBase2.Add(ImportBase.Code_Fournisseur, true);
        this._DicBase.Add(Cle, ImportBase);

        // Record suplémentaire
        ImportBase.DonneeSup = ImportSuite(ContexteMetier, Cpt, Ligne);
      }

    }

    /// <summary>
    /// Initialisation de l'import, lancé une seule fois
    /// </summary>
    /// <param name="ContexteMetier">Contexte métier</param>
    protected override void Init(ContexteMetier ContexteMetier)
    {
      base.Init(ContexteMetier);

      // Both dictionaries are cleared so that a second run on the same instance does not drop
      // codes seen in the first.
      this._DicBase.Clear();
      this._DicBase2.Clear();
    }

    /// <summary>
    /// Enregistrement des données dans la base
    /// </summary>
    /// <param name="ContexteMetier">Contexte métier</param>
    protected override void Enregistrement(ContexteMetier ContexteMetier)
    {
      // Initialisation du progress
      ProgressInit(ContexteMetier, this._DicBase.Count, true);

      // Enregistrement en une seule fois
      foreach (_ImportBase ImportBase in this._DicBase.Values)
      {
        // The code is trimmed to the column length before the lookup, so it matches the value that
        // was actually stored.
        ImportBase.Code_Polaris = ContexteMetier.ALaBonneTaille(ImportBase.Code_Polaris, this.Table, this.Nom);

        // Vérifie si le code existe déjà
        string zCmd = String.Format("SELECT no_{0} FROM {0} WHERE {1} = '{2}'", this.Table, this.Nom, ImportBase.Code_Polaris.Replace("'", "''"));

        // Mets à jour d'abord le code
        long? zNo = (long?)ContexteMetier.SQLReader(zCmd);

        Fields _Fields = new Fields();
        // The update fields are built first. On insert, they are extended with the insert-only
        // defaults and the matched column.
        this.GenerationField(ImportBase, _Fields);

        // Numéro de cat n'existe pas
        if (zNo == null)
        {
          this.GenerationFieldInsert(ImportBase, _Fields);
          _Fields.Add(new Field(this.Nom, ImportBase.Code_Polaris));

          // Instruction principal
          Instruction Instruction = new InsInsertMagic(this.Table, _Fields);

          // Ajout des instructions supplémentaires
          this.AddInsert(ImportBase, Instruction);

          // Envoi du catégorie
          this.IExtracteur.Message(LoadPack.StringFormat("Création de : {0}", ImportBase.Code_Polaris));
          NoReturns NR = ContexteMetier.SendToReplicateur(Instruction, RepPriorities.HighPriorityEcriture, JobTypes.WithReplyJob);
          // The new row number comes back from the replicator reply, which is why WithReplyJob is
          // used.
          zNo = Convert.ToInt64(NR.ReturnNo_Interne(this.Table));
        }
        else
        {
          // On update le champ que si il y a quelque chose à updater
          if (_Fields.Count > 0)
          {
            // The matched column is re-sent only as part of a real update. It is never sent on its
            // own.
            _Fields.Add(new Field(this.Nom, ImportBase.Code_Polaris));

            // Instruction principal
            Instruction Instruction = new InsUpdateMagic(this.Table, _Fields.ToArray(), zNo);
            ContexteMetier.SendToReplicateur(Instruction, RepPriorities.HighPriorityEcriture, JobTypes.WithReplyJob);
          }
        }

        // On mappe le code
        this.MappageAuto(ContexteMetier, ImportBase, (long)zNo);

        // Progress advances once per kept line, matching the count given to ProgressInit.
        ContexteMetier.IncProgress(1);
      }

      // Sent after every row and mapping so that it runs behind them in the replication queue.
      ContexteMetier.SendToReplicateur(AddControlFile(), RepPriorities.HighPriorityEcriture, JobTypes.WithReplyJob);
    }

    protected virtual void MappageAuto(ContexteMetier ContexteMetier, _ImportBase ImportBase, long No_Table)
    {
      // The mapping is loaded by type, referencer and supplier code. NoLien is always overwritten
      // with the record found or created.
      MetierRefMapping RefMapping = MetierRefMapping.LoadMetier(ContexteMetier, this.TypeRefMapping, this.NoMappageReferencier, ImportBase.Code_Fournisseur);
      RefMapping.NoLien = No_Table;
      RefMapping.Sauvegarde(ContexteMetier, false);
    }
    #endregion

    #region Infos supplémentaires

    /// <summary>
    /// Informations de la base supplémentaires
    /// </summary>
    protected class _ImportBase
    {
      /// <summary>
      /// Informations supplémentaires, quelconque
      /// </summary>
      public _DonneeSup DonneeSup;

      public string Code_Fournisseur = "";

      public string Code_Polaris = "";
    }

    /// <summary>
    /// Informations supplémentaires, quelconque
    /// </summary>
    protected class _DonneeSup
    { }

    #endregion
  }
}
