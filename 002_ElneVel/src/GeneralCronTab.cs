/*
 * Subclasses CronTab without adding behaviour, only setting a translated window title and
 * introductory label for the system task listing.
 */
using Avancees;
using System.Windows.Forms;
using Browse;

namespace ElneVel
{
    public class GeneralCronTab : CronTab
    {
        public GeneralCronTab()
        {
            Text = LoadResources.LoadPack.Translate("Tâches automatisées du système");
            vLabelTxt.Text = LoadResources.LoadPack.Translate("Ci-dessous sont listées l'intégralité des tâches automatisées devant être déclenchées sur le système.");
        }
    }
}
