namespace torbeZo
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using LoadResources;
    using norroZo;
    using DalvaFen;
    using RepGestionBase;
    using RepGestionSQL;
    using RepMetier;
    using TemplateObjet.API;

    public class MetierAdresses : CMetier
    {
        private TClassTable _Adresses;
        private bool IsTypeInsWriteUI;
        public bool ForceInsertionPhone = true;

        public MetierAdresses()
        {
            Init();
        }

        /// <summary>
        /// Initialise une nouvelle instance du métier adresse avec le numéro d'adresse dans les defaults
        /// </summary>
        /// <param name="no_adresse">Numéro de l'adresse</param>
        private MetierAdresses(long no_adresse)
            : base(false)
        {
            // base(false) followed by NewMetier builds an empty record. This has to happen before
            // no_adresses is set, because _Adresses only exists once NewClass has run.
            // IsTypeInsWriteUI must be set first, because NewClass reads it to choose insert mode.
            IsTypeInsWriteUI = true;
            NewMetier();
            _Adresses["no_adresses"] = no_adresse;
            Init();
        }

        /// <summary>
        /// Init asbs le métier parent complétement
        /// </summary>
        private void Init()
        {
            // Runs after the save and before the commit, so the town and postcode lookup is
            // refreshed in the same transaction as the address. It does this only when both fields
            // are non-empty and at least one of them changed in this save.
            EvApresSauvegardeAvantCommit += delegate (object sender, ContexteMetierNoReturnsEnTransactionEventArgs e)
            {
                if (GetAdressesCodePostal() != "" && GetAdressesVille() != "")
                {
                    if (_Adresses.IsGetModificationChamp("code_postal") || _Adresses.IsGetModificationChamp("ville"))
                    {
                        MetierClient.Localisation(e.ContexteMetier, GetAdressesVille(), GetAdressesCodePostal(), (long)GetAdressesNoPays());
                    }
                }
            };
        }

        /// <summary>
        /// Initialise une nouvelle instance d'une fonction métier avec le numéro d'adresse dans les defaults
        /// </summary>
        /// <param name="no_adresse">numéro l'adresse</param>
        /// <returns>Retourne l'instance du métier</returns>
        public static MetierAdresses CreerAvecNumeroInterne(long no_adresse)
        {
            // The returned instance is a new record whose no_adresses is already set to the given
            // number, not a record loaded from the database.
            return new MetierAdresses(no_adresse);
        }


        /// <summary>
        /// Vérifie les données de l'adresse
        /// </summary>
        /// <param name="ContexteMetier">connexion</param>
        /// <returns>True si pas d'erreur bloquante</returns>
        [ErreurAttribut(@"1 : (désactivé)L'adresses n'est pas relié a un membre
                         2 : Le pays n'est pas défini
                         15 : Le téléphone sur l'adresse n'est pas correct
                         16 : Le fax n'est pas correct")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            var lst = new List<int>();

            // Without a country, the phone and fax cannot be checked, so only code 2 is returned.
            if (_Adresses["no_pays"] == null)
            {
                lst.Add(2);
            }
            else
            {
                MetierPays pays = MetierPays.LoadFromPays(ContexteMetier, _Adresses["no_pays"].ToString());

                // When ForceInsertionPhone is true, a bad phone or fax never blocks the save:
                // codes 15 and 16 are never added. The value is kept with a "?!" prefix and a
                // warning is logged. When it is false, the value is left as is and the error codes
                // are returned instead.
                if (ForceInsertionPhone)
                {
                    int i = 0;
                    if (!FormatString.IsPhone(GetAdressesTel1(), ContexteMetier.UserParams, pays.GetNoPays(), false))
                    {
                        ContexteMetier.Logs.Warning(LoadPack.StringFormat("Le téléphone de l'adresse n'est pas correct {0}"), GetAdressesTel1());
                        // The setter trims the value and passes it through PhoneNumberToSQL, so
                        // the stored value is the normalised number with "?!" in front. That
                        // prefix marks numbers that were saved without passing the country check.
                        SetAdressesTel1("?!" + GetAdressesTel1());
                        i++;
                    }
                    if (!FormatString.IsPhone(GetAdressesFax(), ContexteMetier.UserParams, pays.GetNoPays(), false))
                    {
                        ContexteMetier.Logs.Warning(LoadPack.StringFormat("Le Fax l'adresse n'est pas correct {0}"), GetAdressesFax());
                        SetAdressesFax("?!" + GetAdressesFax());
                        i++;
                    }
                    if (i > 0)
                    {
                        // The whole address is logged once as a CSV line, even when both the phone
                        // and the fax failed.
                        ContexteMetier.Logs.Warning(ToString());
                    }
                }
                else
                {
                    if (!FormatString.IsPhone(GetAdressesTel1(), ContexteMetier.UserParams, pays.GetNoPays(), false)) lst.Add(15);
                    if (!FormatString.IsPhone(GetAdressesFax(), ContexteMetier.UserParams, pays.GetNoPays(), false)) lst.Add(16);
                }

            }

            return lst;
        }
        #region Structure des données


        /// <summary>
        /// Préparation des champs de la table
        /// </summary>
        /// <param name="Parent">Resolution parent</param>
        /// <param name="ContexteCMetier">Mode de sauvegarde du contexte</param>
        /// <returns>CMetier.TClassTable[] </returns>
        override protected TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            // Insert mode is used only for instances created through CreerAvecNumeroInterne. The
            // public constructor uses TypeInsWrite.NO.
            _Adresses = new TClassTable(Parent, new MetierClient.Ref_Adresses(TypeRW.Write, IsTypeInsWriteUI ? TypeInsWrite.Insert : TypeInsWrite.NO), ContexteCMetier);
            return new TClassTable[] { _Adresses };
        }

        #endregion

        #region Fonctions & Procédures Statiques

        /// <summary>
        /// Instancie le métier Adresses depuis la clé primaire No_Adresses
        /// </summary>
        /// <seealso cref="MetierAdresses"/>
        /// <param name="No_Adresses">Clé primaire de la table Adresses</param>
        /// <returns>MetierAdresses</returns>
        public static MetierAdresses LoadFromAdresses(ContexteMetier Contexte, Int64 No_Adresses)
        {
            MetierAdresses MetierAdresses = new MetierAdresses();
            // Loads at most the row whose primary key matches No_Adresses. The number is written
            // straight into the filter text.
            MetierAdresses.Load(Contexte, new ChampWhere("adresses", string.Format("adresses.no_adresses = {0}", No_Adresses)));
            return MetierAdresses;
        }

        /// <summary>
        /// Transforme une adresse en adresse principale du client
        /// </summary>
        /// <param name="ContexteMetier">Contexte Métier</param>
        /// <param name="No_Adresses">Numéro d'adresse à transformer en principale</param>
        public static void EnPrincipale(ContexteMetier ContexteMetier, Int64 No_Adresses)
        {
            Int64? no_AdressesFamille = null;
            Int64? no_familleclient = null;
            Int64? no_membre = null;

            Action<SQLReaderResult> act = (SQLReaderResult data) =>
            {
                if (!data.DataReader.IsDBNull(0))
                    no_AdressesFamille = data.DataReader.GetInt64(0);
                if (!data.DataReader.IsDBNull(1))
                    no_familleclient = data.DataReader.GetInt64(1);
                if (!data.DataReader.IsDBNull(2))
                    no_membre = data.DataReader.GetInt64(2);

            };

            // Reads three values in one query: the family's current main address, the family
            // number, and the member who owns the address being promoted. A column left null in
            // the result keeps its variable null.
            ContexteMetier.SQLReader(String.Format("SELECT f.no_adresses, f.no_familleclient, a.no_membre FROM familleclient as f " +
                "LEFT JOIN membre USING(no_familleclient) LEFT JOIN adresses as a USING(no_membre) WHERE a.no_adresses = {0}", No_Adresses), act);

            // If the family has no main address, nothing is sent and the address stays as it is.
            if (no_AdressesFamille != null)
            {
                // These three updates go to the replicator as one batch at low priority, so the
                // change is not visible right after this call returns. Example: address 12 belongs
                // to member 5, and the family's main address is 7. The family then points to 12,
                // address 7 gets member 5 and type Principale, and address 12 loses its member
                // ("%nil%").
                RepGestionBase.Replication.Instructions instructions = new RepGestionBase.Replication.Instructions();
                instructions.Add(new RepGestionBase.Replication.InsUpdateMagic("familleclient",
                    new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("no_adresses", No_Adresses) },
                    no_familleclient.Value));

                instructions.Add(new RepGestionBase.Replication.InsUpdateMagic("adresses",
                    new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("no_membre", no_membre), new RepGestionBase.Replication.Field("typeadresse", (int)DalvaFen.TypeAdresses.Principale) },
                    no_AdressesFamille.Value));

                // "%nil%" is handed to the replicator in place of null to clear no_membre on the
                // promoted address.
                instructions.Add(new RepGestionBase.Replication.InsUpdateMagic("adresses", new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("no_membre", "%nil%") }, No_Adresses));

                ContexteMetier.SendToReplicateur(instructions, DalvaFen.Constantes.RepPriorities.Low, DalvaFen.Constantes.JobTypes.REPLICATION, null, false);
            }
        }

        #endregion

        #region ChampsLies
        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public Int64? GetAdressesNoAdresses()
        {
            return (Int64?)_Adresses["no_adresses"];
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public Int64? GetAdressesNoMembre()
        {
            return (Int64?)_Adresses["no_membre"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="No_Membre">Nullable<Int64></param>
        public void SetAdressesNoMembre(Int64? No_Membre)
        {
            // A member number of 0 is stored as null, so 0 and "no member" are treated the same.
            if (No_Membre == 0) No_Membre = null;
            _Adresses["no_membre"] = No_Membre;
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public Int64? GetAdressesNoPays()
        {
            return (Int64?)_Adresses["no_pays"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="No_Pays">Nullable<Int64></param>
        public void SetAdressesNoPays(Int64? No_Pays)
        {
            _Adresses["no_pays"] = No_Pays;
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesFax()
        {
            return (String)_Adresses["fax"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="fax">String</param>
        public void SetAdressesFax(String fax)
        {
            // The fax goes through the same trim and PhoneNumberToSQL normalisation as tel1, so a
            // value read back may differ from the one passed in.
            _Adresses["fax"] = StringSQL.PhoneNumberToSQL(fax.Trim());
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesLibelle()
        {
            return (String)_Adresses["libelle"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="libelle">String</param>
        public void SetAdressesLibelle(String libelle)
        {
            // The label is trimmed and lower-cased before it is stored, so reading it back returns
            // the lower-case form.
            _Adresses["libelle"] = libelle.Trim().ToLower();
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesMemo()
        {
            return (String)_Adresses["memo"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="memo">String</param>
        public void SetAdressesMemo(String memo)
        {
            // The memo is stored exactly as given, with no trimming, unlike the other text fields.
            _Adresses["memo"] = memo;
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesRaisonSociale()
        {
            return (String)_Adresses["raisonsociale"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="RaisonSociale">String</param>
        public void SetAdressesRaisonSociale(String RaisonSociale)
        {
            _Adresses["raisonsociale"] = RaisonSociale.Trim();
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesTel1()
        {
            return (String)_Adresses["tel1"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="tel1">String</param>
        public void SetAdressesTel1(String tel1)
        {
            _Adresses["tel1"] = StringSQL.PhoneNumberToSQL(tel1.Trim());
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesAdresse1()
        {
            return (String)_Adresses["adresse1"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="adresse1">String</param>
        public void SetAdressesAdresse1(String adresse1)
        {
            _Adresses["adresse1"] = adresse1.Trim();
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesAdresse2()
        {
            return (String)_Adresses["adresse2"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="adresse2">String</param>
        public void SetAdressesAdresse2(String adresse2)
        {
            _Adresses["adresse2"] = adresse2.Trim();
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesAdresse3()
        {
            return (String)_Adresses["adresse3"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="adresse3">String</param>
        public void SetAdressesAdresse3(String adresse3)
        {
            _Adresses["adresse3"] = adresse3.Trim();
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesCodePostal()
        {
            return (String)_Adresses["code_postal"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="CodePostal">String</param>
        public void SetAdressesCodePostal(String CodePostal)
        {
            // The postcode is lower-cased, and so is the town in SetAdressesVille. The lookup run
            // on save therefore always receives lower-case values.
            _Adresses["code_postal"] = CodePostal.Trim().ToLower();
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public String GetAdressesVille()
        {
            return (String)_Adresses["ville"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="ville">String</param>
        public void SetAdressesVille(String ville)
        {
            _Adresses["ville"] = ville.Trim().ToLower();
        }

        /// <summary>
        /// Accesseur de propriété
        /// </summary>
        public DalvaFen.TypeAdresses GetAdressesTypeAdresse()
        {
            return (DalvaFen.TypeAdresses)_Adresses["typeadresse"];
        }

        /// <summary>
        /// Accesseur d'affectation du champs
        /// </summary>
        /// <param name="TypeAdresse">DalvaFen.TypeAdresses</param>
        public void SetAdressesTypeAdresse(DalvaFen.TypeAdresses TypeAdresse)
        {
            // The type is stored as its integer value, and GetAdressesTypeAdresse casts that
            // integer back to the enum.
            _Adresses["typeadresse"] = (int)TypeAdresse;
        }

        #endregion

        /// <summary>
        /// Convert un métier adresse en chaine CSV
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder Chaine = new StringBuilder();

            // Any ';' inside a value is turned into ',' so the column count stays fixed. A null
            // value gives an empty field.
            Chaine.Append(this.GetAdressesLibelle()?.Replace(';', ','));
            Chaine.Append(";");
            TypeAdresses type = this.GetAdressesTypeAdresse();
            // The type is written by its enum name, not by its stored integer.
            Chaine.Append(type.ToString());
            Chaine.Append(";");
            Chaine.Append(this.GetAdressesAdresse1()?.Replace(';', ','));
            Chaine.Append(";");
            Chaine.Append(this.GetAdressesAdresse2()?.Replace(';', ','));
            Chaine.Append(";");
            Chaine.Append(this.GetAdressesAdresse3()?.Replace(';', ','));
            Chaine.Append(";");
            Chaine.Append(this.GetAdressesCodePostal()?.Replace(';', ','));
            Chaine.Append(";");
            Chaine.Append(this.GetAdressesVille()?.Replace(';', ','));
            Chaine.Append(";");
            Chaine.Append(this.GetAdressesTel1()?.Replace(';', ','));
            Chaine.Append(";");
            Chaine.Append(this.GetAdressesFax()?.Replace(';', ','));
            Chaine.Append(";");
            Int64? pays = this.GetAdressesNoPays();
            // The country is written as its number, and a missing country gives an empty field.
            Chaine.Append(pays.HasValue ? pays.GetValueOrDefault().ToString(): null);
            Chaine.Append(";");
            return Chaine.ToString();
        }

    }
}
