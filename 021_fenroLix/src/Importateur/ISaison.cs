namespace fenroLix.Importateur
{
  using LoadResources;
  using RepGestionBase;
  using fenroLix.Common;
  using fenroLix.Utilitaire;
  using System;
  using TemplateObjet.ParamsControl;

  /// <summary>
  /// Importation des saisons
  /// </summary>
  public class ISaison : IBaseGeneral
  {
    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="IExtracteur">Extrateur d'information</param>
    /// <param name="UserParams">Paramètres de l'utilisateur</param>
    /// <param name="OptionImp">Options d'importation</param>
    public ISaison(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
      : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
    {
      // Saisons use only the generic base flow: matched on libelle and mapped, with no extra
      // columns.
      this.TitreTraitement = LoadPack.Translate("Importation des saisons");
    }

    /// <summary>
    /// Type d'importation
    /// </summary>
    public override TImp TypeImport
    {
      get
      {
        return TImp.Saison;
      }
    }

    /// <summary>
    /// Type de referencement
    /// </summary>
    public override ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping TypeRefMapping
    {
      get
      {
        return ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Saison;
      }
    }

    /// <summary>
    /// Nom de la table
    /// </summary>
    public override string Table
    {
      get
      {
        return "saison";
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
        return "code_saison";
      }
    }
  }
}
