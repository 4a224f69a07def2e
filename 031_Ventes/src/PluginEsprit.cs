/*
 * Plugin descriptor named "Esprit" that requires the "Esprit" specifics and has priority 10000. It
 * exposes one barcode-reading entry, backed by PluginCodeClientEsprit.
 */
using VegaControl;

namespace Ventes
{
    public class PluginEsprit : PlugIns.Plugin
    {
        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
            // Adds nothing to the base behaviour.
            base.SetParamsList(Params);
        }

        override protected string GetSpecificsNeed()
        { return "Esprit"; }

        override protected int GetPriority()
        { return 10000; }

        override protected string GetName()
        { return "Esprit"; }

        override protected PlugIns.PluginEntry[] GetEntries()
        {
            return new PlugIns.PluginEntry[] {
                new LectureCodeBarres.PluginLectureCode(typeof(PluginCodeClientEsprit))
            };
        }
    }
}
