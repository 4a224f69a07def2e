using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using evroBex;
using Ventes.GestionVente;
using Xunit;

namespace VentesListes.Tests
{
	/// <summary>
	/// La fin de journée (F12 de l'écran de vente : FinJourneeNF525) : la remise en banque comptée en
	/// billets et pièces (RemiseBanqueNF525), puis la journée clôturée et son Z sur l'imprimante ticket ;
	/// l'export NF525 des grands totaux (MetierGrandTotalPeriode.Export) et la vérification de leur signature.
	/// </summary>
	[Collection("Session")]
	public class FinJourneeTests : IDisposable
	{
		readonly Session _S;
		readonly Jeu _J = new Jeu();

		public FinJourneeTests(Session s)
		{
			_S = s;
			_J.Poser();
			Parametre.CurrentUser.Params.SetValue("ParamsVenteSortieZ", true);
			Parametre.CurrentUser.Params.SetValue("ParamsVenteSortieBanque", true);
		}

		public void Dispose()
		{
			Parametre.CurrentUser.Params.SetValue("ParamsVenteSortieZ", false);
			Parametre.CurrentUser.Params.SetValue("ParamsVenteSortieBanque", false);
			Parametre.CurrentUser.Params.SetValue("ParamsVenteEnAveugle", false);
			try { _S.Fermer(); }
			finally { _J.Enlever(); }
		}

		[Fact]
		public void La_remise_en_banque_comptee_cloture_la_journee_et_sort_son_z()
		{
			Session.Recu();
			MetierJourneeVente jv = MetierJourneeVente.LoadEntVte(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), _J.NoJour, false, false, false);
			// La fenêtre de vente qui lance la fin de journée
			ObnoTor.VForm vente = new ObnoTor.VForm { Text = "Vente" };
			vente.Show();
			new FinJourneeNF525().Run(vente, jv);
			RemiseBanqueNF525 remise = null;
			Session.Attendre(() => (remise = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Cast<Control>()).OfType<RemiseBanqueNF525>().FirstOrDefault()) != null && remise.FindForm().Visible, "remise en banque");
			Session.Calme();
			// 130 en caisse (100 de fonds, 30 d'espèces) : un billet de 20 et un de 10 vont en banque
			Ventes.NF525.SaisieMonnaies monnaies = Session.Champ<Ventes.NF525.SaisieMonnaies>(remise, "saisieMonnaies1");
			Session.Champ<VegaControl.VNumericUpDown>(monnaies, "vB20").ValueInt = 1;
			Session.Champ<VegaControl.VNumericUpDown>(monnaies, "vB10").ValueInt = 1;
			Assert.Equal(30m, monnaies.GetGestionCaisse().RemiseBanque);
			remise.FindForm().AcceptButton.PerformClick();
			string z = "";
			Session.Attendre(() => (z += Session.Recu()).Contains("Nouveau Fonds"), "Z de la fin de journée");
			Session.Attendre(() => vente.IsDisposed, "fenêtre de vente fermée");
			Assert.Equal(true, Session.Sql("SELECT findejournee FROM entvte WHERE no_entvte = @p0", _J.NoJour));
			Assert.Equal(30m, Session.Sql("SELECT remiseespece FROM gestioncaisse WHERE no_entvte = @p0", _J.NoJour));
			// Le Z de la journée : son C.A., la remise en banque et le fonds qui reste
			Assert.Contains("TOTAL C.A. T.T.C        =      42.50", z);
			Assert.Contains("Remise en Banque(ES)        -      30.00", z);
			Assert.Contains("Nouveau Fonds                     100.00", z);
		}

		/// <summary>
		/// La remise en banque en aveugle (utilitaires de caisse), lancée d'une fenêtre de vente qui n'a pas encore de handle :
		/// la lecture finit dans le thread qui l'a lancée, qui y montre la fenêtre de comptage, dont la liste montre les montants.
		/// </summary>
		[Fact]
		public void La_remise_en_aveugle_s_ouvre_dans_le_thread_qui_la_lance()
		{
			Parametre.CurrentUser.Params.SetValue("ParamsVenteEnAveugle", true);
			MetierJourneeVente jv = MetierJourneeVente.LoadEntVte(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), _J.NoJour, false, false, false);
			using (ObnoTor.VForm vente = new ObnoTor.VForm { Text = "Vente" })
			{
				// Les fils où la fenêtre de vente est désactivée puis réactivée : par la lecture, puis par la fenêtre de comptage
				List<int> fils = new List<int>();
				vente.EnabledChanged += (o, e) => fils.Add(Thread.CurrentThread.ManagedThreadId);
				// La carte bancaire, sans monnaie, remise en aveugle et comptée à 12.50
				Session.Sql($"UPDATE reglement SET remiseaveugle = true, no_monnaies = NULL WHERE no_reglement = {_J.No + 2}; INSERT INTO remiseaveugle VALUES ({_J.No + 2}, {_J.NoJour}, {_J.No + 2}, 12.5)");
				new FinJourneeNF525().RemiseEnBanque(vente, jv);
				Session.Attendre(() => vente.OwnedForms.Any(f => f.Visible), "remise en aveugle");
				RBAvengleNF525 r = vente.OwnedForms[0].Controls.OfType<RBAvengleNF525>().Single();
				Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, fils.Distinct());
				Listes.BListView l = Session.Champ<Listes.BListView>(r, "browse1");
				Listes.BColumnHeader m = Session.Champ<Listes.BColumnHeader>(l, "bMontant");
				Session.Attendre(() => l.Items.Count > 0, "règlements");
				Assert.Contains("12.50", l.Items.Cast<Listes.BListViewItem>().Single().data[m.Index].formatText(m));
				Session.Sql($"DELETE FROM remiseaveugle WHERE no_remiseaveugle = {_J.No + 2}; UPDATE reglement SET no_monnaies = {_J.No} WHERE no_reglement = {_J.No + 2}");
			}
		}

		/// <summary>
		/// La clôture vérifie la signature des ventes du jour (celles posées en lignes n'en ont pas :
		/// défaut d'intégrité noté dans la piste d'audit) puis signe le grand total de la journée ;
		/// l'export NF525 en donne la ligne, dont la signature se vérifie sur les champs exportés.
		/// </summary>
		[Fact]
		public void L_export_nf525_donne_le_grand_total_signe_de_la_journee_cloturee()
		{
			LienSGBDM.ContexteFrontEnd c = new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment());
			Assert.Equal(0, MetierJourneeVente.LoadEntVte(c, _J.NoJour, false, false, false).Cloture(c));
			Assert.Contains(Session.Journal.ToArray(), l => l.Contains("Sur le ticket " + RepGestionBase.Signature.FormatNF525DocumentNoInterne(_J.No + 1)));
			string fichier = System.IO.Path.GetTempFileName();
			try
			{
				int nur = (int)(_J.NoJour & 16383);
				MetierGrandTotalPeriode.Export(c, fichier, nur, _J.Jour, DateTime.Today);
				string code = string.Format("{0:yyyyMMdd}{1}", _J.Jour, nur);
				string[] ligne = System.IO.File.ReadAllLines(fichier).Single(l => l.StartsWith(code + ",periodejournalière ticket,")).Split(',');
				Assert.Equal(code.Substring(0, 8), ligne[2]);
				Assert.Equal("4250", ligne[4]);
				// Les champs signés (code, montants par taux, totaux, heure), le premier/suivant et la signature précédente
				Func<string, string> chaine = gt => string.Join(",", new[] { ligne[0], ligne[3], gt, ligne[5], ligne[6], ligne[7], ligne[8], ligne[9] });
				Assert.True(logger.Crypte.Verifier(chaine(ligne[4]), ligne[10]));
				Assert.False(logger.Crypte.Verifier(chaine("4350"), ligne[10]));
			}
			finally { System.IO.File.Delete(fichier); }
		}
	}
}
