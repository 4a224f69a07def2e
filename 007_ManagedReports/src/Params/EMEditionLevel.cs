using System;
using VReport.Constantes;
using VReport.Configuration;
using TemplateObjet;
using LoadResources;
using TemplateObjet.ParamsControl;
using ManagedReports.Elements;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;
using IOLicence;
using ManagedReports.QueryComputer;

namespace ManagedReports.Params
{
    /// <summary>
    /// Décrit un niveau d'analyse d'un rapport.
    /// </summary>
    [Serializable]
    public class EMEditionLevel : EMEditionElement<LevelParameter>
    {
        /// <summary>
        /// Indique si l'on souhaite sauter une page.
        /// </summary>
        [DefaultValue(false)]
        public bool BreakPage = false;
        /// <summary>
        /// Condition permettant d'afficher ce niveau.
        /// </summary>
        public ElementCondition ShowCondition = new ElementCondition();
        /// <summary>
        /// Nombre de résultats limite.
        /// </summary>
        [DefaultValue(0)]
        public int LimitResults = 0;

        /// <summary>
        /// Constructeur vide.
        /// </summary>
        public EMEditionLevel()
            : base()
        {
        }
        /// <summary>
        /// Constructeur spécifique d'éléments globaux.
        /// </summary>
        /// <param name="UID">L'identifiant de la demande.</param>
        public EMEditionLevel(string UID)
            : base(UID)
        {
        }
        /// <summary>
        /// Initializes the specified library.
        /// </summary>
        /// <param name="library">The library.</param>
        override internal void _Initialize(ProgressTraitment traitment, Rights userRights, EMElementLibrary library, EMElement TemplateElement)
        {
            base._Initialize(traitment, userRights, library, TemplateElement);

            // Page break, display condition and result limit are copied on every initialization,
            // after the base element settings.
            _Element.BreakPage = BreakPage;
            _Element.ShowCondition = ShowCondition;
            _Element.LimitResults = LimitResults;
        }
    }
}
