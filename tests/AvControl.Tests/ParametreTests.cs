using System;
using System.Collections.Generic;
using Parametre;
using TemplateObjet;
using Xunit;

namespace AvControl.Tests
{
    [Collection("Parametre")]
    public class ParametreTests
    {
        /// <summary>
        /// A window writes its mode into the outgoing comfort settings (EventSauv) and reads it
        /// from the incoming ones (EventLoad), the way floating tab forms do; the value comes back
        /// once the settings are saved and loaded again.
        /// </summary>
        [Fact]
        public void ConfortParams_SaveThenReload_GivesBackTheValue()
        {
            string nom = "avcontrol-test-" + Guid.NewGuid().ToString("N");
            List<string> vus = new List<string>();
            EventHandler sauv = (s, e) => ((UtilisateurParam)s).SetParam("Fenetre", "ModeFenetre", "True");
            EventHandler load = (s, e) => vus.Add((string)CurrentUser.ConfortParams.GetParam("Fenetre", "ModeFenetre", "False"));
            CurrentUser.EventSauv += sauv;
            CurrentUser.EventLoad += load;
            try
            {
                UtilisateurParam premier = new UtilisateurParam(nom, false);
                CurrentUser.ConfortParams = premier;
                CurrentUser.ConfortParams = new UtilisateurParam(nom + "-autre", false);
                premier.SauveXml();
                CurrentUser.ConfortParams = new UtilisateurParam(nom, false);
            }
            finally
            {
                CurrentUser.EventSauv -= sauv;
                CurrentUser.EventLoad -= load;
                CurrentUser.ConfortParams = null;
            }
            Assert.Equal(new[] { "False", "False", "True" }, vus);
        }

        [Fact]
        public void AppliquerTheme_RaisesModificationTheme()
        {
            int n = 0;
            EventHandler h = (s, e) => n++;
            Params.ModificationTheme += h;
            Params.AppliquerTheme();
            Params.ModificationTheme -= h;
            Params.AppliquerTheme();
            Assert.Equal(1, n);
        }
    }
}
