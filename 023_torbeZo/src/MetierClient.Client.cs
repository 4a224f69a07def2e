/*
 * Exports client families as portable Client objects and imports such objects back into local
 * client records. GetClients reads one page of families in order of last modification, then family
 * number. Each Client gets the first member row read for its family, and the store key is written
 * back to cachemembre for members that had no external key. GetClient is the same query limited to
 * one row. Importation matches each incoming member to a local one through its external keys, then
 * either merges duplicates or skips the client. It then loads or creates the record, copies across
 * only the non-null fields and saves.
 */
using RepGestionBase;
using DalvaFen;
using RepMetier;
using System;
using System.Collections.Generic;
using norroZo;
using static norroZo.MetaCentral;



namespace torbeZo
{
    /// <summary>
    /// Métier permettant d'exporter un client pour le transmettre à un autre logiciel
    /// </summary>
    public partial class MetierClient : CMetier
    {
        [System.ComponentModel.Description("Client")]
        public partial class Client
        {
            [System.ComponentModel.Description("Adresse")]
            public string Adresse1;
            [System.ComponentModel.Description("Adresse")]
            public string Adresse2;
            [System.ComponentModel.Description("Adresse")]
            public string Adresse3;
            [System.ComponentModel.Description("Code postal")]
            public string CodePostal;
            [System.ComponentModel.Description("Ville")]
            public string Ville;
            [System.ComponentModel.Description("Téléphone lié à l'adresse")]
            public string AdresseTel1;
            [System.ComponentModel.Description("Fax lié à l'adresse")]
            public string AdresseFax;
            /// <summary>
            /// Looked up through the shared _Pays cache during import, keyed by its string form.
            /// </summary>
            [System.ComponentModel.Description("Numéro interne du pays dans Polaris")]
            public long? NoPays;
            /// <summary>
            /// Filled from the family's computed modification time, truncated to the second;
            /// passing it back to GetClients resumes the export from this family.
            /// </summary>
            [System.ComponentModel.Description("Date en UTC de la dernière modification")]
            public DateTime? DateModif;
            [System.ComponentModel.Description("Code de magasin lors de la création")]
            public int? CodeMagasin;

            /// <summary>
            /// Builds the display text from the three address lines, the postal code and the city;
            /// used in the import log messages.
            /// </summary>
            public override string ToString()
            {
                return TemplateObjet.API.FormatString.SansChaineVide(Adresse1, Adresse2, Adresse3, CodePostal, Ville);
            }

            /// <summary>
            /// Récupère une liste de clients au format port
            /// </summary>
            public static List<Client> GetClients(ContexteMetier ContexteMetier, MetaComportement MetaComportement, DateTime? DateModif, long? No_Membre, int Limit = 100)
            {

                // ws holds the optional family-number condition for rows tied on the resume
                // second, and ws2 holds the full WHERE condition; ws2 stays null until a filtering
                // mode is chosen.
                string ws = "";
                string ws2 = null;
                // Window expression: for each family, the latest t_lastmaj among the family, its
                // address, its members and their diffusion links, cut to whole seconds, so every
                // row of a family carries the same modification time.
                string sql = "date_trunc('seconds', MAX(greatest(fc.t_lastmaj, ad.t_lastmaj, greatest(m.t_lastmaj, cd.t_lastmaj))) OVER(PARTITION BY fc.no_familleclient))";

                // A member number with no date asks for that member's family only, with no date
                // condition at all.
                if (No_Membre != null && DateModif == null)
                {
                    ws2 = $" fc.no_familleclient = (SELECT no_familleclient FROM membre WHERE no_membre = {No_Membre}) ";
                }

                // With no resume date, every family from 1900-01-01 onward is selected.
                if (DateModif == null)
                    DateModif = new DateTime(1900, 1, 1); // La date 1/1/0000 Ne fonctionne pas (exception)

                // Paging mode. Rows modified after DateModif are selected, and so are rows in the
                // same second, but those are limited to higher family numbers when No_Membre is
                // given. For example, a page ending on family 42 at 10:00:05 resumes with
                // DateModif 10:00:05 and a member of family 42, giving families above 42 in that
                // second plus all later seconds.
                if (ws2 == null)
                {
                    ws = No_Membre != null ? $" fc.no_familleclient > (SELECT no_familleclient FROM membre WHERE no_membre = {No_Membre}) and " : "";
                    ws2 = $@"(({ws}date_trunc('seconds', dd.datemodif) = '{StringSQL.FormatSQLDateTime(DateModif.Value)}') or date_trunc('seconds', dd.datemodif) > '{StringSQL.FormatSQLDateTime(DateModif.Value)}')";
                }

                try
                {
                    // Only one export runs at a time across MetierClient; the finally block
                    // releases the semaphore even when the query or replication throws.
                    Semaphore.Wait();

                    // Pairs of member number and generated key for members without a usable
                    // external key, written to cachemembre after the reader finishes.
                    var autocle = new List<(long, string)>();

                    var liste = new List<Client>();
                    // Shared with the reader callback so it can tell whether a row starts a new
                    // family.
                    Client client_hold = null;

                    long no_familleclient = 0;

                    // Column order matters: the callback reads by position, with column 0 the
                    // family number, 1–10 the family fields and 11 onward the member. LIMIT counts
                    // member rows, not families.
                    string s = $@"SELECT no_familleclient, ad.adresse1, ad.adresse2, ad.adresse3, ad.code_postal, ad.ville, ad.tel1, ad.fax, ad.no_pays, dd.datemodif, ma.code_magasin, m.ident, m.raisonsociale, m.nom, m.prenom, m.Tva_Intra, m.mail, m.tel1, m.tel2, m.aa1, m.mm1, m.jj1, m.aa2, m.mm2, m.jj2, m.aa3, m.mm3, m.jj3, m.Sexe, (SELECT array_accum(no_clidiffusion) FROM clidiffusionlien as cd LEFT JOIN clidiffusion USING(no_clidiffusion) WHERE (tagmeta is null or tagmeta = '') and cd.no_membre = m.no_membre), (SELECT array_accum(tagmeta) FROM clidiffusionlien as cd LEFT JOIN clidiffusion USING(no_clidiffusion) WHERE tagmeta is not null and tagmeta != '' and cd.no_membre = m.no_membre), m.no_membre, (SELECT ARRAY_ACCUM(cle) FROM cachemembre as cm WHERE cm.no_membre = m.no_membre and cm.prefix = '{TemplateObjet.API.FormatString.SqlEscape(MetaComportement.PrefixClient)}')
FROM familleclient as fc LEFT JOIN magasin as ma USING(no_magasin) LEFT JOIN adresses as ad USING(no_adresses) LEFT JOIN membre as m USING(no_familleclient)
LEFT JOIN (SELECT no_familleclient, {sql} as datemodif FROM familleclient as fc 
	LEFT JOIN membre as m USING(no_familleclient)
	LEFT JOIN clidiffusionlien as cd USING(no_membre)
	LEFT JOIN adresses as ad USING(no_adresses)) as dd USING(no_familleclient)
WHERE {ws2} and m.no_membre is not null
ORDER BY date_trunc('seconds', dd.datemodif), fc.no_familleclient, m.chef asc, m.no_membre LIMIT {Limit}";


                    int cmptmax = 0;
                    // The callback runs once per row. It creates a Client and its Membre only on
                    // the first row of each family and skips any further rows of that family, so
                    // each Client holds one member: the first in chef then no_membre order.
                    ContexteMetier.SQLReader(s, MaxMonth, 50, 50, data =>
                    {
                        int a = 0;

                        // Works because rows arrive sorted by family number within each
                        // modification second; the starting value 0 makes the first row always
                        // open a new Client.
                        if (no_familleclient != data.DataReader.GetInt64(a++))
                        {
                            no_familleclient = data.DataReader.GetInt64(a - 1);

                            client_hold = new Client();

                            client_hold.Adresse1 = data.DataReader.GetString(a++);
                            client_hold.Adresse2 = data.DataReader.GetString(a++);
                            client_hold.Adresse3 = data.DataReader.GetString(a++);
                            client_hold.CodePostal = data.DataReader.GetString(a++);
                            client_hold.Ville = data.DataReader.GetString(a++);
                            client_hold.AdresseTel1 = data.DataReader.GetString(a++);
                            client_hold.AdresseFax = data.DataReader.GetString(a++);
                            client_hold.NoPays = data.DataReader.GetInt64(a++);
                            client_hold.DateModif = data.DataReader.GetDateTime(a++);
                            client_hold.CodeMagasin = data.DataReader.GetInt32(a++);
                            // Records where the member columns begin (11).
                            cmptmax = a;
                            liste.Add(client_hold);
                        }
                        else
                        {
                            // Later rows of the same family are skipped here before any member
                            // column is read.
                            a += cmptmax;
                            return;
                        }

                        // On est déjà positionné sur le numéro de famille, on peut donc charger le Membre, finalement c'est la partie Membre qu'il faut renvoyer. 

                        var membre = new Membre();
                        client_hold.Membres.Add(membre);

                        membre.Ident = data.DataReader.GetString(a++);
                        membre.RaisonSociale = data.DataReader.GetString(a++);
                        membre.Nom = data.DataReader.GetString(a++);
                        membre.Prenom = data.DataReader.GetString(a++);
                        membre.TvaIntra = data.DataReader.GetString(a++);
                        membre.Mail = data.DataReader.GetString(a++);

                        membre.Tel1 = data.DataReader.GetString(a++);
                        membre.Tel2 = data.DataReader.GetString(a++);

                        membre.aa1 = data.DataReader.GetInt32(a++);
                        membre.mm1 = data.DataReader.GetInt32(a++);
                        membre.jj1 = data.DataReader.GetInt32(a++);

                        membre.aa2 = data.DataReader.GetInt32(a++);
                        membre.mm2 = data.DataReader.GetInt32(a++);
                        membre.jj2 = data.DataReader.GetInt32(a++);

                        membre.aa3 = data.DataReader.GetInt32(a++);
                        membre.mm3 = data.DataReader.GetInt32(a++);
                        membre.jj3 = data.DataReader.GetInt32(a++);

                        // The stored integer is cast straight to the Sexe enum.
                        membre.Sexe = (TemplateObjet.Sexe)data.DataReader.GetInt32(a++);

                        // Importe la liste des diffusions du client. 
                        if (data.DataReader.GetValue(a++) is long[] lld && lld.Length > 0)
                        {
                            foreach (var ld in lld)
                            {
                                // Numbers with none of the 0x3FFF bits set are kept as plain list
                                // numbers. Others are turned into a tag built with this licence's
                                // identifier.
                                if ((ld & 0x3FFF) == 0)
                                {
                                    membre.LDDefaut.Add(ld);
                                }
                                else
                                {
                                    membre.LDMeta.Add(MetaCentral.GetTag(ld, MetaCentral.GetLicenceID(ContexteMetier)));
                                }
                            }
                        }
                        // Tags already stored on the diffusion lists are added as they are.
                        if (data.DataReader.GetValue(a++) is string[] lld2 && lld2.Length > 0)
                        {
                            membre.LDMeta.AddRange(lld2);
                        }

                        // Importe les identifiants externes. 
                        membre.NoMembre = data.DataReader.GetInt64(a++);

                        // Existing keys under the prefix are exported only when the first one is a
                        // known tag. Otherwise a tag is built from the member number and licence,
                        // and queued so the next export finds it in cachemembre.
                        if (data.DataReader.GetValue(a++) is string[] lc && lc.Length > 0 && MetaCentral.TagExiste(lc[0]))
                        {
                            membre.Cles.AddRange(lc);
                        }
                        else
                        {
                            string key = MetaCentral.GetTag(membre.NoMembre, MetaCentral.GetLicenceID(ContexteMetier));
                            membre.Cles.Add(key);

                            autocle.Add((membre.NoMembre.Value, key));
                        }
                    });

                    // The queued keys go to the replicator in one batch, with the prefix used to
                    // read keys in the query above.
                    if (autocle.Count > 0)
                    {
                        var instructions = new RepGestionBase.Replication.Instructions();

                        foreach (var k in autocle)
                            instructions.Add(new RepGestionBase.Replication.InsInsertMagic("cachemembre", new RepGestionBase.Replication.Field("no_membre", k.Item1), new RepGestionBase.Replication.Field("cle", k.Item2), new RepGestionBase.Replication.Field("prefix", MetaComportement.PrefixClient)));

                        ContexteMetier.SendToReplicateur(1000, instructions);
                    }


                    // An empty page gives null, not an empty list, so callers must test for null.
                    if (liste.Count > 0)
                        return liste;
                    else
                        return null;
                }
                finally
                {
                    MetierClient.Semaphore.Release();
                }
            }

            /// <summary>
            /// Récupère un client au format port en fonction d'un numéro de membre
            /// </summary>
            public static Client GetClient(ContexteMetier ContexteMetier, MetaComportement MetaComportement, DateTime? DateModif = default(DateTime?), long? No_Membre = default(long?))
            {
                // With Limit 1 only one member row comes back, so at most one Client with one
                // member results.
                var liste = GetClients(ContexteMetier, MetaComportement, DateModif, No_Membre, 1);

                if (liste != null && liste.Count > 0)
                    return liste[0];

                return null;
            }

            /// <summary>
            /// Importe un client depuis un client format port
            /// </summary>
            /// <param name="ContexteMetier">Contexte d'exécution en cours</param>
            /// <param name="client">Client venant d'un autre logiciel</param>
            /// <param name="NoMembres">Liste des membres de la famille crée à l'origine</param>
            /// <param name="Meta">Implique le fonctionnement MetaCentral</param>
            public static bool Importation(ContexteMetier ContexteMetier, MetaComportement MetaComportement, Client client, List<long> NoMembres = null, bool Meta = true)
            {
                // The result is true when an error happened. It is also true when a client is
                // skipped because its keys match several local members.
                bool erreur = false;

                MetierClient metier = null;

                foreach (var membre in client.Membres)
                {
                    // Finds every local member already linked to any of this member's external
                    // keys under the client prefix.
                    var li = ContexteMetier.SqlList<long>($"SELECT distinct no_membre FROM (SELECT no_membre, t_lastmodif FROM cachemembre WHERE prefix = '{TemplateObjet.API.FormatString.SqlEscape(MetaComportement.PrefixClient)}' and cle IN({StringSQL.GenerationINCote(membre.Cles)}) ORDER BY t_lastmodif) as f");

                    // Several matches mean the keys point at more than one local member.
                    if (li.Count > 1)
                    {
                        if (!Meta)
                        {
                            do // Si il y a plusieurs clients, on fusionne ce jusqu'à ne plus rentrer dans la boucle. 
                            {
                                // Each pass calls FusionUnClient with the last number and the
                                // first, then drops the first. For example [5, 8, 9] gives calls
                                // (9, 5) then (9, 8), leaving [9], which is then loaded.
                                FusionUnClient(ContexteMetier, li[li.Count - 1], li[0]);
                                li.RemoveAt(0);
                            }
                            while (li.Count > 1);
                        }
                        else // Ou on passe à la suite. 
                        {
                            // In MetaCentral mode nothing is merged or saved for this client.
                            ContexteMetier.Logs.Info($"le client n'est pas unique : {client.Membres[0].ToString()} {client.ToString()} ({StringSQL.GenerationINCote(membre.Cles)}), il n'est donc pas importé");
                            return true;
                        }
                    }

                    // The record is loaded from the remaining match; if several members match, the
                    // last one read wins.
                    if (li.Count > 0)
                        metier = LoadFromClient(ContexteMetier, li[0]);
                }

                // No existing match: a new family is created and must be given a store before its
                // fields are set.
                if (metier == null)
                {
                    metier = CreateClient(ContexteMetier);

                    long? no_magasin = null;

                    // Store choice: the client's own store code first, then the configured default
                    // code when not empty, then MailingParCourrier.
                    if (client.CodeMagasin != null)
                        no_magasin = (long?)ContexteMetier.SQLReader($"SELECT no_magasin FROM magasin WHERE code_magasin = '{client.CodeMagasin}'");

                    if (no_magasin == null && MetaComportement.CodeMagasinCLient != "")
                        no_magasin = (long?)ContexteMetier.SQLReader($"SELECT no_magasin FROM magasin WHERE code_magasin = '{TemplateObjet.API.FormatString.SqlEscape(MetaComportement.CodeMagasinCLient)}'");

                    if (no_magasin == null)
                        no_magasin = MailingParCourrier;

                    metier.SetFamilleClientNoMagasin(no_magasin.Value);
                }

                // Only non-null incoming values overwrite the record, so a null field leaves the
                // stored value as it is.
                if (client.Adresse1 != null)
                    metier.SetAdressesAdresse1(client.Adresse1);

                if (client.Adresse2 != null)
                    metier.SetAdressesAdresse2(client.Adresse2);

                if (client.Adresse3 != null)
                    metier.SetAdressesAdresse3(client.Adresse3);

                if (client.CodePostal != null)
                    metier.SetAdressesCodePostal(client.CodePostal);

                if (client.Ville != null)
                    metier.SetAdressesVille(client.Ville);

                if (client.AdresseTel1 != null)
                    metier.SetAdressesTel1(client.AdresseTel1);

                if (client.AdresseFax != null)
                    metier.SetAdressesFax(client.AdresseFax);

                // Country numbers already resolved in this process are taken from the cache
                // without querying the database.
                if (_Pays.ContainsKey(client.NoPays?.ToString()))
                {
                    metier.SetAdressesNoPays(_Pays[client.NoPays?.ToString()]);
                }
                else
                {
                    // Checks that the incoming country number exists locally.
                    var pays = (long?)ContexteMetier.SQLReader($"SELECT no_pays FROM pays WHERE no_pays = '{client.NoPays}'");
                    if (pays == null)
                    {
                        ContexteMetier.Logs.Warning($"Le programme n'a pas trouvé le pays : {client.NoPays}");
                        erreur = true;
                        // An unknown country is logged, flagged as an error and replaced by a
                        // fixed country number. That replacement is cached, so the same unknown
                        // number later gets it again with no warning.
                        pays = 1949696;
                    }
                    metier.SetAdressesNoPays(pays);
                    _Pays.Add(client.NoPays?.ToString(), pays.Value);
                }

                // Because of the break at the end, only the first member's data is applied to the
                // record.
                foreach (var membre in client.Membres)
                {

                    if (membre.Ident != null)
                        metier.SetMembreIdent(membre.Ident);

                    if (membre.RaisonSociale != null)
                        metier.SetMembreRaisonSocial(membre.RaisonSociale);

                    if (membre.Nom != null)
                        metier.SetMembreNom(membre.Nom);

                    if (membre.Prenom != null)
                        metier.SetMembrePrenom(membre.Prenom);

                    if (membre.Tel1 != null)
                        metier.SetMembreTel1(membre.Tel1);

                    if (membre.Tel2 != null)
                        metier.SetMembreTel2(membre.Tel2);

                    if (membre.Mail != null)
                        metier.SetMembreMail(membre.Mail);

                    if (membre.aa1 != null)
                        metier.SetMembreAA1((short)membre.aa1);

                    if (membre.aa2 != null)
                        metier.SetMembreAA2((short)membre.aa2);

                    if (membre.aa3 != null)
                        metier.SetMembreAA3((short)membre.aa3);

                    if (membre.mm1 != null)
                        metier.SetMembreMM1((short)membre.mm1);

                    if (membre.mm2 != null)
                        metier.SetMembreMM2((short)membre.mm2);

                    if (membre.mm3 != null)
                        metier.SetMembreMM3((short)membre.mm3);

                    if (membre.jj1 != null)
                        metier.SetMembreJJ1((short)membre.jj1);

                    if (membre.jj2 != null)
                        metier.SetMembreJJ2((short)membre.jj2);

                    if (membre.jj3 != null)
                        metier.SetMembreJJ3((short)membre.jj3);

                    if (membre.Sexe != null)
                        metier.SetMembreSexe(membre.Sexe.Value);

                    // The card type always comes from the user parameter ParamsCarteDefaut,
                    // converted to a number.
                    metier.SetNoTypeCarte(Convert.ToInt64(ContexteMetier.UserParams.GetString("ParamsCarteDefaut")));

                    // Keeps the member's external keys under the client prefix, so a later import
                    // matches this record through the query above.
                    foreach (var cle in membre.Cles)
                    {
                        metier.AddCleExterieur(MetaComportement.PrefixClient, cle);
                    }

                    // Import des Listes de Diffusion
                    var liD = new List<long>();

                    // Plain list numbers are used as they are; tags become internal clidiffusion
                    // numbers only when the tag exists and resolves.
                    if (membre.LDDefaut != null)
                        liD.AddRange(membre.LDDefaut);

                    if (membre.LDMeta != null)
                        foreach (var LDM in membre.LDMeta)
                        {
                            if (MetaCentral.TagExiste(LDM))
                            {
                                long? ld = MetaCentral.GetNoInterne(ContexteMetier, LDM, "clidiffusion", "");

                                if (ld != null)
                                    liD.Add(ld.Value);
                            }
                        }

                    // The built list is handed to SetListDiffustion, even when it is empty.
                    metier.SetListDiffustion(liD);
                    break;
                }

                try
                {
                    ContexteMetier.Logs.Info($"Importation du client : {client.Membres[0].ToString()} {client.ToString()}");
                    // Saving happens once, after every field has been set.
                    metier.Sauvegarde(ContexteMetier, true);

                    // The saved member's number is handed back to the caller through NoMembres
                    // when a list is given.
                    if (NoMembres != null)
                        NoMembres.Add(metier.GetMembreNoMembre().Value);
                }
                catch (Exception e)
                {
                    // A failed save is logged and reported through the return value, not rethrown.
                    ContexteMetier.Logs.Error(e);
                    erreur = true;
                }

                return erreur;
            }
        }
    }


}
