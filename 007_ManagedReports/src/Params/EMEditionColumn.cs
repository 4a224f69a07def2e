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
    /// Décrit une colonne.
    /// </summary>
    [Serializable]
    public class EMEditionColumn : EMEditionElement<ColumnParameter>
    {
        /// <summary>
        /// Un jeu de colonnes que l'on souhaite remettre à plat pour les afficher sur une autre lignes.
        /// </summary>
        [DefaultValue(null)]
        public EMEditionDetail ColumnsDetail = null;

        [DefaultValue(false)]
        public bool EvolutionQteWF = false;

        /// <summary>
        /// Indique si l'on veut masquer les valeurs 0.00 numériques.
        /// </summary>
        [DefaultValue(true)]
        public bool ClearZeros = true;
        /// <summary>
        /// Indique si l'on rendu en graphique pour cette colonne.
        /// </summary>
        [DefaultValue(true)]
        public bool CompareWF = true;
        /// <summary>
        /// Indique si l'on rendu sous forme de pourcentage d'évolution pour cette colonne.
        /// </summary>
        [DefaultValue(true)]
        public bool EvolutionPercWF = true;
        /// <summary>
        /// Mode de pertinence des données.
        /// </summary>
        [DefaultValue(DataRelevance.Primary)]
        public DataRelevance Relevance = DataRelevance.Primary;
        /// <summary>
        /// Mode de présentation relatif aux totaux de pages ou généraux.
        /// </summary>
        [DefaultValue(ReportRelativeOp.Normal)]
        public ReportRelativeOp Presentation = ReportRelativeOp.Normal;
        /// <summary>
        /// Mode d'aggrégat pour cette colonne.
        /// </summary>
        [DefaultValue(VReportAgregatMode.Count)]
        public VReportAgregatMode Agregate = VReportAgregatMode.Count;

        /// <summary>
        /// Colonne de filtre pour une colonne en mode 2 valeurs.
        /// </summary>
        [NonSerialized, NonClone, XmlIgnore]
        public ColumnParameter CompareModeFilter2Column = null;

        /// <summary>
        /// Colonne de filtre pour une colonne en mode Evolution de quantité.
        /// </summary>
        [NonSerialized, NonClone, XmlIgnore]
        public ColumnParameter CompareModeEvolutionQteColumn = null;

        /// <summary>
        /// Colonne de filtre pour une colonne en mode Pourcentage d'évolution.
        /// </summary>
        [NonSerialized, NonClone, XmlIgnore]
        public ColumnParameter CompareModeEvolutionPercColumn = null;

        /// <summary>
        /// Indique si la colonne sera calculée en fonction des droits et de son état désactivé.
        /// </summary>
        /// <value><c>true</c> Colonne autorisée pour l'utilisateur courant et non désactivée.</value>
        public override bool Compute { get { return TemplateElement != null && RightsAreOKAY && !TemporaryDeactivated; } }

        /// <summary>
        /// Constructeur vide.
        /// </summary>
        public EMEditionColumn()
        {
            // Columns, like every element, default to translated labels; the nested details set is
            // later switched to raw labels in BaseInitialize.
            LibFormat = ReportLibFormat.Longest;
        }
        /// <summary>
        /// Constructeur spécifique d'éléments globaux.
        /// </summary>
        /// <param name="UID">L'identifiant de la demande.</param>
        public EMEditionColumn(string UID)
            : base(UID)
        {
            LibFormat = ReportLibFormat.Longest;
        }
        /// <summary>
        /// Apply defaults.
        /// </summary>
        override public void ApplyDefaults()
        {
            base.ApplyDefaults();

            // Runs after the base defaults and sets the aggregate from the element type, so it
            // overrides any aggregate the column had before.
            Agregate = ColumnComposanteParameter.GetDefaultValue(_Element.Type);
        }
        /// <summary>
        /// Initializes the specified library.
        /// </summary>
        /// <param name="library">The library.</param>
        override internal void _Initialize(ProgressTraitment traitment, Rights userRights, EMElementLibrary library, EMElement TemplateElement)
        {
            base._Initialize(traitment, userRights, library, TemplateElement);

            // These column settings are copied onto the element again on every initialization, so
            // later edits to the column are picked up.
            _Element.ClearZeros = ClearZeros;
            _Element.Presentation = Presentation;
            _Element.ShowOnGraphics = CompareWF;

            if (ColumnsDetail != null)
            {
                // The nested detail is refreshed with its own template element, not the column's.
                ColumnsDetail._Initialize(traitment, userRights, library, ColumnsDetail.TemplateElement);
            }

            // A plain SQL brick has one component, built in BaseInitialize, which takes the
            // column's aggregate mode before it is restricted.
            if (TemplateElement is EMSQLElement)
            {
                _Element.Composantes[0].AgregatMode = Agregate;
                _Element.Composantes[0].RestrictAgregat();
            }
        }
        /// <summary>
        /// Initializes the specified library.
        /// </summary>
        /// <param name="library">The library.</param>
        override public void BaseInitialize(ProgressTraitment traitment, Rights userRights, EMElementLibrary Collection, EMElement TemplateElement)
        {
            base.BaseInitialize(traitment, userRights, Collection, TemplateElement);

            if (ColumnsDetail != null)
            {
                // Nested detail labels are forced to raw format whatever the column's own format
                // is.
                ColumnsDetail.LibFormat = ReportLibFormat.Shortest;
                ColumnsDetail.Initialize(traitment, userRights, Collection);
                _Element.DetailsElement = ColumnsDetail._Element;

                // If the nested detail could not be built, it is dropped from the column so later
                // steps treat the column as having no detail.
                if (_Element.DetailsElement == null)
                    ColumnsDetail = null;
            }

            if (TemplateElement is EMSQLElement)
            {
                // A SQL brick has no formula; its single component has the brick's own type.
                _Element.Formula = "";
                _Element.Composantes = new ColumnComposanteParameter[]{
                                new ColumnComposanteParameter(TemplateElement.Type) };
            }

            if (TemplateElement is EMOperationElement)
            {
                EMOperationElement operation = (EMOperationElement)TemplateElement;

                _Element.Formula = operation.ExecutableFormula;
                _Element.FormulaHandleNull = operation.FormulaHandleNull;

                if (operation.PrimaryData != null)
                {
                    // One component per operand of the operation, in operand order, each with that
                    // operand's type and aggregate mode.
                    _Element.Composantes = new ColumnComposanteParameter[operation.PrimaryData.Length];

                    int i = 0;
                    foreach (EMOperationComposante composante in operation.PrimaryData)
                    {
                        ColumnComposanteParameter newComposante = new ColumnComposanteParameter(composante.SqlElement.Type);
                        newComposante.AgregatMode = composante.AgregatMode;
                        _Element.Composantes[i++] = newComposante;
                    }
                }
            }
        }
        /// <summary>
        /// Determines whether [is column searched for operand resolution] [the specified operand UID].
        /// </summary>
        /// <param name="OperandUID">The operand UID.</param>
        /// <returns>
        ///   <c>true</c> if [is column searched for operand resolution] [the specified operand UID]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsColumnSearchedForOperandResolution(string OperandUID)
        {
            return _Element.IsColumnSearchedForOperandResolution(OperandUID);
        }
        /// <summary>
        /// Gets the UID for operand.
        /// </summary>
        /// <returns>The UID used as operand.</returns>
        public string GetUIDForOperand()
        {
            return _Element.GetUIDForOperand();
        }
    }
}
