using System;
using System.Windows.Forms;
using Browse;
using ObnoTor.FormFlottante;
using TemplateRecord;

namespace BaseSetup.Profils
{
	/// <summary>
	/// Onglet de la fiche d'un utilisateur : ses tâches automatisées (table crontab).
	/// </summary>
	public class CronTabUserList : TabForm
	{
		public readonly Browse.Browse browse = new Browse.Browse { Dock = DockStyle.Fill };

		public CronTabUserList()
		{
			Titre = LoadResources.LoadPack.Translate("Tâches automatisées");
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "crontab.libelle", Text = LoadResources.LoadPack.Translate("Tâche"), ImageIndex = -1 });
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "crontab.operation", Text = LoadResources.LoadPack.Translate("Opération"), ImageIndex = -1 });
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "crontab.minutes || ' ' || crontab.heures || ' ' || crontab.jom || ' ' || crontab.mois || ' ' || crontab.jos", Text = LoadResources.LoadPack.Translate("Planification"), ImageIndex = -1 });
			browse.SqlAddTable = "crontab";
			browse.SqlChampDeReference = "crontab.no_crontab";
			browse.SqlAddOrder = "crontab.libelle";
			browse.Quarantaine = false;
			browse.SqlAddWhere = "FALSE";
			Controls.Add(browse);
		}

		/// <summary>
		/// La fiche hôte donne l'utilisateur ; sans utilisateur (création) la liste reste vide.
		/// </summary>
		public override void OnPluginInserted(Form Form)
		{
			base.OnPluginInserted(Form);
			RecordObjectControl fiche = _Fiche(Form);
			string profil = fiche == null ? "" : Convert.ToString(fiche.GetActiveReference());
			browse.SqlAddWhere = profil == "" ? "FALSE" : "crontab.no_profil = " + Convert.ToInt64(profil);
			browse.GeneListe();
		}

		private static RecordObjectControl _Fiche(Control Parent)
		{
			foreach (Control c in Parent.Controls)
			{
				RecordObjectControl f = c as RecordObjectControl ?? _Fiche(c);
				if (f != null)
					return f;
			}
			return null;
		}
	}
}
