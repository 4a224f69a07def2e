/*
 * Collects order acknowledgement tags from the imported lines and saves them all through one
 * ActionCde. Import reads the order header column of each line, optionally turns it into an EAN-13
 * code, and adds the result to a shared set. Enregistrement reads that set once the lines are
 * collected, loads every tag into a single ActionCde, sets its action flag and saves it, then
 * sends the control file to the replicator and logs each tag.
 */
using System;
using System.Collections.Generic;

using System.Linq;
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
using TemplateObjet;
using LoadResources;

namespace fenroLix.Importateur
{
    public class IAcquittementCde : Utilitaire.Extracteur
    {
        protected class _AcquittementCde
        {
            public string Tag = "";
        }

        /// <summary>
        /// Distinct tags gathered across all imported lines; a tag found on several lines is kept
        /// once and so saved once.
        /// </summary>
        private HashSet<string> _HTag = new HashSet<string>();

        public IAcquittementCde(Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, Common.OptionImp OptionImp, long No_Param_Referencier)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, null, false, null)
        {
            TitreTraitement = LoadPack.Translate("Importation des codes Acquittement de commande");
        }

        protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
        {

            _AcquittementCde ligne = new _AcquittementCde();

            // When the header column is inactive, the line adds nothing and no error is reported.
            var entetecde = _InfoImportation[Common.ChampDImportation.EnteteCde];
            if (entetecde.Actif)
            {
                // The column value is lowercased before ALaBonneTaille is applied with table
                // entcde and column tag.
                ligne.Tag = ContexteMetier.ALaBonneTaille(entetecde.Champ.ToLower(), "entcde", "tag");
                var generetag = _InfoImportation[Common.OptionImportion.TagCle];
                // With the TagCle option set to True, the stored tag is the EAN-13 computed by
                // CalculEan from the fitted value, not the raw text.
                if (generetag.TBool == Common.TBool.True)
                {
                    ligne.Tag = TemplateObjet.API.Ean13.CalculEan(ligne.Tag);
                }
                if(!_HTag.Contains(ligne.Tag))
                    _HTag.Add(ligne.Tag);
            }
        }

        protected override void Enregistrement(ContexteMetier ContexteMetier)
        {
            // With no tags collected, the progress bar is still set up but nothing is saved,
            // replicated or logged.
            ProgressInit(ContexteMetier, 1, true);
            List<string> lst = new List<string>();
            lst.AddRange(_HTag);
            if (lst.Count > 0)
            {
                ContexteMetier.IncProgress(1);

                ActionCde metieraction = new ActionCde();

                // All tags go through one ActionCde, which is loaded, flagged and saved in that
                // order; replication is requested only after the save returns.
                metieraction.LoadTag(ContexteMetier, lst);
                metieraction.SetAction(true);
                metieraction.Sauvegarde(ContexteMetier, false);

                ContexteMetier.SendToReplicateur(this.AddControlFile(), Constantes.RepPriorities.NORMAL, Constantes.JobTypes.IMPORT, null, false);


                foreach (var item in lst)
                {
                    IExtracteur.Message(string.Format("Acquittement de la commande : {0} ", item));
                }
            }
        }


        public override Common.TImp TypeImport
        {
            get { return Common.TImp.AcquittementCde; }
        }


    }
}
