/*
 * Wraps the pays table as a CMetier business object and, separately, registers the core.System
 * plugin. MetierPays exposes typed accessors over a single TClassTable created in NewClass. Its
 * save hooks recompute the phone-number regexes, audit tax-name changes and push replication
 * instructions for the stores and companies of a renamed country. Static loaders build a
 * MetierPays filtered by number, name or ISO code. The phone helpers resolve an international
 * number to the country whose prefix it begins with and test it against that country's format.
 * Plugin2 registers the message processing handlers and a remote-configuration setting at startup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TemplateObjet;
using DalvaFen;
using RepMetier;
using RepGestionBase;
using LoadResources;
using SystemCaches = TemplateObjet.SystemCaches;

namespace norroZo
{
    public class MetierPays : CMetier
    {

        /// <summary>
        /// The only table of this object. It is set only in NewClass and read by every accessor, so
        /// any accessor used before NewClass runs fails with a null reference.
        /// </summary>
        private TClassTable _Pays;

        public MetierPays()
        {
            TransactionClient = false;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Standard;

            // Shared by both handlers below. Before the save it is filled with [field, old value,
            // new value] triples for each changed tax name; after the save those triples become
            // audit entries. It is cleared at each save so entries from an earlier save are not
            // replayed.
            List<string[]> logs = new List<string[]>();
            EvAvantSauvegarde += (sender, e) =>
            {
                logs.Clear();
                if ((string)_Pays.GetOldValue("nomtaxe1") != GetPaysNomTaxe1())
                    logs.Add(new string[]{"nomtaxe1", (string)_Pays.GetOldValue("nomtaxe1"), GetPaysNomTaxe1()});
                if ((string)_Pays.GetOldValue("nomtaxe2") != GetPaysNomTaxe2())
                    logs.Add(new string[] { "nomtaxe2", (string)_Pays.GetOldValue("nomtaxe2"), GetPaysNomTaxe2() });
                // Regexes are rebuilt before every save, so regextel1 and regextel2 are written in
                // the same save as any format change.
                CalCulRegEx();
            };
            EvApresSauvegardeAvantCommit += (sender, e) =>
            {
                // Replication acts only when the country or province name changed. The tax name
                // audit happens on every save of an existing country that changed a tax name.
                if (_Pays.IsPrimaryKey && _Pays.GetIsModifDonnee("pays", "province"))
                {
                    // Each store linked to the country gets one InsRevEntite instruction, and all
                    // are sent as a single batch. Nothing is sent when the country has no store.
                    List<long> l = e.ContexteMetier.SqlList<long>(string.Format("SELECT no_magasin FROM magasin WHERE no_pays = {0}", _Pays["no_pays"]));
                    if (l.Count > 0)
                    {
                        RepGestionBase.Replication.Instructions jsonReplic = new RepGestionBase.Replication.Instructions();
                        foreach (var no_magasin in l)
                            jsonReplic.Add(new RepGestionBase.Replication.InsRevEntite(new RepGestionBase.Replication.Field("no_magasin", no_magasin)));
                        e.ContexteMetier.SendToReplicateur(jsonReplic);
                    }
                    // Companies pointing to the country are batched the same way, keyed by
                    // no_societe.
                    List<long> l2 = e.ContexteMetier.SqlList<long>(string.Format("SELECT no_societe FROM societe WHERE no_pays = {0}", _Pays["no_pays"]));
                    if (l2.Count > 0)
                    {
                        RepGestionBase.Replication.Instructions jsonReplic = new RepGestionBase.Replication.Instructions();
                        foreach (var no_magasin in l2)
                            jsonReplic.Add(new RepGestionBase.Replication.InsRevEntite(new RepGestionBase.Replication.Field("no_societe", no_magasin)));
                        e.ContexteMetier.SendToReplicateur(jsonReplic);
                    }
                }
                // Each audit label names the field and the country, with ", <province>" appended
                // only when a province is set.
                if (_Pays.IsPrimaryKey)
                    foreach(string[] s in logs)
                        e.ContexteMetier.Logs.NF525.Audit270_ModificationParametre(LoadPack.StringFormat("{0} du pays {1}{2}", s[0], GetPaysPays(), GetPaysProvince() != "" ? ", "+GetPaysProvince() : ""), s[1], s[2]);
            };
        }

        /// <summary>
        /// Turns the fixed and mobile format strings into regex and validity pairs, then stores
        /// them combined with the international prefix. regextel1 comes from the mobile format and
        /// regextel2 from the fixed one.
        /// </summary>
        public void CalCulRegEx()
        {
            string validity;
            string regex = SystemCaches.Pays.Interpretation(GetPaysFormatTel(), out validity);
            // The same out variable is overwritten by the next call, so the fixed-line validity
            // must be copied before it.
            string validity1 = validity;
            string regexFormatMobile = SystemCaches.Pays.Interpretation(GetPaysFormatTelMobile(), out validity);
            string validity2 = validity;
            // An empty or missing mobile format falls back to the fixed-line regex and validity,
            // so both stored regexes are then built from identical inputs.
            if (regexFormatMobile == null || regexFormatMobile == "")
            {
                regexFormatMobile = regex;
                validity2 = validity1;
            }
            _Pays["regextel1"] = SystemCaches.Pays.FormatRegexPhone(regexFormatMobile, validity2, GetPaysPrefixTelephoneInternational());
            _Pays["regextel2"] = SystemCaches.Pays.FormatRegexPhone(regex, validity1, GetPaysPrefixTelephoneInternational());
        }

        /// <summary>
        /// Creates the single pays table and keeps it in _Pays for every accessor.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _Pays = new TClassTable(Parent, new Ref_Pays(), ContexteCMetier);
            return new TClassTable[] { _Pays };
        }

        private class Ref_Pays : TRefTable
        {
            public Ref_Pays()
                : base("pays")
            {
                // At construction, quarantaine is forced to Lecture mode, and codeiso, iso_3166n1
                // and province get SetLecture values "fr-FR", 0 and "".
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(DalvaFen.TypeRW.Lecture, "quarantaine");
                    e.Parent.SetLecture("codeiso", "fr-FR");
                    e.Parent.SetLecture("iso_3166n1", 0);
                    e.Parent.SetLecture("province", "");
                };
            }
        }

        public bool UE { get { return (bool)_Pays["ue"]; } }
        public long GetNoPays() { return (long)_Pays["no_pays"]; }
        public string GetPaysNomTaxe1() { return (string)_Pays["nomtaxe1"]; }
        public string GetPaysNomTaxe2() { return (string)_Pays["nomtaxe2"]; }
        public string GetPaysPays() { return (string)_Pays["pays"]; }
        public string GetPaysFormatTel() { return (string)_Pays["formattel"]; }
        public string GetPaysFormatTelMobile() { return (string)_Pays["formattelmobile"]; }
        public string GetPaysProvince() { return (string)_Pays["province"]; }
        public string GetPaysCodeISO() { return (string)_Pays["codeiso"]; }
        public int GetPaysCodeISO3166n1() { return (int)_Pays["iso_3166n1"]; }
        /// <summary>
        /// The setters store ISO alpha codes lower-case and these getters return them upper-case,
        /// so a stored "fr" reads as "FR". A null stays null.
        /// </summary>
        public string GetPaysCodeISO3166a2() { string v = (string)_Pays["iso_3166a2"]; return v == null ? null : v.ToUpper(); }
        public string GetPaysCodeISO3166a3() { string v = (string)_Pays["iso_3166a3"]; return v == null ? null : v.ToUpper(); }
        public string GetPaysPrefixTelephoneInternational() { return (string)_Pays["phone_prefix"]; }

        /// <summary>
        /// Setters trim their input, so a null argument throws NullReferenceException. SetPaysPays
        /// also lower-cases, which matches the lower-cased lookup in LoadFromName.
        /// </summary>
        public void SetPaysNomTaxe1(string NomTaxe1) { _Pays["nomtaxe1"] = NomTaxe1.Trim(); }
        public void SetPaysNomTaxe2(string NomTaxe1) { _Pays["nomtaxe2"] = NomTaxe1.Trim(); }
        public void SetPaysFormatRel(string formattel) { _Pays["formattel"] = formattel.Trim(); }
        public void SetPaysFormatTelMobile(string formattelmobile) { _Pays["formattelmobile"] = formattelmobile.Trim(); }
        public void SetPaysPays(string Pays) { _Pays["pays"] = Pays.Trim().ToLower(); }
        public void SetPaysProvince(string Province) { _Pays["province"] = Province.Trim(); }
        public void SetPaysCodeISO(string CodeISO) { _Pays["codeiso"] = CodeISO.Trim(); }
        public void SetPaysCodeISO3166n1(int code) { _Pays["iso_3166n1"] = code; }
        public void SetPaysCodeISO3166a2(string code) { _Pays["iso_3166a2"] = code.Trim().ToLower(); }
        public void SetPaysCodeISO3166a3(string code) { _Pays["iso_3166a3"] = code.Trim().ToLower(); }
        public void SetPaysPrefixTelephoneInternational(string prefix) { _Pays["phone_prefix"] = prefix.Trim(); }

        /// <summary>
        /// The returned object is never null. ObtenirPaysCorrespondantAuNumeroTelephone calls
        /// IsCreation on it to reject a number with no matching row.
        /// </summary>
        public static MetierPays LoadFromPays(ContexteMetier Contexte, string No_Pays)
        {
            MetierPays No = new MetierPays();
            No.Load(Contexte, new ChampWhere("pays", string.Format("pays.no_pays = {0}", No_Pays)));
            return No;
        }
        public static MetierPays LoadFromPays(ContexteMetier Contexte, long No_Pays)
        {
            MetierPays No = new MetierPays();
            No.Load(Contexte, new ChampWhere("pays", string.Format("pays.no_pays = {0}", No_Pays)));
            return No;
        }

        /// <summary>
        /// The name is lower-cased before matching because SetPaysPays stores names lower-case.
        /// </summary>
        public static MetierPays LoadFromName(ContexteMetier Contexte, string name)
        {
            MetierPays No = new MetierPays();
            No.Load(Contexte, new ChampWhere("pays", string.Format("pays.pays = '{0}'", TemplateObjet.API.FormatString.SqlEscape(name.ToLower()))));
            return No;
        }
        public static MetierPays GetPaysByISO3166n1(ContexteMetier Contexte, int code)
        {
            MetierPays No = new MetierPays();
            No.Load(Contexte, new ChampWhere("pays", string.Format("pays.iso_3166n1 = {0}", code)));
            return No;
        }
        /// <summary>
        /// Alpha codes are lower-cased before matching because their setters store them lower-case.
        /// </summary>
        public static MetierPays GetPaysByISO3166a2(ContexteMetier Contexte, string code)
        {
            MetierPays No = new MetierPays();
            No.Load(Contexte, new ChampWhere("pays", string.Format("pays.iso_3166a2 = '{0}'", TemplateObjet.API.FormatString.SqlEscape(code.ToLower()))));
            return No;
        }
        public static MetierPays GetPaysByISO3166a3(ContexteMetier Contexte, string code)
        {
            MetierPays No = new MetierPays();
            No.Load(Contexte, new ChampWhere("pays", string.Format("pays.iso_3166a3 = '{0}'", TemplateObjet.API.FormatString.SqlEscape(code.ToLower()))));
            return No;
        }

        #region Gestion international des téléphones

        [ErreurAttribut("1 : Nom du pays non défini\r\n" +
                          "                          2 : Le Nom de la taxe principal ne peut être vide\r\n" +
                          "                          3 : Le code international d'un téléphone commence par un +\r\n" +
                          "                          4 : Le code international d'un mobile commande par un +\r\n" +
                          "                          5 : Le code international du prefix commande par un +")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            List<int> err = new List<int>();
            if (GetPaysPays() == "" || GetPaysPays() == null)
                err.Add(1);
            if (GetPaysNomTaxe1() == "" || GetPaysNomTaxe1() == null)
                err.Add(2);
            if (GetPaysFormatTel() != null && GetPaysFormatTel() != "" && GetPaysFormatTel()[0] != '+')
                err.Add(3);
            if (GetPaysFormatTelMobile() != null && GetPaysFormatTelMobile() != "" && GetPaysFormatTelMobile()[0] != '+')
                err.Add(4);
            if (GetPaysPrefixTelephoneInternational() != null && GetPaysPrefixTelephoneInternational() != "" && GetPaysPrefixTelephoneInternational()[0] != '+')
                err.Add(5);
            return err;
        }

        /// <summary>
        /// Retourne true si l'écriture du numéro est internationale, c'est à dire commence par le signe '+'
        /// </summary>
        public static bool TelephoneAuFormatInternational(string numero)
        {
            if (numero == null) return false;
            return numero.StartsWith("+");
        }

        /// <summary>
        /// Retourne le pays correspondant à un numéro de téléphone
        /// </summary>
        /// <param name="ctx">contexte</param>
        /// <param name="numero">numéro à vérifier</param>
        /// <returns></returns>
        public static MetierPays ObtenirPaysCorrespondantAuNumeroTelephone(ContexteMetier ctx, string numero)
        {
            if (!TelephoneAuFormatInternational(numero)) return null;
            string no_pays = null;
            // Prefixes are read in descending string order, so a longer prefix is tried before a
            // shorter one it begins with. For "+33612..." with both "+3" and "+33" stored, "+33"
            // matches first. Empty prefixes are excluded by the query.
            ctx.SQLReader("SELECT phone_prefix, no_pays FROM pays WHERE phone_prefix <> '' ORDER BY phone_prefix DESC", (t, r) =>
            {
                while (r.DataReader.Read())
                    if (numero.StartsWith(r.DataReader.GetString(0)))
                    {
                        no_pays = Convert.ToString(r.DataReader.GetValue(1));
                        // Stops at the first match; the remaining rows are not examined.
                        return;
                    }
            });

            if (no_pays != null)
            {
                var pays = MetierPays.LoadFromPays(ctx, no_pays);
                // The loaded country is returned only if a matching row actually exists.
                if (pays != null && !pays.IsCreation()) return pays;
            }

            return null;
        }

        /// <summary>
        /// Retourne le numéro de téléphone du pays correspondant formaté au format International
        /// </summary>
        /// <param name="numero">numéro de teléphone</param>
        /// <param name="exceptionSiImpossible">si true, lance une exception si on ne peut pas internationaliser. Si false, retourne le numero sans internationalisation</param>
        /// <returns></returns>
        public string Internationalize(string numero, bool exceptionSiImpossible = false)
        {
            if (numero == null) return null;
            if (TelephoneAuFormatInternational(numero)) return numero;
            // The prefix is prepended verbatim, so "+33" and "0612345678" give "+330612345678". An
            // empty prefix without the flag returns the number unchanged. A null prefix never
            // throws, since only "" is tested, and concatenating null leaves the number as it was.
            string indicatifInternational = GetPaysPrefixTelephoneInternational();
            if (indicatifInternational == "" && exceptionSiImpossible)
                throw new ArgumentException(GetPaysProvince() == "" ? LoadPack.StringFormat("le préfix international du pays {0} n'est pas renseigné", GetPaysPays()) : LoadPack.StringFormat("le préfix international du pays {0} ({1}) n'est pas renseigné", GetPaysPays(), GetPaysProvince()));
            return indicatifInternational + numero;
        }

        /// <summary>
        /// Retourne true si le numéro de téléphone passé en paramètre est un numero de téléphone mobile pour le pays.
        /// Peut vérifier un numero international.
        /// </summary>
        /// <param name="ctx">contexte</param>
        /// <param name="numero">numéro à tester</param>
        /// <returns></returns>
        public bool EstUnPortable(ContexteMetier ctx, string numero)
        {
            if (numero == null || numero == "") return false;
            // A '+' number that does not start with this country's prefix is handed to the country
            // that matches it. A null prefix is treated as an empty one.
            if (TelephoneAuFormatInternational(numero) && !numero.StartsWith(GetPaysPrefixTelephoneInternational() ?? ""))
            {
                // The matched country's prefix is a start of the number, so its own EstUnPortable
                // skips this branch and the recursion goes at most one level deep.
                var paysCorrespondant = ObtenirPaysCorrespondantAuNumeroTelephone(ctx, numero);
                return paysCorrespondant != null && !paysCorrespondant.IsCreation() && paysCorrespondant.EstUnPortable(ctx, numero);
            }
            // Without a fixed-line format the number is never treated as mobile. Otherwise the
            // answer comes from FormatString.IsPhone for this country's number.
            if (GetPaysFormatTel() != null && GetPaysFormatTel() != "" && TemplateObjet.API.FormatString.IsPhone(numero, ctx.UserParams, GetNoPays(), true)) return true;
            return false;
        }

        /// <summary>
        /// Retourne le premier des numéro de portable sinon le premier des numéro passés en paramètre.
        /// </summary>
        /// <param name="ctx">contexte</param>
        /// <param name="numeros">numéro à tester</param>
        /// <returns></returns>
        public string ObtenirNumeroPortableDePreferenceParmi(ContexteMetier ctx, params string[] numeros)
        {
            // Numbers are tried in argument order and the first mobile one wins. If none
            // qualifies, the choice goes to PremiereChaineNonVide over the same array.
            if (numeros == null) return null;
            foreach (string numero in numeros)
            {
                if (numero != "" && numero != null && EstUnPortable(ctx, numero))
                    return numero;
            }
            return TemplateObjet.API.FormatString.PremiereChaineNonVide(numeros);
        }

        #endregion
    }

    /// <summary>
    /// Plugin named core.System with no entries. It acts only through its initialization and its
    /// parameter registration.
    /// </summary>
    public class Plugin2 : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "core.System";
        }

        protected override PlugIns.PluginEntry[] GetEntries()
        {
            return new PlugIns.PluginEntry[0];
        }

        protected override void OnInitialization()
        {
            base.OnInitialization();
            // UMessage is first registered as an XML-serializable subtype of RepQueuedWork. Then
            // one processing handler is registered for each channel: IMSG, MAIL, FTP, FILE and
            // SMS.
            SerializableXml<DalvaFen.RepQueuedWork>.AddInheritance(typeof(IMail.UMessage));
            IMail.UMessage.RegisterProcessingHandler(new IMail.UMessageIMSG(), false);
            IMail.UMessage.RegisterProcessingHandler(new IMail.UMessageMAIL(), false);
            IMail.UMessage.RegisterProcessingHandler(new IMail.UMessageFTP(), false);
            IMail.UMessage.RegisterProcessingHandler(new IMail.UMessageFILE(), false);
            IMail.UMessage.RegisterProcessingHandler(new IMail.UMessageSMS(), false);
        }

        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
            base.SetParamsList(Params);
            // Adds the REMOTE_CONFIGURATION Bool option under OptionsGenerales at system level,
            // with true passed as its value.
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsGenerales", "REMOTE_CONFIGURATION", LoadResources.LoadPack.Translate("Configurer le logiciel automatiquement depuis ZALVAREN Informatique"), TemplateObjet.ParamsControl.ParamType.Bool, true, TemplateObjet.ParamsControl.ParamLocation.Systeme, LoadResources.LoadPack.Translate("Quand cette option est cochée, votre logiciel se configure tout seul grâce aux informations que vous avez communiqué à nos consultants.")));
        }
    }

}
