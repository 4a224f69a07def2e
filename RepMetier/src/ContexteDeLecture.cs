using System;

namespace RepMetier
{
	/// <summary>
	/// Lecture en cours d'un objet métier (CMetier.Load) : les lignes lues la signalent
	/// (OnEvContexteDeLecture), par exemple pour suivre l'avancement du chargement.
	/// </summary>
	public class ContexteDeLecture
	{
		public class ContexteDeLectureEventArgs : EventArgs
		{
			public readonly ContexteDeLecture ContexteDeLecture;
			public ContexteDeLectureEventArgs(ContexteDeLecture ContexteDeLecture)
			{
				this.ContexteDeLecture = ContexteDeLecture;
			}
		}

		public event EventHandler EvContexteDeLecture;

		public void OnEvContexteDeLecture()
		{
			EvContexteDeLecture?.Invoke(this, EventArgs.Empty);
		}
	}
}
