using System.Collections.Generic;
using TemplateObjet.ParamsControl;

namespace ImpressionDirect
{
	public partial class PluginParametrage
	{
		/// <summary>
		/// The settings of each printer model are not in the first commit: choosing a model leaves
		/// the hardware settings as they are, as "Manuel" does.
		/// </summary>
		private void AutoConfig(object selectedValue, Dictionary<string, object> parametresDefault, IParamsValues currentValue)
		{
		}
	}
}
