using System;
using TemplateObjet;

namespace fenroLix.Common
{
    public class TagTypeRefMapping : Attribute , IAttributeEnum
    {
        /// <summary>
        /// Holds the mapping type from the first constructor. It is null after the default one.
        /// </summary>
        public object Tag { get; private set; }


        /// <summary>
        /// Constructeur classique
        /// </summary>
        /// <param name="TypeRefMapping"></param>
        public TagTypeRefMapping(ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping TypeRefMapping)
        {
            Tag = TypeRefMapping;
        }

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public TagTypeRefMapping()
        {

        }

        /// <summary>
        /// Retourne le Tag d'une valeur d'un enum
        /// </summary>
        /// <param name="ChampDImportation"></param>
        /// <returns></returns>
        public static ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping Return(ChampDImportation ChampDImportation)
        {
            // Reads the TagTypeRefMapping attribute on the enum value. The cast throws if the tag
            // is missing or of another type.
            return (ralrifen_GestionStock.Metier.Import.MetierRefMapping.TypeRefMapping)AttributeEnum<TagTypeRefMapping>.Return(ChampDImportation);
        }
    }
}
