using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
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
			public ContexteMetierForLoadEventArgs(ContexteMetier ContexteMetier) : base(ContexteMetier) { }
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

		public CMetier()
		{
			_ContexteCMetier.CMetier = this;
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
		/// liées de même nom.
		/// </summary>
		public virtual void Load(ContexteMetier ContexteMetier, params ChampWhere[] ChampWheres)
		{
			Logs = ContexteMetier.Logs;
			ContexteMetierForLoadEventArgs args = new ContexteMetierForLoadEventArgs(ContexteMetier);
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
			Logs = ContexteMetier.Logs;
			EvAvantSauvegarde?.Invoke(this, new ContexteMetierEventArgs(ContexteMetier));
			List<int> erreurs = ListCheckData(ContexteMetier) ?? new List<int>();
			if (erreurs.Count > 0)
				throw new LException(LoadPack.Translate("Données incorrectes :") + "\n" + string.Join("\n", erreurs.Select(DescriptionError)));
			ContexteMetier.Transaction(Reload);
			try
			{
				Instructions instructions = new Instructions();
				foreach (TClassTable t in ClassTables)
					t.Instructions(ContexteMetier, instructions);
				NoReturns noReturns = instructions.Count > 0 ? ContexteMetier.SendToReplicateur(instructions, RepPriorities, JobTypes) : new NoReturns();
				foreach (TClassTable t in ClassTables)
					t.ApresEcriture(noReturns);
				EvApresSauvegardeAvantCommit?.Invoke(this, new ContexteMetierNoReturnsEnTransactionEventArgs(ContexteMetier, noReturns));
				ContexteMetier.Commit();
				if (Reload && !IsCreation() && !ClassTables[0].A_Supprimer)
					ClassTables[0].Read(ContexteMetier);
				EvApresSauvegarde?.Invoke(this, new ContexteMetierNoReturnsEventArgs(ContexteMetier, noReturns));
			}
			catch
			{
				if (ContexteMetier.IsTransaction)
					ContexteMetier.RollBack();
				throw;
			}
		}
		#endregion
	}
}
