/*
 * Pairs a block with the Id of the condition that decides whether it is shown, for XML storage and
 * property-grid editing. Its enabled state comes from the block, and field collection and element
 * traversal pass through to the block.
 */
using MemberwiseEqualityW2;
using VReport;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Xml.Serialization;
using RepGestionBase;
using DocumentObjet;
using System.Drawing.Design;
using CustomReports.Editor;
using static ManagedReports.DataConnectors.ConnectorDesc;


using CustomReports.Data;

namespace CustomReports.Description
{
    /// <summary>
    /// Bloc de rapport personnalisé conditionnel
    /// </summary>
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomReportConditionalBlock>))]
    [Editor(typeof(NullifiableValueUITypeEditor<CustomReportConditionalBlock>), typeof(UITypeEditor))]
    public class CustomReportConditionalBlock : IEnableable
    {
        /// <summary>
        /// Holds the Id of a CRCondition as text, not a reference to the condition.
        /// </summary>
        [XmlElement("for-show-use-condition")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Général")]
        [DisplayNameAttribute("Utiliser la condition")]
        [DescriptionAttribute("Inscrire ici la condition à utiliser pour l'affichage de ce bloc")]
        public string ForShowUseCondition { get { return _ForShowUseCondition; } set { _ForShowUseCondition = value; } }

        internal string _ForShowUseCondition;
        internal CustomReportBlock _Block;
        [XmlElement("block")]
        [DefaultValueAttribute(null)]
        [CategoryAttribute("Général")]
        [DisplayNameAttribute("Bloc")]
        [DescriptionAttribute("Bloc à rendre si la condition est vérifiée")]
        public CustomReportBlock Block { get { return _Block; } set { _Block = value; } }

        /// <summary>
        /// Read-only and derived: false when there is no block or the block is disabled. With no
        /// setter, XmlSerializer does not write it.
        /// </summary>
        [Browsable(false)]
        public bool Enabled { get { return _Block != null && _Block._Enabled; } }

        public CustomReportConditionalBlock()
        {
        }

        /// <summary>
        /// Adds nothing when there is no block.
        /// </summary>
        internal virtual void CollectFields(List<ManagedReports.DataConnectors.ConnectorDesc.Field> fields)
        {
            if (_Block != null)
            {
                _Block.CollectFields(fields);
            }
        }
        
        /// <summary>
        /// Visits this wrapper before the block's elements, so the parent comes first; with a null
        /// block, only the wrapper is visited.
        /// </summary>
        public void ExecuteCallBackOnElements(CustomReportDesc.OnElementEventHandler callback)
        {
            callback(this);
            if (_Block != null)
            {
                _Block.ExecuteCallBackOnElements(callback);
            }
        }

    }

}
