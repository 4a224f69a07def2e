/*
 * Supplies fixed user settings for the report tests: the defaults that the VReport plug-in
 * declares, a French profile culture, and no licence, token or cache. Lookups are
 * case-insensitive. Unknown keys give null, which the typed getters turn into 0, false, an empty
 * string, black or the system default font. SetValue writes into the same dictionary, so a test
 * can override a setting before it builds a report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using DalvaFen;
using IOLicence;
using TemplateObjet.ParamsControl;

namespace VReport.Tests
{
	/// <summary>
	/// Les réglages de l'utilisateur : les valeurs par défaut que le plug-in VReport déclare.
	/// </summary>
	public class ParamsEditions : IParamsValues
	{
		readonly Dictionary<string, object> _Defauts = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		public ParamsEditions()
		{
			ParamsSet set = new ParamsSet();
			new ParametresPlugin().SetParamsList(set);
			foreach (Param p in set)
				_Defauts[p.Name] = p.DefaultValue;
			// Set after the plug-in defaults, so it always overrides any declared default for this
			// key.
			_Defauts["ParamTailleDecimal"] = 2;
		}
		public string No_Profil { get; set; }
		public string No_Magasin { get; set; }
		public CultureInfo ProfilCulture { get { return CultureInfo.GetCultureInfo("fr-FR"); } }
		public IOLicence.IOLicence Licence { get { return null; } }
		public bool Drafting { get; set; }
		public string Username { get { return "test"; } }
		public DateTime ValidityDate { get { return DateTime.MaxValue; } }
		public string XmlFilter { get { return ""; } }
		public object GetValue(string Params_Key) { object v; return _Defauts.TryGetValue(Params_Key, out v) ? v : null; }
		/// <summary>
		/// Any value that is not a Color, including null, gives black.
		/// </summary>
		public Color GetColor(string Params_Key) { return GetValue(Params_Key) as Color? ?? Color.Black; }
		public string GetString(string Params_Key) { return Convert.ToString(GetValue(Params_Key)); }
		public Font GetFont(string Params_Key) { return GetValue(Params_Key) as Font ?? SystemFonts.DefaultFont; }
		public int GetInt32(string Params_Key) { return Convert.ToInt32(GetValue(Params_Key)); }
		public long GetInt64(string Params_Key) { return Convert.ToInt64(GetValue(Params_Key)); }
		public decimal GetDecimal(string Params_Key) { return Convert.ToDecimal(GetValue(Params_Key)); }
		public bool GetBool(string Params_Key) { return Convert.ToBoolean(GetValue(Params_Key)); }
		/// <summary>
		/// Always returns MinValue, whatever the key holds.
		/// </summary>
		public DateTime GetDateTime(string Params_Key) { return DateTime.MinValue; }
		/// <summary>
		/// A direct cast: a wrong type throws, and a missing key throws for value types.
		/// </summary>
		public T Get<T>(string Params_Key) { return (T)GetValue(Params_Key); }
		public void SetValue(string Params_Key, object Params_Value) { _Defauts[Params_Key] = Params_Value; }
		/// <summary>
		/// Nothing is persisted; changes live only in this instance.
		/// </summary>
		public void Sauvegarde(IContexteMetier IContexteMetier) { }
		public LocalComportement LocalComportement { get { return new LocalComportement(this); } }
		/// <summary>
		/// Uses fr-FR with two decimals, so 342.75 gives "342,75".
		/// </summary>
		public string FormatDecimal(decimal valeur) { return valeur.ToString("n2", ProfilCulture); }
		public DateTime LimitDate { get { return DateTime.MinValue; } }
		public DateTime LimitDateExercice { get { return DateTime.MinValue; } }
		public TokenKind? ProfilToken { get { return null; } }
		public TemplateObjet.SystemCaches.CacheBase SystemCache { get { return null; } }
	}
}
