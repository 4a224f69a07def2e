using System;
using IOLicence;
using TemplateObjet.ParamsControl;

namespace PlugIns
{
    /// <summary>
    /// Classe mère des plugins : chaque assembly du programme en déclare une pour apporter ses entrées
    /// </summary>
    public abstract class Plugin
    {
        private PluginManager _Manager;
        private PluginEntry[] _Entries = new PluginEntry[] { };

        /// <summary>
        /// Nom du plugin
        /// </summary>
        protected virtual string GetName()
        {
            return GetType().FullName;
        }

        /// <summary>
        /// Entrées apportées par le plugin
        /// </summary>
        protected virtual PluginEntry[] GetEntries()
        {
            return new PluginEntry[] { };
        }

        /// <summary>
        /// Rang du plugin : les plus petits viennent en premier
        /// </summary>
        protected virtual int GetPriority()
        {
            return 1000;
        }

        /// <summary>
        /// Options de licence toutes nécessaires au plugin
        /// </summary>
        protected virtual IOLicenceOptions[] GetLicenceNeed()
        {
            return new IOLicenceOptions[] { };
        }

        /// <summary>
        /// Spécifiques de licence (séparés par des virgules) tous nécessaires au plugin
        /// </summary>
        protected virtual string GetSpecificsNeed()
        {
            return "";
        }

        /// <summary>
        /// Le plugin n'est réservé à aucun mode de boutique par défaut
        /// </summary>
        protected virtual bool PluginMonoBoutique()
        {
            return false;
        }

        protected virtual void OnInitialization()
        {
        }

        public string Name
        {
            get { return GetName(); }
        }

        public int Priority
        {
            get { return GetPriority(); }
        }

        public PluginManager Manager
        {
            get { return _Manager; }
        }

        public PluginEntry[] Entries
        {
            get { return _Entries; }
        }

        /// <summary>
        /// Le plugin est-il accepté par la licence ; sans licence il ne l'est pas
        /// </summary>
        public virtual bool ControlLicence(IOLicence.IOLicence Licence)
        {
            if (Licence == null)
                return false;
            if (!Licence.ContainsAll(GetLicenceNeed()))
                return false;
            string specifics = GetSpecificsNeed();
            if (!string.IsNullOrEmpty(specifics) && !Licence.ContainsAllSpecifics(specifics.Split(',')))
                return false;
            return true;
        }

        /// <summary>
        /// Inscription du plugin auprès du manager
        /// </summary>
        public virtual void Registering(PluginManager Manager, bool FullRegister)
        {
            _Manager = Manager;
        }

        /// <summary>
        /// Déclare les paramètres du plugin
        /// </summary>
        public virtual void SetParamsList(ParamsSet Params)
        {
        }

        /// <summary>
        /// Applique les valeurs des paramètres
        /// </summary>
        public virtual void ApplyParams(IParamsValues ParamsValues)
        {
        }

        /// <summary>
        /// Une session utilisateur vient de s'ouvrir
        /// </summary>
        public virtual void NewSessionStarted()
        {
        }

        /// <summary>
        /// Traite une action demandée par un message ; false si le plugin ne la connaît pas
        /// </summary>
        public virtual bool MsgActionProcess(object msgWindow, string[] args, MsgActionEndCallback endCallback)
        {
            return false;
        }

        internal void Initialize()
        {
            OnInitialization();
            PluginEntry[] entries = GetEntries() ?? new PluginEntry[] { };
            foreach (PluginEntry entry in entries)
                entry.ParentPlugin = this;
            _Entries = entries;
        }

        public override string ToString()
        {
            return GetName();
        }
    }
}
