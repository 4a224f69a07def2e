/*
 * Drives the sales menu's map, town-creation and fiscal-export windows from the sales screen. The
 * map tests start a local maps service on a free port and write its address into the
 * ParamsAdresseServiceCartes setting before opening the window. Each test waits on the window's
 * state or the messages received, then checks the graph, the map data, the postal-code rows or the
 * archive's files.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using evroBex.Tests;
using GoogleMaps;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// 015's windows that the sales menu opens: the sales map, the towns' geocoding (the maps service is its stand-in,
	/// stubs/GoogleMaps, named by the setting ParamsAdresseServiceCartes) and the fiscal export.
	/// </summary>
	public partial class VenteTests
	{
		/// <summary>
		/// Port 0 asks the operating system for any free loopback port. The listener is stopped
		/// right away so the port can be given to the maps service.
		/// </summary>
		static int PortLibre()
		{
			var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			l.Start();
			int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		[Fact]
		public void La_carte_des_ventes_compte_les_ventes_par_ville_du_code_postal()
		{
			using (GoogleMapsService maps = new GoogleMapsService(PortLibre(), new Lieu[0]))
			{
				// The setting is written before the menu opens, so the window calls the local
				// service.
				Parametre.CurrentUser.Params.SetValue("ParamsAdresseServiceCartes", "http://127.0.0.1:" + maps.Port);
				_C.B.Sql("INSERT INTO code_postal (no_code_postal, code_poste, ville, no_pays, lat, lng) VALUES (@p0, '26000', 'VALENCE', @p1, 44.93, 4.89) ON CONFLICT DO NOTHING", Base.No(70), Base.Pays);
				// The customer's postal code, as the till asks it at the close
				StandardVentesNF525 vente = Vendre();
				Saisir(vente, "2600001");
				Regler(vente, "esp2", 40m);
				// The postal code is set on the debit before the close, so the stored sale carries
				// the town the map counts by.
				Debit(vente).SetLigVteCodePostal("26000");
				Terminer(vente);
				Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");

				Caisse.Menu("&Ventes|&Carte des ventes");
				GestionVteBis.GeoVentes.GeoVentes carte = Caisse.Fenetre<GestionVteBis.GeoVentes.GeoVentes>();
				GraphStat.Statistique graphe = Caisse.Champ<GraphStat.Statistique>(carte, "statistiques");
				Caisse.Attendre(() => graphe.Stat.Series.Count == 1, "le graphe des ventes");
				// The graph holds one point per town. The upper-case VALENCE inserted for 26000 is
				// expected in the legend as Valence with a count of 1.
				Assert.Equal("Valence:1", string.Join(" ", graphe.Stat.Series[0].Select(d => d.Legende + ":" + d.Valeur)));
				// The map's data, written after its page: the towns and the stores
				string donnees = Caisse.Champ<string>(carte, "_Xml");
				Assert.Contains("<Code_postal>26000</Code_postal>", donnees);
				// (the test store, whose town has no coordinates, at 0)
				Assert.Contains("<Nom>Magasin test</Nom><Lat>0</Lat><Lng>0</Lng>", donnees);
			}
		}

		[Fact]
		public void La_creation_des_villes_enregistre_les_villes_que_le_service_de_cartes_situe()
		{
			Lieu[] lieux = { new Lieu { CodePostal = "9000", Ville = "Gent", Pays = "belgium", Lat = 51.05m, Lng = 3.72m },
				new Lieu { CodePostal = "9001", Ville = "Gent-Noord", Pays = "belgium", Lat = 51.07m, Lng = 3.71m } };
			// The service answers three requests (9000, 9001, 9002 unknown), then its quota is spent: the creation stops
			using (GoogleMapsService maps = new GoogleMapsService(PortLibre(), lieux, 3))
			{
				Parametre.CurrentUser.Params.SetValue("ParamsAdresseServiceCartes", "http://127.0.0.1:" + maps.Port);
				Caisse.Menu("&Ventes|Création des &villes de la carte");
				// The wait ends only when the limit message has been received and no message box
				// or progress window is still open, so the rows are read after the run has fully
				// stopped.
				Caisse.Attendre(() => _C.Messages.Any(m => m.Contains("Limite dépassée")) && !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm" || f.GetType().Name == "ProgressWindow"), "la limite du service");
				// The two places found are stored with lowercased names, and the hyphen in
				// Gent-Noord becomes a space; the unknown 9002 writes nothing.
				Assert.Equal("9000:gent:51.05:3.72 9001:gent noord:51.07:3.71", _C.B.Sql("SELECT string_agg(code_poste || ':' || ville || ':' || lat || ':' || lng, ' ' ORDER BY code_poste) FROM code_postal WHERE no_pays = 327680"));
			}
		}

		[Fact]
		public void Le_controle_fiscal_exporte_les_ventes_de_la_societe_dans_une_archive()
		{
			StandardVentesNF525 vente = VenteEnEspeces();

			Caisse.Menu("&Ventes|&Contrôles fiscaux");
			GestionVteBis.ControleFiscal.controleFiscaux export = Caisse.Fenetre<GestionVteBis.ControleFiscal.controleFiscaux>();
			AvTextBox.AvRechFile societe = Caisse.Champ<AvTextBox.AvRechFile>(export, "avRechFile1");
			// Choosing the company fills the field's text later, so the test waits for it before
			// setting the dates.
			societe.NextGenChoix = Base.Societe;
			Caisse.Attendre(() => societe.Text != "", "la société");
			Caisse.Champ<ObnoTor.AvDate>(export, "avDate1").Date = DateTime.Today;
			Caisse.Champ<ObnoTor.AvDate>(export, "avDate2").Date = DateTime.Today;
			string dossier = Path.Combine(_C.Dossier, "controle");
			Directory.CreateDirectory(dossier);
			Caisse.Champ<AvTextBox.AvRepertoire>(export, "avRepertoire1").Repertoire = dossier;
			Caisse.Champ<Button>(export, "vOk").PerformClick();
			Caisse.Attendre(() => _C.Messages.Any(m => m.Contains("Exportations terminées")), "l'export");

			// Single fails unless the export left exactly one zip file in the folder.
			using (ZipFile zip = new ZipFile(Directory.GetFiles(dossier, "*.zip").Single()))
			{
				Assert.NotNull(zip.GetEntry("Documentation.pdf"));
				string ventes = new StreamReader(zip.GetInputStream(zip.GetEntry("ligvte.csv"))).ReadToEnd();
				// The CSV may start with a byte-order mark, which is trimmed before its header is
				// compared.
				Assert.StartsWith("numdebit;numticket;", ventes.TrimStart('\uFEFF'));
				// The highest debit number among this class's sales must appear in the exported
				// sales file.
				Assert.Contains(Convert.ToString(_C.B.Sql("SELECT max(n_debit) FROM ligvte WHERE no_ligvte IN " + Ventes)), ventes);
			}
		}
	}
}
