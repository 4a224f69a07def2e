using System;
using Parametre;
using TemplateObjet.ParamsControl;

namespace piu_ChangePrices
{
	/// <summary>
	/// Réglages de la vente en caisse de l'utilisateur connecté.
	/// </summary>
	public static class ParamVente
	{
		/// <summary>
		/// Une caisse par poste, ou plusieurs caisses sur un même poste.
		/// </summary>
		public enum CEModeGestionCaisses
		{
			CaisseUnique = 0,
			CaissePartagée = 1
		}

		/// <summary>
		/// Options de vente des réglages de l'utilisateur.
		/// </summary>
		public static LocalComportement.TOptionVente OptionVente
		{
			get { return CurrentUser.Params.LocalComportement.OptionVente; }
		}
		public static CEModeGestionCaisses ModeGestionCaisses
		{
			get { return (CEModeGestionCaisses)CurrentUser.Params.GetInt32("ModeGestionCaisses"); }
		}

		/// <summary>
		/// Les claviers tactiles de la vente ont changé.
		/// </summary>
		public static event EventHandler ChangementDeClavier;
		public static void OnChangementDeClavier(object Sender)
		{
			ChangementDeClavier?.Invoke(Sender, EventArgs.Empty);
		}
	}
}
