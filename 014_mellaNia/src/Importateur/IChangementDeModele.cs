/*
 * Reads model code renames from the import file and applies those whose date has been reached.
 * Import checks each line: both codes must be present, and the date, when its field is active,
 * must parse. A failing line is reported and not queued. Accepted lines go into _Liste in file
 * order. Fin stops on any counted error and otherwise writes in graphical mode. Enregistrement
 * finds every modele row carrying the old code, sets the new code and saves it. It logs renames
 * dated in the future instead of applying them, and replicates a control file only when none was
 * postponed.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Text;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using RepGestionBase;
using RepGestionSQL;

using ralrifen_GestionStock.Metier.Mouvement;
using RepGestionBase.Replication;
using RepMetier;
using DalvaFen;
using DalvaFen.Constantes;
using mellaNia.Common;
using mellaNia.Utilitaire;



#endregion

namespace mellaNia.Importateur
{
  public class IChangementDeModele :
    mellaNia.Utilitaire.Extracteur
  {

    /// <summary>
    /// Filled in Init with the no_fournisseur value of the referencing parameter.
    /// </summary>
    protected string _No_Fournisseur = string.Empty;

    /// <summary>
    /// Accepted lines in file order. Enregistrement walks them in this order.
    /// </summary>
    private List<_ChangementDeModele> _Liste = new List<_ChangementDeModele>();

    protected class _ChangementDeModele
    {
      /// <summary>
      /// Defaults to the moment the line is read, so a line with no active date field is due at
      /// once.
      /// </summary>
      public DateTime DateActif = DateTime.Now;
      public string OldCodeModele = string.Empty;
      public string NewCodeModele = string.Empty;
    }

    public IChangementDeModele(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) :
      base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, string.Empty, false, string.Empty)
    {
    }

    #region interface
    public string TitreTraitement
    {
      get { return LoadResources.LoadPack.Translate("Importation des changements de modèles"); }
    }

    public string ActionTraitement
    {
      get { return LoadResources.LoadPack.Translate("Traitement des changements de modèles"); }
    }


    protected override void Init(ProgressTraitment Source)
    {
      Source.Stats.ClearSteps();
      Source.Stats.AddStep(new ProgressStep(this.TitreTraitement, LoadResources.LoadPack.Translate("Traitement du fichier"), false));
      Source.Stats.Invalidate();

      this._IExtracteur.Message(this.ActionTraitement);

      this._No_Fournisseur = this._IExtracteur.DonneeMoiLeNoDe(Source,
          string.Format("SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", this._No_Param_Referencier));
    }


    protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
    {
      // Cleared by a missing old or new code or by a bad date. The line is then reported instead
      // of queued.
      bool bAdd = true;

      _ChangementDeModele _item = new _ChangementDeModele();




      // Both the old and the new code are cut to the size of the modele.code_modele column.
      InfoTable _infotableModele = _IExtracteur.InfoTables.ReturnObject("modele");
      DescriptionChamp _DcChamp_Code_modele = _infotableModele.Champs.ReturnObject("code_modele");


      InfoChamp CHP_code_modele = this._InfoImportation[ChampDImportation.Code_modele];
      if (CHP_code_modele.Actif)
      {
        // The new code is lowercased before trimming, as is the old code below.
        _item.NewCodeModele = this.ALaBonneTaille(CHP_code_modele.Champ.ToLower(), _DcChamp_Code_modele);
      }
      else
      {
        bAdd = false;
      }



      InfoChamp CHP_OldCode_modele = this._InfoImportation[ChampDImportation.OldCode_modele];
      if (CHP_OldCode_modele.Actif)
      {
        _item.OldCodeModele = this.ALaBonneTaille(CHP_OldCode_modele.Champ.ToLower(), _DcChamp_Code_modele);
      }
      else
      {
        bAdd = false;
      }


      InfoChamp CHP_DateArticleActif = this._InfoImportation[ChampDImportation.DateActive];
      if (CHP_DateArticleActif.Actif)
      {
        try
        {
          // Parsed with the TypeDate option. A parse exception rejects only this line instead of
          // stopping the import.
          _item.DateActif = this.DeFormatDate(CHP_DateArticleActif.Champ, OptionImportion.TypeDate);
        }
        catch
        {
          bAdd = false;
          this.MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de date ({0})", CHP_DateArticleActif.Champ));
        }
      }
      else
      {
        // With no date field, the rename becomes due at once.
        _item.DateActif = DateTime.Now;
      }

      if (bAdd)
      {
        this._Liste.Add(_item);
      }
      else
      {
        this.MessageErr(LoadResources.LoadPack.StringFormat("Impossible d'importer la ligne", Ligne));
      }

    }

    public override void Enregistrement(ProgressTraitment Source)
    {
      Source.Stats.ClearSteps();
      Source.Stats.AddStep(new ProgressStep(this.TitreTraitement, LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
      Source.Stats.ChangeToStep(0, 1);
      Source.Stats.Invalidate();

      // _cpt counts every queued rename and _cptWrite those already due. Equal counts mean nothing
      // was postponed.
      int _cpt = 0;
      int _cptWrite = 0;

      // The whole write is shown as a single progress unit.
      Source.Stats.CurrentNbMade++;

      // One context serves the lookups and every save of this run.
      ContexteMetier LocalMetierContexte = this._IExtracteur.CreateContexteMetier(Source);

      foreach (_ChangementDeModele item in this._Liste)
      {
        _cpt++;

        // A rename is due when its date is now or earlier. A date set to tomorrow is only logged,
        // and no model changes.
        if (item.DateActif <= DateTime.Now)
        {
          _cptWrite++;

          List<string> _Nomodeles = new List<string>();

          // Quotes in the old code are doubled. Every matching no_modele is collected first, so
          // several models sharing the old code are all renamed.
          LocalMetierContexte.SQLReader(
              string.Format("SELECT no_modele FROM modele WHERE code_modele = '{0}'", item.OldCodeModele.Replace("'", "''")),
              delegate(SQLReaderResult data)
              {
                _Nomodeles.Add(data.DataReader.GetString(0));
              });

          foreach (string item2 in _Nomodeles)
          {
            // Each model is loaded by its number. IsCreation true means no existing model was
            // found, and that number is skipped instead of created.
            MetierModele _m_modele = MetierModele.LoadFromModele(LocalMetierContexte, item2, false, null);

            if (_m_modele.IsCreation() == false)
            {
              this._IExtracteur.Message(LoadResources.LoadPack.StringFormat("Changement modele {0} => {1} ", item.OldCodeModele, item.NewCodeModele));
              // Only the code is changed; the model keeps its number.
              _m_modele.SetModeleCode_Modele(item.NewCodeModele);
              _m_modele.Sauvegarde(LocalMetierContexte, false);
            }
          }
        }
        else
        {
          // Postponed renames are only announced with their planned date and stay out of
          // _cptWrite.
          this.IExtracteur.Message(LoadResources.LoadPack.StringFormat("Changement modele {0} => {1} prévu pour le {2:} ", item.OldCodeModele, item.NewCodeModele, item.DateActif));
        }
      }

      // _cptWrite can never exceed _cpt, so this holds only when every rename was due. An empty
      // list also passes (0 <= 0). With one postponed line, no control file is sent.
      if (_cpt <= _cptWrite)
      {
        this._IExtracteur.SendToReplicateur(Source, this.AddControlFile());
      }
    }
    #endregion

    public override TImp TypeImport
    {
      get { return TImp.ChangementDeModele; }
    }

    #region Traitement de fin

    protected override void Fin(ProgressTraitment Source)
    {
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
    #endregion

  }
}
