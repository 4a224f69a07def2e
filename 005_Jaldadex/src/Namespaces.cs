// Namespace named by a using directive of this part whose types are not used here.
namespace VegaControl.VPlugin { }
