// Stand-in for the Certes ACME (Let's Encrypt) client package, which is not served here: no ACME
// server can be reached, so every call that would talk to one, or make or read an account key,
// throws NotSupportedException. Only the members that EmbeddedHttpServer calls are declared.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Certes.Acme;
using Certes.Acme.Resource;
using Certes.Pkcs;

namespace Certes
{
    public interface IKey
    {
        string ToPem();
    }

    public enum KeyAlgorithm
    {
        ES256
    }

    public static class KeyFactory
    {
        public static IKey NewKey(KeyAlgorithm algorithm)
        {
            throw new NotSupportedException("Certes stand-in: no ACME key can be made");
        }

        public static IKey FromPem(string pem)
        {
            throw new NotSupportedException("Certes stand-in: no ACME key can be read");
        }
    }

    public class CsrInfo
    {
        public string CountryName { get; set; }
        public string State { get; set; }
        public string Locality { get; set; }
        public string Organization { get; set; }
        public string OrganizationUnit { get; set; }
        public string CommonName { get; set; }
    }

    public class AcmeContext
    {
        public IKey AccountKey { get; }

        /// <summary>
        /// This stub ignores directoryUri and leaves AccountKey null when no key is given. Certes
        /// rejects a null directory and makes a new ES256 account key when none is passed.
        /// </summary>
        public AcmeContext(Uri directoryUri, IKey accountKey = null)
        {
            AccountKey = accountKey;
        }

        public Task<IAccountContext> Account()
        {
            throw new NotSupportedException("Certes stand-in: the ACME server cannot be reached");
        }

        public Task<IAccountContext> NewAccount(string email, bool termsOfServiceAgreed = false, string eabKeyId = null, string eabKey = null, string eabKeyAlg = null)
        {
            throw new NotSupportedException("Certes stand-in: the ACME server cannot be reached");
        }

        public Task<IOrderContext> NewOrder(IList<string> identifiers)
        {
            throw new NotSupportedException("Certes stand-in: the ACME server cannot be reached");
        }
    }

    public static class KeyExtensions
    {
        /// <summary>
        /// Certes computes this TXT value locally from the key and token, with no server call; this
        /// stub throws instead.
        /// </summary>
        public static string DnsTxt(this IKey key, string token)
        {
            throw new NotSupportedException("Certes stand-in");
        }
    }

    public static class OrderContextExtensions
    {
        public static Task<CertificateChain> Generate(this IOrderContext order, CsrInfo csr, IKey key)
        {
            throw new NotSupportedException("Certes stand-in: the ACME server cannot be reached");
        }
    }

    public static class CertificateChainExtensions
    {
        /// <summary>
        /// Certes builds the PFX locally; this stub throws here.
        /// </summary>
        public static PfxBuilder ToPfx(this CertificateChain chain, IKey certKey)
        {
            throw new NotSupportedException("Certes stand-in");
        }
    }
}

namespace Certes.Pkcs
{
    public class PfxBuilder
    {
        public byte[] Build(string friendlyName, string password)
        {
            throw new NotSupportedException("Certes stand-in");
        }
    }
}

namespace Certes.Acme
{
    public static class WellKnownServers
    {
        public static Uri LetsEncryptV2 { get; } = new Uri("https://acme-v02.api.letsencrypt.org/directory");
    }

    public interface IAccountContext
    {
    }

    public interface IOrderContext
    {
        Task<IEnumerable<IAuthorizationContext>> Authorizations();
    }

    public interface IAuthorizationContext
    {
        Task<IChallengeContext> Dns();
    }

    public interface IChallengeContext
    {
        string Token { get; }
        Task<Challenge> Validate();
    }

    public class CertificateChain
    {
    }
}

namespace Certes.Acme.Resource
{
    public enum ChallengeStatus
    {
        Pending,
        Processing,
        Invalid
    }

    public class AcmeError
    {
        public string Detail { get; set; }
    }

    public class Challenge
    {
        public ChallengeStatus? Status { get; set; }
        public AcmeError Error { get; set; }
    }
}
