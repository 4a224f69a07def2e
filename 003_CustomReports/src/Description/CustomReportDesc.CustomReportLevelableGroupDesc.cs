/*
 * Extends the group description with totalisation levels, an option to hide headers and footers
 * when there is no data, and a page break. Each tree walker runs the base group logic first and
 * then descends into the levels. Level fields are gathered only when a full collection is
 * requested. Cleanup works the other way round: it prepares levels and conditions before handing
 * over to the base class.
 */
#region USING

using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;

using CustomReports.Data;
using CustomReports.Editor;

using ManagedReports.Ambiance;
using ManagedReports.Elements;
using ManagedReports.DataHelper;
using ManagedReports.DataConnectors;
using ManagedReports.DataConnectors.Providers;
using static ManagedReports.DataConnectors.ConnectorDesc;

using TemplateObjet;
using TemplateObjet.API;

using LoadResources;

#endregion

namespace CustomReports.Description
{
    public class CustomReportLevelableGroupDesc : CustomReportGroupDesc
    {
		#region PROPS
		
		[XmlArray("levels"), XmlArrayItem("level")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Niveaux de totalisation")]
        public CustomReportLevelDesc[] Levels { get { return this._Levels; } set { this._Levels = value; } }
        internal CustomReportLevelDesc[] _Levels;

        [XmlElement("hide-if-no-data")]
        [DefaultValue(false)]
        [Category("Logique de rendu")]
        [DisplayName("Cacher entêtes si vide")]
        [Description("Désactiver les entêtes et les pieds de page s'il n'y a aucune donnée pour ce groupe")]
        public bool HideHeadersOnEmpty { get { return this._HideHeadersOnEmpty; } set { this._HideHeadersOnEmpty = value; } }
        internal bool _HideHeadersOnEmpty;
		
        [XmlElement("page-break")]
        [DefaultValue(false)]
        [Category("Logique de rendu")]
        [DisplayName("Saut de page")]
        [Description("Sauter une page lors du rendu du groupe")]
        public bool PageBreak { get { return this._PageBreak; } set { this._PageBreak = value; } }
        internal bool _PageBreak;
		#endregion
		
		public CustomReportLevelableGroupDesc() : base()
		{
			
		}
		
        /// <summary>
        /// Passes null for the id and for the first-head and last-foot variants, so this
        /// constructor can set only the ordinary head and foot.
        /// </summary>
        public CustomReportLevelableGroupDesc(CustomReportQuery[] queries = null, CustomReportQuery query = null, CustomReportBlock head = null, CustomReportBlock foot = null) : base(null, queries, query, null, head, null, foot)
		{
			
		}
		
		/// <summary>
		/// Appends levels through ArrayManipulations.Concat and returns this for chaining. A null
		/// or empty argument leaves Levels unchanged.
		/// </summary>
		public CustomReportLevelableGroupDesc AddLevel(params CustomReportLevelDesc[] levelDesc)
		{
			if(levelDesc == null || levelDesc.Length == 0)
			{
				return this;
			}
			
			this._Levels = ArrayManipulations<CustomReportLevelDesc>.Concat(this._Levels, levelDesc);
			return this;
		}
		
		
        #region COLLECT STUFF
        public override void ExecuteCallBackOnElements(CustomReportDesc.OnElementEventHandler callback)
        {
            base.ExecuteCallBackOnElements(callback);
			
            if (this._Levels != null)
            {
                foreach (var level in this._Levels)
                {
					if(level != null)
                    {
                        level.ExecuteCallBackOnElements(callback);
                    }
                }
            }
        }

        /// <summary>
        /// Levels add their fields only when full is true. With full false, only the base group's
        /// fields are collected.
        /// </summary>
        internal override void CollectFields(List<Field> fields, bool full)
        {
            base.CollectFields(fields, full);
			
            if (this._Levels != null)
            {
                if(full)
                {
                    foreach (var level in this._Levels)
                    {
                        level.CollectFields(fields);
                    }
                }
            }
			
		}

        internal override void CollectBlock(List<CustomReportBlock> blocks)
        {
            base.CollectBlock(blocks);
			
            if (this._Levels != null)
            {
                foreach (var level in this._Levels)
                {
                    level.CollectBlock(blocks);
                }
            }
        }
        #endregion

        /// <summary>
        /// Levels are shrunk and cleaned first, then each condition runs its own Cleanup, which the
        /// base class never does. base.Cleanup comes last. It calls the overridden CollectBlock, so
        /// level blocks also get cleaned, after their levels have already nulled disabled Start and
        /// End blocks.
        /// </summary>
        internal override void Cleanup(CustomBuildArgs args)
        {
            CustomReportDesc.ShrinkOnEnabled<CustomReportLevelDesc>.Shrink(ref this._Levels);
			
            foreach(var level in this._Levels)
            {
                    level.Cleanup(args);
            }
			
            if(this._Conditions != null)
            {
                foreach(var c in this._Conditions)
                {
                    c.Cleanup(args);
                }
            }
			
            base.Cleanup(args);
        }
    }
}
