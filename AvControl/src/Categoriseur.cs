/*
 * A tree control files items under folders built from their category paths. Each item's enabled
 * state is computed once, from the given rights, when it is added. GenListe rebuilds the whole
 * tree from that list, creating folders on demand and keeping the selection by Id. Enabled items
 * carry themselves in the node Tag while folders and disabled items have none, which is how
 * selection, double-click, search and dragging tell them apart. A drop changes the item's
 * CategoryPath, rebuilds the tree, reselects the item and calls OnModify.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IOLicence;
using LoadResources;
using TemplateObjet.Interfaces;

namespace AvControl
{
    /// <summary>
    /// Des éléments rangés dans des dossiers selon leur chemin de catégorie (« Ventes|Mois »). Un élément que
    /// les droits ne permettent pas est grisé et ne se choisit pas. Glisser un élément modifiable sur un dossier
    /// le range dans ce dossier (OnModify).
    /// </summary>
    public class Categoriseur : UserControl
    {
        public const char Separateur = '|';

        private readonly TreeView _Arbre = new TreeView();
        private readonly ImageList _Images = new ImageList();
        /// <summary>
        /// Each item is paired with whether the rights allowed it at AddItem time; a change of
        /// rights needs the items added again.
        /// </summary>
        private readonly List<KeyValuePair<ICategorizableItem, bool>> _Items = new List<KeyValuePair<ICategorizableItem, bool>>();
        private string _ImgDefaultDossier = "";

        public event EventHandler SelectedChange;
        public event EventHandler DoubleClic;

        public Categoriseur()
        {
            _Images.ColorDepth = ColorDepth.Depth32Bit;
            _Arbre.Dock = DockStyle.Fill;
            _Arbre.HideSelection = false;
            _Arbre.ImageList = _Images;
            // Seul le choix de l'utilisateur (souris, clavier) est dit : un choix fait par le code (SelectedEntry, une fiche
            // qui recharge le choix enregistré, l'arbre qui reprend son choix à la création de sa fenêtre) laisse les champs.
            _Arbre.AfterSelect += (s, e) => { if (e.Action != TreeViewAction.Unknown) SelectedChange?.Invoke(this, EventArgs.Empty); };
            // Only enabled items raise DoubleClic, because folders and grayed items have no Tag.
            _Arbre.NodeMouseDoubleClick += (s, e) => { if (e.Node.Tag != null) DoubleClic?.Invoke(this, EventArgs.Empty); };
            _Arbre.ItemDrag += Arbre_ItemDrag;
            _Arbre.DragOver += Arbre_DragOver;
            _Arbre.DragDrop += Arbre_DragDrop;
            Controls.Add(_Arbre);
        }

        /// <summary>Image (du pack d'icônes) des dossiers.</summary>
        [DefaultValue("")]
        public string ImgDefaultDossier
        {
            get { return _ImgDefaultDossier; }
            set { _ImgDefaultDossier = value ?? ""; }
        }

        public override bool AllowDrop
        {
            // Forwarded to the tree, which is the control that receives the drop.
            get { return _Arbre.AllowDrop; }
            set { _Arbre.AllowDrop = value; }
        }

        /// <summary>L'élément choisi (null : un dossier ou rien).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICategorizableItem SelectedItem
        {
            get { return _Arbre.SelectedNode?.Tag as ICategorizableItem; }
            // Null clears the selection, and so does an Id that no enabled item has. A selection
            // made here raises no SelectedChange.
            set { _Arbre.SelectedNode = value == null ? null : Noeud(_Arbre.Nodes, value.Id); }
        }

        /// <summary>Choisit l'élément de cet identifiant ; faux s'il n'est pas dans la liste.</summary>
        public bool SelectedEntry(string Id)
        {
            TreeNode n = Noeud(_Arbre.Nodes, Id);
            if (n == null)
                return false;
            _Arbre.SelectedNode = n;
            return true;
        }

        public void ClearItems()
        {
            // Only the list is cleared; the tree keeps its nodes until GenListe runs.
            _Items.Clear();
        }

        public void AddItem(Rights Rights, ICategorizableItem Item)
        {
            _Items.Add(new KeyValuePair<ICategorizableItem, bool>(Item, Item.IsEnabled(Rights)));
        }

        public void AddItems(Rights Rights, List<ICategorizableItem> Items)
        {
            foreach (ICategorizableItem i in Items)
                AddItem(Rights, i);
        }

        public void RefreshListe()
        {
            OnRefreshListe();
        }

        /// <summary>Relit les éléments ; ici l'arbre est seulement reconstruit.</summary>
        protected virtual void OnRefreshListe()
        {
            GenListe();
        }

        /// <summary>Éléments rangés ailleurs par glisser-déposer (leur CategoryPath est déjà changé).</summary>
        protected virtual void OnModify(ICategorizableItem[] ModifiedItems)
        {
        }

        /// <summary>Reconstruit l'arbre des éléments ; l'élément choisi le reste.</summary>
        public void GenListe()
        {
            // The chosen Id is kept before the nodes are cleared and looked up again afterwards;
            // if the item is gone or now disabled, nothing is selected.
            string choisi = SelectedItem?.Id;
            _Arbre.BeginUpdate();
            try
            {
                _Arbre.Nodes.Clear();
                foreach (KeyValuePair<ICategorizableItem, bool> kv in _Items)
                {
                    TreeNodeCollection parent = _Arbre.Nodes;
                    // Empty segments are dropped and names are trimmed, so "Ventes| Mois" and
                    // "|Ventes||Mois" give the same folders. An empty or null path puts the item
                    // at the root.
                    foreach (string d in (kv.Key.CategoryPath ?? "").Split(new[] { Separateur }, StringSplitOptions.RemoveEmptyEntries))
                        parent = Dossier(parent, d.Trim()).Nodes;
                    TreeNode n = new TreeNode(kv.Key.Titre);
                    n.ImageKey = n.SelectedImageKey = Image(kv.Key.Image);
                    // Disabled items stay visible but grayed and without a Tag, so they cannot be
                    // selected as an item, double-clicked or dragged.
                    if (kv.Value)
                        n.Tag = kv.Key;
                    else
                        n.ForeColor = SystemColors.GrayText;
                    parent.Add(n);
                }
                // TreeView.Sort orders every level by node text, with folders and items mixed
                // together.
                _Arbre.Sort();
            }
            finally
            {
                _Arbre.EndUpdate();
            }
            if (choisi != null)
                SelectedEntry(choisi);
        }

        private TreeNode Dossier(TreeNodeCollection Parent, string Nom)
        {
            foreach (TreeNode n in Parent)
                if (n.Tag == null && n.Name == Nom)
                    return n;
            TreeNode d = new TreeNode(Nom);
            d.Name = Nom;
            d.ImageKey = d.SelectedImageKey = Image(_ImgDefaultDossier);
            Parent.Add(d);
            return d;
        }

        private string Image(string Nom)
        {
            if (string.IsNullOrEmpty(Nom))
                return "";
            // Images are loaded once and cached in the ImageList by name; a name the pack cannot
            // provide gives no image.
            if (!_Images.Images.ContainsKey(Nom))
            {
                Image img = LoadPack.Images(Nom, 16);
                if (img == null)
                    return "";
                _Images.Images.Add(Nom, img);
            }
            return Nom;
        }

        private static TreeNode Noeud(TreeNodeCollection Noeuds, string Id)
        {
            // A depth-first search through the folders; only nodes holding an item in their Tag
            // can match.
            foreach (TreeNode n in Noeuds)
            {
                if ((n.Tag as ICategorizableItem)?.Id == Id)
                    return n;
                TreeNode t = Noeud(n.Nodes, Id);
                if (t != null)
                    return t;
            }
            return null;
        }

        private static string Chemin(TreeNode Dossier)
        {
            // FullPath joins node texts with the tree's PathSeparator, which is turned into
            // Separateur, so folder Mois under Ventes gives "Ventes|Mois". No folder gives the
            // root path "".
            return Dossier == null ? "" : Dossier.FullPath.Replace(Dossier.TreeView.PathSeparator, Separateur.ToString());
        }

        private void Arbre_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ICategorizableItem i = (e.Item as TreeNode)?.Tag as ICategorizableItem;
            // Dragging starts only when drops are allowed and the node is an enabled, editable
            // item.
            if (AllowDrop && i != null && i.IsEditable)
                _Arbre.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private TreeNode Cible(DragEventArgs e)
        {
            TreeNode n = _Arbre.GetNodeAt(_Arbre.PointToClient(new Point(e.X, e.Y)));
            // Dropping on an item targets the folder holding it, or null at the root. Dropping on
            // a folder targets that folder, and empty space gives null, the root.
            return n != null && n.Tag != null ? n.Parent : n;
        }

        private void Arbre_DragOver(object sender, DragEventArgs e)
        {
            // Any dragged TreeNode is accepted here; nodes that are not items are filtered out in
            // Arbre_DragDrop.
            e.Effect = e.Data.GetDataPresent(typeof(TreeNode)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void Arbre_DragDrop(object sender, DragEventArgs e)
        {
            ICategorizableItem i = (e.Data.GetData(typeof(TreeNode)) as TreeNode)?.Tag as ICategorizableItem;
            if (i == null)
                return;
            string chemin = Chemin(Cible(e));
            // A drop into the folder the item is already in changes nothing and raises no
            // OnModify.
            if (chemin == (i.CategoryPath ?? ""))
                return;
            i.CategoryPath = chemin;
            // The tree is rebuilt, the item is reselected by code (raising no SelectedChange), and
            // only then is the derived class told of the new path.
            GenListe();
            SelectedEntry(i.Id);
            OnModify(new[] { i });
        }
    }
}
