using System;
using System.Collections.Generic;
using norroZo;
using RepGestionBase;
using ralrifen_GestionStock.Metier.Import;

namespace ralrifen_GestionStock.Metier.Mouvement
{
	public partial class MetierModele
	{
		/// <summary>
		/// Modèle du méta-central, rangé par date de modification puis numéro de critère.
		/// </summary>
		public class Modele
		{
			public string TagMeta;
			public string CodeModele;
			public string Libelle;
			public long? NoCritmod;
			public DateTime? DateModif;

			/// <summary>
			/// Demande les pages (page(date, no_critmod) : les modèles qui suivent) jusqu'à une page
			/// vide et importe chacune. Rend vrai s'il y a eu une erreur.
			/// </summary>
			public static bool ImportationModele(ContexteMetier ContexteMetier, MetaCentral.EtatServeur EtatServeur, DateTime? DateRef, Func<DateTime?, long?, List<Modele>> page)
			{
				bool erreur = false;
				long? no = null;
				while (true)
				{
					List<Modele> modeles = page(DateRef, no);
					if (modeles == null || modeles.Count == 0)
						return erreur;
					erreur |= MetierMeta.Importation(ContexteMetier, "modele", modeles, m => m.TagMeta, (m, t) =>
					{
						t["code_modele"] = m.CodeModele ?? "";
						t["libelle"] = m.Libelle ?? "";
					});
					Modele dernier = modeles[modeles.Count - 1];
					if (dernier.DateModif == DateRef && dernier.NoCritmod == no)
						return erreur;
					DateRef = dernier.DateModif;
					no = dernier.NoCritmod;
				}
			}
		}
	}
}
