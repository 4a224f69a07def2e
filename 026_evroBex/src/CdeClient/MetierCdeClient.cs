/*
 * Loads, edits and saves one customer order (internet order, reservation, sales order or quote) as
 * a tree of linked tables: a header row, one line per critmod and one detail per sized article
 * under each line. The private Ref_ classes declare that tree and its defaults. The SiLigCdeCli
 * and SiDetCdeCli wrappers expose lines and details and share the header's cached totals through
 * the totalvalide flag. Articles enter through AddSiDetCdeCli, which finds or creates the line and
 * detail, prices it and adds one unit; saving recomputes totals and then audits raised
 * cancellations. Static WebConnect methods create, fetch, prepay, cancel and list reservations,
 * and the order number is built from code_ent and parsed back into it.
 */
using System;
using evroBex.CdeClient;
using LoadResources;
using WebServiceCore.SQL;
using System.Collections.Generic;
using ralrifen_GestionStock.Metier.Mouvement;
using ralrifen_GestionStock.Metier.Mouvement.Pieces;
using System.ComponentModel;
using RepMetier;
using RepGestionSQL;
using RepGestionSQL.AutoSql;
using static piu_GestionStock.QueVeuxTu;
using System.Linq;
using System.Data;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet.API;
using TemplateObjet.SystemCaches;
using TemplateObjet.ParamsControl.TypeParametre;
using TemplateObjet.ParamsControl;
using evroBex.CdeClient.WebConnect;
using torbeZo;

namespace evroBex.CdeClient
{
	/// <summary>
	/// Header object of one order: NewClass builds its table tree, and every property and wrapper
	/// reads and writes through _Si_EntCdeCli.
	/// </summary>
	public class MetierCdeClient : RepMetier.CMetier
	{
		#region enum

		/// <summary>
		/// Type de commande que peut être une commande "CdeClient"
		/// </summary>
		public enum TypeCdeClient
		{
			/// <summary> Commande faite par internet : paiement sous 48H, confirmation de la commande par mail puis retrait en magasin par le client </summary>
			[Description("Internet")]
			Internet = 0,
			/// <summary> Commande faite en caisse, avec paiement du client </summary>
			[Description("Réservation")]
			Reservation = 1,
			/// <summary> Commande sans valeur commerciale, faite par un commercial </summary>
			[Description("Commande client")]
			Negoce = 2,
			/// <summary> Devis : peut être transformé en commande </summary>
			[Description("Devis")]
			Devis = 3,
			// Names of the voucher slip (ImpressionDirect.Ticket.PBon), with their value's description.
			[Description("Internet")] EnInternetAttente = Internet,
			[Description("Réservation")] EnReservation = Reservation,
			[Description("Commande client")] EnCommande = Negoce,
			[Description("Devis")] EnDevis = Devis,
			// Names of the reservation forms (GestionVteBis.Reservation), with their value's description (Enum.GetName may give either name).
			[Description("Internet")] CDE_INET = Internet,
			[Description("Réservation")] RESERVATION = Reservation,
			[Description("Commande client")] CDE_CLIENT = Negoce,
			[Description("Commande client")] Commande = Negoce,
			[Description("Devis")] DEVIS = Devis,
		}

		/// <summary>
		/// La commande client peut prendre différents états
		/// </summary>
		public enum CdeClientState
		{
			/// <summary> Commande tout juste crée </summary>
			[Description("Nouvelle")]
			Nouvelle = 0,
			/// <summary> Commande confirmée mais attente du paiement </summary>
			[Description("Validée, en attente de paiement")]
			AttentePaiement = 1,
			/// <summary> Commande partiellement payée </summary>
			[Description("Validée, partiellement réglée")]
			PaiementPartiel = 2,
			/// <summary> Commande ou reservation entièrement payée </summary>
			[Description("Validée, totalement réglée")]
			PaiementComplet = 3,
			/// <summary> Commande en cours de préparation </summary>
			[Description("En préparation")]
			EnPreparation = 4,
			/// <summary> 
			/// En attente de marchandises : Commande partiellement expediée et en cours de recherche des articles restant dour l'expedier
			/// Cet état ne doit pas être positionné manuellement, mais en fonction de l'état des articles.
			/// </summary>
			[Description("En attente de marchandises")]
			MiseEnAttente = 10,
			/// <summary> Articles en attente d'etre expédiés (entrée en stock ou préparation de la livraison à faire) </summary>
			[Description("En attente d'envoi")]
			AttenteEnvoi = 20,
			/// <summary>
			/// Commande partiellement expediée : la commande est envoyée mais il reste des articles en attente de marchandise
			/// Cet état ne doit pas être positionné manuellement, mais en fonction de l'état des articles.
			/// </summary>
			[Description("Partiellement envoyée")]
			PartiellementEnvoyee = 30,
			/// <summary> Commande completement expédiée </summary>
			[Description("Traitée")]
			Finie = 40,
			/// <summary> Commande annulée </summary>
			[Description("Annulée")]
			Annulee = 50,
			/// <summary>
			/// Commande partiellement annulée : la commande a été envoyé pour une partie, mais elle a été annulée pour l'autre partie.
			/// Cet état ne doit pas être positionné manuellement, mais en fonction de l'état des article.
			/// </summary>
			[Description("Partiellement Annulée")]
			PartiellementAnnulee = 51,
			// Names of the reservation forms (GestionVteBis.Reservation): the open state and the three closed ones, with their value's description.
			[Description("Nouvelle")] EN_COURS = Nouvelle,
			[Description("Traitée")] LIVRE = Finie,
			[Description("Annulée")] ANNULE = Annulee,
			[Description("Partiellement Annulée")] TERMINE = PartiellementAnnulee,
		}

		/// <summary>
		/// Drappeaux affectant le traitement des commandes, utilisés en combinaison (bitoperation)
		/// </summary>
		[Flags]
		public enum FlagsCdeCli
		{
			/// <summary>Cas normal</summary>
			Normale = 0,
			/// <summary>Cette commande doit être confirmée ... donc elle n'est pas utilisable</summary>
			ConfirmationDemandee = 1
		}

		#endregion

		#region Classes referentielles
		/// <summary>
		/// Root of the table tree. The header gets an AutoCode for code_ent that names
		/// date_cde_year, so the year must be filled before save, which the constructor's pre-save
		/// handler does. The header owns one delivery-address row, many order lines and many
		/// si_lienvte rows.
		/// </summary>
		private class Ref_Si_EntCdeCli : TRefTable
		{
			public Ref_Si_EntCdeCli()
				: base("si_entcdecli")
			{
				this.EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.AddAutoCalcul(new AutoCode("code_ent", "date_cde_year", "", ""));

					new TClassTable(e.Parent, new Ref_Si_EntCde_Adr_Liv());
					new TClassTables(e.Parent, new Ref_Si_LigCdeCli());
					new TClassTables(e.Parent, new Ref_Si_LienVte());
				};
			}
		}

		/// <summary>
		/// Single child row holding the delivery address number that NoAdressesLiv reads and
		/// writes; it sets no defaults.
		/// </summary>
		private class Ref_Si_EntCde_Adr_Liv : TRefTable
		{
			public Ref_Si_EntCde_Adr_Liv()
				: base("si_entcde_adr_liv")
			{
				this.EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
				};
			}
		}

		/// <summary>
		/// Order line, one per critmod: codeligne is auto-numbered against the parent header
		/// number, and a new line starts as a new, internet, unflagged line. Each line owns its
		/// sized details and reads its critmod row.
		/// </summary>
		private class Ref_Si_LigCdeCli : TRefTable
		{
			public Ref_Si_LigCdeCli()
				: base("si_ligcdecli")
			{
				this.EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.AddAutoCalcul(new AutoCode("codeligne", "no_si_entcdecli", "", ""));
					e.Parent["etat"] = (int)MetierCdeClient.CdeClientState.Nouvelle;
					e.Parent["typecommande"] = (int)MetierCdeClient.TypeCdeClient.Internet;
					e.Parent["flags"] = (int)MetierCdeClient.FlagsCdeCli.Normale;

					new TClassTables(e.Parent, new Ref_Si_DetCdeCli());
					new TClassTable(e.Parent, new Ref_Critmod());
				};
			}
		}

		/// <summary>
		/// Sized detail of a line: quantities and prices start at zero because the getters unbox
		/// straight to int and decimal and would fail on an empty value in a new detail.
		/// </summary>
		private class Ref_Si_DetCdeCli : TRefTable
		{
			public Ref_Si_DetCdeCli()
				: base("si_detcdecli")
			{
				this.EvConstruction += delegate (object sender, RepMetier.TRefTable.EventArgsConstruction e)
				{
					new TClassTable(e.Parent, new Ref_Article());
					e.Parent["qte_cde"] = 0;
					e.Parent["qte_exp"] = 0;
					e.Parent["qte_annul"] = 0;
					e.Parent["pvuttc_normal"] = 0M;
					e.Parent["pvuttc"] = 0M;
				};
			}
		}

		/// <summary>
		/// Extends the shared article reference with its size label, so Taille can read
		/// libtaille.libelle.
		/// </summary>
		private class Ref_Article : MetierModele.Ref_Article
		{
			public Ref_Article()
				: base()
			{
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					new TClassTable(e.Parent, new Ref_Libtaille());
				};
			}
		}

		/// <summary>
		/// The table default is RW; once built, every column is forced to R and only the key, label
		/// and order columns are set back to RW.
		/// </summary>
		private class Ref_Libtaille : TRefTable
		{
			public Ref_Libtaille()
				: base("libtaille")
			{
				TypeRW = TypeRW.RW;
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.Comportement.ForceAll(TypeRW.R);
					e.Parent.Comportement.Force(TypeRW.RW, new string[] { "no_libtaille", "libelle", "ordre" });
				};
			}
		}

		/// <summary>
		/// Critmod is read-only except its keys, coderef and pm. It pulls in its model, collection
		/// and the four level tables, whose labels SiDetCdeCli exposes.
		/// </summary>
		private class Ref_Critmod : TRefTable
		{
			public Ref_Critmod()
				: base("critmod")
			{
				TypeRW = TypeRW.RW;
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.Comportement.ForceAll(TypeRW.R);
					e.Parent.Comportement.Force(TypeRW.RW, new string[] { "no_critmod", "no_modele", "no_collection", "no_niveau1", "no_niveau2", "no_niveau3", "no_niveau4", "coderef", "pm" });

					new TClassTable(e.Parent, new Ref_Modele());
					new TClassTable(e.Parent, new Ref_Collection());
					new TClassTable(e.Parent, new Ref_NiveauX(1));
					new TClassTable(e.Parent, new Ref_NiveauX(2));
					new TClassTable(e.Parent, new Ref_NiveauX(3));
					new TClassTable(e.Parent, new Ref_NiveauX(4));
				};
			}
		}

		/// <summary>
		/// Collection reference: only its key and label are writable.
		/// </summary>
		private class Ref_Collection : TRefTable
		{
			public Ref_Collection()
				: base("collection")
			{
				TypeRW = TypeRW.RW;
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.Comportement.ForceAll(TypeRW.R);
					e.Parent.Comportement.Force(TypeRW.RW, new string[] { "no_collection", "libelle" });
				};
			}
		}

		/// <summary>
		/// Shared by the four level tables: X picks both the table and its key, e.g. X = 3 gives
		/// table niveau3 with writable column no_niveau3.
		/// </summary>
		private class Ref_NiveauX : TRefTable
		{
			public Ref_NiveauX(int X)
				: base("niveau" + X.ToString())
			{
				TypeRW = TypeRW.RW;
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.Comportement.ForceAll(TypeRW.R);
					e.Parent.Comportement.Force(TypeRW.RW, new string[] { "no_niveau" + X.ToString(), "libelle" });
				};
			}
		}

		/// <summary>
		/// Model reference, read-only except the listed keys and attributes, with its four
		/// categories, its brand and its classification attached.
		/// </summary>
		private class Ref_Modele : TRefTable
		{
			public Ref_Modele()
				: base("modele")
			{
				TypeRW = TypeRW.RW;
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.Comportement.ForceAll(TypeRW.R);
					e.Parent.Comportement.Force(TypeRW.RW, new string[] { "no_modele", "no_categorie1", "no_categorie2", "no_categorie3", "no_categorie4", "coderef", "no_marque", "no_classification", "unite", "tailleenvente", "tailleenachat", "coderef", "code_modele" });

					new TClassTable(e.Parent, new Ref_CategorieX(1));
					new TClassTable(e.Parent, new Ref_CategorieX(2));
					new TClassTable(e.Parent, new Ref_CategorieX(3));
					new TClassTable(e.Parent, new Ref_CategorieX(4));
					new TClassTable(e.Parent, new Ref_Marque());
					new TClassTable(e.Parent, new Ref_Classification());
				};
			}
		}

		/// <summary>
		/// Category counterpart of Ref_NiveauX: X = 2 gives table categorie2 and writable column
		/// no_categorie2.
		/// </summary>
		private class Ref_CategorieX : TRefTable
		{
			public Ref_CategorieX(int X)
				: base("categorie" + X.ToString())
			{
				TypeRW = TypeRW.RW;
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.Comportement.ForceAll(TypeRW.R);
					e.Parent.Comportement.Force(TypeRW.RW, new string[] { "no_categorie" + X.ToString(), "libelle" });
				};
			}
		}

		private class Ref_Marque : TRefTable
		{
			public Ref_Marque()
				: base("marque")
			{
				TypeRW = TypeRW.RW;
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.Comportement.ForceAll(TypeRW.R);
					e.Parent.Comportement.Force(TypeRW.RW, new string[] { "no_marque", "nom" });
				};
			}
		}

		private class Ref_Classification : TRefTable
		{
			public Ref_Classification()
				: base("classification")
			{
				TypeRW = TypeRW.RW;
				EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
					e.Parent.Comportement.ForceAll(TypeRW.R);
					e.Parent.Comportement.Force(TypeRW.RW, new string[] { "no_classification", "libelle", "t_coderef" });
				};
			}
		}

		/// <summary>
		/// Many-side link table under the header, declared with no defaults.
		/// </summary>
		private class Ref_Si_LienVte : TRefTable
		{
			public Ref_Si_LienVte()
			: base("si_lienvte")
			{
				this.EvConstruction += delegate (object sender, EventArgsConstruction e)
				{
				};
			}
		}


		#endregion

		#region SousClasses
		/// <summary>
		/// Wrapper over one si_detcdecli row. It keeps its parent line wrapper so that price and
		/// quantity setters can reach the header's totalvalide flag.
		/// </summary>
		public class SiDetCdeCli : MetierData
		{
			internal TClassTable _SiDetCdeCli;
			/// <summary>
			/// _article comes from this detail, but _critmod and _modele come from the parent
			/// line's critmod row, so every size of a line shares the same model, category and
			/// level values.
			/// </summary>
			internal TClassTable _article, _critmod, _modele;
			private MetierCdeClient.SiLigCdeCli _SiLigCdeCli;

			#region Champs des entités

			public Nullable<long> NoSiDetCdeCli
			{
				get
				{
					return (Nullable<long>)_SiDetCdeCli["no_si_detcdecli"];
				}
			}

			public Nullable<long> NoSiLigCdeCli
			{
				get
				{
					return (Nullable<long>)_SiDetCdeCli["no_si_ligcdecli"];
				}
			}

			public Nullable<long> NoArticle
			{
				get
				{
					return (Nullable<long>)_SiDetCdeCli["no_article"];
				}
			}

			public Nullable<DateTime> DatePre
			{
				get
				{
					return (Nullable<DateTime>)_SiDetCdeCli["date_pre"];
				}
				set
				{
					_SiDetCdeCli["date_pre"] = value;
				}
			}

			/// <summary>
			/// List price per unit. The internal setter sets the header flag to true, so later
			/// TotalTtc reads reuse the stored total until CalculTotal(true) runs, as it does
			/// before each save.
			/// </summary>
			public decimal PVU
			{
				get
				{
					return (decimal)_SiDetCdeCli["pvuttc_normal"];
				}
				internal set
				{
					_SiDetCdeCli["pvuttc_normal"] = value;
					_SiLigCdeCli._MetierCdeClient.totalvalide = true;
				}
			}

			/// <summary>
			/// Unit price actually charged, possibly a promotion price; it drives totalttc,
			/// TotalReste and PVTTTC.
			/// </summary>
			public decimal PVTTC
			{
				get
				{
					return (decimal)_SiDetCdeCli["pvuttc"];
				}
				set
				{
					_SiDetCdeCli["pvuttc"] = value;
					_SiLigCdeCli._MetierCdeClient.totalvalide = true;
				}
			}

			public StatutVte StatutVte
			{
				get
				{
					return (StatutVte)_SiDetCdeCli["statutvte"];
				}
				set
				{
					_SiDetCdeCli["statutvte"] = (int)value;
				}
			}

			/// <summary>
			/// QteCde is the only setter here that sets the header flag to false, forcing the next
			/// TotalTtc, QteReste or TotalReste read to recompute.
			/// </summary>
			public int QteCde
			{
				get
				{
					return (int)_SiDetCdeCli["qte_cde"];
				}
				set
				{
					_SiDetCdeCli["qte_cde"] = value;
					_SiLigCdeCli._MetierCdeClient.totalvalide = false;
				}
			}

			public int QteExp
			{
				get
				{
					return (int)_SiDetCdeCli["qte_exp"];
				}
				internal set
				{
					_SiDetCdeCli["qte_exp"] = value;
				}
			}

			public int QteAnnul
			{
				get
				{
					return (int)_SiDetCdeCli["qte_annul"];
				}
				internal set
				{
					_SiDetCdeCli["qte_annul"] = value;
					_SiLigCdeCli._MetierCdeClient.totalvalide = true;
				}
			}


			/// <summary>
			/// Units neither cancelled nor shipped: 5 ordered, 1 cancelled and 2 shipped leave 2.
			/// </summary>
			public int QteRestante
			{
				get
				{
					return QteCde - QteAnnul - QteExp;
				}
			}

			/// <summary>
			/// Value still to deliver, remaining units times the charged unit price: 2 × 9.50 gives
			/// 19.00.
			/// </summary>
			public decimal PVTTTCRestante
			{
				get
				{
					return QteRestante * PVTTC;
				}
			}

			/// <summary>
			/// Quantité de l'article contenue dans la commande = QteCde pour les devis, QteRestante pour les autres
			/// </summary>
			public int Qte
			{
				// Raises the ordered quantity to at least the cancelled plus shipped units. For a
				// quote every unit is then booked as cancelled with nothing shipped, so a quote
				// adds nothing to QteReste or TotalReste while Qte still reports QteCde. Quote set
				// to 3: QteCde 3, QteExp 0, QteAnnul 3. Order with 1 cancelled and 2 shipped, set
				// to 2: QteCde becomes 3 and Qte reads 0.
				set // laissé à true car non modifié manuellement par la classe
				{
					QteCde = value;
					if (QteCde < QteAnnul + QteExp)
						QteCde = QteAnnul + QteExp; // Sans erreur, juste pour NE PAS avoir d'erreur pour les devis
					if (_SiLigCdeCli._MetierCdeClient.TypeCommande == TypeCdeClient.Devis)
					{
						QteExp = 0;
						QteAnnul = QteCde;
					}
					else
					{
						if (QteCde < QteAnnul + QteExp)
							QteCde = QteAnnul + QteExp; // Sans erreur, juste pour NE PAS avoir d'erreur pour les devis
					}

					// Writing QteCde above set the header flag to false; it ends here as true.
					_SiLigCdeCli._MetierCdeClient.totalvalide = true;
				}
				get
				{
					// Quotes report the ordered quantity because their cancelled count equals it;
					// other types report what is still to deliver.
					if (_SiLigCdeCli._MetierCdeClient.TypeCommande == MetierCdeClient.TypeCdeClient.Devis)
						return QteCde;
					return QteRestante;
				}

			}

			/// <summary>
			/// Line total for the ordered quantity. The setter spreads a total over QteCde as a
			/// unit price rounded to two places, e.g. 10.00 over 3 gives 3.33, and the getter then
			/// returns 9.99. With QteCde at 0 the value is dropped instead of dividing by zero.
			/// </summary>
			public decimal PVTTTC
			{
				set
				{
					if (QteCde == 0)
						return;
					PVTTC = Math.Round(value / QteCde, 2);
				}
				get
				{
					return QteCde * PVTTC;
				}
			}

			#region Amélioration des performances : renvoi directement le contenu du champ au lieu de trier sur le champ du champ a améliorer

			/// <summary>
			/// These getters read the already-loaded related rows directly. For new entries,
			/// AddSiDetCdeCli reads the critmod and article rows they rely on.
			/// </summary>
			public string Code_Modele
			{
				get
				{
					return (string)_modele["code_modele"];
				}
			}

			public string Categorie1
			{
				get
				{
					return (string)_modele.GetTable("categorie1")["libelle"];
				}
			}

			public string Categorie2
			{
				get
				{
					return (string)_modele.GetTable("categorie2")["libelle"];
				}
			}

			public string Categorie3
			{
				get
				{
					return (string)_modele.GetTable("categorie3")["libelle"];
				}
			}

			public string Categorie4
			{
				get
				{
					return (string)_modele.GetTable("categorie4")["libelle"];
				}
			}
			public string Marque
			{
				get
				{
					return (string)_modele.GetTable("marque")["nom"];
				}
			}
			public string CodeClassification
			{
				get
				{
					return (string)_modele.GetTable("classification")["t_coderef"];
				}
			}
			public string Classification
			{
				get
				{
					return (string)_modele.GetTable("classification")["libelle"];
				}
			}
			public string Taille
			{
				get
				{
					return (string)_article.GetTable("libtaille")["libelle"];
				}
			}

			public long NoLibTaille
			{
				get
				{
					return (long)_article["no_libtaille"];
				}
			}

			public long NoCritMod
			{
				get
				{
					return (long)_critmod["no_critmod"];
				}
			}

			public long NoModele
			{
				get
				{
					return (long)_critmod["no_modele"];
				}
			}

			public string Collection
			{
				get
				{
					return (string)_critmod.GetTable("collection")["libelle"];
				}
			}

			public string Niveau1
			{
				get
				{
					return (string)_critmod.GetTable("niveau1")["libelle"];
				}
			}

			public string Niveau2
			{
				get
				{
					return (string)_critmod.GetTable("niveau2")["libelle"];
				}
			}

			public string Niveau3
			{
				get
				{
					return (string)_critmod.GetTable("niveau3")["libelle"];
				}
			}

			public string Niveau4
			{
				get
				{
					return (string)_critmod.GetTable("niveau4")["libelle"];
				}
			}

			/// <summary>
			/// Passed to GuessPrice.FindPrice when AddSiDetCdeCli has to prepare an article row for
			/// a store that has none.
			/// </summary>
			public bool PM
			{
				get
				{
					return (bool)_critmod["pm"];
				}
			}

			public SystemeMetrique SystemeMetrique
			{
				get
				{
					return (SystemeMetrique)_modele["unite"];
				}
			}

			public int TailleEnVente
			{
				get
				{
					return (int)_modele["tailleenvente"];
				}
			}

			public int TailleEnAchat
			{
				get
				{
					return (int)_modele["tailleenachat"];
				}
			}

			public Nullable<int> ModCodeRef
			{
				get
				{
					return (Nullable<int>)_modele["coderef"];
				}
			}

			public Nullable<int> CritCodeRef
			{
				get
				{
					return (Nullable<int>)_critmod["coderef"];
				}
			}

			#endregion

			#endregion

			internal void Delete()
			{
				_SiDetCdeCli.Delete();
			}

			/// <summary>
			/// Permet d'annuler tous ou partie d'une article de commande
			/// </summary>
			/// <param name="qteAnnuler">Quantité à annuler, null = annulation complete</param>
			public void Annulation(Nullable<int> qteAnnuler = null)
			{
				// A detail never saved has no key: it is removed, and so is its line once no
				// detail is left under it. A saved detail keeps its row and records the
				// cancellation in QteAnnul.
				if (!NoSiDetCdeCli.HasValue)
				{
					_SiDetCdeCli.Delete();
					if (((TClassTable)_SiLigCdeCli._SiLigCdeCli.GetTables("si_detcdecli")).Count == 0)
						_SiLigCdeCli._SiLigCdeCli.Delete();
				}
				else
				{
					// The requested amount replaces the cancelled count instead of adding to it,
					// and is capped at what is not shipped: 5 ordered, 2 shipped and a request of
					// 4 give QteAnnul 3. Without a quantity, all unshipped units are cancelled.
					if (qteAnnuler != null)
						QteAnnul = Math.Min(qteAnnuler.Value, QteCde - QteExp);
					else
						QteAnnul = QteCde - QteExp;
				}
			}

			internal void logAnnulation(ContexteMetier ContexteMetier)
			{
				// Compares with the value loaded from the database. A new detail, whose old value
				// is null, or an unchanged or lowered count writes nothing; a raised count writes
				// an NF525 audit entry naming the order and article with both quantities. It runs
				// after save inside the transaction, so NoSiEntCdeCli has a value.
				Nullable<int> ancienneQteAnnul = (Nullable<int>)_SiDetCdeCli.GetOldValue("qte_annul");
				if (ancienneQteAnnul != null && ancienneQteAnnul < QteAnnul)
					ContexteMetier.Logs.NF525.Audit325_AnnulationArticleCde(
							$"Annulation de commande ({RepGestionBase.Signature.FormatNF525DocumentTicket(_SiLigCdeCli._MetierCdeClient.NoSiEntCdeCli.Value)}) " +
							$"du modéle [{FormatString.SansChaineVide(Code_Modele.ToUpper(), Niveau1, Niveau2, Niveau3, Niveau4, Taille.ToUpper())}] passage de la quantité annulée de {ancienneQteAnnul} vers  {QteAnnul}");
			}

			internal SiDetCdeCli(
				RepMetier.TClassTable SiDetCdeCli,
				MetierCdeClient.SiLigCdeCli SiLigCdeCli)
				: base(SiDetCdeCli)
			{
				_SiDetCdeCli = SiDetCdeCli;
				_SiLigCdeCli = SiLigCdeCli;
				// The line must already have its critmod child; _modele is then taken from that
				// critmod row.
				_article = SiDetCdeCli.GetTable("article");
				_critmod = _SiLigCdeCli._SiLigCdeCli.GetTable("critmod");
				_modele = _critmod.GetTable("modele");
			}

			public string No_DetRes = "";
		}

		/// <summary>
		/// Wrapper over one si_ligcdecli row, tied to the header whose totals its details update.
		/// Wrappers are made on demand, and several may wrap the same row.
		/// </summary>
		public class SiLigCdeCli : MetierData
		{
			internal TClassTable _SiLigCdeCli;
			internal MetierCdeClient _MetierCdeClient;

			#region Champs des entités
			public Nullable<long> NoSiLigCdeCli
			{
				get
				{
					return (Nullable<long>)_SiLigCdeCli["no_si_ligcdecli"];
				}
			}

			public Nullable<long> NoCritmod
			{
				get
				{
					return (Nullable<long>)_SiLigCdeCli["no_critmod"];
				}
			}

			public Nullable<long> CodeLigne
			{
				get
				{
					return (Nullable<long>)_SiLigCdeCli["codeligne"];
				}
			}

			public Nullable<DateTime> DatePre
			{
				get
				{
					return (Nullable<DateTime>)_SiLigCdeCli["date_pre"];
				}
				set
				{
					_SiLigCdeCli["date_pre"] = value;
				}
			}



			#endregion

			internal void Delete()
			{
				_SiLigCdeCli.Delete();
			}

			/// <summary>
			/// Wraps each detail of the line. Unless Full is set, saved details whose cancelled
			/// count reaches the ordered count are left out, while unsaved details are always kept;
			/// shipped quantities play no part here.
			/// </summary>
			public List<MetierCdeClient.SiDetCdeCli> GetSiDetCdeClis(bool Full = false)
			{
				List<MetierCdeClient.SiDetCdeCli> re = new List<MetierCdeClient.SiDetCdeCli>();
				foreach (TClassTable dt in (TClassTable)_SiLigCdeCli.GetTables("si_detcdecli"))
				{
					MetierCdeClient.SiDetCdeCli sidetcdecli = new MetierCdeClient.SiDetCdeCli(dt, this);
					if (!Full && sidetcdecli.QteAnnul >= sidetcdecli.QteCde && sidetcdecli.NoSiDetCdeCli != null) continue;
					re.Add(sidetcdecli);
				}
				return re;
			}

			/// <summary>
			/// Ajoute un article à la ligne de Commande en omportant les données relative à l'article
			/// </summary>
			/// <param name="no_article"></param>
			/// <returns></returns>
			public MetierCdeClient.SiDetCdeCli AddSiLigCdeClis(long no_article)
			{
				// Find-or-add by article: an existing detail for no_article is returned as is.
				// Otherwise a new row is added with only no_article set, leaving quantities and
				// prices at their zero defaults and doing no price lookup.
				TClassTables dts = _SiLigCdeCli.GetTables("si_detcdecli");
				foreach (TClassTable dt in (TClassTable)dts)
				{
					if ((long)dt["no_article"] == no_article)
						return new MetierCdeClient.SiDetCdeCli(dt, this);
				}
				TClassTable ndt = dts.AddNewClassTable();
				ndt["no_article"] = no_article;
				return new MetierCdeClient.SiDetCdeCli(ndt, this);
			}

			internal SiLigCdeCli(TClassTable SiLigCdeCli, MetierCdeClient MetierCdeClient) : base(SiLigCdeCli)
			{
				_SiLigCdeCli = SiLigCdeCli;
				_MetierCdeClient = MetierCdeClient;
			}

		}

		#endregion

		#region Propriété TClassTable

		private TClassTable _Si_EntCdeCli;

		#endregion

		#region Constructeur

		/// <summary>
		/// Wires the save hooks shared by every constructor; the loaders use this form directly and
		/// then fill the object from the database.
		/// </summary>
		internal MetierCdeClient()
		{
			EvAvantSauvegarde += delegate (object sender, CMetier.ContexteMetierEventArgs e)
			{
				// date_cde_year is filled from DateCde when empty, so DateCde must be set before a
				// new order is saved. The forced CalculTotal then writes a fresh totalttc whatever
				// the flag says.
				if ((object)_Si_EntCdeCli["date_cde_year"] == null)
					_Si_EntCdeCli["date_cde_year"] = DateCde.Value.Year;

				// recalcul des totaux de commande
				CalculTotal(true);
			};

			// OK, tout est bien sauvegardé
			EvApresSauvegardeAvantCommit += delegate (object sender, ContexteMetierNoReturnsEnTransactionEventArgs e)
			{
				// On enregistre les annulations de commandes
				foreach (SiDetCdeCli sidetcdecli in GetSiDetCdeClis(true)) sidetcdecli.logAnnulation(e.ContexteMetier);
			};
		}

		/// <summary>
		/// Constructeur pour création
		/// </summary>
		/// <param name="No_Magasin">Numéro du magasin</param>
		/// <param name="TypeCdeClient">Type de Commande</param>
		/// <param name="DateCde">Date de la commande</param>
		public MetierCdeClient(Nullable<long> No_Magasin, TypeCdeClient TypeCdeClient, DateTime DateCde)
			: this()
		{
			// The store is assigned before any article is added; changing it later on an unsaved
			// order would clear every line.
			NoMagasin = No_Magasin;
			TypeCommande = TypeCdeClient;
			this.DateCde = DateCde;
		}
		#endregion

		#region Génération des classes referentielles

		/// <summary>
		/// Creates the header table with the Ref_Si_EntCdeCli tree under the given parent and keeps
		/// it in _Si_EntCdeCli, which every property below dereferences, so they can only be used
		/// after this has run.
		/// </summary>
		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Si_EntCdeCli = new TClassTable(Parent, new Ref_Si_EntCdeCli(), ContexteCMetier);
			return new RepMetier.TClassTable[] { _Si_EntCdeCli };
		}

		#endregion

		#region Champs des entités

		public Nullable<long> NoSiEntCdeCli
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["no_si_entcdecli"];
			}
		}

		public Nullable<long> NoSiSite
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["no_si_site"];
			}
			set
			{
				_Si_EntCdeCli["no_si_site"] = value;
			}
		}

		public Nullable<long> NoAdresses
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["no_adresses"];
			}
			set
			{
				_Si_EntCdeCli["no_adresses"] = value;
			}
		}

		/// <summary>
		/// Adresse de livraison
		/// </summary>
		public Nullable<long> NoAdressesLiv
		{
			// Lives in the si_entcde_adr_liv child row, not in the header.
			get
			{
				return (Nullable<long>)_Si_EntCdeCli.GetTable("si_entcde_adr_liv")["no_adresses"];
			}
			set
			{
				_Si_EntCdeCli.GetTable("si_entcde_adr_liv")["no_adresses"] = value;
			}
		}


		public Nullable<long> NoMembre
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["no_membre"];
			}
			set
			{
				_Si_EntCdeCli["no_membre"] = value;
			}
		}

		public Nullable<long> NoProfil
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["no_profil"];
			}
			set
			{
				_Si_EntCdeCli["no_profil"] = value;
			}
		}

		public Nullable<long> NoSiAntCdeAdrLiv
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["no_si_entcde_adr_liv"];
			}
			set
			{
				_Si_EntCdeCli["no_si_entcde_adr_liv"] = value;
			}
		}

		public Nullable<long> NoSiTransporteur
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["no_si_transporteur"];
			}
			set
			{
				_Si_EntCdeCli["no_si_transporteur"] = value;
			}
		}

		public Nullable<long> NoMagasin
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["no_magasin"];
			}
			set
			{
				// Only an unsaved order can change store, and only to a different value. The
				// change empties every line, because AddSiDetCdeCli read the articles and prices
				// by no_magasin for the old store. On a saved order the assignment is ignored.
				if (this.NoSiEntCdeCli == null && (Nullable<long>)_Si_EntCdeCli["no_magasin"] != value)
				{
					_Si_EntCdeCli["no_magasin"] = value;
					// Suppression des prévisions avant passage en nouveau magasin 
					_Si_EntCdeCli.GetTables("si_ligcdecli").RemoveAll();
				}
			}
		}

		public Nullable<long> NoExternal
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["no_external"];
			}
		}

		public string Code
		{
			get
			{
				// Same result as CodeCdeFormated.
				return FormatNoCde(NoSiEntCdeCli, NoExternal, CodeEnt, DateCde, TypeCommande);
			}
		}

		public Nullable<long> CodeEnt
		{
			get
			{
				return (Nullable<long>)_Si_EntCdeCli["code_ent"];
			}
		}

		public Nullable<DateTime> DateCde
		{
			get
			{
				return (Nullable<DateTime>)_Si_EntCdeCli["date_cde"];
			}
			set
			{
				// The date is written only while the header table's IsPrimaryKey is false;
				// otherwise the assignment is ignored.
				if (!_Si_EntCdeCli.IsPrimaryKey)
					_Si_EntCdeCli["date_cde"] = value;
			}
		}

		public Nullable<DateTime> DateValiditeAnnulation
		{
			get
			{
				return (Nullable<DateTime>)_Si_EntCdeCli["date_annulation"];
			}
			set
			{
				_Si_EntCdeCli["date_annulation"] = value;
			}
		}

		public Nullable<decimal> RemiseClient
		{
			get
			{
				return (Nullable<decimal>)_Si_EntCdeCli["remise_client"];
			}
			set
			{
				_Si_EntCdeCli["remise_client"] = value;
			}
		}

		public Nullable<decimal> FraisDePort
		{
			get
			{
				return (Nullable<decimal>)_Si_EntCdeCli["frais_de_port"];
			}
			set
			{
				_Si_EntCdeCli["frais_de_port"] = value;
			}
		}

		/// <summary>
		/// Shared cache flag for totalttc, _QteReste and _TotalReste: false makes the next read
		/// recompute, while true lets reads reuse the stored values. Detail setters write it
		/// through their line wrapper.
		/// </summary>
		internal bool totalvalide = false;

		public Nullable<decimal> TotalTtc
		{
			get
			{
				// Recomputes first only when the flag is false; the value is then read back from
				// the header's totalttc column.
				CalculTotal();
				return (Nullable<decimal>)_Si_EntCdeCli["totalttc"];
			}
		}

		/// <summary>
		/// Calcul du total de la commande et mise à jour de la quantité restante non expédiée
		/// </summary>
		/// <param name="Force"></param>
		public void CalculTotal(bool Force = false)
		{
			// All details are summed, cancelled ones included, so totalttc is the ordered value
			// while QteReste and TotalReste cover only what is left. Example: 3 ordered at 10.00,
			// 1 cancelled and 1 shipped give totalttc 30.00, QteReste 1 and TotalReste 10.00. Only
			// totalttc is stored in the row; the other two stay in memory.
			if (!totalvalide || Force)
			{
				decimal PuTtc = 0;
				_QteReste = _TotalReste = 0;
				foreach (SiDetCdeCli sidetcdecli in GetSiDetCdeClis(true))
				{
					PuTtc += (decimal)sidetcdecli.QteCde * sidetcdecli.PVTTC;
					_QteReste += (decimal)sidetcdecli.QteRestante;
					_TotalReste += sidetcdecli.QteRestante * sidetcdecli.PVTTC;
				}

				_Si_EntCdeCli["totalttc"] = PuTtc;
				totalvalide = true;
			}
		}

		private decimal _QteReste;
		public decimal QteReste
		{
			get
			{
				CalculTotal();
				return _QteReste;
			}
		}

		private decimal _TotalReste;
		public decimal TotalReste
		{
			get
			{
				CalculTotal();
				return _TotalReste;
			}
		}

		public string Texte
		{
			get
			{
				return (string)_Si_EntCdeCli["texte"];
			}
			set
			{
				_Si_EntCdeCli["texte"] = value;
			}
		}

		public string Tag
		{
			get
			{
				return (string)_Si_EntCdeCli["tag"];
			}
			set
			{
				_Si_EntCdeCli["tag"] = value;
			}
		}

		public string Ip
		{
			get
			{
				return (string)_Si_EntCdeCli["Ip"];
			}
			set
			{
				_Si_EntCdeCli["Ip"] = value;
			}
		}

		public Nullable<int> DateCdeYear
		{
			get
			{
				return (Nullable<int>)_Si_EntCdeCli["date_cde_year"];
			}
		}

		public MetierCdeClient.CdeClientState Etat
		{
			get
			{
				return (MetierCdeClient.CdeClientState)_Si_EntCdeCli["etat"];
			}
			internal set
			{
				_Si_EntCdeCli["etat"] = (int)value;
			}
		}

		public TypeCdeClient TypeCommande
		{
			get
			{
				return (TypeCdeClient)_Si_EntCdeCli["typecommande"];
			}
			set
			{
				_Si_EntCdeCli["typecommande"] = (int)value;
			}
		}

		public FlagsCdeCli FlagCdeCli
		{
			get
			{
				return (FlagsCdeCli)_Si_EntCdeCli["flags"];
			}
			internal set
			{
				_Si_EntCdeCli["flags"] = (int)value;
			}
		}

		#endregion

		#region Methodes liées aux tables
		#region Recherches

		public static MetierCdeClient LoadFromCdeClient(ContexteMetier Contexte, long No_Si_EntCdeCli)
		{
			// The object is returned whatever the query finds; WebConnectFetchMetierCdeCliParCode
			// tests IsCreation() to treat a missing order as not found.
			MetierCdeClient mprevision = new MetierCdeClient();
			mprevision.Load(Contexte, new ChampWhere[] {
				new ChampWhere("si_entcdecli", $"si_entcdecli.no_si_entcdecli = {No_Si_EntCdeCli}", "", "")});
			return mprevision;
		}

		public static List<MetierCdeClient> LoadFromCdeClients(ContexteMetier Contexte, List<string> No_Si_EntCdeClis)
		{
			List<MetierCdeClient> lmprevision = new List<MetierCdeClient>();
			foreach (string NoCdeCli in No_Si_EntCdeClis)
			{
				// One Load per number; a non-numeric entry throws from Convert.ToInt64.
				lmprevision.Add(LoadFromCdeClient(Contexte, Convert.ToInt64(NoCdeCli)));
			}
			return lmprevision;
		}

		/// <summary>
		/// Récupération d'une commande à partir de son code
		/// </summary>
		/// <param name="ctx"></param>
		/// <param name="code"></param>
		/// <returns></returns>
		public static MetierCdeClient LoadFromCdeClientCode(ContexteMetier ctx, string code)
		{
			// Parses the layout written by FormatNoCde: character 1 is the order type, characters
			// 2-3 the year, characters 4-7 the low 14 bits of code_ent and the rest its high part.
			// Type 1, low 0012 and high 000005 rebuild code_ent as 5 × 16384 + 12 = 81932. Any
			// parse failure, including a code shorter than eight characters, becomes one generic
			// exception.
			int anneeCrea;
			long code_ent;
			TypeCdeClient typeCde;
			try
			{
				typeCde = (TypeCdeClient)Convert.ToInt32(code.Substring(0, 1));
				anneeCrea = Convert.ToInt32(code.Substring(1, 2));
				code_ent = (Convert.ToInt64(code.Substring(7)) << 14) + Convert.ToInt64(code.Substring(3, 4));
			}
			catch (Exception)
			{
				throw new Exception("Le code de la commande ou de la réservation n'est pas correct !");
			}

			MetierCdeClient mcmd = new MetierCdeClient();
			// Matches the type, code_ent and the last two digits of the stored year read as text.
			mcmd.Load(ctx, new ChampWhere("si_entcdecli",
				$"si_entcdecli.typecommande = {(int)typeCde} AND si_entcdecli.code_ent = {code_ent} AND SUBSTR(si_entcdecli.date_cde_year::varchar, 3, 2) = '{anneeCrea}'", ""));
			return mcmd;
		}
		#endregion

		#region CheckData
		/// <summary>
		/// Returns every failing check instead of stopping at the first; an empty list means the
		/// order passes. Code 5 looks only at the A_Afficher view of the lines, and the loop stops
		/// at the first entry.
		/// </summary>
		[ErreurAttribut(@"1 : Aucun client de lié
                          2 : Le magasin n'est pas définie
                          3 : La date de validité n'est pas définie
                          5 : Aucun article n'est commandé")]
		public override List<int> ListCheckData(ContexteMetier ContexteMetier)
		{
			List<int> ListErreur = new List<int>();
			if (NoMembre == null) ListErreur.Add(1);
			if (NoMagasin == null) ListErreur.Add(2);
			if (DateCde == null) ListErreur.Add(3);

			bool data = false;
			foreach (TClassTable tclasstable in (TClassTable)_Si_EntCdeCli.GetTables("si_ligcdecli").A_Afficher)
			{
				data = true;
				break;
			}
			if (!data) ListErreur.Add(5);

			return ListErreur;
		}

		#endregion

		#region Méthodes utilisées

		/// <summary>
		/// Mise à jour de la définition de l'adresse de livraison à partir du profil du client : si vide : renseigne adresse de facturation, si renseigné ou si facturation renseignée : renseigne livraison
		/// </summary>
		/// <param name="ContexteMetier"></param>
		public void AutoAdresseClient(ContexteMetier ContexteMetier)
		{
			// The billing address always comes from the member's family record and overwrites the
			// previous one. The delivery address copies it only when empty, so a chosen delivery
			// address survives a member change. Without a member both addresses are cleared.
			if (NoMembre != null)
			{
				NoAdresses = (Nullable<long>)ContexteMetier.SQLReader(string.Format(
					"SELECT no_adresses FROM familleclient AS fc " +
					"LEFT JOIN membre AS m ON(fc.no_familleclient = m.no_familleclient) " +
					"WHERE m.no_membre = '{0}'", NoMembre));
				if (NoAdressesLiv == null)
					NoAdressesLiv = NoAdresses;
			}
			else
			{
				NoAdresses = NoAdressesLiv = null;
			}
		}

		/// <summary>
		/// Renseignement du no_membre
		/// </summary>
		/// <param name="ContexteMetier"></param>
		/// <param name="NoMembre"></param>
		public void SetNoMembre(ContexteMetier ContexteMetier, Nullable<long> NoMembre)
		{
			// The member is set first, then the addresses derived from it.
			this.NoMembre = NoMembre;
			AutoAdresseClient(ContexteMetier);
		}

		/// <summary>
		/// Passage en prépayement de la commande avec un code de règlement
		/// </summary>
		/// <param name="ctx"></param>
		/// <param name="codeReglement"></param>
		/// <param name="montantReglement"></param>
		/// <param name="transacId">Permet d'indiquer une transaction id au reglement associé</param>
		/// <param name="isArrhes"></param>
		public void Prepayer(ContexteMetier ctx, string codeReglement, decimal montantReglement, string transacId = null, bool isArrhes = false)
		{
		}

		/// <summary>
		///  Retourne le numéro de commande formaté
		/// </summary>
		/// <param name="No">Numero interne de la commande (si_entcdecli.no_si_entcdecli)</param>
		/// <param name="No_External">Numéro de la commande s'il existe déjà</param>
		/// <param name="TypeCdeClient">Permet de definir le rajout de preffixe éventuel</param>
		/// <param name="DateCde">Date de la commande : nécessaire au calcul du numéro formaté</param>
		/// <returns></returns>
		public static string FormatNoCde(Nullable<long> No, Nullable<long> No_External, Nullable<long> Code_Ent, Nullable<DateTime> DateCde, TypeCdeClient TypeCdeClient)
		{
			// Empty values become the string overload's defaults: null numbers, code_ent 0 and the
			// current date.
			return FormatNoCde(
				No.HasValue ? No.ToString() : null,
				No_External.HasValue ? No_External.ToString() : null,
				Code_Ent.HasValue ? Code_Ent.Value : 0, DateCde.HasValue ? DateCde.Value : DateTime.Now, TypeCdeClient);
		}

		/// <summary>
		///  Retourne le numéro de commande formaté
		/// </summary>
		/// <param name="No">Numero interne de la commande (si_entcdecli.no_si_entcdecli)</param>
		/// <param name="No_External">Numéro de la commande s'il existe déjà</param>
		/// <param name="TypeCdeClient">Permet de definir le rajout de preffixe éventuel</param>
		/// <param name="DateCde">Date de la commande : nécessaire au calcul du numéro formaté</param>
		/// <returns></returns>
		public static string FormatNoCde(string No, string No_External, long Code_Ent, DateTime DateCde, TypeCdeClient TypeCdeClient)
		{
			// An external number other than empty or "0" takes precedence over everything else.
			if (No_External != null && No_External != "" && No_External != "0")
				return No_External;
			// With code_ent, the result is the type value, the last two year digits, the low 14
			// bits on four digits and the high part on six. A reservation with code_ent 81932
			// gives 1, the year digits, 0012 and 000005, which LoadFromCdeClientCode parses back.
			if (No == "")
				return "";
			// Without code_ent the internal number is split into its low 14 bits, then the rest
			// padded to six digits: 81932 gives 12-000005. A null No from the other overload
			// converts to 0 here and gives 0-000000.
			if (Code_Ent == 0)
			{
				long no = Convert.ToInt64(No);
				return string.Format("{0}-{1:000000}", no & 0x3fff, (no >> 14)); // 14 = 16384
			}
			// prefix : 1 pour les réservations, 0 pour les commandes clients
			// année sur 2 digit
			// magasin sur 4 digit
			// numéro sur 6 digit
			return ((int)TypeCdeClient).ToString() + DateCde.Year.ToString().Substring(2, 2) +
				string.Format("{0:0000}{1:000000}", (Code_Ent & 0x3fff), (Code_Ent >> 14));
		}

		public string CodeCdeFormated
		{
			get
			{
				// Same result as Code.
				return FormatNoCde(NoSiEntCdeCli, NoExternal, CodeEnt, DateCde, TypeCommande);
			}
		}

		public void AnnulationReliquat(ContexteMetier ctx)
		{
			// Refuses orders already finished or wholly or partly cancelled; any other state is
			// allowed, even with units already shipped.
			if (Etat == CdeClientState.Finie || Etat == CdeClientState.Annulee || Etat == CdeClientState.PartiellementAnnulee)
				throw new Exception(LoadPack.Translate("Impossible d'annuler cette commande : elle a déjà commencée à être traitée !"));
			foreach (SiDetCdeCli dtcli in GetSiDetCdeClis(false))
			{
				// Cancels only the unshipped units of details still open; shipped quantities stay
				// as they are.
				dtcli.QteAnnul = dtcli.QteCde - dtcli.QteExp;
			}
			// Not forced here, but the pre-save hook of Sauvegarde forces the recomputation
			// anyway.
			CalculTotal();
			Etat = CdeClientState.Annulee;
			Sauvegarde(ctx, false);
		}

		public static void AnnulationCommandesCaduque(ContexteMetier ctx)
		{
			// Processes expired reservations (typecommande 1 is Reservation) in batches of 50
			// until the query returns nothing. Each processed order is saved as Annulee, whose
			// value 50 fails etat < 40, so it is not selected again; the same test also keeps
			// finished or cancelled orders away from AnnulationReliquat's refusal. An exception on
			// any order stops the whole run.
			List<string> nos = null;
			do
			{
				List<string> lot = ctx.SqlList<string>(
					"SELECT no_si_entcdecli FROM si_entcdecli WHERE typecommande = 1 AND etat < 40 AND quarantaine = 0 AND date_annulation IS NOT NULL AND date_annulation < NOW() LIMIT 50");
				nos = lot.Count > 0 ? lot : null;
				if (lot.Count > 0)
				{
					foreach (var cde in LoadFromCdeClients(ctx, lot))
						cde.AnnulationReliquat(ctx);
				}
			} while (nos != null);
		}


		#region Table Si_DetCdeCli

		/// <summary>
		/// Ajoute dans la commande un article à partur du code barre scanné
		/// </summary>
		/// <param name="ctx"></param>
		/// <param name="ean"></param>
		/// <param name="typeCode"></param>
		/// <returns></returns>
		/// <exception cref="LException"></exception>
		public SiDetCdeCli AddSiDetCdeCli(ContexteMetier ctx, string ean, TTypeDeCode typeCode = TTypeDeCode.TDC_EAN)
		{
			// The scanned text is trimmed and stripped of leading zeros before lookup, so
			// "0003012" is searched as "3012". no_critmod stays 0 when no code matches, which
			// raises the unknown-reference error.
			long no_critmod = 0, no_libtaille = 0;

			ctx.SQLReader($"SELECT cc.no_critmod, cc.no_libtaille FROM critcode cc LEFT JOIN code c ON (c.no_code = cc.no_code) WHERE c.code = '{ean.Trim().TrimStart('0').SqlEscape()}' AND c.type = {(int)typeCode}",
				r =>
				{
					no_critmod = r.DataReader.GetInt64(0);
					no_libtaille = r.DataReader.GetInt64(1);
				});

			if (no_critmod == 0)
				throw new LException("La référence article '{0}' est inconnue", ean);

			// Delegates to the critmod overload, which adds one unit.
			return AddSiDetCdeCli(ctx, no_critmod, no_libtaille);
		}

		/// <summary>
		/// Ajout d'un CritMod à la commande : attention : utilisation du prix enregistré pour l'article
		/// trame pour AddSiDetCdeCli : c'est l'appelation courante des articles vendus
		/// </summary>
		/// <param name="ContexteMetier"></param>
		/// <param name="No_Critmod"></param>
		/// <param name="No_Libtaille">Utilisé uniquement quand la table critmod référence un modèle ayant pm à false (validé unitairement)</param>
		/// <param name="DatePre"></param>
		/// <returns></returns>
		public SiDetCdeCli AddSiDetCdeCli(ContexteMetier ContexteMetier, long No_Critmod, long No_Libtaille, Nullable<DateTime> DatePre = null)
		{
			// Without a store no article row can be read, so nothing is added and null is
			// returned; callers must check for it.
			if (NoMagasin == null)
				return null;

			TClassTables dts = _Si_EntCdeCli.GetTables("si_ligcdecli");
			TClassTable dt = null;
			// One line per critmod: an existing line is reused with its own date_pre, so the
			// DatePre argument is used only for a new line.
			foreach (TClassTable dtpre in (TClassTable)dts)
			{
				if ((long)dtpre["no_critmod"] == No_Critmod)
				{
					dt = dtpre;
					break;
				}
			}
			TClassTable dtarticle = null;
			if (dt == null)
			{
				dt = dts.AddNewClassTable();
				// The new line reads its critmod row, and through it the model, levels and
				// categories, because detail wrappers take their descriptive fields from it.
				dt.GetTable("critmod").Read(ContexteMetier, new ChampWhere(
						"critmod",
						string.Format("critmod.no_critmod = {0}", No_Critmod),
						"", ""
					));

				dt["no_critmod"] = No_Critmod;
				dt["date_pre"] = DatePre;
			}
			else // Auto renseignement de dtarticle :)
			{
				// On an existing line, the detail with the same size is reused, so a repeated scan
				// raises its quantity instead of adding a row.
				foreach (TClassTable dttmp in (TClassTable)dt.GetTables("si_detcdecli"))
				{
					if ((long)dttmp.GetTable("article")["no_libtaille"] == No_Libtaille)
					{
						dtarticle = dttmp;
						break;
					}
				}
			}
			if (dtarticle == null)
			{
				// A new detail reads the store's article for this critmod and size.
				dtarticle = dt.GetTables("si_detcdecli").AddNewClassTable();
				TClassTable dtarticle_article = dtarticle.GetTable("article");
				dtarticle_article.Read(ContexteMetier,
					new ChampWhere("article",
						string.Format("article.no_critmod = {0} and article.no_magasin = {1} and article.no_libtaille = {2}", No_Critmod, NoMagasin, No_Libtaille)));

				MetierCdeClient.SiDetCdeCli sdcc = new MetierCdeClient.SiDetCdeCli(dtarticle, new MetierCdeClient.SiLigCdeCli(dt, this));

				// No article row exists for this store and size: one is prepared for writing with
				// its size label, critmod and store, and priced by GuessPrice in the store's
				// currency. Both the list price and the charged price take its PVA.
				if (dtarticle_article["no_article"] == null)
				{
					dtarticle_article.GetTable("libtaille").Read(ContexteMetier, new ChampWhere("libtaille", string.Format("libtaille.no_libtaille = {0}", No_Libtaille)));
					dtarticle_article["no_critmod"] = No_Critmod;
					dtarticle_article["no_magasin"] = NoMagasin;
					dtarticle_article.TypeRW = TypeRW.W;
					// de toutes façons, normalement plus tard, cet article a vocation à disparaitre
					// il n'est pas utile de conserver des prix dans les articles
					InstArticle.GuessPrice gpr = new InstArticle.GuessPrice();
					gpr.FindPrice(ContexteMetier, sdcc.PM, No_Critmod.ToString(), NoMagasin.ToString(), No_Libtaille.ToString(), ContexteMetier.UserParams.SystemCache.Magasins.GetByNo(NoMagasin.Value, true).NoMonnaie.ToString(), ContexteMetier.UserParams.LocalComportement.MonnaieDefaut, ContexteMetier.UserParams.LocalComportement.TailleDecimal);
					dtarticle_article["pa_hc"] = gpr.PCF;
					dtarticle_article["pa"] = gpr.PA;
					dtarticle_article["pva"] = gpr.PVA;
					sdcc.PVU = gpr.PVA;
					sdcc.PVTTC = gpr.PVA;
				}
				else
				{
					// Existing article: promotions are looked up for the line's date_pre, or for
					// today when the line has none.
					Nullable<DateTime> TmpDate = (Nullable<DateTime>)dt["date_pre"];
					if (TmpDate == null)
						TmpDate = DateTime.Now;

					// The two returnsolde calls differ only in which of the first two boolean
					// flags is set; the first result is used as the model promotion, the second as
					// the plain promotion.
					string SQLSoldePro = string.Format("(SELECT returnsolde({1}, '{0}' :: date, true, false, false, true, ''))", StringSQL.FormatSQLDate(TmpDate.Value), dtarticle_article["no_article"]);
					string SQLSoldeNor = string.Format("(SELECT returnsolde({1}, '{0}' :: date, false, true, false, true, ''))", StringSQL.FormatSQLDate(TmpDate.Value), dtarticle_article["no_article"]);

					decimal? PVArtPromo = (decimal?)ContexteMetier.SQLReader(SQLSoldePro);
					decimal? PVArtBase = (decimal?)ContexteMetier.SQLReader(SQLSoldeNor);

					// Prices start from the article's pva at Base status. A non-null, non-zero
					// model promotion wins; otherwise a non-zero plain promotion applies;
					// otherwise pva stays. PVU keeps pva in every case, holding the price before
					// promotion.
					sdcc.PVU = (decimal)dtarticle_article["pva"];
					sdcc.PVTTC = (decimal)dtarticle_article["pva"];
					sdcc.StatutVte = StatutVte.Base;

					if (PVArtPromo != null && PVArtPromo != 0)
					{
						sdcc.PVTTC = (decimal)PVArtPromo;
						sdcc.StatutVte = StatutVte.PromoModele;
					}
					else if (PVArtBase != null && PVArtBase != 0)
					{
						sdcc.PVTTC = (decimal)PVArtBase;
						sdcc.StatutVte = StatutVte.Promo;
					}
				}
			}

			// Every call adds exactly one unit to a new or reused detail: adding the same article
			// twice leaves one detail with QteCde 2. Callers that want another quantity overwrite
			// QteCde afterwards, as WebConnectCreerReservation does.
			SiDetCdeCli retour = new MetierCdeClient.SiDetCdeCli(dtarticle, new MetierCdeClient.SiLigCdeCli(dt, this));
			retour.QteCde++;
			return retour;
		}
		#endregion
		#endregion

		#region Synthèse LigPriCli
		/// <summary>
		/// Wraps every line, with no filtering.
		/// </summary>
		public List<SiLigCdeCli> GetSiLigCdeClis()
		{
			List<SiLigCdeCli> re = new List<SiLigCdeCli>();
			foreach (TClassTable dt in (TClassTable)_Si_EntCdeCli.GetTables("si_ligcdecli"))
			{
				re.Add(new SiLigCdeCli(dt, this));
			}
			return re;
		}

		/// <summary>
		/// Find-or-add by critmod. Unlike AddSiDetCdeCli, a new line gets only no_critmod and does
		/// not read its critmod row.
		/// </summary>
		public MetierCdeClient.SiLigCdeCli AddSiLigCdeClis(long no_critmod)
		{
			TClassTables dts = _Si_EntCdeCli.GetTables("si_ligcdecli");
			foreach (TClassTable dt in (TClassTable)dts)
			{
				if ((long)dt["no_critmod"] == no_critmod)
					return new MetierCdeClient.SiLigCdeCli(dt, this);
			}
			TClassTable ndt = dts.AddNewClassTable();
			ndt["no_critmod"] = no_critmod;
			return new MetierCdeClient.SiLigCdeCli(ndt, this);
		}
		#endregion

		#region Synthèse SiDetCdeCli

		/// <summary>
		/// Obtient les sousobjets SiDetCdeClin contenus dans cette commande (appel récursif dans les objets sidetcdecli mais pas sinpri ou siclipar)
		/// </summary>
		/// <param name="Full">Si false, ne retourne que les produits commandés mais non encore expédiés (continent donc des articles d'expédition partielle)</param>
		/// <returns></returns>
		public List<MetierCdeClient.SiDetCdeCli> GetSiDetCdeClis(bool Full = false)
		{
			// Flattens the details of every line, applying each line's Full filter.
			List<MetierCdeClient.SiDetCdeCli> re = new List<MetierCdeClient.SiDetCdeCli>();
			foreach (TClassTable dtcritmodx in (TClassTable)_Si_EntCdeCli.GetTables("si_ligcdecli"))
			{
				SiLigCdeCli sipri = new MetierCdeClient.SiLigCdeCli(dtcritmodx, this);
				re.AddRange(sipri.GetSiDetCdeClis(Full));
			}
			return re;
		}
		#endregion
		#endregion

		#region Annulations
		/// <summary>
		/// Cancels every detail, including those already cancelled: unsaved details are removed and
		/// saved ones get all unshipped units cancelled. The state and cancellation date are set in
		/// memory only; the caller must save.
		/// </summary>
		public void Annulation()
		{
			foreach (MetierCdeClient.SiDetCdeCli sidetcdecli in GetSiDetCdeClis(true))
			{
				sidetcdecli.Annulation();
			}
			Etat = CdeClientState.Annulee;
			DateValiditeAnnulation = DateTime.Now.Date;
		}
		#endregion

		#region WebConnect

		/// <summary>
		/// Méthode permettant de récupérer la commande de la réservation d'un client par WebConnect
		/// </summary>
		/// <param name="ctx"></param>
		/// <param name="cfg"></param>
		/// <param name="codeReservation"></param>
		public static MetierCdeClient WebConnectFetchMetierCdeCliParCode(ContexteMetier ctx, WebConnectConfig cfg, string codeReservation)
		{
			// A blank code is refused before parsing; a badly formed code throws from
			// LoadFromCdeClientCode.
			if (codeReservation == null || codeReservation.Trim() == "")
				throw new ArgumentException("Vous n'avez pas spécifié le code de la réservation à annuler", "codeReservation");
			MetierCdeClient cde = LoadFromCdeClientCode(ctx, codeReservation);
			// A missing order and an order in a store outside cfg.NoMagasins give the same
			// message. A null NoMagasins allows every store, and an order without a store passes
			// as well.
			if (cde.IsCreation() || (cfg.NoMagasins != null && cde.NoMagasin.HasValue && !cfg.NoMagasins.Contains(cde.NoMagasin.Value)))
				throw new LException("Réservation {0} non trouvée ou non accessible !", codeReservation);
			return cde;
		}

		#region Création des commandes et des réservations
		/// <summary>
		/// Process-wide lock that makes the duplicate check on the external reference and the save
		/// a single step for concurrent calls.
		/// </summary>
		static object WebConnectReservationSync = new object();

		public static MetierCdeClient WebConnectCreerReservation(ContexteMetier ctx, WebConnectConfig cfg, WebConnectReservationCreation descriptionReservation)
		{
			if (descriptionReservation == null)
				throw new ArgumentException("Vous n'avez pas spécifier la description de la réservation !", "descriptionReservation");

			// The escaped prefix is used only in the duplicate query; the stored tag is built from
			// the raw prefix.
			string prefix = cfg.Prefix == null ? "" : cfg.Prefix.SqlEscape();
			if (descriptionReservation.CodeMagasin == null)
				throw new ArgumentException("Vous n'avez pas spécifier le magasin dans lequel s'effectue la réservation", "CodeMagasin");
			Magasin mag = ctx.UserParams.SystemCache.Magasins.GetByCode(descriptionReservation.CodeMagasin.Value, true);

			if (descriptionReservation.Client == null || descriptionReservation.Client.IsEmpty())
				throw new ArgumentException("Vous n'avez pas spécifié le client ayant demandé la réservation", "Client");

			if (cfg.NoMagasins != null && !cfg.NoMagasins.Contains(mag.No))
				throw new LException("Magasin non autorisé !");


			// The customer is fetched or created before the duplicate check, so a repeated request
			// still goes through this step.
			MetierClient customer = descriptionReservation.Client.GetOrCreateMetierClient(ctx, cfg, mag.No);

			MetierCdeClient cde = new MetierCdeClient(mag.No, TypeCdeClient.Reservation, DateTime.Now);
			cde.DateCde = DateTime.Now;
			cde.FlagCdeCli = FlagsCdeCli.Normale;

			cde.NoMembre = customer.GetMembreNoMembre();
			cde.NoAdresses = customer.GetAdressesNoAdresses();
			cde.NoAdressesLiv = customer.GetAdressesNoAdresses();

			cde.Texte = descriptionReservation.Notes == null ? "" : descriptionReservation.Notes;

			// The tag cfg.Prefix/RefExt is what the duplicate check below searches for; without
			// RefExt there is no tag and no duplicate check.
			if (descriptionReservation.RefExt != null && descriptionReservation.RefExt != "")
				cde.Tag = cfg.Prefix + "/" + descriptionReservation.RefExt;
			foreach (WebConnectReservationCreationDetail descriptionDetail in descriptionReservation.Details)
			{
				// Each reference goes through the EAN overload, which counts one unit; the
				// requested quantity then replaces it, and a given unit price replaces the
				// looked-up one. An unknown reference throws before anything is saved.
				MetierCdeClient.SiDetCdeCli dtcli = cde.AddSiDetCdeCli(ctx, descriptionDetail.Ref);
				dtcli.QteCde = descriptionDetail.Qte;
				if (descriptionDetail.PVUTTC != null)
					dtcli.PVTTC = descriptionDetail.PVUTTC.Value;
			}
			lock (WebConnectReservationSync)
			{
				// When a reservation already carries the same tag, the one built above is dropped
				// and the saved one is loaded and returned, so a repeated request creates nothing
				// new; 0 means no match.
				long No_Rsv = (descriptionReservation.RefExt != null && descriptionReservation.RefExt != "") ?
						ctx.SqlQueryScalar<long>($"SELECT no_si_entcdecli FROM si_entcdecli WHERE tag = '{prefix}/{descriptionReservation.RefExt.SqlEscape()}'")
						: 0;
				if (No_Rsv == 0)
				{
					if (descriptionReservation.Paiements != null)
					{
						// The sales day is created and saved before the transaction starts, so it
						// remains even when the save or the payment below fails.
						MetierJourneeVente jv = MetierJourneeVente.AutoCreateVente(ctx, cde.DateCde.Value, cde.NoMagasin.Value, (short)cfg.CodeCaisse);
						if (jv.IsCreation())
							jv.Sauvegarde(ctx, true); // sans logger : c'est un mode de vente spéciale

						// The order save and its payments share one transaction: any failure rolls
						// both back and rethrows.
						ctx.Transaction(true);

						try
						{
							cde.Sauvegarde(ctx, true);
							if (descriptionReservation.Paiements != null)
								cde.WebConnectPrepayerReservation(ctx, cfg, descriptionReservation.Paiements);
							ctx.Commit();
						}
						catch
						{
							ctx.RollBack();
							throw;
						}
					}
					else
						cde.Sauvegarde(ctx, true);
				}
				else
				{
					cde = LoadFromCdeClient(ctx, No_Rsv);
				}
			}
			return cde;
		}

		public void WebConnectPrepayerReservation(ContexteMetier ctx, WebConnectConfig cfg, WebConnectReservationPaiements descriptionPaiements)
		{
			// With neither vouchers nor payments there is nothing to record, and the method
			// returns before any lookup.
			if (descriptionPaiements == null)
				throw new ArgumentException("Vous n'avez pas spécifier le paiement !", "descriptionPaiements");

			if (
				descriptionPaiements.Bons == null || descriptionPaiements.Bons.Count == 0)
			{
				if (descriptionPaiements.Reglements == null || descriptionPaiements.Reglements.Count == 0)
					return;
			}

			// The cashier code from the configuration must match a vendor not in quarantine; 0
			// means no match.
			long No_Vendeur = ctx.SqlQueryScalar<long>($"SELECT no_vendeur FROM vendeur WHERE code_vendeur = {cfg.CodeCaissier} AND quarantaine = 0");
			if (No_Vendeur == 0)
				throw new LException("Vendeur code {0} non trouvé", cfg.CodeCaissier);

			Nullable<long> No_Carte = null;

			if (NoMembre != null)
			{
				// When the member has several cards, the last one returned is attached.
				foreach (MetierCarteClient carte in MetierCarteClient.LoadFromCarteClient(ctx, null, NoMembre, null))
				{
					No_Carte = carte.GetCarteNoCarte();
				}
			}


			MetierJourneeVente jv = MetierJourneeVente.AutoCreateVente(ctx, DateCde.Value, NoMagasin.Value, (short)cfg.CodeCaisse);
			if (jv.IsCreation())
				jv.Sauvegarde(ctx, true);// sans logger : c'est un mode de vente spéciale
			MetierDebit debit = jv.CreateDebit(ctx, No_Vendeur);
			if (No_Carte.HasValue)
				debit.AddCarte(ctx, No_Carte.Value);

			// Inside a transaction the label omits the order code; outside one, the value of Code
			// is appended.
			if (ctx.IsTransaction)
				debit.SetLigVteLibelle($"Paiement réservation");
			else
				debit.SetLigVteLibelle($"Paiement réservation {Code}");

			decimal ArrhesTotal = 0, AcomptesTotal = 0;

			// Ajout des bons d'acompte à la vente
			if (descriptionPaiements.Bons != null)
			{
				Arrondi Arrondi = new Arrondi();
				foreach (WebConnectReservationPaiementParBon paiementBon in descriptionPaiements.Bons)
				{
					// A voucher that is unknown or already used gives null and stops the whole
					// payment, and a zero-valued voucher is refused too. Each voucher amount is
					// added to the advance or deposit total according to its prepayment type, and
					// any other type throws.
					MetierDebit.ModReg modreg = debit.AddBonModReg(ctx, paiementBon.CodeBon);
					if (modreg == null)
						throw new LException("Impossible d'ajouter le bon {0} : inexistant ou déjà utilisé !", paiementBon.CodeBon);
					decimal MontantBon = modreg.GetMetierRetourBon().GetBonMontant();
					if (MontantBon == decimal.Zero)
						throw new LException($"Impossible d'utiliser le bon {paiementBon.CodeBon} pour prépayer la réservation !");

					switch (paiementBon.TypePrepaiement)
					{
						case WebConnectTypePrepaiement.Acompte:
							AcomptesTotal += MontantBon;
							break;
						case WebConnectTypePrepaiement.Arrhes:
							ArrhesTotal += MontantBon;
							break;
						default:
							throw new NotImplementedException("Type de prépaiement de commande inconnu");
					}
				}
			}

			// Ajout des codes de règlements à la vente
			if (descriptionPaiements.Reglements != null)
			{
				foreach (WebConnectReservationPaiement descriptionPaiement in descriptionPaiements.Reglements)
				{
					// A payment without a code is recorded as CC.
					if (descriptionPaiement.Code == null || descriptionPaiement.Code == "")
						descriptionPaiement.Code = "CC";

					// These codes, compared in lower case, are refused for a reservation
					// prepayment. Any other code goes to AddModReg, where null means the code is
					// unknown.
					switch (descriptionPaiement.Code.ToLower())
					{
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
						case "rb":
						case "aes":
						case "rhe":
						case "epa":
						case "era":
							throw new LException("Code de règlement {0} non autorisé !", descriptionPaiement.Code.ToUpper());
					}

					MetierDebit.ModReg modreg = debit.AddModReg(descriptionPaiement.Code, descriptionPaiement.Montant);
					if (modreg == null)
						throw new LException("Code de règlement {0} inconnu", descriptionPaiement.Code.ToUpper());
					if (descriptionPaiement.TransactionId != null && descriptionPaiement.TransactionId.Trim() != "")
						modreg.TransacId = descriptionPaiement.TransactionId;

					// Same split as for vouchers: the amount goes to the advance or deposit total,
					// and other types throw.
					switch (descriptionPaiement.TypePrepaiement)
					{
						case WebConnectTypePrepaiement.Acompte:
							AcomptesTotal += descriptionPaiement.Montant;
							break;
						case WebConnectTypePrepaiement.Arrhes:
							ArrhesTotal += descriptionPaiement.Montant;
							break;
						default:
							throw new NotImplementedException("Type de prépaiement de commande inconnu");
					}
				}
			}

			// Each non-zero total is written back as a negative entry of its own settlement
			// behaviour, tied to this order by SetSiEntCdeCli. A 30.00 advance payment and a 20.00
			// deposit voucher give -30.00 as AcompteGet and -20.00 as ReamenagementArrhesDrive.
			if (ArrhesTotal != decimal.Zero)
				debit.AddModReg(ComportementReglement.ReamenagementArrhesDrive, -ArrhesTotal).SetSiEntCdeCli(ctx, this);

			if (AcomptesTotal != decimal.Zero)
				debit.AddModReg(ComportementReglement.AcompteGet, -AcomptesTotal).SetSiEntCdeCli(ctx, this);

			debit.SetNomLogiciel(cfg.Nom);
			debit.Sauvegarde(ctx, false);
		}
		#endregion
		#region Autre Méthode WebConnect

		public WebConnectReservation WebConnectAnnuler(ContexteMetier ctx, WebConnectConfig cfg)
		{
			// A finished reservation cannot be cancelled, and one already cancelled is neither
			// changed nor saved again, so the call can be repeated. Any other state, partly
			// cancelled included, is fully cancelled and saved before the fresh view is returned.
			if (Etat == CdeClientState.Finie)
				throw new LException("Impossible d'annuler une réservation déjà terminée !");
			if (Etat != CdeClientState.Annulee)
			{
				Annulation();
				Sauvegarde(ctx, false);
			}
			return WebConnectLoad(ctx, cfg);
		}

		public WebConnectReservation WebConnectLoad(ContexteMetier ctx, WebConnectConfig cfg)
		{
			// Looks the reservation up by its formatted Code through the static query; returns
			// null when the configured filters exclude it.
			List<WebConnectReservation> rsvs = WebConnectLoad(ctx, cfg, new WebConnectFiltreReservation() { Codes = new[] { Code } }).Items;
			if (rsvs.Count < 1)
				return null;
			return rsvs[0];
		}

		public static PagedResult<WebConnectReservation> WebConnectLoad(ContexteMetier ctx, WebConnectConfig cfg, WebConnectFiltreReservation filtreReservation = null, PagerConfig pager = null)
		{
			// Filters are joined with AND. The first two are fixed: only reservations that have a
			// code_ent, and only the configured stores when a list is given. The @@ names are
			// macros left to AutoSqlQuery, and prefixKey is supplied the same way below.
			string prefix = cfg.Prefix == null ? "" : cfg.Prefix.SqlEscape();

			List<string> filtres = new List<string>();
			filtres.Add($"c.typecommande = {(int)TypeCdeClient.Reservation} AND c.code_ent IS NOT NULL");
			if (cfg.NoMagasins != null && cfg.NoMagasins.Count > 0)
				filtres.Add($"c.no_magasin IN ({string.Join(", ", cfg.NoMagasins)})");

			if (filtreReservation != null)
			{
				// filtres de l'utilisateur
				if (filtreReservation.Client != null && !filtreReservation.Client.IsEmpty())
				{
					// A client who cannot be found is filtered as member 0 instead of the filter
					// being dropped.
					long? _no_client = filtreReservation.Client.GetNoMembre(ctx, cfg.Prefix);
					filtres.Add($"@@NoMembre = {(_no_client != null ? _no_client : 0)}");
				}
				if (filtreReservation.Debut.HasValue)
					filtres.Add($"@@Date >= '{filtreReservation.Debut.Value.FormatSQLDateTime()}'"); // selon la norme ISO 8601 : YYYY-MM-DD
				if (filtreReservation.Fin.HasValue)
					filtres.Add($"@@Date <= '{filtreReservation.Fin.Value.FormatSQLDateTime()}'"); // selon la norme ISO 8601 : YYYY-MM-DD
				if (filtreReservation.DerniereDateModif.HasValue)
					filtres.Add($"@@DerniereModification >= '{filtreReservation.DerniereDateModif.Value.ToString("u")}'"); // selon la norme ISO 8601 : YYYY-MM-DD
				if (filtreReservation.Codes != null && filtreReservation.Codes.Length > 0)
					filtres.Add($"@@Code IN ({filtreReservation.Codes.GenerationINCote()})");
				if (filtreReservation.RefsExt != null && filtreReservation.RefsExt.Length > 0)
					filtres.Add($"@@RefExt IN ({filtreReservation.RefsExt.GenerationINCote()})");

				// elements obligatoires
				if (filtreReservation.Finies == false)
					filtres.Add($"@@Etat != {(int)CdeClientState.Finie}");
				// Finies and Annulees restrict only when explicitly false; excluding cancelled
				// reservations also drops quarantined rows.
				if (filtreReservation.Annulees == false)
					filtres.Add($"@@Quarantaine = 0 AND @@Etat != {(int)CdeClientState.Annulee}");
			}

			AutoSqlQuery<WebConnectReservation> sql = new AutoSqlQuery<WebConnectReservation>("si_entcdecli c " +
				"LEFT JOIN membre AS m ON (m.no_membre = c.no_membre) " +
				"LEFT JOIN magasin AS mag ON (mag.no_magasin = c.no_magasin) " +
				"LEFT JOIN monnaies AS mo ON (mo.no_monnaies = mag.no_monnaies) " +
				"", string.Join(" AND ", filtres));
			sql.SetCustomMacro("prefixKey", prefix);

			// Runs the header query with the caller's paging; prepayments and details are then
			// fetched only for the orders on this page.
			PagedResult<WebConnectReservation> rsvs = PagedQuery<WebConnectReservation>.Run(ctx, sql, pager);
			if (rsvs.Items.Count > 0)
			{
				// Chargement des prépaiements
				Dictionary<long, WebConnectReservation> srvs = new Dictionary<long, WebConnectReservation>();
				// Indexes the page by order number so the two follow-up queries, each run unpaged,
				// can attach their rows to the right reservation.
				foreach (var x in rsvs.Items) srvs.Add(x.No, x);

				foreach (WebConnectReservationPrepaiement prepaiement in PagedQuery<WebConnectReservationPrepaiement>.Run(ctx, new AutoSqlQuery<WebConnectReservationPrepaiement>(
							$"bon b LEFT JOIN modreg m USING (no_modreg) LEFT JOIN reglement r USING (no_reglement) LEFT JOIN code c USING (no_code)",
							$"b.no_si_entcdecli IN ({string.Join(", ", srvs.Keys)})"), PagerConfig.All)
						.Items)
				{
					// Rows whose order is not on the page are ignored.
					if (srvs.ContainsKey(prepaiement.NoCde))
						srvs[prepaiement.NoCde].Prepaiements.Add(prepaiement);
				}

				// Chargement des détails

				foreach (WebConnectReservationDetail detail in PagedQuery<WebConnectReservationDetail>.Run(ctx, new AutoSqlQuery<WebConnectReservationDetail>($@"si_detcdecli d
                                LEFT JOIN si_ligcdecli l ON (l.no_si_ligcdecli = d.no_si_ligcdecli)
                                LEFT JOIN article a ON (a.no_article = d.no_article)
                                LEFT JOIN critmod c ON (c.no_critmod = a.no_critmod)
                                LEFT JOIN libtaille t ON (t.no_libtaille = a.no_libtaille)
                                LEFT JOIN modele m ON (m.no_modele = c.no_modele)
                                LEFT JOIN niveau1 n1 ON (n1.no_niveau1 = c.no_niveau1)
                                LEFT JOIN niveau2 n2 ON (n2.no_niveau2 = c.no_niveau2)
                                LEFT JOIN niveau3 n3 ON (n3.no_niveau3 = c.no_niveau3)
                                LEFT JOIN niveau4 n4 ON (n4.no_niveau4 = c.no_niveau4)
                                LEFT JOIN si_niveau1 sn1 ON (sn1.no_niveau1 = c.no_niveau1 AND sn1.no_si_site = {cfg.NoSite})
                                LEFT JOIN si_niveau2 sn2 ON (sn2.no_niveau2 = c.no_niveau2 AND sn2.no_si_site = {cfg.NoSite})
                                LEFT JOIN si_niveau3 sn3 ON (sn3.no_niveau3 = c.no_niveau3 AND sn3.no_si_site = {cfg.NoSite})
                                LEFT JOIN si_niveau4 sn4 ON (sn4.no_niveau4 = c.no_niveau4 AND sn4.no_si_site = {cfg.NoSite})
                                LEFT JOIN si_modele sm ON (sm.no_modele = m.no_modele AND sm.no_si_site = {cfg.NoSite})
                                LEFT JOIN si_critmod sc ON (sc.no_critmod = c.no_critmod AND sc.no_si_site = {cfg.NoSite})                    
                                ", $"l.no_si_entcdecli IN ({string.Join(", ", srvs.Keys)})"), PagerConfig.All).Items)
				{
					// Details join article, critmod, size, model and level rows, plus the
					// site-specific tables for cfg.NoSite.
					if (srvs.ContainsKey(detail.NoCde))
						srvs[detail.NoCde].Details.Add(detail);
				}
			}

			return rsvs;

		}
		#endregion
		#endregion
	}
}
