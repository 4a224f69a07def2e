/*
 * Applies loyalty rules for customers whose card can switch between card slots 0 to 3, wrapping a
 * standard loyalty object that does the common work. AddFidelite sets the slot from a positive
 * card-purchase line in the sale, or restores the saved slot and falls back to 0 once the card's
 * validity date has passed. AddAnnulation sets slot 0 when a cancelled sale returns a card.
 * FinFidelite runs AddAnnulation, gets the standard instructions, then adjusts the card-update
 * instruction's validity date and adds a slot update when the slot changed.
 */
using RepGestionBase.Replication;

namespace evroBex
{
	public class FidCarteMultiCarte : IFid
	{
		/// <summary>
		/// Every call that is not handled here is passed on to this per-instance standard object.
		/// </summary>
		MetierDebit.StandardIFid _StandardIFid = new MetierDebit.StandardIFid();

		public int MinPoint
		{
			get
			{
				return _StandardIFid.MinPoint;
			}
		}

		public void AddAnnulation(MetierDebit MetierDebit)
		{
			if (MetierDebit.GetAnnulation() && MetierDebit.MetierCarteClient != null)
			{
				bool hasCarte = false;

				foreach (MetierDebit.DetVte x in MetierDebit.GetDetVtes())
				{
					int index = 0;
					// IsAchatCarte returns 1 for a card-purchase line and fills index through ref;
					// a negative quantity marks a returned card, and only slots 0 to 3 count.
					if (x.IsAchatCarte(ref index) == 1 && x.QT_Vte < 0 && index >= 0 && index <= 3)
					{
						// A card already on slot 0 leaves hasCarte false, so its validity date is
						// not recomputed.
						if (MetierDebit.MetierCarteClient.CarteIndex == 0) break;

						hasCarte = true;
						MetierDebit.MetierCarteClient.CarteIndex = 0;
						break;
					}
				}

				if (hasCarte)
					MetierDebit.MetierCarteClient.CalculDate(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin(), MetierDebit.MetierJourneeVente.DateVte.Value);

			}
		}

		public void AddFidelite(MetierDebit MetierDebit)
		{
			// carte, carte pas encore trait sur la validiter

			if (MetierDebit.MetierCarteClient != null && MetierDebit.MetierCarteClient.MetierTypeCarteClientOriginal.IsMagasin(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin()) && !MetierDebit.GetAnnulation())
			{
				// si achat dans le debit

				bool hasCarte = false;
				foreach (MetierDebit.DetVte x in MetierDebit.GetDetVtes())
				{
					int index = 0;
					// Only the first positive card-purchase line is used, because the loop breaks
					// on it.
					if (x.IsAchatCarte(ref index) == 1 && x.QT_Vte > 0 && index >=0 && index <= 3)
					{
						hasCarte = true;
						if (MetierDebit.MetierCarteClient.CarteIndex == index) break;

						MetierDebit.MetierCarteClient.CarteIndex = index;
						break;
					}
				}

				// sinon sur le carte classique
				if (!hasCarte)
				{
					// With no card bought, the saved slot comes back; if its validity date is
					// before the sale date, the card drops to slot 0 with a date recomputed from
					// the sale date.
					MetierDebit.MetierCarteClient.RestaureCarteIndex();
					if (MetierDebit.MetierCarteClient.GetCarteClientDateValidite().HasValue)
					{
						if (MetierDebit.MetierCarteClient.GetCarteClientDateValidite() < MetierDebit.MetierJourneeVente.DateVte)
						{
							MetierDebit.MetierCarteClient.CarteIndex = 0;
							MetierDebit.MetierCarteClient.CalculDate(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin(), MetierDebit.MetierJourneeVente.DateVte.Value);
						}
					}
				}

				MetierDebit.MetierCarteClient.Achat = hasCarte;
			}
			
			// Standard processing runs in every case, including cancelled sales and cards from
			// other stores.
			_StandardIFid.AddFidelite(MetierDebit);
		}

		public void CalculTotalCarte(MetierDebit MetierDebit, ref decimal MontantDeb, ref int QteDeb, torbeZo.TOptionCarte OptionCarte, torbeZo.TOptionCarte OptionCarteFitre = null)
		{
			// The original card type's options are passed as the filter.
			MetierDebit.StandardIFid.CalculTotalCarteStatic(MetierDebit, ref MontantDeb, ref QteDeb, OptionCarte, MetierDebit.MetierCarteClient.MetierTypeCarteClientOriginal.GetOptionCarte());
		}

		public RepGestionBase.Replication.Instructions FinFidelite(MetierDebit MetierDebit)
		{
			// Runs first so a returned card is already back on slot 0 when the standard
			// instructions are built.
			AddAnnulation(MetierDebit);
			Instructions li = _StandardIFid.FinFidelite(MetierDebit);

			if (MetierDebit.MetierCarteClient != null && MetierDebit.MetierCarteClient.MetierTypeCarteClientOriginal.IsMagasin(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin()))
			{
				MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionCarte();
				{
					InstMajCarte instMajCarte = null;
					foreach (object o in li)
					{
						if (o is InstMajCarte)
						{
							instMajCarte = o as InstMajCarte;
							break;
						}
					}

					int carteindex = -1;
					// There is no break here, so the last matching line wins: lines for slots 1
					// then 2 give carteindex 2.
					foreach (MetierDebit.DetVte x in MetierDebit.GetDetVtes())
					{
						int index = 0;
						if (x.IsAchatCarte(ref index) == 1 && x.QT_Vte > 0 && index >= 0 && index <= 3)
						{
							// On recupere l'index pour le debut de fidelite des nouvelles cartes
							carteindex = index;
						}
					}

					if (carteindex >= 0 || MetierDebit.MetierCarteClient.isCarteIndexModif)
					{
						if (instMajCarte != null)
						{
							// With the slot unchanged and the card still valid, the new date is
							// computed from the current validity date; otherwise it is computed
							// from the sale date.
							if (!MetierDebit.MetierCarteClient.isCarteIndexModif && MetierDebit.MetierCarteClient.IsCarteValide(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin(), MetierDebit.MetierJourneeVente.DateVte.Value))
								MetierDebit.MetierCarteClient.CalculDate(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin(), MetierDebit.MetierCarteClient.GetCarteClientDateValidite() ?? MetierDebit.MetierJourneeVente.DateVte.Value);
							else
								MetierDebit.MetierCarteClient.CalculDate(MetierDebit.MetierJourneeVente.GetEntVteNoMagasin(), MetierDebit.MetierJourneeVente.DateVte.Value);

							instMajCarte.ModifDateValidite = true;
							instMajCarte.Reset = true;
							instMajCarte.IsDateFix = true;
							if (MetierDebit.MetierCarteClient.GetMetaCarteDateValidite() != null)
								instMajCarte.DateFix = MetierDebit.MetierCarteClient.GetMetaCarteDateValidite().Value;

						}
					}

					if (MetierDebit.MetierCarteClient.isCarteIndexModif)
					{
						// Writes the slot to the carte record keyed by card number, and writes
						// null when the slot is null.
						li.Add(new InsUpdateMagic("carte", new Field[] { new Field("carteindex", MetierDebit.MetierCarteClient.CarteIndex == null ? null : (long?)MetierDebit.MetierCarteClient.CarteIndex) }, MetierDebit.MetierCarteClient.GetCarteNoCarte()));
					}
				}
			}

			return li;
		}


		public void SetCadeaux(RepGestionBase.ContexteMetier ContexteMetier, MetierDebit MetierDebit)
		{
			// The standard gift step runs only when the sale has a card.
			if (MetierDebit.IsCarte())
			{
				_StandardIFid.SetCadeaux(ContexteMetier, MetierDebit);
			}
		}
	}

}
