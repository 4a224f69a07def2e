/*
 * Declares a test plugin whose three menu entries open the task lists and the print preparation
 * window. Each path is built from translated labels joined by "|", and the tests pass these same
 * strings to Session.Menu. Each entry ties a path to a window type and the rights it requires.
 */
using IOLicence;
using LoadResources;
using ObnoTor;
using PlugIns;

namespace ElneVel.Tests
{
	/// <summary>
	/// Les entrées de menu de Polaris (027 MasterPlugin et UtilsPlugin) qui ouvrent les fenêtres d'ElneVel,
	/// telles que 027 les déclare.
	/// </summary>
	public class MenusPolaris : Plugin
	{
		/// <summary>
		/// The paths are static so GetEntries and the tests use the same translated string.
		/// </summary>
		public static readonly string MesTaches = LoadPack.Translate("S&ystème") + "|" + LoadPack.Translate("Mes tâches &automatisées...");
		public static readonly string Taches = LoadPack.Translate("S&ystème") + "|" + LoadPack.Translate("Gestion des &tâches automatisées...");
		public static readonly string Preparations = LoadPack.Translate("&Utilitaires") + "|" + LoadPack.Translate("&Préparations d'impression");

		protected override string GetName()
		{
			return "Polaris";
		}

		protected override PluginEntry[] GetEntries()
		{
			// The user task list is declared as a VFormPluginEntry, the other two as
			// PluginMenuEntry.
			return new PluginEntry[]
			{
				new VFormPluginEntry("", MesTaches, "", typeof(UserCronTab), CSTRights.PROFIL_SUPERADMIN, CSTRights.PROFIL_SUPERADMIN_REFERENCES),
				new PluginMenuEntry("", Taches, "", typeof(GeneralCronTab), CSTRights.PROFIL_SUPERADMIN, CSTRights.PROFIL_SUPERADMIN_REFERENCES),
				new PluginMenuEntry("", Preparations, "", typeof(PreparationImpression.PrepasImpression), CSTRights.ACCES_BROWSER)
			};
		}
	}
}
