using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Xml; using System.Xml.Serialization;

namespace norroZo.Utilitaire { public abstract class CronTacheWithArgs<TypeConf> : CronTache where TypeConf : TemplateObjet.SerializableXml<TypeConf>, new() { protected TypeConf _Configuration; public override string Config { get { return ((TemplateObjet.SerializableXml<TypeConf>)_Configuration).ToXml(); } set { if (value?.Length > 0) _Configuration = TemplateObjet.SerializableXml<TypeConf>.LoadFromXML(value); else _Configuration = new TypeConf(); }
		}}
}
