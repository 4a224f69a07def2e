using System.Reflection;
using System.Windows.Forms;
using GestionVteBis.Cartepaiement;
using Xunit;

namespace GestionVteBis.Tests
{
    public class EntrePassTests
    {
        /// <summary>
        /// Le mot de passe de la carte interne, demandé par la caisse (031) comme elle l'ouvre : new EntrePass(CarteInterne.PW).
        /// </summary>
        [Fact]
        public void LeBonMotDePasseDeLaCarteFermeLaDemandeSurOk()
        {
            // Le poste de l'utilisateur connecté (positions des fenêtres).
            Parametre.CurrentUser.ConfortParams = new TemplateObjet.UtilisateurParam("gestionvtebis-test-" + System.Guid.NewGuid().ToString("N"), false);
            try
            {
            using (EntrePass f = new EntrePass("1234"))
            {
                f.Show();
                ((Control)Champ(f, "vTextBox1")).Text = "1234";
                ((Button)Champ(f, "vOk")).PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
            }
            }
            finally { Parametre.CurrentUser.ConfortParams = null; }
        }

        static object Champ(Form f, string Nom)
        {
            return f.GetType().GetField(Nom, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
        }
    }
}
