/*
 * Describes configurable parameters and groups them for display and storage. Param, ParamCategory
 * and ParamDependency instances are registered in a ParamsSet, which keeps lazily sorted views,
 * builds a tree of CategoryTreeItem nodes and can produce a filtered copy for one ParamLocation.
 * ParamsValuesInterne is seeded from a set's default values and then holds the current value of
 * each parameter under its lowercased name. The second namespace holds serializable option objects
 * used as parameter values, including Arrondi, which rounds a decimal according to the band that
 * its value falls in. Mutating calls on a ParamsSet reset its cached sorted views, and the next
 * read rebuilds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing;
using IOLicence;
using TemplateObjet.GestionDesDroits;
using TemplateObjet.SystemCaches;
using ImpressionsDossier;
using System.ComponentModel;
using System.Drawing.Printing;
using TemplateObjet.ParamsControl.TypeParametre;
using System.Xml.Schema;
using System.Linq;
using Newtonsoft.Json.Linq;
using ErrorManager;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Node of the category tree built by ParamsSet.BuildCategoryTree. It holds one category, its
    /// child nodes keyed by category name, and the params placed directly in it. Nodes sort through
    /// ParamCategory.CompareTo, so by Index and then by Title.
    /// </summary>
    public class CategoryTreeItem : IEnumerable, IComparable
    {
        public readonly ParamCategory Category;

        /// <summary>
        /// Walks the subtree depth first. Params of the sorted children come before this node's own
        /// params. Example: a node holding p0 with one child holding p1 returns [p1, p0].
        /// </summary>
        public Param[] AllParams
        {
            get
            {
                List<Param> Prms = new List<Param>();
                foreach (CategoryTreeItem Item in this.Ordered)
                {
                    Prms.AddRange(Item.AllParams);
                }
                Prms.AddRange(_Params);
                return Prms.ToArray();
            }
        }

        /// <summary>
        /// Copy of this node's own params in insertion order, without those of its children.
        /// </summary>
        public Param[] Params
        {
            get
            {
                return _Params.ToArray();
            }
        }

        List<Param> _Params = new List<Param>();

        /// <summary>
        /// Snapshot of the child nodes in dictionary enumeration order, taken under the node's
        /// lock.
        /// </summary>
        public CategoryTreeItem[] UnOrdered
        {
            get
            {
                lock (this)
                {
                    CategoryTreeItem[] Items = new CategoryTreeItem[_Items.Count];
                    _Items.Values.CopyTo(Items, 0);
                    return Items;
                }
            }
        }

        /// <summary>
        /// Sorted children cache. It is built on the first read of Ordered and set back to null by
        /// Add whenever a new child is stored.
        /// </summary>
        CategoryTreeItem[] _Ordered = null;

        /// <summary>
        /// Returns the cached array itself, so every caller shares one instance until the next Add.
        /// </summary>
        public CategoryTreeItem[] Ordered
        {
            get
            {
                lock (this)
                {
                    if (_Ordered == null)
                    {
                        List<CategoryTreeItem> _List = new List<CategoryTreeItem>();
                        foreach (CategoryTreeItem Item in _Items.Values)
                        {
                            _List.Add(Item);
                        }
                        _List.Sort();
                        _Ordered = _List.ToArray();
                    }
                    return _Ordered;
                }
            }
        }

        /// <summary>
        /// Children in descending sort order, in a new array on each call. Example: Ordered [A, B,
        /// C] gives [C, B, A]. Reading Ordered here re-enters the same lock, which Monitor allows
        /// on the same thread.
        /// </summary>
        public CategoryTreeItem[] IOrdered
        {
            get
            {
                lock (this)
                {
                    CategoryTreeItem[] Items;
                    CategoryTreeItem[] Ordered = this.Ordered;
                    Items = new CategoryTreeItem[Ordered.Length];
                    int j = Ordered.Length - 1;
                    foreach (CategoryTreeItem Item in Ordered)
                    {
                        Items[j--] = Item;
                    }
                    return Items;
                }
            }
        }

        /// <summary>
        /// Keys are ParamCategory.Name, which the ParamCategory constructors store in lower case.
        /// Lookups are case-sensitive.
        /// </summary>
        Dictionary<string, CategoryTreeItem> _Items = new Dictionary<string, CategoryTreeItem>();

        internal CategoryTreeItem(ParamCategory category)
        {
            this.Category = category;
        }

        /// <summary>
        /// A second child with an already known name is ignored, so the first one registered stays.
        /// </summary>
        internal void Add(CategoryTreeItem TreeItem)
        {
            if (!_Items.ContainsKey(TreeItem.Category.Name))
            {
                _Items.Add(TreeItem.Category.Name, TreeItem);
                _Ordered = null;
            }
        }

        /// <summary>
        /// Params are appended without a duplicate check.
        /// </summary>
        internal void AddParam(Param Param)
        {
            _Params.Add(Param);
        }

        /// <summary>
        /// Built once, on the first read of ParamOrdered.
        /// </summary>
        ListeClone<Param> _OrderedSet = null;

        /// <summary>
        /// Own params sorted by Param.PrioritySorter: ascending Index, then Title. The cached list
        /// itself is returned.
        /// </summary>
        public ListeClone<Param> ParamOrdered
        {
            get
            {
                lock (this)
                {
                    if (_OrderedSet == null)
                    {
                        _OrderedSet = new ListeClone<Param>();
                        foreach (Param Param in _Params)
                        {
                            _OrderedSet.Add(Param);
                        }
                        _OrderedSet.Sort(Param.PrioritySorter);
                    }
                    return _OrderedSet;
                }
            }
        }


        /// <summary>
        /// New node with the same category and a new list holding the same Param references. It has
        /// no children.
        /// </summary>
        public CategoryTreeItem CloneWithoutSubCategories()
        {
            CategoryTreeItem o = new CategoryTreeItem(Category);
            o._Params.AddRange(this._Params);
            return o;
        }

        /// <summary>
        /// Keeps only the children whose names appear in Filtres, in the order of Filtres. Names
        /// must be given in lower case to match the keys, and a name repeated in Filtres makes
        /// Dictionary.Add throw. The node's own params are not copied.
        /// </summary>
        public CategoryTreeItem CloneCategories(List<Param> Params, string[] Filtres)
        {
            CategoryTreeItem o = new CategoryTreeItem(Category);
            foreach (string f in Filtres)
            {
                if (this._Items.ContainsKey(f))
                {
                    o._Items.Add(f, this._Items[f]);
                }
            }
            var nouObject = new List<CategoryTreeItem>();
            nouObject.AddRange(o._Items.Values);
            // The children are stored straight into the cache, so Ordered returns them in filter
            // order rather than re-sorting them. Example: Filtres ["b", "a"] gives Ordered [b, a].
            o._Ordered = nouObject.ToArray();
            return o;
        }

        /// <summary>
        /// Enumerates the child nodes only, unsorted. Params are not included.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this._Items.Values.GetEnumerator();
        }

        /// <summary>
        /// Compares the wrapped categories. Any other kind of object compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is CategoryTreeItem)
                return Category.CompareTo((obj as CategoryTreeItem).Category);
            else
                return 0;
        }
    }

    /// <summary>
    /// GetKey returns Name, so the list is keyed by the lowercased parameter name that ParamsSet
    /// uses for lookups.
    /// </summary>
    public class ParamListes : HashedList<Param>
    {
        protected override object GetKey(Param item)
        {
            return item.Name;
        }

        public ParamListes() { }
    }

    /// <summary>
    /// Immutable description of one parameter: its key, display title, owning category, default
    /// value, type, storage location and extra configuration. Index defaults to 0x8000, so a param
    /// with a smaller explicit Index sorts before all params left at the default.
    /// </summary>
    public class Param : IAutoObject, ICloneable, IComparable
    {
        public readonly string Name;
        public readonly string Title;
        public readonly string Description;
        public readonly string Category;
        public readonly object DefaultValue;
        public readonly ParamType Type;
        public readonly ParamLocation SaveMethod;
        public readonly object[] Configuration;
        public readonly int Index = 0x8000; // tri par position. Les catégories utilisent le même système.

        /// <summary>
        /// Forme appelée par les plug-ins avec les arguments nommés defval, location et help.
        /// </summary>
        public Param(string category, string name, string title, ParamType type, object defval, ParamLocation location, string help)
            : this(category, name, title, type, defval, location, help, new object[0]) { }

        /// <summary>
        /// Forme appelée par les plug-ins avec les arguments nommés Category, Name, Description (le titre),
        /// DefaultValue, Help, Type (sinon Bool pour un booléen, Text autrement) et DisplayLocation.
        /// </summary>
        public Param(string Category, string Name, string Description, object DefaultValue, string Help = "", ParamType? Type = null, ParamLocation DisplayLocation = ParamLocation.CurrentProfil)
            : this(Category, Name, Description, Type ?? (DefaultValue is bool ? ParamType.Bool : ParamType.Text), DefaultValue, DisplayLocation, Help, new object[0]) { }

        /// <summary>
        /// Name and Category are lowercased so that lookups match regardless of case, while Title
        /// and Description keep their case. A null name or category throws from ToLower. Index
        /// keeps its default of 0x8000.
        /// </summary>
        public Param(string category, string name, string title, ParamType type, object defaultValue, ParamLocation saveMethod, string description, params object[] config)
        {
            this.Name = name.ToLower();
            this.Title = title;
            this.Category = category.ToLower();
            this.DefaultValue = defaultValue;
            this.SaveMethod = saveMethod;
            this.Type = type;
            this.Description = description;
            this.Configuration = config;
        }
        /// <param name="category">category name</param>
        /// <param name="index">index (default is title priority)</param>
        /// <param name="name">name</param>
        /// <param name="title">title</param>
        /// <param name="type">type</param>
        /// <param name="defaultValue">default value</param>
        /// <param name="saveMethod">location</param>
        /// <param name="description">description</param>
        /// <param name="config">config</param>
        public Param(string category, string name, int index, string title, ParamType type, object defaultValue, ParamLocation saveMethod, string description, params object[] config)
        {
            this.Name = name.ToLower();
            this.Title = title;
            this.Category = category.ToLower();
            this.DefaultValue = defaultValue;
            this.SaveMethod = saveMethod;
            this.Type = type;
            this.Description = description;
            this.Configuration = config;
            // Unlike the other constructor, this one sets an explicit sort position.
            this.Index = index;
        }

        /// <summary>
        /// The handler travels as the only element of Configuration, so Configuration[0] holds it,
        /// and the type is fixed to AutoParametre.
        /// </summary>
        public static Param CreateAutoParam(string category, string name, int index, string title, object defaultValue, ParamLocation saveMethod, string description, AutoConfigureHandler autoConfigureHandler)
        {
            return new Param(category, name, index, title, ParamType.AutoParametre, defaultValue, saveMethod, description, autoConfigureHandler);
        }

        public delegate void AutoConfigureHandler(object selectedValue, Dictionary<string, object> parametresDefault, IParamsValues currentValue);

        /// <summary>
        /// Orders by ascending Index and then by culture-sensitive Title comparison. Example: Index
        /// 10 with Title "B" comes before Index 0x8000 with Title "A", and with equal Index "Alpha"
        /// comes before "Beta".
        /// </summary>
        public static int PrioritySorter(Param p1, Param p2)
        {
            if (p1.Index < p2.Index)
                return -1;
            if (p1.Index > p2.Index)
                return 1;
            else
                return p1.Title.CompareTo(p2.Title);
        }

        /// <summary>
        /// Cloning and comparison are delegated to AutoObject's static helpers, and the Hashtable
        /// overloads pass the caller's table through unchanged.
        /// </summary>
        public object Clone()
        {
            return AutoObject.StaticClone(this);
        }

        public object Clone(Hashtable Analyse)
        {
            return AutoObject.StaticClone(Analyse, this);
        }

        public int CompareTo(object obj)
        {
            return AutoObject.StaticCompareTo(this, obj);
        }

        public int CompareTo(Hashtable Analyse, object obj)
        {
            return AutoObject.StaticCompareTo(Analyse, this, obj);
        }

        /// <summary>
        /// Returns the lowercased key, not the title.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Keyed by the lowercased category name, as used by ParamsSet and BuildCategoryTree.
    /// </summary>
    public class ParamCategories : HashedList<ParamCategory>
    {
        protected override object GetKey(ParamCategory item)
        {
            return item.Name;
        }

        public ParamCategories() { }
    }

    /// <summary>
    /// Category description. Category holds the parent category's name, and an empty string marks a
    /// root. Sorting uses Index and then Title, with the same 0x8000 default as Param.
    /// </summary>
    public class ParamCategory : IAutoObject, ICloneable, IComparable
    {
        public readonly string Name;
        public readonly string Category;
        public readonly string IconName;
        public readonly string Title;
        public readonly int Index = 0x8000; // tri par position

        /// <summary>
        /// Rangs de tri nommés d'une catégorie (la valeur est l'Index).
        /// </summary>
        public enum ParamCategoryLevel
        {
            /// <summary>
            /// Value 1 places such a category before any category left at the default Index.
            /// </summary>
            LVL1 = 1,
        }

        /// <summary>
        /// Stores the level's numeric value as Index.
        /// </summary>
        public ParamCategory(string category, string name, ParamCategoryLevel level, string title, string iconName)
            : this(category, name, (int)level, title, iconName) { }

        /// <summary>
        /// Helper is stored as IconName and Description as Title. Index keeps its default.
        /// </summary>
        public ParamCategory(string CategoryName, string Name, string Description, string Helper = "")
        {
            this.Category = CategoryName.ToLower();
            this.Name = Name.ToLower();
            this.Title = Description;
            this.IconName = Helper;
        }
        /// <param name="category">category name</param>
        /// <param name="index">index (default is title priority)</param>
        /// <param name="name">name</param>
        /// <param name="title">title</param>
        /// <param name="iconName">icon of the category</param>
        public ParamCategory(string CategoryName, string Name, int Index, string Description, string Helper = "")
        {
            this.Category = CategoryName.ToLower();
            this.Name = Name.ToLower();
            this.Title = Description;
            this.IconName = Helper;
            this.Index = Index;
        }

        public object Clone()
        {
            return AutoObject.StaticClone(this);
        }

        public object Clone(Hashtable Analyse)
        {
            return AutoObject.StaticClone(Analyse, this);
        }

        /// <summary>
        /// Compares by Index and then by Title. The cast throws InvalidCastException for another
        /// type, and a null argument throws NullReferenceException on Obj.Index. Example: Index 1
        /// against 0x8000 returns -1 whatever the titles.
        /// </summary>
        public int CompareTo(object obj)
        {
            ParamCategory Obj = (ParamCategory)obj;
            int r = this.Index.CompareTo(Obj.Index);
            if (r == 0)
                r = this.Title.CompareTo(Obj.Title);
            return r;
        }

        public int CompareTo(Hashtable Analyse, object obj)
        {
            return AutoObject.StaticCompareTo(Analyse, this, obj);
        }
    }

    /// <summary>
    /// Links two parameter names with a value and an Exclude flag. The three-argument constructor
    /// lowercases both names, but the four-argument one stores them as given, so callers must pass
    /// lowercase names there to match Param.Name.
    /// </summary>
    public class ParamDependency : AutoObject
    {
        public readonly string ParamRef = "";
        public readonly string ParamDepend = "";
        public readonly object ValueToActive = null;
        public readonly bool Exclude = false;

        /// <summary>
        /// Leaves both names empty, the value null and Exclude false.
        /// </summary>
        public ParamDependency() { }

        public ParamDependency(string Depend, string Ref, object Value)
        {
            this.ParamDepend = Depend.ToLower();
            this.ParamRef = Ref.ToLower();
            this.ValueToActive = Value;
        }
        public ParamDependency(string Depend, string Ref, object Value, bool Inverse)
        {
            this.ParamRef = Ref;
            this.ParamDepend = Depend;
            this.ValueToActive = Value;
            this.Exclude = Inverse;
        }
    }

    /// <summary>
    /// Registry of parameter definitions, categories and dependencies. Mutations lock on the
    /// instance and reset the matching sorted cache, which Ordered or OrderedCategories rebuilds on
    /// its next read.
    /// </summary>
    public class ParamsSet : IEnumerable
    {
        ParamListes _Set = new ParamListes();
        ListeClone<ParamDependency> _Dependencies = new ListeClone<ParamDependency>();
        ParamCategories _Categories = new ParamCategories();
        /// <summary>
        /// Handed on to every set made by FiltreSet, so filtered sets share their source's cache
        /// object.
        /// </summary>
        public CacheBase SystemCache { get; }

        public ParamsSet(CacheBase systemCache = null)
        {
            // Without an argument, each set gets its own new CacheBase.
            this.SystemCache = systemCache ?? new CacheBase();
        }

        /// <summary>
        /// Empties all three collections and drops both sorted caches inside one lock.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                _Set.Clear();
                _Categories.Clear();
                _Dependencies.Clear();
                _OrderedCategories = null;
                _OrderedSet = null;
            }
        }

        /// <summary>
        /// When Contains reports the param as present, neither the set nor the cache changes.
        /// </summary>
        public void AddParam(Param OptionDescr)
        {
            lock (this)
            {
                if (!_Set.Contains(OptionDescr))
                {
                    _Set.Add(OptionDescr);
                    _OrderedSet = null;
                }
            }
        }

        /// <summary>
        /// Dependencies are appended without a duplicate check. No cache depends on them.
        /// </summary>
        public void AddDependency(ParamDependency Depend)
        {
            lock (this)
            {
                _Dependencies.Add(Depend);
            }
        }

        /// <summary>
        /// Invalidates only the category cache. The param cache is left as it is.
        /// </summary>
        public void AddCategory(ParamCategory OptionDescr)
        {
            lock (this)
            {
                if (!_Categories.Contains(OptionDescr))
                {
                    _Categories.Add(OptionDescr);
                    _OrderedCategories = null;
                }
            }
        }

        /// <summary>
        /// The key is lowercased first, so "General" and "general" find the same category.
        /// </summary>
        public bool ContainCategory(string CategoryKey)
        {
            if (_Categories.ContainsKey(CategoryKey.ToLower()))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns null rather than throwing when the category is unknown.
        /// </summary>
        public ParamCategory GetCategory(string CategoryKey)
        {
            string ck = CategoryKey.ToLower();
            if (_Categories.ContainsKey(ck))
                return _Categories[ck];
            return null;
        }


        /// <summary>
        /// Follows parent names up to the category whose Category is empty. Example: param category
        /// "b", where "b" has parent "a" and "a" has parent "", returns "a". It returns null for a
        /// param without a category or when the chain reaches an unregistered name. The chain must
        /// be acyclic, since each step recurses.
        /// </summary>
        public ParamCategory GetTopRootCategory(Param Param)
        {
            if (Param.Category != "")
            {
                return _RecursiveTopRootCategory(Param.Category.ToLower());
            }
            else
                return null;
        }

        ParamCategory _RecursiveTopRootCategory(string CategoryName)
        {
            if (_Categories.ContainsKey(CategoryName))
            {
                ParamCategory Cat = _Categories[CategoryName];
                if (Cat.Category != "")
                {
                    return _RecursiveTopRootCategory(Cat.Category.ToLower());
                }
                else
                    return Cat;
            }
            return null;
        }

        /// <summary>
        /// Builds a new tree on each call in three passes: one node per category, each param
        /// attached to its category's node, then each category linked under its parent. A param or
        /// category whose category or parent is unknown goes under the DefaultCategory node. That
        /// key is used exactly as passed, so it must be a registered lowercase name. Example:
        /// categories a(""), b("a") and c("x") with default "a" give one root "a" holding b and c.
        /// </summary>
        public CategoryTreeItem[] BuildCategoryTree(string DefaultCategory)
        {
            List<CategoryTreeItem> RootItems = new List<CategoryTreeItem>();
            Dictionary<string, CategoryTreeItem> treeItems = new Dictionary<string, CategoryTreeItem>();
            lock (this)
            {
                foreach (ParamCategory cat in _Categories)
                {
                    treeItems.Add(cat.Name, new CategoryTreeItem(cat));
                }
                foreach (Param param in _Set)
                {
                    CategoryTreeItem tip = null;
                    if (treeItems.ContainsKey(param.Category))
                        tip = (CategoryTreeItem)treeItems[param.Category];
                    else
	                    tip = (CategoryTreeItem)treeItems[DefaultCategory];
                    // On success, the param is added to the node that was found.
                    if (tip != null)
                    {
                        tip.AddParam(param);
                    }
                    else
                        throw new ArgumentException(LoadResources.LoadPack.StringFormat("La catégorie de paramètres «{0}» n'existe pas !", DefaultCategory));
                }
                // Categories with an empty parent become roots; the others are attached to their
                // parent node or to the default node.
                foreach (ParamCategory cat in _Categories)
                {
                    if (cat.Category == "")
                        RootItems.Add((CategoryTreeItem)treeItems[cat.Name]);
                    else if (treeItems.ContainsKey(cat.Category))
                        ((CategoryTreeItem)treeItems[cat.Category]).Add((CategoryTreeItem)treeItems[cat.Name]);
                    else
                        ((CategoryTreeItem)treeItems[DefaultCategory]).Add((CategoryTreeItem)treeItems[cat.Name]);
                }
            }
            // Roots are sorted by Index and then by Title. With no categories an empty array is
            // returned.
            RootItems.Sort();
            if (RootItems.Count > 0)
                return RootItems.ToArray();
            else
                return new CategoryTreeItem[] { };
        }

        public int Length
        {
            get
            {
                return _Set.Count;
            }
        }

        /// <summary>
        /// Case-insensitive lookup by name. It returns null rather than throwing when the name is
        /// absent.
        /// </summary>
        public Param this[string Key]
        {
            get
            {
                string keyName = Key.ToLower();
                if (_Set.ContainsKey(keyName))
                    return _Set[keyName];
                else
                    return null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _Set.GetEnumerator();
        }

        /// <summary>
        /// Returns the internal list, not a copy.
        /// </summary>
        public IEnumerable GetDependencies()
        {
            return _Dependencies;
        }

        ListeClone<Param> _OrderedSet = null;

        /// <summary>
        /// Params sorted by PrioritySorter. Built lazily, reset by AddParam and Clear, and returned
        /// as the cached list itself.
        /// </summary>
        public ListeClone<Param> Ordered
        {
            get
            {
                lock (this)
                {
                    if (_OrderedSet == null)
                    {
                        _OrderedSet = new ListeClone<Param>();
                        foreach (Param Param in _Set)
                        {
                            _OrderedSet.Add(Param);
                        }
                        _OrderedSet.Sort(Param.PrioritySorter);
                    }
                    return _OrderedSet;
                }
            }
        }

        ListeClone<ParamCategory> _OrderedCategories = null;

        /// <summary>
        /// Categories sorted by ParamCategory.CompareTo, cached until AddCategory or Clear resets
        /// it.
        /// </summary>
        public ListeClone<ParamCategory> OrderedCategories
        {
            get
            {
                lock (this)
                {
                    if (_OrderedCategories == null)
                    {
                        _OrderedCategories = new ListeClone<ParamCategory>();
                        foreach (ParamCategory Param in _Categories)
                        {
                            _OrderedCategories.Add(Param);
                        }
                        _OrderedCategories.Sort();
                    }
                    return _OrderedCategories;
                }
            }
        }

        /// <summary>
        /// AllParam returns this same instance, so changes made to the result also reach the
        /// source. Any other location gives a new set holding only the params saved there, plus
        /// their categories and every ancestor category. Example: a param in "b" under "a" brings
        /// both "b" and "a".
        /// </summary>
        public ParamsSet FiltreSet(ParamLocation ParamLocation)
        {
            if (ParamLocation == ParamLocation.AllParam)
                return this;

            ParamsSet ParamSet = new ParamsSet(this.SystemCache);
            foreach (Param descr in this)
            {
                if (descr.SaveMethod == ParamLocation)
                {
                    ParamSet.AddParam(descr);
                    ParamSet._AddCategories(descr.Category, this._Categories);
                }
            }
            // Every dependency is carried over, including those that name params left out by the
            // filter.
            ParamSet._Dependencies = (ListeClone<ParamDependency>)this._Dependencies.Clone();
            return ParamSet;
        }

        /// <summary>
        /// Climbs from a category to its ancestors. It stops at an empty name, at a category
        /// already present, or at one unknown in the source. Stopping at a present category also
        /// ends the climb when the chain loops.
        /// </summary>
        void _AddCategories(string key, ParamCategories Categories)
        {
            if (key == "")
                return;
            if (!_Categories.ContainsKey(key))
            {
                if (Categories.ContainsKey(key))
                {
                    ParamCategory cat = Categories[key];
                    _Categories.Add(cat);
                    _AddCategories(cat.Category, Categories);
                }
            }
        }
    }

    /// <summary>
    /// Value store for one profile, keyed by the lowercased, trimmed parameter name. Keys are
    /// created by CreateFromSet or Merge, while the indexer setter can only replace existing
    /// values.
    /// </summary>
    public class ParamsValuesInterne : AutoObject
    {
        public string No_Profil = "";
        public string No_Magasin = "";
        public string No_MagasinProfil = "";
        public string Username = "";
        public string XmlFilter = "";
        public IOLicence.IOLicence Licence;
        public bool Drafting;

        HashTableClone _Options = new HashTableClone();
        /// <summary>
        /// Set when the object is created and updated only by SetChanged. The indexer setter does
        /// not change it.
        /// </summary>
        DateTime _ValidityDate = DateTime.Now;

        public DateTime ValidityDate
        {
            get { return _ValidityDate; }
        }

        public ParamsValuesInterne() { }

        /// <summary>
        /// A null or empty profile number is replaced with a fixed default.
        /// </summary>
        private ParamsValuesInterne(IOLicence.IOLicence Licence, string NoProfil)
        {
            this.Licence = Licence;
            No_Profil = NoProfil;
            if (No_Profil == null || No_Profil == "")
                No_Profil = "16384";
        }

        /// <summary>
        /// Adds one entry per param, holding its default. Value types and strings are stored as
        /// they are, a Font goes through AutoObject.CloneFont, and anything else goes through
        /// AutoObject.StaticClone. Any exception, including the NullReferenceException from GetType
        /// on a null default, is swallowed and that param gets no entry, so a later indexer read of
        /// it throws ArgumentException.
        /// </summary>
        public static ParamsValuesInterne CreateFromSet(ParamsSet Set, IOLicence.IOLicence Licence, string NoProfil)
        {
            ParamsValuesInterne Value = new ParamsValuesInterne(Licence, NoProfil);
            foreach (Param option in Set)
            {
                try
                {
                    if (option.DefaultValue.GetType().IsValueType)
                    {
                        Value.AddParam(option.Name, option.DefaultValue);
                    }
                    else if (option.DefaultValue is System.String)
                    {
                        Value.AddParam(option.Name, option.DefaultValue);
                    }
                    else if (option.DefaultValue is Font)
                    {
                        Value.AddParam(option.Name, AutoObject.CloneFont((Font)option.DefaultValue));
                    }
                    else
                    {
                        Value.AddParam(option.Name, AutoObject.StaticClone(option.DefaultValue));
                    }
                }
                catch { }
            }
            return Value;
        }

        /// <summary>
        /// After the base clone, the clone's Licence is set to the same reference as the
        /// original's.
        /// </summary>
        public override object Clone()
        {
            ParamsValuesInterne o = (ParamsValuesInterne)base.Clone();
            o.Licence = Licence;
            return o;
        }

        /// <summary>
        /// Inserts or overwrites. The key is lowercased and trimmed, so "Foo " and "foo" share one
        /// entry.
        /// </summary>
        protected void AddParam(string Key, object Value)
        {
            Key = Key.ToLower().Trim();
            if (!_Options.ContainsKey(Key))
                _Options.Add(Key, Value);
            else
                _Options[Key] = Value;
        }

        /// <summary>
        /// Lists the keys of this object that are missing from the other or whose text form
        /// differs. The text form of both values comes from the converter for this side's value
        /// type. Keys present only in the other object are not reported. Example: true here and
        /// false there give "True" against "False", so the key is listed.
        /// </summary>
        public ArrayList Differences(ParamsValuesInterne ValuesToCompare)
        {
            ArrayList Differences = new ArrayList();
            foreach (DictionaryEntry Value in _Options)
            {
                TypeConverter ValueConverter = TypeDescriptor.GetConverter(Value.Value.GetType());
                if (!ValuesToCompare._Options.ContainsKey(Value.Key)
                    || ValueConverter.ConvertToString(Value.Value) != ValueConverter.ConvertToString(ValuesToCompare._Options[Value.Key]))
                    Differences.Add(Value.Key);
            }
            return Differences;
        }

        public void SetChanged()
        {
            this._ValidityDate = DateTime.Now;
        }

        /// <summary>
        /// Both accessors lowercase the key. Reading a missing key throws ArgumentException with a
        /// formatted message, while writing one throws a bare ArgumentException instead of adding
        /// it.
        /// </summary>
        public object this[string Key]
        {
            get
            {
                string analyzedKey = Key.ToLower();
                if (!_Options.ContainsKey(analyzedKey))
                {
                    throw new ArgumentException(LoadResources.LoadPack.StringFormat("Le paramètre «{0}» recherché n'existe pas !", Key));
                }
                return _Options[analyzedKey];
            }
            set
            {
                string analyzedKey = Key.ToLower();
                if (!_Options.ContainsKey(analyzedKey))
                    throw new ArgumentException();
                else
                    _Options[analyzedKey] = value;
            }
        }

        /// <summary>
        /// Exposes the live table, so changes made through it bypass the key normalisation of
        /// AddParam.
        /// </summary>
        public HashTableClone Options
        {
            get { return _Options; }
        }

        /// <summary>
        /// Lowercases the key but does not trim it.
        /// </summary>
        public bool IsExistKey(string Key)
        {
            return _Options.ContainsKey(Key.ToLower());
        }

        /// <summary>
        /// Only keys missing here are added, so existing values win. The added entries refer to the
        /// same value objects as the other instance.
        /// </summary>
        public void Merge(ParamsValuesInterne value)
        {
            foreach (DictionaryEntry Value in value._Options)
            {
                if (!_Options.ContainsKey(Value.Key))
                    this.AddParam(Value.Key.ToString(), Value.Value);
            }
        }

        /// <summary>
        /// The typed getters share the indexer's ArgumentException for unknown keys. Convert then
        /// handles a null value: ToDateTime gives DateTime.MinValue, ToBoolean false, ToInt32 0 and
        /// ToString an empty string. Incompatible values throw from Convert.
        /// </summary>
        public DateTime GetDate(string ParameterName)
        {
            return Convert.ToDateTime(this[ParameterName]);
        }
        
        public bool GetBool(string ParameterName)
        {
            return Convert.ToBoolean(this[ParameterName]);
        }

        public int GetInt(string ParameterName)
        {
            return Convert.ToInt32(this[ParameterName]);
        }
        public string GetString(string ParameterName)
        {
            return Convert.ToString(this[ParameterName]);
        }
    }
}

namespace TemplateObjet.ParamsControl.TypeParametre
{
    /// <summary>
    /// Plain settings holder. The flag defaults to false and both strings to empty.
    /// </summary>
    public class ScriptGencod
    {
        public bool FiltreALaTaille = false;
        public string MaskGencod = "";
        public string Filtre = "";
    }

    /// <summary>
    /// Regroupe l'ensemble des objets utilisés dans les paramètres du Gencodreader
    /// </summary>
    public class ScriptGencodParams : SerializableXml<ScriptGencodParams>
    {
        /// <summary>
        /// Starts as an empty list, never null.
        /// </summary>
        public List<ScriptGencod> ScriptGencods = new List<ScriptGencod>();
    }

    /// <summary>
    /// Specifie le nom d'un projet ou fichier .dll servant de container d'icônes. Ex: [IconPackDll("controls.dll")]
    /// Specifies the name of a project or .dll file that serves as a container for icons e. G [IconPackDll("controls.dll")]
    /// </summary>
    public class IconPackDllAttribute : Attribute
    {
        /// <summary>
        /// Holds the name given in the attribute's argument.
        /// </summary>
        public readonly string Assembly;

        public IconPackDllAttribute(string Assembly)
        {
            this.Assembly = Assembly;
        }
    }

    /// <summary>
    /// Objet Arrondi.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(TypeConverterXml<Arrondi>))]
    public class Arrondi : SerializableXml<Arrondi>
    {
        /// <summary>
        /// Bands, each applying from its BorneInferieur upward. Round assumes they are sorted in
        /// ascending order of lower bound, as BorneArrondis.Sort arranges.
        /// </summary>
        BorneArrondis _BorneArrondis = new BorneArrondis();

        public BorneArrondis BorneArrondis
        {
            get { return _BorneArrondis; }
        }

        //Fonction d'arrondi
        public decimal Round(int value, int Rd)
        {
            return Round(Convert.ToDecimal(value), Rd);
        }

        public decimal Round(double value, int Rd)
        {
            return Round(Convert.ToDecimal(value), Rd);
        }

        /// <summary>
        /// Any failure, in the conversion or in rounding, returns zero instead of throwing.
        /// </summary>
        public decimal Round(string value, int Rd)
        {
            try
            {
                return Round(Convert.ToDecimal(value), Rd);
            }
            catch { }
            return decimal.Zero;
        }

        /// <summary>
        /// Scans the bands from last to first and applies the first one whose lower bound does not
        /// exceed the value, then rounds to Rd decimals with Math.Round's default to-even midpoint
        /// rule. Example: bands at 0 and 100 send 150 to the second band and 50 to the first, while
        /// -5 matches none and only gets Math.Round. An Rd below 0 or above 28 makes Math.Round
        /// throw.
        /// </summary>
        public decimal Round(decimal Value, int Rd)
        {
            for (int i = _BorneArrondis.Count - 1; i >= 0; i--)
            {
                if (Value >= _BorneArrondis[i].BorneInferieur)
                {
                    Value = Round(Value, _BorneArrondis[i]);
                    break;
                }
            }

            return Math.Round(Value, Rd);
        }

        public double RoundDouble(double Value, int Rd)
        {
            return Convert.ToDouble(Round(Value, Rd));
        }

        /// <summary>
        /// The int is widened to double and goes through the double overload.
        /// </summary>
        public double RoundD(int Value, int Rd)
        {
            return Convert.ToDouble(Round((double)Value, Rd));
        }

        public double RoundD(string Value, int Rd)
        {
            return Convert.ToDouble(Round(Value, Rd));
        }

        public double RoundD(decimal Value, int Rd)
        {
            return Convert.ToDouble(Round(Value, Rd));
        }

        /// <summary>
        /// Dispatches on the band's rounding mode. Aucun returns the value unchanged.
        /// </summary>
        private decimal Round(decimal Value, BorneArrondi BorneArrondi)
        {
            switch (BorneArrondi.TArrondi)
            {
                case BorneArrondi.TypeArrondi.Inferieur:
                    Value = RoundInf(Value, BorneArrondi);
                    break;
                case BorneArrondi.TypeArrondi.PlusProche:
                    Value = RoundPP(Value, BorneArrondi);
                    break;
                case BorneArrondi.TypeArrondi.Superieur:
                    Value = RoundSup(Value, BorneArrondi);
                    break;
                case BorneArrondi.TypeArrondi.Aucun:
                    break;
            }
            return Value;
        }

        /// <summary>
        /// Divides by PositionVirgule, truncates toward zero and, when Terminer is set, forces the
        /// last digit (FinirPar below 10) or the last two digits, stepping down 10 or 100 if that
        /// overshoots. Example: 12.34 with step 0.01 and FinirPar 9 gives 1234, then 1239, which is
        /// over 1234, so 1229, and finally 12.29. A PositionVirgule of zero throws
        /// DivideByZeroException.
        /// </summary>
        private decimal RoundInfA(decimal Value, ArrondireA ArrondireA)
        {
            decimal poseVirgule = Value / ArrondireA.PositionVirgule;
            Value = Math.Truncate(Value / ArrondireA.PositionVirgule);
            if (ArrondireA.Terminer)
            {
                if (ArrondireA.FinirPar < 10)
                {
                    Value = Math.Truncate(Value / 10) * 10 + ArrondireA.FinirPar;
                    if (Value > poseVirgule)
                        Value -= 10;
                }
                else
                {
                    Value = Math.Truncate(Value / 100) * 100 + ArrondireA.FinirPar;
                    if (Value > poseVirgule)
                        Value -= 100;
                }
            }
            return Value * ArrondireA.PositionVirgule;
        }

        /// <summary>
        /// Applies the first ArrondireA and, if the second has Terminer set, that one too, keeping
        /// whichever result is closer to the input. A tie keeps the first. Example: 12.34 with
        /// endings 9 and 5 at step 0.01 gives 12.29 and 12.25, so 12.29 is kept. It expects at
        /// least two ArrondireA entries, as Empty builds.
        /// </summary>
        private decimal RoundInf(decimal Value, BorneArrondi BorneArrondi)
        {
            decimal Ancient = Value;

            Value = RoundInfA(Value, BorneArrondi.ArrondireAs[0]);
            if (BorneArrondi.ArrondireAs[1].Terminer)
            {
                decimal BA = RoundInfA(Ancient, BorneArrondi.ArrondireAs[1]);
                if (Math.Abs(Ancient - BA) < Math.Abs(Ancient - Value))
                    Value = BA;
            }

            return Value;
        }

        /// <summary>
        /// Mirror of RoundInfA: truncates, adds one step when anything was cut off, and then forces
        /// the ending upward. Example: 12.34 at step 0.1 gives 123, then 124, so 12.4. At step 0.01
        /// with FinirPar 9 it gives 1239, so 12.39, and with FinirPar 99 at step 1 the value 1234
        /// becomes 1299.
        /// </summary>
        private decimal RoundSupA(decimal Value, ArrondireA ArrondireA)
        {
            decimal poseVirgule = Value / ArrondireA.PositionVirgule;
            Value = Math.Truncate(Value / ArrondireA.PositionVirgule);
            if (Value < poseVirgule)
                Value++;
            if (ArrondireA.Terminer)
            {
                if (ArrondireA.FinirPar < 10)
                {
                    Value = Math.Truncate(Value / 10) * 10 + ArrondireA.FinirPar;
                    if (Value < poseVirgule)
                        Value += 10;
                }
                else
                {
                    Value = Math.Truncate(Value / 100) * 100 + ArrondireA.FinirPar;
                    if (Value < poseVirgule)
                        Value += 100;
                }
            }
            return Value * ArrondireA.PositionVirgule;
        }

        /// <summary>
        /// Same selection as RoundInf, using the upward variant for both entries.
        /// </summary>
        private decimal RoundSup(decimal Value, BorneArrondi BorneArrondi)
        {
            decimal Ancient = Value;

            Value = RoundSupA(Value, BorneArrondi.ArrondireAs[0]);
            if (BorneArrondi.ArrondireAs[1].Terminer)
            {
                decimal BA = RoundSupA(Ancient, BorneArrondi.ArrondireAs[1]);
                if (Math.Abs(Ancient - BA) < Math.Abs(Ancient - Value))
                    Value = BA;
            }

            return Value;
        }

        /// <summary>
        /// Takes the closer of the downward and upward results. On a tie the upward result wins,
        /// because the test is strict. Example: 12.34 at step 0.1 gives 12.3 and 12.4, so 12.3,
        /// while 12.35 ties at 0.05 and gives 12.4.
        /// </summary>
        private decimal RoundPP(decimal Value, BorneArrondi BorneArrondi)
        {
            decimal Ancient = Value;
            decimal v1 = RoundInf(Value, BorneArrondi);
            decimal v2 = RoundSup(Value, BorneArrondi);

            if (Math.Abs(Ancient - v1) < Math.Abs(Ancient - v2))
                Value = v1;
            else
                Value = v2;

            return Value;
        }

        /// <summary>
        /// Retourne l'arrondi à aucun
        /// </summary>
        public static Arrondi Empty()
        {
            // The collection initializer calls Add on the BorneArrondis getter, so no setter is
            // needed. The result is one band from zero with mode Aucun and two default ArrondireA
            // entries, enough for the indexing in RoundInf and RoundSup.
            Arrondi Arrondi = new Arrondi
            {
                BorneArrondis = { new BorneArrondi() }
            }; Arrondi.BorneArrondis[0].TArrondi = BorneArrondi.TypeArrondi.Aucun;
            Arrondi.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());
            Arrondi.BorneArrondis[0].ArrondireAs.Add(new ArrondireA());
            return Arrondi;
        }
    }

    [Serializable]
    public class ArrondireAs : ListeClone<ArrondireA>
    {

    }

    [Serializable]
    public class ArrondireA : AutoObject
    {
        /// <summary>
        /// The defaults (no forced ending, step 1) round to whole units.
        /// </summary>
        bool _Terminer = false;
        decimal _FinirPar = 0;
        decimal _PositionVirgule = 1;

        public bool Terminer { get => _Terminer; set => _Terminer = value; }
        public decimal FinirPar { get => _FinirPar; set => _FinirPar = value; }
        public decimal PositionVirgule { get => _PositionVirgule; set => _PositionVirgule = value; }
    }

    [Serializable]
    public class BorneArrondis : ListeClone<BorneArrondi>
    {
        /// <summary>
        /// Sort is hidden with new, so only calls made through a BorneArrondis-typed reference use
        /// the ascending lower-bound comparer. A call through the base type runs the base Sort.
        /// </summary>
        public new void Sort()
        {
            base.Sort(new ComparerBorne());
        }

        /// <summary>
        /// Orders bands by ascending lower bound. Equal bounds compare as equal, so their relative
        /// order is not fixed.
        /// </summary>
        public class ComparerBorne : Comparer<BorneArrondi>
        {
            public override int Compare(BorneArrondi x, BorneArrondi y)
            {
                if (x._BorneInferieur < y._BorneInferieur)
                    return -1;
                else if (x._BorneInferieur > y._BorneInferieur)
                    return 1;
                return 0;
            }
        }
    }

    [Serializable]
    public class BorneArrondi : AutoObject
    {
        /// <summary>
        /// Internal so that ComparerBorne can read it directly.
        /// </summary>
        internal decimal _BorneInferieur = 0;
        TypeArrondi _TArrondi = TypeArrondi.Aucun;
        ArrondireAs _ArrondireAs = new ArrondireAs();

        public ArrondireAs ArrondireAs
        {
            get { return _ArrondireAs; }
        }

        public TypeArrondi TArrondi
        {
            get { return _TArrondi; }
            set { _TArrondi = value; }
        }

        public decimal BorneInferieur
        {
            get { return _BorneInferieur; }
            set { _BorneInferieur = value; }
        }

        /// <summary>
        /// LeMax is an alias holding the same value as Superieur. The Description attributes supply
        /// the display text of each mode.
        /// </summary>
        public enum TypeArrondi
        {
            [Description("Aucun")]Aucun,
            [Description("Au plus proche")]PlusProche,
            [Description("A l'inférieur")]Inferieur,
            [Description("Au supérieur")]Superieur,
            LeMax = Superieur,
        }
    }

    [Serializable]
    public class GroupePaliers : ListeClone<GroupePalier>
    {
    }

    /// <summary>
    /// Two decimal values, both zero by default.
    /// </summary>
    [Serializable]
    public class GroupePalier : AutoObject
    {
        decimal _Palier = 0;
        decimal _Valeur = 0;

        public decimal Palier
        {
            get { return _Palier; }
            set { _Palier = value; }
        }

        public decimal Valeur
        {
            get { return _Valeur; }
            set { _Valeur = value; }
        }
    }

    /// <summary>
    /// Derives directly from the generic List, unlike the other collections here, which derive from
    /// ListeClone.
    /// </summary>
    [Serializable]
    public class OptionsBons : System.Collections.Generic.List<OptionsBon>
    {

    }

    /// <summary>
    /// Defaults: Ticket support, zero days, and null strings.
    /// </summary>
    [Serializable]
    public class OptionsBon : AutoObject
    {
        TSupport _Support = TSupport.Ticket;
        int _NombreJours = 0;
        string _Titre;
        string _TextFinTicket;
        string _TextDebutTicket;

        public TSupport Support
        {
            get { return _Support; }
            set { _Support = value; }
        }

        public int NombreJours
        {
            get { return _NombreJours; }
            set { _NombreJours = value; }
        }

        public string Titre
        {
            get { return _Titre; }
            set { _Titre = value; }
        }

        public string TextFinTicket
        {
            get { return _TextFinTicket; }
            set { _TextFinTicket = value; }
        }

        public string TextDebutTicket
        {
            get { return _TextDebutTicket; }
            set { _TextDebutTicket = value; }
        }

        public enum TSupport
        {
            [Description("Bande-tickets")]Ticket,
            [Description("Chéques/Facturettes")]Chéque,
            [Description("Physique")]Physique
        }
    }

    [Serializable]
    public class OptionsBonCadeaux : OptionsBon
    {
        /// <summary>
        /// A static event, so a handler affects every OptionsBonCadeaux created after it
        /// subscribes. Through the ref parameter a handler can replace the Arrondi outright. With
        /// several handlers each one sees the value left by the previous one, and the last
        /// assignment wins.
        /// </summary>
        public delegate void GetDefaultArrondiEventHandler(ref Arrondi DefaultArrondi);
        public static event GetDefaultArrondiEventHandler GetDefaultArrondiEvent;

        TypeCal _MetodeCal = TypeCal.Aucun;
        bool _SectionArticle = false;
        TypePalier _GestionPalier = TypePalier.Desactive;
        GroupePaliers _GroupePaliers = new GroupePaliers();
        /// <summary>
        /// The initializer runs on every construction, so each instance asks the event handlers for
        /// its own default.
        /// </summary>
        Arrondi _Arrondi = GetDefaultArrondi();

        public TypePalier GestionPalier
        {
            get { return _GestionPalier; }
            set { _GestionPalier = value; }
        }

        public Arrondi Arrondi
        {
            get { return _Arrondi; }
            set { _Arrondi = value; }
        }

        public TypeCal MetodeCal
        {
            get { return _MetodeCal; }
            set { _MetodeCal = value; }
        }

        public bool SectionArticle
        {
            get { return _SectionArticle; }
            set { _SectionArticle = value; }
        }

        public GroupePaliers GroupePaliers
        {
            get { return _GroupePaliers; }
        }

        private static Arrondi GetDefaultArrondi()
        {
            Arrondi nouArrondi = new Arrondi();
            // With no subscriber, the default is an Arrondi with no bands, so Round only applies
            // Math.Round.
            if (GetDefaultArrondiEvent != null)
            {
                GetDefaultArrondiEvent(ref nouArrondi);
            }
            return nouArrondi;
        }

        public enum TypeCal
        {
            [Description("Aucun")]Aucun,
            [Description("Sans solde")]SansSolde,
            [Description("Sans solde pour les calculs")]SansSoldePourCal
        }

        public enum TypePalier
        {
            [Description("Désactivé")]Desactive,
            [Description("En pourcentage")]EnPorcentage,
            [Description("En montant fixe")]EnFix,
            [Description("Selon les articles achetés")]SelonArticle
        }
    }

    /// <summary>
    /// Defaults to no loyalty mode and a new OptionsBonCadeaux, which is exposed read-only.
    /// </summary>
    [Serializable]
    public class OptionsClientMagasin : AutoObject
    {
        TFidelisation _Fidelisation = TFidelisation.Aucune;
        OptionsBonCadeaux _BonCadeaux = new OptionsBonCadeaux();

        public TFidelisation Fidelisation
        {
            get { return _Fidelisation; }
            set { _Fidelisation = value; }
        }

        public OptionsBonCadeaux BonCadeaux
        {
            get { return _BonCadeaux; }
        }

        public enum TFidelisation
        {
            [Description("Aucune")]Aucune,
            [Description("Par chèques cadeaux")]Cheque,
            [Description("Par Carte de fidélisation")]Carte
        }
    }
}
