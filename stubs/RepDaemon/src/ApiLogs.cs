// Stand-in for the replicator service, which is not in the first commit: its /api/Logs routes.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Exceptions;
using logger;
using logger.Chiffrement;
using WebServiceCore.RestApi;

namespace RepDaemon
{
	/// <summary>
	/// La piste d'audit NF525 du service pour les postes (AuditNF525Forwarder) : une opération signée
	/// de la clé des journaux (Polaris.logs.key) est vérifiée avec son certificat puis inscrite dans la
	/// piste du service, avec l'adresse du poste ; l'extraction est celle de 019.
	/// </summary>
	[RestApiDoc("Piste d'audit NF525 : opérations des postes, extraction")]
	[RestApiNeedSession]
	public class ApiLogs : IRestAPI
	{
		static readonly RSA _Certificat;
		readonly ApiHost _Host;

		static ApiLogs()
		{
			using (StreamReader pem = new StreamReader(typeof(ApiLogs).Assembly.GetManifestResourceStream("RepDaemon.logs.crt")))
				_Certificat = (RSA)PEMUtils.LoadPEMCertificate(pem).Certificate.PublicKey.Key;
		}

		public ApiLogs(ApiHost Host)
		{
			_Host = Host;
		}

		[RestApi(Route = "AuditNF525")]
		[RestApiDoc("Inscrit dans la piste l'opération d'un poste, sa signature vérifiée")]
		public void GetAuditNF525(HttpRequest request, int operation, string signature, string descriptif = "", string informations = "", string notes = "")
		{
			byte[] chaine = Encoding.UTF8.GetBytes(PEMUtils.CalculChaineASigner(',', operation.ToString(), descriptif, informations, notes));
			if (!_Certificat.VerifyData(chaine, Base64URLExtension.FromBase64UrlString(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
				throw new HttpErrorException(HttpStatusCode.Forbidden, "La signature de l'opération NF525 ne concorde pas", true);
			PisteAudit.Ouvrir(_Host.Settings).EnregistrementPiste((OperationAuditNF525)operation, descriptif, "", request.RemoteEndpoint.Address.ToString(), informations, notes);
		}

		[RestApi(Route = "DownloadAuditNF525", ContentType = "text/plain; charset=utf-8")]
		[RestApiDoc("La piste d'audit du NUR (-1 : celle du service) entre deux dates (yyyy-MM-dd HH:mm:ss)")]
		public Stream GetDownloadAuditNF525(HttpRequest request, int NUR = -1, string date_debut = null, string date_fin = null)
		{
			MemoryStream extrait = new MemoryStream();
			PisteAudit.Ouvrir(_Host.Settings).Extraction(s => s.CopyTo(extrait), NUR, Date(date_debut), Date(date_fin));
			extrait.Position = 0;
			return extrait;
		}

		static DateTime? Date(string Texte)
		{
			return Texte == null ? (DateTime?)null : DateTime.ParseExact(Texte, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
