using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TemplateObjet
{
    /// <summary>
    /// Cette classe manipule les attributs: Description, DisplayName et Category associés
    /// aux énumérables.
    /// </summary>
    /// <example>
    /// public enum TestEnum
    /// {
    ///   [Description("Valeur 1"), Category("Valeur numérique de Test")]
    ///   Value1=1,
    ///   [Description("Valeur 2"), Category("Valeur numérique de Test")]
    ///   Value2=2,
    /// }
    /// </example>
    public static class EnumDescription
    {
        /// <summary>
        /// Retourne la valeur de l'attribut Description.
        /// Retourne la valeur de l'énumérable quand le champ description n'est pas défini.
        /// </summary>
        /// <param name="value">Valeur de l'énumérable</param>
        /// <returns>Valeur de l'attribut description</returns>
        public static string ReturnDescription(this object value)
        {
            return ReturnDescription(LoadResources.LoadPack.CurrentCulture, value);
        }

        /// <summary>
        /// Retourne l'objet de l'attribut défini
        /// </summary>
        /// <param name="AttributeType">Type de l'attribut</param>
        /// <param name="value">Valeur de l'énumérable</param>
        /// <returns>Instance de l'attribut indiqué</returns>
        public static object ReturnAttribute(System.Type AttributeType, object value)
        {
            object[] res = ReturnAttributes(AttributeType, value);
            if (res != null && res.Length > 0)
                return res[0];
            else
                return null;
        }
        /// <summary>
        /// Retourne l'objet de l'attribut défini
        /// </summary>
        /// <param name="AttributeType">Type de l'attribut</param>
        /// <param name="value">Valeur de l'énumérable</param>
        /// <returns>Instance de l'attribut indiqué</returns>
        public static object[] ReturnAttributes(System.Type AttributeType, object value)
        {
            // Returns null when the value is not a defined enum member, since GetName then returns
            // null and the lookup throws.
            try
            {
                System.Type type = value.GetType();
                string name = Enum.GetName(type, value);
                object[] attrs = type.GetField(name).GetCustomAttributes(AttributeType, false);
                return attrs;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Retourne la valeur de l'attribut Description.
        /// Retourne la valeur de l'énumérable quand le champ description n'est pas défini.
        /// </summary>
        /// <param name="Culture">langue d'affichage</param>
        /// <param name="value">Valeur de l'énumérable</param>
        /// <returns>Valeur de l'attribut description</returns>
        public static string ReturnDescription(System.Globalization.CultureInfo Culture, object value)
        {
            // The Culture argument is not used; translation follows LoadPack's own culture.
            try
            {
                System.Type type = value.GetType();
                string name = Enum.GetName(type, value);
                object[] attrs = type.GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), false);
                // Undefined values or values without a Description fall back to ToString, such as
                // a plain number for a combined flag value.
                if (attrs.Length > 0)
                    return LoadResources.LoadPack.Translate(((DescriptionAttribute)attrs[0]).Description);
                return value.ToString();
            }
            catch
            {
                return value.ToString();
            }
        }
        /// <summary>
        /// Retourne la valeur de l'attribut Description.
        /// Retourne la valeur de l'énumérable quand le champ description n'est pas défini.
        /// </summary>
        /// <param name="value">Valeur de l'énumérable</param>
        /// <returns>Valeur de l'attribut description</returns>
        public static string ReturnDescription(System.Type type, object value)
        {
            try
            {
                // The given type must be the value's enum type, otherwise the catch returns
                // value.ToString().
                string name = Enum.GetName(type, value);
                object[] attrs = type.GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attrs.Length > 0)
                    return LoadResources.LoadPack.Translate(((DescriptionAttribute)attrs[0]).Description);
                return value.ToString();
            }
            catch
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Retourne la valeur de l'attribut Description.
        /// Retourne la valeur vide quand le champ description n'est pas défini.
        /// </summary>
        /// <param name="Culture">langue d'affichage</param>
        /// <param name="value">Valeur de l'énumérable</param>
        /// <returns>Valeur de l'attribut description</returns>
        public static string ReturnDescriptionIfExists(System.Globalization.CultureInfo Culture, object value)
        {
            try
            {
                System.Type type = value.GetType();
                string name = Enum.GetName(type, value);
                object[] attrs = type.GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), false);
                if ((attrs != null) && (attrs.Length > 0))
                    return LoadResources.LoadPack.Translate(((DescriptionAttribute)attrs[0]).Description);
                // Returns an empty string instead of the enum name, so callers can tell a missing
                // description apart.
                return "";
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// Retourne la valeur de l'attribut category.
        /// Retourne la valeur vide quand le champ category n'est pas défini.
        /// </summary>
        /// <param name="value">Valeur de l'énumérable</param>
        /// <returns>Valeur de l'attribut category</returns>
        public static string ReturnCategory(object value)
        {
            return ReturnCategory(LoadResources.LoadPack.CurrentCulture, value);
        }

        /// <summary>
        /// Retourne la valeur de l'attribut category.
        /// Retourne la valeur vide quand le champ category n'est pas défini.
        /// </summary>
        /// <param name="Culture">langue d'affichage</param>
        /// <param name="value">Valeur de l'énumérable</param>
        /// <returns>Valeur de l'attribut category</returns>
        public static string ReturnCategory(System.Globalization.CultureInfo Culture, object value)
        {
            try
            {
                System.Type type = value.GetType();
                string name = Enum.GetName(type, value);
                object[] attrs = type.GetField(name).GetCustomAttributes(typeof(CategoryAttribute), false);
                if (attrs.Length > 0)
                    return LoadResources.LoadPack.Translate(((CategoryAttribute)attrs[0]).Category);
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Retourne le nom d'une ressource d'image. Cet attribut est associé en interface MENU à l'image du bouton correspondant.
        /// Retourne la valeur vide quand l'attribut Icon n'est pas défini.
        /// </summary>
        /// <param name="value">Valeur de l'énumérable</param>
        /// <returns>Nom de la ressource d'image</returns>
        public static string ReturnIcon(object value)
        {
            try
            {
                System.Type type = value.GetType();
                string name = Enum.GetName(type, value);
                object[] attrs = type.GetField(name).GetCustomAttributes(typeof(IconAttribute), false);
                if (attrs != null && attrs.Length > 0)
                    return ((IconAttribute)attrs[0]).IconName;
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Retourne un tableau des valeurs Description d'un énumérable
        /// </summary>
        /// <param name="type">Type de l'énumérable</param>
        /// <returns>Valeurs des attributs Description</returns>
        public static string[] ReturnDescriptions(Type type)
        {
            return ReturnDescriptions(LoadResources.LoadPack.CurrentCulture, type);
        }
        /// <summary>
        /// Retourne un tableau des valeurs Description d'un énumérable
        /// </summary>
        /// <param name="Culture">langue d'affichage</param>
        /// <param name="type">Type de l'énumérable</param>
        /// <returns>Valeurs des attributs Description</returns>
        public static string[] ReturnDescriptions(System.Globalization.CultureInfo Culture, Type type)
        {
            Array array = Enum.GetValues(type);
            List<String> lst = new List<string>();
            foreach (object o in array)
            {
                lst.Add(ReturnDescription(Culture, o));
            }
            // Sorted alphabetically, so index positions do not match enum value order.
            lst.Sort();
            return lst.ToArray();
        }
    }

    /// <summary>
    /// Attribut personnalisé. Permet d'associer un nom de ressource d'image à des éléments tels que les boutons de Menu
    /// </summary>
    public class IconAttribute : Attribute
    {
        /// <summary>
        /// Nom de la ressource
        /// </summary>
        public string IconName = "";
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="IconName">Nom de la ressource</param>
        public IconAttribute(string IconName)
        {
            this.IconName = IconName;
        }
    }
    /// <summary>
    /// Attribut DisplayName compatible avec .NET 2. Cette classe hérite de la classe standard DisplayNameAttribute compatible .NET 3. Ne pas oublier la condition de compilation dans les innovations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDisplayNameAttribute : DisplayNameAttribute
    {
        public EnumDisplayNameAttribute(string data) : base(data) { }
    }
}
