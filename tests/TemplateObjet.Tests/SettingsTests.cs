/*
 * Checks the settings model. A ParamsSet holds categories and declared params, and FiltreSet keeps
 * those stored at one location. ParamsValuesInterne holds values built from the defaults, and
 * UtilisateurParam saves them to a local file named by the test and reloads them. The second test
 * checks that values clone deeply and that comparisons report which keys differ.
 */
using System;
using System.IO;
using System.Linq;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;
using Xunit;

namespace TemplateObjet.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// A plug-in declares its settings with the names it was written with; the set keeps each
        /// one at its location, gives its default, and a value saved at the local location is
        /// read back.
        /// </summary>
        [Fact]
        public void DeclareSaveAndLoadAtLocation()
        {
            ParamsSet set = new ParamsSet();
            set.AddCategory(new ParamCategory("", "System", "Paramétrage", ""));
            set.AddParam(new Param("System", "ParamsVegaLogsDebug", "Mode debug", ParamType.boolean, false,
                ParamLocation.NETWORK, "debug"));
            set.AddParam(new Param("System", "param_taillegt", "Nombre de tailles", ParamType.INTEGER
                , defval: 20, location: ParamLocation.GLOBAL, help: "tailles"));
            set.AddParam(new Param("System", "GeneralEnableNotifyIcon", "Icône", ParamType.LogicalYesNo, false, ParamLocation.User, "icône"));

            ParamsSet machine = set.FiltreSet(ParamLocation.CurrentMachine);
            // Names are kept in lowercase, and only the NETWORK param is kept for CurrentMachine.
            Assert.Equal(new[] { "paramsvegalogsdebug" }, machine.Cast<Param>().Select(p => p.Name).ToArray());
            Assert.True(machine.ContainCategory("System"));
            // ParamType.boolean reads back as Bool; lookup ignores case, as "PARAM_TAILLEGT" shows
            // below.
            Assert.Equal(ParamType.Bool, set["ParamsVegaLogsDebug"].Type);
            // GLOBAL is saved at CurrentBase, and User at CurrentProfil.
            Assert.Equal(ParamLocation.CurrentBase, set["PARAM_TAILLEGT"].SaveMethod);
            Assert.Equal(ParamLocation.CurrentProfil, set["GeneralEnableNotifyIcon"].SaveMethod);

            ParamsValuesInterne values = ParamsValuesInterne.CreateFromSet(machine, null, "");
            Assert.False(values.GetBool("ParamsVegaLogsDebug"));
            values["ParamsVegaLogsDebug"] = true;

            string file = "settings-test-" + Guid.NewGuid().ToString("N");
            UtilisateurParam local = new UtilisateurParam(file, false);
            foreach (Param p in machine)
                local.SetParam(p.Category, p.Name, values[p.Name]);
            local.SauveXml();

            UtilisateurParam reloaded = new UtilisateurParam(file, false);
            // Category and name are read back in lowercase; param_taillegt was not saved here, so
            // the given default 20 comes back.
            Assert.Equal(true, reloaded.GetParam("system", "paramsvegalogsdebug", false));
            Assert.Equal(20, reloaded.GetParam("system", "param_taillegt", 20));
        }

        [Fact]
        public void ValuesCloneDeeplyAndReportDifferences()
        {
            ParamsSet set = new ParamsSet();
            set.AddParam(new Param("c", "Arrondi", "Arrondi", ParamType.Arrondi, Arrondi.Empty(), ParamLocation.CurrentSite, ""));
            set.AddParam(new Param("c", "Texte", "Texte", ParamType.Text, "a", ParamLocation.CurrentSite, ""));
            ParamsValuesInterne v1 = ParamsValuesInterne.CreateFromSet(set, null, "");
            // Each values set gets its own copy of a default object, not the one held by the set.
            Assert.NotSame(set["Arrondi"].DefaultValue, v1["Arrondi"]);

            ParamsValuesInterne v2 = (ParamsValuesInterne)v1.Clone();
            Assert.Equal(0, v1.CompareTo(v2));
            ((Arrondi)v2["Arrondi"]).BorneArrondis[0].BorneInferieur = 5;
            v2["Texte"] = "b";
            Assert.Equal(0m, ((Arrondi)v1["Arrondi"]).BorneArrondis[0].BorneInferieur);
            Assert.NotEqual(0, v1.CompareTo(v2));
            // Differences gives the lowercased keys that differ, sorted here before comparing.
            Assert.Equal(new[] { "arrondi", "texte" }, v1.Differences(v2).Cast<string>().OrderBy(k => k).ToArray());
        }
    }
}
