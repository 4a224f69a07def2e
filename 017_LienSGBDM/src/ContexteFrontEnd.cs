/*
 * Provides the front-end business context: each constructor feeds the base context from the global
 * SGBDM replicator state (rights, token, licence, service flags) and the current user's
 * parameters, then binds the shared replicator stream, its web API and the shared caches.
 * Replication work flows through it: SendToReplicateur and SendFilesToReplicateur forward
 * instructions, jobs and files to the replicator, tagged with the open transaction's name if any.
 * Transaction, Commit and RollBack drive a server-side transaction through TRANSACTION, COMMIT and
 * ROLLBACK queries, sharing one _ContexteTransaction guarded by _Mutex. GetNewConnexion hands out
 * a sibling context on a pooled SQL connection that Dispose gives back to that pool.
 */
using System;
using System.IO;
using System.Data.Common;
using System.Windows.Forms;
using logger;
using DalvaFen.Constantes;
using DalvaFen;
using Constantes = DalvaFen.Constantes;
using RepClient;
using RepMetier;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using NetworkLayer.Comm;
using LoadResources;


namespace LienSGBDM
{
	/// <summary>
	/// Contexte métier FrontEnd.
	/// </summary>
	public class ContexteFrontEnd : RepGestionBase.ContexteMetier
    {
		/// <summary>
		/// Guards _ContexteTransaction so that replicator sends and transaction begin, commit and
		/// rollback do not interleave on the same context.
		/// </summary>
		readonly object _Mutex = new object();
		/// <summary>
		/// Open server-side transaction, or null when none; its Cpt counts nested Transaction()
		/// calls still awaiting their Commit.
		/// </summary>
		private RepGestionBase.ContexteMetier.ContexteTransaction _ContexteTransaction = null;
		public readonly RepClient.RepStream RepStream;
		private readonly RepGestionBase.UCacheStore _CacheStore;

		public override TemplateObjet.ParamsControl.ParamsSet ParamsSet
		{
			get
			{
				// Parameters come from the global parameter set, not from this instance.
				return Parametre.Params.Set;
			}
		}
		public override RepGestionBase.UCacheStore CacheStore
		{
			get
			{
				return _CacheStore;
			}
		}
		public override RepClient.Api.ApiClientsManager APIs
		{
			get
			{
				return RepStream.APIs;
			}
		}
		/// <summary>
		/// Constructeur interne pour l'utilitaire de requêtes
		/// </summary>
		public ContexteFrontEnd(ProgressTraitment ProgressTraitment)
			: base(
			ProgressTraitment,
			SGBDM.ListeConnexions,
			Parametre.CurrentUser.Params,
			SGBDM.Replicateur.CurrentRights,
			SGBDM.Replicateur.CurrentService.TestingMode,
			SGBDM.Replicateur.CurrentToken.NoMagasin,
			SGBDM.Replicateur.CurrentToken.CodeCaisse,
			SGBDM.Replicateur.CurrentLicence,
			SGBDM.Replicateur.CurrentService.NoReplicateur,
			SGBDM.Replicateur.CurrentService.IsMasterRep,
			SGBDM.Replicateur.CurrentUser.ProfilToken == global::IOLicence.TokenKind.Profil,
			SGBDM.Replicateur.CurrentService.NUR,
			SGBDM.Replicateur.CurrentService.IsolatedMode,
			SGBDM.Replicateur.CurrentUser.macHash,
			SGBDM.Replicateur.CurrentService.ModeEcoleCaisse
		)
		{
			// All constructors bind the same global replicator stream, its web API and the shared
			// caches, so every context built here talks to one replicator.
			RepStream = SGBDM.Replicateur;
			_WebAPI = this.RepStream.WebAPI;
			_CacheStore = SGBDM.Caches;
		}
		/// <summary>
		/// Constructeur papa usuel
		/// </summary>
		public ContexteFrontEnd(ProgressTraitment ProgressTraitment,DbConnection SQLConnection)
			: base(
			ProgressTraitment,
			new global::RepGestionSQL.SqlDirectConnection(SGBDM.ListeConnexions, SQLConnection),
			Parametre.CurrentUser.Params,
			SGBDM.Replicateur.CurrentRights,
			SGBDM.Replicateur.CurrentService.TestingMode,
			SGBDM.Replicateur.CurrentToken.NoMagasin,
			SGBDM.Replicateur.CurrentToken.CodeCaisse,
			SGBDM.Replicateur.CurrentLicence,
			SGBDM.Replicateur.CurrentService.NoReplicateur,
			SGBDM.Replicateur.CurrentService.IsMasterRep,
			SGBDM.Replicateur.CurrentUser.ProfilToken == global::IOLicence.TokenKind.Profil,
			SGBDM.Replicateur.CurrentService.NUR,
			SGBDM.Replicateur.CurrentService.IsolatedMode,
			SGBDM.Replicateur.CurrentUser.macHash,
			SGBDM.Replicateur.CurrentService.ModeEcoleCaisse
		)
		{
			RepStream = SGBDM.Replicateur;
			_WebAPI = this.RepStream.WebAPI;
			_CacheStore = SGBDM.Caches;
		}
		/// <summary>
		/// Constructeur papa usuel
		/// </summary>
		public ContexteFrontEnd(global::RepGestionSQL.SQLDirectReader Source)
			: base(
			Source,
			new global::RepGestionSQL.SqlDirectConnection(SGBDM.ListeConnexions, Source.SQLConnection),
			Parametre.CurrentUser.Params,
			SGBDM.Replicateur.CurrentRights,
			SGBDM.Replicateur.CurrentService.TestingMode,
			SGBDM.Replicateur.CurrentToken.NoMagasin,
			SGBDM.Replicateur.CurrentToken.CodeCaisse,
			SGBDM.Replicateur.CurrentLicence,
			SGBDM.Replicateur.CurrentService.NoReplicateur,
			SGBDM.Replicateur.CurrentService.IsMasterRep,
			SGBDM.Replicateur.CurrentUser.ProfilToken == global::IOLicence.TokenKind.Profil,
			SGBDM.Replicateur.CurrentService.NUR,
			SGBDM.Replicateur.CurrentService.IsolatedMode,
			SGBDM.Replicateur.CurrentUser.macHash,
			SGBDM.Replicateur.CurrentService.ModeEcoleCaisse
		)
		{
			RepStream = SGBDM.Replicateur;
			_WebAPI = this.RepStream.WebAPI;
			_CacheStore = SGBDM.Caches;
		}

		/// <summary>
		/// A static helper is needed because it runs inside the base-constructor argument list,
		/// before the instance exists; the tracker is labelled "Traitement UI" and writes into the
		/// CMetier's log.
		/// </summary>
		private static ProgressTraitment CreateTraitment(CMetier cmetier)
		{
			var log = cmetier.Logs;
			var pt = new ProgressTraitment(LString.From("Traitement UI"), null, log);
			return pt;
		}
		/// <summary>
		/// Constructeur interne pour l'utilitaire de requêtes
		/// </summary>
		public ContexteFrontEnd(CMetier CMetier)
			: base(
			CreateTraitment(CMetier),
			SGBDM.ListeConnexions,
			Parametre.CurrentUser.Params,
			SGBDM.Replicateur.CurrentRights,
			SGBDM.Replicateur.CurrentService.TestingMode,
			SGBDM.Replicateur.CurrentToken.NoMagasin,
			SGBDM.Replicateur.CurrentToken.CodeCaisse,
			SGBDM.Replicateur.CurrentLicence,
			SGBDM.Replicateur.CurrentService.NoReplicateur,
			SGBDM.Replicateur.CurrentService.IsMasterRep,
			SGBDM.Replicateur.CurrentUser.ProfilToken == global::IOLicence.TokenKind.Profil,
			SGBDM.Replicateur.CurrentService.NUR,
			SGBDM.Replicateur.CurrentService.IsolatedMode,
			SGBDM.Replicateur.CurrentUser.macHash,
			SGBDM.Replicateur.CurrentService.ModeEcoleCaisse
		)
		{
			RepStream = SGBDM.Replicateur;
			_WebAPI = this.RepStream.WebAPI;
			_CacheStore = SGBDM.Caches;
		}
		/// <summary>
		/// Constructeur interne pour l'utilitaire de requêtes
		/// </summary>
		public ContexteFrontEnd(ProgressTraitment ProgressTraitment, CMetier CMetier)
			: base(
			ProgressTraitment,
			SGBDM.ListeConnexions,
			Parametre.CurrentUser.Params,
			SGBDM.Replicateur.CurrentRights,
			SGBDM.Replicateur.CurrentService.TestingMode,
			SGBDM.Replicateur.CurrentToken.NoMagasin,
			SGBDM.Replicateur.CurrentToken.CodeCaisse,
			SGBDM.Replicateur.CurrentLicence,
			SGBDM.Replicateur.CurrentService.NoReplicateur,
			SGBDM.Replicateur.CurrentService.IsMasterRep,
			SGBDM.Replicateur.CurrentUser.ProfilToken == global::IOLicence.TokenKind.Profil,
			SGBDM.Replicateur.CurrentService.NUR,
			SGBDM.Replicateur.CurrentService.IsolatedMode,
			SGBDM.Replicateur.CurrentUser.macHash,
			SGBDM.Replicateur.CurrentService.ModeEcoleCaisse
		)
		{
			RepStream = SGBDM.Replicateur;
			_WebAPI = this.RepStream.WebAPI;
			_CacheStore = SGBDM.Caches;
		}
		/// <summary>
		/// Envoi des fichiers au réplicateur
		/// </summary>
        public override string SendFilesToReplicateur(string filename, string filename_to=null)
		{
			// Without a target name the file keeps its own name minus the directory, e.g.
			// C:\tmp\a.xml is sent as a.xml.
			if (filename_to == null)
				filename_to = Path.GetFileName(filename);
			return this.RepStream.UploadFile(this.ProgressTraitment, filename, filename_to, true, 10);
		}

        public override string SendFilesToReplicateur(Stream data, string filename_to = null)
        {
			// Stages the stream in a temporary file so the path-based upload can be reused; the
			// stream is read from its current position to its end.
			var tmpfn = Path.GetTempFileName();
			try
			{
				using (var outstream = File.Create(tmpfn))
				{
					data.CopyTo(outstream);
				}
				// Without a target name a fresh GUID is used rather than the temporary file's
				// name.
				return this.SendFilesToReplicateur(tmpfn, filename_to == null ? Guid.NewGuid().ToString() : filename_to);
			}
			finally
			{
				// Runs whether or not the upload succeeds, so no temporary copy is left behind.
				File.Delete(tmpfn);
			}
        }

		/// <summary>
		/// Envoi des instructions au réplicateur
		/// </summary>
		public override RepGestionBase.Replication.NoReturns SendToReplicateur(
			RepGestionBase.Replication.Instructions Instructions,
			RepPriorities RepPriorities = RepPriorities.Normal,
			Constantes.JobTypes JobTypes = Constantes.JobTypes.RegleGenerale,
			string[] No_Magasins = null,
			bool Differee = false
		)
		{
			lock(_Mutex)
			{
				try
				{
					// The instructions are tagged with the open transaction's name, or an empty
					// string outside a transaction.
					RepClient.RepMessage msg = global::LienSGBDM.SGBDM.SendToReplicateur(
						ProgressTraitment, ReturnNameFile(),
						Instructions, RepPriorities, JobTypes, No_Magasins, Differee
					);
					// Any answer code other than OK becomes a RepException carrying the message.
					if (msg.AnswerCode != RepAnswerCode.OK) throw new RepGestionBase.RepException(msg);
                    // _Compteur counts successful sends since the last Transaction() start, which
                    // resets it to 0.
                    _Compteur += 1;
					// On success StrErr carries the serialized NoReturns result rather than an
					// error text.
					return TemplateObjet.SerializableXml<RepGestionBase.Replication.NoReturns>.LoadFromXML(msg.StrErr);
				}
				catch
				{
					// Any failure drops the local transaction context without sending ROLLBACK, so
					// IsTransaction turns false and a later Commit throws.
					_ContexteTransaction = null;
					throw;
				};
			}
		}

		private String ReturnNameFile()
		{
			if (_ContexteTransaction == null || _ContexteTransaction.TransactionName == null) return "";
			return _ContexteTransaction.TransactionName;
		}

		/// <summary>
		/// Envoi d'un fichier RepJob au réplicateur
		/// </summary>
		public override RepGestionBase.Replication.NoReturns SendToReplicateur(RepGestionBase.Replication.RepJob Job)
		{
			// Ne pas utiliser Transaction() car le fait de le faire dans une transaction créé le journal absent du fichier source
			lock (_Mutex)
			{
				try
				{
					// Stamps the job with the open transaction's name, empty when none, before it
					// is sent.
					Job.NomDeTransation = ReturnNameFile();
					RepClient.RepMessage msg = global::LienSGBDM.SGBDM.SendToReplicateur(ProgressTraitment, Job);
					if (msg.AnswerCode != RepAnswerCode.OK) throw new RepGestionBase.RepException(msg);
					_Compteur += 1;
					return TemplateObjet.SerializableXml<RepGestionBase.Replication.NoReturns>.LoadFromXML(msg.StrErr);
				}
				catch
				{
					// Same failure rule as the instruction overload: the local transaction context
					// is dropped.
					_ContexteTransaction = null;
					throw;
				};
			}
		}

		public override void EnqueueWork(RepQueuedWork Work, DateTime executionDate = default(DateTime))
		{
			// Not under _Mutex and not tied to the transaction; the work is queued on the
			// replicator with the optional execution date, default(DateTime) when omitted.
			SGBDM.Replicateur.EnqueueWork(ProgressTraitment, Work, executionDate);
		}


		public override bool IsTransaction
		{
			get
			{
				lock (_Mutex)
					return _ContexteTransaction != null;
			}
		}

		/// <summary>
		/// Valide une transaction
		/// </summary>
		public override RepGestionBase.Replication.NoReturns Commit()
		{
			RepGestionBase.ContexteMetier.ContexteTransaction cxt = null;
			RepGestionBase.ContexteMetier.ContextEventCommitArgs args = null;
			try
			{
				lock (_Mutex)
				{
					if (_ContexteTransaction == null) throw new FENBEZO_Exception(16777375);
					// Contrôle si il y a imbrication, le DEBUT efface la pile de compteurs de transactions imbriquées 
					_ContexteTransaction.Cpt -= 1;
					// Only the outermost Commit talks to the server: after two Transaction() calls
					// Cpt is 2, the first Commit brings it to 1 and returns an empty NoReturns,
					// the second brings it to 0 and sends COMMIT.
					if (_ContexteTransaction.Cpt == 0)
						try
						{
							RepClient.RepMessage answer = null;
							// While COMMIT is in flight, notices tagged with the transaction name
							// feed progress through _NetworkNoticeHandler; the finally removes the
							// interception even if Send throws.
							RepStream.InterceptNotice(_ContexteTransaction.TransactionName, _NetworkNoticeHandler);
							try
							{
								VNWPacket pkt = VNWPacket.BuildQuery("COMMIT", _ContexteTransaction.TransactionName);
								pkt.SetEncryption(VNWCrypting.None);
								answer = global::LienSGBDM.SGBDM.Replicateur.Send(
									ProgressTraitment, pkt
								);
							}
							finally
							{
								RepStream.StopInterceptNotice(_ContexteTransaction.TransactionName, _NetworkNoticeHandler);
							}
							if (answer != null && answer.AnswerCode != RepAnswerCode.OK)
							{
								// A server error whose text contains the user-cancel phrase
								// surfaces as CancelException; any other error is a RepException.
								if (answer.StrErr.IndexOf("Annulation demandée par l'utilisateur", 0) < 0)
								{
									throw new RepGestionBase.RepException(answer);
								}
								else
								{
									throw new CancelException();
								}
							}
							RepGestionBase.Replication.NoReturns NoReturns = TemplateObjet.SerializableXml<RepGestionBase.Replication.NoReturns>.LoadFromXML(answer.StrErr);
							// Appel d'après sur le close
							args = new global::RepGestionBase.ContexteMetier.ContextEventCommitArgs(NoReturns);
							// Kept so the closing event can fire in the outer finally, after the
							// lock is released.
							cxt = _ContexteTransaction;

							// Reload subscribers receive the commit results while the lock is
							// still held.
							_ContexteTransaction.OnEvReload(args);
							return NoReturns;
						}
						finally
						{
							// Once the outermost Commit is reached the context is cleared, whether
							// COMMIT succeeded or failed.
							_ContexteTransaction = null;
						}
					return new RepGestionBase.Replication.NoReturns();
				}
			}
			finally
			{
				// cxt is set only after a successful COMMIT answer has been parsed, so OnEvCloture
				// is raised only then, and outside the lock.
				if (cxt != null)
					cxt.OnEvCloture(args);
			}
		}
		private bool _NetworkNoticeHandler(VNWClient Source, string Notice, string NoticeMsg)
		{
			// The notice text is read as the number of items done so far; unparsable text counts
			// as 0.
			int nb_made = 0;
			try
			{
				nb_made = Convert.ToInt32(NoticeMsg);
			}
			catch { }
			// Adding the difference sets CurrentNbMade to the reported value: with 40 recorded and
			// a notice of 55, it adds 15 and ends at 55.
			this.ProgressTraitment.Stats.CurrentNbMade += (nb_made - this.ProgressTraitment.Stats.CurrentNbMade);
			return false;
		}
		/// <summary>
		/// Annule une transaction
		/// </summary>
		public override void RollBack()
		{
			lock (_Mutex)
			{
				try
				{
					// ROLLBACK is sent once for the whole transaction regardless of nesting depth;
					// without an open transaction nothing is sent.
					if (_ContexteTransaction != null)
					{
						VNWPacket Pkt = VNWPacket.BuildQuery("ROLLBACK", ReturnNameFile());
						Pkt.SetEncryption(VNWCrypting.None);
						RepClient.RepMessage answer = global::LienSGBDM.SGBDM.Replicateur.Send(ProgressTraitment, Pkt);
						if (answer.AnswerCode != RepAnswerCode.OK)
							throw new RepGestionBase.RepException(answer);
					}
				}
				finally
				{
					// The context is cleared even when the ROLLBACK answer is an error.
					_ContexteTransaction = null;
				}
			}
		}
		/// <summary>
		/// Gestion de la transaction
		/// </summary>
		/// <param name="Reload">Demander un rechargement complet de la BAL au moment du commit</param>
		public override RepGestionBase.ContexteMetier.ContexteTransaction Transaction(bool Reload = true)
		{
			lock (_Mutex)
			{
				// Only the outermost call opens the server transaction; nested calls just
				// increment Cpt on the existing context.
				if (_ContexteTransaction == null)
				{
					try
					{
						_ContexteTransaction = new global::RepGestionBase.ContexteMetier.ContexteTransaction();
						// Reload travels as its bool text; the answer's StrErr is the transaction
						// name later used by sends, COMMIT and ROLLBACK.
						VNWPacket Pkt = VNWPacket.BuildQuery("TRANSACTION", Reload.ToString());
						Pkt.SetEncryption(VNWCrypting.None);
						RepClient.RepMessage answer = global::LienSGBDM.SGBDM.Replicateur.Send(ProgressTraitment, Pkt);
						if (answer.AnswerCode != RepAnswerCode.OK)
							throw new RepGestionBase.RepException(answer);
                        _Compteur = 0;
						_ContexteTransaction.TransactionName = answer.StrErr;
					}
					catch
					{
						// If opening fails no half-open context is kept, so the next Transaction()
						// call starts over.
						_ContexteTransaction = null;
						throw;
					}
				}
				_ContexteTransaction.Cpt++;
				return _ContexteTransaction;
			}
		}
		/// <summary>
		/// Gestion du retour d'un ContextMetier
		/// </summary>
		public override void Dispose()
		{
			// Only contexts returned by GetNewConnexion hold a lent connection; clearing _LockPool
			// makes a second Dispose do nothing.
			if (_LockSqlConnection != null && _LockPool != null)
			{
				((TemplateObjet.ISqlConnectionsPoolPrimaire)_LockPool).Delock(_LockSqlConnection);
				_LockPool = null;
			}
		}
		public override global::RepGestionBase.ContexteMetier GetNewConnexion()
		{
			// Wraps a connection from this context's pool in a new context sharing the same
			// ProgressTraitment; recording the connection and pool lets that context's Dispose
			// hand it back with Delock.
			DbConnection cnx = ((TemplateObjet.ISqlConnectionsPoolPrimaire)this.Pool).GetConnection(ProgressTraitment, -1);
			var ctx = new ContexteFrontEnd(ProgressTraitment, cnx);
			ctx._LockSqlConnection = cnx;
			ctx._LockPool = Pool;
			return ctx;
		}

		public override string TmpExePath
		{
			get
			{
				// Temporary executables go to the user's temp directory.
				return System.IO.Path.GetTempPath();
			}
		}

		/// <summary>
		/// Set only by GetNewConnexion on the context it returns; null otherwise.
		/// </summary>
		private DbConnection _LockSqlConnection = null;
		private global::RepGestionSQL.ISqlConnectionsPool _LockPool = null;
	}
}
