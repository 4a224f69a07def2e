using System;

namespace TemplateObjet
{
    /// <summary>
    /// Lit l'attribut T (IAttributeEnum) posé sur une valeur d'énumération.
    /// </summary>
    public static class AttributeEnum<T> where T : Attribute, IAttributeEnum
    {
        public static T ReturnClass(Enum value)
        {
            return (T)EnumDescription.ReturnAttribute(typeof(T), value);
        }

        /// <summary>
        /// Le Tag de l'attribut, null si la valeur ne le porte pas.
        /// </summary>
        public static object Return(Enum value)
        {
            T attr = ReturnClass(value);
            return attr == null ? null : attr.Tag;
        }
    }
}
