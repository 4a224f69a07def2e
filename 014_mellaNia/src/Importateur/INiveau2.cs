/*
 * Configures the shared base importer for level-2 records. Its overrides give the Niv2 import
 * kind, the translated progress texts, and the table and column names "niveau2", "libelle" and
 * "code_niveau2".
 */
using LoadResources;
using mellaNia.Common;
using mellaNia.Utilitaire;
using System;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace mellaNia.Importateur
{
    public class INiveau2 : IBaseGeneral
    {
        /// <summary>
        /// The constructor only forwards its four arguments to the base constructor and adds no
        /// fields or logic.
        /// </summary>
        public INiveau2(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier) { }
        public override TImp TypeImport { get { return TImp.Niv2; } }
        public override String TitreTraitement { get { return LoadPack.Translate("Importation des niveaux 2"); } }
        public override String ActionTraitement { get { return LoadPack.Translate("Traitement des niveaux 2"); } }
        public override String Table { get { return "niveau2"; } }
        public override String Nom { get { return "libelle"; } }
        public override String Code { get { return "code_niveau2"; } }
    }
}
