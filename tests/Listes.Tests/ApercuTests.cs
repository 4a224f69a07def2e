using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using IOLicence;
using LienSGBDM;
using norroZo.Parametre;
using RepClient;
using RepClient.RepMessaging;
using TemplateObjet.ParamsControl;
using UglyToad.PdfPig;
using Xunit;

// The lists share static caches (GetMeasure) and windows: their tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Listes.Tests
{
    public class ApercuTests
    {
        static void Set(object Target, string Property, object Value)
        {
            Target.GetType().GetProperty(Property).GetSetMethod(true).Invoke(Target, new[] { Value });
        }

        /// <summary>
        /// The print preview of a list (its menu's print entry) builds the report of the list's rows,
        /// which the engine renders to a PDF as the preview window shows it.
        /// </summary>
        [Fact]
        public void LApercuDImpressionDUneListeMontreSesLignesDansLePdf()
        {
            RepStream rs = SGBDM.Replicateur;
            Set(rs, "CurrentUser", new RepConnectedUser { No_Profil = "1", Name = "test" });
            Set(rs, "CurrentToken", new Token(new OriginalToken("TEST", DateTime.Today.AddDays(1), TokenKind.Profil)) { NoMagasin = "1" });
            Set(rs, "CurrentService", new RepServerInfos());
            ParamsSet set = new ParamsSet();
            new norroZo.PluginParametrage().SetParamsList(set);
            new VReport.ParametresPlugin().SetParamsList(set);
            set.AddParam(new Param("OptionsListes", "ParamTailleDecimal", "Nombre de décimales", ParamType.INTEGER, 2, ParamLocation.USER, ""));
            Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
            LoadResources.LoadPack.CurrentCulture = CultureInfo.GetCultureInfo("fr-FR");
            string pdf = Path.Combine(Path.GetTempPath(), "apercu-" + Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                using (Form f = new Form { Text = "Articles" })
                {
                    BrowseMem<BrowseMemTests.Article> b = BrowseMemTests.Liste(f, new BrowseMemTests.Article { Code = "PULLMARIN", Prix = 45.5m },
                        new BrowseMemTests.Article { Code = "BONNETRAYE", Prix = 12m });
                    f.Show();
                    b.GeneListeNonThread();
                    VReport.Formaters.PrintableFormater printable = new VReport.Formaters.PrintableFormater();
                    printable.Render(b.ConstructReport());
                    new VReport.Renderer.PDF(printable).Render(Parametre.CurrentUser.Params, pdf, "Articles");
                }
                using (PdfDocument doc = PdfDocument.Open(pdf))
                {
                    string[] mots = doc.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text).ToArray();
                    Assert.Contains("ARTICLES", mots);
                    Assert.Contains("PULLMARIN", mots);
                    Assert.Contains("BONNETRAYE", mots);
                }
            }
            finally
            {
                Parametre.CurrentUser.Params = null;
                File.Delete(pdf);
            }
        }
    }
}
