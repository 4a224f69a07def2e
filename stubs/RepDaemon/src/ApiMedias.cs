// Stand-in for the replicator service, which is not in the first commit: its /api/Medias routes.
using System;
using System.IO;
using System.Net;
using EmbeddedHttpServer.Exceptions;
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
}
