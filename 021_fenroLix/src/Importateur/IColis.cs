/*
 * Collects imported lines into size grids grouped by grid name, then writes each grid once. Import
 * reads one line's mapped fields and files it under the grid name. The grid name and piece count
 * are required; the size code, size label and size order are optional. It keeps only the first
 * entry for each size key. Init must run first, because it creates the dictionary that Import
 * fills and Enregistrement reads. Enregistrement loads each grid by its label, adds every
 * collected size with its piece count, saves the grid, and then sends one control file to
 * replication.
 */
using ralrifen_GestionStock.Metier.BaseSetup;
using fenroLix.Common;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;
using System.Collections.Generic;
using logger;
using TemplateObjet.ParamsControl;
using static RepMetier.PluginMetier;

namespace fenroLix.Importateur
{
    public class IColis : fenroLix.Utilitaire.Extracteur
    {
        /// <summary>
        /// One grid being built, stored in _DicLignes under the grid name; Libelle repeats that
        /// name so the save step can look the grid up.
        /// </summary>
        private class LignColis
        {
            public string Libelle = "";

            /// <summary>
            /// Keyed by MetierColis.CleTaille of order, code and label, so a size repeated within
            /// one grid is stored once.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
        }

        /// <summary>
        /// The values for one size, passed unchanged to AddColisTaille when the grid is saved.
        /// </summary>
        private class structureTaille
        {
            public string CodeTaille;

            public string Listaille;

            public int? Order;

            public int Piece;
        }

        public override TImp TypeImport => TImp.Colis;

        /// <summary>
        /// Shared by Import, which fills it, and Enregistrement, which reads it. Init recreates it,
        /// so it is null until Init runs.
        /// </summary>
        private Dictionary<string, LignColis> _DicLignes;

        /// <summary>
        /// Converts the text number with ToNo, then runs the numeric constructor.
        /// </summary>
        public IColis(fenroLix.Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, fenroLix.Common.OptionImp OptionImp, string No_Param_Referencier) : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier)) { }
        public IColis(fenroLix.Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, fenroLix.Common.OptionImp OptionImp, long No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            TitreTraitement = LoadResources.LoadPack.Translate("Importation des colis");
        }

        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            string cle = "";
            string code = null;
            string Listaille = null;
            int? Order = null;
            int num = 0;
            fenroLix.Common.InfoChamp item = _InfoImportation[fenroLix.Common.ChampDImportation.NomGrille];
            if (item.Actif)
            {
                cle = item.Champ;
            }
            else
            {
                // Without an active grid name mapping no line can be grouped, so the whole import
                // stops with an exception rather than skipping the line.
                throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Nom Grille"));
            }
            fenroLix.Common.InfoChamp item2 = _InfoImportation[fenroLix.Common.ChampDImportation.Code_Fournisseur];
            if (item2.Actif)
            {
                code = item2.Champ;
            }
            fenroLix.Common.InfoChamp item3 = _InfoImportation[fenroLix.Common.ChampDImportation.PieceColis];
            if (item3.Actif)
            {
                num = item3.ChampInt;
            }
            else
            {
                // The piece count is also mandatory; the same error code is raised, naming this
                // field instead.
                throw new FENBEZO_Exception(16777319, LoadResources.LoadPack.Translate("Pièce du colis"));
            }
            fenroLix.Common.InfoChamp item4 = _InfoImportation[fenroLix.Common.ChampDImportation.Taille];
            if (item4.Actif)
            {
                Listaille = item4.Champ;
            }
            fenroLix.Common.InfoChamp item5 = _InfoImportation[fenroLix.Common.ChampDImportation.OrdreTaille];
            if (item5.Actif)
            {
                Order = item5.ChampInt;
            }
            // Unmapped optional fields stay null, so the size key is built from whatever mix of
            // order, code and label the mapping provides.
            string key = MetierColis.CleTaille(Order, code, Listaille);
            if (!_DicLignes.ContainsKey(cle))
            {
                _DicLignes.Add(cle, new LignColis());
                _DicLignes[cle].Libelle = cle;
            }
            // The first line wins. For example, two lines for grid A with the same size and pieces
            // 2, then 3, keep piece 2, and the second line is dropped silently.
            if (!_DicLignes[cle].Tailles.ContainsKey(key))
            {
                structureTaille structureTaille = new structureTaille();
                structureTaille.CodeTaille = code;
                structureTaille.Listaille = Listaille;
                structureTaille.Order = Order;
                structureTaille.Piece = num;
                _DicLignes[cle].Tailles.Add(key, structureTaille);
            }
        }

        protected override void Init(ContexteMetier ContexteMetier)
        {
            base.Init(ContexteMetier);
            _DicLignes = new Dictionary<string, LignColis>();
        }

        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            // Progress counts grids, not input lines.
            ProgressInit(ContexteMetier, _DicLignes.Values.Count, isRecord: true);
            MetierColis metierColis = null;
            foreach (LignColis value in _DicLignes.Values)
            {
                ContexteMetier.IncProgress();
                if (value.Tailles.Count > 0)
                {
                    // The grid found by its label is filled with the collected sizes, then saved
                    // with auto-increment numbering.
                    metierColis = MetierColis.LoadFromColisGrilleLibelle(ContexteMetier, value.Libelle);
                    metierColis.SetColisGrilleLibelle(value.Libelle);
                    foreach (structureTaille value2 in value.Tailles.Values)
                    {
                        metierColis.AddColisTaille(value2.Piece, value2.Order, value2.CodeTaille, value2.Listaille);
                    }
                    metierColis.Sauvegarde(ContexteMetier, isAutoIncrement: true);
                }
            }
            // Sent once, after every grid has been saved.
            ContexteMetier.SendToReplicateur(AddControlFile());
        }
    }
}
