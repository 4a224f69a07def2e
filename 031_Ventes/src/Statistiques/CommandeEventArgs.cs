/*
 * Carries a command string with an event. The field starts as the empty string, so the
 * parameterless constructor never leaves Commande null.
 */
using System;

namespace Ventes.Statistiques
{
    public class CommandeEventArgs : EventArgs
    {
        private string _Commande = "";
        public string Commande
        {
            get { return _Commande; }
            set { _Commande = value; }
        }
        public CommandeEventArgs()
        {
        }
        public CommandeEventArgs(string Commande)
        {
            _Commande = Commande;
        }
    }
}
