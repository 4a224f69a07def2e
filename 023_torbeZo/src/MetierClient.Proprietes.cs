/*
 * Reads and writes the fields of a client, meaning a member row held in `_Membre` plus its family
 * row `_FamilleClient` and that family's "adresses" table, and runs several client-level
 * operations. The setters normalize their input before storing it: most text is trimmed, names,
 * mail, ident, postcode and city are lowercased, and phone numbers go through
 * `StringSQL.PhoneNumberToSQL`. The family `flag` integer packs two values: bit 0 holds the
 * account type and bits 1–4 hold the client type. `ToChef`, `ToClient` and `ToMembre` change which
 * member of a family is its head, using replication instructions inside a transaction and
 * re-sending each affected card. `RetourClientEnDoublon` finds likely duplicates by building, for
 * each member, a SQL query that sums Levenshtein distances through `CreateQuery` and its two
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using Replication = RepGestionBase.Replication;
using RepMetier;
using RepGestionSQL;
using TemplateObjet;
using LoadResources;
using norroZo.IMail;
using System.ComponentModel;
using DalvaFen;
using TemplateObjet.API;
using API = TemplateObjet.API;
using DalvaFen.Constantes;
using System.Security.Permissions;
using System.Threading;
using System.Security.Principal;
using System.Runtime.Remoting;

namespace torbeZo
{
    public partial class MetierClient : CMetier
    {
        #region PROPERTY
        /// <summary>
        /// Unboxes the stored value directly, so the "chef" column must hold a bool; a null would
        /// make the cast throw.
        /// </summary>
        public bool GetMembreChef()
        {
            return (bool)this._Membre["chef"];
        }

        /// <summary>
        /// A null memo is returned as "" so callers always get a string.
        /// </summary>
        public string GetMembreMemo()
        {
            if (this._Membre["memo"] == null)
                return "";
            return (string)this._Membre["memo"];
        }

        /// <summary>
        /// Each address getter reads the "adresses" table reached through the family row, not the
        /// member row, so every member of a family sees the same address.
        /// </summary>
        public long GetAdressesNoAdresses()
        {
            return (long)this._FamilleClient.GetTable("adresses")["no_adresses"];
        }

        public string GetAdressesAdresse1()
        {
            return (string)this._FamilleClient.GetTable("adresses")["adresse1"];
        }

        public string GetAdressesAdresse2()
        {
            return (string)this._FamilleClient.GetTable("adresses")["adresse2"];
        }

        public string GetAdressesAdresse3()
        {
            return (string)this._FamilleClient.GetTable("adresses")["adresse3"];
        }

        public string GetAdressesCodePostal()
        {
            return (string)this._FamilleClient.GetTable("adresses")["code_postal"];
        }

        public string GetAdressesVille()
        {
            return (string)this._FamilleClient.GetTable("adresses")["ville"];
        }

        public string GetAdressesFax()
        {
            return (string)this._FamilleClient.GetTable("adresses")["fax"];
        }

        public string GetAdressesTel1()
        {
            return (string)this._FamilleClient.GetTable("adresses")["tel1"];
        }

        public long GetAdressesNoPays()
        {
            return (long)this._FamilleClient.GetTable("adresses")["no_pays"];
        }

        /// <summary>
        /// The creation date belongs to the family row, not to the member.
        /// </summary>
        public DateTime GetFamilleClientDateCreate()
        {
            return (DateTime)this._FamilleClient["date_create"];
        }

        public string GetMembreAddressFull()
        {
            return API.FormatString.SansChaineVide(this.GetAdressesAdresse1(), this.GetAdressesAdresse2(), this.GetAdressesAdresse3());
        }

        /// <summary>
        /// Each '§' in the memo becomes a newline, for example "a§b" is stored as "a", newline,
        /// "b". A null memo is stored as "", which matches what `GetMembreMemo` returns for a
        /// missing memo.
        /// </summary>
        public void SetMembreMemo(string memo)
        {
            if (memo != null)
                this._Membre["memo"] = memo.Replace("§", "\n");
            else
                this._Membre["memo"] = "";
        }

        public void SetMembreNoFamilleClient(long NoFamilleClient)
        {
            this._Membre["no_familleclient"] = (object)NoFamilleClient;
        }

        public void SetMembreChef(bool Chef)
        {
            this._Membre["chef"] = (object)Chef;
        }

        /// <summary>
        /// The ident is stored trimmed and lowercased. A null argument throws here because `Trim`
        /// is called on it, unlike the phone setters, which accept null.
        /// </summary>
        public void SetMembreIdent(string ident)
        {
            this._Membre["ident"] = (object)ident.Trim().ToLower();
        }

        public void SetMembreNom(string nom)
        {
            this._Membre["nom"] = (object)nom.Trim().ToLower();
        }

        public void SetMembrePrenom(string prenom)
        {
            this._Membre["prenom"] = (object)prenom.Trim().ToLower();
        }

        /// <summary>
        /// A null phone is turned into "" before trimming, so the conversion always receives a
        /// string.
        /// </summary>
        public void SetMembreTel2(string tel2)
        {
            this._Membre["tel2"] = (object)StringSQL.PhoneNumberToSQL(tel2?.Trim() ?? "");
        }

        public void SetMembreTel1(string tel1)
        {
            this._Membre["tel1"] = (object)StringSQL.PhoneNumberToSQL(tel1?.Trim() ?? "");
        }

        public void SetMembreMail(string mail)
        {
            this._Membre["mail"] = (object)mail.Trim().ToLower();
        }

        public void SetMembreJJ1(short jj1)
        {
            this._Membre["jj1"] = (object)jj1;
        }

        public void SetMembreJJ2(short jj2)
        {
            this._Membre["jj2"] = (object)jj2;
        }

        public void SetMembreJJ3(short jj3)
        {
            this._Membre["jj3"] = (object)jj3;
        }

        public void SetMembreMM1(short mm1)
        {
            this._Membre["mm1"] = (object)mm1;
        }

        public void SetMembreMM2(short mm2)
        {
            this._Membre["mm2"] = (object)mm2;
        }

        public void SetMembreMM3(short mm3)
        {
            this._Membre["mm3"] = (object)mm3;
        }

        public void SetMembreAA1(short aa1)
        {
            this._Membre["aa1"] = (object)aa1;
        }

        public void SetMembreAA2(short aa2)
        {
            this._Membre["aa2"] = (object)aa2;
        }

        public void SetMembreAA3(short aa3)
        {
            this._Membre["aa3"] = (object)aa3;
        }

        public void SetMembreCrit1(short Crit1)
        {
            this._Membre["crit1"] = (object)Crit1;
        }

        public void SetMembreCrit2(short Crit2)
        {
            this._Membre["crit2"] = (object)Crit2;
        }

        public void SetMembreCrit3(short Crit3)
        {
            this._Membre["crit3"] = (object)Crit3;
        }

        /// <summary>
        /// The enum is stored as its short value, the same column type the other small numeric
        /// fields use.
        /// </summary>
        public void SetMembreSexe(Sexe Sexe)
        {
            this._Membre["sexe"] = (object)(short)Sexe;
        }

        /// <summary>
        /// The birth date is split into the separate year, month and day columns aa1, mm1 and jj1.
        /// For example, 1980-03-07 stores aa1=1980, mm1=3 and jj1=7.
        /// </summary>
        public void SetMembreDateDeNaissance(DateTime? Date)
        {
            if (Date.HasValue)
            {
                this.SetMembreAA1((short)Date.Value.Year);
                this.SetMembreMM1((short)Date.Value.Month);
                this.SetMembreJJ1((short)Date.Value.Day);
            }
            else
            {
                // With no date, all three parts are set to 0, which clears the stored birth date.
                this._Membre["jj1"] = (object)0;
                this._Membre["mm1"] = (object)0;
                this._Membre["aa1"] = (object)0;
            }
        }

        public override string GetQualification()
        {
            return string.Format(" [{0} {1} {2} {3}]", (object)this.GetMembreNom(), (object)this.GetMembrePrenom(), (object)this.GetAdressesCodePostal(), (object)this.GetMembreMail());
        }

        /// <summary>
        /// Address lines are trimmed but keep their case, while postcode and city are also
        /// lowercased. A null argument throws on `Trim`.
        /// </summary>
        public void SetAdressesAdresse1(string adresse1)
        {
            this._FamilleClient.GetTable("adresses")["adresse1"] = (object)adresse1.Trim();
        }

        public void SetAdressesAdresse2(string adresse2)
        {
            this._FamilleClient.GetTable("adresses")["adresse2"] = (object)adresse2.Trim();
        }

        public void SetAdressesAdresse3(string adresse3)
        {
            this._FamilleClient.GetTable("adresses")["adresse3"] = (object)adresse3.Trim();
        }

        public void SetAdressesCodePostal(string code_postal)
        {
            this._FamilleClient.GetTable("adresses")["code_postal"] = (object)code_postal.Trim().ToLower();
        }

        public void SetAdressesVille(string ville)
        {
            this._FamilleClient.GetTable("adresses")["ville"] = (object)ville.Trim().ToLower();
        }

        /// <summary>
        /// As with the member phones, a null fax becomes "" before `PhoneNumberToSQL` is applied.
        /// </summary>
        public void SetAdressesFax(string fax)
        {
            this._FamilleClient.GetTable("adresses")["fax"] = (object)StringSQL.PhoneNumberToSQL(fax?.Trim() ?? "");
        }

        public void SetAdressesTel1(string tel1)
        {
            this._FamilleClient.GetTable("adresses")["tel1"] = (object)StringSQL.PhoneNumberToSQL(tel1?.Trim() ?? "");
        }

        /// <summary>
        /// A null country is stored as a null value, and `GetAdressesNoPays` would then throw when
        /// it casts to long.
        /// </summary>
        public void SetAdressesNoPays(long? no_pays)
        {
            this._FamilleClient.GetTable("adresses")["no_pays"] = (object)no_pays;
        }

        public void SetFamilleClientDateCreate(DateTime date_create)
        {
            this._FamilleClient["date_create"] = (object)date_create;
        }

        /// <summary>
        /// The packed family flag: bit 0 (mask 1) is the account type and bits 1–4 (mask 30) are
        /// the client type. Both typed setters rewrite only their own bits.
        /// </summary>
        private int Flag
        {
            get
            {
                return (int)this._FamilleClient["flag"];
            }
            set
            {
                this._FamilleClient["flag"] = (object)value;
            }
        }

        /// <summary>
        /// The value that `_FamilleClient.GetOldValue` gives for "flag". The two change-detection
        /// properties below compare it with the current flag.
        /// </summary>
        private int FlagOld
        {
            get
            {
                return (int)this._FamilleClient.GetOldValue("flag");
            }
        }

        public void SetFamilleClientNoMagasin(long no_magasin)
        {
            this._FamilleClient["no_magasin"] = (object)no_magasin;
        }

        public void SetFamilleClientTypeClient(TypeClient TypeClient)
        {
            // A family with a company name cannot be a private client, so a request for
            // Particulier is turned into Entreprise whenever `GetMembreRaisonSocial` is not empty.
            if (this.GetMembreRaisonSocial() != "" && TypeClient == TypeClient.Particulier)
                TypeClient = TypeClient.Entreprise;
            // -31 is every bit except 2, 4, 8 and 16, so the AND clears only the client-type bits
            // before the new value is added. For example, flag 23 (10111b) & -31 gives 1, and
            // adding a value of 4 gives 5. This relies on the `TypeClient` value staying inside
            // mask 30.
            this.Flag = (this.Flag & -31) + (int)TypeClient;
        }

        public void SetFamilleClientTypeCompte(TypeCompte TypeCompte)
        {
            // -2 clears only bit 0, keeping the client-type bits, and then the account type is
            // added into that bit.
            this.Flag = (this.Flag & -2) + (int)TypeCompte;
        }

        public TypeClient GetFamilleClientTypeClient()
        {
            // Masks out bit 0 and any bits above 16, keeping only the client-type bits.
            return (TypeClient)(this.Flag & 30);
        }

        /// <summary>
        /// True when the account type is now `BaseFusionne` and bit 0 differs from its old value,
        /// meaning the account type has just been switched to merged.
        /// </summary>
        private bool IsFusionAFaire
        {
            get
            {
                return this.GetFamilleClientTypeCompte() == TypeCompte.BaseFusionne && ((this.Flag & 1) != (this.FlagOld & 1));
            }
        }

        /// <summary>
        /// The mirror of `IsFusionAFaire`: true when bit 0 has just changed and the account type is
        /// now `BaseUnique`.
        /// </summary>
        private bool IsAnnulationCompteUnique
        {
            get
            {
                return this.GetFamilleClientTypeCompte() == TypeCompte.BaseUnique && ((this.Flag & 1) != (this.FlagOld & 1));
            }
        }

        public TypeCompte GetFamilleClientTypeCompte()
        {
            return (TypeCompte)(this.Flag & 1);
        }

        public long GetFamilleClientNoMagasin()
        {
            return (long)this._FamilleClient["no_magasin"];
        }

        /// <summary>
        /// Static, so the two slots are shared by all `MetierClient` instances in the process.
        /// </summary>
        private static SemaphoreSlim Semaphore = new SemaphoreSlim(2);
        /// <summary>
        /// These country lookups are static and shared by every instance.
        /// </summary>
        private static Dictionary<string, long> _Pays = new Dictionary<string, long>();
        private static Dictionary<long, string> _paysCodeIso = new Dictionary<long, string>();
        private static Dictionary<long, string> _paysNom = new Dictionary<long, string>();

        /// <summary>
        /// Structure représentant un filtage des clients
        /// </summary>
        [Description("Structure représentant un filtage des clients")]
        public class DorrilixFiltreClient
        {
            /// <summary>
            /// Filtre par numéro interne de clients
            /// </summary>
            [Description("Filtre par numéro interne de clients")]
            public long[] Nos = null;

            /// <summary>
            /// Filtre par adresses mails
            /// </summary>
            [Description("Filtre par adresses mails")]
            public string[] Mails = null;

            /// <summary>
            /// Filtre par référence externe
            /// </summary>
            [Description("Filtre par référence externe")]
            public string[] ExtRefs = null;

            /// <summary>
            /// Ne renvoyer que les clients modifiés depuis la date spécifiée
            /// </summary>
            [Description("Ne renvoyer que les clients modifiés depuis la date spécifiée")]
            public DateTime? DerniereDateModif = null;

            /// <summary>
            /// Ne renvoyer que les clients qui sont passés en vente depuis
            /// </summary>
            [Description("Ne renvoyer que les clients qui sont passés en vente depuis")]
            public DateTime? DerniereDateVente = null;

            /// <summary>
            /// Ne renvoyer que les clients dont la carte à changer
            /// </summary>
            [Description("Ne renvoyer que les clients dont la carte à changer")]
            public DateTime? CarteModifier = null;
        }

        /// <summary>
        /// Makes `No_Membre` the head of its family, all inside one transaction. The cards are
        /// loaded before the transaction starts, then each one is re-sent with the `ToChef`
        /// modification type.
        /// </summary>
        public static void ToChef(ContexteMetier ContexteMetier, long No_Membre)
        {
            Replication.Instructions instructions = new Replication.Instructions();
            // First clears "chef" on every member whose family is the one containing `No_Membre`;
            // the {0} placeholder is bound to the no_membre field.
            instructions.Add((Replication.Instruction)new Replication.InsUpdateConditionMagic("membre", new Replication.Field[1] { new Replication.Field("chef", false) }, "membre.no_familleclient IN(SELECT no_familleclient FROM membre WHERE no_membre = {0})", new Replication.Field[1] { new Replication.Field("no_membre", (long)No_Membre) }));
            // Sets the flag on the target after the family-wide reset, so the target is the only
            // head left. Reversing the two instructions would leave no head at all.
            instructions.Add((Replication.Instruction)new Replication.InsUpdateMagic("membre", new Replication.Field[1] { new Replication.Field("chef", true) }, new long? ((long)No_Membre)));
            List<MetierCarteClient> liste = MetierCarteClient.LoadFromCarteClient(ContexteMetier, null, No_Membre: new long?(No_Membre));
            ContexteMetier.Transaction();
            try
            {
                ContexteMetier.SendToReplicateur(instructions, RepPriorities.TransactionnelRollback);
                foreach (MetierCarteClient metierCarteClient in liste)
                    metierCarteClient.SendToReplicateurHisCarte(ContexteMetier, MetierCarteClient.TypeModification.ToChef);
                ContexteMetier.Commit();
            }
            catch (CancelException)
            {
                // A `CancelException` rolls back and returns normally without reaching the caller.
                // Any other exception rolls back and is rethrown.
                ContexteMetier.RollBack();
            }
            catch
            {
                ContexteMetier.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Makes the member the head of a family of its own, unless it is already a head, in which
        /// case nothing changes.
        /// </summary>
        public static void ToClient(ContexteMetier ContexteMetier, long No_Membre)
        {
            MetierClient metierClient = MetierClient.LoadFromClient(ContexteMetier, No_Membre, null);
            List<MetierCarteClient> metierCarteClientList = MetierCarteClient.LoadFromCarteClient(ContexteMetier, null, No_Membre: new long?(No_Membre));
            if (metierClient.GetMembreChef())
                return;
            ContexteMetier.Transaction();
            try
            {
                // `CloneTClassTable` is given a set holding only "membre" before the member is
                // made head and saved through `Sauvegarde` in the same transaction.
                HashSet<string> tables = new HashSet<string>();
                tables.Add("membre");
                metierClient._FamilleClient.CloneTClassTable(tables);
                metierClient.SetMembreChef(true);
                metierClient.Sauvegarde(ContexteMetier, false);
                foreach (MetierCarteClient metierCarteClient in metierCarteClientList)
                    metierCarteClient.SendToReplicateurHisCarte(ContexteMetier, MetierCarteClient.TypeModification.ToClient);
                ContexteMetier.Commit();
            }
            catch (CancelException)
            {
                ContexteMetier.RollBack();
            }
            catch
            {
                ContexteMetier.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Moves member `No_Membre_De` into the family of member `No_Membre_Ver` as a non-head
        /// member, then re-sends its cards with the `ToMembre` modification type.
        /// </summary>
        public static void ToMembre(ContexteMetier ContexteMetier, long No_Membre_De, long No_Membre_Ver)
        {
            MetierMembre.LoadFromMembre(ContexteMetier, No_Membre_De);
            // Reads the target family number directly. The id is a long, so concatenating it into
            // the SQL gives only digits.
            long num1 = (long)ContexteMetier.SQLReader("SELECT no_familleclient FROM membre WHERE no_membre = " + (object)No_Membre_Ver);
            List<MetierCarteClient> liste = MetierCarteClient.LoadFromCarteClient(ContexteMetier, null, No_Membre: new long?(No_Membre_De));
            Replication.Instructions instructions = new Replication.Instructions();
            long num2 = num1;
            // One instruction both changes the member's family and clears its head flag, so the
            // moved member never becomes a second head in the new family.
            instructions.Add((Replication.Instruction)new Replication.InsUpdateMagic("membre", new Replication.Field[2] { new Replication.Field("no_familleclient", num2), new Replication.Field("chef", false) }, new long? ((long)No_Membre_De)));
            ContexteMetier.Transaction();
            try
            {
                ContexteMetier.SendToReplicateur(instructions, RepPriorities.TransactionnelRollback);
                foreach (MetierCarteClient metierCarteClient in liste)
                    metierCarteClient.SendToReplicateurHisCarte(ContexteMetier, MetierCarteClient.TypeModification.ToMembre);
                ContexteMetier.Commit();
            }
            catch (CancelException)
            {
                ContexteMetier.RollBack();
            }
            catch
            {
                ContexteMetier.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Joins ident, first name and last name with single spaces, passing each through
        /// `FormatString.StylePrenom`.
        /// </summary>
        public string GetMembreFullName()
        {
            return API.FormatString.StylePrenom(this.GetMembreIdent()) + " " + API.FormatString.StylePrenom(this.GetMembrePrenom()) + " " + API.FormatString.StylePrenom(this.GetMembreNom());
        }

        public string GetAdressesRaisonSociale()
        {
            return (string)this._FamilleClient.GetTable("adresses")["raisonsociale"];
        }

        /// <summary>
        /// Unlike the other address setters, the company name is stored as given, without trimming.
        /// </summary>
        public void SetAdressesRaisonSociale(string raisonsociale)
        {
            this._FamilleClient.GetTable("adresses")["raisonsociale"] = (object)raisonsociale;
        }


        /// <summary>
        /// Envoyer un message au client
        /// </summary>
        /// <param name="isMail">Faire un envoi par mail?</param>
        /// <param name="IsSMS">Faire un envoi par sms?</param>
        /// <param name="Sujet">UNIQUEMENT POUR EMAILS: Sujet du mail</param>
        /// <param name="Body">Contenu du mail ou du sms, pour le code voir la description de : norroZo.IMail.UMessage</param>
        /// <param name="Attachments">UNIQUEMENT POUR EMAILS: Fichiers attachés au message, pour transmettre plusieurs fichier utiliser la classe RepGestionBase.Utilitaire.IMessage.UMessageAttachmentZip</param>
        /// <returns>Au moins un message a bien été envoyer</returns>
        public bool SendMessage(ContexteMetier ContexteMetier, bool isMail, bool IsSMS, string Sujet = "", string Body = "", IEnumerable<UMessageAttachment> Attachments = null)
        {
            // The short body uses only the first 160 characters of `Body` before HTML conversion.
            // For example, a 200-character body is cut to 160, while the full text stays in
            // `BigBody`.
            UMessage M = new UMessage()
            {
                Subject = Sujet,
                Priority = IMailPriorities.Normal,
                SmallBody = UMessage.ConvertHtmlMsg((Body.Length > 160) ? Body.Substring(0, 160) : Body),
                BigBody = Body
            };

            //Definition des dest.
            if (isMail && IsMail)
                M.AddRecipient(this.GetMembreMail());
            // SMS uses the member's first phone if it suits the country, otherwise the second. At
            // most one SMS recipient is added.
            if (IsSMS)
            {
                // The country's ISO code is read through the address's `no_pays`, which
                // `UMessageSMS` needs to check the number and build its international form.
                string Iso = (string)(ContexteMetier.SQLReader(string.Format("SELECT codeiso FROM pays WHERE no_pays = {0}", GetAdressesNoPays())));
                if (UMessageSMS.IsCompatible(GetMembreTel1(), Iso))
                    M.AddRecipient("sms://" + UMessageSMS.IntPhoneNumber(GetMembreTel1(), Iso));
                else if (UMessageSMS.IsCompatible(GetMembreTel2(), Iso))
                    M.AddRecipient("sms://" + UMessageSMS.IntPhoneNumber(GetMembreTel2(), Iso));
            }

            //Avant on vérifie qu'on peut envoyer le message.
            if (M.Recipients.Length == 0)
                return false;

            //On défini les attachements.
            if (Attachments != null)
            {
                foreach (UMessageAttachment Att in Attachments)
                    M.AddAttachment(Att);
            }


            //Envoie et log
            using (var usesLog = ContexteMetier.UseLog("MsgCli"))
            {
                // Each recipient gets its own log line inside the "MsgCli" log scope, before the
                // single `Send` call.
                foreach (string Dest in M.Recipients)
                {
                    ContexteMetier.Logs.Info($"{Dest} {GetMembreNom().ToUpper()} {GetMembrePrenom()} {GetAdressesCodePostal()} <br/> {Body}");
                }
                M.Send(ContexteMetier);
            }

            // True means at least one recipient was added and `Send` returned without throwing;
            // delivery itself is not checked here.
            return true;
        }

        /// <summary>
        /// Produces 16 values, each followed by ';' (the last one too): ident, last name, first
        /// name, the two member phones, sex, mail, the three address lines, postcode, city, address
        /// phone, fax, country number and creation date.
        /// </summary>
        public override string ToString()
        {
            StringBuilder Result = new StringBuilder();

            // Any ';' inside a value is replaced by ',' so the field count stays fixed. A null
            // value appends nothing and leaves an empty field.
            Result.Append(this.GetMembreIdent()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetMembreNom()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetMembrePrenom()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetMembreTel1()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetMembreTel2()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetMembreSexe().ToString());
            Result.Append(";");
            Result.Append(this.GetMembreMail()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetAdressesAdresse1()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetAdressesAdresse2()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetAdressesAdresse3()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetAdressesCodePostal()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetAdressesVille()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetAdressesTel1()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetAdressesFax()?.Replace(';', ','));
            Result.Append(";");
            Result.Append(this.GetAdressesNoPays().ToString());
            Result.Append(";");
            // The creation date is written with `StringSQL.FormatSQLDate`, not the default
            // `DateTime` format.
            Result.Append(StringSQL.FormatSQLDate(this.GetFamilleClientDateCreate()));
            Result.Append(";");

            return Result.ToString();
        }

        /// <summary>
        /// Récupérer les clés associés au membres pour le préfix
        /// </summary>
        /// <param name="ctx">Contexte</param>
        /// <param name="prefix">Le prefix pour trouver la clé!</param>
        /// <returns>Liste des clé associé au membre!</returns>
        public List<string> ObtenirClesExterieures(ContexteMetier ctx, string prefix)
        {
            // Returns the distinct keys stored for this member under the trimmed prefix. The
            // prefix is escaped with `FormatString.SqlEscape` before it goes into the quoted SQL
            // literal.
            return ctx.SqlList<string>($"SELECT DISTINCT cle FROM cachemembre WHERE no_membre = {this.GetMembreNoMembre()} AND prefix = '{API.FormatString.SqlEscape(prefix.Trim())}'");
        }

        /// <summary>
        /// Ajouter une nouvelle clé associé a un membre
        /// </summary>
        /// <param name="ctx">Contexte</param>
        /// <param name="prefix">Le prefix pour trouver la clé!</param>
        /// <param name="cle">La clé associé au membre!</param>
        public void AjoutCleExterieure(ContexteMetier ctx, string prefix, string cle)
        {
            // The insert needs this member's number, so a member not yet created in the database
            // is rejected with an exception.
            if (this.IsCreation())
            {
                throw new Exception($"AjoutCleExterieure ne fonctionne que sur les membres créés et existants dans la base !");
            }
            Replication.Instructions ins = new Replication.Instructions();
            // The prefix and key are sent as given, without the lowercasing and duplicate check
            // that `AddCleExterieur` applies.
            ins.Add(new Replication.InsInsertMagic("cachemembre", new Replication.Field("prefix", prefix), new Replication.Field("cle", cle), new Replication.Field("no_membre", this.GetMembreNoMembre())));
            // The insert is sent outside any transaction and addressed to the client's store
            // number, so it takes effect regardless of any later rollback.
            ctx.SendToReplicateur(ins, this.RepPriorities, magasins: new string[] { this.GetFamilleClientNoMagasin().ToString() }, transactional: false);
        }

        /// <summary>
        /// Anonymisation d'un client
        /// </summary>
        /// <param name="ctx">Contexte</param>
        /// <param name="quarantaine">Mettre en quarantaine</param>
        public void AnonymisationRGPD(ContexteMetier ctx, bool quarantaine = true)
        {
            // The fields go through the normal setters, so the phones are cleared through
            // `PhoneNumberToSQL("")`. The address, sex and birth date are not changed here.
            this.SetMembreMail("");
            this.SetMembreNom("");
            this.SetMembrePrenom("");
            this.SetMembreTel1("");
            this.SetMembreTel2("");

            //On supprime toutes les listes de diffusions du client
            RemoveListDiffustionAll();

            // Quarantine is on by default. Passing false anonymizes the client without
            // quarantining it.
            if (quarantaine) this.SetMembreQuarantaine(true);

            // Nothing is persisted until this save, so the cleared fields, the removed lists and
            // the quarantine flag are all written together.
            this.Sauvegarde(ctx);
        }

        /// <summary>
        /// Suppression physique d'un client
        /// </summary>
        /// <param name="ctx">Contexte</param>
        public void Delete(ContexteMetier ctx)
        {
            // Anonymizes with quarantine and saves; no row is removed by this method.
            this.AnonymisationRGPD(ctx);
        }

        /// <summary>
        /// Déclaration d'une clé externe pour le client
        /// </summary>
        /// <param name="Prefix">Catégorie/Préfix de la clé externe</param>
        /// <param name="Cle">La clé externe</param>
        public void AddCleExterieur(string Prefix, string Cle)
        {
            // Both parts are lowercased before the check. The comparison below is exact, so an
            // already-stored pair with uppercase letters would not count as a match.
            Prefix = Prefix.ToLower();
            Cle = Cle.ToLower();
            bool has = false;
            TClassTables ts = _Membre.GetTables("cachemembre");
            // Scans the member's in-memory "cachemembre" tables. Only these tables change; nothing
            // is written to the database here.
            foreach (RepMetier.TClassTable t in ts)
            {
                if ((string)t["prefix"] == Prefix && (string)t["cle"] == Cle)
                {
                    has = true;
                    break;
                }
            }
            // An identical prefix and key pair is added only once, so calling this twice with the
            // same values leaves a single row.
            if (!has)
            {
                TClassTable t = ts.AddNewClassTable();
                t["prefix"] = Prefix;
                t["cle"] = Cle;
            }
        }

        /// <summary>
        /// Scans at most 1000 members, ordered by t_lastmaj, and returns each one that has close
        /// matches together with those matches. The `RechercheCorrespondance` flags choose which
        /// fields are compared.
        /// </summary>
        public static List<ClientDouble> RetourClientEnDoublon(ContexteMetier ContexteMetier, RechercheCorrespondance RechercheCorrespondance = (RechercheCorrespondance.All))
        {
            List<ClientDouble> ClientDoubleR = new List<ClientDouble>();

            List<long> nomembres = new List<long>();

            ContexteMetier.SQLReader("SELECT no_membre FROM membre ORDER BY t_lastmaj limit 1000", (result) =>
            {
                nomembres.Add(result.DataReader.GetInt64(0));
            });


            // One progress step is set up, with the number of members read as its total.
            ContexteMetier.ProgressTraitment.Stats.ClearSteps();
            ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Traitement en cours"), LoadPack.Translate("Recherche des clients en doublons"), true));
            ContexteMetier.ProgressTraitment.Stats.ChangeToStep(0, nomembres.Count);


            ClientDouble clientdouble = new ClientDouble();
            HashSet<long> clientenfusion = new HashSet<long>();

            foreach (long No_Membre in nomembres)
            {   
                // A member already found as a match of an earlier member is not searched again, so
                // a group is not reported a second time from its other side.
                if(!clientenfusion.Contains(No_Membre))
                {
                    clientdouble.No_Membre = No_Membre;
                    // `clientdouble` is reused across members until one of them has matches. Its
                    // `No_Membre` is overwritten each time, and its match list stays empty until
                    // then.
                    ContexteMetier.SQLReader(CreateQuery(ContexteMetier, No_Membre, RechercheCorrespondance), result =>
                    {
                        ClientIndice clientindice = new ClientIndice();
                        clientindice.No_Membre = result.DataReader.GetInt64(0);

                        int Indice = result.DataReader.GetInt32(1);
                        int MaxIndice = result.DataReader.GetInt32(2);
                        // The score is the summed distance divided by the maximum possible. For
                        // example, distances adding to 3 with a maximum of 35 give about 0.086. If
                        // no flag is set, the maximum is 0 and 0.0/0.0 is NaN, which fails the
                        // test below, so nothing matches.
                        clientindice.Indice = ((double)Indice) / ((double)MaxIndice);

                        // Only scores strictly below 1 count. A candidate whose every compared
                        // field sits exactly at its tolerance, or is empty on one side, scores 1
                        // and is dropped.
                        if (clientindice.Indice < 1)
                        {
                            if(!clientenfusion.Contains(clientindice.No_Membre))
                                clientenfusion.Add(clientindice.No_Membre);

                            clientdouble.MembreFusion.Add(clientindice);
                        }
                    });

                    ContexteMetier.ProgressTraitment.Stats.CurrentNbMade++;
                    // A fresh `ClientDouble` is started only after one is kept, so a stored result
                    // is never changed by later members.
                    if (clientdouble.MembreFusion.Count > 0)
                    {
                        ClientDoubleR.Add(clientdouble);
                        clientdouble = new ClientDouble();
                    }
                }
            }

            // The full client objects are loaded only for the kept results, after the scan is
            // finished.
            foreach (ClientDouble client in ClientDoubleR)
            {
                client.MetierClient = LoadFromClient(ContexteMetier, client.No_Membre);
                foreach (ClientIndice clientInd in client.MembreFusion)
                {
                    clientInd.MetierClient = LoadFromClient(ContexteMetier, clientInd.No_Membre);
                    // The pair is flagged as "not a duplicate" if "membrenotdouble" holds it in
                    // either direction.
                    ContexteMetier.SQLReader($"SELECT no_membre FROM membrenotdouble WHERE (no_membre = {client.No_Membre} AND no_membredouble = {clientInd.No_Membre}) OR (no_membre = {clientInd.No_Membre} AND no_membredouble = {client.No_Membre})", (result) =>
                    {
                        clientInd.MembreNotDouble = true;
                    });
                }
            }
            return ClientDoubleR;
        }

        /// <summary>
        /// Builds the duplicate query for one member. The SELECT gives each candidate's summed
        /// distance and the maximum possible sum, and the WHERE keeps candidates whose every chosen
        /// field is within its own tolerance, excluding the member itself.
        /// </summary>
        public static string CreateQuery(ContexteMetier ContexrMetier, long No_Membre, RechercheCorrespondance RechercheCorrespondance = (RechercheCorrespondance.All))
        {
            int ToleranceMax = 0;

            StringBuilder Query = new StringBuilder();
            MetierClient metierClient = LoadFromClient(ContexrMetier, No_Membre);

            // On the empty builder, inserting at index 0 is the same as appending.
            Query.Insert(0, $"SELECT m.no_membre,  ");

            if ((RechercheCorrespondance & RechercheCorrespondance.NomPrenom) == RechercheCorrespondance.NomPrenom)
            {
                // Each distance term is followed by " + ", and the final " 0" closes the sum. For
                // example, NomPrenom alone gives "SELECT m.no_membre, (nom term) + (prenom term) +
                // 0, 4".
                CorrespondanceQueryDisantance(Query, "m.nom", metierClient.GetMembreNom(), 2, ref ToleranceMax);
                Query.Append(" + ");
                CorrespondanceQueryDisantance(Query, "m.prenom", metierClient.GetMembrePrenom(), 2, ref ToleranceMax);
                Query.Append(" + ");
            }

            if ((RechercheCorrespondance & RechercheCorrespondance.Adresse) == RechercheCorrespondance.Adresse)
            {
                CorrespondanceQueryDisantance(Query, "ad.adresse1", metierClient.GetAdressesAdresse1(), 5, ref ToleranceMax);
                Query.Append(" + ");
                CorrespondanceQueryDisantance(Query, "ad.adresse2", metierClient.GetAdressesAdresse2(), 5, ref ToleranceMax);
                Query.Append(" + ");
                CorrespondanceQueryDisantance(Query, "ad.adresse3", metierClient.GetAdressesAdresse3(), 5, ref ToleranceMax);
                Query.Append(" + ");
            }

            if ((RechercheCorrespondance & RechercheCorrespondance.CodePostalVille) == RechercheCorrespondance.CodePostalVille)
            {
                CorrespondanceQueryDisantance(Query, "ad.code_postal", metierClient.GetAdressesCodePostal(), 2, ref ToleranceMax);
                Query.Append(" + ");
                CorrespondanceQueryDisantance(Query, "ad.ville", metierClient.GetAdressesVille(), 4, ref ToleranceMax);
                Query.Append(" + ");
            }

            if ((RechercheCorrespondance & RechercheCorrespondance.Mail) == RechercheCorrespondance.Mail)
            {
                CorrespondanceQueryDisantance(Query, "m.mail", metierClient.GetMembreMail(), 2, ref ToleranceMax);
                Query.Append(" + ");
            }
                
            if ((RechercheCorrespondance & RechercheCorrespondance.Tel) == RechercheCorrespondance.Tel)
            {
                CorrespondanceQueryDisantance(Query, "m.tel1", metierClient.GetMembreTel1(), 2, ref ToleranceMax);
                Query.Append(" + ");
                CorrespondanceQueryDisantance(Query, "m.tel2", metierClient.GetMembreTel2(), 2, ref ToleranceMax);
                Query.Append(" + ");
                CorrespondanceQueryDisantance(Query, "ad.tel1", metierClient.GetAdressesTel1(), 2, ref ToleranceMax);
                Query.Append(" + ");
                CorrespondanceQueryDisantance(Query, "ad.fax", metierClient.GetAdressesFax(), 2, ref ToleranceMax);
                Query.Append(" + ");
            }

            // `ToleranceMax` is the sum of the tolerances of every field added. If all five groups
            // are selected it is 2+2+5+5+5+2+4+2+2+2+2+2 = 35.
            Query.AppendFormat(" 0, {0}", ToleranceMax);
            Query.Append(" FROM membre AS m ");
            Query.Append("LEFT JOIN familleclient AS fc USING(no_familleclient) ");
            Query.Append("LEFT JOIN adresses AS ad USING(no_adresses) ");
            // The WHERE clause repeats the same fields in the same groups, with each condition
            // followed by " AND ".
            Query.Append("WHERE ");


            if ((RechercheCorrespondance & RechercheCorrespondance.NomPrenom) == RechercheCorrespondance.NomPrenom)
            {
                CorrespondanceQuery(Query, "m.nom", metierClient.GetMembreNom(), 2);
                Query.Append(" AND ");
                CorrespondanceQuery(Query, "m.prenom", metierClient.GetMembrePrenom(), 2);
                Query.Append(" AND ");
            }
            
            if ((RechercheCorrespondance & RechercheCorrespondance.Adresse) == RechercheCorrespondance.Adresse)
            {
                CorrespondanceQuery(Query, "ad.adresse1", metierClient.GetAdressesAdresse1(), 5);
                Query.Append(" AND ");
                CorrespondanceQuery(Query, "ad.adresse2", metierClient.GetAdressesAdresse2(), 5);
                Query.Append(" AND ");
                CorrespondanceQuery(Query, "ad.adresse3", metierClient.GetAdressesAdresse3(), 5);
                Query.Append(" AND ");
            }

            if ((RechercheCorrespondance & RechercheCorrespondance.CodePostalVille) == RechercheCorrespondance.CodePostalVille)
            {
                CorrespondanceQuery(Query, "ad.code_postal", metierClient.GetAdressesCodePostal(), 2);
                Query.Append(" AND ");
                CorrespondanceQuery(Query, "ad.ville", metierClient.GetAdressesVille(), 4);
                Query.Append(" AND ");
            }

            if ((RechercheCorrespondance & RechercheCorrespondance.Mail) == RechercheCorrespondance.Mail)
            {
                CorrespondanceQuery(Query, "m.mail", metierClient.GetMembreMail(), 2);
                Query.Append(" AND ");
            }

            if ((RechercheCorrespondance & RechercheCorrespondance.Tel) == RechercheCorrespondance.Tel)
            {
                CorrespondanceQuery(Query, "m.tel1", metierClient.GetMembreTel1(), 2);
                Query.Append(" AND ");
                CorrespondanceQuery(Query, "m.tel2", metierClient.GetMembreTel2(), 2);
                Query.Append(" AND ");
                CorrespondanceQuery(Query, "ad.tel1", metierClient.GetAdressesTel1(), 2);
                Query.Append(" AND ");
                CorrespondanceQuery(Query, "ad.fax", metierClient.GetAdressesFax(), 2);
                Query.Append(" AND ");
            }

            // The trailing " AND " is closed by excluding the seed member itself.
            Query.AppendFormat(" m.no_membre <> {0} ", No_Membre);

            return Query.ToString();
        }

        /// <summary>
        /// Adds a condition on one field. If the seed value is empty it adds true. Otherwise a
        /// candidate passes when its column is empty or the edit distance is at most `Tolerance`;
        /// for example, "dupont" against "dupond" is 1, which passes a tolerance of 2.
        /// </summary>
        public static void CorrespondanceQuery(StringBuilder query, string Champ, string Chaine, int Tolerance)
        {
            // The seed value is lowercased and its quotes doubled in C#, while the column is
            // lowered in SQL, and both sides go through polaris_unaccent before levenshtein
            // compares them.
            if (Chaine != "")
                query.AppendFormat("(CASE WHEN {0} = '' THEN true ELSE levenshtein(polaris_unaccent('{1}'), polaris_unaccent(lower({0}))) <= {2} END)", Champ, Chaine.Replace("'", "''").ToLower(), Tolerance);
            else
                query.Append("true");           
        }


        /// <summary>
        /// Adds one field's score term to the sum. An empty column on either side scores the full
        /// `Tolerance`; otherwise the score is the plain edit distance.
        /// </summary>
        public static void CorrespondanceQueryDisantance(StringBuilder query, string Champ, string Chaine, int Tolerance, ref int Cpt)
        {
            if (Chaine != "")
            {
                query.AppendFormat("(CASE WHEN {0} = '' THEN {2} ELSE levenshtein(polaris_unaccent('{1}'), polaris_unaccent(lower({0}))) END)", Champ, Chaine.Replace("'", "''").ToLower(), Tolerance);
            }
            else
                query.Append(Tolerance);
            // `Cpt` always grows by `Tolerance`, even when the seed value is empty, so the ratio
            // in `RetourClientEnDoublon` uses the same maximum for every candidate.
            Cpt += Tolerance;
        }
        #endregion
    }
}
