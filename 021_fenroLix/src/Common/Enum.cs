/*
 * Defines attributes placed on enum members, each exposing its payload through IAttributeEnum.Tag,
 * plus static helpers that read the attribute back from an enum value through AttributeEnum and
 * cast the result. TagTParam.Defaut uses these helpers to pick a starting value for an import
 * option from its parameter type. For button options it also consults TagBouton and
 * OptionImp.DefDefautArrondi. TagChamp instead carries a table and column that ALaBonneTaille
 * forwards to ContexteMetier.
 */
using RepGestionBase;
using System;
using TemplateObjet;

namespace fenroLix.Common
{
    public class TagBouton : Attribute, IAttributeEnum
    {
        private TBouton _Tag;

        public TagBouton(TBouton Tag)
        {
            _Tag = Tag;
        }
        public TagBouton()
        { }

        #region IAttributeEnum Membres

        public object Tag
        {
            get { return _Tag; }
        }

        #endregion

        /// <summary>
        /// The cast assumes the option's attribute payload is a TBouton; AttributeEnum does the
        /// lookup itself.
        /// </summary>
        public static TBouton Return(OptionImportion OptionImportion)
        {
            return (TBouton)AttributeEnum<TagBouton>.Return(OptionImportion);
        }
    }

    public class TagChamp : Attribute, IAttributeEnum
    {
        public string Table { get; private set; }
        public string Champ { get; private set; }

        public TagChamp(string table, string champ)
        {
            Table = table;
            Champ = champ;
        }

        public TagChamp()
        {

        }

        #region IAttributeEnum Membres

        /// <summary>
        /// No payload travels through Tag here; ALaBonneTaille reads Table and Champ by fetching
        /// the whole attribute through ReturnClass.
        /// </summary>
        public object Tag
        {
            get { return ""; }
        }

        #endregion

        /// <summary>
        /// When the field value carries a TagChamp, the text is passed with that table and column
        /// to ContexteMetier.ALaBonneTaille and that result is returned; a value without the
        /// attribute gets the text back unchanged.
        /// </summary>
        public static string ALaBonneTaille(ContexteMetier ContexteMetier, ChampDImportation ChampDImportation, string champ)
        {
            var tagChamp = AttributeEnum<TagChamp>.ReturnClass(ChampDImportation);

            if (tagChamp != null)
            {
                return ContexteMetier.ALaBonneTaille(champ, tagChamp.Table, tagChamp.Champ);
            }

            return champ;
        }
    }

    public class TagTImp : Attribute, IAttributeEnum
    {
        private TImp _Tag;

        public TagTImp(TImp Tag)
        {
            _Tag = Tag;
        }
        public TagTImp()
        { }

        #region IAttributeEnum Membres

        public object Tag
        {
            get { return _Tag; }
        }

        #endregion

        /// <summary>
        /// There is one overload per enum type, so both import fields and import options can be
        /// tested against an import kind, as InfoImportation.ReturnChamps and ReturnParams do.
        /// </summary>
        public static TImp Return(ChampDImportation ChampDImportation)
        {
            return (TImp)AttributeEnum<TagTImp>.Return(ChampDImportation);
        }

        public static TImp Return(OptionImportion OptionImportion)
        {
            return (TImp)AttributeEnum<TagTImp>.Return(OptionImportion);
        }
    }

    public class TagTParam : Attribute, IAttributeEnum
    {
        private TypeParam _Tag;

        public TagTParam(TypeParam Tag)
        {
            _Tag = Tag;
        }
        public TagTParam()
        { }

        #region IAttributeEnum Membres

        public object Tag
        {
            get { return _Tag; }
        }

        #endregion

        public static TypeParam Return(OptionImportion OptionImportion)
        {
            return (TypeParam)AttributeEnum<TagTParam>.Return(OptionImportion);
        }

        /// <summary>
        /// For Bouton, only the Arrondi button gets a built value, a new Arrondi from
        /// OptionImp.DefDefautArrondi; other buttons and unmatched types get an empty string.
        /// </summary>
        public static object Defaut(OptionImportion OptionImportion)
        {
            switch(Return(OptionImportion))
            {
                case TypeParam.Entier: return 0;
                case TypeParam.String: return "";
                case TypeParam.Boolean: return TBool.False;
                case TypeParam.Separateur: return TSeparateur.Aucun;
                case TypeParam.Encoding: return TEncoding.Default;
                case TypeParam.Date: return TDate.Standard;
                case TypeParam.NormeEDI: return NormeEDI.Aucune;
                case TypeParam.ChequeCad: return TType_Bon.Cheque;
                case TypeParam.Bouton:
                    switch (TagBouton.Return(OptionImportion))
                    {
                        case TBouton.Arrondi:
                            return OptionImp.DefDefautArrondi();
                    }
                    return "";
                case TypeParam.Bon: return TBonMvt.LD;
                default: return "";
            }
        }
    }
}
