// Namespaces that Statistiques/ListAction.cs imports (using) and takes no type from: declared here, empty, so that
// those using directives resolve.
namespace DalvaFen.Controles { }
namespace DalvaFen.Dump { }
namespace DalvaFen.Firebird { }
namespace Ionic.Zlib { }
namespace NetworkLayer.DTO { }
namespace RepGestion.Common.Ctrl.Messages { }
namespace RepGestion.Common.Export { }
namespace RepGestion.FormDesigner { }
namespace RepMetier.Models { }
namespace RepMetier.Struct { }
namespace REpSystemnf525.Ctrl.Export { }
namespace REpSystemnf525.Ctrl.Import { }
namespace REpSystemnf525.Ctrl.Parametre { }
namespace REpSystemnf525.Ctrl.SynchroCaissier { }
namespace REpSystemnf525.Struct.Import { }
namespace RepSystemNF525.Ctrl.NF525 { }
namespace RepSystemNF525.Iface { }
namespace RepWeb.Synchronisation.Client { }
namespace Templates.Tags.Base { }
namespace Templates.Tags.Docs { }
namespace Vendeur { }
namespace Ventes.MigrationDonnees { }
