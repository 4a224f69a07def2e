/*
 * Imports meta-central classifications into the classification table through
 * MetierMeta.Importation, matching on TagMeta and writing the libellé.
 */
using System.Collections.Generic;
using norroZo;
using RepGestionBase;
using ralrifen_GestionStock.Metier.Import;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	public partial class MetierClassification
	{
		/// <summary>
		/// Classification du méta-central.
		/// </summary>
		public class Classification
		{
			public string TagMeta;
			public string Libelle;

			public static bool Importation(ContexteMetier ContexteMetier, List<Classification> Classifications, MetaCentral.EtatServeur EtatServeur)
			{
				// A null Libelle is written as an empty string; the returned bool comes straight
				// from MetierMeta.Importation.
				return MetierMeta.Importation(ContexteMetier, "classification", Classifications, c => c.TagMeta, (c, t) => t["libelle"] = c.Libelle ?? "");
			}
		}

		public class WebConnectClassification { }

		public class WebConnectClassificationComplete { }
	}
}
