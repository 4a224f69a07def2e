/*
 * Checks Traitment, which runs a delegate with context data and reports its end. Values passed to
 * BeginExecute reach the delegate and return data comes back. Errors go to the end handler, or are
 * thrown when ThrowErrors is set.
 */
using System;
using DesignProgress;
using TemplateObjet;
using Xunit;

namespace RepGestionSQL.Tests
{
    public class TraitmentTests
    {
        [Fact]
        public void BackgroundRunHandsDatasAndReportsTheEnd()
        {
            var t = new Traitment("essai");
            object[] recu = null;
            Exception fin = new Exception("pas appelé");
            t.OnDo((src, stats) => { recu = src.ContextDatas; src.ContextReturnData = new object[] { 42 }; })
             .OnEnd((Traitment src, Exception e, ref bool handled) => fin = e);
            t.BeginExecute(null, "a", 1);
            // EndExecute waits for the background run, so the asserts below see its results.
            t.EndExecute();
            Assert.Equal(new object[] { "a", 1 }, recu);
            Assert.Null(fin);
            Assert.Equal(42, t.ContextReturnDatas[0]);
        }

        [Fact]
        public void ErrorsReachTheEndHandlerAndAreThrownOnRequest()
        {
            var t = new Traitment().OnDo((src, stats) => { src.CancelCheck(); throw new InvalidOperationException("boom"); });
            Exception vue = null;
            bool succes = false;
            // Setting handled to true keeps Execute from throwing; OnNoError runs only when the
            // run had no error.
            t.OnEnd((Traitment src, Exception e, ref bool handled) => { vue = e; handled = true; })
             .OnNoError(src => succes = true);
            t.Execute();
            Assert.IsType<InvalidOperationException>(vue);
            Assert.False(succes);

            t.ThrowErrors = true;
            Assert.Throws<InvalidOperationException>(() => t.Execute());

        }
    }
}
