/*
 * Imports size grids, where each input line gives a grid name and one size with its label and
 * position. Import gathers these sizes into _DicLignes by grid name, keeping the first size given
 * for each position. Init creates that dictionary; Fin calls Enregistrement in graphical mode when
 * no error was counted. Enregistrement finds each grid by label, then loads it or creates it. It
 * reconciles the grid's existing size labels with the imported ones by label and by position,
 * saves the grid and finally sends the control file to the replicator.
 */
using System.Collections.Generic;
using TemplateObjet;

namespace mellaNia.Importateur;

/// <summary>
/// Classe contenant la Structure d'une importation des listes de tailles
/// </summary>
public class ITailleGrille : Utilitaire.Extracteur
{
    /// <summary>
    /// Grids keyed by name. The dictionary is created in Init and filled by Import across all
    /// lines.
    /// </summary>
    private Dictionary<string, GrilleTaille> _DicLignes;
    public ITailleGrille(Utilitaire.IExtracteur IExtracteur, ParamsControl.IParamsValues UserParams, Common.OptionImp OptionImp, string No_Param_Referencier)
        : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
    {

    }

    public override Common.TImp TypeImport
    {
        get { return Common.TImp.GrilleTaille; }
    }

    /// <summary>
    /// Runs once per line and adds the line's size to the grid that has the same name.
    /// </summary>
    protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
    {
        string cle = "";

        GrilleTaille grille = new GrilleTaille();
        DalvaFen.InfoTable Struct_Grille = _IExtracteur.InfoTables.ReturnObject("grille_taille");
        DalvaFen.InfoTable Struct_taille = _IExtracteur.InfoTables.ReturnObject("libtaille");
        
        DalvaFen.DescriptionChamp Grille_libelle = Struct_Grille.Champs.ReturnObject("libelle");
        DalvaFen.DescriptionChamp Tail_libelle = Struct_taille.Champs.ReturnObject("libelle");

        Common.InfoChamp nomgrille = _InfoImportation[Common.ChampDImportation.NomGrille];
        if (nomgrille.Actif)
        {
            // With NomGrille inactive the name stays empty, so all such lines merge into one grid
            // with an empty name.
            grille.nom = nomgrille.Champ;
        }

        cle = string.Format("{0}", grille.nom);
        #region sauvegarde de la grille
        // The first line for a name stores a new grid; later lines reuse the stored one.
        if (!_DicLignes.ContainsKey(cle))
        {
            _DicLignes.Add(cle, grille);
        }
        else
            grille = _DicLignes[cle];
        #endregion


        structureTaille taille;

        taille = new structureTaille();

        Common.InfoChamp libtaille = _InfoImportation[Common.ChampDImportation.Taille];
        if (libtaille.Actif)
        {
            taille.Libelle = libtaille.Champ;
        }

        Common.InfoChamp ordretaille = _InfoImportation[Common.ChampDImportation.OrdreTaille];
        if (ordretaille.Actif)
        {
                // An inactive OrdreTaille leaves Position at 0.
                taille.Position = ordretaille.ChampInt;
        }

        // Sizes are keyed by position as text. A second size at the same position keeps only the
        // first one: two lines with order 3 give one size, with no message.
        if (!grille.Tailles.ContainsKey(taille.Position.ToString()))
            grille.Tailles.Add(taille.Position.ToString(), taille);

    }


    private class GrilleTaille
    {
        public string nom = "";
        public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
    }

    private class structureTaille
    {
        public int Position;
        public string No_LibTaille = "";
        public string Libelle = "";

    }

    #region Init-Fin

    /// <summary>
    /// Resets the progress steps and starts an empty _DicLignes. It must run before the first
    /// Import call.
    /// </summary>
    protected override void Init(ProgressTraitment Source)
    {
        Source.Stats.ClearSteps();
        Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des grilles de tailles"), LoadResources.LoadPack.Translate("Traitement du fichier"), false));
        Source.Stats.Invalidate();

        _IExtracteur.Message(LoadResources.LoadPack.Translate("Traitementdes grilles de tailles"));

        _DicLignes = new Dictionary<string, GrilleTaille>();
    }

    protected override void Fin(ProgressTraitment Source)
    {
        // Any counted error cancels the write. Outside graphical mode, Enregistrement is not
        // called from here.
        if (CptError != 0) { _ToBeContinue = false; return; }
        if (_IExtracteur.Graphique) { Enregistrement(Source); }
    }

    /// <summary>
    /// For each grid with sizes, finds its id by exact label and reports an error if several grids
    /// share that label. Otherwise it loads or creates the grid, merges the sizes and saves it.
    /// </summary>
    public override void Enregistrement(ProgressTraitment Source)
    {
        Source.Stats.ClearSteps();
        Source.Stats.AddStep(new ProgressStep(LoadResources.LoadPack.Translate("Importation des grilles de taille"), LoadResources.LoadPack.Translate("Ecriture dans la base"), true));
        Source.Stats.ChangeToStep(0, _DicLignes.Values.Count);
        Source.Stats.Invalidate();


        Common.InfoChamp Magasin = _InfoImportation[Common.ChampDImportation.Magasin];
        Common.InfoChamp Collection = _InfoImportation[Common.ChampDImportation.Collection];
        Dictionary<string, ralrifen_GestionStock.Metier.Mouvement.MetierSolde> Soldes = new Dictionary<string, ralrifen_GestionStock.Metier.Mouvement.MetierSolde>();
        #region Entête solde
        DalvaFen.InfoTable Struct_solde = _IExtracteur.InfoTables.ReturnObject("soldeentete");
        DalvaFen.DescriptionChamp Struct_lib = Struct_solde.Champs.ReturnObject("libelle");
        DalvaFen.DescriptionChamp Struct_code = Struct_solde.Champs.ReturnObject("code");
        #endregion

        RepGestionBase.ContexteMetier contexte = _IExtracteur.CreateContexteMetier(Source);
        foreach (GrilleTaille grille in _DicLignes.Values)
        {

            Source.Stats.CurrentNbMade++;
            if (grille.Tailles.Count > 0)
            {
                string No_GrilleTaille = "";
                int cpt = 0;
                // cpt counts matching rows and No_GrilleTaille keeps the last id read. When no row
                // matches, the id stays empty, which selects creation below.
                contexte.SQLReader(string.Format("SELECT no_grille_taille FROM grille_taille WHERE libelle = '{0}'", grille.nom?.Replace("'", "''")), delegate (RepGestionSQL.SQLReaderResult data)
                {
                    No_GrilleTaille = data.DataReader.GetString(0);
                    cpt++;
                });
                #region Creation grille et / ou modification des libtailles
                if (cpt > 1)
                {
                    MessageErr(LoadResources.LoadPack.StringFormat("Impossible d'identifier avec certitude la grille de tailles : {0}",grille.nom));
                }
                else
                {
                    HashSet<int> positionExistante = new HashSet<int>();
                    ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille metierGrille = null;
                    if (No_GrilleTaille != "")
                        metierGrille = ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.LoadFromGrilleTaille(contexte, No_GrilleTaille);
                    else
                    {
                        metierGrille = new ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille(contexte.UserParams);
                        metierGrille.SetGrilleTailleLibelle(grille.nom);
                    }

                    List<ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.LibTaille> libtailles = metierGrille.GetLibTailles();
                    // Two indexes over the grid's current sizes. The order index keeps the first
                    // size for each order. The label index stores null for a label that appears
                    // more than once, so an ambiguous label is never moved.
                    Dictionary<int, ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.LibTaille> dicolibOrdre = new Dictionary<int, ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.LibTaille  >();
                    Dictionary<string, ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.LibTaille> dicolibLib = new Dictionary<string, ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.LibTaille>();
                    foreach (ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.LibTaille lib in libtailles)
                    {
                        if (!dicolibOrdre.ContainsKey(lib.Ordre))
                            dicolibOrdre.Add(lib.Ordre, lib);
                        if (!dicolibLib.ContainsKey(lib.Libelle))
                            dicolibLib.Add(lib.Libelle, lib);
                        else
                            dicolibLib[lib.Libelle] = null;
                    }

                    // Each imported size is handled in one of three ways: a known label is moved
                    // to the new position, a used position is renamed to the new label, or else a
                    // new size is added.
                    foreach (structureTaille taille in grille.Tailles.Values) {
                        if (!positionExistante.Contains(taille.Position))
                        {
                            // The label exists once at another order, so it takes the imported
                            // position. The order index is then rebuilt from the list because that
                            // order changed: existing "M" at 2 and imported "M" at 3 give "M"
                            // order 3.
                            if (dicolibLib.ContainsKey(taille.Libelle) && dicolibLib[taille.Libelle] != null &&dicolibLib[taille.Libelle].Ordre != taille.Position)
                            {
                                dicolibLib[taille.Libelle].Ordre  = taille.Position;
                                dicolibOrdre.Clear();
                                foreach(ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.LibTaille  lib in libtailles)
                                {
                                    if (!dicolibOrdre.ContainsKey (lib.Ordre ))
                                        dicolibOrdre.Add(lib.Ordre , lib);                                    
                                }

                            }
                            else if (dicolibOrdre.ContainsKey(taille.Position))
                            {
                                var renomme = dicolibOrdre[taille.Position];
                                if (dicolibLib.ContainsKey(renomme.Libelle) && dicolibLib[renomme.Libelle] == renomme)
                                    dicolibLib.Remove(renomme.Libelle);
                                renomme.Libelle = taille.Libelle;
                                dicolibLib[taille.Libelle] = dicolibLib.ContainsKey(taille.Libelle) ? null : renomme;
                            }
                            else
                                metierGrille.AddLibTaille(taille.Libelle, taille.Position);
                        }
                        else
                            MessageErr(LoadResources.LoadPack.StringFormat("la position double : {0}", taille.Position));
                    }

                    // Saves the grid, whether it was loaded or newly created, with every change
                    // made above.
                    metierGrille.Sauvegarde(contexte, true);
                }
                #endregion
            }
        }
        // Sends the control file to the replicator after all grids are processed.
        _IExtracteur.SendToReplicateur(Source, AddControlFile());
    }
    #endregion
}
