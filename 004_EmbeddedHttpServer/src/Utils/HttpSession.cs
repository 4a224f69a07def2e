using logger;
using System;
using System.Security.Cryptography;
using System.Text;

namespace EmbeddedHttpServer.Utils
{
    /// <summary>
    /// Session HTTP : identifiée par un ID aléatoire (cookie SESSION_ID) et, si fourni, par l'identifiant
    /// de son point d'entrée (EpId). Elle expire après MaxIdleTime sans utilisation.
    /// </summary>
    public class HttpSession : IDisposable
    {
        public readonly string ID;
        public readonly string EpId;
        public readonly TimeSpan MaxIdleTime;
        public DateTime LastUsed = DateTime.UtcNow;

        public TimeSpan IdleTime
        {
            get { return DateTime.UtcNow - LastUsed; }
        }

        /// <param name="epId">Identifiant du point d'entrée ou null</param>
        /// <param name="maxIdleTime">Durée d'inactivité avant expiration, 30 minutes par défaut</param>
        public HttpSession(string epId = null, TimeSpan? maxIdleTime = null)
        {
            EpId = epId;
            MaxIdleTime = maxIdleTime ?? TimeSpan.FromMinutes(30);

            byte[] rnd = new byte[24];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(rnd);
            }
            var sb = new StringBuilder();
            foreach (byte b in rnd)
                sb.Append(b.ToString("x2"));
            ID = sb.ToString();
        }

        /// <summary>
        /// Rattache le journal de la requête à cette session
        /// </summary>
        public virtual void SetLogInformation(ULog logs)
        {
            logs.SetInformation(null, 0, null, ID, null);
        }

        public virtual void Dispose()
        {
        }
    }
}
