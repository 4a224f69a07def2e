using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using IOLicence;
using RepGestionBase;
using RepMetier;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.SystemCaches;

namespace norroZo.Parametre
{
    /// <summary>
    /// Réglages d'un utilisateur (IParamsValues) : chaque réglage déclaré par les plug-ins (ParamsSet)
    /// prend sa valeur enregistrée dans la table parametre, sinon sa valeur par défaut. Les lignes
    /// de la base (ni magasin ni profil), puis celles du magasin, puis celles du profil sont lues
    /// dans cet ordre : la valeur du profil l'emporte sur celle du magasin. SetValue change une
    /// valeur ; Sauvegarde écrit les valeurs changées à leur niveau (SaveMethod du réglage).
    /// </summary>
    public class MetierParametre : CMetier, IParamsValues
    {
        /// <summary>
        /// Niveau des réglages à lire (ParamLocation.AllParam : tous).
        /// </summary>
        public class ParamLocationParam
        {
            public readonly ParamLocation Location;

            public ParamLocationParam(ParamLocation Location)
            {
                this.Location = Location;
            }
        }

        public ParamsSet Set { get; private set; }
        public string No_Profil { get; set; } = "";
        public string No_Magasin { get; set; } = "";
        public IOLicence.IOLicence Licence { get; private set; }
        public bool Drafting { get; set; }
        public string Username { get; private set; } = "";
        public string XmlFilter { get; private set; } = "";
        public TokenKind? ProfilToken { get; private set; }
        public DateTime ValidityDate { get; private set; } = DateTime.Now;
        /// <summary>
        /// Date avant laquelle les données sont closes (aucune tant qu'une clôture ne l'a pas posée :
        /// un mois au-dessus du minimum, que les contrôles des ventes reculent d'un mois).
        /// </summary>
        public DateTime LimitDate { get; set; } = DateTime.MinValue.AddMonths(1);
        /// <summary>
        /// Date d'exercice de la société du magasin (societe.date_exercice).
        /// </summary>
        public DateTime LimitDateExercice { get; private set; } = DateTime.MinValue;
        /// <summary>
        /// Après une clôture de période : les données avant Date sont closes.
        /// </summary>
        public void SetDateLimite(ContexteMetier ContexteMetier, DateTime Date)
        {
            if (Date > LimitDate) LimitDate = Date;
        }
        /// <summary>
        /// Date d'exercice de la société du magasin du service (DateTime.MinValue sans société).
        /// </summary>
        public static DateTime DateExercice(ContexteReplicateur ContexteReplicateur)
        {
            return ContexteReplicateur.SqlQueryScalar<DateTime?>("SELECT s.date_exercice FROM magasin AS m JOIN societe AS s ON s.no_societe = m.no_societe WHERE m.no_magasin = {0}", Convert.ToInt64(ContexteReplicateur.RepNoMagasin)) ?? DateTime.MinValue;
        }
        public CultureInfo ProfilCulture { get { return CultureInfo.CurrentUICulture; } }
        public CacheBase SystemCache { get { return Set.SystemCache; } }
        public LocalComportement LocalComportement { get { return new LocalComportement(this); } }

        readonly Dictionary<string, object> _Valeurs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> _Modifies = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        TClassTables _Parametres;

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Parametres = new TClassTables(new TRefTable("parametre"), ContexteCMetier);
            return new TClassTable[] { _Parametres };
        }

        /// <summary>
        /// Réglages du Set pour le magasin et le profil : valeurs par défaut (Defauts), puis, avec un
        /// contexte, les valeurs enregistrées du niveau de Location (AllParam : base, magasin puis
        /// profil). Sans contexte (avant la connexion), seules les valeurs par défaut sont connues.
        /// </summary>
        public static MetierParametre CreateFromMagasinProfil(bool Defauts, ContexteMetier ContexteMetier, ParamsSet Set, ParamLocationParam Location, string NoMagasin, string NoProfil)
        {
            MetierParametre p = new MetierParametre { Set = Set, No_Magasin = NoMagasin ?? "", No_Profil = NoProfil ?? "" };
            if (ContexteMetier != null)
                p.Licence = ContexteMetier.IOLicence;
            if (Defauts)
                foreach (DictionaryEntry d in ParamsValuesInterne.CreateFromSet(Set, p.Licence, NoProfil).Options)
                    p._Valeurs[(string)d.Key] = d.Value;
            if (ContexteMetier != null)
                p._Lire(ContexteMetier, Location.Location);
            return p;
        }

        /// <summary>
        /// Réglages de l'utilisateur connecté : valeurs par défaut, puis celles de la base, du magasin
        /// et du profil.
        /// </summary>
        public static MetierParametre LoadFromAllMagasinProfil(ContexteMetier ContexteMetier, IOLicence.IOLicence Licence, ParamsSet Set, string NoMagasin, string NoProfil)
        {
            MetierParametre p = CreateFromMagasinProfil(true, ContexteMetier, Set, new ParamLocationParam(ParamLocation.AllParam), NoMagasin, NoProfil);
            p.Licence = Licence;
            return p;
        }

        static bool _Renseigne(string No)
        {
            return No != null && No.Trim() != "";
        }

        void _Lire(ContexteMetier ContexteMetier, ParamLocation Location)
        {
            List<string> niveaux = new List<string>();
            if (Location == ParamLocation.AllParam || Location == ParamLocation.CurrentBase)
                niveaux.Add("(parametre.no_magasin IS NULL AND parametre.no_profil IS NULL)");
            if ((Location == ParamLocation.AllParam || Location == ParamLocation.CurrentSite) && _Renseigne(No_Magasin))
                niveaux.Add(string.Format("(parametre.no_magasin = {0} AND parametre.no_profil IS NULL)", Convert.ToInt64(No_Magasin)));
            if ((Location == ParamLocation.AllParam || Location == ParamLocation.CurrentProfil) && _Renseigne(No_Profil))
                niveaux.Add(string.Format("parametre.no_profil = {0}", Convert.ToInt64(No_Profil)));
            if (niveaux.Count > 0)
            {
                Load(ContexteMetier, new ChampWhere("parametre", string.Join(" OR ", niveaux)));
                // Base, puis magasin, puis profil : le dernier lu l'emporte
                foreach (TClassTable ligne in _Parametres.OrderBy(l => l["no_profil"] != null ? 2 : l["no_magasin"] != null ? 1 : 0))
                {
                    Param param = Set[(string)ligne["nom"]];
                    if (param != null)
                        _Valeurs[param.Name] = _DeTexte(ContexteMetier, param, (string)ligne["valeur"]);
                }
            }
            if (_Renseigne(No_Profil))
                ContexteMetier.SqlForEach("SELECT utilisateur, datafilters, type_prog FROM profil WHERE no_profil = {0}", r =>
                {
                    Username = r.GetString(0);
                    XmlFilter = r.GetString(1);
                    ProfilToken = (TokenKind)Convert.ToInt32(r.GetValue(2));
                }, Convert.ToInt64(No_Profil));
            if (_Renseigne(No_Magasin))
                LimitDateExercice = ContexteMetier.SqlQueryScalar<DateTime?>("SELECT s.date_exercice FROM magasin AS m JOIN societe AS s ON s.no_societe = m.no_societe WHERE m.no_magasin = {0}", Convert.ToInt64(No_Magasin)) ?? DateTime.MinValue;
            ValidityDate = DateTime.Now;
        }

        /// <summary>
        /// Valeur enregistrée (texte invariant) dans le type de la valeur par défaut du réglage ; un
        /// texte illisible laisse la valeur par défaut.
        /// </summary>
        static object _DeTexte(ContexteMetier ContexteMetier, Param Param, string Texte)
        {
            if (Param.DefaultValue == null || Param.DefaultValue is string)
                return Texte;
            try
            {
                return TypeDescriptor.GetConverter(Param.DefaultValue.GetType()).ConvertFromInvariantString(Texte);
            }
            catch (Exception ex)
            {
                ContexteMetier.Logs.Warning(ex, "Valeur «{0}» illisible pour le paramètre «{1}»", Texte, Param.Name);
                return Param.DefaultValue;
            }
        }

        static string _EnTexte(object Valeur)
        {
            if (Valeur == null || Valeur is string)
                return (string)Valeur ?? "";
            return TypeDescriptor.GetConverter(Valeur.GetType()).ConvertToInvariantString(Valeur);
        }

        #region Lecture des valeurs
        public object GetValue(string Params_Key)
        {
            if (!_Valeurs.TryGetValue(Params_Key, out object v))
                throw new ArgumentException(LoadResources.LoadPack.StringFormat("Le paramètre «{0}» recherché n'existe pas !", Params_Key));
            return v;
        }
        public Color GetColor(string Params_Key)
        {
            object v = GetValue(Params_Key);
            return v is Color c ? c : (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromInvariantString(Convert.ToString(v, CultureInfo.InvariantCulture));
        }
        public string GetString(string Params_Key)
        {
            return Convert.ToString(GetValue(Params_Key), CultureInfo.InvariantCulture) ?? "";
        }
        public Font GetFont(string Params_Key)
        {
            object v = GetValue(Params_Key);
            return v as Font ?? (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(Convert.ToString(v, CultureInfo.InvariantCulture));
        }
        public int GetInt32(string Params_Key)
        {
            return Convert.ToInt32(GetValue(Params_Key), CultureInfo.InvariantCulture);
        }
        public long GetInt64(string Params_Key)
        {
            return Convert.ToInt64(GetValue(Params_Key), CultureInfo.InvariantCulture);
        }
        public decimal GetDecimal(string Params_Key)
        {
            return Convert.ToDecimal(GetValue(Params_Key), CultureInfo.InvariantCulture);
        }
        public bool GetBool(string Params_Key)
        {
            return Convert.ToBoolean(GetValue(Params_Key), CultureInfo.InvariantCulture);
        }
        public DateTime GetDateTime(string Params_Key)
        {
            return Convert.ToDateTime(GetValue(Params_Key), CultureInfo.InvariantCulture);
        }
        public T Get<T>(string Params_Key)
        {
            object v = GetValue(Params_Key);
            if (v is T t)
                return t;
            if (typeof(T).IsEnum)
                return (T)(v is string s ? Enum.Parse(typeof(T), s) : Enum.ToObject(typeof(T), v));
            return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
        }
        public string FormatDecimal(decimal valeur)
        {
            return LocalComportement.FormatDecimal(valeur);
        }
        #endregion

        #region Écriture des valeurs
        /// <summary>
        /// Change la valeur en mémoire ; Sauvegarde l'écrit.
        /// </summary>
        public void SetValue(string Params_Key, object Params_Value)
        {
            Param param = Set[Params_Key];
            if (param == null)
                throw new ArgumentException(LoadResources.LoadPack.StringFormat("Le paramètre «{0}» recherché n'existe pas !", Params_Key));
            _Valeurs[param.Name] = Params_Value;
            _Modifies.Add(param.Name);
            ValidityDate = DateTime.Now;
        }

        public void Sauvegarde(IContexteMetier IContexteMetier)
        {
            Sauvegarde((ContexteMetier)IContexteMetier, false);
        }

        /// <summary>
        /// Écrit les valeurs changées au niveau de leur réglage : profil (CurrentProfil), magasin
        /// (CurrentSite) ou base (CurrentBase). Les réglages d'un poste ou du service ne sont pas
        /// gardés dans la base.
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            foreach (string nom in _Modifies)
            {
                Param param = Set[nom];
                long? magasin = null, profil = null;
                if (param.SaveMethod == ParamLocation.CurrentProfil && _Renseigne(No_Profil))
                    profil = Convert.ToInt64(No_Profil);
                else if (param.SaveMethod == ParamLocation.CurrentSite && _Renseigne(No_Magasin))
                    magasin = Convert.ToInt64(No_Magasin);
                else if (param.SaveMethod != ParamLocation.CurrentBase)
                    continue;
                TClassTable ligne = _Parametres.FirstOrDefault(l => (string)l["nom"] == param.Name && _No(l["no_magasin"]) == magasin && _No(l["no_profil"]) == profil);
                if (ligne == null)
                {
                    ligne = _Parametres.AddNewClassTable();
                    ligne["nom"] = param.Name;
                    ligne["no_magasin"] = magasin;
                    ligne["no_profil"] = profil;
                }
                ligne["valeur"] = _EnTexte(_Valeurs[param.Name]);
            }
            base.Sauvegarde(ContexteMetier, Reload);
            _Modifies.Clear();
        }

        static long? _No(object Valeur)
        {
            return Valeur == null ? (long?)null : Convert.ToInt64(Valeur);
        }
        #endregion
    }
}
