/*
 * Imports size grids: each line gives a grid name, a size label and a position. Import groups the
 * lines by grid name into _DicLignes and keeps one size per position. Enregistrement matches each
 * grid by its label, either loading it or creating a new one. It then reconciles the imported
 * sizes with the existing ones: a known label is moved to its new position, a free-standing label
 * renames the entry at that position, and a size whose position is free is added. Each grid is
 * saved, then a control file is queued for replication.
 */
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using fenroLix.Common;
using LoadResources;
using TemplateObjet.ParamsControl;
using ralrifen_GestionStock.Metier.BaseSetup;
using RepGestionSQL;
using RepGestionBase.Replication;
using ralrifen_GestionStock.Metier.Mouvement;
using RepMetier;
using fenroLix.Utilitaire;

namespace fenroLix.Importateur
{
    public class ITailleGrille : Extracteur
    {
        class GrilleTaille
        {
            public string nom = "";

            /// <summary>
            /// Keyed by the position written as a string, so a grid holds at most one size per
            /// position.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
        }

        class structureTaille
        {
            public long? No_LibTaille;
            public int Position;
            public string Libelle = "";
        }
        Dictionary<string, GrilleTaille> _DicLignes;

        public ITailleGrille(IExtracteur IExtracteur,
                    IParamsValues UserParams,
                    OptionImp OptionImp,
                    long No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadPack.Translate("Import grille de taille");
        }

        public override TImp TypeImport { get { return TImp.GrilleTaille; } }

        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            string cle = "";
            GrilleTaille grille = new GrilleTaille();

            // The name is empty when the field is inactive, so all lines then fall into one grid
            // with an empty name.
            InfoChamp nomgrille = _InfoImportation[ChampDImportation.NomGrille];
            if (nomgrille.Actif)
                grille.nom = nomgrille.Champ;
            cle = string.Format("{0}", grille.nom);
            if (!_DicLignes.ContainsKey(cle))
                _DicLignes.Add(cle, grille);
            else
                grille = _DicLignes[cle];
            structureTaille structtaille = new structureTaille();
            InfoChamp librairie = _InfoImportation[ChampDImportation.Taille];
            if (librairie.Actif)
                structtaille.Libelle = librairie.Champ;
            InfoChamp position = _InfoImportation[ChampDImportation.OrdreTaille];
            // Position stays 0 when the field is inactive.
            if (position.Actif)
                structtaille.Position = position.ChampInt;
            // The first line for a position wins; later ones are dropped with no message.
            if (!grille.Tailles.ContainsKey(structtaille.Position.ToString()))
                grille.Tailles.Add(structtaille.Position.ToString(), structtaille);
        }

        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);
            _DicLignes = new Dictionary<string, GrilleTaille>();
        }

        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            ProgressInit(ContexteMetier, _DicLignes.Count, true);
            InfoChamp magasin = _InfoImportation[ChampDImportation.Magasin];
            InfoChamp libcollection = _InfoImportation[ChampDImportation.Collection];

            foreach (GrilleTaille grille in _DicLignes.Values)
            {
                ContexteMetier.IncProgress(1);

                if (grille.Tailles.Count == 0) continue;

                long? no_grilletaille = null;
                int cpt = 0;

                // Looks the grid up by label with quotes doubled; no_grilletaille keeps the last
                // id read and cpt counts the matches.
                ContexteMetier.SQLReader(string.Format("SELECT no_grille_taille FROM grille_taille WHERE libelle = '{0}'", (grille.nom ?? "").Replace("'", "''")), (data) =>
                {
                    no_grilletaille = data.DataReader.GetInt64(0);
                    cpt++;
                });
                // Several grids with the same label cannot be told apart, so this grid is skipped;
                // zero matches leads to a new grid.
                if (cpt > 1)
                {
                    MessageErr(LoadPack.StringFormat("Impossible d'identifier avec certitude la grille de tailles : {0}", grille.nom));
                    continue;
                }

                HashSet<int> Ordre = new HashSet<int>();
                MetierGrilleTaille metiergrille = null;
                if (no_grilletaille != null)
                {
                    metiergrille = MetierGrilleTaille.LoadFromGrilleTaille(ContexteMetier, no_grilletaille.Value);
                }
                else
                {
                    metiergrille = new MetierGrilleTaille(ContexteMetier.UserParams);
                    metiergrille.SetGrilleTailleLibelle(grille.nom);
                }

                List<MetierGrilleTaille.LibTaille> listecategoriesagrandir = metiergrille.GetLibTailles();
                // Position index, keeping the first entry for each order.
                Dictionary<int, MetierGrilleTaille.LibTaille> dicordre = new Dictionary<int, MetierGrilleTaille.LibTaille>();
                Dictionary<string, MetierGrilleTaille.LibTaille> dictaille = new Dictionary<string, MetierGrilleTaille.LibTaille>();

                foreach (MetierGrilleTaille.LibTaille libtaille in listecategoriesagrandir)
                {
                    if (!dicordre.ContainsKey(libtaille.Ordre))
                        dicordre.Add(libtaille.Ordre, libtaille);
                    // Labels held by two entries are set to null so they are never matched by
                    // label.
                    if (!dictaille.ContainsKey(libtaille.Libelle))
                        dictaille.Add(libtaille.Libelle, libtaille);
                    else
                    {
                        // on marque a null les entre en double.
                        dictaille[libtaille.Libelle] = null;
                    }
                }
                foreach (structureTaille taille in grille.Tailles.Values)
                {
                    if (!Ordre.Contains(taille.Position))
                    {
                        if (dictaille.ContainsKey(taille.Libelle) && dictaille[taille.Libelle] != null)
                        {
                            // A known label at another position is moved there and the position
                            // index is rebuilt. For example, with S at 1 and M at 2, importing M
                            // at 3 gives the index {1: S, 3: M}.
                            if (dictaille[taille.Libelle].Ordre != taille.Position)
                            {
                                dictaille[taille.Libelle].Ordre = taille.Position;

                                dicordre.Clear();
                                foreach (MetierGrilleTaille.LibTaille libtaille in listecategoriesagrandir)
                                {
                                    if (!dicordre.ContainsKey(libtaille.Ordre))
                                        dicordre.Add(libtaille.Ordre, libtaille);
                                }
                                // A moved size needs nothing more.
                                continue;
                            }
                        }
                        // The position is taken by another label, so that entry is renamed. For
                        // example, importing L at 1 renames S to L, and the label index drops S
                        // and maps L.
                        if (dicordre.ContainsKey(taille.Position))
                        {
                            MetierGrilleTaille.LibTaille renomme = dicordre[taille.Position];
                            if (dictaille.ContainsKey(renomme.Libelle) && dictaille[renomme.Libelle] == renomme)
                                dictaille.Remove(renomme.Libelle);
                            renomme.Libelle = taille.Libelle;
                            // If another entry already carries the new label, the label becomes
                            // ambiguous and is set to null.
                            dictaille[taille.Libelle] = dictaille.ContainsKey(taille.Libelle) ? null : renomme;
                        }
                        else
                        {
                            // Free position: a new size is added to the grid.
                            metiergrille.AddLibTaille(taille.Libelle, taille.Position);
                        }
                    }
                    else
                    {
                        MessageErr(LoadPack.StringFormat("la position double : {0}", taille.Position));
                    }
                }

                ((CMetier)metiergrille).Sauvegarde(ContexteMetier, true); 
            }
            // Runs after all grids are saved.
            ContexteMetier.SendToReplicateur(AddControlFile(), DalvaFen.Constantes.RepPriorities.Priority2, DalvaFen.Constantes.JobTypes.JobExcel);
        }
    }
}
