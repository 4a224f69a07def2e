/*
 * Loads, checks and saves the amount entered for each payment method flagged for blind bank
 * remittance on one sales day, and mirrors the cash ones into cash-desk rows. LoadRBAvengle fills
 * the remittance table with one row per payment method, joining any saved amount with the sums of
 * that day's payments, and reads the day's gestioncaisse rows. ListCheckData compares entered and
 * expected amounts and counts failed attempts. Before save, cash entries are copied into
 * gestioncaisse, and the save events write log lines that LogImpression exposes. NewClass must run
 * before loading, and LoadRBAvengle before any save.
 */
using System;
using System.Collections.Generic;
using LoadResources;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using TemplateObjet.API;

namespace evroBex
{
	public class MetierRBAvengle : CMetier
	{
		/// <summary>
		/// Returns the live list that the save handlers fill, so it holds only the lines of the
		/// latest save.
		/// </summary>
		public List<string> LogImpression
		{
			get
			{
				return logDouble;
			}
		}

		class Ref_RemiseAveugle : TRefTable
		{
			public Ref_RemiseAveugle() : base("remiseaveugle")
			{
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
				};
			}
		}

		public class RemiseAvengle : MetierData
		{
			/// <summary>
			/// IsEspece compares only the flag bits kept by this mask.
			/// </summary>
			private const ComportementReglement MasqueComportement = (ComportementReglement)0x7F80000;

			private TClassTable _RB;
			public String Libelle { get { return (String)_RB["mr_libelle"]; } }

			public Decimal Montant
			{
				get
				{
					return (Decimal)_RB["montant"];
				}
				set
				{
					_RB["montant"] = value;
				}
			}

			public Decimal? OldMontant
			{
				get
				{
					return (Decimal?)_RB.GetOldValue("montant");
				}
			}

			public Int64? No_Monnaies { get { return (Int64?)_RB["no_monnaies"]; } }
			public String SymboleMonnaies { get { return (String)_RB["symbolemonnaies"]; } }

			/// <summary>
			/// True when the masked flag equals Especes. Otherwise true only when the row has a
			/// currency, the masked flag is neither HBank nor Dbank, and the CA bits are not all
			/// set.
			/// </summary>
			public Boolean IsEspece()
			{
				ComportementReglement flag = (ComportementReglement)_RB["flag"];

				if ((flag & MasqueComportement) == ComportementReglement.Especes)
				{
					return true;
				}
				else if (No_Monnaies != null && (flag & MasqueComportement) != ComportementReglement.HBank && (flag & MasqueComportement) != ComportementReglement.Dbank && (flag & ComportementReglement.CA) != ComportementReglement.CA)
					return true;
				return false;
			}

			/// <summary>
			/// When mr_valeurdevise is 0, the entered amount must equal mr_rg; otherwise it must
			/// equal mr_valeurdevise. Example: montant 50, valeurdevise 0 and rg 50 is correct;
			/// with valeurdevise 40 the same 50 fails.
			/// </summary>
			public Boolean IsCorrecte()
			{
				Decimal montant = Montant;
				Decimal montantAttendu = (Decimal)_RB["mr_valeurdevise"];
				Decimal montantOrigine = (Decimal)_RB["mr_rg"];

				if (montant != montantOrigine && montantAttendu == 0 || montant != montantAttendu && montantAttendu != 0)
				{
					return false;
				}
				return true;
			}

			public RemiseAvengle(TClassTable rb, TClassTable Parent) : base(Parent)
			{
				_RB = rb;
			}
		}

		private MetierJourneeVente _MetierJourneeVente;

		private List<String> logDouble = new List<String>();

		internal MetierRBAvengle()
		{
			SegmentationMagasin = true;

			// For each cash entry, the currency falls back to the day's main one. Only the first
			// gestioncaisse row with that currency gets the amount. If none matches, a new row is
			// added with a zero fondcaisse.
			EvAvantSauvegarde += delegate (object sender, ContexteMetierEventArgs e)
			{
				foreach (RemiseAvengle ra in GetRemiseAvengles())
				{
					if (ra.IsEspece())
					{
						Boolean isInsert = false;
						Int64? no_monnaies = ra.No_Monnaies;
						if (no_monnaies == null)
							no_monnaies = _MetierJourneeVente.GetNoMonnaies();

						foreach (TClassTable gestioncaisse in _GestionCaisse)
						{
							Int64? no_monnaiesG = (Int64?)gestioncaisse["no_monnaies"];
							Int64? no_monnaiesR = no_monnaies;
							if (no_monnaiesG == no_monnaiesR)
							{
								gestioncaisse["remiseespece"] = ra.Montant;
								isInsert = true;
								break;
							}
						}

						if (!isInsert)
						{
							TClassTable newTable = _GestionCaisse.AddNewClassTable();
							newTable["no_monnaies"] = no_monnaies;
							newTable["remiseespece"] = ra.Montant;
							newTable["fondcaisse"] = decimal.Zero;
							newTable["no_entvte"] = _MetierJourneeVente.GetEntVteNoEntVte();
						}
					}
				}
			};

			EvApresSauvegardeAvantCommit += delegate (object sender, ContexteMetierNoReturnsEnTransactionEventArgs e)
			{
				// Cleared so that the lines from an earlier save do not pile up.
				logDouble.Clear();

				using (e.ContexteMetier.UseLog("Vte", true))
				{
					arLog(e.ContexteMetier, logDouble, LoadPack.StringFormat("Début de remise en banque en aveugle : {0}", _MetierJourneeVente.GetUMsgLogEntVte()));
					e.ContexteMetier.Logs.Info(logDouble[0]);

					if (_Cpt != 0)
					{
						arLog(e.ContexteMetier, logDouble, LoadPack.StringFormat("Nombre d'erreur de saisie de remise en banque : {0}", _Cpt));
					}

					foreach (RemiseAvengle ra in GetRemiseAvengles())
					{
						System.Globalization.NumberFormatInfo form = _MetierJourneeVente.GetNumberFormatInfo(ra.No_Monnaies);

						// When the table reports an old montant, the line shows the change;
						// otherwise it shows the new value only.
						if (ra.OldMontant != null)
						{
							arLog(e.ContexteMetier, logDouble, LoadPack.StringFormat("Changement de la remise en banque du règlement {2} de {0} vers {1}", String.Format(form, "{0:c}", ra.OldMontant), String.Format(form, "{0:c}", ra.Montant), FormatString.Style(ra.Libelle)));
						}
						else
						{
							arLog(e.ContexteMetier, logDouble, LoadPack.StringFormat("Remise en banque du règlement {1} définie à : {0}", String.Format(form, "{0:c}", ra.Montant), FormatString.Style(ra.Libelle)));
						}
					}
				}
			};

			EvApresSauvegarde += delegate (object sender, ContexteMetierNoReturnsEventArgs e)
			{
				using (e.ContexteMetier.UseLog("Vte", true))
				{
					arLog(e.ContexteMetier, logDouble, LoadPack.StringFormat("Fin de remise en banque en aveugle : {0}", _MetierJourneeVente.GetUMsgLogEntVte()));
				}
			};
		}

		/// <summary>
		/// Writes each line both to the context log and to the list behind LogImpression.
		/// </summary>
		private void arLog(ContexteMetier ContexteMetier, List<String> logDouble, string info)
		{
			ContexteMetier.Logs.Info(info);
			logDouble.Add(info);
		}

		/// <summary>
		/// Failed checks since the last LoadRBAvengle, which resets it; _CptRest is the number of
		/// attempts left.
		/// </summary>
		private int _Cpt = 0;
		private int _CptRest = 0;

		public int GetValeurCptReste()
		{
			return _CptRest;
		}

		[ErreurAttribut(" 1 : Tous les montant ne sont pas correctement saisie")]
		public override List<int> ListCheckData(ContexteMetier ContexteMetier)
		{
			List<int> Erreur = new List<int>();

			foreach (RemiseAvengle ra in GetRemiseAvengles())
			{
				if (!ra.IsCorrecte())
				{
					// Only the first incorrect row is counted per call. Example with ErreurAveugle
					// 3: the first failure sets _Cpt 1 and rest 2, and the second sets _Cpt 2 and
					// rest 1, both returning error 1. The third fails the test (3 < 3), so rest
					// becomes 0 and the list returns empty.
					if (_Cpt + 1 < ContexteMetier.UserParams.LocalComportement.OptionVente.ErreurAveugle)
					{
						_Cpt = _Cpt + 1;
						_CptRest = ContexteMetier.UserParams.LocalComportement.OptionVente.ErreurAveugle - _Cpt;
						Erreur.Add(1);
						break;
					}
					else
					{
						_CptRest = 0;
						break;
					}
				}
			}

			return Erreur;
		}

		private TClassTables _RemiseAveugle;
		private TClassTables _GestionCaisse;

		/// <summary>
		/// Both tables are created here and are used by LoadRBAvengle, GetRemiseAvengles and the
		/// save handlers.
		/// </summary>
		protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
		{
			_RemiseAveugle = new TClassTables(Parent, new Ref_RemiseAveugle(), ContexteCMetier);
			_GestionCaisse = new TClassTables(Parent, new MetierJourneeVente.Ref_GestionCaisse(), ContexteCMetier);
			return new TClassTable[] { _RemiseAveugle, _GestionCaisse };
		}

		internal void LoadRBAvengle(ContexteMetier contextMetier, MetierJourneeVente MetierJourneeVente)
		{
			_Cpt = 0;
			_MetierJourneeVente = MetierJourneeVente;
			// The {0} in this base text stays unformatted until the final string.Format, where it
			// becomes the day's no_entvte. The appended currency condition is formatted on its
			// own, leaving out methods in the day's main or second currency.
			string SQLQuery =
@"SELECT r.no_reglement, ra.no_remiseaveugle, ra.montant, mr_rg, mr_valeurdevise, r.libelle, r.flag, r.no_monnaies FROM reglement AS r " +
"\r\nFULL JOIN (\r\n" +
"SELECT SUM(COALESCE(mr.rg, 0)) AS mr_rg, SUM(COALESCE(mr.valeurdevise, 0)) AS mr_valeurdevise, mr.no_reglement \r\n" +
"FROM modreg AS mr \r\n" +
"LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte)\r\n" +
"WHERE l.no_entvte = {0} GROUP BY mr.no_reglement) AS mod ON(mod.no_reglement = r.no_reglement) \r\n" +
"FULL JOIN remiseaveugle AS ra ON(ra.no_reglement = r.no_reglement AND ra.no_entvte = {0}) WHERE r.remiseaveugle = true AND ";
			if (MetierJourneeVente.GetSecondNoMonnaies() != null)
			{
				SQLQuery += string.Format("((r.no_monnaies <> {0} AND r.no_monnaies <> {1}) OR r.no_monnaies IS null)", MetierJourneeVente.GetNoMonnaies(), MetierJourneeVente.GetSecondNoMonnaies());
			}
			else
			{
				SQLQuery += string.Format("(r.no_monnaies <> {0} OR r.no_monnaies IS null)", MetierJourneeVente.GetNoMonnaies());
			}

			contextMetier.SQLReader(string.Format(SQLQuery, MetierJourneeVente.GetEntVteNoEntVte()), (data) =>
			{
				TClassTable rb = _RemiseAveugle.AddNewClassTable();
				rb["no_reglement"] = data.DataReader.GetInt64(0);
				rb["no_entvte"] = _MetierJourneeVente.GetEntVteNoEntVte();
				// A saved remittance keeps its id and amount and is marked as read. Without one,
				// the amount starts at zero.
				if (!data.DataReader.IsDBNull(1))
				{
					rb["no_remiseaveugle"] = data.DataReader.GetInt64(1);
					rb["montant"] = data.DataReader.GetDecimal(2);
					rb.SetLectureAll();
				}
				else
				{
					rb["montant"] = decimal.Zero;
				}

				rb["mr_rg"] = data.DataReader.IsDBNull(3) ? decimal.Zero : data.DataReader.GetDecimal(3);
				rb["mr_libelle"] = data.DataReader.GetString(5);
				rb["flag"] = data.DataReader.GetInt32(6);
				// Without a currency, mr_valeurdevise is forced to zero, so IsCorrecte then checks
				// against mr_rg and the default symbol is used.
				if (!data.DataReader.IsDBNull(7))
				{
					rb["no_monnaies"] = data.DataReader.GetInt64(7);
					rb["mr_valeurdevise"] = data.DataReader.IsDBNull(4) ? decimal.Zero : data.DataReader.GetDecimal(4);
					rb["symbolemonnaies"] = _MetierJourneeVente.GetSymboleMonnaire((Int64?)rb["no_monnaies"]);
				}
				else
				{
					rb["mr_valeurdevise"] = decimal.Zero;
					rb["symbolemonnaies"] = _MetierJourneeVente.GetSymboleMonnaire();
				}
			});

			// Loads the day's existing cash-desk rows that the pre-save handler updates or
			// extends.
			_GestionCaisse.Read(contextMetier, new ChampWhere("gestioncaisse", string.Format("gestioncaisse.no_entvte = {0}", MetierJourneeVente.GetEntVteNoEntVte())));
		}

		/// <summary>
		/// Builds new wrappers on each call; setting Montant writes through to the underlying rows.
		/// </summary>
		public List<RemiseAvengle> GetRemiseAvengles()
		{
			List<RemiseAvengle> listdataAveugle = new List<RemiseAvengle>();
			foreach (TClassTable remise in _RemiseAveugle)
			{
				listdataAveugle.Add(new RemiseAvengle(remise, _RemiseAveugle));
			}
			return listdataAveugle;
		}
	}
}
