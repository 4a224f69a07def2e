/*
 * Imports a sales ticket received from outside as a saved debit, and declares the data shapes
 * exchanged by the ticket and WebConnect APIs. Ticket.Importation runs between Semaphore.Wait and
 * Release. It skips tickets whose TagMeta is already on a ligvte and resolves the store through
 * the static _DicMagasin cache. It then opens the sale day and the debit, attaches the customer
 * card, and adds detail and payment lines. Finally it checks and saves inside a transaction,
 * queueing replication instructions for cancellation and modification links. The other nested
 * classes are field holders documented by their attributes; only WebConnectVenteId carries logic,
 * finding an existing debit from one of three identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RepMetier;
using ralrifen_GestionStock;
using RepGestionBase;
using RepGestionSQL;
using DalvaFen;
using System.Threading;
using WebServiceCore.RestApi;
using System.Data;
using TemplateObjet;
using System.Net.Http;
using System.ComponentModel;
using torbeZo;
using norroZo;

namespace evroBex
{
    public partial class MetierDebit : CMetier
    {
        public partial class Ticket
        {
            /// <summary>
            /// Each entry becomes one debit line in Importation: by barcode when the barcode
            /// resolves to a product code, otherwise by classification.
            /// </summary>
            [Description("Détails de ventes")]
            public List<Detail> Details = new List<Detail>();
            /// <summary>
            /// Each entry becomes one payment mode on the debit, with its Type mapped to a type_reg
            /// code.
            /// </summary>
            [Description("Détails de réglement")]
            public List<Reglement> Reglements = new List<Reglement>();
            /// <summary>
            /// These keys are matched against cachemembre.cle, under the
            /// MetaComportement.PrefixClient prefix, to find the card to attach. An empty list
            /// skips the whole card step.
            /// </summary>
            [Description("liste des clés exterieurs du client de la vente")] public List<string> Cles = new List<string>();

            [Description("Détail de vente")]
            public class Detail
            {
                [Description("Gencod de la vente")]
                public string CodeBarre;
                [Description("Code de classification")]
                public string Classification;
                /// <summary>
                /// Required by Importation, which reads Qte.Value; a null quantity throws
                /// InvalidOperationException.
                /// </summary>
                [Description("Quantités vendues")]
                public int? Qte;
                /// <summary>
                /// PVT and Taxe overwrite the line's PVT and Taxe1 only when set; null keeps
                /// whatever AddDetail produced.
                /// </summary>
                [Description("Prix de ventes totales")]
                public decimal? PVT;
                [Description("Taxe sur le produit")]
                public decimal? Taxe;
            }
            [Description("Réglement")]
            public class Reglement
            {
                [Description("Code barre du bon")]
                public string CodeBarre;
                [Description("Code de réglement")]
                public string Type;
                /// <summary>
                /// Passed to AddModReg and, when not null, written again on the returned payment.
                /// </summary>
                [Description("Montant réglée")]
                public decimal? Rg;
                [Description("Montant réglée en devise")]
                public decimal? RgDevise;
                [Description("Date de rémise en banque demandé par le client")]
                public DateTime? DateValeur;
                [Description("Nom de la devise")]
                public string Devise;
            }

            /// <summary>
            /// Static cache from store code to no_magasin, shared by all imports. Only codes found
            /// in the magasin table are added, so an unknown code is queried again on every ticket.
            /// It is only touched between Semaphore.Wait and Release.
            /// </summary>
            private static Dictionary<int, long> _DicMagasin = new Dictionary<int, long>();

            /// <summary>
            /// Doubles each single quote so the value can sit inside a quoted SQL literal; for
            /// example, l'ami becomes l''ami. Null stays null, and string interpolation writes it
            /// as nothing, giving ''.
            /// </summary>
            private static string EchapperSQL(string valeur)
            {
                return valeur?.Replace("'", "''");
            }

            /// <summary>
            /// Importation complete d'une vente
            /// </summary>
            public static void Importation(ContexteMetier ContexteMetier, MetaCentral.MetaComportement MetaComportement, Ticket Ticket)
            {
                // The whole import, including the early returns, sits inside this try, so the
                // finally block gives the semaphore back on every path, exceptions included.
                try
                {
                    Semaphore.Wait();
                    // A ligvte already tagged with this TagMeta means the ticket was imported
                    // before, so the method returns without changes; importing the same ticket
                    // twice is therefore a no-op.
                    if (ContexteMetier.SQLReader($"SELECT no_ligvte FROM ligvte WHERE tagmeta = '{EchapperSQL(Ticket.TagMeta)}'") != null) return;

                    // Sale date, store code and till are required before anything is created. A
                    // missing one raises ArgumentNullException, which the outer catch logs and
                    // rethrows.
                    if (Ticket.DateValeur == null)
                        throw new ArgumentNullException("Date de vente null");
                    if (Ticket.CodeMagasin == null)
                        throw new ArgumentNullException("Code magasin null");
                    if (Ticket.Caisse == null)
                        throw new ArgumentNullException("Code caisse null");
                    long? noMagasin = null;
                    // Example: the first ticket for store code 12 queries magasin and caches 12
                    // with its no_magasin; later tickets for code 12 read the dictionary only.
                    if (_DicMagasin.ContainsKey(Ticket.CodeMagasin.Value))
                        noMagasin = _DicMagasin[Ticket.CodeMagasin.Value];
                    else
                    {
                        noMagasin = (long?)ContexteMetier.SQLReader($"SELECT no_magasin FROM magasin WHERE code_magasin = {Ticket.CodeMagasin}");
                        if (noMagasin != null)
                            _DicMagasin.Add(Ticket.CodeMagasin.Value, noMagasin.Value);
                    }
                    // Reached when the store code has no row in magasin.
                    if (noMagasin == null)
                        throw new ArgumentNullException("Magasin non trouvé");

                    var journeesVente = MetierJourneeVente.AutoCreateVente(ContexteMetier, Ticket.DateValeur.Value, noMagasin.Value, (short)Ticket.Caisse.Value);
                    journeesVente.Sauvegarde(ContexteMetier);
                    // The debit is created on the till taken from MetaComportement.NoCaisse, while
                    // the sale day above uses the ticket's own Caisse.
                    var metierDebit = journeesVente.CreateDebit(ContexteMetier, MetaComportement.NoCaisse.Value);
                    // Tagging the debit's line with TagMeta is what lets the duplicate check at
                    // the start of a later import find this ticket.
                    metierDebit.SetLigVteTagMeta(Ticket.TagMeta);
                    if (Ticket.Heure != null)
                        metierDebit.Heure= Ticket.Heure.Value;

                    if (Ticket.Cles.Count > 0)
                    {
                        // Finds the cards of members whose cached key, under the client prefix, is
                        // one of the ticket's keys; the first card returned is attached to the
                        // debit.
                        List<long> CarteExistante = ContexteMetier.SqlList<long>($"SELECT distinct no_carte FROM (SELECT ca.no_carte, ca.t_lastmodif FROM cachemembre as cm LEFT JOIN carte as ca USING(no_membre) WHERE prefix = '{EchapperSQL(MetaComportement.PrefixClient)}' and cle IN({StringSQL.GenerationINCote(Ticket.Cles)}) ORDER BY ca.t_lastmodif) as f");
                        if (CarteExistante.Count > 0)
                            metierDebit.AddCarte(ContexteMetier, CarteExistante[0]);
                        else if (Ticket.Client != null && MetaComportement.GestionClient)
                        {
                            // With no card found yet, the ticket's customer is imported first and
                            // the same lookup is run again. If it still finds nothing, only a
                            // warning is logged and the sale continues without a card.
                            MetierClient.Client.Importation(ContexteMetier, MetaComportement, Ticket.Client);
                            CarteExistante = ContexteMetier.SqlList<long>($"SELECT distinct no_carte FROM (SELECT ca.no_carte, ca.t_lastmodif FROM cachemembre as cm LEFT JOIN carte as ca USING(no_membre) WHERE prefix = '{EchapperSQL(MetaComportement.PrefixClient)}' and cle IN({StringSQL.GenerationINCote(Ticket.Cles)}) ORDER BY ca.t_lastmodif) as f");
                            if (CarteExistante.Count > 0) 
                                metierDebit.AddCarte(ContexteMetier, CarteExistante[0]);
                            else
                                ContexteMetier.Logs.Warning("Erreur de carte : " + StringSQL.GenerationINCote(Ticket.Cles));
                        }
                        else ContexteMetier.Logs.Warning("Erreur de carte : " + StringSQL.GenerationINCote(Ticket.Cles));
                    }

                    foreach (var detail in Ticket.Details)
                    {
                        // The barcode is first normalised through the code table (type 1). When no
                        // row matches, CodeBarre becomes null and the line falls through to the
                        // classification branch below.
                        if (MetaCentral.TagExiste(detail.CodeBarre))
                            detail.CodeBarre = (string)ContexteMetier.SQLReader($"SELECT code FROM code WHERE code = '{EchapperSQL(detail.CodeBarre)}' and type = 1");
                        MetierDebit.DetVte par = null;
                        // Product line booked by barcode; Qte.Value throws when the quantity is
                        // missing.
                        if (MetaCentral.TagExiste(detail.CodeBarre))
                            par = metierDebit.AddDetail(ContexteMetier, detail.CodeBarre, QueVeuxTu.TAction.Vente_Produit, detail.Qte.Value);
                        else
                        {
                            long? noClassification = null;
                            // Without a product code, the line is booked on the classification
                            // found by its t_coderef. MetaComportement.NoClassification is used
                            // when no classification is given or none is found.
                            if (MetaCentral.TagExiste(detail.Classification))
                                noClassification = (long?)ContexteMetier.SQLReader($"SELECT no_classification FROM classification WHERE t_coderef = '{EchapperSQL(detail.Classification)}'");
                            if (noClassification == null) noClassification = MetaComportement.NoClassification;//on met le par défaut

                            par = metierDebit.AddDetail(ContexteMetier, noClassification, detail.Qte.Value);
                        }
                        if (detail.PVT != null) par.PVT = detail.PVT.Value;
                        if (detail.Taxe != null) par.Taxe1 = detail.Taxe.Value;
                    }

                    foreach (var reg in Ticket.Reglements)
                    {
                        string typereg = null;
                        // The payment type must exist in reglement. Unknown or empty types fall
                        // back to rg, and rf and ru are booked as re. Example: Type ru found in
                        // reglement gives re; Type XY not found gives rg.
                        if (MetaCentral.TagExiste(reg.Type))
                            typereg = (string)ContexteMetier.SQLReader($"SELECT type_reg FROM reglement WHERE type_reg = '{EchapperSQL(reg.Type)}'");
                        if (typereg == null || typereg == "")
                            typereg = "rg";//officiel rgselon doc interne SQL Ini par défaut
                        if (typereg == "rf" || typereg == "ru")
                            typereg = "re";
                        var modreg = metierDebit.AddModReg(typereg, reg.Rg);
                        if (reg.Rg != null) modreg.Rg = reg.Rg.Value;
                    }
                    // CheckData is called with a null list and must fill it, because the code
                    // below reads ListActions.Count.
                    List<int> ListActions = null; metierDebit.CheckData(ContexteMetier, ref ListActions);

                    // Everything from here is saved in one transaction. A CancelException rolls
                    // back and ends the import without an error. Any other exception rolls back
                    // and is rethrown to the outer catch, which logs it.
                    ContexteMetier.Transaction(true);
                    try
                    {
                        // A first action equal to 2 is treated as an unbalanced debit: nothing is
                        // saved and no exception is raised. The ticket's TagMeta therefore stays
                        // unrecorded, and a later import of it is not skipped.
                        if (ListActions.Count > 0 && ListActions[0] == 2)
                        {
                            ContexteMetier.Logs.Warning("Erreur de débit déséquilibre : \n" + metierDebit.InfoVente());
                            ContexteMetier.RollBack();
                            return;
                        }
                        metierDebit.SetNomLogiciel(MetaComportement.Nom);
                        metierDebit.Sauvegarde(ContexteMetier);

                        // Collects replication instructions for the links between sales; they are
                        // sent only when at least one was added.
                        Replication.Instructions instructionsReplication = new Replication.Instructions();
                        // A cancelling ticket flags its own ligvte with annulation.
                        if (Ticket.Annulation)
                            instructionsReplication.Add(new Replication.InsUpdateMagic("ligvte", new Replication.Field("annulation", true), metierDebit.GetPrincipalMagicField("no_ligvte")));
                        // A link to a cancelled sale sets no_ligvteann on this line and flags that
                        // sale's ligvte as cancelled. Nothing is added when the linked TagMeta was
                        // never imported.
                        if (Ticket.TagMetaLienAnnulation != null)
                        {
                            long? noLigVteAnn = (long?)ContexteMetier.SQLReader($"SELECT no_ligvte FROM ligvte WHERE tagmeta = '{EchapperSQL(Ticket.TagMetaLienAnnulation)}'");
                            if (noLigVteAnn != null)
                            {
                                instructionsReplication.Add(new Replication.InsUpdateMagic("ligvte", new Replication.Field("no_ligvteann", noLigVteAnn), metierDebit.GetPrincipalMagicField("no_ligvte")));
                                instructionsReplication.Add(new Replication.InsUpdateMagic("ligvte", new Replication.Field("annulation", true), noLigVteAnn));
                            }
                        }
                        // A link to a modified sale only records no_ligvtemodif on this line,
                        // again only when that TagMeta is already known.
                        if (Ticket.TagMetaLienModification != null)
                        {
                            long? noLigVteModif = (long?)ContexteMetier.SQLReader($"SELECT no_ligvte FROM ligvte WHERE tagmeta = '{EchapperSQL(Ticket.TagMetaLienModification)}'");
                            if (noLigVteModif != null)
                            {
                                instructionsReplication.Add(new Replication.InsUpdateMagic("ligvte", new Replication.Field("no_ligvtemodif", noLigVteModif), metierDebit.GetPrincipalMagicField("no_ligvte")));
                            }
                        }
                        // Sent with high priority as an insert job, addressed to the store's
                        // no_magasin as a string.
                        if (instructionsReplication.Count > 0)
                            ContexteMetier.SendToReplicateur(instructionsReplication, DalvaFen.Constantes.RepPriorities.High, DalvaFen.Constantes.JobTypes.Insert, new string[] { noMagasin.Value.ToString() });

                        // Commit comes after the replication send inside the same try, so a
                        // failure while sending also rolls the save back.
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
                catch (Exception e)
                {
                    // Every failure, including the required-field checks, is logged before being
                    // rethrown to the caller.
                    ContexteMetier.Logs.Error(e);
                    throw e;
                }
                finally { Semaphore.Release(); }

            }
        }

        #region api

        /// <summary>
        /// Snapshot of a debit for API clients. The collections start empty and TotalAfficher
        /// starts as an empty string, so none of them is null unless assigned so.
        /// </summary>
        [Description("Ticket Complete")]
        public class TicketApi
        {
            [Description("Numéro de ligne de vente")]
            public long? NoLigVte;
            [Description("Numéro magic du ticket")]
            public uint? MagicTicket;
            [Description("Numéro de la journée de vente")]
            public long? NoEntVte;
            [Description("Client")]
            public ClientApi Client;
            [Description("Liste des détails")]
            public List<TicketApiDetail> Details = new List<TicketApiDetail>();
            [Description("Liste des règlement")]
            public List<TicketApiReglement> Reglement = new List<TicketApiReglement>();
            [Description("le debit est dans un état sauvable")]
            public bool IsSauve;
            [Description("Total à afficher")]
            public string TotalAfficher = "";
        }
        /// <summary>
        /// Customer attached to a debit, together with their bons, prepaid cards and recent
        /// tickets; each list starts empty.
        /// </summary>
        [Description("Client du debit")]
        public class ClientApi
        {
            [Description("Numéro magic du ticket")]
            public uint? MagicTicket;
            [Description("Code-Barres de la carte de fidélité")]
            public string Code;
            [Description("Nom")]
            public string Nom;
            [Description("Prénom")]
            public string Prenom;
            [Description("Numéro de carte")]
            public long? NoCarte;
            [Description("Numéro de membre")]
            public long? NoMembre;
            [Description("E-mail")]
            public string EMail;
            [Description("Liste des bons du client")]
            public List<BonApi> BonApis = new List<BonApi>();
            [Description("Liste des cartes prépayés")]
            public List<CartePApi> CartePApis = new List<CartePApi>();
            [Description("Liste des tickets (résent)")]
            public List<TicketRApi> TicketRApis = new List<TicketRApi>();
        }
        [Description("Bon en cours")]
        public class BonApi
        {
            [Description("Code-Barres du bon")]
            public string Code;
            [Description("Date d'émission du bon")]
            public DateTime? DateEmis;
            [Description("Date de validité")]
            public DateTime? DateValidite;
            [Description("Nom du bon")]
            public string Libelle;
            [Description("Montant ou nulle")]
            public decimal? Montant;
            [Description("Pourcentage ou nulle")]
            public decimal? P100;
            [Description("Type de bon")]
            public TType_Bon TypeBon;
        }
        [Description("Carte prépayés")]
        public class CartePApi
        {
            [Description("Code-Barres du bon")]
            public string Code;
            /// <summary>
            /// Unlike the bon amounts, Montant is not nullable, so a card always reports a value, 0
            /// when unset.
            /// </summary>
            [Description("Montant")]
            public decimal Montant;
            [Description("Date de départ")]
            public DateTime? DateDepart;
            [Description("Date de validité")]
            public DateTime? DateValidite;
            [Description("La carte est rechargeable ?")]
            public bool Rechargeable;
        }
        [Description("Ticket résent")]
        public class TicketRApi
        {
            [Description("Numéro de vente")]
            public long NoLigVte;
            [Description("Date de vente")]
            public DateTime DateVte;
            [Description("Libelle magasin")]
            public string Magasin;
        }
        [Description("Détail de vente")]
        public class TicketApiDetail
        {
            [Description("Numéro magic du ticket")]
            public uint? MagicTicket;
            [Description("Numéro magic de la ligne de détail")]
            public uint? MagicDetail;

            [Description("Code Barre de la vente")]
            public string CodeBarre;
            [Description("libelle du detaile")]
            public string Libelle;
            [Description("Quantités vendues")]
            public int? Qte;
            [Description("Prix de ventes totales")]
            public decimal? PVT;
            [Description("Prix de vente")]
            public decimal? PVU;
            [Description("StatutVte de la vente")]
            public StatutVte? StatutVte;
            [Description("Defectueux")]
            public bool? Defectueux;
            [Description("Code vendeur")]
            public int? CodeVendeur;
            [Description("Stock")]
            public int? Stock;
        }
        [Description("Réglement")]
        public class TicketApiReglement
        {
            [Description("Numéro magic du ticket")]
            public uint? MagicTicket;
            [Description("Numéro magic de la ligne de réglement")]
            public uint? MagicReg;
            [Description("Code barre du bon")]
            public string CodeBarre;
            [Description("Code de réglement")]
            public string Type;
            [Description("libellé du reglement")]
            public string Libelle;
            [Description("Montant réglée")]
            public decimal? Rg;
            [Description("Montant réglée en devise")]
            public decimal? RgDevise;
            [Description("Date de rémise en banque demandé par le client")]
            public DateTime? DateValeur;
            [Description("Nom de la devise")]
            public string Devise;
            [Description("Numéro magic du ticket")]
            public long? NoReglement;
        }

        /// <summary>
        /// Détail d'une vente à enregistrer
        /// </summary>
        public class WebConnectDetailVente
        {
            [Description("Code barres de l'article, peut être un EAN fournisseur")]
            public string SKU;
            /// <summary>
            /// Defaults to 1, so a detail sent without a quantity counts as one item.
            /// </summary>
            [Description("Quantité")]
            public int Qte = 1;
            [Description("Dans le cas d'un retour, une des données permettant d'identifier ce dernier, et quantité ci-dessous négative")]
            public WebConnectVenteId RetourDe;
            [Description("Montant total TTC, remises inclues")]
            public decimal? MontantTTC;
            /// <summary>
            /// RemiseTTC, MontantHT and EcoTaxeHT are not nullable and hold 0 when they are not
            /// sent.
            /// </summary>
            [Description("Montant total TTC des remises accordées")]
            public decimal RemiseTTC;
            [Description("Type de remise (solde, promo, caisse, ...)")]
            public StatutVte TypeRemise;
            [Description("Taux de TVA appliqué ou vide pour TVA automatique")]
            public decimal? TauxTVA;
            [Description("TVA; (Donnée calculé par Polaris)")]
            public decimal? TVA;
            [Description("Montant total HT, remises inclues; (Donnée calculé par Polaris)")]
            public decimal MontantHT;
            [Description("EcoTaxe HT, remises inclues; (Donnée calculé par Polaris)")]
            public decimal EcoTaxeHT;
        }
        /// <summary>
        /// Données d'un mode de règlement
        /// </summary>
        [RestApiDoc("", Readme = "WebConnect.Reglements")]
        public class WebConnectReglement
        {
            [RestApiDoc("Mode de règlement (types standard : CC pour carte de crédit, ES pour espèce, CH pour chèque)")]
            public string Code;
            [Description("Montant du mode de règlement")]
            public decimal Montant;
            [Description("En cas de transaction de carte bleue, identifiant de la transaction (optionnel)")]
            public string TransactionId;
            [Description("Code barre du réglement pour les bons nouvellements créés (avoir, acompte ... ) (donnée en lecture seulement)")]
            public string CodeBarre;
        }
        [RestApiDoc("", Readme = "WebConnect.CartePrePayee")]
        public class WebConnectCartePrePayee
        {
            [RestApiDoc("Code barres de la carte")]
            public string Code;
            [Description("Montant à utiliser sur la carte ou de recharge. Null pour forcer la carte à sa valeur maximum")]
            public decimal? Montant;
        }

        /// <summary>
        /// Identifiant d'une vente, dans le cas des retours
        /// </summary>
        [Description("Identifiant d'une vente")]
        public class WebConnectVenteId
        {
            [Description("Numéro unique du ticket créée")]
            public long? NoTicket;
            [Description("Code unique du ticket créée (Numéro ticket formaté)")]
            public string CodeTicket;
            [Description("Référence extérieure de la vente. Cette référence doit-être unique.")]
            public string RefExt;

            /// <summary>
            /// Looks the sale up by the first identifier that is set, in this order: NoTicket, then
            /// CodeTicket turned back into a number by ProcedureFormatage.PCodeRevert, then RefExt.
            /// Returns null when none is set.
            /// </summary>
            public MetierDebit GetMetierDebit(ContexteMetier ctx, string prefixKey)
            {
                if (NoTicket.HasValue)
                {
                    MetierDebit metierDebit = LoadLigVte(ctx, NoTicket.Value);
                    // A debit still in creation state after loading is not an existing sale, so
                    // null is returned instead.
                    if (!metierDebit.IsCreation()) return metierDebit;
                    else return null;
                    
                }
                else if (CodeTicket != null && CodeTicket != "")
                {
                    MetierDebit metierDebit = LoadLigVte(ctx, ProcedureFormatage.PCodeRevert(CodeTicket));
                    if (!metierDebit.IsCreation()) return metierDebit;
                    else return null;
                }
                else if (RefExt != null && RefExt != "")
                {
                    // RefExt is searched as a tag built from the caller's prefix, a dash and the
                    // reference; for example, prefix WEB and RefExt A12 give WEB-A12. The first
                    // debit found is returned.
                    foreach (var metierDebitTemp in LoadTag(ctx, prefixKey + "-" + RefExt))
                        return metierDebitTemp;
                    return null;
                }

                return null;
            }

            /// <summary>
            /// Lists the identifiers that are set, joined by a comma and a space; for example,
            /// NoTicket 42 and RefExt A12 give "42, A12". With none set the result is an empty
            /// string.
            /// </summary>
            public override string ToString()
            {
                List<String> res = new List<string>();

                if (NoTicket.HasValue) res.Add(NoTicket.ToString());
                if (CodeTicket != null && CodeTicket != "") res.Add(CodeTicket);
                if (RefExt != null && RefExt != "") res.Add(RefExt);

                return String.Join(", ", res);
            }
        }


        /// <summary>
        /// Informations d'une vente
        /// </summary>
        [Description("Vente")]
        public partial class WebConnectVenteUpdateable
        {
            [Description("Référence extérieure de la vente. Cette référence doit-être unique.")]
            public string RefExt;

            [Description("Type de poste traitement de la vente, nulle par défaut. Ce champ n'a aucune effet si aucun client est lié à la vente")]
            public TypeVenteInternet? TypeVenteInternet;

            [Description("Client lié à la vente, si existant")]
            public MetierClient.WebConnectClientMinimal Client;

            [Description("Magasin dans lequel enregitrer la vente")]
            public int? CodeMagasin;

            [Description("Code de la caisse, si connu")]
            public int? CodeCaisse;

            [Description("Code caissier, si connu")]
            public int? CodeCaissier;

            [Description("Si une carte de fidélité a été utilisée, code de la carte.\r\nLaissez vide pour utiliser la carte par défaut du client quand il en a une.")]
            public string CodeCarteFidelite;

            [Description("Date de la vente")]
            public DateTime? DateVente;

            [Description("Notes rapides sur la vente (50 caractères maximum)")]
            public string Memo;
        }

        #endregion
    }
}
