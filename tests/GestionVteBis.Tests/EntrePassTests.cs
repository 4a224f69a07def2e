using System.Windows.Forms;
using GestionVteBis.Cartepaiement;
using Xunit;

namespace GestionVteBis.Tests
{
    [Collection("Session")]
    public class EntrePassTests
    {
        /// <summary>
        /// Le mot de passe de la carte interne, demandé par la caisse (031) comme elle l'ouvre : new EntrePass(CarteInterne.PW).
        /// </summary>
        [Fact]
        public void LeBonMotDePasseDeLaCarteFermeLaDemandeSurOk()
        {
            using (EntrePass f = new EntrePass("1234"))
            {
                f.Show();
                ((Control)Champ(f, "vTextBox1")).Text = "1234";
                ((Button)Champ(f, "vOk")).PerformClick();
                Assert.Equal(DialogResult.OK, f.DialogResult);
            }
        }

        static object Champ(Form f, string Nom)
        {
            return Session.Champ<object>(f, Nom);
        }
    }
}
