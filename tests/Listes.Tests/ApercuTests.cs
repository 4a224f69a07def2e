/*
 * Runs a list's print preview from start to end. The test gives the shared replicator a user, a
 * token and a service, and builds the parameters from the plug-ins. It fixes the culture, opens an
 * in-memory list in a form and asks for its preview. It then finds the preview window through
 * WindowsManager, waits for pages, exports them to a PDF and reads the PDF's words back with
 * PdfPig. The replicator and Parametre.CurrentUser.Params are process-wide, so the parameters are
 * cleared in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using IOLicence;
using LienSGBDM;
using LienSGBDM.Impressions;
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
        /// <summary>
        /// Pumps the WinForms message queue on this thread every 10 ms so that windows opened or
        /// laid out through it can progress. It gives up after 20 seconds and then asserts, so a
        /// condition that never comes true fails the test instead of hanging it.
        /// </summary>
        static void Attendre(Func<bool> Fini)
        {
            DateTime limite = DateTime.Now.AddSeconds(20);
            while (!Fini() && DateTime.Now < limite)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(Fini());
        }

        /// <summary>
        /// Calls the property's setter even when that setter is not public (GetSetMethod(true)); a
        /// property name that does not exist makes GetProperty return null and the call throw.
        /// </summary>
        static void Set(object Target, string Property, object Value)
        {
            Target.GetType().GetProperty(Property).GetSetMethod(true).Invoke(Target, new[] { Value });
        }

        /// <summary>
        /// The print preview of a list (its menu's print entry) opens the preview window on the
        /// report of the list's rows, on the default printer (stubs/cups-pdf.sh), and lays out its
        /// pages (blank: PDFsharp's Windows drawing has only a stand-in). Its Export menu writes the rows as a PDF.
        /// </summary>
        [Fact]
        public void LApercuDImpressionDUneListeMontreSesLignesDansLePdf()
        {
            RepStream rs = SGBDM.Replicateur;
            Set(rs, "CurrentUser", new RepConnectedUser { No_Profil = "1", Name = "test" });
            // The token expires tomorrow, so it is still in force while the test runs.
            Set(rs, "CurrentToken", new Token(new OriginalToken("TEST", DateTime.Today.AddDays(1), TokenKind.Profil)) { NoMagasin = "1" });
            Set(rs, "CurrentService", new RepServerInfos());
            ParamsSet set = new ParamsSet();
            new norroZo.PluginParametrage().SetParamsList(set);
            new VReport.ParametresPlugin().SetParamsList(set);
            // The list decimal-count setting is declared by hand with a default of 2, beside the
            // settings the two plug-ins add.
            set.AddParam(new Param("OptionsListes", "ParamTailleDecimal", "Nombre de décimales", ParamType.INTEGER, 2, ParamLocation.USER, ""));
            Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
            // Fixes the culture so the report's texts and number formats do not depend on the
            // machine.
            LoadResources.LoadPack.CurrentCulture = CultureInfo.GetCultureInfo("fr-FR");
            // A fresh GUID in the name keeps each run's PDF apart; the finally block deletes it.
            string pdf = Path.Combine(Path.GetTempPath(), "apercu-" + Guid.NewGuid().ToString("N") + ".pdf");
            try
            {
                using (Form f = new Form { Text = "Articles" })
                {
                    // Registering the form as main window is what lets Manager.Search later find
                    // the preview window it opens.
                    ObnoTor.WindowsManager.Manager.SetMainWindow(f);
                    BrowseMem<BrowseMemTests.Article> b = BrowseMemTests.Liste(f, new BrowseMemTests.Article { Code = "PULLMARIN", Prix = 45.5m },
                        new BrowseMemTests.Article { Code = "BONNETRAYE", Prix = 12m });
                    f.Show();
                    // Fills the rows synchronously so the report has both articles before the
                    // preview is asked for.
                    b.GeneListeNonThread();
                    b.PrintPreview();
                    // The preview window appears only as the message queue is pumped, hence the
                    // wait.
                    Attendre(() => ObnoTor.WindowsManager.Manager.Search(typeof(VPreviewWindow)).Length > 0);
                    VPreviewWindow fenetre = (VPreviewWindow)ObnoTor.WindowsManager.Manager.Search(typeof(VPreviewWindow))[0];
                    // The preview control is a private field of the window, so it is read by
                    // reflection.
                    VPreviewControl apercu = (VPreviewControl)typeof(VPreviewWindow).GetField("vPreviewControl1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fenetre);
                    Assert.Equal("PolarisPDF", apercu.Document.PrinterSettings.PrinterName);
                    // Export needs laid-out pages, so the test waits until at least one exists.
                    Attendre(() => apercu.LengthPage > 0);
                    apercu.ExportToPDF(pdf);
                    // Export is taken as finished once the file exists and the window is enabled
                    // again.
                    Attendre(() => File.Exists(pdf) && fenetre.Enabled);
                    fenetre.Close();
                }
                using (PdfDocument doc = PdfDocument.Open(pdf))
                {
                    // Gathers every word of every page so the checks do not depend on layout.
                    string[] mots = doc.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text).ToArray();
                    // The form's title "Articles" is expected upper-cased in the report, alongside
                    // both article codes.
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
