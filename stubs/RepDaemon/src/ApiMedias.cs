// Stand-in for the replicator service, which is not in the first commit: its /api/Medias and /api/Media routes.
using System;
using System.IO;
using System.Net;
using DalvaFen;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Exceptions;
using norroZo.Utilitaire;
using RepGestionBase;
using WebServiceCore.RestApi;

namespace RepDaemon
{
	/// <summary>
	/// Médias du service : la pièce jointe d'un message interne, rendue depuis ses blocs en base
	/// (piece_jointe_data, dans l'ordre).
	/// </summary>
	[RestApiDoc("Médias : pièces jointes des messages internes")]
	[RestApiNeedSession]
	public class ApiMedias : IRestAPI
	{
		[RestApi(Route = "FetchAttachment")]
		[RestApiDoc("Le contenu de la pièce jointe noAttachment (no_piece_jointe)")]
		public Stream GetFetchAttachment(ContexteReplicateur ctx, long noAttachment)
		{
			MemoryStream contenu = new MemoryStream();
			foreach (string bloc in ctx.SqlList<string>("SELECT data FROM piece_jointe_data WHERE no_piece_jointe = {0} ORDER BY ordre", noAttachment))
			{
				byte[] octets = Convert.FromBase64String(bloc);
				contenu.Write(octets, 0, octets.Length);
			}
			if (contenu.Length == 0 && ctx.SqlQueryScalar<long?>("SELECT no_piece_jointe FROM piece_jointe WHERE no_piece_jointe = {0}", noAttachment) == null)
				throw new HttpErrorException(HttpStatusCode.NotFound, "Pièce jointe inconnue : " + noAttachment, true);
			contenu.Position = 0;
			return contenu;
		}
	}

	/// <summary>
	/// Les photos du service (table photo), lues comme ses contextes les lisent
	/// (MetierSequencePhoto.GetPhotoFile : sa zone, sinon la base), à la taille demandée ; une photo
	/// inconnue est une réponse vide, que les appelants lisent « pas de photo ».
	/// </summary>
	[RestApiDoc("Média : photos")]
	[RestApiNeedSession]
	public class ApiMedia : IRestAPI
	{
		[RestApi(Route = "GetPhoto")]
		[RestApiDoc("La photo noPhoto (no_photo) à la taille size")]
		public Stream GetPhoto(ContexteReplicateur ctx, long noPhoto, PhotoSize size, HttpResponse response)
		{
			string fichier = MetierSequencePhoto.GetPhotoFile(ctx, noPhoto, size);
			if (string.IsNullOrEmpty(fichier))
				return new MemoryStream();
			response.ContentType = HttpResource.GetContentTypeFromFileExtension(fichier);
			return File.OpenRead(fichier);
		}
	}
}
