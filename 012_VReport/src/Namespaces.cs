// Namespaces that the files import (using) and take no type from: declared here, empty, so that
// those using directives resolve.
namespace piu.Systeme { }
namespace RepGestion.Document.Reports { }
namespace RepGestionBase.DataEngines { }
namespace RepGestionBase.ModuleConfig.rv4 { }
namespace RepGestionBase.PluginStuff { }
namespace TemplateObjet.Automation { }
namespace TemplateObjet.Comparing { }
namespace DalvaFen.Forms { }
namespace VReport.Exceptions { }
namespace VReport.Globals { }
namespace VReport.Configuration.CmpntOps { }
namespace VReport.Configuration.Filtres { }
namespace VReport.Configuration.Forms_Builder { }
namespace VReport.Configuration.RelativeQueries { }
namespace VReport.Graphs.ConfigurationGraph { }
namespace VReport.Graphs.EchantillonGraphique { }
namespace VReport.Graphs.ElementsGraphique { }
namespace VReport.Graphs.LegendeGraphique { }
namespace VReport.ReportComponent.RenderComponent { }
namespace VReport.ReportComponent.UIForms { }
