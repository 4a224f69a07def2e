// Stand-in for the replicator service, which is not in the first commit: the treatments that a session asks for (TRAITMENT).
using System;
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase;
using TemplateObjet;
using TemplateObjet.API;

namespace RepDaemon
{
	public partial class RepDaemonServer
	{
		/// <summary>
		/// TRAITMENT «MAJINVBAR n ON|OFF» ou «MAJCHGPRIXBAR n ON|OFF» : la mise à jour de la saisie par codes-barres n
		/// (inventaire, changement de prix), sur la connexion de la session. Chaque code de ses lignes donne aux articles
		/// de son code dans le magasin de la saisie (dans tous pour une saisie sans magasin) : l'inventaire leur stock (les
		/// quantités du code comptées ensemble), le changement de prix leur prix de vente (la dernière ligne du code). Un
		/// code sans article dans ce magasin est une erreur du journal, et la saisie n'est mise à jour que partiellement
		/// (maj), sinon totalement. ON et OFF refont toutes les lignes : chacune donne une valeur, non un écart.
		/// Rend le journal du traitement (ULogInfo), que le poste propose de consulter.
		/// </summary>
		private string _Traitement(ContexteReplicateur Session, string Commande)
		{
			string[] args = (Commande ?? "").Trim().Split(' ');
			string[] maj;
			switch (args[0])
			{
				case "MAJINVBAR":
					maj = new[] { "entinvbar", "invcode", "stock", "sum(l.qte_d)" };
					break;
				case "MAJCHGPRIXBAR":
					maj = new[] { "entprixbar", "prixcode", "pv", "(array_agg(l.pv ORDER BY l.no_prixcode DESC))[1]" };
					break;
				default:
					throw new RepException(LoadResources.LoadPack.StringFormat("Traitement inconnu : {0}", args[0]));
			}
			long no = Convert.ToInt64(args[1]);
			string lignes = "SELECT l.code, " + maj[3] + " AS valeur, e.no_magasin FROM " + maj[1] + " AS l JOIN " + maj[0] + " AS e USING (no_" + maj[0] + ") "
				+ "WHERE e.no_" + maj[0] + " = {0} AND l.quarantaine = 0 GROUP BY l.code, e.no_magasin";
			const string Articles = "FROM code AS c JOIN critcode AS cc USING (no_code) JOIN article AS a ON a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille "
				+ "WHERE c.code = v.code AND (v.no_magasin IS NULL OR a.no_magasin = v.no_magasin)";
			ProgressTraitment suivi = new ProgressTraitment();
			suivi.UseLog(LoadResources.LoadPack.StringFormat("Mise à jour de la saisie {0}", no), permanent: true);
			using (ContexteReplicateur ctx = new ContexteReplicateur(suivi, Session))
			{
				List<string> erreurs = ctx.SqlList<string>("SELECT v.code FROM (" + lignes + ") AS v WHERE NOT EXISTS (SELECT 1 " + Articles + ") ORDER BY v.code", no);
				foreach (string code in erreurs)
					ctx.Logs.Error("Code {0} : aucun article dans le magasin de la saisie", code);
				ctx.Transaction();
				int faits = ctx.SqlExecuteAsync("UPDATE article AS a SET " + maj[2] + " = v.valeur, t_lastmodif = now() FROM (" + lignes + ") AS v, code AS c, critcode AS cc "
					+ "WHERE c.code = v.code AND cc.no_code = c.no_code AND a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND (v.no_magasin IS NULL OR a.no_magasin = v.no_magasin)", no).Result;
				ctx.SqlExecuteAsync("UPDATE " + maj[0] + " SET maj = {1} WHERE no_" + maj[0] + " = {0}", no, (int)(erreurs.Count > 0 ? OpMaj.Partielle : OpMaj.Totale)).Wait();
				ctx.Commit();
				ctx.Logs.Info("{0} article(s) mis à jour", faits);
			}
			return suivi.Logs.GetUlogInfo().ToXml();
		}
	}
}
