/*
 * Checks, with a shown main form registered as the main window, that launching the client-list
 * menu entry opens exactly one HostForm owned by that form and tied to the entry, that launching
 * again adds no window, and that its add-on tabs come out as TabB then TabA even when built twice.
 * Each test takes a fresh manager from PluginManagerTests.NewManager and closes the main form in
 * finally, whatever the asserts do.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ObnoTor;
using PlugIns;
using Xunit;

namespace PlugIns.Tests
{
    public class WindowsTests
    {
        [Fact]
        public void A_menu_entry_opens_its_form_once_and_the_addon_tabs_fill_its_container()
        {
            PluginManager m = PluginManagerTests.NewManager();
            Form main = new Form();
            main.Show();
            // Must come before Launch, because the host's Owner is later expected to be this form.
            WindowsManager.Manager.SetMainWindow(main);
            try
            {
                PluginEntry liste = m.GetPluginEntry("&Fichier|&Clients|Liste");
                liste.Launch();
                // Pumps the message queue so the new form is shown and listed before Search runs.
                Application.DoEvents();
                Form[] ouvertes = WindowsManager.Manager.Search(typeof(HostForm));
                Assert.Single(ouvertes);
                HostForm host = (HostForm)ouvertes[0];
                Assert.Same(main, host.Owner);
                Assert.Same(liste, host.PluginEntry);

                // A second launch brings the open window forward instead of opening another.
                liste.Launch();
                Assert.Single(WindowsManager.Manager.Search(typeof(HostForm)));

                // Tabs come in the listed order; the one needing rights is left out without licence.
                host.ConstructPluginsAddons();
                // Comparing the runtime types as a sequence checks order and count at once.
                Assert.Equal(new[] { typeof(TabB), typeof(TabA) }, host.Conteneur.TabForms.Cast<object>().Select(t => t.GetType()));
                host.Close();
                // Search only stops listing the closed form after the queue is pumped.
                Application.DoEvents();
                Assert.Empty(WindowsManager.Manager.Search(typeof(HostForm)));
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void Building_the_addons_again_for_the_window_category_adds_no_tab_twice()
        {
            PluginManager m = PluginManagerTests.NewManager();
            Form main = new Form();
            main.Show();
            WindowsManager.Manager.SetMainWindow(main);
            try
            {
                m.GetPluginEntry("&Fichier|&Clients|Liste").Launch();
                Application.DoEvents();
                HostForm host = (HostForm)WindowsManager.Manager.Search(typeof(HostForm)).Single();
                // Built as at load, then again for the window's own category
                host.ConstructPluginsAddons();
                // The second build passes the host's full type name as its category; the same
                // two-type result shows that the tabs are not appended again.
                host.ConstructPluginsAddons(typeof(HostForm).ToString());
                Assert.Equal(new[] { typeof(TabB), typeof(TabA) }, host.Conteneur.TabForms.Cast<object>().Select(t => t.GetType()));
                host.Close();
                Application.DoEvents();
            }
            finally
            {
                main.Close();
            }
        }
    }
}
