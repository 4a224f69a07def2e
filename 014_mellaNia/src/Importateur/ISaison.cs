/*
 * Sets up the IBaseGeneral import for seasons with property overrides alone. They supply the
 * import kind Saison, translated progress texts, the table saison, libelle as Nom and code_saison
 * as Code. The per-line and saving behaviour comes entirely from the base class.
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
	public class ISaison : IBaseGeneral
	{
		public ISaison(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
		}

		public override TImp TypeImport
		{
			get { return TImp.Saison; }
		}

		public override string TitreTraitement
		{
			get { return LoadResources.LoadPack.Translate("Importation des saisons"); }
		}

		public override string ActionTraitement
		{
			get { return LoadResources.LoadPack.Translate("Traitement des saisons"); }
		}

		public override string Table
		{
			get { return "saison"; }
		}

		public override string Nom
		{
			get { return "libelle"; }
		}

		public override string Code
		{
			get { return "code_saison"; }
		}
	}
}
