/*
 * XML-serialisable settings for a browse: a root wrapper, one ParameBrowseSequence holding SQL
 * additions and PostgreSQL planner limits, and one ParameBrowseColonne per added column.
 */
namespace DalvaFen
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Drawing;
    using TemplateObjet.Interfaces;
    using TemplateObjet;
    using LoadResources;
    using TemplateObjet.Interfaces.XmlIO;

    public class ParameBrowseSequenceXml : SerializableXml<ParameBrowseSequenceXml>, IRemoteFileDesc
    {
        /// <summary>
        /// It returns a new empty list on each call, so this file reports no dependencies.
        /// </summary>
        public List<string> CollectDependencyUID() { return new List<string>(); }

        public ParameBrowseSequence ParameBrowseSequence = new ParameBrowseSequence();
    }

    public class ParameBrowseSequence
    {
        /// <summary>
        /// XmlIgnore keeps Revision out of the XML, so after loading it is 0 whatever was saved.
        /// </summary>
        [XmlIgnore]
        public int Revision = 0;
        public string UID = "";
        public string GuidBrowse = "";
        public string GuildBrowse = "";
        public List<ParameBrowseColonne> AddBrowseColonne = new List<ParameBrowseColonne>();
        public string AddSqlAddTable = "";
        /// <summary>
        /// XmlSerializer leaves out a field whose value equals its DefaultValue, so false and -1
        /// are not written. Loading still gives the same values through the field initialisers.
        /// </summary>
        [DefaultValue(false)]
        public bool ForceActiveGroupeBy = false;
        [DefaultValue(-1)]
        public int Geqo_threshold = -1;
        [DefaultValue(-1)]
        public int Join_collapse_limit = -1;
        [DefaultValue(-1)]
        public int From_collapse_limit = -1;
    }

    public class ParameBrowseColonne
    {
        public string ChampSQL = "";
        public bool AutoTotal = false;

        public bool ColorFix = false;
        public bool ReturnLigneCol = false;

        public string ProcedureFormatagePTransformProcStyle = "";
        public ColumnCasing FormatChamp = ColumnCasing.Style;

        public string ColForeColor = "";
        public PContentAlignment ColAlign = PContentAlignment.MiddleLeft;
        public bool AutoTrie = true;
        public string TitreSuperieur = "";
        public string InfoToolTip = "";

        public bool VideSiDouble;

        public string Text = "";
        public int Width = 30;
        public PContentAlignment TextAlign = PContentAlignment.MiddleLeft;
        public string ForeColor = "";
        public int Lieur = 0;
        /// <summary>
        /// The margin starts as an empty Rectangle, with all four values 0.
        /// </summary>
        public Rectangle MargeColumn = new Rectangle();


    }
}
