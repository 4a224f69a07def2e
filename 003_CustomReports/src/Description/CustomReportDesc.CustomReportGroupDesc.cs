/*
 * Describes one rendering group of a custom report as an XML-serializable object that is also
 * edited in a property grid. It holds the group's queries, conditions, conditional styles, cell
 * groupings and preparation queries. It also holds its head and foot blocks, with variants for the
 * first and last occurrence, and the conditional blocks placed around them. The tree walkers
 * (ExecuteCallBackOnElements, CollectFields, CollectBlock) go from the group into its blocks, so
 * callers can visit elements, gather fields or flatten blocks. Cleanup is the build-time step: it
 * drops disabled blocks in place, cleans the rest, then resolves static super-variables in query
 * text and in the enabling option.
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
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomReportGroupDesc>))]
    [Editor(typeof(NullifiableValueUITypeEditor<CustomReportGroupDesc>), typeof(System.Drawing.Design.UITypeEditor))]
    public class CustomReportGroupDesc : IEnableable, IContainsQueries
    {
		#region PROPS
		
        [XmlAttribute("id")]
        [DefaultValue("")]
        [Category("Logique de rendu")]
        [DisplayName("Identifiant")]
        public string Id { get { return this._Id; } set { this._Id = value; if (this._Id == null) { this._Id = ""; } } }
        private string _Id = "";
		
		public override string ToString()
		{
			return this._Id;
		}
		
        /// <summary>
        /// Stays null when no query was supplied. The constructor puts a single query ahead of an
        /// array. Cleanup rewrites each query's entity field, join and where text in place.
        /// </summary>
        [XmlElement("queries")]
        [DefaultValue(null)]
        [DisplayName("Requêtes")]
        [Description("Requêtes nécessaires à la réalisation du bloc. Ces requêtes vont conditionner les briques utilisables dans ce bloc.")]
        public CustomReportQuery[] Queries { get { return this._Queries; } set { this._Queries = value; } }
        internal CustomReportQuery[] _Queries;

        /// <summary>
        /// Cleanup trims this value and wraps a bare name in {{ }} before resolving it, so both
        /// "opt" and "{{opt}}" are accepted here.
        /// </summary>
        [XmlElement("for-enable-use-bool-option")]
        [DefaultValue(null)]
        [Category("Général")]
        [DisplayName("Activation sur option booléenne")]
        [Description("Inscrire ici l'option booléenne (paramètre de l'édition) à utiliser activer ce bloc")]
        public string ForEnableUseBoolOption 
		{ 
			get 
			{ 
				return this._ForEnableUseBoolOption; 
			} 
			set 
			{ 
				this._ForEnableUseBoolOption = value; 
			} 
		}
		internal string _ForEnableUseBoolOption;
        
        /// <summary>
        /// These conditions feed CollectFields with their operand fields. FetchCondition searches
        /// this array.
        /// </summary>
        [XmlElement("conditions")]
        [DefaultValue(null)]
        [Category("Données")]
        [DisplayName("Conditions à calculer")]
        [Description("Répertoire de conditions")]
        public CRCondition[] Conditions { get { return this._Conditions; } set { this._Conditions = value; } }
        internal CRCondition[] _Conditions;
		
        [XmlElement("cdt-styles")]
        [DefaultValue(null)]
        [Category("Style")]
        [DisplayName("Styles conditionnels")]
        [Description("Répertoire des styles conditionnels")]
        public CRConditionalStyle[] StyleConditions { get { return this._StyleConditions; } set { this._StyleConditions = value; } }
        internal CRConditionalStyle[] _StyleConditions;
		
        [XmlElement("head-block")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Entête de bloc")]
        [Description("Bloc d'entête")]
        public CustomReportBlock Head { get { return this._Head; } set { this._Head = value; } }
        internal CustomReportBlock _Head;
		
        /// <summary>
        /// GetHeadBlock prefers this block over Head when the caller asks for the first occurrence
        /// and the block is enabled.
        /// </summary>
        [XmlElement("head-first-block")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Entête de bloc (première occurence)")]
        [Description("Bloc d'entête")]
        public CustomReportBlock FirstHead { get { return this._FirstHead; } set { this._FirstHead = value; } }
        internal CustomReportBlock _FirstHead;
		
        [XmlElement("foot-block")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Pied de bloc")]
        [Description("Bloc de finition")]
        public CustomReportBlock Foot { get { return this._Foot; } set { this._Foot = value; } }
        internal CustomReportBlock _Foot;
		
        /// <summary>
        /// GetFootBlock prefers this block over Foot when the caller asks for the last occurrence
        /// and the block is enabled.
        /// </summary>
        [XmlElement("foot-last-block")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Pied de bloc (dernière occurence)")]
        [Description("Bloc d'entête")]
        public CustomReportBlock LastFoot { get { return this._LastFoot; } set { this._LastFoot = value; } }
        internal CustomReportBlock _LastFoot;

        [XmlElement("for-show-use-condition")]
        [DefaultValue(null)]
        [Category("Données")]
        [DisplayName("Condition d'affichage")]
        [Description("Inscrire ici l'identifiant de la condition à utiliser pour l'affichage de ce bloc")]
        public string ForShowUseCondition { get { return this._ForShowUseCondition; } set { this._ForShowUseCondition = value; } }
        internal string _ForShowUseCondition;

        /// <summary>
        /// Cleanup keeps only entries that are enabled and whose inner block exists and is enabled;
        /// the same filter applies to CdtBlocksAfter.
        /// </summary>
        [XmlArray("cdt-block-before"), XmlArrayItem("line")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Blocs conditionnels après l'entête")]
        public CustomReportConditionalBlock[] CdtBlocksBefore { get { return this._CdtBlocksBefore; } set { this._CdtBlocksBefore = value; } }
        internal CustomReportConditionalBlock[] _CdtBlocksBefore;

        [XmlArray("cdt-block-after"), XmlArrayItem("line")]
        [DefaultValue(null)]
        [Category("Logique de rendu")]
        [DisplayName("Blocs conditionnels avant le pied")]
        public CustomReportConditionalBlock[] CdtBlocksAfter { get { return this._CdtBlocksAfter; } set { this._CdtBlocksAfter = value; } }
        internal CustomReportConditionalBlock[] _CdtBlocksAfter;
		
		[XmlArray("cells-groups"), XmlArrayItem("group")]
        [DefaultValue(null)]
        [Category("Style")]
        [DisplayName("Regroupement de cellules")]
        [Description("Répertoire des regroupements de cellules pour placement automatique, ou création automatisées de colonnes de détail")]
        public CustomReportCellGrouping[] CellsGroups { get { return this._CellsGroups; } set { this._CellsGroups = value; } }
        internal CustomReportCellGrouping[] _CellsGroups;

        [XmlElement("enabled")]
        [DefaultValue(true)]
        [Category("Logique de rendu")]
        [DisplayName("Activé")]
        [Description("Activer ou désactiver rapidement le rendu de ce groupe")]
        public bool Enabled { get { return this._Enabled; } set { this._Enabled = value; } }
        /// <summary>
        /// Initialised to true, so a group whose XML has no enabled element stays active.
        /// DefaultValue(true) also makes XmlSerializer omit the element when the value is true.
        /// </summary>
        internal bool _Enabled = true;

        [XmlElement("valign-on-group")]
        [DefaultValue(-1)]
        [Category("Logique de rendu")]
        [DisplayName("Alignement vertical sur groupe")]
        [Description("Aligne la position verticale de ce groupe de rendu à celle de démarrage du groupe de rendu de l'index renseigné actif (affiché ou non).Indiquez -1 pour aligner verticalement ce groupe à la suite du précédent, -2 pour aligner verticalement ce groupe à la fin du plus gros groupe.")]
        public int VAlignOnGroupIndex { get { return this._VAlignOnGroupIndex; } set { this._VAlignOnGroupIndex = value; } }
        internal int _VAlignOnGroupIndex = -1;

        [XmlArray("RequetePreparations"), XmlArrayItem("RequetePreparation")]
        [DefaultValue(null)]
        [Category("Général")]
        [DisplayName("Requête de préparation de l'édition")]
        [Description("Requête de préparation de l'édition")]
        public CustomViewPreparations[] ViewPreparations { get { return this._ViewPreparations; } set { this._ViewPreparations = value; } }
        internal CustomViewPreparations[] _ViewPreparations;

        #endregion
		
		/// <summary>
		/// Delegates with every argument null. This leaves Queries and all blocks null and Id
		/// empty. XmlSerializer needs this parameterless constructor.
		/// </summary>
		public CustomReportGroupDesc() : this(null, null, null, null, null, null, null)
		{
			
			
		}
		
        public CustomReportGroupDesc(string id = null, CustomReportQuery[] queries = null, CustomReportQuery query = null, CustomReportBlock firstHead = null, CustomReportBlock head = null, CustomReportBlock lastFoot = null, CustomReportBlock foot = null)
		{
			this.Id = id;
			
			// Queries combine as follows: only an array keeps that array instance; only a single
			// query gives a one-element array; both put the single query first, e.g. query A with
			// queries [B, C] gives [A, B, C]; neither leaves Queries null.
			if(query == null && queries != null)
            {
                this._Queries = queries;
            }
			if(query != null && queries == null)
            {
                this._Queries = new CustomReportQuery[]{query};
            }
			if(query != null && queries != null)
            {
                List<CustomReportQuery> Qs = new List<CustomReportQuery>();
				Qs.Add(query);
				Qs.AddRange(queries);
				this._Queries = Qs.ToArray();
            }
			
			this._Head = head;
			this._FirstHead = firstHead;
			this._Foot = foot;
			this._LastFoot = lastFoot;
		}
        #region COLLECT STUFF

        /// <summary>
        /// Visits the group itself first, then Head, FirstHead, Foot, LastFoot, then the before and
        /// after conditional blocks. Each block carries the walk into its own elements. The method
        /// is virtual, so subclasses can append their own children after this walk.
        /// </summary>
        public virtual void ExecuteCallBackOnElements(CustomReportDesc.OnElementEventHandler callback)
        {
            callback(this);
			
            if (this.Head != null)
            {
                this._Head.ExecuteCallBackOnElements(callback);
            }
            if (this._FirstHead != null)
            {
                this._FirstHead.ExecuteCallBackOnElements(callback);
            }
            
            if (this._Foot != null)
            {
                this._Foot.ExecuteCallBackOnElements(callback);
            }
            if (this._LastFoot != null)
            {
                this._LastFoot.ExecuteCallBackOnElements(callback);
            }
            
            if (this._CdtBlocksBefore != null)
            {
                foreach (var block in this._CdtBlocksBefore)
                {
                    block.ExecuteCallBackOnElements(callback);
                }
            }
            if (this._CdtBlocksAfter != null)
            {
                foreach (var block in this._CdtBlocksAfter)
                {
                    block.ExecuteCallBackOnElements(callback);
                }
            }
        }

        /// <summary>
        /// Appends the condition operand fields and every block's fields into the caller's list.
        /// When full is false, an operand is taken only if its level is -1. For example, a
        /// condition with Level1 = -1 and Level2 = 2 contributes only Field1 unless full is true.
        /// Block fields are collected whatever full is.
        /// </summary>
        internal virtual void CollectFields(List<Field> fields, bool full)
        {
            if (this._Conditions != null)
            {
                foreach (var field in this._Conditions)
                {
                	if(field._Field1 != null && (field._Level1 == -1 || full))
                    {
                        fields.Add(field._Field1);
                    }
                	if(field._Field2 != null && (field._Level2 == -1 || full))
                    {
                        fields.Add(field._Field2);
                    }
                }
            }
            if (this.Head != null)
            {
                this._Head.CollectFields(fields);
            }
            if (this._FirstHead != null)
            {
                this._FirstHead.CollectFields(fields);
            }
            if (this._Foot != null)
            {
                this._Foot.CollectFields(fields);
            }
            if (this._LastFoot != null)
            {
                this._LastFoot.CollectFields(fields);
            }
            
            if (this._CdtBlocksBefore != null)
            {
                foreach (var block in this._CdtBlocksBefore)
                {
                    block.CollectFields(fields);
                }
            }
            if (this._CdtBlocksAfter != null)
            {
                foreach (var block in this._CdtBlocksAfter)
                {
                    block.CollectFields(fields);
                }
            }
        }

        /// <summary>
        /// Returns a fresh list. It calls the virtual overload, so fields added by a subclass
        /// override are included.
        /// </summary>
        internal List<Field> CollectFields(bool full)
        {
            List<Field> fields = new List<Field>();
            this.CollectFields(fields, full);
            return fields;
        }

        /// <summary>
        /// Flattens the blocks into the caller's list in the order Head, FirstHead, LastFoot, Foot,
        /// which differs from the visiting order, then adds the inner block of each conditional
        /// entry. After Cleanup every block added here is non-null and enabled, because Cleanup has
        /// already removed the others.
        /// </summary>
        internal virtual void CollectBlock(List<CustomReportBlock> blocks)
        {
            if (this._Head != null)
            {
                blocks.Add(this._Head);
            }
            if (this._FirstHead != null)
            {
                blocks.Add(this._FirstHead);
            }
            if (this._LastFoot != null)
            {
                blocks.Add(this._LastFoot);
            }
            if (this._Foot != null)
            {
                blocks.Add(this._Foot);
            }
            
            if (this._CdtBlocksBefore != null)
            {
                foreach (var block in this._CdtBlocksBefore)
                {
                    blocks.Add(block._Block);
                }
            }
            if (this._CdtBlocksAfter != null)
            {
                foreach (var block in this._CdtBlocksAfter)
                {
                    blocks.Add(block._Block);
                }
            }
        }

        internal List<CustomReportBlock> CollectBlock()
        {
            List<CustomReportBlock> blocks = new List<CustomReportBlock>();
            this.CollectBlock(blocks);
            return blocks;
        }
        #endregion

        /// <summary>
        /// Returns FirstHead when wantFirst is set and FirstHead is enabled, otherwise Head if
        /// enabled, otherwise null. For example, wantFirst true with a disabled FirstHead and an
        /// enabled Head yields Head.
        /// </summary>
        internal CustomReportBlock GetHeadBlock(bool wantFirst)
        {
            if (wantFirst && this._FirstHead != null && this._FirstHead._Enabled)
            {
                return this._FirstHead;
            }
            if (this._Head != null && this._Head._Enabled)
            {
                return this._Head;
            }
            return null;
        }
        
        /// <summary>
        /// Mirrors GetHeadBlock for feet: LastFoot when wantLast is set and it is enabled, else an
        /// enabled Foot, else null.
        /// </summary>
        internal CustomReportBlock GetFootBlock(bool wantLast)
        {
            if (wantLast && this._LastFoot != null && this._LastFoot._Enabled)
            {
                return this._LastFoot;
            }
            if (this._Foot != null && this._Foot._Enabled)
            {
                return this._Foot;
            }
            return null;
        }
		
		/// <summary>
		/// Delegates the lookup to CRCondition.FetchCondition over this group's own conditions,
		/// passing the array even when it is null.
		/// </summary>
		internal CRCondition FetchCondition(string idCondition)
		{
			return CRCondition.FetchCondition(this._Conditions, idCondition);
		}

        /// <summary>
        /// Mutates the description in place. Missing or disabled head and foot blocks become null,
        /// and rejected conditional entries are dropped, so they cannot be recovered from this
        /// instance afterwards.
        /// </summary>
        internal virtual void Cleanup(CustomBuildArgs args)
        {
            if (this._FirstHead == null || !this._FirstHead._Enabled)
            {
                this._FirstHead = null;
            }
			
            if (this._LastFoot == null || !this._LastFoot._Enabled)
            {
                this._LastFoot = null;
            }
            
            if (this._Head == null || !this._Head._Enabled)
            {
                this._Head = null;
            }
            
            if (this._Foot == null || !this._Foot._Enabled)
            {
                this._Foot = null;
            }
			
            // Rebuilds the array only when an entry was filtered out. For example, three entries
            // with one disabled become a new two-element array, while a fully kept array stays the
            // same instance.
            if (this._CdtBlocksBefore != null)
            {
                List<CustomReportConditionalBlock> blocks = new List<CustomReportConditionalBlock>();
                foreach (var block in this._CdtBlocksBefore)
                {
                    if (block.Enabled && block._Block != null && block._Block._Enabled)
                    {
                        blocks.Add(block);
                    }
                }

                if (blocks.Count != this._CdtBlocksBefore.Length)
                {
                    this._CdtBlocksBefore = blocks.ToArray();
                }
            }
            if (this._CdtBlocksAfter != null)
            {
                List<CustomReportConditionalBlock> blocks = new List<CustomReportConditionalBlock>();
                foreach (var block in this._CdtBlocksAfter)
                {
                    if (block.Enabled && block._Block != null && block._Block._Enabled)
                    {
                        blocks.Add(block);
                    }
                }

                if (blocks.Count != this._CdtBlocksAfter.Length)
                {
                    this._CdtBlocksAfter = blocks.ToArray();
                }
            }
			
            // Runs after the pruning above, so CollectBlock returns only surviving blocks, each of
            // which gets its own Cleanup. CollectBlock is virtual, so blocks added by a subclass
            // are cleaned as well.
            foreach (var block in this.CollectBlock())
            {
                block.Cleanup(args);
            }
			
			// Resolved text replaces the original, here for preparation query text and below for
			// each query's entity field, join and where clause.
			if(this._ViewPreparations != null)
			{
				foreach(var q in this._ViewPreparations)
				{
					q._ViewQuery = args.Report.ResolveStaticSuperVars(args, q._ViewQuery, false);
				}
			}
			
            if (this._Queries != null)
            {
                foreach (var q in this._Queries)
                {
					q._EntityField = args.Report.ResolveStaticSuperVars(args, q._EntityField, false);
					q._Join = args.Report.ResolveStaticSuperVars(args, q._Join, false);
					q._Where = args.Report.ResolveStaticSuperVars(args, q._Where, false);
                }
            }
			
			// Null becomes empty so that Trim below cannot fail. A value that is empty after
			// trimming leaves the field as it was, without resolution.
			if(this._ForEnableUseBoolOption == null)
			{
				this._ForEnableUseBoolOption = "";
			}
			
			string ForEnableUseBoolOption = this._ForEnableUseBoolOption.Trim();
            
			if(ForEnableUseBoolOption != "")
			{
				// Wraps a bare option name as a placeholder before resolution, e.g. " showTotals "
				// becomes "{{showTotals}}". Text that already contains {{ is passed on trimmed but
				// not wrapped.
				if(!ForEnableUseBoolOption.Contains("{{"))
                {
                    ForEnableUseBoolOption = "{{"+ForEnableUseBoolOption+"}}";
                }
				this._ForEnableUseBoolOption = args.Report.ResolveStaticSuperVars(args, ForEnableUseBoolOption, false);
			}
        }
    }
}
