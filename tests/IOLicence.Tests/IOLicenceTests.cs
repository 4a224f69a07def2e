/*
 * Tests rights strings, the licence loader and the hash helpers. Rights are read from a string
 * with one character per slot, combined, and written back. Slot 0, NoRightsNeeded, stays granted
 * even from an empty string or after a mask. Loading a licence fails in a type initializer, and
 * the hash helpers are checked against fixed digests of "abc".
 */
using System;
using System.IO;
using System.Text;
using IOLicence;
using Xunit;

namespace IOLicence.Tests
{
    public class RightsTests
    {
        [Fact]
        public void RightsAreReadFromTheirYNStringAndChecked()
        {
            // Slots 0 to 6: NoRightsNeeded, Connected, NeverAccess, Admin_ChangeOtherRigths, Admin_ChangeProfils, Admin_SearchUpdates, Admin_KillUsers
            Rights r = Rights.FromString("YYN-yN", false);
            Assert.True(r.ContainsAll(CSTRights.Connected, CSTRights.Admin_ChangeProfils));
            Assert.False(r.ContainsAll(CSTRights.Connected, CSTRights.NeverAccess));
            // True through Admin_ChangeProfils alone.
            Assert.True(r.ContainsAtLeastOne(CSTRights.NeverAccess, CSTRights.Admin_ChangeProfils));
            Assert.False(r.ContainsAtLeastOne(CSTRights.Admin_ChangeOtherRigths, CSTRights.Admin_SearchUpdates, CSTRights.Admin_KillUsers));
            // Slots past the end of the string take the second argument: false here, true on the
            // next line.
            Assert.False(r[CSTRights.appcaisse_vente]);
            Assert.True(Rights.FromString("YN", true)[CSTRights.appcaisse_vente]);
            // When written back, held slots become 'Y' and others '-', so "YYN-yN" becomes
            // "YY--Y-". A second round trip gives the same text.
            Assert.Equal("YY--Y-", r.SaveToString().Substring(0, 6));
            Assert.Equal(r.SaveToString(), Rights.FromString(r.SaveToString(), false).SaveToString());
        }

        [Fact]
        public void SlotZeroStaysGrantedThroughEmptyStringsAndMasks()
        {
            Rights r = Rights.FromString("", false);
            Assert.True(r.ContainsAll(CSTRights.NoRightsNeeded));
            Assert.False(r.ContainsAtLeastOne(CSTRights.Connected));
            // With no arguments, ContainsAtLeastOne is true here.
            Assert.True(r.ContainsAtLeastOne());

            Rights full = Rights.FromString("YYYYYY", true);
            // ANDing with an all-false mask keeps only slot 0.
            full.LogicalAnd(new Rights(false));
            Assert.Equal(new[] { CSTRights.NoRightsNeeded }, full.GetActifRights().ToArray());

            // A till token keeps only its allowed rights, plus NoRightsNeeded and Connected.
            Rights caisse = OriginalToken.GetMasterRights(null, TokenKind.Caisse);
            Assert.True(caisse.ContainsAll(CSTRights.NoRightsNeeded, CSTRights.Connected, CSTRights.Ventes_Write));
            Assert.False(caisse.ContainsAtLeastOne(CSTRights.Admin_ChangeProfils, CSTRights.NeverAccess));
        }

        [Fact]
        public void RightsNamedByThePartsKeepDistinctValues()
        {
            new ControlDroit();
            // Once ControlDroit is constructed, Caisse_SansVente must have a value above 398.
            Assert.True((int)CSTRights.Caisse_SansVente > 398);
        }
    }

    public class LicenceTests
    {
        [Fact]
        public void ALicenceThatCannotBeVerifiedIsRefused()
        {
            // The public key resource is not shipped: every licence is refused.
            string xml = "<licence hash=\"AAAA\"><options><Serial>L-01-02</Serial><Name>Test</Name></options></licence>";
            // The failure comes from a static initializer, and its inner message names the public
            // key. A failed type initializer is not retried, so loading from disk fails the same
            // way.
            TypeInitializationException ex = Assert.Throws<TypeInitializationException>(() => global::IOLicence.IOLicence.CreateLicenceFromString(xml));
            Assert.Contains("clé publique", ex.InnerException.Message);

            string file = Path.GetTempFileName();
            try {
                File.WriteAllText(file, xml);
                Assert.Throws<TypeInitializationException>(() => new global::IOLicence.IOLicence().LoadLicenceFromDisk(file));
            } finally {
                // The temporary file is deleted even when the assertion fails.
                File.Delete(file);
            }
        }
    }

    public class HashTests
    {
        [Fact]
        public void HashHelpersGiveTheStandardDigests()
        {
            byte[] abc = Encoding.ASCII.GetBytes("abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Hash.HexaHash(abc));
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Sha1Hash.HexaHash(abc));
            // SeparatedHexaHash puts a dash between bytes.
            Assert.Equal("90-01-50", Md5Hash.SeparatedHexaHash(abc).Substring(0, 8));
            // The second argument hashes only the first 2 bytes, so the result equals the digest
            // of "ab".
            Assert.Equal(Md5Hash.HexaHash(Encoding.ASCII.GetBytes("ab")), Md5Hash.HexaHash(abc, 2));

            string file = Path.GetTempFileName();
            try {
                File.WriteAllBytes(file, abc);
                // Hash on a file gives bytes, and FormatHash with false turns them into the same
                // text that HexaHash gives for the bytes in memory.
                Assert.Equal(Sha1Hash.HexaHash(abc), Sha1Hash.FormatHash(Sha1Hash.Hash(file), false));
            } finally {
                File.Delete(file);
            }
        }
    }
}
