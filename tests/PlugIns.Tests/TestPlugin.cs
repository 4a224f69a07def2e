/*
 * Declares the plug-in the manager tests load: menu entries with and without a required right, a
 * separator, an entry with no '|', three tabs for one host form's container, and one cron task,
 * plus the empty forms and types those entries name.
 */
using System;
using System.Windows.Forms;
using IOLicence;
using ObnoTor;
using ObnoTor.FormFlottante;
using PlugIns;

namespace PlugIns.Tests
{
    /// <summary>Plug-in of this test assembly: the manager finds it like any part's plug-in.</summary>
    public class TestPlugin : Plugin
    {
        protected override string GetName()
        {
            return "TestPlugin";
        }

        protected override PluginEntry[] GetEntries()
        {
            // The order of these entries is the order the menu tests assert under "&Fichier":
            // Clients, Articles, separator, Quitter.
            return new PluginEntry[]
            {
                new VFormPluginEntry("", "&Fichier|&Clients|Liste", "", typeof(HostForm)),
                new VFormPluginEntry("", "&Fichier|&Articles", "", typeof(HostForm), CSTRights.CLIVE),
                new PluginMenuSeparator("&Fichier"),
                new VFormPluginEntry("", "&Fichier|Quitter", "", typeof(HostForm), default(CSTRights)),
                new PluginMenuEntry("", "Divers", typeof(HostForm), true),
                new PluginWindowsAddonTab(typeof(HostForm).ToString(), "conteneur", "-", typeof(TabB)),
                new PluginWindowsAddonTab(typeof(HostForm).ToString(), "conteneur", "-", typeof(TabA)),
                new PluginWindowsAddonTab(typeof(HostForm).ToString(), "conteneur", "-", typeof(TabC), CSTRights.CLIVE),
                new PluginCronTache("Tâche test", typeof(TestTask), "PlugIns.Tests.TestTaskArgs", "Import - Export", CSTRights.CLIVE),
            };
        }
    }

    public class HostForm : VForm
    {
        public readonly ConteneurTabForm Conteneur = new ConteneurTabForm();

        public HostForm()
        {
            Text = "Hôte";
            // This name must match "conteneur" in the tab entries of TestPlugin.
            Conteneur.Name = "conteneur";
            Conteneur.Dock = DockStyle.Fill;
            Controls.Add(Conteneur);
        }
    }

    public class TabA : TabForm { }
    public class TabB : TabForm { }
    public class TabC : TabForm { }

    public class TestTask { }
    public class TestTaskArgs : UserControl { }
}
