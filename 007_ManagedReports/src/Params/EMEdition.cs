using System;
using System.Collections.Generic;
using VReport.Configuration;
using VReport.Constantes;
using ManagedReports.Elements;
using ManagedReports.Constantes;
using System.Drawing;
using System.Xml.Serialization;
using TemplateObjet;
using IOLicence;
using System.ComponentModel;
using TemplateObjet.Interfaces;
using LoadResources;

namespace ManagedReports.Params
{
    /// <summary>
    /// Décrit une mise en page.
    /// </summary>
    [Serializable, XmlInclude(typeof(Color))]
    public class EMEdition : SerializableXml<EMEdition>, ICloneable, IRemoteFileDesc
    {
        /// <summary>
        /// New way to sort without knowing if there is really need.
        /// </summary>
        public void PreOrder()
        {
            // Numbering starts only at the first element whose Order is 0; after that every later
            // element is renumbered 1, 2, 3, and earlier non-zero orders are kept.
            int CurrentOrder = 0;
            foreach (EMEditionColumn column in Columns)
            {
                if (column.Order == 0 || CurrentOrder > 0)
                {
                    column.Order = ++CurrentOrder;
                }
            }
            // Each list is numbered on its own, so columns, levels and details each restart at 1.
            CurrentOrder = 0;
            foreach (EMEditionLevel level in Levels)
            {
                if (level.Order == 0 || CurrentOrder > 0)
                {
                    level.Order = ++CurrentOrder;
                }
            }
            CurrentOrder = 0;
            foreach (EMEditionDetail detail in Details)
            {
                if (detail.Order == 0 || CurrentOrder > 0)
                {
                    detail.Order = ++CurrentOrder;
                }
            }
        }

        /// <summary>
        /// Internal Usage
        /// </summary>
        [NonSerialized, XmlIgnore]
        public string No_Interne = "";
        /// <summary>
        /// Options de la mise en page.
        /// </summary>
        public EMEditionOptions EMOptions = EMEditionOptions.Filters | EMEditionOptions.ModePortrait;
        /// <summary>
        /// Identifiant affecté en interne.
        /// </summary>
        public string EditionUID = Guid.NewGuid().ToString("B");
        /// <summary>
        /// Titre de la mise en page.
        /// </summary>
        public LocalizableString Title = new LocalizableString();
        /// <summary>
        /// Chemin arborescent de classement sous la forme : REPERTOIRE/SOUS-REPERTOIRE...
        /// </summary>
        public LocalizableString Path = new LocalizableString();
        /// <summary>
        /// Notes associées.
        /// </summary>
        public LocalizableString Notes = new LocalizableString();
        /// <summary>
        /// Auteur du modèle.
        /// </summary>
        public string Author = LoadPack.Translate("Inconnu");
        /// <summary>
        /// Colonnes de tri du dataset.
        /// </summary>
        public DataSetSorter.Descriptor[] SortUID = new DataSetSorter.Descriptor[]{new DataSetSorter.Descriptor("", ReportSortOrder.Ascending)};
        /// <summary>
        /// Date de création du modèle.
        /// </summary>
        public DateTime DateCreate = DateTime.Now;
        /// <summary>
        /// Date de dernière modification du modèle
        /// </summary>
        public DateTime DateLastModif = DateTime.Now;
        /// <summary>
        /// Listes des colonnes d'analyse pour cette MEP.
        /// </summary>
        public List<EMEditionColumn> Columns = new List<EMEditionColumn>();
        /// <summary>
        /// Listes des niveaux d'analyse pour cette MEP.
        /// </summary>
        public List<EMEditionLevel> Levels = new List<EMEditionLevel>();
        /// <summary>
        /// Listes des détails pour cette MEP.
        /// </summary>
        public List<EMEditionDetail> Details = new List<EMEditionDetail>();
        /// <summary>
        /// Selector associé ou catégorie de plan d'action.
        /// </summary>
        [DefaultValue("")]
        public string Selector = "";
        /// <summary>
        /// Filtre de lancement par défaut d'activités.
        /// </summary>
        [DefaultValue("")]
        public string EditionBasicFilters = "";

        /// <summary>
        /// Contructeur vide.
        /// </summary>
        public EMEdition()
        {
        }
        /// <summary>
        /// Clone cet objet.
        /// </summary>
        /// <returns>Un clone de cet objet.</returns>
        public override object Clone()
        {
            return AutoObject.StaticClone(this);
        }
        /// <summary>
        /// Detache les données du modèle.
        /// </summary>
        public void ScratchFromThis()
        {
            // Clears the internal number and gives a fresh UID and creation date, so a copied
            // layout is saved as a new layout, not as the one it came from.
            No_Interne = "";
            EditionUID = Guid.NewGuid().ToString("B");
            DateCreate = DateTime.Now;
            // The PresetInternal flag is removed so the copy is no longer marked as an internal
            // preset; all other option flags are kept.
            EMOptions &= ~EMEditionOptions.PresetInternal;
        }
        /// <summary>
        /// Collects the UIDs of the elements this layout depends on.
        /// </summary>
        public List<string> CollectDependencyUID()
        {
            // Duplicates are kept; a brick used as both a column and a level appears twice.
            List<string> Deps = new List<string>();

            foreach (EMEditionColumn EEC in Columns)
            {
                if (EEC.UID_Element != "")
                {
                    Deps.Add(EEC.UID_Element);
                }
            }
            foreach (EMEditionDetail EED in Details)
            {
                if (EED.UID_Element != "")
                {
                    Deps.Add(EED.UID_Element);
                }
            }
            foreach (EMEditionLevel EEL in Levels)
            {
                if (EEL.UID_Element != "")
                {
                    Deps.Add(EEL.UID_Element);
                }
            }
            // Sort descriptors with an empty column UID, as in the default single ascending
            // descriptor, add nothing.
            foreach (DataSetSorter.Descriptor DU in SortUID)
            {
                if (DU.ColumnUID != "")
                {
                    Deps.Add(DU.ColumnUID);
                }
            }
            return Deps;
        }
    }
}
