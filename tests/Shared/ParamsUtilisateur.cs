global using TestsCommuns;
using System;
using IOLicence;
using TemplateObjet.ParamsControl;

namespace TestsCommuns
{
    /// <summary>
    /// The logged-in user's settings as a test sets them: the list separator, default theme and font.
    /// </summary>
    class ParamsUtilisateur : IParamsValues
    {
        public string Separateur = ";";
        /// <summary>Values a test gives to named settings; the others keep their defaults.</summary>
        public System.Collections.Generic.Dictionary<string, object> Valeurs = new System.Collections.Generic.Dictionary<string, object>();
        object Valeur(string Params_Key) { return Valeurs.TryGetValue(Params_Key, out object v) ? v : null; }
        public string No_Profil { get; set; }
        public string No_Magasin { get; set; }
        public System.Globalization.CultureInfo ProfilCulture { get { return null; } }
        public IOLicence.IOLicence Licence { get { return null; } }
        public bool Drafting { get; set; }
        public string Username { get { return "test"; } }
        public DateTime ValidityDate { get { return DateTime.MaxValue; } }
        public string XmlFilter { get { return ""; } }
        public object GetValue(string Params_Key) { return Valeur(Params_Key); }
        public System.Drawing.Color GetColor(string Params_Key) { return System.Drawing.Color.Empty; }
        public string GetString(string Params_Key) { return Params_Key == "SepOptionsListes" ? Separateur : (string)Valeur(Params_Key) ?? ""; }
        public System.Drawing.Font GetFont(string Params_Key) { return System.Drawing.SystemFonts.DefaultFont; }
        public int GetInt32(string Params_Key) { return Convert.ToInt32(Valeur(Params_Key) ?? 0); }
        public long GetInt64(string Params_Key) { return 0; }
        public decimal GetDecimal(string Params_Key) { return Convert.ToDecimal(Valeur(Params_Key) ?? 0m); }
        public bool GetBool(string Params_Key) { return Convert.ToBoolean(Valeur(Params_Key) ?? false); }
        public DateTime GetDateTime(string Params_Key) { return DateTime.MinValue; }
        public T Get<T>(string Params_Key) { return default(T); }
        public void SetValue(string Params_Key, object Params_Value) { }
        public void Sauvegarde(IContexteMetier IContexteMetier) { }
        public LocalComportement LocalComportement { get { return new LocalComportement(this); } }
        public string FormatDecimal(decimal valeur) { return valeur.ToString(); }
        public DateTime LimitDate { get; set; } = DateTime.MinValue;
        public DateTime LimitDateExercice { get { return DateTime.MinValue; } }
        public TokenKind? ProfilToken { get { return null; } }
        public TemplateObjet.SystemCaches.CacheBase SystemCache { get { return null; } }
    }
}
