// Namespaces that the files import (using) and take no type from: declared here, empty, so that
// those using directives resolve.
namespace DalvaFen.API { }
namespace DalvaFen.Imprimante { }
namespace DalvaFen.ImportTVA { }
namespace DalvaFen.Monnaies { }
namespace ImpressionDirect.Formatage { }
namespace ImpressionDirect.IntfImpression { }
namespace ImpressionDirect.Resources { }
namespace LSDocument { }
namespace Modele.ArticleBase { }
namespace Modele.Client.ClientBase { }
namespace MouchardCommun { }
namespace piu_EditionsSpec { }
namespace piu_GestionStock.MNomenclature { }
namespace Port.PortPC { }
namespace PortLib { }
namespace RepGestionBase.Client { }
namespace RepGestionBase.LocalComportement { }
namespace RepGestionBase.OptionIDirect { }
namespace RepGestionBase.PaysBase { }
namespace RepGestionBase.StatutBase { }
namespace RepGestionBase.Stock { }
namespace RepGestionBase.TaxeBase.Description_TVA { }
namespace RepGestionBase.Type { }
namespace RepGestionBase.Vente { }
