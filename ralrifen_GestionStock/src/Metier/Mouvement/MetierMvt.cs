using System;
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using logger;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace ralrifen_GestionStock.Metier.Mouvement
{
	/// <summary>
	/// Transfert de marchandise entre deux magasins : une entête (mvtent) et ses deux côtés
	/// (mvtmagasin) : l'émission du magasin E (typeent FLAG_TYPE_MVT_STOCK_TRANSFERT, sens -1) et
	/// la réception du magasin R (typeent ENTREE_TRANSFERT, sens +1), qui partagent code_ent et
	/// collection ; chaque côté a ses lignes par modèle (mvtlig) et ses tailles (mvtdet). La
	/// clôture (maj = 2) sort le stock de E et l'entre dans R.
	/// </summary>
	public partial class MetierMvt : CMetier
	{
		#region Types
		/// <summary>
		/// Types des bons de mouvement ; les valeurs écrites sont celles de mvtmagasin.typeent,
		/// entmvt.flag_type et entcde.flag_type.
		/// </summary>
		public enum TypeRealMvt
		{
			FLAG_TYPE_MVT_UNKNOWN = 0,
			NonDefini = FLAG_TYPE_MVT_UNKNOWN,
			Tous = -1,
			// entmvt : réceptions fournisseur (flag_type <= 63)
			FLAG_TYPE_MVT_STOCK_IN = 1,
			RECEPTION = FLAG_TYPE_MVT_STOCK_IN,
			Entree = 2,
			ENTREE = 3,
			BonReception = 4,
			REC_FROM_SUPPLIER = 5,
			ENTREE_CDE_FOURNISSEUR = 6,
			EntreeMagasin = 7,
			EntreeRetourCommande = 8,
			ENTREE_RETOUR_MARCHANDISE = 9,
			ENTREE_RETOUR_RESERVATION = 10,
			Recep = 11,
			MagasinFournisseur = 12,
			// entmvt : autres mouvements (64 à 255), retours fournisseur 133 et 134
			FLAG_TYPE_MVT_STOCK_OUT = 65,
			SORTIE = 66,
			SortieMagasin = 67,
			SortieStock = 68,
			OU = 69,
			RE = 70,
			AJUSTEMENT = 72,
			ChangementPrix = 73,
			MOUVEMENT = 74,
			BonDeCession = 75,
			MagasinClient = 76,
			BonVenteComptoir = 77,
			ZoneConsignation = 78,
			MagasinZone = 79,
			RESTITUTION_TO_SUPPLIER = 133,
			// mvtmagasin : transferts
			ENTETE_PREPA_TRANSFERT = 16,
			PREP = ENTETE_PREPA_TRANSFERT,
			ENTETE_RELI_TRANSFERT = 32,
			FLAG_TYPE_MVT_STOCK_TRANSFERT = 64,
			ENTETE_TRANSFERT = FLAG_TYPE_MVT_STOCK_TRANSFERT,
			MOUVEMENT_EMIS = 80,
			TRANSFERT = 81,
			Transfert = 82,
			MagasinTransfert = 83,
			MvtTransfertTx = 84,
			TRANSACTION_OUT = 85,
			TRANSACTION = 86,
			DemandeInterne = 87,
			ENTREE_TRANSFERT = 128,
			MOUVEMENT_RECU = 129,
			MvtTransfertRx = 130,
			TRANSACTION_IN = 131,
			// entcde : commandes (flag_type 256 et plus)
			FLAG_TYPE_MVT_STOCK_ORDER = 256,
			Commande = 257,
			BonCommande = 258,
			ORDER_SEND = 259,
			CommandeClient = 260,
			BonApprovisionnement = 261,
			typeVente = 300,
			typeTransferOut = 301,
			typeReceptionTransfert = 302,
			typeFacture = 303,
			typeDevisClient = 304,
			typeCommandeFournisseur = 305,
			typeCommandeClient = 306,
			typeBonLivraison = 307,
			typeAchat = 308
		}

		/// <summary>
		/// Options d'un transfert.
		/// </summary>
		[Flags]
		public enum TypeUniversalMvt
		{
			NoOptions = 0,
			Transfert = 0x01,
			/// <summary>
			/// Le coefficient de prix d'achat s'applique à tous les prix du magasin récepteur.
			/// </summary>
			TRApplyCoefAll = 0x02,
			Inventaire = 0x04,
			ReferenceClient = 0x08,
			// Types of transfer named by 010 (barcode transfer entries).
			MvtTranfertEmis = 0x10,
			MvtTranfertRecep = 0x20,
			MvtTransfertRxError = 0x40,
			MvtTransfertTxError = 0x80,
			Tous = 0x100,
			TransferLivre = 0x200,
			TransfertMagasinEntreDepositMagasin = 0x400,
			TransfertMagasinEntreMagasinChaussette = 0x800,
			TransfertMagasinEntreMagasinClassique = 0x1000,
			TransfertMagasinEntreMagasinDeclassement = 0x2000,
			TransfertServiceEntreDepositMagasin = 0x4000,
			TransfertServiceEntreMagasinsChaussette = 0x8000,
			TransfertServiceEntreMagasinsClassique = 0x10000,
			TransfertServiceEntreMagasinsDeclassement = 0x20000,
			TransfertServiceEntreMagasinsIndirect = 0x40000,
			_ControlCITransfert = 0x80000,
			_ControlCITransfertRetrait = 0x100000,
			_TransfertInventaireIN = 0x200000,
			_TransfertInventaireINAccess = 0x400000,
			_TransfertInventaireOU = 0x800000,
			_TransfertInventaireOUAccess = 0x1000000,
			_TransfertSifac = 0x2000000,
			_TransfertSifacMulti = 0x4000000,
			_TransfertSifacMultiAccess = 0x8000000,
			_TransfertSifacMultiAuto = 0x10000000,
			traBar = 0x20000000,
		}

		/// <summary>
		/// Règles de saisie d'un transfert importé.
		/// </summary>
		[Flags]
		public enum PolitiqueDeSaisie
		{
			None = 0,
			/// <summary>
			/// Un bon par magasin émetteur, magasin récepteur et collection.
			/// </summary>
			Separation = 0x01,
			/// <summary>
			/// La quantité est limitée au stock du magasin émetteur.
			/// </summary>
			StrictFromStock = 0x02,
			/// <summary>
			/// La collection du bon est celle de la ligne (sinon la collection par défaut).
			/// </summary>
			GestionCollection = 0x04,
			Automatique = Separation | GestionCollection
		}

		/// <summary>
		/// Ligne de transfert d'un modèle d'un magasin E vers un magasin R, ses tailles par article.
		/// </summary>
		public class LigneTra
		{
			public class CTailles
			{
				public readonly int Ordre;
				public long No_LibTaille;
				public int Qte;
				public decimal PaE, PaR, Pa_hcE, Pa_hcR, PampE, PvE, PvR;
				public CTailles(int Ordre)
				{
					this.Ordre = Ordre;
				}
			}

			public long No_MagasinE;
			public long No_MagasinR;
			public long No_Collection;
			public long No_CritMod;
			public DateTime DateTra = DateTime.Today;
			public string TagTra = "";
			public string TagCde = "";
			public string MagasinE = "";
			public string MagasinR = "";
			public string Collection = "";
			public readonly Dictionary<string, CTailles> Tailles = new Dictionary<string, CTailles>();

			public StructNo NoMagasinE { get { return new StructNo(No_MagasinE); } set { No_MagasinE = value?.No ?? 0; } }
			public StructNo NoMagasinR { get { return new StructNo(No_MagasinR); } set { No_MagasinR = value?.No ?? 0; } }
			public StructNo NoCollection { get { return new StructNo(No_Collection); } set { No_Collection = value?.No ?? 0; } }
		}
		#endregion

		class Ref_MvtEnt : TRefTable
		{
			public Ref_MvtEnt() : base("mvtent")
			{
				EvConstruction += (s, e) => new TClassTables(e.Parent, new Ref_MvtMagasin());
			}
		}
		class Ref_MvtMagasin : TRefTable
		{
			public Ref_MvtMagasin() : base("mvtmagasin")
			{
				EvConstruction += (s, e) => new TClassTables(e.Parent, new Ref_MvtLig());
			}
		}
		class Ref_MvtLig : TRefTable
		{
			public Ref_MvtLig() : base("mvtlig")
			{
				EvConstruction += (s, e) => new TClassTables(e.Parent, new TRefTable("mvtdet"));
			}
		}

		TClassTable _MvtEnt;
		Articles _Articles;
		readonly List<TClassTable> _AMettreEnStock = new List<TClassTable>();

		public MetierMvt()
		{
			EvApresSauvegardeAvantCommit += (s, e) =>
			{
				Instructions stocks = new Instructions(_AMettreEnStock.Select(det =>
					Articles.MajStock(_Articles.Numero(det.GetMagicField("no_article")), Convert.ToDecimal(det["qt_mvt"]) * Convert.ToInt32(det["t_sens"]))));
				if (stocks.Count > 0)
					e.ContexteMetier.SendToReplicateur(stocks, RepPriorities, JobTypes);
				_AMettreEnStock.Clear();
			};
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Articles = new Articles(ContexteCMetier);
			_MvtEnt = new TClassTable(Parent, new Ref_MvtEnt(), ContexteCMetier);
			return new[] { _Articles.Table, _MvtEnt };
		}

		TClassTables Cotes { get { return ClassTables[1].GetTables("mvtmagasin"); } }

		public static MetierMvt CreateTransfert(ContexteMetier ContexteMetier, long No_MagasinE, long No_MagasinR, long No_Collection, DateTime Date, string Libelle, string Tag = "")
		{
			MetierMvt m = new MetierMvt();
			TClassTable ent = m.ClassTables[1];
			ent["libelle"] = Libelle ?? "";
			long code = Articles.NouveauCode(ContexteMetier, "mvtmagasin");
			foreach (bool emis in new[] { true, false })
			{
				TClassTable cote = m.Cotes.AddNewClassTable();
				cote["typeent"] = (int)(emis ? TypeRealMvt.FLAG_TYPE_MVT_STOCK_TRANSFERT : TypeRealMvt.ENTREE_TRANSFERT);
				cote["no_magasin"] = emis ? No_MagasinE : No_MagasinR;
				cote["no_magasinlien"] = emis ? No_MagasinR : No_MagasinE;
				cote["no_collection"] = No_Collection;
				cote["code_ent"] = code;
				cote["datevaleur"] = Date.Date;
				cote["libelle"] = Libelle ?? "";
				cote["tag"] = Tag ?? "";
				cote["maj"] = (int)OpMaj.Aucune;
			}
			return m;
		}

		/// <summary>
		/// Charge le transfert d'un de ses côtés (mvtmagasin).
		/// </summary>
		public static MetierMvt LoadFromMvtMagasin(ContexteMetier ContexteMetier, long No_MvtMagasin)
		{
			long? no = ContexteMetier.SqlQueryScalar<long?>("SELECT no_mvtent FROM mvtmagasin WHERE no_mvtmagasin = {0}", No_MvtMagasin);
			MetierMvt m = new MetierMvt();
			if (no != null)
				m.Load(ContexteMetier, new ChampWhere("mvtent", "mvtent.no_mvtent = " + no.Value), new ChampWhere("mvtmagasin", "", "mvtmagasin.typeent", ""));
			return m;
		}

		TClassTable _Cote(bool Emis)
		{
			int t = (int)(Emis ? TypeRealMvt.FLAG_TYPE_MVT_STOCK_TRANSFERT : TypeRealMvt.ENTREE_TRANSFERT);
			return Cotes.FirstOrDefault(c => Convert.ToInt32(c["typeent"]) == t);
		}

		/// <summary>
		/// Ajoute Qte de l'article (modèle, taille) au transfert, des deux côtés.
		/// </summary>
		public void AddTaille(ContexteMetier ContexteMetier, long No_CritMod, long No_LibTaille, int Qte, decimal PaE = 0, decimal PaR = 0, decimal PvE = 0, decimal PvR = 0)
		{
			foreach (bool emis in new[] { true, false })
			{
				TClassTable cote = _Cote(emis);
				TClassTables lignes = cote.GetTables("mvtlig");
				TClassTable ligne = lignes.FirstOrDefault(l => Convert.ToInt64(l["no_critmod"]) == No_CritMod);
				if (ligne == null)
				{
					ligne = lignes.AddNewClassTable();
					ligne["no_critmod"] = No_CritMod;
					ligne["code_ligne"] = lignes.Count;
				}
				TClassTable det = ligne.GetTables("mvtdet").AddNewClassTable();
				det.SetMagicField("no_article", _Articles.Get(ContexteMetier, No_CritMod, No_LibTaille, Convert.ToInt64(cote["no_magasin"])));
				det["no_libtaille"] = No_LibTaille;
				det["qt_cde"] = Qte;
				det["qt_mvt"] = Qte;
				det["t_sens"] = emis ? -1 : 1;
				det["t_typeent"] = cote["typeent"];
				det["paht"] = emis ? PaE : PaR;
				det["pv"] = emis ? PvE : PvR;
			}
		}

		/// <summary>
		/// Valide et sauvegarde le transfert : les deux côtés passent à maj = 2 et le stock des
		/// articles suit (sortie de E, entrée dans R) dans la même transaction.
		/// </summary>
		public void Cloture(ContexteMetier ContexteMetier, bool Reload = false)
		{
			foreach (TClassTable cote in Cotes)
			{
				if (Convert.ToInt32(cote["maj"] ?? 0) == (int)OpMaj.Totale) continue;
				cote["maj"] = (int)OpMaj.Totale;
				foreach (TClassTable ligne in cote.GetTables("mvtlig"))
					_AMettreEnStock.AddRange(ligne.GetTables("mvtdet"));
			}
			Sauvegarde(ContexteMetier, Reload);
		}

		public long GetMvtEntNoCollection()
		{
			return Convert.ToInt64(Cotes[0]["no_collection"]);
		}
		/// <summary>
		/// Numéros (code_ent) des bons du transfert.
		/// </summary>
		public List<long> GetListCodeEnt()
		{
			return Cotes.Where(c => c["code_ent"] != null).Select(c => Convert.ToInt64(c["code_ent"])).Distinct().ToList();
		}
		public List<long> GetNoMvtMagasins()
		{
			return Cotes.Where(c => c["no_mvtmagasin"] != null).Select(c => Convert.ToInt64(c["no_mvtmagasin"])).ToList();
		}

		/// <summary>
		/// Crée les transferts des lignes : un bon par magasin émetteur, magasin récepteur et
		/// collection (Mvts, par clé "E-R-collection"), sauvegardés et clôturés si Cloture.
		/// </summary>
		public static void ImportationTransfert(ContexteMetier ContexteMetier, Dictionary<string, LigneTra> Lignes, Dictionary<string, MetierMvt> Mvts, string Libelle,
			decimal Coef_Pa, TypeUniversalMvt TypeUniversalMvt, PolitiqueDeSaisie PolitiqueDeSaisie, long? No_CollectionDefaut, ULog Logs, bool Cloture, bool Regrouper, string Tag)
		{
			Dictionary<long, int> reste = new Dictionary<long, int>();
			foreach (LigneTra ligne in Lignes.Values)
			{
				long collection = (PolitiqueDeSaisie & PolitiqueDeSaisie.GestionCollection) != 0 || No_CollectionDefaut == null ? ligne.No_Collection : No_CollectionDefaut.Value;
				string cle = Regrouper || (PolitiqueDeSaisie & PolitiqueDeSaisie.Separation) != 0
					? string.Format("{0}-{1}-{2}", ligne.No_MagasinE, ligne.No_MagasinR, collection)
					: string.Format("{0}-{1}-{2}-{3}", ligne.No_MagasinE, ligne.No_MagasinR, collection, ligne.No_CritMod);
				foreach (LigneTra.CTailles taille in ligne.Tailles.Values.OrderBy(t => t.Ordre))
				{
					int qte = taille.Qte;
					if ((PolitiqueDeSaisie & PolitiqueDeSaisie.StrictFromStock) != 0)
					{
						long no = ContexteMetier.SqlQueryScalar<long?>("SELECT no_article FROM article WHERE no_critmod = {0} AND no_libtaille = {1} AND no_magasin = {2}", ligne.No_CritMod, taille.No_LibTaille, ligne.No_MagasinE) ?? 0;
						if (!reste.ContainsKey(no))
							reste[no] = no == 0 ? 0 : ContexteMetier.SqlQueryScalar<int>("SELECT stock FROM article WHERE no_article = {0}", no);
						qte = Math.Min(qte, Math.Max(reste[no], 0));
						reste[no] -= qte;
					}
					if (qte <= 0)
					{
						Logs?.Warning(LoadResources.LoadPack.StringFormat("Taille {0} du modèle {1} non transférée : stock insuffisant", taille.No_LibTaille, ligne.No_CritMod));
						continue;
					}
					if (!Mvts.TryGetValue(cle, out MetierMvt mvt))
						Mvts[cle] = mvt = CreateTransfert(ContexteMetier, ligne.No_MagasinE, ligne.No_MagasinR, collection, ligne.DateTra, Libelle, string.IsNullOrEmpty(Tag) ? ligne.TagTra : Tag);
					decimal paR = (TypeUniversalMvt & TypeUniversalMvt.TRApplyCoefAll) != 0 ? taille.PaE * Coef_Pa : (taille.PaR != 0 ? taille.PaR : taille.PaE);
					mvt.AddTaille(ContexteMetier, ligne.No_CritMod, taille.No_LibTaille, qte, taille.PaE, paR, taille.PvE, taille.PvR != 0 ? taille.PvR : taille.PvE);
				}
			}
			foreach (MetierMvt mvt in Mvts.Values)
			{
				if (Cloture) mvt.Cloture(ContexteMetier);
				else mvt.Sauvegarde(ContexteMetier, false);
			}
		}
	}
}
