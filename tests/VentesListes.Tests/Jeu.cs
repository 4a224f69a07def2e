using System;

namespace VentesListes.Tests
{
	/// <summary>
	/// Un magasin, l'utilisateur connecté (profil 1), sa caisse 1 et une journée de ventes d'hier avec deux débits (ligvte, detvte,
	/// modreg) payés en espèces (30.00) et par carte (12.50), posés en lignes par le test.
	/// </summary>
	public class Jeu
	{
		public readonly long No = 31_000_000_000L + (DateTime.Now.Ticks >> 16) % 1_000_000 * 100;
		public readonly int Code = 3100 + (int)(DateTime.Now.Ticks % 800);
		public readonly DateTime Jour;
		/// <summary>La journée, numérotée comme celles de la caisse du poste (NUR dans les 14 bits bas).</summary>
		public long NoJour;

		/// <summary>Une journée d'hier, ou du jour donné.</summary>
		public Jeu(DateTime? Jour = null)
		{
			this.Jour = Jour ?? DateTime.Today.AddDays(-1);
		}

		public void Poser()
		{
			long nur = Convert.ToInt64(LienSGBDM.SGBDM.Replicateur.CurrentService.NUR);
			NoJour = (No << 14) | nur;
			Enlever();
			Session.Sql($@"INSERT INTO monnaies (no_monnaies, nom, symbole, code_int) VALUES ({No}, 'Euro', '€', 'EUR');
				INSERT INTO magasin (no_magasin, code_magasin, nom, ville, no_monnaies, t_symbole) VALUES ({No}, {Code}, 'Magasin listes', 'Lyon', {No}, '€');
				INSERT INTO rev_user (no_rev_user, no_profil, code_user, nom, prenom) VALUES ({No}, 1, 7, 'Dupont', 'Jean');
				INSERT INTO reglement (no_reglement, type_reg, libelle, libellecourt, flag, no_monnaies) VALUES ({No + 1}, 'ESP', 'Espèces', 'ESP', {(int)DalvaFen.ComportementReglement.Espece}, {No}), ({No + 2}, 'CB', 'Carte bancaire', 'CB', 0, {No});
				INSERT INTO entvte (no_entvte, no_magasin, caisse, date_vte, datecreate, ouverture) VALUES ({NoJour}, {No}, 1, @p0, @p0, @p0);
				INSERT INTO gestioncaisse (no_gestioncaisse, no_entvte, no_monnaies, fondcaisse) VALUES ({No}, {NoJour}, {No}, 100);
				INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, heure, pvtttc, pvtht, n_article, ticket, exterieur) VALUES
					({No + 1}, {NoJour}, 1, @p0 + interval '10 hours', 30, 25, 2, 1, false), ({No + 2}, {NoJour}, 2, @p0 + interval '11 hours', 12.5, 10.42, 1, 2, false);
				INSERT INTO detvte (no_detvte, no_ligvte, code, libelle, qt_vte, pv, pvt, pvtttc, pvtht, statutvte, heure) VALUES
					({No + 1}, {No + 1}, 'A1', 'Chemise', 2, 15, 30, 30, 25, 1, @p0 + interval '10 hours'), ({No + 2}, {No + 2}, 'A2', 'Cravate', 1, 12.5, 12.5, 12.5, 10.42, 1, @p0 + interval '11 hours');
				INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, no_monnaies, rg, rght) VALUES
					({No + 1}, {No + 1}, {No + 1}, {No}, 30, 25), ({No + 2}, {No + 2}, {No + 2}, {No}, 12.5, 10.42)", Jour);
			Session.Caches();
		}

		/// <summary>Enlève le jeu, et ceux qu'un test interrompu a laissés (magasins « Magasin listes »).</summary>
		public void Enlever()
		{
			const string magasins = "SELECT no_magasin FROM magasin WHERE nom = 'Magasin listes'";
			const string journees = "SELECT no_entvte FROM entvte WHERE no_magasin IN (" + magasins + ")";
			const string ventes = "SELECT no_ligvte FROM ligvte WHERE no_entvte IN (" + journees + ")";
			Session.Sql($@"DELETE FROM modreg WHERE no_ligvte IN ({ventes}); DELETE FROM detvte WHERE no_ligvte IN ({ventes});
				DELETE FROM ligvte WHERE no_entvte IN ({journees}); DELETE FROM gestioncaisse WHERE no_entvte IN ({journees});
				DELETE FROM his_gestioncaisse WHERE no_entvte IN ({journees}); DELETE FROM grandtotal WHERE code_grandtotal::text = @p0;
				DELETE FROM entvte WHERE no_magasin IN ({magasins}); DELETE FROM reglement WHERE no_monnaies IN ({magasins});
				DELETE FROM rev_user WHERE no_rev_user IN ({magasins}); DELETE FROM monnaies WHERE no_monnaies IN ({magasins});
				DELETE FROM magasin WHERE no_magasin IN ({magasins})", string.Format("{0:yyyyMMdd}{1}", Jour, NoJour & 16383));
		}
	}
}
