/*
 * Checks how PluginManager finds plug-in assemblies in a folder, turns entry names split on '|'
 * into a menu tree, hides entries by rights, and finds cron tasks. Most tests use NewManager,
 * which loads the plug-ins of this test assembly, including TestPlugin, and initializes them. The
 * folder tests instead copy an assembly into a temporary folder or scan the shared bin folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObnoTor;
using PlugIns;
using VegaControl;
using Xunit;

namespace PlugIns.Tests
{
    public class PluginManagerTests
    {
        internal static PluginManager NewManager()
        {
            Parametre.Params.DesignMode = true;
            PluginManager m = new PluginManager();
            m.LoadPlugins(typeof(TestPlugin).Assembly, true);
            // Plug-ins are initialized only after they are loaded; every test here calls the two
            // in this order.
            m.InitPlugins();
            return m;
        }

        [Fact]
        public void LookForPlugins_loads_the_folder_assemblies_and_lists_their_entries()
        {
            string dir = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.Copy(typeof(TestPlugin).Assembly.Location, Path.Combine(dir, "PlugIns.Tests.dll"));
                File.WriteAllText(Path.Combine(dir, "abime.dll"), "pas une assembly");
                File.WriteAllText(Path.Combine(dir, "wa-exclu.dll"), "exclu");
                PluginManager m = new PluginManager();
                List<string> charges = new List<string>();

                // The callback records each file loaded. Only the copy of this test assembly is
                // reported: abime.dll is skipped because errors are ignored, and wa-exclu.dll is
                // left out by the "wa" argument.
                m.LookForPlugins(dir, "*.dll", true, (mgr, f) => charges.Add(Path.GetFileName(f)), true, "wa");
                m.InitPlugins();

                Assert.Equal(new[] { "PlugIns.Tests.dll" }, charges);
                PluginEntry[] entries = m.GetAllEntries();
                Assert.Contains("&Fichier|&Clients|Liste", entries.Select(e => e.Name));
                // Every entry's plug-in refers back to the manager that loaded it.
                Assert.All(entries, e => Assert.Same(m, e.ParentPlugin.Manager));
                // Without IgnoreErrors a file that is not an assembly stops the search.
                Assert.ThrowsAny<BadImageFormatException>(() => new PluginManager().LookForPlugins(dir, "abime.dll", false, null, false));
            }
            finally
            {
                // Any error while deleting the folder is ignored, so cleanup cannot fail the test.
                try { Directory.Delete(dir, true); } catch (Exception) { }
            }
        }

        [Fact]
        public void The_program_folder_gives_the_plugins_of_the_parts_in_the_build()
        {
            // bin/ at the root, where every assembly is built, searched as formPolaris does it
            string bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(TestPlugin).Assembly.Location), "..", "..", "bin"));
            PluginManager m = new PluginManager();
            // Errors are not ignored here, so an unreadable assembly in bin fails the test. Files
            // matching "wa" or "OpenNETCF" are left out.
            m.LookForPlugins(bin, "*.dll", false, null, true, "wa", "OpenNETCF");
            m.InitPlugins();
            Assert.Contains("Utilitaires", m.Plugins.Select(p => p.Name));
        }

        [Fact]
        public void AlterMenuUI_builds_the_menu_tree_from_the_names_split_on_bars()
        {
            PluginManager m = NewManager();
            VMainMenu menu = new VMainMenu();

            // Builds the menu items from the names of every entry in the manager into the given
            // collection.
            PluginMenuEntry.AlterMenuUI(m, menu.MenuItems);

            VMMenuItem fichier = menu.MenuItems[0];
            Assert.Equal("&Fichier", fichier.Text);
            // Items keep the order of the plug-in's entries, and the separator appears as "-".
            Assert.Equal(new[] { "&Clients", "&Articles", "-", "Quitter" }, fichier.MenuItems.Cast<MenuItem>().Select(i => i.Text));
            Assert.Equal("Liste", fichier.MenuItems[0].MenuItems[0].Text);
            // A name without '|' goes under "Autres programmes".
            Assert.Equal("&Autres programmes", menu.MenuItems[1].Text);
            Assert.Equal("Divers", menu.MenuItems[1].MenuItems[0].Text);
        }

        [Fact]
        public void Without_licence_every_entry_that_needs_rights_is_hidden()
        {
            PluginManager m = NewManager();
            VMainMenu menu = new VMainMenu();
            PluginMenuEntry.AlterMenuUI(m, menu.MenuItems);

            // Null arguments stand for no licence and no rights when entries are attributed.
            m.Attrib(null, null);
            // Applies the rights check recursively to every menu item and submenu.
            PluginMenuEntry.SecurityRecurCheckMenuItem(menu.MenuItems, null, null);

            VMMenuItem fichier = menu.MenuItems[0];
            Assert.True(fichier.MenuItems[0].MenuItems[0].Visible);   // Liste: no right needed
            Assert.False(fichier.MenuItems[1].Visible);               // Articles: needs CLIVE
            Assert.False(fichier.MenuItems[3].Visible);               // Quitter: needs NoRightsNeeded, still a right
            Assert.False(fichier.MenuItems[2].Visible);               // separator left last is hidden
            // An entry hidden by rights is no longer found by name, while an allowed one still is.
            Assert.Null(m.GetPluginEntry("&Fichier|&Articles"));
            Assert.NotNull(m.GetPluginEntry("&Fichier|&Clients|Liste"));
            // The rights check itself: without rights nothing is allowed, even with no rights needed.
            Assert.False(m.GetAllEntries()[0].Control(null, null));
        }

        [Fact]
        public void A_cron_entry_gives_its_task_and_its_arguments_editor()
        {
            PluginManager m = NewManager();

            // A cron entry name is the plug-in name, '|', and the full name of the task type.
            PluginCronTache t = m.SearchCronTaskByEntryName("TestPlugin|PlugIns.Tests.TestTask");

            Assert.NotNull(t);
            // The search returns the same object the manager lists, and TestPlugin declares only
            // one task.
            Assert.Same(t, m.CronTasks.Single());
            Assert.Equal(typeof(TestTask), t.CallEntry);
            Assert.Equal(t.GetUniqueIdentifier(), t.Id);
            Assert.Equal("Import - Export", t.CategoryPath);
            Assert.False(t.IsDirectLaunchable());
            // The editor is created from an assembly name and the task's type name. An unknown
            // assembly gives null instead of an exception.
            Assert.IsType<TestTaskArgs>(m.CreateInstance("PlugIns.Tests", t.VisualConfigObjectType));
            Assert.Null(m.CreateInstance("AssemblyInconnue", t.VisualConfigObjectType));
            Assert.Null(m.SearchCronTaskByEntryName("TestPlugin|Inconnue"));
        }
    }
}
