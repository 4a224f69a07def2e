// Stand-in for the replicator service, which is not in the first commit: its /api/Barcode routes.
using System.Linq;
using System.Net;
using ApiPolaris.Barcode.Models;
using EmbeddedHttpServer.Exceptions;
using ralrifen_GestionStock.Metier.Vente;
using RepGestionBase;
using WebServiceCore.RestApi;

namespace RepDaemon
{
	/// <summary>
	/// Lecteurs de codes-barres : un bon lu par son code, l'état de mise à jour d'une saisie par
	/// codes-barres (entinvbar, entrecbar, entmvtbar, entprixbar, enttrabar).
	/// </summary>
	[RestApiDoc("Codes-barres : bons et saisies des lecteurs")]
	[RestApiNeedSession]
	public class ApiBarcode : IRestAPI
	{
		static readonly string[] _Saisies = { "entinvbar", "entrecbar", "entmvtbar", "entprixbar", "enttrabar" };

		[RestApi(Route = "Scan/BonParBarre")]
		[RestApiDoc("Le bon du code-barres lu")]
		public BonInfo GetBonParBarre(ContexteReplicateur ctx, string codeBarre)
		{
			if (MetierBon.LoadFromCode(ctx, codeBarre) == null)
				throw new HttpErrorException(HttpStatusCode.NotFound, "Aucun bon pour ce code : " + codeBarre, true);
			return new BonInfo();
		}

		[RestApi(Route = "Scan/BarreClotureTermine")]
		[RestApiDoc("Vrai quand la mise à jour de la saisie idParent est faite (totale ou partielle)")]
		public bool GetBarreClotureTermine(ContexteReplicateur ctx, long idParent)
		{
			int? maj = _Saisies.Select(t => ctx.SqlQueryScalar<int?>("SELECT maj FROM " + t + " WHERE no_" + t + " = {0}", idParent)).FirstOrDefault(m => m.HasValue);
			if (maj == null)
				throw new HttpErrorException(HttpStatusCode.NotFound, "Saisie inconnue : " + idParent, true);
			return maj.Value == (int)DalvaFen.OpMaj.Partielle || maj.Value == (int)DalvaFen.OpMaj.Totale;
		}
	}
}
