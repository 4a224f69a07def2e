using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using IOLicence;
using logger;
using TemplateObjet.ParamsControl;

namespace PlugIns
{
    /// <summary>
    /// Charge les plugins des assemblies d'un dossier et donne accès à leurs entrées
    /// </summary>
    public class PluginManager
    {
        public delegate void LoadedPluginChangeEventHandler(PluginManager Manager, string Filename);

        public static PluginManager DefaultManager = new PluginManager();

        private readonly List<Plugin> _Plugins = new List<Plugin>();
        private readonly List<Assembly> _Assemblies = new List<Assembly>();
        private IOLicence.IOLicence _Licence;
        private Rights _Rights;

        /// <summary>
        /// Plugins chargés, dans l'ordre de leur rang
        /// </summary>
        public Plugin[] Plugins
        {
            get
            {
                lock (_Plugins)
                {
                    List<Plugin> l = new List<Plugin>(_Plugins);
                    // Tri stable : à rang égal, l'ordre de chargement est gardé.
                    int i = 0;
                    Dictionary<Plugin, int> ordre = new Dictionary<Plugin, int>();
                    foreach (Plugin p in l)
                        ordre[p] = i++;
                    l.Sort(delegate (Plugin a, Plugin b)
                    {
                        int c = a.Priority.CompareTo(b.Priority);
                        return c != 0 ? c : ordre[a].CompareTo(ordre[b]);
                    });
                    return l.ToArray();
                }
            }
        }

        /// <summary>
        /// Charge les assemblies du dossier dont le nom suit Pattern, et inscrit leurs plugins.
        /// Les fichiers dont le nom commence par l'une des Exclusions sont ignorés.
        /// </summary>
        /// <param name="FullRegister">Inscription complète (transmise à Plugin.Registering)</param>
        /// <param name="LoadedPluginChange">Appelé après chaque fichier chargé</param>
        /// <param name="IgnoreErrors">Un fichier illisible est passé au lieu d'arrêter la recherche</param>
        public void LookForPlugins(string Folder, string Pattern, bool FullRegister, LoadedPluginChangeEventHandler LoadedPluginChange, bool IgnoreErrors, params string[] Exclusions)
        {
            string[] files = Directory.GetFiles(Folder, Pattern);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                bool exclu = false;
                foreach (string ex in Exclusions)
                    if (name.StartsWith(ex, StringComparison.OrdinalIgnoreCase))
                        exclu = true;
                if (exclu)
                    continue;

                try
                {
                    LoadPlugins(Assembly.LoadFrom(file), FullRegister);
                }
                catch (Exception e)
                {
                    if (!IgnoreErrors)
                        throw;
                    if (!(e is BadImageFormatException))
                        ULog.AppLog.Warning(e, "Chargement des plugins de " + name);
                    continue;
                }
                if (LoadedPluginChange != null)
                    LoadedPluginChange(this, file);
            }
        }

        /// <summary>
        /// Inscrit les plugins d'une assembly (une seule fois par assembly)
        /// </summary>
        public void LoadPlugins(Assembly Assembly, bool FullRegister)
        {
            lock (_Plugins)
            {
                if (_Assemblies.Contains(Assembly))
                    return;
                _Assemblies.Add(Assembly);
            }
            Type[] types;
            try
            {
                types = Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types whose dependencies are missing are skipped; the others still load.
                types = e.Types;
            }
            foreach (Type t in types)
            {
                if (t == null || t.IsAbstract || !typeof(Plugin).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                Plugin p = (Plugin)Activator.CreateInstance(t);
                lock (_Plugins)
                {
                    _Plugins.Add(p);
                }
                p.Registering(this, FullRegister);
            }
        }

        /// <summary>
        /// Initialise chaque plugin et lit ses entrées
        /// </summary>
        public void InitPlugins()
        {
            foreach (Plugin p in Plugins)
                p.Initialize();
            Attrib(_Licence, _Rights);
        }

        /// <summary>
        /// Toutes les entrées, plugin par plugin dans l'ordre des rangs
        /// </summary>
        public PluginEntry[] GetAllEntries()
        {
            List<PluginEntry> l = new List<PluginEntry>();
            foreach (Plugin p in Plugins)
                l.AddRange(p.Entries);
            return l.ToArray();
        }

        /// <summary>
        /// Toutes les entrées triées par rang de plugin puis par RefPriority ; à égalité, l'ordre donné
        /// par le plugin est gardé
        /// </summary>
        public PluginEntry[] GetSortPlugEntries()
        {
            List<KeyValuePair<int, PluginEntry>> l = new List<KeyValuePair<int, PluginEntry>>();
            foreach (PluginEntry e in GetAllEntries())
                l.Add(new KeyValuePair<int, PluginEntry>(l.Count, e));
            l.Sort(delegate (KeyValuePair<int, PluginEntry> a, KeyValuePair<int, PluginEntry> b)
            {
                int c = a.Value.ParentPlugin.Priority.CompareTo(b.Value.ParentPlugin.Priority);
                if (c == 0)
                    c = string.Compare(a.Value.RefPriority, b.Value.RefPriority, StringComparison.OrdinalIgnoreCase);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            return l.ConvertAll(kv => kv.Value).ToArray();
        }

        /// <summary>
        /// Entrée permise (voir Attrib) dont l'identifiant (GetUniqueIdentifier) ou le nom est Id ; null sinon
        /// </summary>
        public PluginEntry GetPluginEntry(string Id)
        {
            PluginEntry[] entries = GetAllEntries();
            foreach (PluginEntry e in entries)
                if (e._Attribue && e.GetUniqueIdentifier() == Id)
                    return e;
            foreach (PluginEntry e in entries)
                if (e._Attribue && e.Name == Id)
                    return e;
            return null;
        }

        /// <summary>
        /// Applique une licence et des droits : sans l'une ou les autres, seules les entrées qui ne
        /// demandent aucun droit restent permises
        /// </summary>
        public void Attrib(IOLicence.IOLicence Licence, Rights Rights)
        {
            _Licence = Licence;
            _Rights = Rights;
            foreach (Plugin p in Plugins)
            {
                foreach (PluginEntry e in p.Entries)
                {
                    if (Licence != null && Rights != null)
                        e._Attribue = e.Control(Licence, Rights);
                    else
                        e._Attribue = e.NeededRights.Length == 0;
                }
            }
        }

        /// <summary>
        /// Compléments permis de la fenêtre WindowName, dans l'ordre trié des entrées
        /// </summary>
        public PluginEntry[] GetAddonsForWindow(string WindowName)
        {
            List<PluginEntry> l = new List<PluginEntry>();
            foreach (PluginEntry e in GetSortPlugEntries())
                if (e is PluginWindowsAddon && e._Attribue && ((PluginWindowsAddon)e).WindowName == WindowName)
                    l.Add(e);
            return l.ToArray();
        }

        /// <summary>
        /// Toutes les tâches automatisées déclarées
        /// </summary>
        public PluginCronTache[] CronTasks
        {
            get
            {
                List<PluginCronTache> l = new List<PluginCronTache>();
                foreach (PluginEntry e in GetSortPlugEntries())
                    if (e is PluginCronTache)
                        l.Add((PluginCronTache)e);
                return l.ToArray();
            }
        }

        /// <summary>
        /// Tâche dont l'identifiant (GetUniqueIdentifier) est EntryName ; null sinon
        /// </summary>
        public PluginCronTache SearchCronTaskByEntryName(string EntryName)
        {
            foreach (PluginCronTache t in CronTasks)
                if (t.GetUniqueIdentifier() == EntryName)
                    return t;
            return null;
        }

        private Assembly FindAssembly(string AssemblyName)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (string.Equals(a.GetName().Name, AssemblyName, StringComparison.OrdinalIgnoreCase))
                    return a;
            try
            {
                return Assembly.Load(AssemblyName);
            }
            catch (IOException)
            {
                return null;
            }
        }

        public bool TypeExists(string AssemblyName, string TypeName)
        {
            Assembly a = FindAssembly(AssemblyName);
            return a != null && a.GetType(TypeName) != null;
        }

        /// <summary>
        /// Crée un objet du type TypeName de l'assembly AssemblyName ; null si l'un ou l'autre est introuvable
        /// </summary>
        public object CreateInstance(string AssemblyName, string TypeName)
        {
            Assembly a = FindAssembly(AssemblyName);
            if (a == null)
                return null;
            return a.CreateInstance(TypeName);
        }

        public void SetParamsList(ParamsSet Params)
        {
            foreach (Plugin p in Plugins)
                p.SetParamsList(Params);
        }

        public void ApplyOptions(IParamsValues ParamsValues)
        {
            foreach (Plugin p in Plugins)
                p.ApplyParams(ParamsValues);
        }

        public void NewSessionStarted()
        {
            foreach (Plugin p in Plugins)
                p.NewSessionStarted();
        }

        public void RefreshTitles()
        {
            foreach (PluginEntry e in GetAllEntries())
                e.RefreshTitles();
        }
    }
}
