/*
 * Configures the shared base importer for level-4 records. Its properties return Niv4, the
 * translated progress texts, and the names "niveau4", "libelle" and "code_niveau4" used by the
 * base class.
 */
using LoadResources;
using mellaNia.Common;
using mellaNia.Utilitaire;
using System;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace mellaNia.Importateur
{
    public class INiveau4 : IBaseGeneral
    {
        /// <summary>
        /// The four arguments pass straight to the base constructor, so this type differs from the
        /// other levels only in the values its properties return.
        /// </summary>
        public INiveau4(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier) { }
        public override TImp TypeImport { get { return TImp.Niv4; } }
        public override String TitreTraitement { get { return LoadPack.Translate("Importation des niveaux 4"); } }
        public override String ActionTraitement { get { return LoadPack.Translate("Traitement des niveaux 4"); } }
        public override String Table { get { return "niveau4"; } }
        public override String Nom { get { return "libelle"; } }
        public override String Code { get { return "code_niveau4"; } }
    }
}
