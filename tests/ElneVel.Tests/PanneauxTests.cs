using System;
using System.Linq;
using System.Windows.Forms;
using EditionsSpec.Cron;
using ElneVel.CronTabConfControls;
using ElneVel.LocalControls;
using ManagedReports.Cron;
using ObnoTor;
using NetworkLayer.Utilitaires;
using PlugIns;
using RepGestionBase.Utilitaire.TacheCron;
using VegaControl;
using Xunit;
using static ElneVel.Tests.Session;

namespace ElneVel.Tests
{
	/// <summary>
	/// Les panneaux d'arguments des tâches, créés comme la fiche d'une tâche les crée (par le nom de
	/// type que déclare l'entrée PluginCronTache), lus et enregistrés en XML.
	/// </summary>
	[Collection("ElneVel")]
	public class PanneauxTests : IDisposable
	{
		readonly Session _Session = new Session();
		readonly Form _Fiche = new Form();

		public void Dispose()
		{
			_Fiche.Close();
			_Session.Dispose();
		}

		/// <summary>Le panneau de l'entrée de la tâche (de type T), posé dans la fiche et prévenu du propriétaire.</summary>
		ICronConfControl Panneau(Type Tache)
		{
			PluginCronTache entree = PluginManager.DefaultManager.CronTasks.Single(t => t.CallEntry == Tache);
			return Panneau(entree.VisualConfigObjectType);
		}

		ICronConfControl Panneau(string Type)
		{
			ICronConfControl p = (ICronConfControl)(typeof(CronTab).Assembly.CreateInstance(Type) ?? Activator.CreateInstance(System.Type.GetType(Type)));
			p.PostData("1");
			_Fiche.Controls.Add((Control)p);
			_Fiche.Show();
			Calme(_Fiche);
			return p;
		}

		[Fact]
		public void Le_brouillard_de_caisse_garde_ses_options_et_sa_destination()
		{
			ArgsBrouillardConf p = (ArgsBrouillardConf)Panneau(typeof(EditBrouillard));
			// Le brouillard (et non la feuille de journée) : ses options de détail s'activent
			Controle<RadioButton>((Control)p, "vRadioButtonBrouillard").Checked = true;
			foreach (string c in new[] { "vCheckBoxDetail", "vCheckBoxTotal", "vCheckBoxClients" })
				Controle<CheckBox>((Control)p, c).Checked = true;
			SendWorkControl envoi = Controle<SendWorkControl>((Control)p, "sendWorkControl1");
			envoi.SelectedMethod = SendWorkMethods.File;
			envoi.FilePath = "/srv/brouillards";
			envoi.Filename = "brouillard-{y}-{m}-{d}";
			Controle<CheckBox>((Control)p, "vPdf").Checked = true;
			CronArgsBrouillard args = CronArgsBrouillard.LoadFromXML(p.SaveToString());
			Assert.Equal(CronArgsBrouillard.BrouillardOptions.Details | CronArgsBrouillard.BrouillardOptions.ZA4 | CronArgsBrouillard.BrouillardOptions.Client, args.Options & (CronArgsBrouillard.BrouillardOptions.Details | CronArgsBrouillard.BrouillardOptions.ZA4 | CronArgsBrouillard.BrouillardOptions.Client));
			Assert.Equal("file", args.ReportOptions.FTP_URL.Protocol);
			Assert.Equal("/srv/brouillards", args.ReportOptions.FTP_URL.Path);
			// Sans licence, l'option CSV du service (FULLCORE_CRON) ne peut pas être lue : la tâche enregistrée ne se recharge pas
			Assert.Equal("set_Value", Assert.Throws<NullReferenceException>(() => p.LoadFromString(args.ToXml())).TargetSite.Name);
		}
	
		/// <summary>
		/// L'onglet des arguments de la fiche : ouvert, il crée et lit le panneau ; quitté, il en
		/// enregistre le XML dans la tâche.
		/// </summary>
		static string OngletArguments(CronTabRecord Fiche, Action<Control> Saisie)
		{
			TabControl onglets = Controle<TabControl>(Fiche, "vTabControl1");
			TabPage arguments = Controle<TabPage>(Fiche, "tabPage2");
			onglets.SelectedTab = arguments;
			Saisie(arguments.Controls[0]);
			onglets.SelectedIndex = 0;
			return Champ<norroZo.Utilitaire.CronTache>(Fiche, "_Tache").Config;
		}

		[Fact]
		public void L_export_des_photos_relit_et_reenregistre_sa_destination_ftp_dans_la_fiche()
		{
			VForm appelant = new VForm();
			appelant.Show();
			ExportPhotosCronArgs args = new ExportPhotosCronArgs { Width = 800, Height = 600, Filename = "vitrine-", FTP_URL = VNWURL.FromString("ftp://polaris:secret@127.0.0.1:2121/photos") };
			CronTabRecord fiche = NouvelleTache(appelant, PluginManager.DefaultManager.CronTasks.Single(t => t.CallEntry == typeof(ExportPhotos)), args.ToXml());
			string xml = OngletArguments(fiche, panneau =>
			{
				Assert.IsType<ArgsExportPhotosConf>(panneau);
				Assert.Equal(800, Controle<VNumericUpDown>(panneau, "vNumericUpDownW").ValueInt);
				Controle<VNumericUpDown>(panneau, "vNumericUpDownH").ValueInt = 480;
			});
			ExportPhotosCronArgs lu = ExportPhotosCronArgs.LoadFromXML(xml);
			Assert.Equal(new[] { 800, 480 }, new[] { lu.Width, lu.Height });
			Assert.Equal("vitrine-", lu.Filename);
			Assert.Equal(new object[] { "127.0.0.1", args.FTP_URL.Path }, new object[] { lu.FTP_URL.Host, lu.FTP_URL.Path });

			// Les photos des modèles : le même panneau (FTP seulement), par modèle
			ArgsExportPhotosModeleConf m = (ArgsExportPhotosModeleConf)Panneau(typeof(ExportPhotosModele));
			m.LoadFromString(new ExportPhotosModeleCronArgs { URL = VNWURL.FromString("ftp://polaris:secret@127.0.0.1:2121/modeles") }.ToXml());
			ExportPhotosModeleCronArgs modeles = ExportPhotosModeleCronArgs.LoadFromXML(m.SaveToString());
			Assert.Equal(new object[] { "127.0.0.1", "<Modele>-<Niveau2>-<Ordre>" }, new object[] { modeles.URL.Host, modeles.Filename });
		}

		[Fact]
		public void Les_bons_de_mouvement_enregistrent_le_type_de_bon_choisi()
		{
			ArgsBonsConf p = (ArgsBonsConf)Panneau(typeof(EditBon));
			BonsQuickSelector selection = Controle<BonsQuickSelector>((Control)p, "bonsQuickSelector1");
			selection.SelectedTypeMvt = ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_ORDER;
			Controle<SendWorkControl>((Control)p, "sendWorkControl1").Filename = "bons";
			Controle<SendWorkControl>((Control)p, "sendWorkControl1").FilePath = "/srv/bons";
			ralrifen_GestionStock.Metier.CronArgsBon args = ralrifen_GestionStock.Metier.CronArgsBon.LoadFromXML(p.SaveToString());
			Assert.Contains("TypeRealMvt", args.ReportOptions.Filters);
			Assert.Contains(((int)ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.FLAG_TYPE_MVT_STOCK_ORDER).ToString(), args.ReportOptions.Filters);
		}

		[Fact]
		public void La_balance_clients_enregistre_ses_options_et_son_tri()
		{
			ArgsBalanceClientsConf p = (ArgsBalanceClientsConf)Panneau(typeof(EditionsSpec.Cron.EditBalanceClients));
			BalanceClientsArgsDesigner options = Controle<BalanceClientsArgsDesigner>((Control)p, "balanceClientsArgsDesigner1");
			options.Args = new EditionsSpec.BalanceClients.BalanceClientsArgs();
			options.Populate();
			Attendre(() => Controle<ComboBox>(options, "vComboBoxLib").SelectedItem != null, "libellés des clients");
			Controle<CheckBox>(options, "vCheckBoxSoldeZero").Checked = true;
			Controle<SendWorkControl>((Control)p, "sendWorkControl1").Filename = "balance";
			Controle<SendWorkControl>((Control)p, "sendWorkControl1").FilePath = "/srv/balance";
			EditionsSpec.BalanceClients.BalanceClientsCronArgs args = EditionsSpec.BalanceClients.BalanceClientsCronArgs.LoadFromXML(p.SaveToString());
			Assert.Equal(EditionsSpec.BalanceClients.BalanceClientsOptions.ExclureSoldeNul | EditionsSpec.BalanceClients.BalanceClientsOptions.AvecCouleur | EditionsSpec.BalanceClients.BalanceClientsOptions.SoldeAvecZero, args.BalanceOptions.Options);
			Assert.Contains("FROM membre", args.BalanceOptions.ClientsLib);
		}
	
		[Fact]
		public void L_export_de_donnees_exige_la_licence_et_sa_saisie_de_requete_garde_le_sql()
		{
			// Le panneau lit l'option SQL de la licence dès sa création : sans licence, il ne s'ouvre pas
			PluginCronTache export = PluginManager.DefaultManager.CronTasks.Single(t => t.CallEntry == typeof(Export));
			Assert.Throws<NullReferenceException>(() => { try { Panneau(export.VisualConfigObjectType); } catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; } });

			// La fiche d'une requête, comme la liste des requêtes l'ouvre pour en créer une
			var requetes = new System.Collections.Generic.List<ExportCronArgs.BlockRequet>();
			SaisieRequets saisie = new SaisieRequets();
			saisie.CreateRecordWindow(_Session.Principale);
			saisie.SetBrowseContext(requetes);
			saisie.LoadData(null);
			Controle<TextBox>(saisie, "vTextBoxSQLSelect").Text = "code, libelle";
			Controle<TextBox>(saisie, "vTextBoxSQLFrom").Text = "article";
			Controle<Button>(saisie, "vOk").PerformClick();
			ExportCronArgs.BlockRequet bloc = Assert.Single(requetes);
			Assert.Equal("article", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(bloc.b64SqlQueryJoin)));
			Assert.Equal("code, libelle", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(bloc.b64SqlQueryFields)));
		}

		[Fact]
		public void L_import_du_meta_central_garde_son_jumelage_quand_le_dialogue_est_annule()
		{
			ArgsMeta p = (ArgsMeta)Panneau(PluginManager.DefaultManager.CronTasks.Single(t => t.CallEntry == typeof(solsaVex.Tache.TacheCronMeta)).VisualConfigObjectType);
			string args = new solsaVex.Tache.MetaParametre { AppIdResponse = new norroZo.Core.MetierAppAccess.AppIdResponse { URL = "http://127.0.0.1:1/api/Meta", Guid = "site" } }.ToXml();
			p.LoadFromString(args);
			// Le bouton ouvre le jumelage (la fiche attend sa fin) ; fermé sans réponse, le jumelage précédent reste
			Controle<Button>((Control)p, "vJumelage").PerformClick();
			Form jumelage = Application.OpenForms.OfType<Parametrage.AppAccess.AppBind>().Single();
			Assert.False(_Fiche.Enabled);
			jumelage.Close();
			Assert.Equal("site", solsaVex.Tache.MetaParametre.LoadFromXML(p.SaveToString()).AppIdResponse.Guid);
			// Un XML illisible donne des paramètres vides
			p.LoadFromString("<pas du xml");
			Assert.Null(solsaVex.Tache.MetaParametre.LoadFromXML(p.SaveToString()).AppIdResponse);
		}

		/// <summary>
		/// Les panneaux qu'aucune tâche du dépôt n'enregistre : fusion des clients, message, recalcul
		/// temporel des prix d'achat, sauvegarde de la base, analyse programmée.
		/// </summary>
		[Fact]
		public void Les_panneaux_sans_tache_relisent_leurs_arguments()
		{
			ICronConfControl fusion = Panneau(typeof(ArgsFusion).FullName);
			fusion.LoadFromString(new CronArgsFusion { Email = true, NomTel = true }.ToXml());
			CronArgsFusion f = CronArgsFusion.LoadFromXML(fusion.SaveToString());
			Assert.Equal(new[] { true, false, true }, new[] { f.Email, f.NomPrenonTel, f.NomTel });

			ICronConfControl message = Panneau(typeof(ArgsMessageConf).FullName);
			message.LoadFromString(new CronArgsMessage { Message = "Inventaire\nce soir", SendToAllNetwork = true }.ToXml());
			Assert.True(CronArgsMessage.LoadFromXML(message.SaveToString()).SendToAllNetwork);

			ICronConfControl defectueux = Panneau(typeof(ArgsGDefectueux).FullName);
			defectueux.LoadFromString("");
			Assert.NotNull(piu_GestionStock.Utilitaire.ParametreDefectueux.LoadFromXML(defectueux.SaveToString()));

			// La sauvegarde de la base : un dossier local, et le contenu choisi
			ArgsSaveBDDConf sauvegarde = (ArgsSaveBDDConf)Panneau(typeof(ArgsSaveBDDConf).FullName);
			sauvegarde.LoadFromString(new CronArgsSaveBDD { FTP_URL = new VNWURL { Protocol = "file", Path = "/srv/sauvegardes" }, Name = "base-{j}", SaveCfg = RepClient.Constantes.SauvegardeConfig.Data | RepClient.Constantes.SauvegardeConfig.Photos }.ToXml());
			Assert.True(Controle<CheckBox>(sauvegarde, "vCheckBoxPhotos").Checked);
			Assert.False(Controle<CheckBox>(sauvegarde, "vCheckBoxLogs").Checked);
			CronArgsSaveBDD s = CronArgsSaveBDD.LoadFromXML(sauvegarde.SaveToString());
			Assert.Equal(new object[] { "file", "/srv/sauvegardes", "base-{j}", RepClient.Constantes.SauvegardeConfig.Data | RepClient.Constantes.SauvegardeConfig.Photos }, new object[] { s.FTP_URL.Protocol, s.FTP_URL.Path, s.Name, s.SaveCfg });

			// L'analyse programmée : sans analyse choisie, rien n'est enregistré ; la liste des analyses
			// lit une option de la licence (sans elle, le panneau ne se charge pas)
			ICronConfControl analyse = Panneau(typeof(ArgsMReportConf).FullName);
			Assert.Equal("", analyse.SaveToString());
			Assert.Equal("OnRefreshListe", Assert.Throws<NullReferenceException>(() => analyse.LoadFromString("")).TargetSite.Name);
		}

		[Fact]
		public void Le_recalcul_temporel_des_prix_d_achat_pose_sa_date_de_depart_dans_la_base()
		{
			Sql("DELETE FROM internaldatas WHERE data_name = 'PATemporel'");
			ArgsPaTemporel p = (ArgsPaTemporel)Panneau(typeof(ArgsPaTemporel).FullName);
			// La lecture de la date pose la clé (au 1er janvier 1900) quand elle manque
			p.LoadFromString(new piu_GestionStock.Utilitaire.ParametrePATemporel { recalculRF = true }.ToXml());
			Attendre(() => Sql("SELECT data_value FROM internaldatas WHERE data_name = 'PATemporel'") != null, "clé de la date");
			Assert.True(Controle<CheckBox>(p, "vCheckBox1").Checked);
			Controle<TextBox>(p, "vTextBox1").Text = new DateTime(2030, 3, 1).ToShortDateString();
			Assert.True(piu_GestionStock.Utilitaire.ParametrePATemporel.LoadFromXML(p.SaveToString()).recalculRF);
			Attendre(() => Convert.ToString(Sql("SELECT data_value FROM internaldatas WHERE data_name = 'PATemporel'")).StartsWith("2030-03-01"), "date de départ");
			// Une date illisible n'enregistre rien
			Controle<TextBox>(p, "vTextBox1").Text = "demain";
			Assert.Equal("", p.SaveToString());
		}
	}
}
