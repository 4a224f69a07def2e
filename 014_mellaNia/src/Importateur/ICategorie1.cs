/*
 * Sets up the generic base import for categories 1: supplier codes are mapped through
 * ref_categorie1.code_categorie1, and Code_Polaris is matched against categorie1.libelle.
 */
using LoadResources;
using mellaNia.Common;
using mellaNia.Utilitaire;
using TemplateObjet.ParamsControl;

namespace mellaNia.Importateur
{
	public class ICategorie1 : IBaseGeneral
	{
		public ICategorie1(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier) { }

		public override TImp TypeImport { get { return TImp.Cat1; } }

		public override string TitreTraitement { get { return LoadPack.Translate("Importation des catégories 1"); } }
		public override string ActionTraitement { get { return LoadPack.Translate("Traitement des catégories 1"); } }

		/// <summary>
		/// The base class also derives the mapping table "ref_categorie1" from this name.
		/// </summary>
		public override string Table { get { return "categorie1"; } }
		public override string Nom { get { return "libelle"; } }
		public override string Code { get { return "code_categorie1"; } }
	}
}
