/*
 * Defines a read-only object payload for sales events, plus two enums for the phase of a sale and
 * the F8 actions.
 */
using AvControl;
using ObnoTor;
using AvTextBox;
using Listes;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TemplateObjet.ParamsControl;
using VegaControl;

namespace Ventes
{
	public class EventArgsIVente : EventArgs
	{
		public object Donnees
		{
			get
			{
				return this._Donnees;
			}
		}

		public EventArgsIVente(object Donnees)
		{
			this._Donnees = Donnees;
		}

		private object _Donnees;
	}

    public enum PhaseDeVente
    {
        EnAttente = 0,
        CodeCassier = 1,
        Vente = 2,
        /// <summary>
        /// Connexion and PasEncore reuse the values of CodeCassier and EnAttente, so the values 1
        /// and 0 can each print under either name.
        /// </summary>
        Connexion = CodeCassier,
        PasEncore = EnAttente
    }
}

namespace Ventes.GestionVente
{
    public enum ActionF8
    {
        /// <summary>
        /// Each Description starts with the member's value as its digit, and values 4 and 7 are not
        /// defined; Facturette has an empty description.
        /// </summary>
        [Description("1 - Ticket")]
        Ticket = 1,
        [Description("2 - Facture A4")]
        Facture = 2,
        [Description("3 - Tiroir")]
        Tiroir = 3,

        [Description("5 - Ticket sans prix")]
        SansPVTicket = 5,
        [Description("6 - Bon de réception A4")]
        BonReception = 6,
        [Description("")]
        Facturette = 8
    }
}
