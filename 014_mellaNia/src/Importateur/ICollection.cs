/*
 * Imports collections through IBaseGeneral into the collection table, with code_collection as Code
 * and libelle as Nom, and adds an optional start date. ImportSuite parses the DateDebutCollection
 * field of each line into a _DateCollection kept as the line's extra data. GenerationField later
 * turns that object into a date_debut column. When the field is inactive or cannot be parsed, the
 * extra data is null and no date column is written.
 */
using System;
using System.Collections.Generic;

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
	public class ICollection : IBaseGeneral
	{
		private class _DateCollection : _DonneeSup
		{
			public DateTime DateDebut = DateTime.MinValue;
		};

		public ICollection(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
		}

		public override TImp TypeImport
		{
			get { return TImp.Collection; }
		}

		public override string TitreTraitement
		{
			get { return LoadResources.LoadPack.Translate("Importation des collections"); }
		}

		public override string ActionTraitement
		{
			get { return LoadResources.LoadPack.Translate("Traitement des collections"); }
		}

		public override string Table
		{
			get { return "collection"; }
		}

		public override string Nom
		{
			get { return "libelle"; }
		}

		public override string Code
		{
			get { return "code_collection"; }
		}

		protected override _DonneeSup ImportSuite(ProgressTraitment Source, int Cpt, string Ligne)
		{
			InfoChamp choix = _InfoImportation[ChampDImportation.DateDebutCollection];

			if (choix.Actif == true)
			{
				try
				{
					return new _DateCollection()
					{
						DateDebut = DeFormatDate(choix.Champ, OptionImportion.TypeDate),
					};
				}
				catch
				{
					// A date that DeFormatDate rejects is reported here, and the line carries on
					// with no extra data through the null return below.
					MessageErr(LoadResources.LoadPack.StringFormat("Erreur de format de date ({0})", choix.Champ));
				}
			}

			return null;
		}

		protected override void GenerationField(_ImportBase ImportBase, Fields Fields)
		{
			if (ImportBase.DonneeSup != null)
			{
				_DateCollection DateCollection = (_DateCollection)ImportBase.DonneeSup;
				Fields.Add(new Field("date_debut", DateCollection.DateDebut));
			}
		}
	}
}
