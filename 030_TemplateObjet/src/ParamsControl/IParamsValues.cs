/*
 * Contract for keyed parameter values, read through untyped, typed or generic getters and written
 * through SetValue. It also carries profile and store identifiers, culture, licence, user name,
 * dates, decimal formatting and a system cache. Sauvegarde receives an IContexteMetier, which in
 * turn exposes an IParamsValues and the primary connection pool.
 */
using IOLicence;
using System;
using System.Drawing;
using System.Globalization;
using TemplateObjet.SystemCaches;

namespace TemplateObjet.ParamsControl
{
    public interface IParamsValues
    {
        string No_Profil { get; set; }
        string No_Magasin { get; set; }
        CultureInfo ProfilCulture { get; }
        IOLicence.IOLicence Licence { get; }
        bool Drafting { get; set; }
        string Username { get; }
        DateTime ValidityDate { get; }
        string XmlFilter { get; }
        object GetValue(string Params_Key);
        Color GetColor(string Params_Key);
        string GetString(string Params_Key);
        System.Drawing.Font GetFont(string Params_Key);
        System.Int32 GetInt32(string Params_Key);
        System.Int64 GetInt64(string Params_Key);
        System.Decimal GetDecimal(string Params_Key);
        bool GetBool(string Params_Key);
        System.DateTime GetDateTime(string Params_Key);
        T Get<T>(string Params_Key);
        void SetValue(string Params_Key, object Params_Value);
        void Sauvegarde(ParamsControl.IContexteMetier IContexteMetier);
        LocalComportement LocalComportement { get; }
        string FormatDecimal(decimal valeur);
        DateTime LimitDate { get; }
        DateTime LimitDateExercice { get; }
        /// <summary>
        /// Nullable, so callers must check HasValue before reading the token.
        /// </summary>
        TokenKind? ProfilToken { get; }
        CacheBase SystemCache { get; }
    }



}
