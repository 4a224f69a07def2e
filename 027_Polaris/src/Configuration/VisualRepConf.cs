/*
 * Window that shows this workstation's replication setup as a tree. The root node is built from
 * SGBDM.Replicateur.CurrentService, with its store and active modes as children; a second node
 * lists the replicators known to the database. Charger runs on the form's Load event. The
 * replicator rows are read in the Traitment's OnDo callback into a list that OnNoError then turns
 * into tree nodes, so a failed read adds no replicators node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using ObnoTor;
using RepClient.RepMessaging;

namespace Polaris.Configuration
{
	/// <summary>
	/// Schéma de la réplication : le service auquel le poste est relié (numéro de réplication,
	/// réplicateur, magasin, modes) et les réplicateurs que connaît la base (rep_replicateur).
	/// </summary>
	public class VisualRepConf : VForm
	{
		public readonly TreeView vArbre = new TreeView { Dock = DockStyle.Fill };

		public VisualRepConf()
		{
			Text = LoadPack.Translate("Schéma de la réplication");
			Size = new Size(480, 400);
			Controls.Add(vArbre);
			Load += (s, e) => Charger();
		}

		private void Charger()
		{
			RepServerInfos service = SGBDM.Replicateur.CurrentService;
			// Root label example: service S with NUR 3 on replicator 2 as master reads "S (NUR 3,
			// réplicateur 2, maître)"; the suffix is empty for a non-master.
			TreeNode racine = vArbre.Nodes.Add(LoadPack.StringFormat("{0} (NUR {1}, réplicateur {2}{3})", SGBDM.Replicateur.ServiceName, service.NUR, service.NoReplicateur, service.IsMasterRep ? ", " + LoadPack.Translate("maître") : ""));
			racine.Nodes.Add(LoadPack.StringFormat("Magasin {0}", service.NoMagasin));
			if (service.IsolatedMode)
				racine.Nodes.Add(LoadPack.Translate("Mode isolé"));
			if (service.ModeEcoleCaisse)
				racine.Nodes.Add(LoadPack.Translate("Mode école (caisse)"));
			List<string> replicateurs = new List<string>();
			new Traitment(LoadPack.Translate("Lecture des réplicateurs")).OnDo((t, st) =>
			{
				// Reads only replicators with quarantaine = 0, ordered by number; each row becomes
				// a line such as "Réplicateur 1 : host:port".
				using (ContexteFrontEnd ctx = new ContexteFrontEnd(t))
					ctx.SQLReader("SELECT no_rep_replicateur, url, port FROM rep_replicateur WHERE quarantaine = 0 ORDER BY no_rep_replicateur", r =>
						replicateurs.Add(LoadPack.StringFormat("Réplicateur {0} : {1}:{2}", r.DataReader.GetInt64(0), r.DataReader.GetString(1), r.DataReader.GetInt32(2))));
			}).OnNoError(t =>
			{
				TreeNode noeud = vArbre.Nodes.Add(LoadPack.Translate("Réplicateurs de la base"));
				foreach (string r in replicateurs)
					noeud.Nodes.Add(r);
				vArbre.ExpandAll();
			}).BeginExecute(this);
		}
	}
}
