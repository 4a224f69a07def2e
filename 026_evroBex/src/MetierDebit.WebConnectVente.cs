/*
 * Builds a sales ticket from a web sale request and writes values computed by the ticket back into
 * that request. CreateMetierDebit first looks for an existing ticket tagged with the external
 * reference. Otherwise it validates the input, resolves the cashier, store and client, and opens
 * the sales day. It then adds detail lines, vouchers, prepaid card uses and reloads, and payments,
 * in that order. If asked, it saves and reloads the ticket, then rebuilds the payment lists from
 * the ticket's own payment modes. DetVte reads a sale detail row through its table wrapper and
 * formats the article label according to the store's display option.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RepGestionBase;
using RepMetier;
using DalvaFen;
using LoadResources;
using TemplateObjet.API;
using static piu_GestionStock.QueVeuxTu;

using torbeZo;
using TemplateObjet;

namespace evroBex
{
	public partial class MetierDebit : CMetier
	{
		#region WebConnect
		/// <summary>Vente</summary>
		public partial class WebConnectVenteUpdateable
		{
			/// <summary>Détails de la vente</summary>
			[Description("Détails de la vente")]
			public List<WebConnectDetailVente> Details = new List<WebConnectDetailVente>();

			/// <summary>Liste des codes des bons à utiliser pour le règlement</summary>
			[Description("Liste des codes des bons à utiliser pour le règlement")]
			public List<string> UtiliserBons = new List<string>();

			/// <summary>Détails du règlement de la vente</summary>
			[Description("Détails du règlement de la vente")]
			public List<WebConnectReglement> Reglements = new List<WebConnectReglement>();

			/// <summary>Détails des cartes prépayé de la vente</summary>
			[Description("Détails des cartes prépayé de la vente")]
			public List<WebConnectCartePrePayee> UtiliserCartePrePayees = new List<WebConnectCartePrePayee>();

			/// <summary>Détails des cartes prépayé à recharger</summary>
			[Description("Détails des cartes prépayé à recharger")]
			public List<WebConnectCartePrePayee> RechargeCartePrePayees = new List<WebConnectCartePrePayee>();

			/// <summary>Créer la vente</summary>
			/// <exception cref="LException"/>
			public MetierDebit CreateMetierDebit(ContexteMetier ctx, WebConnectConfig cfg, bool Sauvegarder)
			{
				// Référence extérieure (optionelle)
				if (!string.IsNullOrWhiteSpace(RefExt))
				{
					// When a ticket already carries the tag prefix + "-" + RefExt (prefix "WEB"
					// and RefExt "123" give "WEB-123"), the first match is returned as is: no
					// validation, no additions, no save, and the request's lists are not rebuilt.
					foreach (MetierDebit d in MetierDebit.LoadTag(ctx, cfg.Prefix + "-" + RefExt, true, true))
						return d;
				}

				// Vérifications
				if ((this.Details == null || this.Details.Count == 0) && (this.UtiliserBons == null || this.UtiliserBons.Count == 0) && (this.Reglements == null || this.Reglements.Count == 0))
					throw new LException("Aucun détail ou Aucun paiement n'a été spécifié");

				// A missing till code falls back to the configuration and is written back into the
				// request, so the caller sees the value actually used.
				if (!CodeCaisse.HasValue)
					CodeCaisse = cfg.CodeCaisse;
				// The 0 to 99 check also covers the configured default, and it keeps the later
				// cast to short within range.
				if (CodeCaisse < 0 || CodeCaisse > 99)
					throw new LException("{0} n'est pas un code caisse autorisé (0 -> 99)", CodeCaisse);

				// The cashier code likewise defaults from the configuration and is written back,
				// but it gets no range check.
				if (!CodeCaissier.HasValue)
					CodeCaissier = cfg.CodeCaissier;

				// Vendeur
				long no_vendeur = ctx.SqlQueryScalar<long>(string.Format("SELECT no_vendeur FROM vendeur WHERE code_vendeur = {0} AND quarantaine = 0", CodeCaissier));
				// A zero scalar counts as not found, which covers an unknown code and a
				// quarantined cashier alike.
				if (no_vendeur == 0)
					throw new LException("Vendeur code {0} non trouvé", CodeCaissier);

				// Magasin
				long no_magasin = cfg.NoMagasin;
				// Only an explicit store code is looked up and checked against the allowed list;
				// the configured NoMagasin default is used without either check.
				if (CodeMagasin.HasValue)
				{
					no_magasin = ctx.SqlQueryScalar<long>(string.Format("SELECT no_magasin FROM magasin WHERE code_magasin = {0} AND quarantaine = 0", CodeMagasin));
					if (no_magasin == 0)
						throw new LException("Le magasin code {0} est introuvable !", CodeMagasin);

					// A null NoMagasins list puts no restriction on the store.
					if (cfg.NoMagasins != null && !cfg.NoMagasins.Contains(no_magasin))
						throw new LException("Magasin non autorisé !");
				}

				// Client
				long? no_carte = null;
				// Both values stay null when there is no client, no resolved client, or no card.
				string code_carte = null;
				if (Client != null)
				{
					// GetOrCreateMetierClient may return null, in which case no card data is
					// gathered.
					MetierClient client = this.Client.GetOrCreateMetierClient(ctx, cfg);
					if (client != null)
					{
						long? no_membre = client.GetMembreNoMembre();
						// Every card of the member is visited. no_carte ends as the last card's
						// number, and code_carte ends as the last code seen across all cards.
						foreach (MetierCarteClient carte in MetierCarteClient.LoadFromCarteClient(ctx, null, no_membre, null))
						{
							no_carte = carte.GetCarteNoCarte();
							foreach (MetierCarteClient.CodeCarte cc in carte.GetCodes())
								code_carte = cc.Code;
						}
						// An explicit loyalty code in the request wins; the member's card code
						// only fills a blank one.
						if (string.IsNullOrWhiteSpace(CodeCarteFidelite))
						{
							CodeCarteFidelite = code_carte;
						}
					}
				}

				// Date de la vente
				if (!DateVente.HasValue)
				{
					// Local current time is used and written back into the request.
					DateVente = DateTime.Now;
				}

				// The sales day for this date, store and till is found or auto-created, and a new
				// one is saved at once so the debit is created against a stored day.
				MetierJourneeVente mjvente = MetierJourneeVente.AutoCreateVente(ctx, DateVente.Value, no_magasin, (short)CodeCaisse.Value, true, true);
				if (mjvente.IsCreation())
					mjvente.Sauvegarde(ctx, true);

				// Vente
				MetierDebit mdebit = mjvente.CreateDebit(ctx, no_vendeur, false);
				// The internet sale type is copied from the request onto the ticket.
				mdebit.TypeVenteInternet = TypeVenteInternet;
				if (CodeCarteFidelite != null)
				{
					// Fallback chain: try the given loyalty code, then the member's card code,
					// then the member's card number. A null result from AddCarte means nothing was
					// attached, so the next option is tried.
					if (mdebit.AddCarte(ctx, null, null, null, CodeCarteFidelite, null) == null)
						if (mdebit.AddCarte(ctx, null, null, null, code_carte, null) == null)
							if (no_carte.HasValue)
								mdebit.AddCarte(ctx, no_carte.Value);
				}
				// This is the same tag that is looked up at the start, so a later call with the
				// same RefExt finds this ticket once it has been saved.
				if (!string.IsNullOrWhiteSpace(RefExt))
					mdebit.SetLigVteTag(cfg.Prefix + "-" + RefExt);

				// The memo becomes the ticket's label only when it holds non-blank text.
				if (!string.IsNullOrWhiteSpace(Memo))
					mdebit.SetLigVteLibelle(Memo);

				// Détails vente
				if (Details != null)
				foreach (WebConnectDetailVente det in Details)
				{
					// Zero-quantity lines are skipped, which also keeps the unit price divisions
					// below from dividing by zero.
					if (det.Qte == 0)
						continue;

					MetierDebit.DetVte det_maitre = null;
					// A return line must match a line of the original ticket by SKU; both the
					// ticket and the article must be found, or the whole creation throws.
					if (det.RetourDe != null)
					{
						MetierDebit retourDe = det.RetourDe.GetMetierDebit(ctx, cfg.Prefix);
						if (retourDe == null)
							throw new LException("Ticket {0} introuvable", det.RetourDe);

						// AddRetourLien links the new line to the original ticket's line for this
						// SKU and returns null when the SKU is not on that ticket.
						det_maitre = mdebit.AddRetourLien(ctx, retourDe, det.SKU, false);
						if (det_maitre == null)
							throw new LException("Article {0} introuvable dans le ticket d'origine pour le retour", det.SKU);

						// The entered unit price is the discount added back, then divided per
						// unit. For example, MontantTTC 90, RemiseTTC 10 and Qte 2 give PVUSaisie
						// 50. Sale lines pass the same value to AddDetail, or null to let it price
						// the article.
						det_maitre.QT_Vte = det.Qte;
						if (det.MontantTTC.HasValue)
							det_maitre.PVUSaisie = (det.MontantTTC.GetValueOrDefault() + det.RemiseTTC) / det.Qte;
					}
					else
						det_maitre = mdebit.AddDetail(ctx, det.SKU, TAction.Vendu, det.Qte, det.MontantTTC.HasValue ? (det.MontantTTC + det.RemiseTTC) / det.Qte : (decimal?)null);

					// Only a non-normal discount type overrides the line status.
					if (det.TypeRemise != StatutVte.Normal)
						det_maitre.Statut = det.TypeRemise;

					// Values flow both ways: a supplied total forces PVT, while an absent one is
					// filled from the price the ticket computed.
					if (det.MontantTTC.HasValue)
						det_maitre.PVT = det.MontantTTC.GetValueOrDefault();
					else
						det.MontantTTC = det_maitre.PVT;

					// A percentage becomes a multiplier and back again. TauxTVA 20 gives Taxe1
					// 1.20, and Taxe1 1.055 gives TauxTVA 5.5.
					if (det.TauxTVA.HasValue)
						det_maitre.Taxe1 = 1 + det.TauxTVA.Value / 100;
					else
						det.TauxTVA = (det_maitre.Taxe1 - 1) * 100;

					// Once price and tax are settled, the computed VAT, net amount and eco tax are
					// copied into the request line for the caller.
					det.TVA = det_maitre.TVA;
					det.MontantHT = det_maitre.PVTHT_Reel;
					det.EcoTaxeHT = det_maitre.EcoTaxeHT;

					// valcarte is filled by IsAchatCarte through its ref parameter.
					int valcarte = 0;
					// IsCPCarte answers three ways: 0 means the card may not be sold here, 1 means
					// this is a prepaid card line, and -1 means it is not a card.
					switch (det_maitre.IsCPCarte())
					{
                        case 0:
							throw new LException("Cette carte ne peut pas être vendue dans ce magasin : " + det_maitre.Code);

                        case 1:
							// The prepaid card's value is set to the line total, which by now is
							// either the supplied amount or the computed PVT.
							det_maitre.GetCPCarte().SetCPCarteValeur(det.MontantTTC.GetValueOrDefault());
							break;

						case -1:
							break;
					}

					// IsAchatCarte follows the same three-way result, and the 1 case also rejects
					// a negative valcarte.
					switch (det_maitre.IsAchatCarte(ref valcarte))
					{
						case -1:
							break;

						case 0:
							throw new LException("Cette carte ne peut pas être vendue dans ce magasin : " + det_maitre.Code);

						case 1:
							if (valcarte < 0)
							{
								throw new LException("la carte du client n'est pas compatible : " + det_maitre.Code);

							}
							break;
					}
				}

				// Bon à utiliser
				if (UtiliserBons != null)
					foreach (string code_bon in UtiliserBons)
					{
						// Each voucher code must be accepted; a null result aborts the whole
						// creation with the code in the message.
						if (mdebit.AddBonModReg(ctx, code_bon) == null)
							throw new LException("Impossible d'ajouter le bon {0} : inexistant ou déjà utilisé", code_bon);
					}

                // Cartes prépayé
                if (UtiliserCartePrePayees != null)
                    foreach (var cpp in UtiliserCartePrePayees)
                    {
                        // Each prepaid card is charged for its given amount; a null result aborts.
                        if (mdebit.AddRegCPCarte(ctx, cpp.Code, cpp.Montant) == null)
                            throw new LException("Impossible d'ajouter la carte prépayé {0} : inexistant ou déjà utilisé", cpp.Code);
                    }

                // Recharge
                if (RechargeCartePrePayees != null)
                    foreach (var cpp in RechargeCartePrePayees)
                    {
                        // Each reload adds the given amount to the named prepaid card; a null
                        // result aborts.
                        if (mdebit.AddRechargeCPCarte(ctx, cpp.Code, cpp.Montant) == null)
                            throw new LException("Impossible de recharger la carte prépayé {0} : inexistant ou déjà utilisé", cpp.Code);
                    }

                // Règlements
                if (Reglements != null)
					foreach (var reg in Reglements)
					{
						// Codes are compared in lowercase, so the blocked list applies whatever
						// the input case.
						string code_reg = reg.Code.ToLower();
						switch (code_reg)
						{
							// These payment codes are refused in Reglements. Among them are "rpp"
							// and "cpp", which the ticket produces for prepaid card reloads and
							// uses made through the dedicated lists.
							case "rf":
							case "ru":
							case "ra":
							case "rc":
							case "fc":
							case "at":
							case "da":
							case "rr":
							case "rp":
							case "rpp":
							case "cpp":
							case "rh":
							case "rhe":
							case "rb":
							case "era":
							case "aes":
							case "epa":
								throw new LException("Code de règlement {0} non autorisé !", reg.Code.ToUpper());

							default:
								break;
						}

                        // AddModReg receives the code as given; a null result means the code is
                        // unknown.
                        ModReg mr = mdebit.AddModReg(reg.Code, reg.Montant);
                        if (mr == null)
                            throw new LException("Code de règlement {0} inconnu", reg.Code.ToUpper());
                        // The transaction id is stored trimmed, and a blank one is ignored.
                        if (reg.TransactionId != null && reg.TransactionId.Trim() != "")
                            mr.TransacId = reg.TransactionId.Trim();
                    }

				// The calling software's name comes from the configuration.
				mdebit.SetNomLogiciel(cfg.Nom);


                // Sauvegarder pour attribuer un ID
                if (Sauvegarder == true)
                {
                    // The ticket is saved and then reloaded by its line number, so the returned
                    // object and the rebuilt lists reflect stored data with its assigned
                    // identifiers.
                    mdebit.Sauvegarde(ctx, true);
                    mdebit = MetierDebit.LoadLigVte(ctx, mdebit.GetLigVteNoLigVte().Value, true, true);

                    // The prepaid lists are reset only after a save and then refilled from the
                    // ticket. Without a save, they keep the caller's input.
                    RechargeCartePrePayees = new List<WebConnectCartePrePayee>();
                    UtiliserCartePrePayees = new List<WebConnectCartePrePayee>();
                }

                // Reglements is always rebuilt from the ticket's payment modes, leaving out return
                // vouchers. Codes come back in lowercase, with an empty string in place of a
                // missing transaction id or barcode.
                Reglements = new List<WebConnectReglement>();
				foreach (ModReg modreglement in mdebit.GetModRegs(true))
					if (!modreglement.IsBonRetour)
                    {
                        // rpp entries refill the reload list and cpp entries refill the use list,
                        // but only after a save. Without a save, these entries are not reported
                        // anywhere.
                        if (modreglement.Type_Reg.ToLower() == "rpp") // Rechargement Carte prépayé
                        {
                            if (Sauvegarder)
                            {
                                this.RechargeCartePrePayees.Add(new WebConnectCartePrePayee { Code = modreglement.MetierCPCarte.GetCodeCode(), Montant = modreglement.MetierCPCarte.GetCPCarteValeur() });
                            }
                        }
                        else if (modreglement.Type_Reg.ToLower() == "cpp") // Utilisation carte prépayé
                        {
                            if (Sauvegarder)
                            {
                                this.UtiliserCartePrePayees.Add(new WebConnectCartePrePayee { Code = modreglement.MetierCPCarte.GetCodeCode(), Montant = modreglement.MetierCPCarte.GetCPCarteValeur() });
                            }
                        }
                        else
                        {
                            // CodeBarre holds the code of the voucher attached to the payment,
                            // when there is one.
                            this.Reglements.Add(new WebConnectReglement { Code = modreglement.Type_Reg.ToLower(), Montant = modreglement.Rg, TransactionId = modreglement.TransacId ?? "", CodeBarre = modreglement.GetMetierEmissionBon()?.GetBonCode() ?? "" });
                        }
                    }

				// The result is the stored and reloaded ticket when Sauvegarder is true, and
				// otherwise the unsaved one built in memory.
				return mdebit;
			}

		}

		/// <summary>Vente</summary>
		[Description("Vente")]
		public class WebConnectVente : WebConnectVenteUpdateable
		{
			/// <summary>Numéro unique du ticket créée</summary>
			[Description("Numéro unique du ticket créée")]
			public long? NoTicket;

			/// <summary>Code unique du ticket créée (Numéro ticket formaté)</summary>
			[Description("Code unique du ticket créée (Numéro ticket formaté)")]
			public string CodeTicket;

			/// <summary>Code du ticket de vente créée</summary>
			[Description("Code du ticket de vente créée")]
			public string CodeDebit;
		}
		#endregion


		/// <summary>
		/// Détail de la vente
		/// </summary>
		public partial class DetVte : MetierData
		{
            /// <summary>
            /// Row wrapper behind every property, read by column name or through linked tables with
            /// GetTable.
            /// </summary>
            internal readonly TClassTable _DetVte;

			/// <summary>
			/// Owning ticket, which supplies the cancellation flag and the display parameters.
			/// </summary>
			public readonly MetierDebit MetierDebit;

			/// <summary>
			/// Remise déjà appliquée
			/// </summary>
			public decimal RemiseCarte
			{
				get
				{
					// A null column reads as 0.
					return (decimal?)this._DetVte["remisecarte"] ?? 0;
				}
				set
				{
                    // Writes are silently ignored while the owning ticket has its _Annulation flag
                    // set.
                    if (this.MetierDebit._Annulation == false)
    					this._DetVte["remisecarte"] = value;
				}
			}

			/// <summary>
			/// Détail à supprimer
			/// </summary>
			public bool A_Supprimer { get { return this._DetVte.A_Supprimer || this._DetVte.GetTable("rev_vendeur") == null; } }

			/// <summary>
			/// Code TVA
			/// </summary>
			public int CodeTva { get { return (int)this._DetVte["code_tva"]; } }

			/// <summary>
			/// Code ligne
			/// </summary>
			public int CodeLigne { get { return (int)this._DetVte["code_ligne"]; } }

			/// <summary>
			/// Le détail est relié à du réseau McPS
			/// </summary>
			public Replication.MagicNumber MagicDetVte { get { return this._DetVte != null ? this._DetVte.MagicNumber : null; } }

			/// <summary>
			/// Getter du champ magique
			/// </summary>
			public Replication.MagicField GetMagicField { get { return this._DetVte.GetMagicField("no_detvte"); } }

			/// <summary>
			/// Code à barre de l'article
			/// </summary>
			public string Code
			{
				get
				{
                    // A missing barcode reads as an empty string rather than null.
                    if (this._DetVte["code"] != null)
						return (string)this._DetVte["code"];
					else
						return "";
				}
			}

			/// <summary>
			/// Formater le libellé article
			/// </summary>
			/// <returns></returns>
			public string FormatDescriptif() { return (string)this._DetVte.GetTable("libelleproduit")["libelle"]; }

			/// <summary>
			/// Formater le libellé article pour l'afficheur
			/// </summary>
			/// <returns></returns>
			public string FormatDescriptifAfficheur()
			{
				// Passing false leaves out the bracketed barcode.
				return _FormatDescriptif(false);
			}

			/// <summary>
			/// Formater le libellé article
			/// </summary>
			/// <returns></returns>
			internal string _FormatDescriptif(bool Type = true, string libelleRFS = null)
			{
                // Display parameters of the owning ticket, read for the layout option and the
                // sub-family formatting.
                var MpsVente = this.MetierDebit._ParamsValues;

                // Libellé de la taille de l'article, en majuscules
                string Taille()
                {
                    // Size label read through the article's size table; being a local function, it
                    // is only evaluated by the branches that show the size.
                    return ((string)this._DetVte.GetTable("article").GetTable("libtaille")["libelle"]).ToUpper();
                }

                // Articles with a barcode are labelled from their model when it resolves, and
                // otherwise from their sub-family. Articles without a barcode get the sub-family
                // label only.
                if (this._DetVte["code"] != null)
                {
                    string codeBarre = FormatString.FormatageCodeBarre((string)this._DetVte["code"]);
                    TClassTable CM = this._DetVte.GetTable("critmod");
                    // The criteria link resolves to a model only when it holds a primary key.
                    if (CM.IsPrimaryKey)
                    {
                        TClassTable ST = CM.GetTable("modele");
                        List<string> detail = new List<string>();
                        // A few specific option values get fixed layouts below; any other value is
                        // read bit by bit.
                        int affichage = (int)MpsVente.LocalComportement.OptionVente.TypeAffichageVte;

                        // Modèle, critères 2 à 4 en minuscules, taille, code et code modèle
                        if (affichage == 16384)
                        {
                            // "§" is appended as a literal marker around the criteria and size.
                            detail.Add(FormatString.Style((string)ST["libelle"]) + "§");
                            string criteres = "";
                            foreach (string niveau in new[] { "niveau2", "niveau3", "niveau4" })
                            {
                                // Only the part after the first '|' is kept, so "Rouge|red" gives
                                // "red", and a label without '|' adds nothing.
                                string[] libs = ((string)CM.GetTable(niveau)["libelle"]).Split('|');
                                if (libs.Length > 1)
                                {
                                    // A slash goes before each criterion after the second level.
                                    // The stray slashes this leaves when a level is empty are
                                    // cleaned up by the replacements on return.
                                    if (niveau != "niveau2")
                                        criteres += "/";
                                    criteres += FormatString.SansChaineVide(libs[1].ToLower().Trim().Trim('\\', '/').Trim());
                                }
                            }
                            detail.Add(criteres);
                            detail.Add(string.Format("({0})", Taille()));
                            detail.Add("§");
                            if (Type)
                                detail.Add(string.Format("[{0}]", codeBarre));
                            // The model code keeps only the part before the first '|', in
                            // uppercase.
                            detail.Add(((string)ST["code_modele"]).ToUpper().Split('|')[0]);
                            return FormatString.SansChaineVide(detail).Replace("//", "/").Replace(" /", " ").Replace("/ ", " ");
                        }

                        // In all remaining layouts the bracketed barcode comes first when Type is
                        // true.
                        if (Type)
                            detail.Add(string.Format("[{0}]", codeBarre));

                        // Marque, catégorie, modèle, critère 2 (et taille)
                        if (affichage == 232 || affichage == 236)
                        {
                            detail.Add(FormatString.Style(LibMarque));
                            detail.Add(FormatString.Style(Categorie1));
                            detail.Add(FormatString.Style((string)ST["libelle"]));
                            detail.Add(FormatString.SansChaineVide(FormatString.Style((string)CM.GetTable("niveau2")["libelle"])));
                            // 236 differs from 232 only by the size in parentheses at the end.
                            if (affichage == 236)
                                detail.Add(string.Format("({0})", Taille()));
                            return FormatString.SansChaineVide(detail);
                        }

                        // Marque, catégorie, modèle, critère 2, taille avec critère 1 ou 3
                        if (affichage == 492 || affichage == 748)
                        {
                            detail.Add(FormatString.Style(LibMarque));
                            detail.Add(FormatString.Style(Categorie1));
                            detail.Add(FormatString.Style((string)ST["libelle"]));
                            detail.Add(FormatString.SansChaineVide(FormatString.Style((string)CM.GetTable("niveau2")["libelle"])));
                            // The extra criterion comes from level 1 for 492 and from level 3 for
                            // 748. An empty one gives "(M)", otherwise "(M/Blue)".
                            string complement = FormatString.SansChaineVide(FormatString.Style((string)CM.GetTable(affichage == 492 ? "niveau1" : "niveau3")["libelle"]));
                            if (complement == "")
                                detail.Add(string.Format("({0})", Taille()));
                            else
                                detail.Add(string.Format("({0}/{1})", Taille(), complement));
                            return FormatString.SansChaineVide(detail);
                        }

                        // Output order follows these tests, not the bit values. For example, 5
                        // gives the model code and then the size.
                        if ((affichage & 1) != 0)
                            detail.Add(((string)ST["code_modele"]).ToUpper());
                        if ((affichage & 8) != 0)
                            detail.Add(FormatString.Style((string)ST["libelle"]));
                        if ((affichage & 32) != 0)
                            detail.Add(FormatString.Style(LibMarque));
                        if ((affichage & 128) != 0)
                            detail.Add(FormatString.Style(Categorie1));
                        if ((affichage & 2) != 0)
                            detail.Add(FormatString.SansChaineVide(
                                FormatString.Style((string)CM.GetTable("niveau1")["libelle"]),
                                FormatString.Style((string)CM.GetTable("niveau2")["libelle"]),
                                FormatString.Style((string)CM.GetTable("niveau3")["libelle"]),
                                FormatString.Style((string)CM.GetTable("niveau4")["libelle"])));
                        if ((affichage & 256) != 0)
                            detail.Add(FormatString.SansChaineVide(FormatString.Style((string)CM.GetTable("niveau1")["libelle"])));
                        if ((affichage & 64) != 0)
                            detail.Add(FormatString.SansChaineVide(FormatString.Style((string)CM.GetTable("niveau2")["libelle"])));
                        if ((affichage & 16) != 0)
                            detail.Add(FormatString.Style((string)CM["libelle"]));
                        if ((affichage & 4) != 0)
                            detail.Add(string.Format("({0})", Taille()));
                        return FormatString.SansChaineVide(detail);
                    }

                    // A barcode that does not resolve to a model and has no sub-family is reported
                    // as a nonexistent article.
                    if (!this.GetNoSousFamille().HasValue)
                        return LoadPack.StringFormat("[{0}] Article inexistant", codeBarre);

                    // A label supplied by the caller replaces the sub-family lookup.
                    if (libelleRFS != null)
                        return LoadPack.StringFormat("[{0}] {1}", codeBarre, libelleRFS);

                    var libelleptr = _DetVte.GetTable("vterfs");
                    return LoadPack.StringFormat("[{0}] {1}", codeBarre, ProcedureFormatage.PSousFamille(MpsVente, null, (string)libelleptr["code_rfs"], (string)libelleptr["libelle"]));
                }

                // Without a barcode, the label is the formatted sub-family alone, with no bracket.
                var vterfs = _DetVte.GetTable("vterfs");
                return ProcedureFormatage.PSousFamille(MpsVente, null, (string)vterfs["code_rfs"], (string)vterfs["libelle"]);
            }

			/// <summary>
			/// Détermine si l'article a un code inexistant
			/// </summary>
			/// <returns></returns>
			public bool IsCodeInexistant()
			{
				// Only a barcode present but not linked to a model counts as nonexistent; a line
				// with no barcode returns false.
				if (this._DetVte["code"] != null)
                    if (!this._DetVte.GetTable("critmod").IsPrimaryKey)
						return true;
				return false;
			}

			/// <summary>
			/// Le libellé de la marque du modèle
			/// </summary>
			public string LibMarque { get { return this._DetVte.GetTable("critmod").IsPrimaryKey ? (string)this._DetVte.GetTable("critmod").GetTable("modele").GetTable("modmarque")["nom"] : ""; } }

			/// <summary>
			/// Le libellé de la RFS du modèle
			/// </summary>
			public string LibelleRFS { get { return this._DetVte.GetTable("critmod").IsPrimaryKey ? (string)this._DetVte.GetTable("critmod").GetTable("modele").GetTable("modrfs")["libelle"] : (string)this._DetVte.GetTable("vterfs")["libelle"]; } }
		
        }
	}
}
