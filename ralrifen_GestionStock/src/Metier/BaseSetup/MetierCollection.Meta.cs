/*
 * Imports meta-central collections into the collection table, each matched on its TagMeta by
 * MetierMeta.Importation.
 */
using System.Collections.Generic;
using norroZo;
using RepGestionBase;
using ralrifen_GestionStock.Metier.Import;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	public partial class MetierCollection
	{
		/// <summary>
		/// Collection du méta-central.
		/// </summary>
		public class Collection
		{
			public string TagMeta;
			public string Libelle;

			public static bool Importation(ContexteMetier ContexteMetier, List<Collection> Collections, MetaCentral.EtatServeur EtatServeur)
			{
				// The setter copies Libelle into libelle, a null value being stored as an empty
				// string.
				return MetierMeta.Importation(ContexteMetier, "collection", Collections, c => c.TagMeta, (c, t) => t["libelle"] = c.Libelle ?? "");
			}
		}

		public class WebConnectCollection { }
	}
}
