/*
 * Report group description that adds a general layer block, described as overlaid on every page,
 * to what CustomReportGroupDesc already holds. Each tree-wide operation calls the base first and
 * then includes the layer when one is set. Cleanup discards a missing or disabled layer before the
 * base cleanup runs, so later traversals skip it.
 */
using System.Collections.Generic;

using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;

using ManagedReports.Elements;
using ManagedReports.Expressions;
using ManagedReports.DataConnectors;

using LoadResources;

using CustomReports.Data;
using CustomReports.Description;
using CustomReports.Editor;

namespace CustomReports.Description
{
    public class CustomReportGeneralHeaderGroupDesc : CustomReportGroupDesc
    {
        internal CustomReportBlock _GeneralLayer;

        [XmlElement("general-layer"), DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Calque général")]
        [Description("Calque superposé à l'ensemble des pages")]
        public CustomReportBlock GeneralLayer
        {
            get { return _GeneralLayer; }

            set { _GeneralLayer = value; }
        }

        public CustomReportGeneralHeaderGroupDesc() { }
        /// <summary>
        /// Passes null for the three base parameters this constructor does not expose, keeping only
        /// the queries, the query and the head and foot blocks.
        /// </summary>
        public CustomReportGeneralHeaderGroupDesc(
            CustomReportQuery[] queries = null, CustomReportQuery query = null,
            CustomReportBlock head = null, CustomReportBlock foot = null) :
            base(null, queries, query, null, head, null, foot)
        {
        }

        public override void ExecuteCallBackOnElements(CustomReportDesc.OnElementEventHandler callback)
        {
            base.ExecuteCallBackOnElements(callback);
            if (_GeneralLayer != null)
                _GeneralLayer.ExecuteCallBackOnElements(callback);
        }

        /// <summary>
        /// The full flag goes only to the base; the layer's CollectFields takes no such flag.
        /// </summary>
        internal override void CollectFields(List<ManagedReports.DataConnectors.ConnectorDesc.Field> fields, bool full)
        {
            base.CollectFields(fields, full);
            if (null != _GeneralLayer)
                _GeneralLayer.CollectFields(fields);
        }

        internal override void CollectBlock(List<CustomReportBlock> blocks)
        {
            base.CollectBlock(blocks);
            if (null != _GeneralLayer)
                blocks.Add(_GeneralLayer);
        }

        internal override void Cleanup(CustomBuildArgs args)
        {
            // A layer whose _Enabled is false is removed from the description, so CollectBlock,
            // CollectFields and the callbacks no longer see it.
            if (_GeneralLayer == null || _GeneralLayer._Enabled == false)
                _GeneralLayer = null;
            base.Cleanup(args);
        }
    }
}
