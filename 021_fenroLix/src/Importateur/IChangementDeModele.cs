/*
 * Renames product models from old codes to new ones, either at once or, for lines dated in the
 * future, by only reporting the planned change. Import checks each line for both codes and an
 * optional activation date, and keeps the valid lines in a list. Enregistrement walks that list
 * and renames every model whose code equals the old code and whose date has passed. It sends the
 * control file to the replicator only when every kept line was applied.
 */
using System;
using System.Collections.Generic;

using TemplateObjet.ParamsControl;
using RepGestionBase;
using DalvaFen;
using RepGestionSQL;
using System.Data.SqlClient;
using ralrifen_GestionStock.Metier;
using ralrifen_GestionStock.Metier.Referentiel;
using ralrifen_GestionStock.Metier.Mouvement;
using RepMetier;
using System.Windows.Forms;
using LoadResources;
using TemplateObjet;

namespace fenroLix.Importateur
{
    public class IChangementDeModele : Utilitaire.Extracteur
    {
        /// <summary>
        /// One requested rename; DateActif defaults to the time the object is created.
        /// </summary>
        protected class _ChangementDeModele
        {
            public DateTime DateActif = DateTime.Now;
            public string OldCodeModele = "";
            public string NewCodeModele = "";
        }

        /// <summary>
        /// Valid lines in file order, filled by Import and read by Enregistrement.
        /// </summary>
        private List<_ChangementDeModele> _Liste = new List<_ChangementDeModele>();
        public IChangementDeModele(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, Common.OptionImp OptionImp, long No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, null, false, null)
        {
            TitreTraitement = LoadPack.Translate("Importation des changements de modèles");
        }
        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {
            // Turns false when either code column is inactive or the date fails to parse; the line
            // is then reported and not kept.
            bool test = true;
            var ligne = new _ChangementDeModele();

            var InfoChamp = _InfoImportation[Common.ChampDImportation.Code_modele];
            if (InfoChamp.Actif)
            {
                // Both codes are lowercased and passed through ALaBonneTaille with table modele
                // and column code_modele, so the new code written to the model is lowercase too.
                ligne.NewCodeModele = ContexteMetier.ALaBonneTaille(InfoChamp.Champ.ToLower(), "modele", "code_modele");
            }
            else
                test = false;

            InfoChamp = _InfoImportation[Common.ChampDImportation.OldCode_modele];
            if (InfoChamp.Actif)
            {
                ligne.OldCodeModele = ContexteMetier.ALaBonneTaille(InfoChamp.Champ.ToLower(), "modele", "code_modele");
            }
            else
                test = false;

            InfoChamp = _InfoImportation[Common.ChampDImportation.DateActive];
            if (InfoChamp.Actif)
            {
                try
                {
                    ligne.DateActif = DeFormatDate(InfoChamp.Champ, Common.OptionImportion.TypeDate);
                }
                catch
                {
                    test = false;
                    MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", new object[] { InfoChamp.Champ }));
                }
            }
            else
            {
                // Without a date column the rename is due at once: this time is taken before the
                // check in Enregistrement, so the line is normally applied there.
                ligne.DateActif = DateTime.Now;
            }

            if (test)
                _Liste.Add(ligne);
            else
                MessageErr(LoadPack.StringFormat("Impossible d'importer la ligne",Ligne));
        }

        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            ProgressInit(ContexteMetier, 1, true);

            int i = 0;
            int c = 0;
            ContexteMetier.IncProgress(1);

            foreach (var item in _Liste)
            {
                ++i;
                // Only dates strictly before the current time are applied; a later date is only
                // reported, and this code does not store the rename anywhere for later.
                if (item.DateActif < DateTime.Now)
                {
                    ++c;
                    // The old code is matched exactly, with single quotes doubled. Every model
                    // sharing that code is renamed, and a code that matches nothing gives no
                    // message.
                    var lst = ContexteMetier.SqlList<long>(string.Format("SELECT no_modele FROM modele WHERE code_modele = '{0}'", (item.OldCodeModele ?? "").Replace("'", "''")));
                    foreach (var No_Modele in lst)
                    {
                        MetierModele metiermodele = MetierModele.LoadFromModele(ContexteMetier, No_Modele);
                        // Models that LoadFromModele reports as new are skipped, so a number that
                        // loads nothing changes nothing.
                        if (!metiermodele.IsCreation())
                        {
                            IExtracteur.Message(LoadPack.StringFormat("Changement modele {0} => {1} ", item.OldCodeModele, item.NewCodeModele));

                            metiermodele.SetModeleCode_Modele(item.NewCodeModele);
                            metiermodele.Sauvegarde(ContexteMetier, false);
                        }
                    }
                }
                else
                {
                    IExtracteur.Message(LoadPack.StringFormat("Changement modele {0} => {1} prévu pour le {2:} ", item.OldCodeModele, item.NewCodeModele, item.DateActif));
                }
            }
            // Example: three lines, one of them dated next month, give i = 3 and c = 2, so no
            // replication is sent. An empty list gives 0 = 0 and does send.
            if (i == c)
                ContexteMetier.SendToReplicateur(this.AddControlFile(), Constantes.RepPriorities.NORMAL, Constantes.JobTypes.IMPORT, null, false);

        }


        public override Common.TImp TypeImport
        {
            get { return Common.TImp.ChangementDeModele; }
        }


    }
}
