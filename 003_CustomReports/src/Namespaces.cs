// Namespaces that the files import (using) and take no type from: declared here, empty, so that
// those using directives resolve.
namespace CustomReports.Description.ListBlock { }
namespace ManagedReports.Ambiance { }
namespace ManagedReports.DataHelper { }
namespace ManagedReports.Expressions { }
namespace ManagedReports.Tools { }
namespace ManagedReports.DataConnectors.Expression { }
namespace ManagedReports.DataConnectors.Providers { }
namespace ManagedReports.DataConnectors.Var { }
namespace VReport.Constantes.Regions { }
namespace VegaControl.Infos { }
namespace VegaControl.Droits.Metier { }
namespace MemberwiseEqualityW2 { }
namespace DocumentObjet { }
