/*
 * Collects order tags from the import file and, at the end of the run, marks the matching orders
 * through a single ActionCde. Init sets up one progress step and reads the no_fournisseur of the
 * referencing parameter. Import runs for each line and puts that line's tag into a shared set. Fin
 * stops the run if any error was counted, and otherwise writes when running graphically.
 * Enregistrement loads every gathered tag, sets the action, saves it, sends a control file to the
 * replicator and logs each tag.
 */
#region Using Directives
using System;
using System.Collections.Generic;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

using RepGestionSQL;

using DalvaFen;
using DalvaFen.Constantes;

using ralrifen_GestionStock.Metier;
using mellaNia.Common;
using mellaNia.Utilitaire;
using TemplateObjet.API;

#endregion

namespace mellaNia.Importateur
{
  public class IAcquittementCde :
    mellaNia.Utilitaire.Extracteur
  {

    /// <summary>
    /// Filled in Init with the no_fournisseur value found for _No_Param_Referencier.
    /// </summary>
    protected string _No_Fournisseur = string.Empty;
    /// <summary>
    /// Tags gathered across all lines. A tag repeated on later lines is stored once, so each tag
    /// reaches LoadTag only once.
    /// </summary>
    private HashSet<string> _HTag = new HashSet<string>();
    /// <summary>
    /// Per-line holder. Only Tag is filled.
    /// </summary>
    protected class _AcquittementCde
    {
      public string Tag = string.Empty;

    }

    public IAcquittementCde(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) :
      base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, string.Empty, false, string.Empty)
    {
    }

    #region interface
    public string TitreTraitement
    {
      get { return LoadResources.LoadPack.Translate("Importation des codes Acquittement de commande"); }
    }

    public string ActionTraitement
    {
      get { return LoadResources.LoadPack.Translate("Traitement des codes Acquittement de commande"); }
    }


    protected override void Init(ProgressTraitment Source)
    {
      Source.Stats.ClearSteps();
      Source.Stats.AddStep(new ProgressStep(this.TitreTraitement, LoadResources.LoadPack.Translate("Traitement du fichier"), false));
      Source.Stats.Invalidate();

      this._IExtracteur.Message(this.ActionTraitement);

      // The parameter number is placed between quotes in the SQL text.
      this._No_Fournisseur = this._IExtracteur.DonneeMoiLeNoDe(Source,
          string.Format("SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", this._No_Param_Referencier));
    }


    protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
    {
      
      _AcquittementCde _item = new _AcquittementCde();


      InfoTable _infotable = this._IExtracteur.InfoTables.ReturnObject("entcde");
      DescriptionChamp _DcChamp_Code = _infotable.Champs.ReturnObject("tag");


      // A line whose EnteteCde field is inactive adds nothing to the set.
      InfoChamp CHP_code_Entete = this._InfoImportation[ChampDImportation.EnteteCde];
      if (CHP_code_Entete.Actif)
      {
        // The value is lowercased first and then cut to the size of the entcde.tag column, so
        // "ABC123" is kept as "abc123" when it fits.
        _item.Tag = this.ALaBonneTaille(CHP_code_Entete.Champ.ToLower(), _DcChamp_Code);

        // With the TagCle option true, the trimmed value is replaced by the EAN-13 that
        // Ean13.CalculEan computes from it.
        if (this._InfoImportation[OptionImportion.TagCle].TBool == TBool.True)
        {
          _item.Tag = Ean13.CalculEan(_item.Tag);
        }

        if(!_HTag.Contains(_item.Tag))
        {
          _HTag.Add(_item.Tag);
        }
      }
    }

    public override void Enregistrement(ProgressTraitment Source)
    {
      Source.Stats.ClearSteps();
      Source.Stats.AddStep(new ProgressStep(this.TitreTraitement, LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
      Source.Stats.ChangeToStep(0, 1);
      Source.Stats.Invalidate();

      // The set is copied into a list, in the set's enumeration order, to hand to LoadTag.
      List<string> _ltag = new List<string>();
      _ltag.AddRange(_HTag);

      // If no line produced a tag, nothing is saved, replicated or logged.
      if (_ltag.Count > 0)
      {
        Source.Stats.CurrentNbMade++;

        // All tags go through one ActionCde: it is loaded, given the action true, then saved. The
        // load and the save each create their own business context.
        ActionCde _actioncde = new ActionCde();
        _actioncde.LoadTag(this._IExtracteur.CreateContexteMetier(Source), _ltag);
        _actioncde.SetAction(true);
        _actioncde.Sauvegarde(this._IExtracteur.CreateContexteMetier(Source), false);

        // The control file is sent only after the save has returned.
        this._IExtracteur.SendToReplicateur(Source, this.AddControlFile());

        foreach (string item in _ltag)
        {
          this.IExtracteur.Message(string.Format("Acquittement de la commande : {0} ", item))  ;
        }
      }
    }
    #endregion

    public override TImp TypeImport
    {
      get { return TImp.AcquittementCde; }
    }

    #region Traitement de fin

    protected override void Fin(ProgressTraitment Source)
    {
      // One error counted during the line import is enough to stop before writing, with
      // _ToBeContinue set to false.
      if (CptError != 0)
      {
        this._ToBeContinue = false;
        return;
      }

      // Outside graphical mode, Fin writes nothing.
      if (this._IExtracteur.Graphique)
      {
        this.Enregistrement(Source);
      }

    }
    #endregion

  }
}
