namespace fenroLix.Importateur
{
  using LoadResources;
  using fenroLix.Common;
  using fenroLix.Utilitaire;
  using RepGestionBase;
  using RepGestionBase.Replication;
  using System;
  using TemplateObjet.ParamsControl;

  /// <summary>
  /// Importation des magasins
  /// </summary>
  public class IMagasin : IBaseGeneral
  {
    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="IExtracteur">Extrateur d'information</param>
    /// <param name="UserParams">Paramètres de l'utilisateur</param>
    /// <param name="OptionImp">Options d'importation</param>
    public IMagasin(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
      : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
    {
      // The title is translated through the language pack.
      this.TitreTraitement = LoadPack.Translate("Importation des magasins");
    }

    /// <summary>
    /// Type d'importation
    /// </summary>
    public override TImp TypeImport
    {
      get
      {
        return TImp.Magasin;
      }
    }

    /// <summary>
    /// Type de referencement
    /// </summary>
    public override ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping TypeRefMapping
    {
      get
      {
        return ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Magasin;
      }
    }

    /// <summary>
    /// Nom de la table
    /// </summary>
    public override string Table
    {
      get
      {
        return "magasin";
      }
    }

    /// <summary>
    /// Champ du nom délié
    /// </summary>
    public override string Nom
    {
      get
      {
        // Nom and Code both point to code_magasin, so stores are matched and created by their
        // code.
        return "code_magasin";
      }
    }

    /// <summary>
    /// Champ du nom principal de la table
    /// </summary>
    public override string Code
    {
      get
      {
        return "code_magasin";
      }
    }

    /// <summary>
    /// Import suplémentaire
    /// </summary>
    protected override _DonneeSup ImportSuite(ContexteMetier ContexteMetier, int Cpt, string Ligne)
    {
      _Magasin _Magasin = new _Magasin();

      // Nom
      InfoChamp Champ = this._InfoImportation[ChampDImportation.NomMagasin];
      if (Champ.Actif == true)
      {
        // The name is cut to magasin.nom length before it is stored for the update.
        _Magasin.Nom = ContexteMetier.ALaBonneTaille(Champ.Champ, "magasin", "nom");
      }
      else
      { _Magasin.Nom = null; }

      Champ = this._InfoImportation[ChampDImportation.VilleMagasin];
      if (Champ.Actif == true)
      {
        _Magasin.Ville = ContexteMetier.ALaBonneTaille(Champ.Champ, "magasin", "ville");
      }
      else
      { _Magasin.Ville = null; }

      return _Magasin;
    }

    /// <summary>
    /// Génère les fields pour l'update
    /// </summary>
    /// <param name="ImportBase">Informations sur la base</param>
    /// <param name="Fields">Champs</param>
    protected override void GenerationField(_ImportBase ImportBase, Fields Fields)
    {
      _Magasin _Magasin = (_Magasin)ImportBase.DonneeSup;

      // Only the columns present in the file are updated. If neither is present, an existing store
      // is not updated at all.
      if (_Magasin.Nom != null)
        Fields.Add(new Field("nom", _Magasin.Nom));

      if (_Magasin.Ville != null)
        Fields.Add(new Field("ville", _Magasin.Ville));
    }

    /// <summary>
    /// Génère les fields pour le insert supplémentaire
    /// </summary>
    /// <param name="ImportBase">Informations sur la base</param>
    /// <param name="Fields">Champs</param>
    protected override void GenerationFieldInsert(_ImportBase ImportBase, Fields Fields)
    {
      // Country, company and currency defaults are set only on creation and are never changed for
      // existing stores.
      Fields.Add(new Field("no_pays", this._UserParams.LocalComportement.PaysDefaut));
      Fields.Add(new Field("no_societe", this._UserParams.LocalComportement.SocieteDefaut));
      Fields.Add(new Field("no_monnaies", this._UserParams.LocalComportement.MonnaieDefaut));
    }

    /// <summary>
    /// Informations du magasin supplémentaire
    /// </summary>
    protected class _Magasin : _DonneeSup
    {
      public string Nom = "";

      public string Ville = "";
    }
  }
}
