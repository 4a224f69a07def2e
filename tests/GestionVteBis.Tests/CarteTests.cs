using System;
using System.Linq;
using System.Windows.Forms;
using Listes;
using ObnoTor;
using TemplateRecord;
using Xunit;

namespace GestionVteBis.Tests
{
	/// <summary>
	/// Un type de carte interne (15001) et une carte de 50 (15001) au code 27000000150015.
	/// </summary>
	public class BaseCartePrepayee : IDisposable
	{
		public BaseCartePrepayee()
		{
			Vider();
			Session.Sql("INSERT INTO cp_param (no_cp_param, libelle) VALUES (15001, 'Carte cadeau')");
			Session.Sql("INSERT INTO code (no_code, type, code) VALUES (15002, 12, '2700000150015')");
			Session.Sql("INSERT INTO cp_carte (no_cp_carte, no_cp_param, no_code, valeur, date_emit, date_depart, code) VALUES (15001, 15001, 15002, 50, current_date, current_date, '1234')");
		}

		void Vider()
		{
			Session.Sql("DELETE FROM cp_carte WHERE no_cp_carte = 15001");
			Session.Sql("DELETE FROM code WHERE no_code = 15002");
			Session.Sql("DELETE FROM cp_param WHERE no_cp_param = 15001");
		}

		public void Dispose()
		{
			Vider();
		}
	}

	[Collection("Session")]
	public class CarteTests : IClassFixture<BaseCartePrepayee>
	{
		readonly Session _S;
		public CarteTests(Session s, BaseCartePrepayee b) { _S = s; }

		/// <summary>
		/// La fiche d'une carte, ouverte comme la liste des cartes internes de 001 l'ouvre (son TypeFormSaisie) :
		/// elle montre le code et le montant de la carte, le code et le type ne se changent plus ; verrouillée avec
		/// un nouveau mot de passe, elle s'enregistre.
		/// </summary>
		[Fact]
		public void LaFicheDUneCarteLaVerrouilleAvecUnNouveauMotDePasse()
		{
			IBrowseRecordFormTemplate fiche = (IBrowseRecordFormTemplate)Activator.CreateInstance(Type.GetType("GestionVteBis.Cartepaiement.ModifCartePaiement, GestionVteBis"));
			VForm f = fiche.CreateRecordWindow(_S.Caisse);
			f.Owner = _S.Caisse;
			fiche.LoadData("15001", false, "");
			Session.Attendre(() => f.IsShown && f.Enabled && Session.Champ<Control>(fiche, "vCodeBarre").Text != "", "la carte");
			Assert.Equal("2700000150015", Session.Champ<Control>(fiche, "vCodeBarre").Text);
			Assert.False(Session.Champ<Control>(fiche, "vCodeBarre").Enabled);
			Assert.False(Session.Champ<Control>(fiche, "avRechTypeCarte").Enabled);
			Session.Champ<CheckBox>(fiche, "vVerrou").Checked = true;
			Session.Champ<Control>(fiche, "vPass1").Text = "9876";
			Session.Champ<Control>(fiche, "vPass2").Text = "9876";
			f.AcceptButton.PerformClick();
			Session.Attendre(() => f.IsDisposed, "l'enregistrement de la carte");
			Assert.Equal(1L, Session.Sql("SELECT count(*) FROM cp_carte WHERE no_cp_carte = 15001 AND verrou AND code = '9876' AND valeur = 50"));
		}

		/// <summary>
		/// Deux mots de passe différents : la fiche refuse l'enregistrement et reste ouverte.
		/// </summary>
		[Fact]
		public void DeuxMotsDePasseDifferentsNeSEnregistrentPas()
		{
			IBrowseRecordFormTemplate fiche = (IBrowseRecordFormTemplate)Activator.CreateInstance(Type.GetType("GestionVteBis.Cartepaiement.ModifCartePaiement, GestionVteBis"));
			VForm f = fiche.CreateRecordWindow(_S.Caisse);
			f.Owner = _S.Caisse;
			fiche.LoadData("15001", false, "");
			Session.Attendre(() => f.IsShown && f.Enabled && Session.Champ<Control>(fiche, "vCodeBarre").Text != "", "la carte");
			Session.Champ<Control>(fiche, "vPass1").Text = "1111";
			Session.Champ<Control>(fiche, "vPass2").Text = "2222";
			f.AcceptButton.PerformClick();
			Session.Calme();
			Assert.False(f.IsDisposed);
			Assert.False(fiche.GetIfRecordValidated());
			f.Close();
			Session.Calme();
			Assert.Equal("1234", Session.Sql("SELECT code FROM cp_carte WHERE no_cp_carte = 15001"));
		}

		/// <summary>
		/// La fiche d'une nouvelle carte : le type choisi, valable 30 jours, lui donne sa date de validité, celle
		/// qu'écrit l'enregistrement.
		/// </summary>
		[Fact]
		public void LeTypeChoisiDonneSaDateDeValiditeALaNouvelleCarte()
		{
			string options = new torbeZo.OptionCPXml { OptionCP = new torbeZo.OptionCP { TypeValidite = torbeZo.Validite.NombreJours, NombreDeJour = 30 } }.ToXml();
			Session.Sql("INSERT INTO cp_param (no_cp_param, libelle, paramobject) VALUES (15002, 'Carte 30 jours', @p0)", options);
			IBrowseRecordFormTemplate fiche = (IBrowseRecordFormTemplate)Activator.CreateInstance(Type.GetType("GestionVteBis.Cartepaiement.ModifCartePaiement, GestionVteBis"));
			VForm f = fiche.CreateRecordWindow(_S.Caisse);
			try
			{
				f.Owner = _S.Caisse;
				fiche.LoadData("", false, "");
				Session.Attendre(() => f.IsShown && f.Enabled, "la fiche d'une nouvelle carte");
				Session.Champ<AvTextBox.AvRechFile>(fiche, "avRechTypeCarte").ChoixNo = 15002;
				AvDateNull validite = Session.Champ<AvDateNull>(fiche, "avValidite");
				Session.Attendre(() => f.Enabled && validite.Date == DateTime.Today.AddDays(30), "le type de carte");
				Assert.Equal(DateTime.Today.AddDays(30), validite.DateNext);
			}
			finally
			{
				f.Close();
				Session.Calme();
				Session.Sql("DELETE FROM cp_param WHERE no_cp_param = 15002");
			}
		}

		/// <summary>
		/// Les détails d'une carte vendue, demandés comme la caisse (031) les demande (new AddInfoCarteNF525(carte, débit,
		/// date de la vente)) : une carte émise la veille, dont le type ne demande pas la date de début, se valide avec
		/// son montant.
		/// </summary>
		[Fact]
		public void LesDetailsDUneCarteEmiseLaVeilleSeValidentSansDemanderSaDateDeDebut()
		{
			Session.Sql("INSERT INTO code (no_code, type, code) VALUES (15003, 12, '2700000150039')");
			Session.Sql("INSERT INTO cp_carte (no_cp_carte, no_cp_param, no_code, valeur, date_emit, date_depart) VALUES (15003, 15001, 15003, 0, current_date - 1, current_date - 1)");
			try
			{
				evroBex.MetierCPCarte carte = evroBex.MetierCPCarte.LoadFromCPCarte(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), 15003L);
				// Sans code-barres à saisir (ForceBarre), le débit de la vente n'est pas lu.
				using (GestionVteBis.Cartepaiement.AddInfoCarteNF525 f = new GestionVteBis.Cartepaiement.AddInfoCarteNF525(carte, null, DateTime.Today))
				{
					f.Show();
					Session.Champ<NumericUpDown>(f, "vValeur").Value = 30m;
					Session.Champ<Button>(f, "vOk").PerformClick();
					Assert.Equal(DialogResult.OK, f.DialogResult);
					Assert.Equal(30m, carte.GetCPCarteValeur());
				}
			}
			finally
			{
				Session.Sql("DELETE FROM cp_carte WHERE no_cp_carte = 15003");
				Session.Sql("DELETE FROM code WHERE no_code = 15003");
			}
		}

		/// <summary>
		/// Les types de cartes internes, ouverts comme le champ de type d'une carte les ouvre (AvRechFile sur cp_param) :
		/// la liste de gestion lit les types de la base ; son bouton Créer ouvre la fiche d'un nouveau type, sans dates
		/// de début et de fin.
		/// </summary>
		[Fact]
		public void LaListeDesTypesDeCartesSOuvreDuChampDeTypeMontreLeTypeEtEnCreeUn()
		{
			AvTextBox.AvRechFile champ = new AvTextBox.AvRechFile { TableToUse = AvTextBox.AvRechFile.table.cp_param };
			_S.Caisse.Controls.Add(champ);
			champ.onClick_vBRecherche();
			Form liste = null;
			Session.Attendre(() => (liste = _S.Caisse.OwnedForms.FirstOrDefault(f => f.GetType().Name == "TCartePaiement")) != null, "la liste des types");
			Browse.Browse types = Session.Champ<Browse.Browse>(liste, "browse");
			Session.Attendre(() => types.IndexReference("15001") >= 0, "le type de carte");
			Session.Attendre(() => types.BCreer.Enabled, "la liste lue");
			types.BCreer.PerformClick();
			RecordObjectContainer fiche = null;
			Session.Attendre(() => (fiche = liste.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && fiche.IsShown && fiche.Enabled, "la fiche d'un nouveau type");
			Session.Calme();
			Assert.False(Session.Champ<AvDateNull>(fiche.Child, "avDateDeb").IsUsed || Session.Champ<AvDateNull>(fiche.Child, "avDateFin").IsUsed);
			fiche.Close();
			liste.Close();
			_S.Caisse.Controls.Remove(champ);
		}
	}
}
