/*
 * Checks that LoadPack returns French source texts unchanged until a translation is added for a
 * culture. StringLangFormat translates first and then fills the placeholders. LocalizableString
 * falls back from a specific culture to its neutral one and then to the French text, and its Clone
 * is independent of the original. The last test checks duration and version formatting under
 * fr-FR.
 */
using System;
using System.Globalization;
using LoadResources;
using Xunit;

namespace LoadResources.Tests
{
    public class LoadPackTests
    {
        [Fact]
        public void TranslateGivesTheTextUnlessATranslationWasAdded()
        {
            CultureInfo en = new CultureInfo("en-GB");
            // With no translation added, the French text comes back as is, placeholder included.
            Assert.Equal("Client {0} non trouvé", LoadPack.Translate(en, "Client {0} non trouvé"));
            LoadPack.AddTranslation(en, "Client {0} non trouvé", "Customer {0} not found");
            Assert.Equal("Customer 12 not found", LoadPack.StringLangFormat(en, "Client {0} non trouvé", 12));
            Assert.Equal("Client 12 non trouvé", LoadPack.StringLangFormat(new CultureInfo("fr-FR"), "Client {0} non trouvé", 12));
            // LException keeps its message as given and does not treat the braces as a format.
            Assert.Equal("Carte inconnue : {x}", new LException("Carte inconnue : {x}").Message);
        }

        [Fact]
        public void LocalizableStringFallsBackOnTheFrenchText()
        {
            LocalizableString s = new LocalizableString("Quantité");
            s[new CultureInfo("de")] = "Menge";
            // The entry for neutral "de" serves "de-DE"; "it" has no entry, so the French text is
            // used.
            Assert.Equal("Menge", s.Translate(new CultureInfo("de-DE")));
            Assert.Equal("Quantité", s.Translate(new CultureInfo("it")));
            LocalizableString copy = s.Clone();
            Assert.True(copy.IsSame(s));
            // Changing the clone makes IsSame false, so the clone does not share the original's
            // table.
            copy[new CultureInfo("de")] = "Anzahl";
            Assert.False(copy.IsSame(s));
        }

        [Fact]
        public void FormatsDurationsAndVersions()
        {
            LoadPack.CurrentCulture = new CultureInfo("fr-FR");
            // 125 s gives 2 min 5 s, and 26 h gives 1 day 2 h; each time, only the two largest
            // units are shown.
            Assert.Equal("2 min 5 s", LoadPack.FormatDuration(TimeSpan.FromSeconds(125)));
            Assert.Equal("1 j 2 h", LoadPack.FormatDuration(TimeSpan.FromHours(26)));
            Version v = new Version(12, 3, 45, 6);
            // Minor and build are padded to two digits, and the revision is not shown.
            Assert.Equal("12.03.45", LoadPack.VersionToString(v));
            // Major sits in bits 48–63, minor in 32–47, build in 16–31 and revision in 0–15.
            Assert.Equal(v, LoadPack.GetVersion(((long)12 << 48) | ((long)3 << 32) | (45L << 16) | 6));
        }
    }
}
