/*
 * Imports shops into the magasin table, using code_magasin both as Nom and as Code, with an
 * optional name and city. The constructor looks up the magasin column descriptions once, so
 * ImportSuite can pass each value through ALaBonneTaille with its column. ImportSuite returns a
 * _Magasin for every line, and GenerationField copies its non-null values into fields.
 * GenerationFieldInsert adds the default country, company and currency numbers from the user's
 * LocalComportement.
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
	public class IMagasin : IBaseGeneral
	{
		protected class _Magasin : _DonneeSup
		{
			public string Nom = "";
			public string Ville = "";
		};

		private InfoTable _ITable;
		private DescriptionChamp _INom;
		private DescriptionChamp _IVille;

		public IMagasin(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
			// These are looked up once per importer, and _INom and _IVille are then reused for
			// every line.
			_ITable = _IExtracteur.InfoTables.ReturnObject("magasin");
			_INom = _ITable.Champs.ReturnObject("nom");
			_IVille = _ITable.Champs.ReturnObject("ville");
		}

		public override TImp TypeImport
		{
			get { return TImp.Magasin; }
		}

		public override string TitreTraitement
		{
			get { return LoadResources.LoadPack.Translate("Importation des magasins"); }
		}

		public override string ActionTraitement
		{
			get { return LoadResources.LoadPack.Translate("Traitement des magasins"); }
		}

		public override string Table
		{
			get { return "magasin"; }
		}

		public override string Nom
		{
			get { return "code_magasin"; }
		}

		public override string Code
		{
			get { return "code_magasin"; }
		}

		protected override _DonneeSup ImportSuite(ProgressTraitment Source, int Cpt,
			string Ligne)
		{
			_Magasin Magasin = new _Magasin();
			InfoChamp InfoNomChamp = _InfoImportation[ChampDImportation.NomMagasin];
			// An inactive field is stored as null rather than as an empty string, so
			// GenerationField leaves that column out instead of writing an empty value.
			if (InfoNomChamp.Actif == true)
				Magasin.Nom = ALaBonneTaille(InfoNomChamp.Champ, _INom);
			else
				Magasin.Nom = null;
			InfoChamp InfoVilleChamp = _InfoImportation[ChampDImportation.VilleMagasin];
			if (InfoVilleChamp.Actif == true)
				Magasin.Ville = ALaBonneTaille(InfoVilleChamp.Champ, _IVille);
			else
				Magasin.Ville = null;

			return Magasin;
		}

		protected override void GenerationField(_ImportBase ImportBase, Fields Fields)
		{
			// The cast has no check, so it relies on ImportSuite returning a _Magasin for each
			// line; that method never returns null.
			_Magasin Vil = (_Magasin)ImportBase.DonneeSup;
			if (Vil.Nom != null)
				Fields.Add(new Field("nom", Vil.Nom));
			if (Vil.Ville != null)
				Fields.Add(new Field("ville", Vil.Ville));
		}

		protected override void GenerationFieldInsert(_ImportBase ImportBase, Fields Fields)
		{
			Fields.Add(new Field("no_pays", _UserParams.LocalComportement.PaysDefaut));
			Fields.Add(new Field("no_societe", _UserParams.LocalComportement.SocieteDefaut));
			Fields.Add(new Field("no_monnaies", _UserParams.LocalComportement.MonnaieDefaut));
		}
	}
}
