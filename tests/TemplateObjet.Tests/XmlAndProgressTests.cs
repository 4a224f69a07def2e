/*
 * Checks AutoObject serialization and cloning on an Arrondi built by Arrondi10Centimes, then
 * ProgressTraitment steps, logs and cancellation. The XML test compares content, rounding and the
 * regenerated text. The clone test checks that an object listed twice stays one copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;
using Xunit;

namespace TemplateObjet.Tests
{
    public class XmlAndProgressTests
    {
        static Arrondi Arrondi10Centimes()
        {
            Arrondi a = Arrondi.Empty();
            a.BorneArrondis[0].TArrondi = BorneArrondi.TypeArrondi.Superieur;
            // One bound rounding up to the tenth, so 12.37 becomes 12.4.
            a.BorneArrondis[0].ArrondireAs[0].PositionVirgule = 0.1m;
            return a;
        }

        [Fact]
        public void XmlRoundTripKeepsContent()
        {
            Arrondi a = Arrondi10Centimes();
            string xml = a.ToXml();
            Arrondi b = Arrondi.LoadFromXML(xml);

            Assert.Equal(0, AutoObject.StaticCompareTo(a, b));
            Assert.Equal(12.4m, b.Round(12.37m, 2));
            Assert.Equal(xml, b.ToXml());
        }

        [Fact]
        public void CloneIsDeepAndKeepsSharedReferences()
        {
            Arrondi a = Arrondi10Centimes();
            BorneArrondi borne = a.BorneArrondis[0];
            List<object> shared = new List<object> { borne, borne };

            List<object> copy = (List<object>)AutoObject.StaticClone(shared);
            Assert.NotSame(borne, copy[0]);
            // Both entries point to the same original, so the copy keeps them as a single object.
            Assert.Same(copy[0], copy[1]);
            Assert.Equal(0, AutoObject.StaticCompareTo(shared, copy));

            ((BorneArrondi)copy[0]).TArrondi = BorneArrondi.TypeArrondi.Inferieur;
            Assert.Equal(BorneArrondi.TypeArrondi.Superieur, borne.TArrondi);
            Assert.NotEqual(0, AutoObject.StaticCompareTo(shared, copy));
        }

        [Fact]
        public void ProgressStepsAndCancel()
        {
            using (ProgressTraitment t = new ProgressTraitment(new LString("Import")))
            {
                Assert.Equal("Import", t.Title);
                using (ProgressTraitment.DoLogToken step = t.Doing("Fichier {0}", "a.csv"))
                {
                    step.SetProgress("{0}%", 50);
                    var log = t.DumpProcessLog();
                    // The log lists the open step first, then the title; leaving the using ends
                    // the step, so one entry remains.
                    Assert.Equal(new[] { "Fichier {0}", "Import" }, log.Select(l => l.Name).ToArray());
                    Assert.Equal("{0}%", log[0].Progress);
                }
                Assert.Single(t.DumpProcessLog());

                // No cancel has been asked yet, so this passes; after UserCancel the same call
                // throws.
                t.CancelCheck();
                t.UserCancel();
                Assert.Throws<CancelException>(() => t.CancelCheck());
            }
            using (ProgressTraitment t = new ProgressTraitment().NoUserCancel())
            {
                // NoUserCancel makes a user cancel throw LException, while SystemCancel still
                // works and marks the exception with SystemAbort.
                Assert.Throws<LException>(() => t.UserCancel());
                // a job that waits on its token has its token source before the system cancels it
                Assert.False(t.CancellationToken.IsCancellationRequested);
                t.SystemCancel();
                Assert.True(Assert.Throws<CancelException>(() => t.CancelCheck()).SystemAbort);
            }
        }
    }
}
