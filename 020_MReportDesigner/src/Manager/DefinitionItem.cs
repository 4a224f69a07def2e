/*
 * Wraps a report definition as an item the categorizer can show, either copied field by field from
 * a MetierDefinitions.FileDescriptor or built by CreateNewWithImage as a command entry with an id,
 * a title and an explicit image. Items are read-only once built: Titre ignores assignments and
 * IsEditable is always false.
 */
using IOLicence;
using RepGestionBase;
using RepMetier;
using piu_GestionStock.Metier.BaseSetup;
using System;
using System.Drawing;
using System.IO;
using TemplateObjet.Interfaces;

namespace MReportDesigner.Manager
{
    public class DefinitionItem : ICategorizableItem
    {
        private string _Image;

        /// <summary>
        /// Command entries are recognised by the "new-" id prefix, such as "new-managedreport".
        /// </summary>
        public bool NewCommand { get { return _NoInterne.StartsWith("new-"); } }

        private MetierDefinitions.Category _Category = MetierDefinitions.Category.Listes;
        private string _NoInterne = "";
        private string _Libelle = "";
        private string _Profil = "";
        private string _Path = "";
        private string _UID = "";

        public MetierDefinitions.Category Category { get { return _Category; } }
        public string CategoryPath { get { return _Path; } set { _Path = value; } }

        public string Id { get { return _NoInterne; } }
        public bool IsPublic { get { return _Profil == "" || _Profil == null; } }
        /// <summary>
        /// An explicit image wins; otherwise an empty or null profile picks the public icon and any
        /// other profile picks the private one.
        /// </summary>
        public string Image { get {
                if (_Image != "" && _Image != null)
                    return _Image;
                return (_Profil == null || _Profil == "") ? "EditionPublique48" : "EditionPrivee48";
            } }
        public bool IsEditable { get { return false; } }
        public bool IsEnabled(IOLicence.Rights Rights) { return true; }
        public string Titre { get { return _Libelle; } set { } }
        public string UID { get { return _UID; } }

        private DefinitionItem() { }

        public DefinitionItem(MetierDefinitions.FileDescriptor descriptor)
        {
            _Category = descriptor.Category;
            _Libelle = descriptor.Libelle;
            _NoInterne = descriptor.NoInterne;
            _Path = descriptor.Path;
            _Profil = descriptor.Profil;
            _UID = descriptor.UID;
        }

        /// <summary>
        /// No profile, path or UID is set here, so the item keeps the Listes category and empty
        /// strings, and it counts as public.
        /// </summary>
        public static DefinitionItem CreateNewWithImage(string id, string txt, string image)
        {
            return new DefinitionItem()
            {
                _Libelle = txt,
                _NoInterne = id,
                _Image = image
            };
        }
    }
}
