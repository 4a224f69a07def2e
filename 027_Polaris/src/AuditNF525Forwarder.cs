/*
 * Forwards NF525 audit records to the server through the connected replicator's WebAPI and
 * downloads audit extracts back as a stream. Each record is signed with a private key read from an
 * embedded PEM resource. That key is held in a static field and shared by all instances. Close
 * drops the replicator, so later calls fail with a not-connected exception.
 */
using Microsoft;
using RepClient;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using TemplateObjet;
using System.Web;
using PlugIns;
using LoadResources;
using LienSGBDM;
using logger;
using logger.Chiffrement;

namespace Polaris
{
	public class AuditNF525Forwarder : logger.IGestionnaireAuditNF525
	{
		/// <summary>
		/// Loaded by the first constructor that finds it null and reused afterwards. If loading
		/// fails it stays null, so the next construction tries again.
		/// </summary>
		static private AsymmetricAlgorithm _PrvKey;
		RepStream _ReplicateurParent;

		public AuditNF525Forwarder(RepStream replicateurParent)
		{
			_ReplicateurParent = replicateurParent;

			/// assure le chargement de la clé
			if (_PrvKey == null)
			{
				try
				{
					using (StreamReader PrivateKeyFile = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("Polaris.logs.key")))
					{
						///recuperation de la clé privée
						var PrivateKey = PEMUtils.LoadPEMCertificate(PrivateKeyFile);
						_PrvKey = PrivateKey.PrivateKey;
					}
				}
				catch
				{
					// Any failure, such as a missing resource or an unreadable PEM, becomes this
					// single exception, and the original is discarded.
					throw new Exception("Impossible de charger la clé de chiffrement de transmission des journaux");
				}
			}
		}

		public void Close()
		{
			_ReplicateurParent = null;
		}

		public void EnregistrementPiste(OperationAuditNF525 operation, string descriptif, string utilisateur, string terminal, string informations, string notes)
		{
			try
			{
				// The field is read once, so the null check and the request use the same
				// reference.
				var w = _ReplicateurParent;
				if (w == null)
				{
					throw new Exception("vous n'êtes pas connecté");
				}

				/// prépare le corps de la requête
				NameValueCollection args = new NameValueCollection();
				args.Add("operation", Convert.ToString((int)operation));
				// Nulls become empty strings, so the signed text and the sent fields always match.
				args.Add("descriptif", descriptif == null ? "" : descriptif);
				args.Add("informations", informations == null ? "" : informations);
				args.Add("notes", notes == null ? "" : notes);

				// The signature covers operation, descriptif, informations and notes joined with
				// ','. utilisateur and terminal are neither signed nor sent. The result is
				// base64url encoded for use as a request argument.
				args.Add("signature", Base64URLExtension.ToBase64UrlString(PEMUtils.Signer(_PrvKey, PEMUtils.CalculChaineASigner(',', args["operation"], args["descriptif"], args["informations"], args["notes"]))));


				/// transmet
				w.WebAPI.Get(new ProgressTraitment(), "Logs.AuditNF525", WebAPI.ToArgs(args)).Dispose(); // ça peut remonter des exceptions

			}
			catch (Exception exc)
			{
				// Every failure, including not being connected, is rewrapped here with only its
				// message kept.
				throw new Exception("impossible de journaliser l'opération NF525 : " + exc.Message);
			}
		}

		public void Extraction(AuditNF525ExtractEventHandler onExtract, int NUR = -1, DateTime? date_debut = null, DateTime? date_fin = null)
		{
			var w = _ReplicateurParent;
			if (w == null)
			{
				throw new Exception("vous n'êtes pas connecté");
			}

			NameValueCollection args = new NameValueCollection();

			// NUR is always sent, -1 by default. Each date is added only when given, formatted
			// without any time-zone conversion.
			args.Add("NUR", Convert.ToString(NUR));
			if (date_debut != null)
			{
				args.Add("date_debut", date_debut.Value.ToString("yyyy-MM-dd HH:mm:ss"));
			}
			if (date_fin != null)
			{
				args.Add("date_fin", date_fin.Value.ToString("yyyy-MM-dd HH:mm:ss"));
			}

			using (var W = w.WebAPI.Get(new ProgressTraitment(), "Logs.DownloadAuditNF525", WebAPI.ToArgs(args)))
			{
				using (var Str = W.GetResponseStream())
				{
					// The response stream is disposed as soon as onExtract returns, so the
					// callback must read everything before returning.
					onExtract(Str);
				}
			}
		}
	}
}
