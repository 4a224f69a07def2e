using System.Windows.Forms;
using DesignProgress;
using RepGestionSQL;
using TemplateObjet;

namespace LienSGBDM
{
	/// <summary>
	/// Traitement qui lit une requête sur le pool (SGBDM.ListeConnexions). Chaque résultat va à
	/// DatasTraitment dans le thread du traitement, puis à DatasReady dans celui de la fenêtre
	/// propriétaire, le lecteur encore ouvert.
	/// </summary>
	public class SQLReader : Traitment
	{
		public delegate void DataTraitmentEventHandler(SQLReader Reader, SQLReaderResult SqlDataResult);
		public delegate void DataReadyEventHandler(SQLReader Reader, SQLReaderResult SqlDataResult);

		public event DataTraitmentEventHandler DatasTraitment;
		public event DataReadyEventHandler DatasReady;

		readonly SQLQuery[] _Queries;

		public SQLReader(string Query) : this(TypeQuery.Query, Query) { }
		public SQLReader(TypeQuery TypeQuery, string Query)
		{
			_Queries = new[] { new SQLQuery(0, Query) };
			TraitmentProc += SQLReader_TraitmentProc;
		}

		private void SQLReader_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			SQLDirectReader lecteur = new SQLDirectReader(SGBDM.ListeConnexions, _Queries);
			lecteur.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
			{
				DatasTraitment?.Invoke(this, SqlDataResult);
				DataReadyEventHandler ready = DatasReady;
				if (ready == null)
					return;
				Control c = GraphicsInvokeControl;
				if (c != null && c.InvokeRequired && c.IsHandleCreated && !c.IsDisposed)
					c.Invoke(ready, this, SqlDataResult);
				else
					ready(this, SqlDataResult);
			};
			lecteur.Execute(this);
		}
	}
}

// Espace de noms importé par UIs/SqlSearcher.cs, sans type utilisé.
namespace RepClient.Reseaux { }
