// Namespaces that the files import (using) and take no type from: declared here, empty, so that
// those using directives resolve.
namespace AccesMultiBase { }
namespace AvForm.SchemaView { }
namespace Common { }
namespace CommonTools { }
namespace Communication { }
namespace CommunicationMSSQL_et_MySQL { }
namespace ConvertUnits { }
namespace DalvaFen.Ressources { }
namespace GestionStock { }
namespace IOLicence.Protection { }
namespace LienSGBDM.UIs.WithDBGrid { }
namespace LienSGBDModels { }
namespace Listes.DeriveTable { }
namespace Mouvements { }
namespace Mouvements.ReceptionSurCommande { }
namespace Mouvements.Utilitaires { }
namespace RepClient.DataCompares { }
namespace RepGestionBase.Common { }
namespace RepGestionBase.Replication.Script { }
namespace CorbaObjects { }
