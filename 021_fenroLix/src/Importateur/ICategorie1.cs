/*
 * Adapts the general import behaviour of IBaseGeneral to first-level categories by supplying fixed
 * values: the import type, the mapping type, the table "categorie1" and its label and code field
 * names.
 */
using LoadResources;
using TemplateObjet.ParamsControl;
using fenroLix.Common;
using fenroLix.Utilitaire;
using static ralrifen_GestionStock.Metier.Import.MetierRefMapping;
using Systeme.Metier;
using Systeme.Metier.DataAccess;
using Systeme;
using GestionBase;

namespace fenroLix.Importateur
{
    public  class ICategorie1 :IBaseGeneral
    {
        /// <summary>
        /// The string parameter number is converted by ToNo, then handed to the long overload, so
        /// both constructors end with the same setup.
        /// </summary>
        public ICategorie1(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : this(IExtracteur, UserParams, OptionImp, ToNo(No_Param_Referencier)) { }
        public ICategorie1(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, long No_Param_Referencier)
        : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
        {
            // Runs after the base constructor, then overwrites the processing title with its
            // translated text.
            TitreTraitement = LoadPack.Translate("Importation des catégories 1");
        }

        #region | Accesseurs |
        /// <summary>
        /// Each override returns a constant, so every instance describes the same target.
        /// </summary>
        public override TImp TypeImport { get { return TImp.Cat1; } }
        public override TypeRefMapping TypeRefMapping { get { return TypeRefMapping.categorie1; } }
        public override string Table { get { return ("categorie1"); } }
        public override string Nom { get { return "libelle"; } }
        public override string Code { get { return "code_categorie1"; } }
        #endregion

    }
}
