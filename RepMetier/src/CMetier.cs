using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DalvaFen;
using DalvaFen.Constantes;
using LoadResources;
using logger;
using RepGestionBase;
using RepGestionBase.Replication;

namespace RepMetier
{
	/// <summary>
	/// Textes des erreurs d'un contrôle (ListCheckData) : une ligne "code : texte" par erreur.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ErreurAttribut : Attribute
	{
		public readonly string Erreurs;
		public ErreurAttribut(string Erreurs)
		{
			this.Erreurs = Erreurs;
		}
		public string Description(int Erreur)
		{
			foreach (string ligne in Erreurs.Split('\n'))
			{
				Match m = Regex.Match(ligne, @"^\s*(\d+)\s*:\s*(.*?)\s*$");
				if (m.Success && m.Groups[1].Value == Erreur.ToString())
					return m.Groups[2].Value;
			}
			return null;
		}
	}

	/// <summary>
	/// Objet métier : ses tables (NewClass), leur lecture (Load), leur contrôle (ListCheckData) et
	/// leur écriture en une transaction de réplication (Sauvegarde), avec leurs événements.
	/// </summary>
	public class CMetier
	{
		/// <summary>
		/// Ce que partagent les tables d'un même objet métier.
		/// </summary>
		public class ContexteCMetier
		{
			public CMetier CMetier;
			/// <summary>
			/// Lecture en cours (Load) : chaque ligne lue le signale (TClassTable.EvImplementation).
			/// </summary>
			public ContexteDeLecture ContexteDeLecture;
			public ContexteCMetier() { }
		}
		public class MetierEventArgs : EventArgs
		{
		}
		public class ContexteMetierEventArgs : EventArgs
		{
			public readonly ContexteMetier ContexteMetier;
			public ContexteMetierEventArgs(ContexteMetier ContexteMetier)
			{
				this.ContexteMetier = ContexteMetier;
			}
		}
		public class ContexteMetierForLoadEventArgs : ContexteMetierEventArgs
		{
			public readonly ContexteDeLecture ContexteDeLecture;
			readonly ChampWhere[] _ChampWheres;
			public ContexteMetierForLoadEventArgs(ContexteMetier ContexteMetier) : this(ContexteMetier, null, null) { }
			public ContexteMetierForLoadEventArgs(ContexteMetier ContexteMetier, ContexteDeLecture ContexteDeLecture, ChampWhere[] ChampWheres) : base(ContexteMetier)
			{
				this.ContexteDeLecture = ContexteDeLecture ?? new ContexteDeLecture();
				_ChampWheres = ChampWheres ?? new ChampWhere[0];
			}
			/// <summary>
			/// Condition de lecture de la table d'alias donné ("" si aucune).
			/// </summary>
			public string ReturnCondition(string Alias)
			{
				return _ChampWheres.FirstOrDefault(c => c.Table == Alias)?.Where ?? "";
			}
		}
		public class ContexteMetierNoReturnsEventArgs : ContexteMetierEventArgs
		{
			public readonly NoReturns NoReturns;
			public ContexteMetierNoReturnsEventArgs(ContexteMetier ContexteMetier, NoReturns NoReturns) : base(ContexteMetier)
			{
				this.NoReturns = NoReturns;
			}
		}
		/// <summary>
		/// Pendant la sauvegarde, transaction encore ouverte : les numéros générés sont connus et
		/// des instructions peuvent encore être envoyées dans la même transaction.
		/// </summary>
		public class ContexteMetierNoReturnsEnTransactionEventArgs : ContexteMetierNoReturnsEventArgs
		{
			public ContexteMetierNoReturnsEnTransactionEventArgs(ContexteMetier ContexteMetier, NoReturns NoReturns) : base(ContexteMetier, NoReturns) { }
			public ContexteMetier ContexteDeSauvegarde { get { return ContexteMetier; } }
		}
		/// <summary>
		/// Destination des jobs d'une sauvegarde.
		/// </summary>
		public class ContexteDeSauvegarde
		{
			public string[] No_Magasins;
			public void SetMagasin(long No_Magasin)
			{
				No_Magasins = new[] { No_Magasin.ToString() };
			}
		}
		public class SauvegardeBlockEventArgs : ContexteMetierEventArgs
		{
			public readonly ContexteDeSauvegarde ContexteDeSauvegarde;
			public SauvegardeBlockEventArgs(ContexteMetier ContexteMetier, ContexteDeSauvegarde ContexteDeSauvegarde) : base(ContexteMetier)
			{
				this.ContexteDeSauvegarde = ContexteDeSauvegarde;
			}
		}
		/// <summary>Codes of CheckData errors that the forms mark on their controls (MetierAdresses: 2, 15, 16).</summary>
		public static class CheckDataErrorEnum
		{
			public const int NoPayNull = 2;
			public const int NoTel1Invalid = 15;
			public const int NoTelFaxInvalid = 16;
		}
		/// <summary>Codes of CheckData errors that the reservation record marks on its controls (MetierCdeClient: 1, 2; 4 a price).</summary>
		public static class ErreurType
		{
			public const int ReferenceClient = 1;
			public const int ReferenceMagasin = 2;
			public const int TarifIncoherant = 4;
		}
		public class CheckDataEventArgs : EventArgs
		{
			public readonly int Erreur;
			public readonly string Msg;
			public CheckDataEventArgs(int Erreur, string Msg)
			{
				this.Erreur = Erreur;
				this.Msg = Msg;
			}
		}

		public event EventHandler<ContexteMetierForLoadEventArgs> EvAvantLoad;
		public event EventHandler<ContexteMetierForLoadEventArgs> EvApresLoad;
		public event EventHandler<ContexteMetierEventArgs> EvAvantSauvegarde;
		/// <summary>
		/// Avant une sauvegarde : l'objet reporte ses variables dans ses tables.
		/// </summary>
		public event EventHandler<MetierEventArgs> EvMiseAjourVariable;
		/// <summary>
		/// Dans la transaction, avant l'écriture des tables : le gestionnaire peut envoyer ses
		/// propres instructions et choisir les magasins destinataires (ContexteDeSauvegarde).
		/// </summary>
		public event EventHandler<SauvegardeBlockEventArgs> EvAvantSauvegardeBlock;
		public event EventHandler<ContexteMetierNoReturnsEnTransactionEventArgs> EvApresSauvegardeAvantCommit;
		public event EventHandler<ContexteMetierNoReturnsEventArgs> EvApresSauvegarde;

		protected readonly ContexteCMetier _ContexteCMetier = new ContexteCMetier();
		TClassTable[] _ClassTables;
		public readonly object MutexRead = new object();
		public RepPriorities RepPriorities = RepPriorities.Normal;
		public JobTypes JobTypes = JobTypes.RegleGenerale;
		/// <summary>
		/// Journal du dernier contexte qui a lu ou sauvegardé l'objet.
		/// </summary>
		public ULog Logs { get; private set; } = ULog.AppLog;

		/// <summary>
		/// Les tables sont faites tout de suite (base(false) : à la première demande ou par NewMetier).
		/// </summary>
		public CMetier() : this(true) { }
		public readonly List<PluginMetier> PluginMetiers = new List<PluginMetier>();
		public CMetier(List<PluginMetier> PluginMetiers) : this()
		{
			if (PluginMetiers != null) this.PluginMetiers = PluginMetiers;
		}
		/// <summary>
		/// Construire : les tables sont faites tout de suite (sinon à la première demande).
		/// </summary>
		public CMetier(bool Construire)
		{
			_ContexteCMetier.CMetier = this;
			if (Construire) NewMetier();
		}
		/// <summary>
		/// L'objet repart de tables neuves (un enregistrement vide à créer).
		/// </summary>
		public void NewMetier()
		{
			_ClassTables = NewClass(null, _ContexteCMetier);
		}
		/// <summary>
		/// Ce qui désigne l'objet dans les messages (ajouté tel quel après le texte).
		/// </summary>
		public virtual string GetQualification()
		{
			return "";
		}
		/// <summary>
		/// Référence de l'objet : la clé de sa table principale.
		/// </summary>
		public virtual string RetourRef()
		{
			return ClassTables.Length == 0 ? "" : Convert.ToString(ClassTables[0][ClassTables[0].ChampCle]);
		}
		/// <summary>
		/// Instructions qui suppriment l'objet de référence No_Metier, à la place de l'effacement de
		/// ses tables ; null : ses tables sont effacées.
		/// </summary>
		public virtual Instructions InstructionDelete(string No_Metier, TypeQuarantaine Quarantaine)
		{
			return null;
		}

		/// <summary>
		/// Tables de l'objet : la première est la table principale.
		/// </summary>
		protected virtual TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new TClassTable[0];
		}
		public TClassTable[] ClassTables
		{
			get
			{
				if (_ClassTables == null)
					_ClassTables = NewClass(null, _ContexteCMetier);
				return _ClassTables;
			}
			set { _ClassTables = value; }
		}

		/// <summary>
		/// L'objet lu devient une copie à créer à la prochaine sauvegarde.
		/// </summary>
		public virtual void CloneNew()
		{
			foreach (TClassTable t in ClassTables)
				t.CloneNew();
		}
		public bool IsCreation()
		{
			return ClassTables.Length == 0 || ClassTables[0].IsCreation;
		}
		public MagicField GetPrincipalMagicField(string Champ)
		{
			foreach (TClassTable t in ClassTables)
			{
				MagicField mf = t.GetMagicField(Champ);
				if (mf != null) return mf;
			}
			return null;
		}

		#region Lecture
		/// <summary>
		/// Lit la table principale par la première condition ; les suivantes s'appliquent aux tables
		/// liées de même nom. Sans ligne lue (fiche introuvable), la fiche reste vide, sans EvApresLoad.
		/// </summary>
		public virtual void Load(ContexteMetier ContexteMetier, params ChampWhere[] ChampWheres)
		{
			Logs = ContexteMetier.Logs;
			ContexteMetierForLoadEventArgs args = new ContexteMetierForLoadEventArgs(ContexteMetier, new ContexteDeLecture(), ChampWheres);
			_ContexteCMetier.ContexteDeLecture = args.ContexteDeLecture;
			EvAvantLoad?.Invoke(this, args);
			lock (MutexRead)
			{
				List<ChampWhere> autres = ChampWheres.Skip(1).ToList();
				foreach (TClassTable t in ClassTables)
				{
					ChampWhere w = ChampWheres.FirstOrDefault(c => c.Table == t.Alias);
					if (w != null)
						t.Read(ContexteMetier, w, autres);
				}
			}
			if (!IsCreation())
				EvApresLoad?.Invoke(this, args);
		}
		#endregion

		#region Contrôles
		public virtual List<int> ListCheckData(ContexteMetier ContexteMetier)
		{
			return new List<int>();
		}
		/// <summary>
		/// Texte de l'erreur, pris dans l'ErreurAttribut de ListCheckData.
		/// </summary>
		public string DescriptionError(int Erreur)
		{
			MethodInfo m = GetType().GetMethod("ListCheckData", new[] { typeof(ContexteMetier) });
			ErreurAttribut attr = m?.GetCustomAttributes(typeof(ErreurAttribut), true).OfType<ErreurAttribut>().FirstOrDefault();
			return attr?.Description(Erreur) ?? LoadPack.StringFormat("Erreur {0}", Erreur);
		}
		/// <summary>
		/// Contrôle les données ; Handler est appelé pour chaque erreur. Vrai si aucune erreur.
		/// </summary>
		public bool CheckData(ContexteMetier ContexteMetier, EventHandler<CheckDataEventArgs> Handler)
		{
			List<int> erreurs = ListCheckData(ContexteMetier) ?? new List<int>();
			foreach (int e in erreurs)
				Handler?.Invoke(this, new CheckDataEventArgs(e, DescriptionError(e)));
			return erreurs.Count == 0;
		}
		public bool CheckData(ContexteMetier ContexteMetier, ref List<int> Erreurs)
		{
			Erreurs = ListCheckData(ContexteMetier) ?? new List<int>();
			return Erreurs.Count == 0;
		}
		#endregion

		#region Écriture
		/// <summary>
		/// Contrôle puis écrit l'objet dans une transaction : les instructions de ses tables, puis
		/// EvApresSauvegardeAvantCommit, puis Commit. Une erreur annule la transaction.
		/// </summary>
		public virtual void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
		{
			BeginTransation(ContexteMetier, Reload, true);
			try
			{
				BlockSauvegarde();
				Commit();
			}
			catch
			{
				if (TransactionClient && ContexteMetier.IsTransaction)
					ContexteMetier.RollBack();
				throw;
			}
		}

		/// <summary>
		/// Sans transaction client, les instructions partent en jobs indépendants, sans transaction
		/// ouverte par la sauvegarde.
		/// </summary>
		public bool TransactionClient = true;
		/// <summary>
		/// Les jobs de la sauvegarde ne vont qu'au magasin de l'utilisateur (RepNoMagasin).
		/// </summary>
		public bool SegmentationMagasin;
		/// <summary>
		/// Nombre d'instructions par job (0 : toutes dans un job) ; ConditionCoupureInstruction
		/// décide où couper.
		/// </summary>
		public int TailleBlockInstructions = 0;
		/// <summary>
		/// Faut-il envoyer le bloc InsTemp avant d'y ajouter InsEnCours ?
		/// </summary>
		protected virtual bool ConditionCoupureInstruction(Instructions InsTemp, Instruction InsEnCours, int ConditionCoupureInstruction)
		{
			return InsTemp.Count >= ConditionCoupureInstruction;
		}

		ContexteMetier _ContexteSauvegarde;
		bool _ReloadSauvegarde;
		NoReturns _NoReturnsSauvegarde;

		/// <summary>
		/// Début d'une sauvegarde en trois temps (BeginTransation, BlockSauvegarde, Commit) :
		/// EvAvantSauvegarde, contrôle des données (Controle), ouverture de la transaction.
		/// </summary>
		protected void BeginTransation(ContexteMetier ContexteMetier, bool Reload, bool Controle)
		{
			Logs = ContexteMetier.Logs;
			EvMiseAjourVariable?.Invoke(this, new MetierEventArgs());
			EvAvantSauvegarde?.Invoke(this, new ContexteMetierEventArgs(ContexteMetier));
			if (Controle)
			{
				List<int> erreurs = ListCheckData(ContexteMetier) ?? new List<int>();
				if (erreurs.Count > 0)
					throw new LException(LoadPack.Translate("Données incorrectes :") + GetQualification() + "\n" + string.Join("\n", erreurs.Select(DescriptionError)));
			}
			_ContexteSauvegarde = ContexteMetier;
			_ReloadSauvegarde = Reload;
			_NoReturnsSauvegarde = new NoReturns();
			if (TransactionClient)
				ContexteMetier.Transaction(Reload);
		}

		/// <summary>
		/// Écrit les tables de l'objet (par blocs de TailleBlockInstructions) et reprend les numéros
		/// générés.
		/// </summary>
		protected void BlockSauvegarde()
		{
			ContexteMetier ctx = _ContexteSauvegarde;
			ContexteDeSauvegarde destination = new ContexteDeSauvegarde { No_Magasins = SegmentationMagasin ? new[] { ctx.RepNoMagasin } : null };
			EvAvantSauvegardeBlock?.Invoke(this, new SauvegardeBlockEventArgs(ctx, destination));
			Instructions instructions = new Instructions();
			Instructions suppression = ClassTables.Length > 0 && ClassTables[0].A_Supprimer && !ClassTables[0].IsCreation ? InstructionDelete(RetourRef(), TypeQuarantaine.Enable) : null;
			if (suppression != null)
				instructions.AddRange(suppression);
			else
				foreach (TClassTable t in ClassTables)
					t.Instructions(ctx, instructions);
			Instructions bloc = new Instructions();
			foreach (Instruction ins in instructions)
			{
				if (TailleBlockInstructions > 0 && bloc.Count > 0 && ConditionCoupureInstruction(bloc, ins, TailleBlockInstructions))
				{
					_NoReturnsSauvegarde.Add(ctx.SendToReplicateur(bloc, RepPriorities, JobTypes, destination.No_Magasins));
					bloc = new Instructions();
				}
				bloc.Add(ins);
			}
			if (bloc.Count > 0)
				_NoReturnsSauvegarde.Add(ctx.SendToReplicateur(bloc, RepPriorities, JobTypes, destination.No_Magasins));
			foreach (TClassTable t in ClassTables)
				t.ApresEcriture(_NoReturnsSauvegarde);
		}

		/// <summary>
		/// Fin de la sauvegarde : EvApresSauvegardeAvantCommit, validation de la transaction,
		/// relecture (Reload) puis EvApresSauvegarde.
		/// </summary>
		protected void Commit()
		{
			ContexteMetier ctx = _ContexteSauvegarde;
			EvApresSauvegardeAvantCommit?.Invoke(this, new ContexteMetierNoReturnsEnTransactionEventArgs(ctx, _NoReturnsSauvegarde));
			foreach (TClassTable t in ClassTables)
				t.Valider();
			if (TransactionClient)
				ctx.Commit();
			if (_ReloadSauvegarde && !IsCreation() && !ClassTables[0].A_Supprimer)
				ClassTables[0].Read(ctx);
			EvApresSauvegarde?.Invoke(this, new ContexteMetierNoReturnsEventArgs(ctx, _NoReturnsSauvegarde));
		}
		#endregion
	}
}
