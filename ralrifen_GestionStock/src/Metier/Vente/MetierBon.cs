using System;
using System.Globalization;
using DalvaFen;
using LoadResources;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;

namespace ralrifen_GestionStock.Metier.Vente
{
	/// <summary>
	/// Bon (table bon) : avoir, chèque ou bon cadeau, acompte, arrhes. Un montant ou un pourcentage
	/// (p100), une validité, son code barres (table code, désignée par no_code), la vente et le
	/// règlement qui l'ont émis (no_ligvte, no_modreg), les retours (n_retour, date_retour).
	/// </summary>
	public partial class MetierBon : CMetier
	{
		class Ref_Bon : TRefTable
		{
			public Ref_Bon(string Alias, TypeRW TypeRW) : base("bon", Alias)
			{
				this.TypeRW = TypeRW;
				EvConstruction += (s, e) => new TClassTable(e.Parent, new TRefTable("code", TypeRW));
			}
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			TClassTable bon = new TClassTable(Parent, new Ref_Bon("bon", TypeRW.ReadWrite), ContexteCMetier);
			bon["montant"] = 0m;
			bon["p100"] = 0m;
			bon["n_retour"] = 0;
			bon["flag"] = 0;
			return new[] { bon };
		}

		TClassTable _Bon { get { return ClassTables[0]; } }
		TClassTable _Code { get { return _Bon.GetTable("code"); } }

		#region Création et lecture
		/// <summary>
		/// Table du bon liée à une ligne (Alias, "bonlie" pour un règlement), lue et écrite avec elle.
		/// </summary>
		public static TClassTable AddRefBon(TClassTable Parent, string Alias, TypeRW TypeRW)
		{
			return new TClassTable(Parent, new Ref_Bon(Alias, TypeRW));
		}
		/// <summary>
		/// Bon porté par une table liée (AddRefBon).
		/// </summary>
		public static MetierBon CreateBon(TClassTable Bon)
		{
			MetierBon m = new MetierBon();
			m.ClassTables = new[] { Bon };
			return m;
		}
		public static MetierBon LoadFromBon(ContexteMetier ContexteMetier, long No_Bon)
		{
			MetierBon m = new MetierBon();
			m.Load(ContexteMetier, new ChampWhere("bon", "bon.no_bon = " + No_Bon));
			return m;
		}
		public static MetierBon LoadFromCode(ContexteMetier ContexteMetier, string Code)
		{
			long? no = ContexteMetier.SqlQueryScalar<long?>("SELECT no_bon FROM bon JOIN code USING(no_code) WHERE code.code = {0}", (Code ?? "").Trim().TrimStart('0'));
			return no == null ? null : LoadFromBon(ContexteMetier, no.Value);
		}
		#endregion

		#region Types
		static readonly ComportementReglement[] _Types = { ComportementReglement.ChequeCadeaux, ComportementReglement.BonCadeaux, ComportementReglement.Avoir, ComportementReglement.Arrhes, ComportementReglement.Acompte };
		static readonly TType_Bon[] _TypesBon = { TType_Bon.ChequeCadeaux, TType_Bon.BonCadeaux, TType_Bon.Avoir, TType_Bon.Arrhes, TType_Bon.Acompte };

		static TType_Bon? _TypeBon(ComportementReglement Comportement)
		{
			int i = Array.IndexOf(_Types, Comportement & ComportementReglement.Type_Reglement);
			return i < 0 ? (TType_Bon?)null : _TypesBon[i];
		}
		/// <summary>
		/// Type de bon émis par un règlement négatif de ce type (null : le règlement n'émet pas de bon).
		/// </summary>
		public static TType_Bon? GetTypeBonEmission(ComportementReglement Comportement)
		{
			return _TypeBon(Comportement);
		}
		/// <summary>
		/// Type de bon repris par un règlement de ce type (null : le règlement ne reprend pas de bon).
		/// </summary>
		public static TType_Bon? GetTypeBonRetour(ComportementReglement Comportement)
		{
			return _TypeBon(Comportement);
		}
		/// <summary>
		/// Type de règlement qui reprend ce bon.
		/// </summary>
		public ComportementReglement GetTypeReglementBon()
		{
			int i = Array.IndexOf(_TypesBon, GetBonTypeBon());
			return i < 0 ? ComportementReglement.Normal : _Types[i];
		}
		#endregion

		#region Champs
		public long? GetBonNoBon() { return (long?)_Bon["no_bon"]; }
		public string GetBonCode() { return (string)_Code?["code"] ?? ""; }
		public void SetBonCode(string Code)
		{
			_Code["code"] = Code;
			_Code["type"] = (int)TTypeDeCode.Bon;
		}
		public TType_Bon GetBonTypeBon() { return (TType_Bon)Convert.ToInt32(_Bon["type_bon"] ?? 0); }
		static long _Compteur;
		/// <summary>
		/// Type du bon ; un bon sans code reçoit un code EAN13 (2, le type, un compteur), le compteur
		/// suivant celui des bons en base et des bons déjà codés ici (ceux d'une vente pas encore écrite).
		/// </summary>
		public void SetBonTypeBon(ContexteMetier ContexteMetier, TType_Bon TypeBon)
		{
			_Bon["type_bon"] = (int)TypeBon;
			if (string.IsNullOrEmpty(GetBonCode()))
			{
				long cpt = ContexteMetier.SqlQueryScalar<long>("SELECT COALESCE(MAX(no_bon >> 14), 0) + 1 FROM bon");
				lock (_Types) cpt = _Compteur = Math.Max(cpt, _Compteur + 1);
				SetBonCode(Ean13.CalculEan(string.Format(CultureInfo.InvariantCulture, "2{0}{1:D10}", (int)TypeBon % 10, cpt * 100 + ContexteMetier.NUR % 100)));
			}
		}
		public void SetBonTypeBon(ContexteMetier ContexteMetier, ComportementReglement Comportement)
		{
			SetBonTypeBon(ContexteMetier, _TypeBon(Comportement) ?? TType_Bon.Avoir);
		}
		public decimal GetBonMontant() { return Convert.ToDecimal(_Bon["montant"] ?? 0m); }
		/// <summary>
		/// Valeur du bon : son montant, ou son pourcentage de Base arrondi.
		/// </summary>
		public decimal GetBonMontant(int Base, Arrondi Arrondi, int Decimales)
		{
			if (!IsPourcentage()) return GetBonMontant();
			decimal v = Base * GetBonP100() / 100m;
			return Arrondi != null ? Arrondi.Round(v, Decimales) : Math.Round(v, Decimales);
		}
		public void SetBonMontant(decimal Montant) { _Bon["montant"] = Montant; }
		public decimal GetBonP100() { return Convert.ToDecimal(_Bon["p100"] ?? 0m); }
		public void SetBonP100(decimal P100) { _Bon["p100"] = P100; }
		public void SetBonPourcentage(decimal P100)
		{
			SetBonP100(P100);
			_Bon["pourcentage"] = true;
		}
		public bool IsPourcentage() { return _Bon["pourcentage"] is bool b ? b : GetBonP100() != 0; }
		public DateTime GetBonDateEmis() { return (DateTime)(_Bon["date_emis"] ?? DateTime.Today); }
		/// <summary>
		/// Date d'émission ; la validité par défaut (paramètre ParamsBonNJ, en jours) en part.
		/// </summary>
		public void SetBonDateEmis(ContexteMetier ContexteMetier, DateTime Date)
		{
			_Bon["date_emis"] = Date;
			int nj = ContexteMetier.UserParams?.GetInt32("ParamsBonNJ") ?? 0;
			if (_Bon["date_validite"] == null && nj > 0)
				_Bon["date_validite"] = Date.Date.AddDays(nj);
		}
		public DateTime? GetBonDateValidite() { return (DateTime?)_Bon["date_validite"]; }
		public void SetBonDateValidite(DateTime? Date) { _Bon["date_validite"] = Date; }
		public DateTime? GetBonDateRetour() { return (DateTime?)_Bon["date_retour"]; }
		public int GetBonNRetour() { return Convert.ToInt32(_Bon["n_retour"] ?? 0); }
		public int GetBonFlag() { return Convert.ToInt32(_Bon["flag"] ?? 0); }
		public void SetBonFlag(int Flag) { _Bon["flag"] = Flag; }
		public long? GetBonNoMembre() { return (long?)_Bon["no_membre"]; }
		public void SetBonNoMembre(long? No_Membre) { _Bon["no_membre"] = No_Membre; }
		/// <summary>
		/// Carte du client du bon (première carte de son membre), null pour un bon sans client.
		/// </summary>
		public torbeZo.MetierCarteClient GetMetierCarteClient(ContexteMetier ContexteMetier)
		{
			var cartes = GetBonNoMembre() is long no ? torbeZo.MetierCarteClient.LoadFromCarteClient(ContexteMetier, null, no, null) : null;
			return cartes != null && cartes.Count > 0 ? cartes[0] : null;
		}
		public long? GetBonNoMonnaies() { return (long?)_Bon["no_monnaies"]; }
		public void SetBonNoMonnaies(long No_Monnaies) { _Bon["no_monnaies"] = No_Monnaies; }
		public string GetBonLibelle() { return (string)_Bon["libelle"] ?? ""; }
		public void SetBonLibelle(string Libelle) { _Bon["libelle"] = Libelle ?? ""; }
		public long? GetBonNoLigVte() { return (long?)_Bon["no_ligvte"]; }
		public void SetBonNoLigVte(MagicField No_LigVte) { _Bon.SetMagicField("no_ligvte", No_LigVte); }
		public long? GetBonNoModReg() { return (long?)_Bon["no_modreg"]; }
		public long? GetBonNoSiEntCdeCli() { return (long?)_Bon["no_si_entcdecli"]; }
		public void SetBonNoSiEntCdeCli(long? No_Si_EntCdeCli) { _Bon["no_si_entcdecli"] = No_Si_EntCdeCli; }
		public void SetBonNoSiEntCdeCli(MagicField No_Si_EntCdeCli) { _Bon.SetMagicField("no_si_entcdecli", No_Si_EntCdeCli); }
		public TypeQuarantaine GetBonQuarantaine() { return (TypeQuarantaine)Convert.ToInt32(_Bon["quarantaine"] ?? 0); }
		public int GetBonReserve() { return Convert.ToInt32(_Bon["reservation"] ?? 0); }
		#endregion

		/// <summary>
		/// Part du bon imputée sur un ticket : un pourcentage s'applique à Remise, un montant au
		/// plus au reste ReferenceComptant (entier s'il n'est pas sécable) ; rien sous le seuil.
		/// ReferenceComptant diminue de la part imputée.
		/// </summary>
		public decimal GetMontant(decimal Remise, ref decimal ReferenceComptant, decimal ReferenceComptantOrigine, Arrondi Arrondi, int Decimales, bool NonSecable, decimal Seuil)
		{
			if (Seuil > 0 && ReferenceComptantOrigine < Seuil) return 0;
			decimal montant;
			if (IsPourcentage())
			{
				decimal v = Remise * GetBonP100() / 100m;
				montant = Arrondi != null ? Arrondi.Round(v, Decimales) : Math.Round(v, Decimales);
			}
			else
				montant = GetBonMontant();
			if (montant > ReferenceComptant)
				montant = NonSecable ? (ReferenceComptant > 0 ? montant : 0) : Math.Max(ReferenceComptant, 0);
			ReferenceComptant -= montant;
			return montant;
		}

		/// <summary>
		/// Compte une impression du bon (cptimp + 1).
		/// </summary>
		public void CompteImpression(ContexteMetier ContexteMetier)
		{
			if (GetBonNoBon() != null)
				ContexteMetier.SendToReplicateur(new InstructionUpdate("bon", new UField("cptimp", 1, "+"), GetBonNoBon().ToString()));
		}
		/// <summary>
		/// Format des montants dans la monnaie du bon.
		/// </summary>
		public NumberFormatInfo GetNumberFormatInfo(ContexteMetier ContexteMetier)
		{
			NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
			if (GetBonNoMonnaies() != null)
				nfi.CurrencySymbol = ContexteMetier.SqlQueryScalar<string>("SELECT symbole FROM monnaies WHERE no_monnaies = {0}", GetBonNoMonnaies()) ?? nfi.CurrencySymbol;
			return nfi;
		}
		/// <summary>
		/// Titre du bon sur un ticket : son type et son code.
		/// </summary>
		public string GetLibelleEnteteVente(ContexteMetier ContexteMetier)
		{
			System.ComponentModel.DescriptionAttribute d = (System.ComponentModel.DescriptionAttribute)Attribute.GetCustomAttribute(
				typeof(TType_Bon).GetField(GetBonTypeBon().ToString()) ?? typeof(TType_Bon).GetFields()[1], typeof(System.ComponentModel.DescriptionAttribute));
			return LoadPack.StringFormat("{0} N° {1}", LoadPack.Translate(d?.Description ?? GetBonTypeBon().ToString()), GetBonCode());
		}
	}
}
