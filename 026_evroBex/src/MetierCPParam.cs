/*
 * Holds one prepaid card type, a cp_param row, with its options, its allowed shops and the checks
 * it must pass. The options are stored as XML in the paramobject column. They are parsed into an
 * OptionCP object after each load and in the table constructor, falling back to defaults on any
 * parse error, and written back as XML on the update event. Allowed shops are cp_magasin child
 * rows: SetMagasin edits them, and GetMagasins, IsMagasin and the shop check read them. That check
 * also needs each shop's currency, which only LoadFromCPParam and CreateFromCPParam load from the
 * magasin table.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL; using RepGestionSQL.AutoSql;
using RepMetier;
using torbeZo;
using TemplateObjet;


namespace evroBex
{
    public class MetierCPParam : CMetier
    {
        /// <summary>Error codes of ListCheckData.</summary>
        public static class CError
        {
            /// <summary>
            /// Named forms of the ListCheckData error numbers. ListCheckData itself adds the
            /// numbers as literals, so the two must stay in step.
            /// </summary>
            public const int Libelle = 1, NoCritMod = 2, ScriptDateOnPerime = 3, JourOnPerime = 4, DateDebut = 5,
                BonusDate = 6, MontantMax = 7, CodeGeneration = 8, CodeLecture = 9, Magasin = 10;
        }
        internal TClassTable _CPParam;
        /// <summary>
        /// Maps shop number to currency number and is filled by LoadMagasinMonnaies. An object made
        /// through the table constructor keeps it empty, and then any listed shop gives error 10.
        /// </summary>
        private Dictionary<long, long> DicMagasinMonnaies = new Dictionary<long, long>();
        /// <summary>
        /// Options in use; they start as defaults and are replaced whenever paramobject is read.
        /// </summary>
        private torbeZo.OptionCP _OptionCP = new torbeZo.OptionCP();

        #region CONSTRUCTEUR

        internal MetierCPParam()
        {
            // After every load the options are rebuilt from paramobject. A missing or malformed
            // value leaves default options instead of failing the load.
            EvApresLoad += delegate(Object sender, ContexteMetierForLoadEventArgs e)
            {
                try
                {
                    OptionCPXml opt = OptionCPXml.LoadFromXML((string)_CPParam["paramobject"]);
                    _OptionCP = opt.OptionCP;
                }
                catch
                {
                    _OptionCP = new OptionCP();
                }
            };
            // On the update event the current options are serialised back into paramobject, so
            // changes made through the OptionCP object are kept without a setter.
            EvMiseAjourVariable += delegate(Object sender, CMetier.MetierEventArgs e)
            {
                OptionCPXml opt = new OptionCPXml();
                opt.OptionCP = _OptionCP;
                _CPParam["paramobject"] = opt.ToXml();
            };
        }

        /// <summary>
        /// Wraps an existing cp_param table, as MetierCPCarte does for the card type linked to a
        /// card, and reads its options at once with the same fallback as after a load.
        /// </summary>
        internal MetierCPParam(TClassTable CPParam) :this()
        {
            _CPParam = CPParam;

            try
            {
                OptionCPXml opt = OptionCPXml.LoadFromXML((string)_CPParam["paramobject"]);
                _OptionCP = opt.OptionCP;
            }
            catch
            {
                _OptionCP = new torbeZo.OptionCP();
            }
        }

        #endregion CONSTRUCTEUR

        #region CHECK DATA

        [ErreurAttribut("1 : Aucun libelle de saisie pour le type de carte \r\n                         2 : Aucun modèle de selectionné \r\n                         3 : Aucun scripte de validité de date de définie \r\n                         4 : Nombre de jour de validité invalide\r\n                         5 : Date de début et de fin de période mal définie\r\n                         6 : Bonus de valorisation mal définie\r\n                         7 : La valeur maximum est mal définie\r\n                         8 : Le format du code barres est incorrecte\r\n                         9 : Code du début du code barre n'est par définie\r\n                         10 : Tous les magasins ne sont pas dans la bonne même monnaies")]
        /// <summary>
        /// Controle les champs entrés par l'utilisateur
        /// </summary>
        /// <param name="listErreur"></param>
        /// <returns></returns>
        public override List<Int32> ListCheckData(ContexteMetier ContexteMetier)
        {
            // Collects every failing check, not only the first.
            List<int> listErreur = new List<int>();

            if (GetCPParamLibelle() == null || GetCPParamLibelle() == "")
            {
                listErreur.Add(1);
            }

            if (_CPParam["no_critmod"] == null)
            {
                listErreur.Add(2);
            }

            // Day-based validity needs a positive day count and script validity a non-empty
            // script; other validity types are not checked.
            if (OptionCP.TypeValidite == Validite.NombreJours || OptionCP.TypeValidite == Validite.DelaisApresPassage)
            {
                if (OptionCP.NombreDeJour <= 0)
                {
                    listErreur.Add(4);
                }
            }
            else if (OptionCP.TypeValidite == Validite.ScriptDate)
            {
                if (OptionCP.ScriptDate == "")
                {
                    listErreur.Add(3);
                }
            }


            // Only a window with both ends set is checked, and equal start and end dates pass.
            if (OptionCP.ADateDebut == true && OptionCP.ADateFin == true && OptionCP.DateDebut > OptionCP.DateFin)
            {
                listErreur.Add(5);
            }

            if (OptionCP.ActiverBonus == true && OptionCP.P100 <= 0)
            {
                listErreur.Add(6);
            }

            if (OptionCP.ValeurMax == true && OptionCP.MaxValue <= 0)
            {
                listErreur.Add(7);
            }

            if (OptionCP.EncodageDefaut == true && OptionCP.FormatCode == "")
            {
                listErreur.Add(8);
            }

            if (OptionCP.CodePre && OptionCP.CodeDeReconnaissance == "")
            {
                listErreur.Add(9);

            }

            // Holds the first currency seen, and every other listed shop must match it. Shops 1
            // and 2 with currencies 5 and 5 pass, while 5 and 7 give error 10. A shop missing from
            // the currency map or an empty shop list also gives 10. The loop stops at the first
            // failure, so 10 is added only once.
            long? _NoMonnaie = null;

            if (GetMagasins().Count == 0)
            {
                listErreur.Add(10);
            }
            else
            {
                foreach (long NoM in GetMagasins())
                {
                    if (DicMagasinMonnaies.ContainsKey(NoM))
                    {
                        if (_NoMonnaie == null)
                        {
                            _NoMonnaie = DicMagasinMonnaies[NoM];
                        }
                        else
                        {
                            if (_NoMonnaie != DicMagasinMonnaies[NoM])
                            {
                                listErreur.Add(10);
                                break;
                            }
                        }
                    }
                    else
                    {
                        listErreur.Add(10);
                        break;
                    }
                }
            }

            return listErreur;
        }

        #endregion CHECK DATA

        #region CLASSTABLE

        #endregion CLASSTABLE

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            // Creates the read-write cp_param table; building it through Ref_CP_Param adds its
            // cp_magasin rows.
            _CPParam = new TClassTable(Parent, new Ref_CP_Param(TypeRW.ReadWrite), ContexteCMetier);
            return new TClassTable[] { _CPParam };
        }


        public long GetCPParamNoCPParam()
        {
            // The column is unboxed to long, so a null card type number throws.
            return (long)_CPParam["no_cp_param"];
        }

        public long GetCPParamNoCritMod()
        {
            return (long)_CPParam["no_critmod"];
        }

        public string GetCPParamLibelle()
        {
            return (string)_CPParam["libelle"];
        }


        public void SetCPParamLibelle(string Libelle)
        {
            // The label is stored in lower case, and a null label throws.
            _CPParam["libelle"] = Libelle.ToLower();
        }

        public void SetCPParamNoCritMod(long? No_CritMod)
        {
            _CPParam["no_critmod"] = No_CritMod;
        }

        public torbeZo.OptionCP OptionCP
        {
            get { return (_OptionCP); }
        }

        private void LoadMagasinMonnaies(ContexteMetier ContexteMetier)
        {
            // Cleared first, so a second call does not run into duplicate keys while the map is
            // rebuilt from all shops.
            DicMagasinMonnaies.Clear();
            
            ContexteMetier.SQLReader("SELECT no_magasin, no_monnaies FROM magasin", delegate (SQLReaderResult data) 
            { 
                DicMagasinMonnaies.Add(data.DataReader.GetInt64(0), data.DataReader.GetInt64(1)); 
            });
        }

        public static MetierCPParam LoadFromCPParam(ContexteMetier ContexteMetier, long No_CP_Param)
        {
            MetierCPParam Metier = new MetierCPParam();
            // Loads the card type by number, then the shop currencies that the shop check needs.
            Metier.Load(ContexteMetier, new ChampWhere("cp_param", string.Format("cp_param.no_cp_param = {0}", No_CP_Param)));
            Metier.LoadMagasinMonnaies(ContexteMetier);
            return Metier;
        }

        public static MetierCPParam CreateFromCPParam(ContexteMetier ContexteMetier) 
        {
            MetierCPParam Metier = new MetierCPParam();
            
            // Without a context the currency map stays empty.
            if (ContexteMetier != null)
            {
                Metier.LoadMagasinMonnaies(ContexteMetier);
            }

            return Metier;
        }

        public List<long> GetMagasins()
        {
            List<long> liste = new List<long>();

            TClassTables _Point = _CPParam.GetTables("cp_magasin");

            // Only rows in A_Afficher are listed, so rows deleted by SetMagasin drop out. Each
            // row's no_magasin is unboxed to long.
            foreach (TClassTable Table in _Point.A_Afficher) 
            {
                liste.Add((long)Table["no_magasin"]);                             
            }

            return (liste);
        }

        public List<string> GetSMagasins()
        {
            List<string> liste = new List<string>();

            TClassTables _Point = _CPParam.GetTables("cp_magasin");

            foreach (TClassTable Table in _Point.A_Afficher)
            {
                // Lists the same rows as GetMagasins, with each number as text.
                liste.Add(Table["no_magasin"].ToString());
            }

            return (liste);

        }

        public void SetMagasin(List<string> No_Magasins)
        {
            List<long> liste = new List<long>();

            foreach(string Ch in No_Magasins)
            {
                // Convert.ToInt64 throws on text that is not a number, while a null string becomes
                // 0.
                liste.Add(Convert.ToInt64(Ch));
            }

            SetMagasin(liste);
        }

        public void SetMagasin(List<long> No_Magasins)
        {
            // Brings the cp_magasin rows in line with the list instead of rebuilding them. Rows
            // without a shop or not in the list are deleted, listed rows are restored, and only
            // numbers with no row yet get a new one. With rows 1 and 2 and a list of 2 and 3, row
            // 1 is deleted, row 2 is kept and row 3 is added.
            TClassTables _Point = _CPParam.GetTables("cp_magasin");
            HashSet <long> tableEnregistrer = new HashSet<long>();
            HashSet<long> NeAPasEnlever = new HashSet<long>();

            foreach (long noMag in No_Magasins)
            {
                tableEnregistrer.Add(noMag);
            }


            foreach (TClassTable Table in (TClassTable)_Point)
            {
                if (Table["no_magasin"] == null || !tableEnregistrer.Contains((long)Table["no_magasin"]))
                {
                    Table.Delete();
                }
                else
                {
                    // Restoring undoes a delete from an earlier call for a shop that is listed
                    // again.
                    Table.Restore();
                    NeAPasEnlever.Add((long)Table["no_magasin"]);
                }
            }

            foreach (long NoMag in No_Magasins)
            {
                if (!NeAPasEnlever.Contains(NoMag))
                {
                   _Point.AddNewClassTable()["no_magasin"] = NoMag;
                }
            }   
        }

        /// <summary>
        /// Renvoi true si MonMagasin la carte peut-être vendue 
        /// </summary>
        /// <param name="No_Magasin"></param>
        /// <returns></returns>
        public bool IsMagasin(long No_Magasin)
        {
            TClassTables _Point = _CPParam.GetTables("cp_magasin");

            // Only rows shown as not deleted are checked, as in GetMagasins. A row without shop
            // number is skipped.
            foreach (TClassTable Table in _Point.A_Afficher)
            {
                if (Table["no_magasin"] != null && (long)Table["no_magasin"] == No_Magasin)
                {
                    return (true);
                }
            }

            return (false);
        }

        public bool IsDonnerUtilisateur
        {
            get
            {
                    // True when any of four options is on: buyer link, start date request,
                    // password request or forced barcode.
                    return (OptionCP.LierAvecAcheteur || OptionCP.DemanderDateDeb || OptionCP.DemanderLePW  || OptionCP.ForceBarre);
            }
        }

        #region CLASSTABLE


        /// <summary>
        /// Describes cp_param. Each instance gets its cp_magasin rows as a child collection with
        /// the same access type.
        /// </summary>
        internal class Ref_CP_Param : RepMetier.TRefTable
        {
            public Ref_CP_Param(TypeRW TypeRW = TypeRW.ReadWrite) : base("cp_param", TypeRW)
            {
                EvConstruction += delegate(Object sender, TRefTable.EventArgsConstruction e)
                {
                    new TClassTables(e.Parent, new Ref_CP_Magasin(TypeRW));                   
                };
            }
        }

        /// <summary>
        /// Link rows between the card type and a shop; each one carries the shop it names.
        /// </summary>
        private class Ref_CP_Magasin : TRefTable
        {
            public Ref_CP_Magasin(TypeRW TypeRW = TypeRW.ReadWrite) : base("cp_magasin", TypeRW) 
            {
                TypeInsWrite = TypeInsWrite.ApresWrite;
                EvConstruction += delegate(Object sender, TRefTable.EventArgsConstruction e)
                {
                        new TClassTable(e.Parent, new Ref_Magasin());

                };
            }
        }
        
        private class Ref_Magasin : TRefTable
        {
            public Ref_Magasin() : base("magasin")                 
            {
                TypeRW = TypeRW.Read;
                EvConstruction += delegate(Object sender, TRefTable.EventArgsConstruction e)
                {
                        // The shop is only read: all of its columns are switched off, then
                        // no_magasin alone is set back to Read.
                        e.Parent.Comportement.ForceAll(TypeRW.No);
                        e.Parent.Comportement.Force(TypeRW.Read, "no_magasin");
                };
            }
        }

        

        #endregion CLASSTABLE
    }
}
