/*
 * Describes one totalisation level inside a group: an SQL entity to group on, a block rendered
 * when a new value starts, a block rendered when it ends, conditional blocks, sort keys and page
 * options. EntityField turns Entity into a group-by Field on first use and caches it.
 * ExecuteCallBackOnElements visits the level and then its blocks. CollectFields adds the entity
 * field before the block fields, and CollectBlock flattens the blocks. Cleanup drops disabled
 * blocks in place.
 */
#region USING

using System;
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
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomReportLevelDesc>))]
    [Editor(typeof(NullifiableValueUITypeEditor<CustomReportLevelDesc>), typeof(System.Drawing.Design.UITypeEditor))]
    public class CustomReportLevelDesc : IEnableable
    {
		#region PROPS
		[XmlElement("entity")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Entité")]
        [Description("Entité SQL sur laquelle se baser pour regrouper les détails et faire émerger un niveau de totalisation")]
        public string Entity { get { return this._Entity; } set { this._Entity = value; } }
        internal string _Entity;

        [XmlElement("report-on-new-page")]
        [DefaultValue(false)]
        [Category("Logique de rendu")]
        [DisplayName("Reporter sur chaque page")]
        [Description("Lorsqu'activé, répète le niveau de totalisation sur chaque nouvelle page initiant un de ses détails")]
        public bool ReportOnNewPage { get { return this._ReportOnNewPage; } set { this._ReportOnNewPage = value; } }
        internal bool _ReportOnNewPage;
		
        [XmlElement("page-break")]
        [DefaultValue(false)]
        [Category("Logique de rendu")]
        [DisplayName("Saut de page")]
        [Description("Sauter une page à chaque nouvelle itération de ce niveau")]
        public bool PageBreak { get { return this._PageBreak; } set { this._PageBreak = value; } }
        internal bool _PageBreak;
		
		
        /// <summary>
        /// Cache behind EntityField. Once built it is never rebuilt, so changing Entity afterwards
        /// keeps the earlier Field.
        /// </summary>
        private Field _EntityField;
        [XmlIgnore()]
        [Browsable(false)]
        public Field EntityField
        {
            get 
			{ 
				// A Field is built only when Entity is set; otherwise the getter returns null.
				// Both branches use DataOperation.GroupBy with a Trim text transformation.
				if(this._EntityField == null && this._Entity != null)
				{
					// An Entity starting with { is passed to Field directly as its first argument.
					// Any other text becomes an EMSQLField inside an EMSQLElement; for example,
					// Entity "client_id" gets the UID "{custom-level-entity-on:client_id}".
					if(this._Entity.StartsWith("{"))
					{
						this._EntityField = new Field(this._Entity, "", null, DataOperation.GroupBy, TextTransformation.Trim, ValueTransformation.None, null, null, null, null, null, true, true, false);
					}
					else
					{
						EMSQLElement q = new EMSQLElement();
							q.UID = "{custom-level-entity-on:"+this._Entity+"}";
							q.SQLField = new EMSQLField(this._Entity);
						this._EntityField = new Field(null, "", null, DataOperation.GroupBy, TextTransformation.Trim, ValueTransformation.None, null, null, null, q, null, true, true, false);
					}
				}
				return this._EntityField; 
			}
        }
		
        [XmlElement("line")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Nouvelle donnée")]
        public CustomReportBlock Start { get { return this._Start; } set { this._Start = value; } }
        internal CustomReportBlock _Start;

        [XmlArray("other-lines"), XmlArrayItem("line")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Blocs conditionnels")]
        public CustomReportConditionalBlock[] CdtBlocks { get { return this._CdtBlocks; } set { this._CdtBlocks = value; } }
        internal CustomReportConditionalBlock[] _CdtBlocks;
		
        [XmlElement("total")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Fin de donnée")]
        public CustomReportBlock End { get { return this._End; } set { this._End = value; } }
        internal CustomReportBlock _End;
		
        [XmlArray("sorting"), XmlArrayItem("by")]
        [DefaultValue(null)]
        [Category("Données")]
        [DisplayName("Tri de sortie")]
        [Description("Spécifie les clés de tri des données de ce niveau")]
        public CustomReportSortingField[] SortFields { get { return this._SortFields; } set { this._SortFields = value; } }
        internal CustomReportSortingField[] _SortFields;
		
        [XmlElement("enabled")]
        [DefaultValue(true)]
        [Category("Logique de rendu")]
        [DisplayName("Activé")]
        [Description("Activer ou désactiver rapidement le rendu de ce groupe")]
        public bool Enabled { get { return this._Enabled; } set { this._Enabled = value; } }
        internal bool _Enabled = true;
        #endregion
		
		/// <summary>
		/// Parameterless constructor for XmlSerializer. It leaves Entity, Start and End null.
		/// </summary>
		public CustomReportLevelDesc() : this(null, null, null)
		{
			
			
		}
		
        public CustomReportLevelDesc(string entity = null, CustomReportBlock start = null, CustomReportBlock end = null)
		{
			this._Entity = entity;
			this._Start = start;
			this._End = end;
		}
		
		/// <summary>
		/// Returns Entity, which is null when none is set.
		/// </summary>
		public override string ToString()
		{
			return this._Entity;
		}
		
        #region COLLECT STUFF
        /// <summary>
        /// Visits the level itself, then Start, End and each conditional block, skipping null
        /// entries in CdtBlocks.
        /// </summary>
        public virtual void ExecuteCallBackOnElements(CustomReportDesc.OnElementEventHandler callback)
        {
            callback(this);
			
            if (this._Start != null)
            {
                this._Start.ExecuteCallBackOnElements(callback);
            }
            
            if (this._End != null)
            {
                this._End.ExecuteCallBackOnElements(callback);
            }
            
            if (this._CdtBlocks != null)
            {
                foreach (var block in this._CdtBlocks)
                {
					if(block != null)
                    {
						block.ExecuteCallBackOnElements(callback);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the entity field first, then the fields of Start, End and each conditional block.
        /// The caller owns the list, and results accumulate in it.
        /// </summary>
        internal virtual void CollectFields(List<Field> fields)
        {
            fields.Add(this.EntityField);
            if (this._Start != null)
            {
                this._Start.CollectFields(fields);
            }
            if (this._End != null)
            {
                this._End.CollectFields(fields);
            }
			
            if (this._CdtBlocks != null)
            {
                foreach (var block in this._CdtBlocks)
                {
                    block.CollectFields(fields);
                }
            }
        }

        /// <summary>
        /// Adds Start and End, then the inner block of each conditional entry, skipping entries
        /// whose inner block is null.
        /// </summary>
        internal virtual void CollectBlock(List<CustomReportBlock> blocks)
        {
            if (this._Start != null)
            {
                blocks.Add(this._Start);
            }
            if (this._End != null)
            {
                blocks.Add(this._End);
            }
            
            if (this._CdtBlocks != null)
            {
                foreach (var block in this._CdtBlocks)
                {
					if(block._Block != null)
                    {
                        blocks.Add(block._Block);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Nulls Start or End when missing or disabled. CdtBlocks is passed by ref to
        /// ShrinkOnEnabled, which may replace the array. Entity and the cached EntityField are left
        /// untouched.
        /// </summary>
        internal virtual void Cleanup(CustomBuildArgs args)
        {
            if (this._Start == null || !this._Start._Enabled)
            {
                this._Start = null;
            }
            if (this._End == null || !this._End._Enabled)
            {
                this._End = null;
            }
            if (this._CdtBlocks != null)
            {
                CustomReportDesc.ShrinkOnEnabled<CustomReportConditionalBlock>.Shrink(ref this._CdtBlocks);
            }
        }
    }
}
