// Namespaces named by using directives of the parts whose types are not used there.
namespace Browse.Requetage { }
namespace Browse.VirtualBrowse { }
