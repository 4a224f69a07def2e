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
		/// La caisse de ce poste, donnée à la connexion.
		/// </summary>
		public static long NoCaisse
		{
			get { return LienSGBDM.SGBDM.Replicateur.CurrentToken.CodeCaisse; }
		}
		/// <summary>
		/// La caisse (partagée) saisit désormais pour le magasin de la vente reprise.
		/// </summary>
		public static void NoMagasinDepuisCaisse(long No_Magasin)
		{
			LienSGBDM.SGBDM.Replicateur.CurrentToken.NoMagasin = No_Magasin.ToString();
		}

		/// <summary>
		/// Les adresses web appelées autour de la vente (réglages « UrlChallenger » et « UrlVente »).
		/// </summary>
		public static readonly UrlVente IUrl = new UrlVente();

		/// <summary>
		/// Règle 2173 (BSC0005) : la vente est validée en une seule transaction.
		/// </summary>
		public static void _2173_BSC0005(RepGestionBase.ContexteMetier ContexteMetier, Action Valider)
		{
			ContexteMetier.Transaction(true);
			try
			{
				Valider();
				ContexteMetier.Commit();
			}
			catch
			{
				ContexteMetier.RollBack();
				throw;
			}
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
