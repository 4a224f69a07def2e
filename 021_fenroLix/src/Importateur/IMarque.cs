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
  /// Importation des marques
  /// </summary>
  public class IMarque : IBaseGeneral
  {
    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="IExtracteur">Extrateur d'information</param>
    /// <param name="UserParams">Paramètres de l'utilisateur</param>
    /// <param name="OptionImp">Options d'importation</param>
    public IMarque(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
      : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
    {
      // The title is translated through the language pack.
      this.TitreTraitement = LoadPack.Translate("Importation des marques");
    }

    /// <summary>
    /// Type d'importation
    /// </summary>
    public override TImp TypeImport
    {
      get
      {
        return TImp.Marque;
      }
    }

    /// <summary>
    /// Type de referencement
    /// </summary>
    public override ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping TypeRefMapping
    {
      get
      {
        return ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Marque;
      }
    }

    /// <summary>
    /// Nom de la table
    /// </summary>
    public override string Table
    {
      get
      {
        return "marque";
      }
    }

    /// <summary>
    /// Champ du nom délié
    /// </summary>
    public override string Nom
    {
      get
      {
        return "nom";
      }
    }

    /// <summary>
    /// Champ du nom principal de la table
    /// </summary>
    public override string Code
    {
      get
      {
        return "code_marque";
      }
    }

    /// <summary>
    /// Génère les fields pour le insert supplémentaire
    /// </summary>
    /// <param name="ImportBase">Informations sur la base</param>
    /// <param name="Fields">Champs</param>
    protected override void GenerationFieldInsert(_ImportBase ImportBase, Fields Fields)
    {
      // The default country is added only when the brand is created. Existing brands keep their
      // country.
      Fields.Add(new Field("no_pays", this._UserParams.LocalComportement.PaysDefaut));
    }

    /// <summary>
    /// Ajoute les instructions d'insertion supplémentaires
    /// </summary>
    /// <param name="ImportBase">Informations sur la base</param>
    /// <param name="Instruction">Instruction principal</param>
    protected override void AddInsert(_ImportBase ImportBase, Instruction Instruction)
    {
      // This links the new brand to the supplier being imported. It goes in the same instruction,
      // so the link is only ever written together with a brand creation.
      InstInsertLienMagic InstInsert = new InstInsertLienMagic("lienfourmarque", new Field[] { new Field("no_marque", ""), new Field("no_fournisseur", this._No_Fournisseur) }, false);

      Instruction.Instructions.Add(InstInsert);
    }
  }
}
