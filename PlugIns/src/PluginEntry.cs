using System;
using IOLicence;

namespace PlugIns
{
    /// <summary>
    /// Entrée d'un plugin : ce qu'il apporte au programme (menu, onglet, tâche...)
    /// </summary>
    public class PluginEntry
    {
        public delegate void CustomInfosEventHandler(PluginEntry Entry, CustomInfosEventArgs Infos);

        /// <summary>
        /// Informations affichées à côté de l'entrée (pastille de la barre d'outils)
        /// </summary>
        public class CustomInfosEventArgs : EventArgs
        {
            public string TextInfos = "";
        }

        private readonly string _RefPriority;
        private readonly string _Name;
        private readonly Type _CallEntry;
        private readonly CSTRights[] _NeededRights;
        private CustomInfosEventArgs _LastCustomInfos;

        /// <summary>
        /// Titre recalculé de l'entrée ; vide tant qu'aucun titre n'a remplacé le nom
        /// </summary>
        protected string _Title = "";

        internal bool _Attribue;

        public event CustomInfosEventHandler CustomInfos;

        public PluginEntry(string RefPriority, string EntryName, Type EntryType, params CSTRights[] Rights)
        {
            _RefPriority = RefPriority ?? "";
            _Name = EntryName ?? "";
            _CallEntry = EntryType;
            _NeededRights = Rights ?? new CSTRights[] { };
            _Attribue = _NeededRights.Length == 0;
        }

        /// <summary>
        /// Nom de l'entrée ; pour un menu, le chemin complet séparé par des '|'
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Clé de classement : les entrées d'un même plugin sont triées sur cette référence
        /// </summary>
        public string RefPriority
        {
            get { return _RefPriority; }
        }

        /// <summary>
        /// Type lancé par l'entrée
        /// </summary>
        public Type CallEntry
        {
            get { return _CallEntry; }
        }

        /// <summary>
        /// Droits dont l'utilisateur doit avoir au moins un
        /// </summary>
        public CSTRights[] NeededRights
        {
            get { return _NeededRights; }
        }

        public Plugin ParentPlugin { get; internal set; }

        /// <summary>
        /// Identifiant stable de l'entrée : nom du plugin et type lancé
        /// </summary>
        public string GetUniqueIdentifier()
        {
            return (ParentPlugin != null ? ParentPlugin.Name : "") + "|" + (_CallEntry != null ? _CallEntry.FullName : _Name);
        }

        /// <summary>
        /// Crée l'objet de l'entrée et le lance
        /// </summary>
        public virtual void Launch()
        {
            reLaunch(null);
        }

        /// <summary>
        /// Crée un nouvel objet de l'entrée, le lance avec Param, et le retourne
        /// </summary>
        public object reLaunch(object Param)
        {
            if (_CallEntry == null)
                return null;
            object o = Activator.CreateInstance(_CallEntry);
            if (o is IPluggable)
                ((IPluggable)o).RunPlug(this, Param);
            return o;
        }

        /// <summary>
        /// L'entrée peut-elle être lancée directement (démarrage automatique)
        /// </summary>
        public virtual bool IsDirectLaunchable()
        {
            return _CallEntry != null && typeof(IPluggable).IsAssignableFrom(_CallEntry);
        }

        /// <summary>
        /// Le plugin de l'entrée est-il accepté par la licence
        /// </summary>
        public bool ControlLicence(IOLicence.IOLicence Licence)
        {
            if (ParentPlugin != null)
                return ParentPlugin.ControlLicence(Licence);
            return Licence != null;
        }

        /// <summary>
        /// L'entrée est-elle permise par la licence et par les droits de l'utilisateur
        /// </summary>
        public bool Control(IOLicence.IOLicence Licence, Rights Rights)
        {
            if (Rights == null || !ControlLicence(Licence))
                return false;
            return Rights.ContainsAtLeastOne(_NeededRights);
        }

        /// <summary>
        /// Retourne true si le titre a changé depuis le dernier appel
        /// </summary>
        public virtual bool RefreshTitles()
        {
            return false;
        }

        /// <summary>
        /// Appelée lorsque le thème change
        /// </summary>
        public virtual void OnThemeChanged()
        {
        }

        /// <summary>
        /// Transmet des informations aux abonnés ; elles sont gardées pour RepostCustomInfos
        /// </summary>
        public void PostCustomInfos(CustomInfosEventArgs Infos)
        {
            _LastCustomInfos = Infos;
            CustomInfosEventHandler handler = CustomInfos;
            if (handler != null)
                handler(this, Infos);
        }

        /// <summary>
        /// Retransmet les dernières informations (null si aucune) aux abonnés
        /// </summary>
        public void RepostCustomInfos()
        {
            CustomInfosEventHandler handler = CustomInfos;
            if (handler != null)
                handler(this, _LastCustomInfos);
        }
    }
}
