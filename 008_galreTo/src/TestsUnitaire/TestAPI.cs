/*
 * Tests calling TacheAGFSFD with fixed credentials and passing when the returned value is not
 * null; the second test feeds the login result into PostStores.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using galreTo;

namespace TestsUnitaire
{
    [TestClass]
    public class TestAPI
    {
        [TestMethod]
        public void Testlogin_check()
        {
            // Any exception becomes an explicit failure carrying the full exception text.
            try
            {
                TacheAGFSFD w = new TacheAGFSFD();
                Assert.IsTrue(w.login_check("member1", "member1Pwd", true) != null);
            }
            catch (Exception exc)
            {
                Assert.Fail(exc.ToString(), exc);//ne rien mettre après les 2 points
            }
        }

        [TestMethod]
        public void TestStores()
        {
            try
            {
                TacheAGFSFD tacheAGFSFD = new TacheAGFSFD();
                string result = tacheAGFSFD.login_check("member1", "member1Pwd", true);
                // The string from login_check goes straight to PostStores, and only a non-null
                // result is checked.
                Assert.IsTrue(tacheAGFSFD.PostStores(result) != null);
            }
            catch (Exception exc)
            {
                Assert.Fail(exc.ToString(), exc);//ne rien mettre après les 2 points
            }
        }
    }
}
