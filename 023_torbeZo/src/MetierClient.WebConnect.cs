/*
 * Loads a page of shop clients with their first address, mailing-list numbers and loyalty cards.
 * It also defines the WebConnect data shapes used to find, create and update a client from outside
 * data. Identification works in layers. WebConnectClientId finds a member number by internal
 * number, external reference or mail. WebConnectClientMinimal copies the non-null fields it
 * carries onto a MetierClient and saves it. WebConnectClientUpdateable plugs into the two hooks
 * that run before and after that copy, to set the shop, memo, mailing lists, events and a full
 * address. Loyalty cards are turned into flat transfer objects through CreateFrom.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using RepGestionBase;
using RepMetier;
using LoadResources;
using RepGestionSQL.AutoSql;
using AutoSql = RepGestionSQL.AutoSql;
using DalvaFen;
using TemplateObjet.API;
using System.Data;
using WebServiceCore.SQL;

namespace torbeZo
{
    partial class MetierClient : CMetier // 'ClientFree'.cs
    {

        #region  Client magasin

        // -- liste les clients des magasins

        public partial class DorrilixClient :  DorrilixClientBase, IAutoSqlFillExt
           
        {
            //Liste de numéro des listes de diffusion du client
            [Description("Liste de numéro des listes de diffusion du client")]
            public List<long> NoListeDiffusions = new List<long>();
            [Description("Carte de fidélité attachées à ce client. ")]
            public List<DorrilixCarteFidelite> Cartes = new List<DorrilixCarteFidelite>();

            /// <summary>
            /// Builds one SQL condition per filter field that is set and joins them with AND, so no
            /// filter gives an empty condition. It runs the paged member query, then fills in
            /// related data for the returned page only. Addresses and mailing lists are each
            /// fetched in one query keyed on the page's member numbers. Cards are sorted and loaded
            /// client by client. The result is returned as paged by the pager, with its items
            /// enriched in place.
            /// </summary>
            public static WebServiceCore.SQL.PagedResult<DorrilixClient> Load(ContexteMetier ctx, DalvaFen.DorrilixConfig cfg,DorrilixFiltreClient filtreClient = null, PagerConfig pager = null, bool includeBons = true) {
                // A null prefix becomes an empty string. The escaped value is used both inside the
                // external-reference filter and as the prefixKey macro.
                string prefixKey = cfg.Prefix == null ? "" : FormatString.SqlEscape(cfg.Prefix);

                var filters = new List<string>();
                if (filtreClient != null) {
                    // Tokens starting with @@ are placeholders of the same kind as prefixKey,
                    // which SetCustomMacro sets below. The "u" format writes the date in sortable
                    // universal form, as yyyy-MM-dd HH:mm:ssZ.
                    if (filtreClient.DerniereDateModif.HasValue) filters.Add(string.Format("@@DerniereModification >= '{0}'", filtreClient.DerniereDateModif.Value.ToString("u")));
                    // Keeps members that have at least one card with a checkout pass on or after
                    // the date.
                    if (filtreClient.DerniereDateVente.HasValue) filters.Add(string.Format("m.no_membre IN (SELECT no_membre FROM carte WHERE date_passage >= '{0}')", StringSQL.FormatSQLDate(filtreClient.DerniereDateVente.Value)));
                    if (filtreClient.CarteModifier.HasValue) filters.Add(string.Format("m.no_membre IN (SELECT no_membre FROM carte WHERE t_lastmodif >= '{0}')", filtreClient.CarteModifier.Value.ToString("u")));
                    // The numbers are joined with commas, so Nos {3, 7} gives "@@No IN (3,7)". An
                    // empty array adds no filter, so it does not produce "IN ()".
                    if (filtreClient.Nos != null && filtreClient.Nos.Length > 0) filters.Add(string.Format("@@No IN ({0})", string.Join(",", filtreClient.Nos)));
                    // LIKE ANY matches a member whose mail fits at least one of the quoted
                    // patterns, so a pattern with % can select several addresses.
                    if (filtreClient.Mails != null && filtreClient.Mails.Length > 0) filters.Add(string.Format("@@Mail LIKE ANY (ARRAY[{0}])", StringSQL.GenerationINCote(filtreClient.Mails)));
                    // Keeps members that have any of the given keys stored under this
                    // configuration's prefix.
                    if (filtreClient.ExtRefs != null && filtreClient.ExtRefs.Length > 0) filters.Add(string.Format("m.no_membre IN (SELECT no_membre FROM cachemembre WHERE prefix = '{0}' AND cle IN ({1}))", prefixKey, StringSQL.GenerationINCote(filtreClient.ExtRefs)));
                }


                // The joins give each member its client family and that family's shop, which the
                // mapped columns of DorrilixClient can read from.
                var query = new AutoSqlQuery<DorrilixClient>(@"membre m 
                                            LEFT JOIN familleclient AS f ON (f.no_familleclient = m.no_familleclient)
                                            LEFT JOIN magasin AS mag ON (mag.no_magasin = f.no_magasin)                                           
                                            ", string.Join(" AND ", filters));

                // Must be set before the query runs so that '@@prefixKey' in the column
                // expressions resolves to this configuration's prefix.
                query.SetCustomMacro("prefixKey", prefixKey);

                var result = PagedQuery<DorrilixClient>.Run(ctx, query, pager);

                // The follow-up queries build "IN (...)" from the page's member numbers. Skipping
                // an empty page avoids sending "IN ()".
                if (result.Items.Count > 0)
                {

                    // Indexes the page by member number so the mailing-list reader can find its
                    // client. Each item must have a No, and numbers must not repeat, or Add
                    // throws.
                    Dictionary<long, DorrilixClient> clients = new Dictionary<long, DorrilixClient>();
                    foreach (DorrilixClient item in result.Items)
                    {
                        clients.Add(item.No.Value, item);
                    }

                    Dictionary<long, List<DorrilixAdresse>> adresses = new Dictionary<long, List<DorrilixAdresse>>();
                    // PagerConfig.All makes sure every address row for the page is read, whatever
                    // the outer pager is. Rows are grouped by member in database order.
                    foreach (var item in PagedQuery<DorrilixAdresse>.Run(ctx, new AutoSqlQuery<DorrilixAdresse>("membre m LEFT JOIN familleclient f ON (f.no_familleclient = m.no_familleclient) LEFT JOIN adresses a ON (a.no_adresses = f.no_adresses) LEFT JOIN pays p ON (p.no_pays = a.no_pays)", "m.no_membre IN (" + string.Join(", ", clients.Keys) + ")"), PagerConfig.All).Items)
                    {
                        if (!adresses.ContainsKey(item.NoMembre))
                            adresses.Add(item.NoMembre, new List<DorrilixAdresse>());
                        adresses[item.NoMembre].Add(item);
                    }

                    // The callback runs once per link row and appends the list number to its
                    // client. The row's member is always in the dictionary because the query is
                    // limited to those keys.
                    ctx.SQLReader("SELECT no_clidiffusion, no_membre FROM clidiffusionlien WHERE no_membre IN (" + String.Join(",", clients.Keys) + ")", (r) => {
                        clients[r.DataReader.GetInt64("no_membre")].NoListeDiffusions.Add(r.DataReader.GetInt64("no_clidiffusion"));
                    });


                    foreach( DorrilixClient fc in result.Items)
                    {
                        MetierCarteClient typeCarte = null;

                        // Splits the client's cards into valid, invalid and expired groups, judged
                        // for the client's shop at the current time.
                        MetierCarteClient.TriDesCartes(ctx, MetierCarteClient.LoadFromCarteClient(ctx, default(long?), fc.No ), out List<MetierCarteClient> valid, out List<MetierCarteClient> invalid, out List<MetierCarteClient> expire, fc._NoMagasin, DateTime.Now);
                        // Goes through the groups in the order valid, invalid, expired. Only the
                        // first card of each non-empty group is exported, so a client gets at most
                        // three cards.
                        foreach (var metierCarte in new List<MetierCarteClient>[] {
                            valid,
                            invalid,
                            expire
                            }) {
                            if (metierCarte.Count > 0) {
                                if (typeCarte == null)
                                    typeCarte = metierCarte[0];
                                // The reference comparison marks a card valid only when it comes
                                // from the valid group. For example, one expired card gives a
                                // single entry with EstValide false.
                                fc.Cartes.Add(DorrilixCarteFidelite.CreateFrom(metierCarte[0], valid == metierCarte));
                            }
                        }

                        // Only the first address row for the member becomes the client's address.
                        // A member with no row keeps its default address.
                        if (adresses.ContainsKey(fc.No.Value) && adresses[fc.No.Value].Count > 0)
                            fc.Adresse = adresses[fc.No.Value][0];
                    }
                }


                return result;
            }
        }
        #endregion

        #region WebConnect

        /// <summary>
        /// Filter criteria for client searches. A field left null or empty does not restrict the
        /// result.
        /// </summary>
        [Description("Structure représentant un filtage des clients")]
        public class WebConnectFiltreClient
        {
            [Description("Filtre par numéro interne de clients")]
            public long[] Nos;
            [Description("Filtre par adresses mails")]
            public string[] Mails;
            [Description("Filtre par référence externe")]
            public string[] ExtRefs;
            [Description("Ne renvoyer que les clients modifiés depuis la date spécifiée")]
            public DateTime? DerniereDateModif;
            [Description("Ne renvoyer que les clients qui sont passés en vente depuis")]
            public DateTime? DerniereDateVente;
            [Description("Ne renvoyer que les clients dont la carte à changer")]
            public DateTime? CarteModifier;
        }


        /// <summary>
        /// The identifiers a caller may give for a client. Each is optional, and GetNoMembre
        /// decides which one is used.
        /// </summary>
        [Description("Structure représentant une identification client")]
        public class WebConnectClientId : IAutoSql
        {

            [AutoSql.AutoSqlAttribute("{membre}.no_membre", "Numéro interne du client (code client, en lecture seule uniquement)", PK = true)]
            public long? No;
            [AutoSql.AutoSqlAttribute("{membre}.mail", "Adresse mail du client")]
            public string Mail;
            /// <summary>
            /// Reads all of the member's external keys stored under the configured prefix, which
            /// the query supplies through the prefixKey macro.
            /// </summary>
            [AutoSql.AutoSqlAttribute("(SELECT ARRAY_ACCUM(cle) FROM cachemembre WHERE no_membre = {membre}.no_membre AND prefix = '@@prefixKey')", "Vos références")]
            public string[] RefsExt;

            /// <summary>
            /// True when no usable identifier is present. A mail made only of spaces counts as
            /// absent.
            /// </summary>
            public bool IsEmpty() {
                return !No.HasValue && (Mail == null || Mail.Trim() == "") && (RefsExt == null || RefsExt.Length == 0);
            }

            /// <summary>
            /// Tries the identifiers in a fixed order: number, then external references, then mail.
            /// If a number is given, the result rests on it alone; an unknown number returns null
            /// without trying the mail. If references are given but none match, the search falls
            /// through to the mail. When several members match, ascending order returns the lowest
            /// number.
            /// </summary>
            public long? GetNoMembre(ContexteMetier ctx, string prefixKey) {
                if (No.HasValue) {
                    foreach(var no in ctx.SqlList<long>(string.Format("SELECT no_membre FROM membre WHERE no_membre = {0}", No.Value)))
                    {
                        return no;
                    }
                    return default(long?);
                } else if (RefsExt != null && RefsExt.Length > 0) {
                    foreach (var no in ctx.SqlList<long>(string.Format("SELECT no_membre FROM cachemembre WHERE prefix = '{0}' AND cle IN ({1}) ORDER BY no_membre ASC", FormatString.SqlEscape(prefixKey ?? ""), StringSQL.GenerationINCote(RefsExt)))) {
                        return no;
                    }
                } 
                if (Mail != null && Mail.Trim() != "") {
                    // The mail is trimmed and lowercased before the comparison, so it matches only
                    // a stored value in that form.
                    foreach (var no in ctx.SqlList<long>(string.Format("SELECT no_membre FROM membre WHERE mail = '{0}' ORDER BY no_membre ASC", FormatString.SqlEscape(Mail.Trim().ToLower())))) {
                        return no;
                    }
                }

                return default(long?);
            }

            /// <summary>
            /// Lists only the identifiers that are present, for error messages. For example, No 5,
            /// refs [a, b] and mail x give "No #5; ExtRefs a/b; x", and an empty id gives "".
            /// </summary>
            public override string ToString() {
                List<string> fields = new List<string>();
                if (No.HasValue)
                    fields.Add(string.Format("No #{0}", No.Value));
                if (RefsExt != null && RefsExt.Length > 0)
                    fields.Add(string.Format("ExtRefs {0}", string.Join("/", RefsExt)));
                if (Mail != null && Mail.Trim() != "")
                    fields.Add(Mail);

                return string.Join("; ", fields);
            }
        }


        /// <summary>
        /// Address columns mapped from the adresses and pays tables. The two NonSerialized fields
        /// are read from the database but left out of serialization.
        /// </summary>
        public class WebConnectAdresse : RepGestionSQL.Rgpd.Rgpd, IAutoSql
        {
            [System.NonSerialized]
            [AutoSqlAttribute("{membre}.no_membre")]
            public long NoMembre;
            [System.NonSerialized]
            [AutoSqlAttribute("{adresses}.no_adresses", "Numéro interne de l'adresse")]
            public string No;
            [AutoSqlAttribute("{adresses}.libelle", "Nom de l'adresse")]
            public string Nom;
            [AutoSqlAttribute("{adresses}.raisonsociale", "Destinataire / Entreprise")]
            public string RaisonSociale;
            [AutoSqlAttribute("{adresses}.adresse1", "Adresse, ligne 1")]
            public string Adresse1;
            [AutoSqlAttribute("{adresses}.adresse2", "Adresse, ligne 2")]
            public string Adresse2;
            [AutoSqlAttribute("{adresses}.adresse3", "Adresse, ligne 3")]
            public string Adresse3;
            [AutoSqlAttribute("{adresses}.code_postal", "Code postal")]
            public string CodePostal;
            [AutoSqlAttribute("{adresses}.ville", "Ville")]
            public string Ville;
            [AutoSqlAttribute("{pays}.iso_3166a3", "Code international du pays")]
            public string CodePays;
            [AutoSqlAttribute("{adresses}.memo", "Mémo sur l'adresse")]
            public string Memo;
        }

        public class WebConnectCarteFidelite
        {
            [Description("Code de la carte")]
            public string CodeCarte;
            [Description("Date de validité de la carte")]
            public DateTime? DateValide;
            [Description("Code de la carte")]
            public bool EstValide;
            [Description("Points sur la carte")]
            public int NbPoints;
            [Description("Nombre d'articles achetés avec cette carte depuis la dernière affectation d'un bonus")]
            public int NbArticles;
            [Description("Montant des ventes réalisées avec cette carte depuis la dernière affectation d'un bonus")]
            public decimal MontantVentes;
            [Description("Nombre de passages effectués en présentant avec cette carte depuis la dernière affectation d'un bonus")]
            public int NbPassages;
            [Description("Date du dernier passage en caisse")]
            public DateTime? DatePassage;
            [Description("Palier de bonus de la carte")]
            public int PalierBonus;
            [Description("Index de niveau de la carte: exemple 0 : Normal, 1 : VIP ... etc ")]
            public int IndexNiveauCarte;


            /// <summary>
            /// Copies a business card into the flat shape. The code exported is the smallest of the
            /// card's codes by string comparison, so it stays the same whatever order they are
            /// loaded in. The card must have at least one code, or codes[0] throws. Points are the
            /// floating points still left as of now. A card with no index gets level 0.
            /// </summary>
            public static WebConnectCarteFidelite CreateFrom(MetierCarteClient metierCarte, bool isValid = true) {
                var ce = new WebConnectCarteFidelite();
                var codes = metierCarte.GetCodes();
                if (codes.Count > 1)
                    codes.Sort((a, b) => a.Code.CompareTo(b.Code));
                ce.CodeCarte = codes[0].Code;
                ce.DateValide = metierCarte.GetMetaCarteDateValidite();
                ce.EstValide = isValid; 
                ce.NbPoints = metierCarte.GetMetaCartePointFlottantRestant(DateTime.Now);
                ce.MontantVentes = metierCarte.GetMetaCarteVente();
                ce.NbArticles = metierCarte.GetMetaCarteNArticle();
                ce.NbPassages = metierCarte.GetMetaCarteNPassage();
                ce.DatePassage = metierCarte.GetCarteClientDatePassage();
                ce.PalierBonus = metierCarte.GetCarteClientCptBonus();
                ce.IndexNiveauCarte = metierCarte.CarteIndex.GetValueOrDefault();

                return ce;
            }
        }

        public class WebConnectCarteFideliteModification
        {
            [Description("Date d'acquisition des points si vous désirez générer des points flottants. Laissez vide pour des points normaux.")]
            public DateTime? DatePoints;
            [Description("Nombre de points à ajouter sur la carte")]
            public int NbPoints;

            /// <summary>
            /// Adds NbPoints to the card. Per the field descriptions, a null DatePoints means
            /// normal points and a date means floating points. Returns true once AddPoints has
            /// returned.
            /// </summary>
            public bool Update(ContexteMetier ctx, MetierCarteClient metierCarte) {
                metierCarte.AddPoints(ctx, NbPoints, DatePoints);
                return true;
            }

        }

        /// <summary>
        /// Adds name, phones and main address to the identifiers, plus the lookup and update logic
        /// shared by the subclasses.
        /// </summary>
        public class WebConnectClientMinimal : WebConnectClientId
        {
            [AutoSql.AutoSqlAttribute("{membre}.ident", "Titre de civilité")]
            public string Ident;
            [AutoSql.AutoSqlAttribute("{membre}.nom", "Nom de famille")]
            public string Nom;
            [AutoSql.AutoSqlAttribute("{membre}.prenom", "Prénom")]
            public string Prenom;
            [Description("Numéro de Téléphone fixe du client")]
            public RepGestionSQL.Rgpd.Telephone Telephone;
            [Description("Numéro de téléphone mobile du client")]
            public RepGestionSQL.Rgpd.Telephone Mobile;
            [Description("Adresse principale du client")]
            public WebConnectAdresse Adresse = new WebConnectAdresse();

            /// <summary>
            /// Hook that runs before any field is copied. Through the ref parameter, a subclass can
            /// replace the shop number used for creation and for OnUpdateMetierClient. It does
            /// nothing by default.
            /// </summary>
            protected virtual void OnBeforeUpdateMetierClient(ContexteMetier ctx, MetierClient client, ref long noMagasin)
            {
                
            }

            /// <summary>
            /// Hook that runs after the base fields are copied and before the save, so what it sets
            /// wins over the base copy. It does nothing by default.
            /// </summary>
            protected virtual void OnUpdateMetierClient(ContexteMetier ctx, MetierClient client, long noMagasin) {

            }

            /// <summary>
            /// Returns null for an empty id. A client that is found is loaded, and it is updated
            /// only when the configuration allows changes. A client that is not found is created
            /// only if no explicit number was given and imports are allowed. Every other case
            /// throws "not found".
            /// </summary>
            public MetierClient GetOrCreateMetierClient(ContexteMetier ctx, DalvaFen.WebConnectConfig cfg, long? noMagasin = null) {
                MetierClient client = null;
                if (!IsEmpty()) {
                    var no = GetNoMembre(ctx, cfg.Prefix);
                    if (no != null) {
                        client = MetierClient.LoadFromClient(ctx, no.Value);
                        // IsCreation after a load means no saved member was read for that number,
                        // which is treated as not found.
                        if (client.IsCreation())
                            throw new LException("Client {0} non trouvé", this);
                        if (cfg.ModifyClients) {
                            UpdateMetierClient(ctx, client, cfg, noMagasin);
                        }
                    } else {
                        // An explicit number that matches nothing is never used to create a
                        // client.
                        if (No != null) {
                            throw new LException("Client {0} non trouvé", this);
                        }
                        else if (cfg.ImportClients) {
                            client = MetierClient.CreateClient(ctx);
                            UpdateMetierClient(ctx, client, cfg, noMagasin);
                        }
                        else {
                            throw new LException("Client {0} non trouvé", this);
                        }
                    }

                }


                return client;
            }
            /// <summary>
            /// The lookup part of GetOrCreateMetierClient, with no side effects. It returns null
            /// for an empty id or an unknown client, and throws only when the member number cannot
            /// be loaded.
            /// </summary>
            public MetierClient GetClient(ContexteMetier ctx, DalvaFen.WebConnectConfig cfg, long? noMagasin = null) {
                MetierClient client = null;
                if (!IsEmpty()) {
                    var no = GetNoMembre(ctx, cfg.Prefix);
                    if (no != null) {
                        client = MetierClient.LoadFromClient(ctx, no.Value);
                        if (client.IsCreation())
                            throw new LException("Client {0} non trouvé", this);
                    } else {
                        return null;
                    }
                }


                return client;
            }


            /// <summary>
            /// Copies the fields onto the client in a fixed order: resolve the shop, run the before
            /// hook, apply creation defaults, copy the fields that are not null, check what a
            /// creation requires, run the after hook, clear quarantine, save, then attach external
            /// keys and merge clashing accounts. A null field leaves the stored value unchanged.
            /// </summary>
            public void UpdateMetierClient(ContexteMetier ctx, MetierClient client, DalvaFen.WebConnectConfig cfg, long? noMagasinCreation = null)
            {
                // An explicit shop number wins over the configuration's. For example, null with
                // cfg.NoMagasin 4 gives 4.
                long noMagasin = noMagasinCreation != null ? noMagasinCreation.GetValueOrDefault() : cfg.NoMagasin;
                OnBeforeUpdateMetierClient(ctx, client, ref noMagasin);

                if (client == null)
                    client = MetierClient.CreateClient(ctx);
                // Shop, default card type and default country are set only for a new client. A
                // missing default country makes creation fail before any field is copied.
                if (client.IsCreation()) {
                    client.SetFamilleClientNoMagasin(noMagasin);
                    // Carte par défaut
                    if (ctx.UserParams.LocalComportement.OptionClient.CarteDefaut != "")
                        client.SetNoTypeCarte(Convert.ToInt64(ctx.UserParams.LocalComportement.OptionClient.CarteDefaut));

                    // Pays par défaut
                    if (ctx.UserParams.LocalComportement.PaysDefaut==null || ctx.UserParams.LocalComportement.PaysDefaut=="")
                        throw new Exception("aucun pays par défaut n'a été défini");
                    client.SetAdressesNoPays(Convert.ToInt64(ctx.UserParams.LocalComportement.PaysDefaut));
                }
                client.ForceInsertionImport = false;


                // The mail is stored as given. GetNoMembre lowercases it only for the lookup.
                if (Mail != null) client.SetMembreMail(Mail);

                //Ident
                if (Ident != null) client.SetMembreIdent(Ident);
                
                // Prenom / Nom
                if (Prenom != null) client.SetMembrePrenom(Prenom);
                // Tel2 holds the landline and Tel1 the mobile, as the fields below show.
                if (Nom != null) client.SetMembreNom(Nom);

                if (Telephone != null) {
                    if (Telephone.Numero != null)
                        client.SetMembreTel2(Telephone.Numero);
                }
                if (Mobile != null) {
                    if (Mobile.Numero != null)
                        client.SetMembreTel1(Mobile.Numero);
                }

                // Adresse
                if (Adresse != null) {
                    // Adresses
                    if (Adresse.Adresse1 != null || Adresse.Adresse2 != null || Adresse.Adresse3 != null) {
                        // When any address line is given, the missing ones are blanked, so the
                        // three lines are replaced together. This also changes this object's
                        // Adresse.
                        if (Adresse.Adresse1 == null)
                            Adresse.Adresse1 = "";
                        if (Adresse.Adresse2 == null)
                            Adresse.Adresse2 = "";
                        if (Adresse.Adresse3 == null)
                            Adresse.Adresse3 = "";

                        client.SetAdressesAdresse1(Adresse.Adresse1);
                        client.SetAdressesAdresse2(Adresse.Adresse2);
                        client.SetAdressesAdresse3(Adresse.Adresse3);
                    }
                    if (Adresse.CodePostal != null)
                        client.SetAdressesCodePostal(Adresse.CodePostal);
                    if (Adresse.Ville != null)
                        client.SetAdressesVille(Adresse.Ville);
                    if (Adresse.CodePays != null) {
                        // The code is tried as ISO alpha-2, then alpha-3, then numeric.
                        // Convert.ToInt16 throws for a non-numeric code, and that is swallowed. If
                        // nothing matches, the country already on the client stays.
                        var pays = ctx.UserParams.SystemCache.Pays.GetByISO3166a2(Adresse.CodePays, false);

                        if (pays == null)
                            pays = ctx.UserParams.SystemCache.Pays.GetByISO3166a3(Adresse.CodePays, false); 
                        try {
                            if (pays == null)
                                pays = ctx.UserParams.SystemCache.Pays.GetByISO3166n1(Convert.ToInt16(Adresse.CodePays), false); 
                        } catch { }

                        if (pays != null)
                            client.SetAdressesNoPays(pays.No);
                    }
                    // The address memo goes to the member memo. In WebConnectClientBase, a
                    // non-null Memo set in the hook later replaces it.
                    if (Adresse.Memo != null)
                        client.SetMembreMemo(Adresse.Memo);
                    if (Adresse.RaisonSociale != null)
                        client.SetAdressesRaisonSociale(Adresse.RaisonSociale);
                }

                // A new client needs a non-blank family name. A missing first name is stored as an
                // empty string.
                if (client.IsCreation()) {
                    if (client.GetMembreNom() == null || client.GetMembreNom().Trim()=="")
                        throw new Exception("Impossible de créer le client : vous n'avez pas précisé le nom du client !");
                    if (client.GetMembrePrenom() == null)
                        client.SetMembrePrenom("");
                }

                OnUpdateMetierClient(ctx, client, noMagasin);

                client.SetMembreQuarantaine(false);
                client.SetFamilleClientQuarantaine(false);

                // External keys are handled only after this save, once the client exists in the
                // database.
                client.Sauvegarde(ctx, true);



                // Clés extérieures spécifiées ?
                if (RefsExt != null && RefsExt.Length > 0) {
                    // Starts from the keys the client already has under this prefix and adds only
                    // the ones it lacks. The set then holds both old and new keys.
                    HashSet<string> keys = new HashSet<string>(client.ObtenirClesExterieures(ctx, cfg.Prefix));
                    foreach (var key in RefsExt) {
                        if (!keys.Contains(key)) {
                            client.AjoutCleExterieure(ctx, cfg.Prefix, key);
                            keys.Add(key);
                        }
                    }
                    // Est-on en situation de conflit avec un autre compte ?
                    if (keys.Count > 0) {
                        // Finds every member that shares any of these keys. More than one member
                        // means other accounts carry the same reference. Each one is merged into
                        // this client by FusionUnClient, with this client's number first.
                        var idList = ctx.SqlList<long>(string.Format("SELECT DISTINCT no_membre FROM cachemembre WHERE prefix = '{0}' AND cle IN ({1}) ORDER BY no_membre ASC", FormatString.SqlEscape(cfg.Prefix), StringSQL.GenerationINCote(keys)));
                        // Plusieurs résultats ? Fusion des comptes !!
                        if (idList.Count > 1) {
                            foreach(var id in idList) {
                                if (id != client.GetMembreNoMembre()) {
                                    MetierClient.FusionUnClient(ctx, client.GetMembreNoMembre().Value, id);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three date events. anniversaire fills the AA1/MM1/JJ1 fields, event1 fills the ones
        /// ending in 2, and event2 the ones ending in 3.
        /// </summary>
        [Description("Evènements concernant un client")]
        public class WebConnectClientEvents
        {
            [Description("Anniversaire du client")]
            public RepGestionSQL.Rgpd.DateEvenement anniversaire;
            [Description("Evènement Polaris 1 du client, la signification est laissée à l'appréciation de l'exploitant")]
            public RepGestionSQL.Rgpd.DateEvenement event1;
            [Description("Evènement Polaris 2 du client, la signification est laissée à l'appréciation de l'exploitant")]
            public RepGestionSQL.Rgpd.DateEvenement event2;
        }

        /// <summary>
        /// Adds the member memo, the shop code and the date events, which
        /// WebConnectClientUpdateable writes in its hooks.
        /// </summary>
        public class WebConnectClientBase : WebConnectClientMinimal
        {
            [AutoSql.AutoSqlAttribute("{membre}.memo", "Mémo")]
            public string Memo;
            [AutoSql.AutoSqlAttribute("{magasin}.code_magasin", "Code du magasin auquel ce client est attaché")]
            public int? CodeMagasin;

            [Description("Evenements")]
            public WebConnectClientEvents Evenements = new WebConnectClientEvents(); 

        }

        /// <summary>
        /// The full update shape: it overrides both hooks to set the shop from its code, the memo,
        /// mailing lists, events and a complete address.
        /// </summary>
        public class WebConnectClientUpdateable : WebConnectClientBase
        {
            [Description("Listes de diffusions auxsquelles il faut ajouter le client.\nUtilisez les valeurs suivantes : \nMailingParCourrier = 16384\nMailingParMail = 32768\nMailingParSMS = 49152\nMailingParTel = 81920\nTicketParMail = 65536\n")]
            public List<long> AjouterAListeDiffusions = new List<long>();
            [Description("Listes de diffusions desquelles retirer le client")]
            public List<long> RetirerDeListeDiffusions = new List<long>();

            /// <summary>
            /// Turns the shop code into a shop number before creation, so a new client is attached
            /// to that shop. A result of 0 is taken as an unknown code and throws.
            /// </summary>
            protected override void OnBeforeUpdateMetierClient(ContexteMetier ctx, MetierClient client, ref long noMagasin)
            {
                if (CodeMagasin != null) {
                    noMagasin = ctx.SqlQueryScalar<long>(string.Format("SELECT no_magasin FROM magasin WHERE code_magasin = {0}", CodeMagasin.Value));
                    if (noMagasin == 0)
                        throw new LException("Code magasin {0} inconnu", CodeMagasin);
                }

            }

            /// <summary>
            /// Runs after the base copy and before the save. The shop is reassigned here for
            /// existing clients too, whereas the base sets it only for new ones.
            /// </summary>
            protected override void OnUpdateMetierClient(ContexteMetier ctx, MetierClient client, long noMagasin)
            {
                if (CodeMagasin != null)
                    client.SetFamilleClientNoMagasin(noMagasin);
                if (Memo != null)
                    client.SetMembreMemo(Memo);
                if (Mobile != null) {
                    if (Mobile.Numero != null)
                        client.SetMembreTel1(Mobile.Numero);
                }

                // Liste de diffusion
                if (AjouterAListeDiffusions != null) {
                    // Additions run first and removals after. A list number found in both ends
                    // with the removal applied last.
                    foreach (var listId in AjouterAListeDiffusions)
                        client.AddListDiffusion(listId);
                }
                if (RetirerDeListeDiffusions != null) {
                    foreach (var listId in RetirerDeListeDiffusions)
                        client.RemoveListDiffustion(listId);
                }

                ///////////////////
                // Infos client ///
                ///////////////////
                if (Telephone != null) {
                    if (Telephone.Numero != null)
                        client.SetMembreTel2(Telephone.Numero);
                }

                // Only the year, month and day parts that are set are written, each cast to short.
                // A partial event keeps the other stored parts.
                if (Evenements != null) {
                    if (Evenements.anniversaire != null) {
                        var evt = Evenements.anniversaire;
                        if (evt.Annee != null)
                            client.SetMembreAA1((short)evt.Annee);
                        if (evt.Mois != null)
                            client.SetMembreMM1((short)evt.Mois);
                        if (evt.Jour != null)
                            client.SetMembreJJ1((short)evt.Jour);
                    }

                    if (Evenements.event1 != null) {
                        var evt = Evenements.event1;
                        if (evt.Annee != null)
                            client.SetMembreAA2((short)evt.Annee);
                        if (evt.Mois != null)
                            client.SetMembreMM2((short)evt.Mois);
                        if (evt.Jour != null)
                            client.SetMembreJJ2((short)evt.Jour);
                    }

                    if (Evenements.event2 != null) {
                        var evt = Evenements.event2;
                        if (evt.Annee != null)
                            client.SetMembreAA3((short)evt.Annee);
                        if (evt.Mois != null)
                            client.SetMembreMM3((short)evt.Mois);
                        if (evt.Jour != null)
                            client.SetMembreJJ3((short)evt.Jour);
                    }
                }
                // Unlike the base copy, every address field is overwritten here, and a null field
                // becomes an empty string. A missing country defaults to "fra". This replaces the
                // country the base copy may have set.
                if (Adresse != null) {
                    var adr = Adresse;
                    client.SetAdressesRaisonSociale(adr.RaisonSociale ?? "");
                    client.SetAdressesAdresse1(adr.Adresse1 ?? "");
                    client.SetAdressesAdresse2(adr.Adresse2 ?? "");
                    client.SetAdressesAdresse3(adr.Adresse3 ?? "");
                    client.SetAdressesCodePostal(adr.CodePostal ?? "");
                    client.SetAdressesVille(adr.Ville ?? "");
                    if (adr.CodePays == null)
                        adr.CodePays = "fra";
                    // A country matches on name, alpha-2 or alpha-3. The ordering puts an alpha-3
                    // match first, then an alpha-2 match. A result of 0 is taken as unknown and
                    // throws.
                    long noPays = ctx.SqlQueryScalar<long>(string.Format("SELECT no_pays FROM pays WHERE pays = '{0}' OR iso_3166a2 = '{0}' OR iso_3166a3 = '{0}' ORDER BY iso_3166a3 = '{0}' DESC, iso_3166a2 = '{0}' DESC", FormatString.SqlEscape(adr.CodePays)));
                    if (noPays == 0)
                        throw new LException("Pays {0} inconnu", adr.CodePays);
                    client.SetAdressesNoPays(noPays);


                }
            }
        }

        #endregion
    }
}
