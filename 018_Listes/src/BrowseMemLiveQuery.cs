using System.Collections.Generic;
using LienSGBDM;
using RepGestionBase;
using RepGestionBase.Utilitaires;

namespace Listes
{
	/// <summary>
	/// In-memory list filled from a LiveQuery: Reload(Args) has the derived list set the query (FormatQuery), runs it
	/// in the background and turns its rows into the list's objects (FillData), then shows them.
	/// </summary>
	public abstract class BrowseMemLiveQuery<T, TArgs> : BrowseMem<T>
	{
		protected abstract void FormatQuery(ContexteMetier ContexteMetier, LiveQuery Query, TArgs Args);

		protected abstract void FillData(List<string[]> resultat, ref T[] lignes);

		public void Reload(TArgs Args)
		{
			T[] lignes = new T[0];
			SGBDM.Action(FindForm(), c =>
			{
				LiveQuery query = new LiveQuery();
				FormatQuery(c, query, Args);
				List<string[]> resultat = query.Execute(c);
				lignes = new T[resultat.Count];
				FillData(resultat, ref lignes);
			},
			t =>
			{
				Liste = new List<T>(lignes);
				GeneListeNonThread();
			});
		}
	}
}
