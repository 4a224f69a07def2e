/*
 * Builds, checks and saves a client made of a family-client record that holds a member record,
 * together with the member's cards. The constructor attaches three handlers. After a load, the
 * card list is refilled from the carte table. Before a save, two flags are captured. After the
 * save but before the commit, cards are created or updated, merged or separated accounts are
 * passed on to their cards, and the postal code is registered. Static loaders build an instance
 * through the private constructor and filter the family and member tables by member number,
 * family, mail, external key or card code. ListCheckData returns error codes, but in import mode
 * it logs bad mails and phones and marks them with a "?!" prefix instead.
 */
using System;
using System.Collections.Generic;
using LoadResources;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using Constantes = DalvaFen.Constantes;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using TemplateObjet.API;
using norroZo;
using System.Linq;

namespace torbeZo
{
    public partial class MetierClient : CMetier
    {
        #region Variable
        /// <summary>
        /// Cards held in memory, filled by the after-load handler or by ADDCarte. The after-save
        /// handler and the card-type check in ListCheckData both read this list. When it is empty
        /// for a new member, the save creates a single card from the family fields.
        /// </summary>
        private List<MetierCarteClient> _ListMetierCarteClient = new List<MetierCarteClient>(); // creation de la carte si pas faite avant sauvegarde

        /// <summary>
        /// When true, ListCheckData skips the name and legal-entity rules, and logs and prefixes
        /// bad mails and phones instead of reporting them. It defaults to true, so callers must set
        /// it to false to get the strict error codes.
        /// </summary>
        public bool ForceInsertionImport = true;
        #endregion

        #region Constructeurs / Destructeurs
        /// <summary>
        /// Every loader, both creators and the other constructor go through this one, so the
        /// handlers are always attached and the instance is always marked as head member.
        /// </summary>
        private MetierClient() : base()
        {
            SetMembreChef(true);
            EvApresLoad += (sender, e) =>
            {
                // The list is cleared before it is refilled, so loading the same object again does
                // not stack duplicate cards.
                List<long> cartes = e.ContexteMetier.SqlList<long>(string.Format("SELECT no_carte FROM carte WHERE no_membre = {0}", GetMembreNoMembre()));
                _ListMetierCarteClient.Clear();
                foreach (long no_carte in cartes)
                    ADDCarte(MetierCarteClient.LoadFromCarteClient(e.ContexteMetier, no_carte, null));
            };

            // These locals are shared by the two save handlers. The flags are read before the save
            // runs, so the after-save handler acts on their values as they were before saving,
            // whatever the save does to those properties.
            bool fusioncompte = false;
            bool annulationcompteunique = false;
            EvAvantSauvegarde += (sender, e) =>
            {
                fusioncompte = IsFusionAFaire;
                annulationcompteunique = IsAnnulationCompteUnique;
            };

            EvApresSauvegardeAvantCommit += (sender, e) =>
            {
                // The branch on the member row's primary key separates the two cases: without a
                // key, cards are created or linked to the member; with one, only the existing card
                // data is pushed.
                if (!_Membre.IsPrimaryKey)
                {
                    if (_ListMetierCarteClient.Count == 0)
                    {
                        // When no card is attached, one is built from the member's card type and
                        // the family's barcode and point count. The cast of no_type_carte needs
                        // that value set, and ListCheckData asks for it for a new member with no
                        // cards.
                        MetierCarteClient carte = new MetierCarteClient(null);
                        carte.SetCarteClientDateEmit(DateTime.Now);
                        carte.SetCarteClientNoTypeCarte(e.ContexteMetier, (long)_Membre["no_type_carte"]);
                        carte.SetCarteClientNoMembre(_Membre.GetMagicField("no_membre"));
                        if (_FamilleClient["code_barre"] != null)
                            carte.SetCode((string)_FamilleClient["code_barre"]);
                        if (_FamilleClient["n_point"] != null)
                            carte.SetCarteClientNPoint((int)_FamilleClient["n_point"]);
                        carte.Sauvegarde(e.ContexteMetier, false);
                    }
                    else
                    {
                        // Cards added beforehand through ADDCarte get the member number and are
                        // saved in the same transaction.
                        foreach (MetierCarteClient carte in _ListMetierCarteClient)
                        {
                            carte.SetCarteClientNoMembre(_Membre.GetMagicField("no_membre"));
                            carte.Sauvegarde(e.ContexteMetier, false);
                        }
                    }
                }
                else
                {
                    // For an existing member, the point count goes to the first card row returned
                    // by GetCarteNoCarte.
                    if (_FamilleClient["n_point"] != null)
                    {
                        MetierCarteClient carte = MetierCarteClient.LoadFromCarteClient(e.ContexteMetier, GetCarteNoCarte(), null);
                        carte.SetCarteClientNPoint((int)_FamilleClient["n_point"]);
                        carte.Sauvegarde(e.ContexteMetier, false);
                    }

                    // After a merge, every card currently stored for the member is realigned.
                    if (fusioncompte)
                    {
                        foreach (long no_carte in e.ContexteMetier.SqlList<long>(string.Format("SELECT no_carte FROM carte WHERE no_membre = {0}", GetMembreNoMembre())))
                            MetierCarteClient.LoadFromCarteClient(e.ContexteMetier, no_carte, null).AlignementCarte(e.ContexteMetier);
                    }

                    // The join on membre reaches every card of every member in the family. Each
                    // card is sent to the replicator as a CompteSepare change.
                    if (annulationcompteunique)
                    {
                        foreach (long no_carte in e.ContexteMetier.SqlList<long>(string.Format("SELECT no_carte FROM carte LEFT JOIN membre USING(no_membre) WHERE no_familleclient = {0}", GetFamilleClientNoFamilleClient())))
                            MetierCarteClient.LoadFromCarteClient(e.ContexteMetier, no_carte, null).SendToReplicateurHisCarte(e.ContexteMetier, MetierCarteClient.TypeModification.CompteSepare);
                    }
                }

                // The postal code and town are registered only when both are filled and at least
                // one of them changed in this edit, so an unrelated save does not repeat the
                // lookup.
                if (GetAdressesCodePostal() != "" && GetAdressesVille() != "")
                {
                    if (_FamilleClient.GetTable("adresses").IsGetModificationChamp("code_postal") || _FamilleClient.GetTable("adresses").IsGetModificationChamp("ville"))
                        Localisation(e.ContexteMetier, GetAdressesVille(), GetAdressesCodePostal(), GetAdressesNoPays());
                }
            };
        }
        #endregion

        #region Methodes

        /// <summary>
        /// Only forwards to the base save; the card and postal work runs in the handlers attached
        /// by the constructor.
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            base.Sauvegarde(ContexteMetier, Reload);
        }

        /// <summary>
        /// No duplicate check is made, so adding the same card twice leaves two entries, and each
        /// entry is saved.
        /// </summary>
        public void ADDCarte(MetierCarteClient MetierCarteClient)
        {
            _ListMetierCarteClient.Add(MetierCarteClient);
        }

        /// <summary>
        /// Returns the field itself, not a copy, so changes a caller makes to the list change what
        /// the after-save handler saves.
        /// </summary>
        public List<MetierCarteClient> GetCartes()
        {
            return _ListMetierCarteClient;
        }

        /// <summary>
        /// Constructeur d'un nouveau membre, price un numero de membre en entrée
        /// </summary>
        /// <param name="no_membre"></param>
        /// <param name="no_adresse_existant">renseigner si la personne possède deja une adresse (doublon)</param>
        private MetierClient(long no_membre, long? no_adresse_existant = null) : this()
        {
            // NewClass reads IsTypeInsWriteUI to choose Insert over None, so the flag must be set
            // before the tables are built. The member number, and any existing address number, are
            // then written onto the new rows.
            IsTypeInsWriteUI = true;
            NewMetier();
            _Membre["no_membre"] = no_membre;
            if (no_adresse_existant != null)
                _FamilleClient.GetTable("adresses")["no_adresses"] = (long)no_adresse_existant;
        }

        /// <summary>
        /// Returns the member number from the first row of the membre table, or an empty string
        /// when that table has no rows.
        /// </summary>
        override public string RetourRef()
        {
            foreach(TClassTable tables in _FamilleClient.GetTable("membre"))
                return tables["no_membre"].ToString();

            return "";
        }

        /// <summary>
        /// Deletion is one quarantine instruction on the membre table for the given number and
        /// quarantine type, not a row delete.
        /// </summary>
        override public Instructions InstructionDelete(string No_Metier, TypeQuarantaine Quarantaine)
        {
            Instructions ins = new Instructions();
            ins.Add(new InstructionQuarantaine("membre", No_Metier, Quarantaine));
            return ins;
        }
        #endregion

        #region Method Static
        /// <summary>
        /// Does nothing unless the user parameter ParamsSauvCP is on. A postal code and town pair
        /// missing for the country is inserted in lowercase with zero coordinates. A quarantined
        /// pair gets quarantine set back to 0. Both changes go through the replicator as
        /// high-priority massive jobs.
        /// </summary>
        public static void Localisation(ContexteMetier ContexteMetier, string ville, string code_postal, long no_pays)
        {
            if (!ContexteMetier.UserParams.GetBool("ParamsSauvCP"))
                return;

            long? no_code_postal;
            int? quarantaine;

            string req = string.Format("SELECT no_code_postal, quarantaine FROM code_postal as cp WHERE code_poste ='{0}' AND ville='{1}' and no_pays = {2}",
            StringSQL.AddSlash(code_postal), StringSQL.AddSlash(ville), no_pays);

            no_code_postal = null;
            quarantaine = null;

            // no_code_postal stays null only when the callback never ran, and that selects the
            // insert path below.
            ContexteMetier.SQLReader(req, (SQLReaderResult data) =>
            {
                no_code_postal = data.DataReader.GetInt64(0);
                quarantaine = data.DataReader.GetInt32(1);
            });

            if (no_code_postal == null)
            {
                InsInsertMagic ins = null;
                Fields champs = new Fields();
                // The lookup used the values as given, but the insert stores them in lowercase.
                champs.Add(new Field("code_poste", code_postal.ToLower()));
                champs.Add(new Field("ville", ville.ToLower()));
                champs.Add(new Field("lat", 0));
                champs.Add(new Field("lng", 0));
                champs.Add(new Field("bureau", false));
                champs.Add(new Field("no_pays", no_pays));
                ins = new InsInsertMagic("code_postal", champs);
                ContexteMetier.SendToReplicateur(ins, Constantes.RepPriorities.High, Constantes.JobTypes.Massive);
            }
            else if (quarantaine > 0)
            {
                // Reached when the pair exists with a positive quarantine. A null quarantine makes
                // the lifted comparison false, so nothing is sent.
                InsUpdateMagic ins = null;
                Fields champs = new Fields();
                champs.Add(new Field("quarantaine", 0));
                ins = new InsUpdateMagic("code_postal", champs.ToArray(), no_code_postal);
                ContexteMetier.SendToReplicateur(ins, Constantes.RepPriorities.High, Constantes.JobTypes.Massive);
            }
        }

        /// <summary>
        /// Returns one ErrorChecList code per failed rule; an empty list means the record passed.
        /// Some checks also change the data: the two member phones may be swapped, and in import
        /// mode a bad mail or phone gets a "?!" prefix and a warning instead of a code.
        /// </summary>
        [ErreurAttribut(@"1 : Le nom n'est pas définie
                         2 : Date 1 incohérente
                         3 : Date 2 incohérente
                         4 : Date 3 incohérente
                         5 : l'email n'est pas correct
                         6 : le type de carte n'est pas défini
                         7 : [impossible] La famille client n'est pas définie
                         8 : La date de compte n'est pas renseigné
                         10 : le pays n'est pas défini
                         11 : Le magasin n'est pas défini
                         12 : le code barre n'est pas correct
                         13 : Le téléphone portable n'est pas correct
                         14 : Le Téléphone fixe n'est pas correct
                         15 : Le téléphone sur l'adresse n'est pas correct
                         16 : Le fax n'est pas correct
                         17 : Le code NAF est obligatoire pour les personnes morales (obsolète)
                         18 : Le SIRET est obligatoire pour les personnes morales (obsolète)
                         19 : Le Numéro TVA Intracommunautaire est obligatoire pour les personnes morales
                         20 : La raison sociale n'est pas saisie
                         21 : l'adresse est obligatoire pour les personnes morales
                         22 : Le code postal ou la ville sont obligatoires pour les personnes morales")]
        override public List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            List<int> res = new List<int>();
            
            // The name is required only outside import mode.
            if (!ForceInsertionImport)
                if (_Membre["nom"] == null || ((string)_Membre["nom"]) == "")
                    res.Add((int)ErrorChecList.Name);

            // A date fails when its year is below MinYear, its month above MaxMonth or its day
            // above MaxDay, and each part set to 0 is ignored. For example 0/13/0 fails, while
            // 0/0/0 passes. The && binds before ||, so the day test pairs with its own non-zero
            // test.
            if ((GetMembreAA1() < MetierClient.MinYear && GetMembreAA1() != 0) || ((GetMembreMM1() > MetierClient.MaxMonth && GetMembreMM1() != 0) || GetMembreJJ1() > MetierClient.MaxDay && GetMembreJJ1() != 0))
                res.Add((int)ErrorChecList.IncorrectDate1);

            // Same rule for the second date.
            if ((GetMembreAA2() < MetierClient.MinYear && GetMembreAA2() != 0) || ((GetMembreMM2() > MetierClient.MaxMonth && GetMembreMM2() != 0) || GetMembreJJ2() > MetierClient.MaxDay && GetMembreJJ2() != 0))
                res.Add((int)ErrorChecList.IncorrectDate2);

            // Same rule for the third date.
            if ((GetMembreAA3() < MetierClient.MinYear && GetMembreAA3() != 0) || ((GetMembreMM3() > MetierClient.MaxMonth && GetMembreMM3() != 0) || GetMembreJJ3() > MetierClient.MaxDay && GetMembreJJ3() != 0))
                res.Add((int)ErrorChecList.IncorrectDate3);

            if(ForceInsertionImport)
            {
                // In import mode an invalid mail is logged and marked rather than reported as
                // IncorrectMail.
                if (GetMembreMail() != "" && !FormatString.IsMail(GetMembreMail()))
                {
                    // Cas particulier pour l'import : ne pas marquer une seconde fois un mail déjà signalé
                    if(GetMembreMail().IndexOf("?!") < 0)
                    {
                        ContexteMetier.Logs.Warning(LoadPack.StringFormat("L'e-mail n'est pas correct {0}"), GetMembreMail());
                        SetMembreMail("?!" + GetMembreMail());
                    }
                }
            }
            else
            {
                if (GetMembreMail() != "" && !FormatString.IsMail(GetMembreMail()))
                    res.Add((int)ErrorChecList.IncorrectMail);
            }



            // The phone checks need the country, so they and the card-type check run only when the
            // address has a country. Otherwise only Country is reported.
            if (_FamilleClient.GetTable("adresses")["no_pays"] == null)
                res.Add((int)ErrorChecList.Country);
            else
            {
                MetierPays Pays = MetierPays.LoadFromPays(ContexteMetier, _FamilleClient.GetTable("adresses")["no_pays"].ToString());

                // Both numbers are read once before any swap, so the second test below still sees
                // the original values.
                string tel1 = GetMembreTel1(), tel2 = GetMembreTel2();

                // tel1 passes the check without the flag but fails the flagged check, which is the
                // one used later for the mobile number, so the two numbers are exchanged.
                if (tel1 != "" && FormatString.IsPhone(tel1, ContexteMetier.UserParams, Pays.GetNoPays(), false) && !FormatString.IsPhone(tel1, ContexteMetier.UserParams, Pays.GetNoPays(), true))//une erreur dans le portable
                {
                    SetMembreTel2(tel1);
                    SetMembreTel1(tel2);
                }
                // Here tel2 passes both checks while tel1 fails the flagged one, and the result is
                // the same exchange. When both cases apply, the second writes the same values
                // again, so in effect the numbers are swapped once.
                if (tel2 != "" && FormatString.IsPhone(tel2, ContexteMetier.UserParams, Pays.GetNoPays(), false) && FormatString.IsPhone(tel2, ContexteMetier.UserParams, Pays.GetNoPays(), true) && !FormatString.IsPhone(tel1, ContexteMetier.UserParams, Pays.GetNoPays(), true)) //possible erreur tel1 fixe(non portable) mais tel2 portable(non fixe) et tel1 et tel2 les memes chiffre
                {
                    SetMembreTel1(tel2);
                    SetMembreTel2(tel1);
                }  

                // Each failing phone is logged and prefixed with "?!". ErrTel counts the failures,
                // so the whole client is logged once through ToString when at least one failed.
                if (ForceInsertionImport)
                {
                    int ErrTel = 0;

                    if (!FormatString.IsPhone(GetMembreTel1(), ContexteMetier.UserParams, Pays.GetNoPays(), true))
                    {
                        ContexteMetier.Logs.Warning(LoadPack.StringFormat("Le téléphone portable n'est pas correct {0}"), GetMembreTel1());
                        SetMembreTel1("?!" + GetMembreTel1());
                        ErrTel++;
                    }

                    if (!FormatString.IsPhone(GetMembreTel2(), ContexteMetier.UserParams, Pays.GetNoPays()))
                    {
                        ContexteMetier.Logs.Warning(LoadPack.StringFormat("Le Téléphone fixe n'est pas correct {0}"), GetMembreTel2());
                        SetMembreTel2("?!" + GetMembreTel2());
                        ErrTel++;
                    }

                    if (!FormatString.IsPhone(GetAdressesTel1(), ContexteMetier.UserParams, Pays.GetNoPays()))
                    {
                        ContexteMetier.Logs.Warning(LoadPack.StringFormat("Le téléphone de l'adresse n'est pas correct {0}"), GetAdressesTel1());
                        SetAdressesTel1("?!" + GetAdressesTel1());
                        ErrTel++;
                    }

                    if (!FormatString.IsPhone(GetAdressesFax(), ContexteMetier.UserParams, Pays.GetNoPays()))
                    {
                        ContexteMetier.Logs.Warning(LoadPack.StringFormat("Le Fax l'adresse n'est pas correct {0}"), GetAdressesFax());
                        SetAdressesFax("?!" + GetAdressesFax());
                        ErrTel++;
                    }

                    if (ErrTel > 0)
                        ContexteMetier.Logs.Warning(ToString());
                }
                else
                {
                    // Strict mode adds one code per failing phone: member tel1 with the flagged
                    // check, then tel2, the address phone and the fax with the default check. All
                    // read the values after any swap.
                    if (!FormatString.IsPhone(GetMembreTel1(), ContexteMetier.UserParams, Pays.GetNoPays(), true))
                        res.Add((int)ErrorChecList.IncorrectTel1);

                    if (!FormatString.IsPhone(GetMembreTel2(), ContexteMetier.UserParams, Pays.GetNoPays()))
                        res.Add((int)ErrorChecList.IncorrectTel2);

                    if (!FormatString.IsPhone(GetAdressesTel1(), ContexteMetier.UserParams, Pays.GetNoPays()))
                        res.Add((int)ErrorChecList.IncorrectTelAdr);

                    if (!FormatString.IsPhone(GetAdressesFax(), ContexteMetier.UserParams, Pays.GetNoPays()))
                        res.Add((int)ErrorChecList.IncorrectFax);
                }
                // A new member needs a card type or a card already attached, because the
                // after-save handler casts no_type_carte when it has to create a card.
                if (!_Membre.IsPrimaryKey && (_Membre["no_type_carte"] == null && _ListMetierCarteClient.Count == 0) )
                    res.Add((int)ErrorChecList.TypeCarte);
            }
            if (_FamilleClient["no_magasin"] == null)
                res.Add((int)ErrorChecList.Magasin);

            // The barcode is checked only for a new member, the case where the after-save handler
            // may copy it onto the card it creates. An empty or null code passes. A numeric code
            // must pass the EAN-13 key check unless the licence contains the "esprit" specific. A
            // non-numeric code fails.
            if (!_Membre.IsPrimaryKey)
            {
                string code_barre = (string)_FamilleClient["code_barre"];

                if (code_barre != "" && code_barre != null )
                {
                    if (Ean13.Numeric(code_barre))
                    {
                        if (!Ean13.VerificationKey(code_barre))
                        {
                            if (!ContexteMetier.IOLicence.ContainsAllSpecifics("esprit"))
                                res.Add((int)ErrorChecList.Codebarre);
                        }
                    }
                    else
                    {
                        res.Add((int)ErrorChecList.Codebarre);
                    }
                }
            }

            // Legal-entity rules apply outside import mode, either when the family type is
            // PersonneMorale or when a non-blank company name is set.
            if (!ForceInsertionImport)
                if (GetFamilleClientTypeClient() == TypeClient.PersonneMorale || (GetMembreRaisonSocial() != null && (GetMembreRaisonSocial().Trim()) != ""))
                {
                    if (GetAdressesAdresse1() == "")
                        res.Add((int)ErrorChecList.Adresse);

                    if (GetAdressesCodePostal() == "" || GetAdressesVille() == "")
                        res.Add((int)ErrorChecList.CodePostal);

                    // The country name is stripped of accents before the paysUE lookup. A listed
                    // country then requires an intra-community VAT number.
                    string pays = (string)ContexteMetier.SQLReader(string.Format("SELECT pays FROM pays WHERE no_pays = {0}", GetAdressesNoPays()));
                    pays = FormatString.RemoveDiacritics(pays);
                    if (paysUE.Contains(pays) && GetMembreTVAIntra() == "")
                        res.Add((int)ErrorChecList.T_TVAIntraCommunautaire);

                    if (GetMembreRaisonSocial() == "" || GetMembreRaisonSocial() == null)
                        res.Add((int)ErrorChecList.RaisonSociale);
                }

            // A non-zero starting balance needs a date. SetCompteDepart sets one whenever the
            // amount changes.
            if (_Membre["comptedepart"] != null)
                if ((decimal)_Membre["comptedepart"] != 0)
                    if (_Membre["datecomptedepart"] == null)
                        res.Add((int)ErrorChecList.Datecomptedepart);

            return res;
        }

        /// <summary>
        /// Builds the family table as read-write, using Insert only when IsTypeInsWriteUI is set.
        /// Its membre sub-table is kept in _Membre, so every member getter and setter works on that
        /// row. The family table is the only root returned.
        /// </summary>
        override protected TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _FamilleClient = new TClassTable(Parent, new Ref_FamilleCLient(TypeRW.ReadWrite, IsTypeInsWriteUI ? TypeInsWrite.Insert : TypeInsWrite.None), ContexteCMetier);
            _Membre = _FamilleClient.GetTable("membre");
            return new TClassTable[] { _FamilleClient };
        }
        #endregion

        #region Method static

        /// <summary>
        /// The family filter selects the family containing the member, and the membre filter keeps
        /// only that member's row.
        /// </summary>
        public static MetierClient LoadFromClient(ContexteMetier Contexte, long No_Membre, List<PluginMetier> PluginMetiers = null)
        {
            MetierClient Metier = new MetierClient();

            Metier.Load(Contexte, 
                new ChampWhere("familleclient", string.Format("familleclient.no_familleclient IN(SELECT no_familleclient FROM membre WHERE no_membre = {0})", No_Membre)),
                new ChampWhere("membre",string.Format("membre.no_membre = {0}", No_Membre))
                ) ;
            return Metier;
        }

        /// <summary>
        /// Loads the family by number and keeps only its member rows with chef = true.
        /// </summary>
        public static MetierClient LoadChefFromFamille(ContexteMetier Contexte, long No_Famille, List<PluginMetier> PluginMetiers = null)
        {
            MetierClient Metier = new MetierClient();

            Metier.Load(Contexte, 
                new ChampWhere("familleclient", string.Format("familleclient.no_familleclient = {0}", No_Famille)),
                new ChampWhere("membre",string.Format("membre.chef = true"))
                ) ; 
            return Metier;
        }

        /// <summary>
        /// The mail is trimmed and lowercased before matching. With includeQuarantaine false, only
        /// the membre filter excludes quarantined rows; the family filter still matches on the mail
        /// alone.
        /// </summary>
        public static MetierClient LoadMail(ContexteMetier Contexte, string Mail, List<PluginMetier> PluginMetiers = null, bool includeQuarantaine=true)
        {
            MetierClient Metier = new MetierClient();

            Mail = Mail.Trim().ToLower().Replace("'", "''");
            Metier.Load(Contexte, 
                    new ChampWhere("familleclient", string.Format("familleclient.no_familleclient IN(SELECT no_familleclient FROM membre WHERE mail = '{0}')", FormatString.SqlEscape(Mail.Trim().ToLower()))),
                    new ChampWhere("membre", string.Format(includeQuarantaine ? "membre.mail = '{0}'" : "membre.mail = '{0}' AND membre.quarantaine = 0", FormatString.SqlEscape(Mail.Trim().ToLower())))
                ); 

            return Metier;
        }

        /// <summary>
        /// The family is found through the prefix and key pair in cachemembre. Unlike the other
        /// loaders, no membre filter is passed.
        /// </summary>
        public static MetierClient LoadCleExterne(ContexteMetier Contexte, string Prefix, string CodeExterne, List<PluginMetier> PluginMetiers = null)
        {
            MetierClient Metier = new MetierClient();

            Metier.Load(Contexte, 
                new ChampWhere("familleclient", string.Format("familleclient.no_familleclient IN(SELECT no_familleclient FROM membre LEFT JOIN cachemembre ON (cachemembre.no_membre = membre.no_membre) WHERE cachemembre.prefix = '{0}' AND cachemembre.cle = '{1}')", FormatString.SqlEscape(Prefix.Trim()), FormatString.SqlEscape(CodeExterne.Trim())))
            );

            return Metier;
        }

        /// <summary>
        /// Codes are compared without leading zeros and in lowercase, so " 000123AB" is searched as
        /// "123ab". SetCodeBarre strips the same zeros but keeps the case.
        /// </summary>
        public static MetierClient LoadCode(ContexteMetier Contexte, string Code, List<PluginMetier> PluginMetiers = null)
        {
            MetierClient Metier = new MetierClient();
            Code = Code.Trim().TrimStart('0').ToLower();
            Metier.Load(Contexte, 
                new ChampWhere("familleclient", string.Format("familleclient.no_familleclient IN(SELECT no_familleclient FROM membre LEFT JOIN carte USING(no_membre) LEFT JOIN codecarte USING (no_carte) LEFT JOIN code USING(no_code) WHERE code = '{0}')", FormatString.SqlEscape(Code))),
                new ChampWhere("membre", string.Format("membre.no_membre IN(SELECT no_membre FROM membre LEFT JOIN carte USING(no_membre) LEFT JOIN codecarte USING (no_carte) LEFT JOIN code USING(no_code) WHERE code = '{0}')", FormatString.SqlEscape(Code)))
            );

            return Metier;
        }

        /// <summary>
        /// Creates a new client with a chosen member number and, if given, an existing address
        /// number, then applies the default ident, sex and account type.
        /// </summary>
        public static MetierClient CreerAvecNumeroInterne(ContexteMetier ctx, long no_membre, long? no_adresse = null)
        {
            MetierClient res = new MetierClient(no_membre, no_adresse);
            Creation(res, ctx);
            return res;
        }

        /// <summary>
        /// Creation d'un nouveau client
        /// </summary>
        public static MetierClient CreateClient(ContexteMetier ctx)
        {
            MetierClient res = new MetierClient();
            Creation(res, ctx);
            return res;
        }

        /// <summary>
        /// Defaults come from the user parameters IdentDefaut, SexeDefaut and TypeCompteDefaut. The
        /// casts need the last two to hold values that convert to their enums.
        /// </summary>
        static void Creation(MetierClient metierclient, ContexteMetier ctx)
        {
            metierclient.SetMembreIdent(ctx.UserParams.GetString("IdentDefaut"));
            metierclient.SetMembreSexe((Sexe)ctx.UserParams.GetValue("SexeDefaut"));
            metierclient.SetFamilleClientTypeCompte((TypeCompte)ctx.UserParams.GetValue("TypeCompteDefaut")); 
        }
        #endregion

        #region Encapsulation SET
        /// <summary>
        /// A non-empty company name makes the family a PersonneMorale. Clearing the name turns a
        /// PersonneMorale back into PersonneParticuliere and leaves other types unchanged. The
        /// argument is trimmed, so a null argument throws.
        /// </summary>
        public void SetMembreRaisonSocial(string RaisonSocial)
        {
            _Membre["raisonsociale"] = RaisonSocial.Trim();

            if (GetMembreRaisonSocial() != "" && GetMembreRaisonSocial() != null)
                SetFamilleClientTypeClient(TypeClient.PersonneMorale);
            else if(GetFamilleClientTypeClient() == TypeClient.PersonneMorale)
                SetFamilleClientTypeClient(TypeClient.PersonneParticuliere);
        }

        /// <summary>
        /// The NAF, SIRET and VAT setters store their codes in uppercase; a null argument throws.
        /// </summary>
        public void SetMembreNAF(string NAF)
        {
            _Membre["code_naf"] = NAF.ToUpper();
        }

        public void SetMembreSIRET(string SIRET)
        {
            _Membre["siret"] = SIRET.ToUpper();
        }

        public void SetMembreTVAIntra(string TVAIntra)
        {
            _Membre["tva_intra"] = TVAIntra.ToUpper();
        }

        /// <summary>
        /// The getter returns null when unset; the setter stores the value trimmed and lowercased.
        /// </summary>
        public string RCS
        {
            get { return _Membre["rcs"]?.ToString(); }
            set  { _Membre["rcs"] = value.Trim().ToLower(); }
        }

        public void SetDateCompteDepart(DateTime? datecomptedepart)
        {
            _Membre["datecomptedepart"] = datecomptedepart;
        }

        /// <summary>
        /// A changed amount also sets the date to midnight one month before today: on the 15th of a
        /// month, it becomes the 15th of the month before. The lifted comparison treats null to
        /// null as unchanged, so the date is kept.
        /// </summary>
        public void SetCompteDepart(decimal? comptedepart)
        {
            if (GetCompteDepart() != comptedepart)
                SetDateCompteDepart(DateTime.Now.AddMonths(-1).Date);
            _Membre["comptedepart"] = comptedepart;
        }

        /// <summary>
        /// Stored trimmed and without leading zeros, so "00123" becomes "123". A null argument
        /// stays null.
        /// </summary>
        public void SetCodeBarre(string code_barre)
        {
            _FamilleClient["code_barre"] = code_barre?.Trim().TrimStart('0');
        }

        public void SetNPoint(int n_point)
        {
            _FamilleClient["n_point"] = n_point;
        }

        public void SetNoTypeCarte(long? no_type_carte)
        {
            _Membre["no_type_carte"] = no_type_carte;
        }

        public void SetMembreMotDePasse(string MotDePasse)
        {
            _Membre["motdepasse"] = MotDePasse;
        }
        #endregion

        #region Encapsulation GET
        public string GetMembreRaisonSocial()
        {
            return (string)_Membre["raisonsociale"];
        }

        public string GetMembreNAF()
        {
            return (string)_Membre["code_naf"];
        }

        public string GetMembreSIRET()
        {
            return (string)_Membre["siret"];
        }

        public string GetMembreTVAIntra()
        {
            return (string)_Membre["tva_intra"];
        }

        public DateTime? GetDateCompteDepart()
        {
            return (DateTime?)_Membre["datecomptedepart"];
        }


        public decimal? GetCompteDepart()
        {
            return (decimal?)_Membre["comptedepart"];
        }

        /// <summary>
        /// Reads the first row of the member's carte sub-table, so at least one card row must be
        /// loaded.
        /// </summary>
        public long GetCarteNoCarte()
        {
            return (long)((TClassTable)_FamilleClient.GetTable("membre").GetTables("carte"))[0]["no_carte"];
        }

        public long? GetMembreNoMembre()
        {
            return (long?)_Membre["no_membre"];
        }

        public long? GetFamilleClientNoFamilleClient()
        {
            return (long?)_FamilleClient["no_familleclient"];
        }

        public string GetMembreIdent()
        {
            return (string)_Membre["ident"];
        }

        public string GetMembreNom()
        {
            return (string)_Membre["nom"];
        }

        public string GetMembrePrenom()
        {
            return (string)_Membre["prenom"];
        }

        public string GetMembreTel2()
        {
            return (string)_Membre["tel2"];
        }

        public string GetMembreTel1()
        {
            return (string)_Membre["tel1"];
        }

        public string GetMembreMail()
        {
            return (string)_Membre["mail"];
        }

        /// <summary>
        /// Mail consent comes from membership of the TicketParMail list, not from a membre column.
        /// </summary>
        public bool GetMembreOkMail()
        {
            return IsListeDiffusion(TicketParMail);
        }

        /// <summary>
        /// The date parts are unboxed straight to short, so a null column throws here. GetAge and
        /// GetMembreDateDeNaissance test for null before calling these.
        /// </summary>
        public short GetMembreJJ1()
        {
            return (short)_Membre["jj1"];
        }

        public short GetMembreJJ2()
        {
            return (short)_Membre["jj2"];
        }

        public short GetMembreJJ3()
        {
            return (short)_Membre["jj3"];
        }

        public short GetMembreMM1()
        {
            return (short)_Membre["mm1"];
        }

        public short GetMembreMM2()
        {
            return (short)_Membre["mm2"];
        }

        public short GetMembreMM3()
        {
            return (short)_Membre["mm3"];
        }

        public short GetMembreAA1()
        {
            return (short)_Membre["aa1"];
        }

        public short GetMembreAA2()
        {
            return (short)_Membre["aa2"];
        }

        public short GetMembreAA3()
        {
            return (short)_Membre["aa3"];
        }

        public short GetMembreCrit1()
        {
            return (short)_Membre["crit1"];
        }

        public short GetMembreCrit2()
        {
            return (short)_Membre["crit2"];
        }

        public short GetMembreCrit3()
        {
            return (short)_Membre["crit3"];
        }

        /// <summary>
        /// Convert.ToInt16 accepts any numeric column type and turns null into 0, so a missing
        /// value gives the Sexe value 0.
        /// </summary>
        public Sexe GetMembreSexe()
        {
            return (Sexe)Convert.ToInt16(_Membre["sexe"]);
        }
        
        public bool GetMembreQuarantaine()
        {
            // Any non-zero value counts as quarantined; the setters below only write 1 or 0.
            return (int)_Membre["quarantaine"] != 0;
        }

        public void SetMembreQuarantaine(bool quarantaine)
        {
            _Membre["quarantaine"] = quarantaine ? 1 : 0;
        }

        public void SetFamilleClientQuarantaine(bool quarantaine)
        {
            _FamilleClient["quarantaine"] = quarantaine ? 1 : 0;
        }

        public DateTime GetMembreLastMajDate()
        {
            return (DateTime)_Membre["t_lastmaj"];
        }
        /// <summary>
        /// The age is computed only when the first date is complete, with day, month and year all
        /// non-null and non-zero. Otherwise it is 0, which looks the same as a real age of 0.
        /// </summary>
        public int GetAge()
        {
            if(_Membre["jj1"] != null && _Membre["mm1"] != null && _Membre["aa1"] != null && (short)_Membre["jj1"] != 0 && (short)_Membre["mm1"] != 0 && (short)_Membre["aa1"] != 0)
                return FormatDate.CalculAge(GetMembreJJ1(), GetMembreMM1(), GetMembreAA1());

            return 0;
        }

        /// <summary>
        /// An empty mail counts as valid; only a non-empty, malformed address makes this false.
        /// </summary>
        public bool IsMail
        {
            get
            {
                if (GetMembreMail() != "" && !FormatString.IsMail(GetMembreMail()))
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// True when the mail is valid or empty and consent is given, so an empty mail with consent
        /// still returns true.
        /// </summary>
        public bool IsPostEMail
        {
            get
            {
                if (IsMail && GetMembreOkMail())
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Uses the same completeness rule as GetAge. The DateTime constructor still throws
        /// ArgumentOutOfRangeException for a day that doesn't exist in the month, such as day 31
        /// with month 2.
        /// </summary>
        public DateTime? GetMembreDateDeNaissance()
        {
            if (_Membre["jj1"] != null && _Membre["mm1"] != null && _Membre["aa1"] != null && (short)_Membre["jj1"] != 0 && (short)_Membre["mm1"] != 0 && (short)_Membre["aa1"] != 0)
                return new DateTime(GetMembreAA1(), GetMembreMM1(), GetMembreJJ1());

            return null;
        }
        #endregion
    }
}
