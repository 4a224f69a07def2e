/*
 * Imports brands into the marque table, with code_marque as Code and nom as Nom. On insert it adds
 * the default country from the user's LocalComportement. It also appends a lienfourmarque row that
 * ties the brand to the supplier held in _No_Fournisseur.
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
	public class IMarque : IBaseGeneral
	{
		public IMarque(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
		}

		public override TImp TypeImport
		{
			get { return TImp.Marque; }
		}

		public override string TitreTraitement
		{
			get { return LoadResources.LoadPack.Translate("Importation des marques"); }
		}

		public override string ActionTraitement
		{
			get { return LoadResources.LoadPack.Translate("Traitement des marques"); }
		}

		public override string Table
		{
			get { return "marque"; }
		}

		public override string Nom
		{
			get { return "nom"; }
		}

		public override string Code
		{
			get { return "code_marque"; }
		}

		protected override void GenerationFieldInsert(_ImportBase ImportBase, Fields Fields)
		{
			Fields.Add(new Field("no_pays", _UserParams.LocalComportement.PaysDefaut));
		}

		protected override void AddInsert(_ImportBase ImportBase, Instruction Instruction)
		{
			// The link goes into the Instructions list of the insert being built. Its no_marque is
			// given as an empty string, and no_fournisseur comes from _No_Fournisseur, which this
			// class does not set itself.
			InstInsertLienMagic InstLien;
			InstLien = new InstInsertLienMagic("lienfourmarque", new Field[] 
			{ 
				new Field("no_marque", ""),
				new Field("no_fournisseur", _No_Fournisseur)
			}, false);

			Instruction.Instructions.Add(InstLien);
		}
	}
}
