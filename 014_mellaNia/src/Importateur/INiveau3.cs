/*
 * Configures the shared base importer for level-3 records. It overrides the import kind with Niv3,
 * the translated title and action strings, and the names "niveau3", "libelle" and "code_niveau3".
 */
using LoadResources;
using mellaNia.Common;
using mellaNia.Utilitaire;
using System;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace mellaNia.Importateur
{
    public class INiveau3 : IBaseGeneral
    {
        /// <summary>
        /// Every argument is handed as is to the base constructor; nothing is stored or checked
        /// here.
        /// </summary>
        public INiveau3(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier) { }
        public override TImp TypeImport { get { return TImp.Niv3; } }
        public override String TitreTraitement { get { return LoadPack.Translate("Importation des niveaux 3"); } }
        public override String ActionTraitement { get { return LoadPack.Translate("Traitement des niveaux 3"); } }
        public override String Table { get { return "niveau3"; } }
        public override String Nom { get { return "libelle"; } }
        public override String Code { get { return "code_niveau3"; } }
    }
}
