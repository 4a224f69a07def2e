// The sub-namespaces that the parts name in their usings resolve against VegaControl.
using VegaControl.Block;
using VegaControl.ColorPicker;
using VegaControl.Combos;
using VegaControl.Design;
using VegaControl.Filtres;
using VegaControl.Fonctions;
using VegaControl.Outils;
using VegaControl.ParametreColonneVega;
using VegaControl.Templates;
using Font = VegaControl.Outils.Font;

namespace VegaControl.Tests
{
}
