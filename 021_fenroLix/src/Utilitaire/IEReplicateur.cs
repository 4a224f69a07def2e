namespace fenroLix.Utilitaire
{
    using System;
    using TemplateObjet;
    using RepGestionBase;
    using DalvaFen;
    using System.IO;
    using System.Reflection;
    using fenroLix.Common;
    public class IEReplicateur : IExtracteur
    {
        private InfoTables _InfoTables = null;
        public Common.OptionImp OptionImp { get; private set; }
        public IEReplicateur(ContexteMetier ContexteMetier, string No_Param_Referencier)
        {
            if (No_Param_Referencier != null && No_Param_Referencier.StartsWith("res://"))
            {
                string Path = No_Param_Referencier.Substring(6);
                using (Stream Stream = Assembly.GetCallingAssembly().GetManifestResourceStream(Path))
                    OptionImp = SerializableXml<Common.OptionImp>.LoadFromXML(Stream);
                this.NomImportation = "Mode Urgence";
            }
            else if (No_Param_Referencier != "" && No_Param_Referencier != null)
            {
                string NoParamSql = No_Param_Referencier.Replace("'", "''");
                string Xml = (string)ContexteMetier.SQLReader(string.Format("SELECT donneexml FROM param_referencier WHERE no_param_referencier = '{0}'", NoParamSql));
                this.OptionImp = SerializableXml<Common.OptionImp>.LoadFromXML(Xml);
                NomImportation = (string)ContexteMetier.SQLReader(string.Format("SELECT libelle FROM param_referencier WHERE no_param_referencier = '{0}'", NoParamSql));
            }
            this._InfoTables = ContexteMetier.Pool.BaseSchema;
            this._TmpPath = ContexteMetier.TmpExePath;
        }
        public override bool Graphique { get { return false; } }
        public override DalvaFen.InfoTables InfoTables { get { return this._InfoTables; } }
        public void SetOption(Common.OptionImp OptionImp)
        {
            this.OptionImp = OptionImp;
        }
        private string _TmpPath = "";
        public override string TmpPath { get { return _TmpPath; } }
    }
}
