using System.Collections.Generic;
using DalvaFen;
using ralrifen_GestionStock.Metier.BaseSetup;
using RepGestionBase;

namespace ralrifen_GestionStock.Metier.Mouvement
{
	/// <summary>
	/// Réception sur commande : un bon de réception (MetierEntrer) d'un magasin, rattaché à la
	/// commande de son tag, dont les quantités reçues sont reportées sur la commande à la clôture.
	/// </summary>
	public class MetierRecCde
	{
		readonly MetierEntrer _Entrer = MetierEntrer.CreateReception(null);
		ContexteMetier _ContexteMetier;
		string _TagCde = "";
		long? _No_Fournisseur;

		/// <summary>
		/// Commande (par son tag) que le bon reçoit.
		/// </summary>
		public void AddEntCde(ContexteMetier ContexteMetier, string TagCde)
		{
			_ContexteMetier = ContexteMetier;
			_TagCde = TagCde ?? "";
		}
		public void SetFourniseurDefaut(long No_Fournisseur) { _No_Fournisseur = No_Fournisseur; }
		/// <summary>
		/// Entête du bon dans le magasin de réception.
		/// </summary>
		public void SetMagasinReception(long No_Magasin)
		{
			_Entrer.AddEntete(No_Magasin);
			_Entrer.SetAllNoFournisseur(_No_Fournisseur);
			_Entrer.SetNoEntcdeLien(_ContexteMetier, _TagCde);
		}
		public void SetAllCoefPa(decimal Coef) { _Entrer.SetAllCoefPa(Coef); }
		public void SetAllDateEnt(System.DateTime Date) { _Entrer.SetAllDateEnt(Date); }
		public void SetAllFlagType(TypeMvt TypeMvt) { _Entrer.SetAllFlagType(TypeMvt); }
		public void SetAllMemo(string Memo) { _Entrer.SetAllMemo(Memo); }
		public void SetAllNoCollection(long No_Collection) { _Entrer.SetAllNoCollection(No_Collection); }
		public void SetAllFrais(decimal Frais) { _Entrer.SetAllFrais(Frais); }
		public void SetAllLibelle(string Libelle) { _Entrer.SetAllLibelle(Libelle); }
		public void SetAllTag(string Tag) { _Entrer.SetAllTag(Tag); }
		public void SetDoubleMonnaie(MetierMonnaiesParites Parite) { _Entrer.SetDoubleMonnaie(_ContexteMetier, Parite); }

		MetierEntrer.Detail _Detail(long No_CritMod, long No_LibTaille, long? No_Article)
		{
			MetierEntrer.Ligne ligne = _Entrer.AddLigne(_ContexteMetier, null, No_CritMod)[0];
			return ligne.GetDetail(No_LibTaille) ?? ligne.AddDetail(_ContexteMetier, No_Article, No_LibTaille);
		}
		/// <summary>
		/// Quantité reçue d'une taille du critère, avec ses prix (un prix null n'est pas changé).
		/// </summary>
		public void Add(long No_CritMod, long No_LibTaille, int Qte, long? No_Article, decimal? PCF, decimal? PA, decimal? PV, decimal? PVHT)
		{
			MetierEntrer.Detail d = _Detail(No_CritMod, No_LibTaille, No_Article);
			d.Qte += Qte;
			if (PCF != null) d.PCF = PCF.Value;
			if (PA != null) d.PA = PA.Value;
			if (PV != null || PVHT != null) d.SetPV(PV ?? 0, PVHT ?? 0);
		}
		/// <summary>
		/// Prix de la taille dans la monnaie du fichier.
		/// </summary>
		public void AddPaMonnaies(long No_CritMod, long No_LibTaille, long No_Monnaies, long No_Magasin, decimal PCF, decimal PA, decimal PV, decimal PVHT)
		{
			MetierEntrer.Detail d = _Detail(No_CritMod, No_LibTaille, null);
			d.AddPaMonnaies(No_Monnaies, PCF, PA);
			d.SetPV2(PV, PVHT);
		}
		public List<long> GetNoEntetes() { return _Entrer.GetNoEntetes(); }
		/// <summary>
		/// Écrit le bon (Erreurs : les erreurs par critère, laissées aux appelants).
		/// </summary>
		public void Sauvegarde(ContexteMetier ContexteMetier, Dictionary<long, int> Erreurs)
		{
			_Entrer.Sauvegarde(ContexteMetier);
		}
		/// <summary>
		/// Clôture : le stock est entré et les quantités livrées reportées sur la commande.
		/// </summary>
		public void Cloture(ContexteMetier ContexteMetier)
		{
			_Entrer.Cloture(ContexteMetier);
		}
	}
}
