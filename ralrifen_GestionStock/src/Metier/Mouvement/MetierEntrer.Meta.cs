using System;
using System.Collections.Generic;
using norroZo;
using RepGestionBase;
using RepMetier;
using ralrifen_GestionStock.Metier.Import;

namespace ralrifen_GestionStock.Metier.Mouvement
{
	public partial class MetierEntrer
	{
		/// <summary>
		/// Mouvement de magasin (mvtmagasin) échangé avec le méta-central.
		/// </summary>
		public class Mouvement
		{
			public string Tag;
			public long NoMagasin;
			public int TypeEnt;
			public DateTime? DateValeur;
			public string Libelle;

			/// <summary>
			/// Envoie les mouvements locaux pas encore envoyés (tag vide), puis marque chacun de son
			/// tag (licence+numéro).
			/// </summary>
			public static void ExportMouvements(ContexteMetier ContexteMetier, MetaCentral.EtatServeur EtatServeur, Action<Mouvement> action)
			{
				List<long> nos = ContexteMetier.SqlList<long>("SELECT no_mvtmagasin FROM mvtmagasin WHERE tag = '' AND COALESCE(tagmeta, '') = '' ORDER BY no_mvtmagasin");
				foreach (long no in nos)
				{
					MetierMeta m = new MetierMeta("mvtmagasin");
					m.Load(ContexteMetier, new ChampWhere("mvtmagasin", string.Format("mvtmagasin.no_mvtmagasin = {0}", no)));
					Mouvement mvt = new Mouvement
					{
						Tag = MetaCentral.GetTag(no, EtatServeur.AppelLicenceID),
						NoMagasin = Convert.ToInt64(m.ClassTables[0]["no_magasin"] ?? 0L),
						TypeEnt = Convert.ToInt32(m.ClassTables[0]["typeent"] ?? 0),
						DateValeur = m.ClassTables[0]["datevaleur"] as DateTime?,
						Libelle = Convert.ToString(m.ClassTables[0]["libelle"])
					};
					action(mvt);
					m.ClassTables[0]["tag"] = mvt.Tag;
					m.Sauvegarde(ContexteMetier);
				}
			}

			/// <summary>
			/// Importe les mouvements du méta-central qui suivent le dernier reçu
			/// (EtatServeur.TagMouvement), un par un (suivant(tag)), jusqu'au dernier.
			/// </summary>
			public static void ImportationMouvements(ContexteMetier ContexteMetier, MetaCentral.EtatServeur EtatServeur, Func<string, Mouvement> suivant, Func<string, List<MetierModele.Modele>> modeleParGencod)
			{
				string tag = EtatServeur.TagMouvement;
				Mouvement mvt;
				while ((mvt = suivant(tag)) != null && MetaCentral.TagExiste(mvt.Tag) && mvt.Tag != tag)
				{
					if (MetierMeta.Importation(ContexteMetier, "mvtmagasin", new[] { mvt }, m => m.Tag, (m, t) =>
					{
						t["no_magasin"] = m.NoMagasin;
						t["typeent"] = m.TypeEnt;
						t["datevaleur"] = m.DateValeur;
						t["libelle"] = m.Libelle ?? "";
					}))
						throw new Exception(string.Format("Le mouvement {0} n'a pas été importé", mvt.Tag));
					tag = mvt.Tag;
				}
			}
		}

		/// <summary>
		/// Stock d'un article d'un magasin.
		/// </summary>
		public class InfStock
		{
			public long NoArticle;
			public long NoMagasin;
			public int Stock;
			public DateTime DateModif;
		}

		/// <summary>
		/// Paquet de stocks envoyé au méta-central.
		/// </summary>
		public class RefStocks
		{
			public List<InfStock> InfStocks = new List<InfStock>();

			/// <summary>
			/// Les stocks des articles modifiés depuis DateRef, par paquets de 500 dans l'ordre des
			/// modifications.
			/// </summary>
			public static void ExportStock(ContexteMetier ContexteMetier, MetaCentral.EtatServeur EtatServeur, DateTime DateRef, Action<RefStocks> action)
			{
				RefStocks paquet = new RefStocks();
				ContexteMetier.SqlForEach("SELECT no_article, COALESCE(no_magasin, 0), stock, t_lastmodif FROM article WHERE t_lastmodif > {0} ORDER BY t_lastmodif, no_article", d =>
				{
					paquet.InfStocks.Add(new InfStock { NoArticle = d.GetInt64(0), NoMagasin = d.GetInt64(1), Stock = d.GetInt32(2), DateModif = d.GetDateTime(3) });
					if (paquet.InfStocks.Count == 500)
					{
						action(paquet);
						paquet = new RefStocks();
					}
				}, DateRef);
				if (paquet.InfStocks.Count > 0)
					action(paquet);
			}
		}
	}
}
