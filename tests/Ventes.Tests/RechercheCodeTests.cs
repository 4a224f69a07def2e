using System;
using System.Collections.Generic;
using System.Linq;
using evroBex;
using evroBex.Tests;
using PlugIns;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// Codes typed in the sales screen's search box that the code search (QueVeuxTu) gives as something else than an
	/// article: a voucher, a prepaid card (pre-encoded or not), a sale's return code, a seller.
	/// </summary>
	public partial class VenteTests
	{
		/// <summary>The store's prepaid card type (the card article of Base), as its window saves it.</summary>
		void TypeDeCarte(bool PreEncode)
		{
			MetierCPParam type = MetierCPParam.CreateFromCPParam(_C.B.Ctx);
			type.SetCPParamLibelle("Carte cadeau");
			type.SetCPParamNoCritMod(Base.CritmodCarte);
			type.SetMagasin(new List<long> { Base.Magasin });
			type.OptionCP.CodePre = PreEncode;
			type.OptionCP.CodeDeReconnaissance = "21";
			type.Sauvegarde(_C.B.Ctx, true);
		}

		[Fact]
		public void Le_code_d_un_bon_le_prend_en_reglement()
		{
			ralrifen_GestionStock.Metier.Vente.MetierBon bon = new ralrifen_GestionStock.Metier.Vente.MetierBon();
			bon.SetBonDateEmis(_C.B.Ctx, DateTime.Today);
			bon.SetBonTypeBon(_C.B.Ctx, DalvaFen.ComportementReglement.Avoir);
			bon.SetBonMontant(20m);
			bon.SetBonNoMonnaies(Base.Monnaie);
			bon.Sauvegarde(_C.B.Ctx);
			foreach (string t in new[] { "rev_reglement", "reglement" })
				_C.B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, 'avr', 'Avoir', @p1, @p2) ON CONFLICT DO NOTHING", Base.No(90), (int)DalvaFen.ComportementReglement.Avoir, Base.Monnaie);
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2600001");
			Regler(vente, bon.GetBonCode());
			Assert.Equal(bon.GetBonNoBon(), Debit(vente).GetModRegs().Single().GetMetierRetourBon().GetBonNoBon());
		}

		[Fact]
		public void Le_code_d_une_carte_prepayee_non_vendue_la_vend()
		{
			TypeDeCarte(false);
			// An unsold card of 50.00 of that type (its code of type 12)
			_C.B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2700260000019', 12) ON CONFLICT DO NOTHING", Base.No(92));
			_C.B.Sql("INSERT INTO cp_carte (no_cp_carte, no_cp_param, no_code, valeur, date_emit) SELECT @p0, no_cp_param, @p0, 50, now() FROM cp_param WHERE no_critmod = @p1", Base.No(92), Base.CritmodCarte);
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2700260000019");
			Assert.Equal(Base.CritmodCarte, Debit(vente).GetDetVtes().Single().GetNoCritMod());
			Assert.Equal(Base.No(92), Debit(vente).GetDetVtes().Single().GetCPCarte().GetCPCarteNoCPCarte());
		}

		[Fact]
		public void Le_code_d_une_carte_prepayee_pre_encodee_la_vend()
		{
			// (the code readers of the parts loaded, as at the start)
			lock (typeof(PluginManager))
				if (!PluginManager.DefaultManager.GetAllEntries().Any(e => e.ParentPlugin is Ventes.PluginParametrage))
				{
					PluginManager.DefaultManager.LoadPlugins(typeof(Ventes.PluginParametrage).Assembly, true);
					PluginManager.DefaultManager.InitPlugins();
				}
			TypeDeCarte(true);
			// The card's size of order 1 (the two digits after the prefix 21 are its order less one), its code
			_C.B.Sql("INSERT INTO libtaille (no_libtaille, libelle, ordre) VALUES (@p0, '30', 1)", Base.No(93));
			_C.B.Sql("INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin, pva) VALUES (@p0, @p1, @p0, @p2, 30)", Base.No(93), Base.CritmodCarte, Base.Magasin);
			_C.B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2600085', 0)", Base.No(93));
			_C.B.Sql("INSERT INTO critcode (no_critcode, no_critmod, no_libtaille, no_code) VALUES (@p0, @p1, @p0, @p0)", Base.No(93), Base.CritmodCarte);
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, TemplateObjet.API.Ean13.CalculEan("21001234567"));
			MetierDebit.DetVte ligne = Debit(vente).GetDetVtes().Single();
			Assert.Equal(Base.CritmodCarte, ligne.GetNoCritMod());
			Assert.NotNull(ligne.GetCPCarte());
		}

		[Fact]
		public void Le_code_de_retour_d_une_vente_liste_ses_articles()
		{
			StandardVentesNF525 vente = VenteEnEspeces();
			long no = Convert.ToInt64(_C.B.Sql("SELECT max(no_ligvte) FROM ligvte WHERE no_ligvte IN " + Ventes));
			Caisse.Attendre(() => vente.ControlNDebit.Enabled, "le numéro du débit suivant");
			Caisse.Touche(vente.ControlNDebit, System.Windows.Forms.Keys.Tab);
			Caisse.Attendre(() => Debit(vente) != null && vente.ControlRecherche.Enabled, "la vente suivante");
			// The code that the receipt prints as "Code de retour"
			Taper(vente, RepGestionBase.Signature.FormatNF525DocumentTicket(no));
			GestionVente.ListArticle articles = Caisse.Fenetre<GestionVente.ListArticle>();
			Assert.Equal(no, Caisse.Champ<long>(articles, "no_ligvte"));
			articles.Close();
			Caisse.Calme();
		}

		[Fact]
		public void V_et_le_code_d_un_vendeur_change_le_vendeur()
		{
			_C.B.Sql("INSERT INTO rev_user (no_rev_user, code_user, nom, prenom) VALUES (@p0, 83, 'Martin', 'Luc') ON CONFLICT DO NOTHING", Base.No(91));
			_C.B.Sql("INSERT INTO vendeur (no_vendeur, code_vendeur, nom, no_rev_user) VALUES (@p0, 83, 'Martin', @p0) ON CONFLICT DO NOTHING", Base.No(91));
			StandardVentesNF525 vente = Vendre();
			Taper(vente, "v83");
			Caisse.Attendre(() => Debit(vente).GetVendeur()?.No_Vendeur == Base.No(91), "le vendeur");
			Assert.Empty(Debit(vente).GetDetVtes());
			// The sale is written with that seller
			Saisir(vente, "2600001");
			Regler(vente, "esp2", 40m);
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");
			Assert.Equal(Base.No(91), _C.B.Sql("SELECT max(no_vendeur) FROM detvte WHERE no_ligvte IN " + Ventes));
		}
	}
}
