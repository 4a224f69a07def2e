namespace fenroLix.Importateur
{
  using LoadResources;
  using RepGestionBase;
  using fenroLix.Common;
  using fenroLix.Utilitaire;
  using System;
  using TemplateObjet.ParamsControl;

  /// <summary>
  /// Importation des catégories 2
  /// </summary>
  public class ICategorie2 : IBaseGeneral
  {
    public ICategorie2(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier)) { }
    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="IExtracteur">Extrateur d'information</param>
    /// <param name="UserParams">Paramètres de l'utilisateur</param>
    /// <param name="OptionImp">Options d'importation</param>
    public ICategorie2(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
      : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
    {
      // Categories 2 use only the generic base flow: matched on libelle, created with that single
      // column, then mapped.
      this.TitreTraitement = LoadPack.Translate("Importation des catégories 2");
    }

    /// <summary>
    /// Type d'importation
    /// </summary>
    public override TImp TypeImport
    {
      get
      {
        return TImp.Cat2;
      }
    }

    /// <summary>
    /// Type de referencement
    /// </summary>
    public override ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping TypeRefMapping
    {
      get
      {
        return ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.categorie2;
      }
    }

    /// <summary>
    /// Nom de la table
    /// </summary>
    public override string Table
    {
      get
      {
        return "categorie2";
      }
    }

    /// <summary>
    /// Champ du nom délié
    /// </summary>
    public override string Nom
    {
      get
      {
        // The Polaris code from the file is compared against libelle.
        return "libelle";
      }
    }

    /// <summary>
    /// Champ du nom principal de la table
    /// </summary>
    public override string Code
    {
      get
      {
        return "code_categorie2";
      }
    }
  }
}
