/*
 * Registers the sales plugin. It adds an "OptionsCA" category under "OptionsVente" with three
 * settings and copies their values into AnalyseCA when parameters are applied. It also lists the
 * menu entries, each with the form it opens and the rights it needs. SetParamsList starts a timer
 * that runs Calcul on the main window's thread once that window has a handle. Calcul counts the
 * pending tasks for the current store and profile and posts the count to the WebApp task entry.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TemplateObjet.ParamsControl;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using ObnoTor;
using PlugIns;
using IOLicence;
using LienSGBDM;
using LoadResources;
using DesignProgress;
using RepMetier.Globales;
using GestionVte;
using RepMetier.Clients;
using AvControl;

namespace Ventes
{
	public class PluginParametrage : Plugin
	{
		public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
		{
			base.SetParamsList(Params);
			Params.AddCategory(new TemplateObjet.ParamsControl.ParamCategory("OptionsVente", "OptionsCA", 0, LoadResources.LoadPack.Translate("Analyse C.A."), ""));
			// The second argument is the key that ApplyParams reads back and the fifth is the
			// default: true here, then 2000 ms and 80 percent below.
			Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsCA", "ParamsCATjsVisible", LoadResources.LoadPack.Translate("Toujours visible"), TemplateObjet.ParamsControl.ParamType.TypeBool, true, TemplateObjet.ParamsControl.ParamLocation.PResource, LoadResources.LoadPack.Translate("La fenêtre est toujours visible"), new object[0]));
			Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsCA", "ParamsCATime", LoadResources.LoadPack.Translate("Rafraichir tous les "), TemplateObjet.ParamsControl.ParamType.TypeInt, 2000, TemplateObjet.ParamsControl.ParamLocation.PResource, LoadResources.LoadPack.Translate("Temps entre de analyse (en ms)"), new object[0]));
			Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsCA", "ParamsCATransparance", LoadResources.LoadPack.Translate("Transparence"), TemplateObjet.ParamsControl.ParamType.TypeInt, 80, TemplateObjet.ParamsControl.ParamLocation.PResource, LoadResources.LoadPack.Translate("Transparence de la fenêtre (en pourcentage)"), new object[0]));
			// The first tick comes after 4000 ms, then one every 180000 ms (3 minutes), and the
			// static field keeps a reference to the timer. The callback runs on a pool thread, so
			// it only posts Calcul to the main window, and only once that window's handle exists,
			// which BeginInvoke requires.
			PluginParametrage.timer = new System.Threading.Timer(delegate (object s)
			{
				if (WindowsManager.Manager.MainWindow != null && WindowsManager.Manager.MainWindow.IsHandleCreated)
				{
					WindowsManager.Manager.MainWindow.BeginInvoke(new ThreadStart(PluginParametrage.Calcul));
				}
			}, null, 4000, 180000);
		}

		public override void ApplyParams(TemplateObjet.ParamsControl.IParamsValues ParamsValues)
		{
			base.ApplyParams(ParamsValues);
			Ventes.Statistiques.AnalyseCA.Delay = ParamsValues.GetInt32("ParamsCATime");
			Ventes.Statistiques.AnalyseCA.TjsVisible = ParamsValues.GetBool("ParamsCATjsVisible");
			Ventes.Statistiques.AnalyseCA.P100Visible = ParamsValues.GetInt32("ParamsCATransparance");
			// Called after all three values are set, so the configuration sees the new values.
			Ventes.Statistiques.AnalyseCA.Config();
		}

		protected override string GetName()
		{
			return "Ventes";
		}

		protected override PluginEntry[] GetEntries()
		{
			// Each caption starts with the translated Ventes label and a "|" separator, followed
			// by the entry's own label.
			string text = LoadResources.LoadPack.Translate("&Ventes") + "|";
			// Each VFormPluginEntry receives a short name such as "ventes" or an empty one, the
			// caption, the form type to open and an array of rights.
			return new PluginEntry[]
			{
				new VFormPluginEntry("", text + LoadResources.LoadPack.Translate("&Vendre"), "ventes", typeof(AutoVenteNF525), new CSTRights[]
				{
					(CSTRights)358
				}),
				new VFormPluginEntry("", text + LoadResources.LoadPack.Translate("&Liste des ventes"), "listeventes", typeof(ListeVentesNF525), new CSTRights[]
				{
					(CSTRights)65,
					(CSTRights)64
				}),
				new VFormPluginEntry("", text + LoadResources.LoadPack.Translate("&Analyse du C.A."), "", typeof(Ventes.Statistiques.AnalyseCA), new CSTRights[]
				{
					(CSTRights)251
				}),
				new VFormPluginEntry("", text + LoadResources.LoadPack.Translate("&Grands totaux"), "", typeof(GrandX), new CSTRights[]
				{
					(CSTRights)2
				}),
				new VFormPluginEntry("", text + LoadResources.LoadPack.Translate("&QR-Code de téléchargement de ticket"), "", typeof(QrCode), new CSTRights[]
				{
					(CSTRights)358
				}),
				new VFormPluginEntry("", text + LoadResources.LoadPack.Translate("&Tâches à réaliser (WebApp)"), "rss32", typeof(WebAppTask), new CSTRights[]
				{
					(CSTRights)389
				}),
				new VFormPluginEntry("", text + LoadResources.LoadPack.Translate("&Carte des ventes"), "", typeof(GestionVteBis.GeoVentes.GeoVentes), new CSTRights[]
				{
					(CSTRights)251
				}),
				new VFormPluginEntry("", text + LoadResources.LoadPack.Translate("Création des &villes de la carte"), "", typeof(GestionVteBis.GeoVentes.CreationVilles.CreationVilles), new CSTRights[]
				{
					(CSTRights)251
				}),
				new VFormPluginEntry("", text + LoadResources.LoadPack.Translate("&Contrôles fiscaux"), "", typeof(GestionVteBis.ControleFiscal.controleFiscaux), new CSTRights[]
				{
					(CSTRights)64
				}),
				// Les cartes prépayées pré-encodées (réglages de MetierJourneeVente.ReturnParamPlug)
				new LectureCodeBarres.PluginLectureCode(typeof(GestionVteBis.Cartepaiement.PluginCodeCarteInterne))
			};
		}

		internal static void Calcul()
		{
			// Checked again here because the window may have closed between the timer tick and
			// this posted call.
			bool flag = WindowsManager.Manager.MainWindow == null || !WindowsManager.Manager.MainWindow.IsHandleCreated;
			if (!flag)
			{
				// num is captured by both delegates below: the first fills it from the query and
				// the second reads it to build the text.
				long? num = new long?(0L);
				SGBDM.Action(WindowsManager.Manager.MainWindow, delegate (ContexteFrontEnd c)
				{
					ContexteFrontEnd contexteFrontEnd = c;
					ContexteMetier contexteMetier = contexteFrontEnd as ContexteMetier;
					// Counts tasks that are not yet treated and not in quarantine, for the current
					// store or no store, and for the current profile or no profile.
					num = (long?)((ContexteMetier)contexteFrontEnd).SQLReader(string.Format("SELECT count(*) FROM task as t WHERE (t.no_magasin is null or t.no_magasin = {0}) and (t.no_profil is null or t.no_profil = {1}) and t.traite = false and t.quarantaine = 0", contexteMetier.RepNoMagasin, contexteMetier.UserParams.No_Profil));
				}, delegate (Traitment t)
				{
					PluginEntry pwebAppTask = ITask.PWebAppTask;
					if (pwebAppTask != null)
					{
						PluginEntry.CustomInfosEventArgs customInfosEventArgs = new PluginEntry.CustomInfosEventArgs();
						PluginEntry.CustomInfosEventArgs customInfosEventArgs2 = customInfosEventArgs;
						string textInfos;
						if (num != null)
						{
							long? num2 = num;
							textInfos = ((num2 != null) ? num2.GetValueOrDefault().ToString() : null);
						}
						else
						{
							textInfos = "";
						}
						customInfosEventArgs2.TextInfos = textInfos;
						// A zero count becomes empty text, so nothing shows when no task is
						// pending; a count of 3 shows as "3".
						if (customInfosEventArgs.TextInfos == "0")
						{
							customInfosEventArgs.TextInfos = "";
						}
						pwebAppTask.PostCustomInfos(customInfosEventArgs);
					}
				}, delegate (Traitment t, Exception ee)
				{
					// On error, the entry's info text is cleared.
					PluginEntry pwebAppTask = ITask.PWebAppTask;
					if (pwebAppTask != null)
					{
						PluginEntry.CustomInfosEventArgs customInfosEventArgs = new PluginEntry.CustomInfosEventArgs();
						customInfosEventArgs.TextInfos = "";
						pwebAppTask.PostCustomInfos(customInfosEventArgs);
					}
					return true;
				});
			}
		}

		private static System.Threading.Timer timer;
	}
}
