/*
 * Holds one service ticket from ts_suivis with its ts_references article rows, read and written
 * through typed accessors over the row's fields. Ref_Suivi attaches the article collection to each
 * ticket row and gives a new ticket a creation date, an unpaid state, a zero price and quarantaine
 * 0. AddCritmod adds an article and saves at once only for a ticket that already exists.
 * ChangeEtat needs no loaded object: it sends one mass update of the chosen dates for a list of
 * ticket numbers to the replicator. ListCheckData returns the codes of the fields that make a
 * ticket invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace piu_GestionStock.Metier.Vente
{
	/// <summary>
	/// Suivi d'un ticket de service (table ts_suivis) : client, magasin, type de service (ts_params),
	/// dates d'envoi, de retour et de récupération, et ses articles (ts_references).
	/// </summary>
	public class MetierSuiviService : CMetier
	{
		TClassTable _Suivi;

		/// <summary>
		/// Article confié au service.
		/// </summary>
		public class Reference : MetierData
		{
			public Reference(TClassTable Reference) : base(Reference) { }
			public long? No_CritMod { get { return (long?)ParentClassTable["no_critmod"]; } }
			public long? No_LibTaille { get { return (long?)ParentClassTable["no_libtaille"]; } }
			public void Delete()
			{
				ParentClassTable.Delete();
			}
		}

		public MetierSuiviService()
		{
			// Reads the ClassTables property only for what its getter does; the value itself is
			// thrown away.
			_ = ClassTables;
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Suivi = new TClassTable(Parent, new Ref_Suivi(), ContexteCMetier);
			return new[] { _Suivi };
		}
		class Ref_Suivi : TRefTable
		{
			public Ref_Suivi() : base("ts_suivis")
			{
				EvConstruction += (sender, e) =>
				{
					// Each ticket row gets its own ts_references collection, which GetReferences
					// and AddCritmod reach through GetTables.
					new TClassTables(e.Parent, new TRefTable("ts_references"));
					// Defaults are set only on a row being created, so loaded tickets keep their
					// stored values.
					if (e.Parent.IsCreation)
					{
						e.Parent["datecreation"] = DateTime.Now;
						e.Parent["reglementfait"] = false;
						e.Parent["pvt"] = 0m;
						e.Parent["quarantaine"] = 0;
					}
				};
			}
		}

		public static MetierSuiviService LoadFromSuiviService(ContexteMetier ContexteMetier, long No_TSSuivis)
		{
			MetierSuiviService m = new MetierSuiviService();
			// The ticket number is formatted straight into the load condition.
			m.Load(ContexteMetier, new ChampWhere("ts_suivis", string.Format("ts_suivis.no_ts_suivis = {0}", No_TSSuivis)));
			return m;
		}

		/// <summary>
		/// Date l'étape (envoi, retour ou récupération) des suivis donnés.
		/// </summary>
		public static void ChangeEtat(ContexteMetier ContexteMetier, string[] No_TSSuivis, DateTime? DateEnvoie, DateTime? DateRetour, DateTime? DateRecuperation)
		{
			// Only the dates that are given become update fields, so a null date leaves its column
			// unchanged and this method cannot clear a date; with only DateRetour set, the single
			// field is dateretour.
			List<Field> champs = new List<Field>();
			if (DateEnvoie != null) champs.Add(new Field("dateenvoie", DateEnvoie));
			if (DateRetour != null) champs.Add(new Field("dateretour", DateRetour));
			if (DateRecuperation != null) champs.Add(new Field("daterecuperation", DateRecuperation));
			// Nothing is sent when there is no date to write or no ticket number.
			if (champs.Count == 0 || No_TSSuivis == null || No_TSSuivis.Length == 0) return;
			// One InstructionUpdateMasse covers every listed ticket, the numbers kept as the
			// strings received.
			ContexteMetier.SendToReplicateur(new Instructions { new InstructionUpdateMasse("ts_suivis", champs.ToArray(), No_TSSuivis.ToList()) });
		}

		/// <summary>
		/// A ticket not yet saved has no number and gives 0.
		/// </summary>
		public long GetTSSuivieNoTSSuivis() { return Convert.ToInt64(_Suivi["no_ts_suivis"] ?? 0L); }
		public long? GetTSSuivieNoTSParams() { return (long?)_Suivi["no_ts_params"]; }
		public long? GetTSSuivieNoMembre() { return (long?)_Suivi["no_membre"]; }
		public long? GetTSSuivieNoMagasin() { return (long?)_Suivi["no_magasin"]; }
		/// <summary>
		/// Falls back to the current time when the column is null.
		/// </summary>
		public DateTime GetTSSuivieDateCreation() { return (DateTime)(_Suivi["datecreation"] ?? DateTime.Now); }
		public DateTime? GetTSSuivieDateEnvoie() { return (DateTime?)_Suivi["dateenvoie"]; }
		public DateTime? GetTSSuivieDateRetour() { return (DateTime?)_Suivi["dateretour"]; }
		public DateTime? GetTSSuivieDateRecuperation() { return (DateTime?)_Suivi["daterecuperation"]; }
		public decimal GetTSSuiviePVT() { return Convert.ToDecimal(_Suivi["pvt"] ?? 0m); }
		public bool GetTSSuivieReglementFait() { return (bool)(_Suivi["reglementfait"] ?? false); }
		public string[] GetTSSuivieNoteClients() { return _Lignes(_Suivi["noteclient"]); }
		public string[] GetTSSuivieNoteServices() { return _Lignes(_Suivi["noteservice"]); }
		static string[] _Lignes(object Texte)
		{
			// Windows line ends become \n before the split, so a\r\nb gives a and b; a null or
			// empty note gives an array holding one empty string.
			return ((string)Texte ?? "").Replace("\r\n", "\n").Split('\n');
		}

		public void SetTSSuivieNoTSParams(long? No_TSParams) { _Suivi["no_ts_params"] = No_TSParams; }
		public void SetTSSuivieNoMembre(long? No_Membre) { _Suivi["no_membre"] = No_Membre; }
		public void SetTSSuivieNoMagasin(long? No_Magasin) { _Suivi["no_magasin"] = No_Magasin; }
		public void SetTSSuivieNoDetVte(long? No_DetVte) { _Suivi["no_detvte"] = No_DetVte; }
		public void SetTSSuivieDateCreation(DateTime Date) { _Suivi["datecreation"] = Date; }
		public void SetTSSuivieDateEnvoie(DateTime? Date) { _Suivi["dateenvoie"] = Date; }
		public void SetTSSuivieDateRetour(DateTime? Date) { _Suivi["dateretour"] = Date; }
		public void SetTSSuivieDateRecuperation(DateTime? Date) { _Suivi["daterecuperation"] = Date; }
		public void SetTSSuiviePVT(decimal PVT) { _Suivi["pvt"] = PVT; }
		public void SetTSSuivieReglementFait(bool Fait) { _Suivi["reglementfait"] = Fait; }
		public void SetTSSuivieNoteClient(string Note) { _Suivi["noteclient"] = Note ?? ""; }
		public void SetTSSuivieNoteService(string Note) { _Suivi["noteservice"] = Note ?? ""; }

		public List<Reference> GetReferences()
		{
			// Builds new Reference wrappers on every call and skips rows flagged A_Supprimer.
			return _Suivi.GetTables("ts_references").Where(t => !t.A_Supprimer).Select(t => new Reference(t)).ToList();
		}
		/// <summary>
		/// Ajoute un article (modèle et taille) au suivi et l'enregistre aussitôt si le suivi existe.
		/// </summary>
		public void AddCritmod(ContexteMetier ContexteMetier, long No_CritMod, long No_LibTaille)
		{
			TClassTable r = _Suivi.GetTables("ts_references").AddNewClassTable();
			r["no_critmod"] = No_CritMod;
			r["no_libtaille"] = No_LibTaille;
			// A ticket still being created is not saved here; its new article row goes out with
			// the ticket's own save.
			if (!IsCreation())
				Sauvegarde(ContexteMetier, false);
		}

		[ErreurAttribut(@"1 : Le client n'est pas défini
		                  2 : La date de création n'est pas définie
		                  3 : Le type de service n'est pas défini
		                  4 : Le magasin n'est pas défini
		                  5 : Le type de service n'existe plus")]
		public override List<int> ListCheckData(ContexteMetier ContexteMetier)
		{
			List<int> e = new List<int>();
			if (GetTSSuivieNoMembre() == null) e.Add(1);
			if (_Suivi["datecreation"] == null) e.Add(2);
			if (GetTSSuivieNoTSParams() == null) e.Add(3);
			else if (ContexteMetier.SqlQueryScalar<object>("SELECT 1 FROM ts_params WHERE no_ts_params = {0} AND quarantaine = 0", GetTSSuivieNoTSParams().Value) == null) e.Add(5);
			if (GetTSSuivieNoMagasin() == null) e.Add(4);
			return e;
		}
	}
}
