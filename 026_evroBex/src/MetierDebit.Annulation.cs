/*
 * Builds the cancellation of a sale line (ligvte) by cloning it and negating its quantities,
 * amounts, taxes, payments and loyalty counters, then marking the clone as a credit note. It also
 * counts ticket prints, reads the tab-separated signature and the flag bits, links return details
 * to source details, and creates, totals and searches payment rows (modreg). Nearly every member
 * reads or writes the shared _LigVte row and its child tables detvte, tvavte, modreg, ligvtelien
 * and si_lienvte. Order matters in Annulation: "annulation" is set to true before an in-place
 * CloneNew, so CloneNew skips the card and payment adjustments that the negation step then
 * handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepMetier;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using logger;

using LoadResources;

using torbeZo;

using ralrifen_GestionStock;
using ralrifen_GestionStock.Metier;
using ralrifen_GestionStock.Metier.Mouvement;
using static piu_GestionStock.QueVeuxTu;

using Tvas = ralrifen_GestionStock.Parametres.Tva;


namespace evroBex
{
	public partial class MetierDebit : CMetier
	{
		/// <summary>
		/// Reads the store and current ticket count of the line, queues an increment of that count
		/// and, for a reprint (count already above 0), a signed duplicata row carrying the motif,
		/// then sends everything to the replicator for that store. Example: a count of 0 gives only
		/// the increment; a count of 2 also inserts a duplicata with ticket 2, the value read
		/// before the increment.
		/// </summary>
		public static void CompteTicket(ContexteMetier ContexteMetier, long no_ligvte, string Motif)
		{
			// Both stay 0 if the query yields no row, which means no duplicata and store "0" as
			// the replication target.
			long no_magasin = 0;
			long ticket = 0;

			Instructions instructions = new Instructions();
			ContexteMetier.SQLReader(string.Format("SELECT no_magasin, ticket FROM magasin LEFT JOIN entvte USING(no_magasin) LEFT JOIN ligvte USING(no_entvte) WHERE no_ligvte = {0}", no_ligvte), (data) =>
			{
				no_magasin = data.DataReader.GetInt64(0);
				ticket = data.DataReader.GetInt64(1);
			});

			// The "+" operator makes this update raise the stored ticket count by 1 instead of
			// overwriting it.
			instructions.Add(new InsUpdateMagic("ligvte", new Field[] { new UField("ticket", 1, "+") }, no_ligvte.ToString()));

			if (ticket > 0)
			{
				long no_profil = Convert.ToInt64(ContexteMetier.SQLReader(string.Format("SELECT no_rev_user FROM profil WHERE no_profil = {0}", ContexteMetier.UserParams.No_Profil)));
				// The same MagicField instance goes into the insert and into InsSignerVente, so
				// the signature step refers to the duplicata row created just before it.
				MagicField magicField = new MagicField("no_duplicata");

				instructions.Add(new InsInsertMagic("duplicata",
															   new Field[] { magicField,
																			 new Field("ticket", ticket),
																			 new Field("no_ligvte", no_ligvte),
																			 new Field("heure", StringSQL.FormatSQLDateTime(DateTime.UtcNow)),
																			 new Field("type_impression", 0),
																			 new Field("no_rev_user", no_profil),
																			 new Field("version", LoadPack.GetVersionLong()),
																			 new Field("motif", Motif.Trim()),
															   }));

				instructions.Add(new InsSignerVente("duplicata", magicField));
			}

			// Update and insert travel together as one instruction batch addressed to the sale's
			// store.
			ContexteMetier.SendToReplicateur(instructions, RepPriorities.Login, JobTypes.Copy, new string[] { no_magasin.ToString() });
		}

		public int GetLigVteTicket()
		{
			// The cast throws when the field is null; the instance CompteTicket checks for null
			// before calling this.
			return (int)_LigVte["ticket"];
		}

		/// <summary>
		/// Changes only the in-memory row: a null count becomes 1, otherwise it goes up by 1.
		/// </summary>
		public void CompteTicket()
		{
			if (_LigVte["ticket"] == null)
				_LigVte["ticket"] = 1;
			else
				_LigVte["ticket"] = GetLigVteTicket() + 1;
		}

		/// <summary>
		/// When a client card is attached, the details are filtered before cloning; after cloning,
		/// a card sale has its gifts and loyalty recomputed through the shared IFid object.
		/// </summary>
		public void CloneNew(ContexteMetier ContexteMetier, string libelle)
		{
			if (_MetierCarteClient != null)
			{
				Filtrage(ContexteMetier, GetDetVtes());
			}

			CloneNew();

			// a partir de CloneNew() on perd le libelle
			_LigVte["annulationlibelle"] = libelle;

			if (IsCarte())
			{
				// The IFid object is a static field on MetierJourneeVente, created on first use
				// and reused afterwards.
				if (MetierJourneeVente._IFid == null)
					MetierJourneeVente._IFid = ChoixIFid();

				MetierJourneeVente._IFid.SetCadeaux(ContexteMetier, this);
				MetierJourneeVente._IFid.AddFidelite(this);
			}
		}

		public override void CloneNew()
		{
			// The source line number is recorded only the first time, so cloning a clone still
			// points back to the first sale.
			if (_LigVte["autoannule_no_ligvte"] == null)
			{
				_LigVte["autoannulation"] = false;
				_LigVte["autoannule_no_ligvte"] = _LigVte["no_ligvte"];
			}

			//==> on remet à zero tag et tagmeta
			base.CloneNew();

			// These values belong to the source line and are cleared on the copy.
			_LigVte["tag"] = null;
			_LigVte["tagmeta"] = null;
			_LigVte["keytlr"] = null;

			foreach (DetVte detvte in GetDetVtes())
			{
				detvte.Clone();
			}

			// A null "annulation" counts as false; Annulation sets it to true before cloning, so
			// this whole block runs only for a plain copy.
			if (_LigVte["annulation"] == null || !(bool)_LigVte["annulation"])
			{
				foreach (ModReg modreg in GetModRegs())
				{
					modreg.CloneBon();

					if (modreg.MetierCPCarte != null)
					{
						// Adds the payment amount onto the prepaid card value. Example: value 20
						// and rg 15 give 35.
						modreg.MetierCPCarte.SetCPCarteValeurAbsolue(modreg.MetierCPCarte.GetCPCarteValeur() + modreg.Rg);

						// LCPCarte may hold separate objects for the same card number, so each of
						// them receives the same addition.
						foreach (MetierCPCarte metierCPCarte in LCPCarte)
						{
							if (metierCPCarte.GetCPCarteNoCPCarte() == modreg.MetierCPCarte.GetCPCarteNoCPCarte())
							{
								metierCPCarte.SetCPCarteValeurAbsolue(metierCPCarte.GetCPCarteValeur() + modreg.Rg);
							}
						}
					}
				}

				if (IsCarte())
				{
					TClassTable carte = _LigVte.GetTable("carte");
					// Removes the sale's own counters from the card. Example: card n_point 120 and
					// line n_point 30 leave 90; AddFidelite is then called.
					carte["n_point"] = (int)carte["n_point"] - (int)_LigVte["n_point"];
					carte["n_passage"] = (int)carte["n_passage"] - (int)_LigVte["n_passage"];
					carte["n_article"] = (int)carte["n_article"] - (int)_LigVte["n_article"];
					carte["vente"] = (decimal)carte["vente"] - (decimal)_LigVte["vente"];
					carte["montant_cadeaux"] = (decimal)carte["montant_cadeaux"] - (decimal)_LigVte["montant_cadeaux"];
					carte["cptbonus"] = (int)carte["cptbonus"] - (int)_LigVte["cptbonus"];

					AddFidelite();
				}

				DateTime dt = DateTime.UtcNow;
				_LigVte["heureutc"] = dt;
			}
		}

		public MetierDebit Annulation(ContexteMetier ContexteMetier, string libelle)
		{
			// Cancels this sale by passing its own line number to the private overload.
			return Annulation(ContexteMetier, GetLigVteNoLigVte(), libelle);
		}

		/// <summary>
		/// Permet de créer une vente d'annulation pour une vente ou un retour
		/// </summary>
		/// <param name="ContexteMetier"></param>
		/// <param name="No_LigVte"></param>
		/// <returns></returns>
		MetierDebit Annulation(ContexteMetier ContexteMetier, long? No_LigVte, string libelle)
		{
			// A null line number returns null and changes nothing.
			MetierDebit cMetierDebit = null;

			if (No_LigVte != null)
			{
				MetierFacture cMouvement = MetierFacture.ModifyFromNoLigVte(ContexteMetier, Convert.ToString(No_LigVte.Value));

				// An existing invoice on the line is cancelled first.
				if (cMouvement.GetFactureNoLastFacture() != null)
					cMouvement.AnnulationFacture(ContexteMetier, false);

				cMetierDebit = _MetierJourneeVente.LoadAnnulationDebit(ContexteMetier, No_LigVte.Value);

				cMetierDebit.SetLigVteLibelle(ContexteMetier, libelle);

				// A sale that is already a cancellation cannot be cancelled; the exception comes
				// after the label has been set.
				if (cMetierDebit._LigVte["annulation"] != null && (bool)cMetierDebit._LigVte["annulation"])
				{
					// Annulation d'une annulation interdite
					throw new FENBEZO_Exception((int)Erreur.DEBIT_ANNULATION_annulation);
				}

				MetierJourneeVente cMetierJourneeVente = _MetierJourneeVente;

				// When the loaded sale is not keyed in the current day, that day is reloaded from
				// the line number, reusing the current day's external-sale flag, and the sale is
				// loaded again from it.
				if (!cMetierDebit.IsPrimaryKey)
				{
					bool VteExterieur = _MetierJourneeVente.VteExterieur;

					cMetierJourneeVente = MetierJourneeVente.LoadLigVte(ContexteMetier, No_LigVte.Value, VteExterieur, false);
					cMetierDebit = cMetierJourneeVente.LoadAnnulationDebit(ContexteMetier, No_LigVte.Value);
				}

				// Set before CloneNew, which then leaves card values and loyalty totals to the negation below.
				cMetierDebit._LigVte["annulation"] = true;

				// When entry is not allowed on the sale's day (negative result), a separate day is
				// created and saved and the sale is cloned into it; otherwise the sale is cloned
				// in place.
				if (cMetierJourneeVente.IsAutoriseSaisie(ContexteMetier) < 0)
				{
					DateTime? @DateVte = cMetierDebit.MetierJourneeVente.GetEntVteDateVte();
					bool VteExterieur = cMetierDebit.MetierJourneeVente.VteExterieur;

					// Dates older than one month before the user's limit date are raised to that
					// floor; AddMonths clamps the day, so a limit on the 31st of a month gives the
					// last day of a shorter previous month.
					if (@DateVte < ContexteMetier.UserParams.LimitDate.AddMonths(-1))
					{
						@DateVte = ContexteMetier.UserParams.LimitDate.AddMonths(-1);
					}

					// A moved date or any date other than today makes the new day an external
					// sale.
					if (@DateVte != cMetierDebit.MetierJourneeVente.GetEntVteDateVte() || (DateTime)@DateVte != DateTime.Now.Date)
					{
						VteExterieur = true;
					}

					cMetierJourneeVente = MetierJourneeVente.AutoCreateVente(ContexteMetier,
																			 (DateTime)@DateVte,
																			 cMetierJourneeVente.GetEntVteNoMagasin(),
																			 (short)((cMetierJourneeVente.GetEntVteCaisse() >= 0) ? cMetierJourneeVente.GetEntVteCaisse() % 100 + 100 : cMetierJourneeVente.GetEntVteCaisse() % 100 - 100),
																			 VteExterieur,
																			 false);
					cMetierJourneeVente.Sauvegarde(ContexteMetier, true);

					cMetierDebit = cMetierJourneeVente.CreateCloneDebit(ContexteMetier, cMetierDebit);
				}
				else cMetierDebit.CloneNew();


				// Set after cloning, because CloneNew writes autoannulation false on a first
				// clone; the label is set again as well.
				cMetierDebit._LigVte["autoannulation"] = true;
				cMetierDebit._LigVte["no_ligvteann"] = No_LigVte;
				cMetierDebit._LigVte["annulation"] = true;
				cMetierDebit.SetLigVteLibelle(ContexteMetier, libelle);


				#region Ajout du signe devant le montant pour une annulation

				// A single timestamp is shared by every detail and by the header.
				DateTime dateNow = DateTime.Now;
				foreach (TClassTable detvte in cMetierDebit._LigVte.GetTables("detvte"))
				{
					detvte["heure"] = dateNow;
					// Each amount flips sign: qt_vte 3 becomes -3 and pvt 29.90 becomes -29.90;
					// these casts require non-null values.
					detvte["qt_vte"] = -(int)detvte["qt_vte"];
					detvte["pvt"] = -(decimal)detvte["pvt"];
					detvte["pvtht"] = -(decimal)detvte["pvtht"];
					detvte["pvtttc"] = -(decimal)detvte["pvtttc"];
					detvte["tva"] = -(decimal)detvte["tva"];

					// A missing extra tax becomes 0 instead of failing the decimal cast.
					detvte["valeur_taxe1_1"] = (detvte["valeur_taxe1_1"] != null) ? -(decimal)detvte["valeur_taxe1_1"] : 0;
					detvte["valeur_taxe1_2"] = (detvte["valeur_taxe1_2"] != null) ? -(decimal)detvte["valeur_taxe1_2"] : 0;

					detvte["remise"] = -(decimal)detvte["remise"];
					detvte["remiseht"] = -(decimal)detvte["remiseht"];

					detvte["remiseartttc"] = -(decimal)detvte["remiseartttc"];
					detvte["remiseartht"] = -(decimal)detvte["remiseartht"];

					detvte["ecotaxeht"] = -(decimal)detvte["ecotaxeht"];
					detvte["ecotaxettc"] = -(decimal)detvte["ecotaxettc"];

					detvte["infocadeaux"] = null;
					detvte["infovte"] = null;
					// A null card discount is negated as 0.
					detvte["remisecarte"] = -((decimal?)detvte["remisecarte"] ?? 0);
				}

				// The VAT summary rows are negated field by field the same way, so they stay
				// consistent with the details.
				foreach (TClassTable tvavte in cMetierDebit._LigVte.GetTables("tvavte"))
				{
					tvavte["remisettc"] = -(decimal)tvavte["remisettc"];
					tvavte["remiseht"] = -(decimal)tvavte["remiseht"];

					tvavte["remiseartttc"] = -(decimal)tvavte["remiseartttc"];
					tvavte["remiseartht"] = -(decimal)tvavte["remiseartht"];

					tvavte["tva"] = -(decimal)tvavte["tva"];
					tvavte["pvtttc"] = -(decimal)tvavte["pvtttc"];
					tvavte["pvtht"] = -(decimal)tvavte["pvtht"];

					tvavte["ecotaxeht"] = -(decimal)tvavte["ecotaxeht"];
					tvavte["ecotaxettc"] = -(decimal)tvavte["ecotaxettc"];
				}

				foreach (TClassTable modreg in cMetierDebit._LigVte.GetTables("modreg"))
				{
					// Payment amounts are negated; the currency value is negated only when it is
					// present.
					modreg["rg"] = -(decimal)modreg["rg"];

					if (modreg["valeurdevise"] != null)
					{
						modreg["valeurdevise"] = -(decimal)modreg["valeurdevise"];
					}
					modreg["infocadeaux"] = null;
					modreg["infovte"] = null;
				}

				cMetierDebit._LigVte["heure"] = dateNow;
				cMetierDebit._LigVte["pvtht"] = -(decimal)cMetierDebit._LigVte["pvtht"];
				cMetierDebit._LigVte["pvtttc"] = -(decimal)cMetierDebit._LigVte["pvtttc"];

				cMetierDebit._LigVte["ecotaxeht"] = -(decimal)cMetierDebit._LigVte["ecotaxeht"];
				cMetierDebit._LigVte["ecotaxettc"] = -(decimal)cMetierDebit._LigVte["ecotaxettc"];

				// The point balance comes from the client card when there is one, and is 0
				// otherwise.
				if (cMetierDebit.MetierCarteClient != null)
				{
					cMetierDebit._LigVte["soldepoint"] = cMetierDebit.MetierCarteClient.GetMetaCarteNPoint();
				}
				else
				{
					cMetierDebit._LigVte["soldepoint"] = 0;
				}

				cMetierDebit._LigVte["n_point"] = -(int)cMetierDebit._LigVte["n_point"];
				// A null bonus counter becomes 0; the other counters must be non-null for their
				// casts.
				cMetierDebit._LigVte["cptbonus"] = (cMetierDebit._LigVte["cptbonus"] != null) ? -(int)cMetierDebit._LigVte["cptbonus"] : 0;
				cMetierDebit._LigVte["n_passage"] = -(int)cMetierDebit._LigVte["n_passage"];
				cMetierDebit._LigVte["n_article"] = -(int)cMetierDebit._LigVte["n_article"];
				cMetierDebit._LigVte["vente"] = -(decimal)cMetierDebit._LigVte["vente"];
				cMetierDebit._LigVte["montant_cadeaux"] = -(decimal)cMetierDebit._LigVte["montant_cadeaux"];

				// The cancellation is recorded as a credit note (Avoir).
				cMetierDebit._LigVte["typevente"] = (int)TypeVente.Avoir;

				#endregion
			}

			return cMetierDebit;
		}

		/// <summary>
		/// Récupération de la clé contrôle de ce mouvement
		/// </summary>
		/// <returns></returns>
		public string GetCodeCleDebit()
		{
			// The signature holds tab-separated fields: field 0 is the first-movement marker,
			// field 1 is the previous signature and field 2 is this one. Example: "O\tA\tB" gives
			// "B" here, "A" for the previous, and true for first. At least three fields are
			// required.
			return Crypte.CodeCleDebit(((string)_LigVte["signature"]).Split(new char[] { '\t' })[2]);
		}

		/// <summary>
		/// Récupération de la clé contrôle du mouvement précédent
		/// </summary>
		/// <returns></returns>
		public string GetCodeCleAvantDebit()
		{
			return Crypte.CodeCleDebit(((string)_LigVte["signature"]).Split(new char[] { '\t' })[1]);
		}

		/// <summary>
		/// Récupération de la signature de ce mouvement
		/// </summary>
		/// <returns></returns>
		public string GetSignatureDebit()
		{
			return ((string)_LigVte["signature"]).Split(new char[] { '\t' })[2];
		}

		/// <summary>
		/// Récupération de la signature du mouvement précédent
		/// </summary>
		/// <returns></returns>
		public string GetSignatureAvantDebit()
		{
			return ((string)_LigVte["signature"]).Split(new char[] { '\t' })[1];
		}

		/// <summary>
		/// Précise si c'est le premier mouvement
		/// </summary>
		/// <returns></returns>
		public bool GetCodeCleFirstDebit()
		{
			// Only an exact "O" in field 0 marks the first movement.
			return ((string)_LigVte["signature"]).Split(new char[] { '\t' })[0] == "O";
		}

		 /// <summary>
		 /// The flag is a bit set; the cast requires the field to be non-null.
		 /// </summary>
		 int Flag { get { return (int)_LigVte["flag"]; } set { _LigVte["flag"] = value; } }

		/// <summary>
		/// Renvoi la valeur du flag : Vente Internet
		/// </summary>
		/// <returns></returns>
		public bool GetVenteInternet()
		{
			// Bit value 4 marks an internet sale. Example: flag 6 gives true, flag 3 gives false.
			return (Flag & 4) == 4;
		}

		/// <summary>
		/// Positionne la valeur du flag : Vente Internet
		/// </summary>
		public void SetVenteInternet(bool vi)
		{
			if (vi)
			{
				Flag |= 4;
			}
			else
			{
				// Clears only that bit: 7 becomes 3 and the other bits are kept.
				Flag &= ~4;
			}
		}

		public bool IsCadeaux(string code)
		{
			// A matching detail with an entered price of 0 counts as a gift.
			foreach (DetVte detvte in RetourDetvteArticle(code))
			{
				if (detvte.PVTSaisie == 0)
				{
					return true;
				}
			}
			return false;
		}

		public List<DetVte> RetourDetvteArticle(string code)
		{
			// Details match only when their Code equals this lowercased and trimmed form exactly.
			code = code.ToLower().Trim();
			List<DetVte> detvtes = new List<DetVte>();

			foreach (DetVte detvte in GetDetVtes())
			{
				if (detvte.Code == code)
					detvtes.Add(detvte);
			}
			return detvtes;
		}

		public bool IsPostEMail
		{
			get
			{
				// Requires membership, the card's mail flag and the member's mail consent
				// together.
				if (IsMembre() && MetierCarteClient.IsMail && MetierCarteClient.GetMembreOkMail())
					return true;
				return false;
			}
		}

		public DetVte AddRetourLien(ContexteMetier ContexteMetier, MetierDebit debitSource, string Code, bool ForceDefecteux = false)
		{
			// Uses the first source detail whose trimmed code equals the trimmed argument; returns
			// null when none matches.
			foreach (DetVte detvte in debitSource.GetDetVtes())
				if (detvte.Code.Trim() == Code.Trim())
					return AddRetourLien(ContexteMetier, detvte, ForceDefecteux);

			return null;
		}

		public DetVte AddRetourLien(ContexteMetier ContexteMetier, DetVte detvte, bool ForceDefecteux = false)
		{
			// Returns null when the source detail has no number yet or is already linked to this
			// sale.
			if (detvte.GetNoDetVte() == null)
				return null;

			TClassTables ligvtelien = _LigVte.GetTables("ligvtelien");
			foreach (TClassTable ligvtelienTable in ligvtelien.A_Afficher)
				if ((long)ligvtelienTable["no_detvte"] == detvte.GetNoDetVte())
					return null;

			TClassTable table = ligvtelien.AddNewClassTable();
			table["no_detvte"] = detvte.GetNoDetVte();

			DetVte newdetvte = null;

			// The return detail is added by article, else by sub-family, else by free code, in
			// that order of preference.
			if (detvte.GetNoArticle() != null)
			{
				newdetvte = AddDetail(ContexteMetier, (long)detvte.GetNoArticle(), TAction.Retour, 1);
			}
			else if (detvte.GetNoSousFamille() != null)
			{
				newdetvte = AddDetail(ContexteMetier, detvte.GetNoSousFamille(), 1);
			}
			else
			{
				newdetvte = AddDetail(ContexteMetier, detvte.Code, TAction.Retour, 1);
			}

			newdetvte.SetVendeur(detvte.GetVendeur());
			// The quantity is negated while the unit price, real total, status and defective flag
			// are copied from the source.
			newdetvte.QT_Vte = -detvte.QT_Vte;
			newdetvte.PV = detvte.PV;
			newdetvte.PVT = detvte.PVT_Reel;
			newdetvte.Statut = detvte.Statut;
			newdetvte.Defectueux = detvte.Defectueux;

			if (ForceDefecteux)
				newdetvte.Defectueux = true;

			// A total that differs in absolute value marks a discount. Example: source PVT 50 and
			// PVT_Reel 45 give 45, so the status becomes Remise.
			if (Math.Abs(newdetvte.PVT) != Math.Abs(detvte.PVT))
				newdetvte.Statut = StatutVte.Remise;

			// Stores the source detail number on the new detail as well as in the ligvtelien
			// table.
			newdetvte._DetVte["ligvtelien"] = detvte.GetNoDetVte();

			return newdetvte;
		}

		void RemouveNoDetVteLien(long no_detvte)
		{
			// Deletes only the first matching link that is not yet saved (no_ligvtelien null);
			// saved links are kept.
			foreach (TClassTable table in ((TClassTables)_LigVte.GetTables("ligvtelien")).A_Afficher)
				if ((long)table["no_detvte"] == no_detvte && table["no_ligvtelien"] == null)
				{
					table.Delete();
					return;
				}
		}

		public List<long> GetNoDetVteLiens()
		{
			List<long> liens = new List<long>();
			// Only the rows in A_Afficher are listed.
			foreach (TClassTable table in ((TClassTables)_LigVte.GetTables("ligvtelien")).A_Afficher)
				liens.Add((long)table["no_detvte"]);
			return liens;
		}

		public void AddCdeClis(long No_SiEntCdeCli)
		{
			// _NoEntcdeclis keeps one entry per order, so a repeated number adds no second
			// si_lienvte row.
			if (_NoEntcdeclis.Contains(No_SiEntCdeCli))
				return;

			// suppression des doublons
			_NoEntcdeclis.Add(No_SiEntCdeCli);

			_LigVte.GetTables("si_lienvte").AddNewClassTable()["no_si_entcdecli"] = No_SiEntCdeCli;
		}

		public void Pause()
		{
			_MetierJourneeVente.DebitPause(this);
		}

		public long GetNumeroTmp()
		{
			// Shifts by 14 bits. Example: 3 becomes 49152.
			return NumeroTmp << 14;
		}

		/// <summary>
		/// positionne l'état "En attente" ou pas de la vente
		/// </summary>
		/// <param name="EnPause"></param>
		public void SetMemAttente(bool EnPause)
		{
			IsPause = EnPause;
		}

		/// <summary>
		/// Enregistre une entrée d'audit lors de la mise en attente d'une vente
		/// Appelé quand la saisie de la vente est terminée (mais pas encore finalisée)
		/// </summary>
		public void PauseLog()
		{
			// Writes two NF525 audit entries, and only when the sale is paused.
			if (IsPause)
			{
				Logs.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.SaisieEnAttente, InfoVente().ToString());
				Logs.NF525.Audit320_Abandonvente(InfoVente().ToString());
			}
		}

		/// <summary>
		/// Enregistre une entrée d'audit lors du restore d'une vente auto en attente
		/// Appelé quand la vente est affiché a l'écran
		/// </summary>
		public void RecupeLog()
		{
			if (IsPause)
			{
				Logs.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.RestauarationSaisieEnAttente, InfoVente().ToString());
			}
		}

		/// <summary>
		/// Ajuste le prix du detvte de type detaxe
		/// </summary>
		public void ReCalculDetaxe()
		{
			// Skipped when ParamsSolPayUse is on. With DetaxeFlottant, a detax payment is
			// recomputed only while its amount is 0; the negative row receives the negated amount.
			if (!_MetierJourneeVente.UserParams.GetBool("ParamsSolPayUse"))
			{
				ModReg modreg = RechercherReg(ComportementReglement.Detaxe, "+");
				if (modreg != null)
					if (!_ParamsValues.LocalComportement.OptionVente.DetaxeFlottant || modreg.Rg == 0)
						modreg.Rg = _CalCulDetaxe();

				modreg = RechercherReg(ComportementReglement.Detaxe, "-");

				if (modreg != null)
					if (!_ParamsValues.LocalComportement.OptionVente.DetaxeFlottant || modreg.Rg == 0)
						modreg.Rg = -_CalCulDetaxe();
			}
		}

        public List<ModReg> GetModRegs(bool QueLesValides = true, ModReg SansLui = null)
		{
			List<ModReg> modregs = new List<ModReg>();

			List<TClassTable> LModregs = new List<TClassTable>();
            // Rows are copied first because the loop below deletes rows whose quarantine value is
            // not Tous, which would alter the collection being enumerated.
            foreach (TClassTable table in ((TClassTables)_LigVte.GetTables("modreg")).A_Afficher)
            {
                LModregs.Add(table);
            } 
            
            foreach (TClassTable modreg in LModregs)
			{
				if ((TypeQuarantaine)modreg["quarantaine"] == TypeQuarantaine.Tous)
				{
					ModReg regSuffixe = new ModReg(this, modreg);

					// Leaves out SansLui and, by default, payments not tagged valid.
					if ((SansLui == null || !regSuffixe.Equals(SansLui)) && (!QueLesValides || regSuffixe._TagValide))
						modregs.Add(regSuffixe);
				}
				else
					modreg.Delete();
			}
			return modregs;
		}

		public ModReg GetModReg(MagicNumber Magic)
		{
			// Rows whose quarantine value is not Tous and that come before the match are deleted
			// during the search.
			foreach (TClassTable table in ((TClassTables)_LigVte.GetTables("modreg")).A_Afficher)
			{
				TClassTable modreg = table;

				if ((TypeQuarantaine)modreg["quarantaine"] == TypeQuarantaine.Tous)
				{
					if (modreg.MagicNumber.Magic != Magic.Magic)
						continue;

					return new ModReg(this, table);
				}
				else
					table.Delete();
			}
			return null;
		}

		public bool IsCPCarteExiste(long No_CP_Carte)
		{
			foreach (ModReg modreg in GetModRegs())
			{
				// Only OEC and OEV payments carry a prepaid card to compare.
				if (modreg.IsReg(ComportementReglement.OEC) || modreg.IsReg(ComportementReglement.OEV))
				{
					if (modreg.MetierCPCarte.GetCPCarteNoCPCarte() == No_CP_Carte)
						return true;
				}
			}

			return false;
		}

		public bool IsCPCarteExiste(string Code)
		{
			// Leading zeros are stripped, so "00123 " matches the code "123".
			Code = Code.Trim().TrimStart('0');
			foreach (ModReg modreg in GetModRegs())
			{
				if (modreg.IsReg(ComportementReglement.OEC) || modreg.IsReg(ComportementReglement.OEV))
				{
					if (modreg.MetierCPCarte.GetCodeCode() == Code)
						return true;
				}
			}
			return false;
		}

		public ModReg AddModReg(string Type_Reg, decimal? Montant = null, decimal? Pourcentage = null, TAction? Action = null, List<DetVte> DetVtes = null)
		{
			// Returns null when the day has no payment type of that name; the name is lowercased
			// first.
			TClassTable table = _MetierJourneeVente.TGetReglement(Type_Reg.ToLower());
			if (table == null)
				return null;

			return AddModReg((long)table["no_reglement"], Montant, Pourcentage, Action, DetVtes);
		}

		public ModReg AddModReg(ComportementReglement ComportementReglement, decimal? Montant = null, decimal? Pourcentage = null, TAction? Action = null, List<DetVte> DetVtes = null)
		{
			// recherche dans les réglements dispo du journée si on a le type de réglement "type_reg"
			TClassTable table = _MetierJourneeVente.TGetReglement(ComportementReglement);
			if (table == null)
				return null;

			return AddModReg((long)table["no_reglement"], Montant, Pourcentage, Action, DetVtes);
		}

		/// <summary>
		/// Recomputes detax first, then either reuses an existing payment row (detax, manual
		/// discount or AjoutMoins, chosen by sign) or creates a new row linked to the payment type,
		/// and finally sets its amount from Montant, from a percentage, or from the remaining
		/// balance.
		/// </summary>
		public ModReg AddModReg(long No_Reglement, decimal? Montant = null, decimal? Pourcentage = null, TAction? Action = null, List<DetVte> DetVtes = null)
		{
			// calcul du montant de la detaxe si necessaire
			ReCalculDetaxe();

			// recuperation des infos du type de reglement en cours
			MetierJourneeVente.Reglement reglement = _MetierJourneeVente.GetReglement(No_Reglement);
			if (reglement == null)
				return null;

			// a la base il n'y a aucune règlement sélectionné
			ModReg modreg = null;

			if ((ComportementReglement)reglement.TypeReglement == ComportementReglement.Detaxe)
			{
				if (!Montant.HasValue)
					Montant = _CalCulDetaxe();

				// The sign follows the type: 25 becomes -25 when OperationSupprimer is set, and
				// +25 otherwise.
				if (((ComportementReglement)reglement.ComportementReglement & ComportementReglement.OperationSupprimer) == ComportementReglement.OperationSupprimer)
					Montant = -Math.Abs((decimal)Montant);
				else
					Montant = Math.Abs((decimal)Montant);

				modreg = RechercherReg(ComportementReglement.Detaxe, "+");

				if (modreg != null)
				{
					if (!_ParamsValues.LocalComportement.OptionVente.DetaxeFlottant || modreg.Rg == 0)
						modreg.Rg = (decimal)Montant;
				}
				else
				{
					modreg = RechercherReg(ComportementReglement.Detaxe, "-");

					if (modreg != null)
						if (!_ParamsValues.LocalComportement.OptionVente.DetaxeFlottant || modreg.Rg == 0)
							modreg.Rg = (decimal)Montant;
				}

				// With DetaxeFlottant and a non-zero existing amount, the existing amount replaces
				// Montant.
				if (modreg != null)
					Montant = modreg.Rg;
			}
			else if (((ComportementReglement)reglement.ComportementReglement & ComportementReglement.RemiseManual) != 0)
			{
				modreg = RechercherReg(reglement.Type_Reg);
				// A manual discount tied to specific details is never reused, so a new row is
				// created.
				if (modreg != null && modreg.IsRemiseManuel && (DetVtes != null || modreg.DetVtes != null))
					modreg = null;
			}
			else if ((ComportementReglement)reglement.TypeReglement == ComportementReglement.AjoutMoins)
			{
				// A null or zero amount looks for a non-negative AjoutMoins row, a negative amount
				// for a non-positive one.
				if (Montant == null || Montant >= 0)
					modreg = RechercherReg(ComportementReglement.AjoutMoins, "+");
				else if (Montant != null && Montant < 0)
					modreg = RechercherReg(ComportementReglement.AjoutMoins, "-");
			}
			if (modreg == null)
			{
				modreg = new ModReg(this, _LigVte.GetTables("modreg").AddNewClassTable());
				modreg._ModReg.GetTable("rev_reglement").LienTClassTable(reglement._Reglement.GetTable("rev_reglement"));

				modreg._ModReg["no_reglement"] = reglement._Reglement["no_reglement"];
				modreg._ModReg["no_monnaies"] = reglement._Reglement["no_monnaies"];
			}

			modreg.DetVtes = DetVtes;

			if (Montant != null)
				modreg.Rg = (decimal)Montant;
			else
			{
				// Without an amount, promotions are validated first and, for a discount on
				// details, article discounts and loyalty are recomputed.
				ValidePromo(true);
				if (modreg.DetVtes != null)
				{
					Calcule_Remise_Article();

					// Ajouter d'avantage sur les points fidelite si il y a des remises regle
					AddFidelite();
				}

				if (Pourcentage != null)
					modreg.Rg = _MetierJourneeVente.GetArrondiRemise().Round(GetTotalDetail() * (decimal)Pourcentage / 100, _ParamsValues.LocalComportement.TailleDecimal);
				else
				{
					// Calculer les écarts d'arrondis des calculs de remises
					GetTotalReg(modreg);

					modreg.SetMontant();
				}
			}

			// A zero-amount payment is left without the valid tag.
			if (modreg.Rg != 0)
				modreg.TagValide = true;

			return modreg;
		}

		public decimal GetTotalReg(ModReg SansLui = null)
		{
			decimal rg = 0;
			// Adds up valid payments, leaving out SansLui.
			foreach (ModReg reg in GetModRegs(true, SansLui))
			{
				if (SansLui == null || !reg.Equals(SansLui))
					rg += reg.Rg;
			}

			return rg;
		}

		public decimal GetTotalRegNegatif(ModReg SansLui = null)
		{
			decimal rg = 0;
			foreach (ModReg reg in GetModRegs(true, SansLui))
			{
				if (SansLui == null || !reg.Equals(SansLui))
				{
					// AjoutMoins, OEC, OEF and OEV rows are skipped, and only negative amounts are
					// summed. Example: 50, -10 cash and -5 AjoutMoins give -10.
					switch (reg.TypeReglement)
					{
						case ComportementReglement.AjoutMoins: continue;
						case ComportementReglement.OEC: continue;
						case ComportementReglement.OEF: continue;
						case ComportementReglement.OEV: continue;
					}
					if ((decimal)reg._ModReg["rg"] < 0)
						rg += (decimal)reg._ModReg["rg"];
				}
			}

			return rg;
		}

		public ModReg RechercherReg(ComportementReglement RC, ComportementReglement autre)
		{
			// Scans all modreg rows, not only A_Afficher, and returns the first whose type flag
			// has the same Quarantaine bits as RC and contains every bit of autre.
			foreach (TClassTable LigvTeRow in (TClassTables)_LigVte.GetTables("modreg"))
			{
				if (((ComportementReglement)(int)LigvTeRow.GetTable("rev_reglement")["flag"] & ComportementReglement.Quarantaine) == (RC & ComportementReglement.Quarantaine)
					&& ((ComportementReglement)(int)LigvTeRow.GetTable("rev_reglement")["flag"] & autre) == autre)
				{
					return new ModReg(this, LigvTeRow);
				}
			}

			return null;
		}

		public ModReg RechercherReg(ComportementReglement RC, string Type = null)
		{
			foreach (TClassTable LigvTeRow in (TClassTables)_LigVte.GetTables("modreg"))
			{
				if (((ComportementReglement)(int)LigvTeRow.GetTable("rev_reglement")["flag"] & ComportementReglement.Quarantaine) == (RC & ComportementReglement.Quarantaine))
				{
					// "+" accepts amounts of 0 or more and "-" amounts of 0 or less, so a zero row
					// matches both; any other Type takes the first row with matching bits.
					if (Type == "+")
					{
						if ((decimal)LigvTeRow["rg"] >= 0)
							return new ModReg(this, LigvTeRow);
					}
					else if (Type == "-")
					{
						if ((decimal)LigvTeRow["rg"] <= 0)
							return new ModReg(this, LigvTeRow);
					}
					else return new ModReg(this, LigvTeRow);
				}
			}

			return null;
		}

        public ModReg RechercherReg(string Type)
        {
            foreach (TClassTable LigvTeRow in (TClassTables)_LigVte.GetTables("modreg"))
            {
                // Returns the first row whose type name matches exactly, case included.
                if ((string)LigvTeRow.GetTable("rev_reglement")["type_reg"] == Type)
                {
                    return new ModReg(this, LigvTeRow);
                }
            }

            return null;
        }

    }
}
