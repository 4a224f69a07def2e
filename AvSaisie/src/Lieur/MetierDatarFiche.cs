using Listes;

namespace AvSaisie.Lieur
{
	/// <summary>
	/// Model link of a BrowseMem list: the object T behind the selected line (_Retour), and the
	/// model number as read from it (_Control).
	/// </summary>
	public class MetierDatarFiche<T> : GenericLieurFiche
	{
		public MetierDatarFiche(ListeAvecBouton Liste)
			: base(Liste)
		{
		}

		protected T _Retour()
		{
			if (!_Liste.SelectValide())
				return default(T);
			return (T)_Liste.Items[_Liste.Selected].data[_Liste.Columns.Count].donnee;
		}

		protected string _Control(string No_Critmod)
		{
			return No_Critmod == null ? "" : No_Critmod.Trim();
		}
	}
}
