/*
 * Wraps one loyalty-card row ("carte") and the tree of tables loaded under it: codes, card type,
 * floating-point batches, the member, the member's family, address, country, diffusion links and
 * cache entries. Callers read and write counters, codes, validity and member data through these
 * accessors. The static LoadFromCarteClient overloads build an instance, Load it, then call
 * CompleteLoad so that multi-card types are ready. When the family account is a chef, the Meta
 * getters add up the figures of the family's other cards held in _MetaCarte, which LoadMetaCarte
 * fills and AlignementCarte uses to merge them. Saves fire the constructor's event handlers, which
 * fill empty barcodes before writing and queue a his_carte history row, tagged with _TypeModif,
 * before commit.
 */
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TemplateObjet;
using TemplateObjet.API;

namespace torbeZo
{
    public class MetierCarteClient : CMetier
    {
        #region Fields
        /// <summary>
        /// Other cards of the same family and card type, filled by LoadMetaCarte. The Meta getters
        /// add them in only when this card's account type is Chef; otherwise the list is ignored.
        /// </summary>
        private List<MetierCarteClient> _MetaCarte = new List<MetierCarteClient>();

        /// <summary>
        /// Stays null until Cadeaux is read or assigned, so IsCadeaux shows whether the gift list
        /// has ever been touched.
        /// </summary>
        private List<InfoCadeaux> _Cadeaux;

        /// <summary>
        /// Root of the loaded table tree that every accessor reads and writes. It is built by
        /// NewClass, or taken as given by the read-only constructor.
        /// </summary>
        private TClassTable _CarteClient;

        /// <summary>
        /// Value written to the typemodif column of each history row at save time. It is switched
        /// to FixeFusionCompte only while AlignementCarte runs, then put back.
        /// </summary>
        private TypeModification _TypeModif = TypeModification.FixeCarte;

        //Optimisaiton
        private MetierTypeCarteClient _MetierTypeCarteClientEncours;
        /// <summary>
        /// Card type built straight from the loaded typecarte subtable, cached on first read.
        /// Unlike the current type, it is never swapped for a multi-card slot, so the plugin and
        /// store checks always see the card's own type.
        /// </summary>
        private MetierTypeCarteClient _MetierTypeCarteClientOriginal;
        /// <summary>
        /// Types for multi-card cards, filled by CompleteLoad from NoTypeCarte1..3. CarteIndex 1..3
        /// selects slot CarteIndex−1, so an index of 2 reads the type of NoTypeCarte2.
        /// </summary>
        private MetierTypeCarteClient[] MetierTypeCarteClients = new MetierTypeCarteClient[3];

        /// <summary>
        /// Sale date used by the MetierTypeCarteClient property to decide whether a multi-card slot
        /// still applies. When null, today's date is used.
        /// </summary>
        public DateTime? DateVte;


        /// <summary>
        /// Set only by the constructor that wraps an existing table. NewClass then keeps that
        /// table, and ListCheckData reports error 3.
        /// </summary>
        private bool _ReadOnly;

        /// <summary>
        /// When true, MiseAJourDate and IsCarteValide accept the card whatever its validity date.
        /// </summary>
        private bool _ForceExterieur;
        #endregion

        #region Public Methode

        /// <summary>
        /// Becomes true as soon as the Cadeaux getter runs, because the getter creates the list on
        /// demand.
        /// </summary>
        public bool IsCadeaux => _Cadeaux != null;

        /// <summary>
        /// Information des cadeaux dans le caddy
        /// </summary>
        public List<InfoCadeaux> Cadeaux
        {
            get
            {
                if (_Cadeaux == null)
                {
                    _Cadeaux = new List<InfoCadeaux>();
                }
                return _Cadeaux;
            }
            set
            {
                _Cadeaux = value;
            }
        }

        /// <summary>
        /// Rebuilds _MetaCarte from scratch, so a card that is no longer chef ends up with an empty
        /// list. It selects the other cards of the same family and card type whose validity is
        /// unlimited or on or after dateRef, then fully loads each one through LoadFromCarteClient,
        /// which costs one query per card. AlignementCarte passes DateTime.MinValue to take every
        /// such card, expired or not.
        /// </summary>
        public void LoadMetaCarte(ContexteMetier ContexteMetier, DateTime dateRef)
        {
            List<MetierCarteClient> metaCarteClients = new List<MetierCarteClient>();

            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (long no_carte in ContexteMetier.SqlList<long>($"SELECT no_carte FROM carte LEFT JOIN membre USING(no_membre) WHERE no_familleclient = {GetCarteClientFamilleClient()} and no_typecarte = {GetCarteClientNoTypeCarte()} and no_carte <> {GetCarteClientNoCarte()} and (date_validite is null or date_validite >= '{StringSQL.FormatSQLDate(dateRef)}')"))
                {
                    metaCarteClients.Add(LoadFromCarteClient(ContexteMetier, no_carte));
                }
            }

            _MetaCarte = metaCarteClients;
        }

        /// <summary>
        /// Gives the family's validity as a single date. A null date means no limit and wins over
        /// any date; otherwise the earliest date is kept. For example, own date in month 6 and meta
        /// dates in month 4 and month 9 give month 4; if any meta card has no date, the result is
        /// null and the remaining cards are skipped.
        /// </summary>
        public DateTime? GetMetaCarteDateValidite()
        {
            DateTime? metadatevalidite = GetCarteClientDateValidite();
            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                {
                    if (metadatevalidite != null)
                    {
                        if (metaCarteClient.GetCarteClientDateValidite() != null)
                        {
                            if (metadatevalidite > metaCarteClient.GetCarteClientDateValidite())
                            {
                                metadatevalidite = metaCarteClient.GetCarteClientDateValidite();
                            }
                        }
                        else
                        {
                            metadatevalidite = null;
                        }
                    }
                }
            }

            return metadatevalidite;
        }

        /// <summary>
        /// Sum of n_passage over this card and, for a chef account, every card in _MetaCarte. A
        /// non-chef account returns only its own count.
        /// </summary>
        public int GetMetaCarteNPassage()
        {
            int metapassage = GetCarteClientNPassage();
            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                {
                    metapassage += metaCarteClient.GetCarteClientNPassage();
                }
            }

            return metapassage;
        }

        /// <summary>
        /// Same aggregation as GetMetaCarteNPassage, applied to n_article.
        /// </summary>
        public int GetMetaCarteNArticle()
        {
            int metaarticle = GetCarteClientNArticle();
            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                {
                    metaarticle += metaCarteClient.GetCarteClientNArticle();
                }
            }

            return metaarticle;
        }
        /// <summary>
        /// Adds each card's GetPointFlottantRestant for the sale date, so every card's fixed points
        /// and its still-valid floating batches all count. For example, 10 on this card and 25 on
        /// one meta card give 35.
        /// </summary>
        public int GetMetaCartePointFlottantRestant(DateTime DateVente)
        {
            int metapoint = GetPointFlottantRestant(DateVente);

            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                {
                    metapoint += metaCarteClient.GetPointFlottantRestant(DateVente);
                }
            }

            return metapoint;
        }
        /// <summary>
        /// Sum of the vente column over the family's cards when this account is chef, otherwise
        /// this card's own value.
        /// </summary>
        public decimal GetMetaCarteVente()
        {
            decimal metavente = GetCarteClientVente();
            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                {
                    metavente += metaCarteClient.GetCarteClientVente();
                }
            }

            return metavente;
        }
        /// <summary>
        /// Adds only the fixed n_point columns; floating batches are not included, unlike in
        /// GetMetaCartePointFlottantRestant.
        /// </summary>
        public int GetMetaCarteNPoint()
        {
            int metavente = GetCarteClientNPoint();
            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                {
                    metavente += metaCarteClient.GetCarteClientNPoint();
                }
            }

            return metavente;
        }

        /// <summary>
        /// Family total of montant_cadeaux, following the same chef rule as the other Meta getters.
        /// </summary>
        public decimal GetCarteMetaCarteMontantCadeaux()
        {
            decimal montant = GetCarteClientMontantCadeaux();
            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                {
                    montant += metaCarteClient.GetCarteClientMontantCadeaux();
                }
            }

            return montant;
        }

        /// <summary>
        /// Member numbers of this card followed by those of the meta cards. Value is read on each
        /// nullable number, so every card in the list must have a member.
        /// </summary>
        public List<long> GetMetaCartNoMembres()
        {
            List<long> metamembre = new List<long>();

            metamembre.Add(GetCarteClientNoMembre().Value);

            decimal montant = GetCarteClientMontantCadeaux();
            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                {
                    metamembre.Add(metaCarteClient.GetCarteClientNoMembre().Value);
                }
            }

            return metamembre;
        }

        /// <summary>
        /// Card numbers of this card followed by those of the meta cards, in _MetaCarte order.
        /// GetCarteNoCarte casts directly, so every card must already have been saved.
        /// </summary>
        public List<long> GetMetaCartNoCartes()
        {
            List<long> metacarte = new List<long>();

            metacarte.Add(GetCarteNoCarte());

            decimal montant = GetCarteClientMontantCadeaux();
            if (GetMembreTypeCompte() == TypeCompte.Chef)
            {
                foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                {
                    metacarte.Add(metaCarteClient.GetCarteNoCarte());
                }
            }

            return metacarte;
        }

        /// <summary>
        /// Merges the family's cards into the chef's card. The account type is first forced to Chef
        /// in memory, so that LoadMetaCarte actually runs and picks up every other card of the same
        /// family and type. If this member is not the chef, the work is handed to the first meta
        /// card whose member is chef; that card reloads its own meta list.
        /// </summary>
        public void AlignementCarte(ContexteMetier ContexteMetier)
        {
            SetMembreTypeCompte(TypeCompte.Chef);
            LoadMetaCarte(ContexteMetier, DateTime.MinValue);

            if (_MetaCarte.Count > 0)
            {
                if (GetMembreChef())
                {
                    // Everything between Transaction and Commit is one unit: a failure in any save
                    // rolls back all the cards.
                    using (ContexteMetier.UseLog("Client", true, true, false, false))
                    {
                        // GetCodes always returns at least one entry, creating an empty code if
                        // needed, so index 0 is safe here.
                        ContexteMetier.Logs.Info(LoadResources.LoadPack.StringFormat("Fusion de compte", GetCodes()[0].Code));
                        ContexteMetier.Transaction(true);
                        try
                        {
                            // The tag is set on every card before any save, because each
                            // Sauvegarde fires EvApresSauvegardeAvantCommit, which writes a
                            // history row with the card's current _TypeModif.
                            _TypeModif = TypeModification.FixeFusionCompte;
                            foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                            {
                                metaCarteClient._TypeModif = TypeModification.FixeFusionCompte;
                            }

                            // The chef card takes the family totals. For example, n_point values
                            // of 100 on the chef and 40 and 10 on the others give 150 here, and 0
                            // on the others below.
                            this.SetCarteClientDateValidite(GetMetaCarteDateValidite());
                            this.SetCarteClientNPoint(GetMetaCarteNPoint());
                            this.SetCarteClientNPassage(GetMetaCarteNPassage());
                            this.SetCarteClientNArticle(GetMetaCarteNArticle());
                            this.SetCarteClientVente(GetMetaCarteVente());
                            this.SetCarteClientMontantCadeaux(GetCarteMetaCarteMontantCadeaux());

                            foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                            {
                                // Recomputing gives the same value at each step, because the chef
                                // card already holds the family minimum. Every card thus ends up
                                // with one shared validity.
                                metaCarteClient.SetCarteClientDateValidite(GetMetaCarteDateValidite());

                                metaCarteClient.SetCarteClientNPoint(0);
                                metaCarteClient.SetCarteClientNPassage(0);
                                metaCarteClient.SetCarteClientNArticle(0);
                                metaCarteClient.SetCarteClientVente(0);
                                metaCarteClient.SetCarteClientMontantCadeaux(0);

                                // Moves unused floating points onto the chef card as new batches
                                // that keep their creation date, so their expiry does not change.
                                // The source batch is marked fully consumed instead of being
                                // deleted. For example, point 50 with pointconso 20 adds a batch
                                // of 30 and sets pointconso to 50.
                                foreach (CartePointFlottant cartePointFlottant in metaCarteClient.GetPointFlottants())
                                {
                                    if (cartePointFlottant.PointConso != cartePointFlottant.Point)
                                    {
                                        this.AddCartePointFlottant(cartePointFlottant.Point - cartePointFlottant.PointConso, cartePointFlottant.DateCreation);
                                        cartePointFlottant.PointConso = cartePointFlottant.Point;
                                    }
                                }

                                // The secondary cards are saved before the chef card, all inside
                                // the same transaction, each with Reload set to true.
                                metaCarteClient.Sauvegarde(ContexteMetier, true);
                            }
                            this.Sauvegarde(ContexteMetier, true);

                            ContexteMetier.Commit();
                        }
                        catch (Exception e)
                        {
                            ContexteMetier.Logs.Error(e);
                            // Errors are logged, rolled back and passed on to the caller.
                            ContexteMetier.RollBack();
                            throw;
                        }
                        finally
                        {
                            // Runs on both success and failure, so that later saves of these
                            // objects are logged as ordinary card changes again.
                            _TypeModif = TypeModification.FixeCarte;
                            foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                            {
                                metaCarteClient._TypeModif = TypeModification.FixeCarte;
                            }
                        }
                        ContexteMetier.Logs.Info(LoadResources.LoadPack.StringFormat("Fin de la fusion de compte", GetCodes()[0].Code));
                    }
                }
                else
                {
                    foreach (MetierCarteClient metaCarteClient in _MetaCarte)
                    {
                        if (metaCarteClient.GetMembreChef())
                        {
                            //Appel du chef
                            metaCarteClient.AlignementCarte(ContexteMetier);
                            return;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Exposes the private carte table definition with the chosen read/write mode, for use
        /// outside this class.
        /// </summary>
        public static TRefTable GetRefCarte(TypeRW TypeRW)
        {
            return new Ref_Carte(TypeRW);
        }

        #endregion

        #region constructor
        /// <summary>
        /// The standard constructor. Its three event handlers hold the save-time logic: fill
        /// barcodes, default the counters after load, and write the history row before commit. The
        /// read-only constructor does not register them.
        /// </summary>
        public MetierCarteClient(List<PluginMetier> PluginMetiers = null) : base(PluginMetiers)
        {
            this.TransactionClient = true;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Medium;
            this.EvAvantSauvegarde += (sender, e) =>
            {
                // Removes code entries that were added but left empty. The argument tells Delete
                // whether the code row already carries a no_code.
                foreach (TClassTable auto in _CarteClient.GetTables("codecarte").A_Afficher)
                {
                    TClassTable code = auto.GetTable("code");
                    if (code.IsCreation && (string)code["code"] == "")
                    {
                        auto.Delete(code["no_code"] != null);
                    }
                }

                // A card always leaves a save with at least one code entry. If the cleanup above
                // removed them all, a blank one is added back so the barcode rule below can fill
                // it.
                if (_CarteClient.GetTables("codecarte").Count == 0)
                {
                    AddCodeCarte();
                }

                foreach (TClassTable auto in _CarteClient.GetTables("codecarte").A_Afficher)
                {
                    TClassTable code = auto.GetTable("code");

                    if (code.IsCreation)
                    {
                        if ((string)code["code"] == "" || (object)code["code"] == null)
                        {
                            // The first automatic calculation on a code row is the AutoCodeBarres
                            // added in Ref_Code, which produces the barcode from this mask.
                            RepGestionBase.Replication.AutoCodeBarres codeBarres = code.AutoCalCuls[0] as RepGestionBase.Replication.AutoCodeBarres;
                            // The encoding flag is read from the card's original type, but the
                            // custom format comes from the current type, which can be a multi-card
                            // slot. With EncodageDefaut set, the fixed mask below is used instead.
                            if (!MetierTypeCarteClientOriginal.GetOptionCarte().EncodageDefaut)
                            {
                                codeBarres.Masque = MetierTypeCarteClient.GetOptionCarte().FormatCode;
                            }
                            else
                            {
                                codeBarres.Masque = "29<id>______<key>";
                            }
                        }
                    }
                }
            };
            this.EvApresLoad += (sender, e) =>
            {
                // Old rows may store null counters. Setting them to 0 here lets the int casts in
                // the getters and the history row work.
                if (_CarteClient["cptbonus"] == null)
                {
                    _CarteClient["cptbonus"] = 0;
                }

                if (_CarteClient["carteindex"] == null)
                {
                    _CarteClient["carteindex"] = 0;
                }
            };
            // Runs after every save and before commit, so the history row is queued inside the
            // same transaction as the card change.
            this.EvApresSauvegardeAvantCommit += (sender, e) => { SendToReplicateurHisCarte(e.ContexteMetier, _TypeModif); };
        }
        /// <summary>
        /// Queues a his_carte row holding the card's current absolute counters, tagged with
        /// TypeModification. The rev_user row matching the current profile identifies who made the
        /// change. The time is UTC, and the card key is passed as a magic field from the base
        /// class.
        /// </summary>
        public void SendToReplicateurHisCarte(ContexteMetier ContexteMetier, TypeModification TypeModification)
        {
            long no_rev_user = (long)ContexteMetier.SQLReader($"SELECT no_rev_user FROM rev_user WHERE no_profil = {ContexteMetier.UserParams.No_Profil}");

            List<Field> fields = new List<Field>
            {
                new Field("n_point", this.GetCarteClientNPoint()),
                new Field("n_article", this.GetCarteClientNArticle()),
                new Field("n_passage", this.GetCarteClientNPassage()),
                new Field("vente", this.GetCarteClientVente()),
                new Field("montant_cadeaux", this.GetCarteClientMontantCadeaux()),
                new Field("cptbonus", this.GetCarteClientCptBonus()),
                new Field("carteindex", this.GetCarteClientCarteIndex()),
                new Field("typemodif", (int)TypeModification),
                GetPrincipalMagicField("no_carte"),
                new Field("heure", StringSQL.FormatSQLUDateTime(DateTime.UtcNow)),
                new Field("no_rev_user", no_rev_user),

            };
            InsInsertMagic instruction = new InsInsertMagic("his_carte", fields.ToArray());

            ContexteMetier.SendToReplicateur(instruction, RepPriorities, DalvaFen.Constantes.JobTypes.Replication);
        }

        /// <summary>
        /// Adds points without editing the loaded table: instructions are queued for the replicator
        /// instead. It does nothing when the card has no number yet, when Point is 0, or when the
        /// current type's option is not a TPoint.
        /// </summary>
        public void AddPoints(ContexteMetier ContexteMetier, int Point, DateTime? DateFlottant = null)
        {
            if (_CarteClient["no_carte"] != null && Point != 0)
            {
                TPoint option = MetierTypeCarteClient.GetOptionCarte() as TPoint;
                if (option != null)
                {
                    long no_carte = GetCarteNoCarte();

                    Instructions instructions = new Instructions();

                    long no_rev_user = (long)ContexteMetier.SQLReader($"SELECT no_rev_user FROM rev_user WHERE no_profil = {ContexteMetier.UserParams.No_Profil}");

                    // The history row records only the point change, with every other counter at 0
                    // and type Relative, unlike SendToReplicateurHisCarte, which writes absolute
                    // values.
                    List<Field> hisFields = new List<Field>
                {
                    new Field("n_point", Point),
                    new Field("n_article", 0),
                    new Field("n_passage", 0),
                    new Field("vente", 0),
                    new Field("montant_cadeaux", 0),
                    new Field("cptbonus", 0),
                    new Field("typemodif", (int)TypeModification.Relative),
                    new Field("no_carte", no_carte),
                    new Field("heure", StringSQL.FormatSQLUDateTime(DateTime.UtcNow)),
                    new Field("no_rev_user", no_rev_user),
                };

                    InsInsertMagic hisCarteInstruction = new InsInsertMagic("his_carte", hisFields.ToArray());
                    instructions.Add(hisCarteInstruction);

                    // Only a positive amount with a date on a floating-point type becomes a new
                    // batch. Negative amounts, or a missing date, go to n_point as a "+" update;
                    // for example, Point −5 turns n_point 20 into 15.
                    if (DateFlottant != null && option.PointFlottant && Point > 0)
                    {
                        InsInsertMagic cartePointFlottantInstruction = new InsInsertMagic("cartepointflottant", new Field[] {
                        new Field("point", Point),
                        new Field("pointconso", 0),
                        new Field("datecreation", DateFlottant.Value),
                        new Field("no_carte", no_carte)
                    });

                        instructions.Add(cartePointFlottantInstruction);
                    }
                    else
                    {
                        InsUpdateMagic carteInstruction = new InsUpdateMagic("carte", new Field[] {
                        new UField("n_point", Point, "+")
                    }, no_carte);
                        instructions.Add(carteInstruction);
                    }
                    ContexteMetier.SendToReplicateur(instructions, RepPriorities, DalvaFen.Constantes.JobTypes.Replication);
                }
            }
        }

        #endregion

        #region RepMetier
        /// <summary>
        /// Only delegates to the base save; the save-time rules live in the event handlers
        /// registered by the constructor.
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            base.Sauvegarde(ContexteMetier, Reload);
        }

        #endregion

        #region NewClass
        /// <summary>
        /// Wraps an existing table without building a new tree. No plugins or event handlers are
        /// registered, and _ReadOnly makes ListCheckData return error 3.
        /// </summary>
        protected internal MetierCarteClient(ContexteMetier ContexteMetier, TClassTable CarteClient) : base()
        {
            _ReadOnly = true;
            _CarteClient = CarteClient;
        }

        /// <summary>
        /// Attaches a scanned barcode after trimming it and removing leading zeros, so "  000123 "
        /// becomes "123". This is the same normalisation used by the CodeCarte setter and by the
        /// code lookup. Null or empty input is ignored.
        /// </summary>
        public void SetCode(string codebarre)
        {
            if (codebarre == null || codebarre == "")
            {
                return;
            }
            codebarre = codebarre.Trim().TrimStart('0');
            bool find = false;
            // Every new, still-empty code row receives the value. If any existing code already
            // equals it, nothing new is added.
            foreach (TClassTable codeCarte in _CarteClient.GetTables("codecarte").A_Afficher)
            {
                TClassTable carte = codeCarte.GetTable("code");
                if (carte.IsCreation && (string)carte["code"] == "")
                {
                    carte["code"] = codebarre;
                    find = true;
                }
                else
                {
                    if ((string)carte["code"] == codebarre)
                    {
                        find = true;
                    }
                }
            }

            // When no row was filled or matched, a new codecarte row is created and its code set.
            if (!find)
            {
                MagicNumber magicNumber = AddCodeCarte();
                _CarteClient.GetTables("codecarte")[magicNumber].GetTable("code")["code"] = codebarre;
            }
            return;
        }

        /// <summary>
        /// Locked so that rebuilding _CarteClient and clearing the cached current type happen
        /// together. The cached original type is not cleared here.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            lock (this)
            {
                // A read-only instance keeps the table given to its constructor; any other
                // instance builds a fresh tree through Ref_Carte, whose construction event adds
                // the child tables and defaults.
                if (!_ReadOnly)
                {
                    _CarteClient = new TClassTable(Parent, new Ref_Carte(), ContexteCMetier);
                }
                _MetierTypeCarteClientEncours = null;

                TClassTable[] CartesClient = { _CarteClient };
                return CartesClient;
            }
        }
        #endregion

        #region Data

        /// <summary>
        /// Is not nobody connect
        /// </summary>
        /// <returns></returns>
        public bool IsMembre()
        {
            // The card counts as having a member only when the membre subtable exists and holds a
            // primary key. Every GetMembre* accessor relies on this to return "" or 0 instead of
            // reading an empty row.
            TClassTable membre = _CarteClient.GetTable("membre");
            if (membre == null)
            {
                return false;
            }

            return membre.IsPrimaryKey;
        }
        /// <summary>
        /// Type de la carte client a du Bonus
        /// </summary>
        public MetierTypeCarteClient MetierTypeCarteClient
        {
            // Chooses the card type that currently applies. For a multi-card original type with
            // CarteIndex of 1 or more, the matching slot is used while the card's validity is
            // unlimited, not before the sale date, or Achat is set. Otherwise, or if that slot is
            // empty, the type built from typecarte is used.
            get
            {
                lock (this)
                {
                    if (MetierTypeCarteClientOriginal.GetOptionCarte().PluginFID == PluginFID.FidCarteMultiCarte)
                    {
                        if ((CarteIndex ?? 0) >= 1)
                        {
                            if (GetCarteClientDateValidite() == null || GetCarteClientDateValidite() >= (DateVte ?? DateTime.Now.Date) || Achat)
                            {
                                MetierTypeCarteClient test = MetierTypeCarteClients[CarteIndex.Value - 1];
                                if (test != null)
                                {
                                    return test;
                                }
                            }
                        }
                    }

                    if (_MetierTypeCarteClientEncours == null)
                    {
                        _MetierTypeCarteClientEncours = new MetierTypeCarteClient(_CarteClient.GetTable("typecarte"));
                    }
                    return _MetierTypeCarteClientEncours;
                }
            }
        }

        /// <summary>
        /// Type de la carte client du Bonus
        /// </summary>
        public MetierTypeCarteClient MetierTypeCarteClientOriginal
        {
            // Lazily built from the typecarte subtable and kept for the object's lifetime. It
            // decides the multi-card plugin and store membership whatever the current index.
            get
            {
                lock (this)
                {
                    if (_MetierTypeCarteClientOriginal == null)
                    {
                        _MetierTypeCarteClientOriginal = new MetierTypeCarteClient(_CarteClient.GetTable("typecarte"));
                    }
                    return _MetierTypeCarteClientOriginal;
                }
            }
        }

        public long? GetCarteClientNoCarte()
        {
            return (long?)_CarteClient["no_carte"];
        }

        public long? GetCarteClientNoMembre()
        {
            return (long?)_CarteClient["no_membre"];
        }

        public long? No_Carte { get { return GetCarteClientNoCarte(); } }

        public long? No_Membre { get { return GetCarteClientNoMembre(); } }

        /// <summary>
        /// Reads the family number through the member row. LoadMetaCarte builds its query from it.
        /// </summary>
        public long? GetCarteClientFamilleClient()
        {
            return (long?)_CarteClient.GetTable("membre")["no_familleclient"];
        }

        /// <summary>
        /// A non-nullable cast, unlike GetCarteClientNoCarte. Callers must only use it on a card
        /// that already has a number.
        /// </summary>
        public long GetCarteNoCarte()
        {
            return (long)_CarteClient["no_carte"];
        }
        /// <summary>
        /// Type de la carte client
        /// </summary>
        /// <returns></returns>
        public long GetCarteClientNoTypeCarte()
        {
            return (long)_CarteClient["no_typecarte"];

        }

        /// <summary>
        /// Valid celle la pour une utilisation
        /// </summary>
        /// <returns></returns>
        public DateTime? GetCarteClientDateValidite()
        {
            return (DateTime?)_CarteClient["date_validite"];
        }

        public int GetCarteClientNArticle()
        {
            return (int)_CarteClient["n_article"];
        }

        public int GetCarteClientNPassage()
        {
            return (int)_CarteClient["n_passage"];
        }

        public decimal GetCarteClientVente()
        {
            return (decimal)_CarteClient["vente"];
        }
        public decimal GetCarteClientMontantCadeaux()
        {
            return (decimal)_CarteClient["montant_cadeaux"];
        }
        public int GetCarteClientTotalArticle()
        {
            return (int)_CarteClient["total_article"];
        }

        public int GetCarteClientTotalPassage()
        {
            return (int)_CarteClient["total_passage"];
        }

        public decimal GetCarteClientTotalVente()
        {
            return (decimal)_CarteClient["total_vente"];
        }

        public int GetCarteClientNPoint()
        {
            return (int)_CarteClient["n_point"];
        }

        /// <summary>
        /// Null or negative stored values read as 0. GetCarteClientCptBonusReel returns the raw
        /// value.
        /// </summary>
        public int GetCarteClientCptBonus()
        {
            if (_CarteClient["cptbonus"] == null || (int)_CarteClient["cptbonus"] < 0)
            {
                return 0;
            }
            return (int)_CarteClient["cptbonus"];
        }

        /// <summary>
        /// Same clamping as GetCarteClientCptBonus, applied to carteindex.
        /// GetCarteClientCarteIndexReel and CarteIndex return the raw value.
        /// </summary>
        public int GetCarteClientCarteIndex()
        {
            if (_CarteClient["carteindex"] == null || (int)_CarteClient["carteindex"] < 0)
            {
                return 0;
            }
            return (int)_CarteClient["carteindex"];
        }

        public int? GetCarteClientCptBonusReel()
        {
            return (int?)_CarteClient["cptbonus"];
        }
        public int? GetCarteClientCarteIndexReel()
        {
            return (int?)_CarteClient["carteindex"];
        }
        public DateTime? GetCarteClientDatePassage()
        {
            return (DateTime?)_CarteClient["date_passage"];
        }
        public DateTime GetCarteClientDateEmit()
        {
            return (DateTime)_CarteClient["date_emit"];
        }

        /// <summary>
        /// Joins the three address lines of the family address through FormatString.SansChaineVide.
        /// </summary>
        public string GetMembreAddressFull()
        {
            return FormatString.SansChaineVide(GetMembreAdresse1(),
                                         GetMembreAdresse2(),
                                         GetMembreAdresse3());
        }
        /// <summary>
        /// A discount option with ForcerPourcentageDefaut overrides the stored p_rem. Without a
        /// discount option, or without that flag, the stored value is returned.
        /// </summary>
        public decimal GetCarteClientPRemise()
        {
            TRemise remise = MetierTypeCarteClient.GetOptionRemise();
            if (remise != null)
            {
                if (remise.ForcerPourcentageDefaut)
                {
                    return remise.PourcentageDefaut;
                }
                return (decimal)_CarteClient["p_rem"];
            }
            return (decimal)_CarteClient["p_rem"];
        }

        public bool GetCarteClientDefault()
        {
            // Bit 0 of flag marks the default card; for example, flag 5 gives true and flag 4
            // gives false.
            return (((((int)_CarteClient["flag"]) & 0x01) == 0x01));
        }
        /// <summary>
        /// Returns the fixed n_point plus the unused part of each floating batch that the current
        /// type still counts as valid for the sale date. For example, n_point 10 with a valid batch
        /// of 50 (20 used) and an expired batch of 30 gives 10 + 30 = 40.
        /// </summary>
        public int GetPointFlottantRestant(DateTime DateVente)
        {
            int n_point = (int)_CarteClient["n_point"];

            foreach (TClassTable cartePointFlottantTable in _CarteClient.GetTables("cartepointflottant").A_Afficher)
            {
                CartePointFlottant cartePointFlottant = new CartePointFlottant(cartePointFlottantTable, this);
                if (MetierTypeCarteClient.IsPointFlottantValide(cartePointFlottant.DateCreation, DateVente))
                {
                    n_point += cartePointFlottant.Point - cartePointFlottant.PointConso;
                }
            }
            return n_point;
        }

        public TypeQuarantaine GetCarteQuarantaine()
        {
            return (TypeQuarantaine)_CarteClient["quarantaine"];
        }

        /// <summary>
        /// Liste des codes d'une client
        /// </summary>
        /// <returns></returns>
        public List<CodeCarte> GetCodes()
        {
            // Creates an empty code entry when the card has none, so the result is never empty.
            // This mutates the loaded table, which GetCodes()[0] in AlignementCarte relies on.
            List<CodeCarte> codeCarte = new List<CodeCarte>();
            foreach (TClassTable table in _CarteClient.GetTables("codecarte").A_Afficher)
            {
                codeCarte.Add(new CodeCarte(table));
            }
            if (codeCarte.Count == 0)
            {
                MagicNumber magicNumber = AddCodeCarte();
                _CarteClient.GetTables("codecarte")[magicNumber].GetTable("code")["code"] = "";
                codeCarte.Add(new CodeCarte(_CarteClient.GetTables("codecarte")[magicNumber]));
            }
            return codeCarte;
        }

        /// <summary>
        /// Premier code (code-barres) de la carte, celui qui la désigne auprès des partenaires ; null sans code.
        /// </summary>
        public string GetCarteBanqueCode()
        {
            foreach (TClassTable table in _CarteClient.GetTables("codecarte").A_Afficher)
            {
                string code = (string)table.GetTable("code")["code"];
                if (!string.IsNullOrEmpty(code))
                    return code.Trim();
            }
            return null;
        }

        /// <summary>
        /// Wraps each floating-point batch row in turn. The wrappers share the row, so setting
        /// PointConso through them changes the card.
        /// </summary>
        public List<CartePointFlottant> GetPointFlottants()
        {
            List<CartePointFlottant> PointFlottants = new List<CartePointFlottant>();
            foreach (TClassTable table in _CarteClient.GetTables("cartepointflottant").A_Afficher)
            {
                PointFlottants.Add(new CartePointFlottant(table, this));
            }
            return PointFlottants;
        }

        /// <summary>
        /// Index de la carte multi carte
        /// البطاقة متعددة العلامات رقم
        /// </summary>
        public int? CarteIndex
        {
            get
            {
                return (int?)_CarteClient["carteindex"];
            }
            set
            {
                _CarteClient["carteindex"] = value;
            }
        }

        /// <summary>
        /// Test si l'index de la carte a été modifié depuis la lecture
        /// </summary>
        public bool isCarteIndexModif
        {
            get
            {
                // Compares the current carteindex with the value at read time: both null means no
                // change, one null means a change, and otherwise the two ints are compared.
                if (_CarteClient["carteindex"] == null && _CarteClient.GetOldValue("carteindex") == null)
                {
                    return false;
                }
                if (_CarteClient["carteindex"] == null)
                {
                    return true;
                }
                if (_CarteClient.GetOldValue("carteindex") == null)
                {
                    return true;
                }
                return (int)_CarteClient["carteindex"] != (int)_CarteClient.GetOldValue("carteindex");
            }
        }

        /// <summary>
        /// Puts carteindex and date_validite back to their values at read time and clears Achat,
        /// undoing a multi-card switch made on this object.
        /// </summary>
        public void RestaureCarteIndex()
        {
            _CarteClient["carteindex"] = _CarteClient.GetOldValue("carteindex");
            _CarteClient["date_validite"] = _CarteClient.GetOldValue("date_validite");
            Achat = false;
        }

        /// <summary>
        /// Sets carteindex to 0 and date_validite to null through SetLecture, the same call
        /// Ref_Carte uses for defaults, and marks the card as a purchase.
        /// </summary>
        public void RestaureCarteIndexOld()
        {
            _CarteClient.SetLecture("carteindex", 0);
            _CarteClient.SetLecture("date_validite", null);
            Achat = true;
        }

        /// <summary>
        /// True only when the index read from the database was set and non-zero, the index has
        /// changed since then, and the validity at read time was unlimited or later than datevte.
        /// </summary>
        public bool GetIsIndexChange(DateTime datevte)
        {
            if (_CarteClient.GetOldValue("carteindex") == null || (int?)_CarteClient.GetOldValue("carteindex") != 0)
            {
                if (_CarteClient.GetOldValue("carteindex") != null && _CarteClient["carteindex"] != _CarteClient.GetOldValue("carteindex"))
                {
                    if ((DateTime?)_CarteClient.GetOldValue("date_validite") == null || (DateTime?)_CarteClient.GetOldValue("date_validite") > datevte)
                    {
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Stored in the row's achat column. Null reads as false. When true, IsCarteValide and the
        /// multi-card type choice ignore the validity date.
        /// </summary>
        public bool Achat
        {
            get
            {
                return (bool?)_CarteClient["achat"] ?? false;
            }
            set
            {
                _CarteClient["achat"] = value;
            }
        }
        #endregion

        #region Specific AddData

        /// <summary>
        /// Adds a codecarte row; its code child is created by the construction event in
        /// Ref_CodeCarte. The returned MagicNumber is how SetCode and GetCodes find the new row
        /// again.
        /// </summary>
        public MagicNumber AddCodeCarte()
        {
            TClassTable codecarte = _CarteClient.GetTables("codecarte").AddNewClassTable();
            codecarte["type"] = 4;
            return codecarte.MagicNumber;
        }
        /// <summary>
        /// Creates a floating-point batch dated datevalidite, or now when it is null, with no
        /// points consumed yet.
        /// </summary>
        public MagicNumber AddCartePointFlottant(int NPoint = 0, DateTime? datevalidite = null)
        {
            TClassTable table = _CarteClient.GetTables("cartepointflottant").AddNewClassTable();
            table["datecreation"] = datevalidite ?? DateTime.Now;
            table["point"] = NPoint;
            return table.MagicNumber;
        }

        public void DeleteCodeCarte(MagicNumber MagicCodeCarte)
        {
            _CarteClient.GetTables("codecarte").Delete(MagicCodeCarte);
        }
        public void DeleteCartePointFlottant(MagicNumber MagicCartePointFlottant)
        {
            _CarteClient.GetTables("cartepointflottant").Delete(MagicCartePointFlottant);
        }

        public void DeleteCartePointFlottant(CartePointFlottant CartePointFlottant)
        {
            DeleteCartePointFlottant(CartePointFlottant.MagicRef);
        }

        /// <summary>
        /// Deletes each batch by its MagicRef through the MagicNumber overload.
        /// </summary>
        public void DeleteCartePointFlottant(List<CartePointFlottant> CartePointFlottants)
        {
            foreach (CartePointFlottant pointFlottant in CartePointFlottants)
            {
                DeleteCartePointFlottant(pointFlottant.MagicRef);
            }
        }

        #endregion

        #region Specific SetData
        public void SetCarteClientNoMembre(long? No_Membre)
        {
            _CarteClient["no_membre"] = No_Membre;
        }
        /// <summary>
        /// Links the card to a member row through a magic field, for a member that may not have its
        /// key yet.
        /// </summary>
        public void SetCarteClientNoMembre(MagicField MagicMembre)
        {
            _CarteClient.SetMagicField("no_membre", MagicMembre);
        }

        /// <summary>
        /// Does nothing when the type number is unchanged. Otherwise it loads the new type, links
        /// it to this card, and caches it as the current type before writing no_typecarte. For a
        /// card that has never been saved, it also sets validity, starting points and discount from
        /// that type; AutoCreatePoint reads the type through the property, so it must come after
        /// the cache is set.
        /// </summary>
        public void SetCarteClientNoTypeCarte(ContexteMetier ContexteMetier, long No_TypeCarte)
        {
            if ((long?)_CarteClient["no_typecarte"] != No_TypeCarte)
            {
                _MetierTypeCarteClientEncours = null;
                _MetierTypeCarteClientEncours = MetierTypeCarteClient.LoadFromTypeCarteClient(ContexteMetier, No_TypeCarte);

                _MetierTypeCarteClientEncours.SetTypeCarte(_CarteClient);
                _CarteClient["no_typecarte"] = No_TypeCarte;

                if (_CarteClient.IsCreation)
                {
                    SetCarteClientDateValidite(_MetierTypeCarteClientEncours.CalculDateValidite());
                    AutoCreatePoint(_MetierTypeCarteClientEncours.CalculNPoint());
                    SetCarteClientPRemise(_MetierTypeCarteClientEncours.CalculPRemise());
                }
            }

        }

        /// <summary>
        /// Ne prend pas en compte l'heure
        /// </summary>
        /// <param name="DateValidite"></param>
        public void SetCarteClientDateValidite(DateTime? DateValidite)
        {
            // A null value clears the validity, which IsCarteValide and the Meta getters treat as
            // no limit. Any other value is truncated to its date.
            if (!DateValidite.HasValue)
            { _CarteClient["date_validite"] = DateValidite; return; }
            _CarteClient["date_validite"] = DateValidite.Value.Date;
        }
        public void SetCarteClientNArticle(int N_Article)
        {
            _CarteClient["n_article"] = N_Article;
        }
        public void SetCarteClientNPassage(int N_Passage)
        {
            _CarteClient["n_passage"] = N_Passage;
        }
        public void SetCarteClientVente(decimal Vente)
        {
            _CarteClient["vente"] = Vente;
        }
        public void SetCarteClientMontantCadeaux(decimal MontantCadeaux)
        {
            _CarteClient["montant_cadeaux"] = MontantCadeaux;
        }
        public void SetCarteClientTotalArticle(int TotalArticle)
        {
            _CarteClient["total_article"] = TotalArticle;
        }

        public void SetCarteClientTotalPassage(int TotalPassage)
        {
            _CarteClient["total_passage"] = TotalPassage;
        }
        public void SetCarteClientTotalVente(decimal TotalVente)
        {
            _CarteClient["total_vente"] = TotalVente;
        }

        /// <summary>
        /// Sets the starting points according to the current type. On a floating-point type, a
        /// positive amount becomes a new batch and zero or less adds nothing. On a fixed-point
        /// type, the amount goes into n_point. Without a point option, n_point is reset to 0.
        /// </summary>
        public void AutoCreatePoint(int NPoint)
        {
            TPoint option = MetierTypeCarteClient.GetOptionCarte() as TPoint;
            if (option != null)
            {
                if (option.PointFlottant)
                {
                    if (NPoint > 0)
                    {
                        AddCartePointFlottant(NPoint);
                    }
                }
                else
                {
                    SetCarteClientNPoint(NPoint);
                }
            }
            else
            {
                SetCarteClientNPoint(0);
            }
        }

        public void SetCarteClientNPoint(int NPoint)
        {
            _CarteClient["n_point"] = NPoint;
        }

        /// <summary>
        /// Negative values are stored as 0, matching what GetCarteClientCptBonus returns.
        /// </summary>
        public void SetCarteClientCptBonus(int CptBonus)
        {
            if (CptBonus < 0)
            {
                CptBonus = 0;
            }
            _CarteClient["cptbonus"] = CptBonus;
        }
        /// <summary>
        /// Negative values are stored as 0, like SetCarteClientCptBonus.
        /// </summary>
        public void SetCarteClientCarteIndex(int CarteIndex)
        {
            if (CarteIndex < 0)
            {
                CarteIndex = 0;
            }
            _CarteClient["carteindex"] = CarteIndex;
        }

        /// <summary>
        /// Ne prend pas en compte l'heure
        /// </summary>
        /// <param name="DatePassage"></param>
        public void SetCarteClientDatePassage(DateTime? DatePassage)
        {
            if (DatePassage != null)
            {
                _CarteClient["date_passage"] = DatePassage.Value.Date;
            }
            else
            {
                _CarteClient["date_passage"] = null;
            }
        }
        /// <summary>
        /// Ne prend pas en compte l'heure
        /// </summary>
        /// <param name="DateEmit"></param>
        public void SetCarteClientDateEmit(DateTime DateEmit)
        {
            _CarteClient["date_emit"] = DateEmit.Date;
        }
        public void SetCarteClientPRemise(decimal PRemise)
        {
            _CarteClient["p_rem"] = PRemise;
        }

        /// <summary>
        /// Changes only bit 0 of flag; for example, flag 6 becomes 7 when set and stays 6 when
        /// cleared.
        /// </summary>
        public void SetCarteClientDefault(bool Default)
        {
            if (Default)
            {
                _CarteClient["flag"] = (((int)_CarteClient["flag"] & ~0x01) + 0x01);
            }
            else
            {
                _CarteClient["flag"] = ((int)_CarteClient["flag"] & ~0x01);
            }
        }
        #endregion

        #region Specific methode

        /// <summary>
        /// Must run after Load, because it reads the original type's option. For the multi-card
        /// plugin, each of the three slots is loaded from its configured type or set to null; for
        /// any other plugin, the slots stay as they were.
        /// </summary>
        protected void CompleteLoad(ContexteMetier Contexte)
        {
            TOptionCarte option = MetierTypeCarteClientOriginal.GetOptionCarte();
            if (option.PluginFID == PluginFID.FidCarteMultiCarte)
            {
                if (option.NoTypeCarte1.HasValue)
                {
                    MetierTypeCarteClients[0] = MetierTypeCarteClient.LoadFromTypeCarteClient(Contexte, option.NoTypeCarte1.Value);
                }
                else
                {
                    MetierTypeCarteClients[0] = null;
                }
                if (option.NoTypeCarte2.HasValue)
                {
                    MetierTypeCarteClients[1] = MetierTypeCarteClient.LoadFromTypeCarteClient(Contexte, option.NoTypeCarte2.Value);
                }
                else
                {
                    MetierTypeCarteClients[1] = null;
                }
                if (option.NoTypeCarte3.HasValue)
                {
                    MetierTypeCarteClients[2] = MetierTypeCarteClient.LoadFromTypeCarteClient(Contexte, option.NoTypeCarte3.Value);
                }
                else
                {
                    MetierTypeCarteClients[2] = null;
                }
            }
        }


        /// <summary>
        /// Recupéré une carte client grace a son noCarte
        /// </summary>
        /// <param name="Contexte"></param>
        /// <param name="No_Carte"></param>
        /// <returns></returns>
        public static MetierCarteClient LoadFromCarteClient(ContexteMetier Contexte, string No_Carte, List<PluginMetier> PluginMetiers = null)
        {
            // Convert.ToInt64 throws when the text is not a valid number.
            return LoadFromCarteClient(Contexte, Convert.ToInt64(No_Carte), PluginMetiers);
        }
        /// <summary>
        /// Builds an instance, loads the card matching the number, then completes the multi-card
        /// slots. An unknown number yields an object whose table holds no loaded row.
        /// </summary>
        public static MetierCarteClient LoadFromCarteClient(ContexteMetier Contexte, long No_Carte, List<PluginMetier> PluginMetiers = null)
        {
            MetierCarteClient CarteClient = new MetierCarteClient(PluginMetiers);
            CarteClient.Load(Contexte, new ChampWhere("carte", String.Format("carte.no_carte = {0}", No_Carte)));
            CarteClient.CompleteLoad(Contexte);

            return CarteClient;
        }

        /// <summary>
        /// Select * FROM carte LEFT JOIN membre USING(no_membre) 
        /// WHERE 
        /// membre.no_familleclient if No_FamilleClient is not null 
        /// or membre.no_membre if No_Membre is not null
        /// or carte.no_carte if No_Carte is not null           
        /// or membres peuvent avoir le même mail if Mail is not null 
        /// or code du membre if CodeCarte is not null   
        /// </summary>
        /// <param name="Contexte"></param>
        /// <param name="No_FamilleClient"></param>
        /// <param name="No_Membre"></param>
        /// <param name="No_Carte"></param>
        /// <param name="CodeCarte"></param>
        /// <param name="Mail"></param>
        /// <returns></returns>
        public static List<MetierCarteClient> LoadFromCarteClient(ContexteMetier Contexte, long? No_FamilleClient = null, long? No_Membre = null, long? No_Carte = null, string CodeCarte = null, string Mail = null)
        {
            List<MetierCarteClient> CarteClients = new List<MetierCarteClient>();
            string where = "";
            // Only the first non-null criterion is used, in the order member, family, card, code,
            // mail, whatever the parameter order. With none given, an empty list is returned
            // without a query.
            if (No_Membre != null)
            {
                where = $"membre.no_membre = {No_Membre}";
            }
            else if (No_FamilleClient != null)
            {
                where = $"membre.no_familleclient = {No_FamilleClient}";
            }
            else if (No_Carte != null)
            {
                where = $"carte.no_carte = {No_Carte}";
            }
            else if (CodeCarte != null)
            {
                where = $"carte.no_carte IN(SELECT no_carte FROM codecarte LEFT JOIN code USING(no_code) WHERE code = '{FormatString.SqlEscape(CodeCarte.Trim().TrimStart('0'))}')";
            }
            else if (Mail != null)
            {
                where = $"membre.Mail = '{FormatString.SqlEscape(Mail.Trim().ToLower())}'";
            }
            else
            {
                return CarteClients;
            }
            List<long> no_cartes = new List<long>();

            // The card numbers are gathered first and each card is loaded after the reader is
            // done, one query per card.
            Contexte.SQLReader($"SELECT no_carte FROM carte LEFT JOIN membre USING(no_membre) WHERE {where}", SQLReader);
            void SQLReader(SQLReaderResult data)
            {
                no_cartes.Add(data.DataReader.GetInt64(0));
            }

            foreach (long no_carte in no_cartes)
            {
                CarteClients.Add(LoadFromCarteClient(Contexte, no_carte));
            }

            return CarteClients;
        }
        #endregion

        #region ListCheckObligatoire 
        /// <summary>
        /// <para>1 : Aucun type carte de lié</para>
        /// <para>2 : Le code barres ne être supprimé</para>
        /// <para>3 : Lecture seul</para>
        /// </summary>
        [ErreurAttribut(@" 1 : Aucun type carte de lié
                         2 : Le code barres ne être supprimé
                         3 : Lecture seul")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            // Returns every error found rather than stopping at the first; an empty list means the
            // card passes these checks.
            List<int> liste = new List<int>();
            if (_ReadOnly)
            {
                liste.Add(3);
            }
            if ((object)_CarteClient["no_typecarte"] == null)
            {
                liste.Add(1);
            }
            foreach (TClassTable table in _CarteClient.GetTables("codecarte").A_Afficher)
            {
                TClassTable code = table.GetTable("code");
                // An existing code row whose code has been emptied is reported as error 2; a new
                // empty row is allowed, because the save handler fills it or removes it.
                if (!code.IsCreation && (string)code["code"] == "")
                {
                    liste.Add(2);
                }
            }
            return liste;
        }
        #endregion
        /// <summary>
        /// Builds the label from the member's last name, first name, postal code and mail inside
        /// brackets, so values are empty when no member is loaded.
        /// </summary>
        public override string GetQualification()
        {
            return $" [{GetMembreNom()} {GetMembrePrenom()} {GetMembreCodePostal()} {GetMembreMail1()}]";
        }

        /// <summary>
        /// Updates validity at a sale for a card of this store whose quarantine is Existe. A card
        /// still valid on the sale date, or forced, is accepted unchanged. A card without a date
        /// gets one from its rule, without a reset. An expired card gets a new date and its
        /// counters reset. It returns false for another store, another quarantine, or an expired
        /// card whose rule computes no date.
        /// </summary>
        public bool MiseAJourDate(long No_Magasin, DateTime DateVte)
        {
            if (MetierTypeCarteClientOriginal.IsMagasin(No_Magasin) && GetCarteQuarantaine() == TypeQuarantaine.Existe)
            {
                if ((GetCarteClientDateValidite() != null && GetCarteClientDateValidite() >= DateVte) || _ForceExterieur)
                {
                    return true;
                }
                else if (GetCarteClientDateValidite() == null)
                {
                    // Calcul date
                    TOptionCarte option = MetierTypeCarteClient.GetOptionCarte();
                    if (option.Validite == Validite.RelativeVente)
                    {
                        // For example, NbJour 365 sets validity to the sale date plus 365 days,
                        // with time dropped by SetCarteClientDateValidite.
                        SetCarteClientDateValidite(DateVte.AddDays(Convert.ToDouble(option.NbJour)));
                    }
                    else if (option.Validite == Validite.Fix && option.AutoModifValidite)
                    {
                        SetCarteClientDateValidite(FormatDate.ScriptDate(DateVte, option.ScriptDate));
                    }
                    if (option.Validite == Validite.RelativeCreation && option.AutoModifValidite)
                    {
                        SetCarteClientDateValidite(DateVte.AddDays(Convert.ToDouble(option.NbJour)));
                    }
                    return true;
                }
                else
                {
                    //Calcul date
                    TOptionCarte option = MetierTypeCarteClient.GetOptionCarte();
                    if (option.Validite == Validite.RelativeVente)
                    {
                        SetCarteClientDateValidite(DateVte.AddDays(Convert.ToDouble(option.NbJour)));
                        ProcedureReset();
                        return true;
                    }
                    else if (option.Validite == Validite.Fix && option.AutoModifValidite)
                    {
                        SetCarteClientDateValidite(FormatDate.ScriptDate(DateVte, option.ScriptDate));
                        ProcedureReset();
                        return true;
                    }
                    if (option.Validite == Validite.RelativeCreation && option.AutoModifValidite)
                    {
                        SetCarteClientDateValidite(DateVte.AddDays(Convert.ToDouble(option.NbJour)));
                        ProcedureReset();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike MiseAJourDate, this always recomputes and resets for a card of this store with
        /// quarantine Existe. Fix applies even without AutoModifValidite, and any other validity
        /// rule clears the date, meaning no limit.
        /// </summary>
        public bool CalculDate(long No_Magasin, DateTime DateVte)
        {
            if (MetierTypeCarteClientOriginal.IsMagasin(No_Magasin) && GetCarteQuarantaine() == TypeQuarantaine.Existe)
            {
                TOptionCarte option = MetierTypeCarteClient.GetOptionCarte();
                if (option.Validite == Validite.RelativeVente)
                {
                    SetCarteClientDateValidite(DateVte.AddDays(Convert.ToDouble(option.NbJour)));
                    ProcedureReset();
                    return true;
                }
                else if (option.Validite == Validite.Fix)
                {
                    SetCarteClientDateValidite(FormatDate.ScriptDate(DateVte, option.ScriptDate));
                    ProcedureReset();
                    return true;
                }
                if (option.Validite == Validite.RelativeCreation)
                {
                    SetCarteClientDateValidite(DateVte.AddDays(Convert.ToDouble(option.NbJour)));
                    ProcedureReset();
                    return true;
                }
                else
                {
                    SetCarteClientDateValidite(null);
                    ProcedureReset();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True once ProcedureReset has run on this object, or when the type's option asks for a
        /// reset. The fidelity option is checked first and the point option only when there is no
        /// fidelity option.
        /// </summary>
        public bool Reset
        {
            get
            {
                bool BReset = false;
                TFidelite FidOption = MetierTypeCarteClient.GetOptionFidelite();
                if (FidOption != null)
                {
                    BReset = FidOption.Reset;
                }
                else
                {
                    TPoint PointOption = MetierTypeCarteClient.GetOptionPoint();
                    if (PointOption != null)
                    {
                        BReset = PointOption.Reset;
                    }
                }
                return _Reset || BReset;
            }
        }
        /// <summary>
        /// Zeroes sales, articles, visits and gift amounts but leaves n_point and floating batches
        /// untouched. It also records the reset for the Reset property.
        /// </summary>
        private void ProcedureReset()
        {
            SetCarteClientVente(0);
            SetCarteClientNArticle(0);
            SetCarteClientNPassage(0);
            SetCarteClientMontantCadeaux(0);
            _Reset = true;
        }

        private bool _Reset = false;

        /// <summary>
        /// An invoice needs a postal code and a city, plus at least a last name or a first name.
        /// </summary>
        public bool IsFacture()
        {
            if (GetMembreCodePostal() == null || GetMembreCodePostal() == "" || GetMembreVille() == null || GetMembreVille() == "")
            {
                return false;
            }
            if (GetMembreNom() == null || GetMembreNom() == "")
            {
                if (GetMembrePrenom() == null || GetMembrePrenom() == "")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A purchase card is valid at once. Otherwise the card is valid when its date is
        /// unlimited, not before Date, or forced, and only for this store with quarantine Existe.
        /// </summary>
        public bool IsCarteValide(long No_Magasin, DateTime Date)
        {
            if (MetierTypeCarteClientOriginal.IsMagasin(No_Magasin) && GetCarteQuarantaine() == TypeQuarantaine.Existe)
            {
                if (Achat)
                {
                    return true;
                }
                if (GetCarteClientDateValidite() == null || (GetCarteClientDateValidite() >= Date) || _ForceExterieur)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits cards into three groups: valid for this store, this store's but expired, and the
        /// rest. Validity uses GetMetaCarteDateValidite, so a chef card expires with the earliest
        /// date among the family cards loaded in its _MetaCarte.
        /// </summary>
        public static void TriDesCartes(ContexteMetier Contexte, List<MetierCarteClient> Cartes, out List<MetierCarteClient> CarteValide, out List<MetierCarteClient> CarteMagasin, out List<MetierCarteClient> AutreCarte, long no_magasin, DateTime DateVte)
        {
            List<MetierCarteClient> cartemagasin = new List<MetierCarteClient>();
            List<MetierCarteClient> cartevalide = new List<MetierCarteClient>();
            List<MetierCarteClient> autrecarte = new List<MetierCarteClient>();
            foreach (MetierCarteClient metaCarte in Cartes)
            {
                if (metaCarte.MetierTypeCarteClientOriginal.IsMagasin(no_magasin) && metaCarte.GetCarteQuarantaine() == TypeQuarantaine.Existe)
                {
                    if (metaCarte.GetMetaCarteDateValidite() >= DateVte || metaCarte.GetMetaCarteDateValidite() == null)
                    {
                        cartevalide.Add(metaCarte);
                    }
                    else
                    {
                        cartemagasin.Add(metaCarte);
                    }
                }
                else
                {
                    autrecarte.Add(metaCarte);
                }
            }

            CarteMagasin = cartemagasin;
            CarteValide = cartevalide;
            AutreCarte = autrecarte;
        }

        public bool IsListeDiffusion(long No_CliDiffusion)
        {
            if (IsMembre())
            {
                // The first link row for the list decides. A link that is marked for deletion
                // counts as not subscribed.
                foreach (TClassTable table in _CarteClient.GetTable("membre").GetTables("clidiffusionlien"))
                {
                    if (((long)table["no_clidiffusion"] == No_CliDiffusion))
                    {
                        return !table.A_Supprimer;
                    }
                }
            }
            return false;
        }

        public string GetMembreRaisonSocial()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["raisonsociale"];
            }
            return "";
        }

        public string GetMembreNAF()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["code_naf"];
            }
            return "";
        }

        public string GetMembreSIRET()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["siret"];
            }
            return "";
        }

        public string GetMembreTVAIntra()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["tva_intra"];
            }
            return "";
        }

        public string GetMembreIdent()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["ident"];
            }
            return "";
        }

        public string GetMembreNom()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["nom"];
            }
            return "";
        }

        public string GetMembrePrenom()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["prenom"];
            }
            return "";
        }

        public string GetMembreTel1()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["tel1"];
            }
            return "";
        }

        public string GetMembreTel2()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["tel2"];
            }
            return "";
        }

        public string GetMembreMail1()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["mail"];
            }
            return "";
        }

        /// <summary>
        /// Retourne l'information a ici
        /// </summary>
        /// <returns></returns>
        public bool GetMembreOkMail()
        {
            // Subscription to the client diffusion list is read as consent to mail.
            return IsListeDiffusion((long)DefListeDiffusion.Client);
        }

        /// <summary>
        /// Vérification si l'adresse est correcte
        /// </summary>
        public bool IsMail
        {
            // An empty address is accepted; only a non-empty one that fails the mail-format check
            // is rejected.
            get
            {
                if (GetMembreMail1() != "")//Demande du 08-12-2021
                {
                    if (!GetMembreMail1().IsMail())
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public short GetMembreJJ1()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["jj1"];
            }
            return 0;
        }

        public short GetMembreJJ2()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["jj2"];
            }
            return 0;
        }

        public short GetMembreJJ3()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["jj3"];
            }
            return 0;
        }

        public short GetMembreMM1()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["mm1"];
            }
            return 0;
        }

        public short GetMembreMM2()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["mm2"];
            }
            return 0;
        }

        public short GetMembreMM3()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["mm3"];
            }
            return 0;
        }

        public short GetMembreAA1()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["aa1"];
            }
            return 0;
        }

        public short GetMembreAA2()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["aa2"];
            }
            return 0;
        }

        public short GetMembreAA3()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["aa3"];
            }
            return 0;
        }

        public short GetMembreCrit1()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["crit1"];
            }
            return 0;
        }

        public short GetMembreCrit2()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["crit2"];
            }
            return 0;
        }

        public short GetMembreCrit3()
        {
            if (IsMembre())
            {
                return (short)_CarteClient.GetTable("membre")["crit3"];
            }
            return 0;
        }

        public Sexe GetMembreSexe()
        {
            if (IsMembre())
            {
                // Convert.ToInt32 accepts whatever integer type the column holds before casting to
                // Sexe. Without a member, the result is the enum's 0 value.
                return (Sexe)Convert.ToInt32(_CarteClient.GetTable("membre")["sexe"]);
            }
            return 0;
        }

        public string GetMembreMemo()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre")["memo"];
            }
            return "";
        }

        public string GetMembreAdresse1()
        {
            if (IsMembre())
            {
                // The address lives on the family, so all members of one family share it.
                return (string)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses")["adresse1"];
            }
            return "";
        }

        public string GetMembreAdresse2()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses")["adresse2"];
            }
            return "";
        }

        public string GetMembreAdresse3()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses")["adresse3"];
            }
            return "";
        }

        public string GetMembreCodePostal()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses")["code_postal"];
            }
            return "";
        }

        public string GetMembreVille()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses")["ville"];
            }
            return "";
        }

        public string GetMembrePays()
        {
            if (IsMembre())
            {
                // Country fields are reached one level further down, through the address's pays
                // subtable.
                return (string)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses").GetTable("pays")["pays"];
            }
            return "";
        }
        public long? GetMembreNoPays()
        {
            if (IsMembre())
            {
                return (long?)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses").GetTable("pays")["no_pays"];
            }
            return null;
        }

        public string GetMembreProvince()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses").GetTable("pays")["province"];
            }
            return "";
        }

        public string GetAdresseTel1()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses")["tel1"];
            }
            return "";
        }

        public bool GetMembreChef()
        {
            // False when no member is loaded, without reading the chef column.
            return IsMembre() && (bool)_CarteClient.GetTable("membre")["chef"];
        }

        public string GetAdresseFax()
        {
            if (IsMembre())
            {
                return (string)_CarteClient.GetTable("membre").GetTable("familleclient").GetTable("adresses")["fax"];
            }
            return "";
        }

        public DateTime GetMembreDateCreation()
        {
            if (IsMembre())
            {
                return (DateTime)_CarteClient.GetTable("membre").GetTable("familleclient")["date_create"];
            }
            // DateTime.MinValue stands for "no member" here, since the return type cannot be null.
            return DateTime.MinValue;
        }
        public TypeCompte GetMembreTypeCompte()
        {
            if (IsMembre())
            {
                // Bit 0 of the family flag holds the account type; without a member the account is
                // treated as User, so the Meta getters ignore _MetaCarte.
                return (TypeCompte)(GetFamilleClientFlag() & 0x01);
            }
            return TypeCompte.User;
        }

        private int GetFamilleClientFlag()
        {
            return (int)_CarteClient.GetTable("membre").GetTable("familleclient")["flag"];
        }

        private void SetFamilleClientFlag(int flag)
        {
            _CarteClient.GetTable("membre").GetTable("familleclient")["flag"] = flag;
        }

        private void SetMembreTypeCompte(TypeCompte typecompte)
        {
            // Clears bit 0 and adds the new type's value, keeping the other flag bits. The change
            // is made only in memory and is saved with the family row, if at all.
            SetFamilleClientFlag((GetFamilleClientFlag() & ~0x01) + (int)typecompte);
        }

        #region  SpecificGet
        public DateTime? GetCarteClientDateDeNaissance()
        {
            if (IsMembre())
            {
                TClassTable table = _CarteClient.GetTable("membre");
                // A birth date is built only when day, month and year are all present and
                // non-zero.
                if (table["jj1"] != null && table["mm1"] != null && table["aa1"] != null && (short)table["jj1"] != 0 && (short)table["mm1"] != 0 && (short)table["aa1"] != 0)
                {
                    return new DateTime(GetMembreAA1(), GetMembreMM1(), GetMembreJJ1());
                }
            }

            return null;
        }

        public bool IsPostEMail
        {
            get
            {
                // Mail can be sent when the address is empty or well formed and the member is
                // subscribed to the client list.
                if (IsMail && GetMembreOkMail())
                {
                    return true;
                }
                return false;
            }
        }

        public List<CacheMembre> GetCacheMembre()
        {
            List<CacheMembre> CacheMembres = new List<CacheMembre>();
            // Returns every cache row of the member, including rows marked for deletion.
            foreach (TClassTable table in _CarteClient.GetTable("membre").GetTables("cachemembre"))
            {
                CacheMembres.Add(new CacheMembre(table));
            }
            return CacheMembres;
        }
        #endregion
        /// <summary>
        /// Values stored in his_carte.typemodif to say how a counter change was made. Relative rows
        /// hold deltas, as in AddPoints; the others hold absolute values, as in
        /// SendToReplicateurHisCarte.
        /// </summary>
        public enum TypeModification : int
        {
            /// <summary>
            /// Modification relative
            /// </summary>
            [Description("Modification relative")]
            Relative = 1,
            /// <summary>
            /// Modification fixe par le robot
            /// </summary>
            [Description("Modification fixe par le robot")]
            FixeRobot = 2,
            /// <summary>
            /// Modification fixe par la modification de carte
            /// </summary>
            [Description("Modification fixe par la modification de carte")]
            FixeCarte = 3,
            /// <summary>
            /// Modification fixe par fusion de compte
            /// </summary>
            [Description("Modification fixe par fusion de compte")]
            FixeFusionCompte = 4,
            /// <summary>
            /// Valeur avant fusion de client
            /// </summary>
            [Description("Valeur avant fusion de client")]
            FixeFusionConserver = 5,
            /// <summary>
            /// Modification fixe par passage de client à membre d'un autre client
            /// </summary>
            [Description("Modification fixe par passage de client à membre d'un autre client")]
            ToMembre = 6,
            /// <summary>
            /// Modification fixe par passage de membre à client
            /// </summary>
            [Description("Modification fixe par passage de membre à client")]
            ToClient = 7,
            /// <summary>
            /// Modification fixe par séparation de compte
            /// </summary>
            [Description("Modification fixe par séparation de compte")]
            CompteSepare = 8,
            /// <summary>
            /// Modification fixe par passage de membre à chef
            /// </summary>
            [Description("Modification fixe par passage de membre à chef")]
            ToChef = 9,
            /// <summary>
            /// Modification relative par fusion
            /// </summary>
            [Description("Modification relative par fusion")]
            RelativeFusion = 10,
            /// <summary>
            /// Valeurs actuelles
            /// </summary>
            [Description("Valeurs actuelles")]
            Actuelle = 20,
            /// <summary>
            /// Aliases share the numeric value of the member they point to, so FusionAFusionner is
            /// stored as 10 and Update as 20.
            /// </summary>
            FusionAFusionner = RelativeFusion,
            Update = Actuelle,
            // Noms employés par la partie 001
            debit = 21,
            participationConcours = 22,
        }

        /// <summary>
        /// One gift line in the basket, serialisable to JSON through its base class. Amount or
        /// percentage, points and quantity describe the gift.
        /// </summary>
        public class InfoCadeaux : TemplateObjet.SerializableJSON<InfoCadeaux>
        {
            public decimal? Pourcentage;
            public decimal? Montant;
            public long? No_CritMod;
            public long? No_LibTaille;
            public int Point;
            public int Qte;
            public string Libelle;

            public bool cheque;
            public string code_barre;
        }

        /// <summary>
        /// Defines the carte table and, through its construction event, the child tables and the
        /// starting values of a new card.
        /// </summary>
        private class Ref_Carte : TRefTable
        {
            #region Ref_Carte
            public Ref_Carte() : this(TypeRW.ReadWrite) { }
            public Ref_Carte(TypeRW TypeRW) : base("carte")
            {
                this.TypeRW = TypeRW;

                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    new TClassTables(e.Parent, new Ref_CodeCarte());
                    new TClassTable(e.Parent, new MetierTypeCarteClient.Ref_TypeCarte(TypeRW.Read));
                    new TClassTables(e.Parent, new Ref_CartePointFlottant());
                    new TClassTable(e.Parent, new Ref_Membre());

                    // SetLecture sets these counters to zero. The getters cast with int and
                    // decimal, so the literal types (0 and 0m) must match those casts.
                    e.Parent.SetLecture("n_article", 0);
                    e.Parent.SetLecture("n_passage", 0);
                    e.Parent.SetLecture("n_point", 0);
                    e.Parent.SetLecture("total_article", 0);
                    e.Parent.SetLecture("total_passage", 0);
                    e.Parent.SetLecture("flag", 0);
                    e.Parent.SetLecture("cptbonus", 0);
                    e.Parent.SetLecture("carteindex", 0);
                    e.Parent.SetLecture("montant_cadeaux", 0m);
                    e.Parent.SetLecture("vente", 0m);
                    e.Parent.SetLecture("total_vente", 0m);
                    e.Parent.SetLecture("p_rem", 0m);
                    // Assigned through the indexer rather than SetLecture, unlike the counters, so
                    // a new card is given today's date as its emission date.
                    e.Parent["date_emit"] = DateTime.Now.Date;
                };
            }
            #endregion
        }
        private class Ref_CodeCarte : TRefTable
        {
            #region Ref_CodeCarte
            public Ref_CodeCarte() : base("codecarte")
            {
                // The codecarte table uses DeleteTable as its write mode; each row owns one code
                // child built below.
                TypeInsWrite = TypeInsWrite.DeleteTable;
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    new TClassTable(e.Parent, new Ref_Code());
                };
            }
            #endregion
        }
        private class Ref_Code : TRefTable
        {
            #region Ref_Code
            public Ref_Code() : base("code")
            {
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    // Starts with an empty code, so the save handler and SetCode see the row as
                    // still to be filled. The AutoCodeBarres added here is the AutoCalCuls[0] that
                    // the save handler gives a mask.
                    e.Parent.SetLecture("code", "");
                    e.Parent.AddAutoCalcul(new AutoCodeBarres(CodageCodeBar.Carte, new TTypeDeCode[] { TTypeDeCode.CarteFidelite }));
                    e.Parent["type"] = (int)TTypeDeCode.CarteFidelite;
                };
            }
            #endregion
        }

        private class Ref_CartePointFlottant : TRefTable
        {
            #region Ref_CartePointFlottant
            public Ref_CartePointFlottant() : base("cartepointflottant")
            {
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    // New batches start with no points, none consumed and quarantine 0.
                    e.Parent.SetLecture("point", 0);
                    e.Parent.SetLecture("pointconso", 0);
                    e.Parent.SetLecture("quarantaine", 0);
                };
            }
            #endregion
        }

        private class Ref_Membre : TRefTable
        {
            #region Ref_Membre
            /// <summary>
            /// The member and everything below it are loaded read-only; this class changes only the
            /// family flag through SetMembreTypeCompte.
            /// </summary>
            public Ref_Membre() : base("membre", TypeRW.Read)
            {
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    new TClassTable(e.Parent, new Ref_Familleclient());
                    new TClassTables(e.Parent, new MetierClient.Ref_CliDiffusionLien());
                    new TClassTables(e.Parent, new Ref_CacheMembre());
                };
            }
            #endregion
        }

        private class Ref_CacheMembre : TRefTable
        {
            #region Ref_CacheMembre
            public Ref_CacheMembre() : base("cachemembre", TypeRW.Read)
            {
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                };
            }
            #endregion
        }

        private class Ref_Familleclient : TRefTable
        {
            #region Ref_Familleclient
            public Ref_Familleclient() : base("familleclient", TypeRW.Read)
            {
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    new TClassTable(e.Parent, new Ref_Adresses());
                };
            }
            #endregion
        }

        private class Ref_Adresses : TRefTable
        {
            #region Ref_Adresses
            public Ref_Adresses() : base("adresses", TypeRW.Read)
            {
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    new TClassTable(e.Parent, new Ref_Pays());
                };
            }
            #endregion
        }

        private class Ref_Pays : TRefTable
        {
            #region Ref_Pays
            public Ref_Pays() : base("pays", TypeRW.Read)
            {
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                };
            }
            #endregion
        }
        /// <summary>
        /// Wraps one codecarte row. MagicRef identifies the row for the delete calls.
        /// </summary>
        public class CodeCarte : MetierData
        {
            #region Field

            private TClassTable _CodeCarte;

            public MagicNumber MagicRef
            {
                get
                {
                    return _CodeCarte.MagicNumber;
                }
            }
            #endregion
            #region Property
            /// <summary>
            /// A null code reads as null; any other code is returned trimmed.
            /// </summary>
            public string Code
            {
                get
                {
                    if ((string)_CodeCarte.GetTable("code")["code"] != null)
                    {
                        return ((string)_CodeCarte.GetTable("code")["code"]).Trim();
                    }
                    else
                    {
                        return null;
                    }
                }
                set
                {
                    // Normalised like SetCode, with surrounding spaces and leading zeros removed,
                    // so "0042" is stored as "42".
                    _CodeCarte.GetTable("code")["code"] = value.Trim().TrimStart('0');
                }
            }
            #endregion

            #region SetMetierData
            internal CodeCarte(TClassTable CodeCarte) : base(CodeCarte)
            {
                _CodeCarte = CodeCarte;
            }
            #endregion
        }

        /// <summary>
        /// One floating-point batch. It keeps a reference to its card so that validity can follow
        /// the card's current type.
        /// </summary>
        public class CartePointFlottant : MetierData
        {
            #region Field

            private TClassTable _CartePointFlottant;

            private MetierCarteClient _MetierCarteClient;

            public MagicNumber MagicRef
            {
                get
                {
                    return _CartePointFlottant.MagicNumber;
                }
            }
            #endregion
            #region Property
            public DateTime DateCreation
            {
                get
                {
                    return (DateTime)_CartePointFlottant["datecreation"];
                }
                set
                {
                    // The time is dropped, so batches compare by day in IsPointFlottantValide.
                    _CartePointFlottant["datecreation"] = value.Date;
                }
            }
            public int Point
            {
                get
                {
                    return (int)_CartePointFlottant["point"];
                }
                set
                {
                    _CartePointFlottant["point"] = value;
                }
            }
            public int PointConso
            {
                get
                {
                    return (int)_CartePointFlottant["pointconso"];
                }
                // Only code in this assembly can change consumed points, as AlignementCarte does
                // when it moves unused points.
                internal set
                {
                    _CartePointFlottant["pointconso"] = value;
                }
            }
            #endregion

            #region SetMetierData
            internal CartePointFlottant(TClassTable CartePointFlottant, MetierCarteClient MetierCarteClient) : base(CartePointFlottant)
            {
                _CartePointFlottant = CartePointFlottant;
                _MetierCarteClient = MetierCarteClient;
            }

            /// <summary>
            /// With floating points on, a batch stays valid if it was created on or after the first
            /// day of the sale month minus NMoisPointFlottant months. For example,
            /// NMoisPointFlottant 3 and a sale in month 8 keep batches from the first day of month
            /// 5 onward. Without a point option, or without floating points, every batch is valid.
            /// </summary>
            public bool IsPointFlottantValide(DateTime DateVte)
            {
                TPoint top = _MetierCarteClient.MetierTypeCarteClient.GetOptionPoint();
                if (top != null)
                {
                    if (top.PointFlottant)
                    {
                        DateTime date = new DateTime(DateVte.Year, DateVte.Month, 1).AddMonths(-top.NMoisPointFlottant);
                        return (DateCreation.Date >= date.Date);
                    }
                    else
                    {
                        return true;
                    }
                }
                return true;
            }
            #endregion
        }

        /// <summary>
        /// Read-only view of one cachemembre row of the member, giving its prefix and key.
        /// </summary>
        public class CacheMembre : MetierData
        {
            #region Field

            private TClassTable _CacheMembre;

            #endregion
            #region Property
            public string Prefix
            {
                get
                {
                    return (string)_CacheMembre["prefix"];
                }
            }

            public string Cle
            {
                get
                {
                    return (string)_CacheMembre["cle"];
                }
            }
            #endregion

            #region SetMetierData
            internal CacheMembre(TClassTable cacheMembre) : base(cacheMembre)
            {
                _CacheMembre = cacheMembre;
            }
            #endregion
        }
    }
}
