using System;
using Listes;

namespace Browse
{
    public partial class Browse
    {
        private TTreeFormat _TreeFormat;
        private BListViewItem[] _NoeudsArbre;

        /// <summary>
        /// Niveaux de l'arbre d'une ligne lue quand TreeColumn est défini : reçoit les champs SQL de la colonne de l'arbre
        /// et rend le texte de chaque niveau (le dernier est la ligne elle-même), sa référence et sa quarantaine.
        /// Les lignes qui se suivent avec le même texte à un niveau partagent le noeud de ce niveau.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TTreeFormat TreeFormat
        {
            get { return _TreeFormat; }
            set { _TreeFormat = value; }
        }

        /// <summary>
        /// Ajoute la ligne à l'arbre sous les noeuds des niveaux que TreeFormat lui donne (créés au besoin).
        /// </summary>
        void AjouteArbre(BListViewItemCollection ItemsTrie, BListViewItem Item, int NbColonnes, bool AvecQuarantaine)
        {
            int Colonne = TreeColumn.Index;
            object[] Champ = Item.data[Colonne].donnee as object[] ?? new object[] { Item.data[Colonne].donnee };
            object[] Reftree, Quarantaine;
            object[] Niveaux = _TreeFormat(this, Champ, out Reftree, out Quarantaine);
            int Dernier = Niveaux.Length - 1;
            if (_NoeudsArbre == null || _NoeudsArbre.Length != Niveaux.Length)
                _NoeudsArbre = new BListViewItem[Niveaux.Length];
            BListViewItem Parent = null;
            bool Nouveau = false;
            for (int n = 0; n < Dernier; n++)
            {
                BListViewItem Noeud = _NoeudsArbre[n];
                if (Nouveau || Noeud == null || !Equals(Noeud.data[Colonne].donnee, Niveaux[n]))
                {
                    Noeud = new BListViewItem(Item.data.Length);
                    Noeud.data[Colonne].donnee = Niveaux[n];
                    Noeud.data[NbColonnes].donnee = Reftree == null ? null : Convert.ToString(Reftree[n]);
                    if (AvecQuarantaine)
                        Noeud.data[NbColonnes + 1].donnee = Quarantaine == null ? "0" : Convert.ToString(Quarantaine[n]);
                    ItemsTrie.AddTree(Noeud, Parent, true);
                    _NoeudsArbre[n] = Noeud;
                    Nouveau = true;
                }
                Parent = Noeud;
            }
            Item.data[Colonne].donnee = Niveaux[Dernier];
            ItemsTrie.AddTree(Item, Parent, true);
            _NoeudsArbre[Dernier] = Item;
        }
    }
}
