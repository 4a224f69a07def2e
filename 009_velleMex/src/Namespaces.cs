// Namespaces named by using directives of this part whose types are not used here.
namespace RepClient.Editions.Designers { }
namespace TemplateObjet.ProfilsUser { }
namespace TemplateObjet.Datas { }
namespace RepGestionBase.NF525 { }
namespace RepGestionBase.SQLCore { }
namespace norroZo.Outils { }
namespace norroZo.Smtp { }
namespace norroZo.Win { }
namespace norroZo.Class { }
namespace velleMex.Helpers { }
