using System.Collections.Generic;
using TemplateObjet.ParamsControl;

namespace ImpressionDirect
{
	public partial class PluginParametrage
	{
		/// <summary>
		/// No printer model carries settings of its own: choosing a model leaves the hardware
		/// settings as they are, as "Manuel" does.
		/// </summary>
		private void AutoConfig(object selectedValue, Dictionary<string, object> parametresDefault, IParamsValues currentValue)
		{
		}
	}
}
