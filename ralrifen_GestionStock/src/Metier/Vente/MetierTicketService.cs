/*
 * Loads and checks ts_params rows, each a service sold on a ticket, through the CMetier base using
 * a single table. Constructing an object hooks the load event that turns the infoservice XML
 * column into a CInfoService, and SauveXML writes it back; edits to InfoService reach the row only
 * through that call. GestionVente loads every active row that has an article and indexes the rows
 * by no_critmod for lookups during a sale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RepGestionBase;
using RepMetier;
using TemplateObjet;

namespace ralrifen_GestionStock.Metier.Vente
{
	/// <summary>
	/// Service vendu au ticket (table ts_params) : l'article qui le porte (no_critmod) et le ticket
	/// de service à imprimer (InfoService, gardé en XML dans infoservice).
	/// </summary>
	public class MetierTicketService : CMetier
	{
		[Serializable]
		public class CInfoService : SerializableXml<CInfoService>
		{
			public string Titre = "";
			/// <summary>
			/// Starts as an empty array, so a new CInfoService never has null text lines.
			/// </summary>
			public string[] TextTicket = new string[0];
			public bool DemanderUneDate;
			public int NombreDeCopy = 1;
			public bool Suivi;
			public bool SMS;
			public string SmsMessage = "";
			public bool Email;
		}

		/// <summary>
		/// These values are the error codes ListCheckData returns, matching entries 1 and 2 of its
		/// ErreurAttribut text.
		/// </summary>
		public enum DefaultCheckMessage
		{
			Libelle = 1,
			RegimeTVA = 2
		}

		/// <summary>
		/// Services de la base, par article, pour la saisie des ventes.
		/// </summary>
		public class GestionVente
		{
			readonly Dictionary<long, MetierTicketService> _Services = new Dictionary<long, MetierTicketService>();

			public void Load(ContexteMetier ContexteMetier)
			{
				_Services.Clear();
				// Only rows with an article and quarantaine = 0 are kept, and each number then
				// costs one more load query.
				foreach (long no in ContexteMetier.SqlList<long>("SELECT no_ts_params FROM ts_params WHERE no_critmod IS NOT NULL AND quarantaine = 0 ORDER BY no_ts_params"))
				{
					MetierTicketService m = LoadFromTicketService(ContexteMetier, no);
					// Value cannot fail here, because the query excludes a null no_critmod. If two
					// rows share a no_critmod, the later one wins: rows 4 and 9, both on 120,
					// leave row 9.
					_Services[m.GetTicketServiceNoCritMod().Value] = m;
				}
			}
			public bool IsService(long No_CritMod)
			{
				return _Services.ContainsKey(No_CritMod);
			}
			public MetierTicketService GetMetierTicketService(long No_CritMod)
			{
				return _Services.TryGetValue(No_CritMod, out MetierTicketService m) ? m : null;
			}
		}

		CInfoService _InfoService = new CInfoService();
		public CInfoService InfoService { get { return _InfoService; } }

		public MetierTicketService()
		{
			// Hooked in the constructor so that every Load parses the XML again; a null or empty
			// column gives the default settings, such as one copy.
			EvApresLoad += (s, e) =>
			{
				string xml = (string)ClassTables[0]["infoservice"];
				_InfoService = string.IsNullOrEmpty(xml) ? new CInfoService() : CInfoService.LoadFromXML(xml);
			};
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable("ts_params"), ContexteCMetier) };
		}

		public static MetierTicketService LoadFromTicketService(ContexteMetier ContexteMetier, long No_TSParams)
		{
			MetierTicketService m = new MetierTicketService();
			m.Load(ContexteMetier, new ChampWhere("ts_params", "ts_params.no_ts_params = " + No_TSParams));
			return m;
		}
		public static MetierTicketService LoadFromTicketService(ContexteMetier ContexteMetier, string No_TSParams)
		{
			// Convert.ToInt64 returns 0 for null, and throws on text that is not a number or is
			// too large for a long.
			return LoadFromTicketService(ContexteMetier, Convert.ToInt64(No_TSParams));
		}

		public long? GetTicketServiceNoTSParams() { return (long?)ClassTables[0]["no_ts_params"]; }
		public string GetTicketServiceLibelle() { return (string)ClassTables[0]["libelle"] ?? ""; }
		public void SetTicketServiceLibelle(string Libelle) { ClassTables[0]["libelle"] = Libelle ?? ""; }
		public long? GetTicketServiceNoCritMod() { return (long?)ClassTables[0]["no_critmod"]; }
		public void SetTicketServiceNoCritMod(long? No_CritMod) { ClassTables[0]["no_critmod"] = No_CritMod; }

		/// <summary>
		/// Écrit InfoService dans la fiche (à faire avant la sauvegarde).
		/// </summary>
		public void SauveXML()
		{
			ClassTables[0]["infoservice"] = _InfoService.ToXml();
		}

		[ErreurAttribut(@"1 : Le libellé du service n'est pas renseigné
		                  2 : Le service n'a pas d'article (régime de TVA)")]
		public override List<int> ListCheckData(ContexteMetier ContexteMetier)
		{
			List<int> erreurs = new List<int>();
			// Both checks always run, so a blank libellé and no article give [1, 2]; an empty list
			// means the row passes.
			if (string.IsNullOrWhiteSpace(GetTicketServiceLibelle())) erreurs.Add((int)DefaultCheckMessage.Libelle);
			if (GetTicketServiceNoCritMod() == null) erreurs.Add((int)DefaultCheckMessage.RegimeTVA);
			return erreurs;
		}
	}
}
