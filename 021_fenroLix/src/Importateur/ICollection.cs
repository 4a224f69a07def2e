namespace fenroLix.Importateur
{
  using LoadResources;
  using fenroLix.Common;
  using fenroLix.Utilitaire;
  using RepGestionBase;
  using RepGestionBase.Replication;
  using System;
  using System.Collections.Generic;
  using TemplateObjet.ParamsControl;

  /// <summary>
  /// Importation des collections
  /// </summary>
  public class ICollection : IBaseGeneral
  {
    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="IExtracteur">Extrateur d'information</param>
    /// <param name="UserParams">Paramètres de l'utilisateur</param>
    /// <param name="OptionImp">Options d'importation</param>
    public ICollection(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
      : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
    {
      // The title is translated through the language pack.
      this.TitreTraitement = LoadPack.Translate("Importation des collections");
    }

    /// <summary>
    /// Type d'importation
    /// </summary>
    public override TImp TypeImport
    {
      get
      {
        return TImp.Collection;
      }
    }

    /// <summary>
    /// Type de referencement
    /// </summary>
    public override ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping TypeRefMapping
    {
      get
      {
        return ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping.Collection;
      }
    }

    /// <summary>
    /// Nom de la table
    /// </summary>
    public override string Table
    {
      get
      {
        return "collection";
      }
    }

    /// <summary>
    /// Champ du nom délié
    /// </summary>
    public override string Nom
    {
      get
      {
        // Collections are matched by their libelle column, not by code_collection.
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
        return "code_collection";
      }
    }

    /// <summary>
    /// Import suplémentaire
    /// </summary>
    protected override _DonneeSup ImportSuite(ContexteMetier ContexteMetier, int Cpt, string Ligne)
    {
      InfoChamp Info = this._InfoImportation[ChampDImportation.DateDebutCollection];
      // A start date that cannot be parsed is logged and yields null. The collection is still
      // created or mapped, just without a date_debut update.
      if (Info.Actif == true)
      {
        try
        {
          _DateCollection _DateCollection = new _DateCollection
          {
            DateDebut = DeFormatDate(Info.Champ, OptionImportion.TypeDate)
          };

          return _DateCollection;
        }
        catch
        {
          this.MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", Info.Champ));
        }
      }

      return null;
    }

    /// <summary>
    /// Génère les fields pour l'update
    /// </summary>
    /// <param name="ImportBase">Informations sur la base</param>
    /// <param name="Fields">Champs</param>
    protected override void GenerationField(_ImportBase ImportBase, Fields Fields)
    {
      // null means the column is inactive or the date was unreadable, so the existing date is
      // kept.
      if (ImportBase.DonneeSup != null)
      {
        _DateCollection _DateCollection = (_DateCollection)ImportBase.DonneeSup;
        Fields.Add(new Field("date_debut", _DateCollection.DateDebut));
      }
    }

    #region Infos supp

    /// <summary>
    /// Date de début
    /// </summary>
    private class _DateCollection : _DonneeSup
    {
      /// <summary>
      /// Set only when parsing succeeded, so MinValue is never sent.
      /// </summary>
      public DateTime DateDebut = DateTime.MinValue;
    }

    #endregion
  }
}
