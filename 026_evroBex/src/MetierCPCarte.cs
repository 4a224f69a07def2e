/*
 * Wraps one prepaid card row of the cp_carte table for reading, editing, checking and loading.
 * Every getter and setter goes through the _CPCarte table object by column name. When that table
 * is built, it gets the card type (cp_param, read-only) and a barcode row (cpcode) as sub-tables,
 * and the card starts at 0 with today's issue date. The card type's options, reached through
 * MetierCPParam, drive the value bonus and cap, the validity date and the barcode mask. On a card
 * whose cp_param sub-table is still in creation, setting the value is skipped and validity stays
 * null until SetMetierCPParam links a card type. The nested WebConnectCartePrePayeeClient class
 * queries cards for web clients through AutoSql.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static evroBex.MetierDebit;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL; using RepGestionSQL.AutoSql;
using RepMetier;
using torbeZo;
using TemplateObjet.API;
using WebServiceCore.SQL;


namespace evroBex
{   
    public class MetierCPCarte : RepMetier.CMetier
    {

        /// <summary>
        /// Root table of the card. It is set by NewClass or CreateCPCarte and read by every
        /// accessor, so none of them can run before one of those has.
        /// </summary>
        internal TClassTable _CPCarte;
        /// <summary>
        /// Cached card type, filled by the property getter on first use, or directly by
        /// SetMetierCPParam and the property setter.
        /// </summary>
        private MetierCPParam _MetierCPParam;
        public MetierCPParam MetierCPParam
        {
            get
            {
                // The card type is built once from the linked cp_param sub-table. While that
                // sub-table is still in creation the field stays null and null is returned, so the
                // next call tries again.
                if ( _MetierCPParam == null)
                {
                    TClassTable table = _CPCarte.GetTable("cp_param");
                    if (!table.IsCreation)
                    {
                        _MetierCPParam = new MetierCPParam(table);
                    }
                }    
                return _MetierCPParam; 
            }
         set { _MetierCPParam = value; }
        }

        #region CONSTRUCTEUR

        public MetierCPCarte() { }
 
        #endregion CONSTRUCTEUR

        #region FONCTION

        public void SauveMontantOFF()
        {
            // Switches the valeur column of the card table to TypeRW.Read through its behaviour
            // settings.
            _CPCarte.Comportement.Force(TypeRW.Read, "valeur");

        }

        #endregion FONCTION

        #region GET SOUS CLASSE MEMBRE

        /// <summary>
        /// Retourne le No_CP_Carte
        /// </summary>
        /// <returns></returns>
        public long? GetCPCarteNoCPCarte()
        {
            return (long?)_CPCarte["no_cp_carte"];
        }
        
        /// <summary>
        /// Retourne la date de validité
        /// </summary>
        /// <returns></returns>
        public DateTime? GetCPCarteDateValidite()
        {
            return (DateTime?)_CPCarte["date_validite"];  
        }

        /// <summary>
        /// Retourne la date d'emission
        /// </summary>
        /// <returns></returns>
        public DateTime GetCPCarteDateEmit()
        {
            return (DateTime)_CPCarte["date_emit"];
        }

        public DateTime GetCPCarteDateDepart()
        {
            return (DateTime)_CPCarte["date_depart"];
        }
        
      
        /// <summary>
        /// Retourne le No_Membre d'une carte
        /// </summary>
        /// <returns></returns>
        public long? GetCPCarteNoMembre()
        {
            return (long?)_CPCarte["no_membre"]; 
        }
       
        /// <summary>
        /// Retourne le No_CP_Param d'une carte
        /// </summary>
        /// <returns></returns>
        public long? GetCPCarteNoCPParam()
        {
            return (long?)_CPCarte["no_cp_param"]; 
        }
        
        /// <summary>
        /// Retourne true si la carte est vendue
        /// </summary>
        /// <returns></returns>
        public bool GetCPCarteVendue()
        {
            return (bool)_CPCarte["vendue"];
        }
        
        /// <summary>
        /// Retourne true si la carte est verrouillé
        /// </summary>
        /// <returns></returns>
        public bool GetCPCarteVerrou()
        {
            return (bool)_CPCarte["verrou"];
        }
        
        /// <summary>
        /// Retourne le montant d'une carte
        /// </summary>
        /// <returns></returns>
        public decimal GetCPCarteValeur()
        {
            return (decimal)_CPCarte["valeur"];
        }
        
        /// <summary>
        /// Retourne le PW d'une Carte
        /// </summary>
        /// <returns></returns>
        public string GetCPCartePW()
        {
            return (string)_CPCarte["code"];
        }

        /// <summary>
        /// Renvoi le code d'une carte
        /// </summary>
        /// <returns></returns>
        public string GetCodeCode()
        {
            // Reads the code of the cpcode sub-table and strips surrounding spaces and leading
            // zeros. SetCodeCode and the code lookup in LoadFromCPCarte apply the same
            // normalisation, so the forms compare equal. For example " 000123 " gives "123" and
            // "0000" gives an empty string; a null code also gives an empty string.
            string _Code = (string)_CPCarte.GetTable("cpcode")["code"];

            if (_Code != null)
            {
                return (_Code.Trim().TrimStart('0'));
            }
            else
            {
                return ("");
            }
        }
    
        #endregion GET SOUS CLASSE MEMBRE

        #region SET SOUS CLASSE MEMBRE

        /// <summary>
        /// Renseigne la date de validité
        /// </summary>
        /// <param name="DateValidite"></param>       
        public void SetCPCarteDateValidite(DateTime? DateValidite)
        {
            // Only the date part is stored, so any time of day passed in is dropped; null clears
            // the validity.
            if (DateValidite.HasValue == true)
            {
                _CPCarte["date_validite"] = DateValidite.GetValueOrDefault().Date;
            }
            else
            {
                _CPCarte["date_validite"] = null;
            }
        }

        /// <summary>
        /// Set la date départ de la carte
        /// </summary>
        /// <param name="DateDepart"></param>
        public void SetCPCarteDateDepart(DateTime DateDepart)
        {
            // With no issue date yet, the requested day becomes the issue date instead.
            // SetCPCarteDateEmit then calls back here with the issue date set, so the recursion
            // ends after one round.
            if(_CPCarte["date_emit"] == null)
            {
                SetCPCarteDateEmit(DateDepart);
                return;
            }
            // The start date is never earlier than the issue date. For a card issued on day D, a
            // requested start of D-3 is stored as D, while D+5 is stored as D+5.
            if (GetCPCarteDateEmit() <= DateDepart.Date)
            {
                _CPCarte["date_depart"] = DateDepart.Date;
            }
            else
            {
                _CPCarte["date_depart"] = GetCPCarteDateEmit().Date;
            }
        }
        
        /// <summary>
        /// Renseigne la date d'emission
        /// </summary>
        /// <param name="DateEmit"></param>
        public void SetCPCarteDateEmit(DateTime DateEmit)
        {
            _CPCarte["date_emit"] = DateEmit.Date;
            
            // The start date is moved forward only when it is missing or now earlier than the new
            // issue date; a later start is kept. The issue date is already written at this point,
            // so SetCPCarteDateDepart stores the start directly.
            if(_CPCarte["date_depart"] == null || GetCPCarteDateDepart() < DateEmit.Date)
            {
                SetCPCarteDateDepart(DateEmit.Date);  
            }

            // Validity is recomputed from the new issue date on every call, replacing any value
            // set before. It becomes null when no card type is linked.
            SetCPCarteDateValidite(GetCalculDateValidite(GetCPCarteDateEmit()));
           
        }
        
        /// <summary>
        /// Renseigne le membre d'une carte
        /// </summary>
        /// <param name="No_Membre"></param>
        public void SetCPCarteNoMembre(long? No_Membre)
        {
            _CPCarte["no_membre"] = No_Membre; 
        }

        /// <summary>
        /// Renseigne si la carte est vendue ou non
        /// </summary>
        /// <param name="Vendue"></param>
        public void SetCPCarteVendue(bool Vendue)
        {
            _CPCarte["vendue"] = Vendue;
        }

        /// <summary>
        /// Renseigne si la carte est verrouillé
        /// </summary>
        /// <param name="Verrou"></param>
        public void SetCPCarteVerrou(bool Verrou)
        {
            _CPCarte["verrou"] = Verrou;
        }

        /// <summary>
        /// Renseigne le pW d'une carte
        /// </summary>
        /// <param name="Code"></param>
        public void SetCPCartePW(string Code)
        {
            // Uses the same trim and leading-zero strip as the barcode code; a null Code throws.
            _CPCarte["code"] = Code.Trim().TrimStart('0');
        }

        /// <summary>
        /// Renseigne le code d'une carte
        /// </summary>
        /// <param name="Code"></param>
        public void SetCodeCode(string Code)
        {       
             // Writes to the cpcode sub-table, not to the card row, normalised as in GetCodeCode:
             // "00042" is stored as "42".
             _CPCarte.GetTable("cpcode")["code"] = Code.Trim().TrimStart('0');
        }
                
        /// <summary>
        /// Renseigne la valeur de la carte
        /// </summary>
        /// <param name="Valeur"></param>
        public void SetCPCarteValeur(decimal Valeur)
        {
            // Without a card type nothing is stored, so a new card keeps its starting value of 0
            // until SetMetierCPParam has linked one.
            if (MetierCPParam == null)
            {
                return;
            }

            // The bonus only applies when the card's no_cp_carte is set, the card type enables
            // bonuses, and the issue date lies inside the optional start/end window. A window side
            // whose flag is off sets no limit.
            if (_CPCarte["no_cp_carte"] != null && MetierCPParam.OptionCP.ActiverBonus == true)
            {
                if ((MetierCPParam.OptionCP.ADateDebut == false || MetierCPParam.OptionCP.DateDebut <= GetCPCarteDateEmit()) && (MetierCPParam.OptionCP.ADateFin == false || MetierCPParam.OptionCP.DateFin >= GetCPCarteDateEmit()))
                {
                    // Raises the amount by P100 percent of itself.
                    Valeur *= (1 + (MetierCPParam.OptionCP.P100 / 100));

                    // When overflow is not allowed and a maximum is set, the raised amount is cut
                    // down to the maximum at once.
                    if (MetierCPParam.OptionCP.DebordementPlaton == false && MetierCPParam.OptionCP.ValeurMax == true && Valeur > MetierCPParam.OptionCP.MaxValue)
                    {
                        Valeur = MetierCPParam.OptionCP.MaxValue;
                    }
                }
            }

            // Whatever the bonus did, a set maximum also caps the stored value: a request of 150
            // with MaxValue 100 stores 100, while 80 stores 80.
            if (MetierCPParam.OptionCP.ValeurMax)
            {
                if (Valeur > MetierCPParam.OptionCP.MaxValue)
                {
                    _CPCarte["valeur"] = MetierCPParam.OptionCP.MaxValue;
                }
                else
                {
                    _CPCarte["valeur"] = Valeur;
                }
            }
            else
            {
                _CPCarte["valeur"] = Valeur;
            }

            // When a payment-mode object sits in the modreg field, its Rg follows the stored value
            // with the opposite sign, so storing 100 sets Rg to -100.
            if (_CPCarte["modreg"] != null)
            {
                ((MetierDebit.ModReg)_CPCarte["modreg"]).Rg = -((decimal)_CPCarte["valeur"]);
            }
        }
        /// <summary>
        /// Donne une valeur absolue à la carte (utilisé seulement dans les remboursements)
        /// </summary>
        /// <param name="Valeur"></param>
        internal void SetCPCarteValeurAbsolue(decimal Valeur)
        {
            // Stores the amount exactly as given, with no bonus, no cap and no modreg update.
            _CPCarte["valeur"] = Valeur;
        }


        #endregion SET SOUS CLASSE MEMBRE

        #region CHECK DATA

        [ErreurAttribut("1 : aucun type de carte pré-payé de défini\r\n                         2 : Le montant dépasse la valeur maximum\r\n                         3 : La date de départ de la carte n'est pas cohèrente")]
        /// <summary>
        /// Controle les champs entrés par l'utilisateur
        /// </summary>
        /// <param name="listErreur"></param>
        /// <returns></returns>
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            // Returns the codes listed in ErreurAttribut, and an empty list means the card passes.
            // Code 2 is only tested when a card type number is set, so codes 1 and 2 never appear
            // together.
            List<int> listErreur = new List<int>();

            if (_CPCarte["no_cp_param"] == null)
            {
                listErreur.Add(1);
            }
            else if (MetierCPParam.OptionCP.ValeurMax == true && GetCPCarteValeur() > MetierCPParam.OptionCP.MaxValue)
            {
                listErreur.Add(2);
            }

            // Code 3 needs a start date. It is raised when the start is before the issue date or,
            // with a validity date set, after it: issue D, validity D+30 and start D+31 gives 3.
            if (_CPCarte["date_depart"] != null && (GetCPCarteDateDepart() < GetCPCarteDateEmit() || (GetCPCarteDateValidite() != null && GetCPCarteDateDepart() > GetCPCarteDateValidite().Value)))
            {
                listErreur.Add(3);
            }
            return listErreur;

        }
        #endregion CHECK DATA

        #region FCT DIVER

        /// <summary>
        /// Savoir si un code d'une carte prepayé existe dans la base de donnée
        /// </summary>
        /// <returns></returns>
        public bool IsCodeExsite(ContexteMetier ContexteMetier)
        {
            // The row callback sets the flag, so any matching code row of the pre-encoded card
            // code type makes the result true. The code searched is the normalised one from
            // GetCodeCode, escaped for SQL.
            bool test = false;
            ContexteMetier.SQLReader(string.Format("SELECT no_code FROM code WHERE code = '{0}' and type = {1}", FormatString.SqlEscape(GetCodeCode()), (int)TTypeDeCode.CpPreEncode), delegate (SQLReaderResult data) { test = true; });
            return test;
        }

        #endregion FCT DIVER

        #region CLASSTABLE


        #endregion CLASSTABLE


        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            // Creates the read-write card table; building it through Ref_CP_Carte adds the card
            // type and cpcode sub-tables.
            _CPCarte = new TClassTable(Parent, new Ref_CP_Carte(TypeRW.ReadWrite), ContexteCMetier);
            return new TClassTable[] { _CPCarte };
        }

        
        public void SetMetierCPParam(MetierCPParam MetierCPParam)
        {
            // The card type is linked only while _CPCarte.IsPrimaryKey is false; otherwise the
            // call changes nothing. Linking also recomputes validity from the issue date and sets
            // the barcode mask on the first auto-calculation of the cpcode sub-table.
            if (_CPCarte.IsPrimaryKey== false)
            {
                _CPCarte.GetTable("cp_param").LienTClassTable(MetierCPParam._CPParam);
                _MetierCPParam = MetierCPParam;
                SetCPCarteDateValidite(GetCalculDateValidite(GetCPCarteDateEmit()));
                // With EncodageDefaut off, the card type's FormatCode becomes the mask. With it
                // on, the default mask that Ref_Code installs is set again.
                if (MetierCPParam.OptionCP.EncodageDefaut == false)
                {
                    (_CPCarte.GetTable("cpcode").AutoCalCuls[0] as AutoCodeBarres).Masque = MetierCPParam.OptionCP.FormatCode;
                }
                else
                {
                    (_CPCarte.GetTable("cpcode").AutoCalCuls[0] as AutoCodeBarres).Masque = "27<id>______<key>";
                }
            }
        }
     
        public static MetierCPCarte LoadFromCPCarte(ContexteMetier ContexteMetier, long No_CP_Carte)
        {       
            MetierCPCarte Metier = new MetierCPCarte();
            // Loads the single card whose no_cp_carte equals the given number.
            Metier.Load(ContexteMetier, new ChampWhere("cp_carte", string.Format("cp_carte.no_cp_carte = {0}", No_CP_Carte)));
            return Metier;
        }

        public static MetierCPCarte LoadFromCPCarte(ContexteMetier ContexteMetier, string code)
        {
            MetierCPCarte Metier = new MetierCPCarte();
            // The code is trimmed and stripped of leading zeros before escaping, so it matches the
            // form SetCodeCode stores. Only codes of the pre-encoded card type are searched.
            Metier.Load(ContexteMetier, new ChampWhere("cp_carte", string.Format("cp_carte.no_cp_carte IN(SELECT no_cp_carte FROM cp_carte LEFT JOIN code USING(no_code) WHERE code.code = '{0}' and type = {1})", FormatString.SqlEscape(code.Trim().TrimStart('0')), (int)TTypeDeCode.CpPreEncode)));
            return Metier;
        }

        /// <summary>
        /// création d'une classe métier à partir d'une classe table cp carte
        /// </summary>
        /// <param name="CPCarte"></param>
        /// <returns></returns>
        public static MetierCPCarte CreateCPCarte(TClassTable CPCarte)
        {
            // A table for any table name other than cp_carte gives null. Otherwise the given table
            // becomes the object's only table, without any loading.
            if (CPCarte.Comportement.Table != "cp_carte")
            {
                return null;
            }
            else
            {
                MetierCPCarte Metier = new MetierCPCarte();
                Metier._CPCarte = CPCarte;
                Metier.ClassTables = new TClassTable[] { CPCarte };
                return Metier;
            }
        }

        /// <summary>
        /// Calcul la date de validité d'une carte suivant la date d'emit 
        /// </summary>
        internal DateTime? GetCalculDateValidite(DateTime DateVte)
        {
            // Gives null when no card type is linked, and also for a validity type not handled
            // below.
            if (MetierCPParam == null)
            {
                return null;
            }

            switch (MetierCPParam.OptionCP.TypeValidite)
            {
                // Both day-count types add NombreDeJour days to the date part: with 30, a card
                // issued on day D is valid until D+30.
                case Validite.NombreJours:
                case Validite.DelaisApresPassage:
                    return DateVte.Date.AddDays(MetierCPParam.OptionCP.NombreDeJour);
                case Validite.ScriptDate:
                    // The script variant ignores DateVte and takes its date from
                    // FormatDate.ScriptDate and the card type's script.
                    return FormatDate.ScriptDate(MetierCPParam.OptionCP.ScriptDate);
            }

            return null;
        }

        /// <summary>
        /// Renvoi true si MonMagasin la carte peut-être vendue 
        /// </summary>
        /// <param name="No_Magasin"></param>
        /// <returns></returns>
        public bool IsMagasin(long No_Magasin)
        {
            // With no card type there is no allowed shop, so the answer is false.
            if (MetierCPParam == null)
            {
                return false;
            }
            return MetierCPParam.IsMagasin(No_Magasin);
        }

        /// <summary>
        /// Renvoi true si la carte est utilisable a la date passé en paramètre.
        /// (Cela verifie la date de validité, la quarantaine et la valeur != 0).
        /// </summary>
        /// <param name="DateRef"></param>
        /// <returns></returns>
        public bool IsActive(DateTime DateRef)
        {
            // A card is active when its value is non-zero, its validity date is null or not before
            // DateRef, and quarantaine is 0. Validity is stored at midnight, so a DateRef with a
            // later time on the validity day already counts as past it.
            return (this.GetCPCarteValeur() != 0 && (this.GetCPCarteDateValidite() == null || this.GetCPCarteDateValidite() >= DateRef) && (int)(this._CPCarte["quarantaine"]) == 0);
        }
        /// <summary>
        /// Facilite les connections clients des cartes prépayées
        /// </summary>       
        public class WebConnectCartePrePayeeClient : IAutoSql
        {
            [NonSerialized]
            [AutoSqlAttribute("{cp_carte}.no_membre", null)]
            public long? NoMembre;

            [System.ComponentModel.Description("Client")]
            public torbeZo.MetierClient.WebConnectClientId Client;

            /// <summary>
            /// Trimmed barcode text, used as the key of the AutoSql mapping.
            /// </summary>
            [AutoSqlAttribute("TRIM({code}.code)", "Code barres identifiant de la carte prépayée", PK = true)]
            public string Code;

            [AutoSqlAttribute("{cp_carte}.valeur", "Montant sur la carte prépayée)")]
            public decimal? Montant;

            [AutoSqlAttribute("{cp_carte}.date_emit", "Date d'émission de la carte prépayée")]
            public DateTime DateEmission;

            [AutoSqlAttribute("{cp_carte}.date_validite", "Date de validité sur la carte prépayée qui ont une durée de vie")]
            public DateTime? DateValidite;

            [AutoSqlAttribute("{cp_carte}.date_passage", "Date du dernier passage sur la carte prépayée si elle a déjà était utilisée")]
            public DateTime? DatePassage;

            [AutoSqlAttribute("{cp_carte}.date_depart", "Date de début de la validité")]
            public DateTime? DateDepart;

            /// <summary>
            /// Computed in SQL: the card is not quarantined, is sold, was issued no later than now,
            /// and has either no validity date or at least one more month of validity. So a card
            /// expiring in two weeks reads false here while IsActive may still accept it.
            /// </summary>
            [AutoSqlAttribute("({cp_carte}.quarantaine = 0 AND ({cp_carte}.date_validite IS NULL OR {cp_carte}.date_validite >= (NOW() + INTERVAL '1 month')) AND {cp_carte}.date_emit <= NOW() and {cp_carte}.vendue)", "Indique vrai lorsque la carte prépayée peut-être utilisé")]
            public bool EstValide;

            [AutoSqlAttribute("({cp_carte}.quarantaine <> 0)", "Vrai quand la carte prépayée est marqué pour suppression et devrait être supprimé dans les bases des tiers")]
            public bool Quarantaine;

            [AutoSqlAttribute("{cp_carte}.t_lastmodif", "Date de dernière modification de la carte prépayée")]
            public DateTime DerniereModification;

            public static WebConnectCartePrePayeeClient Load(ContexteMetier ctx, string prefix, string codeCartePrePayee)
            {
                // Returns the first card with this code, or null. Invalid cards are included but
                // quarantined ones are not, and the pager asks for one row.
                foreach (WebConnectCartePrePayeeClient el in evroBex.MetierCPCarte.WebConnectCartePrePayeeClient.Load(ctx, prefix, null, codeCartePrePayee, default(DateTime?), false, true, new PagerConfig() { TI = false, Nb = 1 }).Items) return el;
                return null;
            }
            public static PagedResult<WebConnectCartePrePayeeClient> Load(RepGestionBase.ContexteMetier ctx, string prefix, IEnumerable<long> noClients = null, string codeCartePrePayee = null, DateTime? derniereDateModif = null, bool seulementLesValides = true, bool exclureLesQuarantaines = true, PagerConfig pager = null)
            {
                // Each active filter adds one condition written with @@ field macros, and the
                // conditions are joined with AND. String values are escaped, member numbers become
                // an IN list, and the date uses the "u" format.
                List<string> conds = new List<string>();
                if (seulementLesValides) conds.Add("@@EstValide = true");
                if (exclureLesQuarantaines) conds.Add("@@Quarantaine = false");
                if (codeCartePrePayee != null) conds.Add($"@@Code = '{FormatString.SqlEscape(codeCartePrePayee)}'");
                // An empty member list adds no filter, the same as null.
                if (noClients != null && noClients.Count() > 0) conds.Add($"@@NoMembre IN ({string.Join(", ", noClients)})");
                if (derniereDateModif != null) conds.Add($"@@DerniereModification >= '{derniereDateModif.Value.ToString("u")}'");

                AutoSqlQuery<WebConnectCartePrePayeeClient> q = new AutoSqlQuery<WebConnectCartePrePayeeClient>("cp_carte b LEFT JOIN code c ON (c.no_code = b.no_code) LEFT JOIN membre m ON (m.no_membre = b.no_membre)", string.Join(" AND ", conds));
                // The prefixKey macro becomes the escaped prefix followed by a dash, or an empty
                // string when there is no prefix.
                q.SetCustomMacro("prefixKey", prefix != null ? FormatString.SqlEscape(prefix) + "-" : "");

                return PagedQuery<WebConnectCartePrePayeeClient>.Run(ctx, q, pager);
            }
        }
        /// <summary>
        /// Describes the cp_carte table. Each card table built from it gets a read-only card type
        /// sub-table and a cpcode sub-table when it is constructed.
        /// </summary>
        internal class Ref_CP_Carte : RepMetier.TRefTable
        {
            public Ref_CP_Carte(TypeRW TypeRW) : base("cp_carte")
            {
                this.TypeRW = TypeRW;
                EvConstruction += delegate (Object sender, TRefTable.EventArgsConstruction e)
                {
                    new TClassTable(e.Parent, new MetierCPParam.Ref_CP_Param(TypeRW.Read));
                    new TClassTable(e.Parent, new Ref_Code());
                    // New cards start at 0, with today's date, without the time, as their issue date.
                    e.Parent["valeur"] = 0m;
                    e.Parent["date_emit"] = DateTime.Now.Date;
                };
            }

        }

        /// <summary>
        /// Barcode row of the card under the alias cpcode. Each new one is typed as a pre-encoded
        /// card code and gets a barcode auto-calculation with the default mask, which
        /// SetMetierCPParam may replace.
        /// </summary>
        private class Ref_Code : RepMetier.TRefTable
        {
            public Ref_Code(string alias = "cpcode") : base("code", alias)
            {
                TypeInsWrite = TypeInsWrite.AvantWrite;
                EvConstruction += delegate (Object sender, TRefTable.EventArgsConstruction e)
                {
                    e.Parent.AddAutoCalcul(new AutoCodeBarres("27<id>______<key>", new TTypeDeCode[] { TTypeDeCode.CpPreEncode }));
                    e.Parent["type"] = (int)TTypeDeCode.CpPreEncode;
                };
            }
        }
    }


    /// <summary>
    /// Plain holder of a model number, card type number and code, which default to 0, 0 and an
    /// empty string.
    /// </summary>
    public class RechercheCode
    {
        #region ATTRIBUTS PUBLIQUE

        public long No_CritMod = 0;
        public long No_CP_Param = 0;
        public string RCode = "";

        #endregion ATTRIBUTS PUBLIQUE
    }
}
