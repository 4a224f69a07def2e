/*
 * Checks that an error number missing from the catalogue gets the generic title. It also checks
 * that a log line finds the FENBEZO_Exception inside a wrapping exception, and that the URL-safe
 * Base64 helpers round-trip without padding.
 */
using System;
using logger;
using Xunit;

namespace Logger.Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void UndocumentedErrorNumberGetsTheGenericTitle()
        {
            // 0x1A has no catalogue entry: its hex form is padded to nine digits and its title is
            // the generic one, both of which make up the message.
            var ex = new FENBEZO_Exception(new InvalidOperationException("cause"), 0x1A, "x");
            Assert.Equal("0x00000001A", ex.UError.HexaNoErr);
            Assert.Equal("Entrée non documentée.", ex.UError.Titre);
            Assert.Equal("0x00000001A : Entrée non documentée.", ex.Message);
            // Searches the inner exceptions of the wrapper and returns the same instance that
            // carries number 0x1A.
            Assert.Same(ex, FENBEZO_Exception.SearchFirstMatchingException(new Exception("haut", ex), 0x1A));

            // a log line reports the FENBEZO exception of the chain
            var sys = new ULogSystem();
            LogLine line = null;
            sys.LogsCallback = l => line = l;
            // The error number comes from the FENBEZO exception inside the wrapper, and the
            // context "Import" goes before its message.
            sys.CreateLog("t").Error(new Exception("haut", ex), "Import");
            Assert.Equal("0x00000001A", line.ErrorNo);
            Assert.Equal("Import : 0x00000001A : Entrée non documentée.", line.NoAndMessage);
        }

        [Fact]
        public void Base64UrlRoundTripsWithoutPadding()
        {
            byte[] data = { 0xFB, 0xFF, 0xBF, 0x01 };
            // Standard Base64 would give "+/+/AQ==": '+' and '/' become '-' and '_', and the
            // padding is dropped.
            Assert.Equal("-_-_AQ", data.ToBase64UrlString());
            Assert.Equal(data, "-_-_AQ".FromBase64UrlString());
            Assert.Empty("#".FromBase64UrlString());
            // Five characters leave one character over, which cannot encode a byte, so decoding
            // throws.
            Assert.Throws<Exception>(() => "abcde".FromBase64UrlString());
        }
    }
}
