/*
 * An attribute that stores one CSTRights value and exposes it boxed through Tag for
 * IAttributeEnum. Return reads the TagDroit on a ListAction value through AttributeEnum and casts
 * the result back to CSTRights.
 */
using System;
using IOLicence;
using TemplateObjet;

namespace Ventes.Statistiques
{
    public class TagDroit : Attribute, IAttributeEnum
    {
        private CSTRights _Tag;

        public TagDroit(CSTRights Tag)
        {
            this._Tag = Tag;
        }
        public TagDroit() { }

        public object Tag
        {
            get
            {
                return _Tag;
            }
        }

        public static CSTRights Return(ListAction ListAction)
        {
            return (CSTRights)AttributeEnum<TagDroit>.Return(ListAction);
        }
    }
}
