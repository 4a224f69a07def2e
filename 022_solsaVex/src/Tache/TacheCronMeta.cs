/*
 * Runs a scheduled synchronisation between the local database and a remote central server. It
 * first validates the server state, then pulls reference data, models and optionally clients, and
 * pushes local clients, tickets, passage counters, movements and stock. Each incremental step
 * keeps its own watermark under a named key through CronTache.GetDateRef and InserDateRef.
 * Callbacks store the date reached after each page or batch, so an interrupted step resumes close
 * to where it stopped. Failures are folded into OutArgs.IsError. Most steps have their own try
 * block so later steps still run, but an exception outside those blocks jumps to the outer catch
 * and skips everything after it.
 */
using LoadResources;
using static norroZo.MetaCentral;
using norroZo;
using norroZo.Utilitaire;
using System;
using System.Collections.Generic;
using System.Linq;
using TemplateObjet;
using RepGestionBase;
using System.Threading;
using TemplateObjet.API;
using static ralrifen_GestionStock.Metier.MetierCompteurPassage;
using static ralrifen_GestionStock.Metier.Mouvement.MetierEntrer;
using static ralrifen_GestionStock.Metier.Mouvement.MetierModele;
using solsaVex.ClientApi.Meta;
using static evroBex.MetierDebit;
using static norroZo.Core.MetierAppAccess;
using static ralrifen_GestionStock.Metier.MetierCliDiffusion;
using static torbeZo.MetierClient;

namespace solsaVex.Tache
{
    /// <summary>
    /// Task arguments, deserialised from XML. AppIdResponse supplies the server URL and the Guid,
    /// Secret and SharedKey passed to ClientMeta.SetCredentials.
    /// </summary>
    public class MetaParametre : SerializableXml<MetaParametre>
    {
        public AppIdResponse AppIdResponse;
    }
    /// <summary>
    /// Cron task whose arguments are read through _Configuration as a MetaParametre.
    /// </summary>
    public class TacheCronMeta : CronTacheWithArgs<MetaParametre>
    {
        #region Methodes
        /// <summary>
        /// 
        /// </summary>
        /// <param name="ctx"></param>
        protected override void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
        {
            MetaComportement metaC = new MetaComportement();
            using (ctx.UseLog("Meta", true))
            {
                // A context that is not a TLR stops the run with an error before any network call
                // is made.
                if (!ctx.IsTLR)
                {
                    ctx.Logs.Warning("Je ne suis pas un TLR");
                    OutArgs.Message = LoadPack.Translate("Je ne suis pas un TLR  : " + ctx.Logs.GetUlogInfo().GetLien());
                    OutArgs.IsError = true;
                    return;
                }
                OutArgs.IsError = false;
                // The last run without error is the starting date for the four reference imports
                // further down.
                DateTime? LastExecution = this.LastExecutionWithoutError;
                try
                {
                    ctx.Logs.Info(LoadPack.StringFormat("Importation du méta-central"));
                    using (ClientMeta client = new ClientMeta(new Uri(_Configuration.AppIdResponse.URL)))
                    {
                        client.SetCredentials(_Configuration.AppIdResponse.Guid, _Configuration.AppIdResponse.Secret, _Configuration.AppIdResponse.SharedKey);
                        // The timeout is set to 59 minutes because the paged imports below can run
                        // for a long time on one client.
                        client.SetTimeout(TimeSpan.FromMinutes(59));
                        // Fetches the server state for this licence. The checks below throw
                        // ArgumentException, which the outer catch turns into an error result with
                        // nothing synchronised.
                        var etat = client.StructureGetEtatServeur(MetaCentral.GetLicenceID(ctx), CancellationToken.None);
                        if (etat.MetaComportement.Magasins == null || etat.MetaComportement.Magasins.Count == 0)
                        {
                            throw new ArgumentException("Aucun magasin de paramétré");
                        }
                        // The calling licence and the server licence must differ.
                        if (etat.ServeurLicenceID == etat.AppelLicenceID)
                        {
                            throw new ArgumentException($"Il n'est pas possible de connecter le serveur sur lui même");
                        }
                        // Only version 6 of the remote behaviour is accepted. Any other value
                        // stops the run.
                        if (etat.MetaComportement.Version != 6)
                        {
                            throw new ArgumentException($"La version du méta-central : {etat.MetaComportement.Version} n'est pas compatible avec la version du programme {6L}");
                        }
                        // isDev is true only when both licence IDs contain "vega" or "ws-dev",
                        // compared in lower case. A null IsolatedMode counts as false, so test
                        // mode is refused unless both sides match.
                        bool isDev = (etat.AppelLicenceID.ToLower().Contains("vega") || etat.AppelLicenceID.ToLower().Contains("ws-dev")) && (etat.ServeurLicenceID.ToLower().Contains("vega") || etat.ServeurLicenceID.ToLower().Contains("ws-dev"));
                        if ((etat.IsolatedMode ?? false) && !isDev)
                        {
                            throw new ArgumentException($"Le méta-central est en mode \"test\"");
                        }

                        if (etat.MetaComportement.GestionClient)
                        {
                            // Resolves the local store number from the store code given by the
                            // server. Single quotes in the code are doubled inside the SQL
                            // literal.
                            etat.MetaComportement.NoMagasinClient = (long?)ctx.SQLReader($"SELECT no_magasin FROM magasin WHERE code_magasin = '{etat.MetaComportement.CodeMagasinCLient?.Replace("'", "''")}'");
                            // When client management is on and the store is unknown, the run
                            // returns with an error before any import. Leaving the using block
                            // disposes the client.
                            if (!etat.MetaComportement.NoMagasinClient.HasValue)
                            {
                                ctx.Logs.Warning("La magasin [{0}], n'a pas été trouvé", etat.MetaComportement.CodeMagasinCLient);
                                OutArgs.Message = LoadPack.Translate("La magasin , n'a pas été trouvé  : " + ctx.Logs.GetUlogInfo().GetLien());
                                OutArgs.IsError = true;
                                return;
                            }
                        }
                        // SyncroAll clears the date so the reference imports ask for everything.
                        if (etat.MetaComportement.SyncroAll)
                        {
                            LastExecution = null;
                        }
                        // One day of overlap is kept: a last success at 10:00 on day 5 requests
                        // changes from 10:00 on day 4.
                        if (LastExecution.HasValue)
                            LastExecution = LastExecution.Value.AddDays(-1);

                        // Each Importation returns a bool that is ORed into IsError. These four
                        // calls have no try of their own, so a throw here skips every later step.
                        OutArgs.IsError |= ralrifen_GestionStock.Metier.BaseSetup.MetierGrilleTaille.GrilleTaille.Importation(ctx, client.StructureGetGrilles(LastExecution, CancellationToken.None), etat);
                        OutArgs.IsError |= ralrifen_GestionStock.Metier.BaseSetup.MetierClassification.Classification.Importation(ctx, client.StructureGetClassifications(LastExecution, CancellationToken.None), etat);
                        OutArgs.IsError |= ralrifen_GestionStock.Metier.BaseSetup.MetierFournisseur.Fournisseur.Importation(ctx, client.StructureGetFournisseurs(LastExecution, CancellationToken.None), etat);
                        OutArgs.IsError |= ralrifen_GestionStock.Metier.BaseSetup.MetierCollection.Collection.Importation(ctx, client.StructureGetCollections(LastExecution, CancellationToken.None), etat);

                        bool erreurmodele = false;
                        // Models use their own "Meta-Modele" watermark instead of the last run
                        // date. The behaviour's SyncroModele value is passed along to GetDateRef.
                        LastExecution = CronTache.GetDateRef(ctx, "Meta-Modele", etat.MetaComportement.SyncroModele);
                        try
                        {
                            // ImportationModele calls this callback for each page, giving the
                            // current date and model number. The watermark is written before the
                            // page of 50 is fetched.
                            OutArgs.IsError |= Modele.ImportationModele(ctx, etat, LastExecution, (date, no_modele) =>
                            {
                                CronTache.InserDateRef(ctx, "Meta-Modele", date);
                                try
                                {
                                    // For this one server licence ID, models are fetched with the
                                    // Put variant of the call. Every other server uses the Get
                                    // variant.
                                    if (etat.ServeurLicenceID.ToLower() == "pl-p1-20800-1358")
                                    {
                                        return client.ReferencierPutModeles(etat, date, no_modele, 50, CancellationToken.None);
                                    }

                                    return client.ReferencierGetModeles(etat, date, no_modele, 50, CancellationToken.None);
                                }
                                catch (Exception ex)
                                {
                                    ctx.Logs.Error(ex);
                                    erreurmodele = true;
                                    // The rethrow aborts ImportationModele. erreurmodele stays set
                                    // so that the movement import further down is skipped.
                                    throw ex;
                                }
                            });
                            // The watermark jumps to the current UTC time only when every page has
                            // been processed.
                            CronTache.InserDateRef(ctx, "Meta-Modele", DateTime.UtcNow);
                        }
                        catch (Exception ex)
                        {
                            OutArgs.IsError = true;
                            ctx.Logs.Error(ex);
                        }
                        if (etat.MetaComportement.GestionClient)
                        {
                            // Diffusions are requested from LastExecution, which at this point
                            // still holds the "Meta-Modele" watermark. This call has no try of its
                            // own.
                            OutArgs.IsError |= ralrifen_GestionStock.Metier.MetierCliDiffusion.Diffusion.Importation(ctx, client.StructureGetDiffusions(LastExecution, CancellationToken.None), etat);
                            LastExecution = CronTache.GetDateRef(ctx, "Meta-Client-Meta", etat.MetaComportement.SyncroClientMeta);
                            // The same list is passed to both ImportationClient and ExportClient,
                            // so whatever the import collects there reaches the export.
                            List<long> idreverseClientAssociation = new List<long>();
                            try
                            {
                                Client.ImportationClient(ctx, etat, LastExecution, (date, no_membre) =>
                                {
                                    CronTache.InserDateRef(ctx, "Meta-Client-Meta", date);
                                    return client.ClientGetClients(date, no_membre, CancellationToken.None);
                                }, idreverseClientAssociation);
                                CronTache.InserDateRef(ctx, "Meta-Client-Meta", DateTime.UtcNow);
                            }
                            catch (Exception ex)
                            {
                                OutArgs.IsError = true;
                                ctx.Logs.Error(ex);
                            }

                            LastExecution = CronTache.GetDateRef(ctx, "Meta-Client-Local", etat.MetaComportement.SyncroClientLocal);
                            try
                            {
                                // Each exported batch is sent first, then the watermark moves to
                                // the DateModif of its last client. An empty batch leaves the
                                // watermark where it was.
                                Client.ExportClient(ctx, etat, LastExecution, (clients) =>
                                {
                                    client.ClientPutClients(clients);
                                    if (clients.Count > 0)
                                        CronTache.InserDateRef(ctx, "Meta-Client-Local", clients[clients.Count - 1].DateModif);
                                }, idreverseClientAssociation);
                                CronTache.InserDateRef(ctx, "Meta-Client-Local", DateTime.UtcNow);
                            }
                            catch (Exception ex)
                            {
                                OutArgs.IsError = true;
                                ctx.Logs.Error(ex);
                            }
                        }
                        try
                        {
                            // Tickets are exported without a date watermark. Each ticket is sent
                            // as a separate sale call.
                            Ticket.Export(ctx, etat, (ticket) =>
                            {
                                client.MouvementPutVente(ticket);
                            });
                        }
                        catch (Exception ex)
                        {
                            OutArgs.IsError = true;
                            ctx.Logs.Error(ex);
                        }
                        // Passage counters follow the same pattern as the client export, using
                        // their own "Meta-CompteurPassage-Local" key.
                        LastExecution = CronTache.GetDateRef(ctx, "Meta-CompteurPassage-Local", etat.MetaComportement.SyncroCompeurPassage);
                        try
                        {
                            Passage.ExportCompteurPassage(ctx, etat, LastExecution, (passages) =>
                            {
                                client.MouvementPutPassage(passages);
                                if (passages.Count > 0)
                                    CronTache.InserDateRef(ctx, "Meta-CompteurPassage-Local", passages[passages.Count - 1].DateModif);
                            });
                            CronTache.InserDateRef(ctx, "Meta-CompteurPassage-Local", DateTime.UtcNow);
                        }
                        catch (Exception ex)
                        {
                            OutArgs.IsError = true;
                            ctx.Logs.Error(ex);
                        }


                        try
                        {
                            // Movement import runs only if no model page fetch failed. Its two
                            // callbacks post a movement tag and look up one model by barcode.
                            if (!erreurmodele)
                            {
                                Mouvement.ImportationMouvements(ctx, etat, (tag) =>
                                {
                                    return client.MouvementPostMouvement(tag);
                                }, (gencod) =>
                                {
                                    return client.ReferencierGetModele(etat, gencod);
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            OutArgs.IsError = true;
                            ctx.Logs.Error(ex);
                        }
                        try
                        {
                            // Movement export runs whether or not the import above ran.
                            Mouvement.ExportMouvements(ctx, etat, (mouvement) =>
                            {
                                client.MouvementPutMouvement(mouvement);
                            });
                        }
                        catch (Exception ex)
                        {
                            OutArgs.IsError = true;
                            ctx.Logs.Error(ex);
                        }
                        // The stock watermark goes back one day, like the reference imports. Its
                        // step has no try of its own, so a failure here ends in the outer catch.
                        LastExecution = CronTache.GetDateRef(ctx, "Meta-Stock-Local", etat.MetaComportement.ForceControlStock).AddDays(-1);
                        RefStocks.ExportStock(ctx, etat, LastExecution.Value, (RefStocks) =>
                        {
                            client.MouvementPutStock(RefStocks);
                            // After each stock batch is sent, the watermark moves to the DateModif
                            // of the last InfStocks entry.
                            CronTache.InserDateRef(ctx, "Meta-Stock-Local", RefStocks.InfStocks[RefStocks.InfStocks.Count - 1].DateModif);
                        });

                        if (!OutArgs.IsError)
                            ctx.Logs.Info(LoadPack.StringFormat("Importation du méta-central s'est terminée sans erreur ! "));
                        else
                            ctx.Logs.Info(LoadPack.Translate("Erreur d'imporation du méta-central"));

                        // The message is always set to the success text here. When IsError is set,
                        // it is replaced below with the error text.
                        OutArgs.Message = LoadPack.StringFormat("Importation du méta-central s'est terminée sans erreur ! : " + ctx.Logs.GetUlogInfo().GetLien());

                    }
                }
                catch (Exception ex)
                {
                    OutArgs.IsError = true;
                    ctx.Logs.Error(ex);
                }
                // This check also covers errors flagged by the early checks and by the outer
                // catch. Each message ends with the log link.
                if (OutArgs.IsError)
                {
                    OutArgs.Message = LoadPack.Translate("Erreur d'imporation du méta-central : " + ctx.Logs.GetUlogInfo().GetLien());
                }
            }

        }
        #endregion
    }
}
