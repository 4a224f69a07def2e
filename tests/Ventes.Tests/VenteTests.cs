using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using evroBex.Tests;
using LienSGBDM;
using norroZo.Parametre;
using PlugIns;
using RepGestionSQL;
using PortStandIn;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// The till behind the licence: the replicator stand-in (ServiceTest) on the test base, logged in
	/// as the till profile of evroBex's test store (its NUR, store, till 1), the plug-ins' settings of
	/// that store and profile, the receipt printer and the payment terminal on the port stand-in
	/// (files), the main window; the message boxes shown are noted and answered.
	/// </summary>
	sealed class Caisse : IDisposable
	{
		public readonly Base B = new Base();
		readonly ServiceTest _Service;
		readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
		public readonly Form Principale = new Form();
		public readonly string Dossier = Path.Combine(Path.GetTempPath(), "ventes-" + Guid.NewGuid().ToString("N"));
		public readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
		readonly Timer _Boites = new Timer { Interval = 200 };
		static readonly PluginManager Plugins = new PluginManager();

		static Caisse()
		{
			foreach (Type t in new[] { typeof(Ventes.PluginParametrage), typeof(ImpressionDirect.PluginParametrage), typeof(norroZo.PluginParametrage), typeof(ralrifen_GestionStock.PluginParametres), typeof(evroBex.PlugInfos), typeof(solsaVex.PluginpiuClient) })
				Plugins.LoadPlugins(t.Assembly, true);
			Plugins.InitPlugins();
			TOptionFichier.Inscrire();
			Application.ThreadException += (o, e) => Console.WriteLine("exception : " + e.Exception);
		}

		public Caisse()
		{
			Directory.CreateDirectory(Dossier);
			Parametre.Params.DesignMode = false;
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = NetworkLayer.Utilitaires.VNWURL.FromString(Environment.GetEnvironmentVariable("PGTEST_URL")) };
			_Service = new ServiceTest(Environment.GetEnvironmentVariable("PGTEST_URL"));
			// The service and the link on the test store's NUR (the service numbers the tickets)
			RepDaemon.RepDaemonServer service = Champ<RepDaemon.RepDaemonServer>(_Service, "_Server");
			service.Settings.NUR = Base.NUR;
			System.Net.Sockets.TcpClient lien = Champ<System.Net.Sockets.TcpClient>(SGBDM.Replicateur, "_Client");
			string session = service.OpenSession((System.Net.IPEndPoint)lien.Client.LocalEndPoint);
			typeof(RepClient.RepStream).GetProperty("WebAPI").GetSetMethod(true).Invoke(SGBDM.Replicateur, new object[] { new RepClient.WebAPI("http://127.0.0.1:1", session) });
			SGBDM.Replicateur.CurrentService.NUR = Base.NUR;
			SGBDM.Replicateur.CurrentUser.No_Profil = Base.Profil.ToString();
			SGBDM.Replicateur.CurrentToken.NoMagasin = Base.Magasin.ToString();
			SGBDM.Replicateur.CurrentToken.CodeCaisse = 1;
			ParamsSet set = new ParamsSet();
			Plugins.SetParamsList(set);
			MetierParametre p = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), Base.Magasin.ToString(), Base.Profil.ToString());
			p.SetValue("ParamsArrondiRemise", TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty());
			p.SetValue("ParamsArrondiSolde", TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty());
			foreach (string cle in new[] { "ParamsITicket", "ParamsIBande", "ParamsITiroir", "ParamsIFacturette" })
				p.SetValue(cle, Port.SerialiseurOption.LoadFromXML(new Port.SerialiseurOption(new TOptionFichier { Fichier = Path.Combine(Dossier, cle) }).ToXml()));
			p.SetValue("ParamsVenteTaxeVenteDefaut", Base.GroupeTaxe.ToString());
			// The till's cashier is set: the sale starts without asking for one
			p.SetValue("ParamsVenteAutoCaissier", true);
			p.SetValue("ParamsVenteNo_Caissier", Base.Vendeur.ToString());
			Parametre.CurrentUser.Params = p;
			Parametre.CurrentUser.ConfortParams = new TemplateObjet.UtilisateurParam("ventes-test-" + Guid.NewGuid().ToString("N"), false);
			Plugins.ApplyOptions(p);
			logger.ULog.AppLog.LogSystem.LogsCallback = l => Console.WriteLine("journal : " + l.ErrorNo + " " + l.Message + " " + l.FinalException);
			Principale.Show();
			ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
			_Boites.Tick += (o, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
				{
					Messages.Add(f.Text + " : " + Champ<object>(f, "msgbox_text"));
					Console.WriteLine("MessageBox " + Messages.Last());
					f.DialogResult = DialogResult.OK;
					f.Close();
				}
			};
			_Boites.Start();
		}

		public void Dispose()
		{
			_Boites.Dispose();
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Principale).Reverse().ToArray())
				if (!f.IsDisposed) ((ObnoTor.VForm)f as ObnoTor.VForm)?.Kill();
			Principale.Close();
			ObnoTor.WindowsManager.Manager.SetMainWindow(null);
			SGBDM.ListeConnexions.CloseConnections(null);
			SGBDM.ListeConnexions = _Pool;
			_Service.Dispose();
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
			B.Dispose();
			Directory.Delete(Dossier, true);
		}

		/// <summary>
		/// "Ventes|Vendre" as the menu launches it on the till's open day of today: the sales screen opens.
		/// </summary>
		public StandardVentesNF525 Ouvrir()
		{
			// A second article (15.00)
			B.Sql("INSERT INTO critmod (no_critmod, no_modele, libelle, no_collection, no_niveau1, no_niveau2, no_niveau3, no_niveau4) VALUES (@p0, @p1, 'Chemise verte', @p2, @p3, @p3, @p3, @p3) ON CONFLICT DO NOTHING", Base.No(60), Base.Modele, Base.Collection, Base.Critmod);
			B.Sql("INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin, pva, stock) VALUES (@p0, @p1, @p2, @p3, 15, 5) ON CONFLICT DO NOTHING", Base.No(61), Base.No(60), Base.Taille, Base.Magasin);
			// (its code of type 0, by which the sale finds the article of a model and size)
			B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2600002', 0) ON CONFLICT DO NOTHING", Base.No(62));
			B.Sql("INSERT INTO critcode (no_critcode, no_critmod, no_libtaille, no_code) VALUES (@p0, @p1, @p2, @p0) ON CONFLICT DO NOTHING", Base.No(62), Base.No(60), Base.Taille);
			// The cheque, the card through the terminal, the key that ends the sale, and the till's hidden
			// discount payments (online and offline) that a sale read back gets
			foreach (var r in new[] { (Base.No(63), "chq", "Chèque", DalvaFen.ComportementReglement.Cheque), (Base.No(67), "tpe", "Carte (terminal)", DalvaFen.ComportementReglement.Tpe),
				(Base.No(64), "fin", "Fin de vente", DalvaFen.ComportementReglement.AppelRechercheCodePostal),
				(Base.No(40), "r40", "r40", DalvaFen.ComportementReglement.RAndRemise), (Base.No(41), "r41", "r41", DalvaFen.ComportementReglement.RAndRemiseOff) })
				foreach (string t in new[] { "rev_reglement", "reglement" })
					B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, @p1, @p2, @p3, @p4) ON CONFLICT DO NOTHING", r.Item1, r.Item2, r.Item3, (int)r.Item4, Base.Monnaie);
			evroBex.MetierJourneeVente jv = evroBex.MetierJourneeVente.CreateMetierJourneeVente(B.Ctx, DateTime.Today, Base.Magasin, 1, false, false, true);
			jv.Sauvegarde(B.Ctx, true);
			Menu("&Ventes|&Vendre");
			return Fenetre<StandardVentesNF525>();
		}

		/// <summary>Launches the menu entry as the menu does.</summary>
		public static void Menu(string Nom)
		{
			Plugins.GetAllEntries().First(e => e.Name == Nom).Launch();
		}

		public static T Fenetre<T>() where T : Form
		{
			T f = null;
			Attendre(() => (f = Application.OpenForms.OfType<T>().FirstOrDefault(o => o.Visible)) != null, typeof(T).Name);
			return f;
		}

		public static void Attendre(Func<bool> Condition, string Quoi)
		{
			DateTime fin = DateTime.Now.AddSeconds(30);
			while (!Condition())
			{
				if (DateTime.Now > fin)
					foreach (Form f in Application.OpenForms)
						Console.WriteLine("fenêtre " + f.GetType().FullName + " " + f.Text + " " + f.Visible + " " + string.Join(",", f.OwnedForms.Select(o => o.GetType().Name + "/" + o.Visible)));
				Assert.True(DateTime.Now < fin, "Délai dépassé : " + Quoi);
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		public static void Calme()
		{
			for (int i = 0; i < 15; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
		}

		public static T Champ<T>(object Objet, string Nom)
		{
			for (Type t = Objet.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (f != null)
					return (T)f.GetValue(Objet);
			}
			return default(T);
		}

		/// <summary>A key pressed on the control (Tab, Enter, F-keys) as the window gets it.</summary>
		public static bool Touche(Control c, Keys k)
		{
			Message m = Message.Create(c.Handle, 0x100, (IntPtr)(int)(k & Keys.KeyCode), IntPtr.Zero);
			object[] a = { m, k };
			MethodInfo cmd = typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance);
			if ((bool)cmd.Invoke(c, a))
				return true;
			return (bool)typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { k });
		}

		public string Recu(string Cle)
		{
			string f = Path.Combine(Dossier, Cle);
			return File.Exists(f) ? Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(f)) : "";
		}
	}

	public partial class VenteTests : IDisposable
	{
		readonly Caisse _C = new Caisse();

		public void Dispose()
		{
			_C.Dispose();
		}

		/// <summary>The sale being entered on the screen.</summary>
		static evroBex.MetierDebit Debit(StandardVentesNF525 Vente)
		{
			return Caisse.Champ<evroBex.MetierDebit>(Caisse.Champ<OVentesNF525>(Vente, "_OVentes"), "_MetierDebit");
		}

		/// <summary>A code typed in the search box, then Tab, as the cashier does.</summary>
		static void Taper(StandardVentesNF525 Vente, string Code)
		{
			Vente.ControlRecherche.Text = Code;
			Caisse.Touche(Vente.ControlRecherche, Keys.Tab);
		}

		/// <summary>An article's code typed: its line is added.</summary>
		static void Saisir(StandardVentesNF525 Vente, string Code)
		{
			int n = Debit(Vente).GetDetVtes().Count;
			Taper(Vente, Code);
			Caisse.Attendre(() => Debit(Vente).GetDetVtes().Count == n + 1, "la ligne " + Code);
			Caisse.Calme();
		}

		/// <summary>The sales of the test store.</summary>
		static readonly string Ventes = "(SELECT no_ligvte FROM ligvte WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = " + Base.Magasin + "))";

		/// <summary>The sales screen opened from the menu, the new ticket's number validated (Tab): the till's cashier is set, the sale starts on the search box.</summary>
		StandardVentesNF525 Vendre()
		{
			StandardVentesNF525 vente = _C.Ouvrir();
			Caisse.Attendre(() => vente.ControlNDebit.Enabled, "le numéro du débit");
			Caisse.Touche(vente.ControlNDebit, Keys.Tab);
			Caisse.Attendre(() => Debit(vente) != null && vente.ControlRecherche.Enabled, "le début de la vente");
			return vente;
		}

		/// <summary>
		/// A payment: its code typed (the balance), or with an amount or a percentage as the till's payment keys give it.
		/// </summary>
		static void Regler(StandardVentesNF525 Vente, string Type, decimal? Montant = null, decimal? Pourcentage = null)
		{
			int n = Debit(Vente).GetModRegs().Count;
			if (Montant == null && Pourcentage == null)
				Taper(Vente, Type);
			else
				Caisse.Champ<OVentesNF525>(Vente, "_OVentes").AddReglement(Type, Montant, Pourcentage);
			Caisse.Attendre(() => Debit(Vente).GetModRegs().Count == n + 1, "le règlement " + Type);
			Caisse.Calme();
		}

		/// <summary>The code that ends the sale typed (a payment that calls the close): the sale is written, then its receipt printed.</summary>
		static void Terminer(StandardVentesNF525 Vente)
		{
			Taper(Vente, "fin");
			Caisse.Calme();
		}

		[Fact]
		public void Une_vente_de_plusieurs_lignes_avec_remise_et_deux_reglements_s_ecrit_et_s_imprime()
		{
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2600001");
			Saisir(vente, "2600002");
			Saisir(vente, "2600002");
			Assert.Equal(70m, Debit(vente).GetTotalDetail());
			// 10 % off the sale, 20.00 in cash, the rest (43.00) by cheque
			Regler(vente, "rem", null, 10m);
			Regler(vente, "esp2", 20m);
			Regler(vente, "chq");
			// The payments grid shows each amount through its column's procedure
			BReglementVente reglements = vente.ListReglement;
			string[] montants = reglements.Items.Cast<Listes.BListViewItem>().Select(l => l.data[reglements.Montant.Index].formatText(reglements.Montant)).ToArray();
			Assert.True(montants.Any(m => m.Contains("20.00")) && montants.Any(m => m.Contains("43.00")), string.Join(" | ", montants));
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");

			Assert.Equal("3 63.00000", _C.B.Sql("SELECT count(*) || ' ' || sum(pvtttc) FROM detvte WHERE no_ligvte IN " + Ventes));
			Assert.Equal("chq:43.00000 esp2:20.00000 rem:7.00000", _C.B.Sql("SELECT string_agg(r.type_reg || ':' || m.rg, ' ' ORDER BY r.type_reg) FROM modreg AS m JOIN reglement AS r USING (no_reglement) WHERE m.no_ligvte IN " + Ventes));
			string ticket = _C.Recu("ParamsITicket");
			Assert.Contains("[2 600 001]", ticket);
			Assert.Contains("TOTAL          63.00", ticket);
			Assert.Contains("Rem-                              (7.00)", ticket);
			Assert.Contains("Chq-                               43.00", ticket);
			// A new ticket waits for its number
			Caisse.Attendre(() => Debit(vente) == null || Debit(vente).GetDetVtes().Count == 0, "le ticket suivant");
		}

		/// <summary>A sale of one article (2600001) paid 40.00 in cash, closed and its receipt printed.</summary>
		StandardVentesNF525 VenteEnEspeces()
		{
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2600001");
			Regler(vente, "esp2", 40m);
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");
			return vente;
		}

		/// <summary>The till utilities (F8), opened while the next ticket asks for its cashier.</summary>
		static GestionVente.UtilitaireCaisseNF525 Utilitaires(StandardVentesNF525 vente)
		{
			Parametre.CurrentUser.Params.SetValue("ParamsVenteAutoCaissier", false);
			Caisse.Attendre(() => vente.ControlNDebit.Enabled, "le numéro du débit suivant");
			Caisse.Touche(vente.ControlNDebit, Keys.Tab);
			Caisse.Attendre(() => vente.ControlCaissier.Enabled, "le caissier");
			Caisse.Touche(vente, Keys.F8);
			return Caisse.Fenetre<GestionVente.UtilitaireCaisseNF525>();
		}

		/// <summary>
		/// The sale's lines show their sub-family and label; before the next sale, while the cashier is asked for, F8
		/// opens the till utilities on their actions, each shown by its name.
		/// </summary>
		[Fact]
		public void Les_lignes_et_les_actions_de_F8_se_montrent_par_leur_nom()
		{
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2600001");
			BDetailVente lignes = vente.ListDetvte;
			Assert.Equal("Divers", lignes.Items[0].data[lignes.RFS.Index].formatText(lignes.RFS));
			Assert.Equal("[2 600 001]", lignes.Items[0].data[lignes.Libelle.Index].formatText(lignes.Libelle));
			Regler(vente, "esp2", 40m);
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");

			GestionVente.UtilitaireCaisseNF525 u = Utilitaires(vente);
			// (its reads done)
			for (int i = 0; i < 10; i++)
				Caisse.Calme();
			Listes.BListView actions = Caisse.Champ<AvTextBox.AvListEnum>(u, "avAction");
			Assert.Equal("1 - Ticket", actions.Items[0].data[0].formatText(actions.Columns[0]));
			u.Close();
			Caisse.Calme();
		}

		/// <summary>
		/// A sale of three articles to a customer with a loyalty card counting articles (no tier reached yet): the sale
		/// is written with the three articles it adds to the card, and the card counts them.
		/// </summary>
		[Fact]
		public void Une_vente_a_une_carte_de_fidelite_s_ecrit_avec_ses_articles()
		{
			torbeZo.MetierTypeCarteClient type = new torbeZo.MetierTypeCarteClient();
			type.SetTypeCarteLibelle("Fidélité " + Guid.NewGuid().ToString("N").Substring(0, 6));
			type.SetTypeCarte(torbeZo.TypeCarte.CarteFidelite);
			type.GetOptionFidelite().Declancheur = torbeZo.Declancheur.NbArticle;
			type.GetOptionFidelite().Paliers.Add(100m);
			type.GetOptionFidelite().ListMontant.Add(10m);
			type.SetMagasin(new System.Collections.Generic.List<long> { Base.Magasin });
			type.Sauvegarde(new ContexteFrontEnd(new TemplateObjet.ProgressTraitment()));
			// The customer: his household (store, address) and his card of that type
			_C.B.Sql("INSERT INTO adresses (no_adresses, code_postal, ville) VALUES (@p0, '69001', 'Lyon') ON CONFLICT DO NOTHING", Base.No(73));
			_C.B.Sql("INSERT INTO familleclient (no_familleclient, no_magasin, no_adresses, date_create) VALUES (@p0, @p1, @p2, now()) ON CONFLICT DO NOTHING", Base.No(72), Base.Magasin, Base.No(73));
			_C.B.Sql("INSERT INTO membre (no_membre, nom, no_familleclient, chef) VALUES (@p0, 'Fidèle', @p1, true) ON CONFLICT DO NOTHING", Base.No(71), Base.No(72));
			_C.B.Sql("INSERT INTO carte (no_carte, no_membre, no_typecarte, date_emit, date_validite) VALUES (@p0, @p1, @p2, now(), now() + interval '1 year')", Base.No(70), Base.No(71), type.GetTypeCarteNoTypeCarte());
			try
			{
				StandardVentesNF525 vente = Vendre();
				Caisse.Champ<OVentesNF525>(vente, "_OVentes").ChangeClient(Base.No(71));
				Caisse.Attendre(() => Debit(vente).IsCarte(), "la carte du client");
				Saisir(vente, "2600001");
				Saisir(vente, "2600002");
				Saisir(vente, "2600002");
				Regler(vente, "esp2", 70m);
				Terminer(vente);
				Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");
				Assert.Equal("3 1", _C.B.Sql("SELECT n_article || ' ' || n_passage FROM ligvte WHERE no_carte = @p0", Base.No(70)));
				Assert.Equal("3 3", _C.B.Sql("SELECT n_article || ' ' || total_article FROM carte WHERE no_carte = @p0", Base.No(70)));
			}
			finally
			{
				_C.B.Sql("DELETE FROM carte WHERE no_carte = @p0", Base.No(70));
				_C.B.Sql("DELETE FROM cartemagasin WHERE no_typecarte = @p0", type.GetTypeCarteNoTypeCarte());
				_C.B.Sql("DELETE FROM typecarte WHERE no_typecarte = @p0", type.GetTypeCarteNoTypeCarte());
			}
		}

		/// <summary>The closed sale's grand total shows its amount by tax rate in the grand totals window (GrandX).</summary>
		[Fact]
		public void Le_grand_total_de_la_vente_montre_son_montant_par_taux()
		{
			StandardVentesNF525 vente = VenteEnEspeces();
			long no = Convert.ToInt64(_C.B.Sql("SELECT max(no_ligvte) FROM ligvte WHERE no_ligvte IN " + Ventes));
			GrandX g = new GrandX();
			g.Show();
			Browse.Browse liste = Caisse.Champ<Browse.Browse>(g, "bGT");
			Func<string, Listes.BColumnHeader> colonne = t => Enumerable.Range(0, liste.Columns.Count).Select(c => liste.Columns[c]).Single(c => c.Text == t);
			Listes.BColumnHeader ticket = colonne("Code du ticket"), taux = colonne("Montant par taux");
			int ligne = -1;
			Caisse.Attendre(() => (ligne = Enumerable.Range(0, liste.Items.Count).Where(i => liste.Items[i].data[ticket.Index].formatText(ticket) == no.ToString()).DefaultIfEmpty(-1).First()) >= 0, "le grand total du ticket");
			Assert.Equal(string.Format("{0} à {1:p} ", 40m, 0.2m), liste.Items[ligne].data[taux.Index].formatText(taux));
			g.Close();
		}

		[Fact]
		public void Un_retour_d_article_s_ecrit_en_ligne_negative_rendue_en_especes()
		{
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2600001");
			// The returned article's quantity set to -1 in the lines' quantity column
			BDetailVente lignes = vente.ListDetvte;
			lignes.EditCase(0, lignes.Qte.PosIndex);
			((Listes.EditBoxSaisie)lignes.GetControlSaisie()).Edit.Text = "-1";
			int position = lignes.ColSelect;
			object[] a = { Listes.EventArgsEdit.SensValidation.Suivant, position };
			typeof(Listes.BListView).GetMethod("ValidetedEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lignes, a);
			Caisse.Attendre(() => Debit(vente).GetTotalDetail() == -40m, "le retour");
			Regler(vente, "esp2", -40m);
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");

			Assert.Equal("-1 -40.00000", _C.B.Sql("SELECT sum(qt_vte) || ' ' || sum(pvtttc) FROM detvte WHERE no_ligvte IN " + Ventes));
			Assert.Equal(-40m, _C.B.Sql("SELECT sum(rg) FROM modreg WHERE no_ligvte IN " + Ventes));
			Assert.Contains("(1)-1 x [2 600 001]              (40.00)", _C.Recu("ParamsITicket"));
			Assert.Contains("TOTAL        (40.00)", _C.Recu("ParamsITicket"));
		}

		[Fact]
		public void Une_vente_vide_est_refusee_et_l_ecran_dit_pourquoi()
		{
			StandardVentesNF525 vente = Vendre();
			Terminer(vente);
			Caisse.Attendre(() => _C.Messages.Count > 0, "le message");

			Assert.Equal(0L, _C.B.Sql("SELECT count(*) FROM ligvte WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = @p0)", Base.Magasin));
			Assert.Equal("", _C.Recu("ParamsITicket"));
			Assert.Equal(new[] { "Erreur : Débit vide" }, _C.Messages);
			// The sale stays open on the screen
			Assert.NotNull(Debit(vente));
		}

		/// <summary>The amount typed in the payment's amount cell, then Tab, as the cashier does.</summary>
		static void Montant(StandardVentesNF525 Vente, int Ligne, string Montant)
		{
			BReglementVente reglements = Vente.ListReglement;
			reglements.EditCase(Ligne, reglements.Montant.PosIndex);
			Caisse.Champ<TextBox>(reglements.GetControlSaisie(), "_Edit").Text = Montant;
			typeof(Listes.BListView).GetField("_TabPress", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(reglements, true);
			object[] a = { Listes.EventArgsEdit.SensValidation.Suivant, reglements.ColSelect };
			typeof(Listes.BListView).GetMethod("ValidetedEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(reglements, a);
			Caisse.Calme();
		}

		[Fact]
		public void Le_paiement_par_carte_passe_par_le_terminal_refuse_il_n_est_pas_garde_accepte_il_est_verrouille()
		{
			string terminal = Path.Combine(_C.Dossier, "tpe");
			// The request as the terminal receives it: till 01, 40.00 in cents, answer wanted, debit, card, euro
			string demande = Regex.Escape("\u0002" + "01" + "00004000" + "100" + "978");
			ProtConcert.OptionTPE.OptionTpe.Actif = true;
			ProtConcert.OptionTPE.OptionTpe.TpePort = new TOptionFichier { Fichier = terminal };
			try
			{
				StandardVentesNF525 vente = Vendre();
				Saisir(vente, "2600001");
				Regler(vente, "tpe");
				evroBex.MetierDebit.ModReg carte = Debit(vente).GetModRegs().Single();
				// The terminal refuses: the payment is not validated by it
				ProtConcert.OptionTPE.OptionTpe.Reponse = ProtConcert.StatTpe.TpeAccRetourTransactionRefuser;
				Montant(vente, 0, "40");
				Assert.Equal(1, Regex.Matches(_C.Recu("tpe"), demande).Count);
				Assert.False(carte.IsVerrouTPE);
				// Asked again, it accepts: the payment is locked, the sale is written with it
				ProtConcert.OptionTPE.OptionTpe.Reponse = ProtConcert.StatTpe.TpeAccRetourTransactionAccepter;
				Montant(vente, 0, "40");
				Assert.Equal(2, Regex.Matches(_C.Recu("tpe"), demande).Count);
				Assert.True(carte.IsVerrouTPE);
				Terminer(vente);
				Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");
				Assert.Equal("tpe:40.00000:true", _C.B.Sql("SELECT string_agg(r.type_reg || ':' || m.rg || ':' || m.verroutpe, ' ') FROM modreg AS m JOIN reglement AS r USING (no_reglement) WHERE m.no_ligvte IN " + Ventes));
			}
			finally
			{
				ProtConcert.OptionTPE.OptionTpe.Actif = false;
				ProtConcert.OptionTPE.OptionTpe.Reponse = ProtConcert.StatTpe.TpeAccRetourTransactionAccepter;
			}
		}

		[Fact]
		public void Le_ticket_precedent_se_reimprime_par_les_utilitaires_de_caisse()
		{
			StandardVentesNF525 vente = VenteEnEspeces();
			int imprime = _C.Recu("ParamsITicket").Length;
			// The next ticket asks for its cashier: F8 opens the till utilities on the last ticket, "1 - Ticket" prints it again
			GestionVente.UtilitaireCaisseNF525 utilitaires = Utilitaires(vente);
			Caisse.Attendre(() => utilitaires._MetierDebit != null, "le dernier ticket");
			Assert.Equal(Convert.ToInt64(_C.B.Sql("SELECT max(n_debit) FROM ligvte WHERE no_ligvte IN " + Ventes)), utilitaires._MetierDebit.GetLigVteNDebit());
			Caisse.Champ<AvTextBox.AvListEnum>(utilitaires, "avAction").SelectedItem = GestionVente.ActionF8.Ticket;
			Caisse.Champ<Button>(utilitaires, "vOk").PerformClick();
			// A copy is a duplicate: its reason is asked
			Templates.ModificationDuplicata duplicata = Caisse.Fenetre<Templates.ModificationDuplicata>();
			Caisse.Attendre(() => duplicata.IsShown, "le motif");
			Caisse.Champ<TextBox>(duplicata, "vTextBoxMotif").Text = "Ticket perdu";
			Caisse.Champ<Button>(duplicata, "vButtonOk").PerformClick();
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Length > imprime, "la réimpression");
			Caisse.Calme();

			string copie = _C.Recu("ParamsITicket").Substring(imprime);
			Assert.Contains("[2 600 001]", copie);
			Assert.Contains("TOTAL          40.00", copie);
			Assert.Contains("Duplicata Nb : 1 du ", copie);
			// The copy is recorded with its reason (NF525)
			Assert.Equal("Ticket perdu:1", _C.B.Sql("SELECT string_agg(motif || ':' || ticket, ' ') FROM duplicata WHERE no_ligvte IN " + Ventes));
		}

		[Fact]
		public void La_facturette_du_ticket_precedent_s_imprime_par_les_utilitaires_de_caisse()
		{
			StandardVentesNF525 vente = VenteEnEspeces();
			GestionVente.UtilitaireCaisseNF525 utilitaires = Utilitaires(vente);
			Caisse.Attendre(() => utilitaires._MetierDebit != null, "le dernier ticket");
			// "Facturette": the sale's invoice, for the customer typed, printed on the invoice station of the ticket printer
			Caisse.Champ<AvTextBox.AvListEnum>(utilitaires, "avAction").SelectedItem = GestionVente.ActionF8.Facturette;
			Caisse.Champ<TextBox>(utilitaires, "vTextBoxNomClient").Text = "Durand";
			Caisse.Champ<TextBox>(utilitaires, "vTextBoxAddr1").Text = "1 rue Haute";
			Caisse.Champ<TextBox>(utilitaires, "vTextBoxCodePostal").Text = "69000";
			Caisse.Champ<TextBox>(utilitaires, "vTextBoxVille").Text = "Lyon";
			Caisse.Champ<AvTextBox.AvRechFile>(utilitaires, "avRechFilePays").ChoixNo = Base.Pays;
			Caisse.Champ<Button>(utilitaires, "vOk").PerformClick();
			// (the slip is written to its end, then the window, which stays open, is given back)
			Caisse.Attendre(() => _C.Recu("ParamsIFacturette").Contains("Signature") && utilitaires.Enabled, "la facturette");

			string facturette = _C.Recu("ParamsIFacturette");
			Assert.Contains("69000 Lyon", facturette);
			Assert.Contains("[2 600 001]", facturette);
			Assert.Contains("TOTAL                                  40.00", facturette);
			Assert.Contains("Durand", facturette);
			Assert.Equal("Durand", _C.B.Sql("SELECT string_agg(ac_nom, ' ') FROM facture WHERE no_ligvte IN " + Ventes));
			utilitaires.Close();
		}
	}
}
