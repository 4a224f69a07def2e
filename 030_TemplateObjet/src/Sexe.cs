/*
 * Gender values with descriptions; the extra names are aliases that share the values 0, 1 and 2.
 */
using System.ComponentModel;

namespace TemplateObjet
{
    public enum Sexe
    {
        [Description("Inconnu")]
        Inconnu,
        Indefini = Inconnu,

        [Description("Homme")]
        Homme,

        [Description("Femme")]
        Femme,
        Aucun = Inconnu,
        Masculin = Homme,
        Feminin = Femme,
        Femenin = Femme
    }
}
