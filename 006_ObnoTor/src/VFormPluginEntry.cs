using System;
using System.Windows.Forms;
using IOLicence;

namespace ObnoTor
{
    /// <summary>
    /// Mise à jour du plug-in de menu : Tant qu'il n'y a pas de parent a un VForm, il fait aller le chercher, tandis que
    /// quand il y a parent, il ne fait que le mettre à jour
    /// </summary>
    public class VFormPluginEntry : PluginMenuEntry
    {
        public VFormPluginEntry(string RefPriority, string EntryName, string EntryIcon, Type EntryType, params CSTRights[] Rights)
            : base(RefPriority, EntryName, EntryIcon, EntryType, Rights)
        { }

        public VFormPluginEntry(string RefPriority, string EntryName, Type EntryType, bool CanStart, params CSTRights[] Rights)
            : base(RefPriority, EntryName, EntryType, CanStart, Rights)
        { }

        /// <summary>
        /// Lance la fenêtre associée à ce plugin. Si elle existe déjà, au lieu d'en ouvrir une autre, affiche la form déjà existante.
        /// </summary>
        public override void Launch()
        {
            /* Pour Show :
             * Lors de l'exécution de l'opération SHOW :
             * Sous windows 7 64 bits :
             * Si la fenêtre est créée : il faut tout simplement afficher la fenêtre (il sera affiché dans la barre des tâches)
             * Si la fenêtre n'est pas créée : Il faut la créer puis l'afficher correctement (il faudra donc la creer en première et il sera affiché dans la barre des tâches)
             * Sous windows XP 32 bits:
             * Si la fenêtre est créée : il faut d'abord afficher la fenêtre puis uniquement par la suite la faire apparaître au premier plan sinon
             * la fenêtre ne sera pas affiché correctement (il sera affiché dans la barre des tâches)
             * 
             * On va donc créer deux méthodes pour l'affichage de la fenêtre :
             * Méthode Visible :
             *      Si c'est visible affiche la fenêtre
             *      Si n'est pas visible, on affiche la fenêtre (Visible = true)
             * 
             * Méthode Show :
             *      Si c'est visible, on l'affiche
             *      Si ce n'est pas visible, on affiche la fenêtre (Show())
             */
            Form[] tabFrm = WindowsManager.Manager.Search(this.CallEntry);
            // If a window of this type is already open, the first one found is shown and brought
            // to the front instead of creating another. Otherwise the base launch creates it.
            if (tabFrm.Length > 0)
            {
                // The two calls are kept in this order, as the notes above describe.
                tabFrm[0].BringToFront();
                tabFrm[0].Visible = true;
            }
            else base.Launch();
        }

    }
}
