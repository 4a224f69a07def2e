/*
 * Imports meta-central suppliers into the fournisseur table through MetierMeta.Importation, keyed
 * on TagMeta.
 */
using System.Collections.Generic;
using norroZo;
using RepGestionBase;
using ralrifen_GestionStock.Metier.Import;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Fournisseurs (table fournisseur).
	/// </summary>
	public partial class MetierFournisseur
	{
		/// <summary>
		/// Fournisseur du méta-central.
		/// </summary>
		public class Fournisseur
		{
			public string TagMeta;
			public string Nom;

			public static bool Importation(ContexteMetier ContexteMetier, List<Fournisseur> Fournisseurs, MetaCentral.EtatServeur EtatServeur)
			{
				// Only the nom column is filled, from Nom, with null written as an empty string;
				// the result is the one MetierMeta.Importation gives.
				return MetierMeta.Importation(ContexteMetier, "fournisseur", Fournisseurs, f => f.TagMeta, (f, t) => t["nom"] = f.Nom ?? "");
			}
		}
	}
}
