using System;
using ObnoTor;
using IOLicence;
using LoadResources;
using PlugIns;

namespace SaisieCodeBarres
{
	/// <summary>
	/// Le System.Type de ce plugin est l'entrée principale du fichier DLL chargée lors de l'appel à GestionComHandMob
	/// </summary>
	public class PluginInfos2 : Plugin
	{
		#region Méthodes d'instances

		#region Surcharges de Plugin
		/// <summary>
		/// Le nom du plugin
		/// </summary>
		protected override string GetName()
		{
			// This name identifies the plugin, so changing it can separate it from anything
			// already stored or registered under the old name.
			return "SaisieCodeBarrestra";
		}

		/// <summary>
		/// Vérifie si le plugin est autorisé sur une boutique qui n'est pas partagée
		/// </summary>
		/// <returns>false=autorisé que sur une boutique qui est partagée, true=autorisé que sur une boutique non partagée</returns>
		protected override bool PluginMonoBoutique()
		{
			// Per the summary above, false means the plugin is allowed only on a shared shop.
			return false;
		}

		/// <summary>
		/// Définit les entrées de menu de ce plugin
		/// </summary>
		protected override PluginEntry[] GetEntries()
		{
			// Builds the menu path as Stock, then Transferts, each segment followed by a "|"
			// separator, before the entry label is appended.
			string menu = LoadPack.Translate("&Stock") + "|";

			menu += LoadPack.Translate("&Transferts") + "|";
			// The one entry opens ListeSaisieTrf and is gated by the equipment renewal right.
			return new PluginEntry[]
				{	
					new VFormPluginEntry(
                        LoadPack.Translate("&Saisie par code barres|&Transfert"), 
						menu + LoadPack.Translate("Saisie par code barres"), 
						"transfert", 
						typeof (ListeSaisieTrf), 
						CSTRights.Right_RenouvellementEquipement
						)
				};

		}
		#endregion

		#endregion
	}
}
