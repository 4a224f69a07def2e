using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using IOLicence;

using PlugIns;

using VegaControl;

using LoadResources;
using System.ComponentModel;

namespace ObnoTor
{
    /// <summary>
    /// Classe mère des menus
    /// </summary>
    public class PluginMenuEntry : PluginEntry
    {
        #region Enum IconSize
        /// <summary>
        /// Size of icon associated to a menu item
        /// </summary>
        public enum IconSize
        {
            /// <summary>
            /// 16
            /// </summary>
            [Description("Petit format")]
            Small = 16,
            /// <summary>
            /// 32
            /// </summary>
            [Description("Format standard")]
            Normal = 32,
            /// <summary>
            /// 48
            /// </summary>
            [Description("Grand format")]
            Large = 48,
            /// <summary>
            /// 64
            /// </summary>
            [Description("Format XXL")]
            ExtraLarge = 64
        }
        #endregion

        /// <summary>
        /// An empty title hides every menu item, context item and toolbar button built from this
        /// entry.
        /// </summary>
        private string _2Title = "";
        public readonly PluginIcon pIcon;
        public bool CanBeAutoStarted = true;

        /// <summary>
        /// La mise en place de l'évènement permet de créer une composant
        /// spécifique pour chaque type de menu
        /// </summary>
        [Description("Création d'un menu")]
        [Category("PluginMenuEntry")]
        [Browsable(true)]
        public event EventHandler EvCreationMenuItem;

        /// <summary>
        /// Titre de l'élément de menu
        /// </summary>
        public string Title
        {
            // Only the last segment of the '|'-separated path is kept as the displayed title. Any
            // value ending in '-' becomes a separator. For example, "Fichier|Outils|Export" gives
            // "Export", and "Fichier|-" gives "-".
            get { return _2Title; }
            set
            {
                if (!value.EndsWith("-"))
                {
                    int i = value.LastIndexOf('|');
                    if (i > -1)
                    {
                        _2Title = value.Substring(i + 1);
                    }
                    else
                    {
                        _2Title = value;
                    }
                }
                else
                {
                    _2Title = "-";
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="RefPriority"></param>
        /// <param name="EntryName"></param>
        /// <param name="EntryIcon"></param>
        /// <param name="EntryType"></param>
        /// <param name="Rights"></param>
        public PluginMenuEntry(string RefPriority, string EntryName, string EntryIcon, Type EntryType, params CSTRights[] Rights)
            : base(RefPriority, EntryName, EntryType, Rights)
        {
            // Name carries the full menu path, so the title is taken from its last segment.
            Title = Name;
            // An icon that fails to load is ignored, and the entry is shown without an image.
            try
            {
                if (EntryIcon != "")
                {
                    pIcon = new PluginIcon(EntryIcon);
                }
            }
            catch
            {
                pIcon = null;
            }
        }

        public PluginMenuEntry(string RefPriority, string EntryName, Type EntryType, bool CanStart, params CSTRights[] Rights)
            : this(RefPriority, EntryName, "", EntryType, Rights)
        {
            CanBeAutoStarted = CanStart;
        }

        /// <summary>
        /// Appelée lorsque le thème change
        /// </summary>
        public override void OnThemeChanged()
        {
            if (pIcon != null) pIcon.ReloadIcons();
        }

        /// <summary>
        /// Retourne <SEE>true</SEE> si le plugin peut être directement démarré (Via LaunchMe) sans passer par DicManager
        /// </summary>
        /// <returns></returns>
        public override bool IsDirectLaunchable()
        {
            return CanBeAutoStarted;
        }

        /// <summary>
        /// <IMPORTANtE>Méthode à ne pas appeler.</IMPORTANtE> C'est lors de la recherche du menu à changer que des appels sont généré. Il faut attendre l'appel de <SEE>ResearchMenu</SEE> pour avoir un décompte correct
        /// </summary>
        public override bool RefreshTitles()
        {
            // Titles are only pushed to existing menus when the base reports a change. The search
            // covers the main window's menu and then every managed window, including forms they
            // own, at any depth.
            bool reti = base.RefreshTitles();

            //on recharge le titre du menu
            if (_Title != "")
            {
                // An empty _Title keeps the title that is already there, and does not hide the
                // item.
                Title = _Title;
            }

            if (reti)
            {
                if (WindowsManager.Manager != null)
                {
                    if (WindowsManager.Manager.MainWindow != null && WindowsManager.Manager.MainWindow.Menu != null)
                        _SearchMenuItem(WindowsManager.Manager.MainWindow.Menu.MenuItems);

                    foreach (Form f in WindowsManager.Manager)
                    {
                        _SearchWindows(f);
                    }
                }
            }

            return reti;
        }

        /// <summary>
        /// Recherche toutes les fenêtres du manager pour le border de menu
        /// </summary>
        /// <param name="Form"></param>
        private void _SearchWindows(Form Form)
        {
            if (Form.Menu != null)
            {
                _SearchMenuItem(Form.Menu.MenuItems);
            }
            foreach (Form f in Form.OwnedForms)
            {
                _SearchWindows(f);
            }
        }

        /// <summary>
        /// Recherche un menu
        /// </summary>
        /// <param name="MenuItems"></param>
        /// <returns></returns>
        private bool _SearchMenuItem(Menu.MenuItemCollection MenuItems)
        {
            // The search stops at the first item tagged with this entry. Any other items in other
            // menus of the same collection tree are not updated.
            foreach (VMMenuItem mi in MenuItems)
            {
                // Items are matched by reference to this entry through Tag, which the Create
                // methods set.
                if (mi.Tag == this)
                {
                    mi.Text = Title;
                    mi.Visible = _2Title != "";
                    return true;
                }
                else
                {
                    if (mi.MenuItems != null)
                    {
                        if (_SearchMenuItem(mi.MenuItems)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Création d'un menu Item
        /// </summary>
        /// <returns></returns>
        public VMMenuItem CreateMenuItem()
        {
            VMMenuItem newEntry = new VMMenuItem();
            newEntry.Text = Title;
            newEntry.Visible = _2Title != "";
            if (pIcon != null)
                newEntry.Image = pIcon.GetImage(16);
            newEntry.Tag = this;
            newEntry.Click += new System.EventHandler(newEntry_Click);
            newEntry.PluginEntry = this;

            // Subscribers receive the new item as sender, so they can customise it before it is
            // added.
            if (EvCreationMenuItem != null)
                EvCreationMenuItem(newEntry, EventArgs.Empty);

            return newEntry;
        }

        /// <summary>
        /// Création d'un menu Item
        /// </summary>
        /// <returns></returns>
        public VBaseMenuItem CreateContextMenuItem()
        {
            VBaseMenuItem newEntry = new VBaseMenuItem();
            newEntry.Text = Title;
            newEntry.Visible = _2Title != "";
            newEntry.Tag = this;
            newEntry.Click += new System.EventHandler(newEntry_Click);
            newEntry.PluginEntry = this;

            if (EvCreationMenuItem != null)
                EvCreationMenuItem(newEntry, EventArgs.Empty);

            return newEntry;
        }

        /// <summary>
        /// Création d'un ToolStripButton
        /// </summary>
        public VToolStripButton GetToolStripItem(int IconSize)
        {
            Image im = null;
            if (pIcon != null)
                im = pIcon.GetImage(IconSize);

            VToolStripButton newEntry = new VToolStripButton()
            {
                Visible = _2Title != "",
                Text = Title,
                Image = im,
                AutoSize = true,
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Tag = this
            };
            newEntry.Click += new EventHandler(newEntry_Click);
            return newEntry;
        }

        private void newEntry_Click(object sender, System.EventArgs e)
        {
            // Plain MenuItem is tested after VMMenuItem. Senders of any other type are ignored.
            PluginMenuEntry pm; ;
            if (sender is VMMenuItem)
            {
                pm = (sender as VMMenuItem).Tag as PluginMenuEntry;
            }
            else if (sender is MenuItem)
            {
                pm = (sender as MenuItem).Tag as PluginMenuEntry;
            }
            else if (sender is ToolStripItem)
            {
                pm = (sender as ToolStripItem).Tag as PluginMenuEntry;
            }
            else
            {
                return;
            }
            pm.Launch();
        }

        /// <summary>
        /// Donne un texte pour le log
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // "&&" is kept through the removal of the '&' mnemonic markers by turning it into " et
            // " first and back afterwards. The catch is that any " et " already in the name also
            // ends up as "&&". For example, "Outils|&Export" gives "Outils, Export".
            return Name.Replace("|", ", ").Replace("&&", " et ").Replace("&", "").Replace(" et ", "&&");
        }

        /// <summary>
        /// Trie les menus par titre
        /// </summary>
        public class SortByTitle : IComparer<PluginMenuEntry>
        {
            /// <summary>
            /// 
            /// </summary>
            public int Compare(PluginMenuEntry item1, PluginMenuEntry item2)
            {
                // Ordinal comparison is not used, so the order follows the current culture.
                return item1.Title.CompareTo(item2.Title);
            }
        }
        #region Tools
        #region Context Menu (General)
        /// <summary>
        /// Ajout les entrées de menus qui sont issu des compléments à l'interface
        /// </summary>
        /// <param name="Plugs"></param>
        /// <param name="MenuToComplete"></param>
        public static void GetGeneralContextMenu(PluginManager Plugs, Menu.MenuItemCollection MenuToComplete)
        {
            // The existing items are removed first, so calling this again rebuilds the menu rather
            // than appending duplicates.
            MenuToComplete.Clear();
            _AlterMenuUI(Plugs, MenuToComplete);
        }
        #endregion
        #region Create Menu
        /// <summary>
        /// Généré un classement des menus <see>PluginMenuEntry</see> pour créer un menu
        /// </summary>
        /// <param name="MenuToComplete"></param>
        public static void AlterMenuUI(PluginManager Plugs, VMMenuItemCollection MenuToComplete)
        {
            _AlterMenuUI(Plugs, MenuToComplete);
        }

        /// <summary>
        /// Généré un classement des menus <see>PluginMenuEntry</see> pour créer un menu
        /// </summary>
        /// <param name="MenuToComplete"></param>
        static void _AlterMenuUI(PluginManager Plugs, Menu.MenuItemCollection MenuToComplete)
        {
            char[] sep = new char[] { '|' };

            Dictionary<string, PluginsMenuItemTree> dico = new Dictionary<string, PluginsMenuItemTree>();
            PluginsMenuItemTree pbase = new PluginsMenuItemTree();
            foreach (PluginEntry PE in Plugs.GetSortPlugEntries())
            {
                if (PE is PluginMenuEntry)
                {
                    PluginMenuEntry pme = (PluginMenuEntry)PE;		//On est sur d'avoir un PluginMenuEntry car on teste le type avant.

                    // Each '|' segment is one level of the menu. A name with no '|' is placed
                    // under "Autres programmes".
                    string[] bits = pme.Name.Split(sep);
                    if (bits.Length < 2)
                    {
                        bits = new string[] { LoadPack.Translate("&Autres programmes"), bits[0] };
                    }
                    string KeyDico = "";
                    PluginsMenuItemTree pParent = pbase;
                    int i = 0;
                    foreach (string b in bits)
                    {
                        i++;
                        // The key is the whole lowercase path from the root, so entries sharing a
                        // prefix in any case share submenus. The first entry added fixes how the
                        // shared level is spelled.
                        KeyDico += "|" + b.ToLower();

                        #region recherche du parent
                        // Only the node created at the final segment gets the entry. If the same
                        // path comes up again later, it reuses the existing node and that second
                        // entry is dropped.
                        if (!dico.ContainsKey(KeyDico))
                        {
                            PluginsMenuItemTree p = new PluginsMenuItemTree();
                            p.Name = b;
                            if (i == bits.Length)
                            {
                                p.PluginEntry = pme;
                            }
                            pParent.Childs.Add(p);
                            dico.Add(KeyDico, p);
                        }
                        pParent = dico[KeyDico];
                        #endregion
                    }
                }
            }

            dico.Clear();

            #region navigation dans les childs
            // The VM overload must be tested first, because VMMenuItemCollection is also a
            // Menu.MenuItemCollection.
            if (MenuToComplete is VMMenuItemCollection)
            {
                TreeFillMenu((VMMenuItemCollection)MenuToComplete, pbase);
            }
            else if (MenuToComplete != null)
            {
                TreeFillMenu(MenuToComplete, pbase);
            }
            else
            {
                throw new ArgumentException(LoadPack.Translate("Type de menu non supporté"));
            }
            #endregion
        }
        #region Cleaning Tools

        /// <summary>
        /// Fill the MenuItem collection with children.
        /// </summary>
        private static void TreeFillMenu(VMMenuItemCollection MenuItems, PluginsMenuItemTree Bits)
        {
            if (Bits.Childs.Count > 0)
            {
                int i = 0;
                bool AllreadyFind = true;

                foreach (PluginsMenuItemTree pb in Bits.Childs)
                {
                    // A separator is skipped when it is the first child or follows another
                    // separator. The next check also skips a separator in the last position. For
                    // example, "-, A, -, -, B, -" gives "A, -, B".
                    if (!(AllreadyFind && pb.Name.StartsWith("-")))
                    {
                        if (i != Bits.Childs.Count - 1 || !pb.Name.StartsWith("-"))
                        {
                            //Gere la redondance des '-'. 
                            //il faut éviter d'avoir un deuxieme '-' en tete de liste ou 2 en communs.
                            if (pb.Name.StartsWith("-"))
                            {
                                AllreadyFind = true;
                            }
                            else
                            {
                                AllreadyFind = false;
                            }
                            //Gere la redondance des '-'. 

                            VMMenuItem mi = null;

                            // Leaves become plugin items. Other nodes become submenus and are
                            // filled recursively.
                            if (pb.PluginEntry != null)
                            {
                                MenuItems.Add(pb.PluginEntry.CreateMenuItem());
                            }
                            else
                            {
                                mi = new VMMenuItem(pb.Name);
                                MenuItems.Add(mi);
                                TreeFillMenu(mi.MenuItems, pb);
                            }

                        }
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Fill the MenuItem collection with children.
        /// </summary>
        private static void TreeFillMenu(Menu.MenuItemCollection MenuItems, PluginsMenuItemTree Bits)
        {
            // This is the same separator rule as the VM overload, but it builds context-menu
            // items.
            if (Bits.Childs.Count > 0)
            {
                int i = 0;
                bool AllreadyFind = true;

                foreach (PluginsMenuItemTree pb in Bits.Childs)
                {
                    if (!(AllreadyFind && pb.Name.StartsWith("-")))
                    {
                        if (i != Bits.Childs.Count - 1 || !pb.Name.StartsWith("-"))
                        {
                            //Gere la redondance des '-'. 
                            //il faut éviter d'avoir un deuxieme '-' en tete de liste ou 2 en communs.
                            if (pb.Name.StartsWith("-"))
                            {
                                AllreadyFind = true;
                            }
                            else
                            {
                                AllreadyFind = false;
                            }
                            //Gere la redondance des '-'. 

                            VBaseMenuItem mi = null;

                            if (pb.PluginEntry != null)
                            {
                                MenuItems.Add(pb.PluginEntry.CreateContextMenuItem());
                            }
                            else
                            {
                                mi = new VBaseMenuItem(pb.Name);
                                MenuItems.Add(mi);
                                TreeFillMenu(mi.MenuItems, pb);
                            }

                        }
                    }
                    i++;
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Recharger les icônes des menus
        /// </summary>
        /// <param name="itemsCollection"></param>
        public static void ReloadIconsForMenuItems(Menu.MenuItemCollection itemsCollection)
        {
            // Children are refreshed before their parent. Only VMMenuItems tied to a
            // PluginMenuEntry with an icon get a new 16 px image.
            if (itemsCollection != null)
            {
                foreach (VBaseMenuItem mi in itemsCollection)
                {
                    ReloadIconsForMenuItems(mi.MenuItems);

                    if (mi.PluginEntry != null && mi is VMMenuItem && mi.PluginEntry as PluginMenuEntry != null)
                    {
                        VMMenuItem mmi = (VMMenuItem)mi;
                        PluginMenuEntry PE = (PluginMenuEntry)mi.PluginEntry;
                        if (PE.pIcon != null)
                            mmi.Image = PE.pIcon.GetImage(16);
                    }
                }
            }
        }

        /// <summary>
        /// Vérification des droits d'accés pour un menu. Appel récursif
        /// </summary>
        /// <param name="itemsCollection">Collection de menu en cours de traitement</param>
        /// <param name="UserLicence">Licence de l'utilisateur (null si calcul pour le manager)</param>
        /// <returns>Retourne le nombre d'élément trouvé visible dans la collection</returns>
        public static int SecurityRecurCheckMenuItem(Menu.MenuItemCollection itemsCollection, IOLicence.IOLicence UserLicence, IOLicence.Rights UserRights)
        {
            // Retour counts the visible non-separator items at this level, and the return value
            // lets parents hide empty submenus. DernierRead records that the last item shown was a
            // separator.
            int Retour = 0;
            bool DernierRead = false;
            if (itemsCollection != null)
            {
                VBaseMenuItem Last = null;
                foreach (VBaseMenuItem mi in itemsCollection)
                {
                    // Children are checked first so that Sous can decide this item's visibility.
                    int Sous = SecurityRecurCheckMenuItem(mi.MenuItems, UserLicence, UserRights);

                    bool OnControl;
                    if (mi.PluginEntry == null)
                    {
                        OnControl = true;
                    }
                    else
                    {
                        // Without both a licence and rights, an entry is allowed only if it needs
                        // no rights.
                        if (UserLicence != null && UserRights != null)
                        {
                            OnControl = mi.PluginEntry.Control(UserLicence, UserRights);
                        }
                        else
                        {
                            if (mi.PluginEntry.NeededRights.Length > 0)
                            {
                                OnControl = false;
                            }
                            else
                            {
                                OnControl = true;
                            }
                        }
                    }

                    // This entry is kept even though it has no visible children.
                    if (Sous == 0 && mi.PluginEntry != null && mi.PluginEntry.CallEntry != null && mi.PluginEntry.CallEntry.ToString() == "Polaris.Utilitaires.FenetreActive")
                    {
                        Sous++;
                    }

                    // A separator directly after a shown separator is still checked here. The
                    // condition reads as ((has children && none visible) || (denied && none
                    // visible)).
                    if (mi.Text != "-" || DernierRead)
                    {
                        if (mi.MenuItems.Count > 0 && Sous <= 0 || !OnControl && Sous == 0) //cache les entrées sans items
                        {
                            mi.Visible = false;
                            mi.Enabled = false;
                            continue;
                        }
                    }

                    if (mi.Text != "-" && mi.Text != "")
                    {
                        Last = mi;
                        mi.Enabled = true;
                        mi.Visible = true;
                        Retour++;
                        DernierRead = false;
                        if (mi is VMMenuItem && mi.PluginEntry is PluginMenuEntry && ((VMMenuItem)mi).Image != null)
                        { //petite option de fou qui permet aux menus d'avoir des icons change de theme
                            if (((PluginMenuEntry)mi.PluginEntry).pIcon != null)
                                ((VMMenuItem)mi).Image = ((PluginMenuEntry)mi.PluginEntry).pIcon.GetImage(16);
                        }
                    }
                    else
                    {
                        // A separator is hidden when nothing is shown above it, when it follows
                        // another separator, or when its text is empty.
                        if (Retour == 0 || DernierRead || mi.Text == "")
                        {
                            mi.Visible = false;
                            mi.Enabled = false;
                        }
                        else
                        {
                            Last = mi;
                            mi.Enabled = true;
                            mi.Visible = true;
                            DernierRead = true;
                        }
                    }
                }
                // A separator left in the last position is hidden. It is not counted in Retour.
                if (Last != null && Last.Text == "-")
                {
                    Last.Visible = false;
                    Last.Enabled = false;
                }
            }
            return Retour;
        }

        /// <summary>
        /// Arbre des menus
        /// </summary>
        class PluginsMenuItemTree
        {
            public PluginMenuEntry PluginEntry;
            public string Name = "";
            public List<PluginsMenuItemTree> Childs = new List<PluginsMenuItemTree>();
        }
        #endregion
    }

    /// <summary>
    /// Classe PluginMenuSeparator : affiche un menu séparateur
    /// </summary>
    public class PluginMenuSeparator : PluginMenuEntry
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="Root">entrée utilisée pour insérer le menu dans le menu principal</param>
        /// <param name="Rights">Droits requis pour la mise en place schéma</param>
        public PluginMenuSeparator(string Root, params CSTRights[] Rights)
            : base("", Root.TrimEnd('|') + "|-", "", null, Rights)
        { }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="RefPriority">Reférence de dépendence</param>
        /// <param name="Root">entrée utilisée pour insérer le menu dans le menu principal</param>
        /// <param name="Rights">Droits requis pour la mise en place schéma</param>
        public PluginMenuSeparator(string RefPriority, string Root, params CSTRights[] Rights)
            : base(RefPriority, Root.TrimEnd('|') + "|-", "", null, Rights)
        { }
    }
}
