using System;
using System.Collections.Generic;
using norroZo;
using RepGestionBase;

namespace ralrifen_GestionStock.Metier
{
	/// <summary>
	/// Comptage des entrées en magasin (table compteurpassage).
	/// </summary>
	public partial class MetierCompteurPassage
	{
		/// <summary>
		/// Un comptage, tel qu'il part au méta-central (Tag : licence+numéro).
		/// </summary>
		public class Passage
		{
			public string Tag;
			public long NoMagasin;
			public DateTime DatePassage;
			public int NbEntree;
			public DateTime DateModif;

			/// <summary>
			/// Les comptages modifiés depuis DateRef (tous sans date), par paquets de 100 dans l'ordre
			/// des modifications.
			/// </summary>
			public static void ExportCompteurPassage(ContexteMetier ContexteMetier, MetaCentral.EtatServeur EtatServeur, DateTime? DateRef, Action<List<Passage>> action)
			{
				List<Passage> paquet = new List<Passage>();
				ContexteMetier.SqlForEach("SELECT no_compteurpassage, no_magasin, date_passage, nb_entree, t_lastmodif FROM compteurpassage WHERE t_lastmodif > {0} ORDER BY t_lastmodif, no_compteurpassage", d =>
				{
					paquet.Add(new Passage { Tag = MetaCentral.GetTag(d.GetInt64(0), EtatServeur.AppelLicenceID), NoMagasin = d.GetInt64(1), DatePassage = d.GetDateTime(2), NbEntree = d.GetInt32(3), DateModif = d.GetDateTime(4) });
					if (paquet.Count == 100)
					{
						action(paquet);
						paquet = new List<Passage>();
					}
				}, DateRef ?? DateTime.MinValue);
				if (paquet.Count > 0)
					action(paquet);
			}
		}
	}
}
