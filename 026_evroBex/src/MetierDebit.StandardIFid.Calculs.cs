/*
 * Nested types of MetierDebit cover three jobs: table references, wrappers over sale data, and the
 * loyalty calculations of StandardIFid. Each Ref_ class names a table, with an optional alias and
 * an access mode, and may attach read-only child joins when its parent is built. CalCulMinPoint
 * finds the lowest point threshold the card type offers and keeps it in _MinPoint, which MinPoint
 * exposes. CalculTotalCarteStatic sets each eligible line's RemiseCarte and sums the amount and
 * quantity the card applies to. CalculArticle adds a line's amount one unit at a time until a tier
 * limit is passed.
 */
using DalvaFen;
using RepMetier;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using evroBex;
using torbeZo;
using RepGestionBase;
using ralrifen_GestionStock;
using RepGestionSQL;
using norroZo;
using TemplateObjet;

namespace evroBex
{
	public partial class MetierDebit : CMetier
	{
		/// <summary>
		/// Reference to "critmod". When the parent is built, it joins the model and niveau levels 1
		/// to 4, all read-only.
		/// </summary>
		private class Ref_CritMod : TRefTable
		{
			public Ref_CritMod(TypeRW TypeRW)
				: base("critmod")
			{
				this.TypeRW = TypeRW;
				// Runs each time a parent TClassTable is built from this reference, so every
				// parent gets its own set of child joins.
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
					new TClassTable(e.Parent, new Ref_Modele(DalvaFen.TypeRW.R));
					new TClassTable(e.Parent, new Ref_Niveau(1, DalvaFen.TypeRW.R));
					new TClassTable(e.Parent, new Ref_Niveau(2, DalvaFen.TypeRW.R));
					new TClassTable(e.Parent, new Ref_Niveau(3, DalvaFen.TypeRW.R));
					new TClassTable(e.Parent, new Ref_Niveau(4, DalvaFen.TypeRW.R));
				};
			}
		}

		private class Ref_Sous_Famille : TRefTable
		{
			public Ref_Sous_Famille(string @Alias, TypeRW TypeRW)
				: base("sous_famille", @Alias)
			{
				this.TypeRW = TypeRW;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
				};
			}
		}

		private class Ref_Monnaies : TRefTable
		{
			public Ref_Monnaies(string @Alias, TypeRW TypeRW)
				: base("monnaies", @Alias)
			{
				this.TypeRW = TypeRW;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
				};
			}
		}

		private class Ref_LibTaille : TRefTable
		{
			public Ref_LibTaille(TypeRW TypeRW)
				: base("libtaille")
			{
				this.TypeRW = TypeRW;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
				};
			}
		}

		/// <summary>
		/// Reference to "modele". It joins sous_famille and marque under their own aliases, plus
		/// categorie levels 1 to 4, all read-only.
		/// </summary>
		private class Ref_Modele : TRefTable
		{
			public Ref_Modele(TypeRW TypeRW)
				: base("modele")
			{
				this.TypeRW = TypeRW;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
					new TClassTable(e.Parent, new Ref_Sous_Famille("modrfs", DalvaFen.TypeRW.R));
					new TClassTable(e.Parent, new Ref_Marque("modmarque", DalvaFen.TypeRW.R));
					new TClassTable(e.Parent, new Ref_Categorie(1, DalvaFen.TypeRW.R));
					new TClassTable(e.Parent, new Ref_Categorie(2, DalvaFen.TypeRW.R));
					new TClassTable(e.Parent, new Ref_Categorie(3, DalvaFen.TypeRW.R));
					new TClassTable(e.Parent, new Ref_Categorie(4, DalvaFen.TypeRW.R));
				};
			}
		}

		private class Ref_Marque : TRefTable
		{
			public Ref_Marque(string @Alias, TypeRW TypeRW)
				: base("marque", @Alias)
			{
				this.TypeRW = TypeRW;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
				};
			}
		}

		private class Ref_Niveau : TRefTable
		{
			private byte Niveau;

			/// <summary>
			/// The table name comes from the level, so level 3 reads table "niveau3".
			/// </summary>
			public Ref_Niveau(byte Niveau, TypeRW TypeRW)
				: base("niveau" + Niveau.ToString())
			{
				this.Niveau = Niveau;
				this.TypeRW = TypeRW;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
				};
			}
		}

		private class Ref_Categorie : TRefTable
		{
			private byte Niveau;

			/// <summary>
			/// Same naming rule as Ref_Niveau: level 2 gives table "categorie2".
			/// </summary>
			public Ref_Categorie(byte Niveau, TypeRW TypeRW)
				: base("categorie" + Niveau.ToString())
			{
				this.Niveau = Niveau;
				this.TypeRW = TypeRW;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
				};
			}
		}

		internal class Ref_Rev_Entite : TRefTable
		{
			public Ref_Rev_Entite(TypeRW TypeRW)
				: base("rev_entite")
			{
				this.TypeRW = TypeRW;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
				};
			}
		}

		private class Ref_Rev_User : TRefTable
		{
			public Ref_Rev_User(TypeRW TypeRW, string @Alias)
				: base("rev_user", @Alias)
			{
				this.TypeRW = TypeRW;
				EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
				};
			}
		}

		private class Ref_Rev_Reglement : TRefTable
		{
			/// <summary>
			/// Always read-only. Only the no_reglement column is forced to read-write, after the
			/// monnaies join is attached.
			/// </summary>
			public Ref_Rev_Reglement()
				: base("rev_reglement")
			{
				base.TypeRW = DalvaFen.TypeRW.R;
				base.EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
				{
					new TClassTable(e.Parent, new Ref_Monnaies("regmonnaies", DalvaFen.TypeRW.R));
					e.Parent.Comportement.Force(DalvaFen.TypeRW.RW, "no_reglement");
				};
			}
		}

		internal class MetierCarteClientInterne : MetierCarteClient
		{
			public MetierCarteClientInterne(ContexteMetier ContexteMetier, RepMetier.TClassTable CarteClient)
				: base(ContexteMetier, CarteClient)
			{
				// A null cptbonus or carteindex is set to 0 before CompleteLoad, so the load sees
				// numbers and not nulls.
				if (CarteClient["cptbonus"] == null)
				{
					CarteClient["cptbonus"] = 0;
				}
				if (CarteClient["carteindex"] == null)
				{
					CarteClient["carteindex"] = 0;
				}
				CompleteLoad(ContexteMetier);
			}
		}

		public class InfoVte : SerializableXml<MetierDebit.InfoVte>
		{
			public MetierCarteClient.InfoCadeaux InfoCadeaux;

			public QueVeuxTu.RetourDorrilix RetourDorrilix;
		}

		/// <summary>
		/// Each property unboxes a column of ParentClassTable on every read. A null value, or a
		/// stored type that does not match exactly (an int read as decimal), throws at the cast.
		/// </summary>
		public class TVAVte : MetierData
		{
			public int Code_Ligne => (int)ParentClassTable["code_ligne"];

			public int CodeTVA => (int)ParentClassTable["code_tva"];

			public decimal Taxe => (decimal)ParentClassTable["taxe1"];

			public decimal PvtHT => (decimal)ParentClassTable["pvtht"];

			public decimal PvtTTC => (decimal)ParentClassTable["pvtttc"];

			public decimal TVA => (decimal)ParentClassTable["tva"];

			public decimal RemiseTTC => (decimal)ParentClassTable["remisettc"];

			public decimal RemiseHT => (decimal)ParentClassTable["remiseht"];

			public decimal RemiseArtTTC => (decimal)ParentClassTable["remiseartttc"];

			public decimal RemiseArtHT => (decimal)ParentClassTable["remiseartht"];

			public decimal EcotaxeHT => (decimal)ParentClassTable["ecotaxeht"];

			internal TVAVte(MetierDebit MetierDebit, RepMetier.TClassTable TVAVte)
				: base(TVAVte)
			{
			}
		}

		internal partial class StandardIFid : IFid
		{
			/// <summary>
			/// int.MaxValue means no threshold was found. The value stays stale until
			/// CalCulMinPoint runs again.
			/// </summary>
			public int MinPoint => _MinPoint;

			internal void CalCulMinPoint(MetierDebit MetierDebit)
			{
				// All 96 bits set with scale 0 gives the largest decimal value. Any real threshold
				// compares lower than it, so it works as the "nothing found" marker.
				decimal d = new decimal(-1, -1, -1, isNegative: false, 0);
				_MinPoint = int.MaxValue;
				if (MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionPoint() != null)
				{
					TPoint optionPoint = MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionPoint();
					if (optionPoint.Montant)
					{
						// Index 1 of each pair is the threshold that is compared. Amount rules
						// count only when optionPoint.Montant is set.
						foreach (System.Collections.Generic.List<decimal> item in optionPoint.ListMontant)
						{
							if (item[1] < d)
							{
								d = item[1];
							}
						}
					}
					if (optionPoint.Pourcentage)
					{
						foreach (System.Collections.Generic.List<decimal> item2 in optionPoint.ListPourcentage)
						{
							if (item2[1] < d)
							{
								d = item2[1];
							}
						}
					}
				}
				if (MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionDeclancheur() != null && MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetOptionDeclancheur().Cadeau)
				{
					// When the trigger option grants gifts, TEXT selectors also lower the minimum
					// through their Donnee value.
					foreach (MetierTypeCarteClient.Selecteur item3 in MetierDebit.MetierCarteClient.MetierTypeCarteClient.GetSelecteurs())
					{
						if (item3.Type == DalvaFen.TypeSelecteur.TEXT && d > item3.Donnee)
						{
							d = item3.Donnee;
						}
					}
				}
				// If no rule lowered the marker, the result is int.MaxValue. Otherwise the minimum
				// is truncated toward zero, so 12.7 gives 12 and -3.5 gives -3.
				if (d == new decimal(-1, -1, -1, isNegative: false, 0))
				{
					_MinPoint = int.MaxValue;
				}
				else
				{
					_MinPoint = Convert.ToInt32(Math.Truncate(d));
                }
			}

			public void CalculTotalCarte(MetierDebit MetierDebit, ref decimal MontantDeb, ref int QteDeb, TOptionCarte OptionCarte, TOptionCarte OptionCarteFitre = null)
			{
				CalculTotalCarteStatic(MetierDebit, ref MontantDeb, ref QteDeb, OptionCarte, OptionCarteFitre);
			}

			public static void CalculTotalCarteStatic(MetierDebit MetierDebit, ref decimal MontantDeb, ref int QteDeb, TOptionCarte OptionCarte, TOptionCarte OptionCarteFitre = null)
			{
				// With no filter given, the card option filters itself.
				if (OptionCarteFitre == null)
				{
					OptionCarteFitre = OptionCarte;
				}
				// Article discounts are computed first, since the per-line values read below may
				// depend on them.
				MetierDebit.Calcule_Remise_Article();
				// A card that excludes discounts yields zero totals when a till discount of the
				// SansRB kind is found. In that case no line's RemiseCarte is reset.
				if (OptionCarte.SansRemise && MetierDebit.RechercherRemiseCaisse(OptionCarte.SansRB))
				{
					MontantDeb = 0m;
					QteDeb = 0;
					return;
				}
				MontantDeb = 0m;
				QteDeb = 0;
				TRemise tRemise;
				foreach (DetVte item in MetierDebit.GetDetVtes())
				{
					// Gift lines are always skipped. With the filter on, a line also needs at
					// least one of behaviours 1 to 4 set to Oui. An unknown-code line is kept only
					// when ArtErr is set.
					if (item.InfoCadeaux != null || (OptionCarteFitre.Filtre && !((item.GetOptionCarteComportement(1) == OptionCarteComportement.Oui || item.GetOptionCarteComportement(2) == OptionCarteComportement.Oui || item.GetOptionCarteComportement(3) == OptionCarteComportement.Oui || item.GetOptionCarteComportement(4) == OptionCarteComportement.Oui) && (OptionCarteFitre.ArtErr || !item.IsCodeInexistant()))))
					{
						continue;
					}
					// The reset comes before the sale/promo test, so excluded lines end with a
					// card discount of 0.
					item.RemiseCarte = 0m;
					// With SansSolde, sale or promo lines get no discount and add nothing to the
					// totals. Other lines take the same path as the code below.
					if (OptionCarte.SansSolde)
					{
						if (!item.IsSoldeOrPromo)
						{
							tRemise = OptionCarte as TRemise;
							if (tRemise != null && tRemise.RemiseArt)
							{
								if (item.GetOptionCarteComportement(1) == OptionCarteComportement.Oui)
								{
									// Behaviour 1 uses PourcentageDefaut as a percentage: 2 units
									// at 10 with 15 gives 2*10*15/100 = 3, rounded to
									// TailleDecimal places.
									item.RemiseCarte = ((TOptionCarte)tRemise).Arrondi.Round((decimal)item.QT_Vte * item.PVUSaisie * tRemise.PourcentageDefaut / 100m, MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
								}
								// Remise1 to Remise3 percentages are multiplied as they are, with
								// no division by 100. When several behaviours match, the last one
								// set wins.
								if (item.GetOptionCarteComportement(2) == OptionCarteComportement.Oui && (tRemise.Remise1?.Actif ?? false))
								{
									item.RemiseCarte = ((TOptionCarte)tRemise).Arrondi.Round((decimal)item.QT_Vte * item.PVUSaisie * tRemise.Remise1.Pourcentage, MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
								}
								if (item.GetOptionCarteComportement(3) == OptionCarteComportement.Oui && (tRemise.Remise2?.Actif ?? false))
								{
									item.RemiseCarte = ((TOptionCarte)tRemise).Arrondi.Round((decimal)item.QT_Vte * item.PVUSaisie * tRemise.Remise2.Pourcentage, MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
								}
								if (item.GetOptionCarteComportement(4) == OptionCarteComportement.Oui && (tRemise.Remise3?.Actif ?? false))
								{
									item.RemiseCarte = ((TOptionCarte)tRemise).Arrondi.Round((decimal)item.QT_Vte * item.PVUSaisie * tRemise.Remise3.Pourcentage, MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
								}
							}
							// The totals add PVTSaisie and QT_Vte whether or not a card discount
							// was set.
							MontantDeb += item.PVTSaisie;
							QteDeb += item.QT_Vte;
						}
						continue;
					}
					tRemise = OptionCarte as TRemise;
					if (tRemise != null && tRemise.RemiseArt)
					{
						// Same discount rules as the SansSolde branch: behaviour 1 divides by 100,
						// behaviours 2 to 4 use their active Remise percentage as is, and the last
						// match wins.
						if (item.GetOptionCarteComportement(1) == OptionCarteComportement.Oui)
						{
							item.RemiseCarte = ((TOptionCarte)tRemise).Arrondi.Round((decimal)item.QT_Vte * item.PVUSaisie * tRemise.PourcentageDefaut / 100m, MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
						}
						if (item.GetOptionCarteComportement(2) == OptionCarteComportement.Oui && (tRemise.Remise1?.Actif ?? false))
						{
							item.RemiseCarte = ((TOptionCarte)tRemise).Arrondi.Round((decimal)item.QT_Vte * item.PVUSaisie * tRemise.Remise1.Pourcentage, MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
						}
						if (item.GetOptionCarteComportement(3) == OptionCarteComportement.Oui && (tRemise.Remise2?.Actif ?? false))
						{
							item.RemiseCarte = ((TOptionCarte)tRemise).Arrondi.Round((decimal)item.QT_Vte * item.PVUSaisie * tRemise.Remise2.Pourcentage, MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
						}
						if (item.GetOptionCarteComportement(4) == OptionCarteComportement.Oui && (tRemise.Remise3?.Actif ?? false))
						{
							item.RemiseCarte = ((TOptionCarte)tRemise).Arrondi.Round((decimal)item.QT_Vte * item.PVUSaisie * tRemise.Remise3.Pourcentage, MetierDebit._MetierJourneeVente._ParamsValues.LocalComportement.TailleDecimal);
						}
					}
					MontantDeb += item.PVTSaisie;
					QteDeb += item.QT_Vte;
				}
				// The rf payment discount is subtracted, and the total is clamped so it cannot
				// cross zero. Total 50 with discount 60 gives 0. Total -20 with discount -30 gives
				// 10, which is clamped to 0.
				if (MontantDeb >= 0m)
				{
					MontantDeb -= MetierDebit.RechercherRemise(MetierDebit.RechercherReg("rf"));
					if (MontantDeb < 0m)
					{
						MontantDeb = 0m;
					}
				}
				else
				{
					MontantDeb -= MetierDebit.RechercherRemise(MetierDebit.RechercherReg("rf"));
					if (MontantDeb > 0m)
					{
						MontantDeb = 0m;
					}
				}
			}

			/// <summary>
			/// Walks the line unit by unit. qtepalier moves by +1 per unit, or -1 for a negative
			/// quantity. When it passes qtepalierMax the method returns true, and only the units
			/// before that point are in MontantDebArticle.
			/// </summary>
			private bool CalculArticle(MetierDebit MetierDebit, ref decimal MontantDebArticle, DetVte detvte, int qtepalierMax, ref int qtepalier)
			{
				for (int i = 0; i < Math.Abs(detvte.QT_Vte); i++)
				{
					if (detvte.QT_Vte != 0)
					{
						qtepalier += detvte.QT_Vte / Math.Abs(detvte.QT_Vte);
						if (qtepalier > qtepalierMax)
						{
							return true;
						}
						// Each unit adds the net line amount divided by the absolute quantity.
						// With a quantity of 3, PVT 30, RemiseTTC 6, qtepalier 4 and a max of 5,
						// the first unit adds 8 and moves qtepalier to 5. The second unit moves it
						// to 6 and returns true.
						MontantDebArticle += (detvte.PVT - detvte.RemiseTTC) / (decimal)Math.Abs(detvte.QT_Vte);
					}
				}
				// False means every unit fit within the limit. For a quantity of 0 the loop does
				// not run and nothing is added.
				return false;
			}
		}
	}
}
