using System.Collections.Generic;
using norroZo;
using RepGestionBase;
using ralrifen_GestionStock.Metier.Import;

namespace ralrifen_GestionStock.Metier
{
	/// <summary>
	/// Listes de diffusion des clients (table clidiffusion).
	/// </summary>
	public partial class MetierCliDiffusion
	{
		/// <summary>
		/// Liste de diffusion du méta-central.
		/// </summary>
		public class Diffusion
		{
			public string TagMeta;
			public string Libelle;

			public static bool Importation(ContexteMetier ContexteMetier, List<Diffusion> Diffusions, MetaCentral.EtatServeur EtatServeur)
			{
				return MetierMeta.Importation(ContexteMetier, "clidiffusion", Diffusions, d => d.TagMeta, (d, t) => t["libelle"] = d.Libelle ?? "");
			}
		}

		public class WebConnecListDiffusionId { }
	}
}
