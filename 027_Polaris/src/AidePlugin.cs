/*
 * Supplies the help menu entries to the plugin system. A remote assistance entry is added only
 * when msra.exe exists in the system folder, followed by the about and licence entries between
 * separators. The licence entry also requires the ADMINISTRER right.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using PlugIns;
using ObnoTor;
using Polaris.Utilitaires;
using System.IO;
using LienSGBDM;
using VegaControl;
using RepMetier;
using IOLicence;

namespace Polaris
{
	public class AidePlugin : Plugin
	{
		protected override int GetPriority()
		{
			return 10000; // placé en fin de menu
		}
		protected override string GetName()
		{
			return "Aidesystem";
		}

		protected override PluginEntry[] GetEntries()
		{
			// Every caption starts with this translated prefix and '|', so all entries share the
			// same menu path.
			string menuAide = LoadResources.LoadPack.Translate("&?") + "|";

			var entries = new List<PluginEntry>();

			// Any trailing separator is trimmed so the join below inserts exactly one.
			string systemDir = Environment.GetFolderPath(Environment.SpecialFolder.System).TrimEnd(Path.DirectorySeparatorChar);

			if (File.Exists(systemDir + Path.DirectorySeparatorChar + "msra.exe"))
			{
				entries.Add(new VFormPluginEntry("", menuAide + LoadResources.LoadPack.Translate("&Assistance à distance..."), "", typeof(RemoteAssistance)));
			}

			entries.AddRange(new PluginEntry[] {
				new PluginMenuSeparator(menuAide),
				new VFormPluginEntry("", menuAide + LoadResources.LoadPack.Translate("&A propos..."), "", typeof(AboutWindow)),
				new VFormPluginEntry("", menuAide + LoadResources.LoadPack.Translate("&Informations sur la licence..."), "", typeof(LicenceOptions), CSTRights.ADMINISTRER),
				new PluginMenuSeparator(menuAide),
				});

			return entries.ToArray();
		}
	}
}
