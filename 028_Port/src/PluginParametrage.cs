/*
 * Declares the "Port" plugin, with priority 10000 and no entries. Its only real work is adding
 * parameter categories: a sales root "Magasins" with two children, the second of which holds
 * serial, USB and parallel printing options. Each child names its parent by a key that was given
 * in an earlier call.
 */
using TemplateObjet.ParamsControl;
using LoadResources;

namespace Port
{
	public class PluginParametrage : PlugIns.Plugin
	{
		#region Méthodes de redéfinition de la classe Plugin

		public override void SetParamsList(ParamsSet Params)
		{
			// The base categories are added first, so these come after them.
			base.SetParamsList(Params);
			Params.AddCategory(new ParamCategory("", "Magasins", LoadResources.LoadPack.Translate("Gestion des ventes"), "paramMagasin"));
			Params.AddCategory(new ParamCategory("Magasins", "OptionsVente", 0, LoadResources.LoadPack.Translate("Options de ventes"), ""));
			Params.AddCategory(new ParamCategory("Magasins", "OptionPluginImpression", 0, LoadResources.LoadPack.Translate("Plugin d'impression"), ""));
			Params.AddCategory(new ParamCategory("OptionPluginImpression", "OptionsRS232", 0, LoadResources.LoadPack.Translate("Option pour impression série(RS232)"), ""));
			Params.AddCategory(new ParamCategory("OptionPluginImpression", "OptionsUSB", 0, LoadResources.LoadPack.Translate("Option pour impression USB"), ""));
			Params.AddCategory(new ParamCategory("OptionPluginImpression", "OptionsLPT", 0, LoadResources.LoadPack.Translate("Option pour impression LTP"), ""));
        }
		
		protected override string GetName()
		{
			return "Port";
		}

		protected override int GetPriority()
		{
			return 10000;
		}

		protected override PlugIns.PluginEntry[] GetEntries()
		{
			// The array is empty, so the plugin contributes settings only.
			return new PlugIns.PluginEntry[]{
											};
		}

		#endregion

	}
}
