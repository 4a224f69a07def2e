using System;
using System.Linq;
using System.Text;
using TemplateObjet;

namespace fenroLix.Common
{
    public class TagEdi : Attribute , IAttributeEnum
    {
        private string _Tag = "";

        /// <summary>
        /// Constructeur classique
        /// </summary>
        /// <param name="Tag"></param>
        public TagEdi(string Tag)
        {
            _Tag = Tag;
        }

        /// <summary>
        /// Constructeur classique
        /// </summary>
        /// <param name="Tag"></param>
        public TagEdi(params TypeEDIImport[] Tag)
        {
            StringBuilder s = new StringBuilder();

            foreach (TypeEDIImport edi in Tag )
            {
                if (s.Length>0)
                {
                    s.Append(",");
                }
                s.Append(edi.ToString());
            }


            _Tag = s.ToString();
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TagEdi()
        {
        }

        public object Tag
        {
            get { return _Tag; }
        }


        /// <summary>
        /// Retourne le Tag d'une valeur d'un enum
        /// </summary>
        /// <param name="Imp"></param>
        /// <returns></returns>
        public static string Return(TImp Imp)
        {
            // The cast returns null for a null tag, and throws if the tag is not a string.
            return (string)AttributeEnum<TagEdi>.Return(Imp);
        }

    }
}
