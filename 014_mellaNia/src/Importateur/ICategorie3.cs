/*
 * Sets up the IBaseGeneral import for the third category level with property overrides alone. They
 * supply the import kind Cat3, translated progress texts, the table categorie3, libelle as Nom and
 * code_categorie3 as Code. The per-line and saving behaviour is whatever the base class provides.
 */
using DalvaFen;
using RepData;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using RepGestionBase.Replication;

using RepMetier;

using IOTechno;

using mellaNia.Common;
using mellaNia.Utilitaire;

using System.Data.SqlClient;


namespace mellaNia.Importateur
{
	public class ICategorie3 : IBaseGeneral
	{
		public ICategorie3(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier) 
		{
		}

		public override TImp TypeImport
		{
			get { return TImp.Cat3; }
		}

		public override string TitreTraitement
		{
			get { return LoadResources.LoadPack.Translate("Importation des catégories 3"); }
		}

		public override string ActionTraitement
		{
			get { return LoadResources.LoadPack.Translate("Traitement des catégories 3"); }
		}

		public override string Table
		{
			get { return "categorie3"; }
		}

		public override string Nom
		{
			get { return "libelle"; }
		}

		public override string Code
		{
			get { return "code_categorie3"; }
		}
	}
}
