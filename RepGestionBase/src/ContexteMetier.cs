using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DalvaFen;
using DalvaFen.Constantes;
using IOLicence;
using logger;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace RepGestionBase
{
	/// <summary>
	/// Contexte d'un traitement métier : le traitement (progression, journal, annulation), l'accès
	/// en lecture à la base (Pool), l'utilisateur et le service, et l'écriture par instructions de
	/// réplication (SendToReplicateur) dans des transactions (Transaction / Commit / RollBack).
	/// </summary>
	public abstract class ContexteMetier : IContexteMetier, IDisposable
	{
		/// <summary>
		/// Transaction ouverte d'un contexte ; Cpt compte les Transaction() imbriquées.
		/// </summary>
		public class ContexteTransaction
		{
			public string TransactionName;
			public int Cpt;
			public event EventHandler<ContextEventCommitArgs> EvCloture;
			public event EventHandler<ContextEventCommitArgs> EvReload;

			public void OnEvCloture(ContextEventCommitArgs Args)
			{
				EvCloture?.Invoke(this, Args);
			}
			public void OnEvReload(ContextEventCommitArgs Args)
			{
				EvReload?.Invoke(this, Args);
			}
		}

		public class ContextEventCommitArgs : EventArgs
		{
			public readonly NoReturns NoReturns;
			public ContextEventCommitArgs(NoReturns NoReturns)
			{
				this.NoReturns = NoReturns;
			}
		}

		public ProgressTraitment ProgressTraitment { get; private set; }
		public ISqlConnectionsPool Pool { get; private set; }
		public IParamsValues UserParams { get; private set; }
		public Rights Rights { get; private set; }
		public bool TestingMode { get; private set; }
		public string RepNoMagasin { get; private set; }
		public int RepCaisse { get; private set; }
		public IOLicence.IOLicence IOLicence { get; private set; }
		public int NoReplicateur { get; private set; }
		public bool IsMasterRep { get; private set; }
		public bool IsProfilToken { get; private set; }
		public int NUR { get; private set; }
		public bool IsolatedMode { get; private set; }
		public string macHash { get; private set; }
		public bool ModeEcoleCaisse { get; private set; }
		public bool IsTLR { get; set; }
		/// <summary>
		/// Les tickets sont envoyés par mail plutôt qu'imprimés (réglage «OptionsTicketMailActif» de l'utilisateur).
		/// </summary>
		public bool OptionsTicketMail { get { return UserParams != null && UserParams.GetBool("OptionsTicketMailActif"); } }

		/// <summary>
		/// Nombre de jobs envoyés depuis le début de la transaction.
		/// </summary>
		protected int _Compteur = 0;
		public int Compteur { get { return _Compteur; } }

		protected ContexteMetier(
			ProgressTraitment ProgressTraitment,
			ISqlConnectionsPool Pool,
			IParamsValues UserParams,
			Rights Rights,
			bool TestingMode,
			string NoMagasin,
			int CodeCaisse,
			IOLicence.IOLicence IOLicence,
			int NoReplicateur,
			bool IsMasterRep,
			bool IsProfilToken,
			int NUR,
			bool IsolatedMode,
			string macHash,
			bool ModeEcoleCaisse)
		{
			this.ProgressTraitment = ProgressTraitment ?? new ProgressTraitment();
			this.Pool = Pool;
			this.UserParams = UserParams;
			this.Rights = Rights;
			this.TestingMode = TestingMode;
			this.RepNoMagasin = NoMagasin;
			this.RepCaisse = CodeCaisse;
			this.IOLicence = IOLicence;
			this.NoReplicateur = NoReplicateur;
			this.IsMasterRep = IsMasterRep;
			this.IsProfilToken = IsProfilToken;
			this.NUR = NUR;
			this.IsolatedMode = IsolatedMode;
			this.macHash = macHash ?? "";
			this.ModeEcoleCaisse = ModeEcoleCaisse;
		}

		public ISqlConnectionsPoolPrimaire PoolPrimaire { get { return Pool; } }
		public ULog Logs { get { return ProgressTraitment.Logs; } }

		/// <summary>
		/// Filtre de l'utilisateur du contexte (ses filtres imposés) avec les choix donnés en XML.
		/// </summary>
		public Filters.UserFilterComponent CreateFilter(string xml)
		{
			Filters.UserFilterComponent f = new Filters.UserFilterComponent(this);
			f.XMLFilter = xml;
			return f;
		}

		#region Réplication
		public abstract NoReturns SendToReplicateur(
			Instructions Instructions,
			RepPriorities RepPriorities = RepPriorities.Normal,
			JobTypes JobTypes = JobTypes.RegleGenerale,
			string[] No_Magasins = null,
			bool Differee = false
		);
		public NoReturns SendToReplicateur(
			Instruction Instruction,
			RepPriorities RepPriorities = RepPriorities.Normal,
			JobTypes JobTypes = JobTypes.RegleGenerale,
			string[] No_Magasins = null,
			bool Differee = false
		)
		{
			return SendToReplicateur(new Instructions { Instruction }, RepPriorities, JobTypes, No_Magasins, Differee);
		}
		public abstract NoReturns SendToReplicateur(RepJob Job);
		/// <summary>
		/// Les instructions partent par jobs de Taille instructions au plus.
		/// </summary>
		public NoReturns SendToReplicateur(int Taille, Instructions Instructions, RepPriorities RepPriorities = RepPriorities.Normal, JobTypes JobTypes = JobTypes.RegleGenerale, string[] No_Magasins = null, bool Differee = false)
		{
			NoReturns res = new NoReturns();
			for (int i = 0; i < Instructions.Count; i += Taille)
				res.Add(SendToReplicateur(new Instructions(Instructions.GetRange(i, Math.Min(Taille, Instructions.Count - i))), RepPriorities, JobTypes, No_Magasins, Differee));
			return res;
		}
		/// <summary>
		/// transactional faux : les instructions partent hors de la transaction ouverte, par une
		/// autre connexion.
		/// </summary>
		public NoReturns SendToReplicateur(Instructions Instructions, RepPriorities RepPriorities, string[] magasins, bool transactional)
		{
			if (transactional || !IsTransaction)
				return SendToReplicateur(Instructions, RepPriorities, JobTypes.RegleGenerale, magasins);
			using (ContexteMetier autre = GetNewConnexion())
				return autre.SendToReplicateur(Instructions, RepPriorities, JobTypes.RegleGenerale, magasins);
		}
		public NoReturns SendToReplicateur(Instructions Instructions, RepPriorities RepPriorities, JobTypes JobTypes, string[] magasins, bool Differee, bool transactional)
		{
			if (transactional || !IsTransaction)
				return SendToReplicateur(Instructions, RepPriorities, JobTypes, magasins, Differee);
			using (ContexteMetier autre = GetNewConnexion())
				return autre.SendToReplicateur(Instructions, RepPriorities, JobTypes, magasins, Differee);
		}
		public abstract ContexteTransaction Transaction(bool Reload = true);
		public abstract NoReturns Commit();
		public abstract void RollBack();
		public abstract bool IsTransaction { get; }
		public abstract ContexteMetier GetNewConnexion();
		public virtual void Dispose() { }

		public virtual string SendFilesToReplicateur(string filename, string filename_to = null)
		{
			throw new NotSupportedException();
		}
		public virtual string SendFilesToReplicateur(Stream data, string filename_to = null)
		{
			throw new NotSupportedException();
		}
		public virtual void EnqueueWork(RepQueuedWork Work, DateTime executionDate = default(DateTime))
		{
			throw new NotSupportedException();
		}
		#endregion

		public virtual ParamsSet ParamsSet { get { return null; } }
		public virtual UCacheStore CacheStore { get { return null; } }
		public virtual RepClient.Api.ApiClientsManager APIs { get { return null; } }
		/// <summary>
		/// L'API web du service de la session (RepStream.WebAPI côté client).
		/// </summary>
		protected RepClient.WebAPI _WebAPI;
		public RepClient.WebAPI WebAPI { get { return _WebAPI; } }
		public virtual string TmpExePath { get { return Path.GetTempPath(); } }

		public string GetTempFilename()
		{
			return Path.Combine(TmpExePath, Guid.NewGuid().ToString("N") + ".tmp");
		}

		#region Progression et journal
		public void IncProgress(int Nb = 1)
		{
			ProgressTraitment.Stats.CurrentNbMade += Nb;
		}
		public void AddLogWarning(string Message)
		{
			Logs.Warning(Message);
		}
		public ProgressTraitment.DoLogToken Doing(string LogInformation, params object[] Args)
		{
			return ProgressTraitment.Doing(LogInformation, Args);
		}
		public ProgressTraitment.DoLogToken LogDoing(string LogInformation, params object[] Args)
		{
			return ProgressTraitment.LogDoing(LogInformation, Args);
		}
		/// <summary>
		/// Journal nommé le temps d'un using (ProgressTraitment.UseLog).
		/// </summary>
		public ProgressTraitment.LogSwitch UseLog(string logName = null, bool? sendLog = null, bool changeCtx = false, bool changeProcess = false, bool permanent = false)
		{
			return ProgressTraitment.UseLog(logName, sendLog, changeCtx, changeProcess, permanent);
		}
		public ProgressTraitment.LogSwitch UseLog(string logName, bool? sendLog, bool changeCtx, bool changeProcess, bool permanent, string logTxt, params object[] args)
		{
			return ProgressTraitment.UseLog(logName, sendLog, changeCtx, changeProcess, permanent, logTxt, args);
		}
		public ProgressTraitment.LogSwitch UseLog(ULog log, bool permanent = false)
		{
			return ProgressTraitment.UseLog(log, permanent);
		}
		#endregion

		#region Lecture SQL
		/// <summary>
		/// Première colonne de la première ligne (null si aucune ligne ou NULL).
		/// </summary>
		public object SQLReader(string SQL)
		{
			SQLDirectReader reader = new SQLDirectReader(Pool, SQL);
			reader.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
			reader.Execute(ProgressTraitment);
			return reader.ContextReturnData is DBNull ? null : reader.ContextReturnData;
		}
		/// <summary>
		/// Appelle Traitement pour chaque ligne.
		/// </summary>
		public void SQLReader(string SQL, Action<SQLReaderResult> Traitement)
		{
			_Lire(new SQLQuery(0, SQL), Traitement);
		}
		/// <summary>
		/// Lecture reprise jusqu'à Essais fois si elle échoue avant sa première ligne, après une
		/// attente de Attente ms, allongée de Increment ms à chaque essai.
		/// </summary>
		public void SQLReader(string SQL, int Essais, int Attente, int Increment, Action<SQLReaderResult> Traitement)
		{
			for (int essai = 1; ; essai++)
			{
				bool lu = false;
				try
				{
					SQLReader(SQL, data => { lu = true; Traitement(data); });
					return;
				}
				catch (DbException)
				{
					if (lu || essai >= Essais) throw;
				}
				System.Threading.Thread.Sleep(Attente + (essai - 1) * Increment);
			}
		}

		/// <summary>
		/// Traitement reçoit le résultat une fois et lit lui-même les lignes, que les Get de la requête lisent.
		/// </summary>
		public void SQLReader(RequeteSQL SQL, Action<SQLReaderResult> Traitement)
		{
			SQLDirectReader reader = new SQLDirectReader(Pool, SQL);
			reader.DatasTraitment += (r, data) =>
			{
				SQL.Reader = data.DataReader;
				Traitement(data);
			};
			reader.Execute(ProgressTraitment);
		}
		/// <summary>
		/// Traitement reçoit le lecteur et son résultat une fois, et lit lui-même les lignes.
		/// </summary>
		public void SQLReader(string SQL, Action<SQLDirectReader, SQLReaderResult> Traitement)
		{
			SQLDirectReader reader = new SQLDirectReader(Pool, SQL);
			reader.DatasTraitment += (r, data) => Traitement(r, data);
			reader.Execute(ProgressTraitment);
		}

		/// <summary>
		/// Traitement reçoit un lecteur sans requête dont la connexion (SQLConnection) est ouverte,
		/// pour y lancer ses propres lectures.
		/// </summary>
		public void SQLReader(Action<SQLDirectReader> Traitement)
		{
			SQLDirectReader reader = new SQLDirectReader(Pool, new SQLQuery[0]);
			reader.RawTraitement += r => Traitement(r);
			reader.Execute(ProgressTraitment);
		}

		void _Lire(SQLQuery Query, Action<SQLReaderResult> Traitement)
		{
			SQLDirectReader reader = new SQLDirectReader(Pool, Query);
			reader.DatasTraitment += (r, data) =>
			{
				while (data.DataReader.Read())
				{
					r.CancelCheck();
					Traitement(data);
				}
			};
			reader.Execute(ProgressTraitment);
		}

		/// <summary>
		/// Requête dont les {0}, {1}... deviennent des paramètres ; un tableau (autre que d'octets)
		/// en donne un par élément, pour « IN ({0}) ».
		/// </summary>
		static SQLQuery _Requete(string SQL, object[] Args)
		{
			if (Args == null || Args.Length == 0)
				return new SQLQuery(0, SQL);
			SQLQuery q = new SQLQuery(0, Regex.Replace(SQL, @"\{(\d+)\}", m =>
			{
				int n = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
				if (n < Args.Length && Args[n] is Array liste && !(liste is byte[]))
					return liste.Length == 0 ? "NULL" : string.Join(", ", Enumerable.Range(0, liste.Length).Select(j => "@a" + n + "_" + j));
				return "@a" + m.Groups[1].Value;
			}));
			for (int i = 0; i < Args.Length; i++)
				if (Args[i] is Array liste && !(liste is byte[]))
					for (int j = 0; j < liste.Length; j++)
						q.Parameters.Add(new KeyValuePair<string, object>("a" + i + "_" + j, liste.GetValue(j) ?? DBNull.Value));
				else
					q.Parameters.Add(new KeyValuePair<string, object>("a" + i.ToString(CultureInfo.InvariantCulture), Args[i] ?? DBNull.Value));
			return q;
		}
		static T _Convertir<T>(object Valeur)
		{
			if (Valeur == null || Valeur is DBNull) return default(T);
			Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
			if (t.IsInstanceOfType(Valeur)) return (T)Valeur;
			return (T)Convert.ChangeType(Valeur, t, CultureInfo.InvariantCulture);
		}

		public T SqlQueryScalar<T>(string SQL, params object[] Args)
		{
			object res = null;
			_Lire(_Requete(SQL, Args), data => { if (res == null) res = data.DataReader.GetValue(0); });
			return _Convertir<T>(res);
		}
		public List<T> SqlList<T>(string SQL, params object[] Args)
		{
			List<T> res = new List<T>();
			_Lire(_Requete(SQL, Args), data => res.Add(_Convertir<T>(data.DataReader.GetValue(0))));
			return res;
		}
		public Dictionary<K, V> SqlMap<K, V>(string SQL, params object[] Args)
		{
			Dictionary<K, V> res = new Dictionary<K, V>();
			_Lire(_Requete(SQL, Args), data => res[_Convertir<K>(data.DataReader.GetValue(0))] = _Convertir<V>(data.DataReader.GetValue(1)));
			return res;
		}
		public void SqlForEach(string SQL, Action<DataVega> Traitement, params object[] Args)
		{
			_Lire(_Requete(SQL, Args), data => Traitement(new DataVega(data.DataReader)));
		}
		public Task<List<T>> SqlListAsync<T>(string SQL, params object[] Args)
		{
			return Task.Run(() => SqlList<T>(SQL, Args));
		}
		public Task<T> SqlGetAsync<T>(string SQL, params object[] Args)
		{
			return Task.Run(() => SqlQueryScalar<T>(SQL, Args));
		}
		public Task SqlForEachAsync(string SQL, Action<DataVega> Traitement, params object[] Args)
		{
			return Task.Run(() => SqlForEach(SQL, Traitement, Args));
		}
		public Task SqlForEachAsync(string SQL, Func<DataVega, Task> Traitement, params object[] Args)
		{
			return Task.Run(() => SqlForEach(SQL, d => Traitement(d).GetAwaiter().GetResult(), Args));
		}
		#endregion

		/// <summary>
		/// Coupe la valeur à la taille de la colonne Table.Champ du schéma de la base.
		/// </summary>
		public string ALaBonneTaille(string Valeur, string Table, string Champ)
		{
			if (Valeur == null) return null;
			DescriptionChamp champ = Pool?.BaseSchema?[Table]?[Champ];
			if (champ == null || champ.Taille <= 0) return Valeur;
			return champ.Limiter(Valeur);
		}
	}
}
