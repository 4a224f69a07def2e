/*
 * Name display orders: surname first, or first name first.
 */
using System.ComponentModel;

namespace TemplateObjet
{
    public enum TypeMembre
    {
        [Description("Nom et prénom")]
        NomPremom,
        [Description("Prénom et nom")]
        PrenomNom
    }
}
