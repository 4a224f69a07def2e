/*
 * Attribute that tags import types with EDI text, either a given string or the names of several
 * TypeEDIImport values joined by commas. Return reads it back for a TImp through AttributeEnum.
 */
using System;
using TemplateObjet;

namespace mellaNia.Common
{
    public class TagEdi : Attribute, IAttributeEnum
    {
        public TagEdi(string Tag)
        {
            _Tag = Tag;
        }
        /// <summary>
        /// Names are joined in the order given: values X and Y give "X,Y", and no values give an
        /// empty string.
        /// </summary>
        public TagEdi(params TypeEDIImport[] Tag)
        {
            System.Text.StringBuilder pLine = new System.Text.StringBuilder();
            foreach (TypeEDIImport type in Tag)
            {
                if(pLine.Length>0)pLine.Append(",");
                pLine.Append(type.ToString());
            }
            _Tag = pLine.ToString();
        }
        public TagEdi()
        {
        }

        private string _Tag = "";
        public Object Tag
        {
            get { return _Tag; }
        }

        public static string Return(TImp Imp)
        {
            return (string)AttributeEnum<TagEdi>.Return(Imp);
        }
    }

}
