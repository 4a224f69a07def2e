using System;
using System.IO;
using System.Reflection;
using logger;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Security;

namespace Logger.Tests
{
    /// <summary>A temporary folder removed at the end of a test.</summary>
    sealed class TestDir : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "logger-tests-" + Guid.NewGuid().ToString("N"));
        public TestDir() { Directory.CreateDirectory(Path); }
        public void Dispose() { try { Directory.Delete(Path, true); } catch { } }
    }

    /// <summary>
    /// The product's own signing key is not in the sources; the NF525 tests give Crypte a throwaway
    /// P-256 key, as a CNG GenericPrivateBlob (magic "ECS2", size, X, Y, d).
    /// </summary>
    static class TestKey
    {
        static readonly FieldInfo _Cle = typeof(Crypte).GetField("_Cle", BindingFlags.NonPublic | BindingFlags.Static);

        public static void Install()
        {
            var gen = new ECKeyPairGenerator();
            gen.Init(new ECKeyGenerationParameters(new ECDomainParameters(ECNamedCurveTable.GetByName("P-256")), new SecureRandom()));
            var pair = gen.GenerateKeyPair();
            var pub = ((ECPublicKeyParameters)pair.Public).Q.Normalize();
            byte[] blob = new byte[8 + 96];
            BitConverter.GetBytes(0x32534345u).CopyTo(blob, 0);
            BitConverter.GetBytes(32).CopyTo(blob, 4);
            Put(pub.AffineXCoord.ToBigInteger().ToByteArrayUnsigned(), blob, 8);
            Put(pub.AffineYCoord.ToBigInteger().ToByteArrayUnsigned(), blob, 40);
            Put(((ECPrivateKeyParameters)pair.Private).D.ToByteArrayUnsigned(), blob, 72);
            Type t = typeof(Crypte).Assembly.GetType("logger.CleECDsa");
            _Cle.SetValue(null, Activator.CreateInstance(t, blob));
        }

        public static void Remove() { _Cle.SetValue(null, null); }

        static void Put(byte[] v, byte[] blob, int at) { v.CopyTo(blob, at + 32 - v.Length); }
    }
}
