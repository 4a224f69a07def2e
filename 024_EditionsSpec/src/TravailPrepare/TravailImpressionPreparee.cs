/*
 * Holds the data for a prepared print job, with XML serialization inherited from SerializableXml.
 * Every list and string field starts out empty rather than null.
 */
using System.Collections.Generic;
using TemplateObjet;

namespace EditionsSpec.TravailPrepare
{
	public class TravailImpressionPreparee : SerializableXml<TravailImpressionPreparee>
	{
		public string b64PDF = "";
		public List<EditionsSpec.Etiquettes.InfoEtiquetteEltron> EltronData = new List<EditionsSpec.Etiquettes.InfoEtiquetteEltron>();
		public List<string> NoLigBons = new List<string>();
		public string No_Etiquette = "";
		public EditionsSpec.Etiquettes.ParamsEtiqEdit ParamsEtiqEdit = new EditionsSpec.Etiquettes.ParamsEtiqEdit();

		public ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt TypeMvt;

		/// <summary>
		/// Copies only TypeMvt from the configuration. All other fields keep their initial values.
		/// </summary>
		public static TravailImpressionPreparee CreateFromConfigurationPlanche(EditionsSpec.Etiquettes.ConfigurationPlanche Configuration)
		{
			TravailImpressionPreparee OutputObject = new TravailImpressionPreparee()
			{
				TypeMvt = Configuration.TypeMvt,
			};

			return OutputObject;
		}
	}
}
