/*
 * Handlers set ContextAffichage, and the raiser reads it after the event returns; it stays null if
 * no handler sets it.
 */
using System;

namespace Listes
{
	public class ContextEventArgs : System.EventArgs
	{
		public object ContextAffichage;
	}
}
