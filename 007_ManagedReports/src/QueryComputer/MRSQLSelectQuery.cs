using RepGestionSQL;
using DalvaFen;
using VReport;

namespace ManagedReports.QueryComputer
{
	/// <summary>
	/// Fournit un positionnement de priorité au sein des requêtes comptables !
	/// </summary>
	public class MRSQLSelectQuery : SQLSelectQuery
	{
		/// <summary>
		/// Queries built here never cast their fields (NoCast).
		/// </summary>
		public MRSQLSelectQuery() : base(0) { }
		
		// La priorité du champs !!! Plus elle est faible, plus le champs est prioritaire !
		public VReport.Constantes.DataRelevance Relevance;
		
		// Le miss de la requête
		public int Miss;
		
		// Le miss de la racine de la requête

		private int _RootMiss = -1;
		
		/// <summary>
		/// This is computed lazily from the select fields on the first read and cached. -1 means
		/// not computed yet, and any value at or above 0 is kept for the life of the object.
		/// </summary>
		public int RootMiss
		{
			get
			{
				// Si la valeur n'est pas calculée, on la calcule !
				if(_RootMiss < 0)
				{
					// The count starts at 0 before the scan, so a query with no "'¤'" field caches
					// 0 and is not rescanned.
					_RootMiss = 0;
					int i = 0;
					
					// On recherche chaque requête élémentaire qui est une erreur
					foreach(string field in this.GetSelectFieldsCopy())
					{
						// A select field equal to the literal "'¤'" marks an elementary sub-query
						// that produced no data.
						if(field == "'¤'")
							_RootMiss += (1 << i);
					}
				}

				return _RootMiss;
			}
		}
		
		// Fonction de tri indiquant si une requête est plus pertinente que l'autre (même condition d'origine)
		// par son taux d'erreur !
		public static int MissSorter(MRSQLSelectQuery Query1, MRSQLSelectQuery Query2)
		{
			// Ascending order: a lower Miss sorts first, so the most complete query comes first.
			// Equal values return 0, which is consistent for List.Sort.
			if(Query1.Miss > Query2.Miss)
				return 1;

			if(Query1.Miss < Query2.Miss)
				return -1;
				
			return 0;
		}
		
		// Fonction de tri indiqunt si une requête est plus pertinente que l'autre (même condition d'origine)
		// par son taux d'erreur de sa racine et non de ses descendants !
		public static int RootMissSorter(MRSQLSelectQuery Query1, MRSQLSelectQuery Query2)
		{
			// The root miss takes precedence, and the total Miss only breaks ties.
			if(Query1.RootMiss > Query2.RootMiss)
				return 1;

			if(Query1.RootMiss < Query2.RootMiss)
				return -1;

			// Si les racines ont le même miss, on passe au miss total !
			return MissSorter(Query1, Query2);
		}
		
		// Fonction de tri indiquant si une requête est plus pertinente que l'autre (même condition d'origine)
		public static int PrimarySorter(MRSQLSelectQuery Query1, MRSQLSelectQuery Query2)
		{
			// Si les deux champs ont le même statut, on calcule la priorité par le Miss !
			if(Query1.Relevance == Query2.Relevance)
				return RootMissSorter(Query1, Query2);
			
			// Les champs pertinents sont toujours les prioritaires
			if(Query1.Relevance == VReport.Constantes.DataRelevance.Primary)
				return -1;
			
			// The relevances differ and Query1 is not Relevant, so Query2 is the Relevant one or
			// the better ranked one. This comparison holds only when one of the two is Relevant.
			return 1;
		}
	}
}
