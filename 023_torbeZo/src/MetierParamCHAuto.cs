/*
 * Keeps one automatic-cheque parameter set: a paramchauto row, its linked store rows, and a
 * TOptionChAuto object saved as XML text in the paramobject column. The parsed options are cached
 * in _OptionChAuto. After every load the cache is rebuilt from the row, and the cache is written
 * back before a save and at the start of ListCheckData, so changes made to the cached object reach
 * the row only at those points. The static loaders create a new instance and load it by id, or
 * find the id for a store and a sale date first. The store helpers read the child rows or bring
 * them in line with a wanted list of store numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using TemplateObjet;

namespace torbeZo
{
    public class MetierParamCHAuto : CMetier
    {
        #region TableDef
        /// <summary>
        /// Root paramchauto row. It is null until NewClass assigns it, and every accessor below
        /// reads or writes it.
        /// </summary>
        private TClassTable _ParamCHAuto;
        #endregion

        public MetierParamCHAuto()
        {
            // After each load the cache is dropped and the getter is read at once. This makes the
            // options come from the paramobject text just loaded, not from an object parsed
            // earlier.
            base.EvApresLoad += (object sender, ContexteMetierForLoadEventArgs e) =>
            {
                _OptionChAuto = null;
                if (OptionChAuto != null) { };
            };

            // Before a save the cached options go back into the row. If the cache is null,
            // paramobject becomes an empty string, which the getter later turns into default
            // options.
            base.EvAvantSauvegarde += (object sender, ContexteMetierEventArgs e) => {
                _SauvOptionChAuto();
            };
        }
        #region OptionChAuto
        /// <summary>
        /// Cache of the parsed options; null means the next read of OptionChAuto rebuilds it from
        /// paramobject.
        /// </summary>
        private TOptionChAuto _OptionChAuto;
        private void _SauvOptionChAuto()
        {
            if (_OptionChAuto != null)
            {
                _ParamCHAuto["paramobject"] = _OptionChAuto.ToXml();            
            }
            else
            {
                _ParamCHAuto["paramobject"] = "";
            }
        }
        public TOptionChAuto OptionChAuto
        {
            // Parses lazily. A null or empty paramobject gives a new default object. XML that
            // LoadFromXML throws on also gives defaults, with the exception dropped, so the next
            // save replaces that stored text with the defaults' XML.
            get {
                if (_OptionChAuto == null)
                {
                    if (_ParamCHAuto["paramobject"] != null && ((string)_ParamCHAuto["paramobject"]) != "")
                    {
                        try
                        {
                            _OptionChAuto = TOptionChAuto.LoadFromXML((string)_ParamCHAuto["paramobject"]);
                        }
                        catch (Exception)
                        {
                            _OptionChAuto = new TOptionChAuto();
                        }
                    }
                    else
                    {
                        _OptionChAuto = new TOptionChAuto();
                    }
                }
                return _OptionChAuto;
            }
        }
        #endregion

        #region CoherenceDonnees
        /// <summary>
        /// Returns codes from the attribute text above; an empty list means no check failed. Code 1
        /// is tested whatever the cheque type.
        /// </summary>
        [ErreurAttribut(@"1 : Le libelle n'est pas définie 
                          2 : Aucun palier est définie
                          3 : Au moin un palier est mal paramétré
                          4 : selon les articles achetés n'est plus supporté")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            // The options are read through OptionChAuto first so the cached object is not null when
            // it is read below, and are then serialised to paramobject.
            if (OptionChAuto != null) { };
            _SauvOptionChAuto();
            List<int> Erreurs = new List<int>();
            // Le libelle n'est defini
            if (_ParamCHAuto["libelle"] == null || ((string)_ParamCHAuto["libelle"]) == "")
            {
                Erreurs.Add(1);
            }

            //Il y a un type de remise auto
            if (_OptionChAuto.TypeChAuto != TypeChAuto.Aucune)
	        {
                //Les paliers
                if (_OptionChAuto.NbPalier == 0)
	            {
		            // Tier checks run only when the type is not Aucune. NbPalier 0 gives code 2
		            // and skips the per-tier loop.
		            Erreurs.Add(2);   
	            }
                else
                {
                    // The loop walks the Paliers list itself, not NbPalier, and adds code 3 once
                    // for each bad tier. Example: tiers (Seuil 100, Remise 0) and (Seuil 0, Remise
                    // 10) give [3, 3].
                    foreach (TOptionChAuto.TPaliers Palier in _OptionChAuto.Paliers)
                    {
                        if (Palier.Remise == 0 || Palier.Seuil == 0)
                        {
                            Erreurs.Add(3); 
                        }
                    }
                }
                //Si Selon articles => erreur
                if (_OptionChAuto.TypeChAuto == TypeChAuto.SelonArticle)
                {
                    // SelonArticle is reported on top of any tier codes, so such options with
                    // NbPalier 0 give both 2 and 4.
                    Erreurs.Add(4);
                }
            }
            return Erreurs;
        }
        #endregion

        #region Constructeur / Destructeur
        /// <summary>
        /// Builds the single root row from Ref_ParamCHAuto, keeps it in _ParamCHAuto and returns it
        /// as a one-item array.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _ParamCHAuto = new TClassTable(Parent, new Ref_ParamCHAuto(), ContexteCMetier);
            return new TClassTable[] { _ParamCHAuto };
        }
        #endregion

        #region Routine Statique
        /// <summary>
        /// Text that long.TryParse rejects becomes NULL in the condition. An SQL comparison with
        /// NULL is never true, so no row matches.
        /// </summary>
        public static MetierParamCHAuto LoadFromParamCHAuto(ContexteMetier Contexte, string No_ParamCHAuto)
        {
            MetierParamCHAuto nParamCHAuto = new MetierParamCHAuto();
            long No;
            nParamCHAuto.Load(Contexte, new ChampWhere("paramchauto", String.Format("paramchauto.no_paramchauto = {0}", long.TryParse(No_ParamCHAuto, out No) ? No.ToString() : "NULL")));
            return nParamCHAuto;
        }

        public static MetierParamCHAuto LoadFromParamCHAuto(ContexteMetier Contexte, long No_ParamCHAuto)
        {
            MetierParamCHAuto nParamCHAuto = new MetierParamCHAuto();
            nParamCHAuto.Load(Contexte, new ChampWhere("paramchauto", String.Format("paramchauto.no_paramchauto = {0}", No_ParamCHAuto)));
            return nParamCHAuto;
        }
        /// <summary>
        /// Finds the parameter set for one store and sale date, then loads it through the id
        /// overload; returns null when the query gives no row.
        /// </summary>
        public static MetierParamCHAuto LoadFromParamCHAuto(ContexteMetier Contexte, long No_Magasin, DateTime Vente)
        {
            long? No_ParamCHAuto = null;
            // Missing datedebut or datefin are replaced by far past and far future dates, so an
            // open bound matches any sale date on that side. Rows with quarantaine other than 0
            // are left out, and LIMIT 1 lets the callback set No_ParamCHAuto at most once.
            Contexte.SQLReader(
                String.Format(@"SELECT ph.no_paramchauto FROM paramchauto as ph LEFT JOIN paramchautomagasin USING(no_paramchauto) WHERE no_magasin = {0} and COALESCE(datedebut ,'0001-01-01'::date) <= '{1}' and COALESCE(datefin ,'9900-01-01'::date) >= '{1}' AND ph.quarantaine = 0 ORDER BY (datefin ,'9900-01-01'::date), ph.no_paramchauto LIMIT 1  ",
                No_Magasin, Vente.FormatSQLDate()),
                (data) => { No_ParamCHAuto = data.DataReader.GetInt64(0); }
            );
            if (No_ParamCHAuto != null)
            {
                return LoadFromParamCHAuto(Contexte, (long)No_ParamCHAuto);
            }
            return null;
        }

        #endregion

        public string GetParamCHAutoLibelle()
        {
            return (string)_ParamCHAuto["libelle"];
        }
        public DateTime? GetDateDebut()
        {
            return (DateTime?)_ParamCHAuto["datedebut"];
        }

        public DateTime? GetDateFin()
        {
            return (DateTime?)_ParamCHAuto["datefin"];
        }

        public void SetDateDebut(DateTime? DateDebut)
        {
             _ParamCHAuto["datedebut"] = DateDebut;
        }
        public void SetDateFin(DateTime? DateFin)
        {
            _ParamCHAuto["datefin"] = DateFin;
        }
        public void SetParamCHAutoLibelle(string libelle)
        {
            _ParamCHAuto["libelle"] = libelle;
        }

        public long GetParamCHAutoNoParamCHAuto()
        {
            return (long)_ParamCHAuto["no_paramchauto"];
        }

        /// <summary>
        /// Store numbers of the rows in A_Afficher of the paramchautomagasin collection.
        /// </summary>
        public List<long> GetMagasins()
        {
            List<long> LesMagasins = new List<long>();
            foreach (TClassTable parammagasin in _ParamCHAuto.GetTables("paramchautomagasin").A_Afficher)
            {
                LesMagasins.Add((long)parammagasin["no_magasin"]);
            }
            return LesMagasins;
        }
        /// <summary>
        /// Same rows as GetMagasins, with each number turned into text by ToString.
        /// </summary>
        public List<string> GetSMagasins()
        {
            List<string> LesMagasins = new List<string>();
            foreach (TClassTable parammagasin in _ParamCHAuto.GetTables("paramchautomagasin").A_Afficher)
            {
                LesMagasins.Add((parammagasin["no_magasin"]).ToString());
            }
            return LesMagasins;
        }
        /// <summary>
        /// Convert.ToInt64 throws on text that is not a number, before any row is touched.
        /// </summary>
        public void SetMagasin(List<string> No_Magasins)
        {
            List<long> list = new List<long>();
            foreach (string No in No_Magasins)
            {
                list.Add(Convert.ToInt64(No));
            }
            SetMagasin(list);
        }
        /// <summary>
        /// Syncs the link rows with the wanted list. A row whose store is null or not wanted is
        /// deleted, a wanted row is restored and remembered, and each wanted store with no row gets
        /// a new one. Example: rows 1 and 2 with wanted [2, 3] delete 1, restore 2 and add 3.
        /// </summary>
        public void SetMagasin(List<long> No_Magasins)
        {
            HashSet<long> NewTarif = new HashSet<long>();
            HashSet<long> AlreadyExisting = new HashSet<long>();
            foreach (long No_Magasin in No_Magasins)
            {
                NewTarif.Add(No_Magasin);
            }
            TClassTables Magasins = _ParamCHAuto.GetTables("paramchautomagasin");
            foreach (TClassTable magasin in Magasins)
            {
                if (magasin["no_magasin"] == null || !NewTarif.Contains((long)magasin["no_magasin"]))
                {
                    magasin.Delete();
                }
                else
                {
                    magasin.Restore();
                    AlreadyExisting.Add((long)magasin["no_magasin"]);
                }
            }
            // AlreadyExisting holds only rows found before this loop, so a store listed twice that
            // has no row gets two new rows.
            foreach (long No_Magasin in No_Magasins)
            {
                if (!AlreadyExisting.Contains(No_Magasin))
                {
                    Magasins.AddNewClassTable()["no_magasin"] = No_Magasin;
                }
            }
        }

        /// <summary>
        /// Unlike GetMagasins, this walks the collection itself rather than A_Afficher, and it
        /// returns at the first row whose store number matches.
        /// </summary>
        public bool IsMagasin(long No_Magasin)
        {
            foreach (TClassTable parammagasin in _ParamCHAuto.GetTables("paramchautomagasin"))
            {
                if ((long)parammagasin["no_magasin"] == No_Magasin)
                {
                    return true;
                }
            }
            return false;
        }
        #region Définition de la table
        /// <summary>
        /// Contient les actions de MetierParamCHAuto
        /// </summary>
        class Ref_ParamCHAuto : TRefTable
        {
            public Ref_ParamCHAuto()
                : base("paramchauto")
            {
                // Gives each paramchauto row a child collection of paramchautomagasin rows, which
                // GetTables("paramchautomagasin") returns later.
                base.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    new TClassTables(e.Parent, new Ref_ParamCHAutoMagasin());

                };
            }
        }
        class Ref_ParamCHAutoMagasin : TRefTable
        {
            public Ref_ParamCHAutoMagasin()
                : base("paramchautomagasin")
            {
                // Link rows use the InsertIfNotFind write mode, and each one carries a single
                // magasin row built below.
                TypeInsWrite = TypeInsWrite.InsertIfNotFind;
                base.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    new TClassTable(e.Parent, new Ref_Magasin());

                };
            }
        }
        class Ref_Magasin : TRefTable
        {
            public Ref_Magasin()
                : base("magasin")
            {
                // The store row is read-only. All its columns are first forced to None, then only
                // no_magasin is allowed back for reading.
                base.TypeRW = DalvaFen.TypeRW.Read;
                base.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    e.Parent.Comportement.ForceAll(DalvaFen.TypeRW.None);
                    e.Parent.Comportement.Force(DalvaFen.TypeRW.Read, new String[] { "no_magasin" });
                };
            }
        }
        
        #endregion

    }
}
