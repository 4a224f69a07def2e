/*
 * Holds a snapshot of one connected client's state and transfer statistics. Description attributes
 * document each field, and Newtonsoft.Json writes the status as its enum name rather than a
 * number.
 */
using EmbeddedHttpServer.Constants;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace EmbeddedHttpServer.Core
{
    /// <summary>
    /// Decrit l'usage d'un seul client connecté
    /// </summary>
    [Description("Usage d'un client connecté sur le serveur")]
    public class HttpUsage
    {
        [Description("Adresse du client")]
        public string Name;

        [Description("Statut de la connexion")]
        [JsonConverter(typeof(StringEnumConverter))]
        public HttpClientStatus Status;

        /// <summary>
        /// Both lifetimes are in milliseconds: time spent in the current status, and the life of
        /// the whole slot.
        /// </summary>
        [Description("Temps en ms passé sur le status en courst")]
        public double StatusLifetime;

        [Description("Durée de vie en ms du slot")]
        public double SlotLifetime;

        [Description("Statistiques de transfert pour ce client")]
        public IOStats ClientIOStats;


        [Description("Requête en cours")]
        public string Request;
        [Description("Statistiques de transfert pour la charge utile de cette requête")]
        public IOStats RequestIOStats;
        /// <summary>
        /// Stays -1 unless a length is known; ResponseLength follows the same convention.
        /// </summary>
        [Description("Taille de la charge utile de la requête en cours, -1 pour indeterminée")]
        public long RequestLength = -1;

        [Description("Taille de la réponse en cours, -1 pour indeterminée")]
        public long ResponseLength = -1;
    }
}
