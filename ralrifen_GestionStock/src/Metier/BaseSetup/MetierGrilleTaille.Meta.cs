/*
 * Imports meta-central size grids into grille_taille, matched on TagMeta through
 * MetierMeta.Importation.
 */
using System.Collections.Generic;
using norroZo;
using RepGestionBase;
using ralrifen_GestionStock.Metier.Import;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	public partial class MetierGrilleTaille
	{
		/// <summary>
		/// Grille de tailles du méta-central.
		/// </summary>
		public class GrilleTaille
		{
			public string TagMeta;
			public string Libelle;

			public static bool Importation(ContexteMetier ContexteMetier, List<GrilleTaille> Grilles, MetaCentral.EtatServeur EtatServeur)
			{
				// The setter writes only libelle, a null value becoming an empty string.
				return MetierMeta.Importation(ContexteMetier, "grille_taille", Grilles, g => g.TagMeta, (g, t) => t["libelle"] = g.Libelle ?? "");
			}
		}
	}
}
