/*
 * Loads bank deposits by their numbers. Each deposit carries the account's RIB and the bank's
 * name, address and country in nested Compte, Banque and Pays objects. Every deposit, Empty
 * included, is built by Lue from an array of twelve strings in the SELECT's column order.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using RepGestionSQL;
using TemplateObjet;

namespace InfosReaders
{
	/// <summary>
	/// Une remise en banque (table entremisebanque), avec le compte (comptebancaire) et la banque
	/// (banque) où elle est déposée.
	/// </summary>
	public class InfosRemiseEnBanque : InfosReader
	{
		public class Pays
		{
			public string Nom { get; internal set; }
		}

		public class Banque
		{
			public string Nom { get; internal set; }
			public string Adresse1 { get; internal set; }
			public string Adresse2 { get; internal set; }
			public string Adresse3 { get; internal set; }
			public string CP { get; internal set; }
			public string Ville { get; internal set; }
			public Pays Pays { get; internal set; }
		}

		public class Compte
		{
			public string RIB { get; internal set; }
			public Banque Banque { get; internal set; }
		}

		public string NoEntRemiseBanque { get; private set; }
		public string CodeRemise { get; private set; }
		public DateTime Date { get; private set; }
		public string Libelle { get; private set; }
		public Compte CompteBancaire { get; private set; }

		protected override string No { get { return NoEntRemiseBanque; } }

		/// <summary>
		/// Une remise sans code ni compte, pour une édition qui n'en trouve aucune.
		/// </summary>
		public static readonly InfosRemiseEnBanque Empty = Lue(new string[12]);

		/// <summary>
		/// v must hold twelve values in the SELECT order: number, code, date, label, RIB, bank
		/// name, three address lines, postcode, town, country. Any null becomes an empty string,
		/// and a missing date becomes DateTime.MinValue, so an all-null array gives the Empty
		/// value.
		/// </summary>
		static InfosRemiseEnBanque Lue(string[] v)
		{
			return new InfosRemiseEnBanque
			{
				NoEntRemiseBanque = (v[0] ?? "").Trim(),
				CodeRemise = v[1] ?? "",
				Date = string.IsNullOrEmpty(v[2]) ? DateTime.MinValue : Convert.ToDateTime(v[2]),
				Libelle = v[3] ?? "",
				CompteBancaire = new Compte
				{
					RIB = v[4] ?? "",
					Banque = new Banque { Nom = v[5] ?? "", Adresse1 = v[6] ?? "", Adresse2 = v[7] ?? "", Adresse3 = v[8] ?? "", CP = v[9] ?? "", Ville = v[10] ?? "", Pays = new Pays { Nom = v[11] ?? "" } }
				}
			};
		}

		/// <summary>
		/// Les remises des numéros donnés.
		/// </summary>
		public static List<InfosRemiseEnBanque> CreateFromNos(ProgressTraitment Traitment, ISqlConnectionsPool Pool, string[] Nos)
		{
			// An empty array returns at once, since an IN clause with no values would not be valid
			// SQL.
			if (Nos.Length == 0)
				return new List<InfosRemiseEnBanque>();
			object[] nos = new object[Nos.Length];
			string[] parametres = new string[Nos.Length];
			for (int i = 0; i < Nos.Length; i++)
			{
				// Each number is converted to Int64 and bound as @0, @1 and so on, so three
				// numbers give IN (@0, @1, @2). A non-numeric entry throws here, before any query
				// runs.
				nos[i] = Convert.ToInt64(Nos[i]);
				parametres[i] = "@" + i;
			}
			// The LEFT JOINs keep a deposit that has no account, bank or country; the missing
			// fields then read as empty strings.
			return Lire(Traitment, Pool, (DbDataReader r) =>
				{
					string[] v = new string[12];
					for (int i = 0; i < v.Length; i++)
						v[i] = Lit(r, i);
					return Lue(v);
				},
				"SELECT erb.no_entremisebanque, erb.code_remise, erb.date_remise, erb.libelle, cb.rib, b.nom, b.adresse1, b.adresse2, b.adresse3, b.cp, b.ville, p.pays"
				+ " FROM entremisebanque AS erb LEFT JOIN comptebancaire AS cb ON (cb.no_comptebancaire = erb.no_comptebancaire)"
				+ " LEFT JOIN banque AS b ON (b.no_banque = cb.no_banque) LEFT JOIN pays AS p ON (p.no_pays = b.no_pays)"
				+ " WHERE erb.no_entremisebanque IN (" + string.Join(", ", parametres) + ")", nos);
		}
	}
}
